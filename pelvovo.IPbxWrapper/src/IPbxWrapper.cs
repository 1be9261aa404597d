/*
 * Declares the contract between a Windows Forms front end and a pbx web-service wrapper. An
 * IPbxWrapperCreator builds an IPbxWrapper for a given IGui. Through the wrapper the GUI drives
 * configuration, session setup, call control, diversions and user lookups. The IGui methods accept
 * user, call and journal changes and asynchronous lookup and update results. ICall, IUser,
 * IJournalEntry, IGroup, IRedialEntry and IDiversion are data views passed across that boundary,
 * and the enums give meaning to their numeric type and state values.
 */
namespace pelvovo.IPbxWrapper
{
  using System;
  using System.Collections;
  using System.Web.Services;  
  using System.Windows.Forms;  

  using pelvovo.IPbx.pbx;

  public interface IPbxWrapperCreator
  {
    IPbxWrapper create(IGui form);
  }

  public interface IPbxWrapper
  {
    #region CONFIG
    IDictionary config 
    {
      get;
    }
    void config_read(string subkey);
    void config_write(string subkey);
    object config_get_value_as(string name, Type type);
    void config_set_value(string name, object val);
    #endregion
    #region PBX - DEFAULT ACCESS
    bool pbx_setup(string appl);
    void pbx_shutdown();
    int pbx_UserInitialize(string name, bool request_xferred_calls);
    void pbx_BeginPoll();
    void pbx_accept(int call_handle);
    void pbx_clear(int call_handle);
    void pbx_redirect(int call_handle, string cn, string e164, string h323);
    void pbx_transfer(int call_handle_A, int call_handle_B);
    void pbx_call(int user_handle, string cn, string e164, string h323);
    int pbx_pickup(int user_handle, string cn, int call);
    bool pbx_license(string license);
    string pbx_admin(string xml);
    int pbx_echo();
    void pbx_async_find_users(object context, string cn, string h323, string e164, int count);
    void pbx_async_update_info(string type);
    IDiversion[] diversion_query(string name);
    bool diversion_add(IDiversion div, string name);
    bool diversion_del(IDiversion div, string name);
    IDiversion diversion_make(string type, string dest);
    #endregion
    #region PBX - DATA
    ICall get_call_by_handle(int user_handle, int call_handle);
    IUser get_user_by_handle(int handle);
    IUser get_user_by_guid(string guid);
    ICollection get_user_collection();
    IRedialEntry[] get_redial_entries();
    int conf_count_calls(string confId);
    string GetHttp(string url);
    string GetBoxName();
    #endregion
    #region PBX - EXTENDED DATA
    void journal_add(ICall call);
    Hashtable groups_get();
    #endregion
  }

  public interface IGui
  {
    void FormAddUser(IUser user);
    void FormRemoveUser(IUser user);
    void FormUpdateUser(IUser user);

    void FormAddCall(ICall call);
    void FormRemoveCall(ICall call);
    void FormUpdateCall(ICall call);

    void FormAddJournalEntry(IJournalEntry entry);
    void FormRemoveJournalEntry(IJournalEntry entry);
    void FormAsyncFindUserResult(object context, IUser user, IDiversion[] divs);
    /// <summary>
    /// On the wrapper side, the master lookup raises an update with type "_MASTER_" and the master
    /// location url as its value.
    /// </summary>
    void FormAsyncUpdateInfoResult(string type, object val);
  }

  /// <summary>
  /// call back (call) interface, packs some pbx web services call data into struct
  /// applcation and user can set/get referrence to his owen data using 
  /// application_context_set/get()
  /// </summary>
  public interface ICall
  {
    #region PUBLIC INTERFACE
    int handle
    {
      get;
    }

    string e164
    {
      get;
    }

    bool outbound
    {
      get;
    }

    string h323
    {
      get;
    }

    int state
    {
      get;
    }

    int user
    {
      get;
    }

    string leg2_e164
    {
      get;
    }

    string leg2_h323
    {
      get;
    }
    string ct_e164
    {
      get;
    }

    string ct_h323
    {
      get;
    }

    string confId
    {
      get;
    }

    string remark
    {
      get;
      set;
    }

    IJournalType journal_type
    {
      get;
      set;
    }
    #endregion
    string get_state_text();
    void application_context_set(object hash, object val);
    object application_context_get_as(object hash, Type type);
    void application_context_remove(object hash);
    bool is_active();
  }

  public enum IJournalType
  {
    NONE       = 0,
    MISSED     = 1,
    CONNECTED  = 2,
    DISPATCHED = 3
  }

  public enum ICallState
  {
    IDLE = 0,
    SETUP = 1,
    SETUP_ACK = 2,
    CALLP_ROC = 3,
    ALERT = 4,
    CONNECT = 5,
    DISC_IN = 6,
    DISC_OUT = 7,
    PARKED = 8,
    /// <summary>
    /// Mask with 15 to get the plain state, and test bit 128 for direction: a state of 132 is 128 |
    /// 4, an incoming call in ALERT, since 132 &amp; 15 = 4.
    /// </summary>
    iCS_CALLSTATE = 15, // mask of the state above
    iCF_INCOMING = 128  // flag: an incoming call
  }

  /// <summary>
  /// journal entry interface, packs some joournal data into struct
  /// applcation and user can set/get referrence to his owen data using 
  /// application_context_set/get()
  /// </summary>
  public interface IJournalEntry
  {
    IJournalType type { get; }
    DateTime act_in { get; }
    string e164 { get; }
    string h323 { get; }
    bool outbound { get; }
    object app_context { get; set; }
  }

  /// <summary>
  /// user interface, packs some user data into struct
  /// applcation and user can set/get referrence to his owen data using 
  /// application_context_set/get()
  /// </summary>
  public interface IUser
  {
    #region PUBLIC INTERFACE
    int handle
    {
      get;
    }

    string name
    {
      get;
    }

    string guid
    {
      get;
    }

    int state
    {
      get;
    }

    int alert
    {
      get;
    }

    int channel
    {
      get;
    }

    string e164
    {
      get;
    }

    string h323
    {
      get;
    }

    IGroup[] groups
    {
      get;
    }

    string loc
    {
      get;
    }
    #endregion

    void application_context_set(object hash, object val);
    object application_context_get_as(object hash, Type type);
    void application_context_remove(object hash);
    bool HasGroupChanged();
  }

  public interface IRedialEntry
  {
    string number { get; }
    string name { get; }
  }

  public interface IGroup
  { 
    string name { get; }
    bool active { get; }
  }

  public enum IDiversionType
  {
    CFU  = 0,
    CFNR = 1, 
    CFB  = 2,
    /// <summary>
    /// admin_inspect turns a cfu diversion into CCFU when its ep element has a following sibling,
    /// which marks a second destination.
    /// </summary>
    CCFU = 3   // CFU of secondary number (group) - addidional info to CFU..
  }

  /// <summary>
  /// Arrays built by admin_inspect have room for 20 entries and leave unused slots null after the
  /// last diversion, so readers must skip null entries.
  /// </summary>
  public interface IDiversion
  {
    IDiversionType type { get; set; }
    string dest_e164 { get; set; }
    string dest_h323 { get; set; }
    /// <summary>
    /// Holds the complete cd element as admin_inspect read it, so attributes not mapped to type or
    /// destination are still available.
    /// </summary>
    string xml { get; set; }
  };
}
