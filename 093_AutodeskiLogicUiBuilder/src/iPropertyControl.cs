/*
 * Base control spec for elements bound to an iProperty. It keeps the property name and set name on
 * the spec object, so getting or setting them goes straight through to it. It supplies the edit
 * view, a connection test that checks the property exists in its set, and a pass-through
 * ValueForProperty that subclasses override. NameForEditView shows custom properties by their own
 * name and looks up localized names for every other set.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    public class iPropertyControl : ValueControl
    {
        private readonly iPropertyControlSpec iPropertyControlSpec;

        public string PropertyName
        {
            get => iPropertyControlSpec.PropertyName;
            set => iPropertyControlSpec.PropertyName = value;
        }
        public string PropertySetName
        {
            get => iPropertyControlSpec.PropertySetName;
            set => iPropertyControlSpec.PropertySetName = value;
        }

        public iPropertyControl(iPropertyControlSpec iPropertyControlSpec) : base(iPropertyControlSpec) 
        {
            this.iPropertyControlSpec = iPropertyControlSpec;
        }

        public iPropertyControl() : this(new iPropertyControlSpec()) { }

        public override string LocalizedTypeName => UiElementNames.iProperty;

        public override ModelUiTreeNodeType ModelUiTreeNodeType => ModelUiTreeNodeType.iProperty;

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return new iPropertyControlSpecEditView(this, connector);
        }

        /// <summary>
        /// Returns the editor value unchanged; subclasses override it to map editor values, such as
        /// a cleared date or typed numeric text.
        /// </summary>
        public virtual object ValueForProperty(object value)
        {
            return value;
        }

        public override bool DependsOnParameter(string parameterName)
        {
            return iPropertyControlSpec.DependsOnParameter(parameterName);
        }

        /// <summary>
        /// The connection holds only if the connector finds the property in its set.
        /// </summary>
        internal override bool TestConnection(FormSpecificationWithConnector connector)
        {
            return connector.InventorConnector.PropertyExists(PropertySetName, PropertyName);
        }

        internal string NameForEditView
        {
            get
            {
                // Properties in the "Custom" set show their own name; any other set goes through
                // the localized-name lookup.
                return PropertySetName == "Custom"
                    ? PropertyName
                    : Common.Utility.PropertyLocalizedNames.GetLocalizedName(PropertyName);
            }
        }
    }
}
