/*
 * Property-grid view of a tab group that adds nothing of its own and relies entirely on the shared
 * group base class.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    class ControlSpecTabGroupEditView : ControlSpecGroupBaseEditView
    {
        internal ControlSpecTabGroupEditView(ControlTabGroup ctgs, InventorConnector connector,
            TreeListNode node)
            : base(ctgs, connector, node)
        {
        }
    }
}
