/*
 * Presents a native group of saved items as a SavedItem that holds an ordered list of children.
 * Public access goes through Children, which lazily builds one SavedItemCollection bound to this
 * group. The internal child methods each run RuntimeChecks, read the native handle, forward to a
 * NativeMethods entry point and keep the wrappers alive until that call returns. Children read
 * back are wrapped as eEXTERNAL views with this group as source. AddChild, InsertChild and
 * ReplaceChild first move ownership of the given child to this group, so a child that cannot be
 * transferred is rejected before any native change.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using NativeHandleInit = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit;
using NativeHandleImpl = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl;
using NativeHandleOwnership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A group of saved items.
    /// </summary>
    public partial class GroupItem : SavedItem
    {
        /// <summary>
        /// Constructor for InternalFactory
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected GroupItem(ref NativeHandleInit init) : base(ref init) { }
        /// <summary>
        /// Hides the base factory with one that creates a GroupItem; ownership is queried right
        /// after construction and the result is not used.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            GroupItem result = new GroupItem(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }
      /// <inheritdoc/>
      public override bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // As in FolderItem, read-only status comes from this wrapper's ownership mode.
            return InternalIsReadOnlyByOwnership();
         }
      }

      /// <summary>
      /// Returns the children of the GroupItem
      /// </summary>
      public SavedItemCollection Children
      {
         get
         {
            // The checks run before the cached collection is returned, so they apply on every
            // read, not only the first.
            RuntimeChecks(true);
            // Created on first read and cached, so later reads return the same collection object
            // bound to this group.
            if (null == m_children)
               m_children = new SavedItemCollection(this);
            return m_children;
         }
      }

      /// <summary>
      /// Null until Children is first read.
      /// </summary>
      private SavedItemCollection m_children = null;

        /// <summary>A private method for internal use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal unsafe global::LcOpGroupItem* GetNativePtr()
        {
            global::LcOpGroupItem* GetNativePtr__RetVal = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            // Keeps the wrapper reachable until the handle has been fetched.
            GC.KeepAlive(this);
            return GetNativePtr__RetVal;
        }
      /// <summary>
      /// Volatile in that copying the children might be expensive so avoid calling multiple times if not needed.  
      /// Returned object owned by caller.  
      /// </summary>
      public unsafe GroupItem CreateCopyWithoutChildren()
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* nativeThis = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            // The native call returns a new group object separate from this one.
            global::LcOpGroupItem* CreateCopyWithoutChildren__RetVal = NativeMethods.GroupItemCreateCopyWithoutChildren(nativeThis);
            global::System.GC.KeepAlive(this);
            // eWRAPPER makes the new wrapper the owner of the copied native group, which is why
            // the caller owns the result.
            return InternalCreator((System.IntPtr)CreateCopyWithoutChildren__RetVal, NativeHandleOwnership.eWRAPPER, this);
        }
      #region children access (both read and write)

      /// <summary>
      /// pos is forwarded unchanged; no range check is done in managed code.
      /// </summary>
      internal unsafe SavedItem GetChild(int pos)
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            global::LcOpSavedItem* GetChild__RetVal = NativeMethods.GroupItemGetChild(__nativeThis__, pos);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(pos);
        // eEXTERNAL with this group as source means the returned wrapper does not own the child;
        // it is a view into this group.
        return SavedItem.InternalCreator((System.IntPtr)GetChild__RetVal, NativeHandleOwnership.eEXTERNAL, this); 
      }
      /// <summary>
      /// Looks up a child by a path object instead of a position; path must be non-null and not
      /// disposed before its handle is read.
      /// </summary>
      internal unsafe SavedItem GetChild(SavedItemReference path)
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            if (null == path)
               throw new global::System.ArgumentNullException("path", "Argument 'path' is null");
         if (path is not null && path.IsDisposed)
            throw new global::System.ArgumentException("Argument 'path' has been Disposed", "path");
            // The reference's handle is cast to a native element path for the native lookup.
            global::LcOpElementItemPath* native_path = (global::LcOpElementItemPath*)NativeHandleImpl.GetHandle(path);
            global::LcOpSavedItem* GetChild__RetVal = NativeMethods.GroupItemGetChild(__nativeThis__, native_path);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(path);
        return SavedItem.InternalCreator((System.IntPtr)GetChild__RetVal, NativeHandleOwnership.eEXTERNAL, this); 
      }
      /// <summary>
      /// Same lookup with the path given as a native vector of unsigned 32-bit values; the same
      /// null and disposed checks apply.
      /// </summary>
      internal unsafe SavedItem GetChild(Autodesk.Pelvotor.Api.Interop.LcUInt32Vector path)
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            if (null == path)
               throw new global::System.ArgumentNullException("path", "Argument 'path' is null");
         if (path is not null && path.IsDisposed)
            throw new global::System.ArgumentException("Argument 'path' has been Disposed", "path");
            global::LcUInt32Vector* native_path = (global::LcUInt32Vector*)NativeHandleImpl.GetHandle(path);
            global::LcOpSavedItem* GetChild__RetVal = NativeMethods.GroupItemGetChild(__nativeThis__, native_path);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(path);
        return SavedItem.InternalCreator((System.IntPtr)GetChild__RetVal, NativeHandleOwnership.eEXTERNAL, this); 
      }
      /// <summary>
      /// type is an int code interpreted only by native code; recurse is marshalled as a one-byte
      /// boolean and passed through.
      /// </summary>
      internal unsafe uint GetCountOfType(int type, [MarshalAs(UnmanagedType.U1)] bool recurse)
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            uint GetCountOfType__RetVal = NativeMethods.GroupItemGetCountOfType(__nativeThis__, type, recurse);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(type);
            global::System.GC.KeepAlive(recurse);
            global::System.GC.KeepAlive(this);
        return GetCountOfType__RetVal;
      }

      /// <summary>
      /// Uses a different native entry point from GetNumChildren; neither count is derived from the
      /// other here.
      /// </summary>
      internal unsafe int CountAllChildren()
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            int CountAllChildren__RetVal = NativeMethods.GroupItemCountAllChildren(__nativeThis__);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(this);
        return CountAllChildren__RetVal;
      }
      /// <summary>
      /// Native count returned unchanged.
      /// </summary>
      internal unsafe int GetNumChildren()
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            int GetNumChildren__RetVal = NativeMethods.GroupItemGetNumChildren(__nativeThis__);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(this);
        return GetNumChildren__RetVal;
      }
      /// <summary>
      /// Unlike the mutating methods, a null child is allowed here and is passed as a null native
      /// pointer instead of being rejected.
      /// </summary>
      internal unsafe int FindChild(SavedItem child)
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            if (child is not null && child.IsDisposed)
            throw new global::System.ArgumentException("Argument 'child' has been Disposed", "child");
            global::LcOpSavedItem* native_child = null;
         if (null != child)
            native_child = (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(child);
            // The native result is returned unchanged, so whatever it reports for a missing or
            // null child reaches the caller as is.
            int FindChild__RetVal = NativeMethods.GroupItemFindChild(__nativeThis__, native_child);
            global::System.GC.KeepAlive(child);
            global::System.GC.KeepAlive(this);
        return FindChild__RetVal;
      }

      /// <summary>
      /// Mutating methods call RuntimeChecks with false, while read methods use the single-argument
      /// form.
      /// </summary>
      internal unsafe void AddChild(SavedItem child)
      {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
         // Checks run in a fixed order: disposed, null, read-only, then ownership transfer, so the
         // first failing rule decides which exception is thrown.
         if (child is not null && child.IsDisposed)
            throw new global::System.ArgumentException("Argument 'child' has been Disposed", "child");
            if (null == child)
         throw new System.ArgumentNullException("child", "Argument 'child' is null");
      if (child is not null && child.IsReadOnly)
         throw new System.ArgumentException("Argument 'child' is ReadOnly", "child");
      // Ownership must move to this group before the handle is read; if the transfer fails, the
      // exception is thrown and nothing has reached native code.
      if (!NativeHandleImpl.SafeTransferOwnership(this, child))
         throw new System.ArgumentException("Cannot transfer ownership from argument 'child' to this", "child");
            global::LcOpSavedItem* native_child = null;
         if (null != child)
            native_child = (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(child);
            // The child's handle is appended by native code.
            NativeMethods.GroupItemAddChild(__nativeThis__, native_child);
            global::System.GC.KeepAlive(child);
            global::System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Same checks and ownership transfer as AddChild; pos is forwarded to native code without a
      /// managed range check.
      /// </summary>
      internal unsafe void InsertChild(int pos, SavedItem child)
      {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
         if (child is not null && child.IsDisposed)
            throw new global::System.ArgumentException("Argument 'child' has been Disposed", "child");
            if (null == child)
         throw new System.ArgumentNullException("child", "Argument 'child' is null");
      if (child is not null && child.IsReadOnly)
         throw new System.ArgumentException("Argument 'child' is ReadOnly", "child");
      if (!NativeHandleImpl.SafeTransferOwnership(this, child))
         throw new System.ArgumentException("Cannot transfer ownership from argument 'child' to this", "child");
            global::LcOpSavedItem* native_child = null;
         if (null != child)
            native_child = (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(child);
            NativeMethods.GroupItemInsertChild(__nativeThis__, pos, native_child);
            global::System.GC.KeepAlive(pos);
            global::System.GC.KeepAlive(child);
            global::System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Takes only a position, so no wrapper is checked or transferred; pos goes to native code as
      /// given.
      /// </summary>
      internal unsafe void DeleteChild(int pos)
      {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            NativeMethods.GroupItemDeleteChild(__nativeThis__, pos);
            global::System.GC.KeepAlive(pos);
            global::System.GC.KeepAlive(this);
      }

      /// <summary>
      /// The new child goes through the same disposed, null, read-only and transfer checks as
      /// AddChild before the native replace at pos.
      /// </summary>
      internal unsafe void ReplaceChild(int pos, SavedItem child)
      {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
         if (child is not null && child.IsDisposed)
            throw new global::System.ArgumentException("Argument 'child' has been Disposed", "child");
            if (null == child)
         throw new System.ArgumentNullException("child", "Argument 'child' is null");
      if (child is not null && child.IsReadOnly)
         throw new System.ArgumentException("Argument 'child' is ReadOnly", "child");
      if (!NativeHandleImpl.SafeTransferOwnership(this, child))
         throw new System.ArgumentException("Cannot transfer ownership from argument 'child' to this", "child");
            global::LcOpSavedItem* native_child = null;
         if (null != child)
            native_child = (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(child);
            NativeMethods.GroupItemReplaceChild(__nativeThis__, pos, native_child);
            global::System.GC.KeepAlive(pos);
            global::System.GC.KeepAlive(child);
            global::System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Same as the overload below with recurse set to true.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      internal unsafe bool AllChildrenHaveGuids()
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            bool AllChildrenHaveGuids__RetVal = NativeMethods.GroupItemAllChildrenHaveGuids(__nativeThis__, true);
            global::System.GC.KeepAlive(this);
            global::System.GC.KeepAlive(this);
        return AllChildrenHaveGuids__RetVal;
      }
      [return: MarshalAs(UnmanagedType.U1)]
      internal unsafe bool AllChildrenHaveGuids([MarshalAs(UnmanagedType.U1)] bool recurse)
      {
         NativeHandleImpl.RuntimeChecks(this);
            global::LcOpGroupItem* __nativeThis__ = (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(this);
            // recurse is forwarded unchanged; the result is native code's answer.
            bool AllChildrenHaveGuids__RetVal = NativeMethods.GroupItemAllChildrenHaveGuids(__nativeThis__, recurse);
            global::System.GC.KeepAlive(recurse);
            global::System.GC.KeepAlive(this);
        return AllChildrenHaveGuids__RetVal;
      }
      #endregion
   }
}
