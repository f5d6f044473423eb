/*
 * Signals an oversized polygon area, with its message read from string resources.
 */
namespace Autodesk.Map.IM.Map
{
    public class PolygonAreaTooLargeException : MapException
    {
        public PolygonAreaTooLargeException()
            : base(Autodesk.Map.IM.Map.Properties.Resources.error_PolygonAreaTooLarge)
        {
        }
    }
}
