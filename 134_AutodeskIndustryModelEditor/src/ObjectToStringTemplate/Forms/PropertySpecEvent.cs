namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate.Forms
{
    /// <summary>
    /// Event using <see cref="PropertySpecEventArgs"/>.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
