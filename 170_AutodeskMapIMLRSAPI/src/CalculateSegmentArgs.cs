/*
 * Event-argument types for segment calculations. Each type carries a shared Tags dictionary plus
 * the inputs for one kind of calculation: a tolerance, a 2D or 3D point with a base measure, or a
 * nullable length. Every subclass passes its tags up to CalculateSegmentArgs. All setters are
 * private, so the values are fixed once the constructor returns. The types that take a tolerance
 * reject a null one at construction with ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;
using SpaceGeometry = Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API
{
    public class CalculateSegmentArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot create the base type,
        /// only the subclasses with public constructors. The tags reference is stored as given,
        /// with no null check, so callers and handlers work on the same dictionary instance.
        /// </summary>
        internal CalculateSegmentArgs(IDictionary<string, object> tags)
        {
            Tags = tags;
        }

        public IDictionary<string, object> Tags { get; private set; }
    }

    public class CalculatePointVectorAtAbscissa2DArgs : CalculateSegmentArgs
    {
        public PlaneGeometry.Tolerance Tolerance { get; private set; }

        public CalculatePointVectorAtAbscissa2DArgs(IDictionary<string, object> tags, [NotNull] PlaneGeometry.Tolerance tolerance) : base (tags)
        {
            if (tolerance == null) throw new ArgumentNullException("tolerance");

            Tolerance = tolerance;
        }
    }

    public class CalculatePointVectorAtAbscissa3DArgs : CalculateSegmentArgs
    {
        public PlaneGeometry.Tolerance Tolerance { get; private set; }

        /// <summary>
        /// Like the 2D variant, this takes a PlaneGeometry.Tolerance. A null tolerance throws
        /// before Tolerance is assigned.
        /// </summary>
        public CalculatePointVectorAtAbscissa3DArgs(IDictionary<string, object> tags, [NotNull] PlaneGeometry.Tolerance tolerance) : base(tags)
        {
            if (tolerance == null) throw new ArgumentNullException("tolerance");

            Tolerance = tolerance;
        }
    }

    public class CalculatePointInfo2DArgs : CalculateSegmentArgs 
    {
        /// <summary>
        /// Only tolerance is null-checked here. The point is stored as passed, so Point can be
        /// null, and baseMeasure is taken as is.
        /// </summary>
        public CalculatePointInfo2DArgs(IDictionary<string, object> tags, PlaneGeometry.Point2D point, double baseMeasure, [NotNull]PlaneGeometry.Tolerance tolerance)
            : base(tags)
        {
            if (tolerance == null) { throw new ArgumentNullException("tolerance"); }

            Point = point;
            BaseMeasure = baseMeasure;
            Tolerance = tolerance;
        }

        public PlaneGeometry.Point2D Point { get; private set; }

        public double BaseMeasure { get; private set; }

        public PlaneGeometry.Tolerance Tolerance { get; private set; }
    }

    public class CalculatePointInfo3DArgs : CalculateSegmentArgs
    {
        /// <summary>
        /// The point here is a SpaceGeometry.Point3D, but the tolerance is still the plane
        /// tolerance type. Only the tolerance is validated.
        /// </summary>
        public CalculatePointInfo3DArgs(IDictionary<string, object> tags, SpaceGeometry.Point3D point, double baseMeasure, [NotNull]PlaneGeometry.Tolerance tolerance)
            : base(tags)
        {
            if (tolerance == null) { throw new ArgumentNullException("tolerance"); }

            Point = point;
            BaseMeasure = baseMeasure;
            Tolerance = tolerance;
        }

        public SpaceGeometry.Point3D Point { get; private set; }

        public double BaseMeasure { get; private set; }

        public PlaneGeometry.Tolerance Tolerance { get; private set; }
    }

    public class CalculateSegmentLengthArgs : CalculateSegmentArgs
    {
        /// <summary>
        /// The constructor is internal, and a null length is kept as null. The nullable Length lets
        /// a handler tell a missing length apart from a zero one.
        /// </summary>
        internal CalculateSegmentLengthArgs(IDictionary<string, object> tags, double? length) : base(tags)
        {
            Length = length;
        }

        public double? Length { get; private set; }
    }
}
