/*
 * Reads a typed value by key from a connection. The bool result reports success, and C# requires
 * the out value to be set either way.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IDbReader
    {
        bool Read(IDbConnection connection, string key, out string value);
        bool Read(IDbConnection connection, string key, out double value);
        bool Read(IDbConnection connection, string key, out int value);
        bool Read(IDbConnection connection, string key, out bool value);
    }
}
