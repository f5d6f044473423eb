/*
 * Lists the results of converting drawing entities, numbered downward from eOK at 17 to
 * eInvalidAcdbLineError at 0.
 */
namespace Autodesk.MisaLor.Studio.Load
{
    public enum DwgConversionErrors
    {
        /// <summary>
        /// Success has the highest value, not zero, so a field of this type that is never assigned
        /// reads as eInvalidAcdbLineError, not eOK.
        /// </summary>
        eOK = 17,
        eFdoError = 16,
        eUnknownError = 15,
        eNoAcdbConverted = 14,
        eNotClosedError = 13,
        eInvalidAcdbUnknownEntityTypeError = 12,
        eInvalidAcdbError = 11,
        eInvalidAcdbExplodeError = 10,
        eInvalidAcdbSolidError = 9,
        eInvalidAcdbTraceError = 8,
        eInvalidAcdbMPolygonError = 7,
        eInvalidAcdbSplineError = 6,
        eInvalidAcdbPolylineError = 5,
        eInvalidAcdbEllipseError = 4,
        eInvalidAcdbCircleError = 3,
        eInvalidAcdbArcError = 2,
        eInvalidAcdbMLineError = 1,
        eInvalidAcdbLineError = 0
    };
}
