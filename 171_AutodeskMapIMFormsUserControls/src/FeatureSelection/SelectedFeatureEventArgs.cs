using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// What a change of the selection did.
    /// </summary>
    public enum SelectFeatureAction
    {
        Add,
        Remove,
        Clear
    }

    /// <summary>
    /// Names the classes whose selected features changed; their contents are read from the
    /// layer's current selection.
    /// </summary>
    public class SelectedFeatureEventArgs : EventArgs
    {
        public SelectedFeatureEventArgs(SelectFeatureAction action, ICollection<FeatureClass> changedFeatureClasses,
            ICollection<UtilityFeatureClass> changedUtilityFeatureClasses, ICollection<FeatureClass> changedInvalidUtilityFeatureClasses)
        {
            Action = action;
            ChangedFeatureClasses = changedFeatureClasses;
            ChangedUtilityFeatureClasses = changedUtilityFeatureClasses;
            ChangedInvalidUtilityFeatureClasses = changedInvalidUtilityFeatureClasses;
        }

        public SelectFeatureAction Action { get; private set; }

        public ICollection<FeatureClass> ChangedFeatureClasses { get; private set; }

        public ICollection<UtilityFeatureClass> ChangedUtilityFeatureClasses { get; private set; }

        public ICollection<FeatureClass> ChangedInvalidUtilityFeatureClasses { get; private set; }
    }

    /// <summary>
    /// The features that a selection picked, grouped by class: plain features, utility features and
    /// the features that should have been utility features but could not be paired.
    /// </summary>
    public class OnSelectedFeatureEventArgs : EventArgs
    {
        public OnSelectedFeatureEventArgs(ITbDictionary<FeatureClass, ICollection<Feature>> newSelectedFeatures,
            ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> newSelectedUtilityFeatures,
            ITbDictionary<FeatureClass, ICollection<Feature>> newSelectedInvalidUtilityFeatures)
        {
            NewSelectedFeatures = newSelectedFeatures;
            NewSelectedUtilityFeatures = newSelectedUtilityFeatures;
            NewSelectedInvalidUtilityFeatures = newSelectedInvalidUtilityFeatures;
        }

        public ITbDictionary<FeatureClass, ICollection<Feature>> NewSelectedFeatures { get; private set; }

        public ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> NewSelectedUtilityFeatures { get; private set; }

        public ITbDictionary<FeatureClass, ICollection<Feature>> NewSelectedInvalidUtilityFeatures { get; private set; }
    }

    public delegate void SelectedFeatureEventHandler(object sender, SelectedFeatureEventArgs e);

    public delegate void OnSelectedFeatureEventHandler(object sender, OnSelectedFeatureEventArgs e);

    /// <summary>
    /// Lets the host narrow the feature classes that may be loaded; it gets the classes of the
    /// filter and returns those to load.
    /// </summary>
    public delegate ICollection<FeatureClass> GetAvailableLoadFeatureClasses(ICollection<FeatureClass> filterFeatureClasses);
}
