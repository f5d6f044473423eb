using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the form check box: a checkbox input named after the owner's Guid.
    /// </summary>
    public class CheckBox : Control, ICheckBox
    {
        private Autodesk.Map.IM.Forms.CheckBox mOwner;

        private bool mChecked;

        private string mToolTipText = "";

        internal CheckBox(Autodesk.Map.IM.Forms.CheckBox owner) : base(owner)
        {
            mOwner = owner;
        }

        public bool Checked
        {
            get { return mChecked; }
            set { mChecked = value; }
        }

        public string ToolTipText
        {
            get { return mToolTipText; }
            set { mToolTipText = value; }
        }

        /// <summary>
        /// On a postback the box is checked when the browser submitted it; a change is the user's click.
        /// Browsers do not submit disabled fields.
        /// </summary>
        public override void PreRender(Page page)
        {
            if (page.IsPostBack && mOwner.Enabled)
            {
                bool submitted = !string.IsNullOrEmpty(page.get_Form(mOwner.Guid));
                if (submitted != mChecked)
                {
                    mChecked = submitted;
                    mOwner.PerformClick();
                }
            }
        }

        public override void Render(Page page)
        {
            page.Write("<input type='checkbox' name='" + mOwner.Guid + "' value='on'");
            if (mChecked)
            {
                page.Write(" checked");
            }
            if (!mOwner.Enabled)
            {
                page.Write(" disabled");
            }
            if (!mOwner.Visible)
            {
                page.Write(" style='visibility:hidden'");
            }
            if (mToolTipText.Length > 0)
            {
                page.Write(" title='" + System.Net.WebUtility.HtmlEncode(mToolTipText) + "'");
            }
            page.WriteLine(">" + System.Net.WebUtility.HtmlEncode(mOwner.Text));
        }
    }
}
