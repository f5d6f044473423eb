namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// A clickable entry of a web tool strip; with a <see cref="ToolStripItem.ChildDropDown"/> it opens a menu.
    /// </summary>
    public class ToolStripButton : ToolStripItem
    {
    }
}
