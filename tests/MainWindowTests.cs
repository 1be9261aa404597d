using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using pelvovo.calloperator;
using pelvovo.IPbxWrapper;
using Xunit;

namespace pelvovo.Tests
{
	/// <summary>
	/// The operator program's main window: command line, start, connection, licence, busy-lamp
	/// field, night switch, keys and window, through Form1 as Main joins it.
	/// </summary>
	public class MainWindowTests : IDisposable
	{
		/// <summary>
		/// Covers private and public, instance and static members, so one flag set finds protected
		/// On... handlers as well as private static fields such as Application.message_filters.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		/// <summary>
		/// Some tests dispose this early to take the PBX away, so it can be disposed twice; the
		/// second Kill is swallowed and File.Delete does not throw when the file is already gone.
		/// </summary>
		readonly StubPbx pbx = new StubPbx();

		public void Dispose()
		{
			this.pbx.Dispose();
		}

		/// <summary>Calls a (protected) On... method of a control, as its event would.</summary>
		internal static void On(object c, string name, EventArgs e)
		{
			// The lookup matches the parameter type to e's runtime type exactly, so pass
			// EventArgs.Empty for OnDoubleClick and a KeyEventArgs for OnKeyUp. If the handler
			// throws, Ui.Run unwraps the reflection TargetInvocationException, so the test sees
			// the handler's own exception.
			Ui.Run(() => c.GetType().GetMethod(name, Any, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e }));
		}

		/// <summary>The window manager makes the window the active one.</summary>
		static void Activate(Operator op)
		{
			// The key tests show that Escape or an Alt letter sent before this call has no effect.
			On(op.Form, "OnActivated", EventArgs.Empty);
		}

		static BLFControl Blf(Operator op)
		{
			return op.Get<BLFControl>("blfControl1");
		}

		/// <summary>The BLF lists that are shown, by their column header ("" in BLF mode).</summary>
		static ListView[] Lists(Operator op)
		{
			// In BLF mode a single list is visible; in list mode there is one list per configured
			// group plus a catch-all. That makes eight lists at most, matching listView1 to
			// listView8.
			BLFControl blf = Blf(op);
			return Ui.Run(() => Enumerable.Range(1, 8).Select(i => op.Get<ListView>("listView" + i, blf)).Where(l => l.Visible).ToArray());
		}

		static string[] Texts(ListView lv)
		{
			// Sorted, so the assertions do not depend on the order the control fills the list.
			return Ui.Run(() => lv.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray());
		}

		/// <summary>The BLF item with that text, or null.</summary>
		internal static ListViewItem Item(Operator op, string text)
		{
			// Searches every visible list and returns the first match, so it works in both BLF and
			// list mode.
			return Ui.Run(() => Lists(op).SelectMany(l => l.Items.Cast<ListViewItem>()).FirstOrDefault(i => i.Text == text));
		}

		static void WaitBack(Operator op, string text, Color back, string what)
		{
			// The condition runs on the UI thread, where the nested Ui.Run inside Item invokes
			// directly, without queueing. The null check comes first because the item may not
			// exist yet.
			Ui.WaitFor(() => Item(op, text) != null && Item(op, text).BackColor == back, what);
		}

		static void DoubleClick(Operator op, string text)
		{
			ListViewItem item = Item(op, text);
			// Selecting the item before raising the event mimics a real double-click, which
			// selects the item under the pointer first.
			Ui.Run(() => item.Selected = true);
			On(item.ListView, "OnDoubleClick", EventArgs.Empty);
		}

		/// <summary>The operator's active calls as shown: "number state".</summary>
		static string[] Active(Operator op)
		{
			ListView lv = op.Get<ActiveCallsControl>("activeCallsControl1").listView1;
			// Column 0 holds the number and column 2 the state, giving strings such as "555
			// Alert".
			return Ui.Run(() => lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[2].Text).ToArray());
		}

		internal static void Apply(Operator op, string name, string value)
		{
			// A new setting only takes effect once FormApplyHandler runs, which is why callers may
			// assert right after Apply returns.
			Ui.Run(() => op.Data.config_set_value(name, value));
			op.Call("FormApplyHandler");
		}

		static Form WaitBox(string title)
		{
			Form found = null;
			// The box is shown by code already running modally on the UI thread, so the test
			// thread finds it by polling the open forms for a visible one with that title.
			Ui.WaitFor(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == title)) != null, title);
			return found;
		}

		static string BoxText(Form box)
		{
			// The message box keeps its text in the private field msgbox_text, which is read here.
			return Ui.Run(() => (string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
		}

		static void CloseBox(Form box)
		{
			// Setting DialogResult on a modal form closes it and lets ShowDialog return in its
			// caller.
			Ui.Run(() => box.DialogResult = DialogResult.OK);
		}

		static object Registered(string sub, string name)
		{
			// The window saves its layout under this key for the settings name passed as /sub.
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey("Software\\pelvovo\\client\\" + sub))
				return k.GetValue(name);
		}

		[Fact]
		public void CommandLine_TakesTheOptions_BadArgumentShowsUsageAndEnds()
		{
			MethodInfo argsGet = typeof(Form1).GetMethod("args_get", Any);
			// Slots 1 to 3 of the array receive args_get's out values (sub, lic and culture) after
			// the invoke.
			object[] a = { new[] { "/sub", "s1", "/lic", "Operators=2", "/culture", "de-DE" }, null, null, null };
			// false means the arguments were taken. The next assertions show true for "/sub" with
			// no value and for the unknown option "/subs".
			Assert.False((bool)argsGet.Invoke(null, a));
			Assert.Equal(new object[] { "s1", "Operators=2", "de-DE" }, a.Skip(1));
			Assert.True((bool)argsGet.Invoke(null, new object[] { new[] { "/sub" }, null, null, null }));
			Assert.True((bool)argsGet.Invoke(null, new object[] { new[] { "/subs", "x" }, null, null, null }));

			bool ended = false;
			// A fresh control is used to queue Main on the UI thread. BeginInvoke returns at once,
			// so the test thread stays free to find and close the usage box that Main shows
			// modally.
			Control c = Ui.Run(() => { Control m = new Control(); IntPtr h = m.Handle; return m; });
			Ui.Run(() => c.BeginInvoke((Action)(() => { typeof(Form1).GetMethod("Main", Any).Invoke(null, new object[] { new[] { "/bad", "x" } }); ended = true; })));
			Form box = WaitBox("pelvovo® PBX Operator Command Line Arguments");
			Assert.Contains("/sub arg", BoxText(box));
			// Main is still blocked in the box, so the flag, read on the UI thread, is still
			// false.
			Assert.False(Ui.Run(() => ended));
			CloseBox(box);
			Ui.WaitFor(() => ended, "Main ends");
			// After the box closes, Main returns without leaving a Form1 open.
			Assert.Empty(Ui.Run(() => Application.OpenForms.OfType<Form1>().ToArray()));
		}

		[Fact]
		public void Start_WithoutSettings_SaysToReconfigure()
		{
			// Without seeded settings the window cannot connect, so it gets no user handle and
			// fills no BLF entries.
			using (Operator op = new Operator(this.pbx, seed: false))
			{
				Ui.WaitFor(() => op.Status.Contains("reconfigure"), "reconfigure");
				Assert.Equal(0, op.Get<int>("m_UserHandle"));
				Assert.Empty(Texts(Blf(op).listView1));
			}
		}

		[Fact]
		public void Start_WithSettings_ShowsBoxGroupsAndEchoIcon()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				Assert.StartsWith("Ok", op.Status);
				Assert.Equal("pelvovo® PBX Operator, Test Box", Ui.Run(() => op.Form.Text));
				// The group boxes name the users of the active and waiting roles, Operator and
				// Waiting, as configured by Operator.
				Assert.EndsWith("(Operator)", Ui.Run(() => op.Get<GroupBox>("groupBoxActive").Text));
				Assert.EndsWith("(Waiting)", Ui.Run(() => op.Get<GroupBox>("groupBoxWaiting").Text));
				StatusBarPanel icon = op.Get<StatusBarPanel>("panel2");
				Assert.Same(op.Get<Icon>("icon_pbx_ok"), Ui.Run(() => icon.Icon));

				// the PBX goes away: each echo tick fails and the icon blinks between two icons
				this.pbx.Dispose();
				// The tick is called directly instead of waiting for the timer, so each call is
				// exactly one echo attempt.
				op.Call("timerEcho_Tick", null, EventArgs.Empty);
				Assert.Same(op.Get<Icon>("icon_pbx_nok1"), Ui.Run(() => icon.Icon));
				Assert.DoesNotContain("Ok", op.Status);
				op.Call("timerEcho_Tick", null, EventArgs.Empty);
				Assert.Same(op.Get<Icon>("icon_pbx_nok2"), Ui.Run(() => icon.Icon));
			}
		}

		[Fact]
		public void Start_PbxGoesAway_ProgramLivesAndTheEchoSaysRestart()
		{
			// The program in a process of its own too: the test host swallows an exception on a
			// pool thread, the program's own runtime ends on it.
			string sub = "optest-" + Guid.NewGuid().ToString("N");
			// A GUID-named registry subkey keeps this process's settings apart from other tests;
			// it is deleted at the end.
			Operator.Seed(this.pbx, sub, StubPbx.Password);
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pelvovo.calloperator.exe") + "\" /sub " + sub);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			string output = "";
			using (Process program = Process.Start(psi))
			using (Operator op = new Operator(this.pbx))
			{
				// OutputDataReceived fires on a pool thread while the test thread reads output, so
				// both sides lock the same object.
				program.OutputDataReceived += (s, e) => { lock (psi) output += e.Data + "\n"; };
				program.BeginOutputReadLine();
				op.WaitConnected();
				// The data file lists five users (Operator, Waiting, Alice, Bob and _MASTER_), so
				// this line shows the program has its user list.
				Ui.WaitFor(() => { lock (psi) return output.Contains("5 users in list"); }, "the program connected");

				this.pbx.Dispose();
				Ui.WaitFor(() => op.Status.StartsWith("Error"), "the echo fails", 15000);
				// FreePort binds the requested port, so this throws unless the killed stub has
				// already released it.
				using (StubPbx back = new StubPbx(port: this.pbx.Port))
				{
					// Once the PBX answers again the echo succeeds, and it reports the poll that
					// failed while the PBX was away.
					Ui.WaitFor(() => op.Status.EndsWith("Restart Application"), "the echo reports the failed poll", 15000);
					Assert.True(Ui.Run(() => op.Form.Visible));
					Assert.Contains("PollCb Caught Exception", output);
					Assert.False(program.HasExited);
				}
				program.Kill();
			}
			Registry.CurrentUser.DeleteSubKeyTree("Software\\pelvovo\\client\\" + sub);
		}

		[Fact]
		public void Start_WrongPassword_FailsInTheStatusBar()
		{
			using (Operator op = new Operator(this.pbx, password: "wrong"))
			{
				Ui.WaitFor(() => !string.IsNullOrEmpty(op.Status), "status");
				Assert.Contains("failed", op.Status);
				Assert.DoesNotContain("Ok", op.Status);
				Assert.Equal(0, op.Get<int>("m_UserHandle"));
				Assert.Empty(Texts(Blf(op).listView1));
			}
		}

		[Fact]
		public void Licence_Refused_TestRunUntilTheTimerShutsDown()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				// A refused licence still connects and runs in test mode, with a suffix after
				// "Ok".
				Assert.Equal("Ok" + ExtStr.Get("strTestRun"), op.Status);
				Timer lic = op.Get<Timer>("timerLic");
				Assert.True(Ui.Run(() => lic.Enabled));

				// A timer tick ends the test run: users are dropped, the echo fails and its timer
				// stops, the icon shows failure, configuration is locked and the licence timer
				// stops.
				op.Call("timerLic_Tick", null, EventArgs.Empty);
				Assert.Equal(ExtStr.Get("strDemoNoLicense"), op.Status);
				Assert.Empty(op.Data.get_user_collection());
				Assert.ThrowsAny<Exception>(() => Ui.Run(() => op.Data.pbx_echo()));
				Assert.False(Ui.Run(() => op.Get<Timer>("timerEcho").Enabled));
				Assert.Same(op.Get<Icon>("icon_pbx_nok1"), Ui.Run(() => op.Get<StatusBarPanel>("panel2").Icon));
				Assert.False(Ui.Run(() => op.Get<MenuItem>("menuItemConfig").Enabled));
				Assert.False(Ui.Run(() => lic.Enabled));
			}
		}

		[Fact]
		public void Blf_UsersShowRegistrationRingingAndTalking()
		{
			using (Operator op = new Operator(this.pbx))
			using (Session alice = new Session(this.pbx, user: "Alice"))
			{
				op.WaitConnected();
				// ":" is _MASTER_, which has neither number nor h323 name; the other entries are
				// "e164:h323", for example "200:alice".
				Assert.Equal(new[] { ":", "100:operator", "101:waiting", "200:alice", "201:bob" }, Texts(Blf(op).listView1));
				Assert.Equal(SystemColors.WindowText, Item(op, "200:alice").ForeColor);
				// Bob is greyed because the data file marks him registered=0.
				Assert.Equal(SystemColors.GrayText, Item(op, "201:bob").ForeColor);

				// A second wrapper logged in as Alice, so she can accept the call herself.
				int a = alice.Connect("Alice");
				this.pbx.Get("call?from=555&to=Alice");
				// Ringing shows yellow with image 1; talking shows light coral with image 0; a
				// free line shows the window colour.
				WaitBack(op, "200:alice", Color.Yellow, "Alice rings");
				Assert.Equal(1, Ui.Run(() => Item(op, "200:alice").ImageIndex));

				alice.Do(d => d.pbx_accept(alice.WaitCall(a, c => c.e164 == "555", "Alice's call").handle));
				WaitBack(op, "200:alice", Color.LightCoral, "Alice talks");
				Assert.Equal(0, Ui.Run(() => Item(op, "200:alice").ImageIndex));

				this.pbx.Get("hangup?number=555");
				WaitBack(op, "200:alice", SystemColors.Window, "Alice free");
			}
		}

		[Fact]
		public void Blf_DisplayByNameOrNumber_FilterBoxNarrows()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				Apply(op, "blf_display_by", "name");
				Assert.Equal(new[] { "_MASTER_", "Alice", "Bob", "Operator", "Waiting" }, Texts(Blf(op).listView1));
				// An unknown value leaves the "number:h323" display in place.
				Apply(op, "blf_display_by", "nonsense");
				Assert.NotNull(Item(op, "200:alice"));

				TextBox pattern = op.Get<TextBox>("textBoxPattern", Blf(op));
				// With "2?0" only 200:alice passes; an empty pattern shows all five entries again.
				Ui.Run(() => pattern.Text = "2?0");
				On(pattern, "OnKeyUp", new KeyEventArgs(Keys.Enter));
				Assert.Equal(new[] { "200:alice" }, Texts(Blf(op).listView1));
				Ui.Run(() => pattern.Text = "");
				On(pattern, "OnKeyUp", new KeyEventArgs(Keys.Enter));
				Assert.Equal(5, Texts(Blf(op).listView1).Length);
			}
		}

		[Fact]
		public void Blf_ListMode_OneColumnPerGroupAndACatchAll()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				// The groups are set before the mode switch, so Apply builds one column for each
				// of them.
				Ui.Run(() => op.Data.config_set_value("blf_groups", "sales,ops"));
				Apply(op, "blf_mode", "list");
				ListView[] lists = Lists(op);
				Assert.Equal(new[] { "", "ops", "sales" }, Ui.Run(() => lists.Select(l => l.Columns[0].Text).OrderBy(t => t).ToArray()));
				ListView Col(string g) { return Ui.Run(() => lists.First(l => l.Columns[0].Text == g)); }
				Assert.Equal(new[] { "200:alice", "201:bob" }, Texts(Col("sales")));
				Assert.Equal(new[] { "100:operator", "101:waiting" }, Texts(Col("ops")));
				// The catch-all column has an empty header and holds users in neither group; here
				// only _MASTER_ is left.
				Assert.Equal(new[] { ":" }, Texts(Col("")));

				Apply(op, "blf_mode", "blf");
				Assert.Equal(5, Texts(Lists(op).Single()).Length);
			}
		}

		[Fact]
		public void Blf_ListMode_NoListLiesOverTheCatchAll()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				// with no stored widths, from icons mode: a list that filled the field must not keep that width
				foreach (string groups in new[] { "g1", "g1,g2" })
				{
					Ui.Run(() => op.Data.config_set_value("blf_groups", groups));
					Apply(op, "blf_mode", "list");
					ListView[] shown = Lists(op);
					// Each list must have a width and lie wholly inside its parent's client area.
					Ui.Run(() => Assert.All(shown, l => Assert.True(l.Width > 0 && l.Parent.ClientRectangle.Contains(l.Bounds), l.Columns[0].Text + " " + l.Bounds)));
				}
				// narrow columns, so that eight fit; the lists are handed out in hash order, so each
				// count of groups puts the catch-all on another list
				Ui.Run(() => op.Data.config_set_value("size_blf_columns", "40,40,40,40,40,40,40,40"));
				for (int n = 1; n <= 7; n++)
				{
					Ui.Run(() => op.Data.config_set_value("blf_groups", string.Join(",", Enumerable.Range(1, n).Select(i => "g" + i))));
					Apply(op, "blf_mode", "list");
					ListView[] lists = Lists(op);
					// n groups plus the catch-all. Going up to seven keeps the total within the
					// eight lists.
					Assert.Equal(n + 1, lists.Length);
					Ui.Run(() =>
					{
						ListView all = lists.Single(l => l.Columns[0].Text == "");
						// Every group list must end at or left of the catch-all's left edge.
						Assert.All(lists.Where(l => l != all), l => Assert.True(l.Right <= all.Left, l.Columns[0].Text + " lies over the catch-all"));
					});
				}
			}
		}

		[Fact]
		public void Blf_TooltipShowsNameAndNumber()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				ListViewItem item = Item(op, "200:alice");
				// The pointer is put five pixels inside the item, where the mouse-move handler
				// finds the item under it.
				Ui.Run(() => Cursor.Position = item.ListView.PointToScreen(new Point(item.Bounds.X + 5, item.Bounds.Y + 5)));
				On(item.ListView, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
				// oldHandle is the key of the shown tooltip in pelvovo_ext.p_tips.
				int tip = op.Get<int>("oldHandle", Blf(op));
				ToolTip shown = (ToolTip)((System.Collections.Hashtable)typeof(pelvovo_ext).GetField("p_tips", Any).GetValue(null))[tip];
				Control window = op.Get<Control>("tooltip_window", shown);
				// The tip gives the name, then "#" and the number.
				Assert.Equal("Alice #200", Ui.Run(() => window.Text));
				Assert.True(Ui.Run(() => window.Visible));
			}
		}

		[Fact]
		public void Blf_DoubleClickRingingUser_PicksUpAndWithOneStepAccepts()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				this.pbx.Get("call?from=555&to=Alice");
				WaitBack(op, "200:alice", Color.Yellow, "Alice rings");
				DoubleClick(op, "200:alice");
				// A plain pickup brings the call to the operator still alerting and frees Alice's
				// lamp.
				Ui.WaitFor(() => Active(op).SequenceEqual(new[] { "555 Alert" }), "picked up");
				WaitBack(op, "200:alice", SystemColors.Window, "Alice free");

				Apply(op, "onestep_pickup", "true");
				this.pbx.Get("call?from=556&to=Alice");
				WaitBack(op, "200:alice", Color.Yellow, "Alice rings again");
				DoubleClick(op, "200:alice");
				// With one-step pickup the call is also accepted; Contains is used because the
				// earlier 555 call is still listed.
				Ui.WaitFor(() => Active(op).Contains("556 Connect"), "picked up and accepted");
			}
		}

		[Fact]
		public void Blf_DoubleClickIdleUser_CallsThem()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				DoubleClick(op, "201:bob");
				// Bob is unregistered, so double-clicking him places no call; the pause gives a
				// call time to appear if one were made.
				System.Threading.Thread.Sleep(500);
				Assert.Empty(Active(op));

				DoubleClick(op, "200:alice");
				WaitBack(op, "200:alice", Color.Yellow, "Alice rings");
				// Calling an idle user rings her lamp and marks the operator as busy.
				WaitBack(op, "100:operator", Color.LightCoral, "the operator calls");
				Assert.Single(Active(op));
			}
		}

		[Fact]
		public void NightSwitch_ShowsAndTogglesTheConfiguredDiversion()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				ToolBarButton button = op.Get<ToolBarButton>("toolBarButtonInDiversion");
				Assert.False(Ui.Run(() => button.Enabled));

				// another operator left a busy diversion to the same number: it is not ours
				Ui.Run(() => op.Data.diversion_add(op.Data.diversion_make("cfb", "300"), "Waiting"));
				Ui.Run(() => op.Data.config_set_value("waiting_user_nightswitch_dest", "300"));
				Func<string[]> divs = () => Ui.Run(() => op.Data.diversion_query("Waiting").Where(d => d != null).Select(d => d.type + " " + d.dest_e164).OrderBy(t => t).ToArray());
				On(op.Get<ToolBar>("toolBar2"), "OnButtonClick", new ToolBarButtonClickEventArgs(button));
				// Switching on adds a CFU for Waiting; the other operator's CFB to the same number
				// stays. Image 16 means on, 15 means off.
				Assert.Equal(new[] { "CFB 300", "CFU 300" }, divs());
				Assert.Equal(16, Ui.Run(() => button.ImageIndex));
				Assert.True(Ui.Run(() => button.Enabled));

				Activate(op);
				op.AltChar('s');
				Ui.WaitFor(() => button.ImageIndex == 15, "switched off");
				// Switching off removes only the CFU it added.
				Assert.Equal(new[] { "CFB 300" }, divs());
			}
		}

		[Fact]
		public void Keys_SpaceAcceptsAndEscClearsInTheActiveWindow()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				this.pbx.Get("call?from=555&to=Operator");
				Ui.WaitFor(() => Active(op).Contains("555 Alert"), "incoming call");
				op.Key(Keys.Space);
				Ui.WaitFor(() => Active(op).Contains("555 Connect"), "accepted");

				op.Key(Keys.Escape);
				// Escape is ignored while the window is not active, so the call stays.
				System.Threading.Thread.Sleep(500);
				Assert.Single(Active(op));
				Activate(op);
				op.Key(Keys.Escape);
				Ui.WaitFor(() => Active(op).Length == 0, "cleared");
			}
		}

		[Fact]
		public void Keys_DigitStartsASearch_F5RedirectsTheCallToTheHit()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				this.pbx.Get("call?from=555&to=Operator");
				Ui.WaitFor(() => Active(op).Length == 1, "incoming call");

				op.Key(Keys.D2);
				PrivListBoxControl found = op.Get<PrivListBoxControl>("listSearchRes");
				// Typing "2" puts that digit in the number box and finds two users, 200 and 201,
				// with Alice selected first.
				Ui.WaitFor(() => found.Items.Count == 2, "search results");
				Assert.Equal("2", Ui.Run(() => op.Get<TextBox>("textBoxOutNumber").Text));
				Assert.StartsWith("200:Alice\nStatus: free", Ui.Run(() => ((PrivListBoxItem)found.SelectedItem).Text));

				// F5 sends the operator's call to the selected hit: Alice rings, the call leaves
				// the operator's list and the number box is emptied.
				op.Key(Keys.F5);
				WaitBack(op, "200:alice", Color.Yellow, "Alice rings");
				Ui.WaitFor(() => Active(op).Length == 0, "gone from the operator");
				Assert.Equal("", Ui.Run(() => op.Get<TextBox>("textBoxOutNumber").Text));
			}
		}

		[Fact]
		public void Keys_AltLettersAsWmSyscharSays()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				TextBox number = op.Get<TextBox>("textBoxOutNumber");
				op.AltChar('b');
				// Before activation, Alt+b moves no focus.
				System.Threading.Thread.Sleep(300);
				Assert.False(Ui.Run(() => Blf(op).listView1.Focused));

				Activate(op);
				op.AltChar('b');
				Ui.WaitFor(() => Blf(op).listView1.Focused, "Alt+b: busy-lamp field");
				Ui.Run(() => number.Text = "12");
				op.AltChar('n');
				Ui.WaitFor(() => number.Focused && number.Text == "", "Alt+n: empty number box");
				op.AltChar('a');
				Ui.WaitFor(() => op.Get<ActiveCallsControl>("activeCallsControl1").listView1.Focused, "Alt+a: active calls");

				this.pbx.Get("call?from=555&to=Operator");
				Ui.WaitFor(() => Active(op).Contains("555 Alert"), "incoming call");
				op.AltChar('v');
				Ui.WaitFor(() => Active(op).Contains("555 Connect"), "Alt+v: accepted");
			}
		}

		[Fact]
		public void Keys_FilterHandsEachKindToItsOwnHandler()
		{
			// WM_KEYDOWN (0x100) for A, and WM_SYSCHAR (0x106) for 'b' with lParam bit 29 set,
			// meaning Alt is held.
			Message down = Message.Create(IntPtr.Zero, 0x100, (IntPtr)Keys.A, IntPtr.Zero);
			Message alt = Message.Create(IntPtr.Zero, 0x106, (IntPtr)'b', (IntPtr)0x20000000);
			MyMessageFilter f = new MyMessageFilter();
			f.set_wm_keydown(m => true);
			f.set_wm_syschar(m => true);
			// true from PreFilterMessage means the filter consumed the message.
			Assert.True(f.PreFilterMessage(ref down));
			Assert.True(f.PreFilterMessage(ref alt));

			// with a key-up handler alone, key-down and Alt+key pass on
			MyMessageFilter up = new MyMessageFilter();
			up.set_wm_keyup(m => true);
			Assert.False(up.PreFilterMessage(ref down));
			Assert.False(up.PreFilterMessage(ref alt));
		}

		[Fact]
		public void Window_SplittersMove_ExitSavesAndTheNextStartRestores()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				TabControl left = op.Get<TabControl>("tabControlMain");
				GroupBox we = op.Get<GroupBox>("groupBoxWE");
				Ui.Run(() => op.Form.Bounds = new Rectangle(10, 20, 900, 640));
				Ui.Run(() => op.Get<ActiveCallsControl>("activeCallsControl1").listView1.Columns[0].Width = 77);

				// drag the vertical splitter 40 px to the left: the pointer's place in the window is the new width
				int width = Ui.Run(() => op.Get<TabControl>("tabControl1").Left) - 40;
				Mouse(op, new Point(10 + width + 40, 300), new Point(10 + width, 300));
				Assert.Equal(width, Ui.Run(() => left.Width));

				// drag the waiting/active splitter 30 px down
				Ui.Run(() => left.SelectedTab = op.Get<TabPage>("Calls"));
				Point p = Ui.Run(() => we.Parent.PointToScreen(new Point(we.Left + we.Width / 2, we.Top + we.Height / 2)));
				int y = Ui.Run(() => we.Top);
				Mouse(op, p, new Point(p.X, p.Y + 30));
				// The splitter moves by the full 30 pixels dragged, and 30 is also the ns_offset
				// that Exit saves.
				Assert.Equal(y + 30, Ui.Run(() => we.Top));

				// Exit writes the splitter offsets, bounds and column widths to the registry.
				Ui.Run(() => op.Get<MenuItem>("menuItemExit").PerformClick());
				Assert.Equal(width.ToString(), Registered(op.Sub, "split_offset"));
				Assert.Equal("30", Registered(op.Sub, "ns_offset"));
				Assert.Equal("x=10,y=20,w=900,h=640", Registered(op.Sub, "form_bounds"));
				Assert.StartsWith("77,", (string)Registered(op.Sub, "size_active_columns"));

				object[] shown = Ui.Run(() =>
				{
					// A new window with the same settings name must come back with the saved
					// layout.
					Form1 f = new Form1(new MyMessageFilter(), op.Sub, null);
					f.Show();
					// The number box is returned so the next check can look for it among the
					// application's filters after Close.
					object[] r = { f.Bounds, op.Get<TabControl>("tabControlMain", f).Width, op.Get<GroupBox>("groupBoxWE", f).Top, op.Get<ActiveCallsControl>("activeCallsControl1", f).listView1.Columns[0].Width, op.Get<PrivTextControl>("textBoxOutNumber", f) };
					f.Close();
					return r;
				});
				Assert.Equal(new object[] { new Rectangle(10, 20, 900, 640), width, y + 30, 77 }, shown.Take(4));
				// the closed window's number box no longer filters the application's keys
				Assert.DoesNotContain(shown[4], Ui.Run(() => ((System.Collections.IList)typeof(Application).GetField("message_filters", Any).GetValue(null)).Cast<object>().ToArray()));
			}
		}

		/// <summary>A drag with the left button from one screen point to another, as the message filter sees it.</summary>
		static void Mouse(Operator op, Point from, Point to)
		{
			// Each message carries zero parameters, so the filter takes the pointer from
			// Cursor.Position, which is set before the down and up steps.
			Ui.Run(() => Cursor.Position = from);
			// Mouse move, left button down, then left button up after the pointer moves:
			// WM_MOUSEMOVE, WM_LBUTTONDOWN and WM_LBUTTONUP.
			Filter(op, 0x200);
			Filter(op, 0x201);
			Ui.Run(() => Cursor.Position = to);
			Filter(op, 0x202);
		}

		static void Filter(Operator op, int msg)
		{
			Ui.Run(() =>
			{
				// Addressed to the form's handle; the filter's return value is not needed here.
				Message m = Message.Create(op.Form.Handle, msg, IntPtr.Zero, IntPtr.Zero);
				op.Filter.PreFilterMessage(ref m);
			});
		}

		[Fact]
		public void Window_InfoShowsProductVersionAndMaster()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				// infoMASTER is filled later by the asynchronous info result, so the test waits
				// for it before opening the box.
				Ui.WaitFor(() => op.Get<string>("infoMASTER") != null, "master url");
				// The menu click shows a modal box, so it is queued with BeginInvoke; a Ui.Run
				// would block until the box closed.
				Ui.Run(() => op.Form.BeginInvoke((Action)(() => op.Get<MenuItem>("menuItemInfo").PerformClick())));
				Form box = WaitBox("Version Information");
				string text = BoxText(box);
				CloseBox(box);
				Assert.Contains("Product:\tpelvovo PBX Operator\n", text);
				Assert.Contains("Version:\t1.0.0\n", text);
				Assert.Contains("Master: " + this.pbx.Url, text);
			}
		}
	}
}
