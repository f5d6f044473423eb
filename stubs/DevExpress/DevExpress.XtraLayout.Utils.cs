// Stands in for the DevExpress WinForms suite: DevExpress.XtraLayout.Utils (insert places, padding, drag moves) (only the members the parts call).
namespace DevExpress.XtraLayout.Utils
{
    /// <summary>
    /// Plain enums, a padding value whose Horizontal and Vertical are the sums of its opposite
    /// sides, and a drag controller that only keeps the arguments it was built with and moves
    /// nothing itself.
    /// </summary>
    public enum InsertType
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public enum LayoutType
    {
        Horizontal,
        Vertical
    }

    public enum MoveType
    {
        Inside,
        Outside
    }

    public enum InsertLocation
    {
        Before,
        After
    }

    public enum LayoutVisibility
    {
        Always,
        Never,
        OnlyInCustomization,
        OnlyInRuntime
    }

    /// <summary>Room around an item's contents.</summary>
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Horizontal { get { return Left + Right; } }
        public int Vertical { get { return Top + Bottom; } }
    }
}

namespace DevExpress.XtraLayout
{
    using DevExpress.XtraLayout.Utils;

    /// <summary>Where a moved item goes: beside its target, across or along the target's row.</summary>
    public class LayoutItemDragController
    {
        public LayoutItemDragController(BaseLayoutItem dragItem, BaseLayoutItem target, InsertLocation insertLocation, LayoutType layoutType)
            : this(dragItem, target, MoveType.Outside, insertLocation, layoutType)
        {
        }

        public LayoutItemDragController(BaseLayoutItem dragItem, BaseLayoutItem target, MoveType moveType, InsertLocation insertLocation, LayoutType layoutType)
        {
            DragItem = dragItem;
            Target = target;
            MoveType = moveType;
            InsertLocation = insertLocation;
            LayoutType = layoutType;
        }

        public BaseLayoutItem DragItem { get; private set; }
        public BaseLayoutItem Target { get; private set; }
        public MoveType MoveType { get; private set; }
        public InsertLocation InsertLocation { get; private set; }
        public LayoutType LayoutType { get; private set; }
    }
}
