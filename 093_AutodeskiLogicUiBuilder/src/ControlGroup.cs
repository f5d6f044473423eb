/*
 * Wraps a ControlGroupSpec as an editable UI element. The spec goes to the base class and is also
 * kept in a field, so BordersVisible reads and writes straight through to that same spec object.
 * When the layout is built, ApplyAppearance lets the base apply the shared group appearance first,
 * then copies the border flag onto the DevExpress group.
 */
namespace Autodesk.iLogic.UiBuilder
{
    using Autodesk.iLogic.CommonUI.UI;
    using Autodesk.iLogic.UiBuilder.SpecEditView;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using DevExpress.XtraLayout;
    using DevExpress.XtraTreeList.Nodes;

    /// <summary>A group of controls.</summary>
    public class ControlGroup : ControlSpecGroupBaseImpl
    {
        /// <summary>
        /// Same object handed to the base constructor, kept here typed as ControlGroupSpec so
        /// BordersVisible can reach its border flag.
        /// </summary>
        private ControlGroupSpec controlGroupSpec;
        
        /// <summary>Whether the border between this group and its neighboring controls is visible or not.</summary>
        public bool BordersVisible
        {
            get
            {
                return controlGroupSpec.BordersVisible;
            }

            set
            {
                controlGroupSpec.BordersVisible = value;
            }
        }

        /// <inheritdoc/>
        public ControlGroup(ControlGroupSpec controlGroupSpec) : base(controlGroupSpec)
        {
            this.controlGroupSpec = controlGroupSpec;
        }

        /// <inheritdoc/>
        public ControlGroup() : this(new ControlGroupSpec()) { }

        /// <inheritdoc/>
        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get
            {
                // Tree node type, used as the key for this node's image in
                // FormSpecificationToTree.SetNodeImageIndex.
                return ModelUiTreeNodeType.Group;
            }
        }

        /// <inheritdoc/>
        public override string LocalizedTypeName
        {
            get
            {
                return Autodesk.iLogic.UiBuilder.Resources.UiElementNames.Group;
            }
        }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            // The group edit view is built from this element, the Inventor connector and the
            // element's tree node.
            return new Autodesk.iLogic.UiBuilder.SpecEditView.ControlSpecGroupEditView(this, connector, node);
        }

        /// <inheritdoc/>
        public override void ApplyAppearance(LayoutControlGroup group)
        {
            // The base runs first, so the caption image and non-empty tooltip are set before the
            // border visibility.
            base.ApplyAppearance(group);

            // Apply the group border visibility.
            group.GroupBordersVisible = BordersVisible;
        }
    }
}
