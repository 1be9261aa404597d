using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pelvovo.Tests
{
	/// <summary>
	/// The stand-in PBX (stubs/pbx), started on a free loopback port with a data file of its own.
	/// </summary>
	public sealed class StubPbx : IDisposable
	{
		public const string Account = "admin";
		public const string Password = "secret";
		public readonly int Port;
		public readonly string Url;
		readonly Process process;
		readonly string dataFile;

		public StubPbx(string extraLines = "", int port = 0)
		{
			this.Port = FreePort(port);
			this.Url = "http://127.0.0.1:" + this.Port + "/pbx";
			this.dataFile = Path.GetTempFileName();
			File.WriteAllText(this.dataFile,
				"box Test Box\n" +
				"account " + Account + " " + Password + "\n" +
				"user cn=Operator e164=100 h323=operator guid=g-op registered=1 groups=ops\n" +
				"user cn=Waiting e164=101 h323=waiting guid=g-wait registered=1 groups=ops\n" +
				"user cn=Alice e164=200 h323=alice guid=g-alice registered=1 groups=sales loc=site\n" +
				"user cn=Bob e164=201 h323=bob guid=g-bob registered=0 groups=sales\n" +
				"user cn=_MASTER_ guid=g-master registered=1 loc=master\n" +
				"location master " + this.Url + "\n" +
				"location site " + this.Url + "\n" + extraLines);
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pbxstub.exe");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + this.Port + " \"" + this.dataFile + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			this.process = Process.Start(psi);
			string line;
			while ((line = this.process.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
			{
			}
			Assert.NotNull(line);
			new Thread(() => { while (this.process.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
		}

		/// <summary>A loopback port that is free now (the given one, or any when 0).</summary>
		public static int FreePort(int port = 0)
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Plain GET on the stand-in's outside-world requests, e.g. "call?from=555&amp;to=Operator".</summary>
		public string Get(string pathAndQuery)
		{
			using (WebClient wc = new WebClient())
				return wc.DownloadString("http://127.0.0.1:" + this.Port + "/" + pathAndQuery);
		}

		public void Dispose()
		{
			try { this.process.Kill(); } catch { }
			File.Delete(this.dataFile);
		}
	}

	/// <summary>
	/// One UI thread with a message loop for all tests; controls are made and used on it.
	/// </summary>
	public static class Ui
	{
		static Control marshal;
		static readonly object gate = new object();

		/// <summary>The marshalling control of the UI thread, started on first use.</summary>
		static Control Marshal()
		{
			lock (gate)
			{
				if (marshal != null)
					return marshal;
				Control made = null;
				ManualResetEvent ready = new ManualResetEvent(false);
				Thread t = new Thread(() =>
				{
					WindowsFormsSynchronizationContext.AutoInstall = false;	// as Main does
					made = new Control();
					IntPtr h = made.Handle;
					ready.Set();
					Application.Run();
				});
				t.IsBackground = true;
				t.SetApartmentState(ApartmentState.STA);
				t.Start();
				ready.WaitOne();
				return marshal = made;
			}
		}

		/// <summary>Runs on the UI thread; its exception comes out as it was thrown.</summary>
		public static T Run<T>(Func<T> f)
		{
			try
			{
				return (T)Marshal().Invoke(f);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static void Run(Action a)
		{
			Run(() => { a(); return 0; });
		}

		/// <summary>Waits until the condition, checked on the UI thread, holds.</summary>
		public static void WaitFor(Func<bool> cond, string what, int ms = 10000)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!Run(cond))
			{
				if (sw.ElapsedMilliseconds > ms)
					throw new TimeoutException("timed out waiting for " + what);
				Thread.Sleep(50);
			}
		}
	}

	/// <summary>
	/// The GUI side of the wrapper: records what the wrapper hands on, on the UI thread.
	/// </summary>
	public class GuiRecorder : Control, IGui
	{
		public readonly Dictionary<string, IUser> Users = new Dictionary<string, IUser>();
		public readonly List<string> Log = new List<string>();
		public readonly List<ICall> Calls = new List<ICall>();
		public readonly List<IJournalEntry> Journal = new List<IJournalEntry>();
		public readonly List<object[]> Found = new List<object[]>();
		public string Master;

		public static GuiRecorder Create()
		{
			return Ui.Run(() => { GuiRecorder g = new GuiRecorder(); IntPtr h = g.Handle; return g; });
		}

		public void FormAddUser(IUser user) { this.Users[user.name] = user; this.Log.Add("adduser " + user.name); }
		public void FormRemoveUser(IUser user) { this.Users.Remove(user.name); this.Log.Add("removeuser " + user.name); }
		public void FormUpdateUser(IUser user) { this.Log.Add("updateuser " + user.name + " " + user.alert + "/" + user.channel); }
		public void FormAddCall(ICall call) { this.Calls.Add(call); this.Log.Add("addcall " + call.handle); }
		public void FormRemoveCall(ICall call) { this.Calls.Remove(call); this.Log.Add("removecall " + call.handle); }
		public void FormUpdateCall(ICall call) { this.Log.Add("updatecall " + call.handle + " " + call.state); }
		public void FormAddJournalEntry(IJournalEntry entry) { this.Journal.Add(entry); }
		public void FormRemoveJournalEntry(IJournalEntry entry) { this.Journal.Remove(entry); }
		public void FormAsyncFindUserResult(object context, IUser user, IDiversion[] divs) { this.Found.Add(new object[] { context, user, divs }); }
		public void FormAsyncUpdateInfoResult(string type, object val) { if (type == "_MASTER_") this.Master = (string)val; }

		/// <summary>The live calls of one user handle.</summary>
		public List<ICall> CallsOf(int user)
		{
			return Ui.Run(() => this.Calls.FindAll(c => c.user == user));
		}
	}

	/// <summary>
	/// A wrapper made as the program makes it, configured for the stand-in.
	/// </summary>
	public class Session : IDisposable
	{
		public readonly GuiRecorder Gui;
		public readonly pelvovo.IPbxWrapper.IPbxWrapper Data;

		public Session(StubPbx pbx, string password = StubPbx.Password, string user = "Operator")
		{
			this.Gui = GuiRecorder.Create();
			this.Data = Ui.Run(() => new PbxWrapperCreator().create(this.Gui));
			this.Data.config_set_value("url", pbx.Url);
			this.Data.config_set_value("account", StubPbx.Account);
			this.Data.config_set_value("password", password);
			this.Data.config_set_value("user", user);
		}

		/// <summary>Runs a wrapper call on the UI thread, as the program does.</summary>
		public T Do<T>(Func<pelvovo.IPbxWrapper.IPbxWrapper, T> f)
		{
			return Ui.Run(() => f(this.Data));
		}

		public void Do(Action<pelvovo.IPbxWrapper.IPbxWrapper> a)
		{
			Ui.Run(() => a(this.Data));
		}

		/// <summary>pbx_setup, the operator's handle, polling, and the users in.</summary>
		public int Connect(string user = "Operator")
		{
			Assert.True(this.Do(d => d.pbx_setup("tests")));
			int handle = this.Do(d => d.pbx_UserInitialize(user, false));
			Assert.True(handle > 0);
			this.Do(d => d.pbx_BeginPoll());
			Ui.WaitFor(() => this.Gui.Users.Count >= 5, "users");
			return handle;
		}

		public ICall WaitCall(int user, Func<ICall, bool> cond, string what)
		{
			ICall found = null;
			Ui.WaitFor(() => (found = this.Gui.Calls.Find(c => c.user == user && cond(c))) != null, what);
			return found;
		}

		public void Dispose()
		{
			try { Ui.Run(() => this.Data.pbx_shutdown()); } catch { }
		}
	}
}
