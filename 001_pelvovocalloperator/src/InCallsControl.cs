using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// InCallsControl is the list of the waiting user's calls
	///
	/*---------------------------------------------------------------------------------------*/
	public class InCallsControl : System.Windows.Forms.UserControl {
		public FlickerFreeListView listView1;
		private System.Windows.Forms.ColumnHeader columnNumber;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnState;

		/// <summary>
		/// Called after every change of the list and of its selection.
		/// </summary>
		public TCBInCallsButtonStatus CBButtonStatus;
		/// <summary>
		/// Called when a call is dragged, before the drag starts.
		/// </summary>
		public TCBActiveItemDrag CBItemDrag;
		/// <summary>
		/// Answers "pbx" with the IPbxWrapper, "active-user" with the operator's handle and
		/// "waiting-struct" with the waiting IUser.
		/// </summary>
		public TCBGet CBGet;

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public InCallsControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Clean up any resources being used
		///
		/*-----------------------------------------------------------------------------------*/
		protected override void Dispose(bool disposing) {
			CBButtonStatus = null;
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
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnNumber,
			this.columnName,
			this.columnState});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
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
			// InCallsControl
			// 
			this.Controls.Add(this.listView1);
			this.Name = "InCallsControl";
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
		/// Writes the columns of an item from its call
		///
		/*-----------------------------------------------------------------------------------*/
		private void SetItem(ListViewItem item, ICall call) {
			item.SubItems[0].Text = ActiveCallsControl.NoNull(call.e164);
			item.SubItems[1].Text = ActiveCallsControl.NoNull(ActiveCallsControl.PeerName(this.GetData(), call));
			item.SubItems[2].Text = call.get_state_text();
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

			ListViewItem item = new ListViewItem(new string[] {"", "", ""});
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
		/// was talking nor picked up here is missed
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

		public int GetNumCalls() {
			return listView1.Items.Count;
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
			this.ButtonStatus();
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
