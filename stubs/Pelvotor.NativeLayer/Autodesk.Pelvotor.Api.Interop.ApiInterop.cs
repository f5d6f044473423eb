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

        public static LcOpFindSelectionPath* LcOpFindSelectionPath_Constructor(LcOpFindSelectionPath* at, LcOpFindSelectionPath* from) { return at; }

        public static void LcOpFindSelectionPath_Destructor(LcOpFindSelectionPath* path, int flags) { }

        public static void LcOpFindSelectionPath_DestructorFn(void* path) { }

        public static void LcOpFindSelectionPath_AnyRef_Release(LcOpFindSelectionPath* path) { }

        public static bool LcOpFindSelectionPath_EqualOperator(LcOpFindSelectionPath* a, LcOpFindSelectionPath* b) { return false; }

        public static bool LcOpFindSelectionPath_Resolve(LcOpFindSelectionPath* path, LcOpState* state, LcOpFindSpec* search) { return false; }

        public static bool LcOpFindSelectionPath_Resolve(LcOpFindSelectionPath* path, LcOpState* state, LcOpSelection* selection) { return false; }

        public static void LcUWeakReferenceHandle_RetireInactiveHandle_AsyncSafe(LcUWeakReferenceHandle* handle) { }
    }
}
