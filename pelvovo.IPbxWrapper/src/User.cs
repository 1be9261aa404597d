/*
 * User mirrors a PBX user from UserInfo and owns a CallList of that user's calls. UserList indexes
 * users from UserInfo events by guid and keeps users made by set_user_handle in a separate table
 * keyed by handle. It reports each add, update and removal to form. CallList stores calls both in
 * a Hashtable keyed by call handle and in a dlist in arrival order. A call is added on its first
 * event, updated on later ones, and removed on IDLE or an inactive event; removal also updates the
 * parent's conference list and form. User.Update rebuilds groups only when an XOR of the
 * group-name hashes changes.
 */
using System;
using System.Collections;
using pelvovo.IPbx.pbx;

namespace pelvovo.IPbxWrapper
{
	internal class User : IUser 
	{
		private int p_handle;
		private string p_name;
		private string p_guid;
		private int p_state;
		private int p_alert;
		private int p_channel;
		private string p_e164;
		private string p_h323;
		private Group[] p_groups;
		private int p_grouphash;
		private string p_loc;
		
		public int handle
		{
			get
			{
				return this.p_handle;
			}
			set
			{
				this.p_handle = value;
			}
		}
		public string name
		{
			get
			{
				return this.p_name;
			}
			set
			{
				this.p_name = value;
			}
		}
		public string guid
		{
			get
			{
				return this.p_guid;
			}
			set
			{
				this.p_guid = value;
			}
		}
		public int state
		{
			get
			{
				return this.p_state;
			}
			set
			{
				this.p_state = value;
			}
		}
		public int alert
		{
			get
			{
				return this.p_alert;
			}
			set
			{
				this.p_alert = value;
			}
		}
		public int channel
		{
			get
			{
				return this.p_channel;
			}
			set
			{
				this.p_channel = value;
			}
		}
		public string e164
		{
			get
			{
				return this.p_e164;
			}
			set
			{
				this.p_e164 = value;
			}
		}
		public string h323
		{
			get
			{
				return this.p_h323;
			}
			set
			{
				this.p_h323 = value;
			}
		}

		public IGroup[] groups 
		{
			get
			{
				return this.p_groups;
			}
			set
			{				
				this.p_groups = (Group[]) value;
			}
		}
		
		/// <summary>
		/// True only after the Update that rebuilt groups; the next Update resets it.
		/// </summary>
		public bool hasgroupchanged
		{
			get
			{
				return this.p_hasgroupchanged;
			}
		}
		private bool p_hasgroupchanged = false;
 		public int grouphash
		{
			get
			{
				return this.p_grouphash;
			}
			set
			{
				this.p_grouphash = value;
			}
		}
		
		public string loc
		{
			get
			{
				return this.p_loc;
			}
			set
			{
				this.p_loc = value;
			}
		}

		internal CallList list_calls = new CallList();
		internal bool isGuiUser = false;
		internal Hashtable  application_context;
		
		/* some api stuff */
		public	void		application_context_set     (object hash, object val)
		{
			try
			{
				if (null == application_context)
				{
					application_context = new Hashtable(5);
				}
				if (application_context.Contains(hash))
				{
					application_context.Remove(hash);
				}
				application_context.Add(hash, val);
			}
			catch(Exception e)
			{
				throw(e);
			}
		}
	
		public object application_context_get_as (object hash, Type type)
		{
			try
			{
				if ((null == application_context)		||
					(false == application_context.Contains(hash))
					)
				{
					return null;
				}
				object ret = application_context[hash];
				if ((ret == null)					||
					(ret.GetType() != type)
					)
				{
					return null;
				}
				return ret;
			}
			catch(Exception e)
			{
				throw(e);
			}
		}
	
		public void application_context_remove	 (object hash)
		{
			try
			{
				if ((null == application_context)		||
					(false == application_context.Contains(hash))
					)
				{
					return;
				}
				application_context.Remove(hash);
			}
			catch(Exception e)
			{
				throw(e);
			}
		}

		public bool HasGroupChanged()
		{
			return hasgroupchanged;
		}

		internal User(UserInfo u, PbxWrapper parent)
		{
			Update(u, parent);
		}

		/// <summary>
		/// Used by set_user_handle; such a user has no guid and is never stored by guid.
		/// </summary>
		internal User(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Events for another user handle are dropped. The iCF_INCOMING bit of the state marks an
		/// incoming call and is passed on; CallList stores the call's direction from it.
		/// </summary>
		internal void CallHandler(CallInfo c, PbxWrapper parent)
		{
			if (c.user != this.handle)
			{
				Console.WriteLine(name + ":Call not for user " + handle);				
				return;
			}
			
			bool incoming = (c.state & (int)ICallState.iCF_INCOMING) > 0;
			// This only logs; the event is still passed to list_calls below.
			if (c.active == false
				&& list_calls.search_call(c.call) == null)
			{	
				Console.WriteLine(name + ": CallInfo Unhandled!");
			}

			list_calls.CallHandler(c, incoming, parent);
		}

		internal void set_user_handle(int handle)
		{
			this.handle = handle;
		}
		
		internal void Update(UserInfo u, PbxWrapper parent)
		{
			name	= u.cn;
			guid	= u.guid;
			state	= u.state;
			e164	= u.e164;
			h323	= u.h323;
			alert	= u.alert;
			channel	= u.channel;
			p_hasgroupchanged = false;

			if (null != u.info)
			{
				foreach (Info info in u.info)
				{
					// Only "loc" entries are read; if there are several, the last one wins.
					if (null != info.type && info.type.Equals("loc"))
					{
						this.loc = info.vals;
					}
				}
			}
		
			// With no parent, groups and grouphash are left as they were.
			if (null == parent)
			{ //don't load groups for client api
				return;
			}

			// XOR makes the hash independent of order: groups "a","b" and "b","a" give the same
			// value. No groups gives 0, which matches a fresh user's grouphash, so no rebuild
			// happens.
			int hash = 0;
			if (u.groups != null)
			{
				foreach(pelvovo.IPbx.pbx.Group g in u.groups)
					hash ^= g.group.GetHashCode();
			}
			
			if(hash != grouphash)
			{
				// When u.groups is null, groups stays null after this.
				groups = null;

				if(u.groups != null && groups == null)
				{
					p_groups		= new Group[u.groups.Length];
					
					int i = 0;
					foreach(pelvovo.IPbx.pbx.Group g in u.groups)
					{
						if (p_groups[i] == null)
						{
							p_groups[i] = new Group();
						}

						p_groups[i].active = g.active;
						p_groups[i].name   = g.group;

						// catch +g(?) not in pbx!?
						if(!parent.groups.Contains(g.group))
						{
							parent.groups.Add(g.group, g.group);
						}
						
						i++;
					}
				}

				grouphash = hash;
				this.p_hasgroupchanged = true;
			}
		}
	}

	internal class UserList
	{		
		internal IGui form;
		private Hashtable handles_users = new Hashtable(200);
		private Hashtable guids_users = new Hashtable(200);
		internal UserList()
		{
		}

		internal void UserHandler(UserInfo u, PbxWrapper parent)
		{
			User user = get_user_by_guid(u.guid);
			
			// An inactive event for an unknown guid is ignored.
			if (u.active == true)
			{
				/* add user */
				if (null == user)
				{
					User n_user = new User(u, parent);
					Add(n_user);
					form.FormAddUser(n_user);
				}
				else
				{
					user.Update(u, parent);
					form.FormUpdateUser(user);
				}
			}
			else // disable / remove user
			{
				if (null != user)
				{
					form.FormRemoveUser(user);
					Remove(user);
				}
			}
		}

		internal void Add(User user)
		{
			// Hashtable.Add throws on a duplicate guid; UserHandler only calls this after the guid
			// lookup found nothing.
			guids_users.Add(user.guid, user);
		}

		internal int Count
		{
			get
			{
				return this.guids_users.Count;
			}
		}
		private void Remove(User user)
		{
			guids_users.Remove(user.guid);
			user.application_context = null;
		}

		internal User get_user_by_handle(int handle)
		{
			return (User) handles_users[handle];
		}

		internal User get_user_by_guid(string guid)
		{
			return (User) guids_users[guid];
		}

		internal void set_user_handle(string name, int handle)
		{
			// A handle that is already taken throws instead of replacing the existing user.
			if (get_user_by_handle(handle) != null)
				throw new Exception("userhandle already existent!");

			User user = new User(name);
			user.set_user_handle(handle);
			
			// Users added by handle are not in guids_users, so Count and get_user_collection leave
			// them out.
			handles_users.Add(handle, user);
		}
		
		internal void Clear()
		{
			Console.WriteLine("Clear UserList");

			// form must be set. Each user is taken off the form and its calls are cleared before
			// both tables are emptied.
			IEnumerator enumerator = guids_users.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry) enumerator.Current;
				User user = (User) de.Value;
				form.FormRemoveUser(user);
				user.list_calls.Clear(form);
			}

			enumerator = handles_users.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry) enumerator.Current;
				User user = (User) de.Value;
				form.FormRemoveUser(user);
				user.list_calls.Clear(form);
			}

			handles_users.Clear();
			guids_users.Clear();
		}

		internal ICollection get_user_collection()
		{
			return guids_users;
		}
	}

	internal class CallList 
    {
		/// <summary>
		/// Incremented in add_call and decremented in remove_call; Clear resets it to 0.
		/// </summary>
		internal int Count = 0;
		private Hashtable hash_calls = new Hashtable(20);
		private dlist list_calls = new dlist();

		internal CallList()
		{
		}

		internal void Clear(IGui form)
		{
			IEnumerator enumerator = hash_calls.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry) enumerator.Current;
				Call call = (Call) de.Value;
				form.FormRemoveCall(call);
				call.Clear();
			} 
			hash_calls.Clear();
			list_calls.Clear();
			this.Count = 0;
		}

		/// <summary>
		/// The IDLE state or an inactive event ends the call.
		/// </summary>
		internal void CallHandler(CallInfo c, bool incoming, PbxWrapper parent)
		{
			Call	call = search_call(c.call);

			// An end event is handled before the lookup result is used; remove_call ignores a
			// handle it does not know.
			if ((c.state & (int)ICallState.iCS_CALLSTATE) == (int)ICallState.IDLE ||
				 c.active == false )
			{
				remove_call(c.call, parent);
				return;
			}

			if (null == call)	// new call // call state added
			{
				Call n_call = new Call(c);
				// Direction is fixed when the call is created, from the incoming flag that
				// User.CallHandler passes in.
				n_call.outbound = !incoming;
				add_call(c.call, n_call, parent);
			}
			else	// existing call // call state changed
			{
				update_call(c, call, parent);
			}
		}
		
		internal Call search_call(int call_handle)
		{
			return (Call) hash_calls[call_handle];
		}

		private void add_call(int call_handle, Call call, PbxWrapper parent)
		{
			hash_calls.Add(call_handle, call);
			list_calls.add_tail(call);
			// Only calls in the SETUP state that carry a conference id join the parent's
			// conference list.
			if ((int)ICallState.SETUP == (call.state & (int)ICallState.iCS_CALLSTATE) &&
				null != call.confId)
			{
				parent.list_confs.Add(call);
			}
			if (null != parent.form)
			{
				parent.form.FormAddCall(call);
			}
			this.Count++;
		}

		private void update_call(CallInfo c, Call call, PbxWrapper parent)
		{
			// Call.Update keeps confId outside SETUP, so the conference membership is kept.
			call.Update(c);
			if (null != parent.form)
			{
				parent.form.FormUpdateCall(call);
			}
		}

		private void remove_call(int call_handle, PbxWrapper parent)
		{	
			Call call = (Call) hash_calls[call_handle];
			if (null == call) return;

			// Leg-2 numbers are always copied to the calls left in the conference, since
			// update_leg2 is always true here. Done first, so the form sees the new size.
			parent.list_confs.Remove(call, true);

			if (null != parent.form)
			{
				parent.form.FormRemoveCall(call);
			}
			// The call is cleared and then unlinked from both the Hashtable and the dlist, so
			// search_call no longer finds it.
			call.Clear();
			hash_calls.Remove(call_handle);
			list_calls.remove(call);
			this.Count--;
		}
    }
}
