// Stands in for the native half of the licensing interop (the C++ licence services and the C++
// runtime helpers its managed wrappers call). No licence server can be had: the stand-in holds
// no licence, so every licence state reads as none and no licence window can be shown or moved.
using System;
using System.Runtime.InteropServices;

public static unsafe class Module1
{
    /// <summary>A new native licence state, all zero: no plug-in licence.</summary>
    public static LicenseMarshallerNative* NewLicenseMarshallerNative()
    {
        var native = (LicenseMarshallerNative*)Marshal.AllocHGlobal(sizeof(LicenseMarshallerNative));
        *native = default(LicenseMarshallerNative);
        return native;
    }

    /// <summary>Refreshes the licence state from the licence server: there is none, so it stays empty.</summary>
    public static void yw(LicenseMarshallerNative* native)
    {
        native->pluginLicense = 0L;
    }

    /// <summary>The native licence event listener: there is none.</summary>
    public static void* ws()
    {
        return null;
    }

    /// <summary>Shows or hides a licence window: refused, no listener.</summary>
    public static bool wz(void* listener, void* handle, bool show)
    {
        return false;
    }

    /// <summary>Moves a licence window: refused, no listener.</summary>
    public static bool adz(CLM.LicenseServices.CClmLicenseEventUIListener* listener, void* handle, int x, int y, int width, int height)
    {
        return false;
    }

    public static void __ExceptionPtrCopy(void* target, void* source)
    {
        Buffer.MemoryCopy(source, target, 16, 16);
    }

    public static void __ExceptionPtrDestroy(void* pointer)
    {
        byte* bytes = (byte*)pointer;
        for (int i = 0; i < 16; i++)
            bytes[i] = 0;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct LicenseMarshallerNative
{
    public long pluginLicense;
}

namespace CLM.LicenseServices
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct CClmLicenseEventUIListener
    {
    }
}
