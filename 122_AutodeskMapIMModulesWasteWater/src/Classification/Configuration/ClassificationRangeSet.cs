using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration items) specific for IMWW. 
    /// </summary>
    [DebuggerDisplay("Classification Range Set: Regex = {Regex}")]
    public class ClassificationRangeSet
    {
        private string regex;
        private readonly List<ClassificationRange> ranges = new List<ClassificationRange>();

        /// <summary>
        /// Construct a ClassificationRangeSet, i.e. a set of ranges and a validity regular expression.
        /// </summary>
        /// <param name="regex">The validity regular expression.</param>
        public ClassificationRangeSet(string regex)
        {
            this.regex = regex;
        }

        /// <summary>
        /// Construct a ClassificationRangeSet, i.e. a set of ranges and a validity regular expression.
        /// </summary>
        /// <param name="regex">The validity regular expression.</param>
        /// <param name="items">The items.</param>
        public ClassificationRangeSet(string regex, params ClassificationRange[] items)
        {
            this.regex = regex;
            foreach (var i in items)
            {
                ranges.Add(i);
            }
        }

        /// <summary>
        /// Add a range to the set.
        /// </summary>
        /// <param name="newRange">The new range.</param>
        /// <param name="classification">The classification that applies to that range.</param>
        public void AddRange(Range<double> newRange, int classification)
        {
            ranges.Add(new ClassificationRange(newRange, classification));
        }

        /// <summary>
        /// Gets the classification that applies to the given value. Returns false if no ranges match.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="classificationValue">Returns the classification if a range matches, <c>null</c> otherwise.</param>
        /// <returns></returns>
        public bool GetClassification(double? value, out long? classificationValue)
        {
            // Cleared first so every false return leaves it null.
            classificationValue = null;
            // value is null, i.e. not available, but a valid rule with no regex
            if (value == null)
            {
                // test for default rule that has one range: (double.MinValue, double.MaxValue]
                if (ranges.Count == 1)
                {
                    var range = ranges[0];
                    if (range.Range.MinValue.Equals(double.MinValue) && range.Range.MaxValue.Equals(double.MaxValue))
                    {
                        // this is a default range; this means that no quantification is set and the damage class should be taken from the best class rule group
                        classificationValue = ranges[0].Classification;
                        return true;
                    }
                }
                return false;
            }
            // Ranges are tested in insertion order and the first hit wins, so overlapping ranges
            // resolve to the one added earlier.
            foreach (var range in ranges)
            {
                if (range.Range.WithinRange(value.Value))
                {
                    classificationValue = range.Classification;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The regular expression describing a match it the numeric value given is not available.
        /// </summary>
        public string Regex { get { return regex; } set { regex = value; } }
    }
}
