/*
 * Prints a grid dialog's records as table rows through a print preview. Print collects the
 * printable, visible controls that are not hidden at grid into a sorted list, and that list fixes
 * the column order. It switches to landscape when the columns are too wide, then opens the
 * preview. MyPage_PrintPage draws the title, the column captions and one row per record until the
 * page is full. It advances the shared record cursor, so each page continues where the last one
 * stopped. Nothing is shown when the dialog has no records.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Report.Default;

internal class AutoReportGrid
{
#pragma warning disable IDE0044 // Add readonly modifier
    private MyPrintDocument _MyPage;
#pragma warning restore IDE0044 // Add readonly modifier

    private readonly PrintPreviewDialog PreView;

    private Forms.Dialog mDialog;

    private readonly Font vmob_TextFont;

    private readonly Font vmob_TitleFont;

    private readonly Font vmob_HeadFont;

    private int vmin_PageLeft;

    private RectangleF vmob_DrawRect;

    private readonly StringFormat vmob_Format;

    /// <summary>
    /// Keys fix the column order; the values are the controls, and every page reuses them.
    /// </summary>
    SortedList mControlList;

    public AutoReportGrid()
    {
        MyPage = new MyPrintDocument();
        PreView = new PrintPreviewDialog();
        vmob_TextFont = new Font("Arial", 10f);
        vmob_TitleFont = new Font("Arial", 20f, FontStyle.Bold);
        vmob_HeadFont = new Font("Arial", 10f, FontStyle.Bold);
        vmob_DrawRect = new RectangleF();
        vmob_Format = new StringFormat();
        mControlList = new SortedList();
    }

    #region "Event-Prozeduren"

    /// <summary>
    /// Assigning a document moves the PrintPage handler from the old instance onto the new one.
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

    #endregion

    public void Print(Forms.Dialog Dialog, string filter)
    {
        MyPage.PrintController = new MyPrintController();

        mDialog = Dialog;

        if (mDialog.Record.Count != 0L)
        {

            mDialog.Record.MoveFirst();

            vmin_PageLeft = 100;

            mControlList.Clear();

            // All visible controls are collected

            int curControlIndex;
            curControlIndex = 0;
            string key;

            foreach (Forms.DialogControls.Control _c in mDialog.Controls)
            {
                var c = _c;
                if (!c.SupportsPrinting)
                {
                    continue;
                }

                // The index counts only printable controls and is appended to each key, which
                // keeps the keys unique, since SortedList.Add throws on a duplicate.
                curControlIndex = curControlIndex + 1;

                if (c.IsVisible && !c.HideAtGrid)
                {
                    if (mDialog.AutoGridOrder)
                    {
                        // Zero padding makes string order match numeric order for non-negative
                        // values, so columns follow the layout top to bottom, then left to right.
                        // For example, Top 40, Left 120 and index 3 give 0000000040-0000000120-3.
                        key = Strings.Format(c.Top, "0000000000") + "-" + Strings.Format(c.Left, "0000000000") + "-" + Conversions.ToString(curControlIndex);
                    }
                    else
                    {
                        // Otherwise the GridOrder value alone decides the order.
                        key = Strings.Format(c.GridOrder, "000000000000") + "-" + Conversions.ToString(curControlIndex);
                    }
                    mControlList.Add(key, c);
                }
            }

            //Prüfen ob Landscape Mode gesetzt werden sollte

            int pageWidth = MyPage.DefaultPageSettings.Bounds.Width;
            // Column widths are summed from the left margin, and landscape is set once the total
            // passes the page width. With page width 850 and columns of 300, 300 and 200, the
            // total reaches 900.
            int tableWidth = vmin_PageLeft;

            foreach (Forms.DialogControls.Control _c3 in mControlList.Values)
            {
                var c = _c3;

                tableWidth = tableWidth + c.ColWidth;

                if (tableWidth > pageWidth)
                {
                    MyPage.DefaultPageSettings.Landscape = true;
                }
            }

            PreView.ShowIcon = false;
            PreView.Document = MyPage;
            PreView.WindowState = FormWindowState.Maximized;
            _ = PreView.ShowDialog();
        }
    }


    private void MyPage_PrintPage(object sender, PrintPageEventArgs e)
    {

        //TITLE
        long vlng_Top;
        vlng_Top = 50;

        e.Graphics.DrawString(mDialog.Caption, vmob_TitleFont, Brushes.Black, vmin_PageLeft, vlng_Top);

        e.Graphics.DrawString(DateTime.Now.ToString(), vmob_TextFont, Brushes.Black, e.MarginBounds.Width - 10, vlng_Top);
        vlng_Top += vmob_TitleFont.Height + 15;


        //COLUMN CAPTIONS
        int vlng_Left;
        vlng_Left = vmin_PageLeft;

        // Print column name
        foreach (Forms.DialogControls.Control _c4 in mControlList.Values)
        {
            var c = _c4;
            // A column is drawn only if its right edge stays inside the margin width, but the left
            // position still advances past every column.
            if (vlng_Left + c.ColWidth < e.MarginBounds.Width)
            {
                vmob_DrawRect.X = vlng_Left;
                vmob_DrawRect.Y = vlng_Top;
                vmob_DrawRect.Height = vmob_TextFont.Height;
                vmob_DrawRect.Width = c.ColWidth;
                vmob_Format.Alignment = StringAlignment.Near;
                e.Graphics.DrawString(c.Caption, vmob_HeadFont, Brushes.Black, vmob_DrawRect, vmob_Format);
            }
            vlng_Left = vlng_Left + c.ColWidth;
        }

        vlng_Top = vlng_Top + vmob_HeadFont.Height + 10;

        //RECORDS

        while (true)
        {
            // Each pass of the loop draws one row for the current record.
            vlng_Left = vmin_PageLeft;

            // Print all valid (visible & width) control values of each control

            foreach (object _c2 in mControlList.Values)
            {
                var c = (Forms.DialogControls.Control)_c2;
                if (vlng_Left + c.ColWidth < e.MarginBounds.Width)
                {
                    vmob_DrawRect.X = vlng_Left;
                    vmob_DrawRect.Y = vlng_Top;
                    vmob_DrawRect.Height = vmob_TextFont.Height;
                    vmob_DrawRect.Width = c.ColWidth;
                    vmob_Format.Alignment = StringAlignment.Near;
                    e.Graphics.DrawString(c.GridValue, vmob_TextFont, Brushes.Black, vmob_DrawRect, vmob_Format);
                }
                vlng_Left = vlng_Left + c.ColWidth;
            }

            vlng_Top = vlng_Top + vmob_TextFont.Height + 2;
            // The last record ends the job after it is printed and rewinds the cursor to the first
            // record.
            if (mDialog.Record.Index >= mDialog.Record.Count)
            {
                mDialog.Record.MoveFirst();
                e.HasMorePages = false;
                return;
            }
            // ManuallyMovedFlag is cleared only while the cursor moves to the next record.
            mDialog.Record.ManuallyMovedFlag = false;
            mDialog.Record.MoveNext();
            mDialog.Record.ManuallyMovedFlag = true;
            // Rows stop once past the bottom margin; the cursor has already moved past the record
            // just printed, so the next page begins with the following one.
            if (vlng_Top > e.MarginBounds.Bottom)
            {
                break;
            }
        }
        // This point is reached only through the page-full break, so records remain for the next
        // page.
        e.HasMorePages = true;
    }
}
