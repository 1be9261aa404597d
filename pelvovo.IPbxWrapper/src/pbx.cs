/*
 * Calls the pbx SOAP web service from client code. Each operation is either sent at once through
 * Invoke or split into BeginInvoke and EndInvoke, and the answer comes back as an object array
 * that is cast to the declared types. The framework finds the SoapDocumentMethod attribute through
 * the method name string passed to Invoke, so that string must match the C# method name exactly,
 * and the argument array must follow the parameter order. The classes after the proxy are the XML
 * shapes of the parameters and answers, which XmlSerializer maps into the NS namespace.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using System.Xml.Serialization;

namespace pelvovo.IPbx.pbx
{
	/// <summary>
	/// Client proxy of the pbx web service (SOAP, document/literal), in the form a wsdl tool
	/// writes: each operation has a synchronous method and a Begin/End pair.
	/// </summary>
	[WebServiceBinding(Name = "pbxSoap", Namespace = pbx.NS)]
	public class pbx : SoapHttpClientProtocol
	{
		/// <summary>
		/// This is the XML namespace of every message and type and the prefix of each SOAPAction,
		/// so Initialize is sent with the action NS + "Initialize". Changing it changes what the
		/// server must accept.
		/// </summary>
		public const string NS = "urn:pelvovo:pbx:";

		/// <summary>
		/// Only the default address is set here; callers can set Url to reach another server before
		/// the first call.
		/// </summary>
		public pbx()
		{
			this.Url = "http://localhost/pbx";
		}

		/// <summary>
		/// Wrapped and Literal mean the arguments travel as child elements of one element named
		/// after the operation, written by XML schema rules rather than by SOAP encoding.
		/// </summary>
		[SoapDocumentMethod(pbx.NS + "Initialize", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int Initialize(string user, string appl, bool users, bool calls, out int key)
		{
			// Invoke blocks until the answer arrives and throws when the service answers with a
			// SOAP fault, so the caller's key is left unassigned in that case.
			object[] results = this.Invoke("Initialize", new object[] { user, appl, users, calls });
			// The result array holds the return value first and then each out parameter in
			// declaration order. An answer read as {0, 42} therefore returns 0 and sets key to 42.
			key = (int) results[1];
			return (int) results[0];
		}

		/// <summary>
		/// Starts the same request without waiting. The callback runs once the answer is in, and
		/// asyncState is handed back through the returned IAsyncResult.
		/// </summary>
		public IAsyncResult BeginInitialize(string user, string appl, bool users, bool calls, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("Initialize", new object[] { user, appl, users, calls }, callback, asyncState);
		}

		/// <summary>
		/// Takes the IAsyncResult from BeginInitialize. EndInvoke waits if the answer is not yet in
		/// and throws any fault the request met; the result is then split as in Initialize.
		/// </summary>
		public int EndInitialize(IAsyncResult asyncResult, out int key)
		{
			object[] results = this.EndInvoke(asyncResult);
			key = (int) results[1];
			return (int) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "UserInitialize", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int UserInitialize(int session, string user, bool xfer)
		{
			object[] results = this.Invoke("UserInitialize", new object[] { session, user, xfer });
			return (int) results[0];
		}

		public IAsyncResult BeginUserInitialize(int session, string user, bool xfer, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserInitialize", new object[] { session, user, xfer }, callback, asyncState);
		}

		public int EndUserInitialize(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (int) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "End", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void End(int session)
		{
			// The operation has no answer value, so the array Invoke returns is dropped. The call
			// still waits for the server's reply and still throws on a fault.
			this.Invoke("End", new object[] { session });
		}

		public IAsyncResult BeginEnd(int session, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("End", new object[] { session }, callback, asyncState);
		}

		/// <summary>
		/// The name is EndEnd because the operation itself is called End and the asynchronous pair
		/// puts another End in front of it.
		/// </summary>
		public void EndEnd(IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		[SoapDocumentMethod(pbx.NS + "Poll", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public AnyInfo Poll(int session)
		{
			object[] results = this.Invoke("Poll", new object[] { session });
			// The single result is cast to AnyInfo, which carries arrays of user records and call
			// records in one answer.
			return (AnyInfo) results[0];
		}

		public IAsyncResult BeginPoll(int session, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("Poll", new object[] { session }, callback, asyncState);
		}

		public AnyInfo EndPoll(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (AnyInfo) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "UserConnect", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UserConnect(int call)
		{
			this.Invoke("UserConnect", new object[] { call });
		}

		public IAsyncResult BeginUserConnect(int call, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserConnect", new object[] { call }, callback, asyncState);
		}

		public void EndUserConnect(IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		[SoapDocumentMethod(pbx.NS + "UserClear", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UserClear(int call, int cause, Info[] info)
		{
			this.Invoke("UserClear", new object[] { call, cause, info });
		}

		public IAsyncResult BeginUserClear(int call, int cause, Info[] info, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserClear", new object[] { call, cause, info }, callback, asyncState);
		}

		public void EndUserClear(IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		[SoapDocumentMethod(pbx.NS + "UserCall", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UserCall(int user, string cn, string e164, string h323, int rc, Info[] info)
		{
			this.Invoke("UserCall", new object[] { user, cn, e164, h323, rc, info });
		}

		public IAsyncResult BeginUserCall(int user, string cn, string e164, string h323, int rc, Info[] info, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserCall", new object[] { user, cn, e164, h323, rc, info }, callback, asyncState);
		}

		public void EndUserCall(IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		[SoapDocumentMethod(pbx.NS + "UserRedirect", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UserRedirect(int call, string cn, string e164, string h323, Info[] info)
		{
			this.Invoke("UserRedirect", new object[] { call, cn, e164, h323, info });
		}

		public IAsyncResult BeginUserRedirect(int call, string cn, string e164, string h323, Info[] info, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserRedirect", new object[] { call, cn, e164, h323, info }, callback, asyncState);
		}

		public void EndUserRedirect(IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		[SoapDocumentMethod(pbx.NS + "UserTransfer", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UserTransfer(int a, int b)
		{
			this.Invoke("UserTransfer", new object[] { a, b });
		}

		public IAsyncResult BeginUserTransfer(int a, int b, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserTransfer", new object[] { a, b }, callback, asyncState);
		}

		public void EndUserTransfer(IAsyncResult asyncResult)
		{
			this.EndInvoke(asyncResult);
		}

		[SoapDocumentMethod(pbx.NS + "UserPickup", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int UserPickup(int user, string cn, int call, string group, int rc, Info[] info)
		{
			// Unlike UserCall, this operation returns a value, which is read from the first result
			// slot. It takes the same user, cn, rc and info arguments as UserCall, plus a call
			// handle and a group.
			object[] results = this.Invoke("UserPickup", new object[] { user, cn, call, group, rc, info });
			return (int) results[0];
		}

		public IAsyncResult BeginUserPickup(int user, string cn, int call, string group, int rc, Info[] info, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("UserPickup", new object[] { user, cn, call, group, rc, info }, callback, asyncState);
		}

		public int EndUserPickup(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (int) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "License", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string License(int session, string license)
		{
			object[] results = this.Invoke("License", new object[] { session, license });
			return (string) results[0];
		}

		public IAsyncResult BeginLicense(int session, string license, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("License", new object[] { session, license }, callback, asyncState);
		}

		public string EndLicense(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (string) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "Admin", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string Admin(string xml)
		{
			object[] results = this.Invoke("Admin", new object[] { xml });
			return (string) results[0];
		}

		public IAsyncResult BeginAdmin(string xml, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("Admin", new object[] { xml }, callback, asyncState);
		}

		public string EndAdmin(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (string) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "Echo", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int Echo(int session, int key)
		{
			object[] results = this.Invoke("Echo", new object[] { session, key });
			return (int) results[0];
		}

		public IAsyncResult BeginEcho(int session, int key, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("Echo", new object[] { session, key }, callback, asyncState);
		}

		public int EndEcho(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (int) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "FindUser", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UserInfo[] FindUser(string v, string cn, string h323, string e164, int count, int flags)
		{
			// Invoke pairs this array with the parameters by position. The array must therefore
			// list v, cn, h323 and e164 in this method's order, which differs from the cn, e164,
			// h323 order of UserCall and UserRedirect.
			object[] results = this.Invoke("FindUser", new object[] { v, cn, h323, e164, count, flags });
			return (UserInfo[]) results[0];
		}

		public IAsyncResult BeginFindUser(string v, string cn, string h323, string e164, int count, int flags, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("FindUser", new object[] { v, cn, h323, e164, count, flags }, callback, asyncState);
		}

		public UserInfo[] EndFindUser(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (UserInfo[]) results[0];
		}

		[SoapDocumentMethod(pbx.NS + "LocationUrl", RequestNamespace = pbx.NS, ResponseNamespace = pbx.NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string LocationUrl(string v, string loc)
		{
			object[] results = this.Invoke("LocationUrl", new object[] { v, loc });
			return (string) results[0];
		}

		public IAsyncResult BeginLocationUrl(string v, string loc, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("LocationUrl", new object[] { v, loc }, callback, asyncState);
		}

		public string EndLocationUrl(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (string) results[0];
		}
	}

	/// <summary>
	/// XmlType puts the type in the NS namespace so that the serializer matches the server's
	/// elements. Each public field is written and read as a child element of the same name.
	/// </summary>
	[XmlType(Namespace = pbx.NS)]
	public class AnyInfo
	{
		public UserInfo[] user;
		public CallInfo[] call;
	}

	[XmlType(Namespace = pbx.NS)]
	public class UserInfo
	{
		public string cn;
		public string guid;
		public bool active;
		public int state;
		public int channel;
		public int alert;
		public string dn;
		public string e164;
		public string h323;
		public Group[] groups;
		public Info[] info;
	}

	[XmlType(Namespace = pbx.NS)]
	public class CallInfo
	{
		public int call;
		public int user;
		public int state;
		public bool active;
		/// <summary>
		/// The field has the same name as its type No, which C# allows. It is serialized as the
		/// element named No.
		/// </summary>
		public No[] No;
		public Info[] info;
		public string msg;
		public string reg;
	}

	[XmlType(Namespace = pbx.NS)]
	public class No
	{
		public string type;
		public string cn;
		public string dn;
		public string e164;
		public string h323;
	}

	[XmlType(Namespace = pbx.NS)]
	public class Info
	{
		/// <summary>
		/// Info lists travel with users, calls, clears, calls placed, redirects and pickups. Each
		/// entry pairs a type text with both an int value and a string value.
		/// </summary>
		public string type;
		public int vali;
		public string vals;
	}

	[XmlType(Namespace = pbx.NS)]
	public class Group
	{
		/// <summary>
		/// UserInfo.groups holds an array of these, so one user can be in several groups, each with
		/// its own active flag.
		/// </summary>
		public string group;
		public bool active;
	}
}
