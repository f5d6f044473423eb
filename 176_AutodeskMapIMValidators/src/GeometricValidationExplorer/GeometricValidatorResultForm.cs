/*
 * Shows validation results in a feature explorer control and blocks the workspace from closing
 * while the form is open. The constructor subscribes to the application's WorkspaceClosing event,
 * and OnClosing removes that subscription, so the block lasts only as long as the form. The Close
 * and Help buttons close the form and open its help topic.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Validators.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    public partial class GeometricValidatorResultForm : Form
    {
        Document doc;
        public GeometricValidatorResultForm(Document doc)
        {
            this.doc = doc;

            InitializeComponent();

            // Applied after InitializeComponent so these DPI scaling settings replace the
            // designer's; PerformLayout then lays the controls out again.
            AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            AutoScaleMode = AutoScaleMode.Dpi;
            PerformLayout();

            // Add a check for workspace close

            this.doc.ApplicationObject.WorkspaceClosing += new Forms.Events.CancelEventHandler(OnWorkspaceClosing);

        }

        private void OnWorkspaceClosing(object sender, Forms.Events.CancelEventArgs e)
        {

            // Cancel is set before the null check, so closing is refused even when no message can
            // be shown.
            e.Cancel = true;

            if ((doc == null) || (doc.ApplicationObject == null))
                return;

            doc.ApplicationObject.MessageBox(Resources.msgCloseWorkspace);

        }

        public FeatureExplorerUserControl FeatureExplorer
        {
            get { return featureExplorerUserControl1; }
        }

        private void GeometricValidatorResultForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Removing the handler here ends the refusal; the newly built delegate still matches the
        /// one added, since delegate equality compares target and method.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {

            // Now that this dialog box is closing, we want to remove this check

            doc.ApplicationObject.WorkspaceClosing -= new Forms.Events.CancelEventHandler(OnWorkspaceClosing);

            base.OnClosing(e);

        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            doc.ApplicationObject.ShowHelp(Resources.Help_GeometricValidatorResultForm);
        }
    }
}
