namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// When items change, this event is raised.
    /// </summary>
    public delegate void ItemChangedEventHandler(object sender, ItemChangedEventArgs e);
}
