using System;
using System.Globalization;
using Autodesk.iLogic.Core.Resources;

namespace iLogic
{
    /// <summary>
    /// Linear spreadsheet range. Start and end addresses are given. The end address can be empty
    /// </summary>
    public class GoExcelLinearRange
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="startAddress">Starting address</param>
        /// <param name="endAddress">Ending address. May be null for open ended ranges</param>
        public GoExcelLinearRange(string startAddress, string endAddress)
        {
            m_startAddress = startAddress.ToUpperInvariant();
            if (string.IsNullOrEmpty(endAddress))
            {
                m_endAddress = string.Empty;
            }
            else
            {
                m_endAddress = endAddress.ToUpperInvariant();
            }

            ParseAddress(m_startAddress, ref m_startCol, ref m_startRow);
            ParseAddress(m_endAddress, ref m_endCol, ref m_endRow);
            m_isHorizontal = m_startRow == m_endRow;

            if (!m_isHorizontal)
            {
                m_endCol = m_startCol;
            }

            // Determine if end cell is in the wrong direction
            bool endIsBeforeStart = false;
            if (!m_isHorizontal && !IsOpenEnded() && (m_endRow < m_startRow))
            {
                endIsBeforeStart = true;
            }

            int startColNum = ColumnNameToNumber(m_startCol);
            if (m_isHorizontal)
            {
                m_endColNum = ColumnNameToNumber(m_endCol);
                endIsBeforeStart = (m_endColNum < startColNum);
            }
            else
            {
                m_endColNum = startColNum;
            }

            // Reinitialize
            Reset();
            if (endIsBeforeStart == true)
            {
                throw new System.ArgumentException(string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ExceptionMsgs.EndCellIsBeforeTheStartCell,
                    "GoExcel", endAddress, startAddress));
            }
        }

        /// <summary>
        /// Check if the range is open ended
        /// </summary>
        /// <returns>True if the range is open ended. False otherwise.</returns>
        public bool IsOpenEnded()
        {
            return string.IsNullOrEmpty(m_endAddress);
        }

        /// <summary>
        /// Row number of the start cell in the range
        /// </summary>
        public int StartRow
        {
            get { return m_startRow; }
        }

        /// <summary>
        /// Column number of the start cell in the range
        /// </summary>
        public int StartColumn
        {
            get
            {
                return ColumnNameToNumber(m_startCol);
            }
        }

        /// <summary>
        /// Row number of the end cell in the range
        /// </summary>
        public int EndRow
        {
            get { return m_endRow; }
        }

        /// <summary>
        /// Column number of the end cell in the range
        /// </summary>
        public int EndColumn
        {
            get { return m_endColNum; }
        }

        /// <summary>
        /// Check if the range has exactly one cell - the start cell
        /// </summary>
        /// <returns>True if the range has only one cell. False otherwise.</returns>
        public bool IsSingleCell
        {
            get
            {
                return (string.Equals(m_startAddress, m_endAddress));
            }
        }
        
        /// <summary>
        /// Initialize iteration on the range
        /// </summary>
        public void Reset()
        {
            m_curCol = m_startCol;
            m_curRow = m_startRow;
            m_atEnd = false;
            if (m_isHorizontal)
            {
                m_curColNum = ColumnNameToNumber(m_curCol);
            }
        }

        /// <summary>
        /// Get next cell address in iteration
        /// </summary>
        /// <returns>Cell address</returns>
        public string NextAddress()
        {
            if (m_atEnd)
            {
                return string.Empty;
            }

            string nxtAddress = m_curCol + Convert.ToString(m_curRow);
            
            // Check if we are at the end. AT end these variables return true:
            //      m_atEnd
            m_atEnd = (m_curCol == m_endCol) && (m_endRow > 0)
                    && (!(m_curRow < m_endRow));

            // Move to next cell for next iteration
            if (!m_isHorizontal)
            {
                m_curRow++;
                return nxtAddress;
            }

            m_curColNum ++;
            m_curCol = ColumnNumberToName(m_curColNum);
            return nxtAddress;
        }

        /// <summary>
        /// Convert from excel column name to column number
        /// </summary>
        /// <param name="colName">A -> Z</param>
        /// <returns></returns>
        public static int ColumnNameToNumber(string colName)
        {
            if (string.IsNullOrEmpty(colName))
            {
                return 0;
            }

            int accVal;
            
            // 65 = 'A'
            accVal = colName[0] - 64;
            
            // Populate the remaining chars
            for (int i = 1; i < colName.Length; i ++)
            {
                // 65 = 'A'
                int radix = colName[i] - 64;
                
                // 26 is count of A..Z
                accVal = accVal * 26 + radix;
            }
            
            return accVal;
        }

        static public string ColumnNumberToName(int colNum)
        {
            string colName = string.Empty;
            // Zero is not a valid column number for excel in this definition
            // There could be different excel definition where A=0, B =1 etc
            if (colNum < 1)
            {
                return colName;
            }

            int curCol = colNum;
            do 
            {
                byte radix = Convert.ToByte((curCol - 1) % 26);
                colName = Convert.ToChar(radix + 65) + colName;
                curCol = (curCol - radix)/26;
            } while (curCol > 0);

            return colName;
        }

        /// <summary>
        /// Parses the cell address such as A1 into a column name and the row number
        /// </summary>
        /// <param name="cellAddress">Cell address such as A1</param>
        /// <param name="colName">Column name part of A1. Output</param>
        /// <param name="rowNum">Row part of A1. Output</param>
        public static void ParseAddress(string cellAddress,
            ref string colName, ref int rowNum)
        {
            if (string.IsNullOrEmpty(cellAddress))
            {
                colName = string.Empty;
                rowNum = 0;
                return;
            }
            
            char curChar = '\0';
            System.Boolean isLetter = true;
            colName = string.Empty;
            string rowName = string.Empty;
            rowNum = 0;
            // Collect all the letters before numbers
            for (int i = 0; i <= cellAddress.Length - 1; i++)
            {
                curChar = cellAddress[i];
                
                // Check if we are still in the letter region
                if (!char.IsLetter(curChar))
                {
                    isLetter = false;
                }

                // Append to an array for further processing
                if (isLetter)
                {
                    colName += Convert.ToString(curChar);
                }
                else
                {
                    rowName = rowName + Convert.ToString(curChar);
                }
            }
            
            // Now convert from string to int                
            rowNum = Int32.Parse(rowName);
        }

        readonly string m_startAddress;  // A1
        readonly string m_endAddress;  // B2
        readonly string m_startCol;  // A
        readonly int m_startRow;  // 1
        readonly string m_endCol;  // B
        readonly int m_endRow;  // 2
        readonly int m_endColNum;

        readonly bool m_isHorizontal;  // true if moving horizontally from left to right

        // iteration variables
        string m_curCol;  // current column letter
        int m_curColNum;  // current column number
        int m_curRow; // current row number
        bool m_atEnd;
    }
}
