using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataChecker.Desktop;
using Autodesk.Map.IM.DataChecker.Web;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Utils;

namespace Autodesk.Map.IM.DataChecker
{
    /// <summary>
    /// Represents an instance of a data checker instance.
    /// </summary>
    public abstract class DataChecker
    {
        /// <summary>
        /// The document associated with this data checker.
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Creates a new instance of the <see cref="DataChecker" /> class.
        /// </summary>
        /// <param name="document">The document associated with this data checker.</param>
        protected DataChecker(Document document)
        {
            // No null check here; GetInstance rejects a null document before any subclass is
            // built.
            this.document = document;
        }

        /// <summary>
        /// Occurs if the checks are finished.
        /// </summary>
        public event EventHandler<DataCheckEventArgs> ChecksFinished;
        /// <summary>
        /// Raises the checks finished event.
        /// </summary>
        /// <param name="result">The data checks result.</param>
        /// <param name="exception">The exception (may be null).</param>
        private void OnChecksFinished(ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> result, System.Exception exception)
        {
            // The handler is read twice, so a subscriber removed between the check and the call
            // could leave a null delegate here; copying it to a local first avoids that.
            if (ChecksFinished != null)
            {
                ChecksFinished(this, new DataCheckEventArgs(result, exception));
            }
        }

        /// <summary>
        /// Gets the document associated with this data checker.
        /// </summary>
        public Document Document
        {
            get { return document; }
        }

        /// <summary>
        /// Gets an instance for the given document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>An instance for the given document.</returns>
        public static DataChecker GetInstance(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The Web product is checked explicitly, so any other running product, including
            // future ones, gets the desktop implementation.
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                return new DataCheckerDesktop(document);
            }
            else
            {
                return new DataCheckerWeb(document);
            }
        }

        /// <summary>
        /// Executes the given data checks and does <b>not</b> display the results.
        /// </summary>
        /// <param name="dataChecks">The data checks executed.</param>
        /// <returns>
        /// The data checks result.<br />
        /// The results are <b>not</b> displayed in the feature explorer.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dataChecks"/> is <c>null</c>.
        /// </exception>
        public ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> ExecuteDataChecks(List<DataCheck> dataChecks)
        {
            if (dataChecks == null)
            {
                throw new ArgumentNullException("dataChecks");
            }

            // A multi-map keyed by data check, so one check's results land in a single list and
            // the map can be returned directly as the pair collection callers expect.
            MultiHashMap<DataCheck, DataCheckResult, List<DataCheckResult>> result =
                new MultiHashMap<DataCheck, DataCheckResult, List<DataCheckResult>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<DataCheckResult>.Instance);

            // Checks run one after another in list order with no cancellation point, and an
            // exception from any check propagates to the caller and discards the results gathered
            // so far.
            foreach (DataCheck dataCheck in dataChecks)
            {
                // Every check is run with the same argument of 1000, both here and in the
                // background job; change both together so the two paths stay consistent.
                ICollection<DataCheckResult> checkResult = dataCheck.Execute(1000);
                result.Add(dataCheck, checkResult);
            }

            return result;
        }

        /// <summary>
        /// Executes the given data checks in the background.<br />
        /// After the job is finished, the ChecksFinished event is raised.
        /// </summary>
        /// <param name="dataChecks">The data checks executed.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dataChecks"/> is <c>null</c>.
        /// </exception>
        public void ExecuteDataChecksInBackground(List<DataCheck> dataChecks)
        {
            if (dataChecks == null)
            {
                throw new ArgumentNullException("dataChecks");
            }

            // The data object carries the checks into the worker method and the results back out;
            // the Finished handler reads the results from it, so both must refer to this same
            // instance.
            BackgroundDataObject dataObject = new BackgroundDataObject(dataChecks);

            // The first argument is true everywhere but the Web product, matching the platform
            // split in GetInstance.
            ProgressBar<BackgroundDataObject> progressBar =
                new ProgressBar<BackgroundDataObject>(
                    ProductInfo.CurrentlyRunning != Product.Web,
                    new ProgressBar<BackgroundDataObject>.WorkerMethodDelegate(this.ExecuteDataChecksBackgroundJob));
            progressBar.Data = dataObject;
            // The Finished handler is attached before ShowProgressBar, as the desktop progress bar
            // runs the job and finishes inside that call.
            progressBar.Finished += new GenericDelegate<object, ProgressBarEventArgs>((first, e) =>
                                                                                          {
                                                                                              // If the job threw before assigning its result,
                                                                                              // DataCheckResult is still null here and subscribers
                                                                                              // get a null result together with the exception.
                                                                                              OnChecksFinished(dataObject.DataCheckResult, e.Exception);
                                                                                          }).Invoke;
            progressBar.ShowProgressBar(string.Empty, true);
        }

        /// <summary>
        /// Executes the given data checks.<br />
        /// This method is normally called by the progress bar.
        /// </summary>
        /// <param name="statusDisplay">The status display.</param>
        /// <param name="data">The data object.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="statusDisplay"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="data"/> is <c>null</c>.
        /// </exception>
        internal void ExecuteDataChecksBackgroundJob(IStatusDisplay statusDisplay, BackgroundDataObject data)
        {
            if (statusDisplay == null)
            {
                throw new ArgumentNullException("statusDisplay");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            MultiHashMap<DataCheck, DataCheckResult, List<DataCheckResult>> result =
                new MultiHashMap<DataCheck, DataCheckResult, List<DataCheckResult>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<DataCheckResult>.Instance);

            // The maximum equals the number of checks, so each PerformStep below advances the
            // display by exactly one check.
            statusDisplay.Maximum = data.DataChecks.Count;
            foreach (DataCheck dataCheck in data.DataChecks)
            {
                statusDisplay.Status = string.Format(Properties.Resources.ExecutingCheck, dataCheck.Name);

                IList<DataCheckResult> checkResult = dataCheck.Execute(1000);
                result.Add(dataCheck, checkResult);

                statusDisplay.PerformStep();

                // Cancellation is tested only after a check completes, so the running check always
                // finishes and its result is kept; a cancelled run returns a partial result rather
                // than none.
                if (statusDisplay.IsCancelRequested())
                {
                    break;
                }
            }

            // The result is published only at the end; if a check throws, the data object keeps a
            // null result.
            data.DataCheckResult = result;
        }

        /// <summary>
        /// Executes the interactive checks on this data checker.
        /// </summary>
        internal abstract void ExecuteInteractiveChecks();

        /// <summary>
        /// Displays the given data check results in the Feature Explorer (on the data checker forms).
        /// </summary>
        /// <param name="results">The results (dictionary: data check --> list of results for that data check).</param>
        internal abstract void DisplayDataCheckResults(ICollection<KeyValuePair<Autodesk.Map.IM.Data.DataCheck, ICollection<Autodesk.Map.IM.Data.DataCheckResult>>> results);

        /// <summary>
        /// Executes the data data checks when a job state changed.
        /// </summary>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Events.JobStateCancelEventArgs"/> instance containing the event data.</param>
        internal abstract void ExecuteJobStateChangedChecks(JobStateCancelEventArgs e);

        /// <summary>
        /// Executes the data data checks when a job topic state changed.
        /// </summary>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Events.JobTopicStateCancelEventArgs"/> instance containing the event data.</param>
        internal abstract void ExecuteJobTopicStateChangedChecks(JobTopicStateCancelEventArgs e);

        /// <summary>
        /// Carries input checks and output results between the caller and the progress bar's worker
        /// method.
        /// </summary>
        internal class BackgroundDataObject
        {
            /// <summary>
            /// Gets or sets the data checks executed.
            /// </summary>
            /// <value>The data checks.</value>
            public IList<DataCheck> DataChecks { get; private set; }
            /// <summary>
            /// Gets or sets the data check result.
            /// </summary>
            /// <value>The data check result.</value>
            public ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> DataCheckResult { get; set; }

            /// <summary>
            /// Creates a new instance of the <see cref="BackgroundDataObject" /> class.
            /// </summary>
            /// <param name="dataChecks">The data checks.</param>
            /// <exception cref="ArgumentNullException">
            /// <paramref name="dataChecks"/> is <c>null</c>.
            /// </exception>
            public BackgroundDataObject(IList<DataCheck> dataChecks)
            {
                if (dataChecks == null)
                {
                    throw new ArgumentNullException("dataChecks");
                }
                // The list is held by reference, not copied, so changing it while the job runs
                // changes what gets executed.
                DataChecks = dataChecks;
            }
        }
    }

    /// <summary>
    /// Event arguments for the result of the data check.
    /// </summary>
    public class DataCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the data check results.
        /// </summary>
        /// <value>The data check results.</value>
        public ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> DataCheckResults { get; private set; }
        /// <summary>
        /// Gets the exception (may be <c>null</c>).
        /// </summary>
        /// <value>The exception (may be <c>null</c>).</value>
        /// <remarks>
        /// If <c>null</c> the data checks were successfully executed otherwise an error occurred.
        /// </remarks>
        public System.Exception Exception { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCheckEventArgs" /> class.
        /// </summary>
        /// <param name="dataCheckResults">The data check results.</param>
        /// <param name="exception">The exception (may be <c>null</c>).</param>
        public DataCheckEventArgs(ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> dataCheckResults, System.Exception exception)
        {
            DataCheckResults = dataCheckResults;
            Exception = exception;
        }
    }
}
