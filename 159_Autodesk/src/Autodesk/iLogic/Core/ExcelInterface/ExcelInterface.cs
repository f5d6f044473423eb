namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Records why the spreadsheet engine in use was selected. Only UserOption reflects a user
    /// choice; the others come from installation or licensing state.
    /// </summary>
    internal enum ReasonForEngine
    {
        UserOption,
        ExcelNotInstalled,
        LibXLDisabled, // for some Excel formats: .xlsx, .xlsm, Libxl says it's not licensed
                       // but .xls format is still licensed
        iLogicLibXLDisabled // for all file formats, license still works, but iLogic disables it
    };

    internal enum NamedRangeScope
    {
        /// <summary>
        /// A workbook-scoped name is visible from every sheet. A worksheet-scoped name belongs to
        /// one sheet, so the same name may exist on several sheets.
        /// </summary>
        Workbook,
        Worksheet
    };

    // Minimal abstract interface to access Excel files
    interface IExcelApplication
    {
        IExcelWorkbook Open(string fileName);
        IExcelWorkbook ActiveWorkbook { get; }
        bool DisplayAlerts { get; set; }
        int LanguageID { get; }
        void Quit();
    }

    interface IExcelWorkbook
    {
        IExcelWorksheet GetWorksheet(object index);
        void Save();
        void Close();
    }

    interface IExcelWorksheet
    {
        object GetCellValue(int row, int col);

        int RealLastCell(out int lastRow, out int lastCol);

        int RealLastRow { get; }
        IExcelWorkbook Parent { get; }
        IExcelApplication Application { get; }
        IExcelRange GetRange(string address);
        IExcelRange GetNamedRange(string name, NamedRangeScope scope);

        object[,] GetRangeValues(int startRow, int startCol, int endRow, int endCol);
    }

    interface IExcelRange
    {
        object Value2 { get; set; }
    }
}
