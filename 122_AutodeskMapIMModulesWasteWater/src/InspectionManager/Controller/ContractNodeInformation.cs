/*
 * A node for a single contract feature. The constructor passes the feature straight to the base
 * node and adds no behaviour of its own.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    internal class ContractNodeInformation : FeatureNodeInformation
    {
        public ContractNodeInformation([NotNull] Feature feature) : base(feature)
        {
        }
    }
}
