/*
 * Tests for the operator window (Form1) that place, accept, hand on and end calls, and that check
 * the Active, Waiting, journal and search lists. They act on Form1's private controls and
 * handlers, found by field name through op.Get or by reflection. Each test tells StubPbx to ring,
 * answer or hang up through query strings passed to pbx.Get. Every control read or write goes
 * through Ui.Run. Each effect is awaited with Ui.WaitFor rather than asserted at once. Rows and
 * WaitRows turn a ListView into "col|col" strings, and the tests match those by prefix.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pelvovo.calloperator;
using pelvovo.IPbxWrapper;
using Xunit;

namespace pelvovo.Tests
{
	/// <summary>
	/// The operator program's calls: Active calls, Waiting calls, the journal and the search
	/// results, driven through Form1 against the stand-in PBX.
	/// </summary>
	public class CallsTests : IDisposable
	{
		/// <summary>
		/// Covers protected and private instance members, so the tests can raise OnActivated,
		/// OnButtonClick, OnDoubleClick and OnPaint, and can read ListView's h_scroll field, the
		/// way the controls would themselves.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		/// <summary>
		/// xUnit creates a new class instance for each test, so every test gets its own PBX and
		/// Operator.
		/// </summary>
		readonly StubPbx pbx = new StubPbx();
		readonly Operator op;

		public CallsTests()
		{
			this.op = new Operator(this.pbx);
			// Nothing else may run before the operator has connected to the PBX.
			this.op.WaitConnected();
			// started: the master is known (a search before that loses the located users)
			Ui.WaitFor(() => this.op.Get<string>("infoMASTER") != null, "master");
			// the window is active, as when the user works in it (Xvfb has no window manager to say so)
			Ui.Run(() => typeof(Form).GetMethod("OnActivated", Any).Invoke(this.op.Form, new object[] { EventArgs.Empty }));
		}

		public void Dispose()
		{
			// The operator is disposed before the PBX it talks to.
			this.op.Dispose();
			this.pbx.Dispose();
		}

		/// <summary>
		/// These properties look their control up again on every read, by the field name it has in
		/// Form1.
		/// </summary>
		ListView Active { get { return this.op.Get<ActiveCallsControl>("activeCallsControl1").listView1; } }
		ListView Waiting { get { return this.op.Get<InCallsControl>("inCallsControl1").listView1; } }
		/// <summary>
		/// The second argument to Get is the control whose field is read, because listView1 here is
		/// a field of journalControl1, not of the form.
		/// </summary>
		ListView Journal { get { return this.op.Get<ListView>("listView1", this.op.Get<JournalControl>("journalControl1")); } }
		PrivListBoxControl Results { get { return this.op.Get<PrivListBoxControl>("listSearchRes"); } }
		TextBox Number { get { return this.op.Get<TextBox>("textBoxOutNumber"); } }

		/// <summary>The rows of a list as the user reads them, columns joined by "|".</summary>
		static string[] Rows(ListView lv)
		{
			// SubItems include the first column, so a row with number 555, an empty name and state
			// Alert reads "555||Alert".
			return Ui.Run(() => lv.Items.Cast<ListViewItem>().Select(
				i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray());
		}

		/// <summary>Waits until the list shows exactly rows starting with the given texts.</summary>
		static void WaitRows(ListView lv, string what, params string[] starts)
		{
			Ui.WaitFor(() =>
			{
				string[] rows = Rows(lv);
				// The row count must match exactly, and each row must start with its text. With no
				// texts the wait is for an empty list, and "" matches any row when only the count
				// matters.
				return rows.Length == starts.Length && rows.Zip(starts, (r, s) => r.StartsWith(s)).All(b => b);
			}, what + " (" + string.Join(", ", starts) + ")");
		}

		int Handle(int row)
		{
			ListView lv = this.Active;
			// The call object stored in the row's Tag gives the integer handle that drag and drop
			// pass around.
			return Ui.Run(() => ((ICall)lv.Items[row].Tag).handle);
		}

		IUser User(string name)
		{
			// First throws if no user in the collection has that name.
			return Ui.Run(() => this.op.Data.get_user_collection().Cast<DictionaryEntry>().Select(e => (IUser)e.Value).First(u => u.name == name));
		}

		bool Enabled(string button)
		{
			return Ui.Run(() => this.op.Get<ToolBarButton>(button).Enabled);
		}

		/// <summary>Clicks an enabled toolbar button as the toolbar reports it.</summary>
		void Click(string button)
		{
			// A disabled button fails the test instead of being clicked silently.
			Assert.True(this.Enabled(button), button + " enabled");
			Ui.Run(() =>
			{
				ToolBarButton b = this.op.Get<ToolBarButton>(button);
				// Raising OnButtonClick on the parent ToolBar fires its ButtonClick for this
				// button, as a mouse click would.
				typeof(ToolBar).GetMethod("OnButtonClick", Any).Invoke(b.Parent, new object[] { new ToolBarButtonClickEventArgs(b) });
			});
		}

		static void DoubleClick(Control c)
		{
			// Double-click acts on whatever rows Select marked beforehand.
			Ui.Run(() => typeof(Control).GetMethod("OnDoubleClick", Any).Invoke(c, new object[] { EventArgs.Empty }));
		}

		static void Select(ListView lv, params int[] rows)
		{
			Ui.Run(() =>
			{
				// Every row is set, so rows not listed are deselected. Indexes with no row are
				// ignored.
				foreach (ListViewItem i in lv.Items)
					i.Selected = rows.Contains(i.Index);
			});
		}

		/// <summary>Text typed into the number box: its KeyUp as the box raises it.</summary>
		void Type(string text)
		{
			TextBox tb = this.Number;
			Ui.Run(() =>
			{
				tb.Focus();
				// The text is set in one step, then the KeyUp handler is called directly, so the
				// search runs on the whole typed text.
				tb.Text = text;
			});
			this.op.Call("textBoxOutNumber_KeyUp", tb, new KeyEventArgs(Keys.D0));
		}

		/// <summary>A key pressed in the number box: the program's filter first, then the box's own.</summary>
		void BoxKey(Keys key)
		{
			PrivTextControl tb = (PrivTextControl)this.Number;
			Ui.Run(() =>
			{
				// For both message codes the program's filter gets the message first. The box's
				// own PreFilterMessage runs only when the filter returns false, that is, when it
				// did not handle the key.
				foreach (int msg in new[] { 0x100, 0x101 })
				{
					// The key goes in wParam, and the message is addressed to the box's window
					// handle.
					Message m = Message.Create(tb.Handle, msg, (IntPtr)key, IntPtr.Zero);
					if (!this.op.Filter.PreFilterMessage(ref m))
						tb.PreFilterMessage(ref m);
				}
			});
		}

		void Ring(string from, string to = "Operator")
		{
			// A reply of "0" to call? counts as a failed call.
			Assert.NotEqual("0", this.pbx.Get("call?from=" + from + "&to=" + to).Trim());
		}

		void Dial(string number)
		{
			// The call is placed from the operator's own user, whose handle is read from
			// m_UserHandle.
			Ui.Run(() => this.op.Data.pbx_call(this.op.Get<int>("m_UserHandle"), "", number, ""));
		}

		[Fact]
		public void IncomingCall_Rings_AcceptButtonConnects_ClearButtonEnds()
		{
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			this.Click("toolBarButtonActiveAccept");
			WaitRows(this.Active, "connected call", "555||Connect");
			// Once the call is connected, Accept has nothing left to take and is disabled.
			Assert.False(this.Enabled("toolBarButtonActiveAccept"));
			this.Click("toolBarButtonActiveClear");
			WaitRows(this.Active, "no call");
			// After the clear, the PBX's hangup reply for 555 must be "0".
			Assert.Equal("0", this.pbx.Get("hangup?number=555").Trim());
		}

		[Fact]
		public void SpaceAccepts_EscapeClears()
		{
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			this.op.Key(Keys.Space);
			WaitRows(this.Active, "connected call", "555||Connect");
			this.op.Key(Keys.Escape);
			WaitRows(this.Active, "no call");
		}

		[Fact]
		public void DoubleClickAcceptsTheSelectedCall()
		{
			this.Ring("555");
			this.Ring("556");
			WaitRows(this.Active, "two ringing calls", "555||Alert", "556||Alert");
			// Only the second ringing call is selected, so the double-click must connect 556 and
			// leave 555 ringing.
			Select(this.Active, 1);
			DoubleClick(this.Active);
			WaitRows(this.Active, "second connected", "555||Alert", "556||Connect");
		}

		[Fact]
		public void Transfer_JoinsTheTwoCalls()
		{
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			this.Click("toolBarButtonActiveAccept");
			this.Dial("200");
			// The dialled 200 is a known user, so its name column shows Alice.
			WaitRows(this.Active, "two calls", "555||Connect", "200|Alice|Alert");
			this.Click("toolBarButtonActiveTransfer");
			WaitRows(this.Active, "operator free");
			// After the transfer, Alice must show channel 1 and no alert.
			Ui.WaitFor(() => this.User("Alice").channel == 1 && this.User("Alice").alert == 0, "Alice talks to the caller");
		}

		[Fact]
		public void DropOnBlfUser_RedirectsTheCall()
		{
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			BLFControl blf = this.op.Get<BLFControl>("blfControl1");
			string alice = this.User("Alice").guid;

			// only a call handle (a boxed int) is redirected
			Ui.Run(() => blf.CBBlfDragDrop("555", alice));
			// A dropped string is ignored: the one row stays.
			Assert.Equal(1, Rows(this.Active).Length);

			int handle = this.Handle(0);
			Ui.Run(() => blf.CBBlfDragDrop(handle, alice));
			WaitRows(this.Active, "call handed on");
			Ui.WaitFor(() => this.User("Alice").alert == 1, "Alice rings");
		}

		[Fact]
		public void DragOverAUserOfAnotherGroupList_DropRedirectsToThem()
		{
			// With two BLF groups in list mode, each group gets its own ListView, and Alice and
			// Waiting sit in different lists.
			Ui.Run(() => this.op.Data.config_set_value("blf_groups", "sales,ops"));
			MainWindowTests.Apply(this.op, "blf_mode", "list");
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			int handle = this.Handle(0);
			ListViewItem waiting = MainWindowTests.Item(this.op, "101:waiting"), alice = MainWindowTests.Item(this.op, "200:alice");

			// Waiting is selected in "ops", then the call is dragged over Alice in "sales" and dropped
			Ui.Run(() => waiting.Selected = true);
			DragEventArgs e = Ui.Run(() =>
			{
				// The drop point is 5 pixels inside Alice's item, converted to screen coordinates
				// as DragEventArgs carries them.
				System.Drawing.Point p = alice.ListView.PointToScreen(new System.Drawing.Point(alice.Bounds.X + 5, alice.Bounds.Y + 5));
				return new DragEventArgs(new DataObject(handle), 0, p.X, p.Y, DragDropEffects.Copy, DragDropEffects.Copy);
			});
			// The same args go to DragOver and DragDrop. The user under the pointer must win over
			// the item selected in the other list.
			MainWindowTests.On(alice.ListView, "OnDragOver", e);
			MainWindowTests.On(alice.ListView, "OnDragDrop", e);
			WaitRows(this.Active, "call handed on");
			Ui.WaitFor(() => this.User("Alice").alert == 1, "Alice rings");
		}

		[Fact]
		public void EndWithSearch_RedirectsToTheResultOrTheTypedNumber()
		{
			this.Ring("555");
			this.Ring("556");
			WaitRows(this.Active, "two ringing calls", "555||Alert", "556||Alert");
			Select(this.Active, 1);
			// With the second call selected and exactly one search result, End hands 556 to Alice
			// and leaves 555.
			this.Type("Ali");
			Ui.WaitFor(() => this.Results.Items.Count == 1, "Alice found");
			this.Click("toolBarButtonEnd");
			WaitRows(this.Active, "selected call handed on", "555||Alert");
			Ui.WaitFor(() => this.User("Alice").alert == 1, "Alice rings");

			// "300" finds no user, so End uses the typed number for the one call left, and the PBX
			// then reports 300 answered ("1").
			this.Type("300");
			Ui.WaitFor(() => this.Enabled("toolBarButtonEnd"), "End enabled");
			Assert.Empty(Ui.Run(() => this.Results.Items));
			this.Click("toolBarButtonEnd");
			WaitRows(this.Active, "first call handed on");
			Assert.Equal("1", this.pbx.Get("answer?number=300").Trim());
		}

		[Fact]
		public void WaitingCall_IsShownAndTakenToTheOperator()
		{
			this.Ring("555", "Waiting");
			// A call to the waiting user shows only in the Waiting list.
			WaitRows(this.Waiting, "waiting call", "555||Alert");
			Assert.Empty(Rows(this.Active));
			Select(this.Waiting, 0);
			DoubleClick(this.Waiting);
			WaitRows(this.Waiting, "taken from the waiting user");
			WaitRows(this.Active, "taken to the operator", "555|");
			// a call taken over is not missed
			Assert.Empty(Rows(this.Journal));
		}

		[Fact]
		public void UnansweredCall_IsMissedInTheJournal_AndMarksTheTab()
		{
			TabPage tab = this.op.Get<TabPage>("Journal");
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			this.pbx.Get("hangup?number=555");
			WaitRows(this.Active, "call gone");
			// "" matches any one row, so this waits for exactly one journal entry.
			WaitRows(this.Journal, "missed entry", "");
			Assert.EndsWith("|Missed|555", Rows(this.Journal)[0]);
			// A missed call sets the Journal tab's image to 13. Selecting the tab (283) resets it
			// to -1.
			Assert.Equal(13, Ui.Run(() => tab.ImageIndex));

			this.Ring("556", "Waiting");
			WaitRows(this.Waiting, "waiting call", "556||Alert");
			this.pbx.Get("hangup?number=556");
			WaitRows(this.Journal, "missed waiting call", "", "");
			// Row 0 holds 556, added after 555, so the newest entry is at the top.
			Assert.EndsWith("|Missed|556", Rows(this.Journal)[0]);

			Ui.Run(() => this.op.Get<TabControl>("tabControlMain").SelectedTab = tab);
			Assert.Equal(-1, Ui.Run(() => tab.ImageIndex));
		}

		[Fact]
		public void Journal_TalkedCallsAreConnected_UnansweredOutboundIsNotRecorded()
		{
			TabPage tab = this.op.Get<TabPage>("Journal");
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			this.Click("toolBarButtonActiveAccept");
			WaitRows(this.Active, "connected", "555||Connect");
			this.pbx.Get("hangup?number=555");
			WaitRows(this.Journal, "connected entry", "");
			Assert.EndsWith("|In|555", Rows(this.Journal)[0]);

			this.Dial("777");
			WaitRows(this.Active, "outgoing call", "777|");
			// 777 is hung up before anyone answers, so it adds no entry. The journal ends with
			// just 555 and 778.
			this.pbx.Get("hangup?number=777");
			this.Dial("778");
			WaitRows(this.Active, "second outgoing call", "778|");
			this.pbx.Get("answer?number=778");
			WaitRows(this.Active, "second talking", "778||Connect");
			this.pbx.Get("hangup?number=778");
			WaitRows(this.Journal, "two entries", "", "");
			Assert.EndsWith("|Out|778", Rows(this.Journal)[0]);
			// No call was missed, so the tab does not get image 13.
			Assert.NotEqual(13, Ui.Run(() => tab.ImageIndex));
		}

		[Fact]
		public void JournalDial_CallsTheEntry()
		{
			this.Ring("555");
			WaitRows(this.Active, "ringing call", "555||Alert");
			this.pbx.Get("hangup?number=555");
			WaitRows(this.Journal, "missed entry", "");
			// Journal Dial stays disabled until the Journal tab is shown and an entry is selected.
			Assert.False(this.Enabled("toolBarButtonJournalDial"));
			Ui.Run(() => this.op.Get<TabControl>("tabControlMain").SelectedTab = this.op.Get<TabPage>("Journal"));
			Select(this.Journal, 0);
			this.Click("toolBarButtonJournalDial");
			WaitRows(this.Active, "call to the entry", "555||Alert");
			Assert.True(Ui.Run(() => ((ICall)this.Active.Items[0].Tag).outbound));
		}

		[Fact]
		public void TypedNameOrDigits_SearchAndShowTheResult()
		{
			// The CFU diversion to 300 is set before the search, so Alice's result shows the line
			// "CFU: 300".
			Assert.True(Ui.Run(() => this.op.Data.diversion_add(this.op.Data.diversion_make("cfu", "300"), "Alice")));
			this.Type("Ali");
			Ui.WaitFor(() => this.Results.Items.Count == 1, "Alice found");
			PrivListBoxItem alice = Ui.Run(() => (PrivListBoxItem)this.Results.Items[0]);
			Assert.Equal("200:Alice\nStatus: free\nLocation: site\nCFU: 300\n", alice.Text);
			Assert.NotNull(alice.urIcon);
			Assert.Equal(alice, Ui.Run(() => this.Results.SelectedItem));

			// a digit typed elsewhere starts a number search in the number box
			Ui.Run(() => this.Active.Focus());
			// D2 goes to the Active list, yet it lands in the number box as "2" and finds both 200
			// and 201.
			this.op.Key(Keys.D2);
			Ui.WaitFor(() => this.Results.Items.Count == 2, "200 and 201 found");
			Assert.Equal("2", Ui.Run(() => this.Number.Text));
			PrivListBoxItem bob = Ui.Run(() => (PrivListBoxItem)this.Results.Items[1]);
			Assert.StartsWith("201:Bob\nStatus: not registered\n", bob.Text);
			// Bob is not registered and gets no icon.
			Assert.Null(bob.urIcon);
		}

		[Fact]
		public void EnterOrDoubleClick_CallsTheSelectedResult()
		{
			this.Type("Ali");
			Ui.WaitFor(() => this.Results.Items.Count == 1, "Alice found");
			// Enter calls the selected result, then empties both the result list and the box.
			this.BoxKey(Keys.Enter);
			WaitRows(this.Active, "call to Alice", "200|Alice|Alert");
			Assert.Empty(Ui.Run(() => this.Results.Items));
			Assert.Equal("", Ui.Run(() => this.Number.Text));
			this.op.Key(Keys.Escape);
			WaitRows(this.Active, "cleared");

			this.Type("Wai");
			Ui.WaitFor(() => this.Results.Items.Count == 1, "Waiting found");
			DoubleClick(this.Results);
			WaitRows(this.Active, "call to Waiting", "101|Waiting|Alert");
		}

		[Fact]
		public void DigitsWithExclamationMark_AreDialledWithoutSearch()
		{
			this.Type("20");
			Ui.WaitFor(() => this.Results.Items.Count == 2, "200 and 201 found");
			// The "!" stops the search. Enter dials the digits, and 201 shows as Bob.
			this.Type("20!1");
			Assert.Empty(Ui.Run(() => this.Results.Items));
			this.BoxKey(Keys.Enter);
			WaitRows(this.Active, "call to 201", "201|Bob|");
		}

		[Fact]
		public void PlusNumber_IsDialledAsTheDiallingLocationSays()
		{
			// With the dialling location set up for the operator, +49 7031 123 is dialled as 0123.
			// +49 89 123 becomes 0089123, and +44 20 123 becomes 0004420123.
			this.Type("+49 7031 123");
			Assert.Empty(Ui.Run(() => this.Results.Items));
			this.BoxKey(Keys.Enter);
			WaitRows(this.Active, "local call", "0123|");
			this.Type("+49 89 123");
			this.BoxKey(Keys.Enter);
			WaitRows(this.Active, "long-distance call", "0123|", "0089123|");
			this.Type("+44 20 123");
			this.BoxKey(Keys.Enter);
			WaitRows(this.Active, "three calls", "0123|", "0089123|", "0004420123|");
		}

		[Fact]
		public void Accept_TakesOnlyAnIncomingAlertingCall()
		{
			this.Dial("200");
			WaitRows(this.Active, "outgoing call", "200|Alice|Alert");
			// Accept ignores an outgoing call even while it alerts, and Space leaves it alerting
			// too.
			Assert.False(this.Enabled("toolBarButtonActiveAccept"));
			this.op.Key(Keys.Space);

			this.Ring("555");
			WaitRows(this.Active, "ringing call", "200|Alice|Alert", "555||Alert");
			// The outgoing row is selected, yet Accept connects the incoming 555. A waiting call
			// that rings and goes in between must not change that.
			Select(this.Active, 0);
			// a call that comes and goes at the waiting user leaves Accept as it was
			this.Ring("556", "Waiting");
			WaitRows(this.Waiting, "waiting call", "556||Alert");
			this.pbx.Get("hangup?number=556");
			WaitRows(this.Waiting, "waiting call gone");
			this.Click("toolBarButtonActiveAccept");
			WaitRows(this.Active, "incoming connected", "200|Alice|Alert", "555||Connect");
		}

		[Fact]
		public void ActiveCalls_ShowTheConferenceSizeOnEachCall()
		{
			// Both calls join conference C1, so each row's last column shows 2. After 556 hangs
			// up, 555 shows 1.
			this.pbx.Get("call?from=555&to=Operator&conf=C1");
			this.pbx.Get("call?from=556&to=Operator&conf=C1");
			WaitRows(this.Active, "conference calls", "555||Alert||2", "556||Alert||2");
			this.pbx.Get("hangup?number=556");
			WaitRows(this.Active, "one left", "555||Alert||1");
		}

		[Fact]
		public void Transfer_NeedsTwoCallsOrTwoSelected()
		{
			this.Ring("555");
			this.Ring("556");
			WaitRows(this.Active, "two calls", "555||Alert", "556||Alert");
			// Transfer works with exactly two calls. With three it and Clear are disabled until
			// two rows are selected, and the unselected call stays.
			Assert.True(this.Enabled("toolBarButtonActiveTransfer"));
			this.Ring("557");
			WaitRows(this.Active, "three calls", "555|", "556|", "557|");
			Assert.False(this.Enabled("toolBarButtonActiveTransfer"));
			Assert.False(this.Enabled("toolBarButtonActiveClear"));

			Select(this.Active, 0, 2);
			this.Click("toolBarButtonActiveTransfer");
			WaitRows(this.Active, "the unselected call left", "556||Alert");
			Assert.True(this.Enabled("toolBarButtonActiveClear"));
		}

		/// <summary>The list's own drawing of its rows, into a bitmap of its size.</summary>
		static Bitmap Paint(ListView lv)
		{
			// FlickerFreeListView's OnPaint is called directly into a bitmap the size of the list,
			// so the test needs no screen.
			return Ui.Run(() =>
			{
				Bitmap b = new Bitmap(lv.Width, lv.Height);
				using (Graphics g = Graphics.FromImage(b))
					typeof(FlickerFreeListView).GetMethod("OnPaint", Any).Invoke(lv, new object[] { new PaintEventArgs(g, new Rectangle(Point.Empty, b.Size)) });
				return b;
			});
		}

		[Fact]
		public void OwnerDraw_CellsFollowTheHorizontalScroll_RowsWithoutAnImageAreDrawn()
		{
			// the active calls' columns are wider than the pane: scrolled, "Alert" is drawn in the State column as the header shows it
			this.Ring("555");
			WaitRows(this.Active, "incoming call", "555||Alert");
			ListView lv = this.Active;
			// The list is scrolled 40 pixels through its private h_scroll bar, so the cells must
			// be drawn shifted to match their SubItem bounds.
			Ui.Run(() => ((ScrollBar)typeof(ListView).GetField("h_scroll", Any).GetValue(lv)).Value = 40);
			Rectangle name = Ui.Run(() => lv.Items[0].SubItems[1].Bounds), state = Ui.Run(() => lv.Items[0].SubItems[2].Bounds);
			Bitmap shot = Paint(lv);
			// Scanning right from the name column along the state cell's middle row, the first
			// dark pixel must fall within 8 pixels of the State column's left edge.
			int text = Enumerable.Range(name.X, lv.Width - name.X).First(x => shot.GetPixel(x, state.Y + state.Height / 2).GetBrightness() < 0.5f);
			Assert.InRange(text, state.X, state.X + 8);

			// a list with images whose rows have none
			Form f = Ui.Run(() =>
			{
				Form form = new Form();
				// The list has an image list, but its items have no image. Their red background
				// must still be drawn.
				FlickerFreeListView l = new FlickerFreeListView { View = View.Details, Dock = DockStyle.Fill, SmallImageList = new ImageList() };
				l.SmallImageList.Images.Add(new Bitmap(16, 16));
				l.Columns.Add("", 100);
				foreach (string t in new[] { "a", "b" })
					l.Items.Add(t).BackColor = Color.Red;
				form.Controls.Add(l);
				form.Show();
				return form;
			});
			ListView drawn = Ui.Run(() => (ListView)f.Controls[0]);
			Rectangle last = Ui.Run(() => drawn.Items[1].Bounds);
			// A pixel just inside the last row's right edge must be red.
			Assert.Equal(Color.Red.ToArgb(), Paint(drawn).GetPixel(last.Right - 2, last.Y + 1).ToArgb());
			Ui.Run(() => f.Close());
		}
	}
}
