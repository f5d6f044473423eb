/*
 * Embeds a preview control and fills it from a report: with a printer installed it prepares the
 * report definition, binds a new Printer to the control and, once printing initializes, shows page
 * 1 of the prepared page count; otherwise the host reports that no printer is available.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
	public partial class PrintPreviewControl : System.Windows.Forms.UserControl
	{

		public PrintPreviewControl()
		{
			this.InitializeComponent();
		}

		public void Preview(Report report)
		{
			if (Autodesk.Map.IM.Forms.Report.Utils.Printing.PrinterInstalled)
			{
				Preparation preparation = new Preparation();
				Printer printer = new Printer(report.Definition.ReportEngine, report.Definition);
				preparation.Execute(report.Definition);
				PreViewControl1.Init(report.Definition, printer);

				if (printer.InitializePrint(PreViewControl1.PrintPreview))
				{
					PreViewControl1.LabelPage.Text = string.Format(My.Resources.Resources.pageOfShort, "1", report.Definition.PagesContent.Count);
				}
			}
			else
			{
				report.Definition.ReportEngine.Host.ShowMessage(My.Resources.Resources.unableToAccessPrinterSettings, string.Format(My.Resources.Resources.MessageBoxTitle, My.Resources.Resources.MessageBoxTitleActionNoPrinterInstalled));
			}
		}

	}
}
