namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// A delegate to be called for template selected events.
  /// </summary>
  /// <param name="sender">the event sender</param>
  /// <param name="eventArgs">the event arguments object</param>
  public delegate void TemplateSelectedEventHandler(object sender, TemplateSelectedEventArgs eventArgs);
}
