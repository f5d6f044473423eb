/*
 * Property-grid view of an iProperty control. It shows the property name and a localized property
 * set name as read-only entries, plus a ReadOnly flag. When the spec is AlwaysReadOnly, the
 * provider locks the ReadOnly entry itself. The tree node passed to the base is null.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    class iPropertyControlSpecEditView : UiElementSpecEditViewWithEnabler
    {
        private iPropertyControl controlSpec;

        [GlobalizedProperty(CategoryId = "NameCategory")]
        public string PropertyName
        {
            get { return controlSpec.NameForEditView; }
        }

        [GlobalizedProperty(CategoryId = "NameCategory")]
        public string PropertySetName
        {
            // The set name is translated only for display; this getter never writes back to the
            // spec.
            get { return Autodesk.iLogic.Common.Utility.PropertyLocalizedNames.GetLocalizedSetName(controlSpec.PropertySetName); }
        }

        [PropertyAttributesProvider("ReadOnlyAttributesProvider")]
        [TypeConverter(typeof(TrueOrFalseStringConverter))]
        public string ReadOnly
        {
            get { return TrueOrFalse.ToString(controlSpec.ReadOnly); }
            set { controlSpec.ReadOnly = TrueOrFalse.Parse(value); }
        }

        protected bool ShouldSerializeReadOnly()
        {
            // ReadOnly is false by default, so only true counts as a change and Reset sets false.
            return controlSpec.ReadOnly;
        }

        protected void ResetReadOnly()
        {
            controlSpec.ReadOnly = false;
        }

        public void ReadOnlyAttributesProvider(PropertyAttributes attributes)
        {
            attributes.IsReadOnly = controlSpec.AlwaysReadOnly;
        }

        public iPropertyControlSpecEditView(iPropertyControl controlSpec, InventorConnector connector)
            : base(controlSpec, connector, null)
        {
            this.controlSpec = controlSpec;
        }
    }
}
