/*
 * Property-grid view of a text parameter control that adds the edit control type, TextBox by
 * default, and a minimum line count. The line count is listed only for MultilineTextBox while the
 * size constraints are still default, and this is checked each time the grid asks. The type setter
 * and Reset both call EditTypeChanged after writing the type.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class TextParameterControlSpecEditView : ParameterControlSpecEditView
    {
        protected TextParameterControl ParameterControlSpec;

        [PropertyOrder(32)] // second in behavior category
        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(TextControlStringConverter))]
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

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [PropertyOrder(42)] // second in appearance category
        [PropertyAttributesProvider("MinimumLinesToShowAttributesProvider")]
        [DefaultValue(2)]
        public int MinimumLinesToShow
        {
            get { return ParameterControlSpec.MinimumLinesToShow; }
            set { ParameterControlSpec.MinimumLinesToShow = value; }
        }

        public void MinimumLinesToShowAttributesProvider(PropertyAttributes attributes)
        {
            // Example: MultilineTextBox with default constraints shows the property; a plain
            // TextBox, or custom constraints, hides it.
            attributes.IsBrowsable = ((ParameterControlSpec.EditControlType == ControlType.MultilineTextBox) && SizeConstraintsIsDefault);
        }

        public TextParameterControlSpecEditView(TextParameterControl pcs, InventorConnector connector)
            : base(pcs, connector)
        {
            ParameterControlSpec = pcs;
        }
    }
}
