using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of DocumentInfo that reach its native file info, which no file holds.
  /// </summary>
  public partial class DocumentInfo
  {
    /// <summary>
    /// Wraps a native file info, or gives null for a null pointer.
    /// </summary>
    public static new unsafe DocumentInfo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (DocumentInfo)InternalFactory(ref init);
    }

    private unsafe Guid GetSourceGuid()
    {
      RuntimeChecks(true);
      Guid guid = NativeHandleImpl.MarshalGuid(NativeMethods.file_info_get_source_guid((LcOpFileInfo*)GetHandle()));
      GC.KeepAlive(this);
      return guid;
    }

    private unsafe Guid GetFileVersionGuid()
    {
      RuntimeChecks(true);
      Guid guid = NativeHandleImpl.MarshalGuid(NativeMethods.file_info_get_version_guid((LcOpFileInfo*)GetHandle()));
      GC.KeepAlive(this);
      return guid;
    }
  }

  /// <summary>
  /// The members of SheetInfo that reach its native sheet, which no file holds; the checks against the active
  /// document take its state, which is the kernel the native sheet is checked against.
  /// </summary>
  public partial class SheetInfo
  {
    /// <summary>
    /// Wraps a native sheet, or gives null for a null pointer.
    /// </summary>
    public static new unsafe SheetInfo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (SheetInfo)InternalFactory(ref init);
    }

    private unsafe void SetSheetID(string sheetId)
    {
      RuntimeChecks(false);
      NativeMethods.sheet_set_key((LcOpSheetInfo*)GetHandle(), sheetId);
      GC.KeepAlive(this);
    }

    private unsafe Guid GetSourceGuid()
    {
      RuntimeChecks(true);
      Guid guid = NativeHandleImpl.MarshalGuid(NativeMethods.sheet_get_source_guid((LcOpSheetInfo*)GetHandle()));
      GC.KeepAlive(this);
      return guid;
    }

    internal unsafe bool CheckIsConvertedForLoad(Interop.LcOpState state)
    {
      RuntimeChecks(true);
      bool ret = NativeMethods.CheckIsConvertedForLoadInterop((LcOpSheetInfo*)GetHandle(), (LcOpKernel*)NativeHandleImpl.GetHandle(state));
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return ret;
    }

    internal unsafe bool CheckIsConvertedForSearch(Interop.LcOpState state)
    {
      RuntimeChecks(true);
      bool ret = NativeMethods.CheckIsConvertedForSearchInterop((LcOpSheetInfo*)GetHandle(), (LcOpKernel*)NativeHandleImpl.GetHandle(state));
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return ret;
    }

    private unsafe bool HaveModelItem(ModelItem item, Interop.LcOpState state)
    {
      RuntimeChecks(true);
      bool ret = NativeMethods.sheet_have_model_item((LcOpSheetInfo*)GetHandle(), (void*)NativeHandleImpl.GetHandle(item),
        (LcOpKernel*)NativeHandleImpl.GetHandle(state));
      GC.KeepAlive(item);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return ret;
    }
  }
}
