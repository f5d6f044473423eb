/*
 * Collects cell values and column formats in memory and passes them, with the file name, to
 * ExcelHelper.Close along with a newly started Excel instance; nothing is written before Close.
 * Failures in Close are shown in a message box instead of being thrown.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data.Tools.My.Resources;
using Autodesk.Map.IM.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools.Excel
{
    using Exception = System.Exception;
    public class ExcelApiWriter : IExcelWriter
    {
        /// <summary>
        /// Values sit at 0-based [row - 1, col - 1] in an array one larger than needed in each
        /// dimension. For example, rows 3 and cols 2 give a 4 by 3 array, and cell (3, 2) lands at
        /// [2, 1]; row 0 throws.
        /// </summary>
        private object[,] mData;
        private int mRows;
        private int mCols;
        private string mFilename;
        /// <summary>
        /// Maps a column number to a format string. Format uses Hashtable.Add, so setting the same
        /// column twice throws ArgumentException.
        /// </summary>
        private Hashtable mColumnFormat = new Hashtable();
        public ExcelApiWriter(string filename, int rows, int cols)
        {
            mFilename = filename;
            mRows = rows;
            mCols = cols;
            mData = new object[rows + 1, cols + 1];
        }
        public void Close()
        {
            try
            {
                ExcelHelper.Close(RuntimeHelpers.GetObjectValue(Interaction.CreateObject("excel.application", "")), mCols, mRows, mColumnFormat, RuntimeHelpers.GetObjectValue(mData), mFilename);
            }
            catch (Exception exception1)
            {
                ProjectData.SetProjectError(exception1);
                Exception exception = exception1;
                // Both texts are upper-cased, so the test ignores case. A match appends the
                // InstallMultiPack resource to the Err description that SetProjectError filled in.
                string errorMessage = exception.Message.ToUpper();

                if (Strings.InStr(errorMessage, "Old format or invalid type library".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary) > 0 |
                    Strings.InStr(errorMessage, "Altes Format".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                {
                    Interaction.MsgBox(Information.Err().Description + "\r\n" + Resources.InstallMultiPack, MsgBoxStyle.ApplicationModal, null);
                }
                else
                {
                    Interaction.MsgBox(Information.Err().Description, MsgBoxStyle.ApplicationModal, null);
                }
                ProjectData.ClearProjectError(); // needed, otherwise crashes
            }
        }

        public void Format(int col, string format)
        {
            mColumnFormat.Add(col, format);
        }

        public void Write(int row, int col, string value)
        {
            mData[checked(row - 1), checked(col - 1)] = value;
        }

        public void Write(int row, int col, double value)
        {
            mData[checked(row - 1), checked(col - 1)] = value;
        }

        public void Write(int row, int col, int value)
        {
            mData[checked(row - 1), checked(col - 1)] = value;
        }
    }
}
