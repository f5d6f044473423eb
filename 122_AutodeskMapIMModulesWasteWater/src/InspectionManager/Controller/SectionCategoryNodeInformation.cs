/*
 * Builds the section category node of the explorer tree: one child per section and, beneath each,
 * one child per inspection of that section. Both constructors end in LoadSections. The first
 * converts attribute features to utility features through the given feature class; the second
 * takes utility features directly.
 */
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    /// <summary>
    /// Node, containing Section nodes.
    /// </summary>
    internal class SectionCategoryNodeInformation : CategoryNodeInformation
    {
        /// <summary>
        /// Creates a nodes which contains categories.
        /// </summary>        
        public SectionCategoryNodeInformation([NotNull] System.Collections.Generic.ICollection<Feature> features, [NotNull] UtilityFeatureClass utilityFeatureClass) :
            base(Resources.Section, "Topic")
        {
            var utilitySections = utilityFeatureClass.GetUtilityFeaturesFromAttrFeatures(features);
            LoadSections(utilitySections);
        }
        
        /// <summary>
        /// Creates a nodes with all features from utilityFeatures parameter.
        /// </summary>
        /// <param name="utilityFeatures"></param>
        public SectionCategoryNodeInformation([NotNull] System.Collections.Generic.IEnumerable<UtilityFeature> utilityFeatures) : base(Resources.Section, "Topic")
        {
            LoadSections(utilityFeatures);
        }

        /// <summary>
        /// A child is added only when the utility feature has an attribute feature that resolves to
        /// a Section; any other entry is dropped. Three inputs including one non-section therefore
        /// give two children. Each section node gets its inspection subnodes before it is added.
        /// </summary>
        private void LoadSections([NotNull] System.Collections.Generic.IEnumerable<UtilityFeature> utilityFeatures)
        {
            foreach (var uf in utilityFeatures)
            {
                var node = new UtilityFeatureNodeInformation(uf);
                if (uf.AttrFeature != null)
                {
                    if (FeatureItem.GetFeatureItemFromFeature(uf.AttrFeature) is Section section)
                    {
                        foreach (var inspectionItem in section.Inspections)
                        {
                            node.GetSubnodes().Add(new SectionInspectionNodeInformation(inspectionItem));
                        }
                        GetSubnodes().Add(node);
                    }
                }
            }
       }
    }
}
