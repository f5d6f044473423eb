/*
 * Streams the lines of a feature class as pairs of fid and packed line. The class is queried once
 * per condition, in order, and each unpacked line is recorded in the caller's cache under its
 * packed form.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
    /// <summary>
    /// Loads the lines of a line feature class that meet one or more conditions, for an
    /// <see cref="InteractionFinder"/>. Features without a line string geometry are skipped.
    /// </summary>
    public class LineLoader : InteractionFinder.ILoader
    {
        private readonly FeatureClass lineClass;
        private readonly IEnumerable<Condition> conditions;

        public LineLoader(FeatureClass lineClass, Condition condition)
            : this(lineClass, new[] { condition })
        {
        }

        public LineLoader(FeatureClass lineClass, IEnumerable<Condition> conditions)
        {
            this.lineClass = lineClass;
            this.conditions = conditions;
        }

        /// <summary>
        /// This is an iterator, so no query runs until the caller enumerates it; a feature that
        /// meets two conditions is yielded twice.
        /// </summary>
        public IEnumerator<KeyValuePair<long, PackedLine2D>> LoadLines(IDictionary<PackedLine2D, Line2D> cache)
        {
            foreach (Condition condition in conditions)
            {
                foreach (Feature feature in lineClass.GetFeatures(true, condition))
                {
                    LineString line = feature.Geometry as LineString;
                    if (line == null)
                        continue;
                    Line2D line2D = line.ToLine2D();
                    PackedLine2D packed = new PackedLine2D(line2D);
                    // If an equal packed key is already in the cache, this newer line overwrites
                    // it.
                    cache[packed] = line2D;
                    yield return new KeyValuePair<long, PackedLine2D>(feature.FID, packed);
                }
            }
        }
    }
}
