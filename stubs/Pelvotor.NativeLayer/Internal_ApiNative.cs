// Stands in for the host's native calls that part 166's Interop wrappers of the link definition
// (LcOaURLDef) and the transform components (LcLComponentAffine3f) make through
// Internal_ApiNative.NativeCalls. Kept for real: deleting frees the record, and identity sets the
// components as the wrapper lays them out (scale at 0, scale orientation at 24, rotation at 56,
// centre at 88, translation at 112). The host's factoring of a transform into its components
// cannot be had: a centre or a transform applied changes nothing.
public static unsafe partial class Internal_ApiNative
{
    public static partial class NativeCalls
    {
        public static void DeleteURLDef(LcOaURLDef* link) { NativeFunctions.Hyperlink_RAW_Destroy(link); }

        public static void DestroyURLDef(LcOaURLDef* link, uint flags) { NativeFunctions.Hyperlink_RAW_Destroy(link); }

        public static void ReleaseWeakReference(LcUWeakReferenceHandle* handle) { }

        public static void DeleteComponentAffine3f(LcLComponentAffine3f* components) { NativeMethods.Free3(components); }

        public static void DestroyComponentAffine3f(LcLComponentAffine3f* components, uint flags) { NativeMethods.Free3(components); }

        public static void ComponentAffine3fMakeIdentity(LcLComponentAffine3f* components)
        {
            double* d = (double*)components;
            for (int i = 0; i < 17; i++) d[i] = 0;
            d[0] = d[1] = d[2] = 1;
            d[3 + 3] = 1;
            d[7 + 3] = 1;
        }

        public static void ComponentAffine3fApplyWorldSpaceCenter(LcLComponentAffine3f* components, LcLVec3f* center) { }

        public static void ComponentAffine3fCombine(LcLComponentAffine3f* components, LcLTransform3f* transform) { }
    }
}
