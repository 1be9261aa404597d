/*
 * Lets the operator edit one user's call diversions through the IPbxWrapper it is given.
 * RefreshList fills the list from diversion_query, and each row keeps its diversion object in the
 * Tag, so Delete hands that same object back to diversion_del. Add builds a diversion from the
 * chosen type text and the trimmed destination with diversion_make, then calls diversion_add. Each
 * handler turns exceptions into the text of labelMessage, and both changes rebuild the list
 * afterwards, whether they worked or not.
 */
namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using pelvovo.IPbxWrapper;

	/// <summary>
	/// Shows the diversions of one user, adds a diversion (type and destination) and deletes the
	/// selected one. The list is queried again after each change.
	/// </summary>
	public class FormDivEdit : PrivDialog
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnType;
		private System.Windows.Forms.ColumnHeader columnDest;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.Label labelDest;
		private System.Windows.Forms.TextBox textBoxDest;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label labelMessage;

		private IPbxWrapper p_data;
		private string p_user;

		public FormDivEdit(IPbxWrapper data, string user)
		{
			this.InitializeComponent();

			this.p_data = data;
			this.p_user = user;
			this.Text = "Diversions of " + user;
		}

		private void InitializeComponent()
		{
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnType = new System.Windows.Forms.ColumnHeader();
			this.columnDest = new System.Windows.Forms.ColumnHeader();
			this.labelType = new System.Windows.Forms.Label();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.labelDest = new System.Windows.Forms.Label();
			this.textBoxDest = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.labelMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.columnType.Text = "Type";
			this.columnType.Width = 70;
			this.columnDest.Text = "Destination";
			this.columnDest.Width = 200;

			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnType,
				this.columnDest});
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Location = new System.Drawing.Point(12, 12);
			this.listView1.Size = new System.Drawing.Size(290, 140);
			this.listView1.Name = "listView1";
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;

			this.buttonDelete.Text = "Delete";
			this.buttonDelete.Location = new System.Drawing.Point(310, 12);
			this.buttonDelete.Size = new System.Drawing.Size(75, 23);
			this.buttonDelete.TabIndex = 1;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);

			this.labelType.Text = "Type:";
			this.labelType.Location = new System.Drawing.Point(12, 165);
			this.labelType.Size = new System.Drawing.Size(80, 20);
			this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxType.Items.AddRange(new object[] { "cfu", "cfb", "cfnr" });
			this.comboBoxType.SelectedIndex = 0;
			this.comboBoxType.Location = new System.Drawing.Point(100, 162);
			this.comboBoxType.Size = new System.Drawing.Size(80, 21);
			this.comboBoxType.TabIndex = 2;

			this.labelDest.Text = "Destination:";
			this.labelDest.Location = new System.Drawing.Point(12, 193);
			this.labelDest.Size = new System.Drawing.Size(80, 20);
			this.textBoxDest.Location = new System.Drawing.Point(100, 190);
			this.textBoxDest.Size = new System.Drawing.Size(202, 20);
			this.textBoxDest.TabIndex = 3;

			this.buttonAdd.Text = "Add";
			this.buttonAdd.Location = new System.Drawing.Point(310, 188);
			this.buttonAdd.Size = new System.Drawing.Size(75, 23);
			this.buttonAdd.TabIndex = 4;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);

			this.labelMessage.ForeColor = System.Drawing.Color.Red;
			this.labelMessage.Location = new System.Drawing.Point(12, 222);
			this.labelMessage.Size = new System.Drawing.Size(290, 20);

			this.buttonClose.Text = "Close";
			this.buttonClose.Location = new System.Drawing.Point(310, 220);
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 5;
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;

			this.ClientSize = new System.Drawing.Size(397, 255);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.listView1, this.buttonDelete,
				this.labelType, this.comboBoxType,
				this.labelDest, this.textBoxDest, this.buttonAdd,
				this.labelMessage, this.buttonClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "FormDivEdit";
			this.Load += new System.EventHandler(this.FormDivEdit_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Maps a diversion type to the short text of the Type column. CCFU gets its own text
		/// although the combo box offers only the other three, and every value not listed here, CFU
		/// among them, shows as cfu.
		/// </summary>
		private static string TypeText(IDiversionType type)
		{
			switch (type) {
				case IDiversionType.CFB: return "cfb";
				case IDiversionType.CFNR: return "cfnr";
				case IDiversionType.CCFU: return "ccfu";
				default: return "cfu";
			}
		}

		/// <summary>
		/// Queries the user's diversions and lists them; each item's Tag is its IDiversion.
		/// </summary>
		private void RefreshList()
		{
			this.listView1.Items.Clear();

			IDiversion[] divs = this.p_data.diversion_query(this.p_user);
			if (null == divs) {
				return;
			}

			foreach (IDiversion div in divs) {
				// unused slots of the array are null
				if (null == div) {
					continue;
				}
				ListViewItem item = this.listView1.Items.Add(TypeText(div.type));
				// The destination shows the E.164 number if there is one, else the H.323 name,
				// else an empty cell.
				item.SubItems.Add(null != div.dest_e164 ? div.dest_e164 : (null != div.dest_h323 ? div.dest_h323 : ""));
				item.Tag = div;
			}
		}

		private void FormDivEdit_Load(object sender, System.EventArgs e)
		{
			try {
				this.RefreshList();
			}
			catch (Exception ex) {
				this.labelMessage.Text = ex.Message;
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			try {
				this.labelMessage.Text = "";
				string dest = this.textBoxDest.Text.Trim();
				if (0 == dest.Length) {
					this.labelMessage.Text = "Please enter a destination.";
					return;
				}

				// SelectedItem is always one of the three combo strings, since the list is
				// drop-down only and starts at index 0.
				IDiversion div = this.p_data.diversion_make((string)this.comboBoxType.SelectedItem, dest);
				if (!this.p_data.diversion_add(div, this.p_user)) {
					this.labelMessage.Text = "The diversion was not added.";
				} else {
					this.textBoxDest.Text = "";
				}
				// Runs after a failed add too, so the list shows what the PBX now holds.
				this.RefreshList();
			}
			catch (Exception ex) {
				this.labelMessage.Text = ex.Message;
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			try {
				this.labelMessage.Text = "";
				if (0 == this.listView1.SelectedItems.Count) {
					return;
				}

				// MultiSelect is off, so item 0 is the only selection; its Tag was set by
				// RefreshList.
				IDiversion div = (IDiversion)this.listView1.SelectedItems[0].Tag;
				if (!this.p_data.diversion_del(div, this.p_user)) {
					this.labelMessage.Text = "The diversion was not deleted.";
				}
				this.RefreshList();
			}
			catch (Exception ex) {
				this.labelMessage.Text = ex.Message;
			}
		}
	}
}
