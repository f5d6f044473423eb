namespace Autodesk.Map.IM.Data.Explorer.Events
{
    /// <summary>
    /// Handles an event about a tree category.
    /// </summary>
    public delegate void CategoryEventHandler(object sender, CategoryEventArgs e);
}
