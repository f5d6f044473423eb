namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// A method that handles the TemplateHandled event
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="eventArgs">A <see cref="TemplateHandledEventArgs"/> instance that contains additional information</param>
    public delegate void TemplateHandledEventHandler(object sender, TemplateHandledEventArgs eventArgs);
}
