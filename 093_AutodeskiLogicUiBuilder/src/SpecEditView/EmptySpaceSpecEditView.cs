/*
 * Property-grid view of an empty-space element that exposes only the font-related properties of
 * its base and passes no tree node.
 */
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    class EmptySpaceSpecEditView : UiElementSpecEditViewWithFont
    {
        private EmptySpaceElement emptySpaceSpec;

        public EmptySpaceSpecEditView(EmptySpaceElement emptySpaceSpec, InventorConnector connector)
            : base(emptySpaceSpec, connector, null)
        {
            this.emptySpaceSpec = emptySpaceSpec;
        }
    }
}
