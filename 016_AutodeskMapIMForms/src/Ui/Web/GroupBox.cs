/*
 * Writes a group box as a fieldset whose legend is the owner's encoded text, then writes each
 * child control inside it in the owner's order; children without a web view are skipped. Only the
 * Render phase is passed on to the children here.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the group box: a fieldset with the caption as legend, holding its child controls.
    /// </summary>
    public class GroupBox : Control, IGroupBox
    {
        private Autodesk.Map.IM.Forms.GroupBox mOwner;

        internal GroupBox(Autodesk.Map.IM.Forms.GroupBox owner) : base(owner)
        {
            mOwner = owner;
        }

        public override void Render(Page page)
        {
            page.Write("<fieldset id='" + mOwner.Guid + "'");
            if (!mOwner.Visible)
            {
                page.Write(" style='visibility:hidden'");
            }
            page.WriteLine(">");
            // The legend is written even when the text is empty.
            page.WriteLine("<legend>" + System.Net.WebUtility.HtmlEncode(mOwner.Text) + "</legend>");
            foreach (Autodesk.Map.IM.Forms.Control child in mOwner.Controls)
            {
                child.Web?.Render(page);
            }
            page.WriteLine("</fieldset>");
        }
    }
}
