/*
 * Property-grid view of a numeric parameter control that adds the edit control type, TextBox by
 * default, and a track-bar settings object. The track-bar object is listed only while the type is
 * TrackBar. The type setter and Reset both call EditTypeChanged after writing the type.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class NumericParameterControlSpecEditView : ParameterControlSpecEditView
    {
        protected NumericParameterControl ParameterControlSpec;

        [PropertyOrder(32)] // second in behavior category
        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(NumericControlStringConverter))]
        public string EditControlType
        {
            get { return ControlTypeName.GetName(ParameterControlSpec.EditControlType); }
            set
            {
                ParameterControlSpec.EditControlType = ControlTypeName.GetControlType(value);
                EditTypeChanged();
            }
        }

        private bool ShouldSerializeEditControlType()
        {
            // Any type other than TextBox counts as a change, and Reset returns to TextBox.
            return ParameterControlSpec.EditControlType != ControlType.TextBox;
        }

        private void ResetEditControlType()
        {
            ParameterControlSpec.EditControlType = ControlType.TextBox;
            EditTypeChanged();
        }

        /// <summary>
        /// Shares order 32 with EditControlType and is visible only when the type is TrackBar.
        /// </summary>
        [PropertyOrder(32)]
        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [PropertyAttributesProvider("TrackBarPropertiesAttributesProvider")]
        public TrackBarPropertiesWrapper TrackBarProperties
        {
            get { return ParameterControlSpec.TrackBarProperties; }
            set { ParameterControlSpec.TrackBarProperties = value; }
        }

        public void TrackBarPropertiesAttributesProvider(PropertyAttributes attributes)
        {
            // Checked each time the grid asks, so switching the type to TrackBar brings these
            // settings into view and switching away hides them again.
            attributes.IsBrowsable = (ParameterControlSpec.EditControlType == ControlType.TrackBar);
        }

        public NumericParameterControlSpecEditView(NumericParameterControl pcs, InventorConnector connector)
            : base(pcs, connector)
        {
            ParameterControlSpec = pcs;
        }
    }
}
