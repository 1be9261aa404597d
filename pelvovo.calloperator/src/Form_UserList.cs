namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using pelvovo.IPbxWrapper;

	/// <summary>
	/// Lists the PBX users to pick one. Double-click or Enter picks the selected user and closes
	/// with OK; the chosen user is then in user.
	/// </summary>
	public class Form_UserList : PrivDialog
	{
		public UserListControl userListControl1;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panelButtons;

		private IPbxWrapper p_data;
		private IUser p_user = null;
		private System.Drawing.Rectangle p_LoadBounds = System.Drawing.Rectangle.Empty;

		/// <summary>
		/// The user picked, valid after the dialog closed with OK.
		/// </summary>
		public IUser user { get { return this.p_user; } }

		/// <summary>
		/// Bounds the dialog takes when it is loaded (the caller restores saved bounds here).
		/// </summary>
		public System.Drawing.Rectangle LoadBounds {
			get { return this.p_LoadBounds; }
			set { this.p_LoadBounds = value; }
		}

		public Form_UserList(IPbxWrapper data)
		{
			this.InitializeComponent();

			this.p_data = data;

			// Centred on the screen unless the caller gives saved bounds.
			System.Drawing.Rectangle wa = Screen.PrimaryScreen.WorkingArea;
			this.Location = new System.Drawing.Point(
				wa.X + (wa.Width - this.Width) / 2, wa.Y + (wa.Height - this.Height) / 2);
		}

		private void InitializeComponent()
		{
			this.userListControl1 = new UserListControl();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();

			this.userListControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userListControl1.Name = "userListControl1";
			this.userListControl1.TabIndex = 0;
			this.userListControl1.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);

			this.buttonOk.Text = "OK";
			this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOk.Location = new System.Drawing.Point(170, 6);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);

			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.Location = new System.Drawing.Point(251, 6);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Size = new System.Drawing.Size(334, 35);
			this.panelButtons.Controls.Add(this.buttonOk);
			this.panelButtons.Controls.Add(this.buttonCancel);

			this.ClientSize = new System.Drawing.Size(334, 300);
			this.Controls.Add(this.userListControl1);
			this.Controls.Add(this.panelButtons);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Name = "Form_UserList";
			this.Text = "Users";
			this.Load += new System.EventHandler(this.Form_UserList_Load);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the list on load, after the caller has hooked its colour handler, and takes
		/// LoadBounds.
		/// </summary>
		private void Form_UserList_Load(object sender, System.EventArgs e)
		{
			if (!this.p_LoadBounds.IsEmpty) {
				this.Bounds = this.p_LoadBounds;
			}

			this.userListControl1.Fill(this.p_data, false);

			ListView lv = this.userListControl1.listView1;
			if (0 < lv.Items.Count) {
				lv.Items[0].Selected = true;
				lv.Items[0].Focused = true;
			}
			this.ActiveControl = this.userListControl1;
			lv.Focus();
		}

		/// <summary>
		/// Closes with OK when a user is selected, otherwise stays open.
		/// </summary>
		private void Pick()
		{
			if (0 == this.userListControl1.listView1.SelectedItems.Count) {
				return;
			}
			this.p_user = this.userListControl1.get_selection();
			if (null == this.p_user) {
				return;
			}
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			this.Pick();
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			this.Pick();
		}

		protected override void Confirm()
		{
			this.Pick();
		}
	}
}
