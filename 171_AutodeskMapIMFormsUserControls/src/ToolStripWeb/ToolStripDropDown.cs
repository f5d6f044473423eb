namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// The menu a tool strip item opens.
    /// </summary>
    public class ToolStripDropDown
    {
        private readonly ToolStripItemCollection items = new ToolStripItemCollection();

        protected ToolStripDropDown()
        {
        }

        public ToolStripDropDown(ToolStripItem ownerItem)
        {
            OwnerItem = ownerItem;
        }

        /// <summary>The item that opens this drop-down.</summary>
        public ToolStripItem OwnerItem { get; }

        public ToolStripItemCollection Items => items;

        public string ToHtmlString()
        {
            return "<div>" + items.ToHtmlString() + "</div>";
        }
    }
}
