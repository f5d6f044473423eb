namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Known MisaLor renderer configurations for TB-specific IMap
  /// <remarks>Values closely related to ConfigProperty.TB_RendererConfiguration</remarks>
  /// </summary>
  public enum RendererConfiguration
  {
    /// <summary>
    /// Edit FC DM (hard-coded)
    /// </summary>
    FastEdit = 0,
    /// <summary>
    /// Editing style standard (from renderer config)
    /// </summary>
    Edit = 1,
    /// <summary>
    /// Preview style standard (from renderer config)
    /// </summary>
    Preview = 2,
    /// <summary>
    /// Plot style standard (from renderer config)
    /// </summary>
    Plot = 3,
    /// <summary>
    /// BatchPlot style standard (from renderer config)
    /// </summary>
    BatchPlot = 4,
    /// <summary>
    /// EmptyDwg DM (hard-coded)
    /// </summary>
    EmptyDwg = 5
  }
}
