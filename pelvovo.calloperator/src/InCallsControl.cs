using System;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// InCallsControl is the list of the waiting user's calls
	///
	/*---------------------------------------------------------------------------------------*/
	public class InCallsControl : CallsControl {
		/// <summary>
		/// Called after every change of the list and of its selection.
		/// </summary>
		public TCBInCallsButtonStatus CBButtonStatus;

		public InCallsControl()
			: base(new string[] {"Number", "Name", "State"}, new int[] {80, 100, 60}, false) {
			this.Name = "InCallsControl";
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
		}

		protected override void Dispose(bool disposing) {
			CBButtonStatus = null;
			base.Dispose(disposing);
		}

		protected override void ButtonStatus() {
			if (null != CBButtonStatus) {
				CBButtonStatus();
			}
		}

		protected override void SetItem(ListViewItem item, ICall call) {
			item.SubItems[0].Text = NoNull(call.e164);
			item.SubItems[1].Text = NoNull(PeerName(this.GetData(), call));
			item.SubItems[2].Text = call.get_state_text();
		}

		/// <summary>
		/// Takes the selected waiting call to the operator. A call taken so is dispatched, not
		/// missed.
		/// </summary>
		private void listView1_DoubleClick(object sender, EventArgs e) {
			if (0 == listView1.SelectedItems.Count) return;

			try {
				IPbxWrapper.IPbxWrapper data = this.GetData();
				if (null == data) return;
				IUser waiting = (IUser)CBGet("waiting-struct");
				if (null == waiting) return;

				ICall call = (ICall)listView1.SelectedItems[0].Tag;
				int handle = data.pbx_pickup((int)CBGet("active-user"), waiting.name, call.handle);
				if (0 < handle) {
					call.journal_type = IJournalType.DISPATCHED;
				}
			}
			catch (Exception ex) {
				Console.WriteLine("pickup: " + ex.Message.ToString());
			}
		}
	}
}
