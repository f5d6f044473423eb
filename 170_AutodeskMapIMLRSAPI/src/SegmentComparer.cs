/*
 * Orders single segments and runs of segments by their measure ranges. Compare(ISegment) wraps
 * each non-null segment in a one-element array and passes it to the list overload, so both
 * overloads follow one rule. A run's range is the start measure of its first item and the end
 * measure of its last item. When both ends can be compared and one range contains the other, the
 * runs compare equal; otherwise the start difference decides. One lazily created instance is
 * shared through Instance.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.LRS.API {
	/// <summary>
	/// Segment comparer
	/// </summary>
	public class SegmentComparer : IComparer<ISegment>, IComparer<IList<ISegment>> {
		private static SegmentComparer segmentComparer;
		/// <summary>
		/// Construct
		/// </summary>
		private SegmentComparer() {
		}

		/// <summary>
		/// Instance
		/// </summary>
		/// <returns></returns>
		public static SegmentComparer Instance {
			get {
				// Created on the first read and reused by every later read.
				if (segmentComparer == null) {
					segmentComparer = new SegmentComparer();
				}
				return segmentComparer;
			}
		}

		/// <summary>
		/// Compare segments
		/// </summary>
		/// <param name="x">The x</param>
		/// <param name="y">The y</param>
		/// <returns></returns>
		public int Compare(ISegment x, ISegment y) {
			if (x == null && y == null) {
				return 0;
			}
			else if (x == null) {
				// A null segment sorts after any non-null segment.
				return 1;
			}
			else if (y == null) {
				return -1;
			}
			// With one-element arrays, the first and last item are the same segment, so its own
			// start and end form the range.
			return Compare(new[] { x }, new[] { y });
		}

		/// <summary>
		/// Compare segments
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare([NotNull] IList<ISegment> x, [NotNull] IList<ISegment> y) {
			if (x == null) {
				throw new ArgumentNullException(nameof(x));
			}
			if (y == null) {
				throw new ArgumentNullException(nameof(y));
			}
			var firstInX = x[0];
			if (firstInX == null) {
				throw new ArgumentException("First item of collection is null");
			}
			var lastInX = x[x.Count - 1];
			if (lastInX == null) {
				throw new ArgumentException("Last item of collection is null");
			}
			// Either entry may be null. Each difference below is computed only when both sides
			// have that end.
			var measureStartEndsInX = new[] { firstInX.MeasureStart, lastInX.MeasureEnd };
			var firstInY = y[0];
			if (firstInY == null) {
				throw new ArgumentException("First item of collection is null");
			}
			var lastInY = y[y.Count - 1];
			if (lastInY == null) {
				throw new ArgumentException("Last item of collection is null");
			}
			var measureStartEndsInY = new[] { firstInY.MeasureStart, lastInY.MeasureEnd };
			double? diffStart = null;
			double? diffEnd = null;
			if (measureStartEndsInX[0] != null && measureStartEndsInY[0] != null) {
				diffStart = measureStartEndsInX[0].Value.Value - measureStartEndsInY[0].Value.Value;
			}
			if (measureStartEndsInX[1] != null && measureStartEndsInY[1] != null) {
				diffEnd = measureStartEndsInX[1].Value.Value - measureStartEndsInY[1].Value.Value;
			}
			// With no comparable end, each side falls back to its start, or else its end. For
			// example, x has no start and ends at 5, and y starts at 3 with no end: both
			// differences are null, 5 is compared with 3, and the result is 1.
			if (diffStart == null && diffEnd == null) {
				var measureStartInX = measureStartEndsInX[0] ?? measureStartEndsInX[1];
				var measureStartInY = measureStartEndsInY[0] ?? measureStartEndsInY[1];
				if (measureStartInX != null && measureStartInY != null) {
					return Math.Sign(measureStartInX.Value.Value - measureStartInY.Value.Value);
				}
				else if (measureStartInX != null) {
					return -1;
				}
				else if (measureStartInY != null) {
					return 1;
				}
				return 0;
			}
			else if (diffStart != null && diffEnd == null) {
				return Math.Sign(diffStart.Value);
			}
			else if (diffStart == null && diffEnd != null) {
				return Math.Sign(diffEnd.Value);
			}
			else if (diffStart <= 0 && diffEnd >= 0) {
				return 0;
			}
			else if (diffStart >= 0 && diffEnd <= 0) {
				return 0;
			}
			// The ranges overlap partly or not at all. For example, x spans 0..5 and y spans 2..8:
			// diffStart is -2 and diffEnd is -3, so the result is -1.
			return Math.Sign(diffStart.Value);
		}
	}
}
