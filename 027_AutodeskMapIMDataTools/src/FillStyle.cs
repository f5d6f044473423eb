/*
 * Enumerates fill sources: a SQL query, database columns, or object kinds.
 */
namespace Autodesk.Map.IM.Data.Tools
{
    public enum FillStyle
    {
        Sql,
        DBColumns
    }
    public enum FillStyleSimple
    {
        DBObjects = 1,
        DBTables = 2,
        DBViews = 3,
        DBSynonyms = 4
    }
}
