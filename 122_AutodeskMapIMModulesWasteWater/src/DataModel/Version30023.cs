/*
 * Brings a document to structure version 3.0.23 by switching on every inactive rule base of two
 * base rules: LineLength_BIU and PolygonArea_BIU from Autodesk.Map.IM.BaseFeatureRules.
 * UpdateStructure follows the same pattern as the 3.0.22 step but in the opposite direction. It
 * resolves each listed definition, sets Active on its rule bases that are off, saves each one, and
 * regenerates triggers once in a finally block. The nested FeatureRuleDefinition class and the
 * GetString helper match those in the 3.0.22 class.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using System.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.23 documentupdate.
    /// Activate global rules required by Line/Polygon registry key settings.
    /// </summary>
    [StructureUpdateDocument(StructureUpdateDocumentType.ImportDocument)]
    public class Version30023 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// The two entries are processed in this order. An entry whose definition is not registered
        /// in the document is skipped.
        /// </summary>
        private FeatureRuleDefinition[] activateGlobal = new FeatureRuleDefinition[] 
                { 
                new FeatureRuleDefinition("Autodesk.Map.IM.BaseFeatureRules.dll", 
                "Autodesk.Map.IM.BaseFeatureRules.LineLengthRules", "LineLength_BIU"), 
                new FeatureRuleDefinition("Autodesk.Map.IM.BaseFeatureRules.dll", 
                "Autodesk.Map.IM.BaseFeatureRules.PolygonAreaRules", "PolygonArea_BIU") 
                };

        /// <summary>
        /// Filled on the first GetString call and reused after that.
        /// </summary>
        private ResourceManager _resourcesManager = null;

         #region public update methods

        /// <summary>
        /// Gets version number.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 23); }
        }

        /// <summary>
        /// Gets commentary for update structure.
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30023Description; }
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
        /// Returns the DBResources text for the key in the module's Resources.Culture, creating the
        /// manager only once.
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

        public override void UpdateStructure()
        {
            // Set only when the loop throws, so the finally block can tell whether an exception is
            // already propagating.
            bool hasException = false;
            try
            {
                foreach (FeatureRuleDefinition featureRuleDef in activateGlobal)
                {
                    // The indexer takes the rule name first, then assembly and class. A null
                    // result means the rule is not defined in this document.
                    RuleDef ruleDef = TBConnection.RuleDefs[featureRuleDef.RuleName, featureRuleDef.Assembly, featureRuleDef.ClassName];
                    if (null != ruleDef)
                    {
                        // Each rule base bound to this definition is visited, so the rule is
                        // switched on wherever it is attached.
                        foreach (RuleBase ruleBase in TBConnection.RuleBases[ruleDef])
                        {
                            // Only inactive rule bases are written, so a second run makes no
                            // Update calls.
                            if (!ruleBase.Active)
                            {
                                ruleBase.Active = true;
                                // Each changed rule base is saved on its own. Trigger regeneration
                                // waits for the finally block.
                                TBConnection.RuleBases.Update(ruleBase, false);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                hasException = true;
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
                try
                {
                    // This runs after both success and failure, so any rule bases switched on
                    // before an error still get triggers.
                    TBConnection.RuleBases.UpdateTriggers();
                }
                catch (System.Exception)
                {
                    // If the loop had already thrown, a trigger failure is dropped so the loop's
                    // exception reaches the caller. Otherwise the trigger failure is rethrown.
                    if (!hasException)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the assembly file, class and rule name of one rule definition. Only the rule name
        /// must not be null.
        /// </summary>
        private class FeatureRuleDefinition
        {
            public FeatureRuleDefinition(string assembly, string className, string ruleName)
            {
                if (ruleName == null)
                {
                    // A null rule name in the activateGlobal initializer would make constructing
                    // Version30023 throw.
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
                // Joins the parts with dots. For example,
                // "Autodesk.Map.IM.BaseFeatureRules.dll.Autodesk.Map.IM.BaseFeatureRules.LineLengthRules.LineLength_BIU".
                return string.Format("{0}.{1}.{2}", this.Assembly, this.ClassName, this.RuleName);
            }
        }
    }
}
