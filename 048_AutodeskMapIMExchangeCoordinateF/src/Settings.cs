/*
 * User choices for coordinate-file exchange. Each property marked SettingsName is saved and
 * restored by the SaveRestoreSettings base under the SETTINGS_THEMA name. GetInstance loads the
 * instance for a document and ties it to the current machine.
 */
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles
{
    [SettingsThemaName(SETTINGS_THEMA)]
    public class Settings : SaveRestoreSettings
    {
        public const string SETTINGS_THEMA = "Autodesk.Map.IM.Exchange.CoordinateFiles";

        /// <summary>
        /// String settings start empty rather than null, and the export type defaults to
        /// GenerateReport; the ids and flags keep their default of zero and false.
        /// </summary>
        public Settings()
        {
            DefinitionFileName = string.Empty;
            SelectedSurveyDocId = string.Empty;
            SelectedExporterType = string.Empty;
            SelectedExportType = ExportType.GenerateReport;
        }

        [SettingsName] public long SelectedFClassId { get; set; }

        [SettingsName] public bool DistributeWithFC { get; set; }

        [SettingsName] public ExportType SelectedExportType { get; set; }

        [SettingsName] public long SelectedReportId { get; set; }

        [SettingsName] public string SelectedExporterType { get; set; }

        [SettingsName] public bool ExportFieldCode { get; set; }

        [SettingsName] public string SelectedSurveyDocId { get; set; }

        [SettingsName] public long SelectedSurveyProjectGroupFid { get; set; }

        [SettingsName] public long SelectedSurveyProjectFid { get; set; }

        [SettingsName] public bool AppendExinstingFile { get; set; }

        [SettingsName] public string DefinitionFileName { get; set; }

        [SettingsName] internal bool IsCoordinateSystemTransformationEnabled { get; set; }

        /// <summary>
        /// Unlike the strings set in the constructor, this one starts null and may stay null.
        /// </summary>
        [CanBeNull]
        [SettingsName]
        internal string SourceCoordinateSystemID { get; set; }

        public static Settings GetInstance(Document document)
        {
            return GetInstance<Settings>(document, DefaultDependency);
        }

        /// <summary>
        /// SettingsIgnore keeps this static out of the stored values; GetInstance passes it so
        /// settings apply to the current machine.
        /// </summary>
        [SettingsIgnore]
        public static Autodesk.Map.IM.Settings.Dependency DefaultDependency => Autodesk.Map.IM.Settings.Dependency.CurrentMachine;
    }
}
