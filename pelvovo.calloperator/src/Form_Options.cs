/*
 * Shows the program's config values in four tabs and writes them back through the IPbxWrapper. The
 * constructor builds the controls first, then LoadValues reads every key through get, so missing
 * keys show as empty, unchecked or unselected. Apply and OK both run ApplyValues: CheckValues
 * rejects a bad font size or colour before anything is written, then each key is written with
 * config_set_value, and CBApplyHandler runs last. OK closes only when all of that succeeds; Cancel
 * closes without writing. The p_states array ties together the colour row order, the textBoxColor
 * and buttonColor indexes and the colour key names.
 */
namespace pelvovo.calloperator
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using pelvovo.IPbxWrapper;

	/// <summary>
	/// Edits the options the program reads from the config. All values are strings:
	/// blf_display_by ("name" or "e164_h323"), blf_mode ("list" for group lists, "icons"
	/// otherwise), blf_groups (group names separated by ","), blf_scroll, onconnect_tofront,
	/// onestep_pickup, large_buttons ("true" or "false"), syshotkey_tofront (a digit "0".."9",
	/// the key with Ctrl), blf_font_name, blf_font_size (invariant number, "" for the default),
	/// color_STATE_back/fore ("#RRGGBB", "" for the default) and the dialling location dl_cc,
	/// dl_ac, dl_ntp, dl_itp, dl_col. Apply and OK set the values and call CBApplyHandler.
	/// </summary>
	public class Form_Options : PrivDialog
	{
		/// <summary>
		/// Called after Apply or OK has set the values, so the main window takes them at once.
		/// </summary>
		public TCBApplyHandler CBApplyHandler = null;

		/// <summary>
		/// Index i here must match state_texts[i] in InitializeComponent, which has the same four
		/// entries in the same order; a new state needs an entry in both arrays.
		/// </summary>
		private static readonly string[] p_states = { "registered", "unregistered", "active", "alerting" };

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.TabPage tabPageBlf;
		private System.Windows.Forms.TabPage tabPageFont;
		private System.Windows.Forms.TabPage tabPageDialling;

		private System.Windows.Forms.GroupBox groupBoxDisplayBy;
		private System.Windows.Forms.RadioButton radioButtonByName;
		private System.Windows.Forms.RadioButton radioButtonByNumber;
		private System.Windows.Forms.CheckBox checkBoxToFront;
		private System.Windows.Forms.Label labelHotkey;
		private System.Windows.Forms.ComboBox comboBoxHotkey;
		private System.Windows.Forms.CheckBox checkBoxOneStep;
		private System.Windows.Forms.CheckBox checkBoxLargeButtons;

		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.RadioButton radioButtonIcons;
		private System.Windows.Forms.RadioButton radioButtonLists;
		private System.Windows.Forms.Label labelGroups;
		private System.Windows.Forms.CheckedListBox checkedListBoxGroups;
		private System.Windows.Forms.CheckBox checkBoxScroll;

		private System.Windows.Forms.Label labelFontName;
		private System.Windows.Forms.ComboBox comboBoxFontName;
		private System.Windows.Forms.Label labelFontSize;
		private System.Windows.Forms.ComboBox comboBoxFontSize;
		private System.Windows.Forms.Label labelBack;
		private System.Windows.Forms.Label labelFore;
		private System.Windows.Forms.Label[] labelState;
		/// <summary>
		/// Colour boxes per state (order of p_states), [state, 0] back and [state, 1] fore.
		/// </summary>
		private System.Windows.Forms.TextBox[,] textBoxColor;
		private System.Windows.Forms.Button[,] buttonColor;

		private System.Windows.Forms.Label labelCc;
		private System.Windows.Forms.TextBox textBoxCc;
		private System.Windows.Forms.Label labelAc;
		private System.Windows.Forms.TextBox textBoxAc;
		private System.Windows.Forms.Label labelNtp;
		private System.Windows.Forms.TextBox textBoxNtp;
		private System.Windows.Forms.Label labelItp;
		private System.Windows.Forms.TextBox textBoxItp;
		private System.Windows.Forms.Label labelCol;
		private System.Windows.Forms.TextBox textBoxCol;

		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonApply;

		private IPbxWrapper p_data;

		public Form_Options(IPbxWrapper data)
		{
			this.InitializeComponent();

			this.p_data = data;
			// Must follow InitializeComponent, because LoadValues writes into the controls it
			// creates.
			this.LoadValues();
		}

		/// <summary>
		/// A config value as string, "" when missing.
		/// </summary>
		private string get(string name)
		{
			// A null result becomes "", so the Equals calls in LoadValues never run on null.
			string value = (string)this.p_data.config_get_value_as(name, typeof(string));
			return (null == value) ? "" : value;
		}

		private static string bool_str(bool value)
		{
			return value ? "true" : "false";
		}

		private void LoadValues()
		{
			// Any other value, a missing key included, selects Number.
			if (this.get("blf_display_by").Equals("name")) {
				this.radioButtonByName.Checked = true;
			} else {
				this.radioButtonByNumber.Checked = true;
			}
			this.checkBoxToFront.Checked = this.get("onconnect_tofront").Equals("true");
			// no selection while no hotkey is configured
			this.comboBoxHotkey.SelectedIndex = this.comboBoxHotkey.Items.IndexOf(this.get("syshotkey_tofront"));
			this.checkBoxOneStep.Checked = this.get("onestep_pickup").Equals("true");
			this.checkBoxLargeButtons.Checked = this.get("large_buttons").Equals("true");

			// Any value but "list", a missing key included, selects Icons.
			if (this.get("blf_mode").Equals("list")) {
				this.radioButtonLists.Checked = true;
			} else {
				this.radioButtonIcons.Checked = true;
			}
			this.checkBoxScroll.Checked = this.get("blf_scroll").Equals("true");

			// the configured groups first, checked and in their order, then the other known groups
			foreach (string group in this.get("blf_groups").Split(',')) {
				// Empty pieces from "" or ",," are skipped and a repeated group is added once;
				// "b,,a,b" gives b then a, both checked.
				if (0 < group.Length && !this.checkedListBoxGroups.Items.Contains(group)) {
					this.checkedListBoxGroups.Items.Add(group, true);
				}
			}
			// The known groups are the Hashtable keys, sorted, and only those not already listed
			// are added, unchecked.
			Hashtable groups = this.p_data.groups_get();
			if (null != groups) {
				ArrayList known = new ArrayList(groups.Keys);
				known.Sort();
				foreach (string group in known) {
					if (!this.checkedListBoxGroups.Items.Contains(group)) {
						this.checkedListBoxGroups.Items.Add(group, false);
					}
				}
			}

			// The combo boxes are editable, so a font name or size outside their lists is shown as
			// it stands.
			this.comboBoxFontName.Text = this.get("blf_font_name");
			this.comboBoxFontSize.Text = this.get("blf_font_size");
			for (int i = 0; i < p_states.Length; i++) {
				this.textBoxColor[i, 0].Text = this.get("color_" + p_states[i] + "_back");
				this.textBoxColor[i, 1].Text = this.get("color_" + p_states[i] + "_fore");
			}

			this.textBoxCc.Text = this.get("dl_cc");
			this.textBoxAc.Text = this.get("dl_ac");
			this.textBoxNtp.Text = this.get("dl_ntp");
			this.textBoxItp.Text = this.get("dl_itp");
			this.textBoxCol.Text = this.get("dl_col");
		}

		/// <summary>
		/// Checks the values the readers parse; returns a message, or null when all are fine.
		/// </summary>
		private string CheckValues()
		{
			// An empty size means the default and is not checked. The invariant culture with
			// NumberStyles.Float takes "8.25" but rejects "8,25", and zero or a negative size is
			// rejected as well.
			string size = this.comboBoxFontSize.Text.Trim();
			float f;
			if (0 < size.Length && (!float.TryParse(size, NumberStyles.Float, CultureInfo.InvariantCulture, out f) || 0 >= f)) {
				return "The font size must be a number such as 8.25.";
			}

			// Only filled boxes are checked; FromHtml throws for text it does not know, and named
			// colours such as "Red" pass as well as "#RRGGBB".
			for (int i = 0; i < p_states.Length; i++) {
				for (int j = 0; j < 2; j++) {
					string color = this.textBoxColor[i, j].Text.Trim();
					if (0 == color.Length) {
						continue;
					}
					try {
						ColorTranslator.FromHtml(color);
					}
					catch {
						return "Unknown colour \"" + color + "\" (use #RRGGBB).";
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the values and calls CBApplyHandler; false (and a message) when a value is wrong.
		/// </summary>
		private bool ApplyValues()
		{
			this.labelError.Text = "";
			// The check runs before any write, so a bad value leaves the whole config unchanged.
			string error = this.CheckValues();
			if (null != error) {
				this.labelError.Text = error;
				return false;
			}

			this.p_data.config_set_value("blf_display_by", this.radioButtonByName.Checked ? "name" : "e164_h323");
			this.p_data.config_set_value("onconnect_tofront", bool_str(this.checkBoxToFront.Checked));
			// With no hotkey selected the key is not written, so the stored value stays as it was.
			if (0 <= this.comboBoxHotkey.SelectedIndex) {
				this.p_data.config_set_value("syshotkey_tofront", (string)this.comboBoxHotkey.SelectedItem);
			}
			this.p_data.config_set_value("onestep_pickup", bool_str(this.checkBoxOneStep.Checked));
			this.p_data.config_set_value("large_buttons", bool_str(this.checkBoxLargeButtons.Checked));

			this.p_data.config_set_value("blf_mode", this.radioButtonLists.Checked ? "list" : "icons");
			this.p_data.config_set_value("blf_scroll", bool_str(this.checkBoxScroll.Checked));
			string groups = "";
			// Joins the checked groups in list order with ","; checked b and a give "b,a", and
			// none checked gives "".
			foreach (string group in this.checkedListBoxGroups.CheckedItems) {
				groups = (0 == groups.Length) ? group : groups + "," + group;
			}
			this.p_data.config_set_value("blf_groups", groups);

			// Trimmed text is written as it stands; "" means the default for font and colours.
			this.p_data.config_set_value("blf_font_name", this.comboBoxFontName.Text.Trim());
			this.p_data.config_set_value("blf_font_size", this.comboBoxFontSize.Text.Trim());
			for (int i = 0; i < p_states.Length; i++) {
				this.p_data.config_set_value("color_" + p_states[i] + "_back", this.textBoxColor[i, 0].Text.Trim());
				this.p_data.config_set_value("color_" + p_states[i] + "_fore", this.textBoxColor[i, 1].Text.Trim());
			}

			this.p_data.config_set_value("dl_cc", this.textBoxCc.Text.Trim());
			this.p_data.config_set_value("dl_ac", this.textBoxAc.Text.Trim());
			this.p_data.config_set_value("dl_ntp", this.textBoxNtp.Text.Trim());
			this.p_data.config_set_value("dl_itp", this.textBoxItp.Text.Trim());
			this.p_data.config_set_value("dl_col", this.textBoxCol.Text.Trim());

			// Runs after every value is written; an exception from the handler shows its message
			// and returns false, which keeps the dialog open although the values stay written.
			try {
				if (null != this.CBApplyHandler) {
					this.CBApplyHandler();
				}
			}
			catch (Exception ex) {
				this.labelError.Text = ex.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// DialogResult is set only on success, and setting it is what closes the modal dialog, so
		/// a wrong value keeps the dialog open with its message.
		/// </summary>
		protected override void Confirm()
		{
			if (this.ApplyValues()) {
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			this.Confirm();
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Writes the values without closing the dialog; a failure only shows its message.
			this.ApplyValues();
		}

		/// <summary>
		/// Picks a colour for the text box that is the button's Tag.
		/// </summary>
		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			// The Tag was set in InitializeComponent to the text box beside the button, so this
			// one handler serves all eight colour buttons.
			TextBox box = (TextBox)((Button)sender).Tag;
			ColorDialog dlg = new ColorDialog();
			// The dialog starts at the box's current colour when the text parses.
			try {
				if (0 < box.Text.Trim().Length) {
					dlg.Color = ColorTranslator.FromHtml(box.Text.Trim());
				}
			}
			catch {
				// an unknown colour starts the dialog with its default
			}
			if (DialogResult.OK == dlg.ShowDialog(this)) {
				// Writes the pick as upper-case hex without alpha, so R 255, G 128, B 0 gives
				// "#FF8000".
				box.Text = String.Format("#{0:X2}{1:X2}{2:X2}", dlg.Color.R, dlg.Color.G, dlg.Color.B);
			}
			dlg.Dispose();
		}

		/// <summary>
		/// The label sits 3 pixels below y so its text lines up with a 20 pixel box placed at y; y
		/// 10 puts the label at 13.
		/// </summary>
		private System.Windows.Forms.Label NewLabel(string text, int x, int y, int width)
		{
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			label.Text = text;
			label.Location = new System.Drawing.Point(x, y + 3);
			label.Size = new System.Drawing.Size(width, 20);
			return label;
		}

		private System.Windows.Forms.TextBox NewTextBox(int x, int y, int width)
		{
			System.Windows.Forms.TextBox box = new System.Windows.Forms.TextBox();
			box.Location = new System.Drawing.Point(x, y);
			box.Size = new System.Drawing.Size(width, 20);
			return box;
		}

		/// <summary>
		/// The colour rows start at y 96 and step 28, giving 96, 124, 152 and 180; column j puts
		/// the box at x 110 or 250 and its button 84 pixels to the right.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.tabPageBlf = new System.Windows.Forms.TabPage();
			this.tabPageFont = new System.Windows.Forms.TabPage();
			this.tabPageDialling = new System.Windows.Forms.TabPage();
			this.groupBoxDisplayBy = new System.Windows.Forms.GroupBox();
			this.radioButtonByName = new System.Windows.Forms.RadioButton();
			this.radioButtonByNumber = new System.Windows.Forms.RadioButton();
			this.checkBoxToFront = new System.Windows.Forms.CheckBox();
			this.comboBoxHotkey = new System.Windows.Forms.ComboBox();
			this.checkBoxOneStep = new System.Windows.Forms.CheckBox();
			this.checkBoxLargeButtons = new System.Windows.Forms.CheckBox();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.radioButtonIcons = new System.Windows.Forms.RadioButton();
			this.radioButtonLists = new System.Windows.Forms.RadioButton();
			this.checkedListBoxGroups = new System.Windows.Forms.CheckedListBox();
			this.checkBoxScroll = new System.Windows.Forms.CheckBox();
			this.comboBoxFontName = new System.Windows.Forms.ComboBox();
			this.comboBoxFontSize = new System.Windows.Forms.ComboBox();
			this.labelError = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();

			// 
			// tabPageGeneral
			// 
			this.groupBoxDisplayBy.Text = "Show users by";
			this.groupBoxDisplayBy.Location = new System.Drawing.Point(8, 8);
			this.groupBoxDisplayBy.Size = new System.Drawing.Size(380, 48);
			this.radioButtonByName.Text = "Name";
			this.radioButtonByName.Location = new System.Drawing.Point(12, 18);
			this.radioButtonByName.Size = new System.Drawing.Size(120, 22);
			this.radioButtonByNumber.Text = "Number";
			this.radioButtonByNumber.Location = new System.Drawing.Point(150, 18);
			this.radioButtonByNumber.Size = new System.Drawing.Size(120, 22);
			this.groupBoxDisplayBy.Controls.Add(this.radioButtonByName);
			this.groupBoxDisplayBy.Controls.Add(this.radioButtonByNumber);

			this.checkBoxToFront.Text = "Bring the window to front on a call";
			this.checkBoxToFront.Location = new System.Drawing.Point(12, 66);
			this.checkBoxToFront.Size = new System.Drawing.Size(370, 22);

			this.labelHotkey = this.NewLabel("Hotkey to bring to front:  Ctrl +", 12, 96, 200);
			this.comboBoxHotkey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHotkey.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" });
			this.comboBoxHotkey.Location = new System.Drawing.Point(215, 96);
			this.comboBoxHotkey.Size = new System.Drawing.Size(50, 21);

			this.checkBoxOneStep.Text = "One-step pickup of waiting calls";
			this.checkBoxOneStep.Location = new System.Drawing.Point(12, 126);
			this.checkBoxOneStep.Size = new System.Drawing.Size(370, 22);

			this.checkBoxLargeButtons.Text = "Large buttons";
			this.checkBoxLargeButtons.Location = new System.Drawing.Point(12, 154);
			this.checkBoxLargeButtons.Size = new System.Drawing.Size(370, 22);

			this.tabPageGeneral.Text = "General";
			this.tabPageGeneral.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.groupBoxDisplayBy, this.checkBoxToFront, this.labelHotkey, this.comboBoxHotkey,
				this.checkBoxOneStep, this.checkBoxLargeButtons});

			// 
			// tabPageBlf
			// 
			this.groupBoxMode.Text = "Show the users as";
			this.groupBoxMode.Location = new System.Drawing.Point(8, 8);
			this.groupBoxMode.Size = new System.Drawing.Size(380, 48);
			this.radioButtonIcons.Text = "Icons";
			this.radioButtonIcons.Location = new System.Drawing.Point(12, 18);
			this.radioButtonIcons.Size = new System.Drawing.Size(120, 22);
			this.radioButtonLists.Text = "Group lists";
			this.radioButtonLists.Location = new System.Drawing.Point(150, 18);
			this.radioButtonLists.Size = new System.Drawing.Size(120, 22);
			this.groupBoxMode.Controls.Add(this.radioButtonIcons);
			this.groupBoxMode.Controls.Add(this.radioButtonLists);

			this.labelGroups = this.NewLabel("Groups shown as lists:", 12, 62, 370);
			this.checkedListBoxGroups.CheckOnClick = true;
			this.checkedListBoxGroups.Location = new System.Drawing.Point(12, 86);
			this.checkedListBoxGroups.Size = new System.Drawing.Size(376, 110);

			this.checkBoxScroll.Text = "Scroll bars in the group lists";
			this.checkBoxScroll.Location = new System.Drawing.Point(12, 204);
			this.checkBoxScroll.Size = new System.Drawing.Size(370, 22);

			this.tabPageBlf.Text = "Busy lamp field";
			this.tabPageBlf.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.groupBoxMode, this.labelGroups, this.checkedListBoxGroups, this.checkBoxScroll});

			// 
			// tabPageFont
			// 
			this.labelFontName = this.NewLabel("Font (empty: default):", 12, 10, 150);
			this.comboBoxFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			foreach (FontFamily family in FontFamily.Families) {
				this.comboBoxFontName.Items.Add(family.Name);
			}
			this.comboBoxFontName.Location = new System.Drawing.Point(170, 10);
			this.comboBoxFontName.Size = new System.Drawing.Size(210, 21);

			this.labelFontSize = this.NewLabel("Font size (empty: default):", 12, 38, 150);
			this.comboBoxFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.comboBoxFontSize.Items.AddRange(new object[] { "8", "9", "10", "11", "12", "14", "16", "18", "20" });
			this.comboBoxFontSize.Location = new System.Drawing.Point(170, 38);
			this.comboBoxFontSize.Size = new System.Drawing.Size(60, 21);

			this.labelBack = this.NewLabel("Background", 110, 70, 130);
			this.labelFore = this.NewLabel("Text", 250, 70, 130);
			this.tabPageFont.Text = "Font and colours";
			this.tabPageFont.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelFontName, this.comboBoxFontName, this.labelFontSize, this.comboBoxFontSize,
				this.labelBack, this.labelFore});

			string[] state_texts = { "Registered", "Unregistered", "Talking", "Alerting" };
			this.labelState = new System.Windows.Forms.Label[p_states.Length];
			this.textBoxColor = new System.Windows.Forms.TextBox[p_states.Length, 2];
			this.buttonColor = new System.Windows.Forms.Button[p_states.Length, 2];
			for (int i = 0; i < p_states.Length; i++) {
				int y = 96 + i * 28;
				this.labelState[i] = this.NewLabel(state_texts[i], 12, y, 95);
				this.tabPageFont.Controls.Add(this.labelState[i]);
				for (int j = 0; j < 2; j++) {
					this.textBoxColor[i, j] = this.NewTextBox(110 + j * 140, y, 80);
					this.buttonColor[i, j] = new System.Windows.Forms.Button();
					this.buttonColor[i, j].Text = "...";
					this.buttonColor[i, j].Location = new System.Drawing.Point(194 + j * 140, y - 1);
					this.buttonColor[i, j].Size = new System.Drawing.Size(30, 22);
					this.buttonColor[i, j].Tag = this.textBoxColor[i, j];
					this.buttonColor[i, j].Click += new System.EventHandler(this.buttonColor_Click);
					this.tabPageFont.Controls.Add(this.textBoxColor[i, j]);
					this.tabPageFont.Controls.Add(this.buttonColor[i, j]);
				}
			}

			// 
			// tabPageDialling
			// 
			this.labelCc = this.NewLabel("Country code:", 12, 10, 180);
			this.textBoxCc = this.NewTextBox(200, 10, 80);
			this.labelAc = this.NewLabel("Area code:", 12, 38, 180);
			this.textBoxAc = this.NewTextBox(200, 38, 80);
			this.labelNtp = this.NewLabel("National prefix:", 12, 66, 180);
			this.textBoxNtp = this.NewTextBox(200, 66, 80);
			this.labelItp = this.NewLabel("International prefix:", 12, 94, 180);
			this.textBoxItp = this.NewTextBox(200, 94, 80);
			this.labelCol = this.NewLabel("Outside line prefix:", 12, 122, 180);
			this.textBoxCol = this.NewTextBox(200, 122, 80);
			this.tabPageDialling.Text = "Dialling";
			this.tabPageDialling.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelCc, this.textBoxCc, this.labelAc, this.textBoxAc,
				this.labelNtp, this.textBoxNtp, this.labelItp, this.textBoxItp,
				this.labelCol, this.textBoxCol});

			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabPageGeneral, this.tabPageBlf, this.tabPageFont, this.tabPageDialling});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Size = new System.Drawing.Size(404, 262);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.TabIndex = 0;

			this.labelError.ForeColor = System.Drawing.Color.Red;
			this.labelError.Location = new System.Drawing.Point(8, 276);
			this.labelError.Size = new System.Drawing.Size(404, 20);

			this.buttonOk.Text = "OK";
			this.buttonOk.Location = new System.Drawing.Point(175, 300);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);

			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Location = new System.Drawing.Point(256, 300);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			this.buttonApply.Text = "Apply";
			this.buttonApply.Location = new System.Drawing.Point(337, 300);
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);

			// 
			// Form_Options
			// 
			this.ClientSize = new System.Drawing.Size(420, 332);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabControl1, this.labelError, this.buttonOk, this.buttonCancel, this.buttonApply});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "Form_Options";
			this.Text = "Options";
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
