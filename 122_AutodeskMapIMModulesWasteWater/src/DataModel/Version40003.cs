using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.WasteWater.Tracing;
using Autodesk.Map.IM.Update;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.SpaceGeometry;
using log4net;
using Version40003Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;
using System.Runtime.Versioning;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document.
    /// </summary>
    /// <remarks>
    /// Provides a description what this update step is changing.
    /// </remarks>
    public class Version40003 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            // Steps are ordered by this number, so it must stay unique among the module's update
            // steps and above every step it depends on.
            get { return new VersionNumber(4, 0, 3); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version40003Resx.Version40003Description; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the update condition is true or false.
        /// </summary>
        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure()
        {
            // Both templates are switched on together with all their conditions; passing null for
            // either flag would leave that part untouched.
            UpdateSearchTemplate(SearchTemplateType.FindConnected, true, true);
            UpdateSearchTemplate(SearchTemplateType.CycleDetection, true, true);
        }

        /// <summary>
        /// A null flag means "leave as is"; only values that differ are written, so running the
        /// step twice does no extra updates.
        /// </summary>
        private void UpdateSearchTemplate(SearchTemplateType searchTemplateType, bool? activate, bool? activateConditions)
        {
            // Creates the template when the document has none, so the activation below always has
            // a template to work on.
            NetworkSearchTemplate template = TopologySearchTemplatesFactory.GetOrCreateTemplate(searchTemplateType, TBConnection);

            if (activate.HasValue && template.Active != activate.Value)
            {
                template.Active = activate.Value;
                template.Update();
            }

            if (activateConditions.HasValue)
            {
                foreach (NetworkSearchTemplateCondition condition in template.Conditions)
                {
                    // Conditions without a search condition are skipped, since there is no active
                    // flag to set on them.
                    if (condition.SearchCondition != null)
                    {
                        if (condition.SearchCondition.Active != activateConditions.Value)
                        {
                            condition.SearchCondition.Active = activateConditions.Value;
                            condition.SearchCondition.Update();
                        }
                    }
                }
            }
        }
    }
}
