using System;
using System.Net;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// An entry of a web tool strip or drop-down: a button or a separator. The page posts a click back
    /// through the item's web event, which raises <see cref="Clicked"/>.
    /// </summary>
    public abstract class ToolStripItem
    {
        private readonly WebEvent clickEvent;

        protected ToolStripItem()
        {
            Name = "";
            Text = "";
            TooltipText = "";
            Visible = true;
            Enabled = true;
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            clickEvent = new WebEvent();
            clickEvent.Execute += (sender, e) => OnClicked();
        }

        /// <summary>Raised when the item is clicked on the page (only while it is enabled).</summary>
        public event EventHandler<EventArgs> Clicked;

        public string Name { get; set; }

        public string Text { get; set; }

        public string TooltipText { get; set; }

        /// <summary>The picture's file name under the client's picture folder.</summary>
        public string Icon { get; set; }

        public ToolStripItemDisplayStyle DisplayStyle { get; set; }

        public object Tag { get; set; }

        public bool Visible { get; set; }

        public bool Enabled { get; set; }

        /// <summary>The pressed state of a toggle button.</summary>
        public bool Toggled { get; set; }

        /// <summary>The drop-down this item opens; null for a plain item.</summary>
        public ToolStripDropDown ChildDropDown { get; set; }

        /// <summary>The guid of the web event the page fires for a click on this item.</summary>
        public string ClickEventGuid => clickEvent.Guid;

        protected virtual void OnClicked()
        {
            if (Enabled)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }

        internal virtual string ToHtmlString()
        {
            string picture = DisplayStyle != ToolStripItemDisplayStyle.Text && !string.IsNullOrEmpty(Icon) ? "<img src='Pics/" + Icon + "'/>" : "";
            string text = DisplayStyle != ToolStripItemDisplayStyle.Image ? WebUtility.HtmlEncode(Text) : "";
            string click = Enabled ? " onclick=\"javascript:Fire('" + ClickEventGuid + "');\"" : "";
            return "<span title='" + WebUtility.HtmlEncode(TooltipText) + "'" + click + ">" + picture + text + "</span>";
        }
    }
}
