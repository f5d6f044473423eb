/*
 * Keeps a list of cached sheets keyed by file name and sheet name. GetSheet returns a match only
 * while its file's write time is unchanged, and drops a stale match; the caller then creates a
 * fresh entry with AddSheet.
 */
using System.Collections.Generic;

namespace iLogic
{
    /// <summary>
    /// A cache for excel seadsheets
    /// </summary>
    public class GoExcelCache
    {
        internal GoExcelSheetCache GetSheet(
            string fileName, string sheetName)
        {
            foreach (GoExcelSheetCache sheetCache in m_sheets)
            {
                if (sheetCache.FileName == fileName
                    && sheetCache.SheetName == sheetName)
                {
                    if (sheetCache.IsUpToDate())
                    {
                        return sheetCache;
                    }
                    else
                    {
                        // Returning right after Remove is required, because advancing a List
                        // enumerator after the list has changed throws.
                        m_sheets.Remove(sheetCache);
                        return null;
                    }
                }
            }

            return null;
        }

        internal GoExcelSheetCache AddSheet(
            string fileName, string sheetName)
        {
            GoExcelSheetCache newSheet
                = new GoExcelSheetCache(fileName, sheetName);
            // There is no duplicate check, and GetSheet returns the first match in the list.
            m_sheets.Add(newSheet);
            return newSheet;
        }

        public void Clear()
        {
            foreach (GoExcelSheetCache sheetCache in m_sheets)
            {
                sheetCache.Clear();
            }

            m_sheets.Clear();
        }

        readonly List<GoExcelSheetCache> m_sheets
            = new List<GoExcelSheetCache>();
    }
}
