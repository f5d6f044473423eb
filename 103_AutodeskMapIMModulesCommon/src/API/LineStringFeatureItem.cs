using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using SysMath = global::System.Math;
using DataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Shows both endpoints, the length computed from the geometry (not the stored LENGTH
    /// attribute) and the feature id while debugging.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, Start: {End.X}/{End.Y}/{End.Z}, CalculatedLength: {Geometry.Length}, Fid = {FID}")]
    public abstract class LineStringFeatureItem : GeometryFeatureItem, ILineStringFeatureItem
    {
        #region Constants

        /// <summary>
        /// Name of the feature attribute that backs Length.
        /// </summary>
        public const string ATTRIBUTE_LENGTH = "LENGTH";

        #endregion

        #region Cnstr/Dstr

        protected LineStringFeatureItem([NotNull] Feature feature)
            : base(feature)
        {
        }
        #endregion

        #region ILineStringFeatureItem Members

        /// <summary>
        /// Gets or sets the length attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LENGTH)]
        public double? Length
        {
            get
            {
                // A database NULL in the attribute becomes a null Length rather than zero.
                DataAttribute da = Feature.Attributes.Get(ATTRIBUTE_LENGTH);
                if (da.IsDBNull == true) return null;
                // Read as a double so any fractional part of the stored length is kept.
                return da.ValueDouble;
            }
            set
            {
                // Assigning null writes DBNull so the attribute is stored empty rather than as
                // zero.
                DataAttribute da = Feature.Attributes.Get(ATTRIBUTE_LENGTH);
                if (value == null)
                    da.Value = DBNull.Value;
                else
                    da.Value = value;
            }
        }

        /// <summary>
        /// Gets the start point of the line string
        /// </summary>
        [CanBeNull]
        public virtual Point Start => Geometry?.StartPoint;

        /// <summary>
        /// Gets the end point of the line string
        /// </summary>
        [CanBeNull]
        public virtual Point End => Geometry?.EndPoint;

        /// <summary>
        /// gets or sets if the geometry used has to be reversed.
        /// This is required if used with a ILineStringFeatureCollection.
        /// </summary>
        public virtual bool UseReverse { get; set; }

        /// <summary>
        /// Gets or sets the line string geometry
        /// </summary>
        [CanBeNull]
        public new virtual LineString Geometry
        {
            // The base geometry is cast on read; anything other than a LineString throws
            // InvalidCastException.
            get { return (LineString)base.Geometry; }
            set { base.Geometry = value; }
        }

        /// <summary>
        /// Explicit interface member so callers typed as IGeometryFeatureItem still get and set
        /// through the LineString-typed property.
        /// </summary>
        [CanBeNull]
        Graphic.Geometry IGeometryFeatureItem.Geometry
        {
            get { return Geometry; }
            // Setting a non-LineString geometry through the interface throws InvalidCastException.
            set { Geometry = (LineString)value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Determines whether the fiven point is located on the geometry of the current instance.
        /// </summary>
        /// <param name="pointFeatureItem">The point.</param>
        /// <param name="includeEndPoints">if set to <c>true</c> [include end points].</param>
        /// <returns>
        ///   <c>true</c> if the fiven point is located on the geometry of the current instance; otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="pointFeatureItem"/> == null.</exception>
        public virtual bool IsPointOnLine([NotNull]IPointFeatureItem pointFeatureItem, bool includeEndPoints)
        {
            if (pointFeatureItem == null) throw new ArgumentNullException(nameof(pointFeatureItem));

            // Both geometries are loaded before HasGeometry is checked, because that check relies
            // on the loaded state.
            LoadGeometry();
            pointFeatureItem.LoadGeometry();
            if ((pointFeatureItem.HasGeometry == false) || (HasGeometry == false)) return false;
            // The smaller dimension count wins, so a 2D point against a 3D line is tested in the
            // plane and Z is ignored.
            int dimensions = SysMath.Min(Dimensions, pointFeatureItem.Dimensions);
            // The tighter of the two SDO tolerances is used, so a match must hold for both
            // features.
            double tolerance = SysMath.Min(Tolerance, pointFeatureItem.Tolerance);
            var planeTolerance = PlaneGeometry.Tolerance.CreateFromSDOTolerance(tolerance);
            return IsPointOnLine(
                pointFeatureItem.Geometry,
                Geometry,
                planeTolerance,
                dimensions,
                includeEndPoints);
        }

        /// <summary>
        /// Determines whether the fiven point is located on the geometry of the current instance.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="dimensions">The dimensions.</param>
        /// <param name="includeEndPoints">if set to <c>true</c> [include end points].</param>
        /// <returns>
        ///   <c>true</c> if the fiven point is located on the geometry of the current instance; otherwise <c>false</c>.
        /// </returns>
        public virtual bool IsPointOnLine([NotNull]Point point, [NotNull]PlaneGeometry.Tolerance tolerance, double dimensions, bool includeEndPoints)
        {
            // Returns false rather than throwing when this feature has no geometry after loading.
            LoadGeometry();
            if (HasGeometry == false) return false;
            return IsPointOnLine(point, Geometry, tolerance, dimensions, includeEndPoints);
        }

        /// <summary>
        /// Determines whether the fiven point is located on the given LineString.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="lineString">The line string.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="dimensions">The dimensions.</param>
        /// <param name="includeEndPoints">if set to <c>true</c> [include end points].</param>
        /// <returns>
        ///   <c>true</c> if the fiven point is located on the given LineString; otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// lineString
        /// or
        /// point
        /// or
        /// tolerance
        /// </exception>
        public static bool IsPointOnLine([NotNull]Point point, [NotNull]LineString lineString, [NotNull]PlaneGeometry.Tolerance tolerance, double dimensions, bool includeEndPoints)
        {
            if (lineString == null) throw new ArgumentNullException(nameof(lineString));
            if (point == null) throw new ArgumentNullException(nameof(point));
            if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
            // Any dimension value other than exactly 2 takes the 3D branch.
            if (dimensions == 2D)
            {
                Line2D line = lineString.ToLine2D();
                Point2D p = point.ToPoint2D();

                // Excluding endpoints means a point on the start or end within tolerance counts as
                // not on the line, even though it lies on it.
                if (!includeEndPoints)
                {
                    if (line.Start.Equals(p, tolerance) ||
                        line.End.Equals(p, tolerance))
                    {
                        return false;
                    }
                }

                // The point is on the line when its projection onto the line coincides with it
                // within tolerance, i.e. its distance to the line is at most the tolerance.
                Point2D closest = line.CalculateClosestPoint(p);
                return closest.Equals(p, tolerance);
            }
            else
            {
                Line3D line = lineString.ToLine3D();
                Point3D p = point.ToPoint3D();

                if (!includeEndPoints)
                {
                    if (line.Start.Equals(p, tolerance) ||
                        line.End.Equals(p, tolerance))
                    {
                        return false;
                    }
                }

                // Same projection test as in 2D, with Z taken into account.
                Point3D closest = line.CalculateClosestPoint(p);
                return closest.Equals(p, tolerance);
            }
        }

        #endregion
    }
}
