/*
 * Upgrades a document to structure version 1.0.6 by making sure five common topology search
 * templates exist and are switched on together with their search conditions. UpdateStructure
 * passes each template type with both flags set to true to the CommonSearchTemplateType overload.
 * That overload gets or creates the template through a factory bound to TBConnection, then
 * switches on the template and each attached condition. Each object is saved only when its Active
 * flag actually changes. The CESearchTemplateType overload runs the same steps through
 * TopologySearchTemplatesFactory instead.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10006 : DocumentStructureUpdateVersionBase
    {
        #region Versionning
        public override VersionNumber Version
        {
            get 
            {
                return new VersionNumber(1, 0, 6);
            }
        }

        public override string Commentary
        {
            get
            {
                return Resources.Version10006Description;
            }
        }

        /// <summary>
        /// Always true, so this step runs whatever state the document is in.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            // Each of the five calls passes true for both flags, so each template and every
            // condition that carries a SearchCondition ends up active.
            UpdateSearchTemplate(CommonSearchTemplateType.TransformerBankUpstream, true, true);
            UpdateSearchTemplate(CommonSearchTemplateType.TransformerFromRingFeed, true, true);
            UpdateSearchTemplate(CommonSearchTemplateType.TransformerDownstream, true, true);
            UpdateSearchTemplate(CommonSearchTemplateType.PotentialSource, true, true);
            UpdateSearchTemplate(CommonSearchTemplateType.AllElectricNetwork, true, true);
        }

        /// <summary>
        /// A null flag leaves that part alone: null for activate keeps the template's current
        /// state, and null for activateConditions skips the conditions loop.
        /// </summary>
        private void UpdateSearchTemplate(CESearchTemplateType searchTemplateType, bool? activate, bool? activateConditions)
        {
            var factory = TopologySearchTemplatesFactory.GetInstance(this.TBConnection);
            var template = factory.GetOrCreateTemplate(searchTemplateType, this.TBConnection);

            // Writing and calling Update only when the value differs avoids saving templates that
            // are already in the wanted state.
            if (activate.HasValue && template.Active != activate.Value)
            {
                template.Active = activate.Value;
                template.Update();
            }

            if (activateConditions.HasValue)
            {
                foreach (NetworkSearchTemplateCondition condition in template.Conditions)
                {
                    // Conditions with no SearchCondition are skipped, and each remaining condition
                    // is saved on its own only when its flag changes.
                    if (condition.SearchCondition != null && condition.SearchCondition.Active != activateConditions.Value)
                    {
                        condition.SearchCondition.Active = activateConditions.Value;
                        condition.SearchCondition.Update();
                    }
                }
            }
        }

        private void UpdateSearchTemplate(CommonSearchTemplateType searchTemplateType, bool? activate, bool? activateConditions)
        {
            // Unlike the other overload, this factory is fetched by the given name and flag before
            // the template is resolved; the activation steps that follow are identical.
            var factory = CommonTopologySearchTemplatesFactory.GetInstance(this.TBConnection, "TopologySearchTemplateFactory", true);
            var template = factory.GetOrCreateTemplate(searchTemplateType, this.TBConnection);

            if (activate.HasValue && template.Active != activate.Value)
            {
                template.Active = activate.Value;
                template.Update();
            }

            if (activateConditions.HasValue)
            {
                foreach (NetworkSearchTemplateCondition condition in template.Conditions)
                {
                    if (condition.SearchCondition != null && condition.SearchCondition.Active != activateConditions.Value)
                    {
                        condition.SearchCondition.Active = activateConditions.Value;
                        condition.SearchCondition.Update();
                    }
                }
            }
        }
        #endregion
    }
}
