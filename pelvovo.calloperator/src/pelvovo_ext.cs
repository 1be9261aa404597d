using System;
using System.Collections;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace pelvovo.calloperator {
	/// <summary>
	/// The program's own helpers: the stored password, dialling a canonical number and the
	/// tooltip over a list item.
	/// </summary>
	internal class pelvovo_ext {
		/// <summary>
		/// Open tooltips by the handle tooltip returned for them.
		/// </summary>
		private static Hashtable p_tips = new Hashtable();
		private static int p_last_tip = 0;

		/// <summary>
		/// Encrypts text for the current Windows user into cred and returns the number of bytes
		/// written, 0 when they do not fit into size.
		/// </summary>
		internal static uint crypt(string text, byte[] cred, uint size) {
			byte[] bytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);

			if (bytes.Length > size || bytes.Length > cred.Length) {
				return 0;
			}

			Array.Copy(bytes, 0, cred, 0, bytes.Length);
			return (uint) bytes.Length;
		}

		/// <summary>
		/// Decrypts the first len bytes of cred into text and returns the length of the text. 0
		/// when the bytes cannot be decrypted (another user, damaged) or the text, with room for
		/// a terminating zero, does not fit into size.
		/// </summary>
		internal static uint uncrypt(byte[] cred, uint len, StringBuilder text, uint size) {
			byte[] bytes = new byte[len];
			string plain;

			Array.Copy(cred, 0, bytes, 0, (int) len);
			text.Length = 0;
			try {
				plain = Encoding.UTF8.GetString(ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser));
			} catch (CryptographicException) {
				return 0;
			}

			if (plain.Length >= size) {
				return 0;
			}

			text.Append(plain);
			return (uint) plain.Length;
		}

		/// <summary>
		/// Turns a canonical number "+CC AC NUMBER" into the digits to dial from the dialling
		/// location (cc own country code, ac own area code, ntp national trunk prefix, itp
		/// international prefix, col_local and col_long the prefixes for an outside line to
		/// the own area and beyond). Spaces and parentheses separate the parts, and any other
		/// non-digit is dropped:
		///   own country and area: col_local + NUMBER
		///   own country, other area: col_long + ntp + AC + NUMBER
		///   other country: col_long + itp + CC + AC + NUMBER
		/// Without separators ("+497031123") the own country is recognised by its code, and the
		/// rest is dialled with ntp. A number not starting with '+' is returned as its digits.
		/// The last argument has no use; the only caller passes "". Returns false for a '+'
		/// without digits or when the result, with room for a terminating zero, does not fit
		/// into size.
		/// </summary>
		internal static bool translateAddress(string address, StringBuilder number, int size, string cc, string ac,
			string ntp, string itp, string col_local, string col_long, string unused) {
			string result;

			number.Length = 0;
			if (null == address) {
				return false;
			}

			if (!address.StartsWith("+")) {
				result = digits(address);
			} else {
				string[] parts = address.Substring(1).Replace('(', ' ').Replace(')', ' ').Split(
					new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				string all = digits(address);
				string country = null;
				string rest = null;

				if (0 == all.Length) {
					return false;
				}

				if (1 < parts.Length) {
					country = digits(parts[0]);
					rest = digits(String.Join("", parts, 1, parts.Length - 1));
				} else if (!String.IsNullOrEmpty(cc) && all.StartsWith(cc)) {
					country = cc;
					rest = all.Substring(cc.Length);
				}

				if (String.IsNullOrEmpty(cc) || cc != country) {
					result = col_long + itp + all;
				} else if (2 < parts.Length && !String.IsNullOrEmpty(ac) && ac == digits(parts[1])) {
					result = col_local + digits(String.Join("", parts, 2, parts.Length - 2));
				} else {
					result = col_long + ntp + rest;
				}
			}

			if (result.Length >= size) {
				return false;
			}

			number.Append(result);
			return true;
		}

		/// <summary>
		/// The digits of text.
		/// </summary>
		private static string digits(string text) {
			StringBuilder sb = new StringBuilder(text.Length);

			foreach (char c in text) {
				if ('0' <= c && c <= '9') {
					sb.Append(c);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Shows text as a tooltip below the screen point x, y over the window hwnd and closes
		/// the tooltip old_tip, an earlier return value (0: none). Returns the handle of the new
		/// tooltip, 0 when hwnd is not a window of this program. The tooltip hides itself after
		/// its usual delay.
		/// </summary>
		internal static int tooltip(string text, int x, int y, int hwnd, int old_tip) {
			ToolTip tip = (ToolTip) p_tips[old_tip];

			if (null != tip) {
				p_tips.Remove(old_tip);
				tip.Dispose();
			}

			Control ctrl = Control.FromHandle((IntPtr) hwnd);
			if (null == ctrl) {
				return 0;
			}

			Point p = ctrl.PointToClient(new Point(x, y));
			tip = new ToolTip();
			tip.Show(text, ctrl, p.X, p.Y + SystemInformation.CursorSize.Height, tip.AutoPopDelay);

			p_last_tip++;
			p_tips[p_last_tip] = tip;
			return p_last_tip;
		}
	}
}
