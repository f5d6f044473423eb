/*
 * Owns one Excel COM instance together with a temp-file record of its process id, so
 * CleanupZombieProcesses in a later run can find and kill an Excel left behind if this host exits.
 * The record is written on every creation, and deleted on Quit or when the instance is found dead.
 * The Application getter checks health and transparently recreates Excel, which is why
 * ExcelApplicationManager re-keys by the returned instance.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class ExcelApplicationWrapper
    {
        private Excel.Application _application;
        private string _excelTempPidPath;
        internal const string BaseFilename = "iLogicExcelProcess";

        [DllImport("user32.dll")]
        static extern int GetWindowThreadProcessId(int hWnd, out int processId);

        internal ExcelApplicationWrapper()
        {
            CreateAndRecordApplication();
        }

        internal Excel.Application Application
        {
            get
            {
                VerifyApplicationHealth();
                if (_application == null)
                {
                    CreateAndRecordApplication();
                }

                return _application;
            }
        }

        internal bool InUse
        {
            get;
            set;
        }

        internal static Excel.Application CreateApplication()
        {
            var app = new Excel.ApplicationClass();
            return app;
        }

        internal void Quit()
        {
            _application?.Quit();
            _application = null;
            DeleteProcessIdRecord();
        }

        /// <summary>
        /// Reads StartupPath as a cheap COM call; any exception is taken to mean Excel is no longer
        /// running.
        /// </summary>
        internal static bool ExcelApplicationIsRunning(Excel.Application app)
        {
            try
            {
                _ = app.StartupPath;
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void CreateAndRecordApplication()
        {
            // one workbook app per thread/process
            _application = CreateApplication();
            // Excel's process id is derived from its main window handle. The file name embeds both
            // the host pid and the Excel pid for CleanupZombieProcesses to parse, and the file
            // body repeats the Excel pid.
            GetWindowThreadProcessId(_application.Hwnd, out int excelPid);
            var filename = $"{BaseFilename}_{Process.GetCurrentProcess().Id}_{excelPid}.txt";
            var tempFile = Path.Combine(Path.GetTempPath(), filename);
            File.WriteAllText(tempFile, excelPid.ToString());
            _excelTempPidPath = tempFile;
        }

        private void VerifyApplicationHealth()
        {
            if (_application != null && !ExcelApplicationIsRunning(_application))
            {
                _application = null;
                DeleteProcessIdRecord();
            }
        }

        /// <summary>
        /// Clears the stored path even when no file was recorded, so repeated Quit or health-check
        /// calls do not touch the file system again.
        /// </summary>
        private void DeleteProcessIdRecord()
        {
            if (!string.IsNullOrEmpty(_excelTempPidPath))
            {
                File.Delete(_excelTempPidPath);
            }

            _excelTempPidPath = null;
        }
    }
}
