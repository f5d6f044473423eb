/*
 * Allocates zero-filled unmanaged memory blocks sized for the stylization library's symbol manager
 * structures, and releases them. The memory lies outside the garbage collector, so each block must
 * be passed to Free once.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Gis.StylePreview
{
    /// <summary>
    /// Creates and frees the handles of the stylization library that the preview keeps.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        public static RS_PreviewSymbolManager* GetRSSymbolManager(IStylePreviewContext context)
        {
            return (RS_PreviewSymbolManager*)Alloc(sizeof(RS_PreviewSymbolManager));
        }

        public static SE_PreviewSymbolManager* GetSESymbolManager(IStylePreviewContext context)
        {
            return (SE_PreviewSymbolManager*)Alloc(sizeof(SE_PreviewSymbolManager));
        }

        public static void* Alloc(int size)
        {
            IntPtr p = Marshal.AllocHGlobal(size);
            byte* bytes = (byte*)p;
            // Zeroing gives the structure a defined starting state, because AllocHGlobal does not
            // clear the memory it returns.
            for (int i = 0; i < size; i++)
                bytes[i] = 0;
            return (void*)p;
        }

        public static void Free(void* p)
        {
            // A null pointer is ignored.
            if (p != null)
                Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
