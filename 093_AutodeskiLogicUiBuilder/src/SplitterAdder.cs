/*
 * Inserts a splitter into a DevExpress layout group next to a given item. With no previous item
 * the splitter is simply added to the group. Otherwise it is given the group as parent and moved
 * beside that item by a drag controller, inside a BeginInit and EndInit pair.
 */
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Utils;

namespace Autodesk.iLogic.UiBuilder;

internal class SplitterAdder
{
    private SplitterItem splitter;
    private LayoutControlGroup layoutGroup;
    private BaseLayoutItem previousItem;
    private InsertType insertType;

    internal SplitterAdder(SplitterItem splitter, LayoutControlGroup layoutGroup, BaseLayoutItem previousItem, InsertType insertType)
    {
        this.splitter = splitter;
        this.layoutGroup = layoutGroup;
        this.previousItem = previousItem;
        this.insertType = insertType;
    }

    internal void AddInPlace()
    {
        if (previousItem == null)
        {
            layoutGroup.Add(splitter);
            return;
        }
        splitter.BeginInit();
        splitter.Parent = layoutGroup;
        LayoutItemDragController layoutItemDragController;
        // Every insert type other than Right places the splitter after the previous item in a
        // vertical layout; Right places it after the item, outside it, in a horizontal layout.
        if (insertType != InsertType.Right)
        {
            layoutItemDragController = new LayoutItemDragController(splitter, previousItem, InsertLocation.After, LayoutType.Vertical);
        }
        else
        {
            layoutItemDragController = new LayoutItemDragController(splitter, previousItem, MoveType.Outside, InsertLocation.After, LayoutType.Horizontal);
        }
        splitter.Move(layoutItemDragController);
        splitter.EndInit();
    }
}
