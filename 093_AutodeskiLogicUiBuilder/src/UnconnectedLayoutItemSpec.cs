/*
 * Declares CreateItem, through which label, empty space and splitter specs each build a new
 * DevExpress layout item.
 */
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    public abstract class UnconnectedLayoutItemSpec: UiElementSpec
    {
        public abstract LayoutControlItem CreateItem();
    }
}
