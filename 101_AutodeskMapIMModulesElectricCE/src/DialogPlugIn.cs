using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    public class DialogPlugIn : CommonDialogPlugIn
    {
        public DialogPlugIn()
        {
            helpContextFormAffectedFeaturesChooser = Resources.help_FormAffectedFeaturesChooser;
        }

        #region Overrides
        /// <summary>
        /// Checks, belongs feature class to electric topology
        /// </summary>
        /// <returns>true, if belongs to the electric topology</returns>
        protected override bool IsInElectricTopology(FeatureClass featureClass)
        {
            // Electric topology means the feature class is registered in the "EL" utility
            // dictionary; an unknown utility key is not handled here.
            Data.Utility elUtility = Document.Connection.Utilities["EL"];
            UtilityDictionary utilityFeatureClasses = elUtility.Dictionary;

            if (utilityFeatureClasses.Contains(featureClass))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks, belongs feature class to structural topology
        /// </summary>
        /// <returns>true, if belongs to the structural topology</returns>
        protected override bool IsInStructuralTopology(FeatureClass featureClass)
        {
            // Structural topology uses the separate "EL_STR" utility, so one class can belong to
            // both, either or neither topology.
            Data.Utility strUtility = Document.Connection.Utilities["EL_STR"];
            UtilityDictionary utilityFeatureClasses = strUtility.Dictionary;
            if (utilityFeatureClasses.Contains(featureClass))
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
