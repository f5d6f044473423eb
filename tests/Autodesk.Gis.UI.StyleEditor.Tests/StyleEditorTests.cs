/*
 * Checks CompositeRuleInterpolator and FontHeightEditor without a host; the context proxy answers
 * every call with null because the rules carry their marker inline. Rules builds one instance per
 * rule, all sharing a single marker definition and each overriding ROT and then FILL. Value reads
 * an override back by rule and position. The interpolator tests show the first and last rules
 * fixing the ends of a blend across the middle ones, and an active palette replacing the blend for
 * colours. They also show that an override's ExtendedData1 holds its palette name and status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Xunit;

namespace Autodesk.Gis.UI.StyleEditor.Tests
{
    public class StyleEditorTests
    {
        /// <summary>
        /// A context whose members all answer null: the rules here carry their symbols inline.
        /// </summary>
        private class NullContext : RealProxy
        {
            public NullContext() : base(typeof(IStyleEditorContext)) { }
            /// <summary>
            /// Every call, getters included, returns null with no out arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg) => new ReturnMessage(null, null, 0, null, (IMethodCallMessage)msg);
        }

        private static readonly IStyleEditorContext Context = (IStyleEditorContext)new NullContext().GetTransparentProxy();

        private static SimpleSymbolDefinition Marker()
        {
            SimpleSymbolDefinition symbol = new SimpleSymbolDefinition { Name = "Marker" };
            symbol.ParameterDefinition.Parameters.Add(new Parameter { Identifier = "ROT", DataType = DataType.Angle, DefaultValue = "0" });
            symbol.ParameterDefinition.Parameters.Add(new Parameter { Identifier = "FILL", DataType = DataType.Color, DefaultValue = "0xFF000000" });
            return symbol;
        }

        /// <summary>
        /// Rules whose one instance overrides the rotation and fill of the same marker.
        /// </summary>
        private static CompositeRuleCollection Rules(params (string rot, string fill)[] values)
        {
            SimpleSymbolDefinition marker = Marker();
            CompositeRuleCollection rules = new CompositeRuleCollection();
            foreach (var (rot, fill) in values)
            {
                // Every instance refers to the same marker object, so a change to its parameters
                // through any rule applies to all of them.
                SymbolInstance instance = new SymbolInstance { SimpleSymbolDefinition = marker };
                // Overrides are added ROT first and FILL second, so Value's index 0 is the
                // rotation and 1 the fill.
                instance.ParameterOverrides.Overrides.Add(new Override { SymbolName = "Marker", ParameterIdentifier = "ROT", ParameterValue = rot });
                instance.ParameterOverrides.Overrides.Add(new Override { SymbolName = "Marker", ParameterIdentifier = "FILL", ParameterValue = fill });
                CompositeRule rule = new CompositeRule();
                rule.CompositeSymbolization.SymbolInstances.Add(instance);
                rules.Add(rule);
            }
            return rules;
        }

        private static string Value(CompositeRuleCollection rules, int rule, int parameter)
        {
            // Reads the rule's first instance; the index picks an override, not a parameter of the
            // marker.
            return rules[rule].CompositeSymbolization.SymbolInstances[0].ParameterOverrides.Overrides[parameter].ParameterValue;
        }

        [Fact]
        public void ThemedRulesBlendFromTheFirstRuleToTheLast()
        {
            // The middle rule's blank rotation and unreadable fill are replaced, since only the
            // first and last rules set the ends.
            CompositeRuleCollection rules = Rules(("0", "0xFF000000"), ("", "garbage"), ("90", "0xFFFF0000"));

            CompositeRuleInterpolator.InterpolateAllInstances(rules, Context, new List<ColorPalette>());

            // Halfway from 0 to 90 gives 45.
            Assert.Equal("45", Value(rules, 1, 0));
            // Halfway from 0x00 to 0xFF in the second byte gives 0x7F, and the other bytes are the
            // same at both ends.
            Assert.Equal("0xFF7F0000", Value(rules, 1, 1));
            // The last rule keeps its value as the end of the range.
            Assert.Equal("90", Value(rules, 2, 0));
        }

        [Fact]
        public void IntegerOverridesAreBlendedLikeAngles()
        {
            CompositeRuleCollection rules = Rules(("0", "0xFF000000"), ("7", "0xFF000000"), ("90", "0xFF000000"));
            // Through the shared marker this turns ROT into an integer parameter for all three
            // rules.
            rules[0].CompositeSymbolization.SymbolInstances[0].SimpleSymbolDefinition.ParameterDefinition.Parameters[0].DataType = DataType.Integer;

            CompositeRuleInterpolator.InterpolateAllInstances(rules, Context, new List<ColorPalette>());

            // The middle rule's own 7 is overwritten with the blended 45, as for an angle.
            Assert.Equal("45", Value(rules, 1, 0));
        }

        [Fact]
        public void AnActivePaletteColorsTheRulesInTurnUntilItIsDeactivated()
        {
            CompositeRuleCollection rules = Rules(("0", "0xFF000000"), ("0", ""), ("0", "0xFF0000FF"));
            Override fill = rules[0].CompositeSymbolization.SymbolInstances[0].ParameterOverrides.Overrides[1];
            ColorPalette warm = new ColorPalette("Warm") { "0xFFFF0000", "0xFFFFFF00" };

            // Only the first rule's fill override carries the palette.
            CompositeRuleInterpolator.AssignPalette(fill, "Warm");
            CompositeRuleInterpolator.InterpolateAllInstances(rules, Context, new List<ColorPalette> { warm });
            // The palette's two colours repeat from the first rule on, replacing both the empty
            // middle value and the last rule's own colour.
            Assert.Equal(new[] { "0xFFFF0000", "0xFFFFFF00", "0xFFFF0000" }, Enumerable.Range(0, 3).Select(r => Value(rules, r, 1)));

            CompositeRuleInterpolator.DeactivatePalette(fill);
            // Deactivating keeps the palette's name on the override and clears only its active
            // status.
            Assert.Equal("Warm", CompositeRuleInterpolator.GetPaletteName(fill));
            Assert.False(CompositeRuleInterpolator.GetPaletteStatus(fill));
        }

        [Theory]
        [InlineData("not xml")]
        [InlineData("<other/>")]
        public void OverridesWithoutPaletteDataHaveNoPalette(string extendedData)
        {
            Override fill = new Override { ExtendedData1 = extendedData };

            // Text that is not XML, or XML of another shape, gives an empty name and an inactive
            // status rather than an error.
            Assert.Equal("", CompositeRuleInterpolator.GetPaletteName(fill));
            Assert.False(CompositeRuleInterpolator.GetPaletteStatus(fill));
        }

        [Fact]
        public void AFontHeightIsKeptInMillimetresAndShownInTheChosenUnit()
        {
            using (FontHeightEditor editor = new FontHeightEditor())
            {
                string changed = null;
                // The handler records Value, the height in millimetres, each time the editor
                // reports a change.
                editor.ValueChanged += s => changed = editor.Value;
                editor.Unit = LengthUnit.Centimeters;

                editor.Value = "5";
                // 5 millimetres show as 0.5 centimetres.
                Assert.Equal(0.5, editor.SelectedItem);

                editor.SelectedItem = 2.0;
                // Choosing 2 centimetres stores 20 millimetres and raises ValueChanged.
                Assert.Equal("20", changed);
            }
        }
    }
}
