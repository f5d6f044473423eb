using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Autodesk.Map.IM.LRS.API {
	/// <summary>
	/// Segment extensions methods
	/// </summary>
	public static class SegmentExtensionMethods {
		/// <summary>
		/// Update measures of an enumerable of segment info
		/// </summary>
		/// <param name="segments">The segments</param>
		/// <param name="startMeasure">The start measure. When null will use the start of the first segment</param>
		/// <param name="maintainMeasureDifference">True to maintain length of segments</param>
		/// <param name="maintainSegmentGap">True to maintain gap between segments</param>
		/// <param name="index">The first index to update</param>
		/// <param name="count">The count of segments to update</param>
		/// <returns><see cref="int"/></returns>
		public static int UpdateMeasures([NotNull] this IEnumerable<ISegmentInfo> segments, double? startMeasure, bool maintainMeasureDifference = true, bool maintainSegmentGap = true, int index = 0, int count = 0) {
			if (segments == null) {
				throw new ArgumentNullException(nameof(segments));
			}
			// A count of zero or less means every segment from index on.
			IEnumerable<ISegmentInfo> toUpdate = segments.Skip(index);
			if (count > 0) {
				toUpdate = toUpdate.Take(count);
			}
			double? lastEndMeasure = null;
			if (startMeasure == null) {
				// With no start given, the first segment with a start measure supplies it and is
				// kept. A segment with only an end measure supplies that end and is skipped, so
				// the next segment starts where it ended.
				toUpdate = toUpdate.SkipWhile(info => {
					if (startMeasure != null) {
						return false;
					}
					else if (info.MeasureStart != null) {
						startMeasure = info.MeasureStart.Value.Value;
						return false;
					}
					else if (info.MeasureEnd != null) {
						startMeasure = info.MeasureEnd.Value.Value;
						return true;
					}
					return true;
					});
			}
			List<SegmentInfo> newMeasures = new List<SegmentInfo>();
			ISegmentInfo prevSegment = null;
			// If no start can be found, nothing is updated and zero is returned.
			foreach (var segment in toUpdate) {
				if (lastEndMeasure == null && startMeasure != null) {
					lastEndMeasure = startMeasure.Value;
				}
				else if (lastEndMeasure == null) {
					break;
				}
				var di = new SegmentInfo(segment);
				newMeasures.Add(di);
				double? diff = null;
				// The kept difference may be negative on reversed measures, so its absolute value
				// is used below; without a full pair the segment length applies.
				if (maintainMeasureDifference) {
					var dif = GetMeasureDiff(di);
					if (dif != null) {
						diff = dif.Value;
					}
					else {
						diff = di.Length;
					}
				}
				else {
					diff = di.Length;
				}
				double measureDiff = 0.0;
				// A gap is kept only when both sides have measures; it is sign-corrected when both
				// segments run the same way and dropped when they run opposite ways.
				if (maintainSegmentGap && prevSegment != null && prevSegment.MeasureEnd != null && segment.MeasureStart != null) {
					measureDiff = segment.MeasureStart.Value.Value - prevSegment.MeasureEnd.Value.Value;
					var prevDiff = GetMeasureDiff(prevSegment);
					var curDiff = GetMeasureDiff(segment);
					var measureDifferenceIsAvailable = prevDiff != null && curDiff != null;
					if (measureDifferenceIsAvailable && (Math.Sign(prevDiff.Value) * Math.Sign(curDiff.Value)) == 1) {
						//in case of LinearReference isMeasureReversed can be true, so we need to fix measure diff according to it
						measureDiff = measureDiff * Math.Sign(prevDiff.Value);
					}
					else if (measureDifferenceIsAvailable) {
						measureDiff = 0.0;
					}
				}
				// Each start is the previous end plus the gap; e.g. start 100, lengths 10 and 5,
				// gap 2 give 100-110 and 112-117.
				di.MeasureStart = (DoubleWithTolerance)(lastEndMeasure + measureDiff).Value;
				var start = di.MeasureStart;
				var end = start + Math.Abs(diff.Value);
				di.MeasureEnd = end;
				lastEndMeasure = end.Value.Value;
				prevSegment = segment;
			}
			int modifiedCount = 0;
			// Only segments whose measures changed are written back, and the return value counts
			// them.
			foreach (var item in newMeasures) {
				if (item.MeasureModified) {
					var seg = item.Segment;
					seg.MeasureStart = item.MeasureStart;
					seg.MeasureEnd = item.MeasureEnd;
					modifiedCount++;
				}
			}
			return modifiedCount;
		}

		/// <summary>
		/// Reverse segment. Will try to perform LinearReference equivalent of LineString.Reverse
		/// </summary>
		/// <param name="segments">The segments</param>
		/// <returns></returns>
		[NotNull]
		public static void ReverseSegmentAndMeasure([NotNull] this IList<ISegmentInfo> segments) {
			if (segments == null) {
				throw new ArgumentNullException(nameof(segments));
			}
			//find first defined measure and last measure
			var frsValue = segments.FirstOrDefault(x => x.MeasureStart != null || x.MeasureEnd != null);
			if (frsValue != null) {
				// Outer measures fall back to whichever end is defined, so runs with missing ends
				// still mirror.
				var first = frsValue.MeasureStart ?? frsValue.MeasureEnd;
				var lastSegment = segments.Reverse().First(x => x.MeasureEnd != null || x.MeasureStart != null);
				var last = lastSegment.MeasureEnd ?? lastSegment.MeasureStart;
				//calculate delta, which is sum of measures
				var delta = (last.Value) + first.Value;
				for (int i = 0; i < segments.Count; i++) {
					var j = i;
					var opposite = segments.Count - 1 - i;
					// The loop walks pairs from both ends inward and stops once they cross.
					if (j > opposite) {
						break;
					}
					var segs = new[] { segments[j], segments[opposite] };
					//indeces are the same, no need to force it to go to the same condition twice
					if (segs[0] == segs[1]) {
						segs = new[] { segs[0] };
					}
					foreach (var seg in segs) {
						seg.Reverse();
						if (seg.MeasureStart != null)
							seg.MeasureStart = delta - seg.MeasureStart.Value;
						else 
							seg.MeasureStart = null;
						if (seg.MeasureEnd != null)
							seg.MeasureEnd = delta - seg.MeasureEnd.Value;
						else 
							seg.MeasureEnd = null;
						//then need to swap end for start, because end has become start and vice versa
						var tempMeasure = seg.MeasureStart;
						seg.MeasureStart = seg.MeasureEnd;
						seg.MeasureEnd = tempMeasure;
						seg.IsMeasureReversed = !seg.IsMeasureReversed;
					}
					// The pair trades places, reversing the order of the list.
					segments[opposite] = segs[0];
					if (segs.Length > 1) {
						segments[j] = segs[1];
					}
				}
			}
		}

		/// <summary>
		/// Get difference between measures, if there is no end or start measure returns null
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		public static double? GetMeasureDiff(this ISegmentInfo segment) {
			// The result is signed and negative when the measures run backwards.
			if (segment.MeasureStart != null && segment.MeasureEnd != null) {
				return segment.MeasureEnd.Value.Value - segment.MeasureStart.Value.Value;
			}
			return null;
		}
	}
}
