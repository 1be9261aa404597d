using System;

namespace pelvovo.IPbxWrapper
{
	/// <summary>
	/// A node of a dlist; classes kept in a dlist derive from it.
	/// </summary>
	internal class dlist_node
	{
		internal dlist_node p_prev;
		internal dlist_node p_next;

		internal dlist_node go_next()
		{
			return this.p_next;
		}
	}

	/// <summary>
	/// A doubly linked list of dlist_node objects, oldest at the head.
	/// </summary>
	internal class dlist
	{
		private dlist_node p_head;
		private dlist_node p_tail;
		private int p_count;

		internal dlist_node get_head()
		{
			return this.p_head;
		}

		internal int get_count()
		{
			return this.p_count;
		}

		internal void add_tail(dlist_node node)
		{
			node.p_next = null;
			node.p_prev = this.p_tail;
			if (null != this.p_tail)
				this.p_tail.p_next = node;
			else
				this.p_head = node;
			this.p_tail = node;
			this.p_count++;
		}

		internal void remove(dlist_node node)
		{
			if (null == node) return;
			if (null != node.p_prev)
				node.p_prev.p_next = node.p_next;
			else if (this.p_head == node)
				this.p_head = node.p_next;
			else
				return;	// not in this list
			if (null != node.p_next)
				node.p_next.p_prev = node.p_prev;
			else
				this.p_tail = node.p_prev;
			node.p_prev = null;
			node.p_next = null;
			this.p_count--;
		}

		/// <summary>
		/// Forgets all nodes; the nodes keep their own links.
		/// </summary>
		internal void Clear()
		{
			this.p_head = null;
			this.p_tail = null;
			this.p_count = 0;
		}
	}
}
