using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// The state behind FeatureSelectionEnhanced: the feature classes that may be selected, the
    /// filter (the classes whose features are taken into the selection) and the selection itself,
    /// held as plain features, utility features and invalid utility features by class. The
    /// selection, filter and review controls share one layer and follow it through its events.
    /// </summary>
    public class FeatureSelectionEnhancedLayer : INotifyPropertyChanged
    {
        private readonly Document document;
        private readonly List<FeatureClass> availableFeatureClasses;
        private readonly List<FeatureClass> filterFeatureClasses;
        private readonly List<FeatureClass> filteredFeatureClasses;

        private readonly MultiHashMap<FeatureClass, Feature, Collections.Generic.HashSet<Feature>> selectedFeatures =
            new MultiHashMap<FeatureClass, Feature, Collections.Generic.HashSet<Feature>>(ContainerManipulators.HashSetManipulator<Feature>.Instance);
        private readonly MultiHashMap<UtilityFeatureClass, UtilityFeature, Collections.Generic.HashSet<UtilityFeature>> selectedUtilityFeatures =
            new MultiHashMap<UtilityFeatureClass, UtilityFeature, Collections.Generic.HashSet<UtilityFeature>>(ContainerManipulators.HashSetManipulator<UtilityFeature>.Instance);
        private readonly MultiHashMap<FeatureClass, Feature, Collections.Generic.HashSet<Feature>> selectedInvalidUtilityFeatures =
            new MultiHashMap<FeatureClass, Feature, Collections.Generic.HashSet<Feature>>(ContainerManipulators.HashSetManipulator<Feature>.Instance);

        /// <summary>
        /// The filter offers the same classes that may be selected.
        /// </summary>
        public FeatureSelectionEnhancedLayer(Document document, ICollection<FeatureClass> availableFeatureClasses)
            : this(document, availableFeatureClasses, availableFeatureClasses)
        {
        }

        /// <summary>
        /// Every class of the filter starts in the filter, so that nothing is filtered out until the
        /// user (or the stored setting) says so.
        /// </summary>
        public FeatureSelectionEnhancedLayer(Document document, ICollection<FeatureClass> availableFeatureClasses, ICollection<FeatureClass> availableFilterFeatureClasses)
        {
            if (document == null) throw new ArgumentNullException("document");
            if (availableFeatureClasses == null) throw new ArgumentNullException("availableFeatureClasses");
            if (availableFilterFeatureClasses == null) throw new ArgumentNullException("availableFilterFeatureClasses");
            this.document = document;
            this.availableFeatureClasses = new List<FeatureClass>(availableFeatureClasses);
            filterFeatureClasses = new List<FeatureClass>(availableFilterFeatureClasses);
            filteredFeatureClasses = new List<FeatureClass>(availableFilterFeatureClasses);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event SelectedFeatureEventHandler SelectedFeatureChanged;

        public event OnSelectedFeatureEventHandler NewSelectedFeatures;

        public event OnSelectedFeatureEventHandler NewFilteredFeatures;

        public event GetAvailableLoadFeatureClasses GetAvailableLoadFeatureClasses;

        public Document Document
        {
            get { return document; }
        }

        public ICollection<FeatureClass> AvailableFeatureClasses
        {
            get { return availableFeatureClasses; }
        }

        /// <summary>
        /// A copy of the classes in the filter; the filter control binds to it.
        /// </summary>
        public List<FeatureClass> FilteredFeatureClasses
        {
            get { return new List<FeatureClass>(filteredFeatureClasses); }
        }

        /// <summary>
        /// A copy of the classes of the filter that are left out of it.
        /// </summary>
        public List<FeatureClass> NonFilteredFeatureClasses
        {
            get { return filterFeatureClasses.FindAll(fc => !filteredFeatureClasses.Contains(fc)); }
        }

        /// <summary>
        /// The IDs of the classes in the filter. Setting it puts exactly the filter's classes with
        /// these IDs in the filter; unknown IDs are passed over.
        /// </summary>
        public IList<long> FilteredFeatureClassIDs
        {
            get { return filteredFeatureClasses.ConvertAll(fc => fc.ID); }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                filteredFeatureClasses.Clear();
                foreach (FeatureClass fc in filterFeatureClasses)
                {
                    if (value.Contains(fc.ID))
                    {
                        filteredFeatureClasses.Add(fc);
                    }
                }
                OnPropertyChanged("FilteredFeatureClasses");
            }
        }

        public ITbDictionary<FeatureClass, ICollection<Feature>> SelectedFeatures
        {
            get { return selectedFeatures; }
        }

        public ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> SelectedUtilityFeatures
        {
            get { return selectedUtilityFeatures; }
        }

        public ITbDictionary<FeatureClass, ICollection<Feature>> SelectedInvalidUtilityFeatures
        {
            get { return selectedInvalidUtilityFeatures; }
        }

        public void AddFilteredFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException("featureClass");
            if (!filteredFeatureClasses.Contains(featureClass))
            {
                filteredFeatureClasses.Add(featureClass);
            }
        }

        public void RemoveFilteredFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException("featureClass");
            filteredFeatureClasses.Remove(featureClass);
        }

        public bool IsInFeatureClassFilter(FeatureClass featureClass)
        {
            return filteredFeatureClasses.Contains(featureClass);
        }

        /// <summary>
        /// The classes to load features from: those in the filter, narrowed by the host's
        /// GetAvailableLoadFeatureClasses handler where there is one.
        /// </summary>
        public ICollection<FeatureClass> AvailableLoadFeatureClasses()
        {
            ICollection<FeatureClass> filtered = FilteredFeatureClasses;
            return GetAvailableLoadFeatureClasses != null ? GetAvailableLoadFeatureClasses(filtered) : filtered;
        }

        public void OnNewSelectedFeatures(object sender, OnSelectedFeatureEventArgs e)
        {
            if (NewSelectedFeatures != null) NewSelectedFeatures(sender, e);
        }

        public void OnNewFilteredFeatures(object sender, OnSelectedFeatureEventArgs e)
        {
            if (NewFilteredFeatures != null) NewFilteredFeatures(sender, e);
        }

        /// <summary>
        /// Adds the features that are not selected yet and returns how many were added. The
        /// classes that got new features are named in one SelectedFeatureChanged (Add).
        /// </summary>
        public int AddSelectedFeatures(ITbDictionary<FeatureClass, ICollection<Feature>> features,
            ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> utilityFeatures,
            ITbDictionary<FeatureClass, ICollection<Feature>> invalidUtilityFeatures)
        {
            int added = 0;
            List<FeatureClass> changedClasses = new List<FeatureClass>();
            List<UtilityFeatureClass> changedUtilityClasses = new List<UtilityFeatureClass>();
            List<FeatureClass> changedInvalidClasses = new List<FeatureClass>();
            added += Put(selectedFeatures, features, changedClasses);
            added += Put(selectedUtilityFeatures, utilityFeatures, changedUtilityClasses);
            added += Put(selectedInvalidUtilityFeatures, invalidUtilityFeatures, changedInvalidClasses);
            if (added > 0)
            {
                OnSelectedFeatureChanged(new SelectedFeatureEventArgs(SelectFeatureAction.Add, changedClasses, changedUtilityClasses, changedInvalidClasses));
            }
            return added;
        }

        /// <summary>
        /// Removes the named features from the selection; a class left without features is
        /// dropped. The classes that lost features are named in one SelectedFeatureChanged (Remove).
        /// </summary>
        public void RemoveSelectedFeatures(IList<FcFidPair> features, IList<UtilityFeature> utilityFeatures, IList<FcFidPair> invalidUtilityFeatures)
        {
            List<FeatureClass> changedClasses = Remove(selectedFeatures, features);
            List<UtilityFeatureClass> changedUtilityClasses = new List<UtilityFeatureClass>();
            if (utilityFeatures != null)
            {
                foreach (UtilityFeature utilityFeature in utilityFeatures)
                {
                    UtilityFeatureClass ufc = utilityFeature.UtilityFeatureClass;
                    if (selectedUtilityFeatures.RemoveValue(ufc, utilityFeature))
                    {
                        if (!changedUtilityClasses.Contains(ufc)) changedUtilityClasses.Add(ufc);
                        if (selectedUtilityFeatures[ufc].Count == 0) selectedUtilityFeatures.Remove(ufc);
                    }
                }
            }
            List<FeatureClass> changedInvalidClasses = Remove(selectedInvalidUtilityFeatures, invalidUtilityFeatures);
            if (changedClasses.Count + changedUtilityClasses.Count + changedInvalidClasses.Count > 0)
            {
                OnSelectedFeatureChanged(new SelectedFeatureEventArgs(SelectFeatureAction.Remove, changedClasses, changedUtilityClasses, changedInvalidClasses));
            }
        }

        private static int Put<TKey, TValue>(MultiHashMap<TKey, TValue, Collections.Generic.HashSet<TValue>> target,
            ITbDictionary<TKey, ICollection<TValue>> source, List<TKey> changedKeys)
        {
            int added = 0;
            if (source == null) return 0;
            foreach (KeyValuePair<TKey, ICollection<TValue>> entry in source)
            {
                foreach (TValue value in entry.Value)
                {
                    if (target.PutValue(entry.Key, value))
                    {
                        added++;
                        if (!changedKeys.Contains(entry.Key)) changedKeys.Add(entry.Key);
                    }
                }
            }
            return added;
        }

        private static List<FeatureClass> Remove(MultiHashMap<FeatureClass, Feature, Collections.Generic.HashSet<Feature>> target, IList<FcFidPair> pairs)
        {
            List<FeatureClass> changed = new List<FeatureClass>();
            if (pairs == null) return changed;
            foreach (FcFidPair pair in pairs)
            {
                ICollection<Feature> features;
                if (pair.IsNullFeaturePair || !target.TryGetValue(pair.FeatureClass, out features)) continue;
                Feature found = null;
                foreach (Feature feature in features)
                {
                    if (feature != null && feature.FID == pair.Fid)
                    {
                        found = feature;
                        break;
                    }
                }
                if (found != null && target.RemoveValue(pair.FeatureClass, found))
                {
                    if (!changed.Contains(pair.FeatureClass)) changed.Add(pair.FeatureClass);
                    if (target[pair.FeatureClass].Count == 0) target.Remove(pair.FeatureClass);
                }
            }
            return changed;
        }

        private void OnSelectedFeatureChanged(SelectedFeatureEventArgs e)
        {
            if (SelectedFeatureChanged != null) SelectedFeatureChanged(this, e);
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
