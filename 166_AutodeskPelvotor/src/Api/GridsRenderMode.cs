namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// How the grids are drawn. The host's grid render mode is cast straight into this enum and back
  /// (GridsData.RenderMode, LcOpGridElement.SetRenderMode), so it keeps the host's values; no caller
  /// names a member.
  /// </summary>
  public enum GridsRenderMode
  {
  }
}
