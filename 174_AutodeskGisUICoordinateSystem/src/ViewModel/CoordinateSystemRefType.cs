/*
 * Classifies a coordinate system reference as geodetic, non-geodetic, or none.
 */
namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    internal enum CoordinateSystemRefType
    {
        Geodetic,
        NoGeodetic,
        None
    }
}
