/*
 * Shows duct model features of the class "EL_DUCT_MODEL" in a feature container grid, with columns
 * for dimensions, manufacturer, duct type, material, snap point types, model group and display
 * colour. It offers no way to create features: CreateNew always returns null and every row gets
 * the empty icon.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    public class DuctModelContainerItem : FeatureContainerItem
    {
        public const string FEATURE_CONTAINER_DUCTMODEL = "DUCTMODEL_FEATURE_CONTAINER";
        
        /// <summary>
        /// Column names in display order; the container controls skip any name the grid has no
        /// column for.
        /// </summary>
        private static readonly string[] displayColumns = new[]{ "FID",
                                                                "DIMENSION_1",
                                                                "DIMENSION_2",
                                                                "FID_MANUFACTURER",
                                                                "ID_DUCT_TYPE",
                                                                "ID_MATERIAL",
                                                                "ID_SNAPPOINT_TYPE_LOCATED",
                                                                "ID_SNAPPOINT_TYPE_NOT_LOCATED",
                                                                "MODEL_GROUP",
                                                                "DISPLAY_COLOR",
                                                                "PlaceHolder"};

        public override Data.FeatureClass[] FeatureClasses
        {
            get
            {
                return new[]
                    {
                        Document.Connection.FeatureClasses.Get("EL_DUCT_MODEL")
                    };
            }
        }

        public override string Key
        {
            get { return FEATURE_CONTAINER_DUCTMODEL; }
        }

        public override string[] DisplayColumns
        {
            get { return displayColumns; }
        }

        /// <summary>
        /// Complete only when exactly one duct model is present; none, or two or more, leave the
        /// workflow incomplete.
        /// </summary>
        public override bool DataComplete
        {
            get { return FeatureCount == 1; }
        }

        public DuctModelContainerItem(WorkflowSupport workflowSupport)
            : base(workflowSupport)
        {
        }

        /// <summary>
        /// Returning null reports that no feature was created.
        /// </summary>
        protected override Feature CreateNew(IFeatureContainer featureContainer, Feature historyFeature)
        {
            return null;
        }

        protected override string GetFeatureImage(Feature feature)
        {
            return EMPTY_ICON_NAME;
        }
    }
}
