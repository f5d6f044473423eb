/*
 * Layout element backed by a SplitterSpec: it creates a DevExpress SplitterItem for the layout and
 * opens a UiElementSpecEditViewWithoutSizeConstraints as its edit view.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder;

public class SplitterElement : UnconnectedLayoutItem
{
    private readonly SplitterSpec splitterSpec;
    public SplitterElement(SplitterSpec splitterSpec) : base(splitterSpec)
    {
        this.splitterSpec = splitterSpec;
    }

    public SplitterElement() : this(new SplitterSpec())
    {
    }

    public override ModelUiTreeNodeType ModelUiTreeNodeType => UiBuilder.ModelUiTreeNodeType.Splitter;

    public override string LocalizedTypeName => UiElementNames.Splitter;

    internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
    {
        // Unlike the empty-space and label elements, this passes the tree node on to the view.
        return new UiElementSpecEditViewWithoutSizeConstraints(this, connector, node);
    }

    public override LayoutControlItem CreateItem()
    {
        return new SplitterItem();
    }
}
