/*
 * Pairs a form implementation with the Inventor connector it belongs to; both are set once in the
 * constructor and have private setters.
 */
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
    public class FormSpecificationWithConnector
    {
        public FormImplementation FormSpecification { get; private set; }

        public InventorConnector InventorConnector { get; private set; }

        public FormSpecificationWithConnector(FormImplementation formSpec, InventorConnector connector)
        {
            this.FormSpecification = formSpec;
            this.InventorConnector = connector;
        }
    }
}
