using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Points that a rule gives in its document's length units (the host works in centimetres).
    /// </summary>
    public class Geometry : IGeometry
    {
        private readonly Document _document;
        private readonly InventorServerObject _server;

        public Geometry(Document document, InventorServerObject server)
        {
            _document = document;
            _server = server;
        }

        public DocumentUnitsPoint Point(double x, double y, double z)
        {
            return new DocumentUnitsPoint(_server, _document.UnitsOfMeasure, x, y, z);
        }

        public DocumentUnitsPoint2d Point2d(double x, double y)
        {
            return new DocumentUnitsPoint2d(_server, _document.UnitsOfMeasure, x, y);
        }
    }
}
