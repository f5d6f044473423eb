/*
 * Prints the current report through a print dialog after making sure at least one printer is
 * installed. If none is installed, the user is asked whether to add one, and Yes launches the
 * Windows Add Printer wizard. The printer count is then checked again, and the command stops while
 * it is still zero. A Win32Exception raised anywhere in the body, for example while starting the
 * wizard or by the printing subsystem, is reported as a spooler error message instead of
 * propagating.
 */
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// PrintReportCommand
    /// </summary>
    class PrintReportCommand : ACommand
    {
        /// <summary>
        /// PrintReportCommand class constructor
        /// <param name="takeoffInstance">Current Takeoff instance</param>
        /// </summary>
        public PrintReportCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        [DataOperation]
        public override void DoExecute()
        {
            try
            {
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    DialogResult res = MessageBox.Show(Resources.Commands.STR_NOPRINTERS_INFO,
                                                         Resources.Commands.STR_NOPRINTERS_TITLE,
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Information);
                    
                   

                    // Process.Start does not wait for the wizard to finish, so the printer count
                    // below is usually read before the user has added anything.
                    if (res == DialogResult.Yes)
                    {
                        Process pAddPrinterProcess = new Process();
                        pAddPrinterProcess.StartInfo.FileName = "rundll32.exe";
                        pAddPrinterProcess.StartInfo.Arguments = "shell32.dll,SHHelpShortcuts_RunDLL AddPrinter";
                        pAddPrinterProcess.Start();
                    }
                    // user has clicked the 'No' button or he failed to add 
                    // any printer, so just return.
                    if (PrinterSettings.InstalledPrinters.Count == 0)
                        return;
                }

                // The cast uses as, so a report viewer of another type yields null, and that null
                // becomes the dialog's binding report.
                Report pReport = TakeoffInstance.TakeoffCore.ReportViewer as Report;

                PrintReportDialog dlg = new PrintReportDialog(TakeoffInstance);
                dlg.BindingReport = pReport;

                dlg.ShowDialog(TakeoffInstance.TakeoffForm.Form);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(Resources.Commands.STR_PRINTS_SPOOLER_ERROR, Resources.Commands.STR_PRINTS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
