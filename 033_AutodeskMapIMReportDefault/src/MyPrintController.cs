/*
 * Print controller that, when starting the print job throws, flags the document as canceled and
 * shows the exception message instead of passing the exception on.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Report.Default;

internal class MyPrintController : StandardPrintController
{
    public MyPrintController()
    {
    }

    public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
    {
        try
        {
            base.OnStartPrint(document, e);
        }
        catch (System.Exception ex)
        {
            ProjectData.SetProjectError(ex);
            System.Exception exc = ex;
            ((MyPrintDocument)document).Canceled = true;
            _ = MessageBox.Show(exc.Message);
            ProjectData.ClearProjectError();
        }
    }
}
