// Stands in for the drawing engine's native database, geometry and run-time classes (AcDb*, AcGe*,
// AcGi*, AcCm*, AcRx*) and its native arrays, as the C++/CLI drawing loader (153) declares them: the
// engine cannot be had, so each is a plain struct the loader only points at.
using System.Runtime.InteropServices;

namespace Acad
{
    /// <summary>The engine's result codes; only success is named, the loader maps the others by number.</summary>
    public enum ErrorStatus
    {
        eOk = 0,

        /// <summary>The engine is not there: every open, read and resolve reports it (the loader maps 1001 to InitializationFailed).</summary>
        eNoEngine = 1001,
    }
}

namespace AcDb
{
    public enum OpenMode
    {
        kForRead = 0,
        kForWrite = 1,
        kForNotify = 2,
    }

    /// <summary>The drawing's insertion units, numbered as the drawing file's INSUNITS header stores them.</summary>
    public enum UnitsValue
    {
        kUnitsUndefined = 0,
        kUnitsInches = 1,
        kUnitsFeet = 2,
        kUnitsMiles = 3,
        kUnitsMillimeters = 4,
        kUnitsCentimeters = 5,
        kUnitsMeters = 6,
        kUnitsKilometers = 7,
        kUnitsMicroinches = 8,
        kUnitsMils = 9,
        kUnitsYards = 10,
        kUnitsAngstroms = 11,
        kUnitsNanometers = 12,
        kUnitsMicrons = 13,
        kUnitsDecimeters = 14,
        kUnitsDecameters = 15,
        kUnitsHectometers = 16,
        kUnitsGigameters = 17,
        kUnitsAstronomical = 18,
        kUnitsLightYears = 19,
        kUnitsParsecs = 20,
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AcCmEntityColor
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AcCmTransparency
{
}

public struct AcDbArc
{
}

public struct AcDbBlockReference
{
}

public struct AcDbBlockTable
{
}

public struct AcDbBlockTableRecord
{
}

public struct AcDbCircle
{
}

public struct AcDbDatabase
{
}

public struct AcDbEllipse
{
}

public struct AcDbEntityHyperlinkPE
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AcDbHandle
{
}

public struct AcDbLayerTable
{
}

public struct AcDbLine
{
}

public struct AcDbMPolygon
{
}

public struct AcDbMText
{
}

public struct AcDbMline
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AcDbObjectId
{
}

public struct AcDbPoint
{
}

public struct AcDbShape
{
}

public struct AcDbSolid
{
}

public struct AcDbSpline
{
}

public struct AcDbStub
{
}

public struct AcDbText
{
}

public struct AcDbTrace
{
}

public struct AcGePoint2d
{
    public double x;
    public double y;
}

public struct AcGiStyleAttributes
{
}

public struct AcRxObject
{
}

public struct GeometryHelper
{
}

public struct HostAppServices
{
}

public struct ObjectIdArray
{
}

public struct Point2dArray
{
}

public struct PointArray
{
}

public struct PointerBuffer
{
}

public struct AcRxClass
{
}

public struct AcDbObject
{
}
