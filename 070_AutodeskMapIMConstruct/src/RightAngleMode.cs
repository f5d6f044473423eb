/*
 * Declares an internal enum of Point or BaseLine; Point is zero.
 */
namespace Autodesk.Map.IM.Construct
{
    internal enum RightAngleMode
    {
        Point,
        BaseLine
    }
}
