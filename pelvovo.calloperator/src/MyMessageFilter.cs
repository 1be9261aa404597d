/*
 * Routes six kinds of window messages (key down, key up, system character, mouse move, and left
 * button down and up) to one replaceable handler per kind before Windows Forms dispatches them.
 * Each set_wm_ method either installs a new handler and keeps the one it replaces, or, when given
 * null, puts the kept one back. PreFilterMessage picks the current handler by message code and
 * returns that handler's verdict.
 */
using System.Windows.Forms;

namespace pelvovo.calloperator
    {
    public class MyMessageFilter : IMessageFilter
        {
        /// <summary>
        /// Each message kind has a current handler and one saved predecessor. Both start as null,
        /// so messages of a kind pass through untouched until a handler is set for it.
        /// </summary>
        APPLICATION_WM focus_wm_keydown;
        APPLICATION_WM sav_focus_wm_keydown;
        APPLICATION_WM focus_wm_keyup;
        APPLICATION_WM sav_focus_wm_keyup;
        APPLICATION_WM focus_wm_syschar;
        APPLICATION_WM sav_focus_wm_syschar;
        APPLICATION_WM focus_wm_mousemove;
        APPLICATION_WM sav_focus_wm_mousemove;
        APPLICATION_WM focus_wm_mouseup;
        APPLICATION_WM sav_focus_wm_mouseup;
        APPLICATION_WM focus_wm_mousedn;
        APPLICATION_WM sav_focus_wm_mousedn;
        /// <summary>
        /// Counts keyup installs minus keyup restores. For example, two installs and one restore
        /// leave 1, and more restores than installs drive it below zero.
        /// </summary>
        internal int ref_wm_keyup = 0;

        /// <summary>
        /// Only one level is saved. Installing A and then B saves A, a null call restores A, and a
        /// second null call keeps A because the saved slot is never cleared. The other setters
        /// follow the same scheme.
        /// </summary>
        public void set_wm_keydown(APPLICATION_WM focus)
            {
            if (focus != null)
                {
                this.sav_focus_wm_keydown = this.focus_wm_keydown;
                this.focus_wm_keydown = focus;
                }
            else
                {
                this.focus_wm_keydown = this.sav_focus_wm_keydown;
                }
            }

       public void set_wm_keyup(APPLICATION_WM focus)
            {
            if (focus != null)
                {
                this.sav_focus_wm_keyup = this.focus_wm_keyup;
                this.focus_wm_keyup = focus;
                // Unlike the other message kinds, keyup also updates the counter, on both install
                // and restore.
                this.ref_wm_keyup++;
                }
            else
                {
                this.focus_wm_keyup = this.sav_focus_wm_keyup;
                this.ref_wm_keyup--;
                }
            }


        public void set_wm_syschar(APPLICATION_WM focus)
            {
            if (focus != null)
                {
                this.sav_focus_wm_syschar = this.focus_wm_syschar;
                this.focus_wm_syschar = focus;
                }
            else
                {
                this.focus_wm_syschar = this.sav_focus_wm_syschar;
                }
            }


        public void set_wm_mousemove(APPLICATION_WM focus)
            {
            if (focus != null)
                {
                this.sav_focus_wm_mousemove = this.focus_wm_mousemove;
                this.focus_wm_mousemove = focus;
                }
            else
                {
                this.focus_wm_mousemove = this.sav_focus_wm_mousemove;
                }
            }


        public void set_wm_mousedn(APPLICATION_WM focus)
            {
            if (focus != null)
                {
                this.sav_focus_wm_mousedn = this.focus_wm_mousedn;
                this.focus_wm_mousedn = focus;
                }
            else
                {
                this.focus_wm_mousedn = this.sav_focus_wm_mousedn;
                }
            }

        public void set_wm_mouseup(APPLICATION_WM focus)
            {
            if (focus != null)
                {
                this.sav_focus_wm_mouseup = this.focus_wm_mouseup;
                this.focus_wm_mouseup = focus;
                }
            else
                {
                this.focus_wm_mouseup = this.sav_focus_wm_mouseup;
                }
            }


        /// <summary>
        /// Returning true makes Windows Forms drop the message. Any other message code, or a listed
        /// kind with no current handler, ends at the final false, so normal dispatch goes on.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
            {
            if (m.Msg == 0x100)   //WM_KEYDOWN
                {
                if (this.focus_wm_keydown != null)
                    {
                    // The handler's result alone decides whether the message is consumed. The same
                    // holds for each branch below.
                    return this.focus_wm_keydown(m);
                    }
                }
            else
            if (m.Msg == 0x101)   //WM_KEYUP
                {
                if (this.focus_wm_keyup != null)
                    {
                    return this.focus_wm_keyup(m);
                    }
                }
            else
            if (m.Msg == 0x106)   //WM_SYSCHAR
                {
                if (this.focus_wm_syschar != null)
                    {
                    return this.focus_wm_syschar(m);
                    }
                }
            else
            if (m.Msg == 0x200)   //WM_MOUSEMOVE
                {
                if (this.focus_wm_mousemove != null)
                    {
                    return this.focus_wm_mousemove(m);
                    }
                }
            else
            if (m.Msg == 0x201)   //WM_LBUTTONDOWN
                {
                if (this.focus_wm_mousedn != null)
                    {
                    return this.focus_wm_mousedn(m);
                    }
                }
            else
            if (m.Msg == 0x202)   //WM_LBUTTONUP
                {
                if (this.focus_wm_mouseup != null)
                    {
                    return this.focus_wm_mouseup(m);
                    }
                }

            return false;
            }
        }
    }
