/*
 * Takes the features a user picked, groups them by feature class and turns those that belong to a
 * utility into utility features, splitting off any that cannot be fully built. The layer in
 * featureSelectionLayer supplies the document, the available classes and the class filter, and it
 * also receives the final selection. AddSelectedFeatures runs LoadUtilityFeatures and then
 * FilterSelection. Both change the same grouped maps in place, and the layer is notified once
 * before filtering and once after. Initialize is meant to run after construction, to build the
 * controls and fill the class tree.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Utilities;
namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// Selection controller that sends grouped, utility-aware and filtered selections to a
    /// FeatureSelectionEnhancedLayer rather than adding features directly.
    /// </summary>
    internal class FeatureSelectionEnhancedController : DefaultFeatureSelectionController
    {
        /// <summary>
        /// Layer that provides the available and loadable feature classes and the class filter,
        /// raises the selection events and stores the added features.
        /// </summary>
        private readonly FeatureSelectionEnhancedLayer featureSelectionLayer;

        public FeatureSelectionEnhancedController(FeatureSelectionEnhancedLayer featureSelectionLayer, IFeatureSelectionContainer selectionContainer, bool isThemeSupportable) :base(featureSelectionLayer.Document, selectionContainer, isThemeSupportable)
        {
            if (featureSelectionLayer == null)
            {
                throw    new ArgumentNullException ("featureSelectionLayer");
            }
            if (featureSelectionLayer.Document == null)
            {
                throw    new ArgumentException ("No Topobase document is on the layer.", "featureSelectionLayer");
            }
            this.featureSelectionLayer = featureSelectionLayer;
        }

        /// <summary>
        /// Same as the main constructor, with theme support turned off.
        /// </summary>
        public FeatureSelectionEnhancedController(FeatureSelectionEnhancedLayer featureSelectionLayer, IFeatureSelectionContainer selectionContainer)
            : this(featureSelectionLayer, selectionContainer, false)
        {
        }

        /// <summary>
        /// Builds the base controls first, because GetControl can only find the class-selection
        /// control after InitControls has run. If that control is missing or of another type, the
        /// tree view step is skipped.
        /// </summary>
        public void Initialize()
        {
            InitControls();
            SelectFromFeatureClassControl selectFromFeatureClassControl = GetControl(SELECTFROMFEATURECLASS) as SelectFromFeatureClassControl;
            if (selectFromFeatureClassControl != null)
            {
                selectFromFeatureClassControl.InitializeTreeView(featureSelectionLayer.AvailableFeatureClasses);
            }
        }

        /// <summary>
        /// Returns how many features the layer actually added. statusText always uses the original
        /// input count. For example, 10 features in with 4 added gives a message built from 10 and
        /// 4, and a return of 4.
        /// </summary>
        public override int AddSelectedFeatures(IList<Feature> featureList, out string statusText, GenericDelegate disableCancelThread)
        {
            if (featureList == null)
            {
                throw    new ArgumentNullException ("featureList");
            }
            int count = featureList.Count;
            // An empty list returns at once with a null status, so the layer raises no events.
            if (count == 0)
            {
                statusText = null;
                return 0;
            }

            // Each feature class becomes a key whose list collects that class's features from the
            // input.
            MultiHashMap<FeatureClass, Feature, List<Feature>> selectedFeatures = new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance);
            foreach (Feature feature in featureList)
            {
                selectedFeatures.AddValue(feature.FeatureClass, feature);
            }
            MultiHashMap<FeatureClass, Feature, List<Feature>> invalidUtilityFeatures;
            MultiHashMap<UtilityFeatureClass, UtilityFeature, List<UtilityFeature>> selectedUtilityFeatures = LoadUtilityFeatures(selectedFeatures, out invalidUtilityFeatures);
            // Both events get the same map instances. Handlers that keep them will see
            // FilterSelection's removals made afterwards.
            featureSelectionLayer.OnNewSelectedFeatures(featureSelectionLayer, new OnSelectedFeatureEventArgs(selectedFeatures, selectedUtilityFeatures, invalidUtilityFeatures));
            FilterSelection(selectedFeatures, selectedUtilityFeatures, invalidUtilityFeatures);
            featureSelectionLayer.OnNewFilteredFeatures(featureSelectionLayer, new OnSelectedFeatureEventArgs(selectedFeatures, selectedUtilityFeatures, invalidUtilityFeatures));
            // Everything was filtered out or dropped, so the status carries only the total and the
            // layer is not called.
            if (selectedFeatures.Count == 0 && selectedUtilityFeatures.Count == 0 && invalidUtilityFeatures.Count == 0)
            {
                statusText = string.Format(Resources.FSFeaturesSelectedInTotalFilterCriteria, count);
                return 0;
            }
            // The cancel callback runs only once there is something to add, just before the layer
            // does the work.
            if (disableCancelThread != null)
            {
                disableCancelThread();
            }
            int addedCount = featureSelectionLayer.AddSelectedFeatures(selectedFeatures, selectedUtilityFeatures, invalidUtilityFeatures);
            // The layer accepted none of the remaining features, so the message takes only the
            // total.
            if (addedCount == 0)
            {
                statusText = string.Format(Resources.FSFeaturesSelectedInTotalTheyAreAlreadyInTheSelection, count);
                return 0;
            }
            statusText = string.Format(Resources.FSFeaturesSelectedInTotalPartAddedToTheSelection, count, addedCount);
            return addedCount;
        }

        /// <summary>
        /// Fills the returned map with utility features, and the out map with features whose
        /// utility feature could not be fully built. It then removes from selectedFeatures the
        /// attribute and geometry classes of every utility class found, and every class with
        /// invalid features, so those classes are not passed on again as plain features.
        /// </summary>
        private MultiHashMap<UtilityFeatureClass, UtilityFeature, List<UtilityFeature>> LoadUtilityFeatures(MultiHashMap<FeatureClass, Feature, List<Feature>> selectedFeatures, out MultiHashMap<FeatureClass, Feature, List<Feature>> invalidUtilityFeatures)
        {
            invalidUtilityFeatures = new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance);
            MultiHashMap<UtilityFeatureClass, UtilityFeature, List<UtilityFeature>> multiHashMap = new MultiHashMap<UtilityFeatureClass, UtilityFeature, List<UtilityFeature>>(ContainerManipulators.CollectingListManipulator<UtilityFeature>.Instance);
            // When the connection has no utilities, both maps come back empty and selectedFeatures
            // is left unchanged.
            if (Document.Connection.Utilities.Count == 0)
            {
                return multiHashMap;
            }

            foreach (KeyValuePair<FeatureClass, System.Collections.Generic.ICollection<Feature>> keyValuePair in selectedFeatures)
            {
                // For an attribute table the factory may return null, and then the class stays in
                // the plain selection.
                if (keyValuePair.Key.IsAttributeTable)
                {
                    UtilityFeatureClass instance = UtilityFeatureClassFactory.GetInstance(keyValuePair.Key);
                    if (instance != null)
                    {
                        System.Collections.Generic.ICollection<UtilityFeature> utilityFeaturesFromAttrFeatures = instance.GetUtilityFeaturesFromAttrFeatures(keyValuePair.Value);
                        foreach (UtilityFeature utilityFeature in utilityFeaturesFromAttrFeatures)
                        {
                            multiHashMap.AddValue(instance, utilityFeature);
                        }
                    }
                }
                else if (keyValuePair.Key.Type == FeatureClassType.LineString || keyValuePair.Key.Type == FeatureClassType.Polygon)
                {
                    Autodesk.Map.IM.Data.Utility utility = keyValuePair.Key.Connection.Utilities.GetUtility(keyValuePair.Key);
                    if (utility != null)
                    {
                        List<UtilityFeature> list = UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(keyValuePair.Value);
                        // A count mismatch means some geometry features produced no utility
                        // feature. For example, 5 lines giving 3 utility features leaves 2 lines,
                        // and those 2 go to the invalid map under their own class.
                        if (list.Count != keyValuePair.Value.Count)
                        {
                            List<Feature> leftOut = new List<Feature>(keyValuePair.Value);
                            foreach (UtilityFeature utilityFeature in list)
                            {
                                leftOut.Remove(utilityFeature.GeomFeature);
                            }
                            foreach (Feature feature in leftOut)
                            {
                                invalidUtilityFeatures.AddValue(feature.FeatureClass, feature);
                            }
                        }
                        foreach (UtilityFeature utilityFeature in list)
                        {
                            // A utility feature with no attribute feature is invalid. It is stored
                            // under the attribute class but holds the geometry feature, so the
                            // invalid map can mix attribute-class keys with geometry features as
                            // values.
                            if (utilityFeature.AttrFeature != null)
                            {
                                multiHashMap.AddValue(utilityFeature.UtilityFeatureClass, utilityFeature);
                            }
                            else
                            {
                                invalidUtilityFeatures.AddValue(utilityFeature.UtilityFeatureClass.AttrFeatureClass, utilityFeature.GeomFeature);
                            }
                        }
                    }
                }
            }
            // The removals come after the main loop, so selectedFeatures is not changed while it
            // is still being enumerated above.
            foreach (UtilityFeatureClass utilityFeatureClass in multiHashMap.Keys)
            {
                if (selectedFeatures.ContainsKey(utilityFeatureClass.AttrFeatureClass))
                {
                    selectedFeatures.Remove(utilityFeatureClass.AttrFeatureClass);
                }
                if (selectedFeatures.ContainsKey(utilityFeatureClass.GeomFeatureClass))
                {
                    selectedFeatures.Remove(utilityFeatureClass.GeomFeatureClass);
                }
            }
            // The whole class leaves the plain selection even if only some of its features were
            // invalid. The valid ones are already in the utility map.
            foreach (FeatureClass featureClass in invalidUtilityFeatures.Keys)
            {
                if (selectedFeatures.ContainsKey(featureClass))
                {
                    selectedFeatures.Remove(featureClass);
                }
            }
            return multiHashMap;
        }

        /// <summary>
        /// Drops plain classes outside the layer's filter. A utility class is judged by its
        /// attribute class. An invalid entry is dropped only when its key is an attribute table
        /// outside the filter, so geometry-class keys in the invalid map are kept.
        /// </summary>
        private void FilterSelection(MultiHashMap<FeatureClass, Feature, List<Feature>> selectedFeatures, MultiHashMap<UtilityFeatureClass, UtilityFeature, List<UtilityFeature>> selectedUtilityFeatures, MultiHashMap<FeatureClass, Feature, List<Feature>> invalidUtilityFeatures)
        {
            // Keys are gathered first and removed afterwards, so no map changes while its keys are
            // being enumerated.
            List<FeatureClass> classesToRemove = new List<FeatureClass>();
            foreach (FeatureClass item in selectedFeatures.Keys)
            {
                if (!featureSelectionLayer.IsInFeatureClassFilter(item))
                {
                    classesToRemove.Add(item);
                }
            }
            foreach (FeatureClass key in classesToRemove)
            {
                selectedFeatures.Remove(key);
            }
            List<UtilityFeatureClass> utilityClassesToRemove = new List<UtilityFeatureClass>();
            foreach (UtilityFeatureClass utilityClass in selectedUtilityFeatures.Keys)
            {
                if (!featureSelectionLayer.IsInFeatureClassFilter(utilityClass.AttrFeatureClass))
                {
                    utilityClassesToRemove.Add(utilityClass);
                }
            }
            foreach (UtilityFeatureClass utilityClass in utilityClassesToRemove)
            {
                selectedUtilityFeatures.Remove(utilityClass);
            }
            List<FeatureClass> invalidClassesToRemove = new List<FeatureClass>();
            foreach (FeatureClass featureClass in invalidUtilityFeatures.Keys)
            {
                if (featureClass.IsAttributeTable && !featureSelectionLayer.IsInFeatureClassFilter(featureClass))
                {
                    invalidClassesToRemove.Add(featureClass);
                }
            }
            foreach (FeatureClass featureClass in invalidClassesToRemove)
            {
                invalidUtilityFeatures.Remove(featureClass);
            }
        }

        /// <summary>
        /// Passes straight through to the layer's list of loadable classes.
        /// </summary>
        public override System.Collections.Generic.ICollection<FeatureClass> AvailableLoadFeatureClasses()
        {
            return featureSelectionLayer.AvailableLoadFeatureClasses();
        }
    }
}
