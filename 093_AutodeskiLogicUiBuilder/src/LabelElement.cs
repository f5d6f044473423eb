/*
 * Represents a text label backed by a LabelSpec, which shows its name text or the current value of
 * a model parameter. CreateItem builds the SimpleLabelItem and keeps it in a field, and
 * UpdateValue later rewrites that item's text from the parameter. CreateItem therefore has to run
 * before UpdateValue whenever ParameterName is set.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder;

public class LabelElement : UnconnectedLayoutItem, UpdatableElement
{
    private readonly LabelSpec labelSpec;
    private SimpleLabelItem label;

    public string ParameterName
    {
        get => labelSpec.ParameterName;
        set => labelSpec.ParameterName = value;
    }

    public LabelElement(LabelSpec labelSpec) : base(labelSpec)
    {
        this.labelSpec = labelSpec;
    }

    public LabelElement() : this(new LabelSpec())
    {
    }
    public override ModelUiTreeNodeType ModelUiTreeNodeType => UiBuilder.ModelUiTreeNodeType.Label;

    public override string LocalizedTypeName => UiElementNames.Label;

    internal override UiElementSpecEditView CreateEditView(InventorConnector connector, DevExpress.XtraTreeList.Nodes.TreeListNode node)
    {
        return new LabelSpecEditView(this, connector);
    }

    public override LayoutControlItem CreateItem()
    {
        label = new SimpleLabelItem();
        label.Text = NameForLabelText;
        // Font and tooltip are applied only when present, so the item keeps its own defaults
        // otherwise.
        if (Font.Font != null)
        {
            label.AppearanceItemCaption.Font = Font.Font;
        }
        if (!string.IsNullOrEmpty(ToolTip))
        {
            label.OptionsToolTip.ToolTip = ToolTip;
        }
        return label;
    }

    public void UpdateValue(FormSpecificationWithConnector connector)
    {
        // With no parameter name the label keeps the text set in CreateItem.
        if (!string.IsNullOrEmpty(ParameterName))
        {
            string text = UiElementSpecHelper.TextForLabel(connector.InventorConnector.GetParameterValue(ParameterName).Value);
            // Assigns only when the formatted value differs, so an unchanged parameter leaves the
            // item untouched.
            if (text != label.Text)
            {
                label.Text = text;
            }
        }
    }

    public bool DependsOnParameter(string parameterName)
    {
        return labelSpec.DependsOnParameter(parameterName);
    }
}
