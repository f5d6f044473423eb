/*
 * Prints the document already loaded in a preview control to a PDF file through the Windows
 * "Microsoft Print to PDF" printer. Print wraps PrintJob in a background job shown by a status
 * dialog with no cancel button, passing the control and the target file name as job parameters.
 */
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.Report.Utils;
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
    
namespace Autodesk.Map.IM.Forms.Report
{
    public class MSPDFPrinter
    {
        #region Constructors

        public MSPDFPrinter() { }

        private static void PrintJob(Autodesk.Map.IM.Data.Util.IStatusDisplay status, params object[] arg)
        {
            // Parameter order must match the array given to SetParameters in Print: the control
            // first, then the file name.
            PreViewControl previewControl = (PreViewControl)arg[0];
            string filename = (string)arg[1];
            if (previewControl.PrintPreview.Document != null)
            {
                string oldPrinter;
                oldPrinter = previewControl.PrintPreview.Document.PrinterSettings.PrinterName;
                previewControl.PrintPreview.Document.PrinterSettings.PrinterName = "Microsoft Print to PDF";
                previewControl.PrintPreview.Document.PrinterSettings.PrintToFile = true;
                previewControl.PrintPreview.Document.PrinterSettings.PrintFileName = filename;
                previewControl.PrintPreview.Document.Print();

                // Only the printer name is restored; PrintToFile and PrintFileName stay set, which
                // is why Report.PreView resets PrintToFile before showing the shared dialog.
                previewControl.PrintPreview.Document.PrinterSettings.PrinterName = oldPrinter;
            }
        }

        internal static void Print(PreViewControl previewControl, string filename)
        {
            BackgroundJob<object> job;
            job = new BackgroundJob<object>(PrintJob);
            using (StatusForm<object> statusDisplay = new StatusForm<object>(job))
            {
                
                statusDisplay.Type = ProgressBarType.ContinuousProgressBar;
                statusDisplay.SetParameters(new object[] { previewControl, filename });
                statusDisplay.CancelButtonEnabled = false;
                statusDisplay.CancelButtonVisible = false;
                statusDisplay.ShowDialog();
            }
        }
        #endregion

    }
}
