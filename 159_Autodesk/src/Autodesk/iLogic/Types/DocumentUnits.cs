using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A point a rule gives in its document's length units; the host takes it in database units
    /// (centimetres).
    /// </summary>
    public class DocumentUnitsPoint
    {
        private readonly InventorServerObject _server;
        private readonly UnitsOfMeasure _unitsOfMeasure;

        public DocumentUnitsPoint(InventorServerObject server, UnitsOfMeasure unitsOfMeasure, double x, double y, double z)
        {
            _server = server;
            _unitsOfMeasure = unitsOfMeasure;
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public Point InDatabaseUnits
        {
            get
            {
                return _server.TransientGeometry.CreatePoint(ToDatabase(_unitsOfMeasure, X), ToDatabase(_unitsOfMeasure, Y), ToDatabase(_unitsOfMeasure, Z));
            }
        }

        internal static double ToDatabase(UnitsOfMeasure unitsOfMeasure, double length)
        {
            return unitsOfMeasure.ConvertUnits(length, unitsOfMeasure.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);
        }
    }

    /// <summary>
    /// A placement (rotation and translation) of a component, kept as the host's matrix in
    /// database units; a new one is the identity.
    /// </summary>
    public class DocumentUnitsMatrix
    {
        /// <summary>
        /// The units of measure are those of the document the rule places the component in; the
        /// matrix itself is kept in database units.
        /// </summary>
        public DocumentUnitsMatrix(InventorServerObject server, UnitsOfMeasure unitsOfMeasure)
        {
            InDatabaseUnits = server.TransientGeometry.CreateMatrix();
        }

        public Matrix InDatabaseUnits { get; set; }
    }

    /// <summary>
    /// Where a rule places a component: at a point (no rotation) or by a full placement.
    /// </summary>
    public class PointOrMatrix
    {
        private PointOrMatrix(DocumentUnitsPoint point, DocumentUnitsMatrix matrix)
        {
            Point = point;
            Matrix = matrix;
        }

        public DocumentUnitsPoint Point { get; }

        public DocumentUnitsMatrix Matrix { get; }

        public static implicit operator PointOrMatrix(DocumentUnitsPoint point)
        {
            return point == null ? null : new PointOrMatrix(point, null);
        }

        public static implicit operator PointOrMatrix(DocumentUnitsMatrix matrix)
        {
            return matrix == null ? null : new PointOrMatrix(null, matrix);
        }
    }
}
