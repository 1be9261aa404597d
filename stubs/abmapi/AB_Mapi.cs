// Stand-in for the Windows address book (MAPI), which is not here: picks a contact from a plain file.
namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// The address book as a plain text file, one contact a line: "Name;+49 7031 123" (name, then
	/// the business number). Lines without ";" are skipped.
	/// </summary>
	public class AB_Mapi
	{
		private static string p_file = null;

		/// <summary>
		/// profile is the path of the contacts file; when null or empty, "contacts.txt" in the
		/// user's home is used. The path used is written into msg. False when the file does not
		/// exist.
		/// </summary>
		public static bool Initialize(string profile, StringBuilder msg)
		{
			if (null == profile || 0 == profile.Length) {
				profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "contacts.txt");
			}

			msg.Length = 0;
			msg.Append(profile);

			if (!File.Exists(profile)) {
				return false;
			}
			p_file = profile;
			return true;
		}

		/// <summary>
		/// Shows the contacts to pick one. The picked name and business number go into name and
		/// number (at most len - 1 characters each) and the result is 0; a cancelled pick gives -1.
		/// stext is not used by the stand-in.
		/// </summary>
		public static int getBusinessPhoneNumber(StringBuilder name, uint name_len,
			StringBuilder number, uint number_len, StringBuilder stext, uint stext_len)
		{
			if (null == p_file) {
				return -1;
			}

			Form form = new Form();
			ListView list = new ListView();
			Button buttonOk = new Button();
			Button buttonCancel = new Button();
			Panel panel = new Panel();

			list.Columns.Add("Name", 160, HorizontalAlignment.Left);
			list.Columns.Add("Business phone", 130, HorizontalAlignment.Left);
			list.Dock = DockStyle.Fill;
			list.FullRowSelect = true;
			list.HideSelection = false;
			list.MultiSelect = false;
			list.View = View.Details;
			list.DoubleClick += delegate(object sender, EventArgs e) {
				if (0 < list.SelectedItems.Count) {
					form.DialogResult = DialogResult.OK;
				}
			};

			foreach (string line in File.ReadAllLines(p_file)) {
				int sep = line.IndexOf(';');
				if (0 > sep) {
					continue;
				}
				ListViewItem item = list.Items.Add(line.Substring(0, sep).Trim());
				item.SubItems.Add(line.Substring(sep + 1).Trim());
			}
			if (0 < list.Items.Count) {
				list.Items[0].Selected = true;
				list.Items[0].Focused = true;
			}

			buttonOk.Text = "OK";
			buttonOk.Location = new Point(136, 6);
			buttonOk.Size = new Size(75, 23);
			buttonOk.DialogResult = DialogResult.OK;
			buttonCancel.Text = "Cancel";
			buttonCancel.Location = new Point(217, 6);
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.DialogResult = DialogResult.Cancel;
			panel.Dock = DockStyle.Bottom;
			panel.Size = new Size(300, 35);
			panel.Controls.Add(buttonOk);
			panel.Controls.Add(buttonCancel);

			form.Text = "Address book";
			form.ClientSize = new Size(300, 260);
			form.Controls.Add(list);
			form.Controls.Add(panel);
			form.AcceptButton = buttonOk;
			form.CancelButton = buttonCancel;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ActiveControl = list;

			DialogResult result = form.ShowDialog();
			ListViewItem picked = (0 < list.SelectedItems.Count) ? list.SelectedItems[0] : null;
			form.Dispose();

			if (DialogResult.OK != result || null == picked) {
				return -1;
			}

			put(name, picked.Text, name_len);
			put(number, picked.SubItems[1].Text, number_len);
			return 0;
		}

		private static void put(StringBuilder sb, string s, uint len)
		{
			sb.Length = 0;
			sb.Append((s.Length < len) ? s : s.Substring(0, (int)Math.Max(0, (long)len - 1)));
		}
	}
}
