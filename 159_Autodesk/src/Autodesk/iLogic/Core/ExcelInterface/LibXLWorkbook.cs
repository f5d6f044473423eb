/*
 * Adapts a LibXL book to IExcelWorkbook and keeps the file name that Save writes to. Worksheets
 * are found by one-based index or by case-insensitive name, and wrapped as LibXLWorksheet objects
 * tied to this workbook.
 */
using Autodesk.iLogic.Core.Resources;
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class LibXLWorkbook : IExcelWorkbook
    {
        private readonly libxl.Book _book;

        internal LibXLWorkbook(libxl.Book book, string fileName)
        {
            _book = book;
            FileName = fileName;
        }

        internal string FileName
        {
            get;
            set;
        }

        internal bool IsTempFile
        {
            get;
            set;
        }

        /// <summary>
        /// An index that is not an int is matched by name through ToString, and no match raises
        /// ArgumentException naming the sheet. An int is shifted to LibXL's zero-based index, so 1
        /// means the first sheet.
        /// </summary>
        public IExcelWorksheet GetWorksheet(object index)
        {
            if (!(index is int))
            {
                // if it's not an int, look for a name
                var sheetName = index.ToString();
                for (int c = 0, total = _book.sheetCount(); c < total; c++)
                {
                    var sheet = _book.getSheet(c);
                    if (string.Equals(sheet.name, sheetName, StringComparison.OrdinalIgnoreCase))
                    {
                        return new LibXLWorksheet(sheet, _book, this);
                    }
                }

                throw new ArgumentException(string.Format(ExceptionMsgs.ExcelSheetNotFound, sheetName));
            }
            else
            {
                // 1-based, so subtract one
                return new LibXLWorksheet(_book.getSheet((int)index - 1), _book, this);
            }
        }

        /// <summary>
        /// Names are returned in the book's sheet order, starting at index 0.
        /// </summary>
        public List<string> GetSheetNames()
        {
            var names = new List<string>();
            for (int c = 0, total = _book.sheetCount(); c < total; c++)
            {
                var sheet = _book.getSheet(c);
                names.Add(sheet.name);
            }

            return names;
        }

        /// <summary>
        /// Saves to the current FileName, which is settable, so changing it after construction
        /// redirects the save.
        /// </summary>
        public void Save()
        {
            _book.save(FileName);
        }

        public void Close()
        {
            // LibXL doesn't hold onto file locks, nothing to do here.
        }
    }
}
