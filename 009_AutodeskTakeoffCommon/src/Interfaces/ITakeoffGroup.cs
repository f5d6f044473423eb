namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A folder of the takeoff tree holding groups and items.
    /// </summary>
    public interface ITakeoffGroup : ITakeoffEntity
    {
    }
}
