namespace Autodesk.Map.IM.Schematics.UI
{
    using System;
    using System.Windows.Forms;

    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.Schematics;
    using Autodesk.Map.IM.Data.MetaData;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.Events;
    using Autodesk.Map.IM.Schematics.UI.Forms;
    using Autodesk.Map.IM.Schematics.UI.Properties;
    using Autodesk.Map.IM.Schematics.UI.Utils;

    /// <summary>
    /// Summary description for DialogPlugIn.
    /// </summary>
    public class DialogPlugIn : Autodesk.Map.IM.Forms.DialogPlugIn
    {
        #region Button names

        /// <summary>
        /// The Send to Schematics Explorer button name.
        /// </summary>
        private const string SEND_TO_SCHEMATICS_EXPLORER = "SendToSchematic";

        #endregion

        public Autodesk.Map.IM.Forms.ToolBarButton toolbarButtonAddToSchematicsExplorer = new Autodesk.Map.IM.Forms.ToolBarButton();

        public DialogPlugIn()
        {
            PreLoad += new EventHandler(DialogPlugIn_PreLoad);
        }

        /// <summary>
        /// Sets the event handler for this plugin.
        /// </summary>
        /// <param name="sender">
        /// DialogForm that initiates the event when the dialog is preloading.
        /// </param>
        /// <param name="e">EventArgs of the event that's emitted by the dialog.</param>
        private void DialogPlugIn_PreLoad(object sender, EventArgs e)
        {
            // Dialogs without a feature class have nothing to send, so no button is added.
            if (Dialog.FeatureClass == null)
            {
                return;
            }

            // dialogs inside Schematics Explorer aren't plugged
            if (Product.Schematics == ProductInfo.CurrentlyRunning)
            {
                return;
            }

            // plug toolbar button
            InitToolbar += new ToolBarEventHandler(this.DialogPlugIn_InitToolBar);
        }

        /// <summary>
        /// Sets the event handler for this plugin.
        /// </summary>
        /// <param name="sender">
        /// DialogForm that initiates the event when the toolbar is initialized.
        /// </param>
        /// <param name="e">EventArgs of the event that's emitted by the dialog.</param>
        private void DialogPlugIn_InitToolBar(object sender, ToolBarEventArgs e)
        {
            e.ToolBar.Buttons.Add(this.toolbarButtonAddToSchematicsExplorer, SEND_TO_SCHEMATICS_EXPLORER, Resources.AddToSchematicsFeatureExplorer);
            this.toolbarButtonAddToSchematicsExplorer.Click += new EventHandler(this.toolbarButtonAddToSchematicsExplorer_Click);
            // The button is enabled only when the connection has at least one schematic plan; with
            // zero plans it stays disabled.
            this.toolbarButtonAddToSchematicsExplorer.Enabled = this.Document.Connection.SchemaPlans.Count > 0;
        }

        /// <summary>
        /// Sends the selected features to Schematics Explorer.
        /// </summary>
        /// <param name="sender">
        /// The toolbar button for sending a feature selection to Schematics Explorer.
        /// </param>
        /// <param name="e">EventArgs of the event that's emitted by the dialog.</param>
        private void toolbarButtonAddToSchematicsExplorer_Click(object sender, EventArgs e)
        {
            // Clicks while no record is available are ignored.
            if (!this.Dialog.Record.Available)
            {
                return;
            }

            long[] fids = this.Dialog.Record.Fids;
            if (fids == null || fids.Length == 0)
            {
                return;
            }

            IReviewModifyFeatureExplorer workflow = SchematicHelper.GetSchematicWorkflow(this.Document);
            if (workflow == null)
            {
                return;
            }

            try
            {
                // The wait cursor is restored in the finally block even if showing the status form
                // throws.
                Cursor.Current = Cursors.WaitCursor;

                // Runs AddSelectedFeatures on a background job behind a modal progress window, so
                // the dialog stays blocked until the features have been sent.
                StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(AddSelectedFeatures));
                statusForm.Status = Resources.StatusFormAddFeaturesToFeatureExplorer;
                // Cancel is disabled and the thread is not aborted on cancel, so the send to the
                // explorer runs to completion once it has started.
                statusForm.CancelButtonEnabled = false;
                statusForm.AbortThreadOnCancel = false;

                ObjectContainer result = new ObjectContainer();
                // Parameter order matters: AddSelectedFeatures casts index 0 to the StatusForm and
                // index 1 to the ObjectContainer that receives the result.
                statusForm.SetParameters(new object[] { statusForm, result });
                statusForm.ShowDialog();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends the features that are selected in the customizable table to the Schematics Explorer
        /// </summary>
        /// <param name="form">The StatusForm that the function is running in</param>
        /// <param name="parameters">The StatusForm and the container that receives the result</param>
        private void AddSelectedFeatures(IStatusDisplay form, params object[] parameters)
        {
            try
            {
                // The record and workflow are read again on the background job, so an empty
                // selection or a missing workflow still ends the job quietly.
                long[] fids = this.Dialog.Record.Fids;
                if (fids == null || fids.Length == 0)
                {
                    return;
                }

                IReviewModifyFeatureExplorer workflow = SchematicHelper.GetSchematicWorkflow(this.Document);
                if (workflow == null)
                {
                    return;
                }

                FeatureList selectedFeatures = this.Dialog.FeatureClass.GetFeatures(true, fids);
                ((ObjectContainer)parameters[1]).O = workflow.AddSelectionToFeatureExplorer(selectedFeatures, (StatusForm<object>)parameters[0]);
            }
            catch (Autodesk.Map.IM.Exception.IndustryModelException ime)
            {
                // Only IndustryModelException is caught here and shown to the user; any other
                // exception type leaves this method.
                MessageBox.Show(ime.Message, Resources.GetFeaturesErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public override void OnRecordChecking(object sender, RecordCheckingEventArgs e)
        {
            base.OnRecordChecking(sender, e);

            // Enabled is recalculated on every record check, so the button follows the current
            // plan count.
            this.toolbarButtonAddToSchematicsExplorer.Enabled = this.Document.Connection.SchemaPlans.Count > 0;
        }
    }
}
