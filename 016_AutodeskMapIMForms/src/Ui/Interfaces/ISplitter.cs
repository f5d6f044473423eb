namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI of a splitter between docked form controls.
    /// </summary>
    internal interface ISplitter
    {
    }
}
