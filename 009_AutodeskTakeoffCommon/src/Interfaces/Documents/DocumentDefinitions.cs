/*
 * Shared integer precision constants for canvas dimensions and for scale values.
 */
namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    public class DocumentDefinitions
    {
        public const int CanvasDimensionPrecision = 3;
        public const int ScalePrecision = 5;
    }
}
