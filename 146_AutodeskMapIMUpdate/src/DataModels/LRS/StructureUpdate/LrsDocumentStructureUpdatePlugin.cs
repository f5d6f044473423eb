using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update.DataModels.LRS.StructureUpdate
{
    /// <summary>
    /// Document structure plugin updates LRS dm
    /// </summary>
    public class LrsDocumentStructureUpdatePlugin : DocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// This is the data model code the plugin is registered under; it is separate from the step
        /// versions below.
        /// </summary>
        private readonly DMCodeNumber dataModelCode = new DMCodeNumber("2.21.0");
        
        /// <summary>
        /// Gets the data model's code.
        /// </summary>
        /// <value>
        /// The data model's code.
        /// </value>
        public override DMCodeNumber DataModelCode
        {
            get { return dataModelCode; }
        }

        /// <summary>
        /// Gets the data model's code text.
        /// </summary>
        /// <value>
        /// The data model's code text.
        /// </value>
        public override string DataModelCodeText
        {
            get { return Resources.LrsDocumentStructureUpdatePlugin_DataModelCodeText; }
        }

        /// <summary>
        /// Gets the raw version steps.
        /// </summary>
        /// <returns>
        /// Returns raw version steps
        /// </returns>
        protected override List<DocumentStructureUpdateVersionBase> GetRawVersionSteps()
        {
            // Steps are listed in ascending version order; a new step goes at the end with a
            // higher version than the last one.
            var result = new List<DocumentStructureUpdateVersionBase>
            {
                new Version10001(),
                new Version10002(),
                new Version10003(),
                new Version10004(),
                new Version10005(),
                new Version10006(),
                new Version10007(), 
                new Version10008()
            };
            
            return result;
        }

        /// <inheritdoc/>
        public override bool IsVisible
        {
            // The plugin reports itself as not visible.
            get { return false; }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.1.
    /// </summary>
    public class Version10001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 1); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10001Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">Failed to fetch LRS definition instance</exception>
        public override void UpdateStructure()
        {
            // Lookup returns null when the rule definition is absent, so this removal runs only on
            // databases that still contain it and does nothing when run again.
            RuleDef ruleDef = TBConnection.RuleDefs["LrsAxisSegmentFeature_UpdateAxisGeometry_BD", "Autodesk.Map.IM.LRS.BusinessLogic.dll", "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            if (ruleDef != null)
            {
                // Remove all rulebases first.
                var ruleBases = TBConnection.RuleBases[ruleDef].OfType<RuleBase>().ToList();
                ruleBases.ForEach(rb => TBConnection.RuleBases.Remove(rb));
                
                // Remove rule definition.
                TBConnection.RuleDefs.Remove(ruleDef);
            }
            
            ruleDef = TBConnection.RuleDefs["LrsAxisSegmentFeature_UpdateAxisGeometry_AD", "Autodesk.Map.IM.LRS.BusinessLogic.dll", "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            if (ruleDef != null)
            {
                // Remove all rulebases first.
                var ruleBases = TBConnection.RuleBases[ruleDef].OfType<RuleBase>().ToList();
                ruleBases.ForEach(rb => TBConnection.RuleBases.Remove(rb));

                // Remove rule definition.
                TBConnection.RuleDefs.Remove(ruleDef);
            }

            // After the obsolete rules are removed, every stored definition gets its current rules
            // assigned again, so any that referred to the removed rules are rebuilt.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                // Every stored Lrs should resolve through the factory; if one does not, the step
                // stops with an exception and definitions later in the list are left unprocessed.
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException(Resources.FailedToFetchLrsDefinitionInstance);
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.2.
    /// </summary>
    public class Version10002 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 2); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10002Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">Failed to fetch LRS definition instance</exception>
        public override void UpdateStructure()
        {
            // This step only reassigns the feature rules for every stored definition and removes
            // nothing.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException(Resources.FailedToFetchLrsDefinitionInstance);
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.3.
    /// </summary>
    public class Version10003 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 3); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10003Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">Failed to fetch LRS definition instance</exception>
        public override void UpdateStructure()
        {
            // As in the earlier steps, rules are reassigned for every definition; an empty
            // definition list makes the step do nothing.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException(Resources.FailedToFetchLrsDefinitionInstance);
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.4.
    /// </summary>
    public class Version10004 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 4); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10004Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">Failed to fetch LRS definition instance</exception>
        public override void UpdateStructure()
        {
            // Rules are reassigned for every stored definition, and a definition that cannot be
            // resolved ends the step.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException(Resources.FailedToFetchLrsDefinitionInstance);
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.5.
    /// </summary>
    public class Version10005 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 5); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10005Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">Failed to fetch LRS definition instance</exception>
        public override void UpdateStructure()
        {
            // The obsolete route segment rule is removed before rules are reassigned, so the
            // reassignment that follows starts from a database without it.
            var ruleDef = TBConnection.RuleDefs["LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BI", "Autodesk.Map.IM.LRS.BusinessLogic.dll", "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            if (ruleDef != null)
            {
                // Remove all rulebases first.
                var ruleBases = TBConnection.RuleBases[ruleDef].OfType<RuleBase>().ToList();
                ruleBases.ForEach(rb => TBConnection.RuleBases.Remove(rb));

                // Remove rule definition.
                TBConnection.RuleDefs.Remove(ruleDef);
            }

            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException(Resources.FailedToFetchLrsDefinitionInstance);
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.6.
    /// </summary>
    public class Version10006 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 6); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10006Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">Failed to fetch LRS definition instance</exception>
        public override void UpdateStructure()
        {
            // The feature rules of every stored definition are applied again.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException(Resources.FailedToFetchLrsDefinitionInstance);
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }

    /// <summary>
    /// Update structure to version 1.0.7.
    /// </summary>
    public class Version10007 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 7); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10007Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">LRS definition with the given prefix not found</exception>
        public override void UpdateStructure()
        {
            // Unlike the other steps, this one rebuilds the data tables instead of the rules, and
            // its error message names the prefix that could not be resolved.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException($"Lrs with prefix {lrs.Prefix} not found");
                }

                lrsDefinition.UpdateDataTables();
            }
        }
    }
    
    /// <summary>
    /// Update structure to version 1.0.8.
    /// </summary>
    public class Version10008 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets version of this step.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 8); }
        }

        /// <summary>
        /// Gets a commentary text of this update step.
        /// </summary>
        /// <value>
        /// The commentary.
        /// </value>
        public override string Commentary
        {
            get { return Resources.LrsVersion10008Description; }
        }

        /// <summary>
        /// This should update the database structure to match the <see cref="Version" />.
        /// </summary>
        /// <exception cref="StructureUpdateException">LRS definition with the given prefix not found</exception>
        public override void UpdateStructure()
        {
            // The rules are reassigned after the data table step has run, because steps run in the
            // order listed in GetRawVersionSteps.
            foreach (Lrs lrs in TBConnection.LrsDefinitions)
            {
                LrsDefinition lrsDefinition;
                if (!LrsFactory.GetInstance(TBConnection).TryGet(lrs.Prefix, out lrsDefinition))
                {
                    throw new StructureUpdateException($"Lrs with prefix {lrs.Prefix} not found");
                }

                lrsDefinition.AssignFeatureRules();
            }
        }
    }
}
