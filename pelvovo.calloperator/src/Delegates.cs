/*
 * Declares callback delegate types, most of which take no arguments, and the DISPLAY_BY
 * enumeration for use elsewhere in the namespace; none of it holds state or runs logic.
 */
using System.Windows.Forms;

namespace pelvovo.calloperator {
    /*---------------------------------------------------------------------------------------*/
    /*---------------------------------------------------------------------------------------*/
    public delegate bool APPLICATION_WM(System.Windows.Forms.Message m);

    /// <summary>
    /// Values are explicit: NAME is 0, and E164_H323 is 3, which is the bitwise OR of E164 (1) and
    /// H323 (2).
    /// </summary>
    public enum DISPLAY_BY {
        NAME = 0,
        E164 = 1,
        H323 = 2,
        E164_H323 = 3,
    }

    public delegate void HotkeyHandler(uint id);
    public delegate void TCBActiveButtonStatus();
    public delegate void TCBActiveDoubleClick();
    public delegate void TCBActiveItemDrag();
    public delegate void TCBApplyHandler();
    public delegate void TCBBlfContext(string menu, string user);
    public delegate void TCBBlfDoubleClick();
    public delegate void TCBBlfDragDrop(object data, string guid);
    public delegate void TCBFlickerKeyup(FlickerFreeListView flv, System.Windows.Forms.Message m);
    /// <summary>
    /// Returns object, so callers must cast the result to the type of the requested item.
    /// </summary>
    public delegate object TCBGet(string what);
    public delegate void TCBInCallsButtonStatus();
    public delegate void TCBJournalButtonStatus();
    public delegate void TCBJournalDoubleClick();
} // namespace
