/*
 * ConferenceList groups calls by conference id. Each Conference maps call handles to Call objects.
 * A Conference is created for the first call with a given id and dropped once its last call is
 * removed. Remove can copy the leaving call's leg-2 numbers onto the calls still in that
 * conference. Group only holds a name and an active flag.
 */
using System;
using System.Collections;
using pelvovo.IPbx.pbx;

namespace pelvovo.IPbxWrapper
{
	internal class Conference
	{
		internal Hashtable calls;
		internal string confId;

		internal Conference(string confId)
		{
			this.calls = new Hashtable();
			this.confId = confId;
		}
		
		internal void Add(Call call)
		{
			// A handle already present is ignored, because Hashtable.Add would throw on it.
			if (calls.Contains(call.handle)) return;
			calls.Add(call.handle, call);
		}

		internal void Remove(Call call)
		{
			calls.Remove(call.handle);
		}

		internal void Clear()
		{
			calls.Clear();
			// After Clear, calls is null and the Conference cannot be used again; ConferenceList
			// drops it from confs right away.
			calls = null;
		}
	}

	internal class ConferenceList
	{
		private Hashtable confs				= new Hashtable();

		internal ConferenceList()
		{
		}

		internal void Add(Call call)
		{
			// Calls without a conference id are never grouped.
			if (null == call.confId || null == confs) 
				return;
			
			Conference conf = (Conference) confs[call.confId];
			
			if (null == conf)
			{
				conf = new Conference(call.confId);
				confs.Add(conf.confId, conf);
			}
			conf.Add(call);
		}

		internal void Remove(Call call, bool update_leg2)
		{
			if (null == call.confId ||
				confs.Count == 0)
			{
				return;
			}
			Conference conf = (Conference) confs[call.confId];
			if (null != conf)
			{
				conf.Remove(call);

				// Copying happens when update_leg2 is set and leg2_e164 is present, or whenever
				// leg2_h323 is present. Example: with update_leg2 false, leg2_e164 "x" and
				// leg2_h323 null, nothing is copied.
				if ((update_leg2 && null != call.leg2_e164) ||
					null != call.leg2_h323)
				{
					IEnumerator etor = conf.calls.GetEnumerator();
					while (etor.MoveNext())
					{
						DictionaryEntry de = (DictionaryEntry) etor.Current;
						Call enumCall = (Call) de.Value;
						enumCall.leg2_e164 = call.leg2_e164;
						enumCall.leg2_h323 = call.leg2_h323;
					}
				}
				if (0 == conf.calls.Count)
				{
					conf.Clear();
					confs.Remove(call.confId);
				}
			}
		}

		/// <summary>
		/// Clears every conference and forgets them, so an id that comes again starts afresh.
		/// </summary>
		internal void Clear()
		{
			IEnumerator etor = confs.GetEnumerator();
			while (etor.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry) etor.Current;
				Conference conf = (Conference) de.Value;
				conf.Clear();
			}
			confs.Clear();
		}

		/// <summary>
		/// A null or empty id, or an id with no conference, gives 0.
		/// </summary>
		internal int count_calls(string confId)
		{
			if (null == confId ||
				confId.Length <= 0)
			{
				return 0;
			}
			Conference conf = (Conference) confs[confId];
			if (null != conf)
			{
				return conf.calls.Count;
			}
			return 0;
		}
	}
	
	internal class Group : IGroup
	{
		public	string name
		{
			get { return this.p_name; }
			set { this.p_name = value; }
		}
		public	string p_name;
		
		public	bool active
		{
			get { return this.p_active; }
			set { this.p_active = value; }
		}
		public	bool p_active;
	}
}
