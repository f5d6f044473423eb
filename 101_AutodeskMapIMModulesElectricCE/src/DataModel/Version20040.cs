/*
 * Reactivates every inactive search condition used by the EL topology's predefined tracing
 * templates. Template names for every CESearchTemplateType and CommonSearchTemplateType value are
 * collected in a set that ignores case. Each template whose name is in that set has its inactive
 * conditions set to active and saved.
 */
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Collections.Generic;
using System.Collections.Generic;
using System;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20040 : DocumentStructureUpdateVersionBase
    {
        public override Data.VersionNumber Version => new Data.VersionNumber(2, 0, 40);

        public override string Commentary => Properties.Resources.Version20040Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = TBConnection.Topologies["EL"];

            // Nothing changes when the EL topology is absent.
            if (topology == null) { return; }

            TopologySearchTemplatesFactory factory = TopologySearchTemplatesFactory.GetInstance(TBConnection);

            // Names are compared with the invariant culture, ignoring case, so a stored template
            // whose name differs only in casing still matches.
            Autodesk.Map.IM.Collections.Generic.HashSet<string> previoulsyNonMutableTemplateNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (CESearchTemplateType templateType in Enum.GetValues(typeof(Autodesk.Map.IM.Modules.ElectricCE.Tracing.CESearchTemplateType)))
            {
                previoulsyNonMutableTemplateNames.Add(factory.GetTemplateName(templateType));
            }
            foreach (Electric.Common.Tracing.CommonSearchTemplateType templateType in Enum.GetValues(typeof(Autodesk.Map.IM.Modules.Electric.Common.Tracing.CommonSearchTemplateType)))
            {
                previoulsyNonMutableTemplateNames.Add(factory.GetTemplateName(templateType));
            }

            foreach (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate template in topology.NetworkSearchTemplates)
            {
                if (previoulsyNonMutableTemplateNames.Contains(template.Name))
                {
                    foreach (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplateCondition templateCondition in template.Conditions)
                    {
                        // Only inactive conditions are changed, so a template whose conditions are
                        // all active causes no Update call.
                        if (!templateCondition.SearchCondition.Active)
                        {
                            templateCondition.SearchCondition.Active = true;
                            // Update is called right after each change, once per condition that
                            // was switched on.
                            templateCondition.SearchCondition.Update();
                        }
                    }
                }
            }
        }
    }
}
