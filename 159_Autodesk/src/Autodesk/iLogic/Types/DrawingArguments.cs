using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A point on a sheet that a rule gives in its drawing's length units; the host takes it in
    /// database units (centimetres). A point the host computed can be set in database units.
    /// </summary>
    public class DocumentUnitsPoint2d
    {
        private readonly InventorServerObject _server;
        private readonly UnitsOfMeasure _unitsOfMeasure;
        private Point2d _inDatabaseUnits;

        public DocumentUnitsPoint2d(InventorServerObject server, UnitsOfMeasure unitsOfMeasure, double x, double y)
        {
            _server = server;
            _unitsOfMeasure = unitsOfMeasure;
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public Point2d InDatabaseUnits
        {
            get
            {
                return _inDatabaseUnits ?? _server.TransientGeometry.CreatePoint2d(
                    DocumentUnitsPoint.ToDatabase(_unitsOfMeasure, X), DocumentUnitsPoint.ToDatabase(_unitsOfMeasure, Y));
            }
            set
            {
                _inDatabaseUnits = value;
                X = FromDatabase(value.X);
                Y = FromDatabase(value.Y);
            }
        }

        private double FromDatabase(double length)
        {
            return _unitsOfMeasure.ConvertUnits(length, UnitsTypeEnum.kDatabaseLengthUnits, _unitsOfMeasure.LengthUnits);
        }
    }

    /// <summary>
    /// Which of the curves a named entity gives in a view a rule means: the one nearest a point.
    /// </summary>
    public class CurveChoiceSpec
    {
        public CurveChoiceSpec(DocumentUnitsPoint2d point)
        {
            Point = point;
        }

        public DocumentUnitsPoint2d Point { get; }

        public static implicit operator CurveChoiceSpec(DocumentUnitsPoint2d point)
        {
            return point == null ? null : new CurveChoiceSpec(point);
        }
    }

    /// <summary>
    /// Where the text of a diameter dimension or hole note goes: a point on the sheet.
    /// </summary>
    public class DiameterDimensionTextPositionSpec
    {
        public DiameterDimensionTextPositionSpec(DocumentUnitsPoint2d point)
        {
            Point = point;
        }

        public DocumentUnitsPoint2d Point { get; }

        public static implicit operator DiameterDimensionTextPositionSpec(DocumentUnitsPoint2d point)
        {
            return point == null ? null : new DiameterDimensionTextPositionSpec(point);
        }
    }

    /// <summary>
    /// Where the text of a linear dimension goes: a point of a straight curve and the side (a
    /// unit normal) the text is placed on.
    /// </summary>
    public class LinearDimensionTextReference
    {
        public LinearDimensionTextReference(Point2d point, UnitVector2d normal)
        {
            Point = point;
            Normal = normal;
        }

        public Point2d Point { get; }

        public UnitVector2d Normal { get; }
    }

    /// <summary>
    /// The corner of a sheet that a view's spacing is measured from.
    /// </summary>
    public enum SheetCorner
    {
        SheetBottomLeftCorner,
        SheetBottomRightCorner,
        SheetTopLeftCorner,
        SheetTopRightCorner,
    }

    /// <summary>
    /// The parts list level that balloons number by, with its numbering options.
    /// </summary>
    public class BalloonPartsListOptions
    {
        public PartsListLevelEnum Level { get; set; } = PartsListLevelEnum.kPartsOnly;

        public BalloonNumberingScheme NumberingScheme { get; set; } = new BalloonNumberingScheme();
    }

    /// <summary>
    /// Numbering of balloons: minimum digits (structured), the level delimiter (all levels) and
    /// the scheme (parts only).
    /// </summary>
    public class BalloonNumberingScheme
    {
        public int MinimumDigits { get; set; } = 1;

        public string Delimiter { get; set; } = ".";

        public NumberingSchemeEnum NumberingScheme { get; set; } = NumberingSchemeEnum.kNumericNumbering;
    }
}
