/*
 * Property-grid view of a button that runs an external rule. It keeps every button property and
 * adds the rule's path, which is read-only because the property has only a getter.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class iLogicExternalRuleControlSpecEditView : ButtonControlSpecEditView
    {
        /// <summary>
        /// Typed reference to the same spec that is given to the button base.
        /// </summary>
        protected iLogicExternalRuleControl iLogicExternalRuleControlSpec;

        [GlobalizedProperty(CategoryId = "NameCategory")]
        public string Path
        {
            get { return iLogicExternalRuleControlSpec.Path; }
        }

        public iLogicExternalRuleControlSpecEditView(iLogicExternalRuleControl rcs, InventorConnector connector,
            TreeListNode node)
            : base(rcs, connector, node)
        {
            iLogicExternalRuleControlSpec = rcs;
        }
    }
}
