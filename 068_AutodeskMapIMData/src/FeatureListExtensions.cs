/*
 * Turns sequences of features into FeatureList form. ToFeatureList copies them into one list.
 * GroupByFeatureClass splits them into one list per feature class and keeps the input order within
 * each list.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.MetaData;


namespace Autodesk.Map.IM.Data
{
    public static class FeatureListExtensions
    {
        /// <summary>
        /// Cast collection to FeatureList
        /// </summary>
        /// <param name="features"></param>
        /// <returns></returns>
        public static FeatureList ToFeatureList(this IEnumerable<Feature> features)
        {
            FeatureList list = new FeatureList();
            // The cast to Rows calls the Rows Add method, because FeatureList's own Add(Feature)
            // is private and its ICollection Add is explicit. Unlike GroupByFeatureClass, this
            // loop does not skip null features.
            foreach (var feature in features)
            {
                ((Rows)list).Add(feature);
            }
            return list;
        }

        /// <summary>
        /// Groups features with respect to associated FeatureClass
        /// </summary>
        /// <param name="features"></param>
        /// <returns></returns>
        public static IDictionary<FeatureClass, FeatureList> GroupByFeatureClass(this IEnumerable<Feature> features)
        {
            HashMap<FeatureClass, FeatureList> map = new HashMap<FeatureClass, FeatureList>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
            foreach (Feature f in features)
            {
                if (null == f)
                    continue;
                FeatureList list;
                // Features A and C in class X and B in class Y give X: [A, C] and Y: [B].
                if (!map.TryGetValue(f.FeatureClass, out list))
                {
                    list = new FeatureList();
                    map.Add(f.FeatureClass, list);
                }
                ((Rows)list).Add(f);
            }
            return map;
        }
    }
}
