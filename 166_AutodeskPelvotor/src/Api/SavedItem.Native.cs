using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of SavedItem that reach its native item.
  /// </summary>
  public partial class SavedItem
  {
    /// <summary>
    /// Wraps a native saved item, or gives null for a null pointer; a group comes back as a GroupItem.
    /// </summary>
    public static unsafe SavedItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      var ptr = (global::LcOpSavedItem*)handleIn.ToPointer();
      if (null == ptr)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)ptr;
      init.Ownership = ownership;
      init.Source = parent;
      if (NativeMethods.SavedItemIsGroup(ptr))
      {
        return (SavedItem)GroupItem.InternalFactory(ref init);
      }
      return (SavedItem)InternalFactory(ref init);
    }

    /// <summary>
    /// A copy of the item with the same data, owned by the new wrapper.
    /// </summary>
    public unsafe SavedItem CreateCopy()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var copy = NativeMethods.SavedItemCreateCopy(GetNativePtr());
      GC.KeepAlive(this);
      return InternalCreator((IntPtr)copy, NativeHandleOwnership.eWRAPPER, this);
    }

    protected internal unsafe string GetName()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* name = NativeMethods.SavedItemGetName(GetNativePtr());
      GC.KeepAlive(this);
      return null == name ? string.Empty : new string(name);
    }

    protected internal unsafe void SetName(string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == value)
      {
        throw new ArgumentNullException("value");
      }
      fixed (char* name = value)
      {
        NativeMethods.SavedItemSetName(GetNativePtr(), name);
      }
      GC.KeepAlive(this);
    }

    internal unsafe CommentCollection GetComments()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var comments = NativeMethods.SavedItemGetComments(GetNativePtr());
      GC.KeepAlive(this);
      // The list belongs to the item; the wrapper looks at it through this item.
      return CommentCollection.InternalCreator((IntPtr)comments, NativeHandleOwnership.eEXTERNAL, this);
    }

    internal unsafe GroupItem GetParent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var parent = NativeMethods.SavedItemGetParent(GetNativePtr());
      GC.KeepAlive(this);
      return InternalCreator((IntPtr)parent, NativeHandleOwnership.eEXTERNAL, this) as GroupItem;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool GetIsGroup()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool isGroup = NativeMethods.SavedItemIsGroup(GetNativePtr());
      GC.KeepAlive(this);
      return isGroup;
    }

    internal unsafe Guid GetGuid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      Guid guid;
      NativeMethods.SavedItemGetGuid(GetNativePtr(), &guid);
      GC.KeepAlive(this);
      return guid;
    }

    internal unsafe void SetGuid(Guid value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.SavedItemSetGuid(GetNativePtr(), &value);
      GC.KeepAlive(this);
    }
  }
}
