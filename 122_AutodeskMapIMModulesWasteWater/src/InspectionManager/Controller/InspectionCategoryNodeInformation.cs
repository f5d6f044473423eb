/*
 * Builds a category node titled with the Inspections resource text. It holds one
 * InspectionNodeInformation subnode for each supplied feature.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    internal class InspectionCategoryNodeInformation : CategoryNodeInformation
    {
        public InspectionCategoryNodeInformation([NotNull] IEnumerable<Feature> features)
            : base(Resources.Inspections, "Topic")
        {
            // Subnodes keep the enumeration order. An empty sequence adds no subnodes, and a
            // repeated feature is added twice.
            foreach (var feature in features)
            {
                this.GetSubnodes().Add(new InspectionNodeInformation(feature));
            }
        }
    }
}
