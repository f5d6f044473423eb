// Stands in for the C++ runtime helpers the managed API imports (allocation of native records and
// the clean-up when a native constructor throws). Memory comes from the process heap.
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public static unsafe class ApiImplementationImports
    {
        public static void* AllocateBytes(ulong size, bool zero)
        {
            void* block = (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)(long)size);
            if (zero)
            {
                for (ulong i = 0; i < size; i++) ((byte*)block)[i] = 0;
            }
            return block;
        }

        public static void CxxCallUnwindDelDtor(delegate*<void*, void> destructor, void* obj)
        {
            if (obj == null) return;
            destructor(obj);
            System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)obj);
        }
    }
}
