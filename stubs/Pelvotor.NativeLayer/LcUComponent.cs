// Stands in for the 3D-model host's native component records (LcUComponent) and the generated
// helper functions the wrappers call on them. The host cannot be had: a component is never
// terminated by it, and freeing does nothing.
public unsafe partial struct LcUComponent
{
}

public static unsafe partial class StaticsBlock
{
    public static void Api_Interop_LcUComponent_freeWithDtor(LcUComponent* obj) { }

    public static void Api_Interop_LcUComponent_freeNoDtor(LcUComponent* obj) { }

    public static void Api_Interop_LcUComponent_ssz_weakHandle_Api_Interop_LcUComponent_dtor_dtor(LcUWeakReferenceHandle* weakRef) { }

    public static bool Api_Interop_LcUComponent_terminate(LcUComponent* obj) { return false; }
}
