/*
 * Shows the redial entries and lets the caller take one number. After construction the caller runs
 * Fill, which lists the entries from get_redial_entries and stores each entry's number in the
 * row's Tag. Pick copies the selected Tag into p_e164 and sets DialogResult to OK, which closes
 * the dialog. The OK button always picks, while a double-click and Confirm pick only when p_pick
 * is true.
 */
namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using pelvovo.IPbxWrapper;

	/// <summary>
	/// Lists the redial entries to pick one. Double-click or Enter picks the selected entry and
	/// closes with OK; its number is then in e164.
	/// </summary>
	public class Form_Redial : PrivDialog
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnNumber;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panelButtons;

		private string p_e164 = null;
		/// <summary>
		/// With true a double-click or Enter picks the entry and closes the dialog.
		/// </summary>
		private bool p_pick;

		/// <summary>
		/// The number picked, valid after the dialog closed with OK.
		/// </summary>
		public string e164 { get { return this.p_e164; } }

		public Form_Redial(bool pick)
		{
			this.InitializeComponent();

			this.p_pick = pick;
		}

		private void InitializeComponent()
		{
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnNumber = new System.Windows.Forms.ColumnHeader();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();

			this.columnNumber.Text = "Number";
			this.columnNumber.Width = 130;
			this.columnName.Text = "Name";
			this.columnName.Width = 160;

			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnNumber,
				this.columnName});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);

			this.buttonOk.Text = "OK";
			this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOk.Location = new System.Drawing.Point(140, 6);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);

			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.Location = new System.Drawing.Point(221, 6);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Size = new System.Drawing.Size(304, 35);
			this.panelButtons.Controls.Add(this.buttonOk);
			this.panelButtons.Controls.Add(this.buttonCancel);

			this.ClientSize = new System.Drawing.Size(304, 260);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.panelButtons);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "Form_Redial";
			this.Text = "Redial";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lists the redial entries of data, the first one selected. No entries (null) leave the
		/// list empty.
		/// </summary>
		public void Fill(IPbxWrapper data)
		{
			this.listView1.Items.Clear();

			IRedialEntry[] entries = data.get_redial_entries();
			if (null == entries) {
				return;
			}

			foreach (IRedialEntry entry in entries) {
				if (null == entry) {
					continue;
				}
				ListViewItem item = this.listView1.Items.Add(null == entry.number ? "" : entry.number);
				item.SubItems.Add(null == entry.name ? "" : entry.name);
				// The Tag keeps the raw number, so a picked entry without a number leaves e164
				// null although the dialog closed with OK.
				item.Tag = entry.number;
			}

			// Selecting the first entry lets Enter or OK pick it without a click.
			if (0 < this.listView1.Items.Count) {
				this.listView1.Items[0].Selected = true;
				this.listView1.Items[0].Focused = true;
			}
			this.ActiveControl = this.listView1;
		}

		/// <summary>
		/// Closes with OK when an entry is selected, otherwise stays open.
		/// </summary>
		private void Pick()
		{
			// Without a selection the dialog stays open and e164 is unchanged.
			if (0 == this.listView1.SelectedItems.Count) {
				return;
			}
			this.p_e164 = (string)this.listView1.SelectedItems[0].Tag;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.p_pick) {
				this.Pick();
			}
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			this.Pick();
		}

		protected override void Confirm()
		{
			// With p_pick false Confirm does nothing, so the dialog stays open.
			if (this.p_pick) {
				this.Pick();
			}
		}
	}
}
