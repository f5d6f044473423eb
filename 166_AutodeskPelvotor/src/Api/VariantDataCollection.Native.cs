using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of VariantDataCollection that read its native list, a vector of values (LcUData, 16 bytes each) whose first
    /// two words are its start and its end.
    /// </summary>
    public partial class VariantDataCollection
    {
        private object m_syncRoot;

        internal unsafe int Size()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (int)((ptr[1] - ptr[0]) / 16);
        }

        /// <summary>
        /// The value at the index, looked at through this collection.
        /// </summary>
        internal unsafe VariantData SwigGetItem(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            var item = (LcUData*)(ptr[0] + (long)i * 16);
            return VariantData.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
