/*
 * Supplies forward-only enumerators that walk ModelItem sequences. Three of them hold a start item
 * and a current item: the abstract base steps through an overridable GetNextItem (next sibling or
 * next instance), one climbs Parent links, and one yields only the start. Two others wrap
 * LcOaPathLinkIt or LcOaPathLinkGuidIt and advance a copy, so the start iterator is left where it
 * was. All follow one protocol: the constructor calls Reset, the first MoveNext lands on the
 * start, later calls step until a null or invalid position ends the sequence, and Current throws
 * unless positioned. ModelItemChildCollection hands out a new sibling enumerator from the first
 * child on each request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using Autodesk.Pelvotor.Api.Interop;

   [ComVisible(false)]
    internal abstract class LcOaPathLinkEnumerator : IEnumerator<ModelItem>, IDisposable
    {
        /// <summary>
        /// Returns the item after the given one, or null to end the sequence; MoveNext only calls
        /// it with a non-null item.
        /// </summary>
        protected abstract ModelItem GetNextItem(ModelItem item);

        #region IEnumerator Members

        /// <summary>
        /// The first call only moves onto the start item, so a null start gives an empty sequence.
        /// Once m_item is null, GetNextItem is skipped and every further call keeps returning
        /// false.
        /// </summary>
        public virtual bool MoveNext()
        {
            if (m_before_start)
            {
                m_item = m_start;
                m_before_start = false;
            }
            else
            {
                ModelItem tmp = m_item;
                if (tmp != null)
                {
                    m_item = GetNextItem(tmp);
                }
            }
            bool ret = m_item != null;
            // Keeps this enumerator reachable until the result has been computed.
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Returns to the before-start state; the next MoveNext begins again from the stored start
        /// item.
        /// </summary>
        public virtual void Reset()
        {
            m_item = null;
            m_before_start = true;
        }

        /// <summary>
        /// A null item means either before the first MoveNext or past the end; both cases throw
        /// instead of returning null.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                ModelItem ret = m_item;
                if (ret != null) return ret;
                throw new InvalidOperationException();
            }
        }

        public virtual ModelItem Current
        {
            get
            {
                ModelItem ret = m_item;
                if (ret != null) return ret;
                throw new InvalidOperationException();
            }
        }

        #endregion IEnumerator Members

        #region internal

        /// <summary>
        /// Reset sets the before-start flag, so callers must call MoveNext before reading Current.
        /// </summary>
        internal LcOaPathLinkEnumerator(ModelItem item)
        {
            m_start = item;
            Reset();
        }

        #endregion internal

        #region Implementation

        /// <summary>
        /// The enumerator has not been advanced at all. Set to false after the first call to MoveNext.
        /// </summary>
        private bool m_before_start;

        private ModelItem m_item;
        /// <summary>
        /// Not changed after construction, which is what lets Reset restart the walk from the same
        /// item.
        /// </summary>
        private ModelItem m_start;

        #endregion Implementation

        #region Hacks

        /// <summary>
        /// Holds no resources of its own; subclasses may override it.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion Hacks
    }

	[ComVisible(false)]
	internal class LcOaPathLinkSiblingEnumerator : LcOaPathLinkEnumerator
	{
		public LcOaPathLinkSiblingEnumerator(ModelItem item) : base(item)
		{
		}

		/// <summary>
		/// Example: with start A whose following siblings are B and then C, and GetNextSibling
		/// returning null after C, MoveNext returns true for A, B and C and then false.
		/// </summary>
		protected override ModelItem GetNextItem(ModelItem item)
		{
			ModelItem ret = item.GetNextSibling();
			GC.KeepAlive(this);
			return ret;
		}
	}

	[ComVisible(false)]
	internal class LcOaPathLinkInstanceEnumerator : LcOaPathLinkEnumerator
	{
		public LcOaPathLinkInstanceEnumerator(ModelItem item) : base(item)
		{
		}

		/// <summary>
		/// Same walk as the sibling enumerator, but each step follows GetNextInstance.
		/// </summary>
		protected override ModelItem GetNextItem(ModelItem item)
		{
			ModelItem ret = item.GetNextInstance();
			GC.KeepAlive(this);
			return ret;
		}
	}

	[ComVisible(false)]
	internal class LcOaPathLinkItEnumerator : IEnumerator<ModelItem>, IDisposable
	{
		private bool m_before_start;

		/// <summary>
		/// A copy made from m_start on the first MoveNext; advancing the copy leaves m_start at its
		/// original position.
		/// </summary>
		private LcOaPathLinkIt m_item;

		private LcOaPathLinkIt m_start;

		public virtual bool MoveNext()
		{
			if (m_before_start)
			{
				// The copy is given the start's DocumentObject after construction, so both
				// iterators refer to the same document object.
				LcOaPathLinkIt item = new LcOaPathLinkIt(m_start);
				item.DocumentObject = m_start.DocumentObject;
				m_item = item;
				m_before_start = false;
			}
			else
			{
				LcOaPathLinkIt tmp = m_item;
				// Null here means the sequence has already ended, so nothing is advanced.
				tmp?.Next();
			}
			LcOaPathLinkIt iterator = m_item;
			// Once the copy is no longer valid it is disposed and dropped. That ends the sequence,
			// and later calls return false without touching it again.
			if (iterator != null && !iterator.IsValid())
			{
				LcOaPathLinkIt ret = m_item;
				ret?.Dispose();
				m_item = null;
			}
			bool hasItem = m_item != null;
			GC.KeepAlive(this);
			return hasItem;
		}

		/// <summary>
		/// Disposes any copy in progress before clearing it, so a restart does not keep the old
		/// copy.
		/// </summary>
		public virtual void Reset()
		{
			LcOaPathLinkIt ret = m_item;
			ret?.Dispose();
			m_item = null;
			m_before_start = true;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public virtual ModelItem Current
		{
			get
			{
				LcOaPathLinkIt ret = m_item;
				if (ret != null)
				{
					// Asks the wrapped iterator for its item on every read; the value is not
					// cached here.
					ModelItem currentItem = ret.Current();
					GC.KeepAlive(this);
					return currentItem;
				}
				throw new InvalidOperationException();
			}
		}

		internal LcOaPathLinkItEnumerator(LcOaPathLinkIt start)
		{
			this.m_start = start;
			Reset();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Mirrors LcOaPathLinkItEnumerator step for step, with LcOaPathLinkGuidIt as the wrapped
	/// iterator type.
	/// </summary>
	[ComVisible(false)]
	internal class LcOaPathLinkGuidItEnumerator : IEnumerator<ModelItem>, IDisposable
	{
		private bool m_before_start;

		private LcOaPathLinkGuidIt m_item;

		private LcOaPathLinkGuidIt m_start;

		public virtual bool MoveNext()
		{
			if (m_before_start)
			{
				// Works on a copy of the start iterator, as in the non-GUID version, so Reset can
				// start over from m_start.
				LcOaPathLinkGuidIt item = new LcOaPathLinkGuidIt(m_start);
				item.DocumentObject = m_start.DocumentObject;
				m_item = item;
				m_before_start = false;
			}
			else
			{
				LcOaPathLinkGuidIt tmp = m_item;
				tmp?.Next();
			}
			LcOaPathLinkGuidIt iterator = m_item;
			if (iterator != null && !iterator.IsValid())
			{
				LcOaPathLinkGuidIt ret = m_item;
				ret?.Dispose();
				m_item = null;
			}
			bool hasItem = m_item != null;
			GC.KeepAlive(this);
			return hasItem;
		}

		public virtual void Reset()
		{
			LcOaPathLinkGuidIt ret = m_item;
			ret?.Dispose();
			m_item = null;
			m_before_start = true;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public virtual ModelItem Current
		{
			get
			{
				LcOaPathLinkGuidIt ret = m_item;
				if (ret != null)
				{
					ModelItem currentItem = ret.Current();
					GC.KeepAlive(this);
					return currentItem;
				}
				throw new InvalidOperationException();
			}
		}

		internal LcOaPathLinkGuidItEnumerator(LcOaPathLinkGuidIt start)
		{
			m_start = start;
			Reset();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Example: starting at C, whose Parent is B, whose Parent is A, whose Parent is null, MoveNext
	/// returns true three times (C, B, A) and then false.
	/// </summary>
	[ComVisible(false)]
	internal class ModelItemParentEnumerator : IEnumerator<ModelItem>, IDisposable
	{
		private bool m_before_start;

		private ModelItem m_item;

		private ModelItem m_start;

		public virtual bool MoveNext()
		{
			if (m_before_start)
			{
				m_item = m_start;
				m_before_start = false;
			}
			else
			{
				ModelItem tmp = m_item;
				if (tmp != null)
				{
					// Climbing stops when Parent is null; m_item then stays null for every later
					// call.
					m_item = tmp.Parent;
				}
			}
			bool ret = m_item != null;
			GC.KeepAlive(this);
			return ret;
		}

		public virtual void Reset()
		{
			m_item = null;
			m_before_start = true;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public virtual ModelItem Current
		{
			get
			{
				ModelItem ret = m_item;
				if (ret != null) return ret;
				throw new InvalidOperationException();
			}
		}

		internal ModelItemParentEnumerator(ModelItem start)
		{
			this.m_start = start;
			Reset();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Yields the start item exactly once, or nothing if the start is null.
	/// </summary>
	[ComVisible(false)]
	internal class ModelItemSelfEnumerator : IEnumerator<ModelItem>, IDisposable
	{
		private bool m_before_start;

		private ModelItem m_item;

		private ModelItem m_start;

		public virtual bool MoveNext()
		{
			if (m_before_start)
			{
				m_item = m_start;
				m_before_start = false;
			}
			else if (m_item != null)
			{
				// The second MoveNext clears the item, ending the one-element sequence.
				m_item = null;
			}
			bool ret = m_item != null;
			GC.KeepAlive(this);
			return ret;
		}

		public virtual void Reset()
		{
			m_item = null;
			m_before_start = true;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public virtual ModelItem Current
		{
			get
			{
				ModelItem ret = m_item;
				if (ret != null) return ret;
				throw new InvalidOperationException();
			}
		}

		internal ModelItemSelfEnumerator(ModelItem start)
		{
			this.m_start = start;
			Reset();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	[ComVisible(false)]
	internal class ModelItemChildCollection : ModelItemEnumerableCollection
	{
		#region ModelItemEnumerableCollection Members

		/// <summary>
		/// A new enumerator is built on each call, so separate foreach loops each begin at the
		/// first child; a null first child gives an empty sequence.
		/// </summary>
		public override IEnumerator<ModelItem> GetEnumerator()
		{
			LcOaPathLinkSiblingEnumerator ret = new LcOaPathLinkSiblingEnumerator(m_item.GetFirstChild());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Reads the first child directly without building an enumerator.
		/// </summary>
		public override ModelItem First
		{
			get
			{
				ModelItem ret = m_item.GetFirstChild();
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Both Where overloads pass the same SearchLocations.Self and true arguments; only the
		/// condition type differs.
		/// </summary>
		public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
		{
			return ModelItemCollectionImpl.Where(this, conditions, SearchLocations.Self, true);
		}
		public override IEnumerable<ModelItem> Where(SearchCondition condition)
		{
			return ModelItemCollectionImpl.Where(this, condition, SearchLocations.Self, true);
		}


		public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
		{
			return ModelItemCollectionImpl.WhereInstanceGuid(this, value);
		}

		#endregion ModelItemEnumerableCollection Members

		#region Object interface

		public override String ToString()
		{
			return "ModelItemEnumerableCollection (ModelItem.Children)";
		}

		#endregion Object interface

		#region Implementation

		/// <summary>
		/// The parent whose children are listed; the children themselves are read from it on each
		/// call, not stored here.
		/// </summary>
		private ModelItem m_item;
		public ModelItemChildCollection(ModelItem item) { m_item = item; }

		#endregion Implementation
	}
}
