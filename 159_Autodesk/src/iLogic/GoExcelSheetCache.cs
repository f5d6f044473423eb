/*
 * Holds one worksheet's values in memory so lookups don't go back to the workbook. AddUsedRange
 * reads the whole used range into one array, then builds a map from the text in the title row to
 * 1-based column numbers. UpdateColumns rebuilds that map from the same array for a different
 * title row. GetCell and GetColumnIndex read only these cached values, and IsUpToDate compares the
 * file's current write time with the one taken at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.iLogic.Core.ExcelInterface;

namespace iLogic
{
    /// <summary>
    /// Cache for one sheet
    /// 
    /// It will check if the file has been changed since caching and remove
    /// the sheet from the cache if the file is changed.
    /// </summary>
    internal class GoExcelSheetCache
    {
        public string FileName { get; set; }
        public string SheetName { get; set; }
        public int TitleRow { get; set; }
        readonly Dictionary<string, int> m_columnIndices
            = new Dictionary<string, int>();

        DateTime m_fileTimeStamp;
        int m_maxRows;
        int m_lastCol;

        object[,] m_valArray;
        int m_valArrayMinRow;
        int m_valArrayMaxRow;
        int m_valArrayMinCol;
        int m_valArrayMaxCol;

        public GoExcelSheetCache(string fileName, string sheetName)
        {
            FileName = fileName;
            SheetName = sheetName;
            TitleRow = 1;
            m_maxRows = -1;

            int iErr;
            // The time is taken when the entry is created, not when data is loaded. The error code
            // is ignored, and on an exception the current time is stored instead.
            m_fileTimeStamp = GetFileModTime(FileName, out iErr);
        }

        public int MaxRows
        {
            get { return m_maxRows; }
        }

        public bool IsUpToDate()
        {
            int iErr;
            var fileTimeStamp = GetFileModTime(FileName, out iErr);
            return (fileTimeStamp == m_fileTimeStamp);
        }

        /// <summary>
        /// With MinValue stored, IsUpToDate reports false afterwards for any file time other than
        /// MinValue.
        /// </summary>
        public void Clear()
        {
            m_columnIndices.Clear();
            m_valArray = null;
            m_fileTimeStamp = DateTime.MinValue;
        }

        internal int AddUsedRange(IExcelWorksheet sheet, int titleRow)
        {
            TitleRow = titleRow;

            // Clear previous if any
            m_lastCol = 0;

            // Get row and column count of the sheet
            int lastRow;
            int iErr = sheet.RealLastCell(out lastRow, out m_lastCol);
            if (iErr != 0)
            {
                return iErr;
            }

            // A sheet whose last cell is A1 is read as A1:B1.
            if (lastRow == 1 && m_lastCol == 1)
            {
                m_lastCol += 1;
            }

            // Get list of all values in this sheet
            // This is a massive speedup
            m_valArray = sheet.GetRangeValues(1, 1, lastRow, m_lastCol);

            // The returned array need not start at index zero, so its bounds are saved and every
            // lookup offsets by them.
            m_valArrayMinRow = m_valArray.GetLowerBound(0);
            m_valArrayMaxRow = m_valArray.GetUpperBound(0);
            m_valArrayMinCol = m_valArray.GetLowerBound(1);
            m_valArrayMaxCol = m_valArray.GetUpperBound(1);

            // Save data
            m_maxRows = lastRow;

            AddColumns(m_lastCol);

            return iErr;
        }

        internal void UpdateColumns(int newTitleRow)
        {
            if (newTitleRow == TitleRow)
                return;

            TitleRow = newTitleRow;
            AddColumns(m_lastCol);
        }

        void AddColumns(int lastCol)
        {
            m_columnIndices.Clear();

            if (m_valArray == null)
                return;

            // A title row past the loaded rows leaves the map empty. For example, TitleRow 5 with
            // array rows 1..3 gives 4 > 2.
            if ((TitleRow - 1) > (m_valArrayMaxRow - m_valArrayMinRow))
                return;

            for (var c = 1; c <= lastCol; c++)
            {
                var colName = m_valArray[TitleRow - 1 + m_valArrayMinRow, c - 1 + m_valArrayMinCol];
                if (colName != null)
                {
                    var s = colName.ToString();
                    if (!string.IsNullOrEmpty(s))
                        AddColumn(s, c);
                }
            }
        }

        void AddColumn(string columName, int columnIndex)
        {
            // Repeated header text keeps the rightmost column, and keys are case-sensitive.
            m_columnIndices[columName] = columnIndex;
        }

        public int GetColumnIndex(string columName)
        {
            if (m_columnIndices.ContainsKey(columName))
            {
                return m_columnIndices[columName];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Row and column are 1-based sheet numbers; with lower bounds of 1, cell (1,1) maps to
        /// element [1,1]. Indices outside the loaded range throw.
        /// </summary>
        public object GetCell(int rowIndex, int columnIndex)
        {
            return m_valArray[(rowIndex - 1 + m_valArrayMinRow), (columnIndex - 1 + m_valArrayMinCol)];
        }

        static DateTime GetFileModTime(
            string fileName, out int iErr)
        {
            iErr = 0;
            try
            {
                return System.IO.File.GetLastWriteTime(fileName);
            }
            catch
            {
                iErr = -1;
            }

            return DateTime.Now;
        }
    }
}
