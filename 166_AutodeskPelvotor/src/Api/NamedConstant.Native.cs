using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of NamedConstant that read its native name (LcUName): the internal name, the user
    /// name and the base name, and the release of a record the wrapper owns.
    /// </summary>
    public partial class NamedConstant
    {
        private unsafe string GetName()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            string ret = NativeHandleImpl.MarshalFromUtf8(NativeFunctions.LcUName_ApiWrapper_GetName(GetNativePtr()));
            GC.KeepAlive(this);
            return ret;
        }

        private unsafe string GetUserNameW()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            string ret = NativeHandleImpl.MarshalFromUtf8(NativeFunctions.LcUName_ApiWrapper_GetUserName(GetNativePtr()));
            GC.KeepAlive(this);
            return ret;
        }

        private unsafe void ExtractBaseName(out string baseName)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            baseName = NativeHandleImpl.MarshalFromUtf8(NativeFunctions.LcUName_ApiWrapper_ExtractBaseName(GetNativePtr()));
            GC.KeepAlive(this);
        }

        private static unsafe void SetToNullAndDelete(LcUName* name)
        {
            NativeMethods.Free3(name);
        }
    }
}
