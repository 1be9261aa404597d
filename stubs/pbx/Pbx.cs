// Stand-in for the PBX host: its users, sessions and calls, changed only by requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace pbxstub
{
	/// <summary>
	/// A user from the data file, with its diversions ({type, e164}) and the counts last reported.
	/// </summary>
	class PbxUser
	{
		public string cn, e164, h323, guid, loc;
		public bool registered = true;
		public List<string> groups = new List<string>();
		public List<string[]> divs = new List<string[]>();
		public int alert, channel;
	}

	/// <summary>
	/// One side of a call: a PBX user with a leg handle, or an outside number (handle 0, never
	/// reported). incoming is true for the side being called; leg2 is {cn, e164, h323} or null.
	/// </summary>
	class Party
	{
		public int handle, state;
		public PbxUser user;
		public string number;
		public bool incoming;
		public Call call;
		public string[] leg2;

		public Party(PbxUser user, string number, bool incoming)
		{
			this.user = user;
			this.number = number;
			this.incoming = incoming;
		}
	}

	/// <summary>A call between two parties.</summary>
	class Call
	{
		public Party a, b;
		public string conf;

		public Call(Party a, Party b, string conf)
		{
			this.a = a;
			this.b = b;
			this.conf = conf;
		}

		public Party Other(Party p)
		{
			return p == this.a ? this.b : this.a;
		}
	}

	/// <summary>A client session and the XML snapshots queued for its next Poll.</summary>
	class Session
	{
		public int handle, key;
		public bool users, calls, alive = true;
		public List<string> userEvents = new List<string>(), callEvents = new List<string>();
	}

	/// <summary>A handle given by UserInitialize: the session that receives the calls of the user.</summary>
	class UserReg
	{
		public int handle;
		public Session session;
		public PbxUser user;
	}

	/// <summary>
	/// The state of the PBX. The server holds the lock sync around every request; Poll waits
	/// on it, and Changed wakes the pollers.
	/// </summary>
	class Pbx
	{
		public const string NS = "urn:pelvovo:pbx:";
		public readonly object sync = new object();
		public string box = "";
		public Dictionary<string, string> accounts = new Dictionary<string, string>();
		List<PbxUser> users = new List<PbxUser>();
		Dictionary<string, string> locations = new Dictionary<string, string>();
		Dictionary<int, Session> sessions = new Dictionary<int, Session>();
		Dictionary<int, UserReg> regs = new Dictionary<int, UserReg>();
		Dictionary<int, Party> legs = new Dictionary<int, Party>();
		List<Call> calls = new List<Call>();
		Random random = new Random();
		int next = 0;

		/// <summary>Reads the data file: box, account, user and location lines; '#' starts a comment.</summary>
		public void Load(string path)
		{
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				else if (w[0] == "box")
					this.box = line.Substring(3).Trim();
				else if (w[0] == "account" && w.Length == 3)
					this.accounts[w[1]] = w[2];
				else if (w[0] == "location" && w.Length == 3)
					this.locations[w[1]] = w[2];
				else if (w[0] == "user")
					this.users.Add(ParseUser(w));
				else
					throw new Exception("bad line in data file: " + raw);
			}
		}

		static PbxUser ParseUser(string[] w)
		{
			PbxUser u = new PbxUser();
			for (int i = 1; i < w.Length; i++)
			{
				int eq = w[i].IndexOf('=');
				string k = eq < 0 ? w[i] : w[i].Substring(0, eq);
				string v = eq < 0 ? "" : w[i].Substring(eq + 1);
				if (k == "cn") u.cn = v;
				else if (k == "e164") u.e164 = v;
				else if (k == "h323") u.h323 = v;
				else if (k == "guid") u.guid = v;
				else if (k == "loc") u.loc = v;
				else if (k == "registered") u.registered = v == "1" || v == "true";
				else if (k == "groups") u.groups.AddRange(v.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			}
			if (string.IsNullOrEmpty(u.cn))
				throw new Exception("user line without cn");
			if (u.guid == null)
				u.guid = "00000000-0000-0000-0000-" + ((uint)u.cn.GetHashCode()).ToString("x12");
			return u;
		}

		// ---- XML snapshots ------------------------------------------------------------------

		static readonly XmlWriterSettings fragment = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };

		/// <summary>Writes an element of the service namespace; a null value writes nothing.</summary>
		static void El(XmlWriter w, string name, object value)
		{
			if (value is int)
				value = XmlConvert.ToString((int)value);
			else if (value is bool)
				value = (bool)value ? "true" : "false";
			if (value != null)
				w.WriteElementString(name, NS, (string)value);
		}

		static void Info(XmlWriter w, string type, string vals)
		{
			w.WriteStartElement("Info", NS);
			El(w, "type", type);
			El(w, "vali", 0);
			El(w, "vals", vals);
			w.WriteEndElement();
		}

		static void No(XmlWriter w, string type, string[] no)
		{
			w.WriteStartElement("No", NS);
			El(w, "type", type);
			El(w, "cn", no[0]);
			El(w, "dn", no[0]);
			El(w, "e164", no[1]);
			El(w, "h323", no[2]);
			w.WriteEndElement();
		}

		/// <summary>The number of a party as {cn, e164, h323}.</summary>
		static string[] NoOf(Party p)
		{
			if (p.user != null)
				return new string[] { p.user.cn, p.user.e164, p.user.h323 };
			return new string[] { null, p.number, null };
		}

		/// <summary>A UserInfo element for the user as it is now. Arrays are always written.</summary>
		static string UserXml(PbxUser u)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(sb, fragment))
			{
				w.WriteStartElement("UserInfo", NS);
				El(w, "cn", u.cn);
				El(w, "guid", u.guid);
				El(w, "active", true);
				El(w, "state", u.registered ? 1 : 0);
				El(w, "channel", u.channel);
				El(w, "alert", u.alert);
				El(w, "dn", u.cn);
				El(w, "e164", u.e164);
				El(w, "h323", u.h323);
				w.WriteStartElement("groups", NS);
				foreach (string g in u.groups)
				{
					w.WriteStartElement("Group", NS);
					El(w, "group", g);
					El(w, "active", true);
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteStartElement("info", NS);
				if (u.loc != null)
					Info(w, "loc", u.loc);
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return sb.ToString();
		}

		/// <summary>A CallInfo element for the leg as it is now, reported to the given user handle.</summary>
		static string CallXml(Party p, int user, bool active)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(sb, fragment))
			{
				w.WriteStartElement("CallInfo", NS);
				El(w, "call", p.handle);
				El(w, "user", user);
				El(w, "state", active ? p.state | (p.incoming ? 128 : 0) : 0);
				El(w, "active", active);
				w.WriteStartElement("No", NS);
				No(w, "peer", NoOf(p.call.Other(p)));
				if (p.leg2 != null)
					No(w, "leg2", p.leg2);
				w.WriteEndElement();
				w.WriteStartElement("info", NS);
				if (p.call.conf != null)
					Info(w, "conf", p.call.conf);
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return sb.ToString();
		}

		// ---- events and calls ----------------------------------------------------------------

		/// <summary>Queues the leg's state for every session that initialized its user.</summary>
		void Report(Party p, bool active)
		{
			foreach (UserReg r in this.regs.Values)
				if (p.user != null && r.user == p.user && r.session.calls)
					r.session.callEvents.Add(CallXml(p, r.handle, active));
		}

		/// <summary>
		/// Recounts alert and channel of every user, queues the users that changed, and wakes
		/// the pollers. The server calls it after every request.
		/// </summary>
		public void Changed()
		{
			foreach (PbxUser u in this.users)
			{
				int alert = 0, channel = 0;
				foreach (Party p in this.legs.Values)
				{
					if (p.user == u && p.incoming && (p.state == 1 || p.state == 4))
						alert++;
					else if (p.user == u)
						channel++;
				}
				if (alert == u.alert && channel == u.channel)
					continue;
				u.alert = alert;
				u.channel = channel;
				foreach (Session s in this.sessions.Values)
					if (s.users)
						s.userEvents.Add(UserXml(u));
			}
			Monitor.PulseAll(this.sync);
		}

		/// <summary>
		/// Brings a party into its call: a user gets a new leg, reported in setup, then in alert.
		/// </summary>
		void Start(Party p, Call c)
		{
			p.call = c;
			p.state = 1;
			if (p.user != null)
			{
				p.handle = ++this.next;
				this.legs[p.handle] = p;
				this.Report(p, true);
			}
			p.state = 4;
			this.Report(p, true);
		}

		void Finish(Party p)
		{
			p.state = 0;
			if (p.user != null && this.legs.Remove(p.handle))
				this.Report(p, false);
		}

		void NewCall(Party a, Party b, string conf)
		{
			Call c = new Call(a, b, conf);
			this.calls.Add(c);
			this.Start(a, c);
			this.Start(b, c);
		}

		void EndCall(Call c)
		{
			this.calls.Remove(c);
			this.Finish(c.a);
			this.Finish(c.b);
		}

		void Connect(Call c)
		{
			c.a.state = c.b.state = 5;
			this.Report(c.a, true);
			this.Report(c.b, true);
		}

		/// <summary>Ends the party's leg and brings the new party in, in its place.</summary>
		void Replace(Party old, Party by)
		{
			Call c = old.call;
			this.Finish(old);
			if (c.a == old)
				c.a = by;
			else
				c.b = by;
			this.Start(by, c);
		}

		// ---- lookups -------------------------------------------------------------------------

		/// <summary>
		/// The PBX user with that cn, else that e164, else that h323; null for an outside number.
		/// </summary>
		PbxUser Target(string cn, string e164, string h323)
		{
			PbxUser t = this.users.Find(u => !string.IsNullOrEmpty(cn) && u.cn == cn);
			if (t == null)
				t = this.users.Find(u => !string.IsNullOrEmpty(e164) && u.e164 == e164);
			return t != null ? t : this.users.Find(u => !string.IsNullOrEmpty(h323) && u.h323 == h323);
		}

		/// <summary>A new called party: the matching PBX user, or else an outside number.</summary>
		Party Callee(string cn, string e164, string h323)
		{
			Party p = new Party(this.Target(cn, e164, h323), !string.IsNullOrEmpty(e164) ? e164 : !string.IsNullOrEmpty(h323) ? h323 : cn, true);
			if (p.user == null && string.IsNullOrEmpty(p.number))
				throw new Exception("no destination");
			return p;
		}

		static T Get<T>(Dictionary<int, T> d, int handle, string what)
		{
			T v;
			if (!d.TryGetValue(handle, out v))
				throw new Exception("unknown " + what + " " + handle);
			return v;
		}

		// ---- operations (the caller holds sync) --------------------------------------------

		public int Initialize(bool users, bool calls, out int key)
		{
			Session s = new Session();
			s.handle = ++this.next;
			s.key = key = this.random.Next(1, int.MaxValue);
			s.users = users;
			s.calls = calls;
			foreach (PbxUser u in this.users)
				if (users)
					s.userEvents.Add(UserXml(u));
			this.sessions[s.handle] = s;
			return s.handle;
		}

		public int UserInitialize(int session, string user)
		{
			UserReg r = new UserReg();
			r.session = Get(this.sessions, session, "session");
			r.user = this.Target(user, null, null);
			if (r.user == null)
				return 0;
			r.handle = ++this.next;
			this.regs[r.handle] = r;
			return r.handle;
		}

		public void End(int session)
		{
			Session s;
			if (!this.sessions.TryGetValue(session, out s))
				return;
			s.alive = false;
			this.sessions.Remove(session);
			foreach (UserReg r in new List<UserReg>(this.regs.Values))
				if (r.session == s)
					this.regs.Remove(r.handle);
		}

		public int Echo(int session, int key)
		{
			Session s;
			return this.sessions.TryGetValue(session, out s) && s.key == key ? s.handle : 0;
		}

		/// <summary>Waits up to 5 seconds for events of the session, then takes them all.</summary>
		public Session Poll(int session)
		{
			Session s = Get(this.sessions, session, "session");
			DateTime end = DateTime.UtcNow.AddSeconds(5);
			while (s.alive && s.userEvents.Count == 0 && s.callEvents.Count == 0)
			{
				int ms = (int)(end - DateTime.UtcNow).TotalMilliseconds;
				if (ms <= 0)
					break;
				Monitor.Wait(this.sync, ms);
			}
			Session taken = new Session();
			taken.userEvents = s.userEvents;
			taken.callEvents = s.callEvents;
			s.userEvents = new List<string>();
			s.callEvents = new List<string>();
			return taken;
		}

		public void UserCall(int user, string cn, string e164, string h323, string conf)
		{
			Party a = new Party(Get(this.regs, user, "user handle").user, null, false);
			this.NewCall(a, this.Callee(cn, e164, h323), conf);
		}

		public void UserConnect(int call)
		{
			this.Connect(Get(this.legs, call, "call").call);
		}

		public void UserClear(int call)
		{
			this.EndCall(Get(this.legs, call, "call").call);
		}

		/// <summary>
		/// The leg's user hands the call on: the leg ends, the destination is called with the
		/// remaining party as peer, and the remaining party gets the destination as peer and leg2.
		/// </summary>
		public void UserRedirect(int call, string cn, string e164, string h323)
		{
			Party p = Get(this.legs, call, "call");
			Party d = this.Callee(cn, e164, h323);
			Party r = p.call.Other(p);
			this.Replace(p, d);
			r.leg2 = NoOf(d);
			this.Report(r, true);
		}

		/// <summary>The user of legs a and b joins their far parties, which become connected.</summary>
		public void UserTransfer(int a, int b)
		{
			Party pa = Get(this.legs, a, "call");
			Party pb = Get(this.legs, b, "call");
			if (pa.call == pb.call)
				throw new Exception("legs of the same call");
			Call c = new Call(pa.call.Other(pa), pb.call.Other(pb), pa.call.conf != null ? pa.call.conf : pb.call.conf);
			this.calls.Remove(pa.call);
			this.calls.Remove(pb.call);
			this.Finish(pa);
			this.Finish(pb);
			c.a.call = c.b.call = c;
			this.calls.Add(c);
			this.Connect(c);
		}

		/// <summary>
		/// The user takes an alerting incoming call of cn (that call, or any when call is 0);
		/// returns the new leg, or 0 when there is none.
		/// </summary>
		public int UserPickup(int user, string cn, int call)
		{
			Party np = new Party(Get(this.regs, user, "user handle").user, null, true);
			PbxUser t = this.Target(cn, null, null);
			Party tp = new List<Party>(this.legs.Values).Find(p => t != null && p.user == t && p.incoming && p.state == 4 && (call == 0 || p.handle == call));
			if (tp == null)
				return 0;
			this.Replace(tp, np);
			this.Report(np.call.Other(np), true);
			return np.handle;
		}

		/// <summary>
		/// Users whose cn, e164 or h323 starts with a given non-empty value (all users when none
		/// is given), an exact cn first, at most count (no limit when count is 0 or less).
		/// </summary>
		public List<string> FindUser(string cn, string h323, string e164, int count)
		{
			List<PbxUser> found = new List<PbxUser>();
			PbxUser exact = this.Target(cn, null, null);
			if (exact != null)
				found.Add(exact);
			bool all = string.IsNullOrEmpty(cn) && string.IsNullOrEmpty(e164) && string.IsNullOrEmpty(h323);
			StringComparison ic = StringComparison.OrdinalIgnoreCase;
			foreach (PbxUser u in this.users)
			{
				if (u != exact && (all
					|| (!string.IsNullOrEmpty(cn) && u.cn.StartsWith(cn, ic))
					|| (!string.IsNullOrEmpty(e164) && u.e164 != null && u.e164.StartsWith(e164, StringComparison.Ordinal))
					|| (!string.IsNullOrEmpty(h323) && u.h323 != null && u.h323.StartsWith(h323, ic))))
					found.Add(u);
			}
			List<string> xml = new List<string>();
			foreach (PbxUser u in found)
				if (count <= 0 || xml.Count < count)
					xml.Add(UserXml(u));
			return xml;
		}

		public string LocationUrl(string loc)
		{
			string url;
			return loc != null && this.locations.TryGetValue(loc, out url) ? url : "";
		}

		/// <summary>show, add-attrib and del-attrib of the diversions (cd elements) of a user.</summary>
		public string Admin(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				doc.LoadXml(xml);
			}
			catch (XmlException)
			{
				return "<error/>";
			}
			string op = doc.DocumentElement.Name;
			XmlElement ue = doc.DocumentElement["user"];
			PbxUser u = ue != null ? this.Target(ue.GetAttribute("cn"), null, null) : null;
			if (u == null || (op != "show" && op != "add-attrib" && op != "del-attrib"))
				return "<error/>";
			foreach (XmlNode n in ue.ChildNodes)
			{
				XmlElement cd = n as XmlElement;
				if (op == "show" || cd == null || cd.Name != "cd")
					continue;
				string[] div = { cd.GetAttribute("type"), cd["ep"] != null ? cd["ep"].GetAttribute("e164") : "" };
				u.divs.RemoveAll(d => d[0] == div[0] && d[1] == div[1]);
				if (op == "add-attrib")
					u.divs.Add(div);
			}
			if (op != "show")
				return "<ok/>";
			string show = "<show><user cn=\"" + SecurityElement.Escape(u.cn) + "\">";
			foreach (string[] d in u.divs)
				show += "<cd type=\"" + SecurityElement.Escape(d[0]) + "\"><ep e164=\"" + SecurityElement.Escape(d[1]) + "\"/></cd>";
			return show + "</user></show>";
		}

		// ---- the outside world ---------------------------------------------------------------

		/// <summary>
		/// The outside number calls the PBX user; returns the new leg, 0 for an unknown user.
		/// </summary>
		public int OutsideCall(string from, string to, string conf)
		{
			Party b = new Party(this.Target(to, to, to), null, true);
			if (b.user == null || string.IsNullOrEmpty(from))
				return 0;
			this.NewCall(new Party(null, from, false), b, conf);
			return b.handle;
		}

		/// <summary>
		/// The outside number answers (answer) or hangs up (hangup); returns how many calls.
		/// Answer takes only the calls that ring at the number.
		/// </summary>
		public int Outside(string number, bool answer)
		{
			int n = 0;
			foreach (Call c in new List<Call>(this.calls))
			{
				foreach (Party p in new Party[] { c.a, c.b })
				{
					if (p.user != null || p.number != number || (answer && (!p.incoming || p.state == 5)))
						continue;
					if (answer)
						this.Connect(c);
					else
						this.EndCall(c);
					n++;
					break;
				}
			}
			return n;
		}
	}
}
