/*
 * Names the five kinds of definition an edit can target.
 */
namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    public enum CSEditType
    {
        EditCS,
        EditDatum,
        EditEllipsoid,
        EditPath,
        EditTrans
    }
}
