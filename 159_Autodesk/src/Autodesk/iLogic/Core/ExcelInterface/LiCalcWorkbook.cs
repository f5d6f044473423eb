/*
 * Wraps a native LCalcClient workbook handle and the file name it was opened from. Worksheets are
 * looked up either by one-based index or by a case-insensitive name search. Each lookup builds a
 * new LiCalcWorksheet from the sheet handle, the workbook handle and this object as parent; Save
 * and Close pass the workbook handle to the native library.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class LiCalcWorkbook : IExcelWorkbook
    {
        private readonly nint _wkBookHandle;
        private readonly string _filename;

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int LCalcSave(nint bookHandle);

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcClose(nint bookHandle);

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern nint LCalcGetWorksheet(nint bookHandle, int sheetIdx);

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int LCalcGetSheetCount(nint bookHandle);

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcSheetName(nint sheetHandle, StringBuilder outName, int nBufLen);

        internal LiCalcWorkbook(nint wkBookHandle, string filename)
        {
            _wkBookHandle = wkBookHandle;
            _filename = filename;
        }

        /// <summary>
        /// Any index that is not an int is converted with ToString and treated as a name, so a
        /// boxed long, or a string of digits, searches by name rather than by position.
        /// </summary>
        public IExcelWorksheet GetWorksheet(object index)
        {
            if (!(index is int))
            {
                // if it's not an int, look for a name
                var sheetName = index.ToString();
                // Sheets whose handle is zero are skipped. Each name is read into a 64-character
                // buffer whose capacity is passed as the length limit. If no name matches,
                // ArgumentException carries the name that was sought.
                for (int c = 0, total = LCalcGetSheetCount(_wkBookHandle); c < total; c++)
                {
                    var sheetHandle = LCalcGetWorksheet(_wkBookHandle, c);
                    if (sheetHandle == System.IntPtr.Zero)
                    {
                        continue;
                    }

                    var name = new StringBuilder(64);
                    LCalcSheetName(sheetHandle, name, name.Capacity);
                    if (string.Equals(sheetName, name.ToString(), System.StringComparison.OrdinalIgnoreCase))
                    {
                        return new LiCalcWorksheet(sheetHandle, _wkBookHandle, this);
                    }
                }

                throw new System.ArgumentException(string.Format(Resources.ExceptionMsgs.ExcelSheetNotFound, sheetName));
            }
            else
            {
                // 1-based, so subtract one
                return new LiCalcWorksheet(LCalcGetWorksheet(_wkBookHandle, (int)index - 1), _wkBookHandle, this);
            }
        }

        public void Save()
        {
            LCalcSave(_wkBookHandle);
        }

        public void Close()
        {
            LCalcClose(_wkBookHandle);
        }
    }
}
