using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// What a wrapper's constructor is handed: the native pointer, who owns it, and the wrapper it
    /// came from (whose document it joins).
    /// </summary>
    public unsafe struct NativeHandleInit
    {
        public void* NativePtr;
        public NativeHandleOwnership Ownership;
        public NativeHandle Source;

        public NativeHandleInit(void* nativePtr, NativeHandleOwnership ownership, NativeHandle source)
        {
            NativePtr = nativePtr;
            Ownership = ownership;
            Source = source;
        }
    }
}
