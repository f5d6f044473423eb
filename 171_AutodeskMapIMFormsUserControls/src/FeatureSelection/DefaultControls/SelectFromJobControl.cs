using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    /// <summary>
    /// A user control for adding features from the current job.
    /// </summary>
    public class SelectFromJobControl : BaseButtonLabelControl, IFeatureSelectionControl
    {
        /// <summary>
        /// The FeatureSelectionController.
        /// </summary>
        private AbstractFeatureSelectionController featureSelectionController;

        /// <summary>
        /// The unique identifier.
        /// </summary>
        private string id;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFromJobControl" /> class with the specified theme. 
        /// </summary>
        /// <param name="isThemeSupportable">Supports theme change if true.</param>
        public SelectFromJobControl(bool isThemeSupportable)
            : base(isThemeSupportable)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFromJobControl" /> class.
        /// </summary>
        public SelectFromJobControl()
            : this(false)
        {
        }

        /// <summary>
        /// Gets the unique identifier of the control.
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets the FeatureSelectionController. 
        /// </summary>
        public AbstractFeatureSelectionController FeatureSelectionController
        {
            get { return featureSelectionController; }
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("The AbstractSelectionController is null.");
                }

                featureSelectionController = value;
            }
        }

        /// <summary>
        /// Checks to determine whether this control is showable.
        /// </summary>
        /// <value><c>true</c> if this instance is showable; otherwise, <c>false</c>.</value>
        public virtual bool IsSelectionControlPresentable
        {
            get
            {
                if ((FeatureSelectionController != null) &&
                    (FeatureSelectionController.Document.Connection.IsJobEnabled))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Removes all job features form the selection
        /// that are not changed in the selected job.
        /// </summary>
        public virtual void Execute()
        {
            if ((FeatureSelectionController != null)
                && (FeatureSelectionController.FeatureSelectionData != null))
            {
                // The job is read fresh on each run, so it always reflects the job currently
                // selected on the connection rather than the one selected when the control loaded.
                Job Job = FeatureSelectionController.Document.Connection.Jobs.Selected;

                // Changed features are gathered only when the job has no use state and reports
                // changed features; the privilege check runs last because it can show a warning
                // box.
                if ((Job != null) && (Job.UseState == null) &&
                    (Job.FeaturesChanged == true) && CheckPrivilegesOnJobFcs(Job))
                {
                    StatusForm<object> form = StatusForm<object>.CreateContinuousForm(LoadModifiedFeatures);
                    form.Status = Resources.FSStatusFormLoadFeatures;

                    // The Control is not blocked when loading features.
                    form.CancelButtonEnabled = true;
                    // Cancel only sets a request flag that GetModifiedFeatures polls between
                    // topics; the worker thread is never aborted.
                    form.AbortThreadOnCancel = false;

                    // Parameter order is fixed: index 0 is the delegate that disables cancel once
                    // adding starts, index 1 is the job. LoadModifiedFeatures reads them by these
                    // positions.
                    object[] actualParameters = new object[] { new GenericDelegate(delegate()
                {
                    AbstractFeatureSelectionController.DisableCancelOnStatusForm(form);
                }), Job };
                    form.SetParameters(actualParameters);
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Checks privileges on job feature classes.
        /// </summary>
        /// <param name="selectedJob">Selected job.</param>
        /// <returns>True, if job feature classes have database privilege; false, otherwise.</returns>
        private bool CheckPrivilegesOnJobFcs(Job selectedJob)
        {
            string errorMessage;
            // An empty privilege array is passed, so only the general database operation check
            // applies; the first feature class that fails shows its message and stops the run.
            foreach (FeatureClass currentFc in selectedJob.JobTemplate.FeatureClasses)
            {
                if (currentFc.IsDatabaseOperationAllowed(new PrivilegeType[] { }, out errorMessage) == false)
                {
                    System.Windows.Forms.MessageBox.Show(
                        errorMessage,
                        Resources.FSMessageBoxTitle,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }        

        /// <summary>
        /// Loads modified job features on status form.
        /// </summary>
        /// <param name="form">Status form instance object.</param>
        /// <param name="parameters">Thread paramenters.</param>
        private void LoadModifiedFeatures(IStatusDisplay form, params object[] parameters)
        {
            // Index 1 is the job placed by Execute; index 0 is passed on to the controller as the
            // cancel-disabling callback.
            Job Job = (Job)parameters[1];
            List<Feature> FeaturesNeededToLoad = GetModifiedFeatures(Job, form);
            // An empty list, from cancel or from a job with no added or updated features, leaves
            // the selection untouched.
            if (FeaturesNeededToLoad.Count > 0)
            {
                FeatureSelectionController.AddSelectedFeatures(FeaturesNeededToLoad, parameters[0] as GenericDelegate);
            }
        }

        /// <summary>
        /// Gets the job features that are changed.
        /// </summary>
        /// <param name="job">Selected job.</param>
        /// <param name="form">Status form instance object.</param>
        /// <returns>List of modified features in job.</returns>
        private List<Feature> GetModifiedFeatures(Job job, IStatusDisplay form)
        {
            List<JobConflictFeature> modifiedJobFeatures = new List<JobConflictFeature>();
            foreach (JobTopic jobTopic in ((MetaDataList<JobTopic>)job.JobTopics))
            {
                // Cancel is honoured only between topics, and an empty list is returned, so
                // features gathered so far are discarded rather than added in part.
                if (form.CancelRequested)
                {
                    return new List<Feature>();
                }

                modifiedJobFeatures.AddRange(jobTopic.GetModifiedFeatures());
            }

            List<Feature> FeaturesNeededToLoad = new List<Feature>();
            foreach (JobConflictFeature jobFeature in modifiedJobFeatures)
            {
                // Deleted features and any other operation are skipped; only added or updated
                // features are loaded into the selection.
                if ((jobFeature.JobOperation == JobOperation.Inserted)
                    || (jobFeature.JobOperation == JobOperation.Updated))
                {
                    FeaturesNeededToLoad.Add(jobFeature.Feature);
                }
            }

            return FeaturesNeededToLoad;
        }

        /// <summary>
        /// Loads the control images.
        /// </summary>
        private void LoadImages()
        {
            ButtonImage = TiffFactory.GetImage(TiffNames.TB_GIS_ICON_FS_ADD_FROM_JOB, true, IsThemeSupportable);
        }

        /// <summary>
        /// Handles the ButtonClicked event of the SelectFromJobControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void SelectFromJobControl_ButtonClicked(object sender, EventArgs e)
        {
            this.Execute();
        }

        #region COverriden members

        /// <summary>
        /// Raises the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.LoadImages();

            this.Description = Resources.FSAddFeaturesFromCurrentJob;
            this.ToolTip = Resources.ToolTip_AddFeatureFromCurrentJob;

            // The handler is attached on every load; loading the control twice would run Execute
            // twice per click.
            this.ButtonClicked += new EventHandler(this.SelectFromJobControl_ButtonClicked);
        }

        /// <summary>
        /// Refreshs the theme.
        /// </summary>
        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            // The button image depends on the theme flag, so it is reloaded after the base
            // refreshes the theme.
            LoadImages();
        }

        #endregion
    }
}
