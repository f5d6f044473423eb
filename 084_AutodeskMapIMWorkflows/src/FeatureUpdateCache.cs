using System;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Utilities;


namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// This class keeps a cache for later updating features.
    /// </summary>
    public class FeatureUpdateCache
    {
        /// <summary>
        /// Keyed by FID from both attribute and geometry tables in one map. A utility item is put
        /// under both its attribute and geometry FIDs, so either id finds the same item.
        /// </summary>
        private readonly HashMap<long, CachedItem> cachedItems = new HashMap<long, CachedItem>();

        /// <summary>
        /// Create a new instance of <c>FeatureUpdateCache</c>.
        /// </summary>
        public FeatureUpdateCache()
        {
        }

        /// <summary>
        /// Returns the number of items currently kept in this cache.
        /// </summary>
        public int Count
        {
            get
            {
                return cachedItems.Count;
            }
        }

        /// <summary>
        /// Looks up the feature in this cache.
        /// </summary>
        /// <param name="feature">
        /// is the feature that should be loaded from the cache or is cached.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// is thrown when <c>feature</c> is <c>null</c>.
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        /// is thrown when <c>feature</c> has been cached but is not in this instance of cache.
        /// </exception>
        public void GetCachedItem(ref Feature feature)
        {
            // Replaces the caller's reference with the cached instance, so later edits change the
            // object UpdateFeatures writes. An uncached plain feature is added as given.
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            CachedItem cachedItem;
            if (cachedItems.TryGetValue(feature.FID, out cachedItem))
            {
                cachedItem.GetFeature(ref feature);
                return;
            }

            // Utility features go through GetCachedObject so both halves are cached together.
            if (ExtensionMethods.IsUtilityFeature(feature))
            {
                GetCachedObject(feature);
                if (cachedItems.TryGetValue(feature.FID, out cachedItem))
                {
                    cachedItem.GetFeature(ref feature);
                    return;
                }
            }
            else
            {
                cachedItem = new CachedItem(feature);
                cachedItem.UpdateCache(cachedItems); //Put it in, later update it.
            }
        }

        /// <summary>
        /// Get the utility feature from the cache.
        /// </summary>
        /// <param name="feature">
        /// is the feature to retrieved counterpart from cache.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// is thrown when <c>feature</c> is <c>null</c>.
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        /// is thrown when the geometry of the specified <c>UtilityFeature</c> has been modified 
        /// after caching, but a different utility feature is given.
        /// </exception>
        /// <exception cref="T:System.InvalidOperationException">
        /// is thrown when <c>feature</c> has previously been cached as a generic feature.
        /// </exception>
        /// <returns>
        /// the object that is stored for <c>feature</c>. If it is a utility feature, the same instance of that utility feature 
        /// is returned. If the same instance of <c>feature</c> has been cached, the same instance will be returned in this 
        /// method as well.
        /// </returns>
        public Object GetCachedObject([NotNull] Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            CachedItem cachedItem = null;
            // The cache is checked first by the feature's own FID. An uncached geometry half is
            // then looked up by its attribute FID.
            if (!cachedItems.TryGetValue(feature.FID, out cachedItem))
            {
                bool isGeomFeature = ExtensionMethods.IsUtilityFeature(feature);
                if (isGeomFeature)
                {
                    long? attrFeatureID = ExtensionMethods.GetUtilityAttributeFID(feature);
                    // Neither FID is cached, so the pair is built once and stored under both FIDs.
                    // A geometry half with no attribute FID ends in the InvalidOperationException
                    // below.
                    if (attrFeatureID.HasValue && !cachedItems.TryGetValue(attrFeatureID.Value, out cachedItem))
                    {
                        UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
                        if (utilityFeatureClass == null)
                        {
                            throw new ArgumentException(string.Format("Could not get the utility feature class with the feature {0}", feature.FID));
                        }
                        UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(feature);
                        cachedItem = new CachedItem(utilityFeature);
                        cachedItem.UpdateCache(cachedItems); //Put it in, later update it.                        
                    }
                    else
                    {
                        if (cachedItem == null)
                        {
                            throw new InvalidOperationException(string.Format("Utility geom feature ({0}) has not relation to an attribute feature.", feature.FID));
                        }
                    }
                }
                else
                {
                    if (cachedItem == null)
                    {
                        cachedItem = new CachedItem(feature);
                        cachedItem.UpdateCache(cachedItems); //Put it in, later update it.
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            // Utility items yield the combined UtilityFeature. Plain items yield the cached
            // Feature instance.
            if (cachedItem.IsUtility)
            {
                return cachedItem.GetUtilityFeature();
            }
            // if it is not a utility feature
            cachedItem.GetFeature(ref feature);
            return feature;
        }

        /// <summary>
        /// This is a function to add a new utility feature to the local cache.  All features are added to this hashmap as individual items.
        /// </summary>
        public void GetCachedItem(ref UtilityFeature utilityFeature)
        {
            if (utilityFeature == null)
            {
                throw new ArgumentNullException("utilityFeature");
            }

            if (utilityFeature.GeomFeature == null && utilityFeature.AttrFeature == null)
            {
                throw new ArgumentException("Attribute and geometry feature are null");
            }

            CachedItem cachedItem;
            // The attribute FID is tried before the geometry FID. Both keys lead to the same item
            // when the pair is complete.
            if (utilityFeature.AttrFeature != null && cachedItems.TryGetValue(utilityFeature.AttrFeature.FID, out cachedItem))
            {
                // Re-put on merge, because the half just added brings a FID that is not yet a key.
                if (cachedItem.GetUtilityFeature(ref utilityFeature))
                {
                    //update cache
                    cachedItem.UpdateCache(cachedItems);
                }
            }
            else if (utilityFeature.GeomFeature != null && cachedItems.TryGetValue(utilityFeature.GeomFeature.FID, out cachedItem))
            {
                if (cachedItem.GetUtilityFeature(ref utilityFeature))
                {
                    //update cache
                    cachedItem.UpdateCache(cachedItems);
                }
            }
            else
            {
                //add the new utility feature
                cachedItem = new CachedItem(utilityFeature);
                cachedItem.UpdateCache(cachedItems);
            }
        }

        /// <summary>
        /// Update the features in the database with the values in the cache.
        /// </summary>
        /// <param name="statusDisplay">
        /// is used to display information to the user about the current process.
        /// </param>
        public void UpdateFeatures(IStatusDisplay statusDisplay)
        {
            statusDisplay.Status = Properties.Resources.UpdatingFeaturesInTheDatabase;

            // An empty cache still fills the bar, using 100 as a nominal maximum.
            if (cachedItems.Count == 0)
            {
                statusDisplay.Maximum = 100;
                statusDisplay.Value = statusDisplay.Maximum;
            }
            else 
            {
                var distinctItems = new System.Collections.Generic.HashSet<CachedItem>(cachedItems.Values);
                statusDisplay.Maximum = distinctItems.Count;

                foreach (CachedItem item in distinctItems)
                {
                    // Cancel is checked before each item. Items already written stay written, and
                    // the cache is not cleared here.
                    if (statusDisplay.IsCancelRequested())
                    {
                        return;
                    }

                    item.Update();
                    statusDisplay.PerformStep();
                }
            }

        }

        /// <summary>
        /// Holds one plain feature in the slot matching its table kind, or both halves plus the
        /// combined utility feature.
        /// </summary>
        private class CachedItem
        {
            private Feature attrFeature;
            private Feature geomFeature;
            private UtilityFeature localUtilityFeature;

            public CachedItem(Feature feature)
            {
                if (feature.FeatureClass.IsAttributeTable)
                {
                    attrFeature = feature;
                }
                else
                {
                    geomFeature = feature;
                }
            }

            public CachedItem(UtilityFeature utilityFeature)
            {
                IsUtility = true;
                localUtilityFeature = utilityFeature;
                attrFeature = utilityFeature.AttrFeature;
                geomFeature = utilityFeature.GeomFeature;
            }

            public Feature AttrFeature
            {
                get
                {
                    return attrFeature;
                }
                set
                {
                    attrFeature = value;
                    if (IsUtility)
                    {
                        // first create a new UtilityFeature with the attrFeature
                        localUtilityFeature = localUtilityFeature.UtilityFeatureClass.GetUtilityFeature(geomFeature, attrFeature);
                    }
                }
            }

            public Feature GeomFeature
            {
                get
                {
                    return geomFeature;
                }
                set
                {
                    geomFeature = value;
                    if (IsUtility)
                    {
                        // first create a new UtilityFeature with the geomFeature
                        localUtilityFeature = localUtilityFeature.UtilityFeatureClass.GetUtilityFeature(geomFeature, attrFeature);
                    }
                }
            }

            public bool IsUtility { get; private set; }

            /// <summary>
            /// Given FIDs must match the halves already held. Only missing halves are filled;
            /// existing ones are never replaced. Example: holding attribute FID 5, given pair (5,
            /// 9) sets geometry 9 and returns true, so the caller re-puts under 9.
            /// </summary>
            public bool GetUtilityFeature(ref UtilityFeature utilityFeature)
            {
                if (utilityFeature.AttrFeature == null && utilityFeature.GeomFeature == null)
                {
                    throw new ArgumentException("attr and geom feature are null");
                }
                if (attrFeature != null && utilityFeature.AttrFeature != null && attrFeature.FID != utilityFeature.AttrFeature.FID)
                {
                    throw new ArgumentException("Attribute feature doesn't match");
                }
                if (geomFeature != null && utilityFeature.GeomFeature != null && geomFeature.FID != utilityFeature.GeomFeature.FID)
                {
                    throw new ArgumentException("Geometry feature doesn't match");
                }
                IsUtility = true;
                var modified = false;

                if (utilityFeature.AttrFeature != null && attrFeature == null)
                {
                    attrFeature = utilityFeature.AttrFeature;
                    modified = true;
                }
                if (utilityFeature.GeomFeature != null && geomFeature == null)
                {
                    geomFeature = utilityFeature.GeomFeature;
                    modified = true;
                }
                // Same instance and nothing added, so there is nothing to rebuild.
                if (!modified && localUtilityFeature == utilityFeature)
                {
                    return false;
                }

                // The caller's reference is swapped for the rebuilt pair even when false is
                // returned.
                localUtilityFeature = utilityFeature.UtilityFeatureClass.GetUtilityFeature(geomFeature, attrFeature);
                utilityFeature = localUtilityFeature;
                return modified;
            }

            public UtilityFeature GetUtilityFeature()
            {
                return localUtilityFeature;
            }

            /// <summary>
            /// The FID must belong to a held half.
            /// </summary>
            public void GetFeature([NotNull] ref Feature feature)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                if (IsUtility)
                {
                    if (localUtilityFeature != null && localUtilityFeature.AttrFeature != null && feature.FID == localUtilityFeature.AttrFeature.FID)
                    {
                        feature = localUtilityFeature.AttrFeature;
                        return;
                    }
                    if (localUtilityFeature != null && localUtilityFeature.GeomFeature != null && feature.FID == localUtilityFeature.GeomFeature.FID)
                    {
                        feature = localUtilityFeature.GeomFeature;
                        return;
                    }
                    throw new System.InvalidOperationException("Item is a utility feature. Use GetUtiliyFeature()");
                }

                if (attrFeature != null && feature.FID == attrFeature.FID)
                {
                    feature = attrFeature;
                    return;
                }

                if (geomFeature != null && feature.FID == geomFeature.FID)
                {
                    feature = geomFeature;
                    return;
                }

                throw new ArgumentException("This instance doesn't hold this feature");
            }

            public void UpdateCache(HashMap<long, CachedItem> hashMap)
            {
                if (attrFeature != null)
                {
                    hashMap.Put(attrFeature.FID, this);
                }
                if (geomFeature != null)
                {
                    hashMap.Put(geomFeature.FID, this);
                }
            }

            /// <summary>
            /// Utility items are always written, then both halves are refreshed from the written
            /// feature. Plain halves are written only when Modified, the attribute half first.
            /// </summary>
            public bool Update()
            {
                if (IsUtility)
                {
                    var returnValue = localUtilityFeature.UtilityFeatureClass.UpdateFeature(localUtilityFeature);
                    attrFeature = localUtilityFeature.AttrFeature;
                    geomFeature = localUtilityFeature.GeomFeature;
                    return returnValue;
                }
                if (attrFeature != null && attrFeature.Modified)
                {
                    return attrFeature.FeatureClass.UpdateFeature(ref attrFeature);
                }
                if (geomFeature != null && geomFeature.Modified)
                {
                    return geomFeature.FeatureClass.UpdateFeature(ref geomFeature);
                }
                return false;
            }
        }
    }
}
