using System;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// ActiveCallsControl is the list of the operator user's calls
	///
	/*---------------------------------------------------------------------------------------*/
	public class ActiveCallsControl : CallsControl {
		/// <summary>
		/// Called after every change of the list and of its selection.
		/// </summary>
		public TCBActiveButtonStatus CBButtonStatus;
		public TCBActiveDoubleClick CBActiveDoubleClick;

		public ActiveCallsControl()
			: base(new string[] {"Number", "Name", "State", "Transfer", "Conf"}, new int[] {80, 100, 60, 60, 40}, true) {
			this.Name = "ActiveCallsControl";
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
		}

		protected override void Dispose(bool disposing) {
			CBButtonStatus = null;
			CBActiveDoubleClick = null;
			base.Dispose(disposing);
		}

		protected override void ButtonStatus() {
			if (null != CBButtonStatus) {
				CBButtonStatus();
			}
		}

		/*-----------------------------------------------------------------------------------*/
		/// Number, name, state, transfer (leg-2) number and, in a conference, its size
		///
		/*-----------------------------------------------------------------------------------*/
		protected override void SetItem(ListViewItem item, ICall call) {
			IPbxWrapper.IPbxWrapper data = this.GetData();

			string transfer = call.leg2_e164;
			if (null == transfer || 0 == transfer.Length) {
				transfer = call.leg2_h323;
			}

			string conf = "";
			if (null != call.confId && null != data) {
				conf = data.conf_count_calls(call.confId).ToString();
			}

			item.SubItems[0].Text = NoNull(call.e164);
			item.SubItems[1].Text = NoNull(PeerName(data, call));
			item.SubItems[2].Text = call.get_state_text();
			item.SubItems[3].Text = NoNull(transfer);
			item.SubItems[4].Text = conf;
		}

		/*-----------------------------------------------------------------------------------*/
		/// Handle of the first selected call, 0 if none; with first_if_none and no selection,
		/// the first call of the list
		///
		/*-----------------------------------------------------------------------------------*/
		public int GetFirstSelected(bool first_if_none) {
			if (0 < listView1.SelectedItems.Count) {
				return ((ICall)listView1.SelectedItems[0].Tag).handle;
			}
			if (first_if_none && 0 < listView1.Items.Count) {
				return ((ICall)listView1.Items[0].Tag).handle;
			}
			return 0;
		}

		/*-----------------------------------------------------------------------------------*/
		/// Handles of the two selected calls, or of the only two calls; otherwise null
		///
		/*-----------------------------------------------------------------------------------*/
		public int[] GetTwoSelected() {
			if (2 == listView1.SelectedItems.Count) {
				return new int[] {
					((ICall)listView1.SelectedItems[0].Tag).handle,
					((ICall)listView1.SelectedItems[1].Tag).handle};
			}
			if (2 == listView1.Items.Count) {
				return new int[] {
					((ICall)listView1.Items[0].Tag).handle,
					((ICall)listView1.Items[1].Tag).handle};
			}
			return null;
		}

		public int GetNumSelected() {
			return listView1.SelectedItems.Count;
		}

		/*-----------------------------------------------------------------------------------*/
		/// Handle of the first alerting incoming call, 0 if none
		///
		/*-----------------------------------------------------------------------------------*/
		public int GetAcceptable() {
			foreach (ListViewItem item in listView1.Items) {
				ICall call = (ICall)item.Tag;
				if ((int)ICallState.ALERT == (call.state & (int)ICallState.iCS_CALLSTATE) &&
					!call.outbound) {
					return call.handle;
				}
			}
			return 0;
		}

		/*-----------------------------------------------------------------------------------*/
		/// Selects the previous (up) or next call only, wrapping around; with none selected,
		/// the first call
		///
		/*-----------------------------------------------------------------------------------*/
		public void MoveHilightBar(bool up) {
			int count = listView1.Items.Count;
			if (0 == count) return;

			int index = 0;
			if (0 < listView1.SelectedIndices.Count) {
				index = listView1.SelectedIndices[0] + (up ? -1 : 1);
				index = (index + count) % count;
			}

			foreach (ListViewItem item in listView1.SelectedItems) {
				item.Selected = false;
			}
			listView1.Items[index].Selected = true;
			listView1.Items[index].Focused = true;
			listView1.Items[index].EnsureVisible();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Gives the list the focus; with none selected, the first call is selected
		///
		/*-----------------------------------------------------------------------------------*/
		public void FocusList() {
			listView1.Focus();
			if (0 == listView1.SelectedItems.Count && 0 < listView1.Items.Count) {
				listView1.Items[0].Selected = true;
				listView1.Items[0].Focused = true;
			}
		}

		private void listView1_DoubleClick(object sender, EventArgs e) {
			if (null != CBActiveDoubleClick) {
				CBActiveDoubleClick();
			}
		}
	}
}
