/*
 * Adds font and tooltip properties over the element spec. The font is read as a new
 * FontWithToString around the spec's current font and written through SetFont. Its default is
 * FontDescriptionWrapper.DefaultFont, compared with Equals.
 */
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class UiElementSpecEditViewWithFont : UiElementSpecEditView
{
    [PropertyOrder(14)]
    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [Editor(typeof(FontPropertySelector), typeof(UITypeEditor))]
    public virtual FontWithToString Font
    {
        get => new FontWithToString(UiElementSpec.Font.Font);
        // Expects a non-null value, since its Font is read before SetFont is called.
        set => UiElementSpec.SetFont(value.Font);
    }

    [PropertyOrder(12)]
    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    public virtual string ToolTip
    {
        get => UiElementSpec.ToolTip;
        set => UiElementSpec.ToolTip = value;
    }

    internal UiElementSpecEditViewWithFont(UiElement uiSpec, InventorConnector connector, TreeListNode node) : base(uiSpec, connector, node)
    {
    }

    protected bool ShouldSerializeFont()
    {
        return !Font.Font.Equals(FontDescriptionWrapper.DefaultFont);
    }

    protected void ResetFont()
    {
        Font = new FontWithToString(FontDescriptionWrapper.DefaultFont);
    }
}
