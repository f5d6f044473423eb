/*
 * Provides the desktop label for a forms-library label. It maps the label's nine-position
 * ContentAlignment onto a plain left, center or right alignment, and keeps an optional tooltip
 * that is created only when non-empty text is first set. It exposes the creating library control
 * through IControl.Owner, and disposes the tooltip together with the label.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class Label : System.Windows.Forms.Label, Ui.Interfaces.IControl, Ui.Interfaces.ILabel
    {
        #region Class Members
        private Autodesk.Map.IM.Forms.Label mOwner;
        private HorizontalAlignment mTextAlign = HorizontalAlignment.Left;
        private string mToolTipText = "";
        /// <summary>
        /// Stays null until ToolTipText is first given non-empty text. After that it is reused
        /// rather than recreated.
        /// </summary>
        private ToolTip? mToolTip;
        #endregion

        #region Constructors
        internal Label(Autodesk.Map.IM.Forms.Label owner)
        {
            mOwner = owner;
            // Every new label starts with black text, whatever the ambient parent color would
            // give.
            this.ForeColor = Color.Black;
        }
        #endregion

        #region IControl Members
        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }
        #endregion

        #region ILabel Members
        /// <summary>
        /// Only the horizontal part of TextAlign is read and written. Reading MiddleRight gives
        /// Right, but writing Right stores TopRight, so setting this property always moves the text
        /// to the top row.
        /// </summary>
        public HorizontalAlignment TextAlignHorizontal
        {
            get
            {
                // All nine ContentAlignment values are matched below. This default,
                // HorizontalAlignment.Left, is returned only for a value outside those nine.
                HorizontalAlignment functionReturnValue = default(HorizontalAlignment);
                switch (this.TextAlign)
                {
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        {
                            functionReturnValue = HorizontalAlignment.Right;
                            break;
                        }

                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        {
                            functionReturnValue = HorizontalAlignment.Left;
                            break;
                        }

                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        {
                            functionReturnValue = HorizontalAlignment.Center;
                            break;
                        }
                }
                return functionReturnValue;
            }
            set
            {
                switch (value)
                {
                    case HorizontalAlignment.Right:
                        {
                            this.TextAlign = ContentAlignment.TopRight;
                            break;
                        }

                    case HorizontalAlignment.Left:
                        {
                            this.TextAlign = ContentAlignment.TopLeft;
                            break;
                        }

                    case HorizontalAlignment.Center:
                        {
                            this.TextAlign = ContentAlignment.TopCenter;
                            break;
                        }
                }
            }
        }
        #endregion

        public override Color ForeColor
        {
            get
            {
                Color functionReturnValue = base.ForeColor;
                return functionReturnValue;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        /// <summary>
        /// Setting null or empty text clears any tooltip that is showing but keeps the ToolTip
        /// object. Setting any other text replaces what the label showed before.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                string functionReturnValue = mToolTipText;
                return functionReturnValue;
            }
            set
            {
                mToolTipText = value;
                if (string.IsNullOrEmpty(mToolTipText))
                {
                    if ((mToolTip != null))
                    {
                        mToolTip.RemoveAll();
                    }
                }
                else
                {
                    // The ToolTip component is made on first need, so labels that never get
                    // tooltip text never own one.
                    if ((mToolTip == null))
                    {
                        mToolTip = new ToolTip();
                    }
                    // RemoveAll comes before SetToolTip so the label carries exactly one tooltip
                    // entry, holding the newest text.
                    mToolTip.RemoveAll();
                    mToolTip.SetToolTip(this, mToolTipText);
                }
            }
        }
   /// <summary>
   /// Disposes the lazily created tooltip only on an explicit dispose, then lets the base label
   /// release its own resources.
   /// </summary>
   protected override void Dispose(bool disposing)
        {
            if (disposing && mToolTip is not null)
            {
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
