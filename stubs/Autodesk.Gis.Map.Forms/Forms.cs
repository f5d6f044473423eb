// Stands in for the CAD host's map form helpers (Autodesk.Gis.Map.Forms): empty class for the import.
namespace Autodesk.Gis.Map.Forms
{
    public static partial class Forms
    {
    }
}
