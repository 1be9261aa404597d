using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// ActiveCallsControl is the list of the operator user's calls
	///
	/*---------------------------------------------------------------------------------------*/
	public class ActiveCallsControl : System.Windows.Forms.UserControl {
		public FlickerFreeListView listView1;
		private System.Windows.Forms.ColumnHeader columnNumber;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnState;
		private System.Windows.Forms.ColumnHeader columnTransfer;
		private System.Windows.Forms.ColumnHeader columnConf;

		/// <summary>
		/// Called after every change of the list and of its selection.
		/// </summary>
		public TCBActiveButtonStatus CBButtonStatus;
		public TCBActiveDoubleClick CBActiveDoubleClick;
		/// <summary>
		/// Called when a call is dragged, before the drag starts.
		/// </summary>
		public TCBActiveItemDrag CBItemDrag;
		/// <summary>
		/// Answers "pbx" with the IPbxWrapper.
		/// </summary>
		public TCBGet CBGet;

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public ActiveCallsControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Clean up any resources being used
		///
		/*-----------------------------------------------------------------------------------*/
		protected override void Dispose(bool disposing) {
			CBButtonStatus = null;
			CBActiveDoubleClick = null;
			CBItemDrag = null;
			CBGet = null;
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/*-----------------------------------------------------------------------------------*/
		/// Required method for Designer support
		///
		/*-----------------------------------------------------------------------------------*/
		private void InitializeComponent() {
			this.listView1 = new FlickerFreeListView();
			this.columnNumber = new System.Windows.Forms.ColumnHeader();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnState = new System.Windows.Forms.ColumnHeader();
			this.columnTransfer = new System.Windows.Forms.ColumnHeader();
			this.columnConf = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnNumber,
			this.columnName,
			this.columnState,
			this.columnTransfer,
			this.columnConf});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = true;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(328, 150);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
			// 
			// columnNumber
			// 
			this.columnNumber.Text = "Number";
			this.columnNumber.Width = 80;
			// 
			// columnName
			// 
			this.columnName.Text = "Name";
			this.columnName.Width = 100;
			// 
			// columnState
			// 
			this.columnState.Text = "State";
			this.columnState.Width = 60;
			// 
			// columnTransfer
			// 
			this.columnTransfer.Text = "Transfer";
			this.columnTransfer.Width = 60;
			// 
			// columnConf
			// 
			this.columnConf.Text = "Conf";
			this.columnConf.Width = 40;
			// 
			// ActiveCallsControl
			// 
			this.Controls.Add(this.listView1);
			this.Name = "ActiveCallsControl";
			this.Size = new System.Drawing.Size(328, 150);
			this.ResumeLayout(false);
		}

		/*-----------------------------------------------------------------------------------*/
		/// The wrapper as CBGet answers it, or null
		///
		/*-----------------------------------------------------------------------------------*/
		private IPbxWrapper.IPbxWrapper GetData() {
			if (null == CBGet) return null;
			return (IPbxWrapper.IPbxWrapper)CBGet("pbx");
		}

		/*-----------------------------------------------------------------------------------*/
		/// The name of the user whose e164 is the peer number, otherwise the peer's h323
		///
		/*-----------------------------------------------------------------------------------*/
		internal static string PeerName(IPbxWrapper.IPbxWrapper data, ICall call) {
			if (null != data && null != call.e164 && 0 < call.e164.Length) {
				IEnumerator ie = data.get_user_collection().GetEnumerator();
				while (ie.MoveNext()) {
					IUser user = (IUser)((DictionaryEntry)ie.Current).Value;
					if (call.e164.Equals(user.e164)) {
						return user.name;
					}
				}
			}
			return call.h323;
		}

		/*-----------------------------------------------------------------------------------*/
		/// Writes the columns of an item from its call
		///
		/*-----------------------------------------------------------------------------------*/
		private void SetItem(ListViewItem item, ICall call) {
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

		/// <summary>
		/// A missing number is shown as an empty text.
		/// </summary>
		internal static string NoNull(string s) {
			return null == s ? "" : s;
		}

		private ListViewItem FindItem(ICall call) {
			foreach (ListViewItem item in listView1.Items) {
				if (((ICall)item.Tag).handle == call.handle) {
					return item;
				}
			}
			return null;
		}

		private void ButtonStatus() {
			if (null != CBButtonStatus) {
				CBButtonStatus();
			}
		}

		/*-----------------------------------------------------------------------------------*/
		/// Adds a new call, stamped with the time it came in
		///
		/*-----------------------------------------------------------------------------------*/
		public void Add(ICall call) {
			call.application_context_set("act-in", DateTime.Now);
			if (call.is_active()) {
				call.journal_type = IJournalType.CONNECTED;
			}

			ListViewItem item = new ListViewItem(new string[] {"", "", "", "", ""});
			item.Tag = call;
			this.SetItem(item, call);
			listView1.Items.Add(item);
			this.ButtonStatus();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Shows the new state of a call; a call that was talking is journaled as connected
		///
		/*-----------------------------------------------------------------------------------*/
		public void Update(ICall call) {
			ListViewItem item = this.FindItem(call);
			if (null == item) return;

			if (call.is_active()) {
				call.journal_type = IJournalType.CONNECTED;
			}
			this.SetItem(item, call);
			this.ButtonStatus();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Removes an ended call and hands it to the journal; an incoming call that never
		/// was talking is missed
		///
		/*-----------------------------------------------------------------------------------*/
		public void Remove(ICall call) {
			ListViewItem item = this.FindItem(call);
			if (null == item) return;

			listView1.Items.Remove(item);

			if (IJournalType.NONE == call.journal_type && !call.outbound) {
				call.journal_type = IJournalType.MISSED;
			}
			IPbxWrapper.IPbxWrapper data = this.GetData();
			if (null != data) {
				data.journal_add(call);
			}
			this.ButtonStatus();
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

		public int GetNumCalls() {
			return listView1.Items.Count;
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

		private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
			this.ButtonStatus();
		}

		private void listView1_DoubleClick(object sender, EventArgs e) {
			if (null != CBActiveDoubleClick) {
				CBActiveDoubleClick();
			}
		}

		/// <summary>
		/// The call is dragged as its int handle, which the BLF's drop handler reads.
		/// </summary>
		private void listView1_ItemDrag(object sender, ItemDragEventArgs e) {
			ListViewItem item = (ListViewItem)e.Item;
			if (null == item) return;

			if (null != CBItemDrag) {
				CBItemDrag();
			}
			listView1.DoDragDrop(((ICall)item.Tag).handle, DragDropEffects.Copy);
		}
	}
}
