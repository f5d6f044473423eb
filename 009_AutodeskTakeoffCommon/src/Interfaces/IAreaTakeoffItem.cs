/*
 * Takeoff item that also exposes a settable hatch.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IAreaTakeoffItem : ITakeoffItem, ITakeoffEntity
    {
        ITakeoffHatch Hatch { get; set; }
    }
}
