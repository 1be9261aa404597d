/*
 * Provides a text box that registers itself as an application-wide message filter, so key-down and
 * key-up messages on the application's message loop, not only those aimed at this box, are first
 * offered to the OnFilterKey callback. The callback's return value decides whether a message is
 * swallowed. The filter is added in the constructor and removed again on disposal.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace pelvovo.calloperator {
    /*---------------------------------------------------------------------------------------*/
    /*---------------------------------------------------------------------------------------*/
    public delegate bool FilterKeyHandler(System.Windows.Forms.Keys keyCode, bool keyUp);
    /*---------------------------------------------------------------------------------------*/
    /*---------------------------------------------------------------------------------------*/
    public class PrivTextControl : System.Windows.Forms.TextBox, System.Windows.Forms.IMessageFilter {

        /// <summary>
        /// Returning true consumes the key message; when null, every message passes through.
        /// </summary>
        internal FilterKeyHandler OnFilterKey;

        /// Required designer variable.
        private System.ComponentModel.Container components = null;

        public PrivTextControl() {

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Registration is global, so every instance gets all key messages of the loop until
            // Dispose removes it.
            Application.AddMessageFilter(this);
        }

        /*-----------------------------------------------------------------------------------*/
        /// Clean up any resources being used; the application-wide filter is removed.
        ///
        /*-----------------------------------------------------------------------------------*/
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Removal happens only on explicit disposal, not when called with disposing false.
                Application.RemoveMessageFilter(this);
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /*-----------------------------------------------------------------------------*/
        // filter/handle keyboard messages orginating from e.g. Parent
        //
        /*-----------------------------------------------------------------------------*/
        public bool PreFilterMessage(ref Message m) {
            switch (m.Msg) {
            // 0x0100 is WM_KEYDOWN and 0x0101 is WM_KEYUP; the second callback argument is true
            // only for key-up.
            case 0x0100:
            case 0x101:
                if (OnFilterKey != null) {
                    // For these messages WParam carries the virtual-key code, which maps directly
                    // onto Keys values.
                    return OnFilterKey((Keys)(int)m.WParam, (m.Msg == 0x0101));
                }
                break;
            }
            return false;
        }

        /*-----------------------------------------------------------------------------------*/
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///
        /*-----------------------------------------------------------------------------------*/
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    } // class
} // namespace
