namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// A divider between groups of tool strip entries.
    /// </summary>
    public class ToolStripSeparator : ToolStripItem
    {
        internal override string ToHtmlString()
        {
            return "<span>|</span>";
        }
    }
}
