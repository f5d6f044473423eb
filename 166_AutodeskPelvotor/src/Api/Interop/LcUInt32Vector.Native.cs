/*
 * Gives the element count of a native vector of unsigned 32-bit values, and empties it. Each call
 * runs the runtime checks, takes the native pointer from the handle, and calls the native member.
 */
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The size and clear members of the vector wrapper, which the collection helpers call.
    /// </summary>
    public partial class LcUInt32Vector
    {
        public unsafe int Size()
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            int res = global::LcUInt32Vector.impl_Size(_this);
            // Keeps this wrapper, and so its native vector, alive until the native call has
            // finished with the pointer.
            GC.KeepAlive(this);
            return res;
        }

        public unsafe void Clear()
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            global::LcUInt32Vector.impl_Clear(_this);
            GC.KeepAlive(this);
        }
    }
}
