using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Forms;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Windows;
using Autodesk.Map.IM.Forms.Events;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Plot.Components.Properties;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;
using TaskDialog = Autodesk.Windows.TaskDialog;
using TaskDialogResult = Autodesk.Map.IM.Forms.Desktop.TaskDialogResult;


namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

    /// <summary>
    /// Determines and initiates updates of plot instances when saving the plot record within
    /// a <see cref="PltFeatureClassDialogPlugin"/>.
    /// </summary>
    public class PltDialogPlotUpdateHandler : IDisposable
    {
        /// <summary>
        /// Id of the task dialog button that confirms updating the template instances.
        /// </summary>
        private const int UpdateInstancesButtonId = 1001;

        /// <summary>
        /// Id of the task dialog button that declines updating the template instances.
        /// </summary>
        private const int KeepInstancesButtonId = 1002;

        /// <summary>
        /// Result returned by a task dialog that has been cancelled.
        /// </summary>
        private const int CancelledDialogResult = 2;

        /// <summary>
        /// The updated template, or null.
        /// </summary>
        private IPlotTemplate updatedTemplate;

        /// <summary>
        /// Value indicating whether this instance has already been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltDialogPlotUpdateHandler"/> class.
        /// </summary>
        /// <param name="featureClassDialogPlugin">
        /// The feature class dialog plugin on which to listen for record update events to trigger updating
        /// plot instances.
        /// </param>
        public PltDialogPlotUpdateHandler([NotNull] PltFeatureClassDialogPlugin featureClassDialogPlugin)
        {
            // The handler subscribes to the plugin here. Only Dispose unsubscribes, so until then
            // the plugin keeps this instance alive and its handlers keep firing.
            DialogPlugin = featureClassDialogPlugin;
            DialogPlugin.RecordMoved += HandleRecordMoved;
            DialogPlugin.RecordUpdating += HandleRecordUpdating;
            DialogPlugin.RecordUpdated += HandleRecordUpdated;
            DialogPlugin.RecordUpdatingCanceled += HandleRecordUpdatingCanceled;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="PltDialogPlotUpdateHandler"/> is reclaimed by garbage collection.
        /// </summary>
        ~PltDialogPlotUpdateHandler()
        {
            // Dispose(false) returns at once, so finalization never unsubscribes. Only an explicit
            // Dispose does.
            Dispose(false);
        }

        /// <summary>
        /// Gets the feature class dialog plugin.
        /// </summary>
        public PltFeatureClassDialogPlugin DialogPlugin { get; private set; }

        /// <summary>
        /// Gets or sets a method reference to the method to use to create plot updaters.
        /// </summary>
        /// <seealso cref="PltUpdateManager.CreateUpdater"/>
        public CreatePlotUpdaterDelegate CreatePlotUpdater { get; set; }

        /// <summary>
        /// Gets or sets a method to resolve the controls that reside on the display model tab.
        /// </summary>
        /// <remarks>
        /// If not supplied, the class will assume that the supplied controls reside on the DM tab
        /// if they change their value by the user.
        /// </remarks>
        public GetDisplayModelControlsDelegate GetDisplayModelControls { get; set; }

        /// <summary>
        /// Gets or sets a method reference to a method initializing the display model update dialog.
        /// </summary>
        /// <remarks>
        /// If not supplied, the class will assume that the instances should be updated.
        /// </remarks>
        public InitializeDisplayModelUpdateDialogDelegate InitDisplayModelUpdateDialog { get; set; }

        /// <summary>
        /// Gets or sets a method to check whether the updating is really required for the final decision
        /// if the dialog asking to update template instances should be shown.
        /// </summary>
        /// <remarks>The method returns true if updating is required so that the dialog should be shown.</remarks>
        public UpdatingRequiredDelegate UpdatingRequired { get; set; }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="PltDialogPlotUpdateHandler"/> and
        /// optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="PltDialogPlotUpdateHandler"/> and
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <b>True</b> to release both managed and unmanaged resources;
        /// <b>false</b> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // This only works for explicit disposal and only once. Repeated calls do nothing.
            if (!disposing || disposed)
            {
                return;
            }

            DialogPlugin.RecordMoved -= HandleRecordMoved;
            DialogPlugin.RecordUpdating -= HandleRecordUpdating;
            DialogPlugin.RecordUpdated -= HandleRecordUpdated;
            DialogPlugin.RecordUpdatingCanceled -= HandleRecordUpdatingCanceled;
            // The config delegates are cleared as well, so code from a reconfigured assembly is no
            // longer reachable through this instance.
            DetachConfigDelegates();


            disposed = true;
            // Finalization is suppressed only after a real dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches all delegates that may refer to code from an assembly that might be reconfigured
        /// while this instance is still alive.
        /// </summary>
        private void DetachConfigDelegates()
        {
            GetDisplayModelControls = null;
            InitDisplayModelUpdateDialog = null;
            CreatePlotUpdater = null;
        }

        /// <summary>
        /// Called before a plot(text) record is added or updated.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventArgs"/> instance containing the event data.
        /// </param>
        private void HandleRecordUpdating([UsedImplicitly] object sender, RecordModifyCancelEventArgs e)
        {
            // No decision is made without a loaded record. Only records resolving to a template go
            // on, and plots are left alone.
            Feature feature = DialogPlugin.PluginAdapter.CurrentFeature;
            if (null == feature)
            {
                return;
            }

            var template = DialogPlugin.PluginAdapter.ResolvePlotBase(feature) as IPlotTemplate;
            if (null == template)
            {
                return;
            }

            bool updateInstances = false;

            bool dmChanged;
            // The display model control's own change flag is preferred. Otherwise the supplied tab
            // controls are scanned, and with neither, dmChanged stays false and no update is
            // offered.
            var infoControl = FrmControlRegistry.Instance.GetRuntimeControl(DialogPlugin.Dialog, typeof(FrmPlotDisplayModelControl), true) as PltDisplayModelInfo;
            if (null != infoControl)
            {
                dmChanged = infoControl.DisplayModelChanged;
            }
            else
            {
                dmChanged = false;
                if (null != GetDisplayModelControls)
                {
                    // The scan stops at the first changed control. An empty list counts as
                    // unchanged.
                    foreach (Control control in GetDisplayModelControls())
                    {
                        dmChanged = control.ValueChanged;
                        if (dmChanged)
                        {
                            break;
                        }
                    }
                }
            }
            // There is nothing to propagate if the display model is unchanged or no plot was made
            // from this template.
            if (!dmChanged || !template.HasPlotInstances)
            {
                return;
            }

            // This is an optional extra veto. Without the delegate, updating counts as required.
            if (null != UpdatingRequired && !UpdatingRequired(template, feature))
            {
                return;
            }

            // Without a dialog initializer, instances are updated without asking.
            if (null != InitDisplayModelUpdateDialog)
            {
                string mainInstruction, buttonText, defaultButtonText;
                InitDisplayModelUpdateDialog(template, out mainInstruction, out buttonText, out defaultButtonText);
                
                var task = CreateDmUpdateDialog(mainInstruction);
                var yesTask = new TaskDialogButton(UpdateInstancesButtonId, buttonText);
                var noTask = new TaskDialogButton(KeepInstancesButtonId, defaultButtonText);
                task.Buttons.Add(yesTask);
                task.Buttons.Add(noTask);

                var dialogResult = 0;
                // Cancelling this prompt cancels the whole save, not just the instance update.
                if (!ShowDefaultUpdateTaskDialog(task, out dialogResult))
                {
                    e.Cancel = true;
                    return;
                }

                // Any other result, such as the keep button, leaves the instances as they are.
                updateInstances = UpdateInstancesButtonId == dialogResult;
            }
            else
            {
                updateInstances = true;
            }

            if (updateInstances)
            {
                // The template stays pending until RecordUpdated or RecordMoved runs the update
                // after the record is saved. A cancelled save clears it.
                updatedTemplate = template;
            }
        }

        /// <summary>
        /// Handles canceled record updating.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs"/> instance containing the event data.
        /// </param>
        private void HandleRecordUpdatingCanceled(object sender, RecordModifyEventArgs e)
        {
            // The pending template is dropped so a later save or move does not update instances
            // for a save that never happened.
            updatedTemplate = null;
        }

        /// <summary>
        /// Handles the updated event of the record control. Initiates the update of plot instances
        /// in case the record's template has changed its display model.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="RecordModifyEventArgs"/> instance containing the event data.
        /// </param>
        private void HandleRecordUpdated([UsedImplicitly] object sender, RecordModifyEventArgs e)
        {
            UpdatePlotInstances();
        }

        /// <summary>
        /// Handles the moved event of the record control. Initiates the update of plot instances
        /// in case the record's template has changed its display model.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="RecordMovedEventArgs"/> instance containing the event data.
        /// </param>
        private void HandleRecordMoved([UsedImplicitly] object sender, RecordMovedEventArgs e)
        {
            // A pending update also runs when the dialog moves to another record.
            UpdatePlotInstances();
        }

        /// <summary>
        /// Updates all plot instances of the currently loaded template.
        /// </summary>
        private void UpdatePlotInstances()
        {
            // This returns before clearing, so without a factory the pending template stays until
            // a later event.
            if (null == CreatePlotUpdater)
            {
                return;
            }

            IPlotTemplate modifiedTemplate = updatedTemplate;
            // The pending template is cleared before the checks below, so each pending update runs
            // at most once, even when a check stops it.
            this.updatedTemplate = null;
            if (null == modifiedTemplate)
            {
                return;
            }

            Feature feature = DialogPlugin.PluginAdapter.CurrentFeature;
            if (null == feature)
            {
                return;
            }

            var loadedTemplate = DialogPlugin.PluginAdapter.ResolvePlotBase(feature) as IPlotTemplate;

            if (null == loadedTemplate)
            {
                return;
            }

            // Update only if the dialog still shows the saved template. After a move to another
            // template's record, the pending update is dropped.
            if (!loadedTemplate.Equals(modifiedTemplate))
            {
                return;
            }

            var updater = CreatePlotUpdater(loadedTemplate, feature);
            Update(updater);
        }

        /// <summary>
        /// Initiates a plot update via the specified <paramref name="updater"/> and displays
        /// error messages if errors occur.
        /// </summary>
        /// <param name="updater">The updater to use.</param>
        private void Update([NotNull] IPlotTemplateInstanceUpdater updater)
        {
            IPlotTemplate template = updater.PlotTemplate;
            string templateName = template.Name;
            try
            {
                // The template is reloaded so instances get the saved settings. If it was deleted
                // meanwhile, an error is reported and no plot is touched.
                template.Refresh();
            }
            catch (LibraryItemDoesNotExistException)
            {
                PltTools.ShowError(string.Format(Resources.error_TemplateNoLongerExistsNoUpdateOnPlotsDone, templateName));
                return;
            }
            catch (Exception e)
            {
                // Other refresh errors are gathered into messages and shown with the template
                // name, and no plot is updated.
                var exceptionMessages = PltGlobalExceptionHandler.HandleExceptionSilent(e);
                PltTools.ShowError(string.Format(Resources.error_TemplateNotRefreshedBeforePlotsUpdate,
                    templateName, StringExtensions.Concatenate(exceptionMessages)));
                return;
            }

            updater.UpdateFailed += (sender, eventArgs) =>
                {
                    // Once the user has chosen to stop, later failures return without a prompt and
                    // without setting Handled.
                    if (eventArgs.CancelAll)
                    {
                        return;
                    }
                    Exception exception = eventArgs.Exception;
                    ICollection<string> msgs = PltGlobalExceptionHandler.HandleExceptionSilent(exception);

                    eventArgs.Handled = true;
                    IntPtr focusHandle = IntPtr.Zero;
                    try
                    {
                        // Focus is captured and the edit dialog hidden so it cannot cover the
                        // prompt. Both are restored in finally even if showing fails.
                        focusHandle = PltTools.GetForegroundWindow();
                        DialogPlugin.Dialog.Hide();

                        var plotName = eventArgs.Plot.Name;
                        TaskDialogResult result = Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(
                                new AutoCadWindowWrapper(Application.MainWindow.Handle),
                                string.Format(Resources.error_PlotHasNotBeenUpdatedContinueWithRemaining, plotName),
                                Resources.txt_PlotUpdatePlotTaskDialogTitle, string.Empty,
                                TaskDialogButtons.Yes | TaskDialogButtons.No,
                                TaskDialogIcons.Error, StringExtensions.Concatenate(msgs), false);

                        // Yes continues with the remaining plots. No or closing the prompt stops
                        // all of them.
                        eventArgs.CancelAll = TaskDialogResult.Yes != result;
                    }
                    finally
                    {
                        DialogPlugin.Dialog.Show();
                        if (IntPtr.Zero != focusHandle)
                        {
                            PltTools.SetFocus(focusHandle);
                        }
                    }
                };
            // The failure handler has to be attached before Update starts.
            updater.Update();
        }

        /// <summary>
        /// Creates a task dialog for bulk update of the plot instances of a given feature class.
        /// </summary>
        /// <param name="mainInstruction">Main instruction.</param>
        /// <returns>New task dialog.</returns>
        private TaskDialog CreateDmUpdateDialog([NotNull] string mainInstruction)
        {
            // Cancel is the only common button. The caller adds the two command-link buttons with
            // ids 1001 and 1002.
            var taskDialog = new TaskDialog
            {
                MainInstruction = mainInstruction,
                WindowTitle = Resources.txt_UpdateTemplateDisplayModelTaskDialogTitle,
                Id = "TempId",
                ContentText = string.Empty,
                VerificationText = string.Empty,
                EnableHyperlinks = true,
                AllowDialogCancellation = true,
                UseCommandLinks = true,
                Width = 0,
                WidthInXP = 0,
                CommonButtons = TaskDialogCommonButtons.Cancel,
                MainIcon = TaskDialogIcon.None
            };

            taskDialog.EnableVerificationHandler = false;
            taskDialog.Callback += (e, callbackArgs, tag) =>
                {
                    return false;
                };
            return taskDialog;
        }

        /// <summary>
        /// Shows the given task dialog. The currently showing dialog is temporarily hidden while
        /// the given dialog is shown.
        /// </summary>
        /// <param name="taskDialog">The task dialog to be shown.</param>
        /// <param name="result">The result.</param>
        /// <returns>False if the dialog was cancelled, otherwise true.</returns>
        private bool ShowDefaultUpdateTaskDialog([NotNull] TaskDialog taskDialog, out int result)
        {
            // Focus is captured before hiding the dialog so it can go back to the window that had
            // it.
            IntPtr focusHandle = PltTools.GetForegroundWindow();
            try
            {
                DialogPlugin.Dialog.Hide();
                result = taskDialog.Show(Application.MainWindow.Handle);
                // CancelledDialogResult comes from the Cancel button or closing the dialog. Any
                // other value, normally a button id, counts as a choice and is passed out in
                // result.
                return CancelledDialogResult != result;
            }
            finally
            {
                DialogPlugin.Dialog.Show();
                if (IntPtr.Zero != focusHandle)
                {
                    PltTools.SetFocus(focusHandle);
                }
            }
        }
    }
}
