/*
 * Wraps an EmptySpaceSpec as a layout element that produces an empty-space item, and converts
 * widths stored in the old form, as counts of characters, into pixel and em sizes. MinimumWidth
 * and MaximumWidth read and write the spec directly. While either is positive and
 * LegacyMinAndMaxMigrated is false, ApplySpecializedSizeConstraints applies them as custom pixel
 * limits on the item. Opening the edit view first runs MigrateMinAndMaxSizes, which rewrites the
 * same limits as em-based SizeConstraints on the spec and sets the flag, after which neither
 * legacy path acts again.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder;

public class EmptySpaceElement : UnconnectedLayoutItem
{
    public int MinimumWidth
    {
        get => emptySpaceSpec.MinimumWidth;
        set => emptySpaceSpec.MinimumWidth = value;
    }
    public int MaximumWidth
    {
        get => emptySpaceSpec.MaximumWidth;
        set => emptySpaceSpec.MaximumWidth = value;
    }
    public bool LegacyMinAndMaxMigrated
    {
        get => emptySpaceSpec.LegacyMinAndMaxMigrated;
        set => emptySpaceSpec.LegacyMinAndMaxMigrated = value;
    }

    public EmptySpaceElement(EmptySpaceSpec emptySpaceSpec) : base(emptySpaceSpec)
    {
        this.emptySpaceSpec = emptySpaceSpec;
    }

    public EmptySpaceElement() : this(new EmptySpaceSpec())
    {
    }

    public override ModelUiTreeNodeType ModelUiTreeNodeType => UiBuilder.ModelUiTreeNodeType.EmptySpace;

    public override string LocalizedTypeName => UiElementNames.EmptySpace;

    internal override UiElementSpecEditView CreateEditView(InventorConnector connector, DevExpress.XtraTreeList.Nodes.TreeListNode node)
    {
        // Converts any legacy widths into the spec's SizeConstraints before the edit view is
        // created; once converted, the flag is set and later calls do nothing.
        MigrateMinAndMaxSizes();
        return new EmptySpaceSpecEditView(this, connector);
    }

    public override LayoutControlItem CreateItem()
    {
        return new EmptySpaceItem();
    }

    internal override bool ApplySpecializedSizeConstraints()
    {
        // Returns true only when legacy pixel limits were applied to an EmptySpaceItem; any other
        // item type, or no unmigrated positive width, gives false.
        if (LayoutControlItem is EmptySpaceItem emptySpaceItem)
        {
            if (LegacyMinOrMaxSizesAreRelevant)
            {
                var legacyMinAndMaxSizes2 = GetLegacyMinAndMaxSizes();

                emptySpaceItem.SizeConstraintsType = SizeConstraintsType.Custom;
                // A zero width means no limit on that side, so only positive values are applied;
                // e.g. MinimumWidth 5 with MaximumWidth 0 sets only MinSize.
                if (MinimumWidth > 0)
                {
                    emptySpaceItem.MinSize = legacyMinAndMaxSizes2[0];
                }
                if (MaximumWidth > 0)
                {
                    emptySpaceItem.MaxSize = legacyMinAndMaxSizes2[1];
                }
                return true;
            }
        }
        return false;
    }

    private Size[] GetLegacyMinAndMaxSizes()
    {
        // One unit is the rendered width of "i" in the element's font; e.g. if it measures 4 px,
        // MinimumWidth 5 gives 20 px and MaximumWidth 30 gives 120 px, both with height 0.
        Size size = TextRenderer.MeasureText("i", GetFont());
        Size item = new Size(size.Width * MinimumWidth, 0);
        Size item2 = new Size(size.Width * MaximumWidth, 0);
        return [item, item2];
    }

    private void MigrateMinAndMaxSizes()
    {
        if (LegacyMinOrMaxSizesAreRelevant)
        {
            Size[] legacyMinAndMaxSizes = GetLegacyMinAndMaxSizes();
            SizeConstraints sizeConstraints = new();
            var calculator = new DimensionWithUnitsCalculator(ModelUiEditorDialog.DpiConverter, GetFont());
            if (MinimumWidth > 0)
            {
                // The pixel width is turned into em units by the calculator, which uses the same
                // font as the measurement above.
                sizeConstraints.MinimumSize = CalculateEmSize(legacyMinAndMaxSizes[0].Width, calculator);
            }
            if (MaximumWidth > 0)
            {
                sizeConstraints.MaximumSize = CalculateEmSize(legacyMinAndMaxSizes[1].Width, calculator);
            }
            // Replaces whatever SizeConstraints the spec held; a side whose legacy width is zero
            // stays unset in the new object.
            emptySpaceSpec.SizeConstraints = sizeConstraints;
            // With the flag set, LegacyMinOrMaxSizesAreRelevant turns false, so neither this
            // method nor ApplySpecializedSizeConstraints uses the legacy widths again.
            LegacyMinAndMaxMigrated = true;
        }
    }

    private bool LegacyMinOrMaxSizesAreRelevant => !LegacyMinAndMaxMigrated && (MinimumWidth > 0 || MaximumWidth > 0);

    /// <summary>
    /// The Em units are assigned before the call because the Width dimension itself is passed to
    /// the calculator along with the pixel count; height is always 0.
    /// </summary>
    private SizeWithUnits CalculateEmSize(int widthInPixels, DimensionWithUnitsCalculator calculator)
    {
        var sizeWithUnits = new SizeWithUnits();
        sizeWithUnits.Width.Units = UiDimensionUnits.Em;
        sizeWithUnits.Height.Units = UiDimensionUnits.Em;
        sizeWithUnits.Width.Value = calculator.PixelValueInUnits(sizeWithUnits.Width, isWidth: true, widthInPixels);
        sizeWithUnits.Height.Value = 0.0;
        return sizeWithUnits;
    }

    private readonly EmptySpaceSpec emptySpaceSpec;
}
