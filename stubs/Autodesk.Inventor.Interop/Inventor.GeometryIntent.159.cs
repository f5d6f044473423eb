// Stand-in for the host's (Inventor) drawing-sheet intents, centre marks and lines, pattern and
// hole features that Autodesk.iLogic.Core's drawing geometry-intent helper calls. Plain
// stand-in: the host implements them.
using System.Collections;

namespace Inventor
{
    public partial interface Faces
    {
        int Count { get; }
        Face this[int Index] { get; }
    }

    public partial interface PartFeature
    {
        Faces Faces { get; }
    }

    public enum HoleTypeEnum
    {
        kDrilledHole = 21505,
        kCounterBoreHole = 21506,
        kCounterSinkHole = 21507,
        kSpotFaceHole = 21508,
    }

    public partial interface HoleFeature
    {
        HoleTypeEnum HoleType { get; }
        Faces SideFaces { get; }
        Faces EndFaces { get; }
    }

    public partial interface Parameter
    {
        double _Value { get; set; }
    }

    public partial interface RectangularPatternFeature
    {
        RectangularPatternFeatureDefinition Definition { get; }
    }

    public partial interface RectangularPatternFeatureDefinition
    {
        object XCount { get; }
        object YCount { get; }
    }

    public partial interface CircularPatternFeature
    {
    }

    public partial interface SketchDrivenPatternFeature
    {
    }

    public partial interface FeaturePatternElements : IEnumerable
    {
        int Count { get; }
        FeaturePatternElement this[int Index] { get; }
    }

    public partial interface FeaturePatternElement
    {
        Faces Faces { get; }
    }

    public partial interface WorkPointProxy
    {
    }

    public partial interface WorkAxisProxy
    {
    }

    public partial interface WorkPlaneProxy : WorkPlane
    {
        ComponentOccurrence ContainingOccurrence { get; }
        WorkPlane NativeObject { get; }
    }

    public partial interface DrawingView
    {
        string Name { get; }
    }

    public partial interface Sheet
    {
        Centermarks Centermarks { get; }
        Centerlines Centerlines { get; }
        GeometryIntent CreateGeometryIntent(object Geometry, object Intent = null);
    }

    public partial interface Centermarks : IEnumerable
    {
        int Count { get; }
        Centermark AddByWorkFeature(object WorkFeature, DrawingView DrawingView, object CentermarkStyle = null, object Layer = null);
    }

    public partial interface Centerlines : IEnumerable
    {
        int Count { get; }
        Centerline AddByWorkFeature(object WorkFeature, DrawingView DrawingView, object CenterlineStyle = null, object Layer = null);
    }

    public partial interface Centermark
    {
        bool Visible { get; set; }
    }

    public partial interface Centerline
    {
        bool Visible { get; set; }
    }

    public partial interface Box2d
    {
        Point2d MinPoint { get; }
        Point2d MaxPoint { get; }
    }

    public partial interface Curve2dEvaluator
    {
        Box2d RangeBox { get; }
    }

    public partial interface DrawingCurve
    {
        Curve2dEvaluator Evaluator2D { get; }
    }
}

namespace Inventor
{
    public partial interface ComponentOccurrence
    {
        void CreateGeometryProxy(object Geometry, out object Result);
    }
}

namespace Inventor
{
    public partial interface TransientGeometry
    {
        Vector CreateVector(double XCoord = 0, double YCoord = 0, double ZCoord = 0);
        Matrix CreateMatrix();
    }

    public partial interface Matrix
    {
        void SetCoordinateSystem(Point Origin, Vector XAxis, Vector YAxis, Vector ZAxis);
    }
}

namespace Inventor
{
    public partial interface WorkPlane
    {
        bool IsCoordinateSystemElement { get; }
    }

    public partial interface UserCoordinateSystem
    {
        string Name { get; }
        WorkPlane XYPlane { get; }
        WorkPlane XZPlane { get; }
        WorkPlane YZPlane { get; }
    }

    public partial interface UserCoordinateSystems : IEnumerable
    {
        UserCoordinateSystem this[object Index] { get; }
    }

    public partial interface AssemblyComponentDefinition
    {
        UserCoordinateSystems UserCoordinateSystems { get; }
    }

    public partial interface PartComponentDefinition
    {
        UserCoordinateSystems UserCoordinateSystems { get; }
    }

    public partial interface FlushConstraint
    {
        string Name { get; }
        object EntityOne { get; }
        object EntityTwo { get; }
    }
}

namespace Inventor
{
    public partial interface FlushConstraint
    {
        bool IsDefaultName { get; }
    }
}

namespace Inventor
{
    public partial interface AssetsEnumerator
    {
        AppearanceAsset this[object Index] { get; }
    }

    public partial interface AppearanceAsset : Asset
    {
        Asset CopyTo(Document Destination, bool ReplaceExisting = false);
    }

    public partial interface AssetLibraries
    {
        AssetLibrary this[object Index] { get; }
    }

    public partial interface AssemblyDocument
    {
        AssetsEnumerator AppearanceAssets { get; }
    }
}
