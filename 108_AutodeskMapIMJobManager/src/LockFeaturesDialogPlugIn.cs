/*
 * Adds a lock-features toolbar button to feature dialogs whose feature class is job-enabled and
 * uses pessimistic locking. A click locks the current record, or all filtered records, into the
 * selected job. The toolbar handler subscribes the record-checking handler, which enables or
 * disables the button for each record. A click shows a choice box when several filtered records
 * are present, or else runs a single-feature interaction. Both paths end in LockFeatures, which
 * checks privileges and whether each feature class can be locked before passing the features on to
 * the job explorer functions.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.ImageResources.Web;
using Autodesk.Map.IM.JobManager.JobExplorer;
using Autodesk.Map.IM.JobManager.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ToolBarButton = Autodesk.Map.IM.Forms.ToolBarButton;

namespace Autodesk.Map.IM.JobManager
{
    public class LockFeaturesDialogPlugIn : DialogPlugIn
    {
        #region Fields (1)

        private ToolBarButton lockFeaturesToolBarButton = new ToolBarButton();

        #endregion Fields

        #region Constructors (1)

        public LockFeaturesDialogPlugIn()
        {
            lockFeaturesToolBarButton.Text = Resources.LockFeaturesButtonText;
            lockFeaturesToolBarButton.PictureFile = "world";
            lockFeaturesToolBarButton.Click += new EventHandler(lockFeaturesToolBarButton_Click);
            // The button is wired up once here, but it joins a dialog's toolbar only when
            // InitToolbar finds a suitable feature class.
            InitToolbar += new ToolBarEventHandler(LockFeaturesDialogPlugIn_InitToolBar);
        }

        #endregion Constructors

        #region Methods (6)

        // Private Methods (6) 

        private void LockFeaturesDialogPlugIn_InitToolBar(object sender, ToolBarEventArgs e)
        {
            if (Dialog.FeatureClass == null)
            {
                return;
            }

            if (!Dialog.FeatureClass.IsJobEnabled)
            {
                return;
            }

            if (Dialog.FeatureClass.FeatureLockingType != FeatureLockingType.PessimisticLocking)
            {
                return;
            }

            e.ToolBar.Buttons.Add(this.lockFeaturesToolBarButton);
            // RecordChecking is subscribed only for qualifying dialogs, so the button's enabled
            // state is refreshed only where the button was just added.
            RecordChecking += LockFeaturesDialogPlugIn_RecordChecking;
        }

        private void LockFeaturesDialogPlugIn_RecordChecking(object sender, RecordCheckingEventArgs e)
        {
            if (Dialog.FeatureClass != null)
            {
                // Locking is allowed only for an available record whose class is job-enabled and
                // modifiable in the selected job, and only while that job is not locked.
                if (!Dialog.Record.Available || !Dialog.FeatureClass.IsJobEnabled || !Dialog.FeatureClass.ModifiableInSelectedJob ||
                    Document.Connection.Jobs.Selected.Locked)
                {
                    this.lockFeaturesToolBarButton.Enabled = false;
                }
                else
                {
                    this.lockFeaturesToolBarButton.Enabled = true;
                }
            }
            else
            {
                this.lockFeaturesToolBarButton.Enabled = false;
            }
        }

        private void lockFeaturesToolBarButton_Click(object sender, EventArgs e)
        {
            if (Dialog.Record.Available && Dialog.Record.Fids.Length > 0)
            {
                Job selectedJob = Document.Connection.Jobs.Selected;
                // The current-or-all choice appears only with more than one record and a non-empty
                // dialog filter. Tag keeps the job selected at click time for the confirmed
                // handler, while the single-feature interaction reads the selection again when it
                // runs.
                if (Dialog.Record.Fids.Length > 1 && !string.IsNullOrEmpty(Dialog.Filter))
                {
                    ConfirmBoxLockCurrentAll confirmBox = new ConfirmBoxLockCurrentAll(this.Document);
                    confirmBox.Tag = selectedJob;
                    confirmBox.Confirmed += new ConfirmedEventHandler(confirmBox_Confirmed);
                    confirmBox.Show();
                }
                else
                {
                    Application.Interaction(InteractionLockFeatures);
                }
            }
        }

        private void InteractionLockFeatures(object sender, InteractionEventArgs e)
        {
            Job selectedJob = Document.Connection.Jobs.Selected;
            if (Application.ConfirmBox(Resources.ConfirmMsgLockCurrentFeature, Resources.lockFeatureTitle))
            {
                LockFeatures(selectedJob, false);
            }
        }

        private void confirmBox_Confirmed(object sender, ConfirmedEventArgs e)
        {
            ConfirmBoxLockCurrentAll confirmBox = sender as ConfirmBoxLockCurrentAll;
            if (confirmBox != null)
            {
                // Any result other than LockCurrent or LockAllFiltered locks nothing.
                Job selectedJob = confirmBox.Tag as Job;
                if (selectedJob != null)
                {
                    if (confirmBox.ConfirmBoxResult == ConfirmBoxLockCurrentAll.Result.LockCurrent)
                    {
                        LockFeatures(selectedJob, false);
                    }
                    else if (confirmBox.ConfirmBoxResult == ConfirmBoxLockCurrentAll.Result.LockAllFiltered)
                    {
                        LockFeatures(selectedJob, true);
                    }
                }
            }
        }

        private void LockFeatures(Job job, bool lockAll)
        {
            ICollection<Feature> features = new List<Feature>();
            if (lockAll)
            {
                // lockAll takes every fid in the dialog record; otherwise only the current fid is
                // used, and it is skipped if GetFeature returns null.
                features = Dialog.FeatureClass.GetFeatures(false, Dialog.Record.Fids);
            }
            else
            {
                long fid = Dialog.Record.Fid();

                Feature feat = Dialog.FeatureClass.GetFeature(fid);

                if (feat != null)
                {
                    features.Add(feat);
                }
            }

            // Nothing is locked and no message is shown when no feature was found.
            if (features.Count == 0)
                return;

            string errorReason;
            if (!Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorReason))
            {
                System.Windows.Forms.MessageBox.Show(errorReason, IM.Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            CommonJobExplorerFunctions jobExplorerFunctions = new CommonJobExplorerFunctions(Document);
            // If any feature's class cannot be locked, none are locked, because the loop returns
            // before LockFeatures is called.
            foreach (Feature feature in features)
            {
                if (!jobExplorerFunctions.IsLockPossible(feature.FeatureClass))
                {
                    return;
                }
            }

            jobExplorerFunctions.LockFeatures(job, features);
        }

        #endregion Methods
    }
}
