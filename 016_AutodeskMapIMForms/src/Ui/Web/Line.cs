/*
 * Draws a form line as an empty div whose border is the line, taking the style, colour and
 * thickness from the owner on each render.
 */
using System.Drawing;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the form line: a rule drawn with a border in the owner's colour and thickness.
    /// </summary>
    public class Line : Control, ILine
    {
        private Autodesk.Map.IM.Forms.Line mOwner;

        internal Line(Autodesk.Map.IM.Forms.Line owner) : base(owner)
        {
            mOwner = owner;
        }

        public override void Render(Page page)
        {
            if (!mOwner.Visible)
            {
                // A hidden line writes nothing at all rather than a hidden element.
                return;
            }
            string color = ColorTranslator.ToHtml(mOwner.Color);
            switch (mOwner.Style)
            {
                case Autodesk.Map.IM.Forms.Line.LineStyle.Vertical:
                    page.WriteLine("<div id='" + mOwner.Guid + "' style='border-left:" + mOwner.Thickness + "px solid " + color + ";'></div>");
                    break;
                case Autodesk.Map.IM.Forms.Line.LineStyle.Horizontal3D:
                    // The 3D style ignores Thickness: a 1px line in the colour sits over a 1px
                    // white line.
                    page.WriteLine("<div id='" + mOwner.Guid + "' style='border-top:1px solid " + color + "; border-bottom:1px solid #FFFFFF;'></div>");
                    break;
                default:
                    // Any other style is a horizontal rule; with Thickness 2 it writes
                    // border-top:2px solid followed by the colour.
                    page.WriteLine("<div id='" + mOwner.Guid + "' style='border-top:" + mOwner.Thickness + "px solid " + color + ";'></div>");
                    break;
            }
        }
    }
}
