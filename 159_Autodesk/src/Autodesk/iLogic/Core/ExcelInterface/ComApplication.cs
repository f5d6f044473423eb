/*
 * Adapts a running Excel COM application to IExcelApplication. The application object is either
 * obtained from ExcelApplicationManager, passed in by the caller, or left unset for the embedded
 * case. Workbooks reached through it come back wrapped in ComWorkbook. Quit hands the application
 * back to the manager and clears the reference, and Dispose calls Quit once.
 */
using System;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Provides an interface for using excel, based on the Excel COM API.
    /// </summary>
    internal class ComApplication : IExcelApplication, IDisposable
    {
        /// <summary>
        /// When isEmbedded is true, Application stays null: DisplayAlerts then reads false, its
        /// setter does nothing, and Quit returns without releasing anything.
        /// </summary>
        internal ComApplication(bool isEmbedded)
        {
            if (!isEmbedded)
            {
                Application = ExcelApplicationManager.GetApplication();
            }
        }

        /// <summary>
        /// An application passed in here is also handed to
        /// ExcelApplicationManager.ReleaseApplication when Quit runs.
        /// </summary>
        internal ComApplication(Microsoft.Office.Interop.Excel.Application application)
        {
            Application = application;
        }

        internal Microsoft.Office.Interop.Excel.Application Application { get; private set; }

        /// <summary>
        /// Each read creates a new ComWorkbook around the application's current active workbook.
        /// </summary>
        public IExcelWorkbook ActiveWorkbook => new ComWorkbook(Application.ActiveWorkbook);

        public bool DisplayAlerts
        {
            get => Application != null && Application.DisplayAlerts;
            set
            {
                if (Application != null)
                {
                    Application.DisplayAlerts = value;
                }
            }
        }

        /// <summary>
        /// Returns the user-interface language ID of Excel's language settings, cast to an int.
        /// </summary>
        public int LanguageID => (int)Application.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI);

        public IExcelWorkbook Open(string fileName)
        {
            return new ComWorkbook(Application.Workbooks.Open(fileName));
        }

        public void Quit()
        {
            if(Application != null)
            {
                ExcelApplicationManager.ReleaseApplication(Application);
                // Clearing the reference makes a second Quit, or a later Dispose, a no-op.
                Application = null;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Guards against running the dispose logic more than once.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Quit();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
