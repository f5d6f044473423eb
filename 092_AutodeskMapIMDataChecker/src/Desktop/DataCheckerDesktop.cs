/*
 * Runs data checks from the desktop UI and shows their outcomes in forms and message boxes. For an
 * interactive run, a DataCheckerForm lets the user pick checks, and a modal StatusForm runs them
 * through the base class's background job. The results are then reordered to match the selection
 * and shown in a non-modal DataCheckerResultForm. When a job or job topic changes state,
 * preselected checks run through ExecuteDataChecks. If any results come back, the user may cancel
 * the state change and view the errors. Results come back from the background job through the
 * first element of the StatusForm's parameter array, which the job overwrites.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataChecker.Properties;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using JetBrains.Annotations;
using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;

namespace Autodesk.Map.IM.DataChecker.Desktop
{
    public class DataCheckerDesktop : DataChecker
    {
        internal DataCheckerDesktop(Document document)
            : base(document)
        {
        }
        /// <summary>
        /// Does nothing unless the selection dialog closes with OK; its Close button maps to
        /// Cancel, so closing the dialog ends the method here.
        /// </summary>
        internal override void ExecuteInteractiveChecks()
        {
            DataCheckerForm dcForm = new DataCheckerForm(Document);
            if (dcForm.ShowDialog() == DialogResult.OK)
            {
                var dataCheckResults = ExecuteDataChecksInBackground(dcForm.SelectedChecks);
                // Null means the background run failed and was already reported in a message box,
                // or the returned parameter was not a result collection, so there is nothing to
                // display.
                if (dataCheckResults == null)
                {
                    return;
                }
                ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> resultListForUIDisplay = 
                    new List<KeyValuePair<DataCheck, ICollection<DataCheckResult>>>();
                // Reorders the results into the order of the selected checks by matching IDs. For
                // example, selected IDs 7 then 3 with results for 3 then 7 come out as 7, 3. A
                // result whose check ID was not selected is dropped.
                foreach (var dataCheck in dcForm.SelectedChecks)
                {
                    foreach (var pair in dataCheckResults)
                    {
                        if (pair.Key.ID == dataCheck.ID)
                            resultListForUIDisplay.Add(pair);
                    }
                }
                DisplayDataCheckResults(resultListForUIDisplay);
            }
        }
        /// <summary>
        /// Show, not ShowDialog, so the caller returns at once while the form stays open; a null
        /// collection opens nothing, an empty one still opens the form.
        /// </summary>
        internal override void DisplayDataCheckResults(ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>>? results)
        {
            if (results != null)
            {
                DataCheckerResultForm formResultForm = new DataCheckerResultForm(this, results);
                formResultForm.Show();
            }
        }
        /// <summary>
        /// Returns the collected results, or null after a StatusFormException has been shown to the
        /// user.
        /// </summary>
        public ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>>? ExecuteDataChecksInBackground(List<DataCheck> dataChecks)
        {
            try
            {
                // The StatusForm invokes ExecuteDataChecksBackgroundJob with the parameters set
                // next; that job writes its result into slot 0, which is read back after
                // ShowDialog returns.
                StatusForm<object> statusForm = new StatusForm<object>(ExecuteDataChecksBackgroundJob);
                statusForm.SetParameters(dataChecks);
                statusForm.CancelButtonEnabled = true;
                statusForm.ShowDialog();
                // The as cast yields null rather than throwing when slot 0 does not hold a result
                // collection, for example when the job returned early and left the input list
                // there.
                return statusForm.Parameters[0] as ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>>;
            }
            catch (StatusFormException sfe)
            {
                // The text shown comes from the exception wrapped by the StatusForm, that is, the
                // one raised inside the background job.
                string msg = sfe.InnerException.Message;
                MessageBox.Show(String.Format(Resources.ExceptionOccurredDuringCheck, msg),
                    Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        /// <summary>
        /// Expects exactly one parameter, the list of checks; with any other count it returns
        /// without touching the parameters.
        /// </summary>
        private void ExecuteDataChecksBackgroundJob(IStatusDisplay status, params object[] parameters)
        {
            if (parameters.Length != 1)
                return;
            List<DataCheck> checks = parameters[0] as List<DataCheck>;
            // BackgroundDataObject carries the checks into the base job, and its DataCheckResult
            // is read afterwards to get the outcome.
            BackgroundDataObject results = new BackgroundDataObject(checks);
            base.ExecuteDataChecksBackgroundJob(status, results);
            // Replacing the input list with the results is what lets ExecuteDataChecksInBackground
            // read them from Parameters[0].
            parameters[0] = results.DataCheckResult;
        }
        /// <summary>
        /// Opens the dialog with the caller's prompt and with checks flagged as
        /// selected-on-triggered already ticked; the checks then run through ExecuteDataChecks
        /// rather than the status form.
        /// </summary>
        internal override void ExecuteJobStateChangedChecks(JobStateCancelEventArgs e)
        {
            DataCheckerForm dcForm = new DataCheckerForm(Document, Resources.PromptJobStateChanged, true);
            if (dcForm.ShowDialog() == DialogResult.OK)
            {
                List<DataCheck> checksToExecute = dcForm.SelectedChecks;
                try
                {
                    ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> result = ExecuteDataChecks(checksToExecute);
                    // Any result entry counts as an error found; only a null or empty collection
                    // leads to the no-error message.
                    if (result != null && result.Count > 0)
                    {
                        DialogResult response = MessageBox.Show(Resources.InvalidFeaturesFoundCancelAndCorrectErrors,
                             Resources.MessageBoxTitle, MessageBoxButtons.YesNo);
                        if (response == DialogResult.Yes)
                        {
                            // Answering Yes sets Cancel so the state change does not go ahead and
                            // the user can fix the listed features; answering No lets it proceed
                            // despite the errors.
                            e.Cancel = true;
                            DisplayDataCheckResults(result);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Resources.NoErrorFound, Resources.MessageBoxTitle);
                    }
                }
                catch (IndustryModelException ime)
                {
                    // Only IndustryModelException is caught; in that case Cancel stays untouched,
                    // and other exceptions leave this method.
                    MessageBox.Show(String.Format(Resources.ExceptionOccurredDuringCheck, ime.Message),
                        Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Same flow as ExecuteJobStateChangedChecks, but for a job topic state change and with its
        /// own prompt.
        /// </summary>
        internal override void ExecuteJobTopicStateChangedChecks(JobTopicStateCancelEventArgs e)
        {
            DataCheckerForm dcForm = new DataCheckerForm(Document, Resources.PromptJobTopicStateChanged, true);
            if (dcForm.ShowDialog() == DialogResult.OK)
            {
                List<DataCheck> checksToExecute = dcForm.SelectedChecks;
                try
                {
                    ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> result = ExecuteDataChecks(checksToExecute);
                    if (result != null && result.Count > 0)
                    {
                        DialogResult response = MessageBox.Show(Resources.InvalidFeaturesFoundCancelAndCorrectErrors,
                            Resources.MessageBoxTitle, MessageBoxButtons.YesNo);
                        if (response == DialogResult.Yes)
                        {
                            e.Cancel = true;
                            DisplayDataCheckResults(result);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Resources.NoErrorFound, Resources.MessageBoxTitle);
                    }
                }
                catch (IndustryModelException ime)
                {
                    MessageBox.Show(String.Format(Resources.ExceptionOccurredDuringCheck, ime.Message),
                       Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
