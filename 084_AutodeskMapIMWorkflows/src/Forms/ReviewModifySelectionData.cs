using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// The data object holding the features selected for review and modification.
    /// </summary>
    [WorkflowUserControl(typeof(ReviewModifyControlDesktop), null)]
    public class ReviewModifySelectionData : WorkflowData
    {
        /// <summary>
        /// The selected normal features indexed by feature classes.
        /// </summary>
        readonly MultiHashMap<FeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>> selectedFeatureMap;

        /// <summary>
        /// The selected utility features indexed by utility attribute feature classes.
        /// </summary>
        readonly MultiHashMap<FeatureClass, UtilityFeature, Autodesk.Map.IM.Collections.Generic.HashSet<UtilityFeature>> selectedUtilityFeatureMap;

        /// <summary>
        /// The features which can not be classified.
        /// </summary>
        readonly MultiHashMap<FeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>> invalidFeatureMap;

        /// <summary>
        /// A flag indicating whether to expand the tree view on ReviewModifyControl.
        /// </summary>
        bool? reviewTreeExpaned;

        /// <summary>
        /// Gets or sets the root node name of tree view.
        /// </summary>
        /// <value>
        /// The root node name.
        /// </value>
        public string RootNodeName
        {
            get
            {
                // A null name falls back to the resource default. Setting null restores that
                // default, while an empty string is kept as it is.
                return rootNodeName == null ? Properties.Resources.ReviewModifyDataRootNodeName : rootNodeName;
            }
            set
            {
                rootNodeName = value;
            }
        }
        private string rootNodeName;

        /// <summary>
        /// Initializes a new instance of the ReviewModifySelectionData class.
        /// </summary>
        /// <param name="workflowSupport">The workflow context.</param>
        /// <param name="key">The data key.</param>
        public ReviewModifySelectionData(WorkflowSupport workflowSupport, string key)
            : base(workflowSupport, key, null, null)
        {
            // Features are compared by FeatureIdEqualityComparer, so adding the same feature
            // twice, even as separate objects, keeps one entry. This also lets RemoveFeatures
            // match a newly created feature object.
            selectedFeatureMap = new MultiHashMap<FeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>>(
                EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                ContainerManipulators.HashSetManipulator<Feature>.Instance,
                FeatureIdEqualityComparer.Instance);

            selectedUtilityFeatureMap = new MultiHashMap<FeatureClass, UtilityFeature, Autodesk.Map.IM.Collections.Generic.HashSet<UtilityFeature>>(
                EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                ContainerManipulators.HashSetManipulator<UtilityFeature>.Instance,
                UtilityFeatureIdEqualityComparer.Instance);

            invalidFeatureMap = new MultiHashMap<FeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>>(
                EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                ContainerManipulators.HashSetManipulator<Feature>.Instance,
                FeatureIdEqualityComparer.Instance);
        }

        /// <summary>
        /// Gets the flag indicating whether the result is valid.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the result is valid; otherwise, <c>false</c>.
        /// </value>
        public override bool DataComplete
        {
            // Invalid features do not count. A selection made only of unclassifiable features is
            // not complete.
            get { return selectedFeatureMap.Count > 0 || selectedUtilityFeatureMap.Count > 0; }
        }

        /// <summary>
        /// Gets the feature dictionary with a value of feature class and features.
        /// </summary>
        /// <value>The feature dictionary.</value>
        public IDictionary<FeatureClass, ICollection<Autodesk.Map.IM.Data.Feature>> SelectedFeatureDictionary
        {
            get { return selectedFeatureMap; }
        }

        /// <summary>
        /// Gets the utility feature dictionary with a value of utility feature class and utility features.
        /// </summary>
        /// <value>The utility feature dictionary.</value>
        public IDictionary<FeatureClass, ICollection<UtilityFeature>> SelectedUtilityFeatureDictionary
        {
            get { return selectedUtilityFeatureMap; }
        }

        /// <summary>
        /// Gets the feature dictionary with a value of feature class and invalid features.
        /// </summary>
        /// <value>The invalid feature dictionary.</value>
        public IDictionary<FeatureClass, ICollection<Autodesk.Map.IM.Data.Feature>> InvalidFeatureDictionary
        {
            get { return invalidFeatureMap; }
        }

        /// <summary>
        /// Get a flag indicating whether to expand the tree view on ReviewModifyControl.
        /// </summary>
        public bool ReviewTreeExpaned
        {
            get
            {
                // A value that was set explicitly always wins over the derived default.
                if (reviewTreeExpaned != null)
                {
                    return reviewTreeExpaned.Value;
                }
                // With no explicit value, the tree expands once any valid feature exists. That
                // choice is then stored, so removing every feature later does not collapse the
                // tree. With nothing selected, false is returned and nothing is stored, so the
                // next read checks again.
                if (selectedFeatureMap.Count > 0 || selectedUtilityFeatureMap.Count > 0)
                {
                    reviewTreeExpaned = true;
                    return true;
                }
                return false;
            }
            set
            {
                // Comparing against the nullable field means the first explicit set raises a
                // change even when it equals the derived default.
                if (value != reviewTreeExpaned)
                {
                    reviewTreeExpaned = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Add the specified features to the selection list.
        /// </summary>
        /// <param name="features">The normal feature list.</param>
        public void AddFeatures(ICollection<Autodesk.Map.IM.Data.Feature> features)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            // An empty list returns before OnDataChanged, so listeners are not notified.
            if (features.Count == 0)
            {
                return;
            }
            // put features into map
            AssignFeaturesToMaps(features);
            OnDataChanged();
        }

        /// <summary>
        /// Removes the specified features from selection list.
        /// </summary>
        /// <param name="features">The normal feature list.</param>
        /// <param name="utilityFeatures">The utility feature list.</param>
        public void RemoveFeatures(ICollection<Autodesk.Map.IM.Data.Feature> features, ICollection<UtilityFeature> utilityFeatures)
        {
            // Throws before the null checks of the overload if features is null, because
            // ToFcFidList is called on it first.
            RemoveFeatures(features.ToFcFidList(), utilityFeatures);
        }

        /// <summary>
        /// Removes the specified features from selection list.
        /// </summary>
        /// <param name="features">The normal feature list.</param>
        /// <param name="utilityFeatures">The utility feature list.</param>
        public void RemoveFeatures(ICollection<FcFidPair> features, ICollection<UtilityFeature> utilityFeatures)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            if (utilityFeatures == null)
            {
                throw new ArgumentNullException("utilityFeatures");
            }
            // Nothing to remove means no change notification.
            if (features.Count == 0 && utilityFeatures.Count == 0)
            {
                return;
            }

            foreach (FcFidPair pair in features)
            {
                // A fresh feature object is built only as a lookup key. The ID comparer matches it
                // against the stored instance.
                Feature feature = pair.FeatureClass.CreateFeature(pair.Fid);
                // The same pair is removed from both the plain and the invalid maps. A pair that
                // is not present in a map leaves that map unchanged.
                selectedFeatureMap.RemoveValue(feature.FeatureClass, feature);
                invalidFeatureMap.RemoveValue(feature.FeatureClass, feature);
            }
            foreach (UtilityFeature utilityFeature in utilityFeatures)
            {
                // Utility features are stored under their attribute feature class, so removal must
                // use the same key.
                selectedUtilityFeatureMap.RemoveValue(utilityFeature.UtilityFeatureClass.AttrFeatureClass, utilityFeature);
            }
            // Raised whenever either list is non-empty, even if nothing was actually removed.
            OnDataChanged();
        }

        /// <summary>
        /// Assign the new features to valid features map or invalid features map.
        /// </summary>
        /// <param name="newFeatures">The new features.</param>
        void AssignFeaturesToMaps(ICollection<Autodesk.Map.IM.Data.Feature> newFeatures)
        {

            //prepare to partition the map

            Autodesk.Map.IM.Collections.Generic.HashSet<long> allOurFcIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            // Collects the feature class IDs owned by any utility: its point and line classes and
            // each entity's attribute class. A feature whose class ID is not in this set is
            // treated as a plain feature.
            foreach (Autodesk.Map.IM.Data.Utility utility in Document.Connection.Utilities)
            {
                allOurFcIds.Put(utility.PointFeatureClassID);
                allOurFcIds.Put(utility.LineFeatureClassID);
                foreach (UtilityEntity entity in utility.Dictionary)
                {
                    allOurFcIds.Put(entity.AttrFeatureClassID);
                }
            }

            // Utility features are first grouped by utility class, so each class can resolve a
            // whole batch at once. Attribute records and geometry records are kept apart because
            // they are resolved by different calls.
            MultiHashMap<UtilityFeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>> utilityAttributeFeatureMap =
                new MultiHashMap<UtilityFeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>>(
                    EqualityComparers.DefaultEqualityComparer<UtilityFeatureClass>.Instance,
                    ContainerManipulators.HashSetManipulator<Feature>.Instance,
                    FeatureIdEqualityComparer.Instance);
            MultiHashMap<UtilityFeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>> utilityGraphicFeatureMap =
                new MultiHashMap<UtilityFeatureClass, Feature, Autodesk.Map.IM.Collections.Generic.HashSet<Feature>>(
                    EqualityComparers.DefaultEqualityComparer<UtilityFeatureClass>.Instance,
                    ContainerManipulators.HashSetManipulator<Feature>.Instance,
                    FeatureIdEqualityComparer.Instance);

            foreach (Feature newFeature in newFeatures)
            {
                // Only classes that belong to a utility go through the utility class lookup. Every
                // other feature goes straight to the plain selection.
                if (allOurFcIds.Contains(newFeature.FeatureClass.ID))
                {
                    UtilityFeatureClass type = UtilityFeatureClassFactory.GetInstance(newFeature);
                    // A class ID that belongs to a utility but yields no utility class cannot be
                    // resolved into a utility feature, so the feature is kept as unclassifiable.
                    if (type == null)
                    {
                        invalidFeatureMap.PutValue(newFeature.FeatureClass, newFeature);
                    }
                    else if (newFeature.FeatureClass.Type == FeatureClassType.Attribute)
                    {
                        utilityAttributeFeatureMap.PutValue(type, newFeature);
                    }
                    else if (newFeature.FeatureClass.Type == FeatureClassType.Point ||
                        newFeature.FeatureClass.Type == FeatureClassType.LineString)
                    {
                        utilityGraphicFeatureMap.PutValue(type, newFeature);
                    }
                    else
                    {
                        // A utility class that is neither relation, point nor line has no
                        // resolving call, so its feature is unclassifiable.
                        invalidFeatureMap.PutValue(newFeature.FeatureClass, newFeature);
                    }
                }
                else
                {
                    selectedFeatureMap.PutValue(newFeature.FeatureClass, newFeature);
                }
            }

            // Resolved utility features are keyed by the attribute feature class, for both
            // attribute and geometry sources. A utility feature reached through both its attribute
            // record and its geometry therefore lands under one key, and the
            // UtilityFeatureIdEqualityComparer set decides whether it counts once.
            foreach (KeyValuePair<UtilityFeatureClass, ICollection<Feature>> entry in utilityAttributeFeatureMap)
            {
                selectedUtilityFeatureMap.PutValues(entry.Key.AttrFeatureClass, entry.Key.GetUtilityFeaturesFromAttrFeatures(entry.Value));
            }

            foreach (KeyValuePair<UtilityFeatureClass, ICollection<Feature>> entry in utilityGraphicFeatureMap)
            {
                selectedUtilityFeatureMap.PutValues(entry.Key.AttrFeatureClass, entry.Key.GetUtilityFeaturesFromGeomFeatures(entry.Value));
            }
        }

        /// <summary>
        /// Retrieves the settings.
        /// </summary>
        public override void RetrieveSettings()
        {

        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        public override void SaveSettings()
        {

        }
    }
}
