/*
 * A ListView that switches to drawing its own rows one second after it is built, and paints a
 * faint embedded bitmap in the middle of the list while it has no items. The constructor loads the
 * resource bitmap, rewrites its alpha and starts a timer; the timer's first tick turns on user
 * painting and then stops it. After that, OnPaint draws whole items in non-Details views, or each
 * column cell of each row in Details view using column bounds shared across rows. Key-up
 * notifications for left/right arrows and keypad 4/6 are handed to an optional callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pelvovo.calloperator
{
    public class FlickerFreeListView : System.Windows.Forms.ListView
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Timer timerStartupDelay;
        /// <summary>
        /// Called with this control and the raw key-up message; while null, those keys are not
        /// forwarded.
        /// </summary>
        internal TCBFlickerKeyup CBFlickerKeyup = null;

        /// <summary>
        /// When true, DrawSubItems leaves selected rows in their own colors and marks them with
        /// lines and an end bar instead; DrawItem ignores it.
        /// </summary>
        private bool p_hilight_by_border = false;
        public bool HilightByBorder { get { return p_hilight_by_border; } set { p_hilight_by_border = value; } }

        /// <summary>
        /// Holds the logo after setAlpha, which replaces the loaded bitmap with an alpha-rewritten
        /// copy.
        /// </summary>
        Bitmap bmp;

        public FlickerFreeListView()
        {
            InitializeComponent();
            bmp = (Bitmap)Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("pelvovo.calloperator.ilogo.bmp"));
            // Alpha 15 out of 255 leaves the logo about 6% opaque, so it shows as a faint
            // watermark.
            setAlpha(15);
            // User painting stays off until the timer's first tick after its 1000 ms interval, so
            // the native control paints itself until then.
            timerStartupDelay.Start();
        }

        void setAlpha(byte alpha)
        {

            // Every pixel of the copy keeps its RGB and gets the given alpha, so any transparency
            // the source had is overwritten.
            Bitmap b = new Bitmap(bmp);
            for (int xx = 0; xx < bmp.Width; xx++)
                for (int yy = 0; yy < bmp.Height; yy++)
                {
                    Color c = bmp.GetPixel(xx, yy);
                    b.SetPixel(xx, yy, Color.FromArgb(alpha, c.R, c.G, c.B));
                }
            bmp = b;
        }

        internal void TurnOnOwnerdraw()
        {
            // UserPaint routes painting to OnPaint and OnPaintBackground; EnableNotifyMessage is
            // what makes OnNotifyMessage run, so key-up forwarding starts only here.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.EnableNotifyMessage | ControlStyles.DoubleBuffer, true);
        }

        internal void TurnOffOwnerdraw()
        {
            // Clearing EnableNotifyMessage along with the paint styles also stops CBFlickerKeyup
            // from being called.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.EnableNotifyMessage | ControlStyles.DoubleBuffer, false);
        }

        protected override void OnNotifyMessage(Message m)
        {
            //Forward released arrow and keypad keys (WM_KEYUP)
            if (m.Msg == 257)
            {
                // Only the left and right arrow keys and keypad 4 and 6 are forwarded.
                switch (m.WParam.ToInt32())
                {
                    case (int)Keys.Right:
                    case (int)Keys.Left:
                    case (int)Keys.NumPad4:
                    case (int)Keys.NumPad6:
                        if (this.CBFlickerKeyup != null)
                            this.CBFlickerKeyup(this, m);
                        break;
                    default:
                        break;
                }
            }
            // The message is passed to the base class whether or not it was forwarded.
            base.OnNotifyMessage(m);
        }

        protected override void OnPaintBackground(PaintEventArgs pea)
        {
            base.OnPaintBackground(pea);
            // Draw the logo on the empty ListView.
            if (this.Items.Count <= 0)
            {
                // Integer division centres the logo; a 400x300 control with a 100x50 bitmap gives
                // x 150 and y 125.
                int x = this.Size.Width / 2 - bmp.Size.Width / 2;
                int y = this.Size.Height / 2 - bmp.Size.Height / 2;

                pea.Graphics.DrawImage(bmp,x,y);
            }
        }

        #region private - owner draw
        private Rectangle[] GetColBounds()
        {
            // The array length is the column count, and each entry's X is the running sum of
            // earlier widths from the rows' left edge, which moves left as the view is scrolled;
            // unscrolled, for widths 80 and 120 the bounds start at X 0 and 80. Y and Height
            // stay 0 until DrawSubItems fills them per row.
            Rectangle[] ret = new Rectangle[Columns.Count];
            int x = Items.Count > 0 ? Items[0].Bounds.X : 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                ret[i].X = x;
                ret[i].Width = Columns[i].Width;
                x = x + Columns[i].Width;
            }
            return ret;
        }
        /// <summary>
        /// Draws one item in a non-Details view: icon first, then the label background and text, so
        /// the fill covers only the label rectangle and not the icon.
        /// </summary>
        private void DrawItem(ListViewItem item, PaintEventArgs pea)
        {
            if (null != item.ImageList && item.ImageIndex >= 0)
                item.ImageList.Draw(pea.Graphics, item.GetBounds(ItemBoundsPortion.Icon).Location, item.ImageIndex);

            SolidBrush backgroundbrush;
            SolidBrush foregroundbrush;

            if (item.Selected)
            {
                if (Focused)
                {
                    backgroundbrush = new SolidBrush(SystemColors.Highlight);
                    foregroundbrush = new SolidBrush(SystemColors.HighlightText);
                }
                else
                {
                    backgroundbrush = new SolidBrush(SystemColors.InactiveCaption);
                    foregroundbrush = new SolidBrush(SystemColors.InactiveCaptionText);
                }
            }
            else
            {
                backgroundbrush = new SolidBrush(item.BackColor);
                foregroundbrush = new SolidBrush(item.ForeColor);
            }

            pea.Graphics.FillRectangle(backgroundbrush, item.GetBounds(ItemBoundsPortion.Label));

            // The point overload lets text run past the label, while the rectangle overload wraps
            // and clips it within the label bounds.
            if (View.Details != this.View)
                pea.Graphics.DrawString(item.Text, item.Font, foregroundbrush, item.GetBounds(ItemBoundsPortion.Label).Location);
            else
            {
                RectangleF layout = item.GetBounds(ItemBoundsPortion.Label);
                pea.Graphics.DrawString(item.Text, item.Font, foregroundbrush, layout);
            }
            backgroundbrush.Dispose();
            foregroundbrush.Dispose();
        }

        /// <summary>
        /// Draws one Details row cell by cell; the loop stops at whichever is fewer, subitems or
        /// columns, so columns beyond the row's subitems get no fill or text.
        /// </summary>
        private void DrawSubItems(ListViewItem item, PaintEventArgs pea, Rectangle[] colBounds)
        {
            SolidBrush foregroundbrush = null;
            SolidBrush backgroundbrush = null;
            if (!HilightByBorder && item.Selected)
            {
                if (Focused)
                {
                    backgroundbrush = new SolidBrush(SystemColors.Highlight);
                    foregroundbrush = new SolidBrush(SystemColors.HighlightText);
                }
                else
                {
                    backgroundbrush = new SolidBrush(SystemColors.InactiveCaption);
                    foregroundbrush = new SolidBrush(SystemColors.InactiveCaptionText);
                }
            }
            // A null foreground brush here means the row is unselected or HilightByBorder is on,
            // so the item's own colors are used.
            if (foregroundbrush == null)
            {
                backgroundbrush = new SolidBrush(item.BackColor);
                foregroundbrush = new SolidBrush(item.ForeColor);
            }

            for (int j = 0; j < item.SubItems.Count && j < colBounds.Length; ++j)
            {
                ListViewItem.ListViewSubItem subItem = item.SubItems[j];
                // colBounds is shared by every row of one paint, so Y and Height are overwritten
                // for each row before use.
                colBounds[j].Y = item.Bounds.Y;
                colBounds[j].Height = item.Bounds.Height;
                pea.Graphics.FillRectangle(backgroundbrush, colBounds[j]);

                if (j == 0)
                {
                    if (null != item.ImageList && item.ImageIndex >= 0)
                        item.ImageList.Draw(pea.Graphics, item.GetBounds(ItemBoundsPortion.Icon).Location, item.ImageIndex);

                    // Column 0 text uses the label bounds so it starts after the icon rather than
                    // at the cell's left edge.
                    pea.Graphics.DrawString(subItem.Text, subItem.Font, foregroundbrush, item.GetBounds(ItemBoundsPortion.Label));
                }
                else
                    pea.Graphics.DrawString(subItem.Text, subItem.Font, foregroundbrush, colBounds[j]);

                if (HilightByBorder && item.Selected)
                {
                    Pen framepen = new Pen(SystemColors.Highlight);
                    if (!Focused)
                        framepen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    // The top line is at the row's Y and the bottom at Y + Height - 1; a row at Y
                    // 20 with height 17 gets lines at 20 and 36. The lines are dotted when the
                    // control lacks focus.
                    pea.Graphics.DrawLine(framepen, colBounds[j].X, colBounds[j].Y, colBounds[j].X + colBounds[j].Width, colBounds[j].Y);
                    pea.Graphics.DrawLine(framepen, colBounds[j].X, colBounds[j].Y + colBounds[j].Height - 1, colBounds[j].X + colBounds[j].Width, colBounds[j].Y + colBounds[j].Height - 1);
                    framepen.Dispose();
                    if (j + 1 >= item.SubItems.Count)
                    {
                        // On the row's last drawn subitem a 3-pixel bar closes the frame; for a
                        // cell at X 80, width 120 it covers X 197 to 199.
                        pea.Graphics.FillRectangle(SystemBrushes.Highlight, colBounds[j].X + colBounds[j].Width - 3, colBounds[j].Y, 3, colBounds[j].Height);
                    }
                }
            }
            backgroundbrush.Dispose();
            foregroundbrush.Dispose();
        }

        #endregion

        /// <summary>
        /// Runs only once user painting is on; items whose bounds miss the clip rectangle are
        /// skipped.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pea)
        {
            try
            {
                if (View.Details != this.View)
                    foreach (ListViewItem item in this.Items)
                    {
                        if (pea.ClipRectangle.IntersectsWith(item.GetBounds(ItemBoundsPortion.Entire)))
                            this.DrawItem(item, pea);
                    }
                else //View.Details == this.View
                {
                    // Computed once per paint because every row shares the same column X positions
                    // and widths.
                    Rectangle[] colBounds = this.GetColBounds();

                    foreach (ListViewItem item in this.Items)
                    {
                        if (pea.ClipRectangle.IntersectsWith(item.GetBounds(ItemBoundsPortion.Entire)))
                            this.DrawSubItems(item, pea, colBounds);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and not rethrown, so a failing item leaves
                // the rest of that paint undrawn.
                Console.WriteLine("OnPaintExc=" + e.Message.ToString());
            }
        }
        protected override void Dispose(bool disposing)
        {
            // components owns the startup timer, so disposing it disposes the timer too.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerStartupDelay = new System.Windows.Forms.Timer(this.components);
            // 
            // timerStartupDelay
            // 
            this.timerStartupDelay.Interval = 1000;
            this.timerStartupDelay.Tick += new System.EventHandler(this.timerStartupDelay_Tick);
        }

        private void timerStartupDelay_Tick(object sender, EventArgs e)
        {
            // Stopping first makes this tick the only one, so owner draw is switched on once.
            this.timerStartupDelay.Stop();
            this.TurnOnOwnerdraw();
        }
    }
}
