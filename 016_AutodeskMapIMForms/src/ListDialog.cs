/*
 * Offers a list with OK and Cancel buttons through the Desktop window: Show preselects the first
 * item, runs Desktop.ShowDialog, and returns true only when the OK handler cleared mCancel. Both
 * button handlers set the shared flag and then hide Desktop.
 */
using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Forms
{
    internal partial class ListDialog : ApplicationForm
    {
        private Panel _ctl_Buttons;
        private Button _cmb_Cancel;
        private Button _cmb_OK;
        private ListBox _List;
        private bool mCancel;

        /// <summary>
        /// Chains to the application constructor with the active application, so
        /// InitializeComponent and the relayout have already run before this body.
        /// </summary>
        [Obsolete("Use Constructor New(application)! This Constructor is only for Designtime behavior.", true)]
        public ListDialog() : this(Autodesk.Map.IM.Forms.Application.Active)
        {
            ReLayoutUnderHiPPI();
        }

        public ListDialog(Application application) : base(application)
        {
            InitializeComponent();
            ReLayoutUnderHiPPI();
        }

        protected override void ReLayoutUnderHiPPI()
        {
            // When the running product is NetUpdateClient, the layout is left unchanged; otherwise
            // Desktop autosizes and scales to the screen DPI.
            if (Autodesk.Map.IM.Config.Product.NetUpdateClient != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                Desktop.AutoSize = true;
                // With Dpi scaling, controls are scaled by the current DPI divided by these
                // standard values.
                Desktop.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
                Desktop.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                Desktop.PerformLayout();
            }
        }

        public bool Show()
        {
            // Treat the dialog as cancelled until OK is pressed, so any other close returns false.
            mCancel = true;
            List.Items.SelectedIndex = 0;
            Desktop.ShowDialog();
            // Only OK clears mCancel; any other close, including the window's own close,
            // returns false.
            bool result = !mCancel;
            return result;
        }

        private void cmb_OK_Click(object sender, EventArgs e)
        {
            mCancel = false;
            Desktop.Hide();
        }

        private void cmb_Cancel_Click(object sender, EventArgs e)
        {
            mCancel = true;
            Desktop.Hide();
        }
    }
}
