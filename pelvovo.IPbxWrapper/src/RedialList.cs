/*
 * RedialList keeps up to MAX number/name pairs in the order they were added. A pair is skipped
 * when any stored entry matches its number or its name. The list is written to and read from a
 * config table under "redial_list" as strings like "number=…,name=…". When the list is full,
 * adding a new pair drops the oldest one.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace pelvovo.IPbxWrapper
{
	internal class RedialListEntry : dlist_node, IRedialEntry
	{
		public string p_number;
		public string p_name;

		public string number
		{
			get
			{
				return this.p_number;
			}
			set
			{
				this.p_number = value;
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

		/// <summary>
		/// An empty string is left null, so isEqual and Contains treat it as absent.
		/// </summary>
		internal RedialListEntry(string number, string name)
		{
			if (null != number &&
				number.Length > 0)
			{
				this.number = number;
			}
			if (null != name &&
				name.Length > 0)
			{
				this.name = name;
			}
		}
		
		/// <summary>
		/// Either field matching is enough. Example: for a stored ("100","Bob"),
		/// isEqual("200","Bob") is true. Null on either side skips that field, so a pair that is
		/// null on both sides never matches.
		/// </summary>
		internal bool isEqual(string number, string name)
		{
			bool hasNum = null != number && !(null == this.number);
			bool hasName = null != name && !(null == this.name);

			if (hasNum && this.number.Equals(number))
			{
				return true;
			}
			if (hasName && this.name.Equals(name))
			{
				return true;
			}
			return false;
		}
	}

	internal class RedialList
	{
		private dlist list_redial = new dlist(); 

		internal int MAX = 50;

		internal RedialList()
		{
		}

		internal void Clear()
		{
			list_redial.Clear();
		}

		internal void Add(string number, string name)
		{
			if (this.Contains(number, name))
			{
				return;
			}
			// The head is the oldest entry, so the oldest pair is evicted.
			if (list_redial.get_count() >= MAX)
			{
				list_redial.remove(list_redial.get_head());
			}
			list_redial.add_tail(new RedialListEntry(number, name));
		}

		internal bool Contains(string number, string name)
		{
			RedialListEntry entry = (RedialListEntry) list_redial.get_head();
			while (entry != null && (false == entry.isEqual(number, name)))
			{
				entry = (RedialListEntry) entry.go_next();
			}
			if (null != entry) return true;
			return false;
		}

		internal RedialListEntry[] get_redial_entries()
		{
			// An empty list gives null, not an empty array.
			if (list_redial.get_count() <= 0) return null;

			RedialListEntry[] ret = new RedialListEntry[list_redial.get_count()];
			RedialListEntry entry = (RedialListEntry) list_redial.get_head();
			int counter = 0;
			while (null != entry)
			{
				ret[counter++] = entry;
				entry = (RedialListEntry) entry.go_next();
			}
			return ret;
		}

		internal void RedialListToConfig(Hashtable config)
		{
			if (config.ContainsKey("redial_list"))
			{
				config.Remove("redial_list");
			}
			if (0 >= list_redial.get_count())
			{
				return;	// no entries within list
			}
			string[] ret = new string[list_redial.get_count()];
			RedialListEntry entry = (RedialListEntry) list_redial.get_head();
			int counter = 0;
			while (null != entry)
			{
				// A null field is written as empty text, such as "number=,name=Bob". When read
				// back, the constructor stores that empty value as null again.
				ret[counter++] = "number=" + entry.number + ",name=" + entry.name;
				entry = (RedialListEntry) entry.go_next();
			}
			config.Add("redial_list", ret);
		}

		internal void RedialListFromConfig(string[] mstr)
		{
			// CONTENT stops at the first comma, so a comma inside a name cuts the name there.
			Regex regexName = new Regex("(?<TAG>name=)(?<CONTENT>[^,]*)");
			Regex regexNumber = new Regex("(?<TAG>number=)(?<CONTENT>[^,]*)");
			if (null == mstr) return;
			Match m, n;
			foreach (string str in mstr)
			{
				m = regexNumber.Match(str);
				n = regexName.Match(str);
				
				// Strings missing either tag are skipped. Add still removes duplicates and applies
				// the MAX limit while loading.
				if (null != m &&
					m.Success == true &&
					null != n &&
					n.Success == true)
				{
					Add(m.Result("${CONTENT}"), n.Result("${CONTENT}"));
				}
			}
		}
	}
}
