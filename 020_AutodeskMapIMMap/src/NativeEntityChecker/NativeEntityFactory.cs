/*
 * Maps a native drawing entity type to the checker that decides which feature class types that
 * entity may be stored in. Point, Line, Arc, Circle, LWPolyline and MPolygon each get their own
 * checker, created fresh on every call.
 */
using Autodesk.Map;


namespace Autodesk.Map.IM.Map.NativeEntityChecker
{
 
    internal class NativeEntityFactory
    {
        public static INativeEntityChecker Create(MapInterface.NativeEntity.NativeGeometryType nativeType)
        {
            INativeEntityChecker checker = null;
            switch(nativeType)
            {
                case MapInterface.NativeEntity.NativeGeometryType.Point:
                    checker = new PointChecker();
                    break;
                case MapInterface.NativeEntity.NativeGeometryType.Line:
                    checker = new LineChecker();
                    break;
                case MapInterface.NativeEntity.NativeGeometryType.Arc:
                    checker = new ArcChecker();
                    break;
                case MapInterface.NativeEntity.NativeGeometryType.Circle:
                    checker = new CircleChecker();
                    break;
                case MapInterface.NativeEntity.NativeGeometryType.LWPolyline:
                    checker = new LWPolylineChecker();
                    break;
                case MapInterface.NativeEntity.NativeGeometryType.MPolygon:
                    checker = new MPolygonChecker();
                    break;
            }

            // Any other native type leaves the checker null, so callers receive null rather than
            // an exception and must test for it.
            return checker;
        }
    }
}
