/*
 * Builds the form tables on a fresh SQLite file with Number and Varchar2 columns. It seeds two
 * layouts of PIPE, a detail dialog PIPE_PART, three controls, one script row and one detail link.
 * It then runs CopyToLayout's export, rename and import against them. In place of the model load
 * and Connect, the constructor sets the private dialog list and the document's connection by
 * reflection. Tests check the resulting rows with plain SQL through Scalar and Long, and Dispose
 * deletes both files after the connections and the SQLite pool have let go of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    /// <summary>
    /// The copy of stored dialog definitions that Dialogs.Duplicate makes (export, new layout
    /// name, import), on an SQLite file holding the form tables.
    /// </summary>
    public class DialogDuplicateTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        static DialogDuplicateTests()
        {
            // the tbp folders of the test run, the build folder with the SQLite data access plug-in among them
            _ = TestTbpFolder.File;
        }

        public DialogDuplicateTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            CreateFormTables();
            // the dialog list, as the connection's meta table load (which needs a whole model) makes it
            typeof(TBConnection).GetField("_dialogList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Data.Doc.Forms.DialogList(connection));
            document = new DocumentImplementation(null);
            // the document's connection, as its Connect sets it from the workspace
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(file.FileName);
            System.IO.File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// These are the text columns of TB_GN_DIALOG, made Varchar2(100) by Table; the number
        /// columns below become Number(10,0).
        /// </summary>
        private static readonly string[] DialogTextColumns =
        {
            "DIALOGNAME", "TABLENAME", "KEYCOLUMNNAME", "CAPTION", "REGISTERNAMES", "TABGROUPSUSPEND", "MASTER_FIELDNAME",
            "DETAIL_FIELDNAME", "DEFAULTORDERBY", "HELPFILENAME", "HELPCONTEXT", "HELPURL", "LANGUAGE_GROUP", "CAPTION_LID", "DIALOGLAYOUTNAME",
        };

        private static readonly string[] DialogNumberColumns =
        {
            "TOOLBAR_ID", "DEFAULTHEIGHT", "DEFAULTWIDTH", "DEFAULTLEFT", "DEFAULTTOP", "DEFAULTTAB", "DEFAULTISDOCKED", "DETAILHEIGHT",
            "AUTOTABORDER", "AUTOGRIDORDER", "DEFAULTMODE", "DEFAULTTABSVISIBLE", "STARTMODE",
        };

        private void CreateFormTables()
        {
            ISchemaInfo schema = connection.GetSchemaInfo();
            // Each call makes a table with an ID Number(10,0) primary key, and the key is named
            // after the table plus "_PK".
            Table(schema, "TB_GN_DIALOG", DialogTextColumns, DialogNumberColumns);
            Table(schema, "TB_GN_DIALOG_BAR", new[] { "NAME" }, new string[0]);
            Table(schema, "TB_GN_CONTROL", new[] { "NAME", "SCRIPT_ID" }, new[] { "DIALOG_ID" });
            Table(schema, "TB_GN_DIALOG_DETAIL", new[] { "DETAIL_DIALOG_NAME" }, new[] { "MASTER_DIALOG_ID", "TABORDER" });
            // The script code table's ID is Varchar2(40) and holds text keys such as 'c1', so this
            // table is built here rather than with Table.
            var id = schema.CreateAttribute("ID", false, DataType.Varchar2, null, null, 40, null);
            schema.CreateTable("TB_GN_DIALOG_SCRIPTCODE", new List<IAttribute>
            {
                id,
                schema.CreateAttribute("DIALOG_ID", true, DataType.Number, 10, 0, null, null),
                schema.CreateAttribute("SCRIPT_ID", true, DataType.Varchar2, null, null, 40, null),
                schema.CreateAttribute("SCRIPTCODE", true, DataType.Varchar2, null, null, 4000, null),
                schema.CreateAttribute("ORDER_INDEX", true, DataType.Number, 10, 0, null, null),
            }, "TB_GN_DIALOG_SCRIPTCODE_PK", new[] { id }, null);
            // The control sequence starts at 500, so the tests expect control ids for copies to
            // come out as 500, 501 and 502, well apart from the seeded 10 to 12.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_GN_CONTROL_S1", 500);

            Execute("insert into TB_GN_DIALOG_BAR (ID, NAME) values (1, 'Feature')");
            // Dialog 5 is PIPE in the default layout, with no layout name, a caption and bar 1; 6
            // is PIPE in layout Other; 7 is PIPE_PART, which 5 lists as its detail. Controls 10
            // and 11 belong to 5, with 10 carrying script S1, and control 12 belongs to 7.
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, CAPTION, TOOLBAR_ID) values (5, 'PIPE', 'PIPE', 'Pipe', 1)");
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, DIALOGLAYOUTNAME) values (6, 'PIPE', 'PIPE', 'Other')");
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME) values (7, 'PIPE_PART', 'PIPE_PART')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME, SCRIPT_ID) values (10, 5, 'LENGTH', 'S1')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME) values (11, 5, 'NAME')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME) values (12, 7, 'PART')");
            Execute("insert into TB_GN_DIALOG_SCRIPTCODE (ID, DIALOG_ID, SCRIPT_ID, SCRIPTCODE, ORDER_INDEX) values ('c1', 5, 'S1', 'End Sub', 1)");
            Execute("insert into TB_GN_DIALOG_DETAIL (ID, MASTER_DIALOG_ID, DETAIL_DIALOG_NAME, TABORDER) values (1, 5, 'PIPE_PART', 1)");
        }

        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns)
        {
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        private object Scalar(string sql)
        {
            using (var command = new Command(sql, connection))
                return command.ExecuteScalar();
        }

        /// <summary>
        /// Convert.ToInt64 accepts whichever numeric type the scalar comes back as; a null
        /// reference becomes 0.
        /// </summary>
        private long Long(string sql) => Convert.ToInt64(Scalar(sql));

        /// <summary>What Dialogs.Duplicate does with the stored rows: export, rename the layout, import.</summary>
        private List<long> CopyToLayout(long dialogId, string layoutName, bool overwriteGlobal, bool overwriteCustomer)
        {
            // The data set starts null and is read right after the call, so ExportDialog must fill
            // it through the ref parameter.
            DataSet dataSet = null;
            var export = new DialogExport(document);
            export.ExportDialog(new List<long> { dialogId }, ref dataSet);
            foreach (DataRow row in dataSet.Tables["TB_GN_DIALOG"].Rows)
                row["DIALOGLAYOUTNAME"] = layoutName;
            // The two flags pass straight to ImportDialog; the second test shows that an existing
            // customer dialog with the same name and layout is replaced only when the last flag is
            // set.
            new DialogImport(document.Connection).ImportDialog(document, dataSet, export.ExportedDialogIds, overwriteGlobal, overwriteCustomer);
            // These are the ids the export collected: the given dialog plus its detail dialogs.
            return export.ExportedDialogIds;
        }

        [Fact]
        public void DuplicateCopiesTheDialogAndItsDetailDialogUnderNewIds()
        {
            var exported = CopyToLayout(5, "Copy", false, false);

            // the detail dialog is found in the default layout, the other layout of PIPE stays out
            Assert.Equal(new List<long> { 5, 7 }, exported);
            long copy = Long("select ID from TB_GN_DIALOG where DIALOGNAME='PIPE' and DIALOGLAYOUTNAME='Copy'");
            long partCopy = Long("select ID from TB_GN_DIALOG where DIALOGNAME='PIPE_PART' and DIALOGLAYOUTNAME='Copy'");
            // New ids land above the seeded 7 and below 10000, where customer ids start, and the
            // detail copy gets its own id.
            Assert.True(copy > 7 && copy < 10000 && partCopy > 7 && partCopy != copy);
            Assert.Equal("Pipe", Scalar("select CAPTION from TB_GN_DIALOG where ID=" + copy));
            // the same bar, found by its name
            Assert.Equal(1L, Long("select TOOLBAR_ID from TB_GN_DIALOG where ID=" + copy));
            Assert.Equal(1L, Long("select count(*) from TB_GN_DIALOG_BAR"));

            // controls get ids from their sequence; the formula's code rows follow a new script id
            Assert.Equal(new[] { 500L, 501L }, new[] { Long("select ID from TB_GN_CONTROL where DIALOG_ID=" + copy + " and NAME='LENGTH'"), Long("select ID from TB_GN_CONTROL where DIALOG_ID=" + copy + " and NAME='NAME'") });
            // The sequence hands out 500 and 501 to the copies of 5's controls and 502 to the copy
            // of 7's control.
            Assert.Equal(502L, Long("select ID from TB_GN_CONTROL where DIALOG_ID=" + partCopy));
            string scriptId = (string)Scalar("select SCRIPT_ID from TB_GN_CONTROL where ID=500");
            Assert.NotEqual("S1", scriptId);
            Assert.Equal("End Sub", Scalar("select SCRIPTCODE from TB_GN_DIALOG_SCRIPTCODE where DIALOG_ID=" + copy + " and SCRIPT_ID='" + scriptId + "'"));
            Assert.Equal("PIPE_PART", Scalar("select DETAIL_DIALOG_NAME from TB_GN_DIALOG_DETAIL where MASTER_DIALOG_ID=" + copy));

            // the source keeps its rows, and the document's dialog list reads the copy
            Assert.Equal(2L, Long("select count(*) from TB_GN_CONTROL where DIALOG_ID=5"));
            Assert.Equal(1L, Long("select count(*) from TB_GN_DIALOG_SCRIPTCODE where SCRIPT_ID='S1'"));
            Assert.Contains(connection.DialogList["PIPE"], d => d.ID == copy && d.DialogLayoutName == "Copy");
        }

        [Fact]
        public void ExistingLayoutIsReplacedOnlyWhenTheFlagOfItsKindIsSet()
        {
            // a customer dialog (id from 10000 on) of that name and layout
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, DIALOGLAYOUTNAME) values (10001, 'PIPE_PART', 'PIPE_PART', 'Copy')");
            Execute("insert into TB_GN_CONTROL (ID, DIALOG_ID, NAME) values (20, 10001, 'OWN')");

            CopyToLayout(7, "Copy", true, false);
            Assert.Equal(1L, Long("select count(*) from TB_GN_DIALOG where DIALOGNAME='PIPE_PART' and DIALOGLAYOUTNAME='Copy'"));
            // With only the first flag set, customer dialog 10001 keeps its row and its own
            // control OWN, and no second Copy dialog is added.
            Assert.Equal("OWN", Scalar("select NAME from TB_GN_CONTROL where DIALOG_ID=10001"));

            CopyToLayout(7, "Copy", false, true);
            // With the second flag the existing row keeps its id 10001 but its controls are
            // replaced: OWN is gone and the copy's PART is its only control.
            Assert.Equal(10001L, Long("select ID from TB_GN_DIALOG where DIALOGNAME='PIPE_PART' and DIALOGLAYOUTNAME='Copy'"));
            Assert.Equal("PART", Scalar("select NAME from TB_GN_CONTROL where DIALOG_ID=10001"));
            Assert.Equal(1L, Long("select count(*) from TB_GN_CONTROL where DIALOG_ID=10001"));
        }
    }
}
