using System;
using System.Globalization;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.JobManager
{
    public static class JobSettings
    {
        /// <summary>
        /// Job id 1 is the fallback when no last-selected or default job has been stored.
        /// </summary>
        private const long LiveJobId = 1;

        #region Options

        private const string SettingsSection = "TOPOBASE.JOBS.OPTIONS";
        private const string KeyOpenLastSelectedJob = "OPEN_LAST_SELECTED_JOB";

        private const string KeyLastSelectedJobId = "LAST_SELECTED_JOB_ID";
        private const string KeyDefaultJobId = "DEFAULT_JOB_ID";

        /// <summary> Identifies what to do when starting Topobase: Preselect the specified job or
        /// the job previously selected the last time. </summary>
        internal enum PreselectJobOption
        {
            /// <summary> Default option (if nothing else is set): open the specified job. </summary>
            OpenDefaultJob,

            /// <summary> The job chosen the last time to use will be restored. </summary>
            OpenLastOpenedJob
        }

        /// <summary> Get the default leasing time </summary>
        internal static TimeSpan DefaultLeasingTime
        {
            // Returned as a fresh value of one day on every read.
            get { return new TimeSpan(1, 0, 0, 0); } /* 1 Day */
        }

        /// <summary> Get the configured color index of the engineering report perimeter
        /// geometry </summary>
        /// <param name="document"> Fragment map document </param>
        /// <returns> AutoCAD color index </returns>
        internal static int GetPerimeterColor(Document document)
        {
            return document.Map.DocumentSettings.ERPerimeterColorIndex;
        }

        /// <summary> Get the configured pattern of the engineering report perimeter geometry
        /// </summary>
        /// <param name="document"> Fragment map document </param>
        /// <returns> Hatch pattern </returns>
        internal static string GetPerimeterPatternName(Document document)
        {
            return document.Map.DocumentSettings.ERPerimeterPatternName;
        }

        /// <summary> Get the configured perimeter pattern space The zero (0) value means that no
        /// pattern should be used for the top border of the engineering report </summary>
        /// <param name="document"> Fragment map document </param>
        /// <returns> The pattern space </returns>
        internal static double GetPerimeterPatternSpace(Document document)
        {
            return document.Map.DocumentSettings.ERPerimeterPatternSpace;
        }

        internal static PreselectJobOption GetPreselectJobOption(Document document)
        {
            //User
            const Dependency dependency = Dependency.CurrentUser;
            // Stored per user and defaults to false, so the default job is preselected unless the
            // user chose otherwise.
            bool openLastJobOption = document.Settings.ReadBoolean(SettingsSection, KeyOpenLastSelectedJob, dependency, false);
            if(openLastJobOption)
            {
                return PreselectJobOption.OpenLastOpenedJob;
            }
            return PreselectJobOption.OpenDefaultJob;
        }

        internal static void SetPreselectJobOption(Document document, PreselectJobOption selectedPreselectJobOption)
        {
            document.Settings.Write(SettingsSection, KeyOpenLastSelectedJob, Dependency.CurrentUser, (selectedPreselectJobOption == PreselectJobOption.OpenLastOpenedJob));
        }

        internal static long GetLastSelectedJobId(Document document)
        {
            // The last selected job is kept per user, while the default job below is kept per
            // machine and is shared by every user on it.
            return document.Settings.ReadInt64(SettingsSection, KeyLastSelectedJobId, Dependency.CurrentUser, LiveJobId);
        }

        public static void SetLastSelectedJobId(Document document, long jobId)
        {
            document.Settings.Write(SettingsSection, KeyLastSelectedJobId, Dependency.CurrentUser, jobId);
        }
        internal static long GetDefaultJobId(Document document)
        {
            return document.Settings.ReadInt64(SettingsSection, KeyDefaultJobId, Dependency.CurrentMachine, LiveJobId);
        }

        internal static void SetDefaultJobId(Document document, long jobId)
        {
            document.Settings.Write(SettingsSection, KeyDefaultJobId, Dependency.CurrentMachine, jobId);
        }
        #endregion

        #region Job BAR

        private const string SettingsThemaJobBar = "Topobase.Jobs.Options.JobBar.ActiveJobStates";
        public static bool GetJobStateActiveInJobBar(Document document, JobState jobState)
        {
            // Keyed by the job state ID in invariant culture; a state that has never been stored
            // counts as active in the job bar.
            return document.Settings.ReadBoolean(SettingsThemaJobBar, jobState.ID.ToString(CultureInfo.InvariantCulture), Dependency.CurrentUser, true);
        }

        public static void SetJobStateActiveInJobBar(Document document, JobState jobState, bool active)
        {
            document.Settings.Write(SettingsThemaJobBar, jobState.ID.ToString(CultureInfo.InvariantCulture), Dependency.CurrentUser, active);
        }

        #endregion Job BAR
    }
}
