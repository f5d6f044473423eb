/*
 * Declares a single Search call taking a field string and returning a bool.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffSearch
    {
        bool Search(string field);
    }
}
