using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Plugins
{
  /// <summary>
  /// The members of the file-metadata wrapper that no file holds: like the other wrappers a file
  /// protocol plug-in fills, it may be written; the host keeps a modification time as UTC ticks.
  /// </summary>
  public partial class FileMetadata
  {
    public override bool IsReadOnly
    {
      get { return false; }
    }

    /// <summary>
    /// The ticks of a modification time the host keeps (UTC ticks).
    /// </summary>
    private static long MarshalToDateTimeTicks(long value)
    {
      return value;
    }

    /// <summary>
    /// The host's modification time for UTC ticks.
    /// </summary>
    private static long MarshalFromDateTimeTicks(long ticks)
    {
      return ticks;
    }

    private unsafe void SetFileRevisionId(string id)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcUFileInfo* ptr = (global::LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      global::NativeFunctions.API_File_file_info_set_revision_id(ptr, id);
      GC.KeepAlive(id);
      GC.KeepAlive(this);
    }
  }
}
