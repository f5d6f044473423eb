/*
 * Static helpers for the report forms. They compare the process's GDI and USER handle usage with
 * the per-process quota, route exceptions through the connection's exception policy, list
 * installed font families, read and write the current user's PDF font setting, and load report
 * captions sorted by name. Initialize must first be called with a TBConnection. Without it,
 * ReportExceptionHandler and the PDF font setting methods throw InvalidOperationException.
 * GetSortedReportCaptions passes its errors to ReportExceptionHandler, so it depends on that call
 * too.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.TbpReader;
using Microsoft.VisualBasic;
using Microsoft.Win32;

namespace Autodesk.Map.IM.Forms.Report
{
    internal class ReportHelper
    {
        #region "Definition of Constants"
        internal const int MaxUnicodeStringLengthForVarchar2 = 1000;
        /// <summary>
        /// Is one more than MaxUnicodeStringLengthForVarchar2, so with a 1000-character limit the
        /// remaining text starts at position 1001.
        /// </summary>
        internal const int StartPositionInUnicodeStringToSplit = 1001;
        #endregion

        #region "Definition of Settings Variables"
        private const string SettingsThema = "Autodesk.Map.IM.Forms.Report";
        private const string SettingsKeyPdfFontName = "PdfFontName";
        #endregion

        #region "Private Variables"
        private static string[] fonts = null;
        private static TBConnection tbConnection = null; // it will be set in method Initialize and can be reterived in ReportExceptionHandler
        #endregion


        #region Methods

        [DllImportAttribute("user32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern int GetGuiResources(System.IntPtr hProcess, int uiFlags);

        /// <summary>
        /// Flag 0 asks Windows for the number of GDI objects held by the current process.
        /// </summary>
        private static int GetGuiResourcesGDICount()
        {
            return GetGuiResources(System.Diagnostics.Process.GetCurrentProcess().Handle, 0);
        }

        /// <summary>
        /// Flag 1 asks for the number of USER objects held by the current process.
        /// </summary>
        private static int GetGuiResourcesUserCount()
        {
            return GetGuiResources(System.Diagnostics.Process.GetCurrentProcess().Handle, 1);
        }

        internal static int GetHandleCount()
        {
            return GetGuiResourcesGDICount() + GetGuiResourcesUserCount();
        }

        private static int? quota = null;

        /// <summary>
        /// Reads the per-process USER handle quota from the registry once and caches it in quota;
        /// later calls return the cached number.
        /// </summary>
        internal static int AvailableHandles()
        {
            if (quota == null)
            {
                try
                {
                    // Uses 10000 when the value is absent; a missing subkey makes OpenSubKey
                    // return null, and that failure, like a value that is not an integer, is
                    // caught below and also gives 10000.
                    quota = (int)Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows").GetValue("USERProcessHandleQuota", 10000);
                }
                catch (System.Exception ex)
                {
                    quota = 10000;
                }
            }
            return quota.Value;
        }

        internal static bool HandleAvailable()
        {
            // Keeps a margin of 200 handles: with a quota of 10000 and 9750 GDI plus USER objects
            // in use, 10000 - 9950 = 50 > 0 gives true, while 9800 in use gives 0 and false.
            return AvailableHandles() - (GetHandleCount() + 200) > 0;
        }

        /// <summary>
        /// Stores the connection in the static field used by ReportExceptionHandler and the PDF
        /// font setting methods; null or a non-TBConnection is rejected before assignment, so any
        /// previous value is kept.
        /// </summary>
        internal static void Initialize(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (!(connection is TBConnection))
            {
                throw new ArgumentException("The connection is not of type Autodesk.Map.IM.Data.TBConnection!");
            }

            tbConnection = connection as TBConnection;
        }

        internal static void ReportExceptionHandler(System.Exception ex)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            if (tbConnection == null)
            {
                throw new InvalidOperationException("connection");
            }

            if (!(tbConnection is TBConnection))
            {
                throw new InvalidOperationException("The connection is not of type Autodesk.Map.IM.Data.TBConnection!");
            }

            // only show a message box to the user if the exception could not be handled otherwise
            CanHandleExceptionResult chekResult = ex.CanHandleException(tbConnection);
            // The connection's exception policy decides: if its response includes ShowMessageBox,
            // the error is shown and swallowed, and the caller carries on.
            if (chekResult.Response.Test(Response.ShowMessageBox))
            {
                MessageBox.Show(chekResult.GetMessageFor(Response.ShowMessageBox), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Any other response rethrows the exception to the caller.
                throw ex;
            }
        }

        internal static IEnumerable<string> GetRegisteredFonts()
        {
            // Builds the sorted array of installed font family names on the first call and returns
            // that same cached array afterwards, so fonts installed later are not listed while the
            // process runs.
            if (fonts is null)
            {
                InstalledFontCollection fontCollection = new InstalledFontCollection();
                var localFonts = fontCollection.Families;
                // Sized to the number of families; the loop fills every slot in order before
                // sorting.
                fonts = new string[localFonts.Count() - 1 + 1];
                int counter = 0;
                foreach (var currentFont in localFonts)
                {
                    fonts[counter] = currentFont.Name;
                    counter += 1;
                }
                System.Array.Sort(fonts);
            }
            return fonts;
        }

        internal static string GetPdfFontNameFromUserSettings()
        {
            if (tbConnection is null)
            {
                throw new InvalidOperationException("tbConnection");
            }

            if (!(tbConnection is TBConnection))
            {
                throw new InvalidOperationException("The connection is not of type Autodesk.Map.IM.Data.TBConnection!");
            }

            // The setting is stored per current user under the report namespace key and the
            // PdfFontName key.
            return tbConnection.GetSettings().ReadString(SettingsThema, SettingsKeyPdfFontName, Dependency.CurrentUser);
        }

        internal static void SavePdfFontNameToUserSettings(string pdfFontName)
        {
            if (tbConnection is null)
            {
                throw new InvalidOperationException("tbConnection");
            }

            if (!(tbConnection is TBConnection))
            {
                throw new InvalidOperationException("The connection is not of type Autodesk.Map.IM.Data.TBConnection!");
            }

            tbConnection.GetSettings().Write(SettingsThema, SettingsKeyPdfFontName, Dependency.CurrentUser, pdfFontName);
        }

        /// <summary>
        /// Reads every row of TB_RPT_REPORT into KeyValueItems with the id as Key and the caption
        /// as Value, then sorts them by caption using culture-aware string comparison.
        /// </summary>
        internal static IList<KeyValueItem> GetSortedReportCaptions(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            var reader = new RecordReader(connection);
            var reportCaptions = new List<KeyValueItem>();

            try
            {
                reader.Open(string.Format("select id, caption from {0}", "TB_RPT_REPORT"));

                while (reader.Read() == true)
                {
                    reportCaptions.Add(new KeyValueItem(reader.StrValue(0), reader.StrValue(1)));
                }

                reportCaptions.Sort((reportItem1, reportItem2) => reportItem1.Value.CompareTo(reportItem2.Value));

            }
            catch (System.Exception ex)
            {
                // If the handler shows a message instead of rethrowing, the method returns the
                // rows read before the error, possibly unsorted or empty.
                ReportExceptionHandler(ex);
            }
            finally
            {
                // Closes the reader whether the read succeeded, failed or was rethrown.
                reader.Close();
            }
            return reportCaptions;
        }
        #endregion

    }

}
