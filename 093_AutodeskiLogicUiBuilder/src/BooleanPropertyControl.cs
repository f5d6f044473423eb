/*
 * Shows a yes/no property in a combo box whose text cannot be edited. CreateControl fills the box
 * with a true item and a false item. On each refresh, UpdateValue reads the property through the
 * connector and calls EnsureCorrectMenuItems, which adds the overridden value as an extra first
 * entry when needed. UpdateValue then selects that entry or the matching yes/no item.
 * hasOverrideInMenu remembers whether the list holds that extra entry, so item rebuilding must
 * come before selection.
 */
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.CommonUI.UI;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.UiBuilder
{
    public class BooleanPropertyControl : iPropertyControl
    {
        private readonly BooleanPropertyControlSpec booleanPropertyControlSpec;

        /// <summary>
        /// True while the combo box list starts with the override text; EnsureCorrectMenuItems
        /// compares against it to decide whether to rebuild.
        /// </summary>
        private bool hasOverrideInMenu;

        public BooleanPropertyControl(BooleanPropertyControlSpec booleanPropertyControlSpec) : base(booleanPropertyControlSpec)
        {
            this.booleanPropertyControlSpec = booleanPropertyControlSpec;
        }

        public BooleanPropertyControl() : this(new BooleanPropertyControlSpec()) { }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            // The control is read-only if either the spec or the form handlers say so; in that
            // case the selection-changed handler is never attached.
            bool isReadOnly = ReadOnly || controlHandlers.ReadOnly;

            var comboBox = new NotEditableComboBox();
            comboBox.Properties.Items.Add(new YesOrNo(true));
            comboBox.Properties.Items.Add(new YesOrNo(false));

            if (!isReadOnly)
                comboBox.SelectedValueChanged += controlHandlers.ComboBoxEditSelectedValueChanged;

            SetControlProperties(comboBox, controlName);

            return comboBox;
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            if (Control is ComboBoxEdit editControl)
            {
                var property = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName);
                EnsureCorrectMenuItems(property.IsOverridden, property.Value, editControl);

                // When overridden, the override text was placed at index 0 by
                // EnsureCorrectMenuItems just above.
                if (property.IsOverridden)
                    editControl.SelectedIndex = 0;
                else
                {
                    var isTrueOrLocalizedEquivalent = property.Value;
                    // Defaults to No; any value that is not a bool, including null, is shown as
                    // No.
                    var itemToSelect = new YesOrNo(false);
                    if (isTrueOrLocalizedEquivalent is bool boolValue)
                        itemToSelect.Value= boolValue;
                    // A new YesOrNo instance is assigned, so the selection depends on how the
                    // combo box compares it with the items added earlier.
                    editControl.SelectedItem = itemToSelect;
                }
            }
        }

        /// <summary>
        /// With an override the items become [override text, Yes, No]; without one they become
        /// [Yes, No]. A count below 2 means the list was emptied, and a different override text
        /// also forces a rebuild.
        /// </summary>
        private void EnsureCorrectMenuItems(bool needsOverride, object overrideValue, ComboBoxEdit comboBox)
        {
            // Rebuilds the items only when the override state or value changes or the list is incomplete,
            // avoiding needless item churn on each refresh.
            if (needsOverride != hasOverrideInMenu || comboBox.Properties.Items.Count < 2
                || (needsOverride && !Equals(comboBox.Properties.Items[0], overrideValue.ToString())))
            {
                comboBox.Properties.Items.Clear();
                if (needsOverride) comboBox.Properties.Items.Add(overrideValue.ToString());
                comboBox.Properties.Items.Add(new YesOrNo(true));
                comboBox.Properties.Items.Add(new YesOrNo(false));
                // Recorded after rebuilding so the next refresh compares against the list as it
                // now stands.
                hasOverrideInMenu = needsOverride;
            }
        }
    }
}
