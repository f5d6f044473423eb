namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// The context menu of a web control (the matrix grid's row menu).
    /// </summary>
    public class ContextMenuStrip : ToolStripDropDown
    {
        public ContextMenuStrip(Control sourceControl)
        {
            SourceControl = sourceControl;
        }

        /// <summary>The control the menu belongs to.</summary>
        public Control SourceControl { get; }
    }
}
