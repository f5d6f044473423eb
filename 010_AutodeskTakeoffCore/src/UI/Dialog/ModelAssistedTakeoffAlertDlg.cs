/*
 * Shows an alert whose labels take localized resource strings and lets callers fill in model and
 * count values. On close, it stores the checkbox choice in the takeoff instance's settings. Its
 * paint handler also draws the model text onto the form, wrapped over two lines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.UI.Dialog
{
    public partial class ModelAssistedTakeoffAlertDlg : Form
    {
        private ITakeoffInstance mTakeoffInstance = null;
        public ModelAssistedTakeoffAlertDlg(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            // InitializeUI must follow InitializeComponent, which creates the controls. It
            // overwrites their texts, so SetModelText and SetCountText only stick when called
            // after construction.
            InitializeComponent();
            
            InitializeUI();      
        }

        public void SetModelText(string strValue)
        {
            labelModelText.Text = strValue;
        }

        public void SetCountText(string strValue)
        {
            labelCountText.Text = strValue;
        }

        protected override void OnClosed(EventArgs e)
        {
            // With no takeoff instance nothing is stored. Otherwise the setting is written on
            // every close: false when the box is checked, true when not.
            if(mTakeoffInstance != null)
            {
                if(checkBoxMessage.Checked)
                {
                    mTakeoffInstance.TakeoffSettings.ModelAssistedTakeoffAlertDlg = false;
                }
                else
                {
                    mTakeoffInstance.TakeoffSettings.ModelAssistedTakeoffAlertDlg = true;
                }
            }
            base.OnClosed(e);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeUI()
        {
            labelTakeoffComplete.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_LABELCOMPLETE;
            labelResult.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_LABELRESULT;
            labelModel.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_LABELMODEL;
            labelModelText.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_LABELMODELTEXT;
            labelCount.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_LABELCOUNT;
            labelCountText.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_LABELCOUNTTEXT;
            checkBoxMessage.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_MESSAGE;
            buttonClose.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_MTO_BUTTONCLOSE;
        }

        private void ModelAssistedTakeoffAlertDlg_Paint(object sender, PaintEventArgs e)
        {
            string strText = labelModelText.Text;
            // The box starts at the label and ends 20 pixels short of the form's outer width, two
            // font lines tall. For example, width 400 and left 100 give 280 pixels.
            Rectangle modelTextRect = new Rectangle(labelModelText.Location.X, labelModelText.Location.Y, this.Width - labelModelText.Left - 20, labelModelText.Font.Height * 2);
            // WordBreak wraps inside that box and EndEllipsis cuts off the overflow with an
            // ellipsis.
            TextRenderer.DrawText(e.Graphics, strText, labelModelText.Font, modelTextRect, labelModelText.ForeColor, labelModelText.BackColor,
                                 TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }
    }
}
