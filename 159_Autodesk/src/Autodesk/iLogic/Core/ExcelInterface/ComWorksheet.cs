using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// A worksheet of a workbook opened in the spreadsheet program (COM engine). Rows and columns
    /// are 1-based, as in the program.
    /// </summary>
    internal class ComWorksheet : IExcelWorksheet
    {
        private readonly Excel.Worksheet _sheet;

        internal ComWorksheet(Excel.Worksheet sheet, IExcelWorkbook parent)
        {
            _sheet = sheet;
            Parent = parent;
        }

        public IExcelWorkbook Parent { get; }

        public IExcelApplication Application => new ComApplication(_sheet.Application);

        /// <summary>
        /// A blank cell gives an empty string, as with the other engines.
        /// </summary>
        public object GetCellValue(int row, int col)
        {
            var cell = (Excel.Range)_sheet.Cells[row, col];
            return cell.Value2 ?? string.Empty;
        }

        public int RealLastCell(out int lastRow, out int lastCol)
        {
            Excel.Range used = _sheet.UsedRange;
            lastRow = used.Row + used.Rows.Count - 1;
            lastCol = used.Column + used.Columns.Count - 1;
            return 0;
        }

        public int RealLastRow
        {
            get
            {
                RealLastCell(out int lastRow, out _);
                return lastRow;
            }
        }

        public IExcelRange GetRange(string address)
        {
            return new ComRange(_sheet.get_Range(address));
        }

        /// <summary>
        /// Null when the workbook or sheet has no name like that.
        /// </summary>
        public IExcelRange GetNamedRange(string name, NamedRangeScope scope)
        {
            Excel.Names names = scope == NamedRangeScope.Worksheet ? _sheet.Names : ((Excel.Workbook)_sheet.Parent).Names;
            foreach (Excel.Name candidate in names)
            {
                if (string.Equals(candidate.Name, name, StringComparison.OrdinalIgnoreCase)
                    || candidate.Name.EndsWith("!" + name, StringComparison.OrdinalIgnoreCase))
                    return new ComRange(candidate.RefersToRange);
            }
            return null;
        }

        /// <summary>
        /// The values of the block as an array based at 0, like the other engines give it.
        /// </summary>
        public object[,] GetRangeValues(int startRow, int startCol, int endRow, int endCol)
        {
            var block = _sheet.get_Range(_sheet.Cells[startRow, startCol], _sheet.Cells[endRow, endCol]);
            object values = block.Value2;
            var result = new object[endRow - startRow + 1, endCol - startCol + 1];
            if (values is Array array)
            {
                int rowBase = array.GetLowerBound(0), colBase = array.GetLowerBound(1);
                for (int i = 0; i < result.GetLength(0); i++)
                    for (int j = 0; j < result.GetLength(1); j++)
                        result[i, j] = array.GetValue(rowBase + i, colBase + j);
            }
            else
            {
                result[0, 0] = values;
            }
            return result;
        }
    }
}
