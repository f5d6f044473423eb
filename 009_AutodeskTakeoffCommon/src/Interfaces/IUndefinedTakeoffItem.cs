namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A takeoff item whose kind is not yet decided.
    /// </summary>
    public interface IUndefinedTakeoffItem : ITakeoffItem, ITakeoffEntity
    {
    }
}
