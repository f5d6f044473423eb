/*
 * Exception types for LRS API errors, all derived from LRSApiException. Most subclasses build
 * their message from resource formatters, passing in the segment ID, measures or point
 * coordinates. They keep the offending segment, chain or values as properties so a handler can
 * inspect them.
 */
using System;
using System.Runtime.Serialization;
using IM = Autodesk.Map.IM;
using Props = Autodesk.Map.IM.LRS.API.Properties;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;
using Graphic = Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Base of all LRS API errors. The response is fixed to AbortAction whatever the subclass
    /// is.
    /// </summary>
    [Serializable]
    public abstract class LRSApiException : Exception.IndustryModelException
    {
        protected override IM.Exception.Response? FixedResponse => Exception.Response.AbortAction;

        public LRSApiException()
        {
        }

        public LRSApiException([NotNull]string message) : base(message)
        {
        }

        /// <summary>
        /// The extra string parameters are forwarded to the base constructor together with the
        /// message.
        /// </summary>
        public LRSApiException([NotNull]string message, [NotNull]params string[] parameters) : base(message, parameters)
        {
        }

        public LRSApiException([NotNull]string message, [CanBeNull]System.Exception innerException)
            : base(message, innerException)
        {
        }

        public LRSApiException([NotNull] string message, [CanBeNull] System.Exception innerException, [NotNull]params string[] parameters)
            : base(message, innerException, parameters)
        {
        }

        /// <summary>
        /// The serialization constructor is protected, so only subclasses can chain to it when
        /// deserializing.
        /// </summary>
        protected LRSApiException([NotNull]SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class MeasureNotValidException : LRSApiException
    {
        public MeasureNotValidException([NotNull]string message)
            : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor that restores only the state held by the base classes.
        /// </summary>
        public MeasureNotValidException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class SegmentLengthNotDefinedException : LRSApiException
    {
        public ISegmentInfo Segment { get; private set; }

        /// <summary>
        /// segment.ID is read while building the base message. A null segment therefore throws
        /// NullReferenceException before Segment is assigned.
        /// </summary>
        public SegmentLengthNotDefinedException(ISegmentInfo segment) : 
            base(Autodesk.Map.IM.LRS.API.Properties.Resources.Exception_SegmentLengthNotDefined(segment.ID))
        {
            Segment = segment;
        }
    }

    [Serializable]
    public class SegmentMeasureNotDefinedException : LRSApiException
    {
        public ISegmentInfo Segment { get; private set; }

        public SegmentMeasureNotDefinedException(ISegmentInfo segment) : 
            base(Autodesk.Map.IM.LRS.API.Properties.Resources.Exception_SegmentMeasureNotDefined(segment.ID))
        {
            Segment = segment;
        }
    }

    [Serializable]
    public class SegmentHasNoGeometryException : LRSApiException
    {
        public ISegmentInfo Segment { get; private set; }

        public SegmentHasNoGeometryException(ISegmentInfo segment) :
            base(Autodesk.Map.IM.LRS.API.Properties.Resources.Exception_TheSegmentHasNoGeometry(segment.ID))
        {
            Segment = segment;
        }
    }

    [Serializable]
    public class FailedToGetMeasureOffsetWithPointException : LRSApiException
    {
        public ISegmentInfo Segment { get; private set; }
        public Graphic.Point Point { get; private set; }
        public double Measure { get; private set; }
        public double Offset { get; private set; }

        /// <summary>
        /// The message is built from the point's X, Y and Z and the segment ID, so a null point or
        /// segment throws before the properties are set.
        /// </summary>
        public FailedToGetMeasureOffsetWithPointException(ISegmentInfo segment, Graphic.Point point) :
            base(Autodesk.Map.IM.LRS.API.Properties.Resources.Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment(point.X, point.Y, point.Z, segment.ID))
        {
            this.Segment = segment;
            this.Point = point;
        }
    }

    [Serializable]
    public class SegmentMeasureIsNotContinuousException : LRSApiException
    {
        public ISegmentInfo Segment { get; private set; }

        public SegmentMeasureIsNotContinuousException(ISegmentInfo segment):
            base(Autodesk.Map.IM.LRS.API.Properties.Resources.Exception_SegmentsMeasureAreNotContinuous(segment.ID))
        {
            Segment = segment;
        }
    }

    [Serializable]
    public class LRSMeasureOverlapException : LRSApiException
    {
        /// <summary>
        /// Chains to the parameterless base constructor, so no message text is supplied. Both
        /// overlapping chains are required and are kept for the handler.
        /// </summary>
        public LRSMeasureOverlapException([NotNull]ConsecutiveLineSegments<ISegment> firstSegments, 
            [NotNull]ConsecutiveLineSegments<ISegment> secondSegments)
        {
            if (firstSegments == null)
            {
                throw new ArgumentNullException("firstSegments");
            }
            if (secondSegments == null)
            {
                throw new ArgumentNullException("secondSegments");
            }

            FirstSegments = firstSegments;
            SecondSegments = secondSegments;
        }

        public ConsecutiveLineSegments<ISegment> FirstSegments { get; private set; }

        public ConsecutiveLineSegments<ISegment> SecondSegments { get; private set; }
    }

    [Serializable]
    public class LRSMissingMeasureException : LRSApiException
    {
        /// <summary>
        /// Segments is not null-checked and has a public setter, so a handler can replace the chain
        /// it holds.
        /// </summary>
        public LRSMissingMeasureException(ConsecutiveLineSegments<ISegment> segments) :
            base(Properties.Resources.Exception_LRSMissingMeasureException_LRSMissingMeasureException_Segments_have_no_measure_defined)
        {
            Segments = segments;
        }

        public ConsecutiveLineSegments<ISegment> Segments { get; set; }
    }

    public class LrsFailedToCalculatePointException : LRSApiException 
    {
        public ISegment Segment { get; set; }
        public double Measure { get; set; }
        public double Offset { get; set; }

        /// <summary>
        /// The measure and offset are passed both to the message formatter and to the properties,
        /// and the segment goes only to the property.
        /// </summary>
        public LrsFailedToCalculatePointException(ISegment segment, double measure, double offset) : 
            base(Properties.Resources.Exception_LrsFailedToCalculatePointException_MeasureAndOffset(measure, offset))
        {
            Segment = segment;
            Measure = measure;
            Offset = offset;
        }
    }

    [Serializable]
    public class LrsInvalidOperationException : LRSApiException
    {
        /// <summary>
        /// The message is passed through unchanged, with no resource lookup.
        /// </summary>
        public LrsInvalidOperationException(string message)
            : base(message)
        {
        }
    }
}
