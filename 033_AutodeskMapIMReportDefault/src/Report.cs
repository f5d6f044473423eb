/*
 * Default report plug-in that prints the current dialog's records without a layout file. It
 * chooses a table or a per-record form by grid mode, and registers itself as a report row for the
 * dialog.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Report.Default.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing.Printing;

namespace Autodesk.Map.IM.Report.Default;

public class Report : ReportPlugIn
{
    public override void Print(long id, string filter)
    {
        if (Dialog.Record.Count != 0L)
        {

            // Outside the offline editor, printing needs at least one installed printer; otherwise
            // a message is shown and nothing else changes.
            if (!(Product.OfflineEditor == ProductInfo.CurrentlyRunning) && PrinterSettings.InstalledPrinters.Count == 0)
            {
                _ = Interaction.MsgBox(Resources.NoPrintersAreInstalled, MsgBoxStyle.Exclamation, Resources.Information);
                return;
            }
            Dialog.Hide();
            // The cursor position and the filter are saved so the dialog returns to them after the
            // preview, which blocks until it is closed.
            long position = Dialog.Record.Index;
            string oldfilter = Dialog.Filter;
            if (Operators.CompareString(Dialog.Filter, filter, false) != 0)
            {
                Dialog.Filter = filter;
            }
            if (Dialog.GridMode)
            {
                var grid = new AutoReportGrid();
                grid.Print(Dialog, filter);
            }
            else
            {
                var report = new AutoReportFormular();
                report.Print(Dialog, filter);
            }
            if (Operators.CompareString(oldfilter, Dialog.Filter, false) != 0)
            {
                Dialog.Filter = oldfilter;
            }

            Dialog.Record.MoveTo(position);
            Dialog.Show();
        }
    }

    public override void Add()
    {
        // A row is inserted only if none exists for this dialog with reportType 'Default', so
        // repeated calls add no duplicate.
        if (Dialog.ConnectionTools.LngValue("select id from tb_gn_report where dialog_id=" + Conversions.ToString(Dialog.Id) + " and reportType='Default'") <= 0L)
        {
            Autodesk.Map.IM.Data.Tools.RecordWriter qry = new(Dialog.Connection, "TB_GN_REPORT");

            qry.Clear();
            // The new id comes from the connection's next value for TB_GN_REPORT.ID.
            qry.Write("id", Dialog.ConnectionTools.NextValue("TB_GN_REPORT", "ID"));
            qry.Write("dialog_id", Dialog.Id);
            qry.Write("name", "Default");
            qry.Write("filename", "");
            qry.Write("reportType", PlugIn.Name);
            qry.Write("Web", false);
            qry.Write("Desktop", true);
            qry.Insert();
        }
    }

    public override void Edit(long id)
    {
        // Editing is not offered; a message is shown instead.
        Dialog.ApplicationObject.MessageBox("This Report type is not Editable !", "");
    }

    public override string Text()
    {
        return Resources.ReportTextDefault;
    }
}
