using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Takeoff;

/// <summary>
/// The members of TakeoffColumnDefinition that write its name and read its display name.
/// </summary>
public partial class TakeoffColumnDefinition
{
    private unsafe void SetName(string value)
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        if (null == value)
        {
            throw new ArgumentNullException("value");
        }
        fixed (char* name = value)
        {
            NativeMethods.TkFixedColumnDefSetName(GetNativePtr(), name);
        }
        GC.KeepAlive(this);
    }

    private unsafe string GetDisplayName()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var result = new string(NativeMethods.GetWideString(NativeMethods.TkFixedColumnDefGetDisplayName(GetNativePtr())));
        GC.KeepAlive(this);
        return result;
    }
}
