using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of GroupItem that reach its native group.
  /// </summary>
  public partial class GroupItem
  {
    /// <summary>
    /// Wraps a native group, or gives null for a null pointer.
    /// </summary>
    public static new unsafe GroupItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      var ptr = (global::LcOpGroupItem*)handleIn.ToPointer();
      if (null == ptr)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)ptr;
      init.Ownership = ownership;
      init.Source = parent;
      return (GroupItem)InternalFactory(ref init);
    }

    /// <summary>
    /// Whether an item of the saved item type may be added to this group.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool CanAddType(int savedItemType)
    {
      NativeHandleImpl.RuntimeChecks(this);
      bool result = NativeMethods.GroupItemCanAddType(GetNativePtr(), savedItemType);
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe void RemoveAllChildren()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.GroupItemRemoveAllChildren(GetNativePtr());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The index of the first child with the display name, or -1.
    /// </summary>
    internal unsafe int FindChildByName(string displayName)
    {
      NativeHandleImpl.RuntimeChecks(this);
      if (null == displayName)
      {
        throw new ArgumentNullException("displayName");
      }
      int index;
      fixed (char* name = displayName)
      {
        index = NativeMethods.GroupItemFindChildByName(GetNativePtr(), name);
      }
      GC.KeepAlive(this);
      return index;
    }

    /// <summary>
    /// The index of the child with the guid, or -1.
    /// </summary>
    internal unsafe int FindChildByGuid(Guid value)
    {
      NativeHandleImpl.RuntimeChecks(this);
      int index = NativeMethods.GroupItemFindChildByGuid(GetNativePtr(), &value);
      GC.KeepAlive(this);
      return index;
    }

    /// <summary>
    /// Sorts the children by display name, and the children of the groups among them when recurse is
    /// true.
    /// </summary>
    internal unsafe void Sort([MarshalAs(UnmanagedType.U1)] bool recurse)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.GroupItemSort(GetNativePtr(), recurse);
      GC.KeepAlive(this);
    }
  }
}
