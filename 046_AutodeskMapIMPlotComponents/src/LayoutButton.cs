namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Layout buttons
  /// </summary>
  public enum LayoutButton
  {
    /// <summary>
    /// LayoutButton SaveSingleCapture
    /// </summary>
    SaveSingleCapture = 1,

    /// <summary>
    /// LayoutButton CreateSingleIslandPlan
    /// </summary>
    CreateSingleIslandPlan = 2,

    /// <summary>
    /// LayoutButton BackTemplateCapture
    /// </summary>
    BackTemplateCapture = 3,

    /// <summary>
    /// LayoutButton NextTemplateCapture
    /// </summary>
    NextTemplateCapture = 4,

    /// <summary>
    /// LayoutButton PlotTemplateCapture
    /// </summary>
    PlotTemplateCapture = 5,

    /// <summary>
    /// LayoutButton SaveAndPlotCapture
    /// </summary>
    SaveAndPlotCapture = 6,

    /// <summary>
    /// LayoutButton SaveTemplateCapture
    /// </summary>
    SaveTemplateCapture = 7,

    /// <summary>
    /// LayoutButton DrawLayoutNewPlotTemplate
    /// </summary>
    DrawLayoutNewPlotTemplate = 8,

    /// <summary>
    /// LayoutButton SaveNewPlotTemplateOnly
    /// </summary>
    SaveNewPlotTemplateOnly = 9,

    /// <summary>
    /// LayoutButton NextIslandMapSettings
    /// </summary>
    NextIslandMapSettings = 10,

    /// <summary>
    /// LayoutButton DrawLayout
    /// </summary>
    DrawLayout = 11,

    /// <summary>
    /// LayoutButton SaveNewPlotOnly
    /// </summary>
    SaveNewPlotOnly = 12
  }
}
