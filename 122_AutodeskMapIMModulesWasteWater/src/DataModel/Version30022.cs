/*
 * Brings a document to structure version 3.0.22 by switching off every active rule base of a fixed
 * list of feature rules and then regenerating the database triggers. The list includes waste water
 * FeatureRules entries and point and line rules from Autodesk.Map.IM.Utilities.App. It also covers
 * all seven rules that Version30015 binds. UpdateStructure resolves each entry to a RuleDef,
 * clears Active on its active rule bases and saves each one. It calls UpdateTriggers once, in a
 * finally block. A flag keeps a trigger failure from replacing an exception already raised by the
 * loop.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using System.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.22 documentupdate.
    /// Deactivate unnecessary global rules, otherwise 
    /// there's a mess when the same rules are added (with the (near) same registry key settings) 
    /// to different feature classes.
    /// </summary>
    [StructureUpdateDocument(StructureUpdateDocumentType.ImportDocument)]
    public class Version30022 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Each entry gives the assembly file, the class and the rule name. The array is built when
        /// the object is constructed, and UpdateStructure processes the entries in this order. An
        /// entry whose definition is not registered in the document is skipped.
        /// </summary>
        private FeatureRuleDefinition[] deactivateGlobal = new FeatureRuleDefinition[] {
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
                "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CompNbrOfSectionsManhole_AI"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CompNbrOfSectionsManhole_AU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeNbrOfSections_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeNbrOfSections_AIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeNbrOfSections_BD"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeNbrOfSections_AD"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules", "AutoSoftSplitLines_BIU"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules", "AutoSoftSplitLines_AIU"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules", "AutoSoftSplitAtVertex_BIU"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules", "AutoSoftSplitAtVertex_AIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules", "CreateStartEndNode"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules", "MoveConnectedLines_AU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules", "MoveConnectedLines_BU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules", "SetPointOrientation_BI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Utilities.App.dll",
            "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityPointFeatureRules", "SetPointOrientation_BU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CalcPipeLengthLine_AU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CalcPipeLengthSection_BI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CalcPipeLengthPoint_AI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeSectionElevation_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CopyInputOutputZ_BU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CopyInputOutputZ_AI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CopyLengthSection_BI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_CopyLengthLine_AU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeNextMaintDate_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ComputeSubDrainArea_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnDrainAreaWSubArea_BIU"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnManholeSubDrainArea_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSectionSubDrainArea_BI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSectionWashingArea_BI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSectionWashingArea_BU"),
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSubAreaWDrainArea_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSubDrainAreaManhole_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSubDrainAreaSection_BI"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnSubDrainAreaSection_BU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnWashingAreaSection_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll", 
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnectCover_BIU"), 
            new FeatureRuleDefinition("Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", "WW_ConnectCoverPolygon_AIU")};

         #region public update methods

        /// <summary>
        /// Gets version number.
        /// </summary>
        public override VersionNumber Version
        {
            // Update runners order update steps by this number, so 3.0.22 runs after 3.0.21 and
            // before 3.0.23.
            get { return new VersionNumber(3, 0, 22); }
        }

        /// <summary>
        /// Gets commentary for update structure.
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30022Description; }
        }

        /// <summary>
        /// Gets condition for update structure.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Looks up a DBResources key in the module's Resources.Culture. The manager is created on
        /// the first call and kept in _resourcesManager.
        /// </summary>
        private string GetString(string englishName)
        {
            if (this._resourcesManager == null)
            {
                _resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", this.GetType().Assembly);
            }
            string res = _resourcesManager.GetString(englishName,
                Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Culture);
            return res;
        }
        #endregion
        #region private variables
        /// <summary>
        /// Stays null until GetString first runs.
        /// </summary>
        private ResourceManager _resourcesManager = null;
        #endregion

        public override void UpdateStructure()
        {
            // Set only when the loop throws, so the finally block knows an exception is already on
            // its way out.
            bool hasException = false;
            try
            {
                foreach (FeatureRuleDefinition featureRuleDef in deactivateGlobal)
                {
                    // The indexer takes the rule name first, then assembly and class, which is the
                    // reverse of the FeatureRuleDefinition constructor's order. When it returns
                    // null, that entry is skipped.
                    RuleDef ruleDef = TBConnection.RuleDefs[featureRuleDef.RuleName, featureRuleDef.Assembly, featureRuleDef.ClassName];
                    if (null != ruleDef)
                    {
                        // Each rule base returned for this definition is examined, so a rule bound
                        // to several feature classes is switched off on all of them.
                        foreach (RuleBase ruleBase in TBConnection.RuleBases[ruleDef])
                        {
                            // Only active rule bases are changed and written, so running the
                            // method again on an already updated document issues no Update calls.
                            if (ruleBase.Active)
                            {
                                ruleBase.Active = false;
                                // Rule bases are saved one at a time. Triggers are rebuilt once,
                                // after the whole loop, in the finally block.
                                TBConnection.RuleBases.Update(ruleBase, false);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                hasException = true;
                // Rethrowing with a bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                try
                {
                    // This runs whether or not the loop finished. Rule bases switched off before a
                    // failure therefore still get their triggers regenerated.
                    TBConnection.RuleBases.UpdateTriggers();
                }
                catch (System.Exception)
                {
                    // If the loop failed on, for example, its third entry and UpdateTriggers then
                    // also throws, the trigger error is swallowed and the caller sees the loop's
                    // exception. If the loop succeeded, the trigger error is rethrown.
                    if (!hasException)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the three parts that identify a rule definition. Only the rule name is checked for
        /// null; assembly and class may be null.
        /// </summary>
        private class FeatureRuleDefinition
        {
            public FeatureRuleDefinition(string assembly, string className, string ruleName)
            {
                if (ruleName == null)
                {
                    // A null rule name in the deactivateGlobal initializer would make constructing
                    // Version30022 itself throw.
                    throw new ArgumentNullException("ruleName");
                }
                this.Assembly = assembly;
                this.ClassName = className;
                this.RuleName = ruleName;
            }

            public string Assembly;
            public string ClassName;
            public string RuleName;

            public override string ToString()
            {
                // Joins the three parts with dots. For example,
                // "Autodesk.Map.IM.Modules.WasteWater.dll.Autodesk.Map.IM.Modules.WasteWater.FeatureRules.WW_ConnectCover_BIU".
                return string.Format("{0}.{1}.{2}", this.Assembly, this.ClassName, this.RuleName);
            }
        }
    }
}
