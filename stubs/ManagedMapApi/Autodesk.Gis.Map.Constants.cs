// Stand-in for the CAD host's map constants (Autodesk.Gis.Map.Constants): only what the studio's files name.
namespace Autodesk.Gis.Map.Constants
{
    // The map's data types; the style editors name the type only through a using alias.
    public enum DataType
    {
    }
}
