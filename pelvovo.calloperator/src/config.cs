/*
 * Loads seven connection settings into the dialog's fields when it is built, reading each one as a
 * string through the PBX wrapper. Confirm runs from the OK button, and from Enter through the
 * key-up handler of the PrivDialog base class. It checks the required fields and only then writes
 * every value back through config_set_value. The Cancel button and Esc close the dialog with
 * Cancel and write nothing.
 */
namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using pelvovo.IPbxWrapper;

	/// <summary>
	/// Edits the connection settings: url, account, password, user, waiting_user and the night
	/// switch of the waiting user (waiting_user_nightswitch_type, waiting_user_nightswitch_dest).
	/// On OK the values are set in the config; the caller encrypts the password, writes the
	/// config and reconnects.
	/// </summary>
	public class config : PrivDialog
	{
		private System.Windows.Forms.Label labelUrl;
		private System.Windows.Forms.TextBox textBoxUrl;
		private System.Windows.Forms.Label labelAccount;
		private System.Windows.Forms.TextBox textBoxAccount;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.TextBox textBoxUser;
		private System.Windows.Forms.Label labelWaitingUser;
		private System.Windows.Forms.TextBox textBoxWaitingUser;
		private System.Windows.Forms.Label labelNsType;
		private System.Windows.Forms.ComboBox comboBoxNsType;
		private System.Windows.Forms.Label labelNsDest;
		private System.Windows.Forms.TextBox textBoxNsDest;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Read in the constructor and written in Confirm, so it must not be null.
		/// </summary>
		private IPbxWrapper p_data;

		public config(IPbxWrapper data)
		{
			this.InitializeComponent();

			this.p_data = data;

			this.textBoxUrl.Text = this.get("url");
			this.textBoxAccount.Text = this.get("account");
			this.textBoxPassword.Text = this.get("password");
			this.textBoxUser.Text = this.get("user");
			this.textBoxWaitingUser.Text = this.get("waiting_user");
			this.textBoxNsDest.Text = this.get("waiting_user_nightswitch_dest");

			// A missing or unknown type shows "cfu", the type Form1 assumes when none is set.
			int index = this.comboBoxNsType.Items.IndexOf(this.get("waiting_user_nightswitch_type"));
			// IndexOf returns -1 for a value not in the list, such as "" when the setting is
			// missing, and index 0 is then selected instead.
			this.comboBoxNsType.SelectedIndex = (0 > index) ? 0 : index;
		}

		/// <summary>
		/// A config value as string, "" when missing.
		/// </summary>
		private string get(string name)
		{
			string value = (string)this.p_data.config_get_value_as(name, typeof(string));
			return (null == value) ? "" : value;
		}

		private void InitializeComponent()
		{
			this.labelUrl = new System.Windows.Forms.Label();
			this.textBoxUrl = new System.Windows.Forms.TextBox();
			this.labelAccount = new System.Windows.Forms.Label();
			this.textBoxAccount = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelUser = new System.Windows.Forms.Label();
			this.textBoxUser = new System.Windows.Forms.TextBox();
			this.labelWaitingUser = new System.Windows.Forms.Label();
			this.textBoxWaitingUser = new System.Windows.Forms.TextBox();
			this.labelNsType = new System.Windows.Forms.Label();
			this.comboBoxNsType = new System.Windows.Forms.ComboBox();
			this.labelNsDest = new System.Windows.Forms.Label();
			this.textBoxNsDest = new System.Windows.Forms.TextBox();
			this.labelError = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.labelUrl.Text = "PBX URL:";
			this.labelUrl.Location = new System.Drawing.Point(12, 15);
			this.labelUrl.Size = new System.Drawing.Size(155, 20);
			this.textBoxUrl.Location = new System.Drawing.Point(170, 12);
			this.textBoxUrl.Size = new System.Drawing.Size(230, 20);
			this.textBoxUrl.TabIndex = 0;

			this.labelAccount.Text = "Account:";
			this.labelAccount.Location = new System.Drawing.Point(12, 43);
			this.labelAccount.Size = new System.Drawing.Size(155, 20);
			this.textBoxAccount.Location = new System.Drawing.Point(170, 40);
			this.textBoxAccount.Size = new System.Drawing.Size(230, 20);
			this.textBoxAccount.TabIndex = 1;

			this.labelPassword.Text = "Password:";
			this.labelPassword.Location = new System.Drawing.Point(12, 71);
			this.labelPassword.Size = new System.Drawing.Size(155, 20);
			this.textBoxPassword.Location = new System.Drawing.Point(170, 68);
			this.textBoxPassword.Size = new System.Drawing.Size(230, 20);
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.TabIndex = 2;

			this.labelUser.Text = "User:";
			this.labelUser.Location = new System.Drawing.Point(12, 99);
			this.labelUser.Size = new System.Drawing.Size(155, 20);
			this.textBoxUser.Location = new System.Drawing.Point(170, 96);
			this.textBoxUser.Size = new System.Drawing.Size(230, 20);
			this.textBoxUser.TabIndex = 3;

			this.labelWaitingUser.Text = "Waiting user:";
			this.labelWaitingUser.Location = new System.Drawing.Point(12, 127);
			this.labelWaitingUser.Size = new System.Drawing.Size(155, 20);
			this.textBoxWaitingUser.Location = new System.Drawing.Point(170, 124);
			this.textBoxWaitingUser.Size = new System.Drawing.Size(230, 20);
			this.textBoxWaitingUser.TabIndex = 4;

			this.labelNsType.Text = "Night switch type:";
			this.labelNsType.Location = new System.Drawing.Point(12, 155);
			this.labelNsType.Size = new System.Drawing.Size(155, 20);
			this.comboBoxNsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxNsType.Items.AddRange(new object[] { "cfu", "cfb", "cfnr" });
			this.comboBoxNsType.Location = new System.Drawing.Point(170, 152);
			this.comboBoxNsType.Size = new System.Drawing.Size(100, 21);
			this.comboBoxNsType.TabIndex = 5;

			this.labelNsDest.Text = "Night switch destination:";
			this.labelNsDest.Location = new System.Drawing.Point(12, 183);
			this.labelNsDest.Size = new System.Drawing.Size(155, 20);
			this.textBoxNsDest.Location = new System.Drawing.Point(170, 180);
			this.textBoxNsDest.Size = new System.Drawing.Size(230, 20);
			this.textBoxNsDest.TabIndex = 6;

			this.labelError.ForeColor = System.Drawing.Color.Red;
			this.labelError.Location = new System.Drawing.Point(12, 212);
			this.labelError.Size = new System.Drawing.Size(388, 20);

			this.buttonOk.Text = "OK";
			this.buttonOk.Location = new System.Drawing.Point(244, 240);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 7;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);

			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Location = new System.Drawing.Point(325, 240);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			this.ClientSize = new System.Drawing.Size(412, 275);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelUrl, this.textBoxUrl,
				this.labelAccount, this.textBoxAccount,
				this.labelPassword, this.textBoxPassword,
				this.labelUser, this.textBoxUser,
				this.labelWaitingUser, this.textBoxWaitingUser,
				this.labelNsType, this.comboBoxNsType,
				this.labelNsDest, this.textBoxNsDest,
				this.labelError, this.buttonOk, this.buttonCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "config";
			this.Text = "Configuration";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Sets the values and closes with OK. url, account and user are required; with one of
		/// them empty the dialog stays open and says so.
		/// </summary>
		protected override void Confirm()
		{
			// Text is trimmed before the check, so a field holding only spaces counts as empty.
			// Password, waiting user and destination may be empty.
			if (0 == this.textBoxUrl.Text.Trim().Length
				|| 0 == this.textBoxAccount.Text.Trim().Length
				|| 0 == this.textBoxUser.Text.Trim().Length) {
				this.labelError.Text = "PBX URL, account and user must not be empty.";
				return;
			}

			// Values are written only after the check passes, so a rejected Confirm leaves the
			// config unchanged.
			this.p_data.config_set_value("url", this.textBoxUrl.Text.Trim());
			this.p_data.config_set_value("account", this.textBoxAccount.Text.Trim());
			// Unlike the other fields, the password is stored untrimmed, so its leading and
			// trailing spaces are kept.
			this.p_data.config_set_value("password", this.textBoxPassword.Text);
			this.p_data.config_set_value("user", this.textBoxUser.Text.Trim());
			this.p_data.config_set_value("waiting_user", this.textBoxWaitingUser.Text.Trim());
			// The list is DropDownList and has an index set in the constructor, so SelectedItem is
			// always one of "cfu", "cfb" or "cfnr".
			this.p_data.config_set_value("waiting_user_nightswitch_type", (string)this.comboBoxNsType.SelectedItem);
			this.p_data.config_set_value("waiting_user_nightswitch_dest", this.textBoxNsDest.Text.Trim());

			// Setting DialogResult closes the dialog when it is shown with ShowDialog.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			this.Confirm();
		}
	}
}
