/*
 * Property-grid view for elements that hold other elements, adding a contents font and a contents
 * text location. Both are stored on the container and pushed down the tree to every child node.
 * Setting the container's own font also copies it into the contents font, so children follow it
 * unless the contents font is set afterwards. The recursive updates use the tree node given at
 * construction and are skipped when that node is null.
 */
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class UiElementContainerSpecEditView : UiElementSpecEditViewWithEnabler
{
    [PropertyOrder(14)]
    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [Editor(typeof(FontPropertySelector), typeof(UITypeEditor))]
    public override FontWithToString Font
    {
        get => base.Font;
        set
        {
            // Read before the assignment, because afterwards the two fonts would match. Children
            // are updated only for a non-null new font whose text changes or when the old font is null.
            bool fontChanged = base.Font == null || value == null || base.Font.ToString() != value.ToString();
            base.Font = value;
            if (fontChanged && value != null)
            {
                // Goes through the ContentsFont setter, so the new font is also applied down the
                // tree.
                ContentsFont = value;
            }
        }
    }

    [PropertyOrder(14)]
    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [Editor(typeof(FontPropertySelector), typeof(UITypeEditor))]
    public FontWithToString ContentsFont
    {
        get => new FontWithToString(controlSpecContainer.ContentsFont.Font);
        set
        {
            // Expects a non-null value, since its Font is read directly; the Font setter above
            // passes only non-null fonts.
            Font font = value.Font;
            controlSpecContainer.ContentsFont.Font = font;
            // Without a tree node only the stored contents font changes and no child is updated.
            if (treeListNode != null)
            {
                UiElementSpecNode node = new(treeListNode);
                node.SetFontRecursive(font);
            }
        }
    }

    protected bool ShouldSerializeContentsFont()
    {
        // Default means equal to FontDescriptionWrapper.DefaultFont; resetting restores that font
        // and also pushes it to the children.
        return !ContentsFont.Font.Equals(FontDescriptionWrapper.DefaultFont);
    }

    protected void ResetContentsFont()
    {
        ContentsFont = new FontWithToString(FontDescriptionWrapper.DefaultFont);
    }

    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [TypeConverter(typeof(TextLocationStringConverter))]
    public string ContentsTextLocation
    {
        get => TextLocationName.GetName(controlSpecContainer.ContentsTextLocation);
        set
        {
            // The grid gives the localized location name, which is mapped back to the enum first.
            Locations locations = TextLocationName.GetEnumValue(value);
            controlSpecContainer.ContentsTextLocation = locations;
            if (treeListNode != null)
            {
                UiElementSpecNode node = new(treeListNode);
                node.SetTextLocationRecursive(locations);
            }
        }
    }

    private bool ShouldSerializeContentsTextLocation()
    {
        // Top is the default location, the one ResetContentsTextLocation restores.
        return controlSpecContainer.ContentsTextLocation != Locations.Top;
    }

    private void ResetContentsTextLocation()
    {
        controlSpecContainer.ContentsTextLocation = Locations.Top;
    }

    internal UiElementContainerSpecEditView(UiElementContainer csc, InventorConnector connector, TreeListNode node) : base(csc, connector, node)
    {
        controlSpecContainer = csc;
    }

    private UiElementContainer controlSpecContainer;
}
