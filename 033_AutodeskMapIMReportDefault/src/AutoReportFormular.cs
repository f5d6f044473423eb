/*
 * Prints a form dialog's records one per page through a maximized print preview. Print stores the
 * dialog and the left margin, rewinds the record cursor and opens the preview, which calls
 * MyPage_PrintPage for each page. That handler draws the caption, the time and the tabs' printable
 * controls for the current record. It then advances the cursor and requests another page until the
 * last record is done.
 */
using Autodesk.Map.IM.Forms.Events;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Report.Default;

internal class AutoReportFormular
{
#pragma warning disable IDE0044 // Add readonly modifier
    private MyPrintDocument _MyPage;
#pragma warning restore IDE0044 // Add readonly modifier

    private readonly PrintPreviewDialog PreView;

    private readonly Font vmob_TextFont;

    private readonly Font vmob_TitleFont;

    private readonly Font vmob_HeadFont;

    private readonly Font vmob_RegisterFont;

    private int vmin_PageLeft;

    private Forms.Dialog mDialog;

    public AutoReportFormular()
    {
        MyPage = new MyPrintDocument();
        PreView = new PrintPreviewDialog();
        vmob_TextFont = new Font("Arial", 10f);
        vmob_TitleFont = new Font("Arial", 20f, FontStyle.Bold);
        vmob_HeadFont = new Font("Arial", 10f, FontStyle.Bold);
        vmob_RegisterFont = new Font("Arial", 10f, FontStyle.Bold | FontStyle.Italic);
    }

    /// <summary>
    /// Assigning a document moves the PrintPage subscription from the old instance to the new one,
    /// so the handler stays attached to the current document only.
    /// </summary>
    private MyPrintDocument MyPage
    {
        get => _MyPage;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            PrintPageEventHandler eventHandler = MyPage_PrintPage;

            if (_MyPage != null)
            {

                _MyPage.PrintPage -= eventHandler;

            }

            _MyPage = value;

            if (_MyPage != null)
            {

                _MyPage.PrintPage += eventHandler;

            }
        }
    }


    public void Print(Forms.Dialog Dialog, string filter)
    {
        // When starting the print job throws, MyPrintController marks the document canceled and
        // shows the error message.
        MyPage.PrintController = new MyPrintController();
        mDialog = Dialog;
        // Pages follow the record cursor, so it starts at the first record; the page handler
        // rewinds it again after the last page.
        Dialog.Record.MoveFirst();
        vmin_PageLeft = 100;

        MyPage.DefaultPageSettings.Landscape = false;

        PreView.Document = MyPage;
        PreView.ShowIcon = false;
        PreView.WindowState = FormWindowState.Maximized;
        PreView.PrintPreviewControl.Zoom = 0.8;
        _ = PreView.ShowDialog();
    }


    private void MyPage_PrintPage(object sender, PrintPageEventArgs e)
    {
        Forms.DialogControls.Control c;

        int vlng_Width;
        int vlng_TabId;
        int vlng_Height;

        var captionFormat = new StringFormat();
        captionFormat.Alignment = StringAlignment.Far;

        long vlng_Top;
        vlng_Top = 50;

        e.Graphics.DrawString(mDialog.Caption, vmob_TitleFont, Brushes.Black, vmin_PageLeft, vlng_Top);

        e.Graphics.DrawString(DateTime.Now.ToString(), vmob_TextFont, Brushes.Black, e.MarginBounds.Width - 10, vlng_Top);
        vlng_Top += vmob_TitleFont.Height + 15;
        // vlng_TabId is the running y position: each tab section starts where the previous one
        // ended, plus 15.
        vlng_TabId = (int)vlng_Top;
        foreach (Forms.DialogTabPage tab in mDialog.TabPages)
        {
            // Iteration stops at the tab whose Index equals the tab count, so that tab and any
            // after it are not printed.
            if (tab.Index == mDialog.TabPages.Count) { break; }

            // Tab headings are printed only when the dialog has more than two tab pages.
            if (mDialog.TabPages.Count > 2)
            {
                e.Graphics.DrawString(tab.Text, vmob_RegisterFont, Brushes.Black, vmin_PageLeft, vlng_TabId);
                vlng_TabId += vmob_RegisterFont.Height + 10;
            }

            vlng_Height = 0;
            int ctrlIndex = 0;

            var printArgs = new PrintingEventArgs();
            foreach (Forms.DialogControls.Control _c in mDialog.Controls)
            {
                c = _c;
                ctrlIndex += 1;

                // A control is skipped unless it can print and is visible, and it belongs to this
                // tab or has TabId 0, which puts it on every tab.
                if (!c.SupportsPrinting || !c.BaseVisibility || c.TabId != tab.Index & c.TabId != 0)
                {
                    continue;
                }
                if (c.Left >= e.MarginBounds.Width)
                {
                    continue;
                }

                // vlng_Height tracks the lowest control bottom on this tab, which fixes where the
                // next tab section begins.
                if (c.Top + c.Height > vlng_Height)
                {
                    vlng_Height = c.Top + c.Height;
                }

                printArgs.Graphics = e.Graphics;
                printArgs.OffsetY = vlng_TabId;
                printArgs.OffsetX = vmin_PageLeft;
                printArgs.OwnerDraw = false;
                printArgs.Value = "";

                // The control fills printArgs.Value, or sets OwnerDraw, in which case nothing more
                // is drawn for it here.
                c.Printing(printArgs);
                if (!printArgs.OwnerDraw)
                {
                    vlng_Width = (int)Math.Round(e.Graphics.MeasureString(c.Caption, vmob_HeadFont, new SizeF()).Width);

                    var captionArea = new RectangleF();
                    // The caption box ends two units left of the value: with OffsetX 100, Left 200
                    // and a caption 60 wide, it spans x 238 to 300. Far alignment puts the text
                    // against the value, which starts at 300.
                    captionArea.X = printArgs.OffsetX + c.Left - vlng_Width - 2;
                    captionArea.Y = c.Top + printArgs.OffsetY;
                    captionArea.Height = c.Height;
                    captionArea.Width = vlng_Width + 2;

                    // Caption will be printed at right
                    if (c.SupportsCaption)
                        e.Graphics.DrawString(c.Caption, vmob_HeadFont, Brushes.Black, captionArea, captionFormat);

                    // Element is printed right of the caption
                    var elementArea = new RectangleF();
                    elementArea.X = printArgs.OffsetX + c.Left;
                    elementArea.Y = c.Top + printArgs.OffsetY;
                    elementArea.Height = c.Height;
                    elementArea.Width = c.Width;
                    e.Graphics.DrawString(printArgs.Value, vmob_TextFont, Brushes.Black, elementArea);
                }
            }
            vlng_TabId = vlng_TabId + vlng_Height + 15;
        }


        // After a record's page is drawn, the cursor either rewinds to the first record and ends
        // the job, or steps to the next record for another page.
        if (mDialog.Record.Index >= mDialog.Record.Count)
        {
            mDialog.Record.MoveFirst();
            e.HasMorePages = false;
        }
        else
        {
            mDialog.Record.ManuallyMovedFlag = false;
            mDialog.Record.MoveNext();
            mDialog.Record.ManuallyMovedFlag = true;
            e.HasMorePages = true;
        }
    }
}
