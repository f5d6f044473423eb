using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary>
  /// The accessors of a schema record, members no file holds: reading is always allowed, editing
  /// only on a record that is not read-only.
  /// </summary>
  public partial class SchemaData
  {
    private unsafe ReadAccessor GetReadAccessor()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var accessor = NativeMethods.SchemaInstanceGetReadAccessor(GetNativePtr());
      GC.KeepAlive(this);
      return ReadAccessor.InternalCreator((IntPtr)accessor, NativeHandleOwnership.eWRAPPER, this);
    }

    private unsafe EditAccessor GetEditAccessor()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var accessor = NativeMethods.SchemaInstanceGetEditAccessor(GetNativePtr());
      GC.KeepAlive(this);
      return EditAccessor.InternalCreator((IntPtr)accessor, NativeHandleOwnership.eWRAPPER, this);
    }
  }
}
