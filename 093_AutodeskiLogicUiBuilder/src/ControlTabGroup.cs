/*
 * Implements a tab group element whose spec is handed to ControlSpecGroupBaseImpl. That base class
 * holds the layout group, which is used to reach the enclosing DevExpress TabbedControlGroup. A
 * custom-draw handler lets DevExpress draw the tabbed group first, then repaints the content area
 * below the tab headers with the theme's control background color.
 */
namespace Autodesk.iLogic.UiBuilder
{
    using System.Drawing;
    using Autodesk.iLogic.CommonUI.UI;
    using Autodesk.iLogic.UiBuilder.SpecEditView;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.ViewInfo;
    using DevExpress.XtraTreeList.Nodes;

    /// <summary>
    /// A group of tabbed controls (browsable via tab headers).
    /// Will default to three tabs.
    /// </summary>
    public class ControlTabGroup : ControlSpecGroupBaseImpl
    {
        /// <summary>
        /// Same object handed to the base constructor, kept typed as the tab group spec.
        /// </summary>
        private ControlTabGroupSpec controlTabGroupSpec;

        /// <inheritdoc/>
        public ControlTabGroup(ControlTabGroupSpec controlTabGroupSpec) : base(controlTabGroupSpec)
        {
            this.controlTabGroupSpec = controlTabGroupSpec;
        }

        /// <inheritdoc/>
        public ControlTabGroup() : this(new ControlTabGroupSpec()) { }

        /// <inheritdoc/>
        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get
            {
                return ModelUiTreeNodeType.TabGroup;
            }
        }

        /// <inheritdoc/>
        public override string LocalizedTypeName
        {
            get
            {
                return Autodesk.iLogic.UiBuilder.Resources.UiElementNames.TabGroup;
            }
        }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            // Tab groups use their own edit view, built from this element, the connector and its
            // tree node.
            return new Autodesk.iLogic.UiBuilder.SpecEditView.ControlSpecTabGroupEditView(this, connector, node);
        }

        internal TabbedControlGroup TabbedControlGroup
        {
            get
            {
                // Null when no layout group has been assigned yet, or when its ParentTabbedGroup
                // is not a TabbedControlGroup.
                return LayoutControlGroup?.ParentTabbedGroup as TabbedControlGroup;
            }
        }

        public void TabParentGroup_CustomDraw(object sender, ItemCustomDrawEventArgs e)
        {
            // Default drawing runs first, so the fill below paints over it rather than being
            // covered.
            e.DefaultDraw();
            TabbedGroupViewInfo tabbedGroup = e.ViewInfo as TabbedGroupViewInfo;
            // Only tabbed group view infos are repainted; any other item keeps just the default
            // drawing.
            if (tabbedGroup != null)
            {
                // Inset one pixel left and right, starting one pixel above the caption bottom, and
                // shorter by the caption height. For example, bounds X=10, Width=200, Height=150
                // with a caption area of Bottom=30 and Height=25 gives a rectangle at X=11, Y=29,
                // 198 wide and 125 high.
                Rectangle contentArea = new Rectangle(
                    tabbedGroup.BoundsRelativeToControl.X + 1,
                    tabbedGroup.TabsCaptionArea.Bottom - 1,
                    tabbedGroup.BoundsRelativeToControl.Width - 2,
                    tabbedGroup.BoundsRelativeToControl.Height - tabbedGroup.TabsCaptionArea.Height);
                e.Cache.FillRectangle(ThemeState.ControlBackgroundColor, contentArea);
            }
        }
    }
}
