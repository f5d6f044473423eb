/*
 * Narrows the form view for the launcher page: the label is fixed to the localized launcher name
 * and read-only, and the behavior switches and size constraints are hidden. The hidden overrides
 * are auto-properties, so values set through them stay in this object and do not reach the form
 * specification.
 */
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class LauncherPageEditView : FormSpecificationEditView
{
    [PropertyOrder(1)]
    [GlobalizedProperty(CategoryId = "NameCategory")]
    [ReadOnly(true)]
    public override string Label => Resources.UiElementNames.UiLauncher;

    [Browsable(false)]
    public override string AllowCustomization { get; set; }

    [Browsable(false)]
    public override string PredefinedButtons { get; set; }

    [Browsable(false)]
    public override string Modal { get; set; }

    [Browsable(false)]
    public override string ShowOnPlaceComponent { get; set; }

    [Browsable(false)]
    public override SizeConstraintsForEditor SizeConstraints { get; set; }

    public LauncherPageEditView(FormImplementation formSpec, InventorConnector connector, TreeListNode node) : base(formSpec, connector, node)
    {
    }
}
