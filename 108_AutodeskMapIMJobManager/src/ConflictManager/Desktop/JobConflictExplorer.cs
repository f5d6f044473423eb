using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Desktop
{
    /// <summary>
    /// Checks whether moving job topics to a new state clashes with the changes of other jobs
    /// (the desktop twin of JobConflictExplorerWeb). The caller holds the job selected while it runs.
    /// Conflicts found are listed to the user, and the state change is then not to go on.
    /// </summary>
    internal static class JobConflictExplorer
    {
        internal enum Status
        {
            /// <summary>No further actions are needed.</summary>
            ConflictsSolved,
            /// <summary>No conflict features are detected.</summary>
            NoConflictsToSolve,
            /// <summary>Conflicts are detected and shown.</summary>
            HasConflicts
        }

        internal static Status CheckForConflicts(Document doc, Job job, JobState newState, IList<JobTopic> topicsToCheck, bool checkOnly, IWin32Window owner)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            if (job == null)
                throw new ArgumentNullException("job");
            if (newState == null)
                throw new ArgumentNullException("newState");

            List<JobChangedFeature> changedFeatures;
            List<JobConflictFeature> conflictFeatures;
            JobSupport.GetConflictAndChangedFeatures(topicsToCheck ?? new List<JobTopic>(), doc, newState, out changedFeatures, out conflictFeatures);

            if (conflictFeatures.Count == 0)
                return Status.NoConflictsToSolve;

            var message = new StringBuilder();
            message.AppendFormat(CultureInfo.CurrentCulture, "{0} ({1}): {2}", Resources.conflicts, conflictFeatures.Count, job.Name);
            foreach (JobConflictFeature conflict in conflictFeatures)
            {
                message.AppendLine();
                message.AppendFormat(CultureInfo.CurrentCulture, "{0} {1}", conflict.FeatureClass.Caption ?? conflict.FeatureClass.Name, conflict.FID);
            }
            MessageBox.Show(owner, message.ToString(), checkOnly ? Resources.conflictExplorerMainTitleCheck : Resources.jobManager,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Status.HasConflicts;
        }
    }
}
