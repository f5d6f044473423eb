using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
  /// <summary>
  /// A Feature node that represents a PlotStaticText Feature in the FeatureExplorer
  /// </summary>
  public class PltPlotStaticTextFeatureNode : FeatureNodeInformation
	{
    /// <summary>
    /// Texts longer than this are cut to exactly 20 characters and wrapped in the abbreviation
    /// pattern.
    /// </summary>
    private const int MaxAbbreviationLength = 20;
    
    /// <summary>
    /// Creates a new PltPlotStaticTextFeatureNode
    /// </summary>
    /// <param name="plotText">the IPlotText which spatial Feature will be represented in the tree</param>
    public PltPlotStaticTextFeatureNode(IPlotText plotText)
      : base(GetFeature(plotText), CreatePlotTextNodeContent(plotText), "SymbolLibrary_TextSymbol")
    {
     
    }

    private static Autodesk.Map.IM.Data.Feature GetFeature(IPlotText plotText)
    {
      if (plotText == null) throw new ArgumentNullException("plotText");
      return plotText.Feature;
    }

    private static string CreatePlotTextNodeContent(IPlotText plotText)
    {
      if (plotText == null) throw new ArgumentNullException("plotText");
      // Null and whitespace-only texts both end up empty after trimming and get the empty-text
      // label.
      string plotTextText = (plotText.Text ?? string.Empty).Trim();
      if (string.IsNullOrEmpty(plotTextText))
        return Resources.txt_EmptyPlotText;
      int len = plotTextText.Length;
      if (len <= MaxAbbreviationLength)
        return plotTextText;
      // For example, a 25-character text shows only its first 20 characters, formatted with the
      // abbreviation pattern.
      return string.Format(Resources.txt_NonEmtyDecorationTextAbbrPattern, plotTextText.Substring(0, MaxAbbreviationLength));
    }
	}
}
