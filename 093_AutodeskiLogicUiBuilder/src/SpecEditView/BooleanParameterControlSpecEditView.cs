/*
 * Exposes a boolean parameter control's settings in a property grid and adds a choice of edit
 * control type to the shared parameter-control properties. The type is shown by display name and
 * converted back to the enum on set. The setter and the reset both call EditTypeChanged after
 * writing the new type. The size-constraints property is listed only when the type is something
 * other than CheckBox.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class BooleanParameterControlSpecEditView : ParameterControlSpecEditView
    {
        /// <summary>
        /// Typed reference to the same spec that is passed to the base constructor, so reads and
        /// writes here change that spec.
        /// </summary>
        protected BooleanParameterControl ParameterControlSpec;

        [PropertyOrder(32)] // second in behavior category
        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(BooleanControlStringConverter))]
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
            // CheckBox is the default, so any other type counts as a change and Reset returns to
            // CheckBox.
            return ParameterControlSpec.EditControlType != ControlType.CheckBox;
        }

        private void ResetEditControlType()
        {
            ParameterControlSpec.EditControlType = ControlType.CheckBox;
            EditTypeChanged();
        }

        public override void SizeConstraintsAttributesProvider(PropertyAttributes attributes)
        {
            // The grid checks this each time it asks, so switching to or from CheckBox shows or
            // hides the size constraints.
            attributes.IsBrowsable = (ParameterControlSpec.EditControlType != ControlType.CheckBox);
        }

        public BooleanParameterControlSpecEditView(BooleanParameterControl pcs, InventorConnector connector)
            : base(pcs, connector)
        {
            ParameterControlSpec = pcs;
        }
    }
}
