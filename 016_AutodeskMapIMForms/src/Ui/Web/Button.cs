using System;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the form button: an input button named after the owner's Guid; the page posts
    /// that name back when it is pressed.
    /// </summary>
    public class Button : Control, IButton
    {
        private Autodesk.Map.IM.Forms.Button mOwner;

        private string mPictureFile = "";

        private string mToolTipText = "";

        internal Button(Autodesk.Map.IM.Forms.Button owner) : base(owner)
        {
            mOwner = owner;
        }

        public string PictureFile
        {
            get { return mPictureFile; }
            set { mPictureFile = value; }
        }

        public string ToolTipText
        {
            get { return mToolTipText; }
            set { mToolTipText = value; }
        }

        public void ReLayoutUnderHiPPI()
        {
        }

        /// <summary>
        /// A postback that carries this button's name is its click.
        /// </summary>
        public override void PreRenderEvents(Page page)
        {
            if (page.IsPostBack && mOwner.Enabled && !string.IsNullOrEmpty(page.get_Form(mOwner.Guid)))
            {
                mOwner.PerformClick();
            }
        }

        public override void Render(Page page)
        {
            page.Write("<input type='submit' name='" + mOwner.Guid + "' value='" + System.Net.WebUtility.HtmlEncode(mOwner.Text) + "'");
            if (mToolTipText.Length > 0)
            {
                page.Write(" title='" + System.Net.WebUtility.HtmlEncode(mToolTipText) + "'");
            }
            if (!mOwner.Enabled)
            {
                page.Write(" disabled");
            }
            if (!mOwner.Visible)
            {
                page.Write(" style='visibility:hidden'");
            }
            if (mOwner.TabIndex > 0)
            {
                page.Write(" tabindex='" + Convert.ToString(mOwner.TabIndex) + "'");
            }
            page.WriteLine(">");
        }
    }
}
