/*
 * Property-grid view for a whole form, reading and writing the visual style, item borders and
 * behavior switches straight through to a FormImplementation. The switches travel through the grid
 * as strings converted by TrueOrFalse, and the style as a localized name. Each property has a
 * ShouldSerialize and Reset pair that defines its default: the Default style, borders off,
 * customization allowed, Done buttons, not modal and not shown on place component. Tooltip,
 * enabling parameter and the form's own font are hidden, and the preview form serves as the
 * control for size calculations.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class FormSpecificationEditView : UiElementContainerSpecEditView
{
    private FormImplementation formSpecification;

    [Browsable(false)]
    public override string ToolTip { get; set; }

    [PropertyOrder(14)]
    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [TypeConverter(typeof(StyleAndSkinStringConverter))]
    public string VisualStyle
    {
        get => formSpecification.StyleAndSkinName.ToString();
        // The grid supplies localized display text, so it is mapped back to a style-and-skin name
        // before being stored.
        set => formSpecification.StyleAndSkinName = StyleOrSkin.FindLocalizedName(value);
    }

    protected bool ShouldSerializeVisualStyle()
    {
        // Only the style name is compared, so the skin part does not decide whether the value
        // counts as default.
        return formSpecification.StyleAndSkinName.StyleName != "Default";
    }

    protected void ResetVisualStyle()
    {
        formSpecification.StyleAndSkinName = new LocalizedStyleAndSkinName();
    }

    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [TypeConverter(typeof(TrueOrFalseStringConverter))]
    public string ItemBordersVisible
    {
        get => TrueOrFalse.ToString(formSpecification.ItemBordersVisible);
        set => formSpecification.ItemBordersVisible = TrueOrFalse.Parse(value);
    }

    protected bool ShouldSerializeItemBordersVisible()
    {
        // Returns true only when borders are on, because false is the default that
        // ResetItemBordersVisible restores.
        return formSpecification.ItemBordersVisible;
    }

    protected void ResetItemBordersVisible()
    {
        formSpecification.ItemBordersVisible = false;
    }

    [GlobalizedProperty(CategoryId = "BehaviorCategory")]
    [TypeConverter(typeof(TrueOrFalseStringConverter))]
    public virtual string AllowCustomization
    {
        get => TrueOrFalse.ToString(formSpecification.AllowCustomization);
        set => formSpecification.AllowCustomization = TrueOrFalse.Parse(value);
    }

    protected bool ShouldSerializeAllowCustomization()
    {
        // Inverted against the other switches: true is the default here, so only false is written
        // out.
        return !formSpecification.AllowCustomization;
    }

    protected void ResetAllowCustomization()
    {
        formSpecification.AllowCustomization = true;
    }

    [GlobalizedProperty(CategoryId = "BehaviorCategory")]
    [TypeConverter(typeof(PredefinedButtonsStringConverter))]
    public virtual string PredefinedButtons
    {
        get => FormPredefinedButtonsName.GetName(formSpecification.PredefinedButtons);
        set => formSpecification.PredefinedButtons = FormPredefinedButtonsName.GetEnumValue(value);
    }

    protected bool ShouldSerializePredefinedButtons()
    {
        // Done is the default button set.
        return formSpecification.PredefinedButtons != FormPredefinedButtonsEnum.Done;
    }

    protected void ResetPredefinedButtons()
    {
        formSpecification.PredefinedButtons = FormPredefinedButtonsEnum.Done;
    }

    [GlobalizedProperty(CategoryId = "BehaviorCategory")]
    [TypeConverter(typeof(TrueOrFalseStringConverter))]
    public virtual string Modal
    {
        // Converts to and from the grid's string form, like the other switches.
        get => TrueOrFalse.ToString(formSpecification.Modal);
        set => formSpecification.Modal = TrueOrFalse.Parse(value);
    }

    protected bool ShouldSerializeModal()
    {
        return formSpecification.Modal;
    }

    protected void ResetModal()
    {
        formSpecification.Modal = false;
    }

    [GlobalizedProperty(CategoryId = "BehaviorCategory")]
    [TypeConverter(typeof(TrueOrFalseStringConverter))]
    public virtual string ShowOnPlaceComponent
    {
        get => TrueOrFalse.ToString(formSpecification.ShowOnPlaceComponent);
        set => formSpecification.ShowOnPlaceComponent = TrueOrFalse.Parse(value);
    }

    protected bool ShouldSerializeShowOnPlaceComponent()
    {
        return formSpecification.ShowOnPlaceComponent;
    }

    protected void ResetShowOnPlaceComponent()
    {
        formSpecification.ShowOnPlaceComponent = false;
    }

    [Browsable(false)]
    public override string EnablingParameterName
    {
        get => base.EnablingParameterName;
        set => base.EnablingParameterName = value;
    }

    [Browsable(false)]
    public override FontWithToString Font { get; set; }

    public FormSpecificationEditView(FormImplementation formSpec, InventorConnector connector, TreeListNode node) : base(formSpec, connector, node)
    {
        formSpecification = formSpec;
    }

    internal override Control GetControl()
    {
        // Gives null when no editor dialog exists; otherwise the preview form stands in as the
        // control that SizeConstraints uses.
        return ModelUiEditorDialog.Instance?.PreviewForm;
    }

    internal override Font GetFont()
    {
        // Size conversions for the form measure with the font it gives its children, not with a
        // font of its own.
        return formSpecification.GetFontForChildren();
    }
}
