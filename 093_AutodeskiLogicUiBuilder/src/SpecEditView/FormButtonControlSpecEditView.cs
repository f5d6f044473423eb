/*
 * Property-grid view of a form button that reuses every button property. It passes the tree node
 * on so the base can tell whether the button sits in a launcher form.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class FormButtonControlSpecEditView : ButtonControlSpecEditView
    {
        public FormButtonControlSpecEditView(FormButtonControl fbs, InventorConnector connector,
            TreeListNode node)
            : base(fbs, connector, node)
        {
        }
    }
}
