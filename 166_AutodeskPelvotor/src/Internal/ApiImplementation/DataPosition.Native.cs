using System;
using Autodesk.Pelvotor.Api.Schema;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  /// <summary>
  /// The accessor of the position a reader stands on, a member no file holds.
  /// </summary>
  internal partial class DataPositionReader
  {
    private unsafe ReadAccessor GetReadAccessor()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var accessor = NativeMethods.SchemaInstanceReaderGetAccessor((global::LcUSchemaInstanceReader*)InternalPtr);
      GC.KeepAlive(this);
      return ReadAccessor.InternalCreator((IntPtr)accessor, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The accessor of the position an editor stands on, a member no file holds.
  /// </summary>
  internal partial class DataPositionEditor
  {
    private unsafe EditAccessor GetEditAccessor()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var accessor = NativeMethods.SchemaInstanceEditorGetAccessor(GetNativePtr());
      GC.KeepAlive(this);
      return EditAccessor.InternalCreator((IntPtr)accessor, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
