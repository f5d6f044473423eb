/*
 * Property-grid view of a control group that adds a BordersVisible setting, shown as a true/false
 * string, to the shared group properties.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class ControlSpecGroupEditView : ControlSpecGroupBaseEditView
    {
        /// <summary>
        /// Typed reference to the same group spec that is handed to the base constructor.
        /// </summary>
        private ControlGroup groupSpec;

        [GlobalizedProperty(CategoryId = "AppearanceCategory")]
        [TypeConverter(typeof(TrueOrFalseStringConverter))]
        public string BordersVisible
        {
            get { return TrueOrFalse.ToString(groupSpec.BordersVisible); }
            set { groupSpec.BordersVisible = TrueOrFalse.Parse(value); }
        }

        protected bool ShouldSerializeBordersVisible()
        {
            // Borders are visible by default, so only false counts as a change and Reset restores
            // true.
            return !groupSpec.BordersVisible;
        }

        protected void ResetBordersVisible()
        {
            groupSpec.BordersVisible = true;
        }

        internal ControlSpecGroupEditView(ControlGroup cgs, InventorConnector connector,
            TreeListNode node)
            : base(cgs, connector, node)
        {
            groupSpec = cgs;
        }
    }
}
