/*
 * Lists the installed printers and, once BindingReport is set, enables the all and current choices
 * that the source allows and selects its last printer. On OK it prints the source's own
 * ReportDocument, or a workbook report built on the spot when the source has none. It then stores
 * the printer it used back on the source. Nothing is printed unless BindingReport was set and a
 * printer is selected.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using CrystalDecisions.CrystalReports.Engine;

namespace Autodesk.Takeoff.Core.Reports.UI
{
    /// <summary>
    /// The print dialog of the report viewer and the workbook: the printer (the last one used is
    /// chosen first), all or the current sheet where the bound source allows the choice, and the
    /// number of copies. A source without a report of its own (the workbook) is printed through
    /// the workbook report.
    /// </summary>
    public class PrintReportDialog : Form
    {
        private readonly ITakeoffInstance mTakeoffInstance;
        private readonly ComboBox mPrinters = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly RadioButton mAll = new RadioButton { Dock = DockStyle.Top, Text = "All", Checked = true };
        private readonly RadioButton mCurrent = new RadioButton { Dock = DockStyle.Top, Text = "Current" };
        private readonly NumericUpDown mCopies = new NumericUpDown { Dock = DockStyle.Top, Minimum = 1, Maximum = 99, Value = 1 };
        private ITakeoffPrintDlg mBindingReport;

        public PrintReportDialog(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            Text = ReportsUI.STR_PRINT_TITLE;
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                mPrinters.Items.Add(printer);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { mCopies, mCurrent, mAll, mPrinters, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ITakeoffPrintDlg BindingReport
        {
            get { return mBindingReport; }
            set
            {
                mBindingReport = value;
                // A Dim flag set to true disables its radio button. A source that dims both, as
                // Report does, leaves All checked and lets the user change neither.
                mAll.Enabled = !value.DimPrintAllRadio;
                mCurrent.Enabled = !value.DimPrintCurrentRadio;
                int index = mPrinters.Items.IndexOf(value.PrinterName ?? string.Empty);
                // The value must not be null, because its flags are read at once. An unknown or
                // null last printer falls back to the first installed printer; with no printers
                // installed the index is -1, and OK then prints nothing.
                mPrinters.SelectedIndex = index >= 0 ? index : (mPrinters.Items.Count > 0 ? 0 : -1);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && mBindingReport != null && mPrinters.SelectedItem != null)
            {
                // mAll.Checked tells the workbook report whether to cover all sheets or only the
                // current one; the orientation comes from the source's print settings.
                ReportDocument report = mBindingReport.ReportDocument
                    ?? new WorkbookReportBuilder(mTakeoffInstance, mAll.Checked, mBindingReport.UserPrintSettings.IsLandscape).BuildReport();
                report.PrintOptions.PrinterName = (string)mPrinters.SelectedItem;
                // Copies range from 1 to 99 and are not collated; the page range 0, 0 prints the
                // whole report.
                report.PrintToPrinter((int)mCopies.Value, false, 0, 0);
                // Saved only after printing, so a print that throws leaves the remembered printer
                // unchanged.
                mBindingReport.PrinterName = (string)mPrinters.SelectedItem;
            }
            base.OnFormClosing(e);
        }
    }
}
