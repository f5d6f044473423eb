namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Provides an interface for working with Excel spreadsheets, based on the Excel COM API.
    /// </summary>
    internal class ComWorkbook : IExcelWorkbook
    {
        private readonly Microsoft.Office.Interop.Excel.Workbook _workbook;

        internal ComWorkbook(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            _workbook = workbook;
        }

        internal Microsoft.Office.Interop.Excel.Workbook Workbook => _workbook;

        /// <summary>
        /// The index is passed straight to Sheets, so either a 1-based number or a sheet name
        /// works.
        /// </summary>
        public IExcelWorksheet GetWorksheet(object index) => new ComWorksheet((Microsoft.Office.Interop.Excel.Worksheet)_workbook.Sheets[index], this);

        public void Save()
        {
            _workbook.Save();
        }
        public void Close()
        {
            // False closes without saving, so any changes not saved by Save are discarded.
            _workbook.Close(false);
        }
    }
}
