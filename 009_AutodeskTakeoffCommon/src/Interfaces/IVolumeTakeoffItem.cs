namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A takeoff item measured by volume.
    /// </summary>
    public interface IVolumeTakeoffItem : ITakeoffItem, ITakeoffEntity
    {
    }
}
