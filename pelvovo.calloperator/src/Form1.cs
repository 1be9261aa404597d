/*
 * Runs a desktop operator console for a PBX. Main parses /sub, /lic and /culture, sets the thread
 * culture, installs a message filter and runs this form, whose Load handler wires the child
 * controls' callbacks and calls init. init creates the PBX wrapper once, reads and decrypts the
 * configuration, applies it through config_eval, sets up an active user and an optional waiting
 * user, and starts echo polling. The public Form* methods take users, calls and journal entries
 * and route them by user handle into the BLF control, the two call lists and the journal. Buttons,
 * keys and double clicks become pbx_call, pbx_accept, pbx_redirect, pbx_clear and pbx_transfer
 * requests. Typing in the number box starts asynchronous user searches, and window bounds,
 * splitters and column widths are restored on load and saved when the form really closes.
 */
namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Resources;
	using System.Threading;
	using System.Diagnostics;
	using System.Text;
	using System.Reflection;
	using pelvovo.IPbxWrapper;
	using System.Text.RegularExpressions;

	public partial class Form1 : System.Windows.Forms.Form, IGui
	{
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage BLF;
		private System.Windows.Forms.TabPage Calls;
		private System.Windows.Forms.ToolBar toolBar2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ToolBar toolBar3;
		/// <summary>
		/// Central input of the Calls tab. Digits or names typed here start a search, Enter dials,
		/// Space accepts and End redirects or transfers. Its text is also what
		/// search_get_search_string reduces to the dialled digits.
		/// </summary>
		private	PrivTextControl textBoxOutNumber;
		private System.Windows.Forms.ToolBarButton toolBarButtonOutgoingCall;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemConfig;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.ComponentModel.IContainer components;
		private System.Drawing.Size size_min;
		private System.Drawing.Size size_max;
		private System.Windows.Forms.StatusBarPanel panel1;
		private System.Windows.Forms.ImageList imageList_IconBitmaps;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButtonUserDest;
		private System.Windows.Forms.ToolBarButton toolBarButtonAddressBook;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolTip toolTipButtons;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Busy-lamp field on the right pane. It receives the wrapper in init, and its callbacks
		/// (double click, drop, context menu, colouring) are wired in Form1_Load.
		/// </summary>
		private BLFControl blfControl1;
		private System.Windows.Forms.ToolBarButton toolBarButton10;
		private System.Windows.Forms.TabControl tabControlMain;
		/// <summary>
		/// Lists calls of the waiting user. FormAddCall and its siblings fill it only when
		/// m_WaitingUserHandle is nonzero and matches the call's user.
		/// </summary>
		private InCallsControl inCallsControl1;
		/// <summary>
		/// Lists calls of the active user. Its selection and counts drive the Accept, Clear,
		/// Transfer and End buttons through FormActiveButtonStatus.
		/// </summary>
		private ActiveCallsControl activeCallsControl1;
		private System.Windows.Forms.ToolBarButton toolBarButtonActiveAccept;
		private System.Windows.Forms.ToolBarButton toolBarButtonActiveClear;
		private System.Windows.Forms.ToolBarButton toolBarButtonActiveTransfer;
		private System.Windows.Forms.ToolBarButton toolBarButtonInCallsAccept;
		private System.Windows.Forms.ToolBarButton toolBarButtonRedial;

		// pbx data 
		private pelvovo.IPbxWrapper.IPbxWrapper data = null;

		/// <summary>
		/// The same filter that Main registers with Application.AddMessageFilter. Modal dialogs
		/// temporarily take over its key-up handling through set_wm_keyup, and each caller resets
		/// it to null after ShowDialog returns.
		/// </summary>
		private MyMessageFilter filter;
		/// <summary>
		/// Value of /sub. It is the argument to config_read in init and to config_write on close
		/// and after the config dialog, so instances started with different values keep separate
		/// settings.
		/// </summary>
		private string sub;
		/// <summary>
		/// Value of /lic. When it is null, init asks the wrapper for the "Operators=1" licence
		/// instead.
		/// </summary>
		private string lic;


		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemOptions;

		/// <summary>
		/// Set by the Activated handler and cleared by Deactivate. It gates Escape, the Alt access
		/// keys and BringToForeground.
		/// </summary>
		private bool m_activated = false;
		/// <summary>
		/// Wrapper handle of the active user, reset to 0 at the start of every init. Calls whose
		/// user equals it go to the active list and outgoing calls are placed from it.
		/// </summary>
		private int m_UserHandle = 0;
		/// <summary>
		/// Handle of the optional waiting user. It stays 0 when that user is missing, which hides
		/// waiting calls and disables the night-switch button.
		/// </summary>
		private int m_WaitingUserHandle = 0;

		/// <summary>
		/// Null until the first config_eval, so the first run always pushes the display mode to the
		/// BLF control.
		/// </summary>
		private string cfg_BlfDisplayBy = null;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemInfo;
		private System.Windows.Forms.GroupBox groupBoxActive;
		private System.Windows.Forms.GroupBox groupBoxWaiting;
		private bool cfg_onconnect_tofront = false;
		private System.Windows.Forms.Keys cfg_syshotkey_tofront = System.Windows.Forms.Keys.None;
		private System.Windows.Forms.TabPage Journal;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.ToolBarButton toolBarButton8;
		private System.Windows.Forms.ToolBarButton toolBarButton9;
		private JournalControl journalControl1;
		private System.Windows.Forms.GroupBox groupBoxJournal;
		private System.Windows.Forms.ToolBarButton toolBarButtonJournalDial;
		private System.Windows.Forms.ToolBar toolBarJournal;
		private System.Windows.Forms.Timer timerLic;
		private System.Windows.Forms.ToolBarButton toolBarButtonInDiversion;
		/// <summary>
		/// Left-pane edge captured in Form1_Load from the designer layout, before any saved offset
		/// is applied. WESplitterMoved retries with this value when a requested offset would
		/// collapse a pane.
		/// </summary>
		private int xsplit_orig = 0;
		private System.Windows.Forms.Timer timerEcho;
		private System.Windows.Forms.StatusBarPanel panel2;
		private string blf_groups = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ToolBarButton toolBarButton11;
		private System.Windows.Forms.ToolBarButton toolBarButton12;
		private System.Windows.Forms.ToolBarButton toolBarButtonEnd;
		private PrivListBoxControl listSearchRes;
		private string blf_mode = null;
		private System.IntPtr savHandle;
		private System.Windows.Forms.Timer timerActivate;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep11;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep12;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep13;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenuNotify;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemNotifyExit;
		private System.Windows.Forms.MenuItem menuItemNotifyShow;
		private ExtHotkey extHotKey;
		private FlickerInfos fcs;
		private System.Windows.Forms.MenuItem menuItemHelp;
		/// <summary>
		/// Set in WndProc from WM_SYSCOMMAND and consumed by Form1_Closing, which turns a title-bar
		/// close into a minimize.
		/// </summary>
		private bool sys_command_close_pressed = false;
		/// <summary>
		/// Set in WndProc and cleared by Form1_Resize. When a minimize arrives without it, the form
		/// hides to the notify area.
		/// </summary>
		private bool sys_command_minimize_pressed = false;
		private String infoMASTER = null;
		private bool onestep_pickup = false;
		private System.Windows.Forms.GroupBox groupBoxWE;
		private System.Drawing.Icon icon_cfus;
		/// <summary>
		/// Y of groupBoxWE as first laid out. It is the reference for the stored ns_offset, and it
		/// is captured only once so later init runs do not move the baseline.
		/// </summary>
		private int WESplitter_original_y_pos = 0;
		/// <summary>
		/// Saved splitter offset read by config_eval. init replays it once on the first run and
		/// then resets it to 0.
		/// </summary>
		private int cfg_ns_offset = 0;
		/// <summary>
		/// Counts init calls, so the saved horizontal splitter offset is replayed only on the first
		/// run and not after the config dialog.
		/// </summary>
		private int init_runs = 0;
		private bool AB_initialized = false;

		/// <summary>
		/// Horizontal margin subtracted from the right pane width in Form1_Resize. CalcBounds sets
		/// it again to the same 8.
		/// </summary>
		private int BLF_X_DELTA = 8;
		/// <summary>
		/// Set in CalcBounds from the window height minus the status bar top. Form1_Resize
		/// subtracts it so the right pane ends above the status bar.
		/// </summary>
		private int BLF_Y_DELTA;
		private int CALLS_Y_DELTA;
		private int WAIT_Y_DELTA;

		/// <summary>
		/// Screen Y recorded at mouse-down on the horizontal splitter. NSSplitterMoved subtracts it
		/// from the current cursor Y to get the drag distance, and then resets it.
		/// </summary>
		private int NSY = 0;
		private bool ControlIsPressed = false;
		private bool AltIsPressed = false;
		private bool ShiftIsPressed = false;
		/// <summary>
		/// Half-width in pixels of the vertical splitter hotspot tested by in_Vhotspot.
		/// </summary>
		private int spot_width = 2;

		/// <summary>
		/// State machine for the two hand-made splitters. none becomes V1 or H1 when the cursor
		/// hovers over a hotspot, mouse-down turns these into V2 or H2, and mouse-up applies the
		/// move and returns to none.
		/// </summary>
		enum ESplitterState {
			none,
			V1, V2,
			H1, H2
		}

		private ESplitterState state_splitter = ESplitterState.none;

		// nightswitch management, created in NightSwitchQuery
		private IDiversion nightswitch = null;
		/// <summary>
		/// Built by NightSwitchQuery from the configured type and destination, while nightswitch
		/// holds the matching diversion actually found on the waiting user. Both are reset to null
		/// at the start of each query.
		/// </summary>
		private IDiversion nightswitch_configured = null;

		/// <summary>
		/// Stays Size.Empty until the first InitButtonSizes call records the designer sizes and
		/// positions. Those values restore the layout when large buttons are switched off.
		/// </summary>
		private System.Drawing.Size OriginalButtonSize;
		private System.Drawing.Point Originallabel11Location;
		private System.Drawing.Point OriginaltextBoxOutNumberLocation;

		/// <summary>
		/// True while the number box has text or the result list has entries. It switches the End
		/// button between redirecting to the search target and transferring two calls.
		/// </summary>
		private bool end_enable_by_search = false;
		/// <summary>
		/// Cached by FormActiveButtonStatus from the active list. search_toggle_end_button reads
		/// these counts, so they are only as fresh as the last button-status callback.
		/// </summary>
		private int active_selected = 0;
		private int active_count = 0;
		private int active_acceptable = 0;

		/// <summary>
		/// Number of the newest search request. FormAsyncFindUserResult drops results carrying any
		/// other number, and search_clear resets it to 0, which no request uses because
		/// search_new_search increments before sending.
		/// </summary>
		private int i_context_find_user;

		/// <summary>
		/// Loaded from embedded resources on the first vis_pbx_icon call and reused afterwards.
		/// </summary>
		private System.Drawing.Icon icon_pbx_nok1;
		private System.Drawing.Icon icon_pbx_nok2;
		private System.Drawing.Icon icon_pbx_ok;

		protected override void WndProc(ref Message m) 
		{ 
			// 0x0112 is WM_SYSCOMMAND, and its WParam carries SC_MINIMIZE (0xf020) or SC_CLOSE
			// (0xf060). The flags let Form1_Closing and Form1_Resize tell title-bar buttons apart
			// from programmatic close or minimize.
			if (m.Msg == 0x0112)
			{ 
				switch((int)m.WParam) 
				{ 
					case 0xf020:
						sys_command_minimize_pressed = true; 
						break; 
					case 0xf060:
						sys_command_close_pressed = true; 
						break; 
				} 
			}

			// The message is passed on in every case, so the minimize or close still happens and
			// the flags only record where it came from.
			base.WndProc (ref m );    
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposes the timers, notify icon, image list and tooltip that
				// InitializeComponent created with this container.
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Called from Form1_Load and again after the config dialog is confirmed. It throws when
		/// PBX setup or active-user initialization fails, and both callers then show the message in
		/// panel1.
		/// </summary>
		private void init() 
		{
			// Counted before anything can throw, so a failed first run still counts and the saved
			// splitter offset is not replayed on a later run.
			init_runs++;

			IPbxWrapperCreator wc = new PbxWrapperCreator();	
			panel1.Text = "";

			// init only in first run
			if (null == data) {
				// The wrapper is created once, because init runs again after the config dialog is
				// confirmed.
				data = wc.create(this);
			}

			// let the blf component know our wrapper
			blfControl1.data = data;

			// set initial strings to groupbox's headers
			groupBoxActive.Text = ExtStr.Get("strActive");
			groupBoxWaiting.Text = ExtStr.Get("strWaiting");
			// read password and credential from stream and store clean in config
			data.config_read(sub);
			// The password must be decrypted into the config before anything reads it. Settings
			// are applied afterwards.
			this.uncrypt();
			this.config_eval();

			// eval position of the waiting/active splitter initially, not again after the config dialog
			if (0 == WESplitter_original_y_pos) {
				WESplitter_original_y_pos = groupBoxWE.Location.Y;
			}

			// emulate a splitter move to have the configured position
			if (1 == init_runs && 0 != cfg_ns_offset) {
				NSSplitterMoved(cfg_ns_offset);
				cfg_ns_offset = 0;
			}

			// initialize remote pbx control
			System.Diagnostics.FileVersionInfo fvi = this.GetVersionInfo();

			// The product name and version come from this assembly's file version info. For
			// example, name "Operator" and version "2.1" give "Operator, 2.1".
			if (!data.pbx_setup(fvi.ProductName + ", " + fvi.ProductVersion)) {
				throw new Exception("pbx setup failed");
			}
			panel1.Text = "Ok";

			// pbx license
			timerLic.Stop();
			// On a failed licence check, timerLic is started. After its 1800000 ms interval,
			// thirty minutes, it shuts the PBX connection down.
			bool lic_ok = data.pbx_license(lic == null ? "Operators=1" : lic);
			if (!lic_ok) { timerLic.Start(); }		

			// initialize user data
			timerEcho.Stop();
			// Reset first, so a failed initialization leaves both handles 0 and call events match
			// neither list.
			m_UserHandle = m_WaitingUserHandle = 0;
			this.GetBoxname();

			// Reads the configured user name and initializes it. A handle of 0 or less aborts init
			// with an exception, after the box name has already been set in the title.
			m_UserHandle = data.pbx_UserInitialize((string)data.config_get_value_as("user", typeof(string)), false);
			// The active user is required. The waiting user below is optional, and when it is 0,
			// waiting calls are not shown and the diversion button is disabled.
			if (0 >= m_UserHandle) {
				throw new Exception("User Initialize failed");
			}

			groupBoxActive.Text = ExtStr.Get("strActive") + "(" + (string)data.config_get_value_as("user", typeof(string)) + ")";

			m_WaitingUserHandle = data.pbx_UserInitialize((string)data.config_get_value_as("waiting_user", typeof(string)), false);
			if (0 == m_WaitingUserHandle) {
				panel1.Text = ExtStr.Get("strOkNoWaiting");
				toolBarButtonInDiversion.Enabled = false;
			} else {		
				// The group header shows the waiting user's configured name in parentheses, just
				// as the active header does.
				groupBoxWaiting.Text = ExtStr.Get("strWaiting") + "(" + (string)data.config_get_value_as("waiting_user", typeof(string)) + ")";
				toolBarButtonInDiversion.Enabled = true;
			}

			if (!lic_ok) {
				panel1.Text = panel1.Text + ExtStr.Get("strTestRun");
			}

			// handle nightswitch diversion buttons
			NightSwitchButtonSet(); // query the dest config

			// approve pbx
			timerEcho.Start();
			// Shows the ok icon right away. timerEcho later switches to the failure icons when an
			// echo fails.
			this.vis_pbx_icon(true);

			// initialize GUI
			this.search_clear();

			// request master
			data.pbx_async_update_info("_MASTER_");

			// start polling after initializing
			data.pbx_BeginPoll();
		}

		/// <summary>
		/// Restores a form's placement from one config string. A full "x=..,y=..,w=..,h=.." value
		/// sets the bounds, any other value containing "min" or "max" sets the window state, and a
		/// missing value changes nothing.
		/// </summary>
		private void size_eval(System.Windows.Forms.Form form, string name) {
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0,0,0,0);

			string str = (string) data.config_get_value_as(name, typeof(string));

			if (null == str) { return; }

			// Matches the "x=..,y=..,w=..,h=.." form written by size_store, and the fields must
			// appear in that order. A non-numeric field makes Convert throw.
			Regex position = new Regex(@"(?<TAG_X>.*x=)(?<CONTENT_X>[^,]*)(?<TAG_Y>.*y=)(?<CONTENT_Y>[^,]*)(?<TAG_W>.*w=)(?<CONTENT_W>[^,]*)(?<TAG_H>.*h=)(?<CONTENT_H>[^,]*)");
			Regex rgx_min = new Regex(@".*min.*");
			Regex rgx_max = new Regex(@".*max.*");
			Match match;

			// Example: "x=10,y=20,w=800,h=600" gives the captures 10, 20, 800 and 600, and the
			// form moves to (10,20) with size 800x600.
			match = position.Match(str);
			if (null != match && match.Success) {
				bounds.X = System.Convert.ToInt32(match.Result("${CONTENT_X}"));
				bounds.Y = System.Convert.ToInt32(match.Result("${CONTENT_Y}"));
				bounds.Width = System.Convert.ToInt32(match.Result("${CONTENT_W}"));
				bounds.Height = System.Convert.ToInt32(match.Result("${CONTENT_H}"));
				form.Bounds = bounds;
				return;
			}


			// size_store writes "max" or an empty string, never "min". An empty string matches
			// nothing here, so the form keeps its current bounds.
			match = rgx_min.Match(str);
			if (null != match && match.Success) {
				form.WindowState = System.Windows.Forms.FormWindowState.Minimized;
				return;
			}

			match = rgx_max.Match(str);
			if (null != match && match.Success) {
				form.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			}
		}

		/// <summary>
		/// Writes the counterpart of size_eval. A normal window stores "x=..,y=..,w=..,h=..", a
		/// maximized one stores "max" and a minimized one stores an empty string.
		/// </summary>
		private void size_store(System.Windows.Forms.Form form, string name) {
			string str;

			str = "x=" + form.Bounds.X + 
				",y=" + form.Bounds.Y + 
				",w=" + form.Bounds.Width + 
				",h=" + form.Bounds.Height;

			switch (form.WindowState) {
				 case System.Windows.Forms.FormWindowState.Maximized:
					str = "max";
					break;

				case System.Windows.Forms.FormWindowState.Minimized:
					// A minimized window stores no bounds, so the next start does not open
					// minimized.
					str = "";
					break;

				 case System.Windows.Forms.FormWindowState.Normal:
						break;
			}
			
			data.config_set_value(name, str);
		}

		/// <summary>
		/// Applies the configuration to the running form. It is called from init and from the
		/// options dialog's apply callback, so every step compares with the cached values and
		/// pushes a change only when something differs.
		/// </summary>
		private void config_eval() {
			// The five dl_* settings get defaults only when absent. They feed TranslateNumber, and
			// dl_col also feeds search_is_searchable.
			string value = (string) data.config_get_value_as("dl_cc", typeof(string));
			if (null == value ) { 
				data.config_set_value("dl_cc", "49");
			}

			value = (string) data.config_get_value_as("dl_ac", typeof(string));
			if (null == value ) { 
				data.config_set_value("dl_ac", "7031");
			}

			value = (string) data.config_get_value_as("dl_ntp", typeof(string));
			if (null == value ) { 
				data.config_set_value("dl_ntp", "0");
			}

			value = (string) data.config_get_value_as("dl_itp", typeof(string));
			if (null == value ) { 
				data.config_set_value("dl_itp", "00");
			}

			value = (string) data.config_get_value_as("dl_col", typeof(string));
			if (null == value ) { 
				data.config_set_value("dl_col", "0");
			}

			value = (string) data.config_get_value_as("blf_display_by", typeof(string));
			// Anything other than "name" or "e164_h323" falls back to "e164_h323". The BLF control
			// is told only about an actual change.
			if (null == value || (!value.Equals("name") && !value.Equals("e164_h323"))) {
				value = "e164_h323";
			}
			if (!value.Equals(this.cfg_BlfDisplayBy)) {
				this.cfg_BlfDisplayBy = value;
				blfControl1.ModeChanged_DisplayBy(this.cfg_BlfDisplayBy);
			}

			// Because it is here, every config_eval, including an options Apply, moves the form
			// back to its saved bounds.
			this.size_eval(this, "form_bounds");

			// blf_groups and blf_mode are compared as a pair, and one ModeChanged_Mode call covers
			// a change in either.
			value = (string) data.config_get_value_as("blf_groups", typeof(string));
			string value2 = (string) data.config_get_value_as("blf_mode", typeof(string));
			bool changed_m = false;
			// On the first run blf_groups is null, so the mode is always pushed once.
			if (null == blf_groups || !blf_groups.Equals(value)) {
				blf_groups = value;
				changed_m = true;
			}
						
			if (null == blf_mode || !blf_mode.Equals(value2)) {
				blf_mode = value2;
				changed_m = true;
			}

			if (changed_m) { blfControl1.ModeChanged_Mode(); }			
			
			// Only the exact string "true" enables raising the window when a call for the active
			// user appears or changes. Any other value disables it.
			value = (string) data.config_get_value_as("onconnect_tofront", typeof(string));
			if (null != value && value.Equals("true")) {
				cfg_onconnect_tofront = true;
			} else {
				cfg_onconnect_tofront = false;
			}

			value = (string) data.config_get_value_as("syshotkey_tofront", typeof(string));
			if (null != value) {
				Keys oldkey = cfg_syshotkey_tofront;

				// The value is a digit offset from D0, so "5" gives Ctrl+5. Re-registration
				// happens only when the key changes, and a non-numeric value throws out of
				// config_eval.
				cfg_syshotkey_tofront = System.Windows.Forms.Keys.D0 + int.Parse(value);

				if (oldkey != cfg_syshotkey_tofront) {
					this.HotkeyDeregister();
					this.HotkeyRegister();
				}
			}

			// Rebuilt on every config_eval, so the font and colour settings from the options
			// dialog take effect.
			this.fcs = new FlickerInfos(FlickerScheme.Default, this.Font, data);
			if (this.fcs.registered.font.Size != this.blfControl1.Font.Size) {
				this.blfControl1.ModeChanged_Font(this.fcs.registered.font);
			}
			this.blfControl1.ModeChanged_Flicker();
			
			value = (string) data.config_get_value_as("onestep_pickup", typeof(string));
			if (null != value && value.Equals("true")) {
				onestep_pickup = true;
			} else {
				onestep_pickup = false;
			}

			// Parsed with int.Parse, so a non-numeric value throws out of config_eval. init
			// applies the value only on its first run.
			value = (string) data.config_get_value_as("ns_offset", typeof(string));
			if (null != value) {
				cfg_ns_offset = int.Parse(value);
			}

			// Runs last, so the large_buttons setting is applied on every config evaluation.
			this.InitButtonSizes();
		}

		/// <summary>
		/// Appends the PBX box name to the window title. Any exception from the wrapper is
		/// swallowed, so the title simply keeps its previous text.
		/// </summary>
		private void GetBoxname() {
			try {
				string name = this.data.GetBoxName();
	
				if (name != null && name.Length > 0) {
					this.Text = "pelvovo® PBX Operator, " + name;
				}
			} catch {
				// ignored
			}
		}

		/// <summary>
		/// Returns true with a name and a translated number taken from the address book's
		/// business-phone entry. Every failure, including exceptions, returns false and leaves a
		/// message in panel1.
		/// </summary>
		private bool InvokeAddressBook( ref string str_name, ref string str_number) {
			try {

				// The address book is initialized once per form. The profile it reports back in
				// msg is saved in the configuration for the next start.
				if (!this.AB_initialized) {
					StringBuilder msg = new StringBuilder(100);
					string profile = (string)data.config_get_value_as("abmapi_profile", typeof(string));

					if (AB_Mapi.Initialize(profile, msg) == false) {
						throw new Exception ("ABAccess.Initialize failed!");
					}
					profile = msg.ToString();
				    data.config_set_value("abmapi_profile", profile);
					this.AB_initialized = true;
				}

				// Each of the three buffers holds 100 characters, and that capacity is passed
				// along as the length limit.
				int buflen = 100;
				StringBuilder name = new StringBuilder(buflen);
				StringBuilder number = new StringBuilder(buflen);
				StringBuilder stext = new StringBuilder(buflen);

				// search for the user predefined business phone entry
				if (AB_Mapi.getBusinessPhoneNumber(name,
					(uint)buflen, number, (uint)buflen, stext, (uint)buflen) < 0)
				{
					return false;
				}

				// use name and number
				str_name = name.ToString();
				str_number = number.ToString();
				
				if (str_number != null) {
					// TranslateNumber returns null when the address cannot be translated, and the
					// check below then turns that into false.
					str_number = TranslateNumber(str_number);
				}

				panel1.Text = "name=" + str_name.ToString() + " number=" + str_number;

				if (null == str_number || str_number.Length == 0) {
					return false;
				}

				return true;
			}
			catch (Exception ex) {
				panel1.Text =  ex.Message.ToString();
				return false;
			}
		}

		/// <summary>
		/// Converts a number with the dl_* dialling settings through the native translateAddress
		/// call. The output buffer holds 50 characters, and null means the translation failed.
		/// </summary>
		private string TranslateNumber(string in_number) {
			StringBuilder out_number = new StringBuilder(50);
			string dl_cc = (string)data.config_get_value_as("dl_cc", typeof(string));
			string dl_ac = (string)data.config_get_value_as("dl_ac", typeof(string));
			string dl_ntp = (string)data.config_get_value_as("dl_ntp", typeof(string));
			string dl_itp = (string)data.config_get_value_as("dl_itp", typeof(string));
			string dl_col = (string)data.config_get_value_as("dl_col", typeof(string));

			if (!pelvovo_ext.translateAddress(
				in_number, out_number, 50, dl_cc, dl_ac, dl_ntp, dl_itp, dl_col, dl_col, "")) {
				return null;
			}
			return out_number.ToString();
		}

		/// <summary>
		/// Decrypts the stored "cred" bytes into the plain "password" config value that the wrapper
		/// reads. A result of 0 or less leaves the password empty.
		/// </summary>
		private void uncrypt() {

			StringBuilder passwd = new StringBuilder(500);
			
			byte [] cred = (byte []) data.config_get_value_as("cred", typeof(byte[]));

			// Cleared first, so a missing or undecryptable credential leaves an empty password
			// rather than a stale one.
			data.config_set_value("password", "");
			if (null != cred && 0 < cred.Length) {
				uint len = pelvovo_ext.uncrypt(cred, (uint) cred.Length, passwd, 500);
				if (0 < len) {
					data.config_set_value("password", passwd.ToString());
				}
			}
		}

		/// <summary>
		/// Encrypts the plain password into "cred" before the configuration is written. A missing
		/// password is encrypted as an empty string, so "cred" is always rewritten.
		/// </summary>
		private void crypt() {
			uint len = 0;
			byte[] cred = new byte[500];

			string passwd = (string)data.config_get_value_as("password", typeof(string));
			if (null != passwd) {
				len = pelvovo_ext.crypt(passwd, cred, (uint)cred.Length);
			} else {
				len = pelvovo_ext.crypt("", cred, (uint)cred.Length);
			}

			// Only the len bytes written by crypt are stored, not the whole 500-byte buffer.
			byte[] outbytes = new byte[len];
			Array.Copy(cred, 0, outbytes,0, (int)len);
			data.config_set_value("cred", outbytes);
		}

		/// <summary>
		/// Called from Form1_Load before the window is resized. The deltas are the margins
		/// Form1_Resize subtracts, and WAIT_Y_DELTA reserves 25 px under the waiting box and the
		/// journal.
		/// </summary>
		void CalcBounds() {
			BLF_X_DELTA = 8;
			// Reserves the space from the status bar's top down to the window's outer edge, so
			// resized tabs never cover the status bar.
			BLF_Y_DELTA = this.Size.Height - statusBar1.Location.Y;
			CALLS_Y_DELTA = BLF_Y_DELTA;
			WAIT_Y_DELTA = 25;
		}

		/// <summary>
		/// Moves the vertical divider between tabControlMain and tabControl1. The recurse flag
		/// limits recovery to one retry: a rejected offset is retried once with xsplit_orig, and if
		/// that also fails nothing changes.
		/// </summary>
		void WESplitterMoved(int split_offset, bool recurse) {
			System.Drawing.Rectangle left  = tabControlMain.Bounds;
			System.Drawing.Rectangle right;

			// After this step left.Width equals split_offset, so the offset is the new width of
			// the left pane. Example: width 300 and offset 250 give moved = 50, and the right pane
			// grows by 50 to the left.
			int moved = left.Width - split_offset;
			left.Width -= moved;

			right = tabControl1.Bounds;
			right.X -= moved;
			right.Width += moved;

			// prevent collapsing any pane
			if (170 > left.Width || 100 > right.Width) {
				if (!recurse) {
					WESplitterMoved(xsplit_orig, true);
				}
				return;
			}

			tabControlMain.Bounds = left;
			tabControl1.Bounds = right;
			
			groupBoxActive.Width -= moved;
			groupBox1.Width -= moved;
			groupBoxWaiting.Width -= moved;
			groupBoxWE.Width -= moved;

			// Stored as the raw offset, and Form1_Load reads it back with int.Parse to replay it.
			data.config_set_value("split_offset", split_offset);
		}

		/// <summary>
		/// Moves the divider between the active and waiting boxes. Example: an offset of +30 makes
		/// the active box 30 px taller and the waiting box 30 px shorter, and shifts groupBoxWE,
		/// groupBox1, groupBox3 and the waiting box down by 30.
		/// </summary>
		void NSSplitterMoved(int configured_offset) {
			int offset = configured_offset;

			// An offset of 0 means a mouse drag, and the distance then comes from the Y recorded
			// at mouse-down. A nonzero offset replays a saved value.
			if (0 == offset) { offset = System.Windows.Forms.Cursor.Position.Y - NSY; }
			NSY = 0;

			// minimize active
			if (50 >= (groupBoxActive.Height + offset) ||
				20 >= (groupBoxWaiting.Height - offset)) {
				return;
			}

			groupBoxActive.Height += offset;
			groupBoxWaiting.Height -= offset;

			System.Drawing.Point where = groupBoxWE.Location;
			where.Y += offset;
			groupBoxWE.Location = where;

			where = groupBox1.Location;
			where.Y += offset;
			groupBox1.Location = where;

			where = groupBox3.Location;
			where.Y += offset;
			groupBox3.Location = where;

			where = groupBoxWaiting.Location;
			where.Y += offset;
			groupBoxWaiting.Location = where;

			// store splitter position
			if (0 == configured_offset && 0 != WESplitter_original_y_pos) {
				offset = groupBoxWE.Location.Y - WESplitter_original_y_pos;
				data.config_set_value("ns_offset", offset.ToString());
			}
		}


		/// <summary>
		/// Depth-first search for the focused descendant. It returns the first hit, or null when no
		/// control in the tree has focus.
		/// </summary>
		Control QueryFocusedControl (Control parent) {
			// search all children
			Control ctrl = null;

			foreach (Control item in parent.Controls) {
				if (item.Focused) {
					ctrl = item;
					break;
				}

				if (null != (ctrl=this.QueryFocusedControl(item))) {
					break;
				}
			}

			return ctrl;
		}

		/// <summary>
		/// Starts timerActivate at most once per call. Its tick then runs OnHotkey, which shows and
		/// activates the window.
		/// </summary>
		private void BringToForeground(ICall call) {
			if (!m_activated) {
				// An inbound call raises the window only while alerting, an outbound one always,
				// and each call only once. Nothing happens while the form is already active.
				if ((false == call.outbound && (call.state & (int)ICallState.iCS_CALLSTATE) == (int)ICallState.ALERT) ||
					(true == call.outbound)) {
					// activate once per call
					if (null == call.application_context_get_as("caused_to_front", typeof(bool))) {
						// setting any context variable marks this call as evaluated
						call.application_context_set("caused_to_front", true);
						// timer avoids setting the topmost style flag info 
						// flicker lists
						timerActivate.Start();
					} 	
				}
			}
		}

		/// <summary>
		/// Dials the selected search result and returns true. With no selection it clears the
		/// search and returns false, and OutMakeCall then dials the typed digits instead.
		/// </summary>
		private bool CallToSearchResult (bool evaluate_and_match_searchstring) {
			IUser user;

			if (null != (user = (IUser)listSearchRes.GetTagOfSelected())) {
				if (null != user.e164 && 0 != user.e164.Length) {
					string search_string = null;

					if (evaluate_and_match_searchstring) {
						// calls directory numbers by default, don't call
						// if longer search string, restart search
						search_string = this.search_get_search_string();
						// If the typed digits begin with the selected user's number and are at
						// least as long, the search result is not dialled. The caller dials the
						// typed digits instead. Example: user e164 "12" and typed "1234" returns
						// false, and "1234" is dialled.
						if (null != search_string && search_string.Length >=user.e164.Length &&
							search_string.StartsWith(user.e164)) {
							return false;
						}
					}
					
					// A result with a directory number is called by number. One without is called
					// by name below.
					data.pbx_call(m_UserHandle, "", user.e164, "");
				} else {
					data.pbx_call(m_UserHandle, user.name, "", "");
				}

				return true;
			}

			search_clear();

			return false;
		}

		/// <summary>
		/// Opens the help file through the shell with Process.Start, so the file association
		/// decides which viewer starts. A failure is shown in panel1 with the file name.
		/// </summary>
		void StartHelp() {
			
			// Only German and English help files exist, and all other UI languages use the English
			// one. The name is relative, so it is resolved against the current directory.
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
			
			if ("de" == language || "en" == language) {
				//ok
			} else {
				language = "en";
			}

			string hf_adress = language + "-operator.chm";
			
			try {
				Process.Start(hf_adress);
			} catch (Exception ex) {
				panel1.Text = String.Format("{0} file={1}", ex.Message.ToString(), hf_adress);
			}
		}

		/// <summary>
		/// Only tracks the Ctrl, Alt and Shift states that wm_keyup and the number-box filter read.
		/// It returns false, so the key is never consumed here.
		/// </summary>
		public bool wm_keydown (Message m) {
			// this filter has high processing priority, remaining key pressed cause strange results
			if (1 < filter.ref_wm_keyup) {
				return false;
			}

			// Masking with Keys.KeyCode drops modifier bits, so only the key itself is compared.
			Keys key_down = ((Keys)m.WParam.ToInt32() & Keys.KeyCode);
			switch (key_down) {
				case Keys.Control:
				case Keys.ControlKey:
					this.ControlIsPressed = true;
					break;

				case Keys.Alt:
				case Keys.Menu:
					this.AltIsPressed = true;
					break;

				case Keys.Shift:
				case Keys.ShiftKey:
					this.ShiftIsPressed = true;
					break;
			}
		
			return false;
		}

		/// <summary>
		/// Maps top-row and keypad digit keys to their digit text. Any other key gives null.
		/// </summary>
		string NumString(Keys keys) {
			switch (keys) {
				case Keys.D0:
				case Keys.NumPad0:
					return "0";
				
				case Keys.D1:
				case Keys.NumPad1:
					return "1";
				
				case Keys.D2:
				case Keys.NumPad2:
					return "2";
				
				case Keys.D3:
				case Keys.NumPad3:
					return "3";
				
				case Keys.D4:
				case Keys.NumPad4:
					return "4";
				
				case Keys.D5:
				case Keys.NumPad5:
					return "5";
				
				case Keys.D6:
				case Keys.NumPad6:
					return "6";
				
				case Keys.D7:
				case Keys.NumPad7:
					return "7";
				
				case Keys.D8:
				case Keys.NumPad8:
					return "8";
				
				case Keys.D9:
				case Keys.NumPad9:
					return "9";
			}

			return null;
		}

		/// <summary>
		/// Updates the modifier flags first, then dispatches shortcut keys. True means the key was
		/// handled here.
		/// </summary>
		public bool wm_keyup (Message m) {
			Keys key_up = ((Keys)m.WParam.ToInt32() & Keys.KeyCode);

			switch (key_up) {
				case Keys.Control:
				case Keys.ControlKey:
					this.ControlIsPressed = false;
					break;

				case Keys.Alt:
				case Keys.Menu:
					this.AltIsPressed = false;
					break;

				case Keys.Shift:
				case Keys.ShiftKey:
					this.ShiftIsPressed = false;
					break;
			}

			// Ctrl passes only with Up and Down, which then move the active-calls highlight.
			if (false == this.AltIsPressed && false == this.ShiftIsPressed && (false == this.ControlIsPressed ||
				Keys.Up == key_up || Keys.NumPad8 == key_up || Keys.Down == key_up || Keys.NumPad2 == key_up)) {
				// Escape, Space and the function keys run only with no modifier held. Up and Down
				// act only with Ctrl.
				switch (key_up) { 
					case Keys.Escape:
						return this.VK_ESCAPE();
					case Keys.Space:
						return this.VK_SPACE();

					case 	Keys.Up:
					case 	Keys.NumPad8:
						if (this.ControlIsPressed) { 
							activeCallsControl1.MoveHilightBar(true); 
							return true;
						}
						break;

					case 	Keys.Down:
					case 	Keys.NumPad2:
						if (this.ControlIsPressed) { 
							activeCallsControl1.MoveHilightBar(false); 
							return true;
						}
						break;

					case 	Keys.F1:
						return this.VK_F1();
	
					case 	Keys.F5:
						return this.VK_F5();

					case 	Keys.F6:
						return this.VK_F6();

					case 	Keys.F7:
						return this.VK_F7();

					case 	Keys.F8:
						return this.VK_F8();

					case 	Keys.F9:
						return this.VK_F9();

					case 	Keys.F11:
						return this.VK_F11();

					case 	Keys.F12:
						return this.VK_F12();

					default:
						break;
				}

				// A digit typed while another control has focus moves focus to the number box and
				// starts a new search with that digit.
				if ((key_up >= Keys.D0 && key_up <= Keys.D9) ||
					(key_up >= Keys.NumPad0 && key_up <= Keys.NumPad9)) {
					// focus to textbox, from blf control or active calls control
					if (!textBoxOutNumber.Focused) {
						textBoxOutNumber.Focus();

						textBoxOutNumber.Clear();
						textBoxOutNumber.Text = this.NumString(key_up);
						// Places the caret after the single digit, so the next keystroke appends
						// to it.
						textBoxOutNumber.Select(2, 0);
						this.search_new_search(textBoxOutNumber.Text);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Handles Alt access keys. Returning true consumes the key, and the menu keys o, q and u
		/// return false so the menu still receives them.
		/// </summary>
		public bool wm_syschar (Message m) {
			// Bit 29 of a WM_SYSCHAR LParam is the context code, set while Alt is held. Access
			// keys are handled only while this form is the active window.
			if (m_activated && ((int)m.LParam & 0x20000000) > 0) {
				switch (m.WParam.ToInt32()) {
					// access keys of the main menu are left to the menu
					case 'o':
						break;
					case 'q':
						break;
					case 'u':
						break;
					// access key handling over tabpages, 071004
					case 'n':
						textBoxOutNumber.Focus();
						textBoxOutNumber.Text = "";
						this.search_clear();
						return true;
					case 'p':
						blfControl1.FocusPatternBox();
						return true;
					case 't': 
						this.ActiveTransfer();
						return true;
					case 's': 
						this.NightSwitchToggle();
						return true;
					case 'a':
						activeCallsControl1.FocusList();
						return true;
					case 'b':
						blfControl1.FocusBusyField();
						return true;
					// Alt+r only moves the highlight up. Alt+v moves it up and then accepts
					// through VK_SPACE.
					case 'r':
						activeCallsControl1.MoveHilightBar(true);
						return true;
					case 'v':
						activeCallsControl1.MoveHilightBar(true);
						this.VK_SPACE();
						return true;
					default:
						break;
				}
			}

			return false;
		}

		/// <summary>
		/// Shared by the global hotkey, the notify icon, its Show menu item and timerActivate.
		/// Exceptions are ignored so a failed activation never reaches the caller.
		/// </summary>
		void OnHotkey(uint id) {
			try {
				if (!this.Visible) {
					this.Visible = true;
				}

				// Restores a minimized window. A normal one is only activated, and focus goes to
				// the number box either way.
				if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized) { 
					this.WindowState = System.Windows.Forms.FormWindowState.Normal; 
				} else { 
					this.Activate();
				}

				textBoxOutNumber.Focus();
			} catch (Exception) {
				// ignored
			}
		}

		/// <summary>
		/// Example: with the form at screen X 100 and tabControl1 at X 300, x is 400, and the
		/// cursor counts as inside at 399, 400 and 401.
		/// </summary>
		bool in_Vhotspot() {
			int x = this.Bounds.X + tabControl1.Bounds.X;
			// The hotspot lies within spot_width pixels on either side of the right pane's left
			// edge, in screen X. With spot_width 2 it covers three pixels.
			if (System.Windows.Forms.Cursor.Position.X <= x - this.spot_width ||
				System.Windows.Forms.Cursor.Position.X >= x + this.spot_width) {
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// The whole groupBoxWE rectangle is the hotspot of the horizontal splitter. The cursor is
		/// converted into its parent's coordinates first.
		/// </summary>
		bool in_Hhotspot() {
			return groupBoxWE.Bounds.Contains(
				this.groupBoxWE.Parent.PointToClient(System.Windows.Forms.Cursor.Position));
		}

		/// <summary>
		/// Tracks hovering only. The pressed states V2 and H2 fall through the switch, so the
		/// cursor stays unchanged during a drag. It returns false, so the message always continues.
		/// </summary>
		public bool wm_mousemove (Message m) {
			switch (this.state_splitter) {
				case ESplitterState.none:
					if (this.in_Vhotspot()) {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
						this.state_splitter = ESplitterState.V1;
					} else if (this.in_Hhotspot()) {
						// The horizontal splitter is offered only while the Calls tab is shown.
						if (null != tabControlMain.SelectedTab && tabControlMain.SelectedTab.Equals(Calls)) {
							System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
							this.state_splitter = ESplitterState.H1;
						}
					} else {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					}
					break;

				case ESplitterState.V1:
					if (!this.in_Vhotspot()) {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						this.state_splitter = ESplitterState.none;
					} else {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
						// keep state_splitter unchanged
					}
					break;

				case ESplitterState.H1:
					if (!this.in_Hhotspot()) {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						this.state_splitter = ESplitterState.none;
					} else {
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
						// keep state_splitter unchanged
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Mouse-down and mouse-up from the message filter reach the same splitter handlers as the
		/// form's own mouse events.
		/// </summary>
		public bool wm_mousedn (Message m) {
			this.Form1_FilterMouseDown();
			return false;
		}
		public bool wm_mouseup (Message m) {
			this.Form1_FilterMouseUp();
			return false;
		}

		/// <summary>
		/// Function-key actions: F1 help, F5 End, F9 user list, F11 address book, F12 redial list.
		/// F6 to F8 return false, so these keys are not consumed.
		/// </summary>
		public bool VK_F1() {
			this.StartHelp();
			return true;
		}

		public bool VK_F5() {
			OutEndPressed();
			return true;
		}

		public bool VK_F6() {
			return false;
		}

		public bool VK_F7() {
			return false;
		}

		public bool VK_F8() {
			return false;
		}

		public bool VK_F9() {
			OutMakeCallByUser();
			return true;
		}

		public bool VK_F11() {
			OutMakeCallByAddressBook();
			return true;
		}

		public bool VK_F12() {
			OutMakeCallByRedialList();
			return true;
		}

		/// <summary>
		/// Escape clears a call only while this window is active, so a key release after switching
		/// windows does nothing.
		/// </summary>
		public bool VK_ESCAPE()
		{
			if (!m_activated)
				return false;
			ActiveClear();
			return true;
		}

		/// <summary>
		/// Accepts the best acceptable call, unless a plain TextBox has focus, in which case the
		/// key is left to it.
		/// </summary>
		public bool VK_SPACE() {
			Control ctrl = this.QueryFocusedControl(this);

			// returns null if no control has the focus
			if (null != ctrl) {
				// Compares the exact type only. A focused control derived from TextBox does not
				// match, and Space then accepts a call.
				if (ctrl.GetType().Equals(typeof(System.Windows.Forms.TextBox))) {
					// discussion here, user may want to press space instead of doubletab the calllist view
					return false;
				}
			}
			
			this.ActiveAccept();
			return true;
		}

		/// <summary>
		/// Places an outgoing call from the number box. A selected search result takes precedence,
		/// unless the typed digits extend its directory number. Example: typing "12!34" stops the
		/// search, and the call goes to "1234". The search is cleared afterwards in every
		/// successful path.
		/// </summary>
		void OutMakeCall() {
			if (textBoxOutNumber.Text == null || textBoxOutNumber.Text.Length == 0)
				return;

			try 
			{
				panel1.Text = null;
				
				// evaluate possible exclamation marks,
				// search result will be consumed and
				// search window will be closed
				string call_string = textBoxOutNumber.Text;
				// search_clear runs inside CallToSearchResult when nothing is selected, and it
				// empties the text box. The text is put back so search_get_search_string still
				// sees it.
				if (!this.CallToSearchResult(true)) {
					textBoxOutNumber.Text = call_string;
					string number_to_dial = this.search_get_search_string();

					if (null != number_to_dial && 0 < number_to_dial.Length) {   
						data.pbx_call(m_UserHandle, "", number_to_dial, "");
					}
				}

				this.search_clear();
			}
			catch (Exception ex) 
			{
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Setting Text raises TextChanged, which recomputes the End button state.
		/// </summary>
		void SetTextBoxOutNumber(string Text) {
			textBoxOutNumber.Text = Text;
			if (!textBoxOutNumber.Focused) {
				textBoxOutNumber.Focus();
			}
		}

		/// <summary>
		/// Opens the user list as a modal dialog. Choosing a user only fills the number box, so the
		/// call still needs Enter or the call button.
		/// </summary>
		void OutMakeCallByUser() 
		{
			Form_UserList form_UserList = null;

			try {
				if (!toolBarButtonUserDest.Enabled) {return;}
				panel1.Text = null;

				form_UserList = new Form_UserList(data);

				// receive events
				form_UserList.userListControl1.CBFlickerHandler += new TCBFlickerHandler(this.FormFlickerListViewHandler);
				form_UserList.userListControl1.listView1.Font = this.fcs.registered.font;

				form_UserList.Text = ExtStr.Get("strNewCallToUser");
				this.size_eval(form_UserList, "list_user_bounds");
				
				// LoadBounds receives the bounds restored by size_eval before the dialog is shown.
				form_UserList.LoadBounds = form_UserList.Bounds;

				// While the dialog is modal, key-up handling goes to the dialog. It is reset
				// afterwards so this form receives keys again.
				this.filter.set_wm_keyup(new APPLICATION_WM(form_UserList.wm_keyup));

				DialogResult dlg_result = form_UserList.ShowDialog();

				this.filter.set_wm_keyup(null);

				if (DialogResult.OK == dlg_result) {
					SetTextBoxOutNumber(form_UserList.user.e164);
				}

				// Saved even when the dialog was cancelled.
				this.size_store(form_UserList, "list_user_bounds");
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
			finally {
				// Disposed in finally, so the dialog is released even when showing it throws.
				if (null != form_UserList) form_UserList.Dispose();
			}
		}

		/// <summary>
		/// Takes the address book entry and puts its translated number into the number box. When
		/// the lookup fails, the box is left unchanged.
		/// </summary>
		void OutMakeCallByAddressBook() 
		{
			try {
				if (!toolBarButtonAddressBook.Enabled) {return;}
			
				string name = "";
				string number = "";

				if (!InvokeAddressBook(ref name, ref number)) {
					return;
				}

				SetTextBoxOutNumber(number);
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Shows the redial list filled from the wrapper. OK copies the chosen number into the
		/// number box without dialling.
		/// </summary>
		void OutMakeCallByRedialList() 
		{
			try {
				if (!toolBarButtonRedial.Enabled) {return;}
				panel1.Text = null;

				Form_Redial redial_list = new Form_Redial(true);
				redial_list.Fill(data);

				this.filter.set_wm_keyup(new APPLICATION_WM(redial_list.wm_keyup));

				redial_list.Text = ExtStr.Get("strNewCallByRedialList");

				DialogResult dlg_result = redial_list.ShowDialog();

				this.filter.set_wm_keyup(null);

				if (DialogResult.OK == dlg_result) {
					SetTextBoxOutNumber(redial_list.e164);
				}
				redial_list.Dispose();
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Handles the End button and the End key. With a pending search, the first selected active
		/// call is redirected to the search target; otherwise two calls are transferred if Transfer
		/// is enabled. The search is cleared in both cases.
		/// </summary>
		void OutEndPressed() {

			if (!this.toolBarButtonEnd.Enabled) {
				return;
			}

			// The End button redirects the first selected call while a search is pending.
			// Otherwise it falls back to transferring two calls.
			if (this.end_enable_by_search) {
				IUser user = (IUser)listSearchRes.GetTagOfSelected();
				int handle = activeCallsControl1.GetFirstSelected(true);

				// if there is no item selected in blf-list, use direct-numbers
				// selected by the pattern box
				if (null == user) {
					string number = this.search_get_search_string();
					if (null != number && 0 < number.Length) {
						// With no result selected, the digits from search_get_search_string are
						// the redirect target, and name and h323 are passed as null.
						data.pbx_redirect(handle, null, number, null);
					}
				} else {
					// not called by listView1_DoubleClick since that call expects 
					// an selected element
					if (null != user.e164 && 0 != user.e164.Length) {
						string redirect_string = null;
						// calls directory numbers by default, if the search-string was
						// longer than the directory number
						string search_string = this.search_get_search_string();							
						// Same rule as CallToSearchResult: typed "1234" against directory number
						// "12" redirects to "1234", not to "12".
						if (null != search_string && search_string.Length >=user.e164.Length &&
							search_string.StartsWith(user.e164)) {
							redirect_string = search_string;
						} else {
							redirect_string = user.e164;
						}
						data.pbx_redirect(handle, null, redirect_string, null);
					} else {
						data.pbx_redirect(handle, user.name, null, null);
					}
				}
			} else {
				if (toolBarButtonActiveTransfer.Enabled) {
					ActiveTransfer();
				}
			}

			this.search_clear();
		}

		/// <summary>
		/// Prefers the selected call when it is an incoming call still alerting. Otherwise the
		/// active list picks one, and ActiveAccept treats 0 or less as no acceptable call.
		/// </summary>
		int ActiveGetAcceptable() {
			ICall act_call;

			// check first the selected call for acceptable state
			int selected = activeCallsControl1.GetFirstSelected(false);

			if (0 != selected) {
				if (null != (act_call = data.get_call_by_handle(0, selected))) {
					ICallState state = (ICallState) (act_call.state & (int)ICallState.iCS_CALLSTATE);
					// Only incoming calls that are still alerting count as acceptable. An alerting
					// outbound call is skipped.
					if (ICallState.ALERT == state &&
						(int) ICallState.iCF_INCOMING == ((int) ICallState.iCF_INCOMING & act_call.state)) {
						return selected;
					}
				}
			}
			
			// otherwise search for any acceptable call
			return activeCallsControl1.GetAcceptable();
		}

		/// <summary>
		/// Accepts the call from ActiveGetAcceptable, does nothing when the button is disabled or
		/// no call qualifies, and moves focus back to the number box.
		/// </summary>
		private void ActiveAccept() {
			try {	
				panel1.Text = null;

				if (!toolBarButtonActiveAccept.Enabled) {
					return;
				}

				int handle = ActiveGetAcceptable();

				if (0 >= handle) {
					return;
				}

				data.pbx_accept(handle);
				this.search_clear();

				// in case where the accept was called by
				// direct numbers query, because no item is on the result list
				if (!textBoxOutNumber.Focused) {
					textBoxOutNumber.Focus();
				}
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Clears the first selected active call, then empties the search.
		/// </summary>
		private void ActiveClear() {
			try {
				panel1.Text = null;
				if (!toolBarButtonActiveClear.Enabled) {
					return;
				}

				data.pbx_clear(activeCallsControl1.GetFirstSelected(true));
				this.search_clear();
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		private void ActiveTransfer() {
			try {	
				if (!toolBarButtonActiveTransfer.Enabled) {
					return;
				}
				panel1.Text = null;

				// GetTwoSelected yields null unless two calls can be paired. The first element is
				// passed as the first argument of pbx_transfer.
				int[] selected = activeCallsControl1.GetTwoSelected();
				if (null == selected) {return;}

				// call transfer
				data.pbx_transfer(selected[0],selected[1]);
				this.search_clear();
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Calls the selected journal entry with both its number and its h323 address. With no
		/// selection nothing happens.
		/// </summary>
		void JournalDial() {
			try {	
				if (!toolBarButtonJournalDial.Enabled) {return;}
				panel1.Text = null;

				IJournalEntry entry = journalControl1.GetSelected();
				
				if (null != entry) {
					data.pbx_call(m_UserHandle, "", entry.e164, entry.h323);
					this.search_clear();
				}
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Identifies a diversion by its destination number followed by the string form of its
		/// type. A configured diversion and a PBX diversion match only when both parts are equal.
		/// </summary>
		string divkey(IDiversion div) {
			return div.dest_e164 + div.type;
		}

		/// <summary>
		/// Fills nightswitch_configured from the configuration and nightswitch from the diversions
		/// found on the waiting user. Callers read both fields afterwards, and exceptions only
		/// reach panel1.
		/// </summary>
		void NightSwitchQuery() {
			try {	
				nightswitch = null;
				nightswitch_configured = null;

				// strings from config
				string div_type = (string)data.config_get_value_as("waiting_user_nightswitch_type", typeof(string));
				string div_dest = (string)data.config_get_value_as("waiting_user_nightswitch_dest", typeof(string));
				// A missing type defaults to "cfu". A missing destination means there is no night
				// switch at all.
				if (null == div_type) {
					div_type = "cfu";
				}

				if (null == div_dest) {
					return;
				}

				nightswitch_configured = data.diversion_make(div_type, div_dest);

				if (null == nightswitch_configured) {
					return;
				}

				// Diversions are queried for the configured waiting user by name, not by handle.
				IDiversion[] diversions = data.diversion_query((string)data.config_get_value_as("waiting_user", typeof(string)));

				if (null == diversions) {
					return;
				}

				string key = this.divkey(nightswitch_configured);
				foreach (IDiversion div in diversions) {
					// A null entry ends the diversion array.
					if (null == div) {
						break;
					}

					// dest is enough for the button toggle, but operator destinations shouldn't
					// get removed by this tool, therefore we require a matching type
					if (key.Equals(this.divkey(div))) {
						nightswitch = div;
						break;
					}
				}
				return;
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Re-queries first, so the toggle acts on the PBX's current diversions rather than on the
		/// state from the last button refresh.
		/// </summary>
		void NightSwitchToggle() {
			try {
				NightSwitchQuery();

				// Toggle: delete the diversion found, otherwise add the configured one. With no
				// configured destination, nothing changes.
				if (null != nightswitch) {
					data.diversion_del(
						nightswitch,
						(string) data.config_get_value_as("waiting_user", typeof(string)));
				} else if (null != nightswitch_configured) {
					data.diversion_add(
						nightswitch_configured,
						(string) data.config_get_value_as("waiting_user", typeof(string)));
				}

				this.NightSwitchButtonSet();
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Returns the point directly under a control, at the same X. InitButtonSizes uses it to
		/// stack the label and number box.
		/// </summary>
		System.Drawing.Point  SetYLocationBelow(System.Windows.Forms.Control control) {
			return new System.Drawing.Point(control.Location.X, control.Location.Y + control.Bounds.Height);
		}

		/// <summary>
		/// Switches the three call toolbars between the designer button size and 30x29 according to
		/// large_buttons. The label and number box move along with them.
		/// </summary>
		void InitButtonSizes ()
		{	
			// Original sizes are captured only once, so the large-button setting can be switched
			// off again later.
			if (System.Drawing.Size.Empty == OriginalButtonSize)
			{
				OriginalButtonSize = this.toolBar1.ButtonSize;
				Originallabel11Location = label11.Location;
				OriginaltextBoxOutNumberLocation = this.textBoxOutNumber.Location;
			}

			string value = (string) data.config_get_value_as("large_buttons", typeof(string));
			if (null != value && "true" == value) {
				System.Drawing.Size tb_Size = new System.Drawing.Size(30,29);
				toolBar1.ButtonSize = tb_Size;
				toolBar2.ButtonSize = tb_Size;
				toolBar3.ButtonSize = tb_Size;

				// Large buttons make toolBar3 taller, so the label and text box are restacked
				// below it.
				label11.Location = SetYLocationBelow(toolBar3);
				this.textBoxOutNumber.Location = SetYLocationBelow(label11);

				return;
			} else if (toolBar1.ButtonSize.Height != OriginalButtonSize.Height
				||  toolBar1.ButtonSize.Width  != OriginalButtonSize.Width)
			{
				// reset to default
				toolBar1.ButtonSize = OriginalButtonSize;
				toolBar2.ButtonSize = OriginalButtonSize;
				toolBar3.ButtonSize = OriginalButtonSize;
				
				label11.Location = Originallabel11Location;
				this.textBoxOutNumber.Location = OriginaltextBoxOutNumberLocation;
			}
		}

		/// <summary>
		/// Enables the night-switch button and picks its image: index 14 when disabled, 16 when the
		/// configured diversion is present on the PBX, and 15 when it is not.
		/// </summary>
		void NightSwitchButtonSet() {
			try {
				string div_type, div_dest;
				div_type = (string)data.config_get_value_as("waiting_user_nightswitch_type", typeof(string));
				div_dest = (string)data.config_get_value_as("waiting_user_nightswitch_dest", typeof(string));

				// The button is enabled only when a waiting user exists and a destination is
				// configured. Its image then reflects whether the diversion is currently set.
				if (null == data || 0 == m_WaitingUserHandle 
					|| null == div_dest || 0 == div_dest.Length) {
					// no waiting user, not enabled
					toolBarButtonInDiversion.Enabled = false;
					toolBarButtonInDiversion.ImageIndex = 14;

					return;
				} else {
					this.NightSwitchQuery();
					if (null != nightswitch) {
						toolBarButtonInDiversion.Enabled = true;
						toolBarButtonInDiversion.ImageIndex = 16;
					} else {
						toolBarButtonInDiversion.Enabled = true;
						toolBarButtonInDiversion.ImageIndex = 15;
					}
				}
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

	
		/// <summary>
		/// User events are forwarded unchanged to the BLF control.
		/// </summary>
		public void FormAddUser(IUser user) {
			this.blfControl1.Add(user);		
		}

		public void FormRemoveUser(IUser user) {
			this.blfControl1.Remove(user);
		}		

		public void FormUpdateUser(IUser user) {
			this.blfControl1.Update(user);
		}

		/// <summary>
		/// Routes a new call by user handle. Calls of the active user go to the active list, calls
		/// of the waiting user to the waiting list, and calls of any other user are ignored. An
		/// outbound call for the active user also clears the search.
		/// </summary>
		public void FormAddCall(ICall call) {
			if (call.user == m_UserHandle) {
				activeCallsControl1.Add(call);
				if (true == call.outbound) {
					this.search_clear();
				}
				
				if (true == cfg_onconnect_tofront) {
					this.BringToForeground(call);
				}
			} else if (0 != m_WaitingUserHandle && call.user == m_WaitingUserHandle) {
				inCallsControl1.Add(call);
			}
		}

		/// <summary>
		/// Uses the same routing as FormAddCall, so a call whose user matches neither handle is
		/// ignored.
		/// </summary>
		public void FormRemoveCall(ICall call) {
			if (call.user == m_UserHandle) {
				activeCallsControl1.Remove(call);
			} else if (0 != m_WaitingUserHandle && call.user == m_WaitingUserHandle) {
				inCallsControl1.Remove(call);
			}
		}

		/// <summary>
		/// Updates go through BringToForeground as well, because an inbound call may reach the
		/// alerting state only in an update.
		/// </summary>
		public void FormUpdateCall(ICall call) {
			if (call.user == m_UserHandle) {
				activeCallsControl1.Update(call);
				if (true == cfg_onconnect_tofront) {
					this.BringToForeground(call);
				}
			} else if (0 != m_WaitingUserHandle && call.user == m_WaitingUserHandle) {
				inCallsControl1.Update(call);
			}
		}

		/// <summary>
		/// Adds the entry, and image index 13 marks the journal tab only for a missed call while
		/// another tab is shown.
		/// </summary>
		public void FormAddJournalEntry(IJournalEntry entry) {
			journalControl1.AddJournalEntry(entry);
			// A missed call marks the journal tab unless it is the visible tab. Selecting the tab
			// clears the mark.
			if (
				IJournalType.MISSED == entry.type && 
				!tabControlMain.SelectedTab.Tag.Equals("TagTabJournal")
				) {
				Journal.ImageIndex = 13;
			}
		}

		public void FormRemoveJournalEntry(IJournalEntry entry) {
			journalControl1.RemoveJournalEntry(entry);
		}

		/// <summary>
		/// Handles one asynchronous search hit. Results whose context differs from
		/// i_context_find_user are dropped, which covers both older searches and any search after
		/// search_clear reset the counter to 0.
		/// </summary>
		public void FormAsyncFindUserResult(object context, IUser user, IDiversion[] divs) {
			// drop results of older queries
			if (this.i_context_find_user != (int)context) {
				return;
			}

			if (null != user) {
				ulong cfus;
				string display = this.search_display(user, divs, out cfus);

				PrivListBoxItem item = new PrivListBoxItem(display, user);

				// cfus is 1 when search_display found an unconditional diversion, and the item
				// then gets the icon_cfus marker.
				if (0 < cfus) {
					item.urIcon = this.icon_cfus;
				}

				this.FormFlickerSearchResHandler(user, item);
				listSearchRes.AddItem(item);

				// The first hit is preselected, so Enter, Space and End act on it without arrow
				// keys.
				if (1 == listSearchRes.Items.Count) {
					listSearchRes.SelectedItem = item;
				}
			}
				
			return;
		}

		/// <summary>
		/// Only the "_MASTER_" result requested at the end of init is kept. menuItemInfo_Click
		/// shows it.
		/// </summary>
		public void FormAsyncUpdateInfoResult(string type, object val) {
			if (type == "_MASTER_") {
				infoMASTER = (string) val;			
			}
		}

		/// <summary>
		/// Recomputes the three active-call buttons from the list. Example: three calls with one
		/// selected enable Clear but not Transfer, and Accept depends only on ActiveGetAcceptable.
		/// It then refreshes End without re-reading the search state.
		/// </summary>
		public void FormActiveButtonStatus() {
			bool en_accept = false;
			bool en_clear = false;
			bool en_transfer = false;

			this.active_selected = this.activeCallsControl1.GetNumSelected();
			this.active_count = this.activeCallsControl1.GetNumCalls();
			this.active_acceptable = this.activeCallsControl1.GetAcceptable();

			// Transfer is offered when exactly two calls are selected, or when exactly two exist
			// so that no selection is needed. Clear follows the same rule with one.
			if (2 == this.active_selected || 2 == this.active_count) {
				en_transfer = true;
			}

			if (1 == this.active_count || 1 == this.active_selected) {
				en_clear = true;
			}

			if (0 < this.ActiveGetAcceptable()) {
				en_accept = true;
			}

			if (toolBarButtonActiveClear.Enabled != en_clear) 
				toolBarButtonActiveClear.Enabled = en_clear;

			if (toolBarButtonActiveTransfer.Enabled != en_transfer) 
				toolBarButtonActiveTransfer.Enabled = en_transfer;

			if (toolBarButtonActiveAccept.Enabled != en_accept) 
				toolBarButtonActiveAccept.Enabled = en_accept;

			search_toggle_end_button(false);

			return;
		}

		/// <summary>
		/// size_min is the narrow size taken in Form1_Load. The first drag widens the window to
		/// size_max, and later drags leave a wider window alone.
		/// </summary>
		public void FormActiveItemDrag() {
			// enlarge main form, run only once
			if (base.Size.Equals(size_min)) {
				base.Size = size_max;
			}
		}

		/// <summary>
		/// Accepts the first selected active call on double click, without the alerting check that
		/// ActiveAccept uses.
		/// </summary>
		public void FormActiveDoubleClick() {
			try {
				panel1.Text = null;
				data.pbx_accept(activeCallsControl1.GetFirstSelected(false));
				this.search_clear();
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Lets the call-list controls query the form by key: "pbx", "active-user",
		/// "active-struct", "waiting-user" and "waiting-struct". Unknown keys, and the struct keys
		/// while data is null, give null.
		/// </summary>
		public object FormGet(string what) {
			if (what.Equals("pbx")) {
				return data;
			} else if (what.Equals("active-user")) {
				return m_UserHandle;
			} else if (what.Equals("active-struct")) {
				if (null != data) {
					return data.get_user_by_handle(m_UserHandle);
				}
			} else if (what.Equals("waiting-user")) {
				return m_WaitingUserHandle;
			} else if (what.Equals("waiting-struct")) {
				if (null != data) {
					return data.get_user_by_handle(m_WaitingUserHandle);
				}
			}

			return null;
		}

		/// <summary>
		/// Enables the waiting-call Accept button when at least one waiting call exists.
		/// </summary>
		public void FormInCallsButtonStatus() {
			int calls = this.inCallsControl1.GetNumCalls();
			bool accept = false;

			if (calls >= 1) {
				accept = true;
			} 

			if (toolBarButtonInCallsAccept.Enabled != accept) {
				toolBarButtonInCallsAccept.Enabled = accept;
			}
		}

		public void FormJournalDoubleClick() {
			this.JournalDial();
		}

		public void FormJournalButtonStatus() {
			IJournalEntry selected = this.journalControl1.GetSelected();
			toolBarButtonJournalDial.Enabled = null != selected;
		}

		/// <summary>
		/// Acts on the first selected BLF entry. An alerting extension is picked up, and with
		/// onestep_pickup set a valid pickup handle is accepted 150 ms later.
		/// </summary>
		void FormBlfDoubleClick() {
			try {
				panel1.Text = null;
				
				string guid = blfControl1.GetFirstSelected();
				if (null == guid) { return; }

				IUser user = data.get_user_by_guid(guid);
				if (null == user) { return; }

				// An alerting extension is picked up. An idle registered extension with no alert
				// and no channel is called. Any other state does nothing.
				if (user.alert > 0) {
					int handle = data.pbx_pickup(m_UserHandle, user.name, 0);
					this.search_clear();

					if (true == this.onestep_pickup && 0 < handle) {
						// in case of just records in the databse and
						// still to be announced call request
						System.Threading.Thread.Sleep(150);
						data.pbx_accept(handle);
						this.search_clear();
					}
					return;
				} else if (user.state > 0 && user.alert == 0 && user.channel == 0) {
					// The name is sent only together with a number. Without an e164 the call is
					// placed with empty strings.
					data.pbx_call(m_UserHandle, null != user.e164 ? user.name: "", null != user.e164 ? user.e164: "", "");
					this.search_clear();
					return;
				}
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Redirects the dragged call to the user the item was dropped on, passing that user's
		/// name, e164 and h323.
		/// </summary>
		void FormBlfDragDrop(object drop_data, string guid) {
			try {
				panel1.Text = null;
				IUser user = data.get_user_by_guid(guid);
				if (null == user) { return; }

				// Only a boxed int, a call handle from the call lists, is redirected. Other drag
				// data is ignored.
				if (typeof(int) != drop_data.GetType()) { return; }

				data.pbx_redirect((int)drop_data, user.name, user.e164, user.h323);
				this.search_clear();
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Handles the BLF context menu. "diversion" opens the diversion editor for the user, and
		/// editing the configured waiting user also refreshes the night-switch button.
		/// </summary>
		void FormBlfContext(string menu, string user) {
			try {
				if (null != user && menu.Equals("diversion")) {
					FormDivEdit div_edit = new FormDivEdit(data, user);

					this.filter.set_wm_keyup (new APPLICATION_WM(div_edit.wm_keyup));
					DialogResult dlg_result = div_edit.ShowDialog();
					this.filter.set_wm_keyup(null);
					div_edit.Dispose();

					// update button state
					if (user.Equals((string) data.config_get_value_as("waiting_user", typeof(string)))) {
						this.NightSwitchButtonSet();
					}
				}
			}
			catch (Exception ex) {
				panel1.Text = ex.Message.ToString();
			}			
		}

		/// <summary>
		/// Chooses a colour scheme from the user state and assigns colour and font only when they
		/// differ, which avoids repainting list items on every update.
		/// </summary>
		public void FormFlickerListViewHandler(IUser upd, System.Windows.Forms.ListViewItem item) {

				FlickerInfo fi = this.fcs.unregistered;		       

				// Later checks override earlier ones, so the priority is alerting, then active,
				// then registered, then unregistered.
				if (upd.state != 0) {
					fi = this.fcs.registered;
				}

				if (upd.channel != 0) {
					fi = this.fcs.active;
				}

				if (upd.alert != 0) {
					fi = this.fcs.alerting;
				}

				if (item.BackColor != fi.Back) {
					item.BackColor = fi.Back;
				}

				if (item.ForeColor != fi.Fore) {
					item.ForeColor = fi.Fore;
				}
			
				if (item.Font != fi.font) {
					item.Font = fi.font;
				}
		}

		/// <summary>
		/// Colours a search-result item the same way. A changed background also resets the gradient
		/// colour to white.
		/// </summary>
		void FormFlickerSearchResHandler(IUser user, PrivListBoxItem item) {
				FlickerInfo fi = this.fcs.unregistered;		       

				// Unlike FormFlickerListViewHandler, a state of -1 keeps the unregistered colours,
				// matching the "failed" text of search_display.
				if (user.state != 0 && -1 != user.state) {
					fi = this.fcs.registered;
				}

				if (user.channel != 0) {
					fi = this.fcs.active;
				}

				if (user.alert != 0) {
					fi = this.fcs.alerting;
				}

				if (item.BackColor != fi.Back) {
					item.BackColor = fi.Back;
					item.BackColorGradient = Color.White;
				}

				if (item.ForeColor != fi.Fore) {
					item.ForeColor = fi.Fore;
				}
			
				if (item.font != fi.font) {
					item.font = fi.font;
				}
		}

		/// <summary>
		/// Registered as the options dialog's apply callback. It re-evaluates the configuration
		/// without reconnecting to the PBX.
		/// </summary>
		private void FormApplyHandler ()
		{
			this.config_eval();
		}

		/// <summary>
		/// Shows /sub and /culture. Main calls it when args_get reports a problem.
		/// </summary>
		static private void Usage ()
		{
			MessageBox.Show(
				"/sub arg\n" +
				"   e.g. /sub hannover\n" +
				"   Assign registry sub-location for this instance.\n" +
				"   This is useful to run multiple operator instances\n" +
				"   with different configurations\n" +
				"/culture arg\n" +
				"   e.g. /culture de-DE\n",
				"pelvovo® PBX Operator Command Line Arguments");
		}
	
		/// <summary>
		/// Returns true on failure. Example: "/sub a /culture de-DE" sets sub to "a" and culture to
		/// "de-DE", while "/sub" alone or "/x 1" returns true.
		/// </summary>
		static private bool args_get(string [] args, ref string sub, ref string lic, ref string culture)
		{
			bool fail = false;
			
			if (null != args && 0 < args.Length) {
				string arg;
				for (int i = 0; i < args.Length; i++) {
					arg = args[i];
					// Every option takes exactly one value, so i advances twice per pass. A
					// trailing option without a value, or an unknown option, makes the method
					// return true, and Main then shows Usage and exits.
					if (++i >= args.Length) {
						fail = true;
						break;
					}

					if ("/sub".Equals(arg)) {
						sub = args[i];
					} else if ("/lic".Equals(arg)) {
						lic = args[i];
					} else if ("/culture".Equals(arg)) {
						culture = args[i];
					} else {
						fail = true;
					}
				}
			}

			return fail;
		}

		/// <summary>
		/// Reads the file version resource of the assembly that defines this form, for the PBX
		/// setup string and the info box.
		/// </summary>
		private System.Diagnostics.FileVersionInfo GetVersionInfo() {
			Assembly myself;

			myself = Assembly.GetAssembly(this.GetType());
			return System.Diagnostics.FileVersionInfo.GetVersionInfo(myself.Location);
		}


		/// <summary>
		/// Returns null for a list view without columns.
		/// </summary>
		private string get_size_listview_columns(System.Windows.Forms.ListView lv) {
			// Joins the column widths with commas. Example: widths 80, 120 and 60 give
			// "80,120,60".
			string str = null;

			foreach (ColumnHeader ch in lv.Columns) {
				if (null != str) {
					str += ",";
				}
				str += ch.Width;
			}
			return str;
		}

		/// <summary>
		/// Applies widths in column order. Extra values are ignored, columns without a value keep
		/// their width, and a non-numeric value makes int.Parse throw.
		/// </summary>
		private void set_size_listview_columns(System.Windows.Forms.ListView lv, string str) {
			if (null == str || 0 == str.Length) {
				return;
			}

			string[] sizes = str.Split(',');
			int index = 0;
			int width = 0;

			foreach (ColumnHeader ch in lv.Columns) {
				if (index >= sizes.Length) {
					break;
				}

				width = int.Parse(sizes[index++]);
				ch.Width = width;
			}
		}

		/// <summary>
		/// Creates the ExtHotkey helper once, bound to this window handle, and registers Ctrl plus
		/// the configured key. Any failure is ignored, so the form runs without a hotkey.
		/// </summary>
		private void HotkeyRegister() {
			try {
				if (null == this.extHotKey) {
					this.extHotKey = new ExtHotkey(this.Handle);
					this.extHotKey.OnHotkey += new HotkeyHandler(this.OnHotkey);
				}
				this.extHotKey.Hotkey_Register(this.cfg_syshotkey_tofront, ExtHotkey.KeyModifier.KEYMOD_CONTROL);

			} catch (Exception) {
				// ignored
			}
		}

		/// <summary>
		/// Called by config_eval before re-registration and by Main after the message loop ends. It
		/// does nothing before the helper exists.
		/// </summary>
		internal void HotkeyDeregister() {
			try {
				if (null != this.extHotKey) {
					this.extHotKey.Hotkey_Deregister();
				}
			} catch (Exception) {
				// ignored
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-built layout. Nearly every property comes from the form's resources, and the
		/// tags set here ("TagActiveAccept", "TagTabJournal" and so on) are the strings the click
		/// handlers compare against.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.panel1 = new System.Windows.Forms.StatusBarPanel();
			this.panel2 = new System.Windows.Forms.StatusBarPanel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.BLF = new System.Windows.Forms.TabPage();
			this.blfControl1 = new BLFControl();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.Calls = new System.Windows.Forms.TabPage();
			this.groupBoxWE = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.listSearchRes = new PrivListBoxControl();
			this.groupBoxActive = new System.Windows.Forms.GroupBox();
			this.activeCallsControl1 = new ActiveCallsControl();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonActiveAccept = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonActiveClear = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton10 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep11 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep12 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep13 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonActiveTransfer = new System.Windows.Forms.ToolBarButton();
			this.imageList_IconBitmaps = new System.Windows.Forms.ImageList(this.components);
			this.groupBoxWaiting = new System.Windows.Forms.GroupBox();
			this.inCallsControl1 = new InCallsControl();
			this.toolBar2 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonInCallsAccept = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonInDiversion = new System.Windows.Forms.ToolBarButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.toolBar3 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonOutgoingCall = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonUserDest = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAddressBook = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRedial = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton11 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton12 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEnd = new System.Windows.Forms.ToolBarButton();
			this.textBoxOutNumber = new PrivTextControl();
			this.label11 = new System.Windows.Forms.Label();
			this.Journal = new System.Windows.Forms.TabPage();
			this.groupBoxJournal = new System.Windows.Forms.GroupBox();
			this.journalControl1 = new JournalControl();
			this.toolBarJournal = new System.Windows.Forms.ToolBar();
			this.toolBarButtonJournalDial = new System.Windows.Forms.ToolBarButton();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemConfig = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemInfo = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton9 = new System.Windows.Forms.ToolBarButton();
			this.timerLic = new System.Windows.Forms.Timer(this.components);
			this.timerEcho = new System.Windows.Forms.Timer(this.components);
			this.timerActivate = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuNotify = new System.Windows.Forms.ContextMenu();
			this.menuItemNotifyShow = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemNotifyExit = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.BLF.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.Calls.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBoxActive.SuspendLayout();
			this.groupBoxWaiting.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.Journal.SuspendLayout();
			this.groupBoxJournal.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList_IconBitmaps
			// 
			this.imageList_IconBitmaps.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList_IconBitmaps.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList_IconBitmaps.ImageSize")));
			this.imageList_IconBitmaps.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_IconBitmaps.ImageStream")));
			this.imageList_IconBitmaps.TransparentColor = System.Drawing.Color.White;
			// 
			// statusBar1
			// 
			this.statusBar1.AccessibleDescription = ((string)(resources.GetObject("statusBar1.AccessibleDescription")));
			this.statusBar1.AccessibleName = ((string)(resources.GetObject("statusBar1.AccessibleName")));
			this.statusBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statusBar1.Anchor")));
			this.statusBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar1.BackgroundImage")));
			this.statusBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statusBar1.Dock")));
			this.statusBar1.Enabled = ((bool)(resources.GetObject("statusBar1.Enabled")));
			this.statusBar1.Font = ((System.Drawing.Font)(resources.GetObject("statusBar1.Font")));
			this.statusBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statusBar1.ImeMode")));
			this.statusBar1.Location = ((System.Drawing.Point)(resources.GetObject("statusBar1.Location")));
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.panel1,
																						  this.panel2});
			this.statusBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statusBar1.RightToLeft")));
			this.statusBar1.Size = ((System.Drawing.Size)(resources.GetObject("statusBar1.Size")));
			this.statusBar1.SizingGrip = false;
			this.statusBar1.TabIndex = ((int)(resources.GetObject("statusBar1.TabIndex")));
			this.statusBar1.Text = resources.GetString("statusBar1.Text");
			this.toolTipButtons.SetToolTip(this.statusBar1, resources.GetString("statusBar1.ToolTip"));
			this.statusBar1.Visible = ((bool)(resources.GetObject("statusBar1.Visible")));
			// 
			// panel1
			// 
			this.panel1.Alignment = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("panel1.Alignment")));
			this.panel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.panel1.Icon = ((System.Drawing.Icon)(resources.GetObject("panel1.Icon")));
			this.panel1.MinWidth = ((int)(resources.GetObject("panel1.MinWidth")));
			this.panel1.Text = resources.GetString("panel1.Text");
			this.panel1.ToolTipText = resources.GetString("panel1.ToolTipText");
			this.panel1.Width = ((int)(resources.GetObject("panel1.Width")));
			// 
			// panel2
			// 
			this.panel2.Alignment = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("panel2.Alignment")));
			this.panel2.Icon = ((System.Drawing.Icon)(resources.GetObject("panel2.Icon")));
			this.panel2.MinWidth = ((int)(resources.GetObject("panel2.MinWidth")));
			this.panel2.Text = resources.GetString("panel2.Text");
			this.panel2.ToolTipText = resources.GetString("panel2.ToolTipText");
			this.panel2.Width = ((int)(resources.GetObject("panel2.Width")));
			// 
			// tabControl1
			// 
			this.tabControl1.AccessibleDescription = ((string)(resources.GetObject("tabControl1.AccessibleDescription")));
			this.tabControl1.AccessibleName = ((string)(resources.GetObject("tabControl1.AccessibleName")));
			this.tabControl1.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControl1.Alignment")));
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl1.Anchor")));
			this.tabControl1.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControl1.Appearance")));
			this.tabControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl1.BackgroundImage")));
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.BLF});
			this.tabControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl1.Dock")));
			this.tabControl1.Enabled = ((bool)(resources.GetObject("tabControl1.Enabled")));
			this.tabControl1.Font = ((System.Drawing.Font)(resources.GetObject("tabControl1.Font")));
			this.tabControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl1.ImeMode")));
			this.tabControl1.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControl1.ItemSize")));
			this.tabControl1.Location = ((System.Drawing.Point)(resources.GetObject("tabControl1.Location")));
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Padding = ((System.Drawing.Point)(resources.GetObject("tabControl1.Padding")));
			this.tabControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl1.RightToLeft")));
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowToolTips = ((bool)(resources.GetObject("tabControl1.ShowToolTips")));
			this.tabControl1.Size = ((System.Drawing.Size)(resources.GetObject("tabControl1.Size")));
			this.tabControl1.TabIndex = ((int)(resources.GetObject("tabControl1.TabIndex")));
			this.tabControl1.Text = resources.GetString("tabControl1.Text");
			this.toolTipButtons.SetToolTip(this.tabControl1, resources.GetString("tabControl1.ToolTip"));
			this.tabControl1.Visible = ((bool)(resources.GetObject("tabControl1.Visible")));
			// 
			// BLF
			// 
			this.BLF.AccessibleDescription = ((string)(resources.GetObject("BLF.AccessibleDescription")));
			this.BLF.AccessibleName = ((string)(resources.GetObject("BLF.AccessibleName")));
			this.BLF.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BLF.Anchor")));
			this.BLF.AutoScroll = ((bool)(resources.GetObject("BLF.AutoScroll")));
			this.BLF.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("BLF.AutoScrollMargin")));
			this.BLF.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("BLF.AutoScrollMinSize")));
			this.BLF.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BLF.BackgroundImage")));
			this.BLF.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.blfControl1});
			this.BLF.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BLF.Dock")));
			this.BLF.Enabled = ((bool)(resources.GetObject("BLF.Enabled")));
			this.BLF.Font = ((System.Drawing.Font)(resources.GetObject("BLF.Font")));
			this.BLF.ImageIndex = ((int)(resources.GetObject("BLF.ImageIndex")));
			this.BLF.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BLF.ImeMode")));
			this.BLF.Location = ((System.Drawing.Point)(resources.GetObject("BLF.Location")));
			this.BLF.Name = "BLF";
			this.BLF.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BLF.RightToLeft")));
			this.BLF.Size = ((System.Drawing.Size)(resources.GetObject("BLF.Size")));
			this.BLF.TabIndex = ((int)(resources.GetObject("BLF.TabIndex")));
			this.BLF.Text = resources.GetString("BLF.Text");
			this.toolTipButtons.SetToolTip(this.BLF, resources.GetString("BLF.ToolTip"));
			this.BLF.ToolTipText = resources.GetString("BLF.ToolTipText");
			this.BLF.Visible = ((bool)(resources.GetObject("BLF.Visible")));
			// 
			// blfControl1
			// 
			this.blfControl1.AccessibleDescription = ((string)(resources.GetObject("blfControl1.AccessibleDescription")));
			this.blfControl1.AccessibleName = ((string)(resources.GetObject("blfControl1.AccessibleName")));
			this.blfControl1.AllowDrop = true;
			this.blfControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("blfControl1.Anchor")));
			this.blfControl1.AutoScroll = ((bool)(resources.GetObject("blfControl1.AutoScroll")));
			this.blfControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("blfControl1.AutoScrollMargin")));
			this.blfControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("blfControl1.AutoScrollMinSize")));
			this.blfControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("blfControl1.BackgroundImage")));
			this.blfControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("blfControl1.Dock")));
			this.blfControl1.Enabled = ((bool)(resources.GetObject("blfControl1.Enabled")));
			this.blfControl1.Font = ((System.Drawing.Font)(resources.GetObject("blfControl1.Font")));
			this.blfControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("blfControl1.ImeMode")));
			this.blfControl1.Location = ((System.Drawing.Point)(resources.GetObject("blfControl1.Location")));
			this.blfControl1.Name = "blfControl1";
			this.blfControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("blfControl1.RightToLeft")));
			this.blfControl1.ShowFilterInput = false;
			this.blfControl1.Size = ((System.Drawing.Size)(resources.GetObject("blfControl1.Size")));
			this.blfControl1.TabIndex = ((int)(resources.GetObject("blfControl1.TabIndex")));
			this.toolTipButtons.SetToolTip(this.blfControl1, resources.GetString("blfControl1.ToolTip"));
			this.blfControl1.Visible = ((bool)(resources.GetObject("blfControl1.Visible")));
			// 
			// tabControlMain
			// 
			this.tabControlMain.AccessibleDescription = ((string)(resources.GetObject("tabControlMain.AccessibleDescription")));
			this.tabControlMain.AccessibleName = ((string)(resources.GetObject("tabControlMain.AccessibleName")));
			this.tabControlMain.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControlMain.Alignment")));
			this.tabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControlMain.Anchor")));
			this.tabControlMain.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControlMain.Appearance")));
			this.tabControlMain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControlMain.BackgroundImage")));
			this.tabControlMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.Calls,
																						 this.Journal});
			this.tabControlMain.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControlMain.Dock")));
			this.tabControlMain.Enabled = ((bool)(resources.GetObject("tabControlMain.Enabled")));
			this.tabControlMain.Font = ((System.Drawing.Font)(resources.GetObject("tabControlMain.Font")));
			this.tabControlMain.ImageList = this.imageList_IconBitmaps;
			this.tabControlMain.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControlMain.ImeMode")));
			this.tabControlMain.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControlMain.ItemSize")));
			this.tabControlMain.Location = ((System.Drawing.Point)(resources.GetObject("tabControlMain.Location")));
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.Padding = ((System.Drawing.Point)(resources.GetObject("tabControlMain.Padding")));
			this.tabControlMain.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControlMain.RightToLeft")));
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.ShowToolTips = ((bool)(resources.GetObject("tabControlMain.ShowToolTips")));
			this.tabControlMain.Size = ((System.Drawing.Size)(resources.GetObject("tabControlMain.Size")));
			this.tabControlMain.TabIndex = ((int)(resources.GetObject("tabControlMain.TabIndex")));
			this.tabControlMain.Text = resources.GetString("tabControlMain.Text");
			this.toolTipButtons.SetToolTip(this.tabControlMain, resources.GetString("tabControlMain.ToolTip"));
			this.tabControlMain.Visible = ((bool)(resources.GetObject("tabControlMain.Visible")));
			this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
			// 
			// Calls
			// 
			this.Calls.AccessibleDescription = ((string)(resources.GetObject("Calls.AccessibleDescription")));
			this.Calls.AccessibleName = ((string)(resources.GetObject("Calls.AccessibleName")));
			this.Calls.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Calls.Anchor")));
			this.Calls.AutoScroll = ((bool)(resources.GetObject("Calls.AutoScroll")));
			this.Calls.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("Calls.AutoScrollMargin")));
			this.Calls.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("Calls.AutoScrollMinSize")));
			this.Calls.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Calls.BackgroundImage")));
			this.Calls.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.groupBoxWE,
																				this.groupBox1,
																				this.groupBoxActive,
																				this.groupBoxWaiting,
																				this.groupBox3});
			this.Calls.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Calls.Dock")));
			this.Calls.Enabled = ((bool)(resources.GetObject("Calls.Enabled")));
			this.Calls.Font = ((System.Drawing.Font)(resources.GetObject("Calls.Font")));
			this.Calls.ImageIndex = ((int)(resources.GetObject("Calls.ImageIndex")));
			this.Calls.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Calls.ImeMode")));
			this.Calls.Location = ((System.Drawing.Point)(resources.GetObject("Calls.Location")));
			this.Calls.Name = "Calls";
			this.Calls.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Calls.RightToLeft")));
			this.Calls.Size = ((System.Drawing.Size)(resources.GetObject("Calls.Size")));
			this.Calls.TabIndex = ((int)(resources.GetObject("Calls.TabIndex")));
			this.Calls.Tag = "TagTabCalls";
			this.Calls.Text = resources.GetString("Calls.Text");
			this.toolTipButtons.SetToolTip(this.Calls, resources.GetString("Calls.ToolTip"));
			this.Calls.ToolTipText = resources.GetString("Calls.ToolTipText");
			this.Calls.Visible = ((bool)(resources.GetObject("Calls.Visible")));
			this.Calls.MouseEnter += new System.EventHandler(this.Calls_MouseEnter);
			// 
			// groupBoxWE
			// 
			this.groupBoxWE.AccessibleDescription = ((string)(resources.GetObject("groupBoxWE.AccessibleDescription")));
			this.groupBoxWE.AccessibleName = ((string)(resources.GetObject("groupBoxWE.AccessibleName")));
			this.groupBoxWE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxWE.Anchor")));
			this.groupBoxWE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxWE.BackgroundImage")));
			this.groupBoxWE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxWE.Dock")));
			this.groupBoxWE.Enabled = ((bool)(resources.GetObject("groupBoxWE.Enabled")));
			this.groupBoxWE.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxWE.Font")));
			this.groupBoxWE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxWE.ImeMode")));
			this.groupBoxWE.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxWE.Location")));
			this.groupBoxWE.Name = "groupBoxWE";
			this.groupBoxWE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxWE.RightToLeft")));
			this.groupBoxWE.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxWE.Size")));
			this.groupBoxWE.TabIndex = ((int)(resources.GetObject("groupBoxWE.TabIndex")));
			this.groupBoxWE.TabStop = false;
			this.groupBoxWE.Text = resources.GetString("groupBoxWE.Text");
			this.toolTipButtons.SetToolTip(this.groupBoxWE, resources.GetString("groupBoxWE.ToolTip"));
			this.groupBoxWE.Visible = ((bool)(resources.GetObject("groupBoxWE.Visible")));
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = ((string)(resources.GetObject("groupBox1.AccessibleDescription")));
			this.groupBox1.AccessibleName = ((string)(resources.GetObject("groupBox1.AccessibleName")));
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
			this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.listSearchRes});
			this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
			this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
			this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
			this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
			this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
			this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
			this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = resources.GetString("groupBox1.Text");
			this.toolTipButtons.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
			this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
			// 
			// listSearchRes
			// 
			this.listSearchRes.AccessibleDescription = ((string)(resources.GetObject("listSearchRes.AccessibleDescription")));
			this.listSearchRes.AccessibleName = ((string)(resources.GetObject("listSearchRes.AccessibleName")));
			this.listSearchRes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listSearchRes.Anchor")));
			this.listSearchRes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listSearchRes.BackgroundImage")));
			this.listSearchRes.ColumnWidth = ((int)(resources.GetObject("listSearchRes.ColumnWidth")));
			this.listSearchRes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listSearchRes.Dock")));
			this.listSearchRes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listSearchRes.Enabled = ((bool)(resources.GetObject("listSearchRes.Enabled")));
			this.listSearchRes.Font = ((System.Drawing.Font)(resources.GetObject("listSearchRes.Font")));
			this.listSearchRes.HilightByBorder = false;
			this.listSearchRes.HorizontalExtent = ((int)(resources.GetObject("listSearchRes.HorizontalExtent")));
			this.listSearchRes.HorizontalScrollbar = ((bool)(resources.GetObject("listSearchRes.HorizontalScrollbar")));
			this.listSearchRes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listSearchRes.ImeMode")));
			this.listSearchRes.IntegralHeight = ((bool)(resources.GetObject("listSearchRes.IntegralHeight")));
			this.listSearchRes.ItemHeight = ((int)(resources.GetObject("listSearchRes.ItemHeight")));
			this.listSearchRes.Location = ((System.Drawing.Point)(resources.GetObject("listSearchRes.Location")));
			this.listSearchRes.Name = "listSearchRes";
			this.listSearchRes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listSearchRes.RightToLeft")));
			this.listSearchRes.ScrollAlwaysVisible = ((bool)(resources.GetObject("listSearchRes.ScrollAlwaysVisible")));
			this.listSearchRes.Size = ((System.Drawing.Size)(resources.GetObject("listSearchRes.Size")));
			this.listSearchRes.TabIndex = ((int)(resources.GetObject("listSearchRes.TabIndex")));
			this.toolTipButtons.SetToolTip(this.listSearchRes, resources.GetString("listSearchRes.ToolTip"));
			this.listSearchRes.Visible = ((bool)(resources.GetObject("listSearchRes.Visible")));
			this.listSearchRes.DoubleClick += new System.EventHandler(this.listSearchRes_DoubleClick);
			this.listSearchRes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listSearchRes_KeyUp);
			// 
			// groupBoxActive
			// 
			this.groupBoxActive.AccessibleDescription = ((string)(resources.GetObject("groupBoxActive.AccessibleDescription")));
			this.groupBoxActive.AccessibleName = ((string)(resources.GetObject("groupBoxActive.AccessibleName")));
			this.groupBoxActive.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxActive.Anchor")));
			this.groupBoxActive.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxActive.BackgroundImage")));
			this.groupBoxActive.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.activeCallsControl1,
																						 this.toolBar1});
			this.groupBoxActive.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxActive.Dock")));
			this.groupBoxActive.Enabled = ((bool)(resources.GetObject("groupBoxActive.Enabled")));
			this.groupBoxActive.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxActive.Font")));
			this.groupBoxActive.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxActive.ImeMode")));
			this.groupBoxActive.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxActive.Location")));
			this.groupBoxActive.Name = "groupBoxActive";
			this.groupBoxActive.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxActive.RightToLeft")));
			this.groupBoxActive.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxActive.Size")));
			this.groupBoxActive.TabIndex = ((int)(resources.GetObject("groupBoxActive.TabIndex")));
			this.groupBoxActive.TabStop = false;
			this.groupBoxActive.Text = resources.GetString("groupBoxActive.Text");
			this.toolTipButtons.SetToolTip(this.groupBoxActive, resources.GetString("groupBoxActive.ToolTip"));
			this.groupBoxActive.Visible = ((bool)(resources.GetObject("groupBoxActive.Visible")));
			// 
			// activeCallsControl1
			// 
			this.activeCallsControl1.AccessibleDescription = ((string)(resources.GetObject("activeCallsControl1.AccessibleDescription")));
			this.activeCallsControl1.AccessibleName = ((string)(resources.GetObject("activeCallsControl1.AccessibleName")));
			this.activeCallsControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("activeCallsControl1.Anchor")));
			this.activeCallsControl1.AutoScroll = ((bool)(resources.GetObject("activeCallsControl1.AutoScroll")));
			this.activeCallsControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("activeCallsControl1.AutoScrollMargin")));
			this.activeCallsControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("activeCallsControl1.AutoScrollMinSize")));
			this.activeCallsControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("activeCallsControl1.BackgroundImage")));
			this.activeCallsControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("activeCallsControl1.Dock")));
			this.activeCallsControl1.Enabled = ((bool)(resources.GetObject("activeCallsControl1.Enabled")));
			this.activeCallsControl1.Font = ((System.Drawing.Font)(resources.GetObject("activeCallsControl1.Font")));
			this.activeCallsControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("activeCallsControl1.ImeMode")));
			this.activeCallsControl1.Location = ((System.Drawing.Point)(resources.GetObject("activeCallsControl1.Location")));
			this.activeCallsControl1.Name = "activeCallsControl1";
			this.activeCallsControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("activeCallsControl1.RightToLeft")));
			this.activeCallsControl1.Size = ((System.Drawing.Size)(resources.GetObject("activeCallsControl1.Size")));
			this.activeCallsControl1.TabIndex = ((int)(resources.GetObject("activeCallsControl1.TabIndex")));
			this.toolTipButtons.SetToolTip(this.activeCallsControl1, resources.GetString("activeCallsControl1.ToolTip"));
			this.activeCallsControl1.Visible = ((bool)(resources.GetObject("activeCallsControl1.Visible")));
			// 
			// toolBar1
			// 
			this.toolBar1.AccessibleDescription = ((string)(resources.GetObject("toolBar1.AccessibleDescription")));
			this.toolBar1.AccessibleName = ((string)(resources.GetObject("toolBar1.AccessibleName")));
			this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar1.Anchor")));
			this.toolBar1.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar1.Appearance")));
			this.toolBar1.AutoSize = ((bool)(resources.GetObject("toolBar1.AutoSize")));
			this.toolBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar1.BackgroundImage")));
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonActiveAccept,
																						this.toolBarButtonActiveClear,
																						this.toolBarButton10,
																						this.toolBarButtonSep11,
																						this.toolBarButtonSep12,
																						this.toolBarButtonSep13,
																						this.toolBarButtonActiveTransfer});
			this.toolBar1.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar1.ButtonSize")));
			this.toolBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar1.Dock")));
			this.toolBar1.DropDownArrows = ((bool)(resources.GetObject("toolBar1.DropDownArrows")));
			this.toolBar1.Enabled = ((bool)(resources.GetObject("toolBar1.Enabled")));
			this.toolBar1.Font = ((System.Drawing.Font)(resources.GetObject("toolBar1.Font")));
			this.toolBar1.ImageList = this.imageList_IconBitmaps;
			this.toolBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar1.ImeMode")));
			this.toolBar1.Location = ((System.Drawing.Point)(resources.GetObject("toolBar1.Location")));
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar1.RightToLeft")));
			this.toolBar1.ShowToolTips = ((bool)(resources.GetObject("toolBar1.ShowToolTips")));
			this.toolBar1.Size = ((System.Drawing.Size)(resources.GetObject("toolBar1.Size")));
			this.toolBar1.TabIndex = ((int)(resources.GetObject("toolBar1.TabIndex")));
			this.toolBar1.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar1.TextAlign")));
			this.toolTipButtons.SetToolTip(this.toolBar1, resources.GetString("toolBar1.ToolTip"));
			this.toolBar1.Visible = ((bool)(resources.GetObject("toolBar1.Visible")));
			this.toolBar1.Wrappable = ((bool)(resources.GetObject("toolBar1.Wrappable")));
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButtonActiveAccept
			// 
			this.toolBarButtonActiveAccept.Enabled = ((bool)(resources.GetObject("toolBarButtonActiveAccept.Enabled")));
			this.toolBarButtonActiveAccept.ImageIndex = ((int)(resources.GetObject("toolBarButtonActiveAccept.ImageIndex")));
			this.toolBarButtonActiveAccept.Tag = "TagActiveAccept";
			this.toolBarButtonActiveAccept.Text = resources.GetString("toolBarButtonActiveAccept.Text");
			this.toolBarButtonActiveAccept.ToolTipText = resources.GetString("toolBarButtonActiveAccept.ToolTipText");
			this.toolBarButtonActiveAccept.Visible = ((bool)(resources.GetObject("toolBarButtonActiveAccept.Visible")));
			// 
			// toolBarButtonActiveClear
			// 
			this.toolBarButtonActiveClear.Enabled = ((bool)(resources.GetObject("toolBarButtonActiveClear.Enabled")));
			this.toolBarButtonActiveClear.ImageIndex = ((int)(resources.GetObject("toolBarButtonActiveClear.ImageIndex")));
			this.toolBarButtonActiveClear.Tag = "TagActiveClear";
			this.toolBarButtonActiveClear.Text = resources.GetString("toolBarButtonActiveClear.Text");
			this.toolBarButtonActiveClear.ToolTipText = resources.GetString("toolBarButtonActiveClear.ToolTipText");
			this.toolBarButtonActiveClear.Visible = ((bool)(resources.GetObject("toolBarButtonActiveClear.Visible")));
			// 
			// toolBarButton10
			// 
			this.toolBarButton10.Enabled = ((bool)(resources.GetObject("toolBarButton10.Enabled")));
			this.toolBarButton10.ImageIndex = ((int)(resources.GetObject("toolBarButton10.ImageIndex")));
			this.toolBarButton10.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton10.Text = resources.GetString("toolBarButton10.Text");
			this.toolBarButton10.ToolTipText = resources.GetString("toolBarButton10.ToolTipText");
			this.toolBarButton10.Visible = ((bool)(resources.GetObject("toolBarButton10.Visible")));
			// 
			// toolBarButtonSep11
			// 
			this.toolBarButtonSep11.Enabled = ((bool)(resources.GetObject("toolBarButtonSep11.Enabled")));
			this.toolBarButtonSep11.ImageIndex = ((int)(resources.GetObject("toolBarButtonSep11.ImageIndex")));
			this.toolBarButtonSep11.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSep11.Tag = "";
			this.toolBarButtonSep11.Text = resources.GetString("toolBarButtonSep11.Text");
			this.toolBarButtonSep11.ToolTipText = resources.GetString("toolBarButtonSep11.ToolTipText");
			this.toolBarButtonSep11.Visible = ((bool)(resources.GetObject("toolBarButtonSep11.Visible")));
			// 
			// toolBarButtonSep12
			// 
			this.toolBarButtonSep12.Enabled = ((bool)(resources.GetObject("toolBarButtonSep12.Enabled")));
			this.toolBarButtonSep12.ImageIndex = ((int)(resources.GetObject("toolBarButtonSep12.ImageIndex")));
			this.toolBarButtonSep12.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSep12.Tag = "";
			this.toolBarButtonSep12.Text = resources.GetString("toolBarButtonSep12.Text");
			this.toolBarButtonSep12.ToolTipText = resources.GetString("toolBarButtonSep12.ToolTipText");
			this.toolBarButtonSep12.Visible = ((bool)(resources.GetObject("toolBarButtonSep12.Visible")));
			// 
			// toolBarButtonSep13
			// 
			this.toolBarButtonSep13.Enabled = ((bool)(resources.GetObject("toolBarButtonSep13.Enabled")));
			this.toolBarButtonSep13.ImageIndex = ((int)(resources.GetObject("toolBarButtonSep13.ImageIndex")));
			this.toolBarButtonSep13.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSep13.Tag = "";
			this.toolBarButtonSep13.Text = resources.GetString("toolBarButtonSep13.Text");
			this.toolBarButtonSep13.ToolTipText = resources.GetString("toolBarButtonSep13.ToolTipText");
			this.toolBarButtonSep13.Visible = ((bool)(resources.GetObject("toolBarButtonSep13.Visible")));
			// 
			// toolBarButtonActiveTransfer
			// 
			this.toolBarButtonActiveTransfer.Enabled = ((bool)(resources.GetObject("toolBarButtonActiveTransfer.Enabled")));
			this.toolBarButtonActiveTransfer.ImageIndex = ((int)(resources.GetObject("toolBarButtonActiveTransfer.ImageIndex")));
			this.toolBarButtonActiveTransfer.Tag = "TagActiveTransfer";
			this.toolBarButtonActiveTransfer.Text = resources.GetString("toolBarButtonActiveTransfer.Text");
			this.toolBarButtonActiveTransfer.ToolTipText = resources.GetString("toolBarButtonActiveTransfer.ToolTipText");
			this.toolBarButtonActiveTransfer.Visible = ((bool)(resources.GetObject("toolBarButtonActiveTransfer.Visible")));
			// 
			// groupBoxWaiting
			// 
			this.groupBoxWaiting.AccessibleDescription = ((string)(resources.GetObject("groupBoxWaiting.AccessibleDescription")));
			this.groupBoxWaiting.AccessibleName = ((string)(resources.GetObject("groupBoxWaiting.AccessibleName")));
			this.groupBoxWaiting.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxWaiting.Anchor")));
			this.groupBoxWaiting.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxWaiting.BackgroundImage")));
			this.groupBoxWaiting.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.inCallsControl1,
																						  this.toolBar2});
			this.groupBoxWaiting.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxWaiting.Dock")));
			this.groupBoxWaiting.Enabled = ((bool)(resources.GetObject("groupBoxWaiting.Enabled")));
			this.groupBoxWaiting.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxWaiting.Font")));
			this.groupBoxWaiting.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxWaiting.ImeMode")));
			this.groupBoxWaiting.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxWaiting.Location")));
			this.groupBoxWaiting.Name = "groupBoxWaiting";
			this.groupBoxWaiting.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxWaiting.RightToLeft")));
			this.groupBoxWaiting.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxWaiting.Size")));
			this.groupBoxWaiting.TabIndex = ((int)(resources.GetObject("groupBoxWaiting.TabIndex")));
			this.groupBoxWaiting.TabStop = false;
			this.groupBoxWaiting.Text = resources.GetString("groupBoxWaiting.Text");
			this.toolTipButtons.SetToolTip(this.groupBoxWaiting, resources.GetString("groupBoxWaiting.ToolTip"));
			this.groupBoxWaiting.Visible = ((bool)(resources.GetObject("groupBoxWaiting.Visible")));
			// 
			// inCallsControl1
			// 
			this.inCallsControl1.AccessibleDescription = ((string)(resources.GetObject("inCallsControl1.AccessibleDescription")));
			this.inCallsControl1.AccessibleName = ((string)(resources.GetObject("inCallsControl1.AccessibleName")));
			this.inCallsControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("inCallsControl1.Anchor")));
			this.inCallsControl1.AutoScroll = ((bool)(resources.GetObject("inCallsControl1.AutoScroll")));
			this.inCallsControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("inCallsControl1.AutoScrollMargin")));
			this.inCallsControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("inCallsControl1.AutoScrollMinSize")));
			this.inCallsControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("inCallsControl1.BackgroundImage")));
			this.inCallsControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("inCallsControl1.Dock")));
			this.inCallsControl1.Enabled = ((bool)(resources.GetObject("inCallsControl1.Enabled")));
			this.inCallsControl1.Font = ((System.Drawing.Font)(resources.GetObject("inCallsControl1.Font")));
			this.inCallsControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("inCallsControl1.ImeMode")));
			this.inCallsControl1.Location = ((System.Drawing.Point)(resources.GetObject("inCallsControl1.Location")));
			this.inCallsControl1.Name = "inCallsControl1";
			this.inCallsControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("inCallsControl1.RightToLeft")));
			this.inCallsControl1.Size = ((System.Drawing.Size)(resources.GetObject("inCallsControl1.Size")));
			this.inCallsControl1.TabIndex = ((int)(resources.GetObject("inCallsControl1.TabIndex")));
			this.toolTipButtons.SetToolTip(this.inCallsControl1, resources.GetString("inCallsControl1.ToolTip"));
			this.inCallsControl1.Visible = ((bool)(resources.GetObject("inCallsControl1.Visible")));
			// 
			// toolBar2
			// 
			this.toolBar2.AccessibleDescription = ((string)(resources.GetObject("toolBar2.AccessibleDescription")));
			this.toolBar2.AccessibleName = ((string)(resources.GetObject("toolBar2.AccessibleName")));
			this.toolBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar2.Anchor")));
			this.toolBar2.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar2.Appearance")));
			this.toolBar2.AutoSize = ((bool)(resources.GetObject("toolBar2.AutoSize")));
			this.toolBar2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar2.BackgroundImage")));
			this.toolBar2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonInCallsAccept,
																						this.toolBarButtonInDiversion});
			this.toolBar2.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar2.ButtonSize")));
			this.toolBar2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar2.Dock")));
			this.toolBar2.DropDownArrows = ((bool)(resources.GetObject("toolBar2.DropDownArrows")));
			this.toolBar2.Enabled = ((bool)(resources.GetObject("toolBar2.Enabled")));
			this.toolBar2.Font = ((System.Drawing.Font)(resources.GetObject("toolBar2.Font")));
			this.toolBar2.ImageList = this.imageList_IconBitmaps;
			this.toolBar2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar2.ImeMode")));
			this.toolBar2.Location = ((System.Drawing.Point)(resources.GetObject("toolBar2.Location")));
			this.toolBar2.Name = "toolBar2";
			this.toolBar2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar2.RightToLeft")));
			this.toolBar2.ShowToolTips = ((bool)(resources.GetObject("toolBar2.ShowToolTips")));
			this.toolBar2.Size = ((System.Drawing.Size)(resources.GetObject("toolBar2.Size")));
			this.toolBar2.TabIndex = ((int)(resources.GetObject("toolBar2.TabIndex")));
			this.toolBar2.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar2.TextAlign")));
			this.toolTipButtons.SetToolTip(this.toolBar2, resources.GetString("toolBar2.ToolTip"));
			this.toolBar2.Visible = ((bool)(resources.GetObject("toolBar2.Visible")));
			this.toolBar2.Wrappable = ((bool)(resources.GetObject("toolBar2.Wrappable")));
			this.toolBar2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar2_ButtonClick);
			// 
			// toolBarButtonInCallsAccept
			// 
			this.toolBarButtonInCallsAccept.Enabled = ((bool)(resources.GetObject("toolBarButtonInCallsAccept.Enabled")));
			this.toolBarButtonInCallsAccept.ImageIndex = ((int)(resources.GetObject("toolBarButtonInCallsAccept.ImageIndex")));
			this.toolBarButtonInCallsAccept.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonInCallsAccept.Tag = "";
			this.toolBarButtonInCallsAccept.Text = resources.GetString("toolBarButtonInCallsAccept.Text");
			this.toolBarButtonInCallsAccept.ToolTipText = resources.GetString("toolBarButtonInCallsAccept.ToolTipText");
			this.toolBarButtonInCallsAccept.Visible = ((bool)(resources.GetObject("toolBarButtonInCallsAccept.Visible")));
			// 
			// toolBarButtonInDiversion
			// 
			this.toolBarButtonInDiversion.Enabled = ((bool)(resources.GetObject("toolBarButtonInDiversion.Enabled")));
			this.toolBarButtonInDiversion.ImageIndex = ((int)(resources.GetObject("toolBarButtonInDiversion.ImageIndex")));
			this.toolBarButtonInDiversion.Tag = "TagButtonDiversion";
			this.toolBarButtonInDiversion.Text = resources.GetString("toolBarButtonInDiversion.Text");
			this.toolBarButtonInDiversion.ToolTipText = resources.GetString("toolBarButtonInDiversion.ToolTipText");
			this.toolBarButtonInDiversion.Visible = ((bool)(resources.GetObject("toolBarButtonInDiversion.Visible")));
			// 
			// groupBox3
			// 
			this.groupBox3.AccessibleDescription = ((string)(resources.GetObject("groupBox3.AccessibleDescription")));
			this.groupBox3.AccessibleName = ((string)(resources.GetObject("groupBox3.AccessibleName")));
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox3.Anchor")));
			this.groupBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox3.BackgroundImage")));
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.toolBar3,
																					this.textBoxOutNumber,
																					this.label11});
			this.groupBox3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox3.Dock")));
			this.groupBox3.Enabled = ((bool)(resources.GetObject("groupBox3.Enabled")));
			this.groupBox3.Font = ((System.Drawing.Font)(resources.GetObject("groupBox3.Font")));
			this.groupBox3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox3.ImeMode")));
			this.groupBox3.Location = ((System.Drawing.Point)(resources.GetObject("groupBox3.Location")));
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox3.RightToLeft")));
			this.groupBox3.Size = ((System.Drawing.Size)(resources.GetObject("groupBox3.Size")));
			this.groupBox3.TabIndex = ((int)(resources.GetObject("groupBox3.TabIndex")));
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = resources.GetString("groupBox3.Text");
			this.toolTipButtons.SetToolTip(this.groupBox3, resources.GetString("groupBox3.ToolTip"));
			this.groupBox3.Visible = ((bool)(resources.GetObject("groupBox3.Visible")));
			// 
			// toolBar3
			// 
			this.toolBar3.AccessibleDescription = ((string)(resources.GetObject("toolBar3.AccessibleDescription")));
			this.toolBar3.AccessibleName = ((string)(resources.GetObject("toolBar3.AccessibleName")));
			this.toolBar3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar3.Anchor")));
			this.toolBar3.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar3.Appearance")));
			this.toolBar3.AutoSize = ((bool)(resources.GetObject("toolBar3.AutoSize")));
			this.toolBar3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar3.BackgroundImage")));
			this.toolBar3.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonOutgoingCall,
																						this.toolBarButton1,
																						this.toolBarButton2,
																						this.toolBarButtonUserDest,
																						this.toolBarButtonAddressBook,
																						this.toolBarButtonRedial,
																						this.toolBarButton11,
																						this.toolBarButton12,
																						this.toolBarButtonEnd});
			this.toolBar3.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar3.ButtonSize")));
			this.toolBar3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar3.Dock")));
			this.toolBar3.DropDownArrows = ((bool)(resources.GetObject("toolBar3.DropDownArrows")));
			this.toolBar3.Enabled = ((bool)(resources.GetObject("toolBar3.Enabled")));
			this.toolBar3.Font = ((System.Drawing.Font)(resources.GetObject("toolBar3.Font")));
			this.toolBar3.ImageList = this.imageList_IconBitmaps;
			this.toolBar3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar3.ImeMode")));
			this.toolBar3.Location = ((System.Drawing.Point)(resources.GetObject("toolBar3.Location")));
			this.toolBar3.Name = "toolBar3";
			this.toolBar3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar3.RightToLeft")));
			this.toolBar3.ShowToolTips = ((bool)(resources.GetObject("toolBar3.ShowToolTips")));
			this.toolBar3.Size = ((System.Drawing.Size)(resources.GetObject("toolBar3.Size")));
			this.toolBar3.TabIndex = ((int)(resources.GetObject("toolBar3.TabIndex")));
			this.toolBar3.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar3.TextAlign")));
			this.toolTipButtons.SetToolTip(this.toolBar3, resources.GetString("toolBar3.ToolTip"));
			this.toolBar3.Visible = ((bool)(resources.GetObject("toolBar3.Visible")));
			this.toolBar3.Wrappable = ((bool)(resources.GetObject("toolBar3.Wrappable")));
			this.toolBar3.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar3_ButtonClick);
			// 
			// toolBarButtonOutgoingCall
			// 
			this.toolBarButtonOutgoingCall.Enabled = ((bool)(resources.GetObject("toolBarButtonOutgoingCall.Enabled")));
			this.toolBarButtonOutgoingCall.ImageIndex = ((int)(resources.GetObject("toolBarButtonOutgoingCall.ImageIndex")));
			this.toolBarButtonOutgoingCall.Tag = "TagOutgoingCall";
			this.toolBarButtonOutgoingCall.Text = resources.GetString("toolBarButtonOutgoingCall.Text");
			this.toolBarButtonOutgoingCall.ToolTipText = resources.GetString("toolBarButtonOutgoingCall.ToolTipText");
			this.toolBarButtonOutgoingCall.Visible = ((bool)(resources.GetObject("toolBarButtonOutgoingCall.Visible")));
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Enabled = ((bool)(resources.GetObject("toolBarButton1.Enabled")));
			this.toolBarButton1.ImageIndex = ((int)(resources.GetObject("toolBarButton1.ImageIndex")));
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton1.Text = resources.GetString("toolBarButton1.Text");
			this.toolBarButton1.ToolTipText = resources.GetString("toolBarButton1.ToolTipText");
			this.toolBarButton1.Visible = ((bool)(resources.GetObject("toolBarButton1.Visible")));
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Enabled = ((bool)(resources.GetObject("toolBarButton2.Enabled")));
			this.toolBarButton2.ImageIndex = ((int)(resources.GetObject("toolBarButton2.ImageIndex")));
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton2.Text = resources.GetString("toolBarButton2.Text");
			this.toolBarButton2.ToolTipText = resources.GetString("toolBarButton2.ToolTipText");
			this.toolBarButton2.Visible = ((bool)(resources.GetObject("toolBarButton2.Visible")));
			// 
			// toolBarButtonUserDest
			// 
			this.toolBarButtonUserDest.Enabled = ((bool)(resources.GetObject("toolBarButtonUserDest.Enabled")));
			this.toolBarButtonUserDest.ImageIndex = ((int)(resources.GetObject("toolBarButtonUserDest.ImageIndex")));
			this.toolBarButtonUserDest.Tag = "TagOutgoingUserDest";
			this.toolBarButtonUserDest.Text = resources.GetString("toolBarButtonUserDest.Text");
			this.toolBarButtonUserDest.ToolTipText = resources.GetString("toolBarButtonUserDest.ToolTipText");
			this.toolBarButtonUserDest.Visible = ((bool)(resources.GetObject("toolBarButtonUserDest.Visible")));
			// 
			// toolBarButtonAddressBook
			// 
			this.toolBarButtonAddressBook.Enabled = ((bool)(resources.GetObject("toolBarButtonAddressBook.Enabled")));
			this.toolBarButtonAddressBook.ImageIndex = ((int)(resources.GetObject("toolBarButtonAddressBook.ImageIndex")));
			this.toolBarButtonAddressBook.Tag = "TagOutgoingAddressBook";
			this.toolBarButtonAddressBook.Text = resources.GetString("toolBarButtonAddressBook.Text");
			this.toolBarButtonAddressBook.ToolTipText = resources.GetString("toolBarButtonAddressBook.ToolTipText");
			this.toolBarButtonAddressBook.Visible = ((bool)(resources.GetObject("toolBarButtonAddressBook.Visible")));
			// 
			// toolBarButtonRedial
			// 
			this.toolBarButtonRedial.Enabled = ((bool)(resources.GetObject("toolBarButtonRedial.Enabled")));
			this.toolBarButtonRedial.ImageIndex = ((int)(resources.GetObject("toolBarButtonRedial.ImageIndex")));
			this.toolBarButtonRedial.Tag = "TagOutgoingRedial";
			this.toolBarButtonRedial.Text = resources.GetString("toolBarButtonRedial.Text");
			this.toolBarButtonRedial.ToolTipText = resources.GetString("toolBarButtonRedial.ToolTipText");
			this.toolBarButtonRedial.Visible = ((bool)(resources.GetObject("toolBarButtonRedial.Visible")));
			// 
			// toolBarButton11
			// 
			this.toolBarButton11.Enabled = ((bool)(resources.GetObject("toolBarButton11.Enabled")));
			this.toolBarButton11.ImageIndex = ((int)(resources.GetObject("toolBarButton11.ImageIndex")));
			this.toolBarButton11.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton11.Text = resources.GetString("toolBarButton11.Text");
			this.toolBarButton11.ToolTipText = resources.GetString("toolBarButton11.ToolTipText");
			this.toolBarButton11.Visible = ((bool)(resources.GetObject("toolBarButton11.Visible")));
			// 
			// toolBarButton12
			// 
			this.toolBarButton12.Enabled = ((bool)(resources.GetObject("toolBarButton12.Enabled")));
			this.toolBarButton12.ImageIndex = ((int)(resources.GetObject("toolBarButton12.ImageIndex")));
			this.toolBarButton12.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton12.Text = resources.GetString("toolBarButton12.Text");
			this.toolBarButton12.ToolTipText = resources.GetString("toolBarButton12.ToolTipText");
			this.toolBarButton12.Visible = ((bool)(resources.GetObject("toolBarButton12.Visible")));
			// 
			// toolBarButtonEnd
			// 
			this.toolBarButtonEnd.Enabled = ((bool)(resources.GetObject("toolBarButtonEnd.Enabled")));
			this.toolBarButtonEnd.ImageIndex = ((int)(resources.GetObject("toolBarButtonEnd.ImageIndex")));
			this.toolBarButtonEnd.Tag = "TagOutgoingEnd";
			this.toolBarButtonEnd.Text = resources.GetString("toolBarButtonEnd.Text");
			this.toolBarButtonEnd.ToolTipText = resources.GetString("toolBarButtonEnd.ToolTipText");
			this.toolBarButtonEnd.Visible = ((bool)(resources.GetObject("toolBarButtonEnd.Visible")));
			// 
			// textBoxOutNumber
			// 
			this.textBoxOutNumber.AccessibleDescription = ((string)(resources.GetObject("textBoxOutNumber.AccessibleDescription")));
			this.textBoxOutNumber.AccessibleName = ((string)(resources.GetObject("textBoxOutNumber.AccessibleName")));
			this.textBoxOutNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxOutNumber.Anchor")));
			this.textBoxOutNumber.AutoSize = ((bool)(resources.GetObject("textBoxOutNumber.AutoSize")));
			this.textBoxOutNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxOutNumber.BackgroundImage")));
			this.textBoxOutNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxOutNumber.Dock")));
			this.textBoxOutNumber.Enabled = ((bool)(resources.GetObject("textBoxOutNumber.Enabled")));
			this.textBoxOutNumber.Font = ((System.Drawing.Font)(resources.GetObject("textBoxOutNumber.Font")));
			this.textBoxOutNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxOutNumber.ImeMode")));
			this.textBoxOutNumber.Location = ((System.Drawing.Point)(resources.GetObject("textBoxOutNumber.Location")));
			this.textBoxOutNumber.MaxLength = ((int)(resources.GetObject("textBoxOutNumber.MaxLength")));
			this.textBoxOutNumber.Multiline = ((bool)(resources.GetObject("textBoxOutNumber.Multiline")));
			this.textBoxOutNumber.Name = "textBoxOutNumber";
			this.textBoxOutNumber.PasswordChar = ((char)(resources.GetObject("textBoxOutNumber.PasswordChar")));
			this.textBoxOutNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxOutNumber.RightToLeft")));
			this.textBoxOutNumber.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxOutNumber.ScrollBars")));
			this.textBoxOutNumber.Size = ((System.Drawing.Size)(resources.GetObject("textBoxOutNumber.Size")));
			this.textBoxOutNumber.TabIndex = ((int)(resources.GetObject("textBoxOutNumber.TabIndex")));
			this.textBoxOutNumber.Text = resources.GetString("textBoxOutNumber.Text");
			this.textBoxOutNumber.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxOutNumber.TextAlign")));
			this.toolTipButtons.SetToolTip(this.textBoxOutNumber, resources.GetString("textBoxOutNumber.ToolTip"));
			this.textBoxOutNumber.Visible = ((bool)(resources.GetObject("textBoxOutNumber.Visible")));
			this.textBoxOutNumber.WordWrap = ((bool)(resources.GetObject("textBoxOutNumber.WordWrap")));
			this.textBoxOutNumber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxOutNumber_KeyUp);
			this.textBoxOutNumber.TextChanged += new System.EventHandler(this.textBoxOutNumber_TextChanged);
			// 
			// label11
			// 
			this.label11.AccessibleDescription = ((string)(resources.GetObject("label11.AccessibleDescription")));
			this.label11.AccessibleName = ((string)(resources.GetObject("label11.AccessibleName")));
			this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label11.Anchor")));
			this.label11.AutoSize = ((bool)(resources.GetObject("label11.AutoSize")));
			this.label11.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label11.Dock")));
			this.label11.Enabled = ((bool)(resources.GetObject("label11.Enabled")));
			this.label11.Font = ((System.Drawing.Font)(resources.GetObject("label11.Font")));
			this.label11.Image = ((System.Drawing.Image)(resources.GetObject("label11.Image")));
			this.label11.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label11.ImageAlign")));
			this.label11.ImageIndex = ((int)(resources.GetObject("label11.ImageIndex")));
			this.label11.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label11.ImeMode")));
			this.label11.Location = ((System.Drawing.Point)(resources.GetObject("label11.Location")));
			this.label11.Name = "label11";
			this.label11.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label11.RightToLeft")));
			this.label11.Size = ((System.Drawing.Size)(resources.GetObject("label11.Size")));
			this.label11.TabIndex = ((int)(resources.GetObject("label11.TabIndex")));
			this.label11.Text = resources.GetString("label11.Text");
			this.label11.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label11.TextAlign")));
			this.toolTipButtons.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
			this.label11.Visible = ((bool)(resources.GetObject("label11.Visible")));
			// 
			// Journal
			// 
			this.Journal.AccessibleDescription = ((string)(resources.GetObject("Journal.AccessibleDescription")));
			this.Journal.AccessibleName = ((string)(resources.GetObject("Journal.AccessibleName")));
			this.Journal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Journal.Anchor")));
			this.Journal.AutoScroll = ((bool)(resources.GetObject("Journal.AutoScroll")));
			this.Journal.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("Journal.AutoScrollMargin")));
			this.Journal.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("Journal.AutoScrollMinSize")));
			this.Journal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Journal.BackgroundImage")));
			this.Journal.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.groupBoxJournal});
			this.Journal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Journal.Dock")));
			this.Journal.Enabled = ((bool)(resources.GetObject("Journal.Enabled")));
			this.Journal.Font = ((System.Drawing.Font)(resources.GetObject("Journal.Font")));
			this.Journal.ImageIndex = ((int)(resources.GetObject("Journal.ImageIndex")));
			this.Journal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Journal.ImeMode")));
			this.Journal.Location = ((System.Drawing.Point)(resources.GetObject("Journal.Location")));
			this.Journal.Name = "Journal";
			this.Journal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Journal.RightToLeft")));
			this.Journal.Size = ((System.Drawing.Size)(resources.GetObject("Journal.Size")));
			this.Journal.TabIndex = ((int)(resources.GetObject("Journal.TabIndex")));
			this.Journal.Tag = "TagTabJournal";
			this.Journal.Text = resources.GetString("Journal.Text");
			this.toolTipButtons.SetToolTip(this.Journal, resources.GetString("Journal.ToolTip"));
			this.Journal.ToolTipText = resources.GetString("Journal.ToolTipText");
			this.Journal.Visible = ((bool)(resources.GetObject("Journal.Visible")));
			// 
			// groupBoxJournal
			// 
			this.groupBoxJournal.AccessibleDescription = ((string)(resources.GetObject("groupBoxJournal.AccessibleDescription")));
			this.groupBoxJournal.AccessibleName = ((string)(resources.GetObject("groupBoxJournal.AccessibleName")));
			this.groupBoxJournal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxJournal.Anchor")));
			this.groupBoxJournal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxJournal.BackgroundImage")));
			this.groupBoxJournal.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.journalControl1,
																						  this.toolBarJournal});
			this.groupBoxJournal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxJournal.Dock")));
			this.groupBoxJournal.Enabled = ((bool)(resources.GetObject("groupBoxJournal.Enabled")));
			this.groupBoxJournal.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxJournal.Font")));
			this.groupBoxJournal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxJournal.ImeMode")));
			this.groupBoxJournal.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxJournal.Location")));
			this.groupBoxJournal.Name = "groupBoxJournal";
			this.groupBoxJournal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxJournal.RightToLeft")));
			this.groupBoxJournal.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxJournal.Size")));
			this.groupBoxJournal.TabIndex = ((int)(resources.GetObject("groupBoxJournal.TabIndex")));
			this.groupBoxJournal.TabStop = false;
			this.groupBoxJournal.Text = resources.GetString("groupBoxJournal.Text");
			this.toolTipButtons.SetToolTip(this.groupBoxJournal, resources.GetString("groupBoxJournal.ToolTip"));
			this.groupBoxJournal.Visible = ((bool)(resources.GetObject("groupBoxJournal.Visible")));
			// 
			// journalControl1
			// 
			this.journalControl1.AccessibleDescription = ((string)(resources.GetObject("journalControl1.AccessibleDescription")));
			this.journalControl1.AccessibleName = ((string)(resources.GetObject("journalControl1.AccessibleName")));
			this.journalControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("journalControl1.Anchor")));
			this.journalControl1.AutoScroll = ((bool)(resources.GetObject("journalControl1.AutoScroll")));
			this.journalControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("journalControl1.AutoScrollMargin")));
			this.journalControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("journalControl1.AutoScrollMinSize")));
			this.journalControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("journalControl1.BackgroundImage")));
			this.journalControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("journalControl1.Dock")));
			this.journalControl1.Enabled = ((bool)(resources.GetObject("journalControl1.Enabled")));
			this.journalControl1.Font = ((System.Drawing.Font)(resources.GetObject("journalControl1.Font")));
			this.journalControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("journalControl1.ImeMode")));
			this.journalControl1.Location = ((System.Drawing.Point)(resources.GetObject("journalControl1.Location")));
			this.journalControl1.Name = "journalControl1";
			this.journalControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("journalControl1.RightToLeft")));
			this.journalControl1.Size = ((System.Drawing.Size)(resources.GetObject("journalControl1.Size")));
			this.journalControl1.TabIndex = ((int)(resources.GetObject("journalControl1.TabIndex")));
			this.toolTipButtons.SetToolTip(this.journalControl1, resources.GetString("journalControl1.ToolTip"));
			this.journalControl1.Visible = ((bool)(resources.GetObject("journalControl1.Visible")));
			// 
			// toolBarJournal
			// 
			this.toolBarJournal.AccessibleDescription = ((string)(resources.GetObject("toolBarJournal.AccessibleDescription")));
			this.toolBarJournal.AccessibleName = ((string)(resources.GetObject("toolBarJournal.AccessibleName")));
			this.toolBarJournal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarJournal.Anchor")));
			this.toolBarJournal.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarJournal.Appearance")));
			this.toolBarJournal.AutoSize = ((bool)(resources.GetObject("toolBarJournal.AutoSize")));
			this.toolBarJournal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarJournal.BackgroundImage")));
			this.toolBarJournal.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							  this.toolBarButtonJournalDial});
			this.toolBarJournal.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarJournal.ButtonSize")));
			this.toolBarJournal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarJournal.Dock")));
			this.toolBarJournal.DropDownArrows = ((bool)(resources.GetObject("toolBarJournal.DropDownArrows")));
			this.toolBarJournal.Enabled = ((bool)(resources.GetObject("toolBarJournal.Enabled")));
			this.toolBarJournal.Font = ((System.Drawing.Font)(resources.GetObject("toolBarJournal.Font")));
			this.toolBarJournal.ImageList = this.imageList_IconBitmaps;
			this.toolBarJournal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarJournal.ImeMode")));
			this.toolBarJournal.Location = ((System.Drawing.Point)(resources.GetObject("toolBarJournal.Location")));
			this.toolBarJournal.Name = "toolBarJournal";
			this.toolBarJournal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarJournal.RightToLeft")));
			this.toolBarJournal.ShowToolTips = ((bool)(resources.GetObject("toolBarJournal.ShowToolTips")));
			this.toolBarJournal.Size = ((System.Drawing.Size)(resources.GetObject("toolBarJournal.Size")));
			this.toolBarJournal.TabIndex = ((int)(resources.GetObject("toolBarJournal.TabIndex")));
			this.toolBarJournal.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarJournal.TextAlign")));
			this.toolTipButtons.SetToolTip(this.toolBarJournal, resources.GetString("toolBarJournal.ToolTip"));
			this.toolBarJournal.Visible = ((bool)(resources.GetObject("toolBarJournal.Visible")));
			this.toolBarJournal.Wrappable = ((bool)(resources.GetObject("toolBarJournal.Wrappable")));
			this.toolBarJournal.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarJournal_ButtonClick);
			// 
			// toolBarButtonJournalDial
			// 
			this.toolBarButtonJournalDial.Enabled = ((bool)(resources.GetObject("toolBarButtonJournalDial.Enabled")));
			this.toolBarButtonJournalDial.ImageIndex = ((int)(resources.GetObject("toolBarButtonJournalDial.ImageIndex")));
			this.toolBarButtonJournalDial.Tag = "TagJournalDial";
			this.toolBarButtonJournalDial.Text = resources.GetString("toolBarButtonJournalDial.Text");
			this.toolBarButtonJournalDial.ToolTipText = resources.GetString("toolBarButtonJournalDial.ToolTipText");
			this.toolBarButtonJournalDial.Visible = ((bool)(resources.GetObject("toolBarButtonJournalDial.Visible")));
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItemHelp});
			this.mainMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu1.RightToLeft")));
			// 
			// menuItem1
			// 
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemConfig,
																					  this.menuItemExit});
			this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			// 
			// menuItemConfig
			// 
			this.menuItemConfig.Enabled = ((bool)(resources.GetObject("menuItemConfig.Enabled")));
			this.menuItemConfig.Index = 0;
			this.menuItemConfig.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemConfig.Shortcut")));
			this.menuItemConfig.ShowShortcut = ((bool)(resources.GetObject("menuItemConfig.ShowShortcut")));
			this.menuItemConfig.Text = resources.GetString("menuItemConfig.Text");
			this.menuItemConfig.Visible = ((bool)(resources.GetObject("menuItemConfig.Visible")));
			this.menuItemConfig.Click += new System.EventHandler(this.menuItemConfig_Click_1);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Enabled = ((bool)(resources.GetObject("menuItemExit.Enabled")));
			this.menuItemExit.Index = 1;
			this.menuItemExit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemExit.Shortcut")));
			this.menuItemExit.ShowShortcut = ((bool)(resources.GetObject("menuItemExit.ShowShortcut")));
			this.menuItemExit.Text = resources.GetString("menuItemExit.Text");
			this.menuItemExit.Visible = ((bool)(resources.GetObject("menuItemExit.Visible")));
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemOptions,
																					  this.menuItem3,
																					  this.menuItemInfo});
			this.menuItem2.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem2.Shortcut")));
			this.menuItem2.ShowShortcut = ((bool)(resources.GetObject("menuItem2.ShowShortcut")));
			this.menuItem2.Text = resources.GetString("menuItem2.Text");
			this.menuItem2.Visible = ((bool)(resources.GetObject("menuItem2.Visible")));
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Enabled = ((bool)(resources.GetObject("menuItemOptions.Enabled")));
			this.menuItemOptions.Index = 0;
			this.menuItemOptions.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptions.Shortcut")));
			this.menuItemOptions.ShowShortcut = ((bool)(resources.GetObject("menuItemOptions.ShowShortcut")));
			this.menuItemOptions.Text = resources.GetString("menuItemOptions.Text");
			this.menuItemOptions.Visible = ((bool)(resources.GetObject("menuItemOptions.Visible")));
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Index = 1;
			this.menuItem3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem3.Shortcut")));
			this.menuItem3.ShowShortcut = ((bool)(resources.GetObject("menuItem3.ShowShortcut")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			// 
			// menuItemInfo
			// 
			this.menuItemInfo.Enabled = ((bool)(resources.GetObject("menuItemInfo.Enabled")));
			this.menuItemInfo.Index = 2;
			this.menuItemInfo.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemInfo.Shortcut")));
			this.menuItemInfo.ShowShortcut = ((bool)(resources.GetObject("menuItemInfo.ShowShortcut")));
			this.menuItemInfo.Text = resources.GetString("menuItemInfo.Text");
			this.menuItemInfo.Visible = ((bool)(resources.GetObject("menuItemInfo.Visible")));
			this.menuItemInfo.Click += new System.EventHandler(this.menuItemInfo_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Enabled = ((bool)(resources.GetObject("menuItemHelp.Enabled")));
			this.menuItemHelp.Index = 2;
			this.menuItemHelp.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemHelp.Shortcut")));
			this.menuItemHelp.ShowShortcut = ((bool)(resources.GetObject("menuItemHelp.ShowShortcut")));
			this.menuItemHelp.Text = resources.GetString("menuItemHelp.Text");
			this.menuItemHelp.Visible = ((bool)(resources.GetObject("menuItemHelp.Visible")));
			this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Enabled = ((bool)(resources.GetObject("toolBarButton3.Enabled")));
			this.toolBarButton3.ImageIndex = ((int)(resources.GetObject("toolBarButton3.ImageIndex")));
			this.toolBarButton3.Tag = "TagActiveAccept";
			this.toolBarButton3.Text = resources.GetString("toolBarButton3.Text");
			this.toolBarButton3.ToolTipText = resources.GetString("toolBarButton3.ToolTipText");
			this.toolBarButton3.Visible = ((bool)(resources.GetObject("toolBarButton3.Visible")));
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Enabled = ((bool)(resources.GetObject("toolBarButton4.Enabled")));
			this.toolBarButton4.ImageIndex = ((int)(resources.GetObject("toolBarButton4.ImageIndex")));
			this.toolBarButton4.Tag = "TagActiveClear";
			this.toolBarButton4.Text = resources.GetString("toolBarButton4.Text");
			this.toolBarButton4.ToolTipText = resources.GetString("toolBarButton4.ToolTipText");
			this.toolBarButton4.Visible = ((bool)(resources.GetObject("toolBarButton4.Visible")));
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Enabled = ((bool)(resources.GetObject("toolBarButton5.Enabled")));
			this.toolBarButton5.ImageIndex = ((int)(resources.GetObject("toolBarButton5.ImageIndex")));
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton5.Text = resources.GetString("toolBarButton5.Text");
			this.toolBarButton5.ToolTipText = resources.GetString("toolBarButton5.ToolTipText");
			this.toolBarButton5.Visible = ((bool)(resources.GetObject("toolBarButton5.Visible")));
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Enabled = ((bool)(resources.GetObject("toolBarButton6.Enabled")));
			this.toolBarButton6.ImageIndex = ((int)(resources.GetObject("toolBarButton6.ImageIndex")));
			this.toolBarButton6.Tag = "TagActiveUserRedirect";
			this.toolBarButton6.Text = resources.GetString("toolBarButton6.Text");
			this.toolBarButton6.ToolTipText = resources.GetString("toolBarButton6.ToolTipText");
			this.toolBarButton6.Visible = ((bool)(resources.GetObject("toolBarButton6.Visible")));
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.Enabled = ((bool)(resources.GetObject("toolBarButton7.Enabled")));
			this.toolBarButton7.ImageIndex = ((int)(resources.GetObject("toolBarButton7.ImageIndex")));
			this.toolBarButton7.Tag = "TagActiveABRedirect";
			this.toolBarButton7.Text = resources.GetString("toolBarButton7.Text");
			this.toolBarButton7.ToolTipText = resources.GetString("toolBarButton7.ToolTipText");
			this.toolBarButton7.Visible = ((bool)(resources.GetObject("toolBarButton7.Visible")));
			// 
			// toolBarButton8
			// 
			this.toolBarButton8.Enabled = ((bool)(resources.GetObject("toolBarButton8.Enabled")));
			this.toolBarButton8.ImageIndex = ((int)(resources.GetObject("toolBarButton8.ImageIndex")));
			this.toolBarButton8.Tag = "TagActiveRedialRedirect";
			this.toolBarButton8.Text = resources.GetString("toolBarButton8.Text");
			this.toolBarButton8.ToolTipText = resources.GetString("toolBarButton8.ToolTipText");
			this.toolBarButton8.Visible = ((bool)(resources.GetObject("toolBarButton8.Visible")));
			// 
			// toolBarButton9
			// 
			this.toolBarButton9.Enabled = ((bool)(resources.GetObject("toolBarButton9.Enabled")));
			this.toolBarButton9.ImageIndex = ((int)(resources.GetObject("toolBarButton9.ImageIndex")));
			this.toolBarButton9.Tag = "TagActiveTransfer";
			this.toolBarButton9.Text = resources.GetString("toolBarButton9.Text");
			this.toolBarButton9.ToolTipText = resources.GetString("toolBarButton9.ToolTipText");
			this.toolBarButton9.Visible = ((bool)(resources.GetObject("toolBarButton9.Visible")));
			// 
			// timerLic
			// 
			this.timerLic.Interval = 1800000;
			this.timerLic.Tick += new System.EventHandler(this.timerLic_Tick);
			// 
			// timerEcho
			// 
			this.timerEcho.Interval = 6000;
			this.timerEcho.Tick += new System.EventHandler(this.timerEcho_Tick);
			// 
			// timerActivate
			// 
			this.timerActivate.Tick += new System.EventHandler(this.timerActivate_Tick);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.contextMenuNotify;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = resources.GetString("notifyIcon1.Text");
			this.notifyIcon1.Visible = ((bool)(resources.GetObject("notifyIcon1.Visible")));
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// contextMenuNotify
			// 
			this.contextMenuNotify.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemNotifyShow,
																							  this.menuItem4,
																							  this.menuItemNotifyExit});
			this.contextMenuNotify.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuNotify.RightToLeft")));
			// 
			// menuItemNotifyShow
			// 
			this.menuItemNotifyShow.Enabled = ((bool)(resources.GetObject("menuItemNotifyShow.Enabled")));
			this.menuItemNotifyShow.Index = 0;
			this.menuItemNotifyShow.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemNotifyShow.Shortcut")));
			this.menuItemNotifyShow.ShowShortcut = ((bool)(resources.GetObject("menuItemNotifyShow.ShowShortcut")));
			this.menuItemNotifyShow.Text = resources.GetString("menuItemNotifyShow.Text");
			this.menuItemNotifyShow.Visible = ((bool)(resources.GetObject("menuItemNotifyShow.Visible")));
			this.menuItemNotifyShow.Click += new System.EventHandler(this.menuItemNotifyShow_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = ((bool)(resources.GetObject("menuItem4.Enabled")));
			this.menuItem4.Index = 1;
			this.menuItem4.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem4.Shortcut")));
			this.menuItem4.ShowShortcut = ((bool)(resources.GetObject("menuItem4.ShowShortcut")));
			this.menuItem4.Text = resources.GetString("menuItem4.Text");
			this.menuItem4.Visible = ((bool)(resources.GetObject("menuItem4.Visible")));
			// 
			// menuItemNotifyExit
			// 
			this.menuItemNotifyExit.Enabled = ((bool)(resources.GetObject("menuItemNotifyExit.Enabled")));
			this.menuItemNotifyExit.Index = 2;
			this.menuItemNotifyExit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemNotifyExit.Shortcut")));
			this.menuItemNotifyExit.ShowShortcut = ((bool)(resources.GetObject("menuItemNotifyExit.ShowShortcut")));
			this.menuItemNotifyExit.Text = resources.GetString("menuItemNotifyExit.Text");
			this.menuItemNotifyExit.Visible = ((bool)(resources.GetObject("menuItemNotifyExit.Visible")));
			this.menuItemNotifyExit.Click += new System.EventHandler(this.menuItemNotifyExit_Click);
			// 
			// Form1
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControlMain,
																		  this.tabControl1,
																		  this.statusBar1});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "Form1";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.toolTipButtons.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
			this.Activated += new System.EventHandler(this.Form1_Activated);
			this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
			((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.BLF.ResumeLayout(false);
			this.tabControlMain.ResumeLayout(false);
			this.Calls.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBoxActive.ResumeLayout(false);
			this.groupBoxWaiting.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.Journal.ResumeLayout(false);
			this.groupBoxJournal.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Entry point. It parses arguments, sets the culture, installs the message filter, creates
		/// the form with filter, sub and licence, and runs the message loop.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			string sub = null;
			string lic = null;
			string culture = null;

			// Any malformed option shows Usage and ends the program before a form exists.
			if (args_get(args, ref sub, ref lic, ref culture)) {
				Usage();
				return;
			}

			set_culture(culture);
			// No UI synchronization context: under Mono, HttpWebRequest would post its completion to
			// the UI thread that waits for it (the box name in init)
			WindowsFormsSynchronizationContext.AutoInstall = false;
			MyMessageFilter filter = new MyMessageFilter();

			// this has to be done before the initialization of any
			// new control
			Application.AddMessageFilter(filter);
			
			Form1 frm = new Form1(filter, sub, lic);

			Application.Run(frm);
			// Runs after the message loop has ended, so the Ctrl+digit hotkey is released on every
			// normal exit path.
			frm.HotkeyDeregister();
		}

		/// <summary>
		/// Applies the culture given by /culture to both the UI and the formatting culture of this
		/// thread. An invalid name is ignored. Afterwards an sv-SE UI culture, whether given or
		/// inherited, is replaced by English.
		/// </summary>
		private static void set_culture(string name) {
			if (null != name) { 
				try {
					CultureInfo ci = new CultureInfo(name);
					if (null != ci) {
						Thread.CurrentThread.CurrentUICulture = ci;
						Thread.CurrentThread.CurrentCulture = ci;
					}
				}
				catch {}
			}

			// Swedish culture falls back to English
			if (null != Thread.CurrentThread.CurrentUICulture.Name &&
				"sv-SE" == Thread.CurrentThread.CurrentUICulture.Name) {
				try {
					CultureInfo ci = new CultureInfo("en");
					if (null != ci) {
						Thread.CurrentThread.CurrentUICulture = ci;
						Thread.CurrentThread.CurrentCulture = ci;
					}
				}
				catch {}
			}
		}


		/// <summary>
		/// Decides whether End is enabled. Passing false keeps the last search flag, which
		/// FormActiveButtonStatus relies on when only the call counts changed.
		/// </summary>
		private void search_toggle_end_button(bool eval_search) {
			bool value = false;

			if (eval_search) {
				// A pending search means text in the number box or entries still in the result
				// list.
				this.end_enable_by_search = 0 < textBoxOutNumber.Text.Length || 0 < listSearchRes.Items.Count;
			}

			// With a pending search, End needs at least one active call as the redirect source.
			// Without one, it mirrors the transfer rule of exactly two calls or two selections.
			if (this.end_enable_by_search) {
				if (0 < this.active_count) {
					value = true;
				}
			} else {
				if (2 == this.active_count || 2 == this.active_selected) {
					value = true;
				}
			}

			if (this.toolBarButtonEnd.Enabled != value) {
				this.toolBarButtonEnd.Enabled = value;
			}
		}




		/// <summary>
		/// Moves the search-result selection. Example: with no selection, index 0 is selected first
		/// and then moved from, so the first Down lands on index 1 of three.
		/// </summary>
		private void search_hilight(bool down) {
			int add;
			if (down) {
				add = 1;
			} else {
				add = -1;
			}
			
			if (null == listSearchRes.SelectedIndices || 0 == listSearchRes.SelectedIndices.Count) {
				if (null != listSearchRes.Items && 0 < listSearchRes.Items.Count) {
					listSearchRes.SelectedIndex = 0;
				} else {
					return;
				}
			}

			// Wraps in both directions: the +1 here and the -1 below cancel out, and a result of
			// -1 becomes the last item. With 3 items, Down from index 2 gives (3+1+2+1)%3-1 = 0,
			// and Up from index 0 gives (3+1+0-1)%3-1 = -1, which becomes 2.
			int new_index = (listSearchRes.Items.Count + 1 + listSearchRes.SelectedIndices[0] + add) % listSearchRes.Items.Count;

			// friendly result expectation: hilight previous item
			new_index -= 1;
			if (new_index < 0) {
				new_index = listSearchRes.Items.Count - 1;
			}

			listSearchRes.SelectedItem = listSearchRes.Items[new_index];
			this.search_toggle_end_button(true);
		}

		/// <summary>
		/// True only for a non-empty string of ASCII digits. search_new_search uses it to choose a
		/// number search over a name search.
		/// </summary>
		private bool search_is_number(string text) {
			if (null == text || 0 >= text.Length) {
				return false;
			}

			char c;
			System.CharEnumerator chars = text.GetEnumerator();
			while (chars.MoveNext()) {
				c = chars.Current;
				if (c < '0' ||  c > '9') {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Builds the multi-line text of a search hit. Example: e164 "200", name "Desk", state 1
		/// and no diversions give "200:Desk", "Status: " plus the free text, and no location or CFU
		/// line. States other than 0, 1 and -1 leave the status text empty.
		/// </summary>
		private string search_display(IUser user, IDiversion[] divs, out ulong cfus) {

			cfus = 0;
			string display = null;
			string status_string = null;
			
			if (user.alert > 0 || user.channel > 0) {
				status_string = ExtStr.Get("strSearchResBusy");
			} else if (user.state == 0) {
				status_string = ExtStr.Get("strSearchResUnavailable");
			} else if (1 == user.state) {
				status_string = ExtStr.Get("strSearchResFree");
			} else if (-1 == user.state) {
				status_string = ExtStr.Get("strSearchResFailed");
			}

			display = String.Format("{0}:{1}\n", user.e164, user.name);
			display += String.Format("Status: {0}\n", status_string);
			if (null != user.loc) {
				display += String.Format("Location: {0}\n", user.loc);
			}

			if (null != divs) { 
				foreach (IDiversion div in divs) {
					if (null == div) {
						break;
					}

					if (div.type == IDiversionType.CFU) {
						if (null != div.dest_e164) {
							display += String.Format("CFU: {0}\n", div.dest_e164);
						} else if (null != div.dest_h323) {
							display += String.Format("CFU: {0}\n", div.dest_h323);
						}
						// cfus is at most 1, because the loop stops at the first unconditional
						// diversion. A null entry ends the array early.
						cfus++;
						break;
					}
				}
			}
			
			return display;
		}

		private void search_list_clear() {
			if (null != listSearchRes.Items) {
				listSearchRes.Items.Clear();
			}
		}

		/// <summary>
		/// Empties the result list and the number box and resets the search context to 0, so late
		/// asynchronous results are dropped.
		/// </summary>
		private void search_clear() {

			// Tags are cleared before the items are removed, so removed items no longer reference
			// user objects.
			foreach (PrivListBoxItem item in listSearchRes.Items) {
				item.Tag = null;
			}

			this.search_list_clear();
			// Setting Text raises TextChanged, which calls search_clear again when the text is
			// empty. The second pass finds an already empty list.
			textBoxOutNumber.Text = "";

			i_context_find_user = 0;
		}

		private bool search_is_searchable() {
			// do not query if entering numbers to perform a call
			string colout = (string)data.config_get_value_as("dl_col", typeof(string));
			// Input that starts with the dl_col prefix is being dialled, so no directory search is
			// started for it.
			if (null != colout && textBoxOutNumber.Text.StartsWith(colout)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Starts an asynchronous user search for the given text, unless the text is empty or not
		/// searchable. Any exception clears the search and is shown in panel1.
		/// </summary>
		private void search_new_search(string Text) {
			try {
				if (0 < Text.Length && this.search_is_searchable()) {
					// The counter is incremented before the request, so the first search uses
					// context 1 and never collides with the 0 set by search_clear.
					i_context_find_user++;
					// each search request creates a pbx_async_find context
					// results are accepted only for the current context
					panel1.Text = null;
					listSearchRes.Items.Clear();
					// An all-digit input is searched as a number, anything else as a name.
					if (this.search_is_number(Text)) {
						data.pbx_async_find_users(i_context_find_user, null, null, Text, 5);
					} else {
						data.pbx_async_find_users(i_context_find_user, Text, null, null, 5);
					}
				}
			}
			catch (Exception ex) {
				this.search_clear();
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Counts '!' characters in the number box. textBoxOutNumber_KeyUp stops searching as soon
		/// as at least one is present.
		/// </summary>
		int search_count_exclamation_marks() {
			int edigits = 0;

			if (null == textBoxOutNumber.Text) {return 0;}

			char[] allchars = textBoxOutNumber.Text.ToCharArray();
			foreach (char digit in allchars) {
				if ('!' == digit) {
					edigits++;
				}
			}

			return edigits;
		}

		/// <summary>
		/// Builds the string actually dialled. A leading "+" is first translated through the
		/// dialling-location settings, and a failed translation yields null. All non-digits are
		/// then dropped, so "12!3" becomes "123".
		/// </summary>
		string search_get_search_string() {
			string number = textBoxOutNumber.Text;

			if (null == number || 0 >= number.Length) { 
				return null;
			}

			// convert "+"-numbers to service prefix numbers
			if (number.StartsWith("+")) {
				number = this.TranslateNumber(number);
				if (null == number) {
					return null;
				}
			}

			// The output buffer has the input's length, and index counts the digits kept. Example:
			// "12!3" keeps three digits and yields "123".
			char[] number_chars_org = new char[number.Length];
			char[] number_chars = number.ToCharArray();

			int index = 0;
			foreach (char chars in number_chars) {
				// Char.IsDigit also accepts non-ASCII Unicode digits, unlike search_is_number,
				// which accepts only '0' to '9'.
				if (System.Char.IsDigit(chars)) {
					number_chars_org[index++] = chars;
				}
			}

			return new string(number_chars_org, 0, index);
		}

		/// <summary>
		/// Close without the title-bar flag, so Form1_Closing saves the configuration and shuts the
		/// PBX connection down.
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Runs the configuration dialog. On OK the password is encrypted, the settings are written
		/// and init reconnects, and any exception ends up in panel1.
		/// </summary>
		private void menuItemConfig_Click_1(object sender, System.EventArgs e)
		{
			panel1.Text = "";
		
			try
			{
				// Refreshes the plain password in the config so the dialog shows the stored value.
				this.uncrypt();
				config c = new config(data);

				this.filter.set_wm_keyup(new APPLICATION_WM(c.wm_keyup));
				DialogResult dlg_result = c.ShowDialog();
				this.filter.set_wm_keyup(null);
				c.Dispose();

				if (DialogResult.OK == dlg_result) {
					// The password is encrypted into "cred" before writing, and init then
					// reconnects with the new settings.
					this.crypt();
					data.config_write(this.sub);
					panel1.Text = null;
					this.init();
				}
			}
			catch (Exception ex)
			{
				panel1.Text = ex.Message.ToString();
			}
		}

		private void Calls_MouseEnter(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets up the form. It takes the size bounds, wires the control callbacks, disables the
		/// action buttons and runs init, then restores window bounds, the vertical splitter and
		/// column widths from the configuration.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.CalcBounds();

			size_max.Height = this.Size.Height;
			size_max.Width = this.Size.Width;
			size_min.Height = this.Size.Height;
			// The 24 px is added to the left pane width. FormActiveItemDrag compares against this
			// size to widen the window only once.
			size_min.Width = this.tabControlMain.Size.Width + 24;
			
			// The window stays at the narrow size while init runs. It is widened afterwards and
			// then replaced by any saved bounds.
			base.Size = size_min;
			
			this.statusBar1.ShowPanels = true;

			// The callbacks are wired before init, so calls reported as soon as polling starts
			// already reach the button-status handlers.
			activeCallsControl1.CBButtonStatus += new TCBActiveButtonStatus(this.FormActiveButtonStatus);
			activeCallsControl1.CBItemDrag += new TCBActiveItemDrag(this.FormActiveItemDrag);
			inCallsControl1.CBItemDrag += new TCBActiveItemDrag(this.FormActiveItemDrag);
			activeCallsControl1.CBActiveDoubleClick += new TCBActiveDoubleClick(this.FormActiveDoubleClick);
			activeCallsControl1.CBGet += new TCBGet(this.FormGet);
			inCallsControl1.CBButtonStatus += new TCBInCallsButtonStatus(this.FormInCallsButtonStatus);
			inCallsControl1.CBGet += new TCBGet(this.FormGet);
			blfControl1.CBBlfDoubleClick += new TCBBlfDoubleClick(this.FormBlfDoubleClick);
			blfControl1.CBBlfDragDrop += new TCBBlfDragDrop(this.FormBlfDragDrop);
			blfControl1.CBBlfContext += new TCBBlfContext(this.FormBlfContext);
			blfControl1.CBFlickerHandler += new TCBFlickerHandler(this.FormFlickerListViewHandler);
			journalControl1.CBButtonStatus += new TCBJournalButtonStatus(this.FormJournalButtonStatus);
			journalControl1.CBJournalDoubleClick += new TCBJournalDoubleClick(this.FormJournalDoubleClick);

			// All action buttons start disabled. The status callbacks enable them once calls,
			// entries or a waiting user exist.
			toolBarButtonActiveTransfer.Enabled = false;
			toolBarButtonActiveClear.Enabled = false;
			toolBarButtonInCallsAccept.Enabled = false;
			toolBarButtonActiveAccept.Enabled = false;
			toolBarButtonJournalDial.Enabled = false;
			toolBarButtonInDiversion.Enabled = false;
			toolBarButtonEnd.Enabled = false;

			// A failed init is only reported in panel1, and the form still opens. The later config
			// reads then use whatever wrapper init managed to create.
			try
			{
				panel1.Text = null;
				this.init();
			}
			catch (Exception ex)
			{
				panel1.Text = ex.Message.ToString();
			}

			base.Size = size_max;			

			// order is important, blf control per default wants
			// most space on the left side.
			this.size_eval(this, "form_bounds");

			// set the separator only if set in the form initialization
			this.xsplit_orig = tabControlMain.Bounds.Width + tabControlMain.Bounds.X;
			// Applied after xsplit_orig is taken, so a rejected saved offset falls back to the
			// designer position.
			string wo = (string) data.config_get_value_as("split_offset", typeof(string));
			if (null != wo) {
				// int.Parse throws on a non-numeric stored offset, and nothing here catches it.
				int split_offset = int.Parse(wo);
				this.WESplitterMoved(split_offset, false);
			}

			string col_widths = (string) data.config_get_value_as("size_active_columns", typeof(string));
			if (null != col_widths) {
				this.set_size_listview_columns(this.activeCallsControl1.listView1, col_widths);
			}

			col_widths = (string) data.config_get_value_as("size_waiting_columns", typeof(string));
			if (null != col_widths) {
				this.set_size_listview_columns(this.inCallsControl1.listView1, col_widths);
			}

			textBoxOutNumber.OnFilterKey += new FilterKeyHandler(this.textBoxOutNumber_OnFilterKey);
		}

		/// <summary>
		/// Dispatches the call toolbar by the button's Tag string. The tag values are set in
		/// InitializeComponent.
		/// </summary>
		private void toolBar3_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag.Equals("TagOutgoingCall")) {
				this.OutMakeCall();
			} else if (e.Button.Tag.Equals("TagOutgoingUserDest")) {
				this.OutMakeCallByUser();
			} else if (e.Button.Tag.Equals("TagOutgoingAddressBook")) {
				this.OutMakeCallByAddressBook();
			}  else if (e.Button.Tag.Equals("TagOutgoingRedial")) {
				this.OutMakeCallByRedialList();
			}  else if (e.Button.Tag.Equals("TagOutgoingEnd")) {
				this.OutEndPressed();
			}
		}

		/// <summary>
		/// Returning true swallows the key for the text box. Keys are consumed on both press and
		/// release, but act only on release, so Enter or End fires once.
		/// </summary>
		private bool textBoxOutNumber_OnFilterKey(Keys keyCode, bool keyUp)
		{
			// if we don't have the focus, leave this filter function, 
			// otherwise the program freezes if user tries to move
			// the form
			if (!textBoxOutNumber.Focused) {
				return false;
			}

			// Keys not listed return false and reach the text box normally.
			switch (keyCode) {
				case Keys.Enter:
					if (keyUp) {
						this.OutMakeCall();
					}
					return true;
				case Keys.Space:
					// Shift+Space and Ctrl+Space are passed through so a space can still be typed.
					if (this.ShiftIsPressed || this.ControlIsPressed) {
						return false;
					}
					if (keyUp) {
						this.ActiveAccept();
					}
					return true;
				case Keys.Up:
					if (keyUp) {
						this.search_hilight(false);
					}
					return true;
				case Keys.Down:
					if (keyUp) {
						this.search_hilight(true);
					}
					return true;
				case Keys.End:
					if (keyUp) {
						this.OutEndPressed();
					}
					return true;
				default:
					break;
			}

			return false;
		}

		/// <summary>
		/// Restarts the search after each ordinary key release in the number box. Modifier, Space
		/// and arrow keys leave the search alone.
		/// </summary>
		private void textBoxOutNumber_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bool act = false;
			switch (e.KeyData) {
				case Keys.ControlKey:
				case Keys.Menu:
				case Keys.Space:
				case Keys.Left:
				case Keys.Right:
				case Keys.Shift:
				case Keys.Control:
				case Keys.Alt:
					break;
				default:
					act = true;
					break;
			}

			// Alt, Ctrl and function-key releases never restart the search. Function keys are
			// handled in wm_keyup.
			if (e.Alt || e.Control || e.KeyData >= Keys.F1 && e.KeyData <= Keys.F24) { return; }

			if (act) {
				if (null == textBoxOutNumber.Text || 0 == textBoxOutNumber.Text.Length) {
					this.search_clear();
				}

				 // dont start search when matching search string suffices
				 if (0 < this.search_count_exclamation_marks() ||
					textBoxOutNumber.Text.StartsWith("+")) {

					this.search_list_clear();
					return;
				}

				this.search_new_search(textBoxOutNumber.Text);
			}
		}

		/// <summary>
		/// Only the night-switch button carries a tag here. Clicks on untagged buttons are ignored.
		/// </summary>
		private void toolBar2_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (null == e.Button.Tag) { return; }

			if (e.Button.Tag.Equals("TagButtonDiversion")) {
					NightSwitchToggle();
			}
		}

		/// <summary>
		/// Dispatches the active-call toolbar by Tag. Each action checks its own button's Enabled
		/// state again.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (null == e.Button.Tag) { return; }

			if (e.Button.Tag.Equals("TagActiveAccept")) {
				this.ActiveAccept();
			} else if (e.Button.Tag.Equals("TagActiveClear")) {
				this.ActiveClear();
			} else if (e.Button.Tag.Equals("TagActiveTransfer")) {
				this.ActiveTransfer();
			}
		}

		private void Form1_MouseLeave(object sender, System.EventArgs e)
		{
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The title-bar close button only minimizes. Because that minimize does not set
			// sys_command_minimize_pressed, Form1_Resize then hides the form to the notify area.
			// Only menu or notify Exit reaches the shutdown below.
			if (true == sys_command_close_pressed) {
				sys_command_close_pressed = false;
				e.Cancel = true;
				WindowState = FormWindowState.Minimized;
				return;
			}

			try
			{
				// The window bounds are stored before the column widths. Because exceptions are
				// ignored, the close always completes even if saving or shutdown fails.
				this.size_store(this, "form_bounds");

				string col_widths;
				col_widths = this.get_size_listview_columns(this.activeCallsControl1.listView1);
				data.config_set_value("size_active_columns", col_widths);
				col_widths = this.get_size_listview_columns(this.inCallsControl1.listView1);
				data.config_set_value("size_waiting_columns", col_widths);
				col_widths = blfControl1.GetColumnSizes();
				if (null == col_widths) { col_widths = ""; }
				data.config_set_value("size_blf_columns", col_widths);

				data.config_write(this.sub);
				data.pbx_shutdown();
			}
			catch (Exception)
			{
				// ignored
			}
		}

		/// <summary>
		/// Console output only. The flag is what the key and activation logic read.
		/// </summary>
		private void Form1_Activated(object sender, System.EventArgs e)
		{
			m_activated = true;
			System.Console.WriteLine("activated");
		}

		private void Form1_Deactivate(object sender, System.EventArgs e)
		{
			m_activated = false;
			System.Console.WriteLine("deactivated");
		}

		/// <summary>
		/// Fits both tab controls and the waiting and journal boxes to the window, each at least
		/// 100 px. Example: window height 600, tabControl1 at Y 10 and BLF_Y_DELTA 40 give a right
		/// pane height of 550.
		/// </summary>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			System.Drawing.Size tabControl1_Size = this.tabControl1.Size;
			System.Drawing.Size tabControlMain_size = this.tabControlMain.Size;
			System.Drawing.Size waiting_size = this.groupBoxWaiting.Size;
			System.Drawing.Size journal_size = this.groupBoxJournal.Size;

			tabControl1_Size.Width = base.Size.Width - this.tabControl1.Location.X - BLF_X_DELTA;
			// Each pane keeps at least 100 px in each resized dimension.
			if (tabControl1_Size.Width <= 100)
			{
				tabControl1_Size.Width = 100;
			}
			
			tabControl1_Size.Height = base.Size.Height - this.tabControl1.Location.Y - BLF_Y_DELTA;
			if (tabControl1_Size.Height <= 100)
			{
				tabControl1_Size.Height = 100;
			}
			
			this.tabControl1.Size = tabControl1_Size;
			
			tabControlMain_size.Height = base.Size.Height - this.tabControlMain.Location.Y - CALLS_Y_DELTA;
			if (tabControlMain_size.Height <= 100)
			{
				tabControlMain_size.Height = 100;
			}
			
			this.tabControlMain.Size = tabControlMain_size;

			waiting_size.Height = this.tabControlMain.Height - this.groupBoxWaiting.Location.Y - WAIT_Y_DELTA;
			if (waiting_size.Height <= 100)
			{
				waiting_size.Height = 100;
			}
			
			this.groupBoxWaiting.Size = waiting_size;

			journal_size.Height = this.tabControlMain.Height - WAIT_Y_DELTA;
			if (journal_size.Height <= 100)
			{
				journal_size.Height = 100;
			}
			
			this.groupBoxJournal.Size = journal_size;

			// if form is minimized or mode switched to normal,
			// condense to notify area (at Visible Property)
			if (FormWindowState.Minimized == this.WindowState) {
				if (false == sys_command_minimize_pressed) {
					this.Visible = false;
				}
				sys_command_minimize_pressed = false;
			}
		}

		/// <summary>
		/// Shows the options dialog modally. Its apply callback re-runs config_eval, and key-ups go
		/// to the dialog while it is open.
		/// </summary>
		private void menuItemOptions_Click(object sender, System.EventArgs e)
		{
			Form_Options form_Options = new Form_Options(data);
			form_Options.CBApplyHandler += new TCBApplyHandler(this.FormApplyHandler);

			this.filter.set_wm_keyup(new APPLICATION_WM(form_Options.wm_keyup));
			form_Options.ShowDialog();
			this.filter.set_wm_keyup(null);
			form_Options.Dispose();
		}
		

		private void menuItemInfo_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.FileVersionInfo fvi = this.GetVersionInfo();
			string all = 
				"Product:\t" +  fvi.ProductName + 
				"\n" +
				"Version:\t" +  fvi.ProductVersion + 
				"\n" +
				fvi.LegalCopyright +
				"\n";

			if (null != this.infoMASTER) {
				all = all + "Master: " + this.infoMASTER + "\n";
			}

			MessageBox.Show(all, "Version Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Form1_FilterMouseDown();
		}

		/// <summary>
		/// Reached from both the form's MouseDown and the filter's wm_mousedn. It arms a drag only
		/// when the hover state V1 or H1 is active.
		/// </summary>
		internal void Form1_FilterMouseDown()
		{
			switch (this.state_splitter) {
				case ESplitterState.V1:
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
					this.state_splitter = ESplitterState.V2;
					break;
				case ESplitterState.H1:
					// Records the drag start for NSSplitterMoved.
					this.NSY = System.Windows.Forms.Cursor.Position.Y;
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
					this.state_splitter = ESplitterState.H2;
					break;
			}
		}

		/// <summary>
		/// Applies a drag on release. The vertical drag uses the cursor X relative to the form, and
		/// the horizontal drag uses NSY from mouse-down.
		/// </summary>
		internal void Form1_FilterMouseUp() {
			switch (this.state_splitter) {
				case ESplitterState.V2:
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					this.state_splitter = ESplitterState.none;
					// The cursor X is taken relative to the form's outer left edge and becomes the
					// left pane width.
					this.WESplitterMoved(System.Windows.Forms.Cursor.Position.X - this.Bounds.X, false);
					break;
				case ESplitterState.H2:
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					this.state_splitter = ESplitterState.none;
					NSSplitterMoved(0);
					NSY = 0;
					break;
			}
		}

		private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Form1_FilterMouseUp();
		}

		/// <summary>
		/// Any key released in the active list accepts the first selected call, just like a double
		/// click.
		/// </summary>
		private void activeCallsControl1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			FormActiveDoubleClick();
		}

		private void toolBarJournal_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (null == e.Button.Tag) { return; }

			if (e.Button.Tag.Equals("TagJournalDial")) {
				this.JournalDial();
			}
		}

		/// <summary>
		/// Viewing the journal tab removes the missed-call image that FormAddJournalEntry set.
		/// </summary>
		private void tabControlMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tabControlMain.SelectedTab.Tag.Equals("TagTabJournal")) {
				Journal.ImageIndex = -1;
			}
		}

		/// <summary>
		/// Fires once after a failed licence check. It stops echo polling, shuts the PBX connection
		/// down, disables the config menu so init cannot restart, and shows the demo message.
		/// </summary>
		private void timerLic_Tick(object sender, System.EventArgs e)
		{
			if (null != data)
			{
				try {
					this.timerEcho.Stop();
					this.data.pbx_shutdown();
					this.menuItemConfig.Enabled = false;
					this.vis_pbx_icon(false);
				} catch {}
				panel1.Text = ExtStr.Get("strDemoNoLicense");
			}

			this.timerLic.Stop();
		}

		/// <summary>
		/// Shows the PBX state in panel2. The icon is reassigned only when it changes, so ticks
		/// with the same state cause no redraw.
		/// </summary>
		void vis_pbx_icon(bool ok) {
			if (null == icon_pbx_nok1) {
				icon_pbx_nok1 = new System.Drawing.Icon(this.GetType().Assembly.GetManifestResourceStream("pelvovo.calloperator.pbx_nok1.ico"));
				icon_pbx_nok2 = new System.Drawing.Icon(this.GetType().Assembly.GetManifestResourceStream("pelvovo.calloperator.pbx_nok2.ico"));
				icon_pbx_ok = new System.Drawing.Icon(this.GetType().Assembly.GetManifestResourceStream("pelvovo.calloperator.pbx_ok.ico"));
			}

			Icon next_icon = this.panel2.Icon;

			if (ok) {
				next_icon = icon_pbx_ok;
			} else {
				// Each failing call swaps between the two failure icons, so repeated calls make
				// the status icon blink.
				if (next_icon == this.icon_pbx_nok1) {
					next_icon = this.icon_pbx_nok2;
				} else {
					next_icon = this.icon_pbx_nok1;
				}
			}

			// check for actually different icons
			if (this.panel2.Icon != next_icon) {
				this.panel2.Icon = next_icon;
			}
		}

		/// <summary>
		/// Pings the PBX every 6000 ms. Six seconds is the interval set in InitializeComponent.
		/// </summary>
		private void timerEcho_Tick(object sender, System.EventArgs e)
		{
			try 
			{
				int echo = data.pbx_echo();
				// A failed echo stops polling, and only init starts it again. An exception keeps
				// the timer running, so vis_pbx_icon(false) alternates the two failure icons on
				// each tick.
				if (0 >= echo) {
					vis_pbx_icon(false);
					this.timerEcho.Stop();
				} else {
					this.vis_pbx_icon(true);
				}
			}
			catch (Exception ex) 
			{
				vis_pbx_icon(false);
				panel1.Text = ex.Message.ToString();
			}
		}

		/// <summary>
		/// Its interval is never set, so it fires after the Timer default of 100 ms, outside the
		/// call-event handler that started it.
		/// </summary>
		private void timerActivate_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so the activation runs once per start from BringToForeground.
			this.timerActivate.Stop();
			this.OnHotkey(0);
		}

		/// <summary>
		/// Passes false, so the selected result is dialled even when the typed digits extend its
		/// number.
		/// </summary>
		private void listSearchRes_DoubleClick(object sender, System.EventArgs e)
		{
			this.CallToSearchResult(false);
		}

		private void listSearchRes_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case Keys.Enter:
					this.CallToSearchResult(false);
					break;
			}
		}

		/// <summary>
		/// The notify icon double click and its Show item both restore the window through OnHotkey.
		/// </summary>
		private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
		{
			OnHotkey(0);
		}

		/// <summary>
		/// Same path as menu Exit: a Close without the title-bar flag, so Form1_Closing performs
		/// the full shutdown.
		/// </summary>
		private void menuItemNotifyExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemNotifyShow_Click(object sender, System.EventArgs e)
		{
			OnHotkey(0);
		}

		private void menuItemHelp_Click(object sender, System.EventArgs e)
		{
			this.StartHelp();
		}

		/// <summary>
		/// Runs on every text change, including programmatic ones. An empty box clears the search,
		/// and End is re-evaluated against the new text.
		/// </summary>
		private void textBoxOutNumber_TextChanged(object sender, System.EventArgs e)
		{
			if (null == textBoxOutNumber.Text || 0 == textBoxOutNumber.Text.Length) {
				this.search_clear();
			}
			this.search_toggle_end_button(true);
		}
	}
}
