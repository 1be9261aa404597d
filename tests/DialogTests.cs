/*
 * Tests that open each dialog of the operator program from the main window, through a menu item or
 * a function key, then fill in its controls by field name via op.Get and check the effect on the
 * window, the config and the registry. Menu clicks are posted through Queue so that a modal dialog
 * opened by them does not hold up the test, and op.WaitForm then returns the open dialog. Each
 * test builds and disposes its own Operator inside a using block, and only StubPbx is shared by
 * the class for one test. BLF lists and items are found through the eight fixed list fields of
 * blfControl1, keeping only the visible ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using pelvovo.calloperator;
using pelvovo.IPbxWrapper;
using Xunit;

namespace pelvovo.Tests
{
	/// <summary>
	/// The operator program's dialogs, opened from Form1 as a user opens them: Config, Options,
	/// the user list (F9), the redial list (F12), the diversion editor and the address book (F11).
	/// </summary>
	public class DialogTests : IDisposable
	{
		readonly StubPbx pbx = new StubPbx();

		public void Dispose()
		{
			this.pbx.Dispose();
		}

		/// <summary>Queues an action on the UI thread, so a modal dialog it opens does not block the test.</summary>
		static void Queue(Operator op, Action a)
		{
			// BeginInvoke returns at once and leaves the action to the form's message loop.
			Ui.Run(() => op.Form.BeginInvoke(a));
		}

		static T Open<T>(Operator op, string menuItem) where T : Form
		{
			MenuItem item = op.Get<MenuItem>(menuItem);
			Queue(op, () => item.PerformClick());
			// The dialog is returned only once a form of type T is found open.
			return op.WaitForm<T>();
		}

		static void Click(Operator op, Form dlg, string button)
		{
			Button b = op.Get<Button>(button, dlg);
			// PerformClick runs the button's handler synchronously, so a test can check the
			// dialog's state right after it.
			Ui.Run(() => b.PerformClick());
		}

		static void Closed(Form dlg)
		{
			Ui.WaitFor(() => !dlg.Visible, dlg.Name + " closed");
		}

		static void Set(Operator op, Form dlg, string box, string text)
		{
			TextBox t = op.Get<TextBox>(box, dlg);
			Ui.Run(() => t.Text = text);
		}

		static string DialBox(Operator op)
		{
			return Ui.Run(() => op.Get<TextBox>("textBoxOutNumber").Text);
		}

		/// <summary>The visible BLF lists of the main window.</summary>
		static List<ListView> BlfLists(Operator op)
		{
			BLFControl blf = op.Get<BLFControl>("blfControl1");
			// BLF lists are the eight fixed fields listView1 to listView8, in that order, and only
			// the visible ones count.
			return Ui.Run(() => new[] { "listView1", "listView2", "listView3", "listView4", "listView5", "listView6", "listView7", "listView8" }
				.Select(n => op.Get<ListView>(n, blf)).Where(l => l.Visible).ToList());
		}

		/// <summary>The BLF item of a user (by guid) in the visible lists.</summary>
		static ListViewItem BlfItem(Operator op, string guid)
		{
			// Each item's Tag holds the user's guid. The result is null when no visible list shows
			// that user.
			return Ui.Run(() => BlfLists(op).SelectMany(l => l.Items.Cast<ListViewItem>()).FirstOrDefault(i => guid.Equals(i.Tag)));
		}

		static string[] Items(ListView lv)
		{
			// Each row reads as its text plus its second column, for example "cfu 300".
			return Ui.Run(() => lv.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray());
		}

		/// <summary>Opens the diversion editor from the BLF context menu on a user.</summary>
		static FormDivEdit OpenDivEdit(Operator op, string guid)
		{
			ListViewItem item = BlfItem(op, guid);
			Ui.Run(() => item.Selected = true);
			MenuItem div = op.Get<MenuItem>("menuItemDiv", op.Get<BLFControl>("blfControl1"));
			Queue(op, () => div.PerformClick());
			return op.WaitForm<FormDivEdit>();
		}

		static IDiversion[] Diversions(Operator op, string user)
		{
			// A null result reads as no diversions, and null entries are dropped.
			return Ui.Run(() => (op.Data.diversion_query(user) ?? new IDiversion[0]).Where(d => d != null).ToArray());
		}

		[Fact]
		public void Config_NewUser_ConnectsAndKeepsSettingsAfterRestart()
		{
			using (Operator op = new Operator(this.pbx, false))
			{
				// Created with false, the operator starts unconnected, with user handle 0.
				Assert.Equal(0, op.Get<int>("m_UserHandle"));
				config dlg = Open<config>(op, "menuItemConfig");
				Set(op, dlg, "textBoxUrl", this.pbx.Url);
				Set(op, dlg, "textBoxAccount", StubPbx.Account);
				Set(op, dlg, "textBoxPassword", StubPbx.Password);
				Set(op, dlg, "textBoxUser", "Operator");
				Set(op, dlg, "textBoxWaitingUser", "Waiting");
				Click(op, dlg, "buttonOk");
				op.WaitConnected();
				Assert.StartsWith("Ok", op.Status);
				Assert.True(op.Get<int>("m_WaitingUserHandle") > 0);

				// the settings are in the registry, the password only encrypted
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\pelvovo\\client\\" + op.Sub))
				{
					// The URL and waiting user are stored as plain values. The password must
					// appear only as non-empty "cred" bytes: there is no "password" value, and no
					// string value equals it.
					Assert.Equal(this.pbx.Url, key.GetValue("url"));
					Assert.Equal("Waiting", key.GetValue("waiting_user"));
					Assert.Null(key.GetValue("password"));
					Assert.NotEmpty((byte[])key.GetValue("cred"));
					Assert.DoesNotContain(key.GetValueNames(), n => StubPbx.Password.Equals(key.GetValue(n) as string));
				}

				// a restart on the same sub-key connects again with the stored settings
				Ui.Run(() =>
				{
					// This is a restart in-process: the old filter is swapped for a new one, and a
					// new Form1 opens on the same Sub key.
					op.Form.Close();
					Application.RemoveMessageFilter(op.Filter);
					op.Filter = new MyMessageFilter();
					Application.AddMessageFilter(op.Filter);
					op.Form = new Form1(op.Filter, op.Sub, null);
					op.Form.Show();
				});
				op.WaitConnected();
				Assert.StartsWith("Ok", op.Status);
				Assert.True(op.Get<int>("m_WaitingUserHandle") > 0);
				// After the restart, the config returns the password in plain form again.
				Assert.Equal(StubPbx.Password, Ui.Run(() => op.Data.config_get_value_as("password", typeof(string))));
			}
		}

		[Fact]
		public void Config_EmptyFieldKeepsDialogOpen_WrongPasswordShowsFailure()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				config dlg = Open<config>(op, "menuItemConfig");
				// the dialog shows the stored settings, the password decrypted
				Assert.Equal(StubPbx.Password, Ui.Run(() => op.Get<TextBox>("textBoxPassword", dlg).Text));

				// A blank user keeps the dialog open, shows an error and leaves the stored user as
				// it was.
				Set(op, dlg, "textBoxUser", " ");
				Click(op, dlg, "buttonOk");
				Assert.True(Ui.Run(() => dlg.Visible));
				Assert.NotEqual("", Ui.Run(() => op.Get<Label>("labelError", dlg).Text));
				Assert.Equal("Operator", Ui.Run(() => op.Data.config_get_value_as("user", typeof(string))));

				Set(op, dlg, "textBoxUser", "Operator");
				Set(op, dlg, "textBoxPassword", "wrong");
				// A wrong password still closes the dialog. The failure only shows in the status
				// bar, and no plain password is stored.
				Click(op, dlg, "buttonOk");
				Closed(dlg);
				Ui.WaitFor(() => op.Status != null && op.Status.Length > 0 && !op.Status.StartsWith("Ok"), "failure in the status bar");
				Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\pelvovo\\client\\" + op.Sub).GetValue("password"));
			}
		}

		[Fact]
		public void Options_ApplyChangesTheWindowAtOnce()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				Form_Options dlg = Open<Form_Options>(op, "menuItemOptions");

				// display by name, then by number
				Ui.Run(() => op.Get<RadioButton>("radioButtonByName", dlg).Checked = true);
				Click(op, dlg, "buttonApply");
				// By name Alice shows as "Alice", by number as "200:alice".
				Assert.Equal("Alice", BlfItem(op, "g-alice").Text);
				Ui.Run(() => op.Get<RadioButton>("radioButtonByNumber", dlg).Checked = true);
				Click(op, dlg, "buttonApply");
				Assert.Equal("200:alice", BlfItem(op, "g-alice").Text);

				// group lists: a "sales" list and the catch-all list
				Ui.Run(() =>
				{
					op.Get<RadioButton>("radioButtonLists", dlg).Checked = true;
					CheckedListBox groups = op.Get<CheckedListBox>("checkedListBoxGroups", dlg);
					groups.SetItemChecked(groups.Items.IndexOf("sales"), true);
				});
				Click(op, dlg, "buttonApply");
				// The "sales" list is found by its header text and holds Alice and Bob. The
				// operator's own user is shown in another list.
				ListView sales = BlfLists(op).Single(l => Ui.Run(() => l.Columns[0].Text) == "sales");
				Assert.Equal(new[] { "g-alice", "g-bob" }, Ui.Run(() => sales.Items.Cast<ListViewItem>().Select(i => (string)i.Tag).OrderBy(g => g).ToArray()));
				Assert.NotSame(sales, BlfItem(op, "g-op").ListView);

				// large buttons
				Ui.Run(() => op.Get<CheckBox>("checkBoxLargeButtons", dlg).Checked = true);
				Click(op, dlg, "buttonApply");
				Assert.Equal(new Size(30, 29), Ui.Run(() => op.Get<ToolBar>("toolBar1").ButtonSize));

				// the background colour of registered users
				TextBox back = Ui.Run(() => op.Get<TextBox[,]>("textBoxColor", dlg)[0, 0]);
				Ui.Run(() => back.Text = "#102030");
				Click(op, dlg, "buttonApply");
				Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), Ui.Run(() => BlfItem(op, "g-alice").BackColor.ToArgb()));

				// a wrong colour is refused and sets nothing
				Ui.Run(() => back.Text = "nocolour");
				Ui.Run(() => op.Get<CheckBox>("checkBoxLargeButtons", dlg).Checked = false);
				Click(op, dlg, "buttonOk");
				Assert.True(Ui.Run(() => dlg.Visible));
				Assert.Contains("nocolour", Ui.Run(() => op.Get<Label>("labelError", dlg).Text));
				Assert.Equal("true", Ui.Run(() => op.Data.config_get_value_as("large_buttons", typeof(string))));
			}
		}

		[Fact]
		public void UserListF9_ThenRedialF12_FillTheDialBox()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				op.Key(Keys.F9);
				Form_UserList users = op.WaitForm<Form_UserList>();
				Ui.Run(() =>
				{
					ListView lv = users.userListControl1.listView1;
					lv.SelectedItems.Clear();
					// Only Alice is selected, so Enter takes her number 200 into the dial box.
					lv.Items.Cast<ListViewItem>().Single(i => i.Text == "Alice").Selected = true;
				});
				op.Key(Keys.Enter);
				Closed(users);
				Ui.WaitFor(() => DialBox(op) == "200", "Alice's number in the dial box");

				// dial it with the call button; the call then is in the redial list
				Ui.Run(() =>
				{
					ToolBar bar = op.Get<ToolBar>("toolBar3");
					// The call button is found by its tag, not by field name.
					ToolBarButton call = bar.Buttons.Cast<ToolBarButton>().Single(b => "TagOutgoingCall".Equals(b.Tag));
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(call) });
				});
				Ui.WaitFor(() => op.Data.get_user_collection().Cast<System.Collections.DictionaryEntry>().Select(d => (IUser)d.Value).Single(u => u.name == "Alice").alert > 0, "Alice rung");
				// Dialling empties the dial box.
				Assert.Equal("", DialBox(op));

				op.Key(Keys.F12);
				Form_Redial redial = op.WaitForm<Form_Redial>();
				// The first word of each redial row is the number, and 200 must be among them.
				Assert.Contains("200", Items(op.Get<ListView>("listView1", redial)).Select(s => s.Split(' ')[0]));
				op.Key(Keys.Enter);
				Closed(redial);
				Ui.WaitFor(() => DialBox(op) == "200", "the redial number in the dial box");
			}
		}

		[Fact]
		public void DivEdit_AddAndDeleteCfu_NightSwitchFollows()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				Ui.Run(() =>
				{
					// The night switch is configured as a CFU to 300. The toolbar button must show
					// image 16 once that CFU exists and 15 once it is deleted.
					op.Data.config_set_value("waiting_user_nightswitch_type", "cfu");
					op.Data.config_set_value("waiting_user_nightswitch_dest", "300");
				});
				ToolBarButton ns = op.Get<ToolBarButton>("toolBarButtonInDiversion");

				FormDivEdit dlg = OpenDivEdit(op, "g-wait");
				Assert.Empty(Items(op.Get<ListView>("listView1", dlg)));
				Set(op, dlg, "textBoxDest", "300");
				Click(op, dlg, "buttonAdd");
				Assert.Equal(new[] { "cfu 300" }, Items(op.Get<ListView>("listView1", dlg)));
				IDiversion added = Diversions(op, "Waiting").Single();
				// The "cfu" row shown in the dialog is stored as type CFU with destination 300.
				Assert.Equal(IDiversionType.CFU, added.type);
				Assert.Equal("300", added.dest_e164);
				Click(op, dlg, "buttonClose");
				Closed(dlg);
				Ui.WaitFor(() => ns.Enabled && ns.ImageIndex == 16, "night switch shown on");

				dlg = OpenDivEdit(op, "g-wait");
				ListView lv = op.Get<ListView>("listView1", dlg);
				Ui.Run(() => lv.Items[0].Selected = true);
				Click(op, dlg, "buttonDelete");
				Assert.Empty(Items(lv));
				Assert.Empty(Diversions(op, "Waiting"));
				Click(op, dlg, "buttonClose");
				Closed(dlg);
				Ui.WaitFor(() => ns.Enabled && ns.ImageIndex == 15, "night switch shown off");
			}
		}

		[Fact]
		public void DivEdit_NoDestination_AddsNothing()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				FormDivEdit dlg = OpenDivEdit(op, "g-alice");
				// A blank destination shows a message and adds nothing, in the dialog and in the
				// PBX.
				Set(op, dlg, "textBoxDest", "  ");
				Click(op, dlg, "buttonAdd");
				Assert.NotEqual("", Ui.Run(() => op.Get<Label>("labelMessage", dlg).Text));
				Assert.Empty(Items(op.Get<ListView>("listView1", dlg)));
				Assert.Empty(Diversions(op, "Alice"));
			}
		}

		[Fact]
		public void AddressBookF11_PicksContact_DialsByLocation()
		{
			string file = Path.GetTempFileName();
			try
			{
				// The contacts file has one contact per line, with name and number separated by
				// ";".
				File.WriteAllText(file, "Anna Example;+49 711 987654\nBernd Muster;+49 7031 123\n");
				using (Operator op = new Operator(this.pbx))
				{
					op.WaitConnected();

					// no contacts file: the failure shows, no dialog
					Ui.Run(() => op.Data.config_set_value("abmapi_profile", file + ".missing"));
					op.Key(Keys.F11);
					Ui.WaitFor(() => op.Status.Contains("failed"), "address book failure");

					// the outside line prefix from the dialling location of the options
					Form_Options opt = Open<Form_Options>(op, "menuItemOptions");
					// With 9 as the outside line prefix, Bernd's +49 7031 123 becomes 9123.
					Set(op, opt, "textBoxCol", "9");
					Click(op, opt, "buttonOk");
					Closed(opt);

					Ui.Run(() => op.Data.config_set_value("abmapi_profile", file));
					op.Key(Keys.F11);
					Form book = null;
					// The address book is found by its title, since it has no dialog class of its
					// own here.
					Ui.WaitFor(() => (book = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Address book")) != null, "address book");
					Ui.Run(() =>
					{
						ListView lv = book.Controls.OfType<ListView>().Single();
						lv.SelectedItems.Clear();
						lv.Items.Cast<ListViewItem>().Single(i => i.Text == "Bernd Muster").Selected = true;
						// Setting DialogResult on a modal form closes it, like pressing OK.
						book.DialogResult = DialogResult.OK;
					});
					Ui.WaitFor(() => DialBox(op) == "9123", "the contact's number to dial");
					Assert.Equal("name=Bernd Muster number=9123", op.Status);
				}
			}
			finally
			{
				// The temporary contacts file is deleted even when the test fails.
				File.Delete(file);
			}
		}
	}
}
