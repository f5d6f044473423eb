/*
 * Wraps one affine transformation and applies it to map geometries by dispatching on their runtime
 * type. Points, lines and polygons go through their 2D counterparts and are rebuilt by
 * GeomFactory.Default. Multi-geometries and collections are rebuilt member by member, and unknown
 * geometries pass through unchanged. Static factories compose transformations for scaling, moving,
 * rotating, mirroring and placing relative to an insertion point. FeatureToFeature searches for a
 * transformation that maps one geometry onto another and accepts a candidate only if the result
 * matches within a tolerance. Orientations arrive as azimuths and are turned into math angles with
 * Conversion and a Math.PI / 2 offset.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Templates
{
    public class GeometryTransformation
    {
        /// <summary>
        /// Holds the instance passed to the constructor, without a copy. The getter hands out
        /// clones, but the mirror search below changes this field in place through CombineWith.
        /// </summary>
        private AffineTransformation transformation;

        public GeometryTransformation(AffineTransformation transformation)
        {
            this.transformation = transformation;
        }

        public AffineTransformation AffineTransformation
        {
            get
            {
                // A clone, so callers cannot change the transformation this instance applies.
                return transformation.Clone();
            }
        }

        /// <summary>
        /// SimpleGeometry is tested first, so single geometries never reach the multi or collection
        /// branches. A null input returns null instead of throwing.
        /// </summary>
        public Geometry Transform(Geometry geom)
        {
            if (geom == null)
                return null;

            if (geom is SimpleGeometry)
                return this.Transform((SimpleGeometry)geom);

            if (geom is MultiPoint)
                return this.Transform((MultiPoint)geom);

            if (geom is MultiLineString)
                return this.Transform((MultiLineString)geom);

            if (geom is MultiPolygon)
                return this.Transform((MultiPolygon)geom);

            if (geom is Collection)
                return this.Transform((Collection)geom);

            throw new NotImplementedException();	//should never be reached
        }

        /// <summary>
        /// A null argument matches no branch and reaches the exception below.
        /// </summary>
        public SimpleGeometry Transform(SimpleGeometry geom)
        {
            if (geom is Point)
            {
                return Transform((Point)geom);
            }
            if (geom is Polygon)
            {
                return Transform((Polygon)geom);
            }
            if (geom is LineString)
            {
                return Transform((LineString)geom);
            }
            if (geom is Unknown)
            {
                return Transform((Unknown)geom);
            }

            throw new NotImplementedException();	//should never be reached
        }

        public Point Transform(Point point)
        {
            Point2D p = point.ToPoint2D();

            p = this.transformation.Transform(p);

            // The result is a new geometry built from the transformed 2D point, not the input
            // instance.
            return GeomFactory.Default.BuildGeometry(p);
        }

        public LineString Transform(LineString ls)
        {
            Line2D l = ls.ToLine2D();

            l = this.transformation.Transform(l);

            return GeomFactory.Default.BuildGeometry(l);
        }

        public Polygon Transform(Polygon polygon)
        {
            Polygon2D p = polygon.ToPolygon2D();

            p = this.transformation.Transform(p);

            return GeomFactory.Default.BuildGeometry(p);
        }

        public Unknown Transform(Unknown unknown)
        {
            // Unknown geometries are returned as the same instance, untransformed.
            return unknown;
        }

        public MultiPoint Transform(MultiPoint multiPoint)
        {
            // Starts from a new, empty MultiPoint, so an empty input gives an empty result.
            MultiPoint map = new MultiPoint();

            foreach (Point p in multiPoint)
            {
                map.Add(Transform(p));
            }

            return map;
        }

        public MultiLineString Transform(MultiLineString multiLine)
        {
            MultiLineString map = new MultiLineString();

            foreach (LineString ls in multiLine)
            {
                map.Add(Transform(ls));
            }

            return map;
        }

        public MultiPolygon Transform(MultiPolygon multiPolygon)
        {
            MultiPolygon map = new MultiPolygon();

            foreach (Polygon polygon in multiPolygon)
            {
                map.Add(Transform(polygon));
            }

            return map;
        }

        public Collection Transform(Collection collection)
        {
            Collection map = new Collection();

            // Each member goes through the SimpleGeometry overload, so an Unknown member is kept
            // as it is while the others are transformed.
            foreach (SimpleGeometry geom in collection)
            {
                map.Add(Transform(geom));
            }

            return map;
        }

        /// <summary>
        /// Transforms the given orientation by the current transformation, which is usually a rotation.
        /// </summary>
        /// <param name="orientation">the azimuth orientation</param>
        /// <param name="angleUnit">the measuring unit of the azimuth orientation</param>
        /// <returns>the transformed azimuth angle, which will be in the same measuring unit as the input</returns>
        public double TransformOrientation(double orientation, MeasuringUnit angleUnit)
        {
            //transform orientation into mathematical model 
            double delta = Conversion.FromAzimuth(orientation, angleUnit, Math.PI / 2);

            //create some point on the arrow which represents the orientation 
            Vector2D a = new Vector2D(1, 0);    //arbitrary length, it's the direction which counts
            a.Direction = delta;

            Point2D o = Point2D.Origin;
            Point2D p = new Point2D(a.X, a.Y);

            // Transforming both the origin and the arrow tip makes the translation part cancel
            // out, so only rotation, scaling or mirroring changes the direction. For a pure move
            // by (5,3), o becomes (5,3) and p becomes (6,3), the difference is still (1,0), and
            // the orientation is unchanged.
            o = transformation.Transform(o);
            p = transformation.Transform(p);

            a = new Vector2D(o, p);

            delta = a.Direction;

            //transform back into azimuth
            return Conversion.ToAzimuth(delta, angleUnit, Math.PI / 2);
        }

        /// <summary>
        /// Writes back into the group the placement that results from combining oldTransformation
        /// with this one. It is the counterpart of FromFeatureGroup. The image of the origin gives
        /// the position. The image of the unit up vector gives the orientation as its angle from
        /// Up, the scale factor as its length, and the mirror flag from IsMirror. For a pure move
        /// by (10,5), the origin maps to (10,5) and (0,1) maps to (10,6), so the vector is (0,1),
        /// the angle is 0 and the scale is 1.
        /// </summary>
        public void RecalculateFeatureGroupValues(GeometryTransformation oldTransformation, Autodesk.Map.IM.Templates.Data.FeatureGroup group, MeasuringUnit angleUnit)
        {
            // Cloning first keeps oldTransformation unchanged when CombineWith modifies the
            // combined instance.
            AffineTransformation move = oldTransformation.transformation.Clone();
            move.CombineWith(this.transformation);

            Point2D newPosition = move.Transform(Point2D.Origin);
            Vector2D newVector = new Vector2D(newPosition, move.Transform(new Point2D(0, 1)));

            group.Geom = GeomFactory.Default.BuildGeometry(newPosition);
            group.Orientation = Conversion.ToAzimuth(Vector2D.Up.AngleTo(newVector), angleUnit, Math.PI / 2);
            group.ScaleFactor = newVector.Length;
            group.IsMirrored = move.IsMirror;
        }

        #region public static members

        /// <summary>
        /// Moves the point to the origin, scales there, and moves it back, so the given point stays
        /// fixed. For point (2,0) and factor 2, the coordinate (4,0) becomes (2,0), then (4,0),
        /// then (6,0).
        /// </summary>
        public static GeometryTransformation Scale(Point point, double scaleFactor)
        {
            Vector2D moveToOrigin = new Vector2D(point.ToPoint2D(), Point2D.Origin);
            AffineTransformation scale = AffineTransformation.CreateTranslation(moveToOrigin);
            scale.ScaleBy(scaleFactor);
            // Reverse flips the same vector object in place, so it can serve as the translation
            // back.
            moveToOrigin.Reverse();
            scale.TranslateBy(moveToOrigin);

            return new GeometryTransformation(scale);
        }

        public static GeometryTransformation Move(Vector2D vector)
        {
            AffineTransformation translation = AffineTransformation.CreateTranslation(vector);

            return new GeometryTransformation(translation);
        }

        /// <summary>
        /// Follows the same move-to-origin, rotate, move-back pattern as Scale, so the rotation
        /// pivots about the given point.
        /// </summary>
        public static GeometryTransformation Rotate(Point point, double alpha)
        {
            Vector2D moveToOrigin = new Vector2D(point.ToPoint2D(), Point2D.Origin);
            AffineTransformation rotate = AffineTransformation.CreateTranslation(moveToOrigin);
            rotate.RotateBy(alpha);
            moveToOrigin.Reverse();
            rotate.TranslateBy(moveToOrigin);

            return new GeometryTransformation(rotate);
        }

        [BlameCallerForException(typeof(PointsEqualException))]
        public static GeometryTransformation Mirror(Point p, Point q)
        {
            if (p == null)
                throw new ArgumentNullException("p");
            if (q == null)
                throw new ArgumentNullException("q");

            // The mirror axis is the infinite straight line through p and q, not the segment
            // between them.
            Straight2D mirror = new Straight2D(p.ToPoint2D(), q.ToPoint2D());
            AffineTransformation _mirror = AffineTransformation.CreateMirror(mirror);

            return new GeometryTransformation(_mirror);
        }

        /// <summary>
        /// Moves the insertion point to the origin and then undoes the orientation, which expresses
        /// feature geometry relative to its insertion point. ToFeatureGeometry is the inverse: it
        /// rotates by the orientation first and then moves from the origin to the point.
        /// </summary>
        public static GeometryTransformation ToRelativeGeometry(Point point, MathOrientation orientation)
        {
            Vector2D moveToOrigin = new Vector2D(point.ToPoint2D(), Point2D.Origin);
            AffineTransformation transform = AffineTransformation.CreateTranslation(moveToOrigin);
            transform.RotateBy(-orientation.Value);

            return new GeometryTransformation(transform);
        }

        /// <summary>
        /// The rotation comes before the translation, so relative geometry turns about the origin
        /// and is then placed at the point.
        /// </summary>
        public static GeometryTransformation ToFeatureGeometry(Point point, MathOrientation orientation)
        {
            Vector2D moveFromOrigin = new Vector2D(Point2D.Origin, point.ToPoint2D());
            AffineTransformation transform = AffineTransformation.CreateRotation(orientation.Value);
            transform.TranslateBy(moveFromOrigin);

            return new GeometryTransformation(transform);
        }

        /// <summary>
        /// Creates the <see cref="GeometryTransformation"/>, needed to transform the first <see cref="Feature"/>'s <see cref="Geometry"/> 
        /// onto the second <see cref="Feature"/>'s <see cref="Geometry"/>.
        /// <para>Requires a system wide angle <see cref="MeasuringUnit"/>.</para>
        /// </summary>
        /// <param name="featureFrom">the <see cref="Feature"/> to transform from</param>
        /// <param name="featureTo">the <see cref="Feature"/> to transform to</param>
        /// <param name="tolerance">the tolerance used for comparing geometric shape and distance</param>
        /// <returns>A <see cref="GeometryTransformation"/> or <b>null</b> if no transformation can be found</returns>
        /// <exception cref="Exception.MissingUnitException"></exception>
        public static GeometryTransformation FeatureToFeature(Feature featureFrom, Feature featureTo, double tolerance)
        {
            if (featureFrom == null || featureTo == null)
                return null;

            Geometry from = featureFrom.Geometry;
            Geometry to = featureTo.Geometry;
            // Orientations are used only when both features have the orientation attribute.
            // Otherwise both stay null, and point features then yield no transformation.
            Autodesk.Map.IM.Data.Attribute fromOrientationAttribute = featureFrom.Attributes[AttributeNames.ATTR_ORIENTATION];
            Autodesk.Map.IM.Data.Attribute toOrientationAttribute = featureTo.Attributes[AttributeNames.ATTR_ORIENTATION];

            double? fromOrientation = null;
            double? toOrientation = null;

            if (null != fromOrientationAttribute && null != toOrientationAttribute)
            {
                MeasuringUnit unit = featureFrom.FeatureClass.Connection.GetUnit(MeasuringUnitType.Angle);
                // A DBNull orientation counts as azimuth 0. The angle unit is taken from the first
                // feature's connection and is used for both features.
                fromOrientation = Conversion.FromAzimuth(fromOrientationAttribute.IsDBNull ? 0 : fromOrientationAttribute.ValueDouble, unit, Math.PI / 2);
                toOrientation = Conversion.FromAzimuth(toOrientationAttribute.IsDBNull ? 0 : toOrientationAttribute.ValueDouble, unit, Math.PI / 2);
            }

            return GeometryTransformation.FeatureToFeature(from, fromOrientation, to, toOrientation, tolerance);
        }

        /// <summary>
        /// Creates the <see cref="GeometryTransformation"/>, needed to transform the first geometry and orientation onto the second geometry and orientation.
        /// </summary>
        /// <param name="from">the <see cref="Geometry"/> to transform from</param>
        /// <param name="alphaFrom">the orientation to transform from</param>
        /// <param name="to">the <see cref="Geometry"/> to transform to</param>
        /// <param name="alphaTo">the orientation to transform to</param>
        /// <param name="tolerance">the tolerance used for comparing geometric shape and distance</param>
        /// <returns>A <see cref="GeometryTransformation"/> or <b>null</b> if no transformation can be found</returns>
        public static GeometryTransformation FeatureToFeature(Geometry from, double? alphaFrom, Geometry to, double? alphaTo, double tolerance)
        {
            // Geometry kinds other than matching point, polygon or line string pairs, such as a
            // point against a polygon, fall through to null.
            if (from == null || to == null)
                return null;

            // Two points fix only a translation, so an orientation for each point is needed to
            // find the rotation.
            if (from is Point && to is Point)
            {
                //if no orientation is given we cannot do anything
                if (alphaFrom == null || alphaTo == null)
                    return null;

                //the Point transformation case
                Point ptFrom = (Point)from;
                Point ptTo = (Point)to;

                return GetGeometryTransformation(ptFrom, alphaFrom.Value, ptTo, alphaTo.Value);
            }

            if (from is Polygon && to is Polygon)
            {
                return GetGeometryTransformation((Polygon)from, (Polygon)to, tolerance);
            }

            if (from is LineString && to is LineString)
            {
                return GetGeometryTransformation((LineString)from, (LineString)to, tolerance);
            }

            //no know transformation found
            return null;
        }

        public static GeometryTransformation FromFeatureGroup(Autodesk.Map.IM.Templates.Data.FeatureGroup group, MeasuringUnit angleUnit)
        {
            // All four stored values are required. If any one of them is missing, no
            // transformation is built.
            if (group.Geom == null || group.ScaleFactor == null || group.Orientation == null || group.IsMirrored == null)
                return null;

            Vector2D moveToPosition = new Vector2D(group.Geom.X, group.Geom.Y);
            double orientationInRadians = Conversion.FromAzimuth(group.Orientation.Value, angleUnit, Math.PI / 2);

            AffineTransformation transformation;

            // The optional mirror about the vertical axis through the origin comes first.
            // Rotation, scaling and the move to the group's position then follow, the same
            // components that RecalculateFeatureGroupValues reads back.
            if (group.IsMirrored.Value)
                transformation = AffineTransformation.CreateMirror(new Straight2D(Point2D.Origin, Vector2D.Up));
            else
                transformation = new AffineTransformation();

            transformation.RotateBy(orientationInRadians);
            transformation.ScaleBy(group.ScaleFactor.Value);
            transformation.TranslateBy(new Vector2D(group.Geom.X, group.Geom.Y));

            return new GeometryTransformation(transformation);
        }

        #endregion

        #region private static members

        /// <summary>
        /// Translates from onto to, then rotates about the target point by the angle difference, so
        /// direction alpha1 becomes alpha2. For from (0,0) with angle 0 and to (5,5) with angle
        /// π/2, the start lands on (5,5) and the pivot itself does not move during the rotation.
        /// </summary>
        private static GeometryTransformation GetGeometryTransformation(Point from, double alpha1, Point to, double alpha2)
        {
            Vector2D moveByDelta = new Vector2D(from.ToPoint2D(), to.ToPoint2D());
            AffineTransformation transform = AffineTransformation.CreateTranslation(moveByDelta);
            transform.RotateBy(to.ToPoint2D(), alpha2 - alpha1);

            return new GeometryTransformation(transform);
        }

        private static GeometryTransformation GetGeometryTransformation(LineString from, LineString to, double tolerance)
        {
            // A line needs at least one segment to give a start direction.
            if (from.Count < 2 || to.Count < 2)
                return null;

            //get the start points of the line
            Point sPointFirstLine = from.StartPoint;
            Point ePointSecondLine = to.StartPoint;

            //compute the difference in direction between the lines to get the angle
            double firstAngle = from.ToLine2D().StartSegment.VectorAt(0).Direction;
            double secondAngle = to.ToLine2D().StartSegment.VectorAt(0).Direction;

            GeometryTransformation transform;

            // The candidate is fitted only from the start points and first-segment directions. The
            // comparison below checks that the whole line matches within the tolerance.
            transform = GetGeometryTransformation(sPointFirstLine, firstAngle, ePointSecondLine, secondAngle);
            if (transform != null)
            {
                LineString tFrom = transform.Transform(from);
                if (to.Tolerance2DEquals(tFrom, tolerance))
                    return transform;

                //here we still might have a mirrored transformation
                GeometryTransformation mirrorFrom = Mirror(sPointFirstLine, new Point(sPointFirstLine.X, sPointFirstLine.Y + 1));

                LineString mLine = mirrorFrom.Transform(from);
                sPointFirstLine = mLine.StartPoint;
                firstAngle = mLine.ToLine2D().StartSegment.VectorAt(0).Direction;

                GeometryTransformation mTransform = GetGeometryTransformation(sPointFirstLine, firstAngle, ePointSecondLine, secondAngle);
                if (mTransform != null)
                {
                    // Folds the fitted transformation into mirrorFrom's own instance, so the
                    // returned object applies both the mirror and the fit.
                    mirrorFrom.transformation.CombineWith(mTransform.transformation);
                    tFrom = mirrorFrom.Transform(from);
                    if (to.Tolerance2DEquals(tFrom, tolerance))
                        return mirrorFrom;
                }
            }

            return null;
        }

        private static GeometryTransformation GetGeometryTransformation(Polygon from, Polygon to, double tolerance)
        {
            // The fit is found from the LineString built from each polygon. Holes are then checked
            // only when that fit succeeded, and a null fit is returned unchanged.
            LineString fromLine = new LineString(from);
            LineString toLine = new LineString(to);

            GeometryTransformation wholeTr = GetGeometryTransformation(fromLine, toLine, tolerance);
            if (wholeTr != null)
            {
                Polygon tFrom = wholeTr.Transform(from);
                // Holes are compared by count and then pairwise by index, so the same holes listed
                // in a different order do not match.
                if (tFrom.HolesCount != to.HolesCount)
                    return null;

                for (int i = 0; i < tFrom.HolesCount; i++)
                {
                    if (!tFrom.GetHoleAt(i).Tolerance2DEquals(to.GetHoleAt(i), tolerance))
                        return null;
                }
            }

            return wholeTr;
        }

        #endregion
    }
}
