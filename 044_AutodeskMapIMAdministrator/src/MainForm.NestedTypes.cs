/*
 * Nested helpers of the main form that turn plain or status-reporting actions into
 * Forms.Desktop.BackgroundJob delegates with shared error handling. A Create overload wraps the
 * action in a GenericBackgroundJob, or in its one-argument generic subclass, and returns that
 * object's BackgroundJob method as the delegate. When the delegate runs, RunBackgroundJob turns
 * off the form's UpdateTreeAfterMetaTablesLoaded flag and calls the overridable
 * RunBackgroundJobInner. It then reports any exception and turns the flag back on in all cases.
 * PurgeJobData carries the jobs to purge together with fields for the outcome.
 */
using System;
using System.Collections;
using System.Drawing;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using JetBrains.Annotations;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Summary description for the main form.
    /// </summary>
    public partial class MainForm : TBTreeForm
    {
        internal static readonly Color EditedFieldBackColor = Color.LightGreen;
        private delegate void DeleteGeneralizationDelegate(LocationDef locationDef);
        private delegate void DeleteSchemaPlanDelegate(SchemaPlan schemaPlan);


        internal enum TopologyJob
        {
            Init,
            Clear,
            Drop
        }

        private class PurgeJobData
        {
            [NotNull]
            internal readonly ICollection JobsToPurge;

            /// <summary>
            /// Stays false unless set after construction; PurgedJobIds likewise starts as an empty
            /// list.
            /// </summary>
            internal bool OperationSucceeded;

            internal ICollection PurgedJobIds = new ArrayList();

            internal PurgeJobData([NotNull] ICollection jobsToPurge)
            {
                JobsToPurge = jobsToPurge;
            }
        }

        /// <summary>
        /// Adapts a worker delegate to the background job signature and centralises exception
        /// reporting; the protected constructor only stores the form and handler, so a subclass
        /// such as GenericBackgroundJob&lt;T1&gt; can supply its own work by overriding
        /// RunBackgroundJobInner.
        /// </summary>
        private class GenericBackgroundJob
        {
            [NotNull]
            private readonly MainForm mainForm;

            [NotNull]
            private readonly Action<IStatusDisplay> backgroundJob;

            [NotNull]
            private readonly Func<System.Exception, string> exceptionHandler;

            protected GenericBackgroundJob([NotNull] MainForm mainForm,
                                           [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
            {
                if (mainForm == null)
                {
                    throw new ArgumentNullException("mainForm");
                }

                this.mainForm = mainForm;
                // Without a handler the fallback returns null, so every exception takes the
                // HandleException path in RunBackgroundJob rather than the message dialog.
                this.exceptionHandler = exceptionHandler ?? ((exception) => { return null; });
            }

            [DelegationMethod]
            internal GenericBackgroundJob([NotNull] Action backgroundJob, [NotNull] MainForm mainForm,
                                          [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
                : this(mainForm, exceptionHandler)
            {
                if (backgroundJob == null)
                {
                    throw new ArgumentNullException("backgroundJob");
                }

                // Wraps the parameterless action so it fits the status-display field; the display
                // passed at run time is ignored.
                this.backgroundJob = (display) => backgroundJob();
            }

            [DelegationMethod]
            private GenericBackgroundJob([NotNull] Action<IStatusDisplay> backgroundJob, [NotNull] MainForm mainForm,
                                         [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
                : this(mainForm, exceptionHandler)
            {
                if (backgroundJob == null)
                {
                    throw new ArgumentNullException("backgroundJob");
                }


                this.backgroundJob = backgroundJob;
            }

            /// <summary>
            /// Returns the instance method BackgroundJob converted to the delegate type, so the
            /// delegate holds a reference to the wrapper, with its form and handler, for as long as
            /// the delegate is held.
            /// </summary>
            [NotNull]
            internal static Forms.Desktop.BackgroundJob<object> Create([NotNull] Action method, [NotNull] MainForm mainForm,
                                                         [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
            {
                GenericBackgroundJob job = new GenericBackgroundJob(method, mainForm, exceptionHandler);
                return job.BackgroundJob;
            }

            [NotNull]
            internal static Forms.Desktop.BackgroundJob<object> Create([NotNull] Action<IStatusDisplay> method,
                                                         [NotNull] MainForm mainForm,
                                                         [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
            {
                GenericBackgroundJob job = new GenericBackgroundJob(method, mainForm, exceptionHandler);
                return job.BackgroundJob;
            }

            /// <summary>
            /// Typed overload: the first parameter value passed to the resulting delegate is handed
            /// to method as T1.
            /// </summary>
            internal static Forms.Desktop.BackgroundJob<T1> Create<T1>([NotNull] Action<IStatusDisplay, T1> method,
                                                         [NotNull] MainForm mainForm,
                                                         [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
            {
                GenericBackgroundJob<T1> job = new GenericBackgroundJob<T1>(method, mainForm, exceptionHandler);
                return job.BackgroundJob;
            }

            /// <summary>
            /// Entry point that the returned delegate invokes; parameters are passed through, but
            /// the base RunBackgroundJobInner ignores them.
            /// </summary>
            internal void BackgroundJob([NotNull] IStatusDisplay statusDisplay, [NotNull] params object[] parameters)
            {
                RunBackgroundJob(statusDisplay, parameters);
            }

            protected void RunBackgroundJob([NotNull] IStatusDisplay statusDisplay, [NotNull] params object[] parameters)
            {
                // Suppresses the tree refresh tied to meta table loading while the job runs; the
                // finally block restores it even when the job or the error reporting throws.
                mainForm.UpdateTreeAfterMetaTablesLoaded = false;
                try
                {
                    RunBackgroundJobInner(statusDisplay, parameters);
                }
                catch (System.Exception exception)
                {
                    // A non-empty string from the handler is shown as the error text; null or
                    // empty means the handler supplied no message, and the generic handling below
                    // is used instead.
                    string message = exceptionHandler(exception);
                    if (!string.IsNullOrEmpty(message))
                    {
                        Action showErrorMessage = () => TaskDialog.Show(mainForm,
                                                                        Resources
                                                                            .
                                                                            MainInstructionTextErrorOccurredDuringBackgroundProcess,
                                                                        ProductInfo.CurrentProductName, message,
                                                                        TaskDialogButtons.OK, TaskDialogIcons.Error, null);

                        // The job may run off the UI thread, so the dialog is marshalled to the
                        // form's thread with Invoke, which waits for the dialog call to return.
                        if (mainForm.InvokeRequired)
                        {
                            mainForm.Invoke(showErrorMessage);
                        }
                        else
                        {
                            showErrorMessage.Invoke();
                        }
                    }
                    else
                    {
                        // Prefers the open document as context for HandleException and falls back
                        // to the application; when HandleException returns false, the exception
                        // dialog is shown instead.
                        if (mainForm._document != null)
                        {
                            if (!exception.HandleException(mainForm._document, ProductInfo.CurrentProductName))
                            {
                                Dialog.ShowExceptionDialog(mainForm, exception, false, true);
                            }
                        }
                        else
                        {
                            if (!exception.HandleException(mainForm._application, ProductInfo.CurrentProductName))
                            {
                                Dialog.ShowExceptionDialog(mainForm, exception, false, true);
                            }
                        }
                    }
                }
                finally
                {
                    mainForm.UpdateTreeAfterMetaTablesLoaded = true;
                }
            }

            /// <summary>
            /// Base behaviour runs the stored delegate with only the status display.
            /// </summary>
            protected virtual void RunBackgroundJobInner([NotNull] IStatusDisplay statusDisplay,
                                                         [NotNull] object[] parameters)
            {
                backgroundJob.Invoke(statusDisplay);
            }
        }

        /// <summary>
        /// Variant for workers that take one typed argument; it does not use the base delegate
        /// field and overrides RunBackgroundJobInner instead.
        /// </summary>
        private class GenericBackgroundJob<T1> : GenericBackgroundJob
        {
            [NotNull]
            private readonly Action<IStatusDisplay, T1> workerMethod;

            internal GenericBackgroundJob([NotNull] Action<IStatusDisplay, T1> workerMethod, [NotNull] MainForm mainForm,
                                          [CanBeNull] Func<System.Exception, string> exceptionHandler = null)
                : base(mainForm, exceptionHandler)
            {
                this.workerMethod = workerMethod;
            }

            [NotNull]
            internal void BackgroundJob([NotNull] IStatusDisplay statusDisplay, [NotNull] params T1[] parameters)
            {
                // Boxes each T1 into an object array for the shared RunBackgroundJob, e.g.
                // parameters {5} becomes object[] {5}; the override below casts back.
                RunBackgroundJob(statusDisplay, Array.ConvertAll<T1, object>(parameters, p => p));
            }

            protected override void RunBackgroundJobInner(IStatusDisplay statusDisplay, object[] parameters)
            {
                // Only the first element is used, and extra elements are ignored; an empty array
                // throws inside the try of RunBackgroundJob, so it is reported like any other job
                // failure.
                workerMethod.Invoke(statusDisplay, (T1) parameters[0]);
            }
        }


        private delegate void MetaTablesClearedCallback(object sender, EventArgs e);
        private delegate void MetaTablesLoadedCallback(object sender, EventArgs e);
    }
}
