// Stand-in for the report engine's printing and export (CrystalDecisions.CrystalReports.Engine).
// Nothing is rendered or printed: the printer name is kept, and an export writes out the loaded
// report definition as it is, in whichever format is asked for.
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public partial class PrintOptions
    {
        public string PrinterName { get; set; }
    }

    public partial class ReportDocument
    {
        public PrintOptions PrintOptions { get; } = new PrintOptions();

        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            File.Copy(FileName, fileName, true);
        }
    }
}
