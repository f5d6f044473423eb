/*
 * Property-grid view of a multi-value parameter control that lets the user pick its edit control
 * type and the settings that apply only to some types. ComboBox is the default type. Three
 * attribute providers read the current type each time the grid asks. AllowCustomValues appears
 * only for ComboBox, RadioGroupColumnCount only for RadioGroup, and MinimumItemsToShow only for
 * ListBox while the size constraints are still default. Changing the type through the setter or
 * through Reset therefore changes which of these properties the grid lists.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class MultiValueParameterControlSpecEditView : ParameterControlSpecEditView
    {
        protected MultiValueParameterControl MultiValueParameterControlSpec;

        [PropertyOrder(32)] // second in behavior category
        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(ValueListControlStringConverter))]
        public string EditControlType
        {
            // The enum is shown by display name, and ControlTypeName converts in both directions.
            get { return ControlTypeName.GetName(MultiValueParameterControlSpec.EditControlType); }
            set
            {
                MultiValueParameterControlSpec.EditControlType = ControlTypeName.GetControlType(value);
                // The setter and Reset both call this after updating the spec, so both paths end
                // in the same state.
                EditTypeChanged();
            }
        }

        private bool ShouldSerializeEditControlType()
        {
            return MultiValueParameterControlSpec.EditControlType != ControlType.ComboBox;
        }

        private void ResetEditControlType()
        {
            MultiValueParameterControlSpec.EditControlType = ControlType.ComboBox;
            EditTypeChanged();
        }

        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [PropertyAttributesProvider("AllowCustomValuesAttributesProvider")]
        [TypeConverter(typeof(TrueOrFalseStringConverter))]
        public string AllowCustomValues
        {
            get { return TrueOrFalse.ToString(MultiValueParameterControlSpec.AllowCustomValues); }
            set { MultiValueParameterControlSpec.AllowCustomValues = TrueOrFalse.Parse(value); }
        }

        protected bool ShouldSerializeAllowCustomValues()
        {
            // Custom values are off by default, so only true counts as a change and Reset sets
            // false.
            return MultiValueParameterControlSpec.AllowCustomValues;
        }

        protected void ResetAllowCustomValues()
        {
            MultiValueParameterControlSpec.AllowCustomValues = false;
        }

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [PropertyOrder(42)] // second in appearance category
        [PropertyAttributesProvider("MinimumItemsToShowAttributesProvider")]
        [DefaultValue(2)]
        public int MinimumItemsToShow
        {
            get { return MultiValueParameterControlSpec.MinimumItemsToShow; }
            set { MultiValueParameterControlSpec.MinimumItemsToShow = value; }
        }

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [PropertyAttributesProvider("RadioGroupColumnCountAttributesProvider")]
        [DefaultValue(1)]
        public int RadioGroupColumnCount
        {
            get { return MultiValueParameterControlSpec.RadioGroupColumnCount; }
            set { MultiValueParameterControlSpec.RadioGroupColumnCount = value; }
        }

        public void MinimumItemsToShowAttributesProvider(PropertyAttributes attributes)
        {
            // Example: ListBox with default size constraints gives true, so it is shown; ListBox
            // with custom constraints, or any ComboBox, gives false.
            attributes.IsBrowsable = ((MultiValueParameterControlSpec.EditControlType == ControlType.ListBox) && SizeConstraintsIsDefault);
        }

        public void AllowCustomValuesAttributesProvider(PropertyAttributes attributes)
        {
            attributes.IsBrowsable = (MultiValueParameterControlSpec.EditControlType == ControlType.ComboBox);
        }

        public void RadioGroupColumnCountAttributesProvider(PropertyAttributes attributes)
        {
            attributes.IsBrowsable = (MultiValueParameterControlSpec.EditControlType == ControlType.RadioGroup);
        }

        public MultiValueParameterControlSpecEditView(MultiValueParameterControl pcs, InventorConnector connector)
            : base(pcs, connector)
        {
            MultiValueParameterControlSpec = pcs;
        }
    }
}
