namespace pelvovo.calloperator
{
	using System;
	using System.Drawing;

	public partial class Form1
	{
		/// <summary>
		/// Keeps the message filter, the registry sub-key and the licence text of the command
		/// line, hands the filter this form's key and mouse handlers and loads the diversion icon
		/// of the search results. Everything else starts in Form1_Load.
		/// </summary>
		public Form1(MyMessageFilter filter, string sub, string lic)
		{
			InitializeComponent();

			this.filter = filter;
			this.sub = sub;
			this.lic = lic;

			this.filter.set_wm_keydown(new APPLICATION_WM(this.wm_keydown));
			this.filter.set_wm_keyup(new APPLICATION_WM(this.wm_keyup));
			this.filter.set_wm_syschar(new APPLICATION_WM(this.wm_syschar));
			this.filter.set_wm_mousemove(new APPLICATION_WM(this.wm_mousemove));
			this.filter.set_wm_mousedn(new APPLICATION_WM(this.wm_mousedn));
			this.filter.set_wm_mouseup(new APPLICATION_WM(this.wm_mouseup));

			this.icon_cfus = new System.Drawing.Icon(this.GetType().Assembly.GetManifestResourceStream("pelvovo.calloperator.cfu.ico"));
		}
	}
}
