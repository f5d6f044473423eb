/*
 * Wraps a native folder as a GroupItem subtype and adds nothing beyond construction, a read-only
 * rule and a typed native pointer. Instances come from InternalFactory, which builds the wrapper
 * from a NativeHandleInit and then queries its ownership. IsReadOnly is answered from that
 * ownership, and GetNativePtr gives interop code the folder's raw handle.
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
    /// A folder containing a group of saved items
    /// </summary>
    public partial class FolderItem : GroupItem
    {
        /// <summary>
        /// Constructor for InternalFactory
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected FolderItem(ref NativeHandleInit init) : base(ref init) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            FolderItem result = new FolderItem(ref reserved);
            // The ownership value returned here is not used; only the call itself is made right
            // after construction.
            NativeHandleImpl.GetOwnership(result);
            return result;
        }
      /// <inheritdoc/>
      public override bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // Read-only status is derived from how this wrapper owns the native folder rather than
            // stored on the folder.
            return InternalIsReadOnlyByOwnership();
         }
      }
      /// <summary>A private method for internal use.</summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
        internal new unsafe global::LcOpFolderItem* GetNativePtr()
        {
            global::LcOpFolderItem* GetNativePtr__RetVal = (global::LcOpFolderItem*)NativeHandleImpl.GetHandle(this);
            // Keeps this wrapper reachable until the handle has been read, so it cannot be
            // collected and cleaned up mid-call.
            GC.KeepAlive(this);
            return GetNativePtr__RetVal;
        }
   }
}
