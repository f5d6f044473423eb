/*
 * Contract for objects that expose a table name which callers can both read and replace.
 */
namespace Autodesk.Map.IM.Exception.DbException
{
  public interface IHasTableName
  {
    string TableName { get; set; }
  }
}
