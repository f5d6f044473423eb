/*
 * Property-grid view for a group-like container element that adds a caption image and hides size
 * constraints. The image is converted between the grid's BitmapWithFileName and the form stored on
 * the spec on every get and set. EnablingParameterName stays listed, but
 * EnablingParameterAttributesProvider hides it when the tree node lies inside a launcher form,
 * using a flag fixed in the constructor.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class ControlSpecGroupBaseEditView : UiElementContainerSpecEditView, EditViewWithBitmap
{
    private ControlSpecGroupBaseImpl controlSpecGroupBase;
    private bool inLauncher;

    [GlobalizedProperty(CategoryId = "AppearanceCategory")]
    [Editor(typeof(BitmapPropertySelector), typeof(UITypeEditor))]
    public BitmapWithFileName Image
    {
        get => BitmapSerializableUtilities.ToBitmapWithFileName(controlSpecGroupBase.CaptionImage);
        set => controlSpecGroupBase.CaptionImage = BitmapSerializableUtilities.CreateFromBitmapWithFileName(value);
    }

    /// <summary>
    /// The image counts as set only when it has a file name; ResetImage clears both the file name
    /// and the bitmap.
    /// </summary>
    protected bool ShouldSerializeImage()
    {
        return !string.IsNullOrEmpty(controlSpecGroupBase.CaptionImage.FileName);
    }

    protected void ResetImage()
    {
        controlSpecGroupBase.CaptionImage.FileName = null;
        controlSpecGroupBase.CaptionImage.Bitmap = null;
    }

    [Browsable(false)]
    public override SizeConstraintsForEditor SizeConstraints { get; set; }

    [PropertyAttributesProvider("EnablingParameterAttributesProvider")]
    public override string EnablingParameterName
    {
        get => base.EnablingParameterName;
        set => base.EnablingParameterName = value;
    }

    public void EnablingParameterAttributesProvider(PropertyAttributes attributes)
    {
        // Hides the enabling parameter for elements inside a launcher form and shows it everywhere
        // else.
        attributes.IsBrowsable = !inLauncher;
    }

    internal ControlSpecGroupBaseEditView(ControlSpecGroupBaseImpl csg, InventorConnector connector, TreeListNode node) : base(csg, connector, node)
    {
        controlSpecGroupBase = csg;
        // Evaluated once here; nothing else in this class changes it later.
        inLauncher = TreeListUtil.InLauncherForm(node);
    }
}
