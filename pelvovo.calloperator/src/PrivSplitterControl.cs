/*
 * Implements a draggable vertical splitter as a user control that resizes the visible sibling to
 * its left. Mouse events drive a small state machine held in state_splitter. Moving over the
 * control shows the split cursor, pressing starts a drag, and further moves draw an inverted guide
 * line in screen coordinates, remembered in old_from/old_to. Releasing erases that line and calls
 * SplitterMoved. Neighbors are found by SetLeftRight through exact edge contact within the parent,
 * and are searched again on every drop and on a change to left docking; afterwards OnSplitterMoved
 * subscribers are notified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace pelvovo.calloperator {
    // Delegate for splitter moved notification handling
    public delegate void TCBOnSplitterMoved(PrivSplitterControl sender);

    /// <summary>
    /// none means idle, V1 means the cursor is hovering over the splitter, and V2 means a drag is
    /// in progress.
    /// </summary>
    internal enum ESplitterState {
        none = 0,
        V1 = 1,
        V2 = 2,
        H1 = 3,
        H2 = 4,
    }

    /*---------------------------------------------------------------------------------------*/
    /*---------------------------------------------------------------------------------------*/
    public class PrivSplitterControl : System.Windows.Forms.UserControl {
        /// <summary>
        /// Invoked at the end of SplitterMoved, after any resize; when null, nobody is notified.
        /// </summary>
        public TCBOnSplitterMoved OnSplitterMoved;

        private int p_MinControlSize;

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        // PrivControl right to left
        private Control left = null;
        // PrivControl left to right
        private Control right = null;

        // Drag and Drop
        private int state_splitter = (int)ESplitterState.none;
        /// <summary>
        /// Screen endpoints of the guide line currently on screen; an X of zero marks that no line
        /// is drawn, so a line is never erased twice.
        /// </summary>
        private Point old_from;
        private Point old_to;

        public PrivSplitterControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Assigned through the setter, so 25 pixels becomes the smallest width SplitterMoved
            // gives the left neighbor.
            MinControlSize = 25;
        }

        /*-----------------------------------------------------------------------------------*/
        /// Min width of control to the left of this splitter
        ///
        /*-----------------------------------------------------------------------------------*/
        public int MinControlSize {
            get {
                return p_MinControlSize;
            }
            set {
                // Negative values are clamped, e.g. -5 stores 0.
                p_MinControlSize = (value >= 0) ? value : 0;
            }
        }

        /// <summary>
        /// Searches the parent's visible children for exact edge contact only, so a control one
        /// pixel off is not found; if several match, the last in Controls order wins. Both fields
        /// are reset first, so a previous neighbor never survives a search.
        /// </summary>
        private void SetLeftRight() {
            // determine control to the left/right of the splitter
            if (Parent == null) return;
            left = right = null;
            for (int k = 0; k < Parent.Controls.Count; k++) {
                Control c = Parent.Controls[k];
                if (c.Visible == false) continue;
                int c_right = c.Bounds.X + c.Width;
                int c_left = c.Bounds.X;
                switch (Dock) {
                case DockStyle.Left:
                case DockStyle.Right: {
                    // For a control at X=100 with width 150, c_right is 250, so it counts as left
                    // only if this splitter's X is 250.
                    if (c_right == this.Bounds.X) {
                        left = c;
                        continue;
                    } else if (c_left == this.Bounds.X + this.Bounds.Width) {
                        right = c;
                        continue;
                    }
                }
                break;
                default: {
                }
                break;
                }
                // Reached for controls that matched neither side, and for every control under any
                // other Dock value; it writes a trace line to the console.
                Console.WriteLine("control.name={0} control.left={1} control.right={2}, this.name={3} this.right={4}", c.Name, c.Bounds.X, c.Bounds.X+c.Width,
                      this.Name, this.Bounds.X);
            }
        }

        /// <summary>
        /// Snaps the splitter to the left neighbor's right edge, with the same top and height and a
        /// fixed width of 10; e.g. a left control at X 0 with width 200 puts the splitter at X 200.
        /// </summary>
        private void PosRightToLeft() {
            if (left == null) return;
            Rectangle r = Bounds;
            r.Height = left.Bounds.Height;
            // left.location + size
            r.Y = left.Bounds.Y;
            r.X = left.Bounds.X + left.Bounds.Width;
            r.Width = 10;
            Bounds = r;
        }

        private void SplitterMoved() {

            // Neighbors are looked up again at each drop, so the resize acts on the control
            // adjacent now.
            SetLeftRight();
            // Cursor.Position is in screen coordinates; converting it to the parent's client space
            // matches the space of left.Bounds.
            Point p = Parent.PointToClient(Cursor.Position);
            switch (Dock) {
            case DockStyle.Left: {
                if (left == null) return;
                // The new width runs from the left control's X to the cursor and is never below
                // MinControlSize; e.g. left at X 10 and cursor at 30 give 20, which is raised to
                // the default 25.
                int k = p.X - left.Bounds.X;
                left.Width = (k > MinControlSize) ? k : MinControlSize;
            }
            break;
            case DockStyle.Right: {
            }
            break;
            }

            // Also reached under docks other than Left, but skipped when a Left-docked splitter
            // finds no left neighbor, because that case returns earlier.
            if (OnSplitterMoved != null) OnSplitterMoved(this);
        }

        /*-----------------------------------------------------------------------------------*/
        /// Clean up any resources being used.
        ///
        /*-----------------------------------------------------------------------------------*/
        protected override void Dispose(bool disposing) {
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
            this.Name = "PrivSplitterControl";
            this.BindingContextChanged += new System.EventHandler(this.PrivSplitterControl_BindingContextChanged);
            this.DockChanged += new System.EventHandler(this.PrivSplitterControl_DockChanged);
            this.Load += new System.EventHandler(this.PrivSplitterControl_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PrivSplitterControl_MouseUp);
            this.ParentChanged += new System.EventHandler(this.PrivSplitterControl_ParentChanged);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrivSplitterControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PrivSplitterControl_MouseDown);
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_Load(object sender, System.EventArgs e) {
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_ParentChanged(object sender, System.EventArgs e) {

        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_DockChanged(object sender, System.EventArgs e) {
            // Does nothing while the control has no parent or the parent has no children.
            if (Parent == null || Parent.Controls.Count <= 0) return;
            // Only left docking repositions the splitter; other dock values leave its bounds
            // unchanged.
            if (DockStyle.Left == Dock) {
                SetLeftRight();
                PosRightToLeft();
            }
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_BindingContextChanged(object sender, System.EventArgs e) {
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {

            switch (state_splitter) {
            case (int)ESplitterState.none:
                // Any mouse move arms the hover state; the next move checks whether the cursor is
                // still over the splitter.
                state_splitter = (int)ESplitterState.V1;
                break;

            case (int)ESplitterState.V1: {
                // Leaving the splitter's bounds while hovering restores the default cursor and
                // drops back to idle.
                if (Bounds.Contains(Parent.PointToClient(Cursor.Position))) {
                    Cursor.Current = System.Windows.Forms.Cursors.VSplit;
                } else {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    state_splitter = (int)ESplitterState.none;
                }
            }
            break;

            case (int)ESplitterState.V2: {
                if (Parent.Bounds.Contains(Parent.PointToClient(Cursor.Position))) {
                    Point p1 = Parent.PointToScreen(this.Location);
                    Point p2 = PointToScreen(this.Location);
                    p2.Y += (Height - Bounds.Y);
                    // Both endpoints take the cursor's screen X, so the guide is a vertical line
                    // that follows the mouse sideways.
                    p2.X = p1.X = Cursor.Position.X;

                    // Reversible lines invert the screen, so drawing the previous line again
                    // erases it before the new one is drawn.
                    if (old_from.X != 0) {
                        ControlPaint.DrawReversibleLine(old_from, old_to, System.Drawing.Color.Black);
                        old_to.X = old_from.X = 0;
                    }
                    ControlPaint.DrawReversibleLine(p1, p2, System.Drawing.Color.Black);
                    // Remembered so the next move or the mouse-up can erase this line.
                    old_from = p1;
                    old_to = p2;

                }
            }
            break;
            }
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {

            // Only a release during a drag acts; releases in other states are ignored.
            switch (state_splitter) {
            case (int)ESplitterState.V2: {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                state_splitter = (int)ESplitterState.none;

                // The guide is erased before the resize, otherwise the inverted line would stay on
                // screen.
                if (old_from.X != 0) {
                    ControlPaint.DrawReversibleLine(old_from, old_to, System.Drawing.Color.Black);
                    old_to.X = old_from.X = 0;
                }

                SplitterMoved();
            }
            break;
            }
        }

        /*-----------------------------------------------------------------------------------*/
        /*-----------------------------------------------------------------------------------*/
        private void PrivSplitterControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {

            // A press starts a drag only from the hover state; a press while idle is ignored.
            switch (state_splitter) {
            case (int)ESplitterState.V1: {
                Cursor.Current = System.Windows.Forms.Cursors.VSplit;
                state_splitter = (int)ESplitterState.V2;
            }
            break;
            }
        }
    } // class
} // namespace
