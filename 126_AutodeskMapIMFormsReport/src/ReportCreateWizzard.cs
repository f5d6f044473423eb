/*
 * Builds a new report definition from a dialog in which the user picks a database table or
 * in-memory data source, the numeric columns to show and their order, a title, a layout (form or
 * table list), and a paper size and orientation. The constructor that takes a report sets mReport
 * and runs InitWizzard, which fills the lists. Selecting a table fires
 * ListTable_SelectedIndexChanged, which refills the column list. The move and check buttons only
 * rearrange or check that list. When the dialog closes with OK, WizzardFormClosing validates the
 * title, saves the paper format per user and writes page size, header texts, group SQL and column
 * texts into mReport; a failed check keeps the dialog open.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using System.Drawing.Printing;
using System.Collections;
using Autodesk.Map.IM.Util.Help;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.DAL;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Utils;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;

namespace Autodesk.Map.IM.Forms.Report
{
    internal partial class ReportCreateWizzard : Form
    {
        /// <summary>
        /// Table and column whose attribute rules limit the title, used both for the text box
        /// maximum length and for validation on close.
        /// </summary>
        private const string TB_RPT_CONTROL = "TB_RPT_CONTROL";
        private const string TB_RPT_CONTROL_CONTENT = "CONTENT";

        /// <summary>
        /// Report definition that the wizard fills; only the constructor with a report argument
        /// sets it.
        /// </summary>
        private Definition.Report mReport = null;
        /// <summary>
        /// Settings store created in InitWizzard; the per-user Printer/Format value is read there
        /// and written back on a successful close.
        /// </summary>
        private Autodesk.Map.IM.Settings.Database mSettings = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReportCreateWizzard()
            : base()
        {
            // Subscribed before the controls exist; the handler decides whether an OK close may
            // complete.
            this.FormClosing += WizzardFormClosing;
            this.InitializeComponent();
        }

        /// <summary>
        /// Designer.
        /// </summary>
        public ReportCreateWizzard(Autodesk.Map.IM.Forms.Report.Definition.Report reportArg)
            : this()
        {
            // Assigned before InitWizzard because selecting a table there raises the selection
            // handler, which reads mReport.
            mReport = reportArg;
            InitWizzard();
        }

        /// <summary>
        /// Initialisiert den Assistent.
        /// </summary>
        private void InitWizzard()
        {
            // GetValueOrDefault turns a missing maximum into 0.
            TextTitle.MaxLength = Autodesk
                .Map.IM.Data.DataValidation.AttributeCache.GetAttribute(
                    mReport.Connection,
                    TB_RPT_CONTROL,
                    TB_RPT_CONTROL_CONTENT
                ).GetMaxLength().GetValueOrDefault();
            mSettings = new Autodesk.Map.IM.Settings.Database(mReport.Connection, "");

            Text = Text + " -  " + mReport.Caption;

            // Database tables and in-memory data source keys end up in one list; the selection
            // handler and the close handler tell them apart by looking the name up in DataSources.
            mReport.DataConnectionTools.FillList(ListTable, Autodesk.Map.IM.Data.Tools.FillStyleSimple.DBTables);
            foreach (DictionaryEntry entry in mReport.ReportEngine.DataSources)
            {
                ListTable.Items.Add(entry.Key);
            }

            // Sorting after filling reorders the items, so the preselection below is done
            // afterwards.
            ListTable.Sorted = true;
            try
            {
                // Prefers TB_DICTIONARY; when no item equals it, SelectedIndex stays -1 and the
                // first entry is taken. Each successful selection fills the column list and title.
                ListTable.SelectedItem = "TB_DICTIONARY";
                if (ListTable.SelectedIndex == -1)
                {
                    ListTable.SelectedIndex = 0;
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ListTable.SelectedIndex = 0;
                ProjectData.ClearProjectError();
            }

            // Order matters: index 0 (form) makes the close handler lay columns out vertically,
            // index 1 (table list) horizontally.
            ListStyle.Items.Add(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.wordFormular);
            ListStyle.Items.Add(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.wordTableList);
            ListStyle.SelectedIndex = 0;


            bool formatFound = false;
            int formatIndex;

            // Returns the RawKind stored on the last successful close, or 0 when none is stored.
            try
            {
                // Read Old Format
                formatIndex = mSettings.ReadInt32("Printer", "Format", Autodesk.Map.IM.Settings.Dependency.CurrentUser, 0);
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // formatFound is set so that no paper is matched, and the first paper in the list
                // is selected below.
                formatIndex = int.MinValue; // -1 is Keyword for default printer format <> as default value!
                formatFound = true;
                ProjectData.ClearProjectError();
            }

            PaperSize selectedPaperSize = null;
            // Every printer paper is listed; the first whose RawKind equals the stored value
            // becomes the selection.
            ICollection<PaperSize> printerPaperSizes = Printing.Instance.GetPaperSizes();
            if (printerPaperSizes != null)
            {
                foreach (PaperSize paper in printerPaperSizes)
                {
                    ListFormat.Items.Add(paper);
                    if (!formatFound && paper.RawKind == formatIndex)
                    {
                        formatFound = true;
                        selectedPaperSize = paper;
                    }
                }
            }

            // Example: stored 9 and a paper with RawKind 9 exists, so that paper is selected;
            // otherwise the first entry of the sorted list is selected, and an empty list gets no
            // selection.
            if (selectedPaperSize != null)
            {
                ListFormat.SelectedItem = selectedPaperSize;
            }
            else if (ListFormat.Items.Count > 0)
            {
                ListFormat.SelectedIndex = 0;
            }

            // Portrait must stay at index 0, because the close handler treats index 0 as portrait.
            ListFormatStyle.Items.Add(Printing.PaperOrientation.Portrait);
            ListFormatStyle.Items.Add(Printing.PaperOrientation.Landscape);
            ListFormatStyle.SelectedItem = Printing.PaperOrientation.Portrait;
        }

        /// <summary>
        /// Resets the title to the table name and rebuilds the column list for the newly selected
        /// table.
        /// </summary>
        private void ListTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Titel setzen
            TextTitle.Text = ListTable.Text;
            ListColumns.Items.Clear();
            string tablename = ListTable.Text;

            try
            {
                Autodesk.Map.IM.Data.Tools.IRecordReader recordReader;
                // A name found in DataSources is read from its in-memory DataTable; any other name
                // is read from the database connection.
                if (mReport.ReportEngine.DataSources.ContainsKey(tablename))
                {
                    recordReader = new Autodesk.Map.IM.Data.Tools.DataTableReader((DataTable)mReport.ReportEngine.DataSources[tablename]
                    );
                }
                else
                {
                    recordReader = new Autodesk.Map.IM.Data.Tools.RecordReader(mReport.DataConnection);
                }

                // The connection's SQL builder writes the table name, so the statement follows
                // that connection's syntax.
                var builder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(mReport.Connection).CreateSqlBuilder(mReport.Connection);
                var table = mReport.Connection.GetSchemaInfo().GetTable(ListTable.Text);
                var sb = new StringBuilder();
                sb.Append("select * from ");
                builder.AppendTableName(sb, table);
                recordReader.Open(sb.ToString());
                for (int i = 0; i <= recordReader.FieldCount - 1; i++)
                {
                    var datatype = recordReader.DataType(i);
                    // Only Number, Integer64, Float and Double columns are offered. Columns of other
                    // types never appear in the report.
                    if ((datatype == DataType.Number)
                        || (datatype == DataType.Integer64)
                        || (datatype == DataType.Float)
                        || (datatype == DataType.Double))
                    {
                        // A null column name is added as an empty string.
                        ListColumns.Items.Add(recordReader.GetName(i) ?? "");
                    }
                }

                recordReader.Close();

                // Selecting the first column gives the move buttons a starting selection.
                if (ListColumns.Items.Count > 0)
                {
                    ListColumns.SelectedIndex = 0;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure while reading is reported through the report's error list and shown,
                // leaving the column list as far as it was filled.
                ProjectData.SetProjectError(ex);
                mReport.AddError(ex.Message);
                mReport.ShowErrors();
                ProjectData.ClearProjectError();
            }
        }

        private void ButtonCheckAll_Click(object sender, EventArgs e)
        {
            SetCheckValue(ListColumns, true);
        }

        private void ButtonUnCheckAll_Click(object sender, EventArgs e)
        {
            SetCheckValue(ListColumns, false);
        }

        /// <summary>
        /// Sets the check state of every item to the same value; an empty list is left unchanged.
        /// </summary>
        private void SetCheckValue(CheckedListBox ctrl, bool value)
        {
            for (int i = 0; i <= (ctrl.Items.Count - 1); i++)
            {
                ctrl.SetItemChecked(i, value);
            }
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            MoveUp();
        }

        private void ButtonDown_Click(object sender, EventArgs e)
        {
            MoveDown();
        }

        private void ButtonToBottom_Click(object sender, EventArgs e)
        {
            MoveToBottom();
        }

        private void ButtonToTop_Click(object sender, EventArgs e)
        {
            MoveToTop();
        }

        /// <summary>
        /// Swaps the selected column with the one above and moves the selection with it; example:
        /// selected 2 swaps items 2 and 1 and selects 1. At index 0 nothing happens.
        /// </summary>
        public void MoveUp()
        {
            if (ListColumns.Items.Count != 0)
            {
                if (ListColumns.SelectedIndex != 0)
                {
                    SwapItems(ListColumns.SelectedIndex, ListColumns.SelectedIndex - 1);
                    ListColumns.SelectedIndex = ListColumns.SelectedIndex - 1;
                }
            }
        }

        /// <summary>
        /// Mirror of MoveUp; example: with 4 items and index 1 selected, items 1 and 2 swap and
        /// index 2 is selected. The last item does not move.
        /// </summary>
        public void MoveDown()
        {
            if (ListColumns.Items.Count != 0)
            {
                if (ListColumns.SelectedIndex != (ListColumns.Items.Count - 1))
                {
                    SwapItems(ListColumns.SelectedIndex, ListColumns.SelectedIndex + 1);
                    ListColumns.SelectedIndex = ListColumns.SelectedIndex + 1;
                }
            }
        }

        /// <summary>
        /// Repeats MoveUp until the selection reaches index 0; from index 3 that takes three swaps.
        /// The body runs once even at index 0, where MoveUp does nothing.
        /// </summary>
        public void MoveToTop()
        {
            if (ListColumns.Items.Count != 0)
            {
                do
                {
                    MoveUp();
                }
                while (ListColumns.SelectedIndex > 0); // solang nach oben verschieben, bis erstes Element
            }
        }

        /// <summary>
        /// Repeats MoveDown until the selection is on the last item.
        /// </summary>
        public void MoveToBottom()
        {
            if (ListColumns.Items.Count != 0)
            {
                do
                {
                    MoveDown();
                }
                while (ListColumns.SelectedIndex != (ListColumns.Items.Count - 1));
            }
        }

        /// <summary>
        /// Items are handled as strings. Check states are swapped explicitly so that each checkmark
        /// follows its column name, not its position.
        /// </summary>
        private void SwapItems(int index1, int index2)
        {
            if (index1 != index2)
            {
                var tempItem = Conversions.ToString(ListColumns.Items[index1]);
                ListColumns.Items[index1] = ListColumns.Items[index2];
                ListColumns.Items[index2] = tempItem;
                var checked1 = ListColumns.GetItemChecked(index1);
                ListColumns.SetItemChecked(index1, ListColumns.GetItemChecked(index2));
                ListColumns.SetItemChecked(index2, checked1);
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.help_ReportCreateWizzard);
        }

        /// <summary>
        /// Only an OK close is checked. Cancel is set first so that every early return keeps the
        /// dialog open; only the last step clears it.
        /// </summary>
        private void WizzardFormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // keep form alive, if an error occurs
                // set to false after form always again, if no errors found
                e.Cancel = true;


                // The title must pass the attribute rules of the CONTENT column; otherwise an
                // error is shown, the title gets focus and the dialog stays open.
                if (AttributeCache
                    .GetAttribute(mReport.Connection, TB_RPT_CONTROL, TB_RPT_CONTROL_CONTENT)
                    .IsValid(TextTitle.Text) != AttributeValidationResult.Succeed)
                {
                    MessageBox.Show(
                        Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ValidationMsgTitleContentTooLong,
                        ProductInfo.CurrentProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                    TextTitle.Focus();
                    return;
                }

                // The chosen RawKind is stored for the current user so that InitWizzard preselects
                // it next time.
                var selectedPaperSize = (PaperSize)ListFormat.SelectedItem;
                mSettings.Write("Printer", "Format", Autodesk.Map.IM.Settings.Dependency.CurrentUser, selectedPaperSize.RawKind);

                // PaperSize measures in hundredths of an inch; times 2.54 gives tenths of a
                // millimetre, the unit also used for text widths below. Example: 827 × 1169
                // becomes 2101 × 2969 in portrait, and landscape swaps them.
                if (ListFormatStyle.SelectedIndex == 0)
                {
                    mReport.Height = (int)Math.Round(selectedPaperSize.Height * 2.54);
                    mReport.Width = (int)Math.Round(selectedPaperSize.Width * 2.54);
                    mReport.Landscape = false;
                }
                else
                {
                    mReport.Height = (int)Math.Round(selectedPaperSize.Width * 2.54);
                    mReport.Width = (int)Math.Round(selectedPaperSize.Height * 2.54);
                    mReport.Landscape = true;
                }

                mReport.PaperKind = selectedPaperSize.RawKind;



                bool isVertical;
                Group group;
                Zone zone;
                Zone zoneBody;

                // The first layout entry (form) gives a vertical layout.
                isVertical = (ListStyle.SelectedIndex == 0);

                // Gruppe abrufen
                group = mReport.Pages.Item(0).Groups.Item(0);
                // The first group's head zone holds the title, page counter and print date; head
                // section and zone are both set to 500.
                zone = group.HeadSection.Zones.Item(0);
                zoneBody = group.BodySection.Zones.Item(0);
                group.HeadSection.Height = 500;
                zone.Height = 500;
                // Titel im Kopf einfügen
                Text text = (Text)zone.Controls.Add(Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text);
                text.Content = TextTitle.Text;
                text.Left = 0;
                text.Top = 200;
                // The title starts at the left edge, is centered and spans the page width less
                // 100.
                text.Width = mReport.Width - 100;
                text.Height = 150;
                text.HorizontalAlign = Autodesk.Map.IM.Forms.Report.Definition.HorizontalTextAlign.Center;
                text.FontSize = 24;

                // Seitenanzahl
                text = (Text)zone.Controls.Add(Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text);
                // The report placeholders for page index and page count are inserted into the
                // localized pattern; the text sits right-aligned, 600 in from the right edge.
                text.Content = string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.pageOfLong, "{Report.PageIndex}", "{Report.PageCount}");
                text.HorizontalAlign = Autodesk.Map.IM.Forms.Report.Definition.HorizontalTextAlign.Right;
                text.Left = mReport.Width - 600;
                text.Width = 500;
                text.Top = 100;

                // Druckdatum
                text = (Text)zone.Controls.Add(Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text);
                text.Content = "{Report.PrintDate}";
                text.Left = 100;
                text.Width = 500;
                text.Top = 100;

                // SQL Befehl einfügen
                group = group.Groups.Item(0);

                // The query goes on the first child group, not on the header group: all columns of
                // the table aliased as a, with the {Parameter.Filter} placeholder as its
                // condition.
                var builder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(mReport.Connection).CreateSqlBuilder(mReport.Connection);
                var table = mReport.Connection.GetSchemaInfo().GetTable(ListTable.Text);
                var sb = new StringBuilder();
                sb.Append("select * from ");
                builder.AppendTableName(sb, table);
                sb.Append(" a where {Parameter.Filter}");
                group.Sql = sb.ToString();

                // Uses the same test as the selection handler, so in-memory sources are queried
                // from memory.
                if (mReport.ReportEngine.DataSources.ContainsKey(ListTable.Text))
                {
                    group.SqlSource = (DataSource.Memory);
                }
                else
                {
                    group.SqlSource = (DataSource.Database);
                }

                // Dateninhalt
                int xText, xContent;
                // Abstand zwischen den Zeilen
                int yPosition = 10;
                // Form layout puts names at x=100 and values at x=650, one row per column, and
                // starts a new page before each record. Table layout starts both at 100 and moves
                // them right together in an auto-sized zone.
                xText = 100;
                xContent = 650;
                if (isVertical)
                {
                    // Only the form layout points zoneBody at the child group's body. In the table
                    // layout it still refers to the outer group's body, so names go there while
                    // values go to the child group's body.
                    zoneBody = group.BodySection.Zones.Item(0);
                    group.BodySection.Zones.Item(0).PageBreakBefore = true;
                }
                else
                {
                    xText = 100;
                    xContent = 100;
                    group.BodySection.Zones.Item(0).AutoSize = true;
                }

                for (int i = 0; i <= (ListColumns.Items.Count - 1); i++)
                {
                    if (ListColumns.GetItemChecked(i))
                    {
                        // An auto-sized hidden label measures the name. Display units are
                        // hundredths of an inch, so 80 becomes about 203 tenths of a millimetre,
                        // plus 50 padding gives 253.
                        LabelDummy.Text = Conversions.ToString(ListColumns.Items[i]);
                        LabelDummy.AutoSize = true;
                        // calculate size
                        LabelDummy.Refresh();
                        int textWidth;
                        textWidth = (int)PrinterUnitConvert.Convert(LabelDummy.Width, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
                        textWidth += 50;

                        // Name
                        text = (Text)zoneBody.Controls.Add(Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text);

                        if (isVertical)
                        {
                            // The form layout adds a colon after the name; the table layout shows
                            // the bare name as a column heading.
                            text.Content = ListColumns.Items[i] + ":";

                        }
                        else
                        {
                            text.Content = Conversions.ToString(ListColumns.Items[i]);
                        }

                        text.Width = textWidth;
                        text.Left = xText;
                        text.Top = yPosition;
                        // Inhalt
                        text = (Text)group.BodySection.Zones.Item(0).Controls.Add(Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text);
                        // A column name in braces is the field placeholder filled with the
                        // record's value.
                        text.Content = "{" + ListColumns.Items[i] + "}";
                        text.Left = xContent;
                        text.Top = yPosition;
                        if (isVertical)
                        {
                            // In the vertical layout each row is 60 lower. In the table layout
                            // both x positions advance by the width plus 20; example: width 253
                            // moves the next column from 100 to 373.
                            text.Width = 1000;
                            // Abstand nach oben
                            yPosition += 60;
                        }
                        else
                        {
                            // Breite einstellen
                            text.Width = textWidth;
                            // Abstand von links
                            xText += (text.Width + 20);
                            // Abstand von links
                            xContent += (text.Width + 20);
                        }
                    }
                }

                if (isVertical)
                {
                    // The body zone and its section get the last row position plus 100; example:
                    // three checked columns end at y=190, giving 290.
                    zoneBody.Height = yPosition + 100;
                    zoneBody.ParentSection.Height = yPosition + 100;
                }

                // set Cancel to false;
                // => if we reach this point all errors, which had occurres were checked!
                e.Cancel = false;
            }
        }
    }
}
