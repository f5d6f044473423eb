namespace Autodesk.iLogic.Core.ExcelInterface
{
    /// <summary>
    /// Provides an interface for working with Excel cells, based on the Excel COM API.
    /// </summary>
    internal class ComRange : IExcelRange
    {
        private readonly Microsoft.Office.Interop.Excel.Range _range;

        internal ComRange(Microsoft.Office.Interop.Excel.Range range)
        {
            _range = range;
        }

        /// <summary>
        /// Value2 gives the raw cell value, without the currency and date conversion applied by
        /// Value.
        /// </summary>
        public object Value2 { get => _range.Value2; set => _range.Value2 = value; }
    }
}
