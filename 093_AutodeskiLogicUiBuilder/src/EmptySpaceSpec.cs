using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;

using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    public class EmptySpaceSpec: UnconnectedLayoutItemSpec
    {
        /// <summary>
        /// Zero or less means no limit; a positive value is multiplied by the measured width of
        /// "i".
        /// </summary>
        public int MinimumWidth { get; set; }               // relative to character width in current font
        public int MaximumWidth { get; set; }               // relative to character width in current font

        /// <summary>
        /// Set once the character-based widths above have been turned into size constraints.
        /// </summary>
        public bool LegacyMinAndMaxMigrated { get; set; }

        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.EmptySpace; }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.EmptySpace; }
        }

        internal override UiElementSpecEditView CreateEditView( InventorConnector connector, TreeListNode node )
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override LayoutControlItem CreateItem()
        {
            // note that doing this on the designer surface causes it to resize the layout
            // and that displaces the node selections
            EmptySpaceItem item = new EmptySpaceItem();
            // an empty space item with no height specified only occupies one line, so presumably we don't need to specify the height: it will adjust according to the font
            Size characterSize = new Size();
            // Measures only when a limit is set; otherwise the size stays zero and default
            // constraints apply.
            if (MinimumWidth > 0 || MaximumWidth > 0)
            {
                characterSize = TextRenderer.MeasureText("i", GetFont());
                item.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            }
            if (MinimumWidth > 0)
            {
                // For example, "i" 4 pixels wide with MinimumWidth 10 gives a minimum of 40
                // pixels; a height of 0 leaves height unconstrained.
                int minWidth = characterSize.Width * MinimumWidth;
                item.MinSize = new Size(minWidth, 0);
            }
            if (MaximumWidth > 0)
            {
                int maxWidth = characterSize.Width * MaximumWidth;
                item.MaxSize = new Size(maxWidth, 0);
            }

            return item;
        }
    }
}
