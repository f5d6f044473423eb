/*
 * Writes a typed value under a key. The overwrite flag governs an existing key, and the result
 * reports success.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IDbWriter
    {
        bool Write(IDbConnection connection, string key, string value, bool overwrite);
        bool Write(IDbConnection connection, string key, double value, bool overwrite);
        bool Write(IDbConnection connection, string key, int value, bool overwrite);
        bool Write(IDbConnection connection, string key, bool value, bool overwrite);
    }
}
