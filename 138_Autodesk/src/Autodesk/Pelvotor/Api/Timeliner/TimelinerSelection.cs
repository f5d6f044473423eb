using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using static NativeFunctions;

#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Timeliner
{
   /// <summary>
   /// Represents the selection state used by the Timeliner.
   /// </summary>
   public partial class TimelinerSelection : NativeHandle
   {
      /// <summary>
      /// Gets the selection of the Timeliner.
      /// </summary>
      /// <param name="document">The document from which to retrieve the items.</param>
      /// <returns>A collection of the selected items.</returns>
      public ModelItemCollection GetSelectedItems(Document document)
      {
         // A clear selection returns an empty collection without touching the document, so
         // document may be null in that case only.
         if (IsClear)
         {
            return new ModelItemCollection();
         }

         // document.State is passed so the native side can resolve the stored selection against
         // this document's model state.
         ModelItemCollection result = GetSelectionCopy(document.State);
         // Keeps this wrapper alive until the native copy has been made, so its handle cannot be
         // finalized during the call.
         GC.KeepAlive(this);
         return result;
      }

      /// <summary>
      /// Copy the data of the specified value into the current object
      /// </summary>
      /// <param name="from">The value to merge in with the current object</param>
      public unsafe void CopyFrom(Search from)
      {
         NativeHandleImpl.RuntimeChecks(this, false);
         LcTlSelection *pThis = GetNativePtr();
         if (null == from)
         {
            throw new ArgumentNullException("from", "Argument 'from' is null");
         }
         if (null != from)
         {
            if (from.IsDisposed)
            {
               throw new ArgumentException("Argument 'from' has been Disposed", "from");
            }
            // A search with no conditions is rejected before anything is written, so the existing
            // selection stays unchanged on this error.
            if (0 == from.SearchConditions.Count)
            {
               throw new ArgumentException("Argument 'from' has no SearchConditions", "from");
            }
         }
         LcOpFindSpec *pParam0 = (LcOpFindSpec *)(void *)(IntPtr)NativeHandleImpl.GetHandle(from);
         // The native selection is overwritten before the document check, so when the check fails
         // the exception is thrown after this object has already changed.
         LcTimelinerSelection_Setter(pThis, pParam0);
         // Ties this selection to the document that owns from; it returns false when this object
         // already belongs to a different document.
         if (! NativeHandleImpl.InitDocumentObject(this, from))
         {
            throw new ArgumentException("Argument 'from' is associated with a different document", "from");
         }

         // Keeps both wrappers alive past the native setter so neither handle is released while
         // native code still reads it.
         GC.KeepAlive(from);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Copy the data of the specified value into the current object
      /// </summary>
      /// <param name="from">The value to merge in with the current object</param>
      public unsafe void CopyFrom(ModelItemCollection from)
      {
         NativeHandleImpl.RuntimeChecks(this, false);
         LcTlSelection *pThis = GetNativePtr();
         if (null == from)
         {
            throw new ArgumentNullException("from", "Argument 'from' is null");
         }
         if (null != from)
         {
            if (from.IsDisposed)
            {
               throw new ArgumentException("Argument 'from' has been Disposed", "from");
            }
         }
         LcOpSelection *pParam0 = (LcOpSelection *)(void *)(IntPtr)NativeHandleImpl.GetHandle(from);
         // The same overwrite-then-check order as the search overload applies: a document mismatch
         // is reported only after the copy.
         LcTimelinerSelection_Setter(pThis, pParam0);
         if (! NativeHandleImpl.InitDocumentObject(this, from))
         {
            throw new ArgumentException("Argument 'from' is associated with a different document", "from");
         }

         GC.KeepAlive(from);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Copy the data of the specified value into the current object
      /// </summary>
      /// <param name="from">The value to merge in with the current object</param>
      public unsafe void CopyFrom(SelectionSourceCollection from)
      {
         NativeHandleImpl.RuntimeChecks(this, false);
         LcTlSelection *pThis = GetNativePtr();
         if (null == from)
         {
            throw new ArgumentNullException("from", "Argument 'from' is null");
         }
         if (null != from)
         {
            if (from.IsDisposed)
            {
               throw new ArgumentException("Argument 'from' has been Disposed", "from");
            }
         }
         LcOpFindSelectionLocator *pParam0 = (LcOpFindSelectionLocator *)(void *)(IntPtr)NativeHandleImpl.GetHandle(from);
         // Selection sources are stored as a locator on the native side, which HasSelectionSources
         // and SelectionSources read back.
         LcTimelinerSelection_Setter(pThis, pParam0);
         if (! NativeHandleImpl.InitDocumentObject(this, from))
         {
            throw new ArgumentException("Argument 'from' is associated with a different document", "from");
         }

         GC.KeepAlive(from);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Copy the data of the specified value into the current object
      /// </summary>
      /// <param name="from">The value to merge in with the current object</param>
      public unsafe void CopyFrom(Selection from)
      {
         NativeHandleImpl.RuntimeChecks(this, false);
         LcTlSelection *pThis = GetNativePtr();
         if (null == from)
         {
            throw new ArgumentNullException("from", "Argument 'from' is null");
         }
         if (null != from)
         {
            if (from.IsDisposed)
            {
               throw new ArgumentException("Argument 'from' has been Disposed", "from");
            }
         }
         LcOpFindSelection *pParam0 = (LcOpFindSelection *)(void *)(IntPtr)NativeHandleImpl.GetHandle(from);
         LcTimelinerSelection_Setter(pThis, pParam0);
         if (! NativeHandleImpl.InitDocumentObject(this, from))
         {
            throw new ArgumentException("Argument 'from' is associated with a different document", "from");
         }

         GC.KeepAlive(from);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Copy the data of the specified value into the current object
      /// </summary>
      /// <param name="from">The value to merge in with the current object</param>
      public unsafe void CopyFrom(TimelinerSelection from)
      {
         NativeHandleImpl.RuntimeChecks(this, false);
         LcTlSelection *pThis = GetNativePtr();
         if (null == from)
         {
            throw new ArgumentNullException("from", "Argument 'from' is null");
         }
         if (null != from)
         {
            if (from.IsDisposed)
            {
               throw new ArgumentException("Argument 'from' has been Disposed", "from");
            }
         }
         LcTlSelection *pParam0 = (LcTlSelection *)(void *)(IntPtr)NativeHandleImpl.GetHandle(from);
         LcTimelinerSelection_Setter(pThis, pParam0);
         if (! NativeHandleImpl.InitDocumentObject(this, from))
         {
            throw new ArgumentException("Argument 'from' is associated with a different document", "from");
         }

         GC.KeepAlive(from);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Copy the data from the input enumerable.
      /// </summary>
      /// <param name="from">The input collection.</param>
      public void CopyFrom(IEnumerable<ModelItem> from)
      {
         // Starts as null so the finally block can refer to it; if the constructor throws, the
         // finally block calls Dispose on null and that NullReferenceException replaces the
         // original error.
         ModelItemCollection collection = null;
         try
         {
            collection = new ModelItemCollection();
            // A null or empty enumerable is handled by ModelItemCollection.CopyFrom; an empty one
            // leads to an explicit empty selection, not a clear one.
            collection.CopyFrom(from);
            this.CopyFrom(collection);
         }
         finally
         {
            // The temporary collection is always disposed, because the native setter has already
            // copied its contents.
            collection.Dispose();
         }
      }

      /// <summary>
      /// Gets a string describing the selection
      /// </summary>
      public string DisplayString
      {
         get
         {
            string documentContribution;
            // DescribeSelection gives its text through the out parameter, and that text is
            // returned as is.
            DescribeSelection(out documentContribution);
            return documentContribution;
         }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      unsafe protected override void *InternalWR()
      {
         LcUWeakReferenceHandle *unrefCopy;
         // The native weak-reference handle is created from this selection's pointer, so this
         // object must stay reachable until the call returns.
         unrefCopy = LcTimeliner_WR((LcUWeakReferenceTarget *)GetNativePtr());
         GC.KeepAlive(this);
         return unrefCopy;
      }

      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected TimelinerSelection(ref NativeHandleInit init)
          : base(ref init)
      {
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
      {
         TimelinerSelection newObj = new TimelinerSelection(ref reserved);
         // Only Standard ownership takes an extra native reference here; Copy and other ownerships
         // are expected to already hold their own reference or to borrow from a parent.
         if (NativeHandleOwnership.Standard == NativeHandleImpl.GetOwnership(newObj))
         {
            LcTimelinerSelection_AddRef(newObj.GetNativePtr(), true);
         }
         return newObj;
      }

      /// <summary>
      /// Are attributes of the object read only?
      /// </summary>
      public
 override
 bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // Read-only status follows from how the native handle is owned, not from the selection
            // contents.
            return this.InternalIsReadOnlyByOwnership();
         }
      }
      /// <summary>
      /// An internal method to create the managed object
      /// from an incoming native handle (passed as
      /// an IntPtr).
      /// </summary>
      /// <param name="handleIn">The incoming native handle</param>
      /// <param name="ownership">The purpose of the handle (take, copy, etc...)</param>
      /// <param name="parent">The incoming parent object if any.</param>
      /// <returns>A managed object based on the incoming native handle</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static unsafe TimelinerSelection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         LcTlSelection *nativePtr = (LcTlSelection *)handleIn;
         // A null native handle maps to a null wrapper rather than an empty selection.
         if (null == nativePtr)
         {
            return null;
         }
         NativeHandleInit init = new NativeHandleInit(nativePtr, ownership, parent);
         return (TimelinerSelection)InternalFactory(ref init);
      }
   }

   /// <content>
   /// Contains generated code.
   /// </content>
   public partial class TimelinerSelection
   {

      /// <summary>
      /// Test to see if two instances of this object are equal
      /// in value
      /// </summary>
      /// <param name="value">The object value to compare to</param>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool ValueEquals(TimelinerSelection value)
      {
         return TimelinerSelection.ValueEquals(value, this);
      }

      /// <summary>
      /// Test to see if two interface functions are
      /// equal in value
      /// </summary>
      /// <param name="value1">The first instance</param>
      /// <param name="value2">The second instance</param>
      /// <returns>True if the instances are equal, False otherwise</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      public static unsafe bool ValueEquals(TimelinerSelection value1, TimelinerSelection value2)
      {
         // A null or disposed argument on either side yields false rather than throwing, so even a
         // disposed instance compared with itself is not equal.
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
         // Identity is checked after the disposal checks, so a disposed object never compares
         // equal, even to itself.
         if (ReferenceEquals(value1, value2))
         {
            return true;
         }
         LcTlSelection* pThis = (LcTlSelection*)(void*)(IntPtr)NativeHandleImpl.GetHandle(value1);
         LcTlSelection* pParam0 = (LcTlSelection*)(void*)(IntPtr)NativeHandleImpl.GetHandle(value2);
         if (pThis == pParam0)
         {
            return true;
         }
         // Native equality is reached only after both handles are live and distinct; two wrappers
         // over the same native pointer are equal without calling into native code.
         return LcTimelinerSelection_EqualOperator(pThis, pParam0);
      }

      internal unsafe LcTlSelection * GetNativePtr()
      {
         void *unrefCopy;
         unrefCopy = (void *)(IntPtr)NativeHandleImpl.GetHandle(this);
         GC.KeepAlive(this);
         return (LcTlSelection *)unrefCopy;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      unsafe private bool GetHasExplicitSelection()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         bool unrefResult;
         unrefResult = LcTimelinerSelection_getHasExplicitSelection(GetNativePtr());
         GC.KeepAlive(this);
         return unrefResult;
      }

      /// <summary>
      /// Check if the current object has an explicitly-selected
      /// collection of objects
      /// </summary>
      public bool HasExplicitSelection
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return GetHasExplicitSelection();
         }
      }

      unsafe private ModelItemCollection GetExplicitSelection()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         LcTlSelection * pThis;
         pThis = GetNativePtr();
         // Reading ExplicitSelection when none is present throws; check HasExplicitSelection
         // first.
         if (false == HasExplicitSelection)
         {
            throw new System.InvalidOperationException("Invalid operation when '!HasExplicitSelection'");
         }
         // Copy ownership gives the caller an independent collection with this selection as
         // parent, so changing it does not change this selection.
         return (ModelItemCollection)ModelItemCollection.InternalCreator((IntPtr)LcTimelinerSelection_GetExpliciteSelection(pThis), NativeHandleOwnership.Copy, this);
      }

      /// <summary>
      /// Return a list of the explicitly-selected ModelItems
      /// </summary>
      public ModelItemCollection ExplicitSelection
      {
         get
         {
            return GetExplicitSelection();
         }
      }

      [return: MarshalAs(UnmanagedType.U1)]
      unsafe private bool GetHasFindSpec()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         bool unrefResult;
         unrefResult = LcTimelinerSelection_getHasFindSpec(GetNativePtr());
         GC.KeepAlive(this);
         return unrefResult;
      }

      /// <summary>
      /// Check if the current object has a search
      /// of objects
      /// </summary>
      public bool HasSearch
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return GetHasFindSpec();
         }
      }

      unsafe private Search GetFindSpec()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         LcTlSelection * pThis;
         pThis = GetNativePtr();
         // Reading Search when none is present throws; check HasSearch first.
         if (false == HasSearch)
         {
            throw new System.InvalidOperationException("Invalid operation when '!HasSearch'");
         }
         // The returned search is a copy; change it and pass it back through CopyFrom to update
         // this selection.
         return (Search)Search.InternalCreator((IntPtr)LcTimelinerSelection_GetFindSpec(pThis), NativeHandleOwnership.Copy, this);
      }

      /// <summary>
      /// Return the search that defines this selection
      /// </summary>
      public Search Search
      {
         get
         {
            return GetFindSpec();
         }
      }

      [return: MarshalAs(UnmanagedType.U1)]
      unsafe private bool GetHasLocator()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         bool unrefResult;
         unrefResult = LcTimelinerSelection_getHasLocator(GetNativePtr());
         GC.KeepAlive(this);
         return unrefResult;
      }

      /// <summary>
      /// Check if the current object has a locator.
      /// </summary>
      public bool HasSelectionSources
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return GetHasLocator();
         }
      }

      unsafe private SelectionSourceCollection GetLocator()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         LcTlSelection * pThis;
         pThis = GetNativePtr();
         // Reading SelectionSources when none is present throws; check HasSelectionSources first.
         if (false == HasSelectionSources)
         {
            throw new System.InvalidOperationException("Invalid operation when '!HasSelectionSources'");
         }
         return (SelectionSourceCollection)SelectionSourceCollection.InternalCreator((IntPtr)LcTimelinerSelection_GetLocator(pThis), NativeHandleOwnership.Copy, this);
      }

      /// <summary>
      /// Return the search locator that finds the selected objects
      /// </summary>
      public SelectionSourceCollection SelectionSources
      {
         get
         {
            return GetLocator();
         }
      }

      [return: MarshalAs(UnmanagedType.U1)]
      unsafe private bool GetIsClear()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         bool unrefResult;
         // Uses the no-demand-load test, so checking IsClear does not load model data.
         unrefResult = LcTimelinerSelection_IsClearNoDemandLoad(GetNativePtr());
         GC.KeepAlive(this);
         return unrefResult;
      }

      /// <summary>
      /// Check if the current object has no explicit selection or
      /// find specifications.
      /// </summary>
      public bool IsClear
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return GetIsClear();
         }
      }

      /// <summary>
      /// Clear method for TimelinerSelection
      /// </summary>
      public unsafe void Clear()
      {
         // Passing false to RuntimeChecks marks this as a modifying call, unlike the read
         // accessors, which pass true.
         NativeHandleImpl.RuntimeChecks(this, false);
         LcTlSelection *pThis;
         pThis = GetNativePtr();
         LcTimelinerSelection_Clear(pThis);
         GC.KeepAlive(this);
      }

      internal unsafe ModelItemCollection GetSelectionCopy(Autodesk.Pelvotor.Api.Interop.LcOpState state)
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         LcTlSelection * pThis;
         pThis = GetNativePtr();
         // A null state is allowed and is passed to native code as a null pointer; only a
         // disposed, non-null state is rejected.
         if (null != state)
         {
            if (state.IsDisposed)
            {
               throw new ArgumentException("Argument 'state' has been Disposed", "state");
            }
         }
         LcOpState *unrefstate = null;
         if (null != state)
         {
            unrefstate = (LcOpState *)(void *)(IntPtr)NativeHandleImpl.GetHandle(state);
         }
         LcOpSelection *unrefResult;
         unrefResult = LcTimelinerSelection_GetSelectionCopy(pThis, unrefstate);
         // The state must stay alive until the native copy returns, because only its raw pointer
         // was passed.
         GC.KeepAlive(state);
         // Standard ownership makes the returned collection own the new native selection, with
         // state as its parent.
         ModelItemCollection returnThis = (ModelItemCollection)ModelItemCollection.InternalCreator((IntPtr)unrefResult, NativeHandleOwnership.Standard, state);
         GC.KeepAlive(this);
         return returnThis;
      }
   }
}
