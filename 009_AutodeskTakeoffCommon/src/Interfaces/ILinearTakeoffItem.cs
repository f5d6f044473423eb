namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A takeoff item measured along lines.
    /// </summary>
    public interface ILinearTakeoffItem : ITakeoffItem, ITakeoffEntity
    {
    }
}
