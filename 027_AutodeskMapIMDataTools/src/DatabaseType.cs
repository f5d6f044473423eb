/*
 * Lists the database kinds; Unknown is zero, so it is the default value.
 */
namespace Autodesk.Map.IM.Data.Tools
{
    public enum DatabaseType
    {
        Unknown,
        Oracle,
        SQLite
    }
}
