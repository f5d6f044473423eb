/*
 * Writes a panel as a div holding its child controls in the owner's order, skipping children
 * without a web view. The border style is kept here and the visibility is read from the owner.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the panel: a div holding its child controls, with a solid border unless the
    /// border style is None.
    /// </summary>
    public class Panel : Control, IPanel
    {
        private Autodesk.Map.IM.Forms.Panel mOwner;

        private BorderStyle mBorderStyle = BorderStyle.None;

        internal Panel(Autodesk.Map.IM.Forms.Panel owner) : base(owner)
        {
            mOwner = owner;
        }

        public BorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set { mBorderStyle = value; }
        }

        public override void Render(Page page)
        {
            page.Write("<div id='" + mOwner.Guid + "' style='");
            // Every style other than None gives the same 1px black border, whatever the owner's
            // colours.
            if (mBorderStyle != BorderStyle.None)
            {
                page.Write("border:1px solid black;");
            }
            if (!mOwner.Visible)
            {
                page.Write(" visibility:hidden;");
            }
            // With no border and the panel visible, the style attribute is written empty.
            page.WriteLine("'>");
            foreach (Autodesk.Map.IM.Forms.Control child in mOwner.Controls)
            {
                child.Web?.Render(page);
            }
            page.WriteLine("</div>");
        }
    }
}
