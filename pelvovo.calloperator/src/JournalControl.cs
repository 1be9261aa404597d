/*
 * Shows journal entries in a three-column details list, inserting each new one at index 0. Each
 * entry and its row point at each other: the row's Tag holds the entry and the entry's app_context
 * holds the row. RemoveJournalEntry uses that link to find the row from the entry alone, and
 * GetSelected uses it to go from the selected row back to its entry. Every add, every remove and
 * every selection change calls the optional CBButtonStatus delegate. A double-click calls the
 * optional CBJournalDoubleClick, and the owner then reads the entry through GetSelected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// JournalControl lists the missed and connected calls, the latest on top
	///
	/*---------------------------------------------------------------------------------------*/
	public class JournalControl : System.Windows.Forms.UserControl {
		private FlickerFreeListView listView1;
		private System.Windows.Forms.ColumnHeader columnTime;
		private System.Windows.Forms.ColumnHeader columnDirection;
		private System.Windows.Forms.ColumnHeader columnNumber;

		/// <summary>
		/// Called after every change of the list and of its selection.
		/// </summary>
		public TCBJournalButtonStatus CBButtonStatus;
		/// <summary>
		/// Called with no arguments, so the handler has to ask GetSelected which entry was
		/// double-clicked.
		/// </summary>
		public TCBJournalDoubleClick CBJournalDoubleClick;

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public JournalControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Clean up any resources being used
		///
		/*-----------------------------------------------------------------------------------*/
		protected override void Dispose(bool disposing) {
			// Both delegates are cleared so the control keeps no reference to its owner's handlers
			// once disposed.
			CBButtonStatus = null;
			CBJournalDoubleClick = null;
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
			this.columnTime = new System.Windows.Forms.ColumnHeader();
			this.columnDirection = new System.Windows.Forms.ColumnHeader();
			this.columnNumber = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnTime,
			this.columnDirection,
			this.columnNumber});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(328, 300);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			// 
			// columnTime
			// 
			this.columnTime.Text = "Time";
			this.columnTime.Width = 120;
			// 
			// columnDirection
			// 
			this.columnDirection.Text = "Direction";
			this.columnDirection.Width = 70;
			// 
			// columnNumber
			// 
			this.columnNumber.Text = "Number";
			this.columnNumber.Width = 120;
			// 
			// JournalControl
			// 
			this.Controls.Add(this.listView1);
			this.Name = "JournalControl";
			this.Size = new System.Drawing.Size(328, 300);
			this.ResumeLayout(false);
		}

		private void ButtonStatus() {
			if (null != CBButtonStatus) {
				CBButtonStatus();
			}
		}

		/*-----------------------------------------------------------------------------------*/
		/// Adds an entry on top; a missed call shows as "Missed", a connected one as "In" or
		/// "Out". The entry keeps its item in app_context.
		///
		/*-----------------------------------------------------------------------------------*/
		public void AddJournalEntry(IJournalEntry entry) {
			string direction;
			// Missed is tested first, so a missed outbound call still shows "Missed", not "Out".
			if (IJournalType.MISSED == entry.type) {
				direction = "Missed";
			} else if (entry.outbound) {
				direction = "Out";
			} else {
				direction = "In";
			}

			string number = entry.e164;
			// When e164 is null or empty, h323 is shown instead: with e164 "" and h323 "alice",
			// the row shows "alice".
			if (null == number || 0 == number.Length) {
				number = entry.h323;
			}

			ListViewItem item = new ListViewItem(new string[] {
				entry.act_in.ToString(),
				direction,
				CallsControl.NoNull(number)});
			item.Tag = entry;
			// This back-link is the only way RemoveJournalEntry finds the row, so it has to be set
			// before the entry can be removed.
			entry.app_context = item;
			listView1.Items.Insert(0, item);
			this.ButtonStatus();
		}

		/*-----------------------------------------------------------------------------------*/
		/// Removes the item of an entry
		///
		/*-----------------------------------------------------------------------------------*/
		public void RemoveJournalEntry(IJournalEntry entry) {
			ListViewItem item = entry.app_context as ListViewItem;
			// An entry that was never added, or was already removed, has no row and is ignored.
			if (null == item) return;

			listView1.Items.Remove(item);
			// Clearing the link turns a second remove of the same entry into a no-op.
			entry.app_context = null;
			this.ButtonStatus();
		}

		/*-----------------------------------------------------------------------------------*/
		/// The selected entry, or null
		///
		/*-----------------------------------------------------------------------------------*/
		public IJournalEntry GetSelected() {
			if (0 == listView1.SelectedItems.Count) return null;
			// MultiSelect is false, so at most one row is selected, and AddJournalEntry puts an
			// entry in the Tag of every row it adds.
			return (IJournalEntry)listView1.SelectedItems[0].Tag;
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
			this.ButtonStatus();
		}

		private void listView1_DoubleClick(object sender, EventArgs e) {
			if (null != CBJournalDoubleClick) {
				CBJournalDoubleClick();
			}
		}
	}
}
