/*
 * Edits one color parameter of a composite style in one of two modes: a ramp between the values in
 * the first and last rules, or a named palette. The override is taken from the same instance index
 * and override index in both of those rules. rampFirst and rampLast hold the ramp values so that
 * switching from palette back to ramp can restore them. The radio buttons switch between the ramp
 * editor and the palette combo box. Assigning or clearing a palette always goes through the first
 * rule's override only.
 */
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor 
{
    public partial class PaletteColorParameterEditor : UserControl
    {
        /// <summary>
        /// The first override is taken from rule 0 and the last from the final rule; both are set
        /// in SetContents before any handler uses them.
        /// </summary>
        private Override firstOverride = null;
        private Override lastOverride = null;

        private string rampFirst;
        private string rampLast;

        public PaletteColorParameterEditor()
        {
            InitializeComponent();
            // The base sizes are scaled by the DPI factor; at 1.5 the ramp editor becomes 675 by
            // 105 and the control 675 by 136, because the int cast truncates 136.5.
            themingParameterEditor.Size = new Size((int)(450 * HiDpi.GetDpiScalingValue()), (int)(70 * HiDpi.GetDpiScalingValue()));
            themingParameterEditor.Dock = DockStyle.Top;

            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = false;
            Size = new Size((int)(450 * HiDpi.GetDpiScalingValue()), (int)(91 * HiDpi.GetDpiScalingValue()));
        }

        public void SetContents(IStyleEditorContext context, CompositeTypeStyle typeStyle, int instanceIndex, Parameter param, int overrideIndex, List<ColorPalette> palettes)
        {
            SymbolInstance instanceFirst = typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances[instanceIndex];
            firstOverride = instanceFirst.ParameterOverrides.Overrides[overrideIndex];

            int count = typeStyle.CompositeRules.Count;
            SymbolInstance instanceLast = typeStyle.CompositeRules[count - 1].CompositeSymbolization.SymbolInstances[instanceIndex];
            lastOverride = instanceLast.ParameterOverrides.Overrides[overrideIndex];

            // An empty DisplayName falls back to Identifier; the ampersand is stripped only from
            // the copy passed to the ramp editor.
            string paramName = param.DisplayName != "" ? param.DisplayName : param.Identifier;
            labelName.Text = paramName;
            string paletteName = CompositeRuleInterpolator.GetPaletteName(firstOverride);
            bool paletteStatus = CompositeRuleInterpolator.GetPaletteStatus(firstOverride);

            rampFirst = firstOverride.ParameterValue;
            rampLast = lastOverride.ParameterValue;
            // Setting Checked can raise radioButton_CheckedChanged, which already uses the
            // override fields set above.
            radioButtonPalette.Checked = paletteStatus;
            radioButtonRamp.Checked = !paletteStatus;
            panelPalettes.Visible = radioButtonPalette.Checked;
            themingParameterEditor.Visible = radioButtonRamp.Checked;

            themingParameterEditor.SetContents(context, firstOverride, "ParameterValue", lastOverride, "ParameterValue", "", DataType.Color, paramName.Replace("&", ""), default(LengthUnit));
            // Read again after the ramp editor is bound, so the saved ramp matches the override
            // values at this point.
            rampFirst = firstOverride.ParameterValue;
            rampLast = lastOverride.ParameterValue;

            //Update the list of available palettes
            comboBoxPalettes.Items.Clear();
            foreach (ColorPalette palette in palettes)
            {
                comboBoxPalettes.Items.Add(palette.Name);
            }

            if (comboBoxPalettes.Items.Contains(paletteName))
            {
                // Setting the selection raises SelectedIndexChanged, which reassigns the palette
                // when palette mode is on.
                comboBoxPalettes.SelectedItem = paletteName;
            }
            else
            {
                // Falls back to the first palette when the saved name is not in the list; the
                // palettes list must not be empty here.
                comboBoxPalettes.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Wired only to the ramp button, but it runs on both switches because the ramp button's
        /// state changes either way.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            panelPalettes.Visible = radioButtonPalette.Checked;
            themingParameterEditor.Visible = radioButtonRamp.Checked;

            if (radioButtonPalette.Checked)
            {
                // The ramp values are saved before the palette is assigned, so a later switch back
                // to ramp can restore them.
                rampFirst = firstOverride.ParameterValue;
                rampLast = lastOverride.ParameterValue;
                String paletteName = comboBoxPalettes.SelectedItem as String;
                CompositeRuleInterpolator.AssignPalette(firstOverride, paletteName);
            }
            else
            {
                // Deactivates the palette first, then writes the saved ramp values back into both
                // overrides.
                CompositeRuleInterpolator.DeactivatePalette(firstOverride);
                firstOverride.ParameterValue = rampFirst;
                lastOverride.ParameterValue = rampLast;
            }
            ResumeLayout();
        }

        private void comboBoxPalettes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo changes made while ramp mode is on are ignored; the palette is only applied
            // when palette mode is selected.
            if (radioButtonPalette.Checked)
            {
                String paletteName = comboBoxPalettes.SelectedItem as String;
                CompositeRuleInterpolator.AssignPalette(firstOverride, paletteName);
            }
        }
    }
}
