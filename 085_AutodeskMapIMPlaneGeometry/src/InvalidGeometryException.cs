/*
 * Exception types raised for invalid plane geometry; apart from the protected string constructor,
 * each takes its message from the Resources strings. PointsCollinearException and
 * PointsEqualException extend InvalidGeometryException and carry the offending points.
 * LinesNotConsecutiveException, LineNotClosedException and InternalTracingException derive
 * straight from PlaneGeometryException, so catching InvalidGeometryException does not catch them.
 * Every type keeps the protected SerializationInfo constructor used when a [Serializable]
 * exception is deserialized.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.PlaneGeometry.Properties;
using JetBrains.Annotations;

#pragma warning disable SA1402 // FileMayOnlyContainASingleClass

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// The exception that is thrown when the geometry is structurally invalid.
    /// E.g.: Self-intersection, fewer than 2 vertices.
    /// </summary>
    [Serializable]
    public class InvalidGeometryException : PlaneGeometryException
    {
        /// <summary>
        /// Supplies the generic invalid-geometry message through the string constructor.
        /// </summary>
        internal InvalidGeometryException() : this(Resources.GeometryIsInvalid)
        {
            /* Intentionally left empty */
        }

        /// <summary>
        /// Lets derived exceptions pass their own resource message; it can be called from this
        /// assembly and from subclasses.
        /// </summary>
        protected internal InvalidGeometryException(string message)
            : base(message)
        {
            /* Intentionally left empty */
        }

        protected InvalidGeometryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }

    /// <summary>
    /// The exception that is thrown when the geometry is structurally invalid.
    /// E.g.: Self-intersection, fewer than 2 vertices.
    /// </summary>
    [Serializable]
    public class InvalidPolygonGeometryException : InvalidGeometryException
    {
        /// <summary>
        /// Same base type, but with the polygon-specific message.
        /// </summary>
        internal InvalidPolygonGeometryException() : base(Resources.PolygonGeometryIsInvalid)
        {
            /* Intentionally left empty */
        }

        protected InvalidPolygonGeometryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }

    [Serializable]
    public class PointsCollinearException : InvalidGeometryException
    {
        /// <summary>
        /// Holds the list that was passed in, not a copy. The parameterless constructor supplies an
        /// empty array, so Points is not null after either constructor.
        /// </summary>
        [NotNull]
        public System.Collections.Generic.ICollection<Point2D> Points { get; set; }

        internal PointsCollinearException() : this(Array.Empty<Point2D>())
        {
            /* Intentionally left empty */
        }

        /// <summary>
        /// A null list throws ArgumentNullException rather than leaving Points null.
        /// </summary>
        internal PointsCollinearException([NotNull] System.Collections.Generic.IList<Point2D> points)
            : base(Resources.PointsAreCollinear)
        {
            this.Points = points ?? throw new ArgumentNullException(nameof(points));
        }

        protected PointsCollinearException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }

    [Serializable]
    public class PointsEqualException : InvalidGeometryException
    {
        /// <summary>
        /// The point involved; the parameterless constructor leaves it as default(Point2D).
        /// </summary>
        public Point2D Point { get; set; }

        internal PointsEqualException() : this(default)
        {
            /* Intentionally left empty */
        }

        internal PointsEqualException(Point2D point) : base(Resources.PointsAreEqual)
        {
            this.Point = point;
        }

        protected PointsEqualException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }

    [Serializable]
    public class LinesNotConsecutiveException : PlaneGeometryException
    {
        [NotNull]
        public System.Collections.Generic.ICollection<LineSegment2D> Lines { get; set; }

        /// <summary>
        /// Unlike the other types here, these constructors are public; the parameterless one stores
        /// an empty array.
        /// </summary>
        public LinesNotConsecutiveException() : this(Array.Empty<LineSegment2D>())
        {
            /* Intentionally left empty */
        }

        public LinesNotConsecutiveException([NotNull] System.Collections.Generic.IList<LineSegment2D> lines)
            : base(Resources.LinesNotConsecutive)
        {
            // A null list throws, which keeps Lines non-null after construction; the caller's list
            // is stored as given.
            this.Lines = lines ?? throw new ArgumentNullException(nameof(lines));
        }

        protected LinesNotConsecutiveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }

    [Serializable]
    public class LineNotClosedException : PlaneGeometryException
    {
        public Point2D Point { get; set; }

        internal LineNotClosedException() : this(default)
        {
            /* Intentionally left empty */
        }

        /// <summary>
        /// The point involved; it is default(Point2D) when the exception is built without one.
        /// </summary>
        internal LineNotClosedException(Point2D point) : base(Resources.LineNotClosed)
        {
            this.Point = point;
        }

        protected LineNotClosedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }

    [Serializable]
    public class InternalTracingException : PlaneGeometryException
    {
        /// <summary>
        /// Carries only the resource message; no extra state is attached.
        /// </summary>
        internal InternalTracingException() : base(Resources.InternalTracingError)
        {
            /* Intentionally left empty */
        }

        protected InternalTracingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            /* Intentionally left empty */
        }
    }
}
