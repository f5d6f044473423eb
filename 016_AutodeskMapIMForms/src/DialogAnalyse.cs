/*
 * Checks that every combo box control stored in the dialog definition tables has a database index
 * on its detail field, writing a report to DialogCheck.log in the application's log directory and
 * opening it in Notepad. Analyse owns the log writer: it opens it, runs CheckComboBoxRelations,
 * which writes to it while showing progress through the application's Info display, and then
 * closes it before launching the viewer. IndexExists answers each check from schema information
 * fetched fresh at the start of the run.
 */
using System;
using System.Globalization;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.Logging;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    internal class DialogAnalyse
    {
        private Document mDocument;
        private StreamWriter mLogFile;

        public Document Document
        {
            get
            {
                return this.mDocument;
            }
        }

        public DialogAnalyse(Document document)
        {
            this.mDocument = document;
        }

        public void Analyse()
        {
            // The writer must exist before CheckComboBoxRelations runs, since that method writes
            // to mLogFile without opening it; creating it this way replaces any report left from
            // an earlier run.
            this.mLogFile = new StreamWriter(this.Document.ApplicationObject.LogDirectory + "DialogCheck.log");
            this.CheckComboBoxRelations();

            // Closing flushes the buffered lines to disk, so Notepad sees the whole report; Shell
            // is called with Wait set to false and returns without waiting for Notepad.
            this.mLogFile.Close();
            Microsoft.VisualBasic.Interaction.Shell("notepad.exe \"" + this.Document.ApplicationObject.LogDirectory + "DialogCheck.log\"", AppWinStyle.MaximizedFocus, false, -1);
        }

        private void CheckComboBoxRelations()
        {
            int Count;
            int i;
            string detailTable, detailField;

            // Clearing the cache before GetSchemaInfo makes the index lookups reflect the schema
            // as it is now rather than previously cached information.
            this.Document.Connection.ClearCachedSchemaInfo();
            ISchemaInfo schemaInfo = this.Document.Connection.GetSchemaInfo();

            RecordReader Results = new RecordReader(this.Document.Connection);

            string strFrom = "from TB_GN_CONTROL where upper(CLASSNAMESPACE)='AUTODESK.MAP.IM.FORMS.DIALOGCONTROLS' and upper(CLASSNAME)='COMBOBOX'";
            // The count only feeds the progress text, which is formatted from the running row
            // number i and this total.
            Count = (int)this.Document.ConnectionTools.LngValue("select count(*) " + strFrom);
            this.Document.ApplicationObject.Info.Show(Resources.CheckComboBoxRelations);
            i = 0;
            Results.Open("select * " + strFrom + " order by DETAILTABLE");
            while (Results.Read())
            {
                i = i + 1;
                detailTable = Results.StrValue("DETAILTABLE").ToUpper().Trim();
                detailField = Results.StrValue("DETAILFIELDNAME").ToUpper().Trim();
                this.Document.ApplicationObject.Info.Update(string.Format(Resources.CheckXofY, i, Count));
                // Braces and spaces are stripped so that a list like "{TB_A}, {TB_B}" becomes
                // "TB_A,TB_B", which the split turns into two table names, each checked against
                // the same detail field.
                detailTable = detailTable.Replace("{", "");
                detailTable = detailTable.Replace("}", "");
                detailTable = detailTable.Replace(" ", "");
                string[] detailTables = Strings.Split(detailTable, ",");
                for (int k = 0; k < detailTables.Length; k = k + 1)
                {
                    detailTable = detailTables[k];
                    // Each missing index adds one block to the log: the dialog id with its caption
                    // and name, then the table, field and control caption, then a blank line; a
                    // control whose list names several tables can add several blocks.
                    if (!this.IndexExists(schemaInfo, detailTable, detailField))
                    {
                        RecordBuffer dialogBuffer = new RecordBuffer();
                        this.Document.ConnectionTools.BufferValue("select CAPTION,DIALOGNAME from TB_GN_DIALOG where id=" + Conversions.ToString(Results.LngValue("DIALOG_ID")), dialogBuffer);
                        this.mLogFile.WriteLine(string.Format(CultureInfo.CurrentCulture, Resources.DialogIdCaptionDialogName, Results.LngValue("DIALOG_ID"), dialogBuffer.StrValue("CAPTION"), dialogBuffer.StrValue("DIALOGNAME")));
                        this.mLogFile.WriteLine(string.Format(CultureInfo.CurrentCulture, Resources.MissingIndexBadPerformance, detailTable, detailField, Results.StrValue("CAPTION").ToUpper().Trim()));
                        this.mLogFile.WriteLine();
                    }
                }
            }

            Results.Close();
            this.Document.ApplicationObject.Info.Hide();
        }

        private bool IndexExists(ISchemaInfo schemaInfo, string tableName, string columnName)
        {
            // A table the schema does not know counts as having no index; otherwise the field only
            // has to appear among the attributes of any one index, in any position.
            if (schemaInfo.TryGetTable(tableName, out ITable table))
            {
                foreach (IIndex index in table.Indexes)
                {
                    foreach (IAttribute attribute in index.Attributes)
                    {
                        if (string.Equals(attribute.Name, columnName, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
