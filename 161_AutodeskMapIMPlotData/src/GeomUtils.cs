using System;
using Autodesk.Map.IM.Data;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Templates;
namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Provides geometric utility methods
    /// </summary>
    /// 
    public sealed class GeomUtils
    {

        /// <summary>
        /// Makes a rotated clone of the polygon
        /// </summary>
        /// <param name="rotationPoint">The rotation center point; may be null to rotate around 0,0 global coordinates</param>
        /// <param name="polygon">The poygon to be rotated; must not be null</param>
        /// <param name="radiansCCW">the rotation in radian counter-clock wise - may be negative, or 0 to get a copy of the polygon</param>
        /// <returns>a (rotated) Clone of the input polygon</returns>
        /// <exception cref="ArgumentNullException"><paramref name="polygon"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="radiansCCW"/> is NaN or infinity</exception>
        public static Polygon Rotate(Point rotationPoint, Polygon polygon, double radiansCCW)
        {
            // Validation happens before any geometry work, so a bad angle never reaches the
            // transformation.
            if (null == polygon)
            {
                throw new ArgumentNullException("polygon");
            }
            if (Double.IsNaN(radiansCCW) || Double.IsInfinity(radiansCCW))
            {
                throw new ArgumentException("Parameter is not a valid double number", "radiansCCW");
            }
            // A null center falls back to the global origin rather than to the polygon's own
            // bounds.
            if (null == rotationPoint)
            {
                rotationPoint = new Point(0.0, 0.0, 0.0);
            }
            // Exact comparison with 0.0 is enough here, because any nonzero angle, however small,
            // still goes through the transformation.
            if (0.0 != radiansCCW)
            {
                GeometryTransformation rotation = GeometryTransformation.Rotate(rotationPoint, radiansCCW);
                return rotation.Transform(polygon);
            }
            // The zero-angle path still returns a new geometry built from a 2D copy, so callers
            // always get an object distinct from the input, and any Z values are dropped.
            return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(polygon.ToPolygon2D());
        }

        /// <summary>
        /// Works like <see cref="Rotate(Point,Polygon,double)"/> for a point
        /// </summary>
        /// <param name="rotationPoint">The rotation center point; may be null to rotate around 0,0 global coordinates</param>
        /// <param name="toRotate">the point to be rotated; must not be null</param>
        /// <param name="radiansCCW">the rotation in radian counter-clock wise - may be negative, or 0 to get a copy of the point</param>
        /// <returns>a (rotated) Clone of the input point</returns>
        /// <exception cref="ArgumentNullException"><paramref name="toRotate"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="radiansCCW"/> is NaN or infinity</exception>
        public static Point Rotate(Point rotationPoint, Point toRotate, double radiansCCW)
        {
            // Same guard order as the polygon overload: null check first, then angle validity,
            // then the default center.
            if (null == toRotate)
            {
                throw new ArgumentNullException("toRotate");
            }
            if (Double.IsNaN(radiansCCW) || Double.IsInfinity(radiansCCW))
            {
                throw new ArgumentException("Parameter is not a valid double number", "radiansCCW");
            }
            if (null == rotationPoint)
            {
                rotationPoint = new Point(0.0, 0.0, 0.0);
            }
            if (0.0 != radiansCCW)
            {
                GeometryTransformation rotation = GeometryTransformation.Rotate(rotationPoint, radiansCCW);
                return rotation.Transform(toRotate);
            }
            // As with the polygon overload, a zero angle yields a fresh 2D point rather than the
            // input instance.
            return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(toRotate.ToPoint2D());
        }

        /// <summary>
        /// Creates a rectangular polygon
        /// </summary>
        /// <param name="insertionPoint">The lower left corner</param>
        /// <param name="modelWidth">the width greater 0</param>
        /// <param name="modelHeight">The height greater 0</param>
        /// <returns>the new polygon</returns>
        /// <exception cref="ArgumentNullException"><paramref name="insertionPoint"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="modelWidth"/> or <paramref name="modelHeight"/> is smaller or equal 0 or not a valid double</exception>
        public static Polygon BuildPolygon(Point insertionPoint, double modelWidth, double modelHeight)
        {
            // Only the corner's X and Y are used; its Z is ignored.
            if (null == insertionPoint)
            {
                throw new ArgumentNullException("insertionPoint");
            }
            if (Double.IsNaN(modelWidth) || Double.IsInfinity(modelWidth) || modelWidth <= 0.0)
            {
                throw new ArgumentException("Parameter is not a valid double number greater than 0", "modelWidth");
            }
            if (Double.IsNaN(modelHeight) || Double.IsInfinity(modelHeight) || modelHeight <= 0.0)
            {
                throw new ArgumentException("Parameter is not a valid double number greater than 0", "modelHeight");
            }
            // Corners are derived from the lower left corner. For example, insertion (10,20) with
            // width 5 and height 3 gives the range X 10..15 and Y 20..23.
            double MinX = insertionPoint.X, MinY = insertionPoint.Y, MaxX = MinX + modelWidth, MaxY = MinY + modelHeight;
            // The ring runs counter-clockwise from the lower left corner and repeats the first
            // point at the end, so it closes.
            ICollection<LinePoint> outer = new List<LinePoint>();
            outer.Add(new LinePoint(MinX, MinY));
            outer.Add(new LinePoint(MaxX, MinY));
            outer.Add(new LinePoint(MaxX, MaxY));
            outer.Add(new LinePoint(MinX, MaxY));
            outer.Add(new LinePoint(MinX, MinY));
            return new Polygon(outer);

        }

        /// <summary>
        /// Prcreates to rotation transformation matrices for a given origin point and an orientation value
        /// </summary>
        /// <param name="origin">The origin to rotate around</param>
        /// <param name="orientation">The orientation in arbitraty angle unit</param>
        /// <param name="angleUnit">The unit of <paramref name="orientation"/></param>
        /// <param name="backRotation">An output parameter referencing the rotation back to horizontal (==[0°,[0.0]) if <paramref name="orientation"/> is [0°,[0.0], referenvce to null otherwise</param>
        /// <param name="forwardRotation">An output parameter referencing the rotation forward to <paramref name="orientation"/> if <paramref name="orientation"/> is [0°, [0.0], reference to null otherwise</param>
        /// <returns>True if the the matrices have been created, false otherwise</returns>
        public static bool CreateRotationMatrices(Autodesk.Map.IM.Graphic.Point origin, double orientation, MeasuringUnit angleUnit, out GeometryTransformation backRotation, out GeometryTransformation forwardRotation)
        {
            // Unlike the Rotate helpers, a null origin is rejected here rather than defaulted.
            if (null == origin)
            {
                throw new ArgumentNullException("origin");
            }
            if (Double.IsInfinity(orientation) || Double.IsNaN(orientation))
            {
                throw new ArgumentException("Parameter is not a valid double number", "orientation");
            }
            // A zero orientation needs no matrices, so both out values stay null and the method
            // returns false. Callers must check the return value before using either
            // transformation.
            bool needToRotate = !(0.0 == orientation);
            if (needToRotate)
            {
                // The orientation is converted from the caller's angle unit into the unit the
                // rotation transformation expects.
                double orientationRad = Conversion.FromUnitToUnit(orientation, angleUnit, MeasuringUnit.NumberPer360Deg);
                // The back rotation is the exact inverse of the forward rotation around the same
                // origin. Applying one and then the other restores the input.
                backRotation = GeometryTransformation.Rotate(origin, -orientationRad);
                forwardRotation = GeometryTransformation.Rotate(origin, orientationRad);
                return true;
            }
            backRotation = null;
            forwardRotation = null;
            return false;
        }

        /// <summary>
        /// Creates a polygon used as a reference for the maps positioned using the given instance of <see cref="IFixedPaperPositioning"/>
        /// </summary>
        /// <param name="positioningDef">The positioning definition. The parameter must not be null and valid</param>
        /// <param name="geometry">The reference geometry. The parameter must not be null</param>
        /// <param name="scale">the scale; must not be null and must be valid</param>
        /// <param name="modelWidth"> the model width; must not be NaN, infinity or 0.0</param>
        /// <param name="modelHeight">the model height; must not be NaN, infinity or 0.0 </param>
        /// <param name="modelUnit">The unit for input and output</param>
        /// <returns>A new polygon located around the bounds of geometry according to information from positioningDef </returns>
        /// <remarks>
        /// The return polygon if rotated by an angle of 0°
        /// </remarks>
        public static Polygon GetReferencePolygon(IFixedPaperPositioning positioningDef, Geometry geometry, Scale scale, double modelWidth, double modelHeight, MeasuringUnit modelUnit)
        {
            #region parameter checks
            if (null == positioningDef)
            {
                throw new ArgumentNullException("positioningDef");
            }
            if (!positioningDef.IsValid)
            {
                throw new ArgumentException("The IFixedPaperPositioning.IsValid must not be false", "positioningDef");
            }
            if (null == geometry)
            {
                throw new ArgumentNullException("geometry");
            }
            // scale is dereferenced without a null check, so a null scale surfaces as a
            // NullReferenceException rather than an ArgumentException.
            if (!scale.IsScaleValid)
            {
                throw new ArgumentException("Parameter needs to be a valid scale", "scale");
            }
            if (Double.IsNaN(modelWidth) || Double.IsInfinity(modelWidth) || modelWidth <= 0.0)
            {
                throw new ArgumentException("Parameter has to be a valid double number greater than 0", "modelWidth");
            }
            if (Double.IsNaN(modelHeight) || Double.IsInfinity(modelHeight) || modelHeight <= 0.0)
            {
                throw new ArgumentException("Parameter has to be a valid double number greater than 0", "modelHeight");
            }
            #endregion parameter checks
            #region calculate model offsets
            // Offsets are stored in paper units and converted to model length at the plot scale.
            double horiOffsetPaper = positioningDef.HorizontalOffset;
            double horiOffsetModel;
            // The magnitude is converted and the sign is then reapplied, because GetModelLength is
            // only ever called with a non-negative paper length here.
            if (0.0 == horiOffsetPaper)
            {
                horiOffsetModel = 0.0;
            }
            else if (horiOffsetPaper < 0.0)
            {
                // Example: an offset of -10 in OffsetUnit at 1:500 with a metre model unit gives
                // -5 when OffsetUnit is millimetres.
                horiOffsetModel = -1.0 * (scale.GetModelLength(-1.0 * horiOffsetPaper, positioningDef.OffsetUnit, modelUnit));
            }
            else
            {
                horiOffsetModel = scale.GetModelLength(horiOffsetPaper, positioningDef.OffsetUnit, modelUnit);
            }
            // The vertical offset follows the same sign handling as the horizontal one.
            double vertOffsetPaper = positioningDef.VerticalOffset;
            double vertOffsetModel;
            if (0.0 == vertOffsetPaper)
            {
                vertOffsetModel = 0.0;
            }
            else if (vertOffsetPaper < 0.0)
            {
                vertOffsetModel = -1.0 * (scale.GetModelLength(-1.0 * vertOffsetPaper, positioningDef.OffsetUnit, modelUnit));
            }
            else
            {
                vertOffsetModel = scale.GetModelLength(vertOffsetPaper, positioningDef.OffsetUnit, modelUnit);
            }
            #endregion

            // Positioning is computed against the axis-aligned bounds of the geometry, so a
            // rotated geometry is handled through its envelope.
            BoundingCube bounds = geometry.Bounds;
            if (null == bounds)
            {
                throw new ArgumentException("The parameter does not allow to calculate a valid bounding geometry", "geometry");
            }
            // Both coordinates start as NaN. An enum value not handled by the switches leaves NaN
            // in place, and BuildPolygon does not validate the corner coordinates.
            double minX = Double.NaN, minY = Double.NaN;
            switch (positioningDef.HorizontalPositioning)
            {
                case HorizontalPositioning.MinLeft:
                    // MinLeft places the rectangle's left edge at the geometry's left edge,
                    // shifted outward by the offset. Example: MinX 100 with a model offset of 5
                    // gives 95.
                    minX = bounds.MinX - horiOffsetModel;
                    break;
                case HorizontalPositioning.MaxRight:
                    // MaxRight aligns the right edge, so the width is subtracted to get back to
                    // the lower left corner.
                    minX = bounds.MaxX + horiOffsetModel - modelWidth;
                    break;
                case HorizontalPositioning.CenterX:
                    // CenterX centers the rectangle on the bounds center: half the width is taken
                    // off, and the offset is then applied.
                    minX = bounds.CenterPoint.X - horiOffsetModel - modelWidth / 2.0;
                    break;
            }
            switch (positioningDef.VerticalPositioning)
            {
                case VerticalPositioning.MinBottom:
                    // The vertical cases mirror the horizontal ones, using MinY, MaxY and the
                    // height.
                    minY = bounds.MinY - vertOffsetModel;
                    break;
                case VerticalPositioning.MaxTop:
                    minY = bounds.MaxY + vertOffsetModel - modelHeight;
                    break;
                case VerticalPositioning.CenterY:
                    minY = bounds.CenterPoint.Y - vertOffsetModel - modelHeight / 2.0;
                    break;
            }
            // The result is always unrotated. Any rotation has to be applied by the caller.
            return BuildPolygon(new Autodesk.Map.IM.Graphic.Point(minX, minY, 0.0), modelWidth, modelHeight);
        }

        /// <summary>
        /// Gets the insert point for positioning a map using the sepcified <see cref="IFixedPaperPositioning"/>. The point returned does not consider map rotation.
        /// </summary>
        /// <param name="positioningDef">the positioning section, must not be null and must be valid</param>
        /// <param name="geometry">the geometry to get the position for; must not be null</param>
        /// <param name="scale">the scale, must not be null and valid</param>
        /// <param name="referenceModelPolygon">the reference model polygon</param>
        /// <param name="modelUnit">the measuring unit used for model representation, usually the document base unit</param>
        /// <returns>The insert point for the center of the bounds of the newly created Map geometry</returns>
        public static Point GetPositioningInsertPoint(IFixedPaperPositioning positioningDef, Geometry geometry, Scale scale, Polygon referenceModelPolygon, MeasuringUnit modelUnit)
        {
            if (null == positioningDef)
            {
                throw new ArgumentNullException("positioningDef");
            }
            if (!positioningDef.IsValid)
            {
                throw new ArgumentException("The IFixedPaperPositioning.IsValid must not be false", "positioningDef");
            }
            if (null == geometry)
            {
                throw new ArgumentNullException("geometry");
            }
            if (null == referenceModelPolygon)
            {
                throw new ArgumentNullException("referenceModelPolygon");
            }
            // As in GetReferencePolygon, scale is used without a null check.
            if (!scale.IsScaleValid)
            {
                throw new ArgumentException("Parameter needs to be a valid scale", "scale");
            }
            #region calculate model offsets
            // The paper-to-model offset conversion is the same as in GetReferencePolygon.
            double horiOffsetPaper = positioningDef.HorizontalOffset;
            double horiOffsetModel;
            if (0.0 == horiOffsetPaper)
            {
                horiOffsetModel = 0.0;
            }
            else if (horiOffsetPaper < 0.0)
            {
                horiOffsetModel = -1.0 * (scale.GetModelLength(-1.0 * horiOffsetPaper, positioningDef.OffsetUnit, modelUnit));
            }
            else
            {
                horiOffsetModel = scale.GetModelLength(horiOffsetPaper, positioningDef.OffsetUnit, modelUnit);
            }
            double vertOffsetPaper = positioningDef.VerticalOffset;
            double vertOffsetModel;
            if (0.0 == vertOffsetPaper)
            {
                vertOffsetModel = 0.0;
            }
            else if (vertOffsetPaper < 0.0)
            {
                vertOffsetModel = -1.0 * (scale.GetModelLength(-1.0 * vertOffsetPaper, positioningDef.OffsetUnit, modelUnit));
            }
            else
            {
                vertOffsetModel = scale.GetModelLength(vertOffsetPaper, positioningDef.OffsetUnit, modelUnit);
            }
            #endregion
            // The geometry contributes only its width and height. Its own position plays no part
            // in the result.
            BoundingCube geomBounds = geometry.Bounds;
            if (null == geomBounds)
            {
                throw new ArgumentException("The parameter does not allow to calculate a valid bounding geometry", "geometry");
            }
            // The reference polygon is expected to be unrotated here, since only its axis-aligned
            // bounds are used.
            BoundingCube refBounds = referenceModelPolygon.Bounds;
            if (null == refBounds)
            {
                throw new ArgumentException("The parameter does not allow to calculate a valid bounding geometry", "referenceModelPolygon");
            }
            // NaN remains in place for any positioning value not covered by the switches below.
            double minX = Double.NaN, minY = Double.NaN;
            switch (positioningDef.HorizontalPositioning)
            {
                case HorizontalPositioning.MinLeft:
                    // Here the offset moves inward from the reference edge, the opposite direction
                    // to GetReferencePolygon. Example: ref MinX 0 with offset 5 gives 5.
                    minX = refBounds.MinX + horiOffsetModel;
                    break;
                case HorizontalPositioning.MaxRight:
                    // MaxRight keeps the geometry inside the right edge by taking off both the
                    // offset and the geometry width.
                    minX = refBounds.MaxX - horiOffsetModel - geomBounds.Width;
                    break;
                case HorizontalPositioning.CenterX:
                    // Centering uses the difference in widths. Example: ref width 100, geometry
                    // width 20 and ref MinX 0 give 40 plus the offset.
                    minX = refBounds.MinX + (refBounds.Width - geomBounds.Width) / 2.0 + horiOffsetModel;
                    break;
            }
            switch (positioningDef.VerticalPositioning)
            {
                case VerticalPositioning.MinBottom:
                    minY = refBounds.MinY + vertOffsetModel;
                    break;
                case VerticalPositioning.MaxTop:
                    // MaxTop mirrors MaxRight on the vertical axis.
                    minY = refBounds.MaxY - vertOffsetModel - geomBounds.Height;
                    break;
                case VerticalPositioning.CenterY:
                    minY = refBounds.MinY + (refBounds.Height - geomBounds.Height) / 2.0 + vertOffsetModel;
                    break;
            }
            // The returned point is the lower left corner computed above, even though the summary
            // speaks of the center.
            return new Point(minX, minY, 0.0);
        }

        /// <summary>
        /// Gets the insert point for positioning a map using the sepcified <see cref="IFixedPaperPositioning"/>. Uses map current rotation.
        /// </summary>
        /// <param name="plotBase">the plot base; may not be null</param>
        /// <param name="positioningDef">the positioning section, must not be null and must be valid</param>
        /// <returns>The insert point for the center of the bounds of the newly created Map geometry</returns>
        /// <exception cref="ArgumentNullException"><paramref name="positioningDef"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="positioningDef"/> is not valid</exception>
        /// <seealso cref="GetPositioningInsertPoint(Autodesk.Map.IM.Plot.Data.IPlotBase,Autodesk.Map.IM.Plot.Data.IFixedPaperPositioning,Autodesk.Map.IM.Graphic.Geometry)"/> 
        public static Point GetPositioningInsertPoint(IPlotBase plotBase, IFixedPaperPositioning positioningDef)
        {
            // A null geometry means the overload below substitutes a point, so only the reference
            // cover's bounds and the offsets decide the result.
            return GetPositioningInsertPoint(plotBase, positioningDef, null);
        }

        /// <summary>
        /// Gets the insert point for positioning a map using the sepcified <see cref="IFixedPaperPositioning"/> and the specified unrotated geometry (if any). Uses map current rotation.
        /// </summary>
        /// <param name="plotBase">the plot base; may not be null</param>
        /// <param name="positioningDef">the positioning section, must not be null and must be valid</param>
        /// <param name="unrotatedGeometry">the layout geometry to be positioned; may be null to use a dummy geometry (POINT(0.0 0.0))</param>
        /// <returns>The insert point for the center of the bounds of the newly created Map geometry</returns>
        /// <exception cref="ArgumentNullException"><paramref name="plotBase"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="positioningDef"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="positioningDef"/> is not valid</exception>
        public static Point GetPositioningInsertPoint(IPlotBase plotBase, IFixedPaperPositioning positioningDef, Geometry unrotatedGeometry)
        {
            if (null == plotBase)
            {
                throw new ArgumentNullException("plotBase");
            }
            if (null == positioningDef)
            {
                throw new ArgumentNullException("positioningDef");
            }
            // A point has zero width and height, so positioning reduces to placing a single corner
            // relative to the cover.
            if (null == unrotatedGeometry)
            {
                unrotatedGeometry = new Point(0.0, 0.0, 0.0);
            }
            IPlotConnection connection = plotBase.Connection;
            TBConnection database = connection.Connection;

            // The paper cover is taken in page orientation. For a rotated plot, it is brought into
            // the unrotated frame first so that its axis-aligned bounds match the paper edges.
            Polygon cover = plotBase.GetValidatedPaperCover();//we need also to inverse rotate plotBas.PlotCover
            {
                double mapRotationRad = plotBase.Rotation;
                bool rotate = 0.0 != mapRotationRad;
                if (rotate)
                {
                    // Passing true selects the transformation that undoes the plan rotation. The
                    // same method with false is used further down to redo it.
                    GeometryTransformation mapRotationTransformation = plotBase.GetPlanTransformationMatrix(true);
                    cover = mapRotationTransformation.Transform(cover);
                }
            }
            // Offsets are converted into the database length unit, which is the unit the cover
            // coordinates are in.
            MeasuringUnit modelUnit = database.GetUnit(MeasuringUnitType.Length);

            // The insert point is computed in the unrotated frame and only then rotated back into
            // the plan frame. Reordering these two steps would position the point against a skewed
            // envelope.
            Point insertPoint = GetPositioningInsertPoint(positioningDef, unrotatedGeometry, plotBase.PlotScale, cover, modelUnit);
            // Rotation is read from plotBase a second time, and this decides whether the point is
            // transformed back.
            bool applyRotation = 0.0 != plotBase.Rotation;
            if (applyRotation)
            {
                GeometryTransformation mapRotationTransformation = plotBase.GetPlanTransformationMatrix(false);
                return mapRotationTransformation.Transform(insertPoint);
            }
            return insertPoint;
        }

        /// <summary>
        /// Gets the dimension over the width and height of the plot model capturte visible in the plot area - what in world coordinates is the envelope spanned.
        /// </summary>
        /// <param name="plotMap">the plot map to compute the extents for; not null</param>
        /// <param name="plotModelWidth">an output parameter denoting the model coordinates width of the capture</param>
        /// <param name="plotModelHeight">an output parameter denoting the model coordinates height of the capture</param>
        /// <exception cref="ArgumentNullException"><paramref name="plotMap"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="plotMap"/> is <see cref="Autodesk.Map.IM.Plot.Data.IParent.Connection"/> is not valid anumberre</exception>
        /// <seealso cref="GetPlotCapturePaperExtents"/>
        public static void GetPlotCaptureExtents(IPlotMap plotMap, out double plotModelWidth, out double plotModelHeight)
        {
            if (null == plotMap)
            {
                throw new ArgumentNullException("plotMap");
            }
            // plotMap.Connection is dereferenced without a null check.
            if (!plotMap.Connection.Valid)
            {
                throw new ArgumentException("The plot connection has already been invalidated", "plotMap");
            }
            // The capture is taken as stored. For a rotated plot it has to be unrotated before its
            // bounds give the true width and height.
            Polygon returnPoly = plotMap.PlotCapture;
            IPlotBase parent = plotMap.Parent;
            double mapRotation = parent.Rotation;
            if (0.0 != mapRotation)
            {
                TBConnection dbase = plotMap.Connection.Connection;
                MeasuringUnit angleUnit = dbase.GetUnit(MeasuringUnitType.Angle);
                // The plot rotation is stored in the database angle unit and is converted before
                // use.
                double mapRotationRad = Conversion.FromUnitToUnit(mapRotation, angleUnit, MeasuringUnit.NumberPer360Deg);
                // The rotation is centered on the ring's first vertex. Since only the width and
                // height are read afterwards, the choice of center does not change the result.
                returnPoly = GeomUtils.Rotate((Point)((LineString)returnPoly)[0], returnPoly, -mapRotationRad);
            }
            // Width and height come from the envelope. With a rotation of 0, the stored capture's
            // envelope is used directly.
            BoundingCube bounds = returnPoly.Bounds;
            plotModelWidth = bounds.Width;
            plotModelHeight = bounds.Height;
        }

        /// <summary>
        /// Gets the dimension over the width and height of the plot capture as paper coordinates
        /// </summary>
        /// <param name="plotMap">the plot map to compute the extents for; not null</param>
        /// <param name="plotPaperWidth">an output parameter denoting the model coordinates width of the capture</param>
        /// <param name="plotPaperHeight">an output parameter denoting the model coordinates height of the capture</param>
        /// <exception cref="ArgumentNullException"><paramref name="plotMap"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="plotMap"/> is <see cref="IParent.Connection"/> is not valid anymore</exception>
        /// <seealso cref="GetPlotCaptureExtents"/>
        public static void GetPlotCapturePaperExtents(IPlotMap plotMap, out double plotPaperWidth, out double plotPaperHeight)
        {
            if (null == plotMap)
            {
                throw new ArgumentNullException("plotMap");
            }
            IPlotConnection connection = plotMap.Connection;
            // The connection is checked here as well as in GetPlotCaptureExtents, so an invalid
            // connection fails before any unit lookup.
            if (!connection.Valid)
            {
                throw new ArgumentException("The plot connection has already been invalidated", "plotMap");
            }
            double plotModelWidth, plotModelHeight;
            GetPlotCaptureExtents(plotMap, out plotModelWidth, out plotModelHeight);
            IPlotBase parent = plotMap.Parent;
            Scale mapScale = parent.PlotScale;
            MeasuringUnit modelUnit = connection.Connection.GetUnit(MeasuringUnitType.Length);
            // Model lengths in the database length unit are converted to paper millimetres at the
            // parent plot's scale. Example: 500 m at 1:5000 gives 100 mm.
            plotPaperWidth = mapScale.GetPaperLength(plotModelWidth, modelUnit, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.NumberOfMillimeter);
            plotPaperHeight = mapScale.GetPaperLength(plotModelHeight, modelUnit, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.NumberOfMillimeter);
        }

        /// <summary>
        /// Decreases the outer rectangle by the given diff distance
        /// </summary>
        /// <param name="outerRectangle">the outer, original rectangle; must not be null</param>
        /// <param name="diff">the diff distance by wich to decrease width and height of the rectangle by</param>
        /// <param name="diffRectangles">an optional array of length 4 where to put rectangles of difference between original and shrinked rectangle (order is left, right, bottom, top)</param>
        /// <returns>the clone of the outer rectangle decreased by the diff distance in all four directions</returns>
        public static Polygon ShrinkRectangle(Polygon outerRectangle, double diff, Polygon[] diffRectangles)
        {
            if (null == outerRectangle)
            {
                throw new ArgumentNullException("outerRectangle");
            }
            // Zero and negative values are rejected. Large values are not bounded, so a diff of
            // half the width or more produces a degenerate or inverted ring.
            if (diff <= 0.0)
            {
                throw new ArgumentOutOfRangeException("diff", "Parameter has to be greater than 0");
            }

            // The result is built from the axis-aligned bounds. A rotated input therefore shrinks
            // its envelope, not its own outline.
            BoundingCube bb = outerRectangle.Bounds;
            LineString ring = new LineString();
            // Each edge moves inward by diff. Example: bounds 0..100 × 0..50 with diff 5 give
            // 5..95 × 5..45.
            ring.Add(new LinePoint(bb.MinX + diff, bb.MinY + diff));
            ring.Add(new LinePoint(bb.MaxX - diff, bb.MinY + diff));
            ring.Add(new LinePoint(bb.MaxX - diff, bb.MaxY - diff));
            ring.Add(new LinePoint(bb.MinX + diff, bb.MaxY - diff));
            ring.Add(new LinePoint(bb.MinX + diff, bb.MinY + diff));
            Polygon inner = new Polygon(ring);

            // The strips are only filled when an array of exactly four slots is passed. Any other
            // length is silently ignored.
            if (null != diffRectangles && 4 == diffRectangles.Length)
            {
                // Slot 0 is the full-width bottom strip, running from MinY to MinY+diff.
                ring = new LineString();
                ring.Add(new LinePoint(bb.MinX, bb.MinY));
                ring.Add(new LinePoint(bb.MaxX, bb.MinY));
                ring.Add(new LinePoint(bb.MaxX, bb.MinY + diff));
                ring.Add(new LinePoint(bb.MinX, bb.MinY + diff));
                ring.Add(new LinePoint(bb.MinX, bb.MinY));
                diffRectangles[0] = new Polygon(ring);

                // Slot 1 is the right strip between the bottom and top strips, so it does not
                // overlap them.
                ring = new LineString();
                ring.Add(new LinePoint(bb.MaxX - diff, bb.MinY + diff));
                ring.Add(new LinePoint(bb.MaxX, bb.MinY + diff));
                ring.Add(new LinePoint(bb.MaxX, bb.MaxY - diff));
                ring.Add(new LinePoint(bb.MaxX - diff, bb.MaxY - diff));
                ring.Add(new LinePoint(bb.MaxX - diff, bb.MinY + diff));
                diffRectangles[1] = new Polygon(ring);

                // Slot 2 is the full-width top strip.
                ring = new LineString();
                ring.Add(new LinePoint(bb.MinX, bb.MaxY - diff));
                ring.Add(new LinePoint(bb.MaxX, bb.MaxY - diff));
                ring.Add(new LinePoint(bb.MaxX, bb.MaxY));
                ring.Add(new LinePoint(bb.MinX, bb.MaxY));
                ring.Add(new LinePoint(bb.MinX, bb.MaxY - diff));
                diffRectangles[2] = new Polygon(ring);

                // Slot 3 is the left strip between the bottom and top strips. Together with the
                // inner rectangle, the four strips tile the original bounds without overlap.
                ring = new LineString();
                ring.Add(new LinePoint(bb.MinX, bb.MinY + diff));
                ring.Add(new LinePoint(bb.MinX + diff, bb.MinY + diff));
                ring.Add(new LinePoint(bb.MinX + diff, bb.MaxY - diff));
                ring.Add(new LinePoint(bb.MinX, bb.MaxY - diff));
                ring.Add(new LinePoint(bb.MinX, bb.MinY + diff));
                diffRectangles[3] = new Polygon(ring);
            }
            return inner;
        }

        /// <summary>
        /// Gets the plot capture as world coordinates
        /// </summary>
        /// <param name="plotMap">The plotMap to calculate the world capture for</param>
        /// <param name="plotMapTargetLengthUnit">The target length unit to use for scaling (the projection unit may differ)</param>
        /// <returns>
        /// A polygonResembling the transformed paper capture if all the capture definitions are set, null otherwise
        /// </returns>
        /// <exception cref="ArgumentNullException">If the plotMap is null</exception>
        /// <exception cref="ArgumentException">If <paramref name="plotMapTargetLengthUnit"/> does not denote a valid length unit</exception>
        public static Polygon CalculateWorldCapture(IPlotMap plotMap, MeasuringUnit plotMapTargetLengthUnit)
        {
            if (null == plotMap)
            {
                throw new ArgumentNullException("plotMap");
            }
            // The unit has to be defined and of type Length. Angle or area units are rejected
            // before any computation.
            if (MeasuringUnit.Undefined == plotMapTargetLengthUnit || MeasuringUnitType.Length != UnitDefinitions.UnitDef(plotMapTargetLengthUnit).UnitType)
            {
                throw new ArgumentException(String.Format("Parameter does not denote a valid length unit type - value passed is [{0}]",
                    Enum.GetName(typeof(MeasuringUnit), plotMapTargetLengthUnit)), "plotMapTargetLengthUnit");
            }
            // All three capture parts have to be set. Otherwise the result is null rather than an
            // exception.
            if (!plotMap.IsCaptureDefined(CaptureDefinitions.Scale | CaptureDefinitions.WorldInsertionPoint | CaptureDefinitions.Rotation))
            {
                return null; //Leaving out PaperInsertionPoint here because we are not using it
            }

            Polygon plotCap = plotMap.PlotCapture;

            // Draw index 0 is the main map. Its stored capture is returned directly and is not
            // rebuilt from the scale.
            if (0 == plotMap.DrawIndex)
            {
                return plotCap;
            }
            //from here on we only handle overlay maps
            Autodesk.Map.IM.Graphic.Point worldCapt = plotMap.WorldCapture;
            double mapOrientationRad = plotMap.Orientation;
            Scale mapScale = plotMap.PlotMapScale;

            double plotModelWidth, plotModelHeight;
            // Despite the variable names, these receive paper extents in millimetres, which the
            // conversions below rely on.
            GetPlotCapturePaperExtents(plotMap, out plotModelWidth, out plotModelHeight);
            // A zero, negative or non-finite extent would make BuildPolygon throw, so null is
            // returned instead.
            if (Double.IsNaN(plotModelWidth) || Double.IsInfinity(plotModelWidth) || plotModelWidth <= 0.0
                || Double.IsNaN(plotModelHeight) || Double.IsInfinity(plotModelHeight) || plotModelHeight <= 0.0)
            {
                return null;
            }

            TBConnection database = plotMap.Connection.Connection;
            // Paper millimetres are scaled back to world length at this overlay map's own scale,
            // not at the parent plot scale.
            double mapCoveredWorldWidth = mapScale.GetModelLength(plotModelWidth, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.NumberOfMillimeter, plotMapTargetLengthUnit);
            double mapCoveredWorldHeight = mapScale.GetModelLength(plotModelHeight, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.NumberOfMillimeter, plotMapTargetLengthUnit);
            // The world insertion point becomes the lower left corner of the unrotated cover.
            Polygon worldCover = BuildPolygon(worldCapt, mapCoveredWorldWidth, mapCoveredWorldHeight);
            double mapOrientationAng = 0.0 == mapOrientationRad ? 0.0
                : Conversion.FromUnitToUnit(mapOrientationRad, database.GetUnit(MeasuringUnitType.Angle), MeasuringUnit.NumberPer360Deg);
            // The cover is rotated around its own insertion corner, so that corner stays fixed
            // while the rest turns by the map orientation.
            return Rotate(worldCapt, worldCover, mapOrientationAng);

        }
    }
}
