namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// The TB version the DM to be created is compatible with
  /// </summary>
  public enum RenderingCompatibility
  {
    /// <summary>
    /// No special handling for old versions
    /// </summary>
    None,
    /// <summary>
    /// DM has to compatible with TB 2010
    /// </summary>
    TB2010 = 1,
    /// <summary>
    /// The actual version of TB
    /// </summary>
    CurrentVersion = None,
    /// <summary>
    /// DM has to compatible with TB 2009
    /// </summary>
    TB2009 = TB2010
  }
}
