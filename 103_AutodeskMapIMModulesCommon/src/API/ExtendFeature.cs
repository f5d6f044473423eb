using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Helper methods for converting between the Feature object to IFeatureItem object.
    /// </summary>
    public static class ExtendFeature
    {
        #region Feature => IFeatureItem

        /// <summary>
        /// Gets the <see cref="IFeatureItem"/> for this <paramref name="feature"/>.
        /// </summary>
        /// <param name="feature">This feature.</param>
        /// <param name="featureFetcher">The <see cref="IFeatureItemFetcher"/>.</param>
        /// <returns>Feature item.</returns>
        public static IFeatureItem GetFeatureItem(this Feature feature, [NotNull] IFeatureItemFetcher featureFetcher)
        {
            // Only the fetcher is checked; a null feature is passed on to the fetcher as it is.
            if (featureFetcher == null)
            {
                throw new ArgumentNullException("featureFetcher");
            }
            return featureFetcher.GetFeatureItem(feature);
        }

        /// <summary>
        /// Gets the strongly typed instance of <see cref="IFeatureItem"/> for this <paramref name="feature"/>.
        /// </summary>
        /// <param name="feature">This feature.</param>
        /// <param name="featureFetcher">The <see cref="IFeatureItemFetcher"/>.</param>
        /// <returns>The strongly typed instance of <see cref="IFeatureItem"/>, null if not supported.</returns>
        public static I GetFeatureItem<I>(this Feature feature, [NotNull] IFeatureItemFetcher featureFetcher) where I: class, IFeatureItem
        {
            if (featureFetcher == null)
            {
                throw new ArgumentNullException("featureFetcher");
            }
            return featureFetcher.GetFeatureItem<I>(feature);
        }

        /// <summary>
        /// Gets the feature item collection for this <paramref name="featureList"/>.
        /// </summary>
        /// <param name="featureList">The feature list.</param>
        /// <param name="featureFetcher">The <see cref="IFeatureItemFetcher"/>.</param>
        /// <returns>A list of feature items.</returns>
        [NotNull]
        public static FeatureItemCollection<IFeatureItem> GetFeatureItems([NotNull] this ICollection<Feature> featureList, [NotNull] IFeatureItemFetcher featureFetcher)
        {
            return GetFeatureItems<IFeatureItem>(featureList, featureFetcher);
        }

        /// <summary>
        /// Gets the strong typed feature item collection for this <paramref name="featureList"/>.
        /// </summary>
        /// <param name="featureList">The feature list.</param>
        /// <param name="featureFetcher">The <see cref="IFeatureItemFetcher"/>.</param>
        /// <returns>A list of feature items.</returns>
        [NotNull]
        public static FeatureItemCollection<I> GetFeatureItems<I>([NotNull] this ICollection<Feature> featureList, [NotNull] IFeatureItemFetcher featureFetcher) where I: class, IFeatureItem
        {
            if (featureList == null)
            {
                throw new ArgumentNullException("featureList");
            }
            if (featureList.Count == 0)
            {
                // An empty input returns before featureFetcher is checked, so a null fetcher
                // throws NullReferenceException here rather than ArgumentNullException.
                return new FeatureItemCollection<I>(featureFetcher.Connection, 0);
            }
            if (featureFetcher == null)
            {
                throw new ArgumentNullException("featureFetcher");
            }
            
            // The capacity is the upper bound on the result size; features the fetcher cannot map
            // are skipped, so the result may be shorter than the input.
            var features = new FeatureItemCollection<I>(featureFetcher.Connection, featureList.Count);
            foreach (var feature in featureList)
            {
                IFeatureItem item =  feature.GetFeatureItem<I>(featureFetcher);
                // Drops a null result and any item that is not an I. This also avoids
                // ArgumentNullException from Add, which rejects null items.
                if (item != null && item is I)
                {
                    features.Add((I)item);
                }
            }
            return features;
        }
        #endregion

        #region IFeatureItem => Feature
        /// <summary>
        /// Gets the <see cref="Feature"/>s for this list of <paramref name="featureItems"/>.
        /// </summary>
        /// <param name="featureItems">This list of feature items.</param>
        /// <returns>A list of features.</returns>
        [NotNull]
        public static IList<Feature> GetFeatures([NotNull] this IEnumerable<IFeatureItem> featureItems)
        {
            if (featureItems == null)
            {
                throw new ArgumentNullException("featureItems");
            }

            List<Feature> features = new List<Feature>();
            foreach (IFeatureItem item in featureItems)
            {
                // Skips a null item, and an item whose Feature is null, so the result may be
                // shorter than the input.
                if (item != null && item.Feature != null)
                {
                    features.Add(item.Feature);
                }
            }
            return features;
        }

        /// <summary>
        /// Gets the FIDs of for this list of <paramref name="featureItems"/>.
        /// </summary>
        /// <param name="featureItems">This list of feature items.</param>
        /// <returns>A list of FIDs.</returns>
        [NotNull]
        public static IList<long> GetFIDs([NotNull] this IEnumerable<IFeatureItem> featureItems)
        {
            if (featureItems == null)
            {
                throw new ArgumentNullException("featureItems");
            }

            List<long> fidList = new List<long>();
            foreach (IFeatureItem item in featureItems)
            {
                // Only null items are skipped; duplicates are kept, so the same FID may appear
                // more than once.
                if (item != null)
                {
                    fidList.Add(item.FID);
                }
            }
            return fidList;
        }
        #endregion 
    }
}
