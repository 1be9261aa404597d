/*
 * Call keeps a snapshot of one PBX call taken from a CallInfo. Update uses PbxWrapper.PeerLeg2Ct
 * to split the info into peer, second-leg and ct numbers and copies them into plain properties.
 * The state integer is masked with iCS_CALLSTATE both for the text lookup and for is_active. Each
 * call also has a key/value table that callers fill through the application_context methods; it is
 * created on the first set, and Clear empties it. As a dlist_node, a Call is also linked into the
 * dlist kept by CallList.
 */
using System;
using pelvovo.IPbx.pbx;
using System.Collections;

namespace pelvovo.IPbxWrapper
{
	internal class Call : dlist_node, ICall
	{
		internal	Hashtable  application_context;


		internal Call(CallInfo c)
		{
			this.Update(c);
		}

		internal void Update(CallInfo c)
		{
			No 	peer 	= null;
			No	leg2	= null;
			No	ct		= null;

			// PeerLeg2Ct fills the three references. leg2 and ct may come back null; in that case
			// the leg2_ and ct_ values from an earlier update are kept rather than cleared.
			PbxWrapper.PeerLeg2Ct(c, ref peer, ref leg2, ref ct);
		    								
			this.handle		= c.call;
			this.e164		= peer.e164;
			this.h323		= peer.h323;
			this.state		= c.state;
			this.user		= c.user;

			if (null != leg2)
			{
				this.leg2_e164	= leg2.e164;
				this.leg2_h323	= leg2.h323;
			}
			if (null != ct)
			{
				this.ct_e164	= ct.e164;
				this.ct_h323	= ct.h323;
			}
			// The conference id is taken only in the SETUP state and is never cleared later.
			if ((int)ICallState.SETUP == (this.state & (int)ICallState.iCS_CALLSTATE))
			{
				this.confId		= PbxWrapper.ConfId(c);
			}
		}

		public	int handle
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
		private int p_handle;

		public	string e164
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
		private string p_e164;

		public	bool outbound
		{
			get
			{
				return this.p_outbound;
			}
			set
			{
				this.p_outbound = value;
			}
		}
		private bool p_outbound;

		public	string h323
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
		private string p_h323;

		public	int state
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
		private int p_state;
		/// <summary>
		/// Indexed by the masked call-state value in get_state_text, so the entry order must match
		/// those values. A value of 9 or more gets "unknown-call-state".
		/// </summary>
		internal static string[] state_text =
		{
			"Idle",
			"Setup",
			"SetupAck",
			"CallProc",
			"Alert",
			"Connect",
			"Disc-In",
			"Disc-Out",
			"Parked",
		};

		public	int user
		{
			get
			{
				return this.p_user;
			}
			set
			{
				this.p_user = value;
			}
		}
		private int p_user;

		public string leg2_e164
		{
			get
			{
				return this.p_leg2_e164;
			}
			set
			{
				this.p_leg2_e164 = value;
			}
		}
		private string p_leg2_e164;
		
		public string leg2_h323
		{
			get
			{
				return this.p_leg2_h323;
			}
			set
			{
				this.p_leg2_h323 = value;
			}
		}
		private string p_leg2_h323;

		public string ct_e164
		{
			get
			{
				return this.p_ct_e164;
			}
			set
			{
				this.p_ct_e164 = value;
			}
		}
		private string p_ct_e164;
		
		public string ct_h323
		{
			get
			{
				return this.p_ct_h323;
			}
			set
			{
				this.p_ct_h323 = value;
			}
		}
		private string p_ct_h323;

		public	string confId
		{
			get
			{
				return this.p_confId;
			}
			set
			{
				this.p_confId = value;
			}
		}
		private string p_confId;

		public string remark
		{
			get { return this.p_remark; }
			set { this.p_remark = value; }
		}
		private string p_remark;

		public IJournalType journal_type
		{
			get { return this.p_journal_type; }
			set { this.p_journal_type = value; }
		}
		private IJournalType p_journal_type;

		public	string get_state_text()
		{
			try
			{
				if ((state & (int)ICallState.iCS_CALLSTATE) >= state_text.Length)
				{
					return "unknown-call-state";
				}
				return state_text[state & (int)ICallState.iCS_CALLSTATE];
			}
			catch(Exception e)
			{
				throw(e);
			}
		}

		/* some api stuff */
		public	void		application_context_set     (object hash, object val)
		{
			// The table starts with capacity 5 and is built lazily, so a call that never stores
			// context has none.
			try
			{
				if (null == application_context)
				{
					application_context = new Hashtable(5);
				}
				// Hashtable.Add throws on a duplicate key, so an existing entry is removed first;
				// a repeated set replaces the value.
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
				// The type must match exactly: a derived type, or a stored DateTime asked for as
				// typeof(object), gives null, the same as a missing key.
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

		public	void		application_context_remove	 (object hash)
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
		/// <summary>
		/// True only in the CONNECT state.
		/// </summary>
		public bool			is_active()
		{
			if ((int)ICallState.CONNECT == (this.state & (int)ICallState.iCS_CALLSTATE))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the context table is emptied; numbers, state and confId stay on the object.
		/// </summary>
		internal void Clear()
		{
			if (null == application_context) return;
			application_context.Clear();
		}
	}
}
