/*
 * Opens the composite rule and theming dialogs over a point layer. IStyleEditorContext and
 * IUtilityContext are answered by RealProxy objects, so the host lists one Sites class whose only
 * property, Geom, is a point geometry. Each test builds rules from PointRule, fills a dialog with
 * SetContents and finds controls by name through the All and Hosted walks. It then checks the
 * enabled geometry kinds, the parameter editors, whether edits reach the caller's rules, and the
 * values the theming editor shows. The rule editor edits a copy, and the theming editor changes
 * the caller's rules only on OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.Feature;
using Xunit;

namespace Autodesk.Gis.UI.StyleEditor.Tests
{
    /// <summary>
    /// The rule and theming dialogs over a point layer whose one geometry property the host lists.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>Answers a call by its method name; other calls get the type's default.</summary>
        private class Host : RealProxy
        {
            /// <summary>
            /// Maps a method name to its answer; property getters arrive under names such as
            /// get_UtilityContext.
            /// </summary>
            private readonly Func<string, object> answer;
            public Host(Type type, Func<string, object> answer) : base(type) { this.answer = answer; }
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Type type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                // A null return would not fit a value-type method, so a default instance is made
                // instead; void is excluded because Activator cannot create it.
                object value = answer(call.MethodName) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
                // The reply carries no out arguments and no call context.
                return new ReturnMessage(value, null, 0, null, call);
            }
        }

        /// <summary>
        /// FeatureName "S:Sites" joins schema and class name to match the class the host lists
        /// below, and Geometry names its Geom property.
        /// </summary>
        private static readonly VectorLayerDefinition Layer = new VectorLayerDefinition { ResourceId = "Library://Sites.FeatureSource", FeatureName = "S:Sites", Geometry = "Geom" };

        private static IStyleEditorContext Context()
        {
            FeatureClass sites = new FeatureClass { SchemaName = "S", Name = "Sites" };
            sites.FeatureProperties.Add(new FeatureProperty { Name = "Geom", GeometryType = FeatureGeometryType.GeometryType_Point });
            // The utility context lists only the Sites class, and every other call gets null or a
            // default.
            IUtilityContext utility = (IUtilityContext)new Host(typeof(IUtilityContext), m => m == "GetFeatureClasses" ? new List<FeatureClass> { sites } : null).GetTransparentProxy();
            // The style editor context answers only the UtilityContext getter, handing back the
            // utility proxy.
            return (IStyleEditorContext)new Host(typeof(IStyleEditorContext), m => m == "get_UtilityContext" ? utility : null).GetTransparentProxy();
        }

        /// <summary>A rule whose one point instance draws a marker with a named and an unnamed parameter.</summary>
        private static CompositeRule PointRule()
        {
            SimpleSymbolDefinition marker = new SimpleSymbolDefinition { Name = "Marker", PointUsage = new PointUsage() };
            // FILL has a display name while ROT does not, so ROT's editor is labelled by its
            // identifier.
            marker.ParameterDefinition.Parameters.Add(new Parameter { Identifier = "FILL", DisplayName = "Fill colour", DataType = DataType.FillColor, DefaultValue = "0xFF000000" });
            marker.ParameterDefinition.Parameters.Add(new Parameter { Identifier = "ROT", DataType = DataType.Angle, DefaultValue = "0" });
            // The instance comes with a FILL override, which the transparency test looks up with
            // First and changes.
            SymbolInstance instance = DefaultSymbolizations.CreateInstance(marker, GeometryContextType.Point);
            // As a layer definition read from a file gives them: the editors compare these with "".
            instance.ResourceId = instance.PositioningAlgorithm = "";
            instance.DrawLast = "false";
            // Device units are the starting value that the map-units radio button tests change.
            instance.SizeContext = SizeContext.DeviceUnits;
            CompositeRule rule = new CompositeRule();
            rule.CompositeSymbolization.SymbolInstances.Add(instance);
            return rule;
        }

        private static IEnumerable<Control> All(Control root)
        {
            // Walks the child tree depth first, each control before its descendants; controls
            // hosted in tool strip items are not children and are not reached.
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Like All, and also the controls that tool strips host.</summary>
        private static IEnumerable<Control> Hosted(Control root)
        {
            IEnumerable<Control> hosted = root is ToolStrip strip ? strip.Items.OfType<ToolStripControlHost>().Select(h => h.Control) : Enumerable.Empty<Control>();
            // Distinct stops a control that is both a child and a hosted item from being walked
            // twice.
            return root.Controls.Cast<Control>().Concat(hosted).Distinct().SelectMany(c => new[] { c }.Concat(Hosted(c)));
        }

        /// <summary>The radio button of the style tab, under the named editor.</summary>
        private static RadioButton MapUnits(Control dialog, string editor)
        {
            // First throws InvalidOperationException if the editor, its style panel or the radio
            // button is missing, failing the test at that point.
            Control style = All(All(dialog).First(c => c.Name == editor)).First(c => c.Name == "compositeSymbolizationEditorStyle");
            return All(style).OfType<RadioButton>().First(r => r.Text == "Map units");
        }

        [Fact]
        public void ARuleIsEditedOnACopyThatTheDialogHandsBack()
        {
            CompositeRule rule = PointRule();
            using (CompositeRuleEditor editor = new CompositeRuleEditor())
            {
                editor.SetContents(Context(), Layer, rule, SymbolizationType.Style);
                // Only the point option is enabled, because the layer's Geom property is a point
                // geometry.
                Assert.Equal(new[] { true, false, false }, new[] { "radioButtonPoint", "radioButtonLine", "radioButtonPolygon" }.Select(n => All(editor).First(c => c.Name == n).Enabled));

                MapUnits(editor, "geometrySwitcher").Checked = true;

                // The dialog hands back its edited copy with the new size context, while the rule
                // passed in keeps device units.
                Assert.Equal(SizeContext.MapUnits, editor.GetSymbolization().SymbolInstances[0].SizeContext);
                Assert.Equal(SizeContext.DeviceUnits, rule.CompositeSymbolization.SymbolInstances[0].SizeContext);
            }
        }

        [Fact]
        public void TheInstanceShowsAnEditorForEachOfItsParameters()
        {
            using (CompositeRuleEditor editor = new CompositeRuleEditor())
            {
                editor.SetContents(Context(), Layer, PointRule(), SymbolizationType.Style);

                Control[] point = All(All(editor).First(c => c.Name == "geometrySwitcher")).ToArray();
                Assert.Equal("Symbol:", point.First(c => c.Name == "label").Text);
                Control parameters = point.First(c => c.Name == "panelParameterEditors");
                // The parameter strips are ordered by Top so the check follows their place on
                // screen, not their order in the control collection.
                Assert.Equal(new[] { "Fill colour", "ROT" }, parameters.Controls.Cast<ToolStrip>().OrderBy(t => t.Top).Select(t => t.Items["toolStripLabelName"].Text));
            }
        }

        [Theory]
        [InlineData("buttonOK", SizeContext.MapUnits)]
        [InlineData("buttonCancel", SizeContext.DeviceUnits)]
        public void ThemedRulesKeepTheirEditsOnlyWhenTheDialogIsAccepted(string button, SizeContext kept)
        {
            CompositeTypeStyle style = new CompositeTypeStyle();
            style.CompositeRules.Add(PointRule());
            // The style holds two rules, and the assertion below expects both to change together.
            style.CompositeRules.Add(PointRule());
            using (CompositeThemingEditor editor = new CompositeThemingEditor())
            {
                editor.SetContents(Context(), Layer, style, new CompositeRule(), SymbolizationType.Style, new List<ColorPalette> { new ColorPalette("Warm") { "0xFFFF0000" } });
                // The form is shown so that its buttons can be clicked.
                editor.Show();

                MapUnits(editor, "styleAndLabelSwitcher").Checked = true;
                All(editor).OfType<Button>().First(b => b.Name == button).PerformClick();

                // Accepting writes the map-units edit into every rule of the caller's style, and
                // cancelling leaves each rule with device units.
                Assert.All(style.CompositeRules, r => Assert.Equal(kept, r.CompositeSymbolization.SymbolInstances[0].SizeContext));
            }
        }

        [Fact]
        public void AThemedColourStartsWithItsStoredTransparency()
        {
            CompositeTypeStyle style = new CompositeTypeStyle();
            for (int i = 0; i < 2; i++)
            {
                CompositeRule rule = PointRule();
                // Both rules store the same FILL colour, whose leading byte is 0x40, unlike the
                // palette colour, whose leading byte is 0xFF.
                rule.CompositeSymbolization.SymbolInstances[0].ParameterOverrides.Overrides.First(o => o.ParameterIdentifier == "FILL").ParameterValue = "0x400000FF";
                style.CompositeRules.Add(rule);
            }
            using (CompositeThemingEditor editor = new CompositeThemingEditor())
            {
                editor.SetContents(Context(), Layer, style, new CompositeRule(), SymbolizationType.Style, new List<ColorPalette> { new ColorPalette("Warm") { "0xFFFF0000" } });
                editor.Show();

                // The single slider starts at 74 from the stored colour rather than from the
                // palette; Hosted is used so that a track bar hosted in a tool strip is found too.
                Assert.Equal(74, Hosted(editor).OfType<TrackBar>().Single().Value);
            }
        }

        [Fact]
        public void AThemedSymbolShowsItsHeightFromItsExtent()
        {
            CompositeTypeStyle style = new CompositeTypeStyle();
            for (int i = 0; i < 2; i++)
            {
                CompositeRule rule = PointRule();
                // The path runs from 0,0 to 4,2, so its extent is 4 wide and 2 high.
                rule.CompositeSymbolization.SymbolInstances[0].SimpleSymbolDefinition.Graphics.GraphicBases.Add(new Path { Geometry = "M 0,0 L 4,2" });
                // With a vertical scale of 1 the shown height equals the extent's height of 2.
                rule.CompositeSymbolization.SymbolInstances[0].ScaleY = "1";
                style.CompositeRules.Add(rule);
            }
            using (CompositeThemingEditor editor = new CompositeThemingEditor())
            {
                editor.SetContents(Context(), Layer, style, new CompositeRule(), SymbolizationType.Style, new List<ColorPalette> { new ColorPalette("Warm") { "0xFFFF0000" } });
                editor.Show();

                ToolStrip height = All(editor).OfType<ToolStrip>().First(t => t.Name == "themingParameterEditorHeight");
                // The height strip holds a single text box, which shows the value as text.
                Assert.Equal("2", height.Items.OfType<ToolStripTextBox>().Single().Text);
            }
        }
    }
}
