using System;
using System.Collections;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// CallsControl is the list of one user's calls, shared by the active and the waiting
	/// calls: it stamps, journals and drags the calls
	///
	/*---------------------------------------------------------------------------------------*/
	public abstract class CallsControl : System.Windows.Forms.UserControl {
		public FlickerFreeListView listView1;

		/// <summary>
		/// Called when a call is dragged, before the drag starts.
		/// </summary>
		public TCBActiveItemDrag CBItemDrag;
		/// <summary>
		/// Answers "pbx" with the IPbxWrapper (and, for the waiting calls, "active-user" with
		/// the operator's handle and "waiting-struct" with the waiting IUser).
		/// </summary>
		public TCBGet CBGet;

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		protected CallsControl(string[] columns, int[] widths, bool multiselect) {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			for (int i = 0; i < columns.Length; i++) {
				this.listView1.Columns.Add(columns[i], widths[i], HorizontalAlignment.Left);
			}
			this.listView1.MultiSelect = multiselect;
		}

		/*-----------------------------------------------------------------------------------*/
		/// Clean up any resources being used
		///
		/*-----------------------------------------------------------------------------------*/
		protected override void Dispose(bool disposing) {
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
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(328, 150);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
			// 
			// CallsControl
			// 
			this.Controls.Add(this.listView1);
			this.Size = new System.Drawing.Size(328, 150);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Writes the columns of an item from its call.
		/// </summary>
		protected abstract void SetItem(ListViewItem item, ICall call);

		/// <summary>
		/// Calls the control's CBButtonStatus, if any.
		/// </summary>
		protected abstract void ButtonStatus();

		/*-----------------------------------------------------------------------------------*/
		/// The wrapper as CBGet answers it, or null
		///
		/*-----------------------------------------------------------------------------------*/
		protected IPbxWrapper.IPbxWrapper GetData() {
			if (null == CBGet) return null;
			return (IPbxWrapper.IPbxWrapper)CBGet("pbx");
		}

		/*-----------------------------------------------------------------------------------*/
		/// The name of the user whose e164 is the peer number, otherwise the peer's h323
		///
		/*-----------------------------------------------------------------------------------*/
		protected static string PeerName(IPbxWrapper.IPbxWrapper data, ICall call) {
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

		/// <summary>
		/// A missing number is shown as an empty text.
		/// </summary>
		internal static string NoNull(string s) {
			return null == s ? "" : s;
		}

		/*-----------------------------------------------------------------------------------*/
		/// The calls of the conference show its new size
		///
		/*-----------------------------------------------------------------------------------*/
		private void UpdateConf(ICall call) {
			if (null == call.confId) return;
			foreach (ListViewItem item in listView1.Items) {
				ICall other = (ICall)item.Tag;
				if (call.confId.Equals(other.confId)) {
					this.SetItem(item, other);
				}
			}
		}

		private ListViewItem FindItem(ICall call) {
			foreach (ListViewItem item in listView1.Items) {
				if (((ICall)item.Tag).handle == call.handle) {
					return item;
				}
			}
			return null;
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

			ListViewItem item = new ListViewItem(new string[listView1.Columns.Count]);
			item.Tag = call;
			this.SetItem(item, call);
			listView1.Items.Add(item);
			this.UpdateConf(call);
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
		/// was talking (nor taken from the waiting calls) is missed
		///
		/*-----------------------------------------------------------------------------------*/
		public void Remove(ICall call) {
			ListViewItem item = this.FindItem(call);
			if (null == item) return;

			listView1.Items.Remove(item);
			this.UpdateConf(call);

			if (IJournalType.NONE == call.journal_type && !call.outbound) {
				call.journal_type = IJournalType.MISSED;
			}
			IPbxWrapper.IPbxWrapper data = this.GetData();
			if (null != data) {
				data.journal_add(call);
			}
			this.ButtonStatus();
		}

		public int GetNumCalls() {
			return listView1.Items.Count;
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
			this.ButtonStatus();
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
