/*
 * Data model update 3.0.1 has no precondition and makes sure the FindConnected and
 * FindShortestPath network search templates are active, together with every search condition
 * attached to them. UpdateStructure passes both template types to UpdateSearchTemplate. That
 * method fetches each template, creating it if needed, and then changes and saves only the values
 * that differ from the ones requested.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Gas.Properties;
using Autodesk.Map.IM.Modules.Gas.Tracing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
    public class Version30001 : DocumentStructureUpdateVersionBase
    {
        #region DocumentStructureUpdateVersionBase Members

        #region Properties
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 1);
            }
        }

        public override string Commentary
        {
            get
            {
                return Resources.Version30001Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }
        #endregion

        public override void UpdateStructure()
        {
            // Setting also Locks to be managed.
            UpdateSearchTemplate(SearchTemplateType.FindConnected, true, (bool?)true);
            UpdateSearchTemplate(SearchTemplateType.FindShortestPath, true, (bool?)true);
        }

        /// <summary>
        /// Passing null for activate or activateConditions leaves that part unchanged. Update() is
        /// called only on objects whose Active flag actually changes, so running this a second time
        /// writes nothing.
        /// </summary>
        private void UpdateSearchTemplate(SearchTemplateType searchTemplateType, bool? activate, bool? activateConditions)
        {
            NetworkSearchTemplate searchTemplate = TopologySearchTemplatesFactory.GetOrCreateTemplate(searchTemplateType, TBConnection);

            if (activate != null && searchTemplate.Active != activate.Value)
            {
                searchTemplate.Active = activate.Value;
                searchTemplate.Update();
            }

            if (activateConditions != null)
            {
                foreach (NetworkSearchTemplateCondition conditionRule in searchTemplate.Conditions)
                {
                    // Condition rules without a SearchCondition are skipped instead of being
                    // dereferenced.
                    if (conditionRule.SearchCondition != null && conditionRule.SearchCondition.Active != activateConditions.Value)
                    {
                        conditionRule.SearchCondition.Active = activateConditions.Value;
                        conditionRule.SearchCondition.Update();
                    }
                }
            }
        }
        #endregion
    }
}
