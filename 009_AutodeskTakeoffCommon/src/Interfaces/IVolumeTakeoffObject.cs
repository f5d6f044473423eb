namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A measured volume of a volume item.
    /// </summary>
    public interface IVolumeTakeoffObject : ITakeoffObject, ITakeoffEntity
    {
    }
}
