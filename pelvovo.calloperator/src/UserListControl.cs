/*
 * Shows PBX users in a three-column details list whose rows are kept in ascending order by their
 * first column. Fill walks the wrapper's user collection and puts either the name or the E.164
 * number first, depending on its sort flag. It tags each row with its IUser, derives a status text
 * and lets the CBFlickerHandler callback color the row. Selection changes copy the tagged user
 * into the selected field, which get_selection refreshes and returns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {
    // ListView colored by the funtion provided by TCBFlickerHandler
    public delegate void TCBFlickerHandler(IUser upd, ListViewItem item);

    internal enum FlickerScheme {
        None = 0,
        Default = 1,
        ColorImpaired = 2,
    }

    /*---------------------------------------------------------------------------------------*/
    /// UserListControl is a list of users
    ///
    /*---------------------------------------------------------------------------------------*/
    public class UserListControl : System.Windows.Forms.UserControl {
        public System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnE164;
        /// <summary>
        /// Optional; when null, rows keep default colors.
        /// </summary>
        public TCBFlickerHandler CBFlickerHandler;

        // Required designer variable.
        private System.ComponentModel.Container components = null;
        private pelvovo.IPbxWrapper.IPbxWrapper data;
        private System.Windows.Forms.ColumnHeader columnHeaderStatus;

        // save selected item during blf updates
        private IUser selected = null;

    /// <summary>
    /// Leaves data null; rows come only from the argument passed to Fill.
    /// </summary>
    public UserListControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        public UserListControl(IPbxWrapper.IPbxWrapper data) {

        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
                
            this.data = data;
        }

        /*-----------------------------------------------------------------------------------*/
        /// Clean up any resources being used (not currently used)
        ///
        /*-----------------------------------------------------------------------------------*/
        protected override void Dispose(bool disposing) {
            // Cleared on every call, including disposing false, so the control no longer
            // references the handler's target.
            CBFlickerHandler = null;
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /*-----------------------------------------------------------------------------------*/
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///
        /*-----------------------------------------------------------------------------------*/
        private void InitializeComponent() {
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnE164 = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnE164,
            this.columnHeaderStatus});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(328, 200);
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnName
            // 
            this.columnName.Text = "(TODO)Name";
            this.columnName.Width = 130;
            // 
            // columnE164
            // 
            this.columnE164.Text = "(TODO)E.164";
            this.columnE164.Width = 130;
            // 
            // columnHeaderStatus
            // 
            this.columnHeaderStatus.Text = "";
            // 
            // UserListControl
            // 
            this.Controls.Add(this.listView1);
            this.Name = "UserListControl";
            this.Size = new System.Drawing.Size(328, 200);
            this.ResumeLayout(false);

        }

        /*-----------------------------------------------------------------------------------*/
        /// store selected user
        ///
        /*-----------------------------------------------------------------------------------*/
        private void save_selection() {

            // With nothing selected, the previous user is kept, so get_selection still returns the
            // last selection, or null if there never was one.
            if (listView1.SelectedItems.Count == 0) return;

	    // retrieve selected line
            ListViewItem lvi = (ListViewItem)listView1.SelectedItems[0];
            if (lvi == null) return;

	    // retrieve user data             
            selected = (IUser)lvi.Tag;
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        public IUser get_selection() {
            // Refreshes from the list first, so the result reflects the current selection whenever
            // one exists.
            save_selection();
            return selected;
        }

        /*-----------------------------------------------------------------------------------*/
        /// Calls CBFlickerHandler
        ///
        /*-----------------------------------------------------------------------------------*/
        private void SetColor(ListViewItem item, pelvovo.IPbxWrapper.IUser user) {
            // Skips coloring when there is no item or no handler.
            if (item == null || CBFlickerHandler == null) return;
            CBFlickerHandler(user, item);
        }
        /*-----------------------------------------------------------------------------------*/
        /// Fills up data
        ///
        /*-----------------------------------------------------------------------------------*/
        public void Fill(IPbxWrapper.IPbxWrapper data, bool sort_by_number) {

            // no data? then do nothing
            if (data == null) return;

            // The enumerator must yield DictionaryEntry values whose Value is an IUser, as a
            // Hashtable does; anything else throws InvalidCastException at the casts below.
            ICollection c = data.get_user_collection();

            IEnumerator ie = c.GetEnumerator();

            // first is the first row added in enumeration order, not the first row after sorting;
            // it is only focused, not selected.
            ListViewItem first = null;
            // Rows are appended to whatever the list already holds.
            while (ie.MoveNext()) {
                DictionaryEntry dict = (DictionaryEntry)ie.Current;
                IUser user = (IUser)dict.Value;
                // sortieren w==> sortieren sonst die andere Spalte
                ListViewItem item = listView1.Items.Add(!sort_by_number ? user.name : user.e164);
                if (first == null) first = item;

                if (item != null) {
                    item.Tag = user;
                    item.SubItems.Add(sort_by_number ? user.name : user.e164);
                    // A nonzero state gives the free text, but a nonzero channel or alert
                    // overrides it with busy; e.g. state 1, channel 0, alert 2 yields busy, and
                    // all zeros yield an empty status.
                    string status = "";
                    if (user.state != 0)
                        status = ExtStr.Get("strUserFree");
                    if (user.channel != 0 || user.alert != 0)
                        status = ExtStr.Get("strUserBusy");
                    item.SubItems.Add(status);
                    SetColor(item, user);
                }
            }
            if (first != null)
                first.Focused = true;
        }

        /// <summary>
        /// Saves on every change so selected follows the user's clicks; when the selection is
        /// cleared, save_selection leaves it unchanged.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
            save_selection();
            Console.WriteLine(@"selected=" + selected);
        }
    }
}
