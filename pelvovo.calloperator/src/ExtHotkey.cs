using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace pelvovo.calloperator {
	/// <summary>
	/// A system-wide hotkey of the Windows API on the window hwnd. While the hotkey is
	/// registered, the window's messages pass through here and WM_HOTKEY raises OnHotkey with
	/// the hotkey id. Where user32 is missing (Mono) Hotkey_Register throws.
	/// </summary>
	internal class ExtHotkey : NativeWindow {
		/// <summary>
		/// The MOD_* flags of RegisterHotKey.
		/// </summary>
		internal enum KeyModifier : uint {
			KEYMOD_CONTROL = 0x0002,
		}

		private const int WM_HOTKEY = 0x0312;
		private const int HOTKEY_ID = 1;

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		private IntPtr p_hwnd;
		private bool p_registered = false;

		public event HotkeyHandler OnHotkey;

		public ExtHotkey(IntPtr hwnd) {
			this.p_hwnd = hwnd;
		}

		/// <summary>
		/// Throws when the hotkey cannot be registered, e.g. when another program holds it.
		/// </summary>
		public void Hotkey_Register(Keys key, KeyModifier mod) {
			if (!RegisterHotKey(this.p_hwnd, HOTKEY_ID, (uint) mod, (uint) (key & Keys.KeyCode))) {
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
			this.p_registered = true;

			if (IntPtr.Zero == this.Handle) {
				this.AssignHandle(this.p_hwnd);
			}
		}

		public void Hotkey_Deregister() {
			if (this.p_registered) {
				this.p_registered = false;
				UnregisterHotKey(this.p_hwnd, HOTKEY_ID);
			}

			if (IntPtr.Zero != this.Handle) {
				this.ReleaseHandle();
			}
		}

		protected override void WndProc(ref Message m) {
			if (WM_HOTKEY == m.Msg && null != this.OnHotkey) {
				this.OnHotkey((uint) m.WParam.ToInt32());
			}
			base.WndProc(ref m);
		}
	}
}
