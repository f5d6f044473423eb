/*
 * Implements IExcelApplication on the LibXL library, opening each file as a new LibXL book. The
 * book type follows the file extension, and the book is given two strings that are fetched once
 * from UTxShared and cached for the process. An existing file is then loaded, and the result is
 * wrapped in a LibXLWorkbook that becomes ActiveWorkbook. No process is involved, so Quit has
 * nothing to release.
 */
using Autodesk.iLogic.Core.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class LibXLApplication : IExcelApplication
    {
        private IExcelWorkbook _activeWorkbook;
        private static List<string> _configValues;

        [DllImport("UTxShared.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint UTxSharedLibXLSecurity(IntPtr p, uint n, uint t, StringBuilder lpName, uint nNameLen, StringBuilder lpNumber, uint nNumberLen);


        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetCurrentThreadId();

        public IExcelWorkbook ActiveWorkbook
        {
            get
            {
                return _activeWorkbook;
            }
        }

        public bool DisplayAlerts { get; set; }

        public int LanguageID
        {
            get
            {
                return 1033;
            }
        }

        /// <summary>
        /// Only .xlsx and .xlsm, compared case-insensitively, select the XML book; every other
        /// extension, and a name without one, uses the binary book. Example: Data.XLSM gives
        /// XmlBook, while Data.xls and Data give BinBook.
        /// </summary>
        public IExcelWorkbook Open(string fileName)
        {
            bool isBinFormat = true;
            string ext = Path.GetExtension(fileName);
            if (!string.IsNullOrEmpty(ext))
            {
                if (ext.ToLower() == ".xlsx" || ext.ToLower() == ".xlsm")
                {
                    isBinFormat = false;
                }
            }

            libxl.Book book;
            if (isBinFormat)
            {
                book = new libxl.BinBook();
            }
            else
            {
                book = new libxl.XmlBook();
            }

            // Any failure while fetching or applying the configuration is replaced by
            // InvalidOperationException with an initialisation message.
            try
            {
                var config = GetConfiguration();
                book.setKey(config[0], config[1]);
            }
            catch
            {
                throw new InvalidOperationException(ExceptionMsgs.LibXLInitializationFailure);
            }

            // A missing file is not an error: the book stays empty, and LibXLWorkbook.Save later
            // writes it under that name.
            if (File.Exists(fileName))
            {
                book.load(fileName);
            }

            _activeWorkbook = new LibXLWorkbook(book, fileName);
            return _activeWorkbook;
        }

        /// <summary>
        /// Fills the static cache on the first call only; later calls return the same two-entry
        /// list, name first and number second, each read from a 1024-character buffer.
        /// </summary>
        private static IList<string> GetConfiguration()
        {
            if (_configValues == null)
            {
                var name = new StringBuilder() { Capacity = 1024 };
                var number = new StringBuilder() { Capacity = 1024 };
                UTxSharedLibXLSecurity(IntPtr.Zero, 0xdeadbeef, GetCurrentThreadId(), name, 1024, number, 1024);
                _configValues = new List<string>();
                _configValues.Add(name.ToString());
                _configValues.Add(number.ToString());
            }
            return _configValues;
        }

        public void Quit()
        {
            // Quit is a stub in LibXL implementation
        }
    }
}
