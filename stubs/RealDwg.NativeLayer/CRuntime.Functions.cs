// Stands in for the C and C++ runtime functions that the C++/CLI drawing loader (153) calls: memory
// comes from and goes back to the process heap, memcpy copies; the formatting helpers and the std
// string reader are not there and report failure (or no text).
using System;
using System.Runtime.InteropServices;

public static unsafe partial class RealDwgNative
{
    private const int EINVAL = 22;

    /// <summary>The directory walker's current entry type, shared by every walker.</summary>
    public static int CurrentDirType;

    public static void* NewMemory(uint size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)size);
    }

    public static void* AllocateBlock(uint size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)size);
    }

    public static void DeleteMemory(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void FreeBlock(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void delete(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void* memcpy(void* destination, void* source, uint count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return destination;
    }

    public static int _ltow_s(int value, char* buffer, uint size, int radix)
    {
        return EINVAL;
    }

    public static int _vswprintf(char* buffer, char* format, sbyte* argList)
    {
        return -1;
    }

    public static sbyte* GetCharData(std.UnsafeValue28* value)
    {
        return null;
    }
}
