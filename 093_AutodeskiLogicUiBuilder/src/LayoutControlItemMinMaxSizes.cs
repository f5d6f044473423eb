/*
 * Records a layout item's minimum and maximum sizes, for both the item and its control, when the
 * object is created. The private setters keep this snapshot fixed even if the item's limits change
 * later.
 */
using DrawingSize = System.Drawing.Size;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    using DevExpress.XtraLayout;

    internal class LayoutControlItemMinMaxSizes
    {

        internal DrawingSize MinSize { get; private set; }

        internal DrawingSize MaxSize { get; private set; }

        internal DrawingSize ControlMinSize { get; private set; }

        internal DrawingSize ControlMaxSize { get; private set; }

        internal LayoutControlItemMinMaxSizes(LayoutControlItem item)
        {
            this.MinSize = item.MinSize;
            this.MaxSize = item.MaxSize;
            this.ControlMinSize = item.ControlMinSize;
            this.ControlMaxSize = item.ControlMaxSize;
        }
    }
}
