/*
 * Wraps one native drawing view together with a CadDrawingView built for the parent sheet's CAD
 * sheet. Size, scale, spacing, centre, balloons and model-document members are all forwarded to
 * that CAD object. Each intent method builds a GeometryIntentHelper with a near point that
 * defaults to the sheet origin, then resolves it against the wrapped view. The overloads without a
 * component pass an empty component, and the OrDefault variants turn any exception into null.
 * SheetPoint and GetTextPlacementReference work out sheet positions directly, from the view's
 * bounds and from a resolved curve.
 */
using System;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Types;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedDrawingView : IManagedDrawingView, ICadDrawingView
    {
        private readonly DrawingView _drawingView;
        private readonly ManagedSheet _parentSheet;
        /// <summary>
        /// Created once per wrapper from the same native view; every forwarded size, scale and
        /// placement member reads and writes through it.
        /// </summary>
        private readonly CadDrawingView _cadDrawingView;
        /// <summary>
        /// Read from the central iLogic instance when the wrapper is constructed; the intent and
        /// text-placement methods use it to create transient geometry.
        /// </summary>
        private readonly InventorServer _server = iLogicCentral.Instance.InventorServerObject as InventorServer;

        internal ManagedDrawingView(DrawingView drawingView, ManagedSheet parentSheet)
        {
            _drawingView = drawingView;
            _parentSheet = parentSheet;
            _cadDrawingView = new CadDrawingView(drawingView, parentSheet.CadDrawingSheet);
        }

        public string Name => _drawingView.Name;

        public DrawingView NativeEntity => _drawingView;

        public GeometryIntent GetIntent(ComponentArgument component, string entityName, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
        {
            // Without a near point the helper gets (0, 0) in database units; a given point is
            // converted to database units first.
            var nearPointTarget = nearPoint?.Point.InDatabaseUnits ?? _server.TransientGeometry.CreatePoint2d(0, 0);
            var helper = new GeometryIntentHelper(_server, nameof(GetIntent), component, entityName, intent, nearPointTarget);
            Centermark centermark = null;
            return helper.GetGeometryIntent(_drawingView, null, true, ref centermark);
        }

        public GeometryIntent GetIntent(string entityName, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
            => GetIntent((ComponentArgument)string.Empty, entityName, intent, nearPoint);

        /// <summary>
        /// Every exception from GetIntent is caught and replaced by null, whatever its cause.
        /// </summary>
        public GeometryIntent GetIntentOrDefault(ComponentArgument component, string entityName, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
        {
            try
            {
                return GetIntent(component, entityName, intent, nearPoint);
            }
            catch
            {
                return null;
            }
        }

        public GeometryIntent GetIntentOrDefault(string entityName, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
            => GetIntentOrDefault((ComponentArgument)string.Empty, entityName, intent, nearPoint);

        public GeometryIntent GetFeatureFaceIntent(ComponentArgument component, string featureName, FaceIndexArgument faceIndex, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
        {
            var nearPointTarget = nearPoint?.Point.InDatabaseUnits ?? _server.TransientGeometry.CreatePoint2d(0, 0);
            // Same as GetPatternFaceIntent, except that the occurrence index is passed as null.
            var helper = new GeometryIntentHelper(_server, nameof(GetFeatureFaceIntent), component, featureName, (PatternFeatureIndexArgument)null, faceIndex, intent, nearPointTarget);
            Centermark centermark = null;
            return helper.GetGeometryIntent(_drawingView, null, true, ref centermark);
        }

        public GeometryIntent GetFeatureFaceIntent(string featureName, FaceIndexArgument faceIndex, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
            => GetFeatureFaceIntent((ComponentArgument)string.Empty, featureName, faceIndex, intent, nearPoint);

        public GeometryIntent GetPatternFaceIntent(ComponentArgument component, string featureName, PatternFeatureIndexArgument occurrenceIndex, FaceIndexArgument faceIndex, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
        {
            var nearPointTarget = nearPoint?.Point.InDatabaseUnits ?? _server.TransientGeometry.CreatePoint2d(0, 0);
            var helper = new GeometryIntentHelper(_server, nameof(GetPatternFaceIntent), component, featureName, occurrenceIndex, faceIndex, intent, nearPointTarget);
            Centermark centermark = null;
            return helper.GetGeometryIntent(_drawingView, null, true, ref centermark);
        }

        public GeometryIntent GetPatternFaceIntent(string featureName, PatternFeatureIndexArgument occurrenceIndex, FaceIndexArgument faceIndex, PointIntentEnum intent = default(PointIntentEnum), CurveChoiceSpec nearPoint = null)
            => GetPatternFaceIntent((ComponentArgument)string.Empty, featureName, occurrenceIndex, faceIndex, intent, nearPoint);

        /// <summary>
        /// Maps fractions of the view's extent to a sheet point: 0 gives the view's minimum edge,
        /// 0.5 its centre and 1 its maximum edge, and values outside 0..1 land outside the view.
        /// For a view centred at X = 10 with width 4, x = 0.25 gives 10 + 4 × (−0.25) = 9.
        /// </summary>
        public DocumentUnitsPoint2d SheetPoint(double x, double y)
        {
            var x_inches = _drawingView.Center.X + _drawingView.Width * (-0.5 + x);
            var y_inches = _drawingView.Center.Y + _drawingView.Height * (-0.5 + y);
            var point = iLogicCentral.Instance.InventorServerObject.TransientGeometry.CreatePoint2d(x_inches, y_inches);

            // A point is created at (0, 0) only to get a document-units wrapper; its database-unit
            // value is then replaced by the computed point.
            var dduPoint = _parentSheet.ParentDrawing.Geometry.Point2d(0, 0);
            dduPoint.InDatabaseUnits = point;
            return dduPoint;
        }

        /// <summary>
        /// Resolves the named entity, requires the result to be a drawing curve, and builds the
        /// reference from the curve's midpoint and a unit normal. Curves that are not lines or line
        /// segments throw InvalidOperationException.
        /// </summary>
        public LinearDimensionTextReference GetTextPlacementReference(ComponentArgument component, string entityName, double xDirection, double yDirection)
        {
            var intent = GetIntent(component, entityName);
            if (!(intent.Geometry is DrawingCurve drawingCurve))
                throw new ArgumentException("Intent not found");

            var point = drawingCurve.MidPoint;
            if (drawingCurve.CurveType == CurveTypeEnum.kLineCurve || drawingCurve.CurveType == CurveTypeEnum.kLineSegmentCurve)
            {
                var vector = drawingCurve.StartPoint.VectorTo(drawingCurve.EndPoint);
                // (Y, −X) turns the direction vector a quarter turn, and the dot product with
                // (xDirection, yDirection) then picks the side. Example: a segment from (0, 0) to
                // (2, 0) gives (0, −2), normalised to (0, −1); with direction (0, 1) the dot
                // product is −1, so the normal is flipped to (0, 1).
                var normal = _server.TransientGeometry.CreateVector2d(vector.Y, -vector.X);
                normal.Normalize();
                if (normal.X * xDirection + normal.Y * yDirection < 0)
                    normal.ScaleBy(-1);
                var unitVectorNormal = _server.TransientGeometry.CreateUnitVector2d(normal.X, normal.Y);
                return new LinearDimensionTextReference(point, unitVectorNormal);
            }
            throw new InvalidOperationException("cannot create a text placement reference.");
        }

        public double Height => _cadDrawingView.Height;

        public double Width => _cadDrawingView.Width;

        public double Scale
        {
            get => _cadDrawingView.Scale;
            set => _cadDrawingView.Scale = value;
        }

        public string ScaleString
        {
            get => _cadDrawingView.ScaleString;
            set => _cadDrawingView.ScaleString = value;
        }

        public double get_SpacingBetween(ICadDrawingView otherView) => _cadDrawingView.get_SpacingBetween(otherView);

        public double get_SpacingBetween(string otherViewName) => _cadDrawingView.get_SpacingBetween(otherViewName);

        public void SetCenter(double centerX, double centerY) => _cadDrawingView.SetCenter(centerX, centerY);

        public void SetSpacingToCorner(double distanceX, double distanceY, SheetCorner corner = SheetCorner.SheetBottomLeftCorner) => _cadDrawingView.SetSpacingToCorner(distanceX, distanceY, corner);

        public void set_SpacingBetween(ICadDrawingView otherView, double value) => _cadDrawingView.set_SpacingBetween(otherView, value);

        public void set_SpacingBetween(string otherViewName, double value) => _cadDrawingView.set_SpacingBetween(otherViewName, value);

        public Document ModelDocument => _cadDrawingView.ModelDocument;

        public Document ModelFactoryDocument => _cadDrawingView.ModelFactoryDocument;

        public ICadViewBalloons Balloons => _cadDrawingView.Balloons;

        /// <summary>
        /// Returns the same native view as NativeEntity.
        /// </summary>
        public DrawingView View => _drawingView;

        public DocumentUnitsPoint2d Center
        {
            get => _cadDrawingView.Center;
            set => _cadDrawingView.Center = value;
        }
    }
}
