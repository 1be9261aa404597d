/*
 * Connects a GUI to the pbx layer held in wrp and keeps the client-side state built from its
 * events: users, their calls, conferences, redial entries and a journal. Settings live in the
 * config Hashtable, which is loaded from and saved to a per-subkey registry key under the current
 * user. The expected order is config_read, then config_set_value for the password (it is never
 * read from or written to the registry), then pbx_setup, pbx_UserInitialize and pbx_BeginPoll.
 * After pbx_setup, wrp pushes user, call, find-user and update-info events into the private
 * handlers, which route them to list_users or the GUI. Diversions and other admin requests are
 * sent as XML strings through wrp.Admin.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Microsoft.Win32;
using pbx = pelvovo.IPbx.pbx;

namespace pelvovo.IPbxWrapper
{
	class PbxWrapper : IPbxWrapper
	{
		/// <summary>
		/// Null whenever no pbx layer is up; pbx_setup creates it and pbx_shutdown clears it, and
		/// throw_if_unavailable guards most calls on it.
		/// </summary>
		wrap wrp;
		UserList list_users = new UserList();
		internal ConferenceList list_confs = new ConferenceList();
		RedialList redial = new RedialList();
		Journal journal = new Journal();
		internal IGui form;
		string config_subkey;
		/// <summary>
		/// Backing store for the config property, holding name/value pairs from the registry plus
		/// values set through config_set_value.
		/// </summary>
		Hashtable p_config = new Hashtable(10);		
		internal Hashtable groups = new Hashtable(100);

		public PbxWrapper(IGui gui)
		{
			form = gui;
			list_users.form=gui;
			journal.gui=gui;
		}

		/// <summary>
		/// Returns null for a call handle of zero or below, or when no user matches. Otherwise it
		/// finds the user in list_users and then searches that user's own call list, so a call is
		/// found only under the user that owns it.
		/// </summary>
		internal ICall get_call(int user_handle, int call_handle)
		{
			User user = null;
			if (call_handle <= 0) return null;
			if (user_handle == 0)
				user = (User)get_user_by_handle(user_handle);
			else
				user = list_users.get_user_by_handle(user_handle);
			if (user == null) return null;
			return user.list_calls.search_call(call_handle);
		}

		void throw_if_unavailable()
		{
			if (wrp == null)
				throw new Exception("pbx layer unavailable!");
		}

		/// <summary>
		/// Replaces XML special characters, so names and numbers can be placed inside the quoted
		/// attribute values of the admin requests built below.
		/// </summary>
		static string esc(string s)
		{
			return System.Security.SecurityElement.Escape(s);
		}

		public IDictionary config { get { return p_config; } }

		/// <summary>
		/// Rebuilds config from scratch, so values set earlier are lost, the password included. A
		/// missing registry key leaves config empty without error. The redial list and the two size
		/// limits are read from it afterwards.
		/// </summary>
		public void config_read(string subkey)
		{
			try
			{
				config_subkey = subkey;
				string key = "Software\\pelvovo\\client\\"+config_subkey;
				config.Clear();
				RegistryKey group = Registry.CurrentUser;
				RegistryKey sub = group.OpenSubKey(key);
				if (sub == null) return;
				string []names = sub.GetValueNames();
				foreach (string name in names)
				{
					// The password is skipped here and in config_write, so it only ever exists in
					// memory.
					if (name.Equals("password"))
						continue;
					object val = sub.GetValue(name);
					Console.WriteLine("config name={0} type={1}",name,val.GetType());
					config.Add(name,val);
				}
				sub.Close();
				string []redial = (string[])config_get_value_as("redial_list",typeof(string[]));
				this.redial.RedialListFromConfig(redial);
				string maxs = (string)config_get_value_as("max_redial_list",typeof(string));
				// Limits are stored as strings, because config_set_value turns ints into strings,
				// so they are parsed here. A missing value or one of zero or below keeps the
				// current MAX. Text that is not a number makes Int32.Parse throw.
				int max = maxs!=null ? Int32.Parse(maxs) : 0;
				if (max > 0) this.redial.MAX = max;
				maxs = (string)config_get_value_as("max_journal_list",typeof(string));
				max = maxs!=null ? Int32.Parse(maxs) : 0;
				if (max > 0) journal.MAX = max;
			}
			catch (Exception e)
			{
				// Logging is only possible while the pbx layer exists; the exception is rethrown
				// either way so callers still see it.
				if (wrp!=null)
					wrp.WriteEventLog("wrap_config_read: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void config_write(string subkey)
		{
			try
			{
				config_subkey = subkey;
				string key = "Software\\pelvovo\\client\\"+config_subkey;
				RegistryKey group = Registry.CurrentUser;
				RegistryKey sub = group.CreateSubKey(key);
				// Copies the redial list into config first, so it is saved along with the other
				// values.
				this.redial.RedialListToConfig(p_config);
				// Removes any password value already stored under the key, so none stays in the
				// registry after a write.
				if (sub.GetValue("password")!=null)
					sub.DeleteValue("password");
				IDictionaryEnumerator iterator = config.GetEnumerator();
				while (iterator.MoveNext())
				{
					if (((string)iterator.Key).Equals("password"))
						continue;
					sub.SetValue((string)iterator.Key,iterator.Value);
				}
				Console.WriteLine();
				sub.Close();
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_config_write: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// Returns the value only if its runtime type is exactly the requested type, else null. A
		/// registry DWORD comes back as int, for example, so asking for it as string gives null.
		/// </summary>
		public object config_get_value_as(string name, Type type)
		{
			try
			{
				object obj = config[name];
				if (obj==null || obj.GetType()!=type) return null;
				return obj;
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_config_get_value_as: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void config_set_value(string name, object val)
		{
			try
			{
				if (config.Contains(name)) config.Remove(name);
				// Ints are stored as their string form, so a later config_get_value_as with
				// typeof(string) finds them, as config_read expects for the max_* limits.
				if (val.GetType()==typeof(int)) config.Add(name,val.ToString());
				else config.Add(name,val);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_config_set_value: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// Tears down any earlier session first, then builds a new wrap on the GUI, which must be a
		/// Control for the cast to succeed. The four event handlers are registered before
		/// connecting, so no early event is missed. It throws if url, account, password or user is
		/// missing or not a string, and returns false if GetProxy fails or Initialize returns 0.
		/// </summary>
		public bool pbx_setup(string appl)
		{
			try
			{
				pbx_shutdown();
				wrp = new wrap((Control)form);
				wrp.AddCallHandler(new DelegateCall(CallHandler));	
				wrp.AddUserHandler(new DelegateUser(UserHandler));
				wrp.AddAsyncFindUserResultHandler(new DelegateAsyncFindUserResult(FindUserResultHandler));
				wrp.AddAsyncUpdateInfoResultHandler(new DelegateAsyncUpdateInfoResult(UpdateInfoHandler));
				string eventlog = (string)config_get_value_as("eventlog",typeof(string));
				if (eventlog!=null && eventlog.Equals("true"))
					wrp.SetupEventLog();
				object box = config["url"];
				object account = config["account"];
				object password = config["password"];
				object user = config["user"];
				if (box==null || box.GetType()!=typeof(string) ||
					account==null || account.GetType()!=typeof(string) ||
					password==null || password.GetType()!=typeof(string) ||
					user==null || user.GetType()!=typeof(string))
					throw new Exception("Config not Ok. Please, reconfigure.");
				if (!wrp.GetProxy((string)box,(string)account,(string)password))
					return false;
				if (wrp.Initialize((string)user,appl)==0)
					return false;
				return true;
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_pbx_setup: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// Clears the local lists before dropping wrp, so nothing from the old session outlives it.
		/// </summary>
		public void pbx_shutdown()
		{
			try
			{
				list_users.Clear();
				journal.Clear();
				list_confs.Clear();
				if (wrp != null)
				{
					wrp.Clear();
					wrp = null;
				}
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_pbx_shutdown: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// An empty name or a zero handle from the pbx layer gives 0. Otherwise the handle is
		/// stored against the name in list_users, so later events carrying that handle can find the
		/// user.
		/// </summary>
		public int pbx_UserInitialize(string name, bool request_xferred_calls)
		{
			try
			{
				throw_if_unavailable();
				Console.WriteLine("UserInitialize for "+name);
				if (name==null || 0>=name.Length)
					return 0;
				int handle = wrp.UserInitialize(name,request_xferred_calls);
				if (handle == 0)
					return 0;
				Console.WriteLine("UserInitialize for "+name+" handle="+handle);
				list_users.set_user_handle(name,handle);
				return handle;
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_user_initialize: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_BeginPoll()
		{
			try
			{
				throw_if_unavailable();
				wrp.BeginPoll();
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_beginpoll: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_accept(int call_handle)
		{
			try
			{
				throw_if_unavailable();
				// A zero call handle is ignored silently here and in pbx_clear, pbx_redirect and
				// pbx_transfer, while pbx_call and pbx_pickup throw on a zero user handle.
				if (call_handle == 0)
					return;
				wrp.UserConnect(call_handle);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_accept: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_clear(int call_handle)
		{
			try
			{
				throw_if_unavailable();
				if (call_handle == 0)
					return;
				wrp.UserClear(call_handle);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_clear: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_redirect(int call_handle, string cn, string e164, string h323)
		{
			try
			{
				throw_if_unavailable();
				if (call_handle == 0)
					return;
				wrp.UserRedirect(call_handle, cn, e164, h323);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_redirect: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_transfer(int call_handle_A, int call_handle_B)
		{
			try
			{
				throw_if_unavailable();
				if (call_handle_A == 0 || call_handle_B == 0)
					return;
				wrp.UserTransfer(call_handle_A,call_handle_B);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_transfer: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_call(int user_handle, string cn, string e164, string h323)
		{
			try
			{
				throw_if_unavailable();
				if (user_handle == 0)
					throw new Exception("pbx_call: invalid user handle!");
				// The number goes into the redial list before the call is placed, so it is
				// recorded even if UserCall throws.
				redial.Add(e164,cn);
				wrp.UserCall(user_handle, cn, e164, h323);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_call: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public int pbx_pickup(int user_handle, string cn, int call)
		{
			try
			{
				throw_if_unavailable();
				if (user_handle == 0)
					throw new Exception("pickup: invalid user handle!");
				return wrp.UserPickup(user_handle, cn, call);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_pickup: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// Splits the text at its last colon, since the greedy .* runs as far as it can: for
		/// "a:b:cdef", LIC is "a:b:" including the colon and HASH is "cdef". It computes MD5 over
		/// four fixed leading bytes followed by the ASCII bytes of LIC. The first eight hash bytes
		/// are written as four dash-separated groups of lowercase hex, and the result must equal
		/// HASH exactly.
		/// </summary>
		bool dit(string lic)
		{
			Regex r = new Regex("(?<LIC>.*:)(?<HASH>.*)");
			Match m = r.Match(lic);
			if (m==null || !m.Success)
				return false;
			string key = m.Result("${LIC}");
			string lichash = m.Result("${HASH}");
			if (key==null || key.Length==0 ||
				lichash==null || lichash.Length==0)
				return false;
			MD5 md5 = MD5.Create();
			byte[] ips = { 0x00, 0x00, 0x00, 0x00 };
			byte[] pbxs = new byte[key.Length];
			pbxs = System.Text.Encoding.ASCII.GetBytes(key);
			byte[] bytes = new byte[ips.Length+pbxs.Length];
			System.Array.Copy(ips,0,bytes,0,ips.Length);
			System.Array.Copy(pbxs,0,bytes,4,pbxs.Length);
			byte[] hash = md5.ComputeHash(bytes);
			if (hash==null || hash.Length==0)
				return false;
			string sh = String.Format("{0:x2}{1:x2}-{2:x2}{3:x2}-{4:x2}{5:x2}-{6:x2}{7:x2}",
				hash[0],hash[1],hash[2],hash[3],hash[4],hash[5],hash[6],hash[7]);
			return sh.Equals(lichash);
		}

		public bool pbx_license(string license)
		{
			string result = null;
			try
			{
				throw_if_unavailable();
				byte[] rnd = new byte[4];
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
					rng.GetBytes(rnd);
				// The remainder keeps the number between 0 and 1073741822. The reply must contain
				// this number as text before its hash is checked, so a reply made for another
				// request is not accepted.
				int random = (int)(BitConverter.ToUInt32(rnd,0) % 1073741823);
				result = wrp.License(license+","+random.ToString());
				if (-1==result.IndexOf(random.ToString()))
					return false;
				return dit(result);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_license: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public string pbx_admin(string xml)
		{
			try
			{
				throw_if_unavailable();
				return wrp.Admin(xml);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_admin: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public int pbx_echo()
		{
			try
			{
				throw_if_unavailable();
				return wrp.Echo();
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_echo: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_async_find_users(object context, string cn, string h323, string e164, int count)
		{
			try
			{
				throw_if_unavailable();
				wrp.AsyncFindUsers(context, cn, h323, e164, count);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_find_users: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public void pbx_async_update_info(string type)
		{
			try
			{
				throw_if_unavailable();
				wrp.AsyncUpdateInfo(type);
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_update_info: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// Wraps the raw user info in a User, with no second argument, before handing it to the GUI
		/// along with its diversions.
		/// </summary>
		void FindUserResultHandler(object context, pbx.UserInfo u, IDiversion[] divs)
		{
			form.FormAsyncFindUserResult(context,new User(u,null),divs);
		}

		void UpdateInfoHandler(string type, object val)
		{
			form.FormAsyncUpdateInfoResult(type,val);
		}

		/// <summary>
		/// Asks the admin interface for the user's record and keeps each cd element found two
		/// levels below a show element. The type attribute gives CFU, CFB or CFNR; any other value
		/// leaves the default. The e164 and h323 attributes of its ep children give the
		/// destination. The returned array always has 20 slots, with null after the filled ones,
		/// and null is returned when nothing was found.
		/// </summary>
		public IDiversion[] diversion_query(string name)
		{
			try
			{
				Diversion []ds = new Diversion[20];
				int dsc = 0;
				throw_if_unavailable();
				if (name==null || name.Length==0)
					return null;
				string txt = "<show><user cn=\""+esc(name)+"\"></user></show>";
				string answer = wrp.Admin(txt);
				Console.WriteLine(answer);
				if (answer==null) return null;
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(answer);
				foreach (XmlNode n1 in doc.ChildNodes)
				{
					if (n1.NodeType!=XmlNodeType.Element || !n1.Name.Equals("show")) continue;
					foreach (XmlNode n2 in n1.ChildNodes)
					{
						foreach (XmlNode n3 in n2.ChildNodes)
						{
							if (!n3.Name.Equals("cd")) continue;
							Diversion div = new Diversion();
							ds[dsc++] = div;
							// Keeps the element's raw XML so diversion_del can send back exactly
							// what the server reported.
							div.xml = n3.OuterXml;
							foreach (XmlAttribute attr in n3.Attributes)
							{
								if (attr.Name.Equals("type"))
								{
									if (attr.Value.Equals("cfu")) div.type = IDiversionType.CFU;
									else if (attr.Value.Equals("cfb")) div.type = IDiversionType.CFB;
									else if (attr.Value.Equals("cfnr")) div.type = IDiversionType.CFNR;
								}
								foreach (XmlNode ep in n3.ChildNodes)
								{
									if (!ep.Name.Equals("ep")) continue;
									foreach (XmlAttribute epAttr in ep.Attributes)
									{
										if (epAttr.Name.Equals("e164"))
											div.dest_e164 = epAttr.Value;
										else if (epAttr.Name.Equals("h323"))
											div.dest_h323 = epAttr.Value;
									}
								}
							}
						}
					}
				}
				if (dsc == 0) return null;
				return ds;
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_divquery: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// Any type other than CFB or CFNR is sent as "cfu".
		/// </summary>
		string div_typestr(IDiversion div)
		{
			switch (div.type)
			{
				case IDiversionType.CFB: return "cfb";
				case IDiversionType.CFNR: return "cfnr";
				default: return "cfu";
			}
		}

		public bool diversion_add(IDiversion div, string name)
		{
			try
			{
				throw_if_unavailable();
				if (name==null || name.Length==0)
					return false;
				string txt = 
					"<add-attrib>"+
					"<user cn=\""+esc(name)+"\">"+
					"<cd type=\""+div_typestr(div)+"\">"+
					"<ep e164=\""+esc(div.dest_e164)+"\"/>"+
					"</cd>"+
					"</user>"+
					"</add-attrib>"; 
				string answer = wrp.Admin(txt);
				Console.WriteLine(answer);
				// Only a null answer counts as failure; the content of the answer is not checked.
				if (answer==null) return false;
				return true;
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_divadd: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		public bool diversion_del(IDiversion div, string name)
		{
			try
			{
				throw_if_unavailable();
				if (name==null || name.Length==0)
					return false;
				string txt;
				// A diversion from diversion_query carries its original XML, which is inserted
				// unescaped because it already is XML. One built by diversion_make has no xml and
				// is rebuilt from its type and number.
				if (div.xml != null)
					txt = "<del-attrib><user cn=\""+esc(name)+"\">"+div.xml+"</user></del-attrib>";
				else
					txt = 
						"<del-attrib>"+
						"<user cn=\""+esc(name)+"\">"+
						"<cd type=\""+div_typestr(div)+"\">"+
						"<ep e164=\""+esc(div.dest_e164)+"\"/>"+
						"</cd>"+
						"</user>"+
						"</del-attrib>"; 
				string answer = wrp.Admin(txt);
				Console.WriteLine(answer);
				if (answer==null) return false;
				return true;
			}
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_divdelete: exception="+e.Message.ToString(),EventLogEntryType.Error);
				throw e;
			}
		}

		/// <summary>
		/// An unknown type string leaves div.type at its default, and a null type makes Equals
		/// throw.
		/// </summary>
		public IDiversion diversion_make(string type, string dest_e164)
		{
			Diversion div = new Diversion();
			if (type.Equals("cfu")) div.type = IDiversionType.CFU;
			else if (type.Equals("cfb")) div.type = IDiversionType.CFB;
			else if (type.Equals("cfnr")) div.type = IDiversionType.CFNR;
			div.dest_e164 = dest_e164;
			return div;
		}

		public ICall get_call_by_handle(int user_handle, int call_handle)
		{
			try { return get_call(user_handle,call_handle); }
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_get_call_by_handle: exception="+e.Message.ToString(),EventLogEntryType.Warning);
				throw e;
			}
		}

		public IUser get_user_by_handle(int handle)
		{
			try { return list_users.get_user_by_handle(handle); }
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_get_user_by_handle: exception="+e.Message.ToString(),EventLogEntryType.Warning);
				throw e;
			}
		}

		public IUser get_user_by_guid(string guid)
		{
			try { return list_users.get_user_by_guid(guid); }
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_get_user_by_guid: exception="+e.Message.ToString(),EventLogEntryType.Warning);
				throw e;
			}
		}

		public System.Collections.ICollection get_user_collection()
		{
			try { return list_users.get_user_collection(); }
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_get_user_coll: exception="+e.Message.ToString(),EventLogEntryType.Warning);
				throw e;
			}
		}

		public IRedialEntry[] get_redial_entries()
		{
			try { return redial.get_redial_entries(); }
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_get_redial_entries: exception="+e.Message.ToString(),EventLogEntryType.Warning);
				throw e;
			}
		}

		public int conf_count_calls(string confId)
		{
			return list_confs.count_calls(confId);
		}

		/// <summary>
		/// Unlike most calls it does not call throw_if_unavailable first, so with no pbx layer the
		/// call fails on wrp and the exception reaches the caller without being logged.
		/// </summary>
		public string GetHttp(string url)
		{
			try { return wrp.GetHttp(url); }
			catch (Exception e)
			{
				if (wrp!=null)
					wrp.WriteEventLog("wrap_get_http: exception="+e.Message.ToString(),EventLogEntryType.Warning);
				throw e;
			}
		}

		public string GetBoxName()
		{
			string name = null;
			string url = null;
			throw_if_unavailable();
			string box = (string)config_get_value_as("url",typeof(string));
			if (box == null) return null;
			Regex r = new Regex("(?<START>http://[^/]*)(?<PATH>[^/]*)");
			Match m = r.Match(box);
			if (m.Success)
				url = m.Result("${START}");
			if (url == null) return null;
			string data = wrp.GetHttp(url);
			if (data == null) return null;
			// Case-sensitive and greedy, so the name runs to the last </TITLE> on the same line,
			// because . does not cross line breaks.
			Regex r2 = new Regex("(?<START>.*<TITLE>)(?<NAME>.*)(?<END></TITLE>)");
			m = r2.Match(data);
			if (m.Success)
				name = m.Result("${NAME}");
			return name;
		}

		public void journal_add(ICall call)
		{
			journal.Add(call);
		}

		public System.Collections.Hashtable groups_get()
		{
			return groups;
		}

		/// <summary>
		/// Users without a cn or guid are ignored. The group names are joined with commas only for
		/// the log line, and the user list does the real update.
		/// </summary>
		void UserHandler(pbx.UserInfo u)
		{
			if (u.cn==null || u.cn.Length<=0 || u.guid == null || u.guid.Length <= 0)
				return;
			Console.WriteLine("User cn="+u.cn+" guid="+u.guid+" active="+u.active+
				" state="+u.state+" calls="+u.channel+" alert="+u.alert+" dn="+u.dn+
				" e164="+u.e164+" h323="+u.h323);
			string gl = null;
			foreach (pbx.Group g in u.groups)
			{
				if (gl!=null) gl+=",";
				gl += g.group;
			}
			if (gl != null)
				Console.WriteLine("    groups: {0}",gl);
			list_users.UserHandler(u,this);
			Console.WriteLine(list_users.Count+" users in list");
		}

		/// <summary>
		/// Later entries of the same type overwrite earlier ones, and entries of any other type are
		/// ignored. The refs let the caller keep its own null for a type that is absent.
		/// </summary>
		internal static void PeerLeg2Ct(pbx.CallInfo c, ref pbx.No peer, ref pbx.No leg2, ref pbx.No ct)
		{
			foreach (pbx.No n in c.No)
			{
				if (n.type!=null && n.type.Equals("peer")) peer=n;
				else if (n.type!=null && n.type.Equals("leg2")) leg2=n;
				else if (n.type!=null && n.type.Equals("ct")) ct=n;
			}
		}

		/// <summary>
		/// Returns the text of the first info entry of type "conf" that has a value, or null when
		/// the call is in no conference.
		/// </summary>
		internal static string ConfId(pbx.CallInfo c)
		{
			foreach (pbx.Info i in c.info)
			{
				if (i.type!=null && i.type.Equals("conf") && i.vals!=null)
					return i.vals;
			}
			return null;
		}

		void CallHandler(pbx.CallInfo c)
		{
			pbx.No peer=null, leg2=null, ct=null;
			PeerLeg2Ct(c,ref peer,ref leg2,ref ct);
			Console.WriteLine("Call={0} peer={1}:{2} leg2={3}:{4} ct={5}:{6} cn={7} dn={8} active={9} callstate={10} user={11} state={12}",
				c.call,
				peer!=null?peer.e164:"",
				peer!=null?peer.h323:"",
				leg2!=null?leg2.e164:"",
				leg2!=null?leg2.h323:"",
				ct!=null?ct.e164:"",
				ct!=null?ct.h323:"",
				peer!=null?peer.cn:"",
				peer!=null?peer.dn:"",
				c.active,
				(c.state&(int)ICallState.iCS_CALLSTATE)<Call.state_text.Length ? Call.state_text[c.state&(int)ICallState.iCS_CALLSTATE] : "unknown call state", 
				c.user,
				c.state);
			foreach (pbx.Info i in c.info)
			{
				Console.WriteLine("    info: type={0} vali={1} vals={2}",i.type,i.vali,i.vals);
			}
			Console.WriteLine("    msg={0}",c.msg);
			Console.WriteLine("    reg={0}",c.reg);
			// The call is routed by its user handle; a call for a user that was never initialized
			// is only logged.
			User user = list_users.get_user_by_handle(c.user);
			if (user!=null) 
				user.CallHandler(c,this);
			else
				Console.WriteLine("No User found for call!");
		}

	}
}
