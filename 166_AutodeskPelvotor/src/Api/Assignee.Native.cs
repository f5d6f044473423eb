using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of Assignee that reach its native record: the id and the display name.
  /// </summary>
  public partial class Assignee
  {
    /// <summary>
    /// A new assignee, with no id or name yet.
    /// </summary>
    public Assignee() : this(ref NewRecord())
    {
    }

    private static unsafe ref NativeHandleInit NewRecord()
    {
      var init = new NativeHandleInit[1];
      init[0].NativePtr = NativeFunctions.LcOpAssignee_New();
      init[0].Ownership = NativeHandleOwnership.eWRAPPER;
      return ref init[0];
    }

    private unsafe void SetInternalId(string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      fixed (char* id = value)
      {
        NativeFunctions.LcOpAssignee_SetInternalId(GetNativePtr(), id);
      }
      GC.KeepAlive(this);
    }

    private unsafe string GetDisplayName()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* name = NativeFunctions.LcOpAssignee_GetDisplayName(GetNativePtr());
      GC.KeepAlive(this);
      return null == name ? null : new string(name);
    }

    private unsafe void SetDisplayName(string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      fixed (char* name = value)
      {
        NativeFunctions.LcOpAssignee_SetDisplayName(GetNativePtr(), name);
      }
      GC.KeepAlive(this);
    }
  }
}
