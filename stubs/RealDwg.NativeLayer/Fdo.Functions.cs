// Stands in for the feature data access library's native collection and smart-pointer helpers that
// the C++/CLI drawing loader (153) calls. The native library cannot be had: nothing is held, so
// there is nothing to clear, copy or release.
public static unsafe partial class RealDwgNative
{
    public static void ClearDirectPositionList(DirectPositionList* list) { }
    public static void ClearGeometryList(GeometryList* list) { }
    public static void ClearLineStringList(LineStringList* list) { }
    public static void ClearLinearRingList(LinearRingList* list) { }
    public static void ClearCurveSegmentList(CurveSegmentList* list) { }
    public static void ClearCurveStringList(CurveStringList* list) { }

    public static void AssignStringsCore(StringsPtrCore* target, StringsPtrCore* source)
    {
    }

    public static void AddRefPointer(RefPointer* pointer)
    {
    }

    public static void ReleaseRefPointer(RefPointer* pointer)
    {
    }
}
