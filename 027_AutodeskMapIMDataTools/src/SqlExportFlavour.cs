/*
 * Names the export targets: Oracle loader, Oracle SQL, PostgreSQL, ASCII file, Excel.
 */
namespace Autodesk.Map.IM.Data.Tools
{
    public enum SqlExportFlavour
    {
        OracleSqlLoader,
        OracleSql,
        PostGreSql,
        AsciiFile,
        Excel
    }
}
