using System.Drawing;
using System.Globalization;

namespace pelvovo.calloperator {
	/// <summary>
	/// Colours and font of a user row in one state.
	/// </summary>
	internal class FlickerInfo {
		private Color p_back;
		private Color p_fore;
		private Font p_font;

		internal FlickerInfo(Color back, Color fore, Font font) {
			this.p_back = back;
			this.p_fore = fore;
			this.p_font = font;
		}

		public Color Back { get { return this.p_back; } }
		public Color Fore { get { return this.p_fore; } }
		public Font font { get { return this.p_font; } }
	}

	/// <summary>
	/// The colours of the four user states and the one font they share, read from the option
	/// settings: "blf_font_name" (font family), "blf_font_size" (points, invariant number such
	/// as "8.25") and "color_STATE_back" / "color_STATE_fore" for STATE registered,
	/// unregistered, active and alerting ("#RRGGBB" or a colour name, as ColorTranslator.FromHtml
	/// reads it). A missing or empty setting keeps the default. Only FlickerScheme.Default is
	/// passed by the callers, and the scheme changes nothing.
	/// </summary>
	internal class FlickerInfos {
		private FlickerInfo p_registered;
		private FlickerInfo p_unregistered;
		private FlickerInfo p_active;
		private FlickerInfo p_alerting;

		internal FlickerInfos(FlickerScheme scheme, Font font, pelvovo.IPbxWrapper.IPbxWrapper data) {
			Font f = this.read_font(font, data);

			this.p_registered = new FlickerInfo(
				this.read_color(data, "color_registered_back", SystemColors.Window),
				this.read_color(data, "color_registered_fore", SystemColors.WindowText), f);
			this.p_unregistered = new FlickerInfo(
				this.read_color(data, "color_unregistered_back", SystemColors.Window),
				this.read_color(data, "color_unregistered_fore", SystemColors.GrayText), f);
			this.p_active = new FlickerInfo(
				this.read_color(data, "color_active_back", Color.LightCoral),
				this.read_color(data, "color_active_fore", Color.Black), f);
			this.p_alerting = new FlickerInfo(
				this.read_color(data, "color_alerting_back", Color.Yellow),
				this.read_color(data, "color_alerting_fore", Color.Black), f);
		}

		/// <summary>
		/// Registered, not talking and not alerted.
		/// </summary>
		public FlickerInfo registered { get { return this.p_registered; } }
		public FlickerInfo unregistered { get { return this.p_unregistered; } }
		/// <summary>
		/// Talking on at least one channel.
		/// </summary>
		public FlickerInfo active { get { return this.p_active; } }
		public FlickerInfo alerting { get { return this.p_alerting; } }

		/// <summary>
		/// Without a font setting the given font itself is used, so callers comparing fonts see
		/// no change.
		/// </summary>
		private Font read_font(Font font, pelvovo.IPbxWrapper.IPbxWrapper data) {
			string name = (string) data.config_get_value_as("blf_font_name", typeof(string));
			string value = (string) data.config_get_value_as("blf_font_size", typeof(string));
			float size = 0;

			if (null != value) {
				float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out size);
			}

			if ((null == name || 0 == name.Length) && 0 >= size) {
				return font;
			}

			return new Font(
				null == name || 0 == name.Length ? font.FontFamily.Name : name,
				0 < size ? size : font.SizeInPoints,
				font.Style);
		}

		private Color read_color(pelvovo.IPbxWrapper.IPbxWrapper data, string key, Color color) {
			string value = (string) data.config_get_value_as(key, typeof(string));

			if (null == value || 0 == value.Length) {
				return color;
			}

			return ColorTranslator.FromHtml(value);
		}
	}
}
