using System.Collections.Generic;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export
{
    /// <summary>
    /// The log an export hands back: its fatal errors, export errors and warnings.
    /// </summary>
    public abstract class ErrorLog
    {
        public abstract IList<string> FatalErrors { get; }

        public abstract IList<string> ExportErrors { get; }

        public abstract IList<string> Warnings { get; }

        public bool HasErrors => FatalErrors.Count > 0 || ExportErrors.Count > 0;
    }

    /// <summary>
    /// The log of one export of a given number of features, with an overview of its settings.
    /// </summary>
    public class DefaultErrorLog : ErrorLog
    {
        private readonly List<string> fatalErrors = new List<string>();
        private readonly List<string> exportErrors = new List<string>();
        private readonly List<string> warnings = new List<string>();

        public DefaultErrorLog(int numFeatures, string settingsOverview)
        {
            NumFeatures = numFeatures;
            SettingsOverview = settingsOverview;
        }

        public int NumFeatures { get; }

        public string SettingsOverview { get; }

        public override IList<string> FatalErrors => fatalErrors;

        public override IList<string> ExportErrors => exportErrors;

        public override IList<string> Warnings => warnings;

        public void AddFatalError(string message) => fatalErrors.Add(message);

        public void AddExportError(string message) => exportErrors.Add(message);

        public void AddWarning(string message) => warnings.Add(message);
    }
}
