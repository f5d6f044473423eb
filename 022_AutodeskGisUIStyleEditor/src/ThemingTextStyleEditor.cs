/*
 * ThemingTextStyleEditor binds pairs of layer-definition overrides to its fixed toolbar editors,
 * picking the editor by the parameter's data type, and copies each edited value into both
 * overrides of the pair. The two hashtables, keyed by editor instance, are the only link between
 * an editor and its overrides. Context and Unit should be set before AddOverride, since
 * AddOverride copies both into the editor at that moment. UnitComboBox wraps a drop-down list of
 * localized unit names and maps the chosen name back to a LengthUnit. Which units are listed
 * depends on SizeContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
    public partial class ThemingTextStyleEditor : UserControl
    {
        IStyleEditorContext context;
        LengthUnit unit;
        /// <summary>
        /// Stays empty until the first AddOverride call fills it from that call's first override.
        /// </summary>
        private string symbolName = "";
        /// <summary>
        /// Keyed by the editor instance, so each editor holds at most one override per table.
        /// Hashtable.Add throws ArgumentException if a second parameter of the same data type is
        /// added.
        /// </summary>
        private Hashtable firstOverrides = new Hashtable();
        private Hashtable secondOverrides = new Hashtable();

        public ThemingTextStyleEditor()
        {
            InitializeComponent();
        }

        public IStyleEditorContext Context
        {
            set
            {
                context = value;
            }
        }

        public string SymbolName
        {
            get
            {
                return symbolName;
            }
        }

        public LengthUnit Unit
        {
            set
            {
                unit = value;
                // Only editors already bound through AddOverride are updated here. Unbound editors
                // get the stored unit later, when AddOverride binds them.
                foreach (ValueEditor editor in firstOverrides.Keys)
                {
                     editor.Unit = value;
                }
            }
        }

        /// <summary>
        /// True for exactly the ten data types that AddOverride's switch maps to an editor, so
        /// callers can filter parameters with it before calling AddOverride.
        /// </summary>
        static public bool IsPlainTextParameter(Parameter param)
        {
            return param.DataType == DataType.BoldText ||
                param.DataType == DataType.ItalicText ||
                param.DataType == DataType.UnderlinedText ||
                param.DataType == DataType.OverlinedText ||
                param.DataType == DataType.AlignText ||
                param.DataType == DataType.LineSpacing ||
                param.DataType == DataType.MTextBackgroundFillColor ||
                param.DataType == DataType.MTextBackgroundOutlineColor ||
                param.DataType == DataType.MTextBackgroundFillFillColor ||
                param.DataType == DataType.Text_Color;

        }

        /// <summary>
        /// The parameter should pass IsPlainTextParameter; its data type alone selects the editor,
        /// and the two overrides are bound to that editor.
        /// </summary>
        public void AddOverride(Autodesk.Gis.ObjectModels.LayerDefinition.Override firstParamOverride, Autodesk.Gis.ObjectModels.LayerDefinition.Override secondParamOverride, Parameter param)
        {
            // Only the first call sets the name; symbol names on later overrides are ignored.
            if (symbolName == "")
            {
                symbolName = firstParamOverride.SymbolName;
            }

            ValueEditor editor = null;
            switch (param.DataType)
            {
                case DataType.BoldText:
                    editor = boldEditor;
                    break;
                case DataType.ItalicText:
                    editor = italicEditor;
                    break;
                case DataType.UnderlinedText:
                    editor = underlineEditor;
                    break;
                case DataType.OverlinedText:
                    editor = overlineEditor;
                    break;
                case DataType.AlignText:
                    editor = justificationEditor;
                    break;
                case DataType.LineSpacing:
                    editor = lineSpacingEditor;
                    break;
                case DataType.MTextBackgroundFillColor:
                    // The color editors take the context held at this moment. A later Context
                    // assignment is not passed on to editors already bound.
                    ColorEditorSmall e1 = colorEditorGhost;
                    e1.Context = this.context;
                    editor = e1;
                    break;
                case DataType.MTextBackgroundOutlineColor:
                    ColorEditorSmall e2 = colorEditorLine;
                    e2.Context = this.context;
                    editor = e2;
                    break;
                case DataType.MTextBackgroundFillFillColor:
                    ColorEditorSmall e3 = colorEditorFill;
                    e3.Context = this.context;
                    editor = e3;
                    break;
                case DataType.Text_Color:
                    ColorEditorSmall e4 = colorEditorText;
                    e4.Context = this.context;
                    editor = e4;
                    break;
            }

            (editor as ToolStripItem).Enabled = true;
            editor.Unit = unit;
            // The editor shows the first override's value; the second override's value is not
            // read.
            editor.Value = firstParamOverride.ParameterValue;
            firstOverrides.Add(editor, firstParamOverride);
            secondOverrides.Add(editor, secondParamOverride);

            // One handler is attached for each AddOverride call on the editor.
            editor.ValueChanged += new ValueChangedDelegate(editor_ValueChanged);
        }

        void editor_ValueChanged(object sender)
        {
            ValueEditor editor = sender as ValueEditor;
            Autodesk.Gis.ObjectModels.LayerDefinition.Override firstOverride = firstOverrides[editor] as Autodesk.Gis.ObjectModels.LayerDefinition.Override;
            // Both overrides receive the same string, which keeps the pair in step whichever one
            // the editor was loaded from.
            firstOverride.ParameterValue = editor.Value;

            Autodesk.Gis.ObjectModels.LayerDefinition.Override secondOverride = secondOverrides[editor] as Autodesk.Gis.ObjectModels.LayerDefinition.Override;
            secondOverride.ParameterValue = editor.Value;
        }
    }

    [ToolboxItem(true)]
    public partial class UnitComboBox : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Starts in DeviceUnits, so the constructor's LoadComboBox shows the four device-unit
        /// entries.
        /// </summary>
        private SizeContext sizeContext = SizeContext.DeviceUnits;
        /// <summary>
        /// Maps localized display text to a unit. It holds all eight units even though the list
        /// shows only a subset.
        /// </summary>
        private Dictionary<string, LengthUnit> items = new Dictionary<string, LengthUnit>();
        private ToolTip toolTip = new ToolTip();

        public event System.EventHandler SelectedIndexChanged;

        public UnitComboBox()
        {
            InitializeComponent();
            // A key is the "UnitComboBox." prefix plus the enum name, looked up in
            // LocalizedStrings; the same text is later added to the combo box.
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Unknown.ToString()), LengthUnit.Unknown);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Pixels.ToString()), LengthUnit.Pixels);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Millimeters.ToString()), LengthUnit.Millimeters);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Points.ToString()), LengthUnit.Points);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Meters.ToString()), LengthUnit.Meters);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Kilometers.ToString()), LengthUnit.Kilometers);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Feet.ToString()), LengthUnit.Feet);
            items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Inches.ToString()), LengthUnit.Inches);
            LoadComboBox();
        }

        [Browsable(false)]
        public SizeContext SizeContext
        {
            set
            {
                // Returning early when the value is unchanged avoids reloading the list and losing
                // the selection.
                if (sizeContext == value)
                    return;

                sizeContext = value;
                // Convert.ToString gives an empty string when nothing is selected, which the
                // reloaded list won't contain. Example: Points stays selected across a context
                // switch because both lists hold it, while Unknown falls back to Pixels.
                string prevUnit = Convert.ToString(comboBox.SelectedItem);
                LoadComboBox();
                if (comboBox.Items.Contains(prevUnit))
                {
                    comboBox.SelectedItem = prevUnit;
                    return;
                }
                // Pixels appears in both lists, so this fallback is always present.
                comboBox.SelectedItem = LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Pixels.ToString());
            }
            get
            {
                return sizeContext;
            }
        }

        [Browsable(false)]
        public LengthUnit SelectedItem
        {
            set
            {
                // A unit missing from the current list, such as Feet in device context, is
                // appended to both the list and the map so the selection can succeed. The explicit
                // call raises SelectedIndexChanged even when the key was already selected.
                string key = LocalizedStrings.GetString("UnitComboBox." + value.ToString());
                if (!comboBox.Items.Contains(key))
                {
                    if (!items.ContainsKey(key))
                        items.Add(key, value);
                    comboBox.Items.Add(key);
                }
                comboBox.SelectedItem = key;
                this.OnSelectedIndexChanged(this, EventArgs.Empty);
            }
            get
            {
                // With nothing selected, Feet is reported.
                if (comboBox.SelectedIndex == -1)
                    return LengthUnit.Feet;
                // Turns the displayed text back into a unit through the items map.
                return items[comboBox.SelectedItem.ToString()];
            }
        }

        [Description("Specifies the tooltip that is displayed for this control")]
        public string Tooltip
        {
            set
            {
                toolTip.SetToolTip(comboBox, value);
            }
            get
            {
                return toolTip.GetToolTip(comboBox);
            }
        }

        /// <summary>
        /// The designer also wires this to the inner ComboBox's SelectedIndexChanged. Subscribers
        /// always receive the UnitComboBox as sender, not the inner control.
        /// </summary>
        protected void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        private void LoadComboBox()
        {
            // Clearing drops any entry appended by the SelectedItem setter, although the items map
            // keeps its key.
            comboBox.Items.Clear();
            // Device units list Unknown, Pixels, Millimeters and Points. The other context lists
            // seven units without Unknown.
            if (sizeContext == SizeContext.DeviceUnits)
            {
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Unknown.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Pixels.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Millimeters.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Points.ToString()));
            }
            else
            {
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Pixels.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Meters.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Kilometers.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Millimeters.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Points.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Feet.ToString()));
                comboBox.Items.Add(LocalizedStrings.GetString("UnitComboBox." + LengthUnit.Inches.ToString()));
            }
        }
    }
}
