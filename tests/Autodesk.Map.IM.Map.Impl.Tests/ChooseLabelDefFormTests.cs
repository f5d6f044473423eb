/*
 * Builds the label tables and rows that tie the label class PIPE_TBL to PIPE, places the
 * connection's label collections by reflection, then opens the label-definition dialog from an
 * application with no active document and checks that its auto-zoom check box drives IsAutoZoom.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Map;
using Xunit;
using WinForms = System.Windows.Forms;

/// <summary>
/// The dialog that chooses label definitions, on the document of <see cref="MapOptionPagesTests"/>: a line class PIPE
/// whose label class PIPE_TBL the label table names.
/// </summary>
public partial class MapOptionPagesTests
{
    /// <summary>
    /// A selection of one feature class with no features, no filter options and a count of zero;
    /// the test sets only Class.
    /// </summary>
    private sealed class PipeSelection : IDynamicSelectionProvider
    {
        public FeatureClass Class;
        public IDictionary<long, string> FilterOptions => new Dictionary<long, string>();
        public long Filter { get; set; }
        public FeatureClass FeatureClass => Class;
        public IEnumerable<Feature> Features => new Feature[0];
        public long Count => 0;
    }

    /// <summary>An application with no document open; the placing of its windows, bound to WPF, is left out under Mono.</summary>
    private sealed class NoDocumentApplication : Autodesk.Map.IM.Forms.ApplicationImpl
    {
        public override void LocateForm(WinForms.Form form, bool saveSize)
        {
        }

        /// <summary>
        /// Empty, so this application logs out of no system connection.
        /// </summary>
        protected override void LogOutSysConnection(bool ignoreErrors)
        {
        }
    }

    [Fact]
    public void TheAutoZoomBoxOfTheLabelDialogCanBeToggledWhileNoDocumentIsActive()
    {
        CreatePipeClass();
        ISchemaInfo schema = connection.GetSchemaInfo();
        // PIPE_TBL uses the key FID, so Table gives it a GEOM column right after the key; TB_LABEL
        // and TB_LABEL_DEF use the default ID key.
        FeatureUpdatersTests.Table(schema, "PIPE_TBL", new[] { "NAME" }, new[] { "FID_PARENT" }, "FID");
        FeatureUpdatersTests.Table(schema, "TB_LABEL", new string[0], new[] { "PARENT_F_CLASS_ID", "TBL_F_CLASS_ID" });
        FeatureUpdatersTests.Table(schema, "TB_LABEL_DEF", new[] { "NAME", "DTEXT", "EXAMPLE", "PRE", "SUF", "SELECT_STATEMENT", "SELECT_STATEMENT_GEOMETRY", "SCALE_SELECT_STATEMENT" },
            new[] { "LABEL_ID", "ABSOLUTE_OFFSET_X", "ABSOLUTE_OFFSET_Y", "ACTIVE", "AUTO_LABEL", "HORIZONTAL_ALIGNMENT", "IS_RELATIVE_ORIENTATION", "ORIENTATION",
                "OVERWRITE_LABEL_TEXT_WITH_NULL", "POSITION_ALONG_OBJECT", "RELATIVE_OFFSET_X", "RELATIVE_OFFSET_Y", "SCALE", "TEXT_READABLE_ON_LAYOUT",
                "USER_SELECTS_POSITION", "VERTICAL_ALIGNMENT" });
        // The TB_DICTIONARY row has 23 positional values in the column order FeatureUpdatersTests
        // gives that table: class id 8, name PIPE_TBL, topic 1, model class id 8; the TB_LABEL row
        // then links parent class 7, PIPE, to class 8.
        foreach (var sql in new[] { "insert into TB_DICTIONARY values (8, 'PIPE_TBL', 'Pipe labels', 'A', 'N', 'A', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 8)",
            "insert into TB_LABEL (ID, PARENT_F_CLASS_ID, TBL_F_CLASS_ID) values (1, 7, 8)" })
        {
            using (var command = new Autodesk.Map.IM.Data.Provider.Command(sql, connection))
                command.ExecuteNonQuery();
        }
        LoadFeatureClasses();
        // The same reflection step as FeatureUpdatersTests.SetConnection, written out here because
        // that helper is a private instance method of another class.
        foreach (var (field, type) in new[] { ("_labels", typeof(Labels)), ("_labelDefs", typeof(LabelDefs)) })
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }
        var noDocument = new NoDocumentApplication();
        Assert.Null(noDocument.Documents.Active);

        using (var form = new ChooseLabelDefForm(noDocument, new PipeSelection { Class = connection.FeatureClasses["PIPE"] }))
        {
            Assert.False(form.IsAutoZoom);
            // The private chkAutoZoom box is reached by reflection and ticked as a user would;
            // IsAutoZoom must follow it from false to true.
            var autoZoom = (WinForms.CheckBox)typeof(ChooseLabelDefForm).GetField("chkAutoZoom", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            autoZoom.Checked = true;
            Assert.True(form.IsAutoZoom);
        }
    }
}
