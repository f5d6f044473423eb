/*
 * Writes a label as a span carrying the owner's encoded text, its alignment and, when set, a
 * tooltip. This view holds only the alignment and the tooltip; the text and the visibility are
 * read from the owner at render time.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the form label: a span with the owner's text.
    /// </summary>
    public class Label : Control, ILabel
    {
        private Autodesk.Map.IM.Forms.Label mOwner;

        private HorizontalAlignment mTextAlign = HorizontalAlignment.Left;

        private string mToolTipText = "";

        internal Label(Autodesk.Map.IM.Forms.Label owner) : base(owner)
        {
            mOwner = owner;
        }

        public HorizontalAlignment TextAlignHorizontal
        {
            get { return mTextAlign; }
            set { mTextAlign = value; }
        }

        public string ToolTipText
        {
            get { return mToolTipText; }
            set { mToolTipText = value; }
        }

        public override void Render(Page page)
        {
            // The enum name is lowercased into the CSS value, so Center gives text-align:center;
            // the style attribute stays open so hiding can join it.
            page.Write("<span id='" + mOwner.Guid + "' style='text-align:" + mTextAlign.ToString().ToLowerInvariant() + ";");
            if (!mOwner.Visible)
            {
                page.Write(" visibility:hidden;");
            }
            page.Write("'");
            // An empty tooltip writes no title attribute.
            if (mToolTipText.Length > 0)
            {
                page.Write(" title='" + System.Net.WebUtility.HtmlEncode(mToolTipText) + "'");
            }
            page.WriteLine(">" + System.Net.WebUtility.HtmlEncode(mOwner.Text) + "</span>");
        }
    }
}
