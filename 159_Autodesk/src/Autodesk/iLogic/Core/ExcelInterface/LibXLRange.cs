namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Range over LibXL's zero-based coordinates. Value2 converts them to the one-based indexes
    /// that the worksheet methods expect.
    /// </summary>
    internal class LibXLRange : IExcelRange
    {
        private readonly LibXLWorksheet _worksheet;
        private readonly int _row;
        private readonly int _col;
        private readonly int _endRow;
        private readonly int _endCol;

        // Range(Address) constructor
        internal LibXLRange(LibXLWorksheet worksheet, string address)
        {
            _worksheet = worksheet;
            _row = 0;
            _col = 0;
            // A defined name is tried first; only when that fails is the text parsed as an
            // A1-style address.
            if (worksheet.Sheet.getNamedRange(address, ref _row, ref _endRow, ref _col, ref _endCol))
            {
                // we got it directly
                return;
            }

            // convert it
            worksheet.Sheet.addrToRowCol(address, ref _row, ref _col);

            // if there's a colon in the address, this was a range.
            // we should parse out the second half and assign it to our end point.
            var colon = address.IndexOf(':');
            if (colon != -1)
            {
                // Example: for "A1:C3" this yields "C3" as the bottom-right corner.
                var bottomRight = address.Remove(0, colon + 1);
                worksheet.Sheet.addrToRowCol(bottomRight, ref _endRow, ref _endCol);
            }
        }

        // Range(Cell(X,Y), Cell(X,Y)) constructor
        internal LibXLRange(LibXLWorksheet worksheet, int startRow, int startCol, int endRow, int endCol)
        {
            _worksheet = worksheet;
            _row = startRow;
            _col = startCol;
            _endRow = endRow;
            _endCol = endCol;
        }

        public object Value2
        {
            get
            {
                // End not past the start in either direction means a single cell, which is read as
                // a scalar rather than as an array.
                if (_endRow <= _row && _endCol <= _col)
                {
                    return _worksheet.GetCellValue(_row + 1, _col + 1);
                }

                return _worksheet.GetRangeValues(_row + 1, _col + 1, _endRow + 1, _endCol + 1);
            }
            set
            {
                if (_endRow <= _row && _endCol <= _col)
                {
                    _worksheet.SetCellValue(_row + 1, _col + 1, value);
                }
                else
                {
                    // In COM, single and multi-cell ranges behave different with settings the Value property.
                    // A single cell will receive the value directly, a multi-cell range expects an array.
                    // Enforce this behavior in LibXL, too.
                    _worksheet.SetRangeValues(_row + 1, _col + 1, _endRow + 1, _endCol + 1, NonComUtils.ConvertToObjectArray(value));
                }
            }
        }
    }
}
