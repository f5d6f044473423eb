using Autodesk.iLogic.Core.Resources;
using System;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Public methods take one-based rows and columns, as COM does, and convert them to LibXL's
    /// zero-based form.
    /// </summary>
    internal class LibXLWorksheet : IExcelWorksheet
    {
        private readonly libxl.Book _book;

        internal LibXLWorksheet(libxl.Sheet sheet, libxl.Book book, IExcelWorkbook parent)
        {
            Sheet = sheet;
            _book = book;
            Parent = parent;
        }

        internal libxl.Sheet Sheet { get; }

        public IExcelWorkbook Parent { get; }

        public IExcelApplication Application
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Blank and empty cells both return null. Errors return the COM numeric code as an int, so
        /// callers see the same value from either engine.
        /// </summary>
        public object GetCellValue(int row, int col)
        {
            // subtract 1 so we use zero-based indexes internally
            row = row - 1;
            col = col - 1;

            var type = Sheet.cellType(row, col);
            switch (type)
            {
                case libxl.CellType.CELLTYPE_BLANK:
                    return null;
                case libxl.CellType.CELLTYPE_BOOLEAN:
                    return Sheet.readBool(row, col);
                case libxl.CellType.CELLTYPE_EMPTY:
                    // for empty types, return null -- treated as "---" in the spreadsheet.
                    return null;
                case libxl.CellType.CELLTYPE_ERROR:
                    // NOTE: LibXL library does not have an enum value for all these excel errors
                    var errorValue = Sheet.readError(row, col);
                    // Codes above int.MaxValue wrap to negative here, matching the signed values
                    // that COM hands back.
                    return (int)ConvertErrorCode(errorValue);
                case libxl.CellType.CELLTYPE_NUMBER:
                    return Sheet.readNum(row, col);
                case libxl.CellType.CELLTYPE_STRING:
                    return Sheet.readStr(row, col);
                default:
                    // The message reports the one-based position to match what the caller passed.
                    throw new ArgumentException(string.Format(ExceptionMsgs.LibXLCannotReadCell, row + 1, col + 1, type));
            }
        }

        /// <summary>
        /// Null and empty strings clear the cell. DateTime is stored as an OLE Automation date
        /// number. Other numeric types are converted to double. A value that cannot be converted is
        /// silently not written.
        /// </summary>
        internal void SetCellValue(int row, int col, object value)
        {
            // subtract 1 so we use zero-based indexes internally
            row = row - 1;
            col = col - 1;

            if (value == null)
            {
                // blank is the only way to clear
                WriteBlank(row, col);
                return;
            }

            if (value is string)
            {
                var strValue = (string)value;
                if (string.IsNullOrEmpty(strValue))
                {
                    // blank is the only way to clear
                    WriteBlank(row, col);
                    return;
                }

                Sheet.writeStr(row, col, strValue);
                return;
            }

            if (value is bool)
            {
                Sheet.writeBool(row, col, (bool)value);
                return;
            }

            if (value is DateTime)
            {
                // Example: midnight, 1 January 1900 converts to 2.0.
                Sheet.writeNum(row, col, ((DateTime)value).ToOADate());
                return;
            }

            if (value is double)
            {
                Sheet.writeNum(row, col, (double)value);
                return;
            }

            // in case it's a numeric type other than double, like a decimal or an int, try convert it
            object convertedValue;
           try
            {
                convertedValue = Convert.ChangeType(value, typeof(double));
            }
            catch
            {
                convertedValue = null;
            }

            if (convertedValue != null)
            {
                Sheet.writeNum(row, col, (double)convertedValue);
                return;
            }
        }

        public IExcelRange GetRange(string address)
        {
            return new LibXLRange(this, address);
        }

        /// <summary>
        /// Only sheet-level lookup is supported; the workbook scope always returns null.
        /// </summary>
        public IExcelRange GetNamedRange(string name, NamedRangeScope scope)
        {
            // using global range would find the lowest ranges too (like on a specific sheet)
            // but we can only ask about sheet-level, so the versions behave equally.
            if (scope == NamedRangeScope.Worksheet)
            {
                int startRow = 0, endRow = 0, startCol = 0, endCol = 0;
                // The returned coordinates are zero-based, which is what the LibXLRange
                // constructor expects.
                var result = Sheet.getNamedRange(name, ref startRow, ref endRow, ref startCol, ref endCol, -1);
                if (result)
                {
                    return new LibXLRange(this, startRow, startCol, endRow, endCol);
                }
            }

            return null;
        }

        /// <summary>
        /// Arguments are one-based and inclusive. Example: 1,1 to 2,3 gives a 2x3 array indexed
        /// from 0.
        /// </summary>
        public object[,] GetRangeValues(int startRow, int startCol, int endRow, int endCol)
        {
            var rows = endRow - startRow + 1;
            var cols = endCol - startCol + 1;
            var values = new object[rows, cols];
            for (int r = startRow; r <= endRow; r++)
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    values[r - startRow, c - startCol] = GetCellValue(r, c);
                }
            }

            return values;
        }

        /// <summary>
        /// Only the out values carry information; the return value is always 0.
        /// </summary>
        public int RealLastCell(out int lastRow, out int lastCol)
        {
            // leaving this off the interface since only used in ExportToCSV we don't need to keep supporting in LibXL.
            lastRow = Sheet.lastRow();
            lastCol = Sheet.lastCol();

            // Does not appear to be a `readonly` file feature available to implement this in LibXL.
            return 0;
        }

        public int RealLastRow
        {
            get
            {
                return this.Sheet.lastRow();
            }
        }

        /// <summary>
        /// The array's bounds may start at any index, for example 1 in arrays from COM, so
        /// positions are taken relative to its lower bounds. Its dimensions must match the target
        /// exactly.
        /// </summary>
        internal void SetRangeValues(int startRow, int startCol, int endRow, int endCol, object[,] values)
        {
            // append the desired row/col offset to the values to get the full range
            var rowLowerBound = values.GetLowerBound(0);
            var rowUpperBound = values.GetUpperBound(0);
            var colLowerBound = values.GetLowerBound(1);
            var colUpperBound = values.GetUpperBound(1);
            if (endRow - startRow != rowUpperBound - rowLowerBound)
            {
                throw new ArgumentException("Row count mismatch");
            }
            if (endCol - startCol != colUpperBound - colLowerBound)
            {
                throw new ArgumentException("Column count mismatch");
            }

            for (var r = rowLowerBound; r <= rowUpperBound; r++)
            {
                for (var c = colLowerBound; c <= colUpperBound; c++)
                {
                    SetCellValue(startRow + r - rowLowerBound, startCol + c - colLowerBound, values[r, c]);
                }
            }
        }

        /// <summary>
        /// Keeps the cell's existing format while clearing its content.
        /// </summary>
        private void WriteBlank(int row, int col)
        {
            // LibXL doesn't offer "clear cell", we must assign a format to use.
            var localFormat = Sheet.cellFormat(row, col);
            _ = Sheet.writeBlank(row, col, localFormat);
        }

        // Microsoft's COM API interop uses an uint to represent the excel error,
        // but LibXL uses an enum. Convert it back to the COM value here before returning it.
        // https://msdn.microsoft.com/en-us/vba/excel-vba/articles/worksheetfunction-error-type
        // https://support.microsoft.com/en-us/kb/146076
        // not all of these codes have a corresponding "ErrorType" value in LibXL, so returning raw int here instead.
        private uint ConvertErrorCode(libxl.ErrorType code)
        {
            switch (code)
            {
                case libxl.ErrorType.ERRORTYPE_DIV_0: return 2148141015;
                case libxl.ErrorType.ERRORTYPE_NA: return 2148141050;
                case libxl.ErrorType.ERRORTYPE_NAME: return 2148141037;
                case libxl.ErrorType.ERRORTYPE_NULL: return 2148141008;
                case libxl.ErrorType.ERRORTYPE_NUM: return 2148141044;
                case libxl.ErrorType.ERRORTYPE_REF: return 2148141031;
                case libxl.ErrorType.ERRORTYPE_VALUE: return 2148141023;
                default: return (uint)code;
            }
        }
    }
}
