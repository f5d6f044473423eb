/*
 * Builds the manhole category node of the inspection explorer. Each manhole becomes a child node,
 * and that manhole's inspections become its own children. The input is either attribute features,
 * which are converted through a utility feature class, or utility features already found by a
 * spatial query; both paths end in LoadManholes.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    internal class ManholeCategoryNodeInformation : CategoryNodeInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeCategoryNodeInformation"/> class.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="utilityFeatureClass">The utility feature class.</param>
        public ManholeCategoryNodeInformation([NotNull] ICollection<Feature> features, [NotNull] UtilityFeatureClass utilityFeatureClass)
            : base(Resources.Manhole, InspectionManagerExplorerController.CategoryImage)
        {
            // Attribute features are converted to utility features before loading.
            List<UtilityFeature> utilityFeatures = utilityFeatureClass.GetUtilityFeaturesFromAttrFeatures(features);
            LoadManholes(utilityFeatures);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManholeCategoryNodeInformation"/> class.
        /// </summary>
        /// <param name="utilityFeatures">The utility features.</param>
        public ManholeCategoryNodeInformation([NotNull] IEnumerable<UtilityFeature> utilityFeatures)
            : base(Resources.Manhole, InspectionManagerExplorerController.CategoryImage)
        {
            LoadManholes(utilityFeatures);
        }

        /// <summary>
        /// Loads the manholes.
        /// </summary>
        /// <param name="utilityFeatures">The utility features.</param>
        private void LoadManholes([NotNull] IEnumerable<UtilityFeature> utilityFeatures)
        {
            foreach (UtilityFeature utilityFeature in utilityFeatures)
            {
                UtilityFeatureNodeInformation utilityFeatureNodeInformation = new UtilityFeatureNodeInformation(utilityFeature);
                // A node is added only when the utility feature has an attribute feature that
                // resolves to a Manhole; anything else is dropped. A manhole with no inspections
                // still appears, with no children.
                if (utilityFeature.AttrFeature != null)
                {
                    Manhole manhole = UtilityFeatureItem.GetFeatureItemFromFeature(utilityFeature.AttrFeature) as Manhole;
                    if (manhole != null)
                    {
                        foreach (ManholeInspection inspection in manhole.Inspections)
                        {
                            utilityFeatureNodeInformation.GetSubnodes().Add(new ManholeInspectionNodeInformation(inspection));
                        }
                        GetSubnodes().Add(utilityFeatureNodeInformation);
                    }   
                }
            }
        }

        #endregion
    }
}
