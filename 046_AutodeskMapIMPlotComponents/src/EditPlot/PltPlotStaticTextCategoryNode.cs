using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Plot.Components.Properties;

namespace Autodesk.Map.IM.Plot.Components.EditPlot 
{
  /// <summary>
  /// A Category node that represents the PlotStaticText FeatureClass or a SubType of this FeatureClass in the FeatureExplorer
  /// </summary>
  [PltEditActionEnabler(ActionKey = "ACT_PLT_DIGITIZE", Enabled = false, Visible = false)]
  [PltEditActionEnabler(ActionKey = "ACT_PLT_DIGITIZEWITHFORM", Enabled = false, Visible = false)]
  [PltEditActionEnabler(ActionKey = "TB_ACT_DELETE", Enabled = false, Visible = false)]
  public class PltPlotStaticTextCategoryNode : FeatureClassCategoryNodeInformation
	{
    /// <summary>
    /// Creates a new PltPlotStaticTextCategoryNode
    /// </summary>
    /// <param name="fc">The FeatureClass of the associated PlotText Features</param>
    public PltPlotStaticTextCategoryNode(FeatureClass fc)
      : base(fc, Resources.featuretree_decorationText, "Feature_NoncartographicElement_DecorationText")
    {
      
    }
  }
}
