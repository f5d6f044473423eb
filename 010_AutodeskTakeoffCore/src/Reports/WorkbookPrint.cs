/*
 * Supplies the print dialog with the workbook's settings: no Crystal Reports document, a page
 * count of all sorted sheets plus the overview sheet, a printer name remembered in the program
 * settings, and fixed flags for the dialog's controls. The constructor reads the workbook
 * processor, root entity and a workbook print-settings object from the running instance, so it
 * needs an active project and main form when created.
 */
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Plugin;

using CrystalDecisions.CrystalReports.Engine;




namespace Autodesk.Takeoff.Core.Reports
{
    public class WorkbookPrint : ITakeoffPrintDlg
    {
        #region private menbers

        /// <summary>
        /// It is a pointer pointing to the program.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance            = null;

        /// <summary>
        /// It is a pointer pointing to WorkbookProcessor.
        /// </summary>
        private IWorkbookProcessor mProcessor                = null;

        /// <summary>
        /// It is used to save the print setting.                                                                            
        /// </summary>
        private UserPrintSettings mUserPrintSettings;

        private ITakeoffRoot mRootTakeoffEntity;
        #endregion

        /// <summary>
        /// TakeoffForm and ActiveProject are dereferenced here, so both must be set. The print
        /// settings are created once and kept for the life of this object.
        /// </summary>
        public WorkbookPrint(ITakeoffInstance instance)
        {
            mTakeoffInstance = instance;
            mProcessor = mTakeoffInstance.TakeoffForm.WorkbookProcessor;
            mRootTakeoffEntity = mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity;
            mUserPrintSettings = new UserPrintSettings(mTakeoffInstance,PrintSource.Workbook);
        }

        #region Default types
        
        public ReportDocument ReportDocument
        {
            get
            {
                // Workbook printing builds no report document, so this returns null.
                return null;
            }
        }

        public int AllNumber
        {
            get
            {
                // Counted afresh on each call; a workbook with 4 sorted sheets reports 5.
                return mProcessor.GetSortedSheets().Count + 1;  //sheets plus overview sheet
            }
        }

        public string DisplayName
        {
            get
            {
                return Autodesk.Takeoff.Core.Properties.Resources.STR_WORKBOOKPALETTE;
            }
        }

        /// <summary>
        /// The printer name of last print.
        /// </summary>
        public string PrinterName
        {
            get
            {
                // Falls back to an empty name when no settings are available; in that case the
                // setter drops the value.
                if (mTakeoffInstance != null && mTakeoffInstance.TakeoffSettings != null)
                {
                    return mTakeoffInstance.TakeoffSettings.LastWorkbookPrinterName;
                }
                return string.Empty;
            }
            set
            {
                if (mTakeoffInstance != null && mTakeoffInstance.TakeoffSettings != null)
                {
                    mTakeoffInstance.TakeoffSettings.LastWorkbookPrinterName = value;
                }
            }
        }

        /// <summary>
        /// Used to obtain print settings
        /// </summary>
        public UserPrintSettings UserPrintSettings
        {
            get
            {
                return mUserPrintSettings;
            }
        }

        #endregion

        #region Control Enable
        /// <summary>
        /// Fixed values: only the page-from range and color setting flags return true, while all,
        /// current, orientation and scaling return false.
        /// </summary>
        public bool DimPrintAllRadio
        {
            get
            {
                return false;
            }
        }

        public bool DimPrintCurrentRadio
        {
            get
            {
                return false;
            }
        }

        public bool DimPrintPageFromRadio
        {
            get
            {
                return true;
            }
        }

        public bool DimColorSetting
        {
            get
            {
                return true;
            }
        }

        public bool DimOrientation
        {
            get
            {
                return false;
            }
        }

        public bool DimScalingAlignment
        {
            get
            {
                return false;
            }
        }

        #endregion

    }
}
