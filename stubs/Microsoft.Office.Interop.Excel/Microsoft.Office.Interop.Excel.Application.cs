// Stands in for the spreadsheet program's COM API (Microsoft.Office.Interop.Excel): the
// application, workbooks, worksheets, names and ranges that iLogic's COM engine calls. Plain
// interfaces; the spreadsheet program is not on this machine, so ApplicationClass refuses to
// start it.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public partial interface _Application
    {
        Workbook ActiveWorkbook { get; }
        bool DisplayAlerts { get; set; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
        Workbooks Workbooks { get; }
        string StartupPath { get; }
        int Hwnd { get; }
        void Quit();
    }

    public partial interface Application : _Application
    {
    }

    /// <summary>
    /// Starting the spreadsheet program: it is not installed here, so construction fails as it
    /// does on a machine without it.
    /// </summary>
    public partial class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            throw new System.Runtime.InteropServices.COMException("The spreadsheet program is not installed.");
        }

        public Workbook ActiveWorkbook => null;
        public bool DisplayAlerts { get; set; }
        public Microsoft.Office.Core.LanguageSettings LanguageSettings => null;
        public Workbooks Workbooks => null;
        public string StartupPath => null;
        public int Hwnd => 0;
        public void Quit() { }
    }

    public partial interface Workbooks : IEnumerable
    {
        int Count { get; }
        Workbook Open(string Filename);
    }

    public partial interface Workbook
    {
        Sheets Sheets { get; }
        Names Names { get; }
        void Save();
        void Close(object SaveChanges = null);
    }

    public partial interface Sheets : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public partial interface Worksheet
    {
        Application Application { get; }
        object Parent { get; }
        Range Cells { get; }
        Range UsedRange { get; }
        Names Names { get; }
        Range get_Range(object Cell1, object Cell2 = null);
    }

    public partial interface Names : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Name
    {
        string Name { get; }
        Range RefersToRange { get; }
    }

    public partial interface Range : IEnumerable
    {
        object Value2 { get; set; }
        int Row { get; }
        int Column { get; }
        Range Rows { get; }
        Range Columns { get; }
        int Count { get; }
        object this[object RowIndex, object ColumnIndex = null] { get; }
    }
}
