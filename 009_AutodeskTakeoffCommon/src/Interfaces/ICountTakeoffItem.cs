namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A takeoff item counted by occurrences.
    /// </summary>
    public interface ICountTakeoffItem : ITakeoffItem, ITakeoffEntity
    {
    }
}
