/*
 * Declares a single read-only ShowInstance flag.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITepCommunicator
    {
        bool ShowInstance { get; }
    }
}
