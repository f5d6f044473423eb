// Stands in for the host's native entry points that the managed API reaches through
// Autodesk.Pelvotor.Api.Interop.ApiInterop (constructors, destructors and operators of native
// records). The host cannot be had: records are not built or freed, and no two are equal.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static unsafe class ApiInterop
    {
        public static LcOpComment* LcOpComment_Constructor(LcOpComment* at, LcOpComment* from) { return at; }

        public static void LcOpComment_Destructor(LcOpComment* comment, int flags) { }

        public static void LcOpComment_DestructorFn(void* comment) { }

        public static void LcOpComment_AnyRef_Release(LcOpComment* comment) { }

        public static bool LcOpComment_EqualOperator(LcOpComment* a, LcOpComment* b) { return false; }

        public static void LcUWeakReferenceHandle_RetireInactiveHandle_AsyncSafe(LcUWeakReferenceHandle* handle) { }
    }
}
