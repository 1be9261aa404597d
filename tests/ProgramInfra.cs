using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using pelvovo.calloperator;
using pelvovo.IPbxWrapper;

namespace pelvovo.Tests
{
	/// <summary>
	/// The operator program as Main joins it: a message filter, Form1 with a registry sub-key of
	/// its own, shown on the tests' UI thread, against the stand-in PBX.
	/// </summary>
	public sealed class Operator : IDisposable
	{
		public readonly StubPbx Pbx;
		public readonly string Sub = "optest-" + Guid.NewGuid().ToString("N");
		public Form1 Form;
		public MyMessageFilter Filter;

		/// <summary>Starts the program; with settings (as the Config dialog leaves them) unless seed is false.</summary>
		public Operator(StubPbx pbx, bool seed = true, string password = StubPbx.Password, string lic = null)
		{
			this.Pbx = pbx;
			if (seed)
				Seed(pbx, this.Sub, password);
			Ui.Run(() =>
			{
				this.Filter = new MyMessageFilter();
				Application.AddMessageFilter(this.Filter);
				this.Form = new Form1(this.Filter, this.Sub, lic);
				this.Form.Show();
			});
		}

		/// <summary>Writes the connection settings and the encrypted password to the registry.</summary>
		public static void Seed(StubPbx pbx, string sub, string password)
		{
			pelvovo.IPbxWrapper.IPbxWrapper d = new PbxWrapperCreator().create(null);
			d.config_set_value("url", pbx.Url);
			d.config_set_value("account", StubPbx.Account);
			d.config_set_value("user", "Operator");
			d.config_set_value("waiting_user", "Waiting");
			byte[] cred = new byte[500];
			uint len = pelvovo_ext.crypt(password, cred, 500);
			d.config_set_value("cred", cred.Take((int)len).ToArray());
			d.config_write(sub);
		}

		/// <summary>A private field of Form1 (or of another object), read on the UI thread.</summary>
		public T Get<T>(string name, object of = null)
		{
			object o = of ?? this.Form;
			return Ui.Run(() => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o));
		}

		/// <summary>A private method of Form1, called on the UI thread.</summary>
		public object Call(string name, params object[] args)
		{
			return Ui.Run(() => typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(this.Form, args));
		}

		public pelvovo.IPbxWrapper.IPbxWrapper Data { get { return this.Get<pelvovo.IPbxWrapper.IPbxWrapper>("data"); } }

		public string Status { get { return Ui.Run(() => this.Get<StatusBarPanel>("panel1").Text); } }

		/// <summary>A key as the message filter sees it (WM_KEYDOWN then WM_KEYUP, or WM_SYSCHAR for Alt+c); queued, so a dialog it opens does not block the test.</summary>
		public void Key(Keys key)
		{
			this.Post(0x100, (IntPtr)key, IntPtr.Zero);
			this.Post(0x101, (IntPtr)key, IntPtr.Zero);
		}

		public void AltChar(char c)
		{
			this.Post(0x106, (IntPtr)c, (IntPtr)0x20000000);
		}

		void Post(int msg, IntPtr wparam, IntPtr lparam)
		{
			Ui.Run(() =>
			{
				Control focused = this.Form;
				this.Form.BeginInvoke((Action)(() =>
				{
					Message m = Message.Create(this.Form.Handle, msg, wparam, lparam);
					this.Filter.PreFilterMessage(ref m);
				}));
			});
		}

		/// <summary>Waits for an open window of the given type (a dialog the program opened).</summary>
		public T WaitForm<T>() where T : System.Windows.Forms.Form
		{
			T found = null;
			Ui.WaitFor(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null, typeof(T).Name);
			return found;
		}

		/// <summary>The program's users connected and shown: Operator's handle is set and the users are in the BLF.</summary>
		public void WaitConnected()
		{
			Ui.WaitFor(() => this.Get<int>("m_UserHandle") > 0 && this.Data.get_user_collection().Count >= 5, "connected");
		}

		public void Dispose()
		{
			try
			{
				Ui.Run(() =>
				{
					Application.RemoveMessageFilter(this.Filter);
					foreach (System.Windows.Forms.Form f in Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != this.Form).ToArray())
						f.Close();
					this.Form.Close();
					this.Form.Dispose();
				});
			}
			catch { }
			try { Registry.CurrentUser.DeleteSubKeyTree("Software\\pelvovo\\client\\" + this.Sub); } catch { }
		}
	}
}
