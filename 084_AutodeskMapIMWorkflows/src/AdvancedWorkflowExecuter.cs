/*
 * Runs an advanced workflow as a chain of callbacks instead of one blocking call. ExecuteWorkflow
 * subscribes to the workflow's three finished events and calls PreWorkflow. On success the
 * pre-workflow handler opens an optional map draw burst and transaction and starts a progress bar
 * whose worker runs the main workflow with the shared FeatureUpdateCache. When the progress bar
 * ends, the transaction is committed or rolled back and PostWorkflow is called. The instance
 * fields carry state between these handlers, and the Finished event reports the final result.
 */
using System;
using System.Diagnostics;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Data.Util;

using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;


namespace Autodesk.Map.IM.Workflows
{
    public class AdvancedWorkflowExecuter
    {
        private readonly IAdvancedWorkflow workflow;
        private readonly FeatureUpdateCache featureUpdateCache;

        /// <summary>
        /// State handed from one event handler to the next: set in the pre-workflow, worker and
        /// workflow-finished steps, then read when the progress bar and post-workflow finish.
        /// </summary>
        private StatusDisplaySequence mainStatusDisplay;
        private Map.MapDrawBurst mapDrawBurst;
        private Data.Provider.Transaction transaction;
        private WorkflowEventArgs mainWorkflowMethodResultEventArgs;
        private WorkflowResult mainWorkflowResult;

        /// <summary>
        /// Create a new instance of with a given AdvancedWorkflow object.
        /// </summary>
        /// <param name="workflow">is the workflow that to	 be executed</param>
        /// <exception cref="ArgumentNullException">is throwned if <c>workflow</c> is null</exception>
        public AdvancedWorkflowExecuter([NotNull] IAdvancedWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            this.workflow = workflow;
            this.workflow.IsParentWorkflow = true;

            // common objects
            featureUpdateCache = new FeatureUpdateCache();
        }

        /// <summary>
        /// The <c>WorkflowSupport</c> object.
        /// </summary>
        [NotNull]
        WorkflowSupport WorkflowSupport
        {
            get
            {
                return workflow.WorkflowSupport;
            }
        }
        [NotNull]
        private Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return WorkflowSupport.Application;
            }
        }
        [NotNull]
        private Autodesk.Map.IM.Forms.Document Document
        {
            get
            {
                return WorkflowSupport.Document;
            }
        }

        public event EventHandler<WorkflowEventArgs> Finished;

        private void OnFinished(WorkflowResult result)
        {
            // Copying the delegate to a local first means a handler removed after the null check
            // cannot make the call hit null.
            var finishedHandler = Finished;
            if (finishedHandler != null)
                finishedHandler(this, new WorkflowEventArgs(result));
        }

        /// <summary>
        /// Execute the workflow.
        /// </summary>
        /// <exception cref="Autodesk.Map.IM.Exception.InvalidOperationException">
        /// It is thrown, when the workflow is not ready to be executed.
        /// </exception>
        public void ExecuteWorkflow()
        {
            // These subscriptions drive the rest of the run, so they must be in place before
            // PreWorkflow is called, which may raise PreWorkflowFinished.
            workflow.PreWorkflowFinished += Workflow_PreWorkflowFinished;
            workflow.WorkflowFinished += Workflow_WorkflowFinished;
            workflow.PostWorkflowFinished += Workflow_PostWorkflowFinished;

            Guid operationID = Guid.Empty;
            var performanceLogger = log4net.LogManager.GetLogger(Logging.PerformanceStrings.PerformanceLoggerName);
            try
            {
                // A fresh operation ID is made only when debug logging is on; otherwise the end
                // entry below gets Guid.Empty, which log4net discards anyway because debug output
                // is off.
                if(performanceLogger.IsDebugEnabled)
                {
                    operationID = Guid.NewGuid();
                    performanceLogger.DebugFormat(Logging.PerformanceStrings.BeginOperation, operationID, workflow.Name);
                    
                    if (Logging.PerformanceStrings.LogStackTrace)
                    {
                        performanceLogger.DebugFormat(Logging.PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }
                workflow.PreWorkflow();
            }
            catch (System.Exception ex)
            {
                CleanUp(true);

                // The workflow gets the first chance to handle the exception, then
                // WorkflowSupport. If neither handles it, it is rethrown after cleanup and
                // Finished is not raised; if one does, Finished reports Failed.
                if (!workflow.HandleException(ex) && !WorkflowSupport.HandleException(ex))
                {
                    throw;
                }
                OnFinished(WorkflowResult.Failed);
            }
            finally
            {
                performanceLogger.DebugFormat(Logging.PerformanceStrings.EndOperation, operationID);
            }
        }

        private void Workflow_PreWorkflowFinished([NotNull] object sender, [NotNull] WorkflowEventArgs e)
        {
            // A failed or cancelled pre-step ends the run here, before any draw burst or
            // transaction has been opened.
            if (e.Result != WorkflowResult.Succeeded)
            {
                CleanUp(e.HideWorkflowPanel);
                OnFinished(e.Result);
                return;
            }

            // The draw burst and the transaction are opened only after a successful pre-step;
            // CleanUp disposes whichever of them exists.
            if (workflow.SuspendMapRegeneration)
            {
                mapDrawBurst = Document.Map.InitiateDrawBurst(false);
            }
            if (workflow.OpenTransactionForExecuteWorkflow)
            {
                transaction = Document.Connection.BeginTransaction();
            }

            // The first argument is true whenever the running product is not Desktop.
            // WorkflowWorkerMethod is the body the progress bar runs, and ProgressBar_Finished
            // takes over when it ends.
            Autodesk.Map.IM.Forms.UserControls.Utils.ProgressBar progressBar = new Autodesk.Map.IM.Forms.UserControls.Utils.ProgressBar(Config.ProductInfo.CurrentlyRunning != Config.Product.Desktop, WorkflowWorkerMethod);
            progressBar.ExecuteInGuiThreadOnDesktop = workflow.ExecuteInGuiThread;
            progressBar.Finished += ProgressBar_Finished;

            // A preferred desktop location is set only when the workflow asks for it and the
            // product is not Desktop.
            if (workflow.ShowProgressBarOverWorkflowControl && Config.ProductInfo.CurrentlyRunning != Config.Product.Desktop)
            {
                progressBar.PreferredDesktopLocation = WorkflowSupport.CalculateDesktopProgressBarLocationNearWorkflowFlyIn();
            }

            var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ExecutingWorkflow, workflow.Name);
            progressBar.ShowProgressBar(message, workflow.AllowCancel);
        }

        private void WorkflowWorkerMethod([NotNull] IStatusDisplay statusDisplay)
        {
            // The sequence has two tasks: the first covers the workflow's own execution, and the
            // second covers the feature update that Workflow_WorkflowFinished moves into with
            // NextTask. The second task gets 1 only for editing workflows and 0 otherwise.
            mainStatusDisplay = new StatusDisplaySequence(statusDisplay);
            mainStatusDisplay.AddTask(2);

            if (workflow.IsEditingWorkflow)
            {
                mainStatusDisplay.AddTask(1);
            }
            else
            {
                mainStatusDisplay.AddTask(0);
            }
            mainStatusDisplay.NextTask();

            workflow.ExecuteWorkflow(featureUpdateCache, mainStatusDisplay);
        }

        /// <summary>
        /// These args are saved because ProgressBar_Finished later uses their Result to choose
        /// between commit and rollback, and their HideWorkflowPanel flag for cleanup.
        /// </summary>
        private void Workflow_WorkflowFinished([NotNull] object sender, [NotNull] WorkflowEventArgs e)
        {
            mainWorkflowMethodResultEventArgs = e;

            WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.WaitWhileWorkflowFinishes);

            if (e.Result == WorkflowResult.Succeeded)
            {
                // Features gathered in the cache during execution are written back only on
                // success, under the second status task.
                mainStatusDisplay.NextTask();
                featureUpdateCache.UpdateFeatures(mainStatusDisplay);

                mainStatusDisplay.Status = Properties.Resources.UpdatingGraphicsAfterWorkflow;
            }
            else
            {
                mainStatusDisplay.Status =Properties.Resources.CancellingTheWorkflow;
            }
        }

        private void ProgressBar_Finished([NotNull] object sender, [NotNull] Autodesk.Map.IM.Forms.UserControls.Utils.ProgressBarEventArgs e)
        {
            Autodesk.Map.IM.Forms.UserControls.Utils.ProgressBar progressBar = (Autodesk.Map.IM.Forms.UserControls.Utils.ProgressBar)sender;

            // error occured
            if (e.Exception != null)
            {
                CleanUp(true);
                // Unlike the other handlers, this one never rethrows the exception. Whatever the
                // two handlers return, the run is reported as Failed.
                if (!workflow.HandleException(e.Exception))
                {
                    WorkflowSupport.HandleException(e.Exception);
                }
                OnFinished(WorkflowResult.Failed);
                progressBar.Dispose();
                return;
            }

            // perform rollback if necessary
            try
            {
                // Rollback happens if either the progress bar reports failure or the workflow's
                // own result was not Succeeded. This expects Workflow_WorkflowFinished to have
                // stored its args before the progress bar finished.
                if (!e.Succeeded || mainWorkflowMethodResultEventArgs.Result != WorkflowResult.Succeeded)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    mainWorkflowResult = WorkflowResult.Failed;
                }
                else
                {
                    if(transaction != null)
                    {
                        transaction.Commit();
                    }
                    mainWorkflowResult = WorkflowResult.Succeeded;
                }
            }
            catch
            {
                // If commit or rollback throws, everything is cleaned up, the panel is hidden and
                // the exception propagates, so PostWorkflow is not called.
                CleanUp(true);
                progressBar.Dispose();
                throw;
            }
            // CleanUp follows commit or rollback because it disposes the transaction.
            CleanUp(mainWorkflowMethodResultEventArgs.HideWorkflowPanel);

            // perform post workflow
            try
            {
                // The workflow is expected to raise PostWorkflowFinished, which reports
                // mainWorkflowResult through Finished. If PostWorkflow throws and the exception is
                // handled, Finished reports Failed instead.
                workflow.PostWorkflow(mainWorkflowResult);
            }
            catch (System.Exception ex)
            {
                WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();

                if (!workflow.HandleException(ex) && !WorkflowSupport.HandleException(ex))
                {
                    progressBar.Dispose();
                    throw;
                }
                OnFinished(WorkflowResult.Failed);
            }
            progressBar.Dispose();
        }
        
        /// <summary>
        /// The result reported here is the one decided in ProgressBar_Finished from the progress
        /// bar and the workflow outcome.
        /// </summary>
        private void Workflow_PostWorkflowFinished([NotNull] object sender, [NotNull] EventArgs e)
        {
            WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls(false);
            OnFinished(mainWorkflowResult);
        }

        /// <summary>
        /// Nested try/finally blocks make each release step run even if an earlier one throws:
        /// first the workflow, then the transaction, then the draw burst, and last the panel is
        /// hidden if requested.
        /// </summary>
        private void CleanUp(bool hideWorkflowPanel)
        {
            try
            {
                try
                {
                    try
                    {
                        workflow.Dispose();
                    }
                    finally
                    {
                        if (transaction != null)
                        {
                            transaction.Dispose();
                        }
                    }
                }
                finally
                {
                    if (mapDrawBurst != null)
                    {
                        mapDrawBurst.Dispose();
                    }
                }
            }
            finally
            {
                if (hideWorkflowPanel)
                {
                    WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
                }
            }
        }
    }
}
