/*
 * Represents a rectangular block of cells on an LiCalcWorksheet, stored with zero-based corners,
 * and reads or writes it through Value2, converting to the one-based coordinates the worksheet
 * methods take.
 */
namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class LiCalcRange : IExcelRange
    {
        private readonly LiCalcWorksheet _worksheet;
        private readonly int _startRow;
        private readonly int _startCol;
        private readonly int _endRow;
        private readonly int _endCol;

        internal LiCalcRange(LiCalcWorksheet worksheet, int startRow, int startCol, int endRow, int endCol)
        {
            _worksheet = worksheet;
            _startRow = startRow;
            _startCol = startCol;
            _endRow = endRow;
            _endCol = endCol;
        }

        public object Value2
        {
            get
            {
                // A block whose end is at or before its start in both directions is a single cell
                // and yields a scalar; anything larger goes through the range methods. Example:
                // corners (2,3)-(2,3) read cell (3,4), while (0,0)-(1,2) read rows 1 to 2 and
                // columns 1 to 3.
                if (_endRow <= _startRow && _endCol <= _startCol)
                {
                    return _worksheet.GetCellValue(_startRow + 1, _startCol + 1);
                }

                return _worksheet.GetRangeValues(_startRow + 1, _startCol + 1, _endRow + 1, _endCol + 1);
            }
            set
            {
                if (_endRow <= _startRow && _endCol <= _startCol)
                {
                    _worksheet.SetCellValue(_startRow + 1, _startCol + 1, value);
                }
                else
                {
                    // Multi-cell writes first convert the value to a two-dimensional object array.
                    _worksheet.SetRangeValues(_startRow + 1, _startCol + 1, _endRow + 1, _endCol + 1, NonComUtils.ConvertToObjectArray(value));
                }
            }
        }
    }
}
