/*
 * Keeps one TakeoffReportProperties for the viewer's life, and a ReportDocument that each
 * CreateReport call rebuilds. The create dialog edits the properties and, on OK, the entity list
 * is rebuilt from the visible part of the project tree; LoadReportProperty fills the same
 * properties from a template instead. CreateReport turns the properties into a report database, a
 * style builder and a loaded report file, then raises AfterCreatReport. Export and the print
 * dialog both use the report it leaves behind.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.ReportBuilder;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace Autodesk.Takeoff.Core.Reports.UI
{
    /// <summary>
    /// The core's report viewer (ITakeoffCore.ReportViewer): holds the report made last, creates it
    /// from the report properties through the report database and the builder of the chosen style,
    /// saves it to a file, and hands it to the print dialog.
    /// </summary>
    public class Report : UserControl, ITakeoffPrintDlg
    {
        private readonly ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// The same instance is edited by the create dialog, loaded from templates and read by
        /// CreateReport, so settings carry over from one report to the next.
        /// </summary>
        private readonly TakeoffReportProperties mReportProperties = new TakeoffReportProperties();
        private readonly UserPrintSettings mUserPrintSettings;
        private ReportDocument mReportDocument;

        public event EventHandler AfterCreatReport;

        public Report(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            mUserPrintSettings = new UserPrintSettings(takeoffInstance, PrintSource.Report);
        }

        public TakeoffReportProperties ReportProperties
        {
            get { return mReportProperties; }
        }

        /// <summary>
        /// Lets the user choose the report's name, style, orientation and columns; the report covers
        /// the project's visible entities.
        /// </summary>
        public DialogResult ShowCreateReportDlg()
        {
            using (CreateReportDlg dlg = new CreateReportDlg(mReportProperties))
            {
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    // Cleared only on OK, so a cancelled dialog keeps the earlier entities. The
                    // walk uses the style that was just chosen.
                    mReportProperties.SelectedEntities.Clear();
                    AddVisible(mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity);
                }
                return result;
            }
        }

        /// <summary>
        /// Walks depth first below parent, which is never added itself. A child is added, and its
        /// subtree walked, only when it is visible and, for styles without objects, is not an
        /// ITakeoffObject. A hidden entity therefore removes its whole subtree, even where
        /// descendants are visible.
        /// </summary>
        private void AddVisible(ITakeoffEntity parent)
        {
            bool withObjects = mReportProperties.ReportStyle == ReportStyle.GroupItemsAndObjects
                || mReportProperties.ReportStyle == ReportStyle.MaterialItemsAndObjects;
            foreach (ITakeoffEntity entity in parent.Children)
            {
                if (entity.Visible && (withObjects || !(entity is ITakeoffObject)))
                {
                    mReportProperties.AddSelectedEntities(entity);
                    AddVisible(entity);
                }
            }
        }

        /// <summary>
        /// Takes the settings, entities and columns of a recent report.
        /// </summary>
        public void LoadReportProperty(TakeoffCrystalReportTemplate template)
        {
            mReportProperties.LoadTemplate(template, mTakeoffInstance.ActiveProject.EntityProcessor);
        }

        /// <summary>
        /// Fills a new report database with the selected entities and columns, has the style's
        /// builder lay the report out over it and loads the result.
        /// </summary>
        public void CreateReport()
        {
            ReportDocument report = new ReportDocument();
            TakeoffCrystalReportDatabase database = new TakeoffCrystalReportDatabase(mTakeoffInstance);
            bool isMaterials = mReportProperties.ReportStyle == ReportStyle.MaterialItemsOnly
                || mReportProperties.ReportStyle == ReportStyle.MaterialItemsAndObjects;
            // Any failing step (database creation, builder lookup, SetDataBase or an empty
            // ReportFile) skips the rest. The ReportDocument is then left unloaded, but it is
            // still stored and announced below.
            if (database.Create(mReportProperties.SelectedEntities, mReportProperties.SelectedColumns, mReportProperties.LabelStyle, true, isMaterials))
            {
                CrystalReportBuilder builder = ReportDocumentFactory.GetBuilder(mReportProperties);
                if (builder != null)
                {
                    builder.CurrencySymbol = mTakeoffInstance.ActiveProject.Currency;
                    if (builder.SetDataBase(database.ConnectString, database.Tables))
                    {
                        builder.Create();
                        if (!string.IsNullOrEmpty(builder.ReportFile))
                        {
                            report.Load(builder.ReportFile);
                        }
                    }
                }
            }
            // The previous report is replaced even when nothing was loaded, and AfterCreatReport
            // fires in every case.
            mReportDocument = report;
            if (AfterCreatReport != null)
            {
                AfterCreatReport(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Saves the report to the PDF or text file the user names.
        /// </summary>
        public void Export()
        {
            // No report has been created yet, so no dialog is shown.
            if (mReportDocument == null)
            {
                return;
            }
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = ReportsUI.STR_SAVEREPORT_TITLE;
                dlg.Filter = ReportsUI.STR_SAVEREPORT_FILTER;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    // Only a .txt extension, in any letter case, gives text. For example, "r.TXT"
                    // exports text, while "r.pdf" or a name without an extension exports PDF.
                    ExportFormatType format = string.Equals(Path.GetExtension(dlg.FileName), ".txt", StringComparison.OrdinalIgnoreCase)
                        ? ExportFormatType.Text : ExportFormatType.PortableDocFormat;
                    mReportDocument.ExportToDisk(format, dlg.FileName);
                    MessageBox.Show(string.Format(ReportsUI.STR_SAVEREPORT_COMPLETED, dlg.FileName), ReportsUI.STR_SAVEREPORT_TITLE);
                }
                catch (IOException e)
                {
                    MessageBox.Show(string.Format(ReportsUI.STR_SAVEREPORT_FAILED, dlg.FileName, e.Message), ReportsUI.STR_ERROR);
                }
            }
        }

        #region ITakeoffPrintDlg

        public ReportDocument ReportDocument
        {
            get { return mReportDocument; }
        }

        public int AllNumber
        {
            get { return 1; }
        }

        public string DisplayName
        {
            get { return mReportProperties.ReportName; }
        }

        public string PrinterName
        {
            get
            {
                // Without an instance or its settings there is no remembered printer. The empty
                // string then normally makes PrintReportDialog fall back to its first printer.
                return mTakeoffInstance != null && mTakeoffInstance.TakeoffSettings != null ? mTakeoffInstance.TakeoffSettings.LastReportPrinterName : string.Empty;
            }
            set
            {
                // PrintReportDialog sets this after printing; the value is dropped silently when
                // the settings are missing.
                if (mTakeoffInstance != null && mTakeoffInstance.TakeoffSettings != null)
                {
                    mTakeoffInstance.TakeoffSettings.LastReportPrinterName = value;
                }
            }
        }

        public UserPrintSettings UserPrintSettings
        {
            get { return mUserPrintSettings; }
        }

        /// <summary>
        /// One report: no choice between all and current, and its orientation is the report's own.
        /// </summary>
        public bool DimPrintAllRadio
        {
            get { return true; }
        }

        public bool DimPrintCurrentRadio
        {
            get { return true; }
        }

        /// <summary>
        /// The page range and colour settings stay available; only the all/current choice,
        /// orientation and scaling are dimmed.
        /// </summary>
        public bool DimPrintPageFromRadio
        {
            get { return false; }
        }

        public bool DimColorSetting
        {
            get { return false; }
        }

        public bool DimOrientation
        {
            get { return true; }
        }

        public bool DimScalingAlignment
        {
            get { return true; }
        }

        #endregion
    }
}
