/*
 * Detects whether Excel can be automated through COM and which file format and sheet limits it
 * supports, opens a file in Excel, and kills Excel processes that have no window title.
 * IsApiAvailable only reads the registry, and ExcelWriter also uses it to choose a writer.
 * GetApiInformation starts a real Excel instance and always passes it to QuitExcel in its finally
 * block. The methods that start Excel save the thread culture first and set it back afterwards.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Map.IM.Tools;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Data.Tools.Excel
{
    using Exception = System.Exception;
    public class ExcelApiInfo
    {
        public static bool IsApiAvailable()
        {
            // Excel counts as installed when the Excel.Application ProgID has a CLSID subkey under
            // HKEY_CLASSES_ROOT; Excel itself is not started here.
            var excelClassRegistryKey = Registry.ClassesRoot.OpenSubKey("Excel.Application\\CLSID");
            return excelClassRegistryKey != null;
        }

        public static bool GetApiInformation(
            [Optional][DefaultParameterValue(0)] ref int excelMajorVersion, 
            [Optional][DefaultParameterValue(null)] ref string defaultExtension, 
            [Optional][DefaultParameterValue(0)] ref int maxRows, 
            [Optional][DefaultParameterValue(0)] ref int maxColumns)
        {
            // Default is Excel 2007 and above
            excelMajorVersion = 0;
            // The outputs are filled before any check, so a caller still gets usable limits when
            // the method returns false.
            defaultExtension = "xlsx";
            maxRows = 1048576;
            maxColumns = 16384;
            if (!IsApiAvailable())
            {
                return false;
            }
            // Save current culture before any Excel interaction because Excel uses culture information and corrupts it
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            object excelApp = null;
            try
            {
                // Starts a new Excel process. Its major version is copied to the output before the
                // version check, so callers also see it on the older-version path.
                excelApp = Interaction.CreateObject("excel.application");
                var excelVersionMajor = ExcelHelper.GetExcelMajorVersion(excelApp);
                excelMajorVersion = excelVersionMajor;
                // For example, version 11 switches to xls with 65535 rows and 255 columns, while
                // version 12 and later keep the xlsx values.
                if (excelVersionMajor < 12)
                {
                    // We know that Excel 2007 and above (2010, etc...) can handle more than 65536 rows / 256 columns.
                    // So we must set default extension & max rows/cols to values defined by Excel 2003 and previous versions.
                    defaultExtension = "xls";
                    maxRows = 65535;
                    maxColumns = 255;
                }
                return true;
            }
            catch (Exception exception)
            {
                // Failures while starting Excel or reading its version are swallowed; the outputs
                // keep what was already assigned and the method returns false below.
                ProjectData.SetProjectError(exception);
                ProjectData.ClearProjectError();
            }
            finally
            {
                QuitExcel(excelApp);
                // Restore current culture
                if (currentCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                }
            }

            return false;
        }

        public static void Show(string filename)
        {
            // Force culture to Englisch, so that Excel doesn't complains about Decimal separator
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The new Excel instance is created while en-US is active; the previous culture is set
            // back once ExcelHelper.Show returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            ExcelHelper.Show(Interaction.CreateObject("excel.application"), filename);
            // Restore previous culture
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        public static void KillAnyDeadExcel()
        {
            Process[] processes = Process.GetProcessesByName("Excel");
            for (int i = 0; i < processes.Length; i++)
            {
                Process process = processes[i];
                // The try is per process, so a process that has exited or cannot be accessed is
                // skipped and the loop goes on.
                try
                {
                    // Only Excel processes with an empty main window title are killed; any that
                    // show a titled window are left running.
                    if (Operators.CompareString(process.MainWindowTitle, "", false) == 0)
                    {
                        process.Kill();
                    }
                }
                catch (Win32Exception win32Exception1)
                {
                    ProjectData.SetProjectError(win32Exception1);
                    Win32Exception win32Exception = win32Exception1;
                    ProjectData.ClearProjectError();
                }
                catch (InvalidOperationException invalidOperationException1)
                {
                    ProjectData.SetProjectError(invalidOperationException1);
                    InvalidOperationException invalidOperationException = invalidOperationException1;
                    ProjectData.ClearProjectError();
                }
                catch (SystemException systemException1)
                {
                    ProjectData.SetProjectError(systemException1);
                    SystemException systemException = systemException1;
                    ProjectData.ClearProjectError();
                }
            }
        }

        private static void QuitExcel(object excelApp)
        {
            if (excelApp != null)
            {
                try
                {
                    // Late-bound call to Excel's Quit method. Null is ignored and failures are
                    // swallowed, so the caller's finally block cannot throw from here.
                    NewLateBinding.LateCall(excelApp, (Type)null, "quit", new object[0], (string[])null, (Type[])null, (bool[])null, true);
                }
                catch (Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    Exception exception = exception1;
                    ProjectData.ClearProjectError();
                }
            }
        }
    }
}
