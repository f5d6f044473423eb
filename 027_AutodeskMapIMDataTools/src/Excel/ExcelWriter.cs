/*
 * Defines IExcelWriter, which writes by 1-based row and column, and ExcelWriter, which picks an
 * implementation once in its constructor and forwards every call to it. When Excel is registered
 * for COM, ExcelApiWriter buffers the data for Excel to save; otherwise ExcelXLSWriter writes the
 * binary file itself and ignores Format.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Data.Tools.Excel
{
    public interface IExcelWriter
    {
        void Format(int col, string format);
        void Write(int row, int col, string value);
        void Write(int row, int col, double value);
        void Write(int row, int col, int value);
        void Close();
    }

    public class ExcelWriter : IExcelWriter 
    {
        private int mRows;
        private int mCols;
        private string mFilename;
        private IExcelWriter mWriter;

        public ExcelWriter(string filename, int rows, int cols)
        {
            mFilename = filename;
            mRows = rows;
            mCols = cols;

            // The check runs only here, so a writer keeps the implementation chosen at
            // construction for its whole life.
            if (ExcelApiInfo.IsApiAvailable())
            {
                mWriter = new ExcelApiWriter(filename, rows, cols);
            }
            else
            {
                mWriter = new ExcelXLSWriter(filename, rows, cols);
            }    
        }

        #region IExcelWriter Members

        public void Format(int col, string format)
        {
            mWriter.Format(col, format);
        }

        public void Write(int row, int col, string value)
        {
            mWriter.Write(row, col, value);
        }

        public void Write(int row, int col, double value)
        {
            mWriter.Write(row, col, value);
        }

        public void Write(int row, int col, int value)
        {
            mWriter.Write(row, col, value);
        }

        public void Close()
        {
            mWriter.Close();
        }

        #endregion

    }
}
