using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of HyperlinkCollection that read its native list, a vector of link pointers whose
    /// first two words are its start and its end.
    /// </summary>
    public partial class HyperlinkCollection
    {
        internal unsafe int Size()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (int)((ptr[1] - ptr[0]) / sizeof(void*));
        }

        /// <summary>
        /// The link at the index, looked at through this collection.
        /// </summary>
        internal unsafe Hyperlink SwigGetItem(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var ptr = (long*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            var item = *(LcOaURLDef**)(ptr[0] + (long)i * sizeof(void*));
            return Hyperlink.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
