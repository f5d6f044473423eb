/*
 * Prints the report workbook. DoExecute first makes sure at least one printer is installed and, if
 * not, offers to open the system Add Printer wizard. It then makes sure the system default printer
 * is one of the installed printers, and sets the first installed printer as the default if it is
 * not. Finally it shows the print dialog bound to a WorkbookPrint report. A failure to set the
 * default printer is raised as a Win32Exception and reported to the user as a spooler error.
 */
using System.Text;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.PropertiesPalette;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Reports;
using Autodesk.Takeoff.Core.Reports.Workbook;
using CrystalDecisions.CrystalReports.Engine;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Core.Commands.Resources;
using System.Drawing.Printing;
using Autodesk.Takeoff.Utilities.NativeAPI;
using System.ComponentModel;
using System.Diagnostics;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Class PrintWorkbookCommand
    /// Prints the report workbook
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
    class PrintWorkbookCommand : ACommand
    {
        /// <summary>
        /// PrintWorkbookCommand constructor
        /// </summary>
        /// <param name="takeoffInstance">TakeoffInstance</param>
        public PrintWorkbookCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        [DataOperation]
        public override void DoExecute()
        {
            try
            {
                //if not found the active printer.try to install a printer
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    // Yes launches the system Add Printer wizard; No skips it, and the count check
                    // below then ends the command.
                    DialogResult result = MessageBox.Show(Resources.Commands.STR_NOPRINTERS_INFO, Resources.Commands.STR_NOPRINTERS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (result == DialogResult.Yes)
                    {
                        // Start only launches the wizard and does not wait for it to finish.
                        Process add_printer = new Process();
                        add_printer.StartInfo.FileName = "rundll32.exe";
                        add_printer.StartInfo.Arguments = "shell32.dll,SHHelpShortcuts_RunDLL AddPrinter";
                        add_printer.Start();
                    }
                    // The count is read again right after the launch; if it is still zero, the
                    // command returns without printing.
                    if (PrinterSettings.InstalledPrinters.Count == 0)
                    {
                        return;
                    }
                }

                // Despite its name, this flag stays true when a new default must be set. It is
                // cleared only when the current default printer matches an installed printer,
                // which means nothing needs to change.
                bool successed = true;
                // get the name of the default printer 
                int length = 256;
                // The capacity is passed by reference so the native call can work with the buffer
                // size.
                System.Text.StringBuilder defaultPrinter = new StringBuilder(length);
                bool hasDefaultPrinter = NativeMethodsUtils.GetDefaultPrinter(defaultPrinter, ref length);
                if (hasDefaultPrinter)
                {
                    string printername = defaultPrinter.ToString();
                    foreach (string printer in PrinterSettings.InstalledPrinters)
                    {
                        if (printername == printer)
                        {
                            successed = false;
                            break;
                        }
                    }
                }
                // This is reached when there is no default printer or it is not installed. The
                // first installed printer is then made the default.
                if (successed)
                {
                    if (PrinterSettings.InstalledPrinters != null && PrinterSettings.InstalledPrinters.Count > 0)
                    {
                        successed = NativeMethodsUtils.SetDefaultPrinter(PrinterSettings.InstalledPrinters[0]);
                    }
                    if (!successed)
                    {
                        // Creating a Win32Exception with no arguments takes the last Win32 error
                        // code. The catch below turns it into the spooler error message.
                        throw new Win32Exception();
                    }

                }
                PrintReportDialog dlg = new PrintReportDialog(TakeoffInstance);
                WorkbookPrint report = new WorkbookPrint(TakeoffInstance);
                dlg.BindingReport = report;
                dlg.ShowDialog(TakeoffInstance.TakeoffForm.Form);
            }
            catch (Win32Exception)
            {
                // This also catches a Win32Exception thrown by Process.Start if the wizard cannot
                // be launched.
                MessageBox.Show(Resources.Commands.STR_PRINTS_SPOOLER_ERROR, Resources.Commands.STR_PRINTS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
