/*
 * Print document that cancels the job at the page-settings query once its Canceled flag has been
 * set.
 */
using System.Drawing.Printing;

namespace Autodesk.Map.IM.Report.Default;

internal class MyPrintDocument : PrintDocument
{
    public bool Canceled;

    public MyPrintDocument() : base()
    {
        Canceled = false;
    }

    protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
    {
        e.Cancel = Canceled;
        base.OnQueryPageSettings(e);
    }
}
