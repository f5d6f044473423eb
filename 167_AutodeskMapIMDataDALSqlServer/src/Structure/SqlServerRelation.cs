/*
 * Runs the inherited relation create and drop steps inside a transaction on the connection, and
 * commits only when the base call returns without throwing.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Structure.Common;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure
{
  public class SqlServerRelation : CommonRelation
  {
    public SqlServerRelation(global::Autodesk.Map.IM.Data.TBConnection connection, global::Autodesk.Map.IM.Data.Relation relation)
      : base(connection, relation)
    {
    }

    public override long? Create()
    {
      // If base.Create throws, Commit is skipped and the using block disposes the transaction
      // uncommitted.
      using (Transaction transaction = TBConnection.BeginTransaction())
      {
        long? mcToken = base.Create();
        transaction.Commit();
        return mcToken;
      }
    }

    public override bool Drop()
    {
      using (Transaction transaction = TBConnection.BeginTransaction())
      {
        // The base result is returned only after the commit.
        bool mcToken = base.Drop();
        transaction.Commit();
        return mcToken;
      }
    }
  }
}
