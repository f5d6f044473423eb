using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkPropertiesFile
    {
        private string GetFileName()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                string name = new string(global::NativeMethods.PropertiesFileGetFileName(GetNativePtr()));
                GC.KeepAlive(this);
                return name;
            }
        }
    }

    public partial class LcTkPropertyGroup
    {
        private string GetName()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                string name = new string(global::NativeMethods.PropertyGroupGetName(GetNativePtr()));
                GC.KeepAlive(this);
                return name;
            }
        }
    }

    public partial class LcTkProperty
    {
        private string GetName()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                string name = new string(global::NativeMethods.PropertyGetName(GetNativePtr()));
                GC.KeepAlive(this);
                return name;
            }
        }
    }
}
