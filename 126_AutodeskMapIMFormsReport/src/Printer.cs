/*
 * Renders report pages through a System.Drawing PrintDocument, both for a PrintPreviewControl and
 * for real printing. InitializePrint must run first: it checks for a printer and pages, attaches
 * the document to the preview, and chooses a paper size, falling back through several sources and
 * telling the user when it substitutes one. The document's BeginPrint, PrintPage and EndPrint
 * events then drive the output. BeginPrint resets the page counter and may switch to a single-page
 * mode for large previews. PrintPage draws one page's frame, text, lines, charts and pictures and
 * advances the counter. EndPrint shows the errors collected while drawing charts. Text brushes are
 * cached per colour string across pages.
 */
using Autodesk.Map.IM.Chart.Exception;
using Autodesk.Map.IM.Forms.Report.Content;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Forms.Report.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    class Printer
    {
        /// <summary>
        /// The report whose PagesContent is rendered; both the page list and the page size come
        /// from it.
        /// </summary>
        Autodesk.Map.IM.Forms.Report.Definition.Report mReport;

        /// <summary>
        /// Zero-based index of the next page to draw in normal mode; BeginPrint and InitializePrint
        /// reset it to 0.
        /// </summary>
        int mPageIndex;

        PrintDocument _mMyPage;

        /// <summary>
        /// Assigning a document moves the three print event handlers: they are removed from the old
        /// document and added to the new one. This keeps the handlers attached to exactly one
        /// document and prevents duplicate subscriptions if the property is set twice.
        /// </summary>
        internal virtual System.Drawing.Printing.PrintDocument mMyPage
        {
            get
            {
                return this._mMyPage;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                PrintEventHandler beginPrintHandler = new PrintEventHandler(this.mMyPage_BeginPrint);
                PrintPageEventHandler printPageHandler = new PrintPageEventHandler(this.mMyPage_PrintPage);
                PrintEventHandler endPrintHandler = new PrintEventHandler(this.mMyPage_EndPrint);
                PrintDocument printDocument = this._mMyPage;
                if (!object.ReferenceEquals(printDocument, null))
                {
                    printDocument.BeginPrint -= beginPrintHandler;
                    printDocument.PrintPage -= printPageHandler;
                    printDocument.EndPrint -= endPrintHandler;
                }
                this._mMyPage = value;
                printDocument = this._mMyPage;
                if (!object.ReferenceEquals(printDocument, null))
                {
                    printDocument.BeginPrint += beginPrintHandler;
                    printDocument.PrintPage += printPageHandler;
                    printDocument.EndPrint += endPrintHandler;
                }
            }
        }

        System.Windows.Forms.PrintPreviewControl mPreView;
        Font mTextFont = new Font("Arial", 12f);


        /// <summary>
        /// Colour-string-to-brush cache used by both GetBrush and GetBackBrush, so a string used as
        /// both a text colour and a fill colour gets whichever brush was cached first.
        /// </summary>
        internal Hashtable mBrushes = new Hashtable();

        /// <summary>
        /// After InitializePrint this holds the page size in thousandths of an inch.
        /// </summary>
        int mPageHeight;

        int mPageWidth;

        private ReportEngineBase mReportEngine;

        /// <summary>
        /// Set whenever InitializePrint assigns a paper size to the document; it is never cleared
        /// in this class, and SizeChanged exposes it.
        /// </summary>
        private bool paperSizeChanged = false;

        public Printer(ReportEngineBase reportEngine, Autodesk.Map.IM.Forms.Report.Definition.Report report)
        {
            // Goes through the property setter, so the event handlers are attached from
            // construction onward.
            mMyPage = new System.Drawing.Printing.PrintDocument();
            mReport = report;
            mReportEngine = reportEngine;
        }

        /// <summary>
        /// Runs at the start of each print or preview pass. Previews of more than 100 pages switch
        /// to one-page mode, where PrintPage renders only OnePageModePageIndex instead of walking
        /// every page.
        /// </summary>
        private void mMyPage_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            mOnePageMode = false;
            if (e.PrintAction == PrintAction.PrintToPreview && mReport.PagesContent.Count > 100)
            {
                mOnePageMode = true;
            }
            mPageIndex = 0;
        }

        /// <summary>
        /// Prepares the preview control and document and returns whether printing can proceed.
        /// False means no printer was found, the report has no pages, or no paper size could be
        /// found; each case shows a message through the engine's host.
        /// </summary>
        public bool InitializePrint(System.Windows.Forms.PrintPreviewControl control)
        {
            bool initialized = false;
            
            // Check if we have valid printers installed
            if (Autodesk.Map.IM.Forms.Report.Utils.Printing.PrinterInstalled)
            {
                if (mReport.PagesContent.Count > 0)
                {
                    mPageIndex = 0;
                    mPreView = control;
                    // The preview is invalidated before the document is attached, so pages cached
                    // from an earlier run are not reused.
                    mPreView.InvalidatePreview();
                    mPreView.Document = mMyPage;
                    mPreView.StartPage = 0;
                    mPageHeight = this.mReport.Height;
                    mPageWidth = this.mReport.Width;
                    // The report size is converted from hundredths of a millimetre to thousandths
                    // of an inch; for example 21000 (210 mm) becomes about 8268. When
                    // initialization succeeds, these values are replaced further down by the
                    // chosen paper size.
                    mPageHeight = PrinterUnitConvert.Convert(mPageHeight, PrinterUnit.HundredthsOfAMillimeter, PrinterUnit.ThousandthsOfAnInch);
                    mPageWidth = PrinterUnitConvert.Convert(mPageWidth, PrinterUnit.HundredthsOfAMillimeter, PrinterUnit.ThousandthsOfAnInch);
                    initialized = true;

                    if (this.mReport.PaperSize != null)
                    {
                        // A paper size given by the report takes priority, but it is only assigned
                        // (and the change flag set) when it differs from the document's current
                        // one.
                        if (!this.mPreView.Document.DefaultPageSettings.PaperSize.Equals(this.mReport.PaperSize))
                        {
                            this.mPreView.Document.DefaultPageSettings.PaperSize = this.mReport.PaperSize;
                            paperSizeChanged = true;
                        }
                    }
                    else
                    {
                        // With no explicit size, the default printer is asked for sizes matching
                        // the report's PaperKind, and ExtractPaperSize picks one of the matches.
                        ICollection<PaperSize> paperSizes = Autodesk.Map.IM.Forms.Report.Utils.Printing.Instance.GetPaperSizes(Autodesk.Map.IM.Forms.Report.Utils.Printing.DefaultPrinterKey, this.mReport.PaperKind);
                        if (paperSizes != null && paperSizes.Count > 0)
                        {
                            this.mPreView.Document.DefaultPageSettings.PaperSize = Autodesk.Map.IM.Forms.Report.Utils.Printing.ExtractPaperSize(paperSizes);
                            paperSizeChanged = true;
                        }
                        else
                        {
                            // No match for the paper kind: try a valid size from the printing
                            // helper, and if that gives nothing, any size the printer lists. With
                            // neither, initialization fails.
                            System.Drawing.Printing.PaperSize validPaperSize = Autodesk.Map.IM.Forms.Report.Utils.Printing.Instance.GetValidPaperSize();
                            if (validPaperSize == null)
                            {
                                ICollection<PaperSize> tempPaperSizes = Autodesk.Map.IM.Forms.Report.Utils.Printing.Instance.GetPaperSizes();
                                if (tempPaperSizes != null && tempPaperSizes.Count > 0)
                                {
                                    validPaperSize = Autodesk.Map.IM.Forms.Report.Utils.Printing.ExtractPaperSize(tempPaperSizes);
                                    this.mPreView.Document.DefaultPageSettings.PaperSize = validPaperSize;
                                    paperSizeChanged = true;   
                                }
                                else
                                {
                                    initialized = false;
                                }                             
                            }
                            else
                            {
                                this.mPreView.Document.DefaultPageSettings.PaperSize = validPaperSize;
                                paperSizeChanged = true;                    
                            }

                            // Notify the user that we couldn't find a matching paper size
                            if (paperSizeChanged && validPaperSize != null)
                            {
                                string message = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.paperSizeNotHandledByPrinter, validPaperSize.PaperName);
                                string title = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitle, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitleActionPaperFormatNotSupported);
                                mReportEngine.Host.ShowMessage(message, title);
                            }
                            else
                            {
                                string message = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.NoPapersizesForDefaultPrinter;
                                string title = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitle, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitleActionNoPaperSizesForDefaultPrinter);
                                mReportEngine.Host.ShowMessage(message, title);
                            }
                        }
                    }

                    if (initialized)
                    {
                        // PaperSize dimensions are in hundredths of an inch, so multiplying by 10
                        // gives thousandths of an inch; for example A4's 827 becomes 8270.
                        mPageWidth = this.mPreView.Document.DefaultPageSettings.PaperSize.Width * 10;
                        mPageHeight = this.mPreView.Document.DefaultPageSettings.PaperSize.Height * 10;
                    }

                    // Apply a potential orientation change
                    this.mPreView.Document.DefaultPageSettings.Landscape = this.mReport.Landscape;
                }
                else
                {
                    string message = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.noPagesInReport;
                    string title = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitle, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitleActionContainsNoPages);
                    mReportEngine.Host.ShowMessage(message, title);
                }
            }
            else
            {
                string message = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.unableToAccessPrinterSettings;
                string title = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitle, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MessageBoxTitleActionNoPrinterInstalled);
                mReportEngine.Host.ShowMessage(message, title);
            }

            return initialized;
        }

        int _onePageModePageIndex;
        /// <summary>
        /// Page shown in one-page mode; it is zero-based, like the PagesContent items, and must be
        /// set by the caller before the preview renders.
        /// </summary>
        public int OnePageModePageIndex
        {
            get { return _onePageModePageIndex; }
            set { _onePageModePageIndex = value; }
        }

        /// <summary>
        /// Draws one page per call and tells the print system whether another call follows. Report
        /// coordinates are in tenths of a millimetre and are converted to Display units (hundredths
        /// of an inch), which PrintDocument graphics use by default.
        /// </summary>
        private void mMyPage_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Content.Page cPage;
            if (mOnePageMode)
                cPage = mReport.PagesContent.Item(OnePageModePageIndex);
            else
                cPage = mReport.PagesContent.Item(mPageIndex);
            // The frame is drawn as four separate lines: top, bottom, left and right edges.
            if (cPage.Definition.FrameVisible)
            {
                float left = PrinterUnitConvert.Convert(cPage.Definition.FrameLeft, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                float top = PrinterUnitConvert.Convert(cPage.Definition.FrameTop, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                float height = PrinterUnitConvert.Convert(cPage.Definition.FrameHeight, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                float width = PrinterUnitConvert.Convert(cPage.Definition.FrameWidth, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                e.Graphics.DrawLine(System.Drawing.Pens.Black, left, top, left + width, top);
                e.Graphics.DrawLine(System.Drawing.Pens.Black, left, top + height, left + width, top + height);
                e.Graphics.DrawLine(System.Drawing.Pens.Black, left, top, left, top + height);
                e.Graphics.DrawLine(System.Drawing.Pens.Black, left + width, top, left + width, top + height);
            }
            foreach (Content.Element cItem in cPage.Elements)
            {
                float left = PrinterUnitConvert.Convert(cItem.Left, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                float top = PrinterUnitConvert.Convert(cItem.Top, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                float height = PrinterUnitConvert.Convert(cItem.Height, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);                
                float width = PrinterUnitConvert.Convert(cItem.Definition.Width, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                Definition.ContentType ct = cItem.Definition.ContentType;
                switch (ct)
                {
                    case Definition.ContentType.Text:
                        Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text reportText = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text)cItem.Definition;
                        // The style flags are combined with OR, so for example bold and italic
                        // together give Bold|Italic; regular style is the default zero value.
                        FontStyle cStyle = new System.Drawing.FontStyle();
                        if (reportText.FontBold == true)
                            cStyle = System.Drawing.FontStyle.Bold;
                        if (reportText.FontItalic == true)
                            cStyle = cStyle | System.Drawing.FontStyle.Italic;
                        if (reportText.FontUnderlined == true)
                            cStyle = cStyle | System.Drawing.FontStyle.Underline;
                        if (reportText.FontStrikeout == true)
                            cStyle = cStyle | System.Drawing.FontStyle.Strikeout;
                        Font textfont = new Font(reportText.FontName, (float)reportText.FontSize, cStyle);
                        RectangleF rectf = new RectangleF(left, top, width, height);
                        StringFormat format = new StringFormat();
                        switch (reportText.HorizontalAlign)
                        {
                            case HorizontalTextAlign.Left:
                                format.Alignment = StringAlignment.Near;
                                break;
                            case HorizontalTextAlign.Right:
                                format.Alignment = StringAlignment.Far;
                                break;
                            case HorizontalTextAlign.Center:
                                format.Alignment = StringAlignment.Center;
                                break;
                        }
                        switch (reportText.VerticalAlign)
                        {
                            case VerticalTextAlign.Top:
                                format.LineAlignment = StringAlignment.Near;
                                break;
                            case VerticalTextAlign.Center:
                                format.LineAlignment = StringAlignment.Center;
                                break;
                            case VerticalTextAlign.Bottom:
                                format.LineAlignment = StringAlignment.Far;
                                break;
                        }
                        
                        
                        // NoWrap with no trimming keeps each text on one line, and it can draw
                        // past the element's rectangle rather than wrapping or getting an
                        // ellipsis.
                        format.FormatFlags = StringFormatFlags.NoWrap;
                        format.Trimming = StringTrimming.None;
                        // The background is filled only when FillColor compares greater than the
                        // empty string, that is for any non-empty colour; the text is then drawn
                        // over it.
                        if (Operators.CompareString(cItem.FillColor, "", false) > 0)
                        {
                            e.Graphics.FillRectangle(GetBackBrush(cItem), rectf);
                        }
                        e.Graphics.DrawString(cItem.Text, textfont, GetBrush(cItem), rectf, format);
                        break;
                    case Definition.ContentType.Line:
                        Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Line reportLine = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Line)cItem.Definition;
                        Pen linePen = new System.Drawing.Pen(System.Drawing.Color.Black, (float)reportLine.LineSize);                        
                        // A vertical line runs through the horizontal centre of its box, and a
                        // horizontal line through its vertical centre.
                        if (reportLine.Vertical == true)
                            if (reportLine.VerticalAutoHeight == 0)
                            {
                                e.Graphics.DrawLine(linePen, left + (width / 2), top, left + (width / 2), top + height);
                            }
                            else
                            {
                                // When VerticalAutoHeight is nonzero, the line's end is measured
                                // up from the report's height by its absolute value instead of
                                // using the element's own height.
                                float VerticalAutoHeight = PrinterUnitConvert.Convert(reportLine.VerticalAutoHeight, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                                float reportHeight = PrinterUnitConvert.Convert(mReport.Height, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);                                
                                e.Graphics.DrawLine(linePen, left + (width / 2), top, left + (width / 2), reportHeight - System.Math.Abs(VerticalAutoHeight));
                            }
                        else
                            e.Graphics.DrawLine(linePen, left, top + (height / 2), left + width, top + (height / 2));
                        break;
                    case Definition.ContentType.Chart:
                        Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Chart reportChart = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Chart)cItem.Definition;
                        try
                        {
                            // The chart control takes an integer rectangle, so the float Display
                            // coordinates are rounded.
                            Rectangle drect = new Rectangle((int)Math.Round((double)left), (int)Math.Round((double)top), (int)Math.Round((double)width), (int)Math.Round((double)height));
                            cItem.ChartControl.PrintPaint(e.Graphics, drect);
                        }
                        catch (InvalidSqlException exc)
                        {
                            reportChart.Zone.Report.AddError(Resources.ChartInvalidSql + "\r\n\r\n" + cItem.Text + "\r\n" + exc.Message);
                        }
                        catch (InvalidChartDataException exc)
                        {
                            reportChart.Zone.Report.AddError(Resources.ChartInvalidData + "\r\n\r\n" + cItem.Text + "\r\n" + exc.Message);
                        }
                        catch (System.Exception exc)
                        {
                            reportChart.Zone.Report.AddError(exc.Message + "\r\n\r\n" + cItem.Text);
                            
                        }
                        break;
                    case Definition.ContentType.Picture:
                        {
                            Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Picture reportPicture = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Picture)cItem.Definition;
                            Image img = null;
                            string imgs = cItem.Text;
                            if (Operators.CompareString(imgs, "", false) > 0)
                            {
                                // Both markers are checked because "HTTPS:" does not contain
                                // "HTTP:". The test looks for the marker anywhere in the
                                // upper-cased string, not only at its start.
                                if ((Strings.InStr(imgs.ToUpper(), "HTTP:", Microsoft.VisualBasic.CompareMethod.Binary) > 0) | (Strings.InStr(imgs.ToUpper(), "HTTPS:", Microsoft.VisualBasic.CompareMethod.Binary) > 0))
                                {
                                    try
                                    {
                                        img = Image.FromStream(mReport.UrlToMemoryStream(imgs));
                                    }
                                    catch (System.Exception exc)
                                    {
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // A colon (drive letter) or a leading double backslash
                                        // (UNC share) means a file path. Any other text is tried
                                        // as a named image resource and then as an icon named by
                                        // the file name without its extension.
                                        if ((Strings.InStr(imgs, ":", Microsoft.VisualBasic.CompareMethod.Binary) > 0) || (Operators.CompareString(Strings.Left(imgs, 2), "\\\\", false) == 0))
                                            img = Image.FromFile(imgs);
                                        else if (Autodesk.Map.IM.ImageResources.Desktop.Images.ImageExists(imgs, true))
                                            img = Autodesk.Map.IM.ImageResources.Desktop.Images.GetImage(imgs, true);
                                        else
                                            img = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage(Path.GetFileNameWithoutExtension(imgs));
                                    }
                                    catch (System.Exception exc)
                                    {
                                    }
                                }

                                // If every load attempt failed, img is still null; the draw then
                                // throws, the exception is caught, and the picture is left blank.
                                try
                                {
                                    if (reportPicture.KeepSize)
                                    {
                                        // Pixels divided by dots per inch give inches, and times
                                        // 2.54 gives centimetres. For example, 300 px at 96 dpi is
                                        // 3.125 in, which is 7.9375 cm.
                                        float wi = (float)((img.Width / img.HorizontalResolution) * 2.54d);
                                        float he = (float)((img.Height / img.VerticalResolution) * 2.54d);

                                        // Multiplying centimetres by 100 gives tenths of a
                                        // millimetre, so the 7.9375 cm example becomes 793.75,
                                        // which converts to about 312.5 Display units.
                                        wi = wi * 100f;
                                        he = he * 100f;

                                        wi = (float)PrinterUnitConvert.Convert(wi, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
                                        he = (float)PrinterUnitConvert.Convert(he, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);

                                        e.Graphics.DrawImage(img, left, top, wi, he);
                                    }
                                    else
                                        e.Graphics.DrawImage(img, left, top, width, height);
                                }
                                catch (System.Exception exc)
                                {
                                }
                            }
                            break;
                        }
                }
            }
            // In normal mode the counter advances until it reaches the last page. For 3 pages,
            // calls draw indexes 0, 1 and 2, and the third call stops. One-page mode always stops
            // after a single page.
            if (mOnePageMode)
                e.HasMorePages = false;
            else if (mPageIndex == (mReport.PagesContent.Count - 1))
            {
                e.HasMorePages = false;
            }
            else
            {
                mPageIndex += 1;
                e.HasMorePages = true;
            }
        }


        /// <summary>
        /// Returns the text colour brush. "Black" maps straight to the shared system brush. Any
        /// other string is parsed as an HTML colour such as "#FF0000" or "Red" and cached.
        /// </summary>
        public Brush GetBrush(Autodesk.Map.IM.Forms.Report.Content.Element cItem)
        {
            Brush cBrush;
            if (Operators.CompareString(cItem.ForeColor, "Black", false) == 0)
            {
                cBrush = Brushes.Black;
            }
            else if (mBrushes.ContainsKey(cItem.ForeColor))
            {
                cBrush = (Brush)mBrushes[cItem.ForeColor];
            }
            else
            {
                try
                {
                    cBrush = new SolidBrush(ColorTranslator.FromHtml(cItem.ForeColor));
                }
                catch (System.Exception exc)
                {
                    // A colour that cannot be parsed falls back to black, and that fallback is
                    // cached under the string, so it is not parsed again.
                    cBrush = Brushes.Black;
                }
                mBrushes.Add(cItem.ForeColor, cBrush);
            }
            return cBrush;
        }


        /// <summary>
        /// Same lookup as GetBrush for fill colours, with "White" as the shortcut and as the
        /// fallback for colours that cannot be parsed.
        /// </summary>
        public Brush GetBackBrush(Autodesk.Map.IM.Forms.Report.Content.Element cItem)
        {
            Brush cBrush;
            if (Operators.CompareString(cItem.FillColor, "White", false) == 0)
            {
                cBrush = Brushes.White;
            }
            else if (mBrushes.ContainsKey(cItem.FillColor))
            {
                cBrush = (Brush)mBrushes[cItem.FillColor];
            }
            else
            {
                try
                {
                    cBrush = new SolidBrush(ColorTranslator.FromHtml(cItem.FillColor));
                }
                catch (System.Exception exc)
                {
                    cBrush = Brushes.White;
                }
                mBrushes.Add(cItem.FillColor, cBrush);
            }
            return cBrush;
        }


        /// <summary>
        /// Shows, once per print or preview pass, the chart errors that PrintPage collected on the
        /// report.
        /// </summary>
        private void mMyPage_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            mReport.ShowErrors();
        }

        /// <summary>
        /// Valid after InitializePrint; the value is in thousandths of an inch.
        /// </summary>
        internal double PageWidth
        {
            get
            {
                return mPageWidth;
            }
        }

        internal double PageHeight
        {
            get
            {
                return mPageHeight;
            }
        }

        internal bool SizeChanged
        {
            get
            {
                return paperSizeChanged;
            }
        }


        /// <summary>
        /// Set by BeginPrint and read by PrintPage for both the page choice and the end-of-document
        /// decision.
        /// </summary>
        private bool mOnePageMode;
    } // Class Printer

} // Namespace
