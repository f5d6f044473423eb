/*
 * Contract that decides, for each DevExpress tree list node, whether it should have children.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    interface TreeListParentNodeTest
    {
        bool ShouldNotHaveChildren(TreeListNode node);
    }
}
