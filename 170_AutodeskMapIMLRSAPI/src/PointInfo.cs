/*
 * Immutable value that places a position by measure, offset and tangent orientation, plus an
 * optional direction.
 */
using System.Diagnostics;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API
{
    [DebuggerDisplay("Measure: {Measure}, Offset: {Offset}, Direction: {Direction.HasValue?Direction.Value.ToString():\"No Direction\", nq")]
    public struct PointInfo : IPointInfo
    {
        private readonly DoubleWithTolerance measure;
        private readonly DoubleWithTolerance offset;

        /// <summary>
        /// Empty is the default struct boxed as IPointInfo: default measure, offset and
        /// orientation, and no direction.
        /// </summary>
        public static readonly IPointInfo Empty = new PointInfo();

        public PointInfo(DoubleWithTolerance measure, DoubleWithTolerance offset, MathOrientation orientation) : this(measure, offset, orientation, null)
        {
        }

        /// <summary>
        /// Chaining to this() zero-initialises the struct so that the auto-properties can be
        /// assigned inside the constructor.
        /// </summary>
        public PointInfo(DoubleWithTolerance measure, DoubleWithTolerance offset, MathOrientation orientation, MathOrientation? direction) : this()
        {
            this.measure = measure;
            this.offset = offset;
            Direction = direction;
            Orientation = orientation;
        }

        public DoubleWithTolerance Measure
        {
            get { return measure; }
        }

        public DoubleWithTolerance Offset
        {
            get { return offset; }
        }

        public MathOrientation Orientation { get; private set; }

        public MathOrientation? Direction { get; private set; }
    }
}
