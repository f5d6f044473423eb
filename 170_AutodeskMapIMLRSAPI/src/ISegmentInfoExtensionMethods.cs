/*
 * Classifies where one measure range lies relative to another and returns a SegmentLocation. The
 * extension overload throws on a null current segment and reports OtherNotDefined for a null
 * other. Otherwise it passes both ranges' start and end measures to the four-value overload, which
 * falls back to single measures where an end is missing.
 */
using System;
using DoubleWithTolerance = Autodesk.Map.IM.PlaneGeometry.DoubleWithTolerance;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API
{
    public static class ISegmentInfoExtensionMethods
    {
        public static SegmentLocation CompareByMeasure([NotNull]this ISegmentInfo current, [CanBeNull]ISegmentInfo other)
        {
            if (current == null) throw new ArgumentNullException("current");
            if (other == null) return SegmentLocation.OtherNotDefined;

            return CompareByMeasure(current.MeasureStart, current.MeasureEnd, other.MeasureStart, other.MeasureEnd);
        }

        public static SegmentLocation CompareByMeasure(DoubleWithTolerance? currentMeasureStart, DoubleWithTolerance? currentMeasureEnd, 
                                                       DoubleWithTolerance? otherMeasureStart, DoubleWithTolerance? otherMeasureEnd)
        {
            // Lifted nullable subtraction gives null whenever either end is null, so these two
            // values tell which ranges are fully defined.
            var measureDiffCurrent = currentMeasureStart - currentMeasureEnd;
            var measureDiffOther = otherMeasureStart - otherMeasureEnd;

            if (measureDiffCurrent == null && measureDiffOther == null)
            {
                var measureFirst = currentMeasureStart ?? currentMeasureEnd;
                var measureSecond = otherMeasureStart ?? otherMeasureEnd;

                if (measureFirst != null && measureSecond != null)
                {
                    // With only single measures, equal values are not less, so 5 against 5 gives
                    // After.
                    return measureFirst < measureSecond ? SegmentLocation.Before : SegmentLocation.After;
                }

                if (measureFirst != null)
                {
                    // only second is not defined!
                    return SegmentLocation.OtherNotDefined;
                }

                if (measureSecond != null)
                {
                    // only measure of other data is defined. 
                    return SegmentLocation.CurrentNotDefined;
                }

                return SegmentLocation.Equals;
            }
            
            if (measureDiffCurrent != null && measureDiffOther == null)
            {
                var mean = otherMeasureStart ?? otherMeasureEnd;
                if (mean != null)
                {
                    var diffOne = mean.Value - currentMeasureStart.Value;
                    var diffTwo = currentMeasureEnd.Value - mean.Value;

                    // For a full current range against a single other measure: current 0–10 with
                    // other 3 gives diffOne 3 and diffTwo 7, so After; other 8 gives 8 and 2, so
                    // Before. An exact midpoint falls through to OtherNotDefined.
                    if (diffTwo != diffOne)
                    {
                        // calculate always to the smaller half ;)
                        return diffTwo - diffOne > 0 ? SegmentLocation.After : SegmentLocation.Before;

                    }
                }

                return SegmentLocation.OtherNotDefined;
            }

            // Here the other range is complete and the current one is not, so this mirrors the
            // branch above with the results swapped.
            if (measureDiffCurrent == null)
            {
                var mean = currentMeasureStart ?? currentMeasureEnd;

                if (mean != null)
                {
                    var diffOne = mean.Value - otherMeasureStart.Value;
                    var diffTwo = otherMeasureEnd.Value - mean.Value;

                    if (diffTwo != diffOne)
                    {
                        // calculate always to the smaller half ;)
                        return diffTwo - diffOne > 0 ? SegmentLocation.Before : SegmentLocation.After;

                    }
                }

                return SegmentLocation.CurrentNotDefined;
            }

            // from here all measures are defined!
            var one = otherMeasureStart.Value - currentMeasureStart.Value;
            var two = otherMeasureEnd.Value - currentMeasureEnd.Value;

            // one and two are the shifts of the other range's start and end from the current
            // range's. Current 2–8 with other 0–10 gives −2 and 2, so Inside; other 4–6 gives 2
            // and −2, so Enclosing.
            if (one == 0 && two == 0)
            {
                return SegmentLocation.Equals;
            }

            if (one >= 0 && two <= 0)
            {
                return SegmentLocation.Enclosing;
            }

            if (one <= 0 && two >= 0)
            {
                return SegmentLocation.Inside;
            }

            // Only same-direction shifts remain here: current 0–10 with other 5–15 gives one 5, so
            // Before.
            return one > 0 ? SegmentLocation.Before : SegmentLocation.After;
        }
    }
}
