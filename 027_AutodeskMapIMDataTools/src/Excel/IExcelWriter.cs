namespace Autodesk.Map.IM.Data.Tools.Excel
{
    /// <summary>
    /// Contract for filling spreadsheet cells one at a time by row and column, with Close ending
    /// the spreadsheet instance.
    /// </summary>
    public interface IExcelWriter
    {
        /// <summary>
        /// This method closes the instance of excel
        /// </summary>
        void Close();
        
        /// <summary>
        /// Writes to the Excel file
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="value"></param>
        void Write(int row, int col, string value);
        
        /// <summary>
        /// Writes to the Excel file
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="value"></param>
        void Write(int row, int col, double value);
        
        /// <summary>
        /// Writes to the Excel file
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="value"></param>
        void Write(int row, int col, int value);

        /// <summary>
        /// Checks the format
        /// </summary>
        /// <param name="col"></param>
        /// <param name="format"></param>
        void Format(int col, string format);
    }
}
