/*
 * Base property-grid view for controls bound to a parameter. It shows the parameter name
 * read-only, a ReadOnly flag and a text location. It answers the enabling-parameter list by asking
 * the Inventor connector with this control's parameter name. Subclasses pass only the spec and the
 * connector, and this class passes a null tree node to its base.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class ParameterControlSpecEditView : UiElementSpecEditViewWithEnabler
    {
        private readonly ParameterControl ParameterControlSpec;

        [GlobalizedProperty(CategoryId = "NameCategory")]
        public string ParameterName
        {
            get { return ParameterControlSpec.ParameterName; }
        }

        [PropertyAttributesProvider("ReadOnlyAttributesProvider")]
        [TypeConverter(typeof(TrueOrFalseStringConverter))]
        public string ReadOnly
        {
            get { return TrueOrFalse.ToString(ParameterControlSpec.ReadOnly); }
            set { ParameterControlSpec.ReadOnly = TrueOrFalse.Parse(value); }
        }

        protected bool ShouldSerializeReadOnly()
        {
            // ReadOnly is false by default, so only true counts as a change.
            return ParameterControlSpec.ReadOnly;
        }

        protected void ResetReadOnly()
        {
            ParameterControlSpec.ReadOnly = false;
        }

        public void ReadOnlyAttributesProvider(PropertyAttributes attributes)
        {
            // Locks the ReadOnly entry itself: when the spec is AlwaysReadOnly, the value cannot
            // be edited in the grid.
            attributes.IsReadOnly = ParameterControlSpec.AlwaysReadOnly;
        }

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [TypeConverter(typeof(TextLocationStringConverter))]
        public virtual string TextLocation
        {
            get { return TextLocationName.GetName(ParameterControlSpec.TextLocation); }
            set { ParameterControlSpec.TextLocation = TextLocationName.GetEnumValue(value); }
        }

        private bool ShouldSerializeTextLocation()
        {
            // Left is the default location, so any other location counts as a change.
            return ParameterControlSpec.TextLocation != DevExpress.Utils.Locations.Left;
        }

        private void ResetTextLocation()
        {
            ParameterControlSpec.TextLocation = DevExpress.Utils.Locations.Left;
        }

        public ParameterControlSpecEditView(ParameterControl pcs, InventorConnector connector)
            : base(pcs, connector, null)
        {
            ParameterControlSpec = pcs;
        }

        public override List<string> GetEnablingParameterNames()
        {
            return InventorConnector.GetEnablingParameterNames(ParameterName);
        }
    }
}
