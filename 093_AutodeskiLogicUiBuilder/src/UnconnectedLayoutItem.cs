using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Base for classes that produce a LayoutControlItem without a control.
    /// The visible effect may be just a page divider, or there may be text
    /// in a native format.
    /// </summary>
    public abstract class UnconnectedLayoutItem : UiElement
    {
        /// <summary>
        /// Returns an item that has no control. UiLayoutControl sets its name and places it, and
        /// places a SplitterItem next to the previous item.
        /// </summary>
        public abstract LayoutControlItem CreateItem();

        public UnconnectedLayoutItem(UnconnectedLayoutItemSpec unconnectedLayoutItemSpec) : base(unconnectedLayoutItemSpec)
        {
        }
    }
}
