using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
	/// <summary>A .NET List class specialized used in the wrapping of native <see cref="T:Autodesk.Pelvotor.Api.Rule" /> collections.</summary>
	/// <remarks>
	///   <para>The Navisworks API framework provides wrapped versions of certain native STL style containers that are used
	///                 by the native API. These containers enable direct access to the data held by the container, so that both
	///                 any property changes and object edits are reflected in the API.</para>
	///   <para>This class is the specialized <see cref="T:Autodesk.Pelvotor.Api.Rule" /> version of class <see cref="T:System.Collections.Generic.List`1" /> and can be used wherever a
	///                    generic list type would be used. This class inherits all the standard .NET <see cref="T:System.Collections.IList" /> semantics and may be
	///                    used with other collections that use list interfaces.</para>
	///   <para>The following functions are not directly supported by this class. Please use the member functions of the
	///                   standard <see cref="T:System.Collections.IList" /> to support these capabilities.</para>
	///   <para>Note - any collection where the elements can never be null will throw an exception if an attempt is made to
	///                    set any element to null; this includes in constructors.</para>
	/// </remarks>
	public partial class RuleCollection : NativeHandle, IList<Rule>, IList, ICollection<Rule>, ICollection, IEnumerable<Rule>, IEnumerable
	{
		private object m_syncRoot;

		int IList.Add(object value)
		{
			// A non-Rule value throws an invalid cast here; a null value throws in SwigAdd.
			Rule rule = (Rule)value;
			Add(rule);
			// The returned index comes from a search after the add, so it is the first matching
			// position, which may be earlier than the appended slot if an equal rule was already
			// present.
			return IndexOf(rule);
		}

		/// <summary>Adds an item to the collection.</summary>
		/// <param name="item">item to be added to collection</param>
		public void Add(Rule item)
		{
			// Ownership of the item passes to this collection; an item already owned elsewhere is
			// refused.
			SwigAdd(item);
		}

		/// <summary>Removes all items from the collection.</summary>
		public void Clear()
		{
			SwigClear();
		}

		void IList.Remove(object value)
		{
			// Values of any other type are ignored silently, matching IList semantics.
			if (value is Rule)
			{
				Remove((Rule)value);
			}
		}

		/// <summary>Removes the first occurrence of a specific object from the collection.</summary>
		/// <param name="item">item to be removed from collection</param>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Remove(Rule item)
		{
			return CollectionImpl<Rule>.Remove(this, item);
		}

		void IList.Insert(int index, object value)
		{
			Rule item = (Rule)value;
			Insert(index, item);
		}

		/// <summary>Inserts an item to the collection at the specified index.</summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="item">Value to be inserted into collection</param>
		/// <exception cref="T:System.ArgumentNullException">if item is null</exception>
		/// <exception cref="T:System.InvalidOperationException">if transfer of ownership from item to collection fails,
		///                     this will occur if the object is already a member of a collection.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">if index is &lt; 0 or index &gt; the size of the
		///                     collection.</exception>
		public void Insert(int index, Rule item)
		{
			// Index may equal Count, which appends; values below zero or above Count throw before
			// any ownership changes.
			CollectionImpl<Rule>.ValidateInsertIndex(this, index);
			SwigInsertAt(index, item);
		}

		/// <summary>Removes the element at the specified index of the collection.</summary>
		/// <param name="index">index of element to remove from collection</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">if index is &lt; 0 or &gt;= collection size</exception>
		public void RemoveAt(int index)
		{
			// Checked here so the native call only ever sees a valid position.
			CollectionImpl<Rule>.ValidateIndex(this, index);
			SwigRemoveAt(index);
		}

		/// <summary>Gets or sets a copy of the item in the collection at the specified index.</summary>
		/// <value>copy of the collection item at index</value>
		/// <param name="index">zero based index of item in collection</param>
		public Rule this[int index]
		{
			get
			{
				CollectionImpl<Rule>.ValidateIndex(this, index);
				return SwigGetItem(index);
			}
			set
			{
				CollectionImpl<Rule>.ValidateIndex(this, index);
				// The index is checked before the item is validated, so a bad index throws even
				// for a null value.
				SwigSetItem(index, value);
			}
		}

		/// <summary>Appends a collection of Rules to this collection.</summary>
		/// <param name="from">enumerable collection of Rules</param>
		public void AddRange(IEnumerable<Rule> from)
		{
			CollectionImpl<Rule>.AddRange(this, from);
		}

		/// <summary>Copies all of the items from the specified enumerable collection of Rules into this collection.</summary>
		/// <param name="from">enumerable collection of Rules</param>
		public void CopyFrom(IEnumerable<Rule> from)
		{
			CollectionImpl<Rule>.CopyFrom(this, from);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		bool IList.Contains(object value)
		{
			if (value is Rule)
			{
				// Keeps this wrapper alive across the type test so its native vector is not
				// collected mid-call.
				GC.KeepAlive(this);
				return Contains((Rule)value);
			}
			return false;
		}

		/// <summary>Determines whether an element is in the collection.</summary>
		/// <returns>true if item found in collection; false otherwise</returns>
		/// <param name="item">item to locate in the collection</param>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Contains(Rule item)
		{
			// A null or disposed item throws instead of returning false.
			return SwigIndexOf(item) >= 0;
		}

		void ICollection.CopyTo(Array array, int index)
		{
			CollectionImpl<Rule>.CopyTo(this, array, index);
		}

		/// <summary>Copies the collection to a generic collection, compatible with System.Collections.Generic.ICollection
		///                    &lt; T &gt;.</summary>
		/// <param name="to">target collection to copy to</param>
		public void CopyTo(ICollection<Rule> to)
		{
			CollectionImpl<Rule>.CopyTo(this, to);
		}

		/// <summary>Copies the items in the collection into a new array of type <see cref="T:Autodesk.Pelvotor.Api.Rule" />, starting
		///                    at the specified array index.</summary>
		/// <param name="array">one dimensional array to receive the collection items</param>
		/// <param name="arrayIndex">zero based index of array at which to start the copy</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">if the array is null</exception>
		/// <exception cref="T:System.ArgumentException">array must be one dimensional</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">if arrayIndex is less than lowerBound</exception>
		/// <exception cref="T:System.ArgumentException">If the collection object is not type Rule</exception>
		public void CopyTo(Rule[] array, int arrayIndex)
		{
			CollectionImpl<Rule>.CopyTo(this, array, arrayIndex);
		}

		/// <summary>Returns an enumerator for collection array.</summary>
		/// <returns>enumerator for collection</returns>
		public IEnumerator<Rule> GetEnumerator()
		{
			// Checks that the collection is still usable before an enumerator is handed out.
			NativeHandleImpl.RuntimeChecks(this, true);
			return new ListEnumerator<Rule>(this);
		}

		/// <summary>Gets the number of elements in the collection.</summary>
		/// <value>count of the number of items in the collection</value>
		public int Count
		{
			get
			{
				return Size();
			}
		}

		int IList.IndexOf(object value)
		{
			if (value is Rule)
			{
				GC.KeepAlive(this);
				return IndexOf((Rule)value);
			}
			return -1;
		}

		/// <summary>Locates the specified item in the collection.</summary>
		/// <returns>zero based index of the item within the collection, or -1 if not found in collection</returns>
		/// <param name="item">the item to locate in the collection</param>
		public int IndexOf(Rule item)
		{
			return SwigIndexOf(item);
		}

		/// <summary>Gets a Boolean value indicating if this collection is read only.</summary>
		/// <value>true if this list is read only; false otherwise</value>
		bool ICollection<Rule>.IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return IsReadOnly;
			}
		}

		/// <summary>Gets a Boolean value indicating if this collection is synchronized.</summary>
		/// <returns>true if this collection is synchronized; false otherwise</returns>
		bool ICollection.IsSynchronized
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>Gets a Boolean value indicating if this collection is fixed in size.</summary>
		/// <value>true if this collection is fixed in size; false otherwise</value>
		bool IList.IsFixedSize
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>Gets the synchronization root, provides a means to allow a derived collection to synchronize this object
		///                    with a different object.</summary>
		/// <value>underlying collection as the union synchronization root</value>
		/// <remarks>This implementation provides a unique object created as the synchronization root.</remarks>
		object ICollection.SyncRoot
		{
			get
			{
				if (m_syncRoot == null)
				{
					// Only the first thread's object is stored; a losing thread's new object is
					// discarded, so every caller sees the same root.
					Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
				}
				GC.KeepAlive(this);
				return m_syncRoot;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>Gets or sets a copy of the item in the collection at the specified index.</summary>
		/// <returns>copy of the collection item at index</returns>
		/// <param name="index">zero based index of the collection vector</param>
		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (Rule)value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Externally owned collections must never be queued for cleanup.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::RuleCollection should be supressed for eEXTERNAL");
			}
			// Same ownership rules as other handles: queued cleanup releases weak or counted
			// references, direct cleanup releases counted references, deletes wrapper-owned
			// vectors and clears weak references.
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (ptr != null)
			{
				switch (NativeHandleImpl.GetOwnership(this))
				{
				case NativeHandleOwnership.eWRAPPER:
					if (queue)
					{
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)(void*)NativeHandleImpl.GetWeakRef(this);
						if (weakRef != null)
						{
							NativeHandleImpl.SetWeakRef(this, 0L);
							weakRef->Release();
						}
					}
					else
					{
						NativeHandleImpl.CleanupAnyWeakRef(this);
						LcOpRuleVec.delete((void*)ptr, 1u);
					}
					break;
				case NativeHandleOwnership.eREF_COUNTED:
					if (queue)
					{
						LcOpRuleVec* thisPtr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						thisPtr->ReleaseReference();
					}
					else
					{
						LcOpRuleVec* thisPtr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						// Re-read because the handle is fetched again; the release is skipped if it
						// became null. A counted vector is shared, so only one reference is dropped.
						if (thisPtr != null)
						{
							thisPtr->ReleaseReference();
						}
					}
					break;
				case NativeHandleOwnership.eWEAK_REFERENCE:
					if (queue)
					{
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)(void*)NativeHandleImpl.GetWeakRef(this);
						if (weakRef != null)
						{
							NativeHandleImpl.SetWeakRef(this, 0L);
							weakRef->Release();
						}
					}
					break;
				}
			}
			// The handle is always zeroed so a disposed collection holds no dangling pointer.
			IntPtr nullHandle = IntPtr.Zero;
			NativeHandleImpl.SetHandle(this, nullHandle);
			GC.KeepAlive(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected RuleCollection(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			RuleCollection ruleCollection = new RuleCollection(ref reserved);
			NativeHandleImpl.GetOwnership(ruleCollection);
			return ruleCollection;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Read-only state follows how the native vector is owned rather than being fixed.
				return InternalIsReadOnlyByOwnership();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static RuleCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)handleIn;
			// A null native pointer yields null rather than a wrapper around nothing.
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = default(NativeHandleInit);
			init.NativePtr = ptr;
			init.Ownership = ownership;
			init.Source = parent;
			RuleCollection ruleCollection = new RuleCollection(ref init);
			NativeHandleImpl.GetOwnership(ruleCollection);
			return ruleCollection;
		}

		/// <summary>Returns true if this collection and the specified collection are value equal, false otherwise.</summary>
		/// <param name="value">other rule collection to compare to</param>
		/// <returns>true if the specified rule collection is value equal to this collection; false otherwise</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ValueEquals(RuleCollection value)
		{
			return ValueEquals(value, this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe static bool ValueEquals(RuleCollection value1, RuleCollection value2)
		{
			// Null or disposed arguments compare unequal, even when both are null, so two nulls do
			// not count as equal.
			if (null == value1)
			{
				return false;
			}
			if (null == value2)
			{
				return false;
			}
			if (value1.IsDisposed)
			{
				return false;
			}
			if (value2.IsDisposed)
			{
				return false;
			}
			if (object.ReferenceEquals(value1, value2))
			{
				return true;
			}
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(value1);
			LcOpRuleVec* value2Ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(value2);
			// Two wrappers over the same native vector are equal without comparing contents.
			if (ptr == value2Ptr)
			{
				return true;
			}
			return ptr->ValueEquals(value2Ptr);
		}

		internal unsafe LcOpRuleVec* GetNativePtr()
		{
			LcOpRuleVec* nativePtr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return nativePtr;
		}

		/// <include file="AnnotationDocs.xml" path="/Docs/Autodesk_Navisworks_Api/Autodesk_Navisworks_Api_Collections/Autodesk_Navisworks_Api_RuleCollection_MergeInContents/*" />
		public unsafe void MergeInContents(RuleCollection source)
		{
			// False marks this as a modifying call, so a read-only collection is rejected before
			// merging.
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == source)
			{
				throw new ArgumentNullException("source", "Argument 'source' is null");
			}
			if ((object)source != null && source.IsDisposed)
			{
				throw new ArgumentException("Argument 'source' has been Disposed", "source");
			}
			LcOpRuleVec* sourcePtr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(source);
			ptr->MergeInContents(sourcePtr);
			// Both wrappers are kept alive until the native merge returns, so neither vector is
			// freed during it.
			GC.KeepAlive(source);
			GC.KeepAlive(this);
		}

		/// <include file="AnnotationDocs.xml" path="/Docs/Autodesk_Navisworks_Api/Autodesk_Navisworks_Api_Collections/Autodesk_Navisworks_Api_RuleCollection_CreateCopy/*" />
		public unsafe RuleCollection CreateCopy()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The clone is owned by the new wrapper, which frees it on cleanup; this collection is
			// recorded as its source.
			return InternalCreator((IntPtr)ptr->Clone(), NativeHandleOwnership.eWRAPPER, this);
		}

		internal unsafe int SwigIndexOf(Rule v)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOpRuleVec* pThis = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Null and disposed rules are rejected before the native search, so Contains and
			// IndexOf throw on them.
			if (null == v)
			{
				throw new ArgumentNullException("v", "Argument 'v' is null");
			}
			if ((object)v != null && v.IsDisposed)
			{
				throw new ArgumentException("Argument 'v' has been Disposed", "v");
			}
			LcOpRule* a = (LcOpRule*)(void*)NativeHandleImpl.GetHandle(v);
			// The search uses the rule's native pointer.
			int result = pThis->IndexOf((void*)a);
			GC.KeepAlive(v);
			GC.KeepAlive(this);
			return result;
		}

		internal unsafe void SwigClear()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRuleVec* pThis = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			pThis->Clear();
			GC.KeepAlive(this);
		}

		internal unsafe void SwigRemoveAt(int i)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRuleVec* pThis = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			pThis->RemoveAt(i);
			// Keeps the index and wrapper alive past the native call.
			GC.KeepAlive(i);
			GC.KeepAlive(this);
		}

		internal unsafe void SwigSetItem(int i, Rule rule)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == rule)
			{
				throw new ArgumentNullException("rule", "Argument 'rule' is null");
			}
			if ((object)rule != null)
			{
				if (rule.IsDisposed)
				{
					throw new ArgumentException("Argument 'rule' has been Disposed", "rule");
				}
				// Read-only rules cannot be stored because ownership must move to the collection.
				if (rule.IsReadOnly)
				{
					throw new ArgumentException("Argument 'rule' is ReadOnly", "rule");
				}
			}
			// Ownership moves before the native store; if the rule already belongs to another
			// collection this fails and the collection stays unchanged.
			if (!NativeHandleImpl.SafeTransferOwnership(this, rule))
			{
				throw new ArgumentException("Cannot transfer ownership from argument 'rule' to this", "rule");
			}
			LcOpRule* rulePtr = (LcOpRule*)(void*)NativeHandleImpl.GetHandle(rule);
			ptr->set(i, rulePtr);
			GC.KeepAlive(i);
			GC.KeepAlive(rule);
			GC.KeepAlive(this);
		}

		internal unsafe void SwigAdd(Rule rule)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == rule)
			{
				throw new ArgumentNullException("rule", "Argument 'rule' is null");
			}
			if ((object)rule != null)
			{
				if (rule.IsDisposed)
				{
					throw new ArgumentException("Argument 'rule' has been Disposed", "rule");
				}
				if (rule.IsReadOnly)
				{
					throw new ArgumentException("Argument 'rule' is ReadOnly", "rule");
				}
			}
			// Transfer happens before push_back so the vector never holds a rule another owner
			// could still free.
			if (!NativeHandleImpl.SafeTransferOwnership(this, rule))
			{
				throw new ArgumentException("Cannot transfer ownership from argument 'rule' to this", "rule");
			}
			LcOpRule* value = (LcOpRule*)(void*)NativeHandleImpl.GetHandle(rule);
			ptr->push_back(value);
			GC.KeepAlive(rule);
			GC.KeepAlive(this);
		}

		internal unsafe void SwigInsertAt(int i, Rule rule)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRuleVec* ptr = (LcOpRuleVec*)(void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (null == rule)
			{
				throw new ArgumentNullException("rule", "Argument 'rule' is null");
			}
			if ((object)rule != null)
			{
				if (rule.IsDisposed)
				{
					throw new ArgumentException("Argument 'rule' has been Disposed", "rule");
				}
				if (rule.IsReadOnly)
				{
					throw new ArgumentException("Argument 'rule' is ReadOnly", "rule");
				}
			}
			// Insert uses the same ownership transfer as Add; the index was already range-checked
			// by Insert.
			if (!NativeHandleImpl.SafeTransferOwnership(this, rule))
			{
				throw new ArgumentException("Cannot transfer ownership from argument 'rule' to this", "rule");
			}
			LcOpRule* rulePtr = (LcOpRule*)(void*)NativeHandleImpl.GetHandle(rule);
			ptr->InsertAt(i, rulePtr);
			GC.KeepAlive(i);
			GC.KeepAlive(rule);
			GC.KeepAlive(this);
		}
	}
}
