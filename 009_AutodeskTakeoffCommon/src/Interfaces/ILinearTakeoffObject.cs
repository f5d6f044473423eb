namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A measured line of a linear item.
    /// </summary>
    public interface ILinearTakeoffObject : ITakeoffObject, ITakeoffEntity
    {
    }
}
