/*
 * Implements IExcelApplication on a native LCalcClient handle obtained at construction. Open turns
 * a file into an LiCalcWorkbook and remembers it as ActiveWorkbook. Quit releases the handle,
 * after which Open throws.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class LiCalcApplication : IExcelApplication
    {
        private nint _appHandle = IntPtr.Zero;
        private IExcelWorkbook _activeWorkbook;

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern nint LCalcGetApplication();

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern nint LCalcOpenFile(nint appHandle, string filename);

        [DllImport("LCalcClient.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void LCalcQuit(nint appHandle);

        internal LiCalcApplication()
        {
            _appHandle = LCalcGetApplication();
        }

        public IExcelWorkbook ActiveWorkbook
        {
            get
            {
                return _activeWorkbook;
            }
        }

        public bool DisplayAlerts { get; set; }

        /// <summary>
        /// Fixed value; the native side is not asked for a language.
        /// </summary>
        public int LanguageID
        {
            get
            {
                return 1033;
            }
        }

        /// <summary>
        /// A zero application handle means construction got none or Quit has already run, so
        /// opening is refused with InvalidOperationException. A zero workbook handle from the
        /// native open is reported with the sheet-not-found message.
        /// </summary>
        public IExcelWorkbook Open(string fileName)
        {
            if (_appHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            var ptr = LCalcOpenFile(_appHandle, fileName);
            if (ptr == IntPtr.Zero)
            {
                throw new ArgumentException(ExceptionMsgs.ExcelSheetNotFound);
            }

            _activeWorkbook = new LiCalcWorkbook(ptr, fileName);
            return _activeWorkbook;
        }

        /// <summary>
        /// Safe to call twice: the handle is zeroed after the native quit, so a second call skips
        /// it.
        /// </summary>
        public void Quit()
        {
            if (_appHandle != IntPtr.Zero)
            {
                LCalcQuit(_appHandle);
                _appHandle = IntPtr.Zero;
            }
        }
    }
}
