namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// A delegate to be called for template selecting
  /// events allowing event subscribes to cancel the selecting.
  /// </summary>
  /// <param name="sender">the event sender</param>
  /// <param name="eventArgs">the event arguments object</param>
  public delegate void TemplateSelectingEventHandler(object sender, TemplateSelectingEventArgs eventArgs);
}
