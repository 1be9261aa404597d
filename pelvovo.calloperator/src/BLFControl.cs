/*
 * Shows the users held by an IPbxWrapper as items in one icon list, or in up to eight group
 * columns chosen from config, and forwards clicks, keys, drops and menu picks to host callbacks.
 * The host calls Add, Update and Remove with an IUser. display_name picks the label,
 * conformsPattern applies the typed filter, ListViewByUserGroup picks the column, and the item is
 * stored in the user's context so later calls can find it. Look and icon are set through
 * CBFlickerHandler and LocalUpdate. The ModeChanged_* methods read settings and rebuild every item
 * through ApplyPattern, so data must be set before them. selected_old and lv_focus keep one
 * selection across all lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections;
using pelvovo.IPbxWrapper;

namespace pelvovo.calloperator {

    public class BLFControl : UserControl {

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Called with no arguments on a double-click or a plain Enter in any list; the host finds
        /// the target through GetFirstSelected.
        /// </summary>
        public TCBBlfDoubleClick CBBlfDoubleClick = null;
        /// <summary>
        /// Receives the int call handle from a drop and the guid of the selected item, which may be
        /// null.
        /// </summary>
        public TCBBlfDragDrop CBBlfDragDrop = null;
        /// <summary>
        /// Receives an action name and a user name; the context menu here only sends "diversion".
        /// </summary>
        public TCBBlfContext CBBlfContext = null;

        private Panel panel1;
        private ToolTip toolTipBlf;
        private TextBox textBoxPattern;
        private DISPLAY_BY display_by = DISPLAY_BY.NAME;
        private bool show_filter_input = false;
        /// <summary>
        /// LocalUpdate touches an item only when this is set, and ModeChanged_Flicker restyles
        /// items only when this is set. It receives the user and that user's item.
        /// </summary>
        public TCBFlickerHandler CBFlickerHandler = null;
        /// <summary>
        /// Must be set before ModeChanged_Mode, ApplyPattern, the context menu, tooltips or drag
        /// and drop are used, because those dereference it directly.
        /// </summary>
        public pelvovo.IPbxWrapper.IPbxWrapper data = null;
        /// <summary>
        /// Null means no filter. SetPattern builds it from lowered text, and conformsPattern
        /// matches it against lowered labels.
        /// </summary>
        private Regex exPattern = null;
        /// <summary>
        /// All eight physical lists in fixed listView1..listView8 order, used for bulk hide, font,
        /// owner draw and rebuild loops.
        /// </summary>
        private ArrayList arr_lists = new ArrayList(8);
        /// <summary>
        /// The same eight lists keyed by their hash code. ListsShowList enumerates this table to
        /// hand lists out to groups.
        /// </summary>
        private Hashtable hash_lists = new Hashtable(10);
        /// <summary>
        /// Lists currently used as group columns, in configured group order. This order is the
        /// left-to-right order used for arrow-key moves and for width strings.
        /// </summary>
        private ArrayList arr_groups = new ArrayList(10);
        /// <summary>
        /// Maps group name to its list. The key "" is the catch-all column used for users matching
        /// no group.
        /// </summary>
        private Hashtable hash_groups = new Hashtable(10);
        internal FlickerFreeListView listView1;
        private ImageList imageListBlf;
        /// <summary>
        /// True when the blf_mode setting is "list", which gives group columns in Details view.
        /// False puts every user in listView1 as small icons.
        /// </summary>
        private bool mode_list = false;
        private bool blf_scroll = false;
        private ContextMenu contextMenuBlf;
        private MenuItem menuItemDiv;
        /// <summary>
        /// Labels are cut only while this is above zero.
        /// </summary>
        private int max_string_length = 0;
        private ToolTip toolTipItem;
        private Timer timer1;
        /// <summary>
        /// The list last clicked, keyed in or whose selection changed. GetFirstSelected,
        /// FocusBusyField and the context menu act on it.
        /// </summary>
        private ListView lv_focus;
        private PrivSplitterControl splitter1;
        internal FlickerFreeListView listView2;
        private PrivSplitterControl splitter2;
        internal FlickerFreeListView listView3;
        private PrivSplitterControl splitter3;
        internal FlickerFreeListView listView4;
        private PrivSplitterControl splitter4;
        internal FlickerFreeListView listView5;
        private PrivSplitterControl splitter5;
        internal FlickerFreeListView listView6;
        private PrivSplitterControl splitter6;
        internal FlickerFreeListView listView7;
        private PrivSplitterControl splitter7;
        internal FlickerFreeListView listView8;
        private PrivSplitterControl splitter8;
        /// <summary>
        /// The one selected item across all lists. It is cleared when its item is removed or the
        /// mode changes.
        /// </summary>
        private ListViewItem selected_old = null;
        /// <summary>
        /// The last width string given to SetColumSizes, stored even outside list mode.
        /// </summary>
        private string sz_columns = null;
        private Label labelPattern;
        /// <summary>
        /// Reentrancy guard for listView1_SelectedIndexChanged, which changes selections itself.
        /// </summary>
        private bool inuse_SelectedIndexChanged = false;
        private ListViewItem last_tipped = null;
        /// <summary>
        /// Handle returned by the previous tooltip call, passed back into the next one.
        /// </summary>
        private int oldHandle = 0;

        public bool ShowFilterInput {
            get {
                return show_filter_input;
            }
            set {
                show_filter_input = value;
                // The label and box are shown and hidden together. The filter already in effect is
                // left as it is.
                if(!show_filter_input) {
                    textBoxPattern.Visible = false;
                    labelPattern.Visible = false;
                } else {
                    textBoxPattern.Visible = true;
                    labelPattern.Visible = true;
                }
            }
        }

        public BLFControl() {
            InitializeComponent();
            // ListsInit needs the lists and splitters that InitializeComponent creates, so it must
            // come second.
            this.ListsInit();
            // The control starts in single-list mode, which matches mode_list's default of false.
            this.ListsShowBlf();
        }

        /// <summary>
        /// The callbacks are cleared so the host's handlers are not reached during or after
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            CBBlfDoubleClick = null;
            CBBlfDragDrop = null;
            CBFlickerHandler = null;
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ties each list to its splitter through Tag and registers it in hash_lists, keyed by its
        /// hash code. listView1's event handlers are already attached in InitializeComponent, so
        /// only the other lists are wired here; attaching them again would make each handler run
        /// twice.
        /// </summary>
        private void ListsInit() {
            // Tag is how later code reaches a list's splitter; ListsInit and ShowList cast it back
            // to PrivSplitterControl.
            listView1.Tag = splitter1;
            listView2.Tag = splitter2;
            listView3.Tag = splitter3;
            listView4.Tag = splitter4;
            listView5.Tag = splitter5;
            listView6.Tag = splitter6;
            listView7.Tag = splitter7;
            listView8.Tag = splitter8;

            arr_lists.Add(listView1);
            arr_lists.Add(listView2);
            arr_lists.Add(listView3);
            arr_lists.Add(listView4);
            arr_lists.Add(listView5);
            arr_lists.Add(listView6);
            arr_lists.Add(listView7);
            arr_lists.Add(listView8);
            foreach(ListView lv in arr_lists) {
                // Two distinct list objects are expected to give distinct hash codes here. A clash
                // would make Hashtable.Add throw.
                hash_lists.Add(lv.GetHashCode(), lv);
                lv.BorderStyle = BorderStyle.FixedSingle;
                lv.MultiSelect = false;
                // Ascending sort keeps labels ordered as items are added; listView1_ColumnClick
                // flips it per list.
                lv.Sorting = SortOrder.Ascending;
                ((PrivSplitterControl)lv.Tag).OnSplitterMoved +=
                    new TCBOnSplitterMoved(this.OnSplitterMoved);
                ((PrivSplitterControl)lv.Tag).Width = 3;
                ((FlickerFreeListView)lv).CBFlickerKeyup +=
                    new TCBFlickerKeyup(this.FlickerKeyup);
                if (lv != this.listView1) {
                    lv.AllowDrop = true;
                    lv.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
                    lv.DragOver += new System.Windows.Forms.DragEventHandler(this.listView1_DragOver);
                    lv.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
                    lv.Click += new System.EventHandler(this.listView1_Click);
                    lv.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
                    lv.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
                    lv.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
                    lv.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
                    lv.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyUp_1);
                    lv.ColumnClick += new ColumnClickEventHandler(this.listView1_ColumnClick);
                }
                // Image index 0 and 1 in this list are the two icons that LocalUpdate picks
                // between.
                lv.SmallImageList = imageListBlf;
            }
        }
        /// <summary>
        /// Returns the first column, in arr_groups order, whose header text equals any of the
        /// user's group names. Otherwise it returns the "" catch-all column, which is null when
        /// none exists; Add then drops the user.
        /// </summary>
        private ListView ListViewByUserGroup(IUser user) {
            ListView lv = null;
            int i;

            // A user with null groups goes straight to the catch-all.
            if(user.groups != null) {
                for(i = 0; i < arr_groups.Count; i++) {
                    lv = (ListView)arr_groups[i];
                    foreach(IGroup g in user.groups) {
                        // Matching is exact and case-sensitive against header text. The outer loop
                        // runs over columns, so for a user in groups {b, a} with columns a then b,
                        // column a wins.
                        if(g.name.Equals(lv.Columns[0].Text)) {
                            return lv;
                        }
                    }
                }
            }
            return (ListView)hash_groups[""];
        }

        /// <summary>
        /// Users with no label or not matching the filter get no item. The item's Tag holds the
        /// user guid, and the item is stored in the user's "item" context so LocalUpdate and Remove
        /// can find it again.
        /// </summary>
        public void Add(IUser user) {
            string item_text = display_name(user);
            // display_name falls back to name, so only users whose chosen field and name are both
            // empty are skipped.
            if (item_text == null || item_text.Length <= 0) {
                return;
            }
            if(!this.conformsPattern(user)) {
                return;
            }
            ListView lv = null;
            // In single-list mode groups are ignored and every user goes to listView1.
            if (mode_list) {
                lv = ListViewByUserGroup(user);
            } else {
                lv = listView1;
            }
            if (lv == null) {
                return;
            }
            // The list's Sorting places the new item by its label.
            ListViewItem item = lv.Items.Add(item_text);
            item.Tag = user.guid;
            // The user's context holds the only link from a user to its item. LocalUpdate, Remove
            // and Update all depend on it.
            user.application_context_set("item", item);
            // Styling and icon are applied at once, so a new item does not wait for the next
            // update.
            LocalUpdate(user);
        }
        /// <summary>
        /// A group change can move the user to another column, so the item is rebuilt instead of
        /// updated in place.
        /// </summary>
        public void Update(IUser upd) {
            // HasGroupChanged decides whether the item must move to another column.
            if (upd.HasGroupChanged()) {
                Remove(upd);
                Add(upd);
            } else {
                LocalUpdate(upd);
            }
        }
        /// <summary>
        /// Does nothing without a stored item or a flicker handler. The image index is 1 while
        /// alert &gt; 0 and 0 otherwise; it is assigned only when it changes, to avoid repaints.
        /// </summary>
        public void LocalUpdate(IUser upd) {
            if (upd.name == null || upd.name.Length <= 0) {
                return;
            }
            ListViewItem item = (ListViewItem)upd.application_context_get_as("item", typeof(ListViewItem));
            if (item == null) {
                return;
            }
            if (CBFlickerHandler == null) {
                return;
            }
            string name = display_name(upd);
            if (name != null) {
                // The text is rewritten only when it differs, like the image index below.
                if (item.Text == null || !name.Equals(item.Text)) {
                    item.Text = name;
                }
            }
            // The handler runs before the icon is set. Any image index the handler sets is
            // therefore replaced by the alert-based one.
            CBFlickerHandler(upd, item);
            // For example, alert 3 gives index 1, and alert 0 or a negative value gives index 0.
            int i = upd.alert > 0 ? 1 : 0;
            if (item.ImageIndex != i) {
                item.ImageIndex = i;
            }
        }
        /// <summary>
        /// Clears selected_old when the removed item is the remembered selection, so later
        /// selection changes do not touch a detached item.
        /// </summary>
        public void Remove(IUser upd) {
            if (upd.name == null || upd.name.Length <= 0) {
                return;
            }
            ListViewItem item = (ListViewItem)upd.application_context_get_as("item", typeof(ListViewItem));
            if (item == null) {
                return;
            }
            // The item knows its own list, so removal works in whichever column it sits.
            ListView lv = item.ListView;
            lv.Items.Remove(item);
            // Dropping the context entry lets a later Add store a fresh item for the same user.
            upd.application_context_remove("item");
            if(selected_old == item) {
                selected_old = null;
            }
        }

        /// <summary>
        /// Returns the guid of the first selected item in the list that last had focus, or null.
        /// </summary>
        public String GetFirstSelected() {
            // Null before any list has focus and right after ModeChanged_Mode.
            if(lv_focus == null) {
                return null;
            }
            ListViewItem focus = null;
            if(lv_focus.SelectedItems.Count > 0) {
                focus = lv_focus.SelectedItems[0];
            }
            if(focus != null && focus.Tag != null) {
                // Tag holds the guid string set by Add.
                return (String)focus.Tag;
            }
            return null;
        }

        public void ModeChanged_Flicker() {
            // Owner draw stays off while every item is restyled and sorted, and is turned back on
            // afterwards.
            ListsTurnOffOwnerdraw();

            if(data == null || CBFlickerHandler == null) {
                return;
            }
            IUser user;
            foreach(ListView lv in arr_lists) {
                foreach(ListViewItem item in lv.Items) {
                    // Each item's guid is looked up again in data, so items whose user can't be
                    // found are passed over.
                    user = data.get_user_by_guid((String)item.Tag);
                    if(user != null) {
                        CBFlickerHandler(user, item);
                    }
                }
                lv.Sort();
            }
            ListsTurnOnOwnerdraw();
        }

        public void ModeChanged_Font(Font font) {
            if(font != null) {
                ListsTurnOffOwnerdraw();
                ListsTurnOffOwnerdraw();
                ListsSetFont(font);
                ListsTurnOnOwnerdraw();
                // ApplyPattern rebuilds all items under the new font.
                this.ApplyPattern();
                ListsTurnOnOwnerdraw();
            }
        }

        /// <summary>
        /// Any unrecognised mode string leaves display by name.
        /// </summary>
        public void ModeChanged_DisplayBy(String mode) {
            ListsTurnOffOwnerdraw();
            display_by = DISPLAY_BY.NAME;
            // mode must not be null, because Equals is called on it.
            if (mode.Equals("name")) {
                display_by = DISPLAY_BY.NAME;
            } else if (mode.Equals("e164")) {
                display_by = DISPLAY_BY.E164;
            } else if (mode.Equals("h323")) {
                display_by = DISPLAY_BY.H323;
            } else if (mode.Equals("e164_h323")) {
                display_by = DISPLAY_BY.E164_H323;
            }
            ListsTurnOnOwnerdraw();
            // The rebuild is needed because items keep their old-mode text, and the filter matches
            // against the label.
            this.ApplyPattern();
        }

        /// <summary>
        /// lv_focus and selected_old are cleared first because the lists may now hold different
        /// groups or be hidden.
        /// </summary>
        public void ModeChanged_Mode() {
            lv_focus = null;
            selected_old = null;
            // Each setting is read as a string and compared exactly, so for example "List" or
            // "TRUE" select the defaults.
            String mode = (String)data.config_get_value_as("blf_mode", typeof(String));
            if(mode != null && mode.Equals("list")) {
                mode_list = true;
            } else {
                mode_list = false;
            }
            String scroll = (String)data.config_get_value_as("blf_scroll", typeof(String));
            if(scroll != null && scroll.Equals("true")) {
                blf_scroll = true;
            } else {
                blf_scroll = false;
            }
            ListsTurnOffOwnerdraw();
            if (mode_list) {
                String[] gr;
                char[] ch = { ',' };
                String list = (String)data.config_get_value_as("blf_groups", typeof(String));
                // A missing group list becomes "". Split turns that into one empty name, so one
                // list becomes the "" catch-all column and holds every user.
                if (list == null) {
                    list = "";
                }
                gr = list.Split(ch);
                mode_list = true;
                this.ListsShowList(gr);
                this.WakeupLists();
                // WakeupLists runs before and after the widths are applied so the column headers
                // follow both the docking layout and the stored sizes.
                this.SetColumSizes((String)data.config_get_value_as("size_blf_columns", typeof(String)));
                this.WakeupLists();
            } else {
                mode_list = false;
                // Leaving list mode puts all users back in listView1 on the rebuild below.
                this.ListsShowBlf();
            }
            ListsTurnOnOwnerdraw();
            this.ApplyPattern();
        }

        private void ListsHideAll() {
            foreach(ListView lv in arr_lists) {
                lv.Hide();
            }
        }
        private void SplitterHideAll() {
            foreach(ListView lv in arr_lists) {
                ((PrivSplitterControl)lv.Tag).Hide();
            }
        }
        /// <summary>
        /// Only listView1 is used in this mode. Fill docking and SmallIcon view undo what ShowList
        /// set for it in list mode.
        /// </summary>
        private void ListsShowBlf() {
            this.SplitterHideAll();
            foreach(FlickerFreeListView lv in arr_lists) {
                if (lv == listView1) {
                    // Scrolling is always on here, whatever blf_scroll says.
                    lv.Scrollable = true;
                    lv.View = View.SmallIcon;
                    lv.Dock = DockStyle.Fill;
                    lv.Show();
                } else {
                    lv.Hide();
                }
            }
        }
        /// <summary>
        /// cur is 1-based. Every column except the first shows its splitter, and the last column
        /// (cur == total) is switched to Fill and docked last, so it takes the remaining width
        /// instead of lying under the lists docked after it.
        /// </summary>
        private void ShowList(FlickerFreeListView lv, int total, int cur) {
            lv.Show();
            lv.Dock = DockStyle.Left;
            lv.View = View.Details;
            // Scrollbars follow blf_scroll only for group columns.
            lv.Scrollable = blf_scroll;
            if (cur > 1) {
                ((PrivSplitterControl)lv.Tag).Show();
            }
            if (cur == total) {
                lv.Dock = DockStyle.Fill;
                lv.BringToFront();
            }
        }
        private void AddListToGroups(ListView lv, String group) {
            // A repeated group name is skipped, but its list was already taken from the enumerator
            // and stays hidden. For example, "a,a,b" uses three lists but shows two columns.
            if (hash_groups.Contains(group)) {
                return;
            }
            this.arr_groups.Add(lv);
            this.hash_groups.Add(group, lv);
            ColumnHeader ch = new ColumnHeader();
            // Old columns are cleared so a list reused from an earlier layout has exactly one
            // header.
            lv.Columns.Clear();
            lv.Columns.Add(ch);
            lv.Columns[0].Text = group;
        }
        /// <summary>
        /// Hands the physical lists out to the configured group names in Hashtable enumeration
        /// order, not listView1..listView8 order. Only as many groups as there are lists (eight)
        /// get a column; further names are dropped. The catch-all column named "" is added only if
        /// a list is still free and no configured group already uses that name. For example, "a,b"
        /// uses two lists and a third becomes the catch-all.
        /// </summary>
        private void ListsShowList(String[] groups) {
            SplitterHideAll();
            this.ListsHideAll();

            arr_groups.Clear();
            // The capacity leaves one slot for the catch-all column.
            arr_groups = new ArrayList(groups.Length + 1);
            hash_groups.Clear();
            // Hash codes decide which physical list serves which group, but arr_groups still keeps
            // the configured order.
            IEnumerator iter = hash_lists.GetEnumerator();
            FlickerFreeListView lv = null;
            foreach (String group in groups) {
                if (iter.MoveNext()) {
                    lv = (FlickerFreeListView)((DictionaryEntry)iter.Current).Value;
                    AddListToGroups(lv, group);
                }
            }
            // For example, nine group names use up all eight lists, so there is no catch-all, and
            // Add then drops users in none of the first eight groups.
            if (iter.MoveNext() && !hash_groups.ContainsKey("")) {
                lv = (FlickerFreeListView)((DictionaryEntry)iter.Current).Value;
                this.AddListToGroups(lv, "");
            }
            lv = null;
            // Walks the columns from last to first. The one whose position equals the count is
            // docked Fill, all others dock Left, and splitter visibility depends on the position
            // passed in.
            for (int i = arr_groups.Count - 1; i >= 0; i--) {
                // With three columns, i=2 passes position 3 (Fill, brought to front), i=1 passes
                // 2, and i=0 passes 1, so the first column shows no splitter.
                lv = (FlickerFreeListView)arr_groups[i];
                this.ShowList(lv, arr_groups.Count, i + 1);
            }
        }

        private void ListsTurnOffOwnerdraw() {
            foreach(FlickerFreeListView lv in arr_lists) {
                lv.TurnOffOwnerdraw();
            }
        }
        private void ListsTurnOnOwnerdraw() {
            foreach(FlickerFreeListView lv in arr_lists) {
                lv.TurnOnOwnerdraw();
            }
        }
        private void ListsSetFont(Font font) {
            foreach(FlickerFreeListView lv in arr_lists) {
                lv.Font = font;
            }
        }
        private void ListsSort() {
            foreach(FlickerFreeListView lv in arr_lists) {
                lv.Sort();
            }
        }

        /// <summary>
        /// Focuses the filter box and clears its text. The current filter stays applied until Enter
        /// is pressed.
        /// </summary>
        internal void FocusPatternBox() {
            textBoxPattern.Focus();
            textBoxPattern.Text = null;
        }

        internal void FocusBusyField() {
            ListView lv = null;

            // In single-list mode listView1 is always focused. In list mode the last focused
            // column is preferred, then the first group column.
            if (!mode_list) {
                lv = listView1;
            } else if(lv_focus != null) {
                lv = lv_focus;
            } else if (arr_groups.Count > 0) {
                lv = (ListView)arr_groups[0];
            }

            if (lv != null) {
                // Both Focus and Select are called so the list takes keyboard input.
                lv.Focus();
                lv.Select();
            }
        }
        /// <summary>
        /// Produces the same comma-separated format that SetColumSizes reads, one width per group
        /// column in arr_groups order. Returns null outside list mode or when there are no groups.
        /// </summary>
        internal String GetColumnSizes() {
            String str = null;
            if(!mode_list) {
                return null;
            }
            // The Fill column's width is written too, although SetColumSizes skips it on reading.
            // For example, widths 120, 80 and 300 give "120,80,300".
            for(int i = 0; i < arr_groups.Count; i++) {
                ListView lv = (ListView)arr_groups[i];
                // A comma goes before every entry except the first.
                if(str != null) {
                    str += ",";
                }
                str += lv.Width.ToString();
            }
            return str;
        }

        /// <summary>
        /// Applies a comma-separated width list such as "120,80" to the group columns in order. The
        /// Fill column keeps its width but still uses up an entry. Empty or unparsable entries are
        /// skipped, non-positive widths become 20, and it stops when the entries run out. The
        /// string is stored even when not in list mode.
        /// </summary>
        internal void SetColumSizes(String sz) {
            sz_columns = sz;
            if (!mode_list) {
                return;
            }
            if(sz == null) {
                return;
            }
            char[] ch = { ',' };
            // Entries and columns are matched by position, with j counting entries consumed.
            String[] szs = sz_columns.Split(ch);
            int j = 0;
            for(int i = 0; i < arr_groups.Count; i++) {
                ListView lv = (ListView)arr_groups[i];
                if(j >= szs.Length) {
                    return;
                }
                // For example, "120,abc,,300" on four columns sets 120, leaves the second as it
                // was after the parse fails, skips the empty third, and lets the fourth keep its
                // Fill width.
                if(lv.Dock != DockStyle.Fill) {
                    try {
                        if (szs[j].Length > 0) {
                            lv.Width = int.Parse(szs[j]);
                            // A width read back as zero or less becomes 20.
                            if(lv.Width <= 0) {
                                lv.Width = 20;
                            }
                        }
                    } catch { }
                }
                j++;
            }
        }

        /// <summary>
        /// Chooses the label by display_by and falls back to user.name when the chosen field is
        /// null or empty. In E164_H323 mode the result is "e164:h323", which is never empty, so
        /// that mode does not fall back. Labels are cut to max_string_length only when it is
        /// positive.
        /// </summary>
        private String display_name(IUser user) {
            String str = null;
            switch (display_by) {
                case DISPLAY_BY.NAME:
                    str = user.name;
                    break;
                case DISPLAY_BY.E164:
                    str = user.e164;
                    break;
                case DISPLAY_BY.H323:
                    str = user.h323;
                    break;
                case DISPLAY_BY.E164_H323:
                    // For example, e164 "201" and h323 "op1" give "201:op1", and both null give
                    // ":".
                    str = String.Format("{0}:{1}", user.e164, user.h323);
                    break;
            }
            if(str == null || str.Length == 0) {
                str = user.name;
            }
            if (max_string_length > 0 && str.Length > max_string_length) {
                // For example, a limit of 5 turns "abcdefgh" into "abcde" by removing 3 characters
                // from index 5.
                str = str.Remove(max_string_length, str.Length - max_string_length);
            }
            return str;
        }

        /// <summary>
        /// Lowering the label matches SetPattern's lowered pattern, which makes filtering
        /// case-insensitive.
        /// </summary>
        private String display_name_tolower(IUser user) {
            String str = display_name(user);
            if (str != null) {
                return str.ToLower();
            }
            return null;
        }

        /// <summary>
        /// A null pattern, or any exception from matching (such as a null display name), counts as
        /// a match so the user stays visible.
        /// </summary>
        private bool conformsPattern(IUser user) {
            try {
                if (exPattern == null) {
                    return true;
                }
                return exPattern.IsMatch(this.display_name_tolower(user));
            } catch (Exception e) {
                Console.WriteLine(e.Message.ToString());
                return true;
            }
        }

        /// <summary>
        /// Turns the filter text into an anchored, case-insensitive-by-lowering regex. "*" becomes
        /// ".*" and "?" becomes ".", and a trailing "*" is added, so "ab?" becomes "^ab..*$"
        /// (prefix match). Other characters reach Regex as typed. If construction throws, the
        /// previous exPattern stays in effect. Empty or null text removes the filter.
        /// </summary>
        private void SetPattern(String pattern) {
            try {
                if(pattern == null || pattern.Length == 0) {
                    exPattern = null;
                    return;
                }
                // For example, "Smi" becomes "smi*" and then "^smi.*$". That matches "smith" but
                // not "asmi".
                if (!pattern.EndsWith("*")) {
                    pattern += "*";
                }
                // Lowering happens after "*" is appended, so the appended "*" still maps to ".*".
                pattern = pattern.ToLower();
                StringBuilder build_pattern = new StringBuilder(pattern);
                build_pattern.Replace("*", ".*");
                build_pattern.Replace("?", ".");
                exPattern = new Regex("^" + build_pattern.ToString() + "$");
            } catch (Exception e) {
                // When the regex can't be built, the message only goes to the console.
                // ApplyPattern, which follows on Enter, still rebuilds the lists with the old
                // filter.
                Console.WriteLine(e.Message.ToString());
            }
        }

        /// <summary>
        /// Removes every shown item, then re-adds each user from data.user_collection that matches.
        /// Add repeats the pattern check and the group lookup, so this also regroups users after a
        /// mode change.
        /// </summary>
        private void ApplyPattern() {
            foreach(ListView lv in arr_lists) {
                // The items are copied first because Remove edits lv.Items during the loop, and
                // changing a collection while enumerating it directly would throw.
                foreach(ListViewItem item in new ArrayList(lv.Items)) {
                    // Remove reaches the item through the user's stored context, not through this
                    // item.
                    this.Remove(this.data.get_user_by_guid((String)item.Tag));
                }
            }
            System.Collections.ICollection collection = data.get_user_collection();
            // The collection is enumerated as DictionaryEntry, with the IUser as the value.
            foreach(DictionaryEntry d in collection) {
                IUser user = (IUser)d.Value;
                // Add repeats this test, so this check only saves the call.
                if(conformsPattern(user)) {
                    this.Add(user);
                }
            }
        }
        /// <summary>
        /// Toggles Scrollable and back around the resize so the single column is stretched to the
        /// current list width. Owner draw is off while the layout changes.
        /// </summary>
        private void WakeupList(FlickerFreeListView flv) {
            flv.TurnOffOwnerdraw();
            flv.Scrollable = !blf_scroll;
            // For example, a 150-pixel-wide list gets a 150-pixel header, so its single column
            // spans it.
            flv.Columns[0].Width = flv.Width;
            flv.Scrollable = blf_scroll;
            flv.TurnOnOwnerdraw();
        }
        private void WakeupLists() {
            // Only group columns are refitted. In single-list mode arr_groups keeps the previous
            // layout's lists.
            foreach(FlickerFreeListView lv in arr_groups) {
                WakeupList(lv);
            }
        }
        /// <summary>
        /// Moving any splitter changes neighbouring widths, so every column header is refitted.
        /// </summary>
        private void OnSplitterMoved(PrivSplitterControl sender) {
            this.WakeupLists();
        }


        /// <summary>
        /// Creates the lists, splitters, filter box, tooltips and context menu, and loads their
        /// layout from the control's resources. Only listView1 gets its list event handlers here;
        /// ListsInit wires the other seven.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BLFControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelPattern = new System.Windows.Forms.Label();
            this.textBoxPattern = new System.Windows.Forms.TextBox();
            this.toolTipBlf = new System.Windows.Forms.ToolTip(this.components);
            this.listView1 = new pelvovo.calloperator.FlickerFreeListView();
            this.imageListBlf = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView2 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter2 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView3 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter3 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView4 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter4 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView5 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter5 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView6 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter6 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView7 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter7 = new pelvovo.calloperator.PrivSplitterControl();
            this.listView8 = new pelvovo.calloperator.FlickerFreeListView();
            this.splitter8 = new pelvovo.calloperator.PrivSplitterControl();
            this.contextMenuBlf = new System.Windows.Forms.ContextMenu();
            this.menuItemDiv = new System.Windows.Forms.MenuItem();
            this.toolTipItem = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = ((string)(resources.GetObject("panel1.AccessibleDescription")));
            this.panel1.AccessibleName = ((string)(resources.GetObject("panel1.AccessibleName")));
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
            this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
            this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
            this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.labelPattern);
            this.panel1.Controls.Add(this.textBoxPattern);
            this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
            this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
            this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
            this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
            this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
            this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
            this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
            this.panel1.Text = resources.GetString("panel1.Text");
            this.toolTipBlf.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            this.toolTipItem.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip1"));
            this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
            // 
            // labelPattern
            // 
            this.labelPattern.AccessibleDescription = ((string)(resources.GetObject("labelPattern.AccessibleDescription")));
            this.labelPattern.AccessibleName = ((string)(resources.GetObject("labelPattern.AccessibleName")));
            this.labelPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelPattern.Anchor")));
            this.labelPattern.AutoSize = ((bool)(resources.GetObject("labelPattern.AutoSize")));
            this.labelPattern.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelPattern.Dock")));
            this.labelPattern.Enabled = ((bool)(resources.GetObject("labelPattern.Enabled")));
            this.labelPattern.Font = ((System.Drawing.Font)(resources.GetObject("labelPattern.Font")));
            this.labelPattern.Image = ((System.Drawing.Image)(resources.GetObject("labelPattern.Image")));
            this.labelPattern.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPattern.ImageAlign")));
            this.labelPattern.ImageIndex = ((int)(resources.GetObject("labelPattern.ImageIndex")));
            this.labelPattern.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelPattern.ImeMode")));
            this.labelPattern.Location = ((System.Drawing.Point)(resources.GetObject("labelPattern.Location")));
            this.labelPattern.Name = "labelPattern";
            this.labelPattern.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelPattern.RightToLeft")));
            this.labelPattern.Size = ((System.Drawing.Size)(resources.GetObject("labelPattern.Size")));
            this.labelPattern.TabIndex = ((int)(resources.GetObject("labelPattern.TabIndex")));
            this.labelPattern.Text = resources.GetString("labelPattern.Text");
            this.labelPattern.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPattern.TextAlign")));
            this.toolTipBlf.SetToolTip(this.labelPattern, resources.GetString("labelPattern.ToolTip"));
            this.toolTipItem.SetToolTip(this.labelPattern, resources.GetString("labelPattern.ToolTip1"));
            this.labelPattern.Visible = ((bool)(resources.GetObject("labelPattern.Visible")));
            // 
            // textBoxPattern
            // 
            this.textBoxPattern.AccessibleDescription = ((string)(resources.GetObject("textBoxPattern.AccessibleDescription")));
            this.textBoxPattern.AccessibleName = ((string)(resources.GetObject("textBoxPattern.AccessibleName")));
            this.textBoxPattern.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxPattern.Anchor")));
            this.textBoxPattern.AutoSize = ((bool)(resources.GetObject("textBoxPattern.AutoSize")));
            this.textBoxPattern.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxPattern.BackgroundImage")));
            this.textBoxPattern.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxPattern.Dock")));
            this.textBoxPattern.Enabled = ((bool)(resources.GetObject("textBoxPattern.Enabled")));
            this.textBoxPattern.Font = ((System.Drawing.Font)(resources.GetObject("textBoxPattern.Font")));
            this.textBoxPattern.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxPattern.ImeMode")));
            this.textBoxPattern.Location = ((System.Drawing.Point)(resources.GetObject("textBoxPattern.Location")));
            this.textBoxPattern.MaxLength = ((int)(resources.GetObject("textBoxPattern.MaxLength")));
            this.textBoxPattern.Multiline = ((bool)(resources.GetObject("textBoxPattern.Multiline")));
            this.textBoxPattern.Name = "textBoxPattern";
            this.textBoxPattern.PasswordChar = ((char)(resources.GetObject("textBoxPattern.PasswordChar")));
            this.textBoxPattern.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxPattern.RightToLeft")));
            this.textBoxPattern.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxPattern.ScrollBars")));
            this.textBoxPattern.Size = ((System.Drawing.Size)(resources.GetObject("textBoxPattern.Size")));
            this.textBoxPattern.TabIndex = ((int)(resources.GetObject("textBoxPattern.TabIndex")));
            this.textBoxPattern.Text = resources.GetString("textBoxPattern.Text");
            this.textBoxPattern.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxPattern.TextAlign")));
            this.toolTipBlf.SetToolTip(this.textBoxPattern, resources.GetString("textBoxPattern.ToolTip"));
            this.toolTipItem.SetToolTip(this.textBoxPattern, resources.GetString("textBoxPattern.ToolTip1"));
            this.textBoxPattern.Visible = ((bool)(resources.GetObject("textBoxPattern.Visible")));
            this.textBoxPattern.WordWrap = ((bool)(resources.GetObject("textBoxPattern.WordWrap")));
            this.textBoxPattern.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxPattern_KeyUp);
            // 
            // listView1
            // 
            this.listView1.AccessibleDescription = ((string)(resources.GetObject("listView1.AccessibleDescription")));
            this.listView1.AccessibleName = ((string)(resources.GetObject("listView1.AccessibleName")));
            this.listView1.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView1.Alignment")));
            this.listView1.AllowDrop = true;
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView1.Anchor")));
            this.listView1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView1.BackgroundImage")));
            this.listView1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView1.Dock")));
            this.listView1.Enabled = ((bool)(resources.GetObject("listView1.Enabled")));
            this.listView1.Font = ((System.Drawing.Font)(resources.GetObject("listView1.Font")));
            this.listView1.HideSelection = false;
            this.listView1.HilightByBorder = false;
            this.listView1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView1.ImeMode")));
            this.listView1.LabelWrap = ((bool)(resources.GetObject("listView1.LabelWrap")));
            this.listView1.Location = ((System.Drawing.Point)(resources.GetObject("listView1.Location")));
            this.listView1.Name = "listView1";
            this.listView1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView1.RightToLeft")));
            this.listView1.Size = ((System.Drawing.Size)(resources.GetObject("listView1.Size")));
            this.listView1.SmallImageList = this.imageListBlf;
            this.listView1.TabIndex = ((int)(resources.GetObject("listView1.TabIndex")));
            this.listView1.Text = resources.GetString("listView1.Text");
            this.toolTipItem.SetToolTip(this.listView1, resources.GetString("listView1.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView1, resources.GetString("listView1.ToolTip1"));
            this.listView1.View = System.Windows.Forms.View.SmallIcon;
            this.listView1.Visible = ((bool)(resources.GetObject("listView1.Visible")));
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.DragOver += new System.Windows.Forms.DragEventHandler(this.listView1_DragOver);
            this.listView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
            this.listView1.Click += new System.EventHandler(this.listView1_Click);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
            this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
            this.listView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
            this.listView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyUp_1);
            // 
            // imageListBlf
            // 
            this.imageListBlf.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListBlf.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListBlf.ImageSize")));
            this.imageListBlf.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBlf.ImageStream")));
            this.imageListBlf.TransparentColor = System.Drawing.Color.White;
            // 
            // splitter1
            // 
            this.splitter1.AccessibleDescription = ((string)(resources.GetObject("splitter1.AccessibleDescription")));
            this.splitter1.AccessibleName = ((string)(resources.GetObject("splitter1.AccessibleName")));
            this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter1.Anchor")));
            this.splitter1.AutoScroll = ((bool)(resources.GetObject("splitter1.AutoScroll")));
            this.splitter1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter1.AutoScrollMargin")));
            this.splitter1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter1.AutoScrollMinSize")));
            this.splitter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter1.BackgroundImage")));
            this.splitter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter1.Dock")));
            this.splitter1.Enabled = ((bool)(resources.GetObject("splitter1.Enabled")));
            this.splitter1.Font = ((System.Drawing.Font)(resources.GetObject("splitter1.Font")));
            this.splitter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter1.ImeMode")));
            this.splitter1.Location = ((System.Drawing.Point)(resources.GetObject("splitter1.Location")));
            this.splitter1.MinControlSize = 25;
            this.splitter1.Name = "splitter1";
            this.splitter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter1.RightToLeft")));
            this.splitter1.Size = ((System.Drawing.Size)(resources.GetObject("splitter1.Size")));
            this.splitter1.TabIndex = ((int)(resources.GetObject("splitter1.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter1, resources.GetString("splitter1.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter1, resources.GetString("splitter1.ToolTip1"));
            this.splitter1.Visible = ((bool)(resources.GetObject("splitter1.Visible")));
            // 
            // listView2
            // 
            this.listView2.AccessibleDescription = ((string)(resources.GetObject("listView2.AccessibleDescription")));
            this.listView2.AccessibleName = ((string)(resources.GetObject("listView2.AccessibleName")));
            this.listView2.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView2.Alignment")));
            this.listView2.AllowDrop = true;
            this.listView2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView2.Anchor")));
            this.listView2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView2.BackgroundImage")));
            this.listView2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView2.Dock")));
            this.listView2.Enabled = ((bool)(resources.GetObject("listView2.Enabled")));
            this.listView2.Font = ((System.Drawing.Font)(resources.GetObject("listView2.Font")));
            this.listView2.HideSelection = false;
            this.listView2.HilightByBorder = false;
            this.listView2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView2.ImeMode")));
            this.listView2.LabelWrap = ((bool)(resources.GetObject("listView2.LabelWrap")));
            this.listView2.Location = ((System.Drawing.Point)(resources.GetObject("listView2.Location")));
            this.listView2.Name = "listView2";
            this.listView2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView2.RightToLeft")));
            this.listView2.Size = ((System.Drawing.Size)(resources.GetObject("listView2.Size")));
            this.listView2.SmallImageList = this.imageListBlf;
            this.listView2.TabIndex = ((int)(resources.GetObject("listView2.TabIndex")));
            this.listView2.Text = resources.GetString("listView2.Text");
            this.toolTipItem.SetToolTip(this.listView2, resources.GetString("listView2.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView2, resources.GetString("listView2.ToolTip1"));
            this.listView2.View = System.Windows.Forms.View.SmallIcon;
            this.listView2.Visible = ((bool)(resources.GetObject("listView2.Visible")));
            // 
            // splitter2
            // 
            this.splitter2.AccessibleDescription = ((string)(resources.GetObject("splitter2.AccessibleDescription")));
            this.splitter2.AccessibleName = ((string)(resources.GetObject("splitter2.AccessibleName")));
            this.splitter2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter2.Anchor")));
            this.splitter2.AutoScroll = ((bool)(resources.GetObject("splitter2.AutoScroll")));
            this.splitter2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter2.AutoScrollMargin")));
            this.splitter2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter2.AutoScrollMinSize")));
            this.splitter2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter2.BackgroundImage")));
            this.splitter2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter2.Dock")));
            this.splitter2.Enabled = ((bool)(resources.GetObject("splitter2.Enabled")));
            this.splitter2.Font = ((System.Drawing.Font)(resources.GetObject("splitter2.Font")));
            this.splitter2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter2.ImeMode")));
            this.splitter2.Location = ((System.Drawing.Point)(resources.GetObject("splitter2.Location")));
            this.splitter2.MinControlSize = 25;
            this.splitter2.Name = "splitter2";
            this.splitter2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter2.RightToLeft")));
            this.splitter2.Size = ((System.Drawing.Size)(resources.GetObject("splitter2.Size")));
            this.splitter2.TabIndex = ((int)(resources.GetObject("splitter2.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter2, resources.GetString("splitter2.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter2, resources.GetString("splitter2.ToolTip1"));
            this.splitter2.Visible = ((bool)(resources.GetObject("splitter2.Visible")));
            // 
            // listView3
            // 
            this.listView3.AccessibleDescription = ((string)(resources.GetObject("listView3.AccessibleDescription")));
            this.listView3.AccessibleName = ((string)(resources.GetObject("listView3.AccessibleName")));
            this.listView3.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView3.Alignment")));
            this.listView3.AllowDrop = true;
            this.listView3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView3.Anchor")));
            this.listView3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView3.BackgroundImage")));
            this.listView3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView3.Dock")));
            this.listView3.Enabled = ((bool)(resources.GetObject("listView3.Enabled")));
            this.listView3.Font = ((System.Drawing.Font)(resources.GetObject("listView3.Font")));
            this.listView3.HideSelection = false;
            this.listView3.HilightByBorder = false;
            this.listView3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView3.ImeMode")));
            this.listView3.LabelWrap = ((bool)(resources.GetObject("listView3.LabelWrap")));
            this.listView3.Location = ((System.Drawing.Point)(resources.GetObject("listView3.Location")));
            this.listView3.Name = "listView3";
            this.listView3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView3.RightToLeft")));
            this.listView3.Size = ((System.Drawing.Size)(resources.GetObject("listView3.Size")));
            this.listView3.SmallImageList = this.imageListBlf;
            this.listView3.TabIndex = ((int)(resources.GetObject("listView3.TabIndex")));
            this.listView3.Text = resources.GetString("listView3.Text");
            this.toolTipItem.SetToolTip(this.listView3, resources.GetString("listView3.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView3, resources.GetString("listView3.ToolTip1"));
            this.listView3.View = System.Windows.Forms.View.SmallIcon;
            this.listView3.Visible = ((bool)(resources.GetObject("listView3.Visible")));
            // 
            // splitter3
            // 
            this.splitter3.AccessibleDescription = ((string)(resources.GetObject("splitter3.AccessibleDescription")));
            this.splitter3.AccessibleName = ((string)(resources.GetObject("splitter3.AccessibleName")));
            this.splitter3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter3.Anchor")));
            this.splitter3.AutoScroll = ((bool)(resources.GetObject("splitter3.AutoScroll")));
            this.splitter3.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter3.AutoScrollMargin")));
            this.splitter3.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter3.AutoScrollMinSize")));
            this.splitter3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter3.BackgroundImage")));
            this.splitter3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter3.Dock")));
            this.splitter3.Enabled = ((bool)(resources.GetObject("splitter3.Enabled")));
            this.splitter3.Font = ((System.Drawing.Font)(resources.GetObject("splitter3.Font")));
            this.splitter3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter3.ImeMode")));
            this.splitter3.Location = ((System.Drawing.Point)(resources.GetObject("splitter3.Location")));
            this.splitter3.MinControlSize = 25;
            this.splitter3.Name = "splitter3";
            this.splitter3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter3.RightToLeft")));
            this.splitter3.Size = ((System.Drawing.Size)(resources.GetObject("splitter3.Size")));
            this.splitter3.TabIndex = ((int)(resources.GetObject("splitter3.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter3, resources.GetString("splitter3.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter3, resources.GetString("splitter3.ToolTip1"));
            this.splitter3.Visible = ((bool)(resources.GetObject("splitter3.Visible")));
            // 
            // listView4
            // 
            this.listView4.AccessibleDescription = ((string)(resources.GetObject("listView4.AccessibleDescription")));
            this.listView4.AccessibleName = ((string)(resources.GetObject("listView4.AccessibleName")));
            this.listView4.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView4.Alignment")));
            this.listView4.AllowDrop = true;
            this.listView4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView4.Anchor")));
            this.listView4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView4.BackgroundImage")));
            this.listView4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView4.Dock")));
            this.listView4.Enabled = ((bool)(resources.GetObject("listView4.Enabled")));
            this.listView4.Font = ((System.Drawing.Font)(resources.GetObject("listView4.Font")));
            this.listView4.HideSelection = false;
            this.listView4.HilightByBorder = false;
            this.listView4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView4.ImeMode")));
            this.listView4.LabelWrap = ((bool)(resources.GetObject("listView4.LabelWrap")));
            this.listView4.Location = ((System.Drawing.Point)(resources.GetObject("listView4.Location")));
            this.listView4.Name = "listView4";
            this.listView4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView4.RightToLeft")));
            this.listView4.Size = ((System.Drawing.Size)(resources.GetObject("listView4.Size")));
            this.listView4.SmallImageList = this.imageListBlf;
            this.listView4.TabIndex = ((int)(resources.GetObject("listView4.TabIndex")));
            this.listView4.Text = resources.GetString("listView4.Text");
            this.toolTipItem.SetToolTip(this.listView4, resources.GetString("listView4.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView4, resources.GetString("listView4.ToolTip1"));
            this.listView4.View = System.Windows.Forms.View.SmallIcon;
            this.listView4.Visible = ((bool)(resources.GetObject("listView4.Visible")));
            // 
            // splitter4
            // 
            this.splitter4.AccessibleDescription = ((string)(resources.GetObject("splitter4.AccessibleDescription")));
            this.splitter4.AccessibleName = ((string)(resources.GetObject("splitter4.AccessibleName")));
            this.splitter4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter4.Anchor")));
            this.splitter4.AutoScroll = ((bool)(resources.GetObject("splitter4.AutoScroll")));
            this.splitter4.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter4.AutoScrollMargin")));
            this.splitter4.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter4.AutoScrollMinSize")));
            this.splitter4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter4.BackgroundImage")));
            this.splitter4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter4.Dock")));
            this.splitter4.Enabled = ((bool)(resources.GetObject("splitter4.Enabled")));
            this.splitter4.Font = ((System.Drawing.Font)(resources.GetObject("splitter4.Font")));
            this.splitter4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter4.ImeMode")));
            this.splitter4.Location = ((System.Drawing.Point)(resources.GetObject("splitter4.Location")));
            this.splitter4.MinControlSize = 25;
            this.splitter4.Name = "splitter4";
            this.splitter4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter4.RightToLeft")));
            this.splitter4.Size = ((System.Drawing.Size)(resources.GetObject("splitter4.Size")));
            this.splitter4.TabIndex = ((int)(resources.GetObject("splitter4.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter4, resources.GetString("splitter4.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter4, resources.GetString("splitter4.ToolTip1"));
            this.splitter4.Visible = ((bool)(resources.GetObject("splitter4.Visible")));
            // 
            // listView5
            // 
            this.listView5.AccessibleDescription = ((string)(resources.GetObject("listView5.AccessibleDescription")));
            this.listView5.AccessibleName = ((string)(resources.GetObject("listView5.AccessibleName")));
            this.listView5.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView5.Alignment")));
            this.listView5.AllowDrop = true;
            this.listView5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView5.Anchor")));
            this.listView5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView5.BackgroundImage")));
            this.listView5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView5.Dock")));
            this.listView5.Enabled = ((bool)(resources.GetObject("listView5.Enabled")));
            this.listView5.Font = ((System.Drawing.Font)(resources.GetObject("listView5.Font")));
            this.listView5.HideSelection = false;
            this.listView5.HilightByBorder = false;
            this.listView5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView5.ImeMode")));
            this.listView5.LabelWrap = ((bool)(resources.GetObject("listView5.LabelWrap")));
            this.listView5.Location = ((System.Drawing.Point)(resources.GetObject("listView5.Location")));
            this.listView5.MultiSelect = false;
            this.listView5.Name = "listView5";
            this.listView5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView5.RightToLeft")));
            this.listView5.Size = ((System.Drawing.Size)(resources.GetObject("listView5.Size")));
            this.listView5.SmallImageList = this.imageListBlf;
            this.listView5.TabIndex = ((int)(resources.GetObject("listView5.TabIndex")));
            this.listView5.Text = resources.GetString("listView5.Text");
            this.toolTipItem.SetToolTip(this.listView5, resources.GetString("listView5.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView5, resources.GetString("listView5.ToolTip1"));
            this.listView5.View = System.Windows.Forms.View.SmallIcon;
            this.listView5.Visible = ((bool)(resources.GetObject("listView5.Visible")));
            // 
            // splitter5
            // 
            this.splitter5.AccessibleDescription = ((string)(resources.GetObject("splitter5.AccessibleDescription")));
            this.splitter5.AccessibleName = ((string)(resources.GetObject("splitter5.AccessibleName")));
            this.splitter5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter5.Anchor")));
            this.splitter5.AutoScroll = ((bool)(resources.GetObject("splitter5.AutoScroll")));
            this.splitter5.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter5.AutoScrollMargin")));
            this.splitter5.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter5.AutoScrollMinSize")));
            this.splitter5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter5.BackgroundImage")));
            this.splitter5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter5.Dock")));
            this.splitter5.Enabled = ((bool)(resources.GetObject("splitter5.Enabled")));
            this.splitter5.Font = ((System.Drawing.Font)(resources.GetObject("splitter5.Font")));
            this.splitter5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter5.ImeMode")));
            this.splitter5.Location = ((System.Drawing.Point)(resources.GetObject("splitter5.Location")));
            this.splitter5.MinControlSize = 25;
            this.splitter5.Name = "splitter5";
            this.splitter5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter5.RightToLeft")));
            this.splitter5.Size = ((System.Drawing.Size)(resources.GetObject("splitter5.Size")));
            this.splitter5.TabIndex = ((int)(resources.GetObject("splitter5.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter5, resources.GetString("splitter5.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter5, resources.GetString("splitter5.ToolTip1"));
            this.splitter5.Visible = ((bool)(resources.GetObject("splitter5.Visible")));
            // 
            // listView6
            // 
            this.listView6.AccessibleDescription = ((string)(resources.GetObject("listView6.AccessibleDescription")));
            this.listView6.AccessibleName = ((string)(resources.GetObject("listView6.AccessibleName")));
            this.listView6.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView6.Alignment")));
            this.listView6.AllowDrop = true;
            this.listView6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView6.Anchor")));
            this.listView6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView6.BackgroundImage")));
            this.listView6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView6.Dock")));
            this.listView6.Enabled = ((bool)(resources.GetObject("listView6.Enabled")));
            this.listView6.Font = ((System.Drawing.Font)(resources.GetObject("listView6.Font")));
            this.listView6.HideSelection = false;
            this.listView6.HilightByBorder = false;
            this.listView6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView6.ImeMode")));
            this.listView6.LabelWrap = ((bool)(resources.GetObject("listView6.LabelWrap")));
            this.listView6.Location = ((System.Drawing.Point)(resources.GetObject("listView6.Location")));
            this.listView6.MultiSelect = false;
            this.listView6.Name = "listView6";
            this.listView6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView6.RightToLeft")));
            this.listView6.Size = ((System.Drawing.Size)(resources.GetObject("listView6.Size")));
            this.listView6.SmallImageList = this.imageListBlf;
            this.listView6.TabIndex = ((int)(resources.GetObject("listView6.TabIndex")));
            this.listView6.Text = resources.GetString("listView6.Text");
            this.toolTipItem.SetToolTip(this.listView6, resources.GetString("listView6.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView6, resources.GetString("listView6.ToolTip1"));
            this.listView6.View = System.Windows.Forms.View.SmallIcon;
            this.listView6.Visible = ((bool)(resources.GetObject("listView6.Visible")));
            // 
            // splitter6
            // 
            this.splitter6.AccessibleDescription = ((string)(resources.GetObject("splitter6.AccessibleDescription")));
            this.splitter6.AccessibleName = ((string)(resources.GetObject("splitter6.AccessibleName")));
            this.splitter6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter6.Anchor")));
            this.splitter6.AutoScroll = ((bool)(resources.GetObject("splitter6.AutoScroll")));
            this.splitter6.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter6.AutoScrollMargin")));
            this.splitter6.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter6.AutoScrollMinSize")));
            this.splitter6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter6.BackgroundImage")));
            this.splitter6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter6.Dock")));
            this.splitter6.Enabled = ((bool)(resources.GetObject("splitter6.Enabled")));
            this.splitter6.Font = ((System.Drawing.Font)(resources.GetObject("splitter6.Font")));
            this.splitter6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter6.ImeMode")));
            this.splitter6.Location = ((System.Drawing.Point)(resources.GetObject("splitter6.Location")));
            this.splitter6.MinControlSize = 25;
            this.splitter6.Name = "splitter6";
            this.splitter6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter6.RightToLeft")));
            this.splitter6.Size = ((System.Drawing.Size)(resources.GetObject("splitter6.Size")));
            this.splitter6.TabIndex = ((int)(resources.GetObject("splitter6.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter6, resources.GetString("splitter6.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter6, resources.GetString("splitter6.ToolTip1"));
            this.splitter6.Visible = ((bool)(resources.GetObject("splitter6.Visible")));
            // 
            // listView7
            // 
            this.listView7.AccessibleDescription = ((string)(resources.GetObject("listView7.AccessibleDescription")));
            this.listView7.AccessibleName = ((string)(resources.GetObject("listView7.AccessibleName")));
            this.listView7.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView7.Alignment")));
            this.listView7.AllowDrop = true;
            this.listView7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView7.Anchor")));
            this.listView7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView7.BackgroundImage")));
            this.listView7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView7.Dock")));
            this.listView7.Enabled = ((bool)(resources.GetObject("listView7.Enabled")));
            this.listView7.Font = ((System.Drawing.Font)(resources.GetObject("listView7.Font")));
            this.listView7.HideSelection = false;
            this.listView7.HilightByBorder = false;
            this.listView7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView7.ImeMode")));
            this.listView7.LabelWrap = ((bool)(resources.GetObject("listView7.LabelWrap")));
            this.listView7.Location = ((System.Drawing.Point)(resources.GetObject("listView7.Location")));
            this.listView7.MultiSelect = false;
            this.listView7.Name = "listView7";
            this.listView7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView7.RightToLeft")));
            this.listView7.Size = ((System.Drawing.Size)(resources.GetObject("listView7.Size")));
            this.listView7.SmallImageList = this.imageListBlf;
            this.listView7.TabIndex = ((int)(resources.GetObject("listView7.TabIndex")));
            this.listView7.Text = resources.GetString("listView7.Text");
            this.toolTipItem.SetToolTip(this.listView7, resources.GetString("listView7.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView7, resources.GetString("listView7.ToolTip1"));
            this.listView7.View = System.Windows.Forms.View.SmallIcon;
            this.listView7.Visible = ((bool)(resources.GetObject("listView7.Visible")));
            // 
            // splitter7
            // 
            this.splitter7.AccessibleDescription = ((string)(resources.GetObject("splitter7.AccessibleDescription")));
            this.splitter7.AccessibleName = ((string)(resources.GetObject("splitter7.AccessibleName")));
            this.splitter7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter7.Anchor")));
            this.splitter7.AutoScroll = ((bool)(resources.GetObject("splitter7.AutoScroll")));
            this.splitter7.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter7.AutoScrollMargin")));
            this.splitter7.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter7.AutoScrollMinSize")));
            this.splitter7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter7.BackgroundImage")));
            this.splitter7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter7.Dock")));
            this.splitter7.Enabled = ((bool)(resources.GetObject("splitter7.Enabled")));
            this.splitter7.Font = ((System.Drawing.Font)(resources.GetObject("splitter7.Font")));
            this.splitter7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter7.ImeMode")));
            this.splitter7.Location = ((System.Drawing.Point)(resources.GetObject("splitter7.Location")));
            this.splitter7.MinControlSize = 25;
            this.splitter7.Name = "splitter7";
            this.splitter7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter7.RightToLeft")));
            this.splitter7.Size = ((System.Drawing.Size)(resources.GetObject("splitter7.Size")));
            this.splitter7.TabIndex = ((int)(resources.GetObject("splitter7.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter7, resources.GetString("splitter7.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter7, resources.GetString("splitter7.ToolTip1"));
            this.splitter7.Visible = ((bool)(resources.GetObject("splitter7.Visible")));
            // 
            // listView8
            // 
            this.listView8.AccessibleDescription = ((string)(resources.GetObject("listView8.AccessibleDescription")));
            this.listView8.AccessibleName = ((string)(resources.GetObject("listView8.AccessibleName")));
            this.listView8.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView8.Alignment")));
            this.listView8.AllowDrop = true;
            this.listView8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView8.Anchor")));
            this.listView8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView8.BackgroundImage")));
            this.listView8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView8.Dock")));
            this.listView8.Enabled = ((bool)(resources.GetObject("listView8.Enabled")));
            this.listView8.Font = ((System.Drawing.Font)(resources.GetObject("listView8.Font")));
            this.listView8.HideSelection = false;
            this.listView8.HilightByBorder = false;
            this.listView8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView8.ImeMode")));
            this.listView8.LabelWrap = ((bool)(resources.GetObject("listView8.LabelWrap")));
            this.listView8.Location = ((System.Drawing.Point)(resources.GetObject("listView8.Location")));
            this.listView8.MultiSelect = false;
            this.listView8.Name = "listView8";
            this.listView8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView8.RightToLeft")));
            this.listView8.Size = ((System.Drawing.Size)(resources.GetObject("listView8.Size")));
            this.listView8.SmallImageList = this.imageListBlf;
            this.listView8.TabIndex = ((int)(resources.GetObject("listView8.TabIndex")));
            this.listView8.Text = resources.GetString("listView8.Text");
            this.toolTipItem.SetToolTip(this.listView8, resources.GetString("listView8.ToolTip"));
            this.toolTipBlf.SetToolTip(this.listView8, resources.GetString("listView8.ToolTip1"));
            this.listView8.View = System.Windows.Forms.View.SmallIcon;
            this.listView8.Visible = ((bool)(resources.GetObject("listView8.Visible")));
            // 
            // splitter8
            // 
            this.splitter8.AccessibleDescription = ((string)(resources.GetObject("splitter8.AccessibleDescription")));
            this.splitter8.AccessibleName = ((string)(resources.GetObject("splitter8.AccessibleName")));
            this.splitter8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter8.Anchor")));
            this.splitter8.AutoScroll = ((bool)(resources.GetObject("splitter8.AutoScroll")));
            this.splitter8.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("splitter8.AutoScrollMargin")));
            this.splitter8.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("splitter8.AutoScrollMinSize")));
            this.splitter8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter8.BackgroundImage")));
            this.splitter8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter8.Dock")));
            this.splitter8.Enabled = ((bool)(resources.GetObject("splitter8.Enabled")));
            this.splitter8.Font = ((System.Drawing.Font)(resources.GetObject("splitter8.Font")));
            this.splitter8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter8.ImeMode")));
            this.splitter8.Location = ((System.Drawing.Point)(resources.GetObject("splitter8.Location")));
            this.splitter8.MinControlSize = 25;
            this.splitter8.Name = "splitter8";
            this.splitter8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter8.RightToLeft")));
            this.splitter8.Size = ((System.Drawing.Size)(resources.GetObject("splitter8.Size")));
            this.splitter8.TabIndex = ((int)(resources.GetObject("splitter8.TabIndex")));
            this.toolTipItem.SetToolTip(this.splitter8, resources.GetString("splitter8.ToolTip"));
            this.toolTipBlf.SetToolTip(this.splitter8, resources.GetString("splitter8.ToolTip1"));
            this.splitter8.Visible = ((bool)(resources.GetObject("splitter8.Visible")));
            // 
            // contextMenuBlf
            // 
            this.contextMenuBlf.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDiv});
            this.contextMenuBlf.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuBlf.RightToLeft")));
            // 
            // menuItemDiv
            // 
            this.menuItemDiv.Enabled = ((bool)(resources.GetObject("menuItemDiv.Enabled")));
            this.menuItemDiv.Index = 0;
            this.menuItemDiv.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemDiv.Shortcut")));
            this.menuItemDiv.ShowShortcut = ((bool)(resources.GetObject("menuItemDiv.ShowShortcut")));
            this.menuItemDiv.Text = resources.GetString("menuItemDiv.Text");
            this.menuItemDiv.Visible = ((bool)(resources.GetObject("menuItemDiv.Visible")));
            this.menuItemDiv.Click += new System.EventHandler(this.menuItemDiv_Click);
            // 
            // BLFControl
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AllowDrop = true;
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.splitter8);
            this.Controls.Add(this.listView8);
            this.Controls.Add(this.splitter7);
            this.Controls.Add(this.listView7);
            this.Controls.Add(this.splitter6);
            this.Controls.Add(this.listView6);
            this.Controls.Add(this.splitter5);
            this.Controls.Add(this.listView5);
            this.Controls.Add(this.splitter4);
            this.Controls.Add(this.listView4);
            this.Controls.Add(this.splitter3);
            this.Controls.Add(this.listView3);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.listView2);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BLFControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
            this.toolTipBlf.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.toolTipItem.SetToolTip(this, resources.GetString("$this.ToolTip1"));
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void listView1_DoubleClick(object sender, EventArgs e) {
            if(CBBlfDoubleClick != null) {
                CBBlfDoubleClick();
            }
        }

        /// <summary>
        /// e.X and e.Y are screen coordinates, so the point is converted to client coordinates
        /// before each item's bounds are tested, in a linear scan.
        /// </summary>
        private ListViewItem get_dragged_over(DragEventArgs e, ListView lv) {
            Point coords = new Point(e.X, e.Y);
            foreach(ListViewItem item in lv.Items) {
                if(item.Bounds.Contains(lv.PointToClient(coords))) {
                    return item;
                }
            }
            return null;
        }

        private void select_item(ListViewItem item) {
            if(item == null) {
                return;
            }
            // Setting Selected raises SelectedIndexChanged, which makes this item the single
            // selection and sets lv_focus.
            item.Selected = true;
            // Only the item's rectangle is repainted, so the new selection shows at once.
            item.ListView.Invalidate(item.Bounds);
        }

        /// <summary>
        /// Finds the group columns either side of search in arr_groups order. prev is the last
        /// column scanned before the match, and next is the one after it. Both are null when search
        /// is not a group column, so list mode uses no wrap-around: the first column has no prev
        /// and the last has no next.
        /// </summary>
        private void LocateList(ref ListView prev, ListView search, ref ListView next) {
            ListView here = null;
            int i;

            prev = null;
            next = null;

            for(i = 0; i < arr_groups.Count; i++) {
                if((ListView)arr_groups[i] == search) {
                    here = (ListView)arr_groups[i];
                    break;
                }
                prev = (ListView)arr_groups[i];
            }
            if (here != null) {
                // The check means the match is not the last column. For example, with columns A,
                // B, C: searching B gives prev A and next C, and searching C gives prev B and next
                // null.
                if (i <= arr_groups.Count - 2) {
                    next = (ListView)arr_groups[i + 1];
                }
            } else {
                prev = null;
                next = null;
            }
        }
        /// <summary>
        /// Clears the remembered selection before selecting the first item of the target column, so
        /// only one column shows a selection.
        /// </summary>
        private void MoveTab(ListView from, ListView to) {
            if(from == null) {
                return;
            }
            if(to != null) {
                to.Select();
                to.Focus();
                if(selected_old != null) {
                    selected_old.Selected = false;
                    selected_old = null;
                }
                if(to.Items.Count > 0) {
                    // An empty target column still takes focus, but nothing in it is selected.
                    this.select_item(to.Items[0]);
                }
            }
        }

        /// <summary>
        /// Arrow keys move between group columns only in list mode; NumPad6 and NumPad4 do the
        /// same as Right and Left.
        /// </summary>
        private void FlickerKeyup(FlickerFreeListView flv, Message m) {
            ListView next = null;
            ListView prev = null;

            if(!mode_list) {
                return;
            }
            // WParam holds the virtual-key code from the key message.
            switch(m.WParam.ToInt32()) {
                case (int)Keys.Right:
                case (int)Keys.NumPad6:
                    LocateList(ref prev, flv, ref next);
                    MoveTab(flv, next);
                    break;
                case (int)Keys.Left:
                case (int)Keys.NumPad4:
                    LocateList(ref prev, flv, ref next);
                    MoveTab(flv, prev);
                    break;
                // Up and NumPad5 are matched and deliberately do nothing.
                case (int)Keys.Up:
                case (int)Keys.NumPad5:
                    break;
            }
        }

        /// <summary>
        /// Item bounds are relative to its list, so the list's X offset within this control is
        /// added.
        /// </summary>
        private void ShowContextMenu(ListViewItem item) {
            ListView lv = item.ListView;
            // For example, an item at X 10 in a list at X 200 puts the menu at X 210. The item's Y
            // is used as it is.
            contextMenuBlf.Show(this, new Point(item.Bounds.X + lv.Bounds.X, item.Bounds.Y));
        }

        private void listView1_DragOver(object sender, DragEventArgs e) {
            ListView lv = (ListView)sender;
            ListViewItem item = this.get_dragged_over(e, lv);
            // Selecting the item under the pointer during the drag is what sets the drop target
            // for listView1_DragDrop.
            if(item != null && !item.Selected) {
                this.select_item(item);
            }
        }

        /// <summary>
        /// The dropped data is read as an int call handle, and the target user is the selected item
        /// that DragOver picked under the cursor.
        /// </summary>
        private void listView1_DragDrop(object sender, DragEventArgs e) {
            Console.WriteLine("listView1_DragDrop");
            // DragEnter only sets a Copy effect when an int is present, so this cast expects an
            // int payload.
            int call_handle = (int)e.Data.GetData(typeof(int));
            if (CBBlfDragDrop != null) {
                // GetFirstSelected reads lv_focus, which the selection made during the drag set to
                // this list.
                this.CBBlfDragDrop(call_handle, this.GetFirstSelected());
            }
        }

        private void listView1_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
            Console.WriteLine("Continue Drag");
        }

        /// <summary>
        /// Only int payloads are accepted, as Copy. Focus is taken so the selection made during the
        /// drag is the one GetFirstSelected reads.
        /// </summary>
        private void listView1_DragEnter(object sender, DragEventArgs e) {
            if(e.Data.GetDataPresent(typeof(int))) {
                e.Effect = DragDropEffects.Copy;
            } else {
                e.Effect = DragDropEffects.None;
            }
            if (!this.Focused) {
                this.Focus();
            }
        }

        /// <summary>
        /// Changing Selected inside this handler raises the event again, so the flag makes nested
        /// calls return early. selected_old keeps a single selection across all lists: the item
        /// previously selected, possibly in another list, is deselected and repainted.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
            ListView lv = (ListView)sender;
            ListViewItem last = null;

            if(inuse_SelectedIndexChanged) {
                return;
            }
            // Recorded before the guard so focus follows the list that raised the event.
            lv_focus = lv;
            inuse_SelectedIndexChanged = true;
            // If several items are selected, only the last one stays selected.
            if(lv.SelectedItems.Count > 1) {
                ListViewItem tmp;

                tmp = lv.SelectedItems[lv.SelectedItems.Count - 1];
                // Clear and Selected raise this event again, and the nested calls stop at the
                // guard.
                lv.SelectedItems.Clear();
                tmp.Selected = true;
            }
            if(selected_old != null) {
                last = selected_old;
                selected_old = null;
            }
            ListViewItem item = lv.SelectedItems.Count > 0 ? lv.SelectedItems[0] : null;
            if(item != null && item.Selected) {
                item.ListView.Invalidate(item.Bounds);
                selected_old = item;
            }
            // The old item is deselected after the new one is stored, so the nested event returns
            // at the guard and leaves selected_old alone.
            if(last != null) {
                last.Selected = false;
                // ListView is null for an item no longer in any list, and then no repaint is done.
                if(last.ListView != null) {
                    last.ListView.Invalidate(last.Bounds);
                }
            }
            inuse_SelectedIndexChanged = false;
        }

        private void textBoxPattern_KeyUp(object sender, KeyEventArgs e) {
            Keys key = e.KeyCode;
            switch(key) {
                case Keys.Enter: 
                    // The filter changes only on Enter; typing alone does nothing.
                    this.SetPattern(textBoxPattern.Text);
                    this.ApplyPattern();
                    break;
            }
        }

        private void listView1_Click(object sender, EventArgs e) {
            ListView lv = (ListView)sender;
            lv_focus = lv;
            // Click carries no coordinates, so the cursor position is read now and converted to
            // list coordinates.
            Point coords = lv.PointToClient(Cursor.Position);
            ListViewItem item = lv.GetItemAt(coords.X, coords.Y);
            if(item != null && !item.Selected) {
                this.select_item(item);
            }
        }



        private void listView1_KeyUp_1(object sender, KeyEventArgs e) {
            ListView lv = (ListView)sender;
            lv_focus = lv;
            ListViewItem item = null;
            switch(e.KeyCode) {
                case Keys.Enter:
                    // Alt+Enter opens the context menu for the selection. Plain Enter acts like a
                    // double-click.
                    if(e.Alt) {
                        if(lv.SelectedItems.Count > 0) {
                            item = lv.SelectedItems[0];
                        }
                        if(item == null) {
                            break;
                        }
                        ShowContextMenu(item);
                    } else {
                        if(CBBlfDoubleClick != null) {
                            CBBlfDoubleClick();
                        }
                    }
                    break;
                // The Apps key opens the same menu as Alt+Enter.
                case Keys.Apps:
                    if(lv.SelectedItems.Count > 0) {
                        item = lv.SelectedItems[0];
                    }
                    if (item == null) {
                        break;
                    }
                    ShowContextMenu(item);
                    break;
            }
        }

        /// <summary>
        /// Acts on the selection in the list that last had focus and reports it as "diversion" with
        /// the user name.
        /// </summary>
        private void menuItemDiv_Click(object sender, EventArgs e) {
            ListView lv = lv_focus;
            IUser user = null;
            ListViewItem item = null;
            if (lv.SelectedItems.Count > 0) {
                item = lv.SelectedItems[0];
            }
            if (item == null) {
                return;
            }
            if(item.Tag != null) {
                // The user is looked up again by guid, so the current name is sent.
                user = this.data.get_user_by_guid((String)item.Tag);
            }
            if (user == null || user.name == null) {
                return;
            }
            if (CBBlfContext != null) {
                CBBlfContext("diversion", user.name);
            }
        }

        private void listView1_MouseUp(object sender, MouseEventArgs e) {
            ListView lv = (ListView)sender;
            // A right-button release opens the menu for the selected item, which need not be the
            // one under the pointer.
            if(e.Button == MouseButtons.Right) {
                ListViewItem item = null;
                if(lv.SelectedItems.Count > 0) {
                    item = lv.SelectedItems[0];
                }
                if(item == null) {
                    return;
                }
                ShowContextMenu(item);
            }
        }

        /// <summary>
        /// last_tipped keeps the tooltip from being shown again while the pointer stays on the same
        /// item. The previous handle is passed back on each call.
        /// </summary>
        private void listView1_MouseMove(object sender, MouseEventArgs e) {
            ListView lv = (ListView)sender;
            // MousePosition gives screen coordinates. The tooltip gets these, while the item
            // lookup uses client coordinates.
            Point screenPoint = new Point(Control.MousePosition.X, Control.MousePosition.Y);
            Point p = lv.PointToClient(screenPoint);
            IUser user = null;
            ListViewItem item = lv.GetItemAt(p.X, p.Y);
            if (item != null && item != last_tipped && item.Tag != null) {
                user = data.get_user_by_guid((String)item.Tag);
                if(user != null) {
                    // The text is the name, " #", and the e164 number, for example "Desk #201".
                    // The returned handle is kept for the next call.
                    this.oldHandle = pelvovo_ext.tooltip(user.name+" #"+ user.e164, screenPoint.X, screenPoint.Y, (int)lv.Handle, this.oldHandle);
                    last_tipped = item;
                }
            }
        }

        private void listView5_SelectedIndexChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// Each header click flips the sort order, then refits the column width.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e) {
            ListView lv = (ListView)sender;
            if(lv.Sorting == SortOrder.Ascending) {
                lv.Sorting = SortOrder.Descending;
            } else {
                lv.Sorting = SortOrder.Ascending;
            }
            lv.Sort();
            // All eight lists are FlickerFreeListView, so the cast holds for any list wired to
            // this handler.
            this.WakeupList((FlickerFreeListView)lv);
        }
    }
}
