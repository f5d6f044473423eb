using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// This class manages the document structure update to the 20014 document strucrure version.
    /// </summary>
    /// <remarks>
    /// Create a new Version Class every time a new document structure update occurs.
    /// </remarks>
    public class Version20014 : DocumentStructureUpdateVersionBase
    {
        #region Properties

        /// <summary>
        /// The version number of the updated document structure. <br></br>
        /// Formatted as MajorVersion.MinorVersion.Revision
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 14); }
        }

        /// <summary>
        /// Details the changes in the document structure.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20014Description;
            }
        }

        /// <summary>
        /// This method allows a version update to be ignored if a certain condition is not met.
        /// </summary>
        /// <remarks>
        /// Updating the document structure may not apply to some projects. If you wish to ignore
        /// an update which meets a certain condition, you can set the return value of this property 
        /// to false. Otherwise, simply return true.
        /// </remarks>
        public override bool UpdateCondition
        {
            get { return true; }
        }
        #endregion

        /// <summary>
        /// The method in which the desired changes to the overall structure of a document are made.
        /// This includes (but is not limited to) creating feature classes, setting up connectivity 
        /// rules, and creating attributes.
        /// </summary>
        /// <remarks>
        /// Document structure includes every aspect of a document other than the actual data 
        /// stored in the features and attributes prior to any updates.
        /// </remarks>
        public override void UpdateStructure()
        {
            string ruleName = "RemoveSnappointUnderneath_BD";
            List<FeatureClass> fcs = new List<FeatureClass>();
            // Both classes are looked up by table name, so a renamed or missing class here would
            // reach the helper as a null entry.
            FeatureClass fc = TBConnection.FeatureClasses["EL_CS_DUCT"];
            fcs.Add(fc);
            fc = TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
            fcs.Add(fc);
            // Only the rule bindings on these two classes are removed; the rule definition itself
            // stays, because the helper below never uses its delete flag.
            RemoveFeatureRuleFromFeatureClasses(ruleName, fcs, true);
        }

        #region Private functions

        /// <summary>
        /// Remove the existing feature rule from fc
        /// </summary>
        /// <param name="ruleName"></param>
        private void RemoveFeatureRuleFromFeatureClasses(string ruleName, ICollection<FeatureClass> fcs, bool deleteRuleDef)
        {
            List<RuleBase> rbsToRemove = new List<RuleBase>();
            Type t = typeof(FeatureRules);
            // A rule definition is identified by name plus the module and full type name of
            // FeatureRules, so moving or renaming that class would make this lookup return null
            // and skip the removal.
            RuleDef ruleDef = TBConnection.RuleDefs[ruleName, t.Module.Name, t.FullName];
            // With no such rule definition there is nothing to detach, so the step does nothing.
            if (ruleDef != null)
            {
                RuleBaseList exsitingrbs = TBConnection.RuleBases[ruleDef];
                // The loop walks backwards so removing an entry does not shift the indexes still
                // to be visited, in case the list reflects the removal.
                for (int i = exsitingrbs.Count - 1; i >= 0; i--)
                {
                    // Bindings of the same rule on any other feature class are left in place.
                    if (fcs.Contains(exsitingrbs[i].FeatureClass))
                    {
                        TBConnection.RuleBases.Remove(exsitingrbs[i]);
                    }
                }
            }
        }
        #endregion
    }
}
