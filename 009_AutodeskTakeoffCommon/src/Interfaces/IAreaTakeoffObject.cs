namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A measured area of an area item.
    /// </summary>
    public interface IAreaTakeoffObject : ITakeoffObject, ITakeoffEntity
    {
    }
}
