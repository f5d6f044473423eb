/*
 * Property-grid view of a control row that hides font, tooltip, enabling parameter and size
 * constraints and keeps the container properties from its base.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    class ControlRowSpecEditView : UiElementContainerSpecEditView
    {
        [Browsable(false)]
        public override FontWithToString Font { get; set; }

        [Browsable(false)]
        public override string ToolTip { get; set; }

        [Browsable(false)]
        public override string EnablingParameterName { get; set; }

        [Browsable(false)]
        public override SizeConstraintsForEditor SizeConstraints { get; set; }

        internal ControlRowSpecEditView(UiElementContainer crs, InventorConnector connector,
            TreeListNode node)
            : base(crs, connector, node)
        {
        }
    }
}
