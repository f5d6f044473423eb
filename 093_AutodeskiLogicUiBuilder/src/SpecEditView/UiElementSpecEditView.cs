/*
 * Base property-grid view over a UiElement that exposes its name and size constraints and keeps
 * the connector and tree node for subclasses. The SizeConstraints getter builds a new
 * SizeConstraintsForEditor on each read from the element, its control and a calculator made from
 * the display DPI converter and the element's font. GetControl and GetFont are virtual so
 * containers and forms can supply their own. Every write or reset of the constraints calls
 * SizeConstraintsChanged, an empty hook for subclasses.
 */
using Autodesk.iLogic.Common.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class UiElementSpecEditView
{
    protected InventorConnector InventorConnector;
    protected TreeListNode treeListNode;

    [PropertyOrder(1)]
    [GlobalizedProperty(CategoryId = "NameCategory")]
    public virtual string Label
    {
        get => UiElementSpec.Name;
        set => UiElementSpec.Name = value;
    }

    [PropertyOrder(15)]
    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [Editor(typeof(SizeConstraintsEditor), typeof(UITypeEditor))]
    [PropertyAttributesProvider("SizeConstraintsAttributesProvider")]
    [TypeConverter(typeof(SizeConstraintsConverter))]
    public virtual SizeConstraintsForEditor SizeConstraints
    {
        get => new(UiElementSpec, GetControl(), new DimensionWithUnitsCalculator(ModelUiEditorDialog.DpiConverter, GetFont()));
        set
        {
            // A null value stores null constraints on the element; EditTypeChanged uses this to
            // drop them.
            UiElementSpec.SizeConstraints = value?.SizeConstraints;
            SizeConstraintsChanged();
        }
    }

    protected bool ShouldSerializeSizeConstraints()
    {
        return !SizeConstraintsIsDefault;
    }
    internal void ResetSizeConstraints()
    {
        // Reset stores a new empty SizeConstraints object, unlike the null that EditTypeChanged
        // assigns.
        UiElementSpec.SizeConstraints = new SizeConstraints();
        SizeConstraintsChanged();
    }
    protected void EditTypeChanged()
    {
        SizeConstraints = null;
    }

    protected virtual void SizeConstraintsChanged()
    {
    }

    [Browsable(false)]
    protected bool SizeConstraintsIsDefault => !UiElementSpec.UiElementSpec.SizeConstraintsHasData;

    public virtual void SizeConstraintsAttributesProvider(PropertyAttributes attributes)
    {
        attributes.IsBrowsable = true;
    }

    [Browsable(false)]
    internal UiElement UiElementSpec { get; private set; }


    public UiElementSpecEditView(UiElement elementSpec, InventorConnector connector, TreeListNode node)
    {
        UiElementSpec = elementSpec;
        InventorConnector = connector;
        treeListNode = node;
    }

    internal LayoutControlItem GetLayoutItem()
    {
        // Gives null for elements that are not a UiControl; GetControl behaves the same way.
        return (UiElementSpec as UiControl)?.LayoutControlItem;
    }

    internal virtual Control GetControl()
    {
        return (UiElementSpec as UiControl)?.Control;
    }

    internal virtual Font GetFont()
    {
        return UiElementSpec.GetFont();
    }

    public virtual List<string> GetEnablingParameterNames()
    {
        // Virtual, so subclasses can return a different list of parameters.
        return InventorConnector.GetEnablingParameterNames(string.Empty);
    }

    public List<string> GetTextParameterNames()
    {
        return InventorConnector.TextParameterNames;
    }
}
