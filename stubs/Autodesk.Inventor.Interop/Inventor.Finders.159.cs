// Stand-in for the host's (Inventor) model-geometry, drawing-curve, layer and assembly-constraint
// members that Autodesk.iLogic.Core's model and drawing finders, capture code and constraint
// parameters call. Plain stand-in: the host implements them.
using System.Collections;

namespace Inventor
{
    public partial interface Edges : IEnumerable
    {
        int Count { get; }
        Edge this[int Index] { get; }
    }

    public partial interface EdgeLoop
    {
        Edges Edges { get; }
        bool IsOuterEdgeLoop { get; }
    }

    public partial interface EdgeLoops : IEnumerable
    {
    }

    public enum CurveTypeEnum
    {
        kUnknownCurve = 25601,
        kLineCurve = 25602,
        kLineSegmentCurve = 25603,
        kCircleCurve = 25605,
    }

    public enum SurfaceTypeEnum
    {
        kUnknownSurface = 25345,
        kPlaneSurface = 25346,
        kCylinderSurface = 25347,
        kConeSurface = 25348,
        kTorusSurface = 25349,
    }

    public partial interface Edge
    {
        CurveTypeEnum GeometryType { get; }
        object Geometry { get; }
    }

    public partial interface Face
    {
        SurfaceTypeEnum SurfaceType { get; }
        object Geometry { get; }
        EdgeLoops EdgeLoops { get; }
        SurfaceBody Parent { get; }
    }

    public partial interface SurfaceBody
    {
        ComponentDefinition ComponentDefinition { get; }
    }

    public partial interface Vector
    {
        UnitVector AsUnitVector();
    }

    public partial interface UnitVector
    {
        double DotProduct(UnitVector Vector);
    }

    public partial interface Point
    {
        Vector VectorTo(Point Point);
    }

    public partial interface LineSegment
    {
        UnitVector Direction { get; }
    }

    public partial interface Cylinder
    {
        UnitVector AxisVector { get; }
    }

    public partial interface Camera
    {
        Point Eye { get; set; }
        Point Target { get; set; }
    }

    public partial interface DrawingCurvesEnumerator : IEnumerable
    {
        int Count { get; }
        DrawingCurve this[int Index] { get; }
    }

    public partial interface DocumentDescriptor
    {
        Document ReferencedDocument { get; }
    }

    public partial interface DrawingView
    {
        /// <summary>
        /// ModelObject is required in this stub, unlike the host's API, where it is optional and
        /// leaving it out gives all of the view's drawing curves.
        /// </summary>
        DrawingCurvesEnumerator get_DrawingCurves(object ModelObject);
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        Camera Camera { get; }
        bool IsFlatPatternView { get; }
    }

    public partial interface DrawingCurveSegment
    {
    }

    public partial interface Layer
    {
        string Name { get; }
        string InternalName { get; }
    }

    public partial interface DimensionStyle
    {
        string Name { get; }
        string InternalName { get; }
    }

    public partial interface DrawingDocument
    {
        DrawingStylesManager StylesManager { get; }
    }

    public partial interface DrawingStylesManager
    {
        IEnumerable Layers { get; }
        DimensionStylesEnumerator DimensionStyles { get; }
        DrawingStandardStyle ActiveStandardStyle { get; }
    }

    public partial interface DrawingStandardStyle
    {
        ObjectDefaultsStyle ActiveObjectDefaults { get; }
    }

    public partial interface ObjectDefaultsStyle
    {
        DimensionStyle LinearDimensionStyle { get; }
    }

    public partial interface DrawingViews
    {
        int Count { get; }
        DrawingView this[int Index] { get; }
    }

    public partial interface DrawingView
    {
        double Width { get; }
        double Height { get; }
        double Scale { get; set; }
        Point2d SheetToDrawingViewSpace(Point2d SheetPoint);
        Point2d DrawingViewToSheetSpace(Point2d DrawingViewPoint);
    }

    public partial interface DetailDrawingView : DrawingView
    {
        bool CircularFence { get; }
        DrawingView ParentView { get; }
        Point2d FenceCenter { get; }
        double FenceRadius { get; }
    }

    public partial interface DrawingCurve
    {
        DrawingView Parent { get; }
    }

    public partial interface DrawingCurveSegment
    {
        DrawingCurve Parent { get; }
    }

    public partial interface Point2d
    {
        double DistanceTo(Point2d Point);
    }

    public partial interface TransientGeometry
    {
        Point2d CreatePoint2d(double XCoord = 0, double YCoord = 0);
    }

    public enum CenterlineTypeEnum
    {
        kCenterlineTwoPoint = 49153,
        kCenterlineTwoLine = 49154,
        kCenterlineOffset = 49155,
        kBisectorCenterline,
        kWorkFeatureCenterlineType,
    }

    public enum CentermarkTypeEnum
    {
        kDrawingCurveCentermark = 49409,
        kGenericCentermark = 49410,
        kCentermarkAtCenterOfGravity,
        kCentermarkAtPunch,
        kWorkFeatureCentermarkType,
    }

    public partial interface Centerline
    {
        CenterlineTypeEnum CenterlineType { get; }
        ObjectCollection FitPoints { get; }
        void GetBisectorEntities(out GeometryIntent Entity1, out GeometryIntent Entity2);
        Point2d StartPoint { get; }
        Point2d EndPoint { get; }
        Sheet Parent { get; }
        object ModelWorkFeature { get; }
    }

    public partial interface Centermark
    {
        CentermarkTypeEnum CentermarkType { get; }
        object AttachedEntity { get; }
        Point2d Position { get; }
        Sheet Parent { get; }
        object ModelWorkFeature { get; }
    }

    public partial interface ConstraintLimits
    {
        bool MinimumEnabled { get; }
        Parameter Minimum { get; }
        bool MaximumEnabled { get; }
        Parameter Maximum { get; }
        bool RestingPositionEnabled { get; }
    }

    public partial interface MateConstraint
    {
        ConstraintLimits ConstraintLimits { get; }
        Parameter Offset { get; }
    }

    public partial interface FlushConstraint
    {
        ConstraintLimits ConstraintLimits { get; }
        Parameter Offset { get; }
    }

    public partial interface AngleConstraint
    {
        ConstraintLimits ConstraintLimits { get; }
        Parameter Angle { get; }
    }

    public partial interface InsertConstraint
    {
        ConstraintLimits ConstraintLimits { get; }
        Parameter Distance { get; }
    }

    public partial interface TangentConstraint
    {
        ConstraintLimits ConstraintLimits { get; }
        Parameter Offset { get; }
    }

    public enum AssemblyJointTypeEnum
    {
        kRigidJointType = 115457,
        kRotationalJointType = 115458,
        kSlideJointType = 115459,
        kCylindricalJointType = 115460,
        kPlanarJointType = 115461,
        kBallJointType = 115462,
    }

    public partial interface AssemblyJoint
    {
        AssemblyJointDefinition Definition { get; }
    }

    public partial interface AssemblyJointDefinition
    {
        AssemblyJointTypeEnum JointType { get; }
        object AngularPosition { get; }
        bool HasAngularPositionLimits { get; }
        object AngularPositionStartLimit { get; }
        object AngularPositionEndLimit { get; }
        object LinearPosition { get; }
        bool HasLinearPositionStartLimit { get; }
        object LinearPositionStartLimit { get; }
        bool HasLinearPositionEndLimit { get; }
        object LinearPositionEndLimit { get; }
        object Gap { get; }
    }

    public partial interface SheetMetalComponentDefinition
    {
        Parameter Thickness { get; }
        Parameter BendRadius { get; }
        Parameter BendReliefWidth { get; }
        Parameter BendReliefDepth { get; }
        Parameter CornerReliefSize { get; }
        Parameter MinimumRemnant { get; }
        Parameter TransitionRadius { get; }
        Parameter JacobiRadiusSize { get; }
        Parameter GapSize { get; }
    }

    public partial interface Parameters
    {
        ReferenceParameters ReferenceParameters { get; }
    }

    public partial interface ReferenceParameters : IEnumerable
    {
    }

    public partial interface _Document
    {
        object ActivatedObject { get; }
    }

    public partial interface PlanarSketch
    {
        object Parent { get; }
    }

    public partial interface Sketch3D
    {
        object Parent { get; }
    }
}
