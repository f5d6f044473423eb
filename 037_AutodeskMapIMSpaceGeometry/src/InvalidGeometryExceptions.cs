using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry.Properties;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Raised when points that must be distinct are equal; its message comes from the localized
    /// resources, and throw sites cannot change it.
    /// </summary>
    [Serializable]
    public class PointsEqualException : InvalidGeometryException
    {
        internal PointsEqualException()
            : base(Resources.PointsAreEqual)
            {
            }

        protected PointsEqualException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Raised when points that must span a plane lie on one line; like the equal points case, its
    /// message is fixed to the localized resource.
    /// </summary>
    [Serializable]
    public class PointsCollinearException : InvalidGeometryException
    {
        internal PointsCollinearException()
            : base(Resources.PointsAreCollinear)
            {
            }

        protected PointsCollinearException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///     The exception that is thrown when polygon does not define valid geometry.
    /// </summary>
    [Serializable]
    public class Invalid3DGeometryException : Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException
    {
        /// <summary>
        /// This derives from the plane geometry InvalidGeometryException, not the space one in this
        /// namespace, so a handler catching SpaceGeometryException will not catch it.
        /// </summary>
        internal Invalid3DGeometryException()
            : this(Resources.Exception_PolygonGeometryIsInvalid)
        {
        }

        /// <summary>
        /// The message is supplied by the caller, which lets subclasses such as the polygon
        /// exception report a more specific reason than the default polygon text.
        /// </summary>
        internal Invalid3DGeometryException(string message)
            : base(message)
        {
        }

        protected Invalid3DGeometryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///     The exception that is thrown when the polygon is invalid.
    /// </summary>
    [Serializable]
    public class InvalidPolygon3DGeometryException : Invalid3DGeometryException
    {
        /// <summary>
        /// There is no default message here, so every throw site has to supply the text that
        /// explains why the polygon is invalid.
        /// </summary>
        internal InvalidPolygon3DGeometryException(string message)
            : base(message)
        {
            
        }
        protected InvalidPolygon3DGeometryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    ///     The exception that is thrown when a line is not closed.
    /// </summary>
    [Serializable]
    public class Line3DNotClosedException : SpaceGeometryException
    {
        /// <summary>
        /// The message is fixed to the localized resource, so it cannot name the line that failed
        /// to close.
        /// </summary>
        internal Line3DNotClosedException()
            : base(Resources.LineIsNotClosed)
            {
            }

        protected Line3DNotClosedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///     The exception that is thrown when the lines are not consecutive.
    /// </summary>
    [Serializable]
    public class Line3DsNotConsecutiveException : SpaceGeometryException
    {
        /// <summary>
        /// This is assigned only by the list constructor, so an instance restored through the
        /// serialization constructor leaves it null because the segments are not written to the
        /// stream.
        /// </summary>
        public System.Collections.Generic.ICollection<LineSegment3D> LineSegments { get; private set; }

        /// <summary>
        /// The parameterless form passes an empty array so the property is never null for
        /// exceptions created in code, and a catch handler can enumerate it without checking.
        /// </summary>
        internal Line3DsNotConsecutiveException() : this(new LineSegment3D[0])
        {}

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="lineSegments">Line segments.</param>
        internal Line3DsNotConsecutiveException(System.Collections.Generic.IList<LineSegment3D> lineSegments)
            : base(Resources.LinesAreNotConsecutive)
        {
            // A null list is rejected here so the property always holds a collection when the
            // exception comes from this constructor.
            if (lineSegments == null)
            {
                throw new ArgumentNullException("lineSegments");
            }
            // The caller's list is stored as given, so changes the caller makes to it later show
            // up through this property.
            LineSegments = lineSegments;
        }

        protected Line3DsNotConsecutiveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///     Exception that is thrown if plane transformation matrix cannot be calculated because Y axis
    ///     is too close to being parallel with X axis.
    ///     </summary>
    [Serializable]
    [Obsolete("This exception is no longer used, no need to catch it anymore.")]
    public class AxisXZNotVerticalException : SpaceGeometryException
    {
        internal AxisXZNotVerticalException()
            : base(Resources.AxisXZNotVertical)
        {
        }

        protected AxisXZNotVerticalException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///     Exception that is thrown if new plane transformation matrix cannot be calculated because XZ points 
    ///     overlapp each other. XZ are chosen such that X goes from starting point to last point of base curve (not inclusive), Z - all consecutive points until last.
    /// </summary>
    [Serializable]
    [Obsolete("This exception is no longer used, no need to catch it anymore.")]
    public class PointsOverlapException : SpaceGeometryException
    {
        internal PointsOverlapException()
            : base(Resources.PointsOnOneLine)
        {
        }

        protected PointsOverlapException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Obsolete and kept only so existing catch blocks and serialized data still bind to the type.
    /// </summary>
    [Serializable]
    [Obsolete("This exception is no longer used, no need to catch it anymore.")]
    public class GeometryNotOnPlaneException : SpaceGeometryException
    {
        internal GeometryNotOnPlaneException()
            : base(Resources.PointNotOnPlane)
        {
        }

        protected GeometryNotOnPlaneException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Unlike the other exceptions in this file, this one derives directly from
    /// IndustryModelException, so it does not report the Unsupported response from
    /// SpaceGeometryException.
    /// </summary>
    [Serializable]
    [Obsolete("This exception is no longer used, no need to catch it anymore.")]
    public class ClusteringException : IndustryModelException
    {
        public ClusteringException()
        {
        }

        public ClusteringException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The extra parameters are handed to the base exception together with the message and
        /// inner exception.
        /// </summary>
        public ClusteringException(string message, System.Exception innerException, params string[] parameters)
            : base(message, innerException, parameters)
        {
        }

        public ClusteringException(string message, params string[] parameters)
            : base(message, parameters)
        {
        }

        public ClusteringException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    ///     The exception ( thrown in ClusteringReadOperation) thrown in case input consists of any type of line segment
/// which does
    ///     not support index access or if input does not have consecutive line segments.
    /// </summary>
    [Serializable]
    [Obsolete("This exception is no longer used, no need to catch it anymore.")]
    public class NotSupportedLineSegmentException : SpaceGeometryException
    {
        /// <summary>
        /// This is the only exception here besides the polygon one that takes its message from the
        /// caller instead of the resources.
        /// </summary>
        internal NotSupportedLineSegmentException(string message)
            : base(message)
        {
        }

        protected NotSupportedLineSegmentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
