/*
 * Exports what the dialog's controls display rather than raw table values. It steps the dialog's
 * record cursor through every record and reads each selected control's ExcelExportValue. Export
 * lists the visible, exportable controls and opens the export form. RunExport turns the chosen
 * keys back into controls and starts the progress task. The task's handler writes an optional
 * caption row, a field-name row with column formats, and one row per record. It then returns the
 * cursor to the first record and opens the file on the desktop or downloads it on the web.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Data.Tools.Excel;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Tools;
using KeyValueItem = Autodesk.Map.IM.Forms.KeyValueItem;


namespace Autodesk.Map.IM.Excel
{
    #region Class ExcelGenericExport
    class ExcelGenericExport : IExport
    {
        #region members

        Autodesk.Map.IM.Forms.Interaction.ProgressBarTask statusBarExport;
        /// <summary>
        /// Holds the control objects themselves, resolved by name in RunExport, in the order
        /// chosen.
        /// </summary>
        private ArrayList mExportControls = new ArrayList();
        string mFilename;
        string mExtension = "";        // extension (xls or xlsx)
        string clientFilename;          // used for web client
        bool silent;
        Autodesk.Map.IM.Forms.Dialog dialog;
        Autodesk.Map.IM.Forms.Application application;

        #region members for driver code
        bool mExportTitles;
        int mMaxRows;
        int mMaxColumns;
        int mExcelMajorVersion;
        /// <summary>
        /// Declared for IExport but never raised here.
        /// </summary>
        public event EventHandler<EventArgs<string>> Done;
        private ExportDialog mExportform = null;
        bool mExcelAvailable = false;
        #endregion
        #endregion

        #region Construction

        public ExcelGenericExport()
        {
            mExcelAvailable = ExcelApiInfo.GetApiInformation(ref mExcelMajorVersion, 
                ref mExtension, ref mMaxRows, 
                ref mMaxColumns);
            mMaxRows -= 2;  // take a few extre header lines off
            statusBarExport = new Autodesk.Map.IM.Forms.Interaction.ProgressBarTask();
            statusBarExport.Execute += new System.EventHandler(this.statusBarExport_Execute);
        }
        #endregion

        #region Properties
        public ExportDialog Form
        {
            get { return mExportform; }
        }

        #endregion

        #region Control API (used by other classes)
        public void Export(Autodesk.Map.IM.Forms.Dialog dialogItem)
        {
            silent = false;
            dialog = dialogItem;
            application = dialog.ApplicationObject;

            mExportform = new ExportDialog(dialog);
            ArrayList exportItems = new ArrayList();
            foreach (Autodesk.Map.IM.Forms.DialogControls.Control actualControl in dialog.Controls.GetGridOrderList().Values)
            {
                // Hidden controls and controls without Excel export support are left out of the
                // choice.
                if (actualControl.SupportsExcelExport && actualControl.IsVisible)
                {
                    KeyValueItem ki = new KeyValueItem();
                    ki.Key = actualControl.Name;
                    ki.Value = String.Format("{0} ({1})", actualControl.Caption, actualControl.Name);
                    exportItems.Add(ki);
                }
            }
            mExportform.Init(this, mExtension, exportItems);
        }

        public void RunExport(string filename, ArrayList exportControls, bool exportTitles, string decimalSeparator, string valueSeparator)
        {
            mFilename = filename;
            mExportControls.Clear();
            foreach (KeyValueItem it in exportControls)
            {
                // Keys are control Names as built in Export; Item resolves each one back to its
                // control.
                mExportControls.Add(dialog.Controls.Item(it.Key));
            }
            mExportTitles = exportTitles;
            if (ProductInfo.CurrentlyRunning == Product.Web)
            {
                mFilename = Path.Combine(InstallationInfo.TempDirectory,"Excel_" + Guid.NewGuid().ToString().Replace("-","") + "." + mExtension);
                clientFilename = dialog.TableName + "." + mExtension;
            }
            statusBarExport.Run();
        }
        #endregion
        #region Progess Bar execute

        private void statusBarExport_Execute(object sender, System.EventArgs e)
        {
            int columnCount = 0;
            // With no records, nothing is written and the progress task is not ended.
            if (dialog.Record.Count <= 0)
                return;
            // The record count must fit within mMaxRows, which already excludes the two header
            // rows.
            if (dialog.Record.Count > mMaxRows)
            {
                if(mExcelAvailable)
					application.MessageBox(String.Format(Properties.Resources.ErrorMaxRowsForExcelExceeded,mMaxRows));
                else
                    application.MessageBox(String.Format(Properties.Resources.ExcelNotDetectedMaxRowsExceeded, mMaxRows));
	            statusBarExport.Done();
                return;
            }
            int intRow = 0;
            int intCol = 0;
            string sValue = null;
            statusBarExport.Status = dialog.TableName; 
            statusBarExport.Max = dialog.Record.Count;
			columnCount = mExportControls.Count;
			// get Excel driver: XLS writer or Excel API interface
            IExcelWriter excel;
            // The web always uses the XLS writer; the desktop prefers the Excel API writer. Both
            // are sized for the records plus two header rows.
            if ( ProductInfo.CurrentlyRunning == Product.Web )
            {
                excel = new ExcelXLSWriter(
                    mFilename, Convert.ToInt32(dialog.Record.Count + 2), columnCount);
            }
            else  
			{
				if (Autodesk.Map.IM.Data.Tools.Excel.ExcelApiInfo.IsApiAvailable())
				{
                    excel = new ExcelApiWriter(
						mFilename, Convert.ToInt32(dialog.Record.Count + 2), columnCount);
				}
				else
				{
                    excel = new ExcelXLSWriter(
						mFilename, Convert.ToInt32(dialog.Record.Count + 2), columnCount);
				}
			}

			////////////////////////////////////
			// Write the header for all columns 
			////////////////////////////////////
            intRow = 0;
            intCol = 1;
            if (mExportTitles)
            {
                intRow++;
                foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctrl in mExportControls)
                {
                    // Each caption is written with a "-" prefix, as in the direct export.
                    sValue = "-" + ctrl.Caption;
                    excel.Write(intRow, intCol, sValue);
                    intCol++;
                }
            }
			////////////////////////////////////
			// Write the data fields 
			////////////////////////////////////
            intRow++;
            intCol = 1;
            foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctrl in mExportControls)
            {

				// The field-name row takes the control Name; only controls with a ColumnDefinition
				// get a column format.
				sValue = ctrl.Name;			// fieldname
				excel.Write(intRow,intCol,sValue);
				// Excel Cell Format 
				if (ctrl.ColumnDefinition != null)
				{
					string formatString = "";
					switch(ctrl.ColumnDefinition.Type)
					{
						case DataType.Number:
							formatString = "0.#";
							break;
						case DataType.VarChar:
						case DataType.Text:
						case DataType.Clob:
						case DataType.Binary:
							formatString = "@";
							break;
						case DataType.Date:
							formatString = "@";
							break;
						default:
							formatString = "@";
							break;
					}
					excel.Format(intCol, formatString);
				}

                intCol++;
            }
            long lRecordCount = 0;
            bool blnCanceled = false;

            lRecordCount = dialog.Record.Count;
            blnCanceled = false;
            // Records are addressed 1-based through MoveTo. Moving the cursor changes what the
            // controls hold, so ExcelExportValue then yields the current record's value.
            // ManuallyMovedFlag is false during the move and set to true afterwards.
            for (long i = 1; i <= lRecordCount; i++)
            {
                dialog.Record.ManuallyMovedFlag = false;
                dialog.Record.MoveTo(i);
                dialog.Record.ManuallyMovedFlag = true;
                statusBarExport.Value = i;
                if (statusBarExport.Cancel)
                {
                    blnCanceled = true;
                    break;
                }
                intCol = 1;
                foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctrl in mExportControls)
                {
                    sValue = ctrl.ExcelExportValue;
                    // CRLF becomes LF, and a leading apostrophe is doubled so that Excel does not
                    // swallow it as its text marker.
                    sValue = sValue.Replace("\r\n","\n");
                    if (!String.IsNullOrEmpty(sValue) && sValue.StartsWith("'", StringComparison.Ordinal) )
                                sValue = "'" + sValue;
                    // intRow is the field-name row, so record i goes to row i + intRow. With
                    // captions on, record 1 lands in row 3.
                    excel.Write(Convert.ToInt32(i + intRow), intCol, sValue);
                    intCol++;
                }
            }
            // The cursor is reset to the first record after the loop, including after a cancel.
            dialog.Record.MoveFirst();
            excel.Close();
            statusBarExport.Done();
            if (blnCanceled)
            {
                // delete file
                if (System.IO.File.Exists(mFilename))
                    System.IO.File.Delete(mFilename);
            }
            else
            {
                // The file is always opened or downloaded here: the silent field is not consulted
                // on this path.
                if (ProductInfo.CurrentlyRunning != Product.Web)
                {
                    application.Desktop.ShowDocument(mFilename);
                }
                else
                {
                    application.Web.DownloadFile(mFilename, clientFilename);
                }
            }
        }

        #endregion
        
    }
    #endregion
}
