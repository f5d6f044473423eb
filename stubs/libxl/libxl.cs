// Stand-in for the LibXL spreadsheet library (namespace libxl), which no registry serves: only the
// members that 159's LibXL engine calls, reading and writing the cells of real .xls (BinBook) and
// .xlsx/.xlsm (XmlBook) files by handing on to NPOI. Rows and columns are zero-based, as the
// engine expects. setKey keeps the licence name and key it is handed and checks nothing: the
// engine gets them from the host's native helper, and without them it opens no book.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace libxl
{
    public enum CellType
    {
        CELLTYPE_EMPTY,
        CELLTYPE_NUMBER,
        CELLTYPE_STRING,
        CELLTYPE_BOOLEAN,
        CELLTYPE_BLANK,
        CELLTYPE_ERROR
    }

    /// <summary>
    /// The error values a cell can hold, numbered by the codes the file formats store.
    /// </summary>
    public enum ErrorType
    {
        ERRORTYPE_NULL = 0x00,
        ERRORTYPE_DIV_0 = 0x07,
        ERRORTYPE_VALUE = 0x0F,
        ERRORTYPE_REF = 0x17,
        ERRORTYPE_NAME = 0x1D,
        ERRORTYPE_NUM = 0x24,
        ERRORTYPE_NA = 0x2A
    }

    /// <summary>
    /// A cell's format (its NPOI cell style); null where the cell has none.
    /// </summary>
    public class Format
    {
        internal Format(ICellStyle style)
        {
            Style = style;
        }

        internal ICellStyle Style { get; }
    }

    /// <summary>
    /// A workbook. A new book has no sheets; load replaces it with the file's content.
    /// </summary>
    public abstract class Book
    {
        private IWorkbook _workbook;

        internal IWorkbook Workbook => _workbook ?? (_workbook = Create(null));

        internal string LicenseName { get; private set; }

        internal string LicenseKey { get; private set; }

        protected abstract IWorkbook Create(Stream content);

        public void setKey(string name, string key)
        {
            LicenseName = name;
            LicenseKey = key;
        }

        /// <summary>
        /// Reads the whole file first, so no lock stays on it and save may write it back.
        /// </summary>
        public bool load(string filename)
        {
            using (var content = new MemoryStream(File.ReadAllBytes(filename)))
            {
                _workbook = Create(content);
            }
            return true;
        }

        public bool save(string filename)
        {
            using (var content = new MemoryStream())
            {
                Workbook.Write(content, true);
                File.WriteAllBytes(filename, content.ToArray());
            }
            return true;
        }

        public int sheetCount()
        {
            return Workbook.NumberOfSheets;
        }

        /// <summary>
        /// Null when there is no sheet at that index.
        /// </summary>
        public Sheet getSheet(int index)
        {
            if (index < 0 || index >= Workbook.NumberOfSheets)
            {
                return null;
            }
            return new Sheet(this, Workbook.GetSheetAt(index));
        }
    }

    /// <summary>
    /// A book in the binary format (.xls).
    /// </summary>
    public class BinBook : Book
    {
        protected override IWorkbook Create(Stream content)
        {
            return content == null ? new HSSFWorkbook() : new HSSFWorkbook(content);
        }
    }

    /// <summary>
    /// A book in the XML format (.xlsx, .xlsm).
    /// </summary>
    public class XmlBook : Book
    {
        protected override IWorkbook Create(Stream content)
        {
            return content == null ? new XSSFWorkbook() : new XSSFWorkbook(content);
        }
    }

    public class Sheet
    {
        private readonly Book _book;
        private readonly ISheet _sheet;

        internal Sheet(Book book, ISheet sheet)
        {
            _book = book;
            _sheet = sheet;
        }

        public string name => _sheet.SheetName;

        private ICell GetCell(int row, int col)
        {
            return _sheet.GetRow(row)?.GetCell(col);
        }

        private ICell CreateCell(int row, int col)
        {
            var r = _sheet.GetRow(row) ?? _sheet.CreateRow(row);
            return r.GetCell(col) ?? r.CreateCell(col);
        }

        /// <summary>
        /// A formula cell has the type of its last calculated result. No cell at all is empty; a
        /// cell with a format but no value is blank.
        /// </summary>
        public CellType cellType(int row, int col)
        {
            var cell = GetCell(row, col);
            if (cell == null)
            {
                return CellType.CELLTYPE_EMPTY;
            }
            var type = cell.CellType == NPOI.SS.UserModel.CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case NPOI.SS.UserModel.CellType.Numeric: return CellType.CELLTYPE_NUMBER;
                case NPOI.SS.UserModel.CellType.String: return CellType.CELLTYPE_STRING;
                case NPOI.SS.UserModel.CellType.Boolean: return CellType.CELLTYPE_BOOLEAN;
                case NPOI.SS.UserModel.CellType.Error: return CellType.CELLTYPE_ERROR;
                default: return CellType.CELLTYPE_BLANK;
            }
        }

        public bool readBool(int row, int col)
        {
            return GetCell(row, col)?.BooleanCellValue ?? false;
        }

        public double readNum(int row, int col)
        {
            return GetCell(row, col)?.NumericCellValue ?? 0;
        }

        public string readStr(int row, int col)
        {
            return GetCell(row, col)?.StringCellValue;
        }

        public ErrorType readError(int row, int col)
        {
            return (ErrorType)(GetCell(row, col)?.ErrorCellValue ?? 0);
        }

        public bool writeStr(int row, int col, string value)
        {
            CreateCell(row, col).SetCellValue(value);
            return true;
        }

        public bool writeNum(int row, int col, double value)
        {
            CreateCell(row, col).SetCellValue(value);
            return true;
        }

        public bool writeBool(int row, int col, bool value)
        {
            CreateCell(row, col).SetCellValue(value);
            return true;
        }

        /// <summary>
        /// Clears the cell's value and gives it the format.
        /// </summary>
        public bool writeBlank(int row, int col, Format format)
        {
            var cell = CreateCell(row, col);
            cell.SetBlank();
            if (format?.Style != null)
            {
                cell.CellStyle = format.Style;
            }
            return true;
        }

        public Format cellFormat(int row, int col)
        {
            var cell = GetCell(row, col);
            return cell == null ? null : new Format(cell.CellStyle);
        }

        /// <summary>
        /// The zero-based row after the last row that holds a cell; 0 for an empty sheet.
        /// </summary>
        public int lastRow()
        {
            return _sheet.PhysicalNumberOfRows == 0 ? 0 : _sheet.LastRowNum + 1;
        }

        /// <summary>
        /// The zero-based column after the last column that holds a cell, over all rows.
        /// </summary>
        public int lastCol()
        {
            int last = 0;
            for (var rows = _sheet.GetRowEnumerator(); rows.MoveNext();)
            {
                last = Math.Max(last, (int)((IRow)rows.Current).LastCellNum);
            }
            return last;
        }

        /// <summary>
        /// The zero-based row and column of an A1-style address; of a range "A1:C3", its first
        /// cell.
        /// </summary>
        public void addrToRowCol(string addr, ref int row, ref int col)
        {
            var first = addr.Split(':')[0];
            var reference = new CellReference(first);
            row = reference.Row;
            col = reference.Col;
        }

        /// <summary>
        /// The zero-based corners of a defined name: one scoped to this sheet first, else a
        /// workbook name whose range lies on this sheet. False when there is none.
        /// </summary>
        public bool getNamedRange(string name, ref int rowFirst, ref int rowLast, ref int colFirst, ref int colLast, int scopeId = -1)
        {
            var workbook = _book.Workbook;
            int sheetIndex = workbook.GetSheetIndex(_sheet);
            IName found = null;
            foreach (var candidate in workbook.GetNames(name))
            {
                if (candidate.SheetIndex == sheetIndex)
                {
                    found = candidate;
                    break;
                }
                if (candidate.SheetIndex == -1 && found == null && OnThisSheet(candidate))
                {
                    found = candidate;
                }
            }
            if (found == null || string.IsNullOrEmpty(found.RefersToFormula))
            {
                return false;
            }

            var area = new AreaReference(found.RefersToFormula, workbook.SpreadsheetVersion);
            rowFirst = area.FirstCell.Row;
            colFirst = area.FirstCell.Col;
            rowLast = area.LastCell.Row;
            colLast = area.LastCell.Col;
            return true;
        }

        private bool OnThisSheet(IName definedName)
        {
            string sheetName = definedName.SheetName;
            return string.IsNullOrEmpty(sheetName) || string.Equals(sheetName, _sheet.SheetName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
