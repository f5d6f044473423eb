/*
 * Holds the choices of the coordinate export workflow: export type, report, coordinate exporter,
 * survey project and survey document, plus whether field codes are exported and whether an
 * existing file is appended to. The constructor builds the fixed choice lists once: reports that
 * declare a given parameter, open documents with the survey data model, and the exporters that can
 * be offered. Each selection setter raises OnDataChanged, which the desktop control answers by
 * refreshing its radio buttons. RetrieveSettings and SaveSettings move the selections to and from
 * the stored Settings, and DataComplete decides whether the current choices are enough to run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Modules.Survey.API.Database;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    /// <summary>
    /// Data for the Coordinates Export.
    /// </summary>
    [WorkflowDataControl(typeof (CoordinateExportControlDesktop), null)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CoordinateExportData : WorkflowData
    {
        #region members
        private readonly Settings settings;

        private readonly List<Document> docsWithSurvey;

        private ExportType exportType;

        private readonly List<Report> reports;

        private Report selectedReport;

        /// <summary>
        /// Either the caller's own list instance or a filtered or copied list, as chosen in the
        /// constructor.
        /// </summary>
        private readonly List<CoordinateExporter> exporters;

        private CoordinateExporter selectedCoordinateExporter;
        
        /// <summary>
        /// Kept consistent with the selected exporter by the SelectedCoordinateExporter setter, but
        /// only when selection goes through that setter.
        /// </summary>
        private bool exportFieldCode;

        private SurveyProject selectedSurveyProject;

        private Document selectedSurveyDocument;
       
        private bool appendExistingFile;




        #endregion

        
        #region ctor

        /// <summary>
        /// Create the workflow data.
        /// </summary>
        /// <param name="support">Workflow Support.</param>
        /// <param name="key">Workflow Key.</param>
        /// <param name="exporters">List of Coordinate Exporters.</param>
        /// <param name="reportParamName">Name of the parameter which has to be contained in the report in order to show it in the list of available reports.</param>
        public CoordinateExportData(WorkflowSupport support, string key, ICollection<CoordinateExporter> exporters, string reportParamName)
            : base(support, key, null, null)
        {
            // Fails early, because both branches below read the collection.
            if (exporters == null)
            {
                throw new ArgumentNullException("exporters");
            }

            settings = Settings.GetInstance(Document);

            // Only reports whose definition declares reportParamName are offered; reports or
            // definitions that are null are skipped rather than failing.
            var allReports = Document.ReportEngine.Reports();
            var bufferedReports = new List<Report>();
            foreach (Report aReport in allReports)
            {
                if (aReport != null && aReport.Definition != null)
                {
                    Autodesk.Map.IM.Forms.Report.Definition.Report definition = aReport.Definition;
                    if (definition.Parameters != null && definition.Parameters.Contains(reportParamName))
                    {
                        bufferedReports.Add(aReport);
                    }
                }
            }
            // Ordinal comparison sorts by exact character codes, so "Zeta" comes before "alpha"
            // because uppercase letters sort first.
            bufferedReports.Sort((r1, r2) => String.Compare(r1.Caption, r2.Caption, StringComparison.Ordinal));
            reports = bufferedReports;

            docsWithSurvey = new List<Document>();
            // A document counts as survey-capable when its connection lists the survey data model
            // code; the query runs lazily inside the foreach below.
            var docsOpend = WorkflowSupport.Application.Documents.Cast<Document>().Where(document => document.Connection.DataModelCodes.ContainsKey(SurveyStructureUpdater.DMCode));
            foreach (var doc in docsOpend)
            {
                docsWithSurvey.Add(doc);
            }

            // With no survey document open there is no source for a field code list, so exporters
            // whose field codes are Mandatory are dropped; exporters marked NotSupported or
            // otherwise stay.
            if (docsWithSurvey.Count==0)
            {
                List<CoordinateExporter> filteredExporters = new List<CoordinateExporter>();
                foreach (var exporter in exporters)
                {
                    if (exporter.SupportsFieldCodes!=Dependency.Mandatory)
                    {
                        filteredExporters.Add(exporter);
                    }
                }
               
                this.exporters = filteredExporters;
            }
            else
            {
                // When the caller passed a List, the same instance is kept, so later changes to it
                // by the caller show up here; any other collection is copied.
                this.exporters = exporters as List<CoordinateExporter> ?? new List<CoordinateExporter>(exporters); 
            }



        }

        #endregion

        #region properties
        /// <summary>
        /// Settings for Coordinate Export.
        /// </summary>
        public Settings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// List of opend <see cref="Document"/>s which support the survey module.
        /// </summary>
        public List<Document> DocsWithSurvey
        {
            get { return docsWithSurvey; }
        }

        /// <summary>
        /// Selected export type.
        /// </summary>
        public ExportType ExportType
        {
            get { return exportType; }
            set
            {
                exportType = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// List of available reports.
        /// </summary>
        public List<Report> Reports
        {
            get { return reports; }
        }

        /// <summary>
        /// Selected report.
        /// </summary>
        public Report SelectedReport
        {
            get { return selectedReport; }
            set
            {
                selectedReport = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// List of <see cref="CoordinateExporter"/>s for selection.
        /// </summary>
        public List<CoordinateExporter> CoordinateExporters
        {
            get { return exporters; }
        }

        /// <summary>
        /// Selected <see cref="CoordinateExporter"/>.
        /// </summary>
        public CoordinateExporter SelectedCoordinateExporter
        {
            get { return selectedCoordinateExporter; }
            set
            {
                selectedCoordinateExporter = value;

                // Clearing the selection or picking an exporter that cannot expand files forces
                // AppendExistingFile off, which keeps validateExpandExistingFile from failing.
                if (selectedCoordinateExporter == null || !selectedCoordinateExporter.SupportsFileExpanding)
                {
                    AppendExistingFile = false;
                }

                // The exporter's field code support decides ExportFieldCode: Mandatory forces it
                // on, NotSupported forces it off, and any other value leaves the user's choice.
                // Each nested assignment raises its own DataChanged, so picking a Mandatory
                // exporter that cannot expand files raises three events in total.
                if (selectedCoordinateExporter != null && selectedCoordinateExporter.SupportsFieldCodes == Dependency.Mandatory)
                {
                    ExportFieldCode = true;
                }
                else if (selectedCoordinateExporter != null && selectedCoordinateExporter.SupportsFieldCodes == Dependency.NotSupported)
                {
                    ExportFieldCode = false;
                }

               
                OnDataChanged();
            }
        }

        /// <summary>
        /// Flag, if the Field Code List should be exported.
        /// </summary>
        public bool ExportFieldCode
        {
            get { return exportFieldCode; }
            set
            {
                exportFieldCode = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Selected <see cref="SurveyProject"/>.
        /// </summary>
        public SurveyProject SelectedSurveyProject
        {
            get { return selectedSurveyProject; }
            set
            {
                selectedSurveyProject = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Selected <see cref="Document"/> - it should support the survey module.
        /// </summary>
        public Document SelectedSurveyDocument
        {
            get { return selectedSurveyDocument; }
            set
            {
                selectedSurveyDocument = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Flag, if an existing file should be expanded.
        /// </summary>
        public bool AppendExistingFile
        {
            get { return appendExistingFile; }
            set
            {
                appendExistingFile = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Flag, if all parameters are selected.
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                // The validators below return only a bool, so errorMessage stays empty here and
                // the result is just true or false.
                string errorMessage = string.Empty;

                bool returnValue = true;
                // Example: with ExportIntoFile, a selected exporter that is complete,
                // AppendExistingFile false and ExportFieldCode false on an exporter whose field
                // codes are NotSupported, every check returns true and the data is complete.
                // Turning ExportFieldCode on makes validateFieldCode return false.
                if (ExportType==ExportType.GenerateReport)
                {

                    returnValue &= validateReport(errorMessage);


                }
                else if (ExportType==ExportType.ExportIntoFile)
                {
                    returnValue &= validateCoordinateExporter(errorMessage);
                    returnValue &= validateExpandExistingFile(errorMessage);
                    returnValue &= validateFieldCode(errorMessage);
                    
                  
                    // The exporter's own DataComplete covers exporter-specific options; when no
                    // exporter is selected, validateCoordinateExporter has already returned false.
                    if (SelectedCoordinateExporter != null)
                    {
                        returnValue &= SelectedCoordinateExporter.DataComplete;
                    }
                }
                else
                {
                    // Any export type other than the two handled above can never be complete.
                    returnValue = false;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Raises a single change notification after RetrieveSettings has assigned fields directly.
        /// </summary>
        private void customDataChanged()
        {
            OnDataChanged();
        }

        #endregion



        #region private methods

        private bool validateReport(string errorText)
        {
            if (SelectedReport == null)
            {
                errorText += Environment.NewLine + Properties.Resources.ErrMessageNoReportSelected;
                return false;
            }
            return true;
        }

        private bool validateCoordinateExporter(string errorText)
        {
            if (SelectedCoordinateExporter==null)
            {
                errorText += Environment.NewLine + Properties.Resources.ErrMessageNoExporterSelected;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appending is only valid when the selected exporter supports file expanding; a missing
        /// exporter is reported by validateCoordinateExporter instead.
        /// </summary>
        private bool validateExpandExistingFile(string errorText)
        {
            if (SelectedCoordinateExporter!=null)
            {
                if (AppendExistingFile && !SelectedCoordinateExporter.SupportsFileExpanding)
                {
                    errorText += Environment.NewLine + Properties.Resources.ErrMessageExpandingNotSupported;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// NotSupported rejects a requested field code export; Mandatory needs ExportFieldCode on
        /// and a selected project that has a field code list. For any other support level, a
        /// requested export also needs a project with a list. A null exporter passes here and is
        /// caught elsewhere.
        /// </summary>
        private bool validateFieldCode(string errorText)
        {
            if (SelectedCoordinateExporter != null)
            {
                if (SelectedCoordinateExporter.SupportsFieldCodes == Dependency.NotSupported)
                {
                    if (ExportFieldCode)
                    {
                        errorText += Environment.NewLine + Properties.Resources.ErrMessageFieldCodeListNotSupported;
                        return false;
                    }
                }
                else if (SelectedCoordinateExporter.SupportsFieldCodes ==Dependency.Mandatory)
                {
                    if (SelectedSurveyProject==null || SelectedSurveyProject.FieldCodeList==null || !ExportFieldCode)
                    {
                        errorText += Environment.NewLine + Properties.Resources.ErrMessageFieldCodeListMissing;
                        return false;
                    }
                }

                // This check also runs after the Mandatory branch has passed, where it always
                // succeeds; its purpose is the optional case.
                if (ExportFieldCode)
                {
                    if (SelectedSurveyProject == null || SelectedSurveyProject.FieldCodeList == null)
                    {
                        errorText += Environment.NewLine + Properties.Resources.ErrMessageFieldCodeListMissing;
                        return false;
                    }
                }
                
            }
            
            
            return true;
        }
        #endregion

        #region public methodes

        /// <summary>
        /// Retrieve the settings from disk.
        /// </summary>
        public override void RetrieveSettings()
        {
            if (Settings != null)
            {
                // Fields are assigned directly rather than through the setters, so there is no
                // DataChanged per value and the exporter setter's coercion of ExportFieldCode and
                // AppendExistingFile does not run.
                exportType = Settings.SelectedExportType;

                long selectedReportId = Settings.SelectedReportId;
                foreach (var report in Reports)
                {
                    if (report.Id == selectedReportId)
                    {
                        selectedReport = report;
                        break;
                    }
                }
                // If the stored report id matches none of the offered reports, the first report in
                // caption order is taken; with no reports, the selection stays null.
                if (selectedReport == null && Reports.Count > 0)
                {
                    selectedReport = Reports[0];
                }

                string fullQualifiedCoordinateExporter = Settings.SelectedExporterType;
                // Exporters are matched by full type name, the same string SaveSettings stores.
                // The field code and append flags are restored only when the stored exporter is
                // found; the fallback to the first exporter leaves them unchanged.
                foreach (CoordinateExporter coordinateExporter in CoordinateExporters)
                {
                    if (coordinateExporter.GetType().FullName.Equals(fullQualifiedCoordinateExporter))
                    {
                        selectedCoordinateExporter = coordinateExporter;
                        exportFieldCode = Settings.ExportFieldCode;
                        appendExistingFile = Settings.AppendExinstingFile;
                        break;
                    }
                }


                if (selectedCoordinateExporter == null && CoordinateExporters.Count > 0)
                {
                    selectedCoordinateExporter = CoordinateExporters[0];
                }





                string selectedSurveyDocId = Settings.SelectedSurveyDocId;
                // The loop does not stop at a match, so all survey documents are compared with the
                // stored id.
                foreach (var docWithSurvey in DocsWithSurvey)
                {
                    if (docWithSurvey.Id.Equals(selectedSurveyDocId))
                    {
                        selectedSurveyDocument = docWithSurvey;
                    }
                }

                if (selectedSurveyDocument == null && DocsWithSurvey.Count > 0)
                {
                    selectedSurveyDocument = DocsWithSurvey[0];
                }

                // One notification after all fields are set lets listeners refresh once; the
                // desktop control calls this before subscribing to DataChanged, and then refreshes
                // its UI itself.
                customDataChanged();
            }
        }

        /// <summary>
        /// Save the settings to disk.
        /// </summary>
        public override void SaveSettings()
        {
            if (Settings != null)
            {
                Settings.SelectedExportType = ExportType;

                // Null selections are skipped, so the stored value from a previous run stays in
                // place rather than being cleared.
                if (SelectedReport != null)
                {
                    Settings.SelectedReportId = SelectedReport.Id;
                }

                if (SelectedCoordinateExporter!=null)
                {
                    // The full type name is stored so RetrieveSettings can find the same exporter
                    // class again; the two flags are saved only together with an exporter.
                    Settings.SelectedExporterType = SelectedCoordinateExporter.GetType().FullName;
                    Settings.ExportFieldCode = ExportFieldCode;
                    Settings.AppendExinstingFile = AppendExistingFile;
                }

                if (SelectedSurveyDocument != null)
                {
                    Settings.SelectedSurveyDocId = SelectedSurveyDocument.Id;
                }

                Settings.Save(Settings.DefaultDependency);
            }
        }

        #endregion

    }

}
