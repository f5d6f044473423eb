namespace Autodesk.Map.IM.Tools.Validation
{
    /// <summary>
    /// A new validating event handler interface - replaces the base delegate
    /// </summary>
    public delegate void ValidatingEventHandler(object sender, ValidatingEventArgs args);
}
