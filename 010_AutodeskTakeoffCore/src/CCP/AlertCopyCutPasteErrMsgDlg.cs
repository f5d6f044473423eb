/*
 * Shows a dialog that lists copy, cut and paste error messages, using a one-message default
 * collection when given null. After the designer controls exist, InitMsgs stacks a symbol label
 * and a wrapped text label for each message below mLabel, sharing one location that AddErrMsg
 * moves down. It then adds the OK button, sizes the form from the summed control heights and puts
 * OK in the bottom-right corner. mDisplacement, the left offset of mLabel, both widens the form
 * and narrows each message label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.CCP
{
    public partial class AlertCopyCutPasteErrMsgDlg : Form
    {
        /// <summary>
        /// Pixel gap used for indents, spacing and the OK button's margins.
        /// </summary>
        const int delta = 5;
        /// <summary>
        /// Row count above which GetErrMsgSize adds an extra row; also a one-pixel inset for the OK
        /// button.
        /// </summary>
        const int merging = 1;
        private CCPErrMsgCollection mCCPErrMsgCollection;
        private int mDisplacement;

        public AlertCopyCutPasteErrMsgDlg(CCPErrMsgCollection ccpErrMsgCollection)
        {
            InitializeComponent();
            if (ccpErrMsgCollection == null)
            {
                ccpErrMsgCollection = CreateDefaultErrMsgCollection();
            }
            mCCPErrMsgCollection = ccpErrMsgCollection;
            // Must follow InitializeComponent, since mLabel is created there.
            mDisplacement = mLabel.Left;
            InitMsgs();
        }

        private void InitMsgs()
        {
            // Messages start just below mLabel, indented by delta.
            int x = mLabel.Location.X + AlertCopyCutPasteErrMsgDlg.delta;
            int y = mLabel.Location.Y + mLabel.Height + AlertCopyCutPasteErrMsgDlg.delta;
            Point location = new Point(x, y);
            foreach (CCPErrMsg errMsg in mCCPErrMsgCollection)
            {
                // location is passed by ref so each message is placed below the previous one.
                AddErrMsg(errMsg.ErrMsg, ref location);
            }
            //add ok button
            {
                Button ok = new Button();
                ok.Text = Properties.Resources.STR_OK;
                ok.DialogResult = DialogResult.OK;
                this.Controls.Add(ok);
                this.AcceptButton = ok;
                // Both Enter and Esc close the dialog with OK.
                this.CancelButton = ok;
                //resize
                {
                    // Must run after every label and the button are added, because the height is
                    // summed from Controls.
                    int totalHeight = GetTotalHeight();
                    this.Bounds = new Rectangle(this.Bounds.X, this.Bounds.Y, this.Width + mDisplacement, totalHeight);
                    ok.Location = new Point(this.ClientRectangle.Width - AlertCopyCutPasteErrMsgDlg.delta - AlertCopyCutPasteErrMsgDlg.merging - ok.Width, this.ClientRectangle.Height - AlertCopyCutPasteErrMsgDlg.delta - ok.Height);
                    ok.BringToFront();
                    this.MaximizedBounds = this.Bounds;
                }
            }
        }

        private int GetTotalHeight()
        {
            int total = 0;
            foreach (Control control in this.Controls)
            {
                // The exclamation label sits beside mLabel, so its height is left out of the
                // vertical total.
                if (control != this.mLabelExclaim)
                {
                    total += control.Height;
                }
            }
            total += SystemInformation.CaptionHeight;
            total += AlertCopyCutPasteErrMsgDlg.delta;
            total += this.mLabel.Location.Y;
            return total;
        }

        private void AddErrMsg(string errMsg, ref System.Drawing.Point location)
        {
            int symbolWidth;
            //add a symbol indicating it is error message. e.g. *
            {
                Label label = new Label();
                label.Text = String.Empty;
                // Relies on mSymbolList holding at least one image, which the designer loads.
                label.Image = mSymbolList.Images[0];
                label.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
                label.TextAlign = ContentAlignment.BottomCenter;
                label.Location = location;
                label.Size = new System.Drawing.Size(10, 13);
                this.Controls.Add(label);
                symbolWidth = label.Width;
            }
            //add error message
            {
                System.Drawing.Size size = GetErrMsgSize(errMsg);
                // The text starts to the right of the symbol, with a delta gap.
                System.Drawing.Point errMsgLocation = new Point(location.X + symbolWidth + AlertCopyCutPasteErrMsgDlg.delta, location.Y);
                System.Drawing.Rectangle rectangle = new Rectangle(errMsgLocation, size);
                {
                    Label label = new Label();
                    label.Text = errMsg;
                    label.AutoSize = false;
                    label.Bounds = rectangle;
                    this.Controls.Add(label);
                }
                location.Y += size.Height;
            }
        }

        private System.Drawing.Size GetErrMsgSize(string errMsg)
        {
            System.Drawing.Size textSize = TextRenderer.MeasureText(errMsg, this.Font);
            // Example: text 500 px wide, Width 300, mDisplacement 20: 500/280 rounds up to 2; 2 >
            // 1 makes 3; 500 % 300 = 200 > 0 makes 4 rows.
            int rows = (int)Math.Ceiling((double)textSize.Width / (this.Width - this.mDisplacement));
            if (rows > AlertCopyCutPasteErrMsgDlg.merging)
            {
                rows++;
            }
            int lastRow = textSize.Width % this.Width;
            if (lastRow > 0)
            {
                rows += 1;//avoid material lost due to integer division
            }
            // Row height comes from Control.DefaultFont, not from the form's Font used to measure.
            int errMsgHeight = Control.DefaultFont.Height * rows;
            int errMsgWidth = this.Width - mDisplacement;
            return new Size(errMsgWidth, errMsgHeight);
        }

        private CCPErrMsgCollection CreateDefaultErrMsgCollection()
        {
            CCPErrMsgCollection errMsgCollection = new CCPErrMsgCollection();
            errMsgCollection.AddErrMsg(new CCPErrMSGDefaultMsg());
            return errMsgCollection;
        }
    }
}
