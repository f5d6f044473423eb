/*
 * Collects links whose write failed because their feature was locked and turns them into a
 * readable report. Callers record each failure through LockedFeature. BuildLogString then sorts
 * the records, turns runs of equal job id into job entries and, within each job, runs of equal
 * operation into operation entries that list every link fid with the connectivity class caption.
 * LogToFile writes that report, or one built earlier, to disk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.LogicalTopology.Properties;
using Autodesk.Map.IM.Tools.Localization;
using System.Globalization;

namespace Autodesk.Map.IM.LogicalTopology
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class TopologyErrorLog
    {
        /// <summary>
        /// Supplies the connection used to look up job names and the connectivity class caption
        /// printed on every link line.
        /// </summary>
        private LogicalTopology logicalTopology;
        private List<LockedLink> lockedFeatures = new List<LockedLink>();

        /// <summary>
        /// A null topology is rejected here because every report line later reads from it.
        /// </summary>
        internal TopologyErrorLog(LogicalTopology logicalTopology)
        {
            if (logicalTopology == null)
            {
                throw new ArgumentNullException("logicalTopology");
            }

            this.logicalTopology = logicalTopology;
        }

        public void LockedFeature(long fid, long jobId, JobOperation jobOperation)
        {
            // The lock serializes concurrent Add calls on the shared list.
            lock (lockedFeatures)
            {
                lockedFeatures.Add(new LockedLink(fid, jobId, jobOperation));
            }
        }

        public string BuildLogString()
        {
            StringBuilder log = new StringBuilder();

            // locked features
            if (lockedFeatures.Count > 0)
            {
                // Grouping below works on runs of equal values, so a job forms a single entry only
                // where the sort leaves its links next to each other; the same holds for
                // operations within a job.
                lockedFeatures.Sort();

                AppendTitle(log, String.Format(CultureInfo.CurrentCulture, Resources.LogLinksLocked, lockedFeatures.Count));

                // long.MinValue marks 'no job yet': the first link differs from it, and the flush
                // of the still empty list prints nothing. Example: job ids 5, 5, 7 give an empty
                // flush, then the entry for job 5 with two links on reaching 7, then job 7 after
                // the loop.
                long lastJobId = long.MinValue;
                List<LockedLink> featuresInOperation = new List<LockedLink>();
                foreach (LockedLink l in lockedFeatures)
                {
                    if (l.JobId != lastJobId)
                    {
                        CreateJobForLockedFeaturesEntry(log, lastJobId, featuresInOperation);
                        featuresInOperation.Clear();

                        lastJobId = l.JobId;
                    }

                    featuresInOperation.Add(l);
                }

                // Flushes the last run, for which the loop never sees a change.
                CreateJobForLockedFeaturesEntry(log, lastJobId, featuresInOperation);
            }

            // append note if nothing is recorded
            if (log.Length == 0)
            {
                // Reached only when nothing was recorded, so the report is never empty.
                log.AppendLine(Resources.LogNoErrors);
            }

            return log.ToString();
        }

        private void CreateJobForLockedFeaturesEntry(StringBuilder log, long jobId, List<LockedLink> featuresPerJob)
        {
            if (featuresPerJob.Count > 0)
            {
                // An unknown job gives null, and the numeric id is printed instead of a name.
                Job job = this.logicalTopology.Connection.Jobs[jobId];
                log.AppendLine(String.Format(CultureInfo.CurrentCulture, Resources.LogLockedFailedInJob, job == null ? jobId.ToString() : job.Name, featuresPerJob.Count));

                // Start marker like long.MinValue above: the first flush receives an empty list
                // and writes nothing.
                JobOperation lastOperation = (JobOperation)(-1); // invalid
                List<LockedLink> featuresInOperation = new List<LockedLink>();
                foreach (LockedLink l in featuresPerJob)
                {
                    if (l.JobOperation != lastOperation)
                    {
                        CreateJobOperationForLockedFeaturesEntry(log, lastOperation, featuresInOperation);
                        featuresInOperation.Clear();

                        lastOperation = l.JobOperation;
                    }

                    featuresInOperation.Add(l);
                }

                CreateJobOperationForLockedFeaturesEntry(log, lastOperation, featuresInOperation);
            }
        }

        private void CreateJobOperationForLockedFeaturesEntry(StringBuilder log, JobOperation lastJobOperation, List<LockedLink> lockedFeaturesInJobOperation)
        {
            if (lockedFeaturesInJobOperation.Count > 0)
            {
                log.AppendLine(String.Format(CultureInfo.CurrentCulture, Resources.LogLockedOperationFailed, EnumLocalize.GetEnumDescription(lastJobOperation), lockedFeaturesInJobOperation.Count));

                foreach (LockedLink l in lockedFeaturesInJobOperation)
                {
                    log.AppendLine(String.Format(CultureInfo.CurrentCulture, Resources.LogLockedLinkTemplate, l.Fid, this.logicalTopology.ConnectivityClass.Caption));
                }
            }
        }

        private void AppendTitle(StringBuilder log, string title)
        {
            // Two blank lines separate this title from earlier text; the first title in the report
            // gets none.
            if (log.Length > 0)
            {
                // extra empty line
                log.AppendLine();
                log.AppendLine();
            }

            log.AppendLine(title);

            // Underlines the title with one dash per character, so a 20-character title gets 20
            // dashes.
            for (int i = 0; i < title.Length; i++)
            {
                log.Append('-');
            }

            log.AppendLine();
        }

        /// <summary>
        /// Saves all error messages in an UTF-8 encoded file in the given path.
        /// </summary>
        /// <param name="path">Path where the log file will be saved.</param>
        public void LogToFile(string path)
        {
            string text = this.BuildLogString();
            this.LogToFile(path, text);
        }

        /// <summary>
        /// Saves the given text in an UTF-8 encoded file in the given path.
        /// </summary>
        /// <param name="path">Path where the log file will be saved.</param>
        /// <param name="logString">Already constructed string with log entries.</param>
        public void LogToFile(string path, string logString)
        {
            // FileMode.Create replaces any existing file at the path, so each call overwrites the
            // previous log.
            using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
            {
                // Encoding.UTF8 makes the writer put the UTF-8 byte order mark at the start of the
                // file.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream, Encoding.UTF8))
                {
                    writer.Write(logString);
                    writer.Close();
                }

                stream.Close();
            }
        }
    }
}
