// Stands in for the 3D-model host's native reference counting that the material override list
// wrapper calls (Autodesk.Internal.InteropServices.ExternalInterop). The host cannot be had:
// releasing a reference or a weak reference does nothing.
namespace Autodesk.Internal.InteropServices
{
    public static unsafe partial class ExternalInterop
    {
        public static void FreeLcOpObject(LcUWeakReferenceHandle* weakRef) { }

        public static void InteropDelReference(blr_op_materialoverride_vec* vec) { }

        public static void DelReference(blr_op_materialoverride_vec* vec, uint count) { }
    }
}
