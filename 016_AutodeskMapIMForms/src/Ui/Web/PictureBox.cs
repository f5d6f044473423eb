using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the picture box: an image element showing the picture file, stretched to the
    /// control's size unless Stretch is off.
    /// </summary>
    public class PictureBox : Control, IPictureBox
    {
        private Autodesk.Map.IM.Forms.PictureBox mOwner;

        private string mPictureFile;

        private bool mStretch = true;

        internal PictureBox(Autodesk.Map.IM.Forms.PictureBox owner) : base(owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// An empty name is ignored and the previous picture stays, as on the desktop.
        /// </summary>
        public string PictureFile
        {
            get { return mPictureFile; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    mPictureFile = value;
                }
            }
        }

        public bool Stretch
        {
            get { return mStretch; }
            set { mStretch = value; }
        }

        public override void Render(Page page)
        {
            page.Write("<img id='" + mOwner.Guid + "' src='" + System.Net.WebUtility.HtmlEncode(mPictureFile ?? "") + "' style='");
            if (mStretch)
            {
                page.Write("width:" + mOwner.Size.Width + "px; height:" + mOwner.Size.Height + "px;");
            }
            if (!mOwner.Visible)
            {
                page.Write(" visibility:hidden;");
            }
            page.WriteLine("'>");
        }
    }
}
