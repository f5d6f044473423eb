/*
 * Defines the row and column containers of the form tree, each wrapping its own spec, which is
 * also handed to UiElementContainer. Each type reports a node type and a localized type name for
 * the tree, and creates the edit view for its tree node. Rows and columns share one edit view
 * class, ControlRowSpecEditView, so any change to that view affects both kinds of container.
 */
namespace Autodesk.iLogic.UiBuilder
{
    using Autodesk.iLogic.UiBuilder.SpecEditView;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using DevExpress.XtraTreeList.Nodes;

    /// <summary>
    /// A row of UI elements, grouped together, 
    /// and arranged side by side.
    /// </summary>
    public class ControlRow : UiElementContainer
    {
        /// <summary>
        /// Same object handed to the base constructor, kept typed so RowSpec can return it without
        /// a cast.
        /// </summary>
        private ControlRowSpec controlRowSpec;
        
        /// <inheritdoc/>
        public ControlRow(ControlRowSpec controlRowSpec) : base(controlRowSpec) 
        {
            this.controlRowSpec = controlRowSpec;
        }

        /// <inheritdoc/>
        public ControlRow() : this(new ControlRowSpec()) { }

        /// <summary>
        /// Internal typed access to the row's own spec; ControlColumn offers no matching accessor.
        /// </summary>
        internal ControlRowSpec RowSpec
        {
            get
            {
                return controlRowSpec;
            }
        }

        /// <inheritdoc/>
        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get
            {
                // Selects the row image in the node-type image map used when the tree is filled.
                return ModelUiTreeNodeType.Row;
            }
        }

        /// <inheritdoc/>
        public override string LocalizedTypeName
        {
            get
            {
                return Autodesk.iLogic.UiBuilder.Resources.UiElementNames.Row;
            }
        }

        /// <summary>
        /// The edit view receives this row, the connector and the tree node the row is shown in.
        /// </summary>
        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return new Autodesk.iLogic.UiBuilder.SpecEditView.ControlRowSpecEditView(this, connector, node);
        }
    }

    /// <summary>
    /// A column of UI elements, grouped together, 
    /// and arranged stacked on top of each other.
    /// </summary>
    public class ControlColumn : UiElementContainer
    {
        /// <summary>
        /// Holds the same spec object that was passed to the base constructor.
        /// </summary>
        private ControlColumnSpec controlColumnSpec;

        /// <inheritdoc/>
        public ControlColumn(ControlColumnSpec controlColumnSpec) : base(controlColumnSpec)
        {
            this.controlColumnSpec = controlColumnSpec;
        }

        /// <inheritdoc/>
        public ControlColumn() : this(new ControlColumnSpec()) { }

        /// <inheritdoc/>
        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get
            {
                // Selects the column image in the node-type image map used when the tree is
                // filled.
                return ModelUiTreeNodeType.Column;
            }
        }

        /// <inheritdoc/>
        public override string LocalizedTypeName
        {
            get
            {
                return Autodesk.iLogic.UiBuilder.Resources.UiElementNames.Column;
            }
        }
        
        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            // Columns use ControlRowSpecEditView.
            return new Autodesk.iLogic.UiBuilder.SpecEditView.ControlRowSpecEditView(this, connector, node);
        }
    }
}
