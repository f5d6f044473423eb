using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// A point with measure, direction and offset information.
    /// </summary>
    [DebuggerDisplay("{ID}, Measure: {Measure}, Offset: {Offset}, Orientation: {Orientation.Value}, {" +
                     nameof(Behavior) + "}, {" + nameof(OrientationBehavior) + "}")]
    public class PointAsset : IPointAsset
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointAsset"/> class being an identical copy of a given point information.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="geometry">The geometry of the point asset.</param>
        /// <param name="pointInfo">The point information.</param>
        public PointAsset(long id, [CanBeNull] Point geometry, [NotNull] IPointInfo pointInfo)
        {
            if (pointInfo == null)
            {
                throw new ArgumentNullException(nameof(pointInfo));
            }

            // The ID is fixed here and has no public setter, so it always matches the row this
            // asset was built for.
            ID = id;
            this.geometry = geometry;

            // The backing fields are written directly so that building a copy leaves
            // MeasureUpdated and GeometryUpdated false.
            this.orientation = pointInfo.Orientation;
            measure = pointInfo.Measure;
            offset = pointInfo.Offset;
            Direction = pointInfo.Direction;

            // New assets start as Normal and flip orientation only when the offset is on the left;
            // callers change these afterwards if needed.
            Behavior = LrsBehavior.Normal;
            OrientationBehavior = LrsOrientationBehavior.ChangeIfOffsetLeft;
        }

        /// <summary>
        /// Gets or sets the measure (large) value.
        /// </summary>
        [NotNull]
        public DoubleWithTolerance Measure
        {
            get => measure;
            set
            {
                // Only the number is taken from the incoming value; the tolerance set at
                // construction is kept, so assigning a value with another tolerance never changes
                // it.
                measure = new DoubleWithTolerance(value.Value, measure.Tolerance);
                // The flag is set even when the new value equals the old one, and nothing in this
                // class clears it.
                MeasureUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the offset (small) value.
        /// </summary>
        [NotNull]
        public DoubleWithTolerance Offset
        {
            get => offset;
            set
            {
                // As with Measure, the existing tolerance is kept, but no update flag is set for
                // an offset change.
                offset = new DoubleWithTolerance(value.Value, offset.Tolerance);
            }
        }

        /// <summary>
        /// Gets or sets the direction (sequence) of this point asset within the path.
        /// </summary>
        /// <remarks>
        /// <see langword="null"/> if a direction is undefined.
        /// </remarks>
        public MathOrientation? Direction { get; set; }

        /// <summary>
        /// Gets the ID of the asset (an ID of row in the asset table).
        /// </summary>
        public long ID { get; private set; }

        /// <summary>
        /// Gets or sets the geometry.
        /// </summary>
        public Autodesk.Map.IM.Graphic.Point Geometry
        {
            get => geometry;
            set
            {
                // Null is accepted here, matching the constructor, which also allows a null
                // geometry.
                geometry = value;
                GeometryUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the geometry.
        /// </summary>
        Geometry IAsset.Geometry
        {
            get => Geometry;
            // Any geometry that is not a Point throws InvalidCastException; null passes through
            // the cast.
            set => Geometry = (Autodesk.Map.IM.Graphic.Point)value;
        }

        /// <summary>
        /// Gets or sets the value indicating whether a <see cref="Geometry"/> property has been updated.
        /// </summary>
        public bool GeometryUpdated { get; set; }

        /// <summary>
        /// Gets or sets the orientation of this point asset within the path.
        /// </summary>
        public MathOrientation Orientation
        {
            get => orientation;
            set
            {
                // Changing the facing counts as a geometry change, so GeometryUpdated also covers
                // Orientation.
                orientation = value;
                GeometryUpdated = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a <see cref="Measure"/> property has been updated.
        /// </summary>
        public bool MeasureUpdated { get; private set; }

        /// <summary>
        /// Gets or sets the behavior with respect to the associated linear reference system.
        /// </summary>
        public LrsBehavior Behavior { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether and to which side is point orientation changed according to LRS
        /// if offset is on the left.
        /// </summary>
        public LrsOrientationBehavior OrientationBehavior { get; set; }

        /// <summary>
        /// Gets a key-value dictionary of arbitrary values that are returned within a <see cref="PointLocation" />.
        /// </summary>
        public IDictionary<string, object> Tags => tags;

        /// <summary>
        /// The dictionary is created once and never replaced, so callers add and remove entries
        /// through Tags instead of assigning a new one.
        /// </summary>
        private readonly IDictionary<string, object> tags = new Dictionary<string, object>();

        private DoubleWithTolerance measure;

        private DoubleWithTolerance offset;

        private Autodesk.Map.IM.Graphic.Point geometry;

        private MathOrientation orientation;
    }
}
