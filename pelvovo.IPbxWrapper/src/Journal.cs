/*
 * Journal keeps two lists of JournalListEntry, one for CONNECTED calls and one for MISSED calls.
 * Every addition and removal is mirrored to gui. Add picks the list from the call's journal_type
 * and ignores other types. When a list already holds MAX entries, Add first drops its head, the
 * oldest entry. gui must be set before Add or Clear is called.
 */
using System;

namespace pelvovo.IPbxWrapper
{
	internal class JournalListEntry : dlist_node, IJournalEntry
	{
		public IJournalType p_type;
		public object		p_app_context;
		public DateTime		p_act_in;
		public string		p_e164;
		public string		p_h323;
		private bool		p_outbound;

		public IJournalType		type		{ get { return this.p_type; }  set { this.p_type = value; } }
		public object			app_context	{ get { return this.p_app_context; }  set { this.p_app_context = value; } }
		public DateTime			act_in		{ get { return this.p_act_in; }  set { this.p_act_in = value; } }
		public string			e164		{ get { return this.p_e164; }  set { this.p_e164 = value; } }
		public string			h323		{ get { return this.p_h323; }  set { this.p_h323 = value; } }
		public bool				outbound	{ get { return this.p_outbound; } set { this.p_outbound = value; } }

		internal JournalListEntry(ICall call)
		{
			// application_context_get_as returns null unless "act-in" holds exactly a DateTime,
			// and unboxing needs a non-null value, so the call must carry that DateTime.
			act_in		= (DateTime) call.application_context_get_as("act-in", typeof(DateTime));
			type		= call.journal_type;
			e164		= call.e164;
			h323		= call.h323;
			outbound	= call.outbound;
		}

		internal void clear()
		{
			app_context		= null;
			e164			= null;
			h323			= null;
		}
	}

	internal class Journal
	{
		private dlist list_missed    = new dlist();
		private dlist list_connected = new dlist();

		internal IGui	gui;
		internal int	MAX = 100;

		internal Journal()
		{
		}

		private void clear_list(dlist dl)
		{
			// Each entry is taken off the gui before the list is emptied.
			JournalListEntry entry = (JournalListEntry) dl.get_head();
			while (null != entry)
			{
				gui.FormRemoveJournalEntry(entry);
				entry.clear();
				entry = (JournalListEntry) entry.go_next();
			}
			dl.Clear();
		}

		internal void Clear()
		{
			clear_list(list_missed);
			clear_list(list_connected);
		}

		internal void Add(ICall call)
		{
			JournalListEntry entry;
			dlist	list;
			switch(call.journal_type)
			{
				case IJournalType.CONNECTED:
					list = list_connected;
					break;
				case IJournalType.MISSED:
					list = list_missed;
					break;
				default: // no journal capture! 
					return;
			}

			// Example with MAX 100: when the list holds 100 entries, the head is removed and the
			// new entry appended, so the count stays at 100.
			if (list.get_count() >= MAX)
			{
				entry = (JournalListEntry)list.get_head();
				gui.FormRemoveJournalEntry(entry);
				entry.clear();
				list.remove(entry);
			}
			entry = new JournalListEntry(call);
			list.add_tail(entry);
			gui.FormAddJournalEntry(entry);
		}
	}
}
