/*
 * Lists the fields of a body section group's SQL query and adds one text control per chosen field
 * to a zone. Init checks the zone's section and query, expands placeholders in the SQL, and opens
 * it through either a database reader or a reader over a named report data table. It fills the
 * list with "{name}" entries for the supported data types, then shows the dialog modally. OK, or a
 * double-click in the list, adds a Text control for each selected entry and closes. Cancel only
 * closes.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Util.Help;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    internal partial class AddDBControlDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by Init and read by ReplaceParameters and the OK handler, so Init must run before
        /// the dialog is shown.
        /// </summary>
        private Zone mZone;

        public AddDBControlDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        public void Init(Zone zone)
        {
            mZone = zone;
            // Only body sections have a group query to read fields from. Other section types fall
            // through to the message at the end.
            if (mZone.ParentSection.SectionType == SectionType.Body)
            {
                // An empty group SQL gives nothing to list, so the dialog is not shown.
                if (Operators.CompareString(mZone.ParentSection.Group.Sql, "", TextCompare: false) == 0)
                {
                    Interaction.MsgBox(Resources.NoSQLDefinedForThisGroup, MsgBoxStyle.Information, Resources.Information);
                    return;
                }

                // Plug-in sources are rejected because the code below can only read from the data
                // connection or from a named report data table.
                if (mZone.ParentSection.Group.SqlSource == Autodesk.Map.IM.Forms.Report.Definition.DataSource.PlugIn)
                {
                    Interaction.MsgBox(Resources.SQLSourceNotDatabasetable, MsgBoxStyle.Information, Resources.Information);
                    return;
                }

                string sql = mZone.ParentSection.Group.Sql;
                // Placeholders are resolved before the query runs so the reader gets plain SQL.
                // The expanded text is also shown read-only.
                sql = ReplaceParameters(sql);
                TextSql.Text = sql;
                try
                {
                    Autodesk.Map.IM.Data.Tools.IRecordReader iRecordReader;
                    if (mZone.ParentSection.Group.SqlSource == Autodesk.Map.IM.Forms.Report.Definition.DataSource.Database)
                    {
                        iRecordReader = new Autodesk.Map.IM.Data.Tools.RecordReader(mZone.Report.DataConnection);
                    }
                    else
                    {
                        // For a non-database source, the table name is cut from the SQL text and
                        // looked up among the report engine's data sources.
                        string tableName = GetTableName(sql);
                        System.Data.DataTable dataTable = (System.Data.DataTable)mZone.Report.ReportEngine.DataSources[tableName];
                        if (dataTable == null)
                        {
                            Interaction.MsgBox(string.Format(Resources.TableNotFound, tableName), MsgBoxStyle.Information, Resources.Information);
                            return;
                        }

                        iRecordReader = new Autodesk.Map.IM.Data.Tools.DataTableReader(dataTable);
                    }

                    iRecordReader.Open(sql);
                    ListColumns.Items.Clear();
                    // This is the last field index. With zero fields the loop never runs and the
                    // list stays empty.
                    int lastField = iRecordReader.FieldCount - 1;
                    for (int i = 0; i <= lastField; i++)
                    {
                        Autodesk.Map.IM.Data.DataType dataType = iRecordReader.DataType(i);
                        // Only the listed numeric, text, boolean and date types are offered.
                        // Fields of any other type are skipped.
                        if (dataType != Autodesk.Map.IM.Data.DataType.Long
                            && dataType != Autodesk.Map.IM.Data.DataType.Integer64
                            && dataType != Autodesk.Map.IM.Data.DataType.Number
                            && dataType != Autodesk.Map.IM.Data.DataType.Double
                            && dataType != Autodesk.Map.IM.Data.DataType.Varchar2
                            && dataType != Autodesk.Map.IM.Data.DataType.Boolean
                            && dataType != Autodesk.Map.IM.Data.DataType.DateTime)
                        {
                            continue;
                        }

                        // Braces wrap the field name, so a field named NAME becomes "{NAME}". The
                        // OK handler stores that text as control content.
                        ListColumns.Items.Add("{" + iRecordReader.GetName(i) + "}");
                    }

                    iRecordReader.Close();
                    // Preselecting the first entry lets OK add a control without any click. An
                    // empty list is left with no selection.
                    if (ListColumns.Items.Count > 0)
                    {
                        ListColumns.SelectedIndex = 0;
                    }

                    // The dialog is shown only after the reader is closed. An IMException raised
                    // while opening or reading is reported as a message instead.
                    ShowDialog();
                    return;
                }
                catch (Autodesk.Map.IM.Exception.IMException ex)
                {
                    ProjectData.SetProjectError(ex);
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.Information, Resources.Information);
                    ProjectData.ClearProjectError();
                    return;
                }
            }

            Interaction.MsgBox(Resources.PleaseSelectBodyZone, MsgBoxStyle.Information, Resources.Information);
        }

        /// <summary>
        /// Replaces each brace-enclosed token. {PARAMETER.X} becomes the value of report parameter
        /// X, and any other token becomes "0". Any exception makes the result "#Error#".
        /// </summary>
        private string ReplaceParameters(string value)
        {
            ProjectData.ClearProjectError();
            try
            {
                string sql = value;
                // Turning closing braces into opening ones makes the split alternate between text
                // and tokens: even indexes hold literal text and odd indexes hold tokens.
                sql = sql.Replace("}", "{");
                // The leading space keeps parts[0] as literal text even when the SQL starts with a
                // brace. For example, "a {PARAMETER.X} b" splits into " a ", "PARAMETER.X" and "
                // b".
                string[] parts = Strings.Split(" " + sql, "{");
                int count = parts.Length;
                sql = "";
                int index = 0;
                while (true)
                {
                    if (index == count)
                    {
                        break;
                    }

                    sql += parts[index];
                    index++;
                    if (index == count)
                    {
                        break;
                    }

                    // Tokens are uppercased and trimmed, so the prefix match ignores case and the
                    // parameter is looked up by its uppercase name.
                    string replacement = parts[index].ToUpper().Trim();
                    if (Strings.InStr(replacement, ".") > 0)
                    {
                        string[] nameParts = Strings.Split(replacement, ".");
                        string prefix = nameParts[0];
                        // Only the PARAMETER prefix is resolved, so {T.ID} becomes 0. A parameter
                        // that is not found also yields 0.
                        if (Operators.CompareString(prefix, "PARAMETER", TextCompare: false) == 0)
                        {
                            Autodesk.Map.IM.Forms.Report.Definition.Parameter parameter = mZone.Report.Parameters.Item(nameParts[1]);
                            if (parameter == null)
                            {
                                replacement = "0";
                            }
                            else
                            {
                                replacement = parameter.Value;
                            }
                        }
                        else
                        {
                            replacement = "0";
                        }
                    }
                    else
                    {
                        replacement = "0";
                    }

                    sql += replacement;
                    index++;
                }

                return sql;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                string result = "#Error#";
                ProjectData.ClearProjectError();
                return result;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            IEnumerator enumerator = default;
            try
            {
                // Each selected entry adds a new Text control. With nothing selected, no control
                // is added and the dialog still closes.
                enumerator = ListColumns.SelectedItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string fieldPlaceholder = Conversions.ToString(enumerator.Current);
                    ((Text)mZone.Controls.Add(ContentType.Text)).Content = fieldPlaceholder;
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }

            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ListColumns_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts as OK, so it adds every currently selected entry, not only the
            // one that was clicked.
            ButtonOK_Click(this, null);
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_AddDBContorlDialog);
        }

        /// <summary>
        /// Cuts the query with ToolsEx.StrSplit, first at " FROM " and then at " WHERE " and "
        /// ORDER BY ", and returns the piece left in query, trimmed.
        /// </summary>
        private string GetTableName(string query)
        {
            string rest = "";
            ToolsEx.StrSplit(ref query, ref rest, " FROM ");
            // After the first split the remainder is kept, because the table name follows FROM.
            query = rest;
            ToolsEx.StrSplit(ref query, ref rest, " WHERE ");
            ToolsEx.StrSplit(ref query, ref rest, " ORDER BY ");
            return query.Trim();
        }
    }
}
