/*
 * Shows a report in a print preview and lets the user page through it, zoom, print it or export
 * it. Init must run before any button is used, because every handler reads the report and Printer
 * it stores; it turns the controls on only if the report has at least one page. The page buttons
 * move Printer.OnePageModePageIndex, and RefreshPage then updates the preview and the page label
 * from it. The zoom choice is saved per user in disk settings and read back on Load. Closing and
 * failed printing are raised as events for the host to handle.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    internal partial class PreViewControl : UserControl
    {
        public delegate void CloseButtonClickedEventHandler();

        /// <summary>
        /// Raised only by ButtonClose_Click; the control does nothing else on close.
        /// </summary>
        public event CloseButtonClickedEventHandler CloseButtonClicked;

        public delegate void PrintingCanceledEventHandler();

        /// <summary>
        /// Raised when the preview has no document to print or when printing throws.
        /// </summary>
        public event PrintingCanceledEventHandler PrintingCanceled;

        #region Private Var
        //里面要用到的报表对象
        private Definition.Report mReport;

        //打印机对象
        private Printer mPrinter;

        /// <summary>
        /// Holds the zoom list index under section "TBReport", key "ViewPercentageIndex", for the
        /// current user.
        /// </summary>
        private Autodesk.Map.IM.Settings.Disk mDiskSettings;
        #endregion


        #region Constructor and Destructor
        public PreViewControl()
        {
            this.Load += new EventHandler(PreViewDialog_Load);
            mDiskSettings = new Autodesk.Map.IM.Settings.Disk();
            InitializeComponent();
            ButtonPrint.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Print;
            ButtonMoveFirst.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.MoveFirst;
            ButtonMoveNext.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.MoveNext;
            ButtonMovePrevious.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.MovePrevious;
            ButtonMoveLast.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.MoveLast;
            EnableAll(false);
            //先锁住部分功能，保证是在Init分配了报表对象和打印机对象之后才开放使用这些功能项
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Covers the navigation, zoom, print and export controls and the page label, but not the
        /// close button, so an empty report can still be closed.
        /// </summary>
        private void EnableAll(bool enable)
        {
            this.ButtonMoveFirst.Enabled = enable;
            this.ButtonAscii.Enabled = enable;
            this.ButtonHtml.Enabled = enable;
            this.ButtonMoveLast.Enabled = enable;
            this.ButtonMoveNext.Enabled = enable;
            this.ButtonMovePrevious.Enabled = enable;
            this.ButtonPDF.Enabled = enable;
            this.ButtonPrint.Enabled = enable;
            this.ListPercentage.Enabled = enable;
            this.LabelPage.Visible = enable;
        }

        public Autodesk.Map.IM.Forms.Report.Printer Printer
        {
            get
            {
                return mPrinter;
            }
            set
            {
                mPrinter = value;
            }
        }

        /// <summary>
        /// report must not be null, since PagesContent is read here. A report with zero pages keeps
        /// the controls disabled, which also keeps the page handlers from computing an index of -1.
        /// </summary>
        public void Init(Definition.Report report, Autodesk.Map.IM.Forms.Report.Printer printer)
        {
            mReport = report;
            mPrinter = printer;
            EnableAll(report.PagesContent.Count > 0);
        }
        /// <summary>
        /// 此方法可以调起打印功能
        /// </summary>
        /// <remarks></remarks>
        public void InitiatePrint()
        {
            // Goes through the click handler, so the error message box and PrintingCanceled behave
            // the same as a user click.
            ButtonPrint_Click(ButtonPrint, new EventArgs());
        }
        #endregion

        #region Preview Control Events



        private void PreViewDialog_Load(object sender, EventArgs e)
        {
           
            //初始化百分比数据源
            ListPercentage.Items.Add(new KeyValueItem("2.0", "200%"));
            ListPercentage.Items.Add(new KeyValueItem("1.5", "150%"));
            ListPercentage.Items.Add(new KeyValueItem("1.2", "120%"));
            ListPercentage.Items.Add(new KeyValueItem("1.1", "110%"));
            ListPercentage.Items.Add(new KeyValueItem("1", "100%"));
            ListPercentage.Items.Add(new KeyValueItem("0.9", "90%"));
            ListPercentage.Items.Add(new KeyValueItem("0.8", "80%"));
            ListPercentage.Items.Add(new KeyValueItem("0.7", "70%"));
            ListPercentage.Items.Add(new KeyValueItem("0.6", "60%"));
            ListPercentage.Items.Add(new KeyValueItem("0.5", "50%"));
            ListPercentage.Items.Add(new KeyValueItem("0.4", "40%"));
            ListPercentage.Items.Add(new KeyValueItem("0.3", "30%"));
            ListPercentage.Items.Add(new KeyValueItem("0.2", "20%"));
            ListPercentage.Items.Add(new KeyValueItem("0.1", "10%"));
            // Setting SelectedIndex raises ListPercentage_SelectedIndexChanged, which applies the
            // zoom and writes the index back. The stored value must lie in 0–13, the range of the
            // fourteen items.
            ListPercentage.SelectedIndex = mDiskSettings.ReadInt32("TBReport", "ViewPercentageIndex", Dependency.CurrentUser, 0);
            // Index 0 (200%) is also the default when nothing is stored, so it is replaced with 4
            // (100%); a saved 200% is therefore never restored.
            if (ListPercentage.SelectedIndex == 0)
            {
                ListPercentage.SelectedIndex = 4;

            }
            
        }

        private void ButtonMoveFirst_Click(object sender, EventArgs e)
        {
            this.Printer.OnePageModePageIndex = 0;
            RefreshPage();
        }

        private void ButtonMovePrevious_Click(object sender, EventArgs e)
        {
            // Clamped at the first page: from index 0 it stays 0.
            int index = this.Printer.OnePageModePageIndex - 1;
            if (index < 0) { index = 0; }
            this.Printer.OnePageModePageIndex = index;
            RefreshPage();
        }

        private void ButtonMoveNext_Click(object sender, EventArgs e)
        {
            // Clamped at the last page: with 5 pages, index 4 + 1 = 5 becomes 4.
            int index = this.Printer.OnePageModePageIndex + 1;
            if (index > mReport.PagesContent.Count - 1) { index = mReport.PagesContent.Count - 1; }
            this.Printer.OnePageModePageIndex = index;
            RefreshPage();
        }

        private void ButtonMoveLast_Click(object sender, EventArgs e)
        {
            // The last page is PagesContent.Count - 1, so 7 pages give index 6.
            this.Printer.OnePageModePageIndex = this.mReport.PagesContent.Count - 1;
            RefreshPage();
        }

        /// <summary>
        /// The label shows one-based numbers: index 2 of 7 pages reads as 3 and 7 in the
        /// pageOfShort format.
        /// </summary>
        private void RefreshPage()
        {
            // With more than 100 pages the preview's StartPage stays at 0 and the preview is
            // invalidated so it redraws. With 100 or fewer, StartPage is set straight to the page
            // index.
            if (mReport.PagesContent.Count > 100)
            {
                this.PrintPreview.StartPage = 0;
                this.PrintPreview.InvalidatePreview();
            }
            else
            {
                this.PrintPreview.StartPage = this.Printer.OnePageModePageIndex;
            }
            this.LabelPage.Text = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.pageOfShort, Printer.OnePageModePageIndex + 1, mReport.PagesContent.Count);
        }

        private void PrintPreview_StartPageChanged(object sender, EventArgs e)
        {

        }

        private void ListPercentage_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Every item added on Load is a KeyValueItem, so the cast holds for any selection.
            KeyValueItem zoomEntry = (KeyValueItem)ListPercentage.SelectedItem;

            // Conversion.Val reads the key with '.' as the decimal separator whatever the culture,
            // so "1.5" gives a zoom of 1.5.
            PrintPreview.Zoom = Conversion.Val(zoomEntry.Key);

            // Writes on every change, including the changes made on Load.
            mDiskSettings.Write("TBReport", "ViewPercentageIndex", Dependency.CurrentUser, ListPercentage.SelectedIndex);
        }

        #endregion

        #region Print Destinations Events

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            try
            {
                this.Focus();
                // With no document there is nothing to print, so the host is told printing was
                // canceled.
                if (PrintPreview.Document != null)
                {
                    this.PrintPreview.Document.PrinterSettings.PrintToFile = false; //由于打印成文件函数重新赋值了打印属性，打印时设回假
                    this.PrintPreview.Document.Print();
                }
                else
                {
                    if (PrintingCanceled != null)
                        PrintingCanceled();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is shown as an information message and then reported as a cancel.
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                if (PrintingCanceled != null)
                    PrintingCanceled();
            }

        }

        private void ButtonPDF_Click(object sender, EventArgs e)
        {
            // The PDF export is handled by the report; the control passes itself and an empty
            // string.
            mReport.PrintPdf(this, "");
        }

        private void ButtonHtml_Click(object sender, EventArgs e)
        {
            mReport.PrintHtml("");
        }

        private void ButtonAscii_Click(object sender, EventArgs e)
        {
            mReport.PrintAscii("");
        }
        #endregion


        /// <summary>
        /// Controls the close button panel's visibility, which EnableAll never changes.
        /// </summary>
        public bool ShowCloseButton
        {
            get
            {
                return PanelCloseButton.Visible;
            }
            set
            {
                PanelCloseButton.Visible = value;
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            // Does nothing if no handler is attached.
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }
    }
}
