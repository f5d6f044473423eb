using System;
using System.Windows;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
    /// <summary>
    /// Base class for a waste water import automatic wizard page.
    /// </summary>
    public abstract class WasteWaterImportAutomaticWizardPage : AutomaticWizardPage
    {
        /// <summary>
        /// Variable for locking the selected job for the main document.
        /// </summary>
        private IDisposable jobSelectionLockMainDocument;

        /// <summary>
        /// Variable for locking the selected job for the import document.
        /// </summary>
        private IDisposable jobSelectionLockImportDocument;
                
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WasteWaterImportAutomaticWizardPage" /> class.
        /// </summary>
        public WasteWaterImportAutomaticWizardPage()
        {
            // subscribe event handlers
            Unloaded += WasteWaterImportAutomaticWizardPage_Unloaded;
            // Locks are released both when the task finishes and when the page unloads, so they
            // are freed even when the task does not finish.
            AutomaticTaskFinished += FileImportProgressPage_AutomaticTaskFinished;
        }

        #endregion // Constructors
        #region Methods

        /// <summary>
        /// Initializes the page's user interface.
        /// </summary>
        public override void InitUI()
        {
            // update the related flags
            DataObject.IsEditingImportDocument = WasteWaterImportBasePage.GetIsEditingImportDocument(Controller.NavigationPanel.CurrentLink);
            // These flags are read from the current navigation link and tell LockSelectedJob which
            // documents' jobs to lock.
            DataObject.IsEditingMainDocument = WasteWaterImportBasePage.GetIsEditingMainDocument(Controller.NavigationPanel.CurrentLink);

            InitUIWasteWaterImportAutomaticWizardPage();
            // The subclass setup runs before the base InitUI, so the subclass state is ready when
            // the base class starts the page.
            base.InitUI();
        }
        
        /// <summary>
        /// Cleans up the page's user interface.
        /// </summary>
        public override void CleanUpUI()
        {
            // The base cleanup runs first, while the editing flags are still set; they are cleared
            // afterwards.
            base.CleanUpUI();

            DataObject.IsEditingImportDocument = false;
            DataObject.IsEditingMainDocument = false;
            CleanUpUIWasteWaterImportAutomaticWizardPage();
        }

        /// <summary>
        /// Performs the automatic task.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="status">The status display.</param>
        /// <returns>The result of this task.</returns>
        public override TaskResult PerformAutomaticTask(object dataContext, IStatusDisplay status)
        {
            // The wizard stays modal for the whole task, including taking the job locks.
            using (Controller.MakeModal())
            {
                var dataObject = dataContext as WasteWaterImportDataObject;
                if (dataObject == null)
                    throw new ArgumentOutOfRangeException(@"dataObject");

                // lock the selected job
                LockSelectedJob(dataObject);

                // The locks taken just above are released in the task-finished and Unloaded
                // handlers, not at the end of this method.
                return WasteWaterImportPerformAutomaticTask(dataObject, status);
            }
        }

        /// <summary>
        /// Performs the automatic task.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="status">The <see cref="IStatusDisplay"/> instance that is used to notify about progress and cancellation.</param>
        /// <returns>The result of this task.</returns>
        protected abstract TaskResult WasteWaterImportPerformAutomaticTask(WasteWaterImportDataObject dataObject,
                                                                  IStatusDisplay status);

        /// <summary>
        /// Gets the data object (after checking the underlying data context for its type).
        /// </summary>
        protected WasteWaterImportDataObject DataObject
        {
            get
            {
                // DataObject and Controller throw instead of returning null, so a wrong setup
                // fails right away.
                WasteWaterImportDataObject dataObject = DataContext as WasteWaterImportDataObject;
                if (dataObject == null)
                    throw new InvalidOperationException(@"DataContext has wrong type");
                return dataObject;
            }
        }

        /// <summary>
        /// Gets the Controller dataobject (after checking the underlying Controller dataobject for its type).
        /// </summary>
        protected ImportController Controller
        {
            get
            {
                ImportController controller = base.Controller as ImportController;
                if (controller == null)
                    throw new InvalidOperationException(@"Controller has wrong type");
                return controller;
            }
        }

        #endregion // Methods
        #region Helper Methods

        /// <summary>
        /// Locks the selected job.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        private void LockSelectedJob(WasteWaterImportDataObject dataObject)
        {
            // A document is locked only when this page edits it; if a lock field is already set,
            // it is overwritten without being disposed first.
            if (dataObject.IsEditingImportDocument)
            {
                // lock the selected job
                jobSelectionLockImportDocument = JobLock.LockSelectedJob(dataObject.ImportDocument.Connection, true, Properties.Resources.JobLockMessageDuringImport);
            }
            if (dataObject.IsEditingMainDocument)
            {
                // lock the selected job
                jobSelectionLockMainDocument = JobLock.LockSelectedJob(dataObject.MainDocument.Connection, true, Properties.Resources.JobLockMessageDuringImport);
            }
        }

        /// <summary>
        /// Unlocks the selected job.
        /// </summary>
        private void UnlockSelectedJob()
        {
            // Both release handlers can run for the same task, so each lock is nulled after
            // Dispose so it is not disposed twice.
            if (jobSelectionLockImportDocument != null)
            {
                jobSelectionLockImportDocument.Dispose();
                jobSelectionLockImportDocument = null;
            }
            if (jobSelectionLockMainDocument != null)
            {
                jobSelectionLockMainDocument.Dispose();
                jobSelectionLockMainDocument = null;
            }
        }
        

        /// <summary>
        /// Initializes the page's user interface.
        /// </summary>
        protected virtual void InitUIWasteWaterImportAutomaticWizardPage()
        {
        }

        /// <summary>
        /// Cleans up the page's user interface.
        /// </summary>
        protected virtual void CleanUpUIWasteWaterImportAutomaticWizardPage()
        {
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handling method that is called when the page is unloaded.
        /// </summary>
        /// <param name="sender">The object that sent this event.</param>
        /// <param name="e">Event arguments.</param>
        private void WasteWaterImportAutomaticWizardPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // unlock the selected job
            UnlockSelectedJob();
        }

        /// <summary>
        /// Event handling method that is called when automatic task is finished.
        /// </summary>
        /// <param name="sender">The object that sent this event.</param>
        /// <param name="e">Event arguments.</param>
        private void FileImportProgressPage_AutomaticTaskFinished(object sender, AutomaticTaskFinishedEventArgs e)
        {
            // unlock the selected job
            UnlockSelectedJob();
        }
        
        #endregion // Event Handlers
    }
}
