using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace pelvovo.calloperator {
	/*---------------------------------------------------------------------------------------*/
	/// PrivListBoxItem is one multi-line entry of a PrivListBoxControl
	///
	/*---------------------------------------------------------------------------------------*/
	public class PrivListBoxItem {
		private string p_text;
		private object p_tag;
		private Icon p_ur_icon = null;
		private Color p_back_color = SystemColors.Window;
		private Color p_back_color_gradient = SystemColors.Window;
		private Color p_fore_color = SystemColors.WindowText;
		private Font p_font = null;

		/// <summary>
		/// The text may hold several lines, split by "\n".
		/// </summary>
		public PrivListBoxItem(string text, object tag) {
			this.p_text = text;
			this.p_tag = tag;
		}

		public string Text { get { return this.p_text; } }
		public object Tag { get { return this.p_tag; } set { this.p_tag = value; } }
		/// <summary>
		/// Drawn at the upper right of the item, if set.
		/// </summary>
		public Icon urIcon { get { return this.p_ur_icon; } set { this.p_ur_icon = value; } }
		/// <summary>
		/// The item is filled with a gradient from BackColor to BackColorGradient.
		/// </summary>
		public Color BackColor { get { return this.p_back_color; } set { this.p_back_color = value; } }
		public Color BackColorGradient { get { return this.p_back_color_gradient; } set { this.p_back_color_gradient = value; } }
		public Color ForeColor { get { return this.p_fore_color; } set { this.p_fore_color = value; } }
		/// <summary>
		/// While null, the list's font is used.
		/// </summary>
		public Font font { get { return this.p_font; } set { this.p_font = value; } }

		public override string ToString() {
			return this.p_text;
		}
	}

	/*---------------------------------------------------------------------------------------*/
	/// PrivListBoxControl is an owner drawn list of PrivListBoxItem; selection is shown as a
	/// fill or, with HilightByBorder, as a frame
	///
	/*---------------------------------------------------------------------------------------*/
	public class PrivListBoxControl : System.Windows.Forms.ListBox {

		private bool p_hilight_by_border = false;
		public bool HilightByBorder { get { return p_hilight_by_border; } set { p_hilight_by_border = value; } }

		public PrivListBoxControl() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
		}

		public void AddItem(PrivListBoxItem item) {
			this.Items.Add(item);
		}

		/*-----------------------------------------------------------------------------------*/
		/// The Tag of the selected item, or null
		///
		/*-----------------------------------------------------------------------------------*/
		public object GetTagOfSelected() {
			PrivListBoxItem item = this.SelectedItem as PrivListBoxItem;
			if (null == item) return null;
			return item.Tag;
		}

		private Font ItemFont(PrivListBoxItem item) {
			return null != item.font ? item.font : this.Font;
		}

		/// <summary>
		/// The height of the text lines; a trailing "\n" adds no line.
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e) {
			if (0 > e.Index || e.Index >= this.Items.Count) return;
			PrivListBoxItem item = this.Items[e.Index] as PrivListBoxItem;
			if (null == item || null == item.Text) return;

			SizeF size = e.Graphics.MeasureString(item.Text.TrimEnd('\n'), this.ItemFont(item));
			e.ItemHeight = (int)Math.Ceiling(size.Height) + 2;
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			if (0 > e.Index || e.Index >= this.Items.Count) {
				e.DrawBackground();
				return;
			}
			PrivListBoxItem item = this.Items[e.Index] as PrivListBoxItem;
			if (null == item) return;

			Rectangle bounds = e.Bounds;
			if (0 >= bounds.Width || 0 >= bounds.Height) return;

			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			Color fore = item.ForeColor;

			if (selected && !HilightByBorder) {
				using (SolidBrush back = new SolidBrush(SystemColors.Highlight)) {
					e.Graphics.FillRectangle(back, bounds);
				}
				fore = SystemColors.HighlightText;
			} else {
				using (LinearGradientBrush back = new LinearGradientBrush(bounds, item.BackColor, item.BackColorGradient, LinearGradientMode.Horizontal)) {
					e.Graphics.FillRectangle(back, bounds);
				}
			}

			using (SolidBrush text = new SolidBrush(fore)) {
				e.Graphics.DrawString(item.Text, this.ItemFont(item), text, bounds.X + 1, bounds.Y + 1);
			}

			if (null != item.urIcon) {
				e.Graphics.DrawIcon(item.urIcon, new Rectangle(bounds.Right - 17, bounds.Y + 1, 16, 16));
			}

			if (selected && HilightByBorder) {
				using (Pen frame = new Pen(SystemColors.Highlight)) {
					e.Graphics.DrawRectangle(frame, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				}
			}
		}
	}
}
