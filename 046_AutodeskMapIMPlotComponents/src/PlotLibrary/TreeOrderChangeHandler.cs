namespace Autodesk.Map.IM.Plot.Components.PlotLibrary
{
  /// <summary>
  /// A delegate to be called after the sort order has been changed by the user via drag'n'drop.
  /// </summary>
  /// <param name="sender">the event sender</param>
  /// <param name="e">the event arguments object</param>
  public delegate void TreeOrderChangeHandler(PltTreeView sender, PltTreeViewDragEventArgs e);
}
