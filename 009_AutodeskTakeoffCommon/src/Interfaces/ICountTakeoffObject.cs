namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A counted occurrence of a count item.
    /// </summary>
    public interface ICountTakeoffObject : ITakeoffObject, ITakeoffEntity
    {
    }
}
