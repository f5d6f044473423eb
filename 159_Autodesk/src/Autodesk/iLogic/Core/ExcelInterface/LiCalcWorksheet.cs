using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Worksheet backed by a native calculation library; the public API takes 1-based row and
    /// column numbers, while every native call here receives 0-based indices.
    /// </summary>
    internal class LiCalcWorksheet : IExcelWorksheet
    {
        private readonly IntPtr _sheetHandle;
        private readonly IntPtr _bookHandle;
        private readonly string _emptyStr;

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int LCalcCellIsNumType(IntPtr sheetHandle, int row, int col);
        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int LCalcCellIsStringType(IntPtr sheetHandle, int row, int col);
        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcGetString(IntPtr sheetHandle, int row, int col, StringBuilder rtnStr, int bufLen);
        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern double LCalcGetNum(IntPtr sheetHandle, int row, int col);
        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcSetString(IntPtr sheetHandle, int row, int col, string s);
        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcSetNum(IntPtr sheetHandle, int row, int col, double dVal);

        #region  range
        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern IntPtr LCalcGetRangeByName(IntPtr sheetHandle, string addr, ref int startRow, ref int startCol, ref int endRow, ref int endCol);

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcGetUsedRange(IntPtr sheetHandle, ref int startRow, ref int startCol, ref int endRow, ref int endCol);
        #endregion

        internal LiCalcWorksheet(IntPtr sheetHandle, IntPtr bookHandle, IExcelWorkbook parent) {
            _sheetHandle = sheetHandle;
            _bookHandle = bookHandle;
            Parent = parent;
        }

        public IExcelWorkbook Parent { get; }
        public IExcelApplication Application => null;

        /// <summary>
        /// <para>via LibXL API: Returns a value from row r and col c. Columns and rows are calculated from 1;
        /// Where:
        /// type==CELLTYPE_STRING, return value can by casted to (const char*)
        /// type==CELLTYPE_NUMBER, return value can by casted to double
        /// type==CELLTYPE_BOOLEAN, return value can by casted to int (true==1,false==0)
        /// type==CELLTYPE_BLANK, return value can by ignored.
        /// </para>
        /// <para>translcted here to get object is not error-compatible with Excel</para>
        /// <para>The caller should cast the object to correct type correctly</para>
        /// </summary>
        /// <returns>
        /// Blank: emptyStr, String: string, Number: double, Bool: double (0=false, 1=true) For faster execution, see doc
        /// https://docs.microsoft.com/en-us/previous-versions/office/developer/office-2003/aa159845(v=office.11)?redirectedfrom=MSDN
        /// </returns>
        public object GetCellValue(int row, int col)
        {
            // Convert from the 1-based interface coordinates to the 0-based native ones; e.g. cell
            // (1,1) becomes (0,0).
            row--;
            col--;
            // The string check comes first, so a cell the library reports as both types is read as
            // text.
            if (LCalcCellIsStringType(_sheetHandle, row, col) == 1)
            {
                // The buffer holds 255 characters, and its capacity is passed as the length the
                // native side may fill, so longer texts come back limited to that size.
                StringBuilder rtnStr = new StringBuilder(255);
                LCalcGetString(_sheetHandle, row, col, rtnStr, rtnStr.Capacity);
                return rtnStr.ToString();
            }
            if (LCalcCellIsNumType(_sheetHandle, row, col) == 1)
            {
                return LCalcGetNum(_sheetHandle, row, col);
            }
            // Any cell that is neither string nor number, such as a blank or boolean cell, returns
            // _emptyStr; _emptyStr is never assigned in this class.
            return _emptyStr;
        }

        /// <summary>
        /// <para>This method is not implemented in interface. It is provides direct value writing into the cell.</para>
        /// <para>If the passed value is null, it will set the cell to empty cell</para>
        /// <para>else it will do implicit conversion or throw an exception if impossible</para>
        /// <para>Note:</para>
        /// <para>numeric => numeric cell</para>
        /// <para>bool => 1 or 0 in numeric cell</para>
        /// <para>DateTime => OLE Automation date in numeric cell</para>
        /// <para>String => string</para>
        /// <para>"" => blank </para>
        /// </summary>
        internal void SetCellValue(int row, int col, object value)
        {
            // Shift to 0-based here, once, because WriteBlank and the native setters all expect
            // 0-based indices.
            row--;
            col--;
            if (value == null)
            {
                WriteBlank(row, col);
                return;
            }
            if (value is string) // string is the most common type, offering for speed
            {
                string valStr = (string)value;
                // An empty string is written as a blank cell rather than as a zero-length string.
                if (string.IsNullOrEmpty(valStr))
                {
                    WriteBlank(row, col);
                    return;
                }
                else
                {
                    LCalcSetString(_sheetHandle, row, col, valStr);
                }
            }
            else if (value is bool)
            {
                // Booleans are stored as numbers, true as 1 and false as 0, matching what
                // GetCellValue returns for a boolean number.
                LCalcSetNum(_sheetHandle, row, col, ((bool)value == true ? 1 : 0));
            }
            else if (value is DateTime)
            {
                // DateTime is stored as an OLE Automation date number; e.g. 1900-01-01 becomes
                // 2.0.
                LCalcSetNum(_sheetHandle, row, col, ((DateTime)value).ToOADate());
            }
            else if (value is double) // most common for Number type
            {
                LCalcSetNum(_sheetHandle, row, col, (Double)value);
            }
            else // some kind of convertible types
            {
                // Remaining types such as int, decimal or float go through Convert.ChangeType; a
                // value that cannot convert surfaces as ArgumentException instead of the original
                // conversion exception.
                object valNum;
                try
                {
                    valNum = Convert.ChangeType(value, typeof(double));
                }
                catch
                {
                    throw new ArgumentException("cannot convert to double");
                }
                if (valNum != null) LCalcSetNum(_sheetHandle, row, col, (Double)valNum);
            }
        }

        #region range APIs
        /// <summary>
        /// <para>The address can be address in A1 format, or a defined name.</para>
        /// <para>Only top left cell address is allowed</para>
        /// </summary>
        public IExcelRange GetRange(string address)
        {
            // The native call fills these as out values; the range is only built when it returns a
            // non-zero handle.
            int startRow = 0, startCol = 0, endRow = 0, endCol = 0;
            // The coordinates reported here are passed to LiCalcRange unchanged, without a base
            // shift.
            if (LCalcGetRangeByName(_sheetHandle, address, ref startRow, ref startCol, ref endRow, ref endCol) != IntPtr.Zero)
                return new LiCalcRange(this, startRow, startCol, endRow, endCol);
            return null;
        }

        /// <summary>
        /// <para>Get a range that is of : Worksheet scope;</para>
        /// <para> or of Workbook scope</para> 
        /// </summary>
        public IExcelRange GetNamedRange(string name, NamedRangeScope scope)
        {
            // only worksheet scope is resolved here
            if (scope == NamedRangeScope.Worksheet) return GetRange(name);
            // Workbook-scope names are not resolved in this class, so they always yield null.
            return null;
        }

        public object[,] GetRangeValues(int startRow, int startCol, int endRow, int endCol)
        {
            // Bounds are inclusive and 1-based; e.g. rows 2..4 and cols 1..3 give a 3x3 array
            // indexed from 0.
            object[,] rtnValues = new object[endRow - startRow + 1, endCol - startCol + 1];
            for (int i = startRow; i <= endRow; i++)
            {
                for (int j = startCol; j <= endCol; j++)
                {
                    // GetCellValue applies the 1-based to 0-based shift, so the loop passes the
                    // caller's coordinates directly.
                    rtnValues[i - startRow, j - startCol] = GetCellValue(i, j);
                }
            }
            return rtnValues;
        }

        public int RealLastCell(out int lastRow, out int lastCol)
        {
            int startRow = 0, startCol = 0, endRow = 0, endCol = 0;
            LCalcGetUsedRange(_sheetHandle, ref startRow, ref startCol, ref endRow, ref endCol);
            
            // Convert the native 0-based end of the used range to 1-based; e.g. endRow 9 gives
            // lastRow 10.
            lastRow = endRow + 1; // LCalcGetUsedRange is 0-based
            lastCol = endCol + 1;
            // The return value is always 0; the results are only in the out parameters.
            return 0;
        }

        public int RealLastRow
        {
            get
            {
                int startRow = 0, startCol = 0, endRow = 0, endCol = 0;
                LCalcGetUsedRange(_sheetHandle, ref startRow, ref startCol, ref endRow, ref endCol);
                return endRow + 1; // 0-based
            }
        }

        /// <summary>
        /// <para>This method is not in interface. It is only used within iLogicCore</para>
        /// <para>It is used to write values of a range. It is used to clear a range and write values</para>
        /// <para>Only implements type of 2D arrays</para>
        /// </summary>
        /// <param name="startRow">start row is 1</param>
        /// <param name="startCol">stsart col is 1</param>
        /// <param name="values">2D arrays of exact dimensions as range (endRow-startRow+1, endCol-startCol+1)</param>

        internal void SetRangeValues(int startRow, int startCol, int endRow, int endCol, object[,] values)
        {
            // Honour the array's own lower bounds, so arrays based at 0 or at 1 both map onto the
            // range.
            int rowStart = values.GetLowerBound(0), rowEnd = values.GetUpperBound(0);
            int colStart = values.GetLowerBound(1), colEnd = values.GetUpperBound(1);
            // Compare extents as differences, so a 1-based array of 3 rows matches rows 5..7.
            if (endRow - startRow != rowEnd - rowStart) throw new ArgumentException("Row count mismatch");
            if (endCol - startCol != colEnd - colStart) throw new ArgumentException("Column count mismatch");
            for (int i = rowStart; i <= rowEnd; i++)
            {
                for (int j = colStart; j <= colEnd; j++)
                {
                    // Each cell goes through SetCellValue, so null and empty strings become blanks
                    // and other values are converted by type.
                    SetCellValue(startRow + i - rowStart, startCol + j - colStart, values[i, j]);
                }
            }
        }
        #endregion

        #region helpers
        // set a cell to blank (empty string)
        private void WriteBlank(int row, int col)
        {
            // Takes 0-based indices, because callers have already shifted them.
            LCalcSetString(_sheetHandle, row, col, _emptyStr);
        }
        #endregion

    } // end class

    internal class NonComUtils
    {
        #region range-related utilities
        /// <summary>
        /// <para>this is similar to XlUtils.ConvertToObjectArray that is used to convert a COM object Range.Value2 to a C# object[,]</para>
        /// <para>However for better performance, I will assume the input o is by default object[1..rows, 1..cols]. </para>
        /// <para>this method only deals with translating object</para>
        /// </summary>
        /// <param name="o">A 2D array possibly post boxed struct types</param>
        internal static object[,] ConvertToObjectArray(object o)
        {
            // An array whose element type derives from ValueType, such as double[,], cannot be
            // cast to object[,], so it is copied element by element with boxing.
            Type srcType = o.GetType();
            Type ArrayType = typeof(System.ValueType);
            if (srcType.IsArray && ArrayType.IsAssignableFrom(srcType.GetElementType()))
            {
                dynamic srcArray = o;
                object[,] newArr = new object[srcArray.GetLength(0), srcArray.GetLength(1)];
                // Array.Copy boxes each element; this requires a two-dimensional source of the
                // same total length.
                Array.Copy(srcArray, newArr, (int)srcArray.Length);
                return newArr;
            }
            // Any other input is cast directly and throws InvalidCastException if it is not
            // object[,].
            return (object[,])o; // assume the input is a COM-returned array
        }

        #endregion

    } // end class utilities
} // end namespace
