namespace pelvovo.IPbxWrapper
{
  using System;
  using System.Collections;
  using System.Diagnostics;
  using System.Security;
  using System.Xml;
  using pelvovo.IPbx.pbx;

  /// <summary>
  /// Runs on a worker thread and talks to the service synchronously. All results go through wrap's
  /// Invoke-based dispatch.
  /// </summary>
  class FindUsers
  {
    wrap wrap = null;
    string url = null;
    string account = null;
    string password = null;
    string cn = null;
    string h323 = null;
    string e164 = null;
    int count = 0;
    object context = null;

    internal FindUsers(object context, wrap wrap, string url, string account, string password, string cn, string h323, string e164, int count) 
    {
      this.wrap = wrap;
      this.url = url;
      this.account = account;
      this.password = password;
      this.cn = cn;
      this.h323 = h323;
      this.e164 = e164;
      this.count = count;
      this.context = context;
    }

    /// <summary>
    /// get location info from result
    /// </summary>
    /// <param name="ui">the user info</param>
    /// <returns>the location</returns>
    private string Location(UserInfo ui)
    {
      if (ui != null)
      {
        if (ui.info != null)
        {
          // The first entry of type "loc" wins.
          foreach (Info info in ui.info)
          {
            if (info.type != null && info.type.Equals("loc"))
            {
              return info.vals;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// - take wrap proc (session) url
    /// - do FindUser() webservice
    /// - start new thread to gather detailed user info from the did locations if any
    /// </summary>
    internal void Find()
    {
      Console.WriteLine("FindUsers");

      // 1. find session og proc to which we send our request (master (exchange proc) or local)
      wrap proxy = wrap.get_master_proxy();
      if (proxy == null)
      {
        proxy = wrap;
      }

      Console.WriteLine("proxy.FindUser('{0}','{1}','{2}',{3})", cn, h323, e164, count);
      // 2. sent yser info request to proc session (master or me..)
      UserInfo[] r = null;
      try
      {
        r = proxy.FindUser(cn, h323, e164, count);
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception FindUsers::Find:" + e.Message.ToString());
      }
      Console.WriteLine("   proxy.FindUser() returned {0} entries", r != null ? r.Length : 0);

      // 3. for all found users get their their did server, do userinfo query on them
      if (r == null || r.Length <= 0) return;
      // Caches location-to-url lookups for this one search, so each location is asked about only
      // once. A failed lookup leaves no entry and is retried for the next user.
      Hashtable loc = new Hashtable();
      foreach (UserInfo ui in r)
      {
        wrap server = proxy; // local session at request proc..

        string location = Location(ui);
        if (location != null)
        {
          string url_server = null;

          try 
          {
            if (loc.ContainsKey(location))
            {
              url_server = (string)loc[location];
              Console.WriteLine("Cached Location for {0} is {1}", location, url_server);
            }
            else
            {
              // get location -> page/url for location (talk to master)
              url_server = server.LocationUrl(location);
              loc.Add(location,url_server);
              Console.WriteLine("New Location for {0} is {1}", location, url_server);
            }
          }
          catch (Exception e)
          {
            Console.WriteLine("Exception FindUsers::Find:" + e.Message.ToString());
          }
          // When the url cannot be resolved, the user is skipped and no callback is made.
          server = null;

          // get/create proxy for page (talk to final final did end point)
          if (url_server != null && url_server.Length > 0)
          {
            server = wrap.get_or_add_location_proxy(url_server, account, password);
          }

          // got proxy - ask for users
          if (server != null)
          { // find me - ask my did end point... asking about user info 
            UserInfo[] r2 = null;

            try 
            {
              Console.WriteLine("proxy.FindUser cn={0}", ui.cn);
              r2 = server.FindUser(ui.cn, null, null, 1); 
            } 
            catch (Exception e) 
            {
              ui.state = -1;
              // A failed lookup still reports the user, with state -1 and no diversions.
              wrap.AsyncFindUserResult(context, ui, null); // call back with empty (offline) user
              Console.WriteLine("Exception FindUsers::Find:" + e.Message.ToString());
            }

            // Only the first result is used, because the request asked for exactly one user; a
            // server that does not know the user returns none, and the user is skipped.
            if (r2 != null && r2.Length > 0 && r2[0] != null)
            {
              // if successfull we compare the result - this is important for e164 (only returned in result..)
              if (ui.cn.Equals(r2[0].cn) && ui.info != null)
              { // save info from master location
                r2[0].info = ui.info;
              }
              // admin interface of did server..
              IDiversion[] divs = admin_inspect(server, ui.cn);
              // call back (with combined user info from master, which control is used and from did end server) 
              wrap.AsyncFindUserResult(context, r2[0], divs);
            }
          }
        }
        else
        {
          // find local diversion info..
          IDiversion[] divs = admin_inspect(server, ui.cn);
          wrap.AsyncFindUserResult(context, ui, divs);
        }
      }
      loc.Clear();
    }

    public IDiversion[] admin_inspect(wrap proxy, string name)
    {
      try 
      {
        // Fixed room for 20 entries; a 21st cd element throws IndexOutOfRange, which is logged,
        // and null is returned as for a user without diversions. Unused slots stay null, so callers
        // must skip them.
        Diversion[] divs = new Diversion[20];
        int n =0;

        if (name == null || name.Length == 0) return null;

        // The name is escaped so that quotes or angle brackets cannot break the XML request.
        string admin_request = "<show><user cn=\"" + SecurityElement.Escape(name) + "\"></user></show>";
        string admin_respond = proxy.Admin(admin_request);
        Console.WriteLine(admin_respond);
        if (admin_respond == null) return null;

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(admin_respond);

        // #root
        foreach (XmlNode show in doc.ChildNodes)
        {
          if (show.NodeType == XmlNodeType.Element && show.Name.Equals("show"))
          {
            foreach (XmlNode user in show.ChildNodes)
            {
              foreach (XmlNode cd in user.ChildNodes)
              {
                if (cd.Name.Equals("cd"))
                {
                  Diversion div = new Diversion();
                  divs[n++] = div;
                  div.xml = cd.OuterXml;

                  foreach (XmlAttribute attr in cd.Attributes)
                  {
                    if (attr.Name.Equals("type"))
                    {
                      // Diversion
                      if (attr.Value.Equals("cfu"))
                      {
                        div.type = IDiversionType.CFU;
                      }
                      else if (attr.Value.Equals("cfb"))
                      {
                        div.type = IDiversionType.CFB;
                      }
                      else if (attr.Value.Equals("cfnr"))
                      {
                        div.type = IDiversionType.CFNR;
                      }
                    }

                    // Runs once for each attribute of the cd element, so the ep children are read
                    // again each time; this is harmless because the same values are written.
                    foreach (XmlNode ep in cd.ChildNodes)
                    {
                      if (ep.Name.Equals("ep"))
                      {
                        foreach (XmlAttribute epAttr in ep.Attributes)
                        {
                          if (epAttr.Name.Equals("e164"))
                          {
                            div.dest_e164 = epAttr.Value;
                          }
                          else if (epAttr.Name.Equals("h323"))
                          {
                            div.dest_h323 = epAttr.Value;
                          }
                        }

                        // Any sibling after an ep turns a CFU into a CCFU. With ep, ep this gives
                        // CCFU; with a single ep it stays CFU.
                        if (ep.NextSibling != null)
                        { // test if we have secondary number - then it is a ccfu .. 
                          if (div.type == IDiversionType.CFU)
                          {
                            div.type = IDiversionType.CCFU;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        if (n == 0) return null;

        return divs;
      }
      catch (Exception e)
      { 
        if (proxy != null) proxy.WriteEventLog("admin_inspect: exception=" + e.Message.ToString(), EventLogEntryType.Error);
        return null;
      }
    }

    /// <summary>
    /// Asks the local session for "_MASTER_", resolves its location url and makes that the master
    /// proxy. A failure is only written to the console, and no update reaches the UI.
    /// </summary>
    internal void FindMaster()
    {
      Console.WriteLine("FindMaster");

      // 1. find session og proc to which we send our request (master (exchange proc) or local)
      wrap proxy = wrap;

      // 2. sent yser info request to proc session (master or me..)
      UserInfo[] r = null;
      try
      {
        r = proxy.FindUser(cn, h323, e164, count);
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception FindUsers::FindMaster:" + e.Message.ToString());
      }
      if (r == null || r.Length <= 0) return;

      // 3. lookup location from master
      UserInfo ui = r[0];
      string location = Location(ui);
      if (location != null)
      {
        string url_master = null;

        try 
        {
          // get location -> page/url for location (talk to master)
          url_master = proxy.LocationUrl(location);
          wrap.set_master_proxy(url_master);
          wrap.AsyncUpdateInfoResult("_MASTER_", url_master);
        }
        catch (Exception e)
        {
          Console.WriteLine("Exception FindUsers::FindMaster:" + e.Message.ToString());
        }
      }
    }
  }
}
