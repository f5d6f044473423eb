using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of NamedConstantCollection that read its native list, a vector of names whose first
    /// two words are its start and its end.
    /// </summary>
    public partial class NamedConstantCollection
    {
        private object m_syncRoot;

        internal unsafe int Size()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (int)((ptr[1] - ptr[0]) / sizeof(LcUName));
        }

        /// <summary>
        /// The name at the index, looked at through this collection.
        /// </summary>
        internal unsafe NamedConstant SwigGetItem(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            var item = (LcUName*)(ptr[0] + (long)i * sizeof(LcUName));
            return NamedConstant.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
