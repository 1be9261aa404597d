namespace pelvovo.IPbxWrapper
{
  using System;
  using System.Net;
  using System.IO;
  using System.Text;
  using System.Collections;
  using System.Threading;
  using System.Windows.Forms;
  using System.Diagnostics;

  using pelvovo.IPbx; // pbx WEB-Service
  using pelvovo.IPbx.pbx;


  // Delegates -----------------------------------------------

  internal delegate void DelegateUser(UserInfo u);
  internal delegate void DelegateCall(CallInfo c);
  internal delegate void DelegateAsyncFindUserResult(object context, UserInfo u, IDiversion[] divs);
  internal delegate void DelegateAsyncUpdateInfoResult(string type, object val);

  // ---------------------------------------------------------

  /// <summary>
  /// wraps a pbx session and adrresses to pbx web-services.
  /// e.g. a connected session (for initialze, userinitialize, and poll) and
  /// a reading, non polling session (for license, echo etc).
  /// </summary>
  internal class wrap
  {
    /// <summary>
    /// Marshals one poll result onto the UI thread; the signature matches SynchronizedPollCallback
    /// so Control.Invoke can pass the AnyInfo as its single argument.
    /// </summary>
    internal delegate void DelegateSynchronized(AnyInfo a);
    internal delegate void DelegateSynchronizedAsyncFindUserResult(object context, UserInfo u, IDiversion[] divs);
    internal delegate void DelegateSynchronizedAsyncUpdateInfoResult(string type, object val);
    internal delegate object[] PollDelegate(int session);

    /// <summary>
    /// Callback chains built with Delegate.Combine; null means nobody is listening and every
    /// dispatch site checks for null first.
    /// </summary>
    private DelegateUser CbUser = null;
    private DelegateCall CbCall = null;
    private DelegateAsyncFindUserResult CbAsyncFindUserResult = null;
    private DelegateAsyncUpdateInfoResult CbAsyncUpdateInfoResult = null;

    /// <summary>
    /// Two proxies on purpose: a pending Poll would otherwise block requests sharing the same HTTP
    /// connection.
    /// </summary>
    private pelvovo.IPbx.pbx.pbx pbxReq = null;  // web-service proxy for request
    private pelvovo.IPbx.pbx.pbx pbxPoll = null;  // web-service proxy for poll
    /// <summary>
    /// Zero means no open session; throw_if_no_session and PollCallback both test for it.
    /// </summary>
    private int session_handle = 0;
    /// <summary>
    /// Filled by Initialize and sent back with every Echo.
    /// </summary>
    private int key = 0;
    /// <summary>
    /// Keyed by service url, holding one wrap per site; every access takes a lock on this table
    /// because FindUsers threads read and add entries.
    /// </summary>
    internal Hashtable location_proxies = new Hashtable(100);

    private Control control = null;

    private string account = null;
    private string password = null;
    private string url_master = null;
    /// <summary>
    /// Set only by a failed poll callback and never reset here, so every later Echo throws until
    /// the application restarts.
    /// </summary>
    private string str_poll_exception = null;

    // event log
    private EventLog eventLog = null;
    /// <summary>
    /// Only numbers the find threads so each one gets a distinct name.
    /// </summary>
    private int i_find_users = 0;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="control">the form in use. needed for delegate synchronisation</param>
    internal wrap(Control control)
    {
      this.control = control;
    }

    /// <summary>
    /// private helper functions
    /// </summary>
    private void throw_if_no_session()
    {
      if (session_handle == 0)
      { // fatal
        throw new Exception("pbx session is unavailable!");
      }
    }
    private void throw_if_no_pbx()
    {
      if (pbxReq == null || pbxPoll == null)
      { // fatal
        throw new Exception("pbx proxy is unavailable!");
      }
    }
    private void throw_if_unavailable()
    {
      throw_if_no_pbx();
      throw_if_no_session();
    }

    /// <summary>
    /// Ends the session before aborting the proxies, because End needs pbxReq and would throw once
    /// it is null. If End times out it throws, and the proxies and the async handlers stay as they
    /// are.
    /// </summary>
    internal void Clear()
    {
      CbCall = null;
      CbUser = null;

      if (session_handle > 0)
      {
        End(session_handle);
      }
      // Reset even if End did not clear it, so a later poll callback sees no session and stops.
      session_handle = 0;

      if (pbxReq != null)
      {
        pbxReq.Abort();
      }
      pbxReq = null;

      if (pbxPoll != null)
      {
        pbxPoll.Abort();
      }
      pbxPoll = null;

      CbAsyncFindUserResult = null;
      CbAsyncUpdateInfoResult = null;
      ClearEventLog();
    }

    /// <summary>
    /// gets proxy (we need two, one exclusively for polling!)
    /// </summary>
    /// <returns></returns>
    internal bool GetProxy(string pbx_url, string user, string password)
    {
      // Create a pbx-service proxies
      pbxReq = new pelvovo.IPbx.pbx.pbx();
      pbxPoll = new pelvovo.IPbx.pbx.pbx();
      // Freshly constructed objects are never null, so this branch never returns false.
      if (pbxReq == null || pbxPoll == null)
      {
        return false;
      }
    
      Guid poll_id  = Guid.NewGuid();
      Guid req_id = Guid.NewGuid();

      // make proxy settings available for later use
      account = user;
      this.password = password;

      // request proxy access credentials
      pbxReq.Credentials = new NetworkCredential(user, password, "");
      pbxReq.Url = pbx_url;
      pbxReq.PreAuthenticate = true;
	    // A unique group name per proxy keeps its connections apart from every other proxy,
	    // including those of other wraps for the same url.
	    pbxReq.ConnectionGroupName = @"req" + req_id.ToString();

      // service proxy access credentials
      pbxPoll.Credentials = new NetworkCredential(user, password, "");
      pbxPoll.Url = pbx_url;
      pbxPoll.PreAuthenticate = true;
      pbxPoll.ConnectionGroupName = @"poll" + poll_id.ToString();  // ! separate connection for polling

      return true;
    }


    /// <summary>
    /// Waits at most 3 seconds for the response headers and throws if none arrive; reading the body
    /// afterwards has no time limit. Returns null for a null or empty url.
    /// </summary>
    internal string GetHttp(string url)
    {
      if (url == null || url.Length == 0)
      {
        return null;
      }

      HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url );

      IAsyncResult result = wr.BeginGetResponse(null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(3000,false);
      if (!erg)
        throw new Exception("HTTP-GET for title failed!");

      HttpWebResponse rs = (HttpWebResponse)wr.EndGetResponse(result);

      StringBuilder sb = new StringBuilder(256);
      Stream stream = rs.GetResponseStream();
      StreamReader sr = new StreamReader(stream);
      char[] buf = new char[256];
      int count = sr.Read(buf, 0, 256);

      while (count > 0)
      { // zurueckgegebenen Content ausgeben
        sb.Append(buf, 0, count);
        count = sr.Read(buf, 0, 256);
      }
      rs.Close();

      return sb.ToString();
    }

    /// <summary>
    /// add handler (needed for polling)
    /// </summary>
    /// <param name="d">the handler</param>
    internal void AddUserHandler(DelegateUser d)
    {
      // Delegate.Combine would also accept a null first operand; the branch only makes the first
      // assignment explicit. Adding the same handler twice makes it run twice per event.
      if (CbUser == null)
      {
        CbUser = d;
      }
      else
      {
        CbUser = (DelegateUser)Delegate.Combine(CbUser, d);
      }
    }

    /// <summary>
    /// add handler (needed for polling)
    /// </summary>
    /// <param name="d">the handler</param>
    internal void AddCallHandler(DelegateCall d)
    {
      if (CbCall == null)
      {
        CbCall = d;
      }
      else
      {
        CbCall = (DelegateCall)Delegate.Combine(CbCall, d);
      }
    }

    /// <summary>
    /// add handler (FindMaster async)
    /// </summary>
    /// <param name="d">the handler</param>
    internal void AddAsyncFindUserResultHandler(DelegateAsyncFindUserResult d)
    {
      if (CbAsyncFindUserResult == null)
      {
        CbAsyncFindUserResult = d;
      }
      else
      {
        CbAsyncFindUserResult = (DelegateAsyncFindUserResult)Delegate.Combine(CbAsyncFindUserResult, d);
      }
    }
    /// <summary>
    /// add handler (FindMaster async)
    /// </summary>
    /// <param name="d">the handler</param>
    internal void AddAsyncUpdateInfoResultHandler(DelegateAsyncUpdateInfoResult d)
    {
      if (CbAsyncUpdateInfoResult == null)
      {
        CbAsyncUpdateInfoResult = d;
      }
      else
      {
        CbAsyncUpdateInfoResult = (DelegateAsyncUpdateInfoResult)Delegate.Combine(CbAsyncUpdateInfoResult, d);
      }
    }

    /// <summary>
    /// simply dispatch answer from FindMaster
    /// </summary>
    /// <param name="context">context: not used here yet</param>
    /// <param name="u">users</param>
    private void FindUserResult(object context, UserInfo u, IDiversion[] divs)
    {
      if (CbAsyncFindUserResult != null)
      {
        CbAsyncFindUserResult(context, u, divs);
      }
    }

    private void UpdateInfo(string type, object val)
    {
      if (CbAsyncUpdateInfoResult != null)
      {
        CbAsyncUpdateInfoResult(type, val);
      }
    }

    /// <summary>
    /// Called from FindUsers worker threads. Control.Invoke blocks the worker until the UI thread
    /// has run every handler.
    /// </summary>
    internal void AsyncFindUserResult(object context, UserInfo u, IDiversion[] divs)
    {
      object[] obj = new object[]{ context, u, divs };
      control.Invoke(new DelegateSynchronizedAsyncFindUserResult(FindUserResult), obj);
    }

    internal void AsyncUpdateInfoResult(string type, object val)
    {
      object[] obj = new object[]{ type, val };
      control.Invoke(new DelegateSynchronizedAsyncUpdateInfoResult(UpdateInfo), obj);
    }

    /// <summary>
    /// delete handler (needed for polling)
    /// </summary>
    /// <param name="d">the handler</param>
    internal void DeleteUserHandler(DelegateUser d)
    {
      // Delegate.Remove drops the last matching entry and returns null once the chain is empty,
      // which stops dispatch.
      CbUser = (DelegateUser)Delegate.Remove(CbUser, d);
    }

    /// <summary>
    /// delete handler (needed for polling)
    /// </summary>
    /// <param name="d">the handler</param>
    internal void DeleteCallHandler(DelegateCall d)
    {
      CbCall = (DelegateCall)Delegate.Remove(CbCall, d);
    }

    internal void SetupEventLog()
    {
      // Create the source, if it does not already exist.
      if (eventLog != null)
      {
        ClearEventLog();
      }
      
      // SourceExists and CreateEventSource need administrative rights on many systems and can
      // throw here.
      if (!EventLog.SourceExists("IPbxWrapper"))
      {
        //An event log source should not be created and immediately used.
        //There is a latency time to enable the source, it should be created
        //prior to executing the application that uses the source.
        EventLog.CreateEventSource("IPbxWrapper", "MyLog");
      }
      
      eventLog = new EventLog("IPbxWrapper");
      eventLog.Source = "IPbxWrapper";
    }

    internal void ClearEventLog()
    {
      if (eventLog != null)
      {
        eventLog.Close();
        eventLog = null;
      }
    }

    internal void WriteEventLog(string msg)
    {
      if (eventLog == null) return;
      
      eventLog.WriteEntry(msg);
    }

    internal void WriteEventLog(string msg, EventLogEntryType evType)
    {
      if (eventLog == null) return;

      eventLog.WriteEntry(msg,evType);
    }


    /// <summary>
    /// get proxy with url of user (login user specified by url)
    /// or create if it is the first time
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    internal wrap get_or_add_location_proxy(string url, string account, string password)
    {
      if (url == null)
      {
        return null;
      }

      wrap wr = null; // NULL means no location service addess

      lock (location_proxies)
      {
        // A Hashtable returns null for a missing key instead of throwing.
        wr = (wrap)location_proxies[url];

        if (wr == null)
        {
          // if not in list, creat a new one
          wr = new wrap(this.control);

          if (!wr.GetProxy(url, account, password))
          {
            wr.Clear();
            return null;            
          }
          location_proxies.Add(url, wr);
        }
      }

      return wr;
    }


    /// <summary>
    /// get proxy for it's url
    /// </summary>
    /// <returns></returns>
    internal wrap get_master_proxy()
    {
      wrap wr = null;
      lock (location_proxies)
      {
        if (url_master != null && url_master.Length > 0)
        {
          wr = (wrap)location_proxies[url_master];
        }
      }
      return wr;
    }

    /// <summary>
    /// set proxy for it's url
    /// </summary>
    /// <param name="wr"></param>
    internal void set_master_proxy(string url)
    {
      if (url == null || url.Length <= 0) return;

      lock (location_proxies)
      {     
        if (location_proxies[url] != null)
        {
          // delete old
          if (url_master != null && url_master.Length > 0)
          {
            wrap w = (wrap)location_proxies[url_master];
            if (w != null)
            {
              w.Clear();
            }
          }

          // create new and replace old
          wrap w2 = (wrap)location_proxies[url];
          w2.Clear();
        }

        wrap wr = new wrap(this.control);

        if (!wr.GetProxy(url, account, password))
        {
          wr.Clear();
          return;            
        }
        location_proxies[url] = wr;
        // Set only after the entry is stored, so get_master_proxy never returns a url without an
        // entry.
        url_master = url;
      }
    }


    /// <summary>
    /// web-service "pbx.Initialize()" impl.
    /// establish a new pbx session (will be synchronous)
    /// </summary>
    /// <param name="user">the user name</param>
    /// <param name="appl">the application name</param>
    /// <returns>the session handle</returns>
    internal int Initialize(string user, string appl)
    {
      throw_if_no_pbx();

      // The synchronous calls all follow the same pattern: begin, wait a fixed time, then either
      // end or throw. If the wait times out, the request is not cancelled and keeps running.
      IAsyncResult result = pbxReq.BeginInitialize(user, appl, true, true, null, null);

      bool erg = result.AsyncWaitHandle.WaitOne(10000,false);
      if (erg)
      {
        // Also stores the key that Echo must send back later.
        session_handle = pbxReq.EndInitialize(result, out key);
      }
      else
      { // fatal
        throw new Exception("Failure: Initialize operation timed out!");
      }
      return session_handle;
    }

    /// <summary>
    /// web-service "pbx.UserInitialize()" impl.
    /// </summary>
    /// <param name="user">the user name</param>
    /// <param name="requestXferred"></param>
    /// <returns>the session handle</returns>
    internal int UserInitialize(string user, bool request_xferred_calls)
    {
      throw_if_unavailable();

      int user_handle = 0;

      IAsyncResult result = pbxReq.BeginUserInitialize(session_handle, user, request_xferred_calls, null, null);

      bool erg = result.AsyncWaitHandle.WaitOne(5000, false);
      if (erg)
      {
        user_handle = pbxReq.EndUserInitialize(result);
      }
      else
      { // fatal
        throw new Exception("Failure: UserInitialize operation timed out!");
      }
      return user_handle;
    }

    /// <summary>
    /// web-service "pbx.End()" impl.
    /// </summary>
    /// <param name="Session">the session handle</param>
    private void End(int Session)
    {
      // Throws when no session exists, before the Session==0 shortcut below can return quietly.
      // This means that calling End twice throws.
      throw_if_unavailable();

      if (Session == 0)
      {
        if (session_handle == 0)
        {
          return;
        } 
        else
        {
          Session = session_handle;
        }
      }
      IAsyncResult result = pbxReq.BeginEnd(Session, null, null);
      // The handle is cleared as soon as the request is sent, even if End later times out, so the
      // session counts as closed on our side.
      if (Session == session_handle)
      {
        session_handle = 0;
      }

      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        pbxReq.EndEnd(result);
      }
      else
      { // non fatal
        throw new Exception("Failure: End operation timed out!");
      }
    }

    /// <summary>
    /// web-service "pbx.Poll()" impl.
    /// uses async-callbacks!
    /// </summary>
    internal void BeginPoll()
    {
      throw_if_unavailable();
 
      AsyncCallback cb = new AsyncCallback(PollCallback);

      #region POLL
      // Each poll re-arms itself from its own callback, so calling this a second time would run
      // two poll loops in parallel.
      pbxPoll.BeginPoll(session_handle, cb, null);
      #endregion
    }

    private void PollCallback(IAsyncResult ar)
    {
 
      try
      {
        // Clear resets these fields; that stops the chain of polls. The proxy is read once, since
        // Clear may run on the UI thread meanwhile.
        pelvovo.IPbx.pbx.pbx poll = pbxPoll;
        if (poll == null || session_handle == 0)
        {
          return;
        }

        #region EndPoll
        AnyInfo any = poll.EndPoll(ar);

        object[] obj = new object[1]{any};
        // Control.Invoke blocks this pool thread until the UI has handled the events, so the next
        // poll starts only afterwards.
        control.Invoke(new DelegateSynchronized(this.SynchronizedPollCallback), obj);
        #endregion

        #region BeginPoll
        BeginPoll();
        #endregion
      }
      catch (Exception e) 
      { // this catch should never get anything..
        // Echo reports this as fatal on its next call; nothing is rethrown on this thread-pool
        // thread, where no caller could catch it.
        str_poll_exception = e.Message != null ? e.Message.ToString() : "Common PollResponse Exception";
        Console.WriteLine("PollCb Caught Exception:" + e.Message.ToString() + " :" + (e.InnerException != null ? e.InnerException.Message.ToString() : ""));
        WriteEventLog("PollCb Caught Exception:" + e.Message.ToString(), EventLogEntryType.Error);
      }
    }

    private void SynchronizedPollCallback(AnyInfo a)
    {
      try
      {
        for (int i=0; i<a.user.Length; i++)
        {
          // Exact type match, so derived types in the arrays are skipped.
          if (a.user[i].GetType() == typeof(UserInfo))
          {
            if (CbUser != null)
            {
              CbUser((UserInfo)a.user[i]);
            }
          }
        }
        for (int i=0; i<a.call.Length; i++)
        {
          if (a.call[i].GetType() == typeof(CallInfo))
          {
            if (CbCall != null)
            {
              CbCall((CallInfo)a.call[i]);
            }
          }
        }
      }
      catch (Exception e)
      { 
        throw e;
      }
    }

    internal void UserConnect(int call)
    {
      throw_if_unavailable();

      IAsyncResult result = pbxReq.BeginUserConnect(call, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        pbxReq.EndUserConnect(result);
      }
      else  
      { // non fatal      
        throw new Exception("Failure: UserConnect operation timed out!");
      }
    }

    internal void UserClear(int call)
    {
      throw_if_unavailable();
      
      // 144 is a fixed argument passed with every clear.
      IAsyncResult result = pbxReq.BeginUserClear(call, 144, null, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        pbxReq.EndUserClear(result);
      }
      else  
      { // non fatal      
        throw new Exception("Failure: UserClear operation timed out!");
      }
    }

    internal void UserCall(int user_handle, string cn, string e164, string h323)
    {
      throw_if_unavailable();
      
      IAsyncResult result = pbxReq.BeginUserCall(user_handle, cn, e164, h323, 0, null, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        pbxReq.EndUserCall(result);
      }
      else  
      { // non fatal      
        throw new Exception("Failure: UserCall operation timed out!");
      }
    }

    internal void UserRedirect(int call_handle, string cn, string e164, string h323)
    {
      throw_if_unavailable();
          
      // Null numbers are sent as empty strings.
      IAsyncResult result = pbxReq.BeginUserRedirect(call_handle, (cn != null ? cn : ""), (e164 != null ? e164 : ""),(h323 != null ? h323 : ""),null, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        pbxReq.EndUserRedirect(result);
      }
      else  
      { // non fatal      
        throw new Exception("Failure: UserRedirect operation timed out!");
      }
    }

    internal void UserTransfer(int a, int b)
    {
      throw_if_unavailable();
      
      IAsyncResult result = pbxReq.BeginUserTransfer(a, b, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        pbxReq.EndUserTransfer(result);
      }
      else  
      { // non fatal      
        throw new Exception("Failure: UserTransfer operation timed out!");
      }
    }

    internal int UserPickup(int user, string cn, int call)
    {
      throw_if_unavailable();
      
      IAsyncResult result = pbxReq.BeginUserPickup(user, cn, call, null, 0, null, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        return pbxReq.EndUserPickup(result);
      }
      else  
      { // non fatal      
        throw new Exception("Failure: UserPickup operation timed out!");
      }
    }

    internal string License(string license)
    {
      string result_lic = null;
      throw_if_unavailable();

      IAsyncResult result = pbxReq.BeginLicense(session_handle, license, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(5000,false);
      if (erg)
      {
        result_lic = pbxReq.EndLicense(result);
      }
      else
      { // fatal
        throw new Exception("Failure: License operation timed out!");
      }
      return result_lic;
    }

    internal string Admin(string xml)
    {
      string result_xml = null;
      // Needs only the proxy and no session, so Admin also works on location wraps.
      throw_if_no_pbx();

      IAsyncResult result = pbxReq.BeginAdmin(xml, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(3000,false);
      if (erg)
      {
        result_xml = pbxReq.EndAdmin(result);
      }
      else
      { // fatal
        throw new Exception("Failure: Admin operation timed out!");
      }
      return result_xml;
    }

    internal int Echo()
    {
      int pbxKey = 0;
      throw_if_unavailable();
      IAsyncResult result = pbxReq.BeginEcho(session_handle, key, null, null);
      // Short timeout. A successful reply still throws if polling has failed since.
      bool erg = result.AsyncWaitHandle.WaitOne(1500,false);
      if (erg)
      {
        pbxKey = pbxReq.EndEcho(result);
      }
      else
      { // non fatal
        throw new Exception("Warning: Echo operation timed out!");
      }

      if (str_poll_exception != null)
      { 
        throw new Exception("Error: " + str_poll_exception + " - Restart Application"); 
      }
      return pbxKey;
    }

    /// <summary>
    /// web-service "pbx.FindUser()" impl.
    /// </summary>
    /// <param name="cn">common name or data</param>
    /// <param name="e164">number</param>
    /// <param name="h323">h.323 name</param>
    /// <param name="count">number of users requested</param>
    /// <returns>UserInfo[] with respectivly found users</returns>
    internal UserInfo[] FindUser(string cn, string h323, string e164, int count)
    {
      UserInfo[] u = null;
      throw_if_no_pbx();

      // Needs no session, so this also works against location and master wraps that were never
      // initialized. "x" is passed unchanged to the service.
      IAsyncResult result = pbxReq.BeginFindUser("x", cn, h323, e164, count, 0,null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(1500, false);
      if (erg)
      {
        u = pbxReq.EndFindUser(result);
      }
      else
      { // non fatal
        throw new Exception("Warning: FindUser operation timed out!");
      }
      return u;
    }
    internal string LocationUrl(string location)
    {
      string url = null;
      throw_if_no_pbx();

      IAsyncResult result = pbxReq.BeginLocationUrl("x", location, null, null);
      bool erg = result.AsyncWaitHandle.WaitOne(1500, false);
      if (erg)
      {
        url = pbxReq.EndLocationUrl(result);
      }
      else
      { // non fatal
        throw new Exception("Warning: LocationUrl operation timed out!");
      }
      return url;
    }

    internal void AsyncFindUsers(object context, string cn, string h323, string e164, int count)
    {
      // Both async methods pass the proxy url and the stored credentials to a worker that runs on
      // its own thread. Results return through AsyncFindUserResult and AsyncUpdateInfoResult.
      FindUsers lu = new FindUsers(context, this, pbxReq.Url, account, password, cn, h323, e164, count);
      Thread t = new Thread(new ThreadStart(lu.Find));
      t.Name = "Thread-FindUsers#" + (++i_find_users);
      t.Start();
    } 

    internal void AsyncUpdateInfo(string type)
    {
      // Any other type is ignored silently.
      if (type == "_MASTER_")
      { // async update: find master
        FindUsers lu = new FindUsers(0, this, pbxReq.Url, account, password, "_MASTER_", null, null, 1);
        Thread t = new Thread(new ThreadStart(lu.FindMaster));
        t.Name = "Thread-FindMaster#";
        t.Start();
      }
    } 
  }
}
