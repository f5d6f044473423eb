using System.Net;

namespace Autodesk.Map.IM.Forms.UserControls.LookupInputBoxWeb
{
    /// <summary>
    /// The web half of <see cref="LookupInputBox{TKey}"/>: an input that shows the chosen entry's value.
    /// </summary>
    public class LookupInputBoxWeb<TKey> : Forms.Ui.Web.Control
    {
        private readonly LookupInputBox<TKey> owner;

        internal LookupInputBoxWeb(LookupInputBox<TKey> owner)
            : base(owner)
        {
            this.owner = owner;
        }

        /// <summary>The id of the input in the page.</summary>
        public string ClientID => owner.Guid;

        public override void Render(Forms.Web.Page page)
        {
            page.WriteLine(ToHtmlString());
        }

        public string ToHtmlString()
        {
            string position = owner.AbsolutePositioned ? "position:absolute; left:" + owner.Left + "px; top:" + owner.Top + "px; " : "";
            string disabled = owner.Enabled ? "" : " disabled='disabled'";
            return "<input type='text' id='" + ClientID + "' name='" + ClientID + "' value='" + WebUtility.HtmlEncode(owner.SelectedItem.Value ?? "")
                + "' style='" + position + "width:" + owner.Width + "px;'" + disabled + "/>";
        }
    }
}
