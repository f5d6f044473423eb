/*
 * Exercises the editors' controls through the same properties, events and child controls their
 * callers use. Each test sets input the way a user or an editor would, then checks the values read
 * back and how often change events fire. Some tests reach a child control by name to act as the
 * user. The colour box test closes a modal dialog from a timer while the selection setter is still
 * running.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor;
using Autodesk.MisaLor.Studio.UI.CoordSys;
using Autodesk.MisaLor.Studio.UI.LayerEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    /// <summary>The editors' controls written from their callers: the rules the editors rest on.</summary>
    public class StudioControlsTests
    {
        [Fact]
        public void TheFeatureDataSetupWritesANewGeometryToTheLayerAndReportsItOnce()
        {
            var layer = new VectorLayerDefinition { FeatureName = "Parcels", Geometry = "Geom" };
            var editor = new FeatureDataSetupEditor();
            // The layer holds the geometry the editor writes back; the event reports the old and
            // new names.
            editor.VectorLayer = layer;
            FeatureDataSetupEditor.FeatureGeometryChangedEventArgs seen = null;
            int raised = 0;
            editor.FeatureGeometryChanged += (s, e) => { seen = e; raised++; };
            Assert.True(editor.EnableStyleEditor);

            // Typing into the geometry box puts the editor in an editing state, which EndEditing
            // closes.
            editor.Controls["geometryTextBox"].Text = "Shape";
            Assert.True(editor.IsEditingItem);
            editor.EndEditing();
            // A second EndEditing with nothing pending must not raise the event again, so it fires
            // exactly once.
            editor.EndEditing();

            Assert.Equal("Shape", layer.Geometry);
            Assert.Equal(1, raised);
            Assert.Equal("Geom", seen.OldGeometry);
            Assert.Equal("Shape", seen.NewGeometry);
            Assert.False(editor.IsEditingItem);

            // An empty geometry turns EnableStyleEditor off.
            editor.Controls["geometryTextBox"].Text = "";
            editor.EndEditing();
            Assert.False(editor.EnableStyleEditor);
        }

        [Fact]
        public void TheRotationBoxTellsConstantsFromExpressionsAndStoresTypedAnglesInvariantly()
        {
            var box = new RotationComboBox();
            int changed = 0;
            box.RotationChanged += (s, e) => changed++;

            // Setting Rotation from code raises no RotationChanged; only a pick in the combo does,
            // as the counts 0 and then 1 show.
            box.Rotation = "45";
            Assert.True(box.RotationIsConstant);
            // A text that is not a plain number counts as an expression.
            box.Rotation = "[Heading] + 90";
            Assert.False(box.RotationIsConstant);
            Assert.Equal(0, changed);

            var combo = (ComboBox)box.Controls["comboBox"];
            // Entry 4 is the 90 degree angle, as the assert below shows; picking it stores the
            // angle in invariant form and raises one change.
            combo.SelectedIndex = 4;
            Assert.Equal("90", box.Rotation);
            Assert.True(box.RotationIsConstant);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void TheLineStyleBoxMatchesStyleNamesIgnoringCaseAndClearsOnAnUnknownOne()
        {
            var box = new LineStyleComboBox();
            int changed = 0;
            box.SelectedIndexChanged += (s, e) => changed++;

            // The name is matched ignoring case and read back in its listed spelling, with a
            // single selection change.
            box.Style = "dashdot";
            Assert.Equal("DashDot", box.Style);
            Assert.Equal(1, changed);

            // An unknown name leaves no selection, so Style reads empty.
            box.Style = "NoSuchStyle";
            Assert.Equal("", box.Style);
        }

        [Fact]
        public void TheMapSetEditorEditsACopyAndKeepsTheDefaultGroup()
        {
            var groups = new ApplicationDefinitionMapGroupCollection();
            groups.AddMapGroup(new ApplicationDefinitionMapGroup { Id = ApplicationDefinitionMapGroup.DEFAULT_ID });
            groups.AddMapGroup(new ApplicationDefinitionMapGroup { Id = "Overview" });
            var dialog = new ApplicationDefinitionMapSetEditor();
            // The dialog copies the collection it is given, so removals show only in
            // dialog.MapGroups and the caller's groups stay whole.
            dialog.MapGroups = groups;
            var list = (ListBox)dialog.Controls["listBoxGroups"];

            // Removing the default group is refused, while any other group is removed.
            list.SelectedItem = ApplicationDefinitionMapGroup.DEFAULT_ID;
            dialog.RemoveSelected();
            list.SelectedItem = "Overview";
            dialog.RemoveSelected();

            Assert.NotSame(groups, dialog.MapGroups);
            Assert.NotNull(dialog.MapGroups.GetMapGroup(ApplicationDefinitionMapGroup.DEFAULT_ID));
            Assert.Null(dialog.MapGroups.GetMapGroup("Overview"));
            Assert.NotNull(groups.GetMapGroup("Overview"));
        }

        [Fact]
        public void TheTreeGridListsEachRootWithItsSubtreeIndentedAndColoured()
        {
            var tree = new TreeGrid();
            tree.Columns.Add("Layer");
            tree.Columns.Add("Background");
            // ColorColumnIndex names the column whose cell takes a node's ColorSubItemValue as its
            // back colour.
            tree.ColorColumnIndex = 1;
            // After ClearRoot, Root is filled in and then handed to AddRoot, which lists it with
            // its subtree.
            tree.ClearRoot();
            tree.Root.Text = "Server";
            var roads = new TreeGridNode { Text = "Roads", Level = 1, ColorSubItemValue = Color.Blue };
            roads.Children.Add(new TreeGridNode { Text = "Highways", Level = 2 });
            tree.Root.Children.Add(roads);
            tree.Root.Children.Add(new TreeGridNode { Text = "Rivers", Level = 1 });
            tree.AddRoot(tree.Root);

            Assert.Equal(new[] { "Server", "Roads", "Highways", "Rivers" }, tree.Items.Cast<ListViewItem>().Select(i => i.Text));
            // Indent follows each node's Level, and children are listed right after their parent,
            // so Highways comes before Rivers.
            Assert.Equal(new[] { 0, 1, 2, 1 }, tree.Items.Cast<ListViewItem>().Select(i => i.IndentCount));
            Assert.Equal(Color.Blue, tree.Items[1].SubItems[1].BackColor);
        }

        [Fact]
        public void TheHtmlViewerKeepsAViewHistoryAndHandsBackTheDrawnBounds()
        {
            var viewer = new HtmlViewer();
            var scales = new System.Collections.Generic.List<double>();
            viewer.MapScaleChanged += s => scales.Add(s);
            // The map starts at scale 1000 centred at (100, 200); SetMap itself reports that first
            // 1000.
            viewer.SetMap("", "Library://Maps/City.MapDefinition", new Point2D(100, 200), 1000, false);

            // ZoomIn halves the scale to 500; PreviousView and NextView walk the history, and each
            // step reports its scale again.
            viewer.ExecuteCommand(EMapViewerCommand.ZoomIn);
            Assert.Equal(500, viewer.MapScale);
            viewer.ExecuteCommand(EMapViewerCommand.PreviousView);
            Assert.Equal(1000, viewer.MapScale);
            viewer.ExecuteCommand(EMapViewerCommand.NextView);
            Assert.Equal(500, viewer.MapScale);
            Assert.Equal(new double[] { 1000, 500, 1000, 500 }, scales);

            // DrawBounds starts digitizing; DrawRect ends it and keeps the rectangle as the
            // bounds.
            viewer.DrawBounds();
            Assert.True(viewer.IsDigitizing());
            viewer.DrawRect(new MdfBox2D(1, 2, 3, 4));
            Assert.False(viewer.IsDigitizing());
            Assert.Equal(3, viewer.GetBounds().MaxX);
            viewer.ClearRect();
            // Once the rectangle is cleared, GetBounds falls back to the map extents.
            Assert.Equal(viewer.Extents.MaxX, viewer.GetBounds().MaxX);
        }
    
        [Fact]
        public void TheEnhancedEditorsRuleKindFollowsItsSymbolsGeometryContext()
        {
            var text = new Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition();
            text.Graphics.GraphicBases.Add(new Autodesk.Gis.ObjectModels.SymbolDefinition.Text { Content = "'A'" });
            var label = new CompositeRule();
            label.CompositeSymbolization.SymbolInstances.Add(new SymbolInstance { SimpleSymbolDefinition = text, GeometryContext = GeometryContextType.Point });
            var area = new CompositeRule();
            area.CompositeSymbolization.SymbolInstances.Add(new SymbolInstance { GeometryContext = GeometryContextType.Polygon });

            // The rule kind comes from its symbol instances' geometry context, Point or Polygon
            // here. A symbol whose definition holds a Text graphic counts as a text symbol; one
            // with no definition does not.
            var labelRule = new CompositeRuleViewModel(label, null);
            var areaRule = new CompositeRuleViewModel(area, null);

            Assert.True(labelRule.IsPointRule);
            Assert.False(labelRule.IsAreaRule);
            Assert.True(Assert.Single(labelRule.SymbolInstances).IsTextSymbol);
            Assert.True(areaRule.IsAreaRule);
            Assert.False(areaRule.IsLineRule);
            Assert.False(areaRule.SymbolInstances[0].IsTextSymbol);
        }

        [Fact]
        public void TheSpatialContextEditorsFindDictionarySystemsByEpsgCodeAndWkt()
        {
            Assert.Equal("LL84", CoordSysUtils.EPSGCodeToMentorCode("4326"));
            // The WKT built from an EPSG code carries the dictionary's own name, which maps back
            // to that same code.
            string wkt = CoordSysUtils.EPSGCodeToWkt("32632");
            Assert.Contains("UTM84-32N", wkt);
            Assert.Equal("UTM84-32N", CoordSysUtils.FdoWKTStringMapsToMentorCS(wkt));
            Assert.True(CoordSysUtils.IsValidMentorCS("LL84"));

            // Input that is not a number, or a code with no match, gives an empty string.
            Assert.Equal("", CoordSysUtils.EPSGCodeToWkt("EPSG"));
            Assert.Equal("", CoordSysUtils.EPSGCodeToMentorCode("999999"));
            Assert.False(CoordSysUtils.IsValidMentorCS("NO-SUCH-CS"));
        }

        [Fact]
        public void TheColorBoxStillOpensItsDialogOnTheCustomEntryAfterItsListShrinks()
        {
            var box = new ColorComboBox { ShowDefault = true, ShowTransparent = true };
            box.Color = Color.FromArgb(1, 2, 3);            // the custom entry, last of 19
            box.ShowDefault = false;                         // 18 entries now
            var combo = (ComboBox)box.Controls["comboBox"];
            bool asked = false;
            // The colour dialog opens modally inside the SelectedIndex setter, so only a timer on
            // the same message loop can close it.
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // The user cancels the colour dialog.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { asked = true; dialog.Close(); }
            };
            timer.Start();
            // The last of the 18 entries is the custom one; picking it must still open the dialog
            // after the list shrank.
            combo.SelectedIndex = combo.Items.Count - 1;
            timer.Stop();

            Assert.True(asked);
            // A cancelled dialog leaves no selection.
            Assert.Equal(-1, combo.SelectedIndex);
        }

        [Fact]
        public void TheEditorsReadBackTheIntegersTheyShowWithGroupSeparators()
        {
            // The shown string carries the current culture's group separators, and reading it back
            // must handle them.
            string shown = Conversion.IntegerToLocaleSpecificString(1234567);
            Assert.Equal(1234567, Conversion.LocaleSpecificStringToInteger(shown));
            // A plain negative number with no separators reads back too.
            Assert.Equal(-42, Conversion.LocaleSpecificStringToInteger("-42"));
        }
}
}
