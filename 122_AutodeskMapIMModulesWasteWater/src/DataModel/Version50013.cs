/*
 * Attaches five WasteWater feature rules to the connectivity class of every utility topology in
 * the document. Utilities without a topology, and topologies without a connectivity class, are
 * skipped. A GetString helper reads localized text from the DBResources resource set of this
 * assembly.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;
using System.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    [StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
    /// <summary>
    /// Add rules to compute WW Networks associated (or not) to a utility
    /// on the connectivity class of each utility topology.
    /// </summary>
    public class Version50013 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Created lazily by GetString and reused for later lookups.
        /// </summary>
        private ResourceManager _resourcesManager;

        #region Overrides
        public override VersionNumber Version
        {
            get { return new VersionNumber(5, 0, 13); }
        }

        public override string Commentary
        {
            get { return Resources.Version50013Description; }
        }

        public override bool UpdateCondition
        {
            get
            {
                // No Condition Specified
                return true;
            }
        }
        #endregion
        /// <summary>
        /// Get Localized string using invariant key
        /// </summary>
        /// <param name="englishName">key of string</param>
        /// <returns>Localized str</returns>
        private string GetString(string englishName)
        {
            if (_resourcesManager == null)
            {
                // The resource set is DBResources in the assembly containing this type. Lookups
                // use Resources.Culture, and ResourceManager returns null for a missing key.
                _resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.WasteWater.Properties.DBResources",
                     GetType().Assembly);
            }
            return _resourcesManager.GetString(englishName, Resources.Culture);
        }

        public override void UpdateStructure()
        {
            var utilities = TBConnection.Utilities;
            // Each rule is added once per qualifying utility, so several utilities sharing one
            // connectivity class would each add the rules to it.
            foreach (var utility in utilities)
            {
                if (utility.Topology != null)
                {
                    var fc = utility.Topology.ConnectivityClass;
                    if (fc != null)
                    {
                        // Each rule definition is looked up by its name, the WasteWater assembly
                        // file and the rules namespace, then attached to the connectivity class
                        // through RuleBases.Add.
                        RuleDef ruleDef = TBConnection.RuleDefs["WW_CalculateSectionTopoChange_AI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
                        TBConnection.RuleBases.Add(ruleDef, (FeatureClass)fc);

                        ruleDef = TBConnection.RuleDefs["WW_CalculateSectionTopoChange_BU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
                        TBConnection.RuleBases.Add(ruleDef, (FeatureClass)fc);

                        ruleDef = TBConnection.RuleDefs["WW_CalculateSectionTopoChange_AU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
                        TBConnection.RuleBases.Add(ruleDef, (FeatureClass)fc);

                        // The ComputeNbrOfSections rules are registered on the same connectivity
                        // class, after the three CalculateSection rules.
                        ruleDef = TBConnection.RuleDefs["WW_ComputeNbrOfSectionsTopoChange_BD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
                        TBConnection.RuleBases.Add(ruleDef, (FeatureClass)fc);
                        ruleDef = TBConnection.RuleDefs["WW_ComputeNbrOfSectionsTopoChange_AD", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
                        TBConnection.RuleBases.Add(ruleDef, (FeatureClass)fc);
                    }
                }
            }
        }
    }
}
