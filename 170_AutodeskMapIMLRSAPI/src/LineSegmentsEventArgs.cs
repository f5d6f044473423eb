using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Represents an Event Arguments, which contains a collection of <see cref="ILineSegment"/> objects of the same type ;)
    /// </summary>
    public class LineSegmentsEventArgs<T> : EventArgs where T : ILineSegment
    {
        public LineSegmentsEventArgs(params T[] lineSegments)
        {
            // A null array throws in ToList.
            LineSegments = lineSegments.ToList();
        }

        public LineSegmentsEventArgs(IEnumerable<T> lineSegments)
        {
            LineSegments = lineSegments.ToList();
        }

        public ICollection<T> LineSegments { get; private set; }
    }
}
