// The survey client's application and its document plug-in, which no part holds: only what the
// export's field-code panel calls. It opens no window; it keeps the project selection
// handed to it and tells its listeners.
using System;

namespace Autodesk.Map.IM.Modules.Survey.Client
{
    /// <summary>Names the selection that changed ("SurveyProjectGroupSelection", "SurveyProjectSelection").</summary>
    public class ProjectsSelectionChangedEventArgs : EventArgs
    {
        public ProjectsSelectionChangedEventArgs(string projectSelectionChangedName)
        {
            ProjectSelectionChangedName = projectSelectionChangedName;
        }

        public string ProjectSelectionChangedName { get; }
    }

    /// <summary>The survey application, one per process.</summary>
    public sealed class TBSurveyApplication
    {
        public delegate void ProjectsSelectionChangedEventHandler(object sender, ProjectsSelectionChangedEventArgs e);

        public static TBSurveyApplication Instance { get; } = new TBSurveyApplication();

        private TBSurveyApplication()
        {
        }

        public bool IsLoaded { get; private set; }

        public long ProjectGroupFID { get; private set; } = -1;

        public long ProjectFID { get; private set; } = -1;

        public event ProjectsSelectionChangedEventHandler ProjectsSelectionChanged;

        public event EventHandler Closed;

        internal void Load() => IsLoaded = true;

        /// <summary>Selects a project group and project by FID (-1: none).</summary>
        public void SelectSurveyProjectSelection(long projectGroupFID, long projectFID, long sessionFID)
        {
            ProjectGroupFID = projectGroupFID;
            ProjectFID = projectFID;
            ProjectsSelectionChanged?.Invoke(this, new ProjectsSelectionChangedEventArgs("SurveyProjectGroupSelection"));
            ProjectsSelectionChanged?.Invoke(this, new ProjectsSelectionChangedEventArgs("SurveyProjectSelection"));
        }

        public void Close()
        {
            IsLoaded = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The survey client's document plug-in; its command opens the survey application.</summary>
    public class SurveyPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        public void SurveyApplicationCommand() => TBSurveyApplication.Instance.Load();
    }
}
