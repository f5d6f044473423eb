using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Autodesk.Map.IM.Tools
{
    /// <summary>
    /// Provide some help functions to manipulate an excel instance
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// Overload of GetExcelMajorVersion
        /// </summary>
        /// <param name="excelApp">Excel Application Instance</param>
        /// <param name="fallbackCulture">culture identifier, e.g. en-US</param>
        /// <returns>major Excel version</returns>
        public static int GetExcelMajorVersion(dynamic excelApp, string fallbackCulture = null)
        {
            // A missing instance returns 0, the same value as a failed parse.
            if (excelApp == null)
                return 0;

            // Stays null until the culture is captured, so finally only restores a culture that
            // was actually read.
            CultureInfo currentCulture = null;
            try
            {
                // backup culture
                currentCulture = Thread.CurrentThread.CurrentCulture;

                // On the first call the thread's own culture is used, so "14.0" can fail to parse
                // where the decimal separator is a comma.
                if (!string.IsNullOrWhiteSpace(fallbackCulture))
                {
                    // override culture to parse versions like 14.0 independent of current culture
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(fallbackCulture);
                }

                string excelVersionStr = excelApp.Version;
                // The cast truncates toward zero, so "14.0" becomes 14 and "16.5" would become 16.
                return (int)double.Parse(excelVersionStr); // convert floating point number notation e.g. 14.0 to int.
            }
            catch
            {
                // Retry once with en-US. That call passes a culture, so it cannot recurse again
                // and returns 0 on failure.
                if (string.IsNullOrWhiteSpace(fallbackCulture))
                    return GetExcelMajorVersion(excelApp, "en-US");

                return 0;
            }
            finally
            {
                if (currentCulture != null)
                    Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        /// <summary>
        /// Setup the excel instance
        /// </summary>
        /// <param name="excelApp">Excel Application Instance</param>
        /// <param name="filename">file name string</param>
        public static void Show(dynamic excelApp, string filename)
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // Automation calls run under en-US so numbers and formats use a period separator,
            // whatever the user's region.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            try
            {
                ///Get the workbook of the instance...		
                excelApp.Workbooks.Open(filename);

                excelApp.Visible = true;
                excelApp = null;
            }
            catch (System.Exception ex)
            {
                // Errors are reported to the user and not rethrown.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }

        }

        /// <summary>
        /// Close and seve the excel instance
        /// </summary>
        /// <param name="excelApp">Excel Application Instance</param>
        /// <param name="cols">number of columns</param>
        /// <param name="rows">number of rows</param>
        /// <param name="columnFormat">column format hashtable</param>
        /// <param name="data">data array</param>
        /// <param name="filename">file name string</param>
        public static void Close(dynamic excelApp, int cols, int rows, Hashtable columnFormat, dynamic data, string filename)
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            try
            {
                ///Get the workbook of the instance...
                dynamic workBook = excelApp.Workbooks.Add;

                dynamic worksheet = workBook.Worksheets(1);
                                
                // The index i is the key into columnFormat, so keys must be ints. A missing key
                // yields null as the format.
                for (int i = 1; i <= cols; i++)
					{
                    worksheet.Columns(i).Select();
                    excelApp.Selection.NumberFormat = columnFormat[i];
				}

                // All data is written in one call to a rows by cols block anchored at A1, so data
                // must have that shape.
                worksheet.Range("A1").Resize(rows, cols).Value = data;

                excelApp.ActiveWorkbook.Close(true, filename);
                excelApp.quit();

                // Every Excel process without a main window title is killed, including hidden
                // instances this call did not start.
                System.Diagnostics.Process[] excelProcesses = System.Diagnostics.Process.GetProcessesByName("Excel");
                foreach (System.Diagnostics.Process p in excelProcesses)
                {
                    try
                    { 
                        if (string.IsNullOrEmpty(p.MainWindowTitle))
                        {     
                          p.Kill();
                        }
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                excelApp = null;
                // Dropping the reference and collecting lets the runtime release the COM objects
                // held here.
                GC.Collect();
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }
    }
}
