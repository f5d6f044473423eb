// Stands in for the host's renderer manager (LcOwRendererManager) behind part 166's wrapper of it.
// Kept for real: the preference for hardware acceleration that is set is the one read back. The
// host's renderer cannot be had: no hardware acceleration is available here, so none is active.
public enum RefCountReasons
{
    eUSER = 0,
}

public static unsafe partial class NativeFunctions
{
    private static bool s_preferHardwareAcceleration;

    public static bool Api_Interop_LcOwRendererManager_GetPreferHardwareAcceleration() { return s_preferHardwareAcceleration; }

    public static void Api_Interop_LcOwRendererManager_SetPreferHardwareAcceleration(bool value) { s_preferHardwareAcceleration = value; }

    public static bool Api_Interop_LcOwRendererManager_IsHardwareAccelerationAvailable() { return false; }

    public static bool Api_Interop_LcOwRendererManager_IsHardwareAccelerationActive()
    {
        return s_preferHardwareAcceleration && Api_Interop_LcOwRendererManager_IsHardwareAccelerationAvailable();
    }

    public static void Destroy_Api_Interop_LcOwRendererManager_Native(LcOwRendererManager* manager) { NativeMethods.Free3(manager); }

    public static void Release_Api_Interop_LcOwRendererManager_Native(LcOwRendererManager* manager, RefCountReasons reason) { NativeMethods.Free3(manager); }

    public static void DestroyWeakReferenceHandleNative(LcUWeakReferenceHandle* handle) { }
}
