using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The native pointer of a wrapper, as the schema and file-protocol wrappers read it, and its
    /// ownership, as the kernel wrappers ask it of themselves.
    /// </summary>
    public abstract partial class NativeHandle
    {
        internal unsafe void* InternalPtr
        {
            get { return NativeHandleImpl.GetHandle(this).ToPointer(); }
        }

        internal NativeHandleOwnership GetOwnership()
        {
            return Ownership;
        }
    }
}
