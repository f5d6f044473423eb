namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// A web tool strip: a row of buttons and separators, shown by <see cref="ToolStripWeb"/>.
    /// </summary>
    public class ToolStrip : Control
    {
        private readonly ToolStripItemCollection items = new ToolStripItemCollection();

        public ToolStrip()
        {
            AbsolutePositioned = true;
            Gui = new ToolStripWeb(this);
        }

        public ToolStripItemCollection Items => items;

        /// <summary>Whether separators are shown among the entries that overflow the strip.</summary>
        public bool ShowSeparatorInOverflow { get; set; }

        /// <summary>Whether the strip is placed at its position; false inside a matrix cell.</summary>
        public bool AbsolutePositioned { get; set; }
    }

    /// <summary>
    /// The web half of <see cref="ToolStrip"/>: writes its visible entries into the page.
    /// </summary>
    public class ToolStripWeb : Forms.Ui.Web.Control
    {
        private readonly ToolStrip owner;

        internal ToolStripWeb(ToolStrip owner)
            : base(owner)
        {
            this.owner = owner;
        }

        public override void Render(Forms.Web.Page page)
        {
            page.WriteLine(ToHtmlString());
        }

        public string ToHtmlString()
        {
            string position = owner.AbsolutePositioned ? "position:absolute; left:" + owner.Left + "px; top:" + owner.Top + "px; " : "";
            string hidden = owner.Visible ? "" : "visibility:hidden;";
            return "<div id='" + owner.Guid + "' style='" + position + "width:" + owner.Width + "px;" + hidden + "'>" + owner.Items.ToHtmlString() + "</div>";
        }
    }
}
