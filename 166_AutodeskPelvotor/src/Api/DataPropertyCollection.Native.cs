using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of DataPropertyCollection that read its native list, a vector of property pointers
    /// whose first two words are its start and its end.
    /// </summary>
    public partial class DataPropertyCollection
    {
        internal unsafe int Size()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (int)((ptr[1] - ptr[0]) / sizeof(void*));
        }

        /// <summary>
        /// The property at the index, looked at through this collection.
        /// </summary>
        internal unsafe DataProperty SwigGetItem(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            var item = *(LcOaProperty**)(ptr[0] + (long)i * sizeof(void*));
            return DataProperty.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
