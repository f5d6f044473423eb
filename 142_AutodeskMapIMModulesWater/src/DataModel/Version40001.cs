/*
 * Structure update 4.0.1, whose condition is always true. It makes sure the find-connected and
 * shortest-path network search templates exist, obtaining or creating each one through the
 * topology template factory. It then sets those templates and their search conditions to active.
 * Each Active flag is written and saved only where it differs from the wanted value, so a second
 * run saves nothing.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Modules.Water.Tracing;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version40001 : DocumentStructureUpdateVersionBase
    {
        public override Data.VersionNumber Version => new(4, 0, 1);

        public override string Commentary => Resources.Version40001Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            UpdateSearchTemplate(SearchTemplateType.FindConnected, true, true);
            UpdateSearchTemplate(SearchTemplateType.FindShortestPath, true, true);
        }

        /// <summary>
        /// A null argument leaves that part untouched. A null activate skips the template flag, and
        /// a null activateConditions returns before any condition is visited.
        /// </summary>
        private void UpdateSearchTemplate(SearchTemplateType searchTemplateType, bool? activate, bool? activateConditions)
        {
            NetworkSearchTemplate networkSearchTemplate = TopologySearchTemplatesFactory.GetOrCreateTemplate(searchTemplateType, TBConnection);

            if (activate.HasValue && networkSearchTemplate.Active != activate.Value)
            {
                networkSearchTemplate.Active = activate.Value;
                networkSearchTemplate.Update();
            }
            if (!activateConditions.HasValue) return;
            foreach (NetworkSearchTemplateCondition condition in networkSearchTemplate.Conditions)
            {
                // Conditions without a SearchCondition are skipped.
                if (condition.SearchCondition is { } && condition.SearchCondition.Active != activateConditions.Value)
                {
                    condition.SearchCondition.Active = activateConditions.Value;
                    condition.SearchCondition.Update();
                }
            }
        }
    }
}
