using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;
using ImageNames = Autodesk.Map.IM.ImageResources.Desktop.IconNames;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// This one enhances the feature explorers feature class category node(for the PLT_PLOT_MAP feature class) to ensure that the PLT_PLOT_MAP category cannot be deleted by the universal map explorer.
    /// </summary>
    [PltEditActionEnabler(
        ActionKey = "TB_ACT_DELETE", 
        Enabled = false,
        Visible = false)]
    public class PltEditMapCategoryNodeInformation : FeatureClassCategoryNodeInformation
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="placeHolderFeatureClass">Reference to the plot placeholder</param>
        public PltEditMapCategoryNodeInformation([NotNull]FeatureClass placeHolderFeatureClass)
            : base(placeHolderFeatureClass, placeHolderFeatureClass.Caption, "Autodesk_Map_Activity_19_20_RectangleCautionMiltiButtonTool")
        {
        }
    }
}
