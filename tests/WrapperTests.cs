/*
 * Exercises the PBX wrapper library through xUnit facts, each with its own StubPbx that is
 * disposed after the test. Tests reach the wrapper through a Session, running calls on it with Do
 * and reading what the wrapper reported back from Session.Gui (users, calls, search results,
 * journal and a text log). Events on the PBX side are provoked with Get requests on the StubPbx,
 * such as "call?from=555&to=Operator" or "hangup?number=555". Their effects arrive later, so tests
 * poll with Ui.WaitFor or Session.WaitCall before asserting. Tests that write settings use a
 * GUID-named sub-key under Software\pelvovo\client and delete it at the end.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.Win32;
using pelvovo.IPbxWrapper;
using Xunit;

namespace pelvovo.Tests
{
	/// <summary>
	/// The wrapper library, made with PbxWrapperCreator as the program makes it, against the
	/// stand-in PBX.
	/// </summary>
	public class WrapperTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance for each fact, so every test gets a fresh StubPbx.
		/// </summary>
		readonly StubPbx pbx = new StubPbx();

		/// <summary>
		/// xUnit calls this after each fact, after the test's own using blocks have closed their
		/// sessions.
		/// </summary>
		public void Dispose()
		{
			this.pbx.Dispose();
		}

		/// <summary>
		/// Masking with iCS_CALLSTATE keeps only the call-state bits, so flag bits such as
		/// iCF_INCOMING do not stop the comparison with the wanted state.
		/// </summary>
		static bool Incoming(ICall c, ICallState state)
		{
			return !c.outbound && (c.state & (int)ICallState.iCS_CALLSTATE) == (int)state;
		}

		[Fact]
		public void Settings_RoundTripThroughRegistry_WithoutPassword()
		{
			// A GUID-named sub-key keeps separate runs from reading or deleting each other's
			// settings.
			string sub = "test-" + Guid.NewGuid().ToString("N");
			using (Session a = new Session(this.pbx))
			{
				int op = a.Connect();
				a.Do(d => d.config_set_value("max_redial_list", 1));
				a.Do(d => d.config_set_value("waiting_user", "Waiting"));
				a.Do(d => d.pbx_call(op, "", "555", ""));
				a.Do(d => d.pbx_call(op, "", "556", ""));
				a.Do(d => d.config_write(sub));
			}
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\pelvovo\\client\\" + sub);
			// The connection password must never be stored under a plain "password" value.
			Assert.Null(key.GetValue("password"));
			Assert.Equal("Waiting", key.GetValue("waiting_user"));

			using (Session b = new Session(this.pbx))
			{
				// A fresh session loads the sub-key, so every value asserted here came from the
				// registry.
				b.Do(d => d.config_read(sub));
				Assert.Null(b.Data.config["password"]);
				Assert.Equal(StubPbx.Account, b.Data.config_get_value_as("account", typeof(string)));
				Assert.Equal(new[] { "555", "556" }, b.Data.get_redial_entries().Select(e => e.number));

				// the restored limit of one evicts the oldest entry on the next call
				b.Do(d => d.config_set_value("password", StubPbx.Password));
				// Connecting needs the password that was just put back, because config_read left
				// it null.
				int op = b.Connect();
				b.Do(d => d.pbx_call(op, "", "557", ""));
				Assert.Equal(new[] { "556", "557" }, b.Data.get_redial_entries().Select(e => e.number));
			}
			// Deleted only after the second session is closed.
			Registry.CurrentUser.DeleteSubKeyTree("Software\\pelvovo\\client\\" + sub);
		}

		[Fact]
		public void Connect_UsersArriveAndChange()
		{
			using (Session s = new Session(this.pbx))
			{
				s.Connect();
				// The user states are read directly after Connect, with no wait.
				Assert.Equal(1, s.Gui.Users["Alice"].state);
				Assert.Equal(0, s.Gui.Users["Bob"].state);
				Assert.Equal("sales", s.Gui.Users["Alice"].groups[0].name);
				Assert.Equal("site", s.Gui.Users["Alice"].loc);

				// The PBX-side call to Alice shows up as an "updateuser Alice 1/0" log line, which
				// arrives later and is therefore polled for.
				this.pbx.Get("call?from=555&to=Alice");
				Ui.WaitFor(() => s.Gui.Log.Contains("updateuser Alice 1/0"), "Alice ringing");
			}
		}

		[Fact]
		public void Connect_FailsAsTheCodeSays()
		{
			// The wrong password makes pbx_setup throw, not return a failure value.
			using (Session s = new Session(this.pbx, "wrong"))
				Assert.ThrowsAny<Exception>(() => s.Do(d => d.pbx_setup("tests")));

			using (Session s = new Session(this.pbx))
			{
				s.Connect();
				// An unknown user name gives handle 0 instead of an exception.
				Assert.Equal(0, s.Do(d => d.pbx_UserInitialize("Nobody", false)));
			}

			using (Session s = new Session(this.pbx))
			{
				// Without a url, setup fails with a message that asks for reconfiguration.
				s.Data.config.Remove("url");
				Exception e = Assert.ThrowsAny<Exception>(() => s.Do(d => d.pbx_setup("tests")));
				Assert.Contains("reconfigure", e.Message);
			}
		}

		[Fact]
		public void IncomingCall_AcceptedAndCleared()
		{
			using (Session s = new Session(this.pbx))
			{
				int op = s.Connect();
				this.pbx.Get("call?from=555&to=Operator");
				ICall call = s.WaitCall(op, c => Incoming(c, ICallState.ALERT), "incoming call");
				Assert.Equal("555", call.e164);
				// The incoming flag sits in bits outside the call-state mask, so it can be set
				// together with ALERT.
				Assert.Equal((int)ICallState.iCF_INCOMING, call.state & (int)ICallState.iCF_INCOMING);

				s.Do(d => d.pbx_accept(call.handle));
				// Accepting finishes later, so the test waits before checking the log.
				Ui.WaitFor(() => call.is_active(), "connected");
				// The log line is built from the handle and the call's state after acceptance.
				Assert.Contains("updatecall " + call.handle + " " + call.state, s.Gui.Log);

				s.Do(d => d.pbx_clear(call.handle));
				Ui.WaitFor(() => s.Gui.Log.Contains("removecall " + call.handle), "cleared");
			}
		}

		[Fact]
		public void PlacedCall_RingsTheUserAndFillsRedial()
		{
			using (Session s = new Session(this.pbx))
			{
				int op = s.Connect();
				// Alice must be initialized to get a handle that WaitCall can watch.
				int alice = s.Do(d => d.pbx_UserInitialize("Alice", false));
				s.Do(d => d.pbx_call(op, "Alice", "200", "alice"));
				ICall mine = s.WaitCall(op, c => c.outbound && c.e164 == "200", "outgoing call");
				s.WaitCall(alice, c => Incoming(c, ICallState.ALERT) && c.e164 == "100", "Alice rings");
				// The redial entry keeps the name passed to pbx_call, and the newest call is at
				// index 0.
				Assert.Equal("Alice", s.Data.get_redial_entries()[0].name);

				s.Do(d => d.pbx_clear(mine.handle));
				// Clearing only the operator's end also ends Alice's call.
				Ui.WaitFor(() => s.Gui.CallsOf(alice).Count == 0, "both ends cleared");
			}
		}

		[Fact]
		public void Redirect_MovesTheCallToTheWaitingUser()
		{
			using (Session s = new Session(this.pbx))
			{
				int op = s.Connect();
				int waiting = s.Do(d => d.pbx_UserInitialize("Waiting", false));
				this.pbx.Get("call?from=555&to=Operator");
				ICall call = s.WaitCall(op, c => Incoming(c, ICallState.ALERT), "incoming call");

				// The call is redirected by user name to Waiting, so it must ring there and leave
				// the operator.
				s.Do(d => d.pbx_redirect(call.handle, "Waiting", "101", ""));
				s.WaitCall(waiting, c => Incoming(c, ICallState.ALERT) && c.e164 == "555", "redirected call");
				Ui.WaitFor(() => s.Gui.CallsOf(op).Count == 0, "gone from the operator");
			}
		}

		[Fact]
		public void Pickup_TakesTheAlertingCallOfAnotherUser()
		{
			using (Session s = new Session(this.pbx))
			{
				int op = s.Connect();
				int waiting = s.Do(d => d.pbx_UserInitialize("Waiting", false));
				this.pbx.Get("call?from=555&to=Waiting");
				ICall call = s.WaitCall(waiting, c => Incoming(c, ICallState.ALERT), "waiting call");

				// A positive result is the handle of the new call on the operator's side.
				int taken = s.Do(d => d.pbx_pickup(op, "Waiting", call.handle));
				Assert.True(taken > 0);
				ICall mine = s.WaitCall(op, c => c.handle == taken, "picked-up call");
				Assert.Equal("555", mine.e164);
				Ui.WaitFor(() => s.Gui.CallsOf(waiting).Count == 0, "gone from the waiting user");
			}
		}

		[Fact]
		public void Transfer_JoinsTheTwoFarEnds()
		{
			using (Session s = new Session(this.pbx))
			{
				int op = s.Connect();
				int alice = s.Do(d => d.pbx_UserInitialize("Alice", false));
				this.pbx.Get("call?from=555&to=Operator");
				ICall a = s.WaitCall(op, c => Incoming(c, ICallState.ALERT), "incoming call");
				s.Do(d => d.pbx_accept(a.handle));
				s.Do(d => d.pbx_call(op, "Alice", "200", "alice"));
				// The operator now holds two calls: a, from 555, and b, to Alice.
				ICall b = s.WaitCall(op, c => c.outbound, "second call");

				// After the transfer the operator has no calls left, and Alice's call carries the
				// original caller 555.
				s.Do(d => d.pbx_transfer(a.handle, b.handle));
				Ui.WaitFor(() => s.Gui.CallsOf(op).Count == 0, "operator free");
				s.WaitCall(alice, c => c.e164 == "555", "Alice has the caller");
			}
		}

		[Fact]
		public void Conference_CountsTheCallsCarryingItsId()
		{
			using (Session s = new Session(this.pbx))
			{
				int op = s.Connect();
				this.pbx.Get("call?from=555&to=Operator&conf=C1");
				this.pbx.Get("call?from=556&to=Operator&conf=C1");
				s.WaitCall(op, c => c.e164 == "556" && c.confId == "C1", "second conference call");
				// Both calls tagged conf=C1 count toward C1.
				Assert.Equal(2, s.Data.conf_count_calls("C1"));

				this.pbx.Get("hangup?number=555");
				Ui.WaitFor(() => s.Data.conf_count_calls("C1") == 1, "one left");

				// after a reconnect the same conference id starts afresh
				op = s.Connect();
				this.pbx.Get("call?from=557&to=Operator&conf=C1");
				s.WaitCall(op, c => c.e164 == "557", "conference call after reconnect");
				Assert.Equal(1, s.Data.conf_count_calls("C1"));
			}
		}

		[Fact]
		public void Search_FindsUsersWithDiversionsAndTheMaster()
		{
			using (Session s = new Session(this.pbx))
			{
				s.Connect();
				// The diversion is added before the search so that the result has one to return.
				Assert.True(s.Do(d => d.diversion_add(d.diversion_make("cfu", "300"), "Alice")));
				// The arguments are request id 7, name prefix "Ali" and a limit of 5. Each Found
				// entry is an object array of id, user and diversion array.
				s.Do(d => d.pbx_async_find_users(7, "Ali", null, null, 5));
				Ui.WaitFor(() => s.Gui.Found.Count == 1, "search result");
				object[] found = s.Gui.Found[0];
				Assert.Equal(7, found[0]);
				Assert.Equal("200", ((IUser)found[1]).e164);
				IDiversion div = ((IDiversion[])found[2])[0];
				Assert.Equal(IDiversionType.CFU, div.type);
				Assert.Equal("300", div.dest_e164);

				// The special name "_MASTER_" makes the wrapper report the master url, which here
				// is the StubPbx's own.
				s.Do(d => d.pbx_async_update_info("_MASTER_"));
				Ui.WaitFor(() => s.Gui.Master != null, "master url");
				Assert.Equal(this.pbx.Url, s.Gui.Master);
			}

			// Za's location does not know Za, Zb's diversions can't be read: Za is left out, Zb
			// comes without diversions, and the search goes on to Zc
			using (StubPbx far = new StubPbx())
			using (StubPbx near = new StubPbx("user cn=Za e164=300 guid=g-za registered=1 loc=far\nlocation far " + far.Url +
				"\nuser cn=Zb e164=301 guid=g-zb registered=1\nuser cn=Zc e164=302 guid=g-zc registered=1\n"))
			using (Session s = new Session(near))
			{
				s.Connect();
				// Twenty-one diversions are given to Zb. With these, Zb's search result carries
				// null in place of a diversion array.
				for (int i = 0; i < 21; i++)
					Assert.True(s.Do(d => d.diversion_add(d.diversion_make("cfu", "40" + i), "Zb")));
				s.Do(d => d.pbx_async_find_users(8, "Z", null, null, 5));
				Ui.WaitFor(() => s.Gui.Found.Count == 2, "search results");
				// Only Zb and Zc come back, in that order, even though Za also matches "Z".
				Assert.Equal(new[] { "Zb", "Zc" }, s.Gui.Found.Select(f => ((IUser)f[1]).name));
				Assert.Null(s.Gui.Found[0][2]);
			}
		}

		[Fact]
		public void Diversions_AddQueryDelete()
		{
			using (Session s = new Session(this.pbx))
			{
				s.Connect();
				// With no diversions, the query gives null, not an empty array.
				Assert.Null(s.Do(d => d.diversion_query("Alice")));
				Assert.True(s.Do(d => d.diversion_add(d.diversion_make("cfb", "301"), "Alice")));
				IDiversion div = s.Do(d => d.diversion_query("Alice"))[0];
				Assert.Equal(IDiversionType.CFB, div.type);
				Assert.Equal("301", div.dest_e164);

				Assert.True(s.Do(d => d.diversion_del(div, "Alice")));
				Assert.Null(s.Do(d => d.diversion_query("Alice")));
			}
		}

		[Fact]
		public void Journal_KeepsMissedAndConnectedCallsUpToTheCap()
		{
			string sub = "test-" + Guid.NewGuid().ToString("N");
			using (Session s = new Session(this.pbx))
			{
				// The journal cap is written to a sub-key and read back before connecting, so it
				// comes from config_read. The password is then set again.
				s.Do(d => d.config_set_value("max_journal_list", 1));
				s.Do(d => d.config_write(sub));
				s.Do(d => d.config_read(sub));
				s.Do(d => d.config_set_value("password", StubPbx.Password));
				int op = s.Connect();
				this.pbx.Get("call?from=555&to=Operator");
				this.pbx.Get("call?from=556&to=Operator");
				ICall first = s.WaitCall(op, c => c.e164 == "555", "first call");
				ICall second = s.WaitCall(op, c => c.e164 == "556", "second call");
				foreach (ICall c in new[] { first, second })
				{
					// Each call gets an "act-in" time and is marked MISSED before it is added.
					c.application_context_set("act-in", DateTime.Now);
					c.journal_type = IJournalType.MISSED;
				}
				s.Do(d => d.journal_add(first));
				s.Do(d => d.journal_add(second));
				// With a cap of one, the second missed call pushes out the first: 555 is dropped
				// and 556 stays.
				Assert.Equal(new[] { "556" }, s.Gui.Journal.Select(e => e.e164));

				second.journal_type = IJournalType.CONNECTED;
				s.Do(d => d.journal_add(second));
				// The connected entry is kept as well, so the count is 2: the missed 556 at index
				// 0 and the connected one at index 1.
				Assert.Equal(2, s.Gui.Journal.Count);
				Assert.Equal(IJournalType.CONNECTED, s.Gui.Journal[1].type);

				// a call that was neither missed nor connected is not recorded
				first.journal_type = IJournalType.NONE;
				s.Do(d => d.journal_add(first));
				Assert.Equal(2, s.Gui.Journal.Count);
			}
			Registry.CurrentUser.DeleteSubKeyTree("Software\\pelvovo\\client\\" + sub);
		}

		[Fact]
		public void EchoBoxNameLicenceAndShutdown()
		{
			using (Session s = new Session(this.pbx))
			{
				s.Connect();
				Assert.True(s.Do(d => d.pbx_echo()) > 0);
				Assert.Equal("Test Box", s.Do(d => d.GetBoxName()));
				// no name where the url is not plain http or the start page has no TITLE line
				s.Do(d => d.config_set_value("url", this.pbx.Url.Replace("http:", "https:")));
				Assert.Null(s.Do(d => d.GetBoxName()));
				// A one-shot listener serves a page whose title tag is lowercase and on the same
				// line as the rest. GetBoxName still returns null for it.
				using (HttpListener page = new HttpListener())
				{
					string url = "http://127.0.0.1:" + StubPbx.FreePort() + "/";
					page.Prefixes.Add(url);
					page.Start();
					page.BeginGetContext(ar =>
					{
						HttpListenerContext c = page.EndGetContext(ar);
						byte[] html = Encoding.ASCII.GetBytes("<html><head><title>Box</title></head></html>");
						c.Response.OutputStream.Write(html, 0, html.Length);
						c.Response.Close();
					}, null);
					s.Do(d => d.config_set_value("url", url));
					Assert.Null(s.Do(d => d.GetBoxName()));
				}
				s.Do(d => d.config_set_value("url", this.pbx.Url));
				// Against the StubPbx, pbx_license returns false for "Operators=1".
				Assert.False(s.Do(d => d.pbx_license("Operators=1")));

				// After shutdown the user list is empty and further PBX calls such as echo throw.
				s.Do(d => d.pbx_shutdown());
				Assert.Empty(s.Gui.Users);
				Assert.ThrowsAny<Exception>(() => s.Do(d => d.pbx_echo()));
			}
		}
	}
}
