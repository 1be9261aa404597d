// Stand-in for the PBX host: the HTTP listener, the SOAP framing and the plain GET endpoints.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace pbxstub
{
	/// <summary>
	/// Serves the PBX over HTTP: SOAP POSTs (HTTP Basic) on any path, and GETs without auth.
	/// Each request runs on its own thread and holds the PBX lock while it works.
	/// </summary>
	class Server
	{
		const string NS = Pbx.NS;
		const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly Encoding utf8 = new UTF8Encoding(false);

		readonly Pbx pbx;
		readonly HttpListener listener = new HttpListener();

		Server(Pbx pbx)
		{
			this.pbx = pbx;
		}

		/// <summary>pbxstub PORT DATAFILE: serves until killed.</summary>
		static void Main(string[] args)
		{
			if (args.Length != 2)
				throw new ArgumentException("usage: pbxstub PORT DATAFILE");
			Pbx pbx = new Pbx();
			pbx.Load(args[1]);
			new Server(pbx).Run("http://127.0.0.1:" + int.Parse(args[0]) + "/");
		}

		void Run(string prefix)
		{
			this.listener.Prefixes.Add(prefix);
			this.listener.Start();
			Console.WriteLine("listening on " + prefix);
			Console.Out.Flush();
			while (true)
			{
				Thread t = new Thread(this.Handle);
				t.IsBackground = true;
				t.Start(this.listener.GetContext());
			}
		}

		void Handle(object o)
		{
			HttpListenerContext ctx = (HttpListenerContext)o;
			try
			{
				string body;
				using (StreamReader r = new StreamReader(ctx.Request.InputStream, utf8))
					body = r.ReadToEnd();
				if (ctx.Request.HttpMethod == "POST" && !this.Authorized(ctx.Request))
				{
					ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"pbx\"");
					Send(ctx, 401, "text/plain", "unauthorized\n");
					return;
				}
				lock (this.pbx.sync)
				{
					if (ctx.Request.HttpMethod == "POST")
						this.Post(ctx, body);
					else if (ctx.Request.HttpMethod == "GET")
						this.Get(ctx);
					else
						Send(ctx, 405, "text/plain", "method not allowed\n");
					this.pbx.Changed();
				}
			}
			catch (Exception e)
			{
				try
				{
					Send(ctx, 500, "text/plain", e.Message + "\n");
				}
				catch (Exception)
				{
				}
			}
		}

		static void Send(HttpListenerContext ctx, int status, string type, string body)
		{
			byte[] bytes = utf8.GetBytes(body);
			HttpListenerResponse r = ctx.Response;
			r.StatusCode = status;
			r.ContentType = type;
			r.ContentLength64 = bytes.Length;
			r.OutputStream.Write(bytes, 0, bytes.Length);
			r.Close();
		}

		bool Authorized(HttpListenerRequest req)
		{
			string h = req.Headers["Authorization"];
			string pair = null;
			string password;
			try
			{
				if (h != null && h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
					pair = utf8.GetString(Convert.FromBase64String(h.Substring(6).Trim()));
			}
			catch (FormatException)
			{
			}
			int colon = pair != null ? pair.IndexOf(':') : -1;
			return colon > 0 && this.pbx.accounts.TryGetValue(pair.Substring(0, colon), out password)
				&& password == pair.Substring(colon + 1);
		}

		/// <summary>GET / (the box page), /call, /answer and /hangup; anything else is 404.</summary>
		void Get(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			System.Collections.Specialized.NameValueCollection q = ctx.Request.QueryString;
			if (path == "/")
			{
				string title = System.Security.SecurityElement.Escape(this.pbx.box);
				Send(ctx, 200, "text/html", "<HTML><HEAD><TITLE>" + title + "</TITLE></HEAD><BODY></BODY></HTML>");
			}
			else if (path == "/call")
			{
				int leg = this.pbx.OutsideCall(q["from"], q["to"], q["conf"]);
				if (leg == 0)
					Send(ctx, 404, "text/plain", "no such user, or no number\n");
				else
					Send(ctx, 200, "text/plain", leg + "\n");
			}
			else if (path == "/answer" || path == "/hangup")
				Send(ctx, 200, "text/plain", this.pbx.Outside(q["number"], path == "/answer") + "\n");
			else
				Send(ctx, 404, "text/plain", "not found\n");
		}

		/// <summary>
		/// Answers a SOAP request: OpResponse with OpResult and out params, or a fault with 500.
		/// </summary>
		void Post(HttpListenerContext ctx, string body)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(body);
				XmlNodeList ops = doc.SelectNodes("/*[local-name()='Envelope']/*[local-name()='Body']/*");
				if (ops.Count == 0)
					throw new Exception("no operation in soap body");
				XmlElement op = (XmlElement)ops[0];
				Send(ctx, 200, "text/xml; charset=utf-8", Envelope(op.LocalName + "Response", NS, w => this.Dispatch(op, w)));
			}
			catch (Exception e)
			{
				Send(ctx, 500, "text/xml; charset=utf-8", Envelope("Fault", SOAP, w =>
				{
					w.WriteElementString("faultcode", "soap:Server");
					w.WriteElementString("faultstring", e.Message);
					w.WriteElementString("detail", "");
				}));
			}
		}

		/// <summary>A SOAP envelope whose body holds one element, its content written by fill.</summary>
		static string Envelope(string name, string ns, Action<XmlWriter> fill)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement("soap", "Envelope", SOAP);
				w.WriteStartElement("Body", SOAP);
				w.WriteStartElement(name, ns);
				fill(w);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return sb.ToString();
		}

		static string Str(XmlElement op, string name)
		{
			foreach (XmlNode n in op.ChildNodes)
				if (n is XmlElement && n.LocalName == name)
					return n.InnerText;
			return null;
		}

		static int Int(XmlElement op, string name)
		{
			string s = Str(op, name);
			return s == null || s.Trim().Length == 0 ? 0 : XmlConvert.ToInt32(s.Trim());
		}

		static bool Bool(XmlElement op, string name)
		{
			string s = Str(op, name);
			return s != null && XmlConvert.ToBoolean(s.Trim());
		}

		/// <summary>The vals of the first Info of type "conf" in the op's info array, or null.</summary>
		static string Conf(XmlElement op)
		{
			foreach (XmlNode n in op.ChildNodes)
				if (n is XmlElement && n.LocalName == "info")
					foreach (XmlNode i in n.ChildNodes)
						if (i is XmlElement && Str((XmlElement)i, "type") == "conf")
							return Str((XmlElement)i, "vals");
			return null;
		}

		void Dispatch(XmlElement op, XmlWriter w)
		{
			string name = op.LocalName;
			object result = null;
			int key;
			if (name == "Initialize")
			{
				result = this.pbx.Initialize(Bool(op, "users"), Bool(op, "calls"), out key);
				w.WriteElementString("InitializeResult", NS, XmlConvert.ToString((int)result));
				w.WriteElementString("key", NS, XmlConvert.ToString(key));
				return;
			}
			if (name == "Poll" || name == "FindUser")
			{
				Session taken = name == "Poll" ? this.pbx.Poll(Int(op, "session")) : null;
				w.WriteStartElement(name + "Result", NS);
				if (taken == null)
					this.pbx.FindUser(Str(op, "cn"), Str(op, "h323"), Str(op, "e164"), Int(op, "count")).ForEach(w.WriteRaw);
				else
				{
					w.WriteStartElement("user", NS);
					taken.userEvents.ForEach(w.WriteRaw);
					w.WriteEndElement();
					w.WriteStartElement("call", NS);
					taken.callEvents.ForEach(w.WriteRaw);
					w.WriteEndElement();
				}
				w.WriteEndElement();
				return;
			}
			if (name == "UserInitialize")
				result = this.pbx.UserInitialize(Int(op, "session"), Str(op, "user"));
			else if (name == "End")
				this.pbx.End(Int(op, "session"));
			else if (name == "Echo")
				result = this.pbx.Echo(Int(op, "session"), Int(op, "key"));
			else if (name == "UserCall")
				this.pbx.UserCall(Int(op, "user"), Str(op, "cn"), Str(op, "e164"), Str(op, "h323"), Conf(op));
			else if (name == "UserConnect")
				this.pbx.UserConnect(Int(op, "call"));
			else if (name == "UserClear")
				this.pbx.UserClear(Int(op, "call"));
			else if (name == "UserRedirect")
				this.pbx.UserRedirect(Int(op, "call"), Str(op, "cn"), Str(op, "e164"), Str(op, "h323"));
			else if (name == "UserTransfer")
				this.pbx.UserTransfer(Int(op, "a"), Int(op, "b"));
			else if (name == "UserPickup")
				result = this.pbx.UserPickup(Int(op, "user"), Str(op, "cn"), Int(op, "call"));
			else if (name == "License")
				result = "";
			else if (name == "Admin")
				result = this.pbx.Admin(Str(op, "xml"));
			else if (name == "LocationUrl")
				result = this.pbx.LocationUrl(Str(op, "loc"));
			else
				throw new Exception("unknown operation " + name);
			if (result is int)
				result = XmlConvert.ToString((int)result);
			if (result != null)
				w.WriteElementString(name + "Result", NS, (string)result);
		}
	}
}
