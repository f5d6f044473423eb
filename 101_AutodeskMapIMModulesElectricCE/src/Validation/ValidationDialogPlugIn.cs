/*
 * Decides whether a feature class counts as electric for validation, using the shared
 * electricTopology field. A null class or missing topology gives false; a topology member other
 * than EL_POINT or EL_LINE gives true; any other class is true only if a cable topology definition
 * lists its ID.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;





namespace Autodesk.Map.IM.Modules.ElectricCE.Validation
{
    /// <summary>
    /// Plugin class for electric validation dialog
    /// </summary>
    public class ValidationDialogPlugIn : Electric.Common.Validation.ValidationDialogPlugIn
    {
        /// <inheritdoc />
        protected override bool IsElectricFeatureClass([CanBeNull] Autodesk.Map.IM.Data.FeatureClass featureClass)
        {
            if (featureClass == null) { return false; }
            if (electricTopology == null) { return false; }
            // EL_POINT and EL_LINE match case-insensitively and fall through to the cable check.
            if (electricTopology.FeatureClasses.Contains(featureClass) && !featureClass.Name.Equals("EL_POINT", StringComparison.InvariantCultureIgnoreCase) && !featureClass.Name.Equals("EL_LINE", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Invariant culture keeps the ID string locale-independent, e.g. 1234 becomes "1234".
            string fcID = featureClass.ID.ToString(CultureInfo.InvariantCulture);
            foreach (var cableSplitDef in electricTopology.GetTopologyDefs(Autodesk.Map.IM.Data.Doc.Topologies.TopologyDef.DefTypeEnum.Cable))
            {
                // The first match ends the search; splitDef is not used.
                if (cableSplitDef.TopologyFcSplitList.TryGetWithIndex("ATTR_VALUE", fcID, out Autodesk.Map.IM.Data.Doc.Topologies.TopologyFcSplit splitDef ))
                {
                    return true;
                }
            }
            return false;
        }
    }

}
