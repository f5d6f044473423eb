namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A takeoff object whose kind is not yet decided.
    /// </summary>
    public interface IUndefinedTakeoffObject : ITakeoffObject, ITakeoffEntity
    {
    }
}
