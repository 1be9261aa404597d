using System.Windows.Forms;

namespace pelvovo.calloperator
{
	/// <summary>
	/// A dialog of the program: while it is shown, the message filter hands it the key-ups.
	/// </summary>
	public class PrivDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Key-up handler while the dialog is shown: Enter confirms, Esc cancels.
		/// </summary>
		public bool wm_keyup(Message m)
		{
			switch ((Keys)m.WParam.ToInt32() & Keys.KeyCode) {
				case Keys.Enter:
					this.Confirm();
					return true;

				case Keys.Escape:
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					return true;
			}
			return false;
		}

		/// <summary>
		/// What Enter does; closes the dialog with OK unless overridden.
		/// </summary>
		protected virtual void Confirm()
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
