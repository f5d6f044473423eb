namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The root of the takeoff tree; it holds groups and items, never objects.
    /// </summary>
    public interface ITakeoffRoot : ITakeoffEntity
    {
    }
}
