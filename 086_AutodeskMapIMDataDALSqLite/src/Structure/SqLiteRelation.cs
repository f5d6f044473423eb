using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure.Common;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Structure
{
    /// <summary>
    /// SQLite implementation of <see cref="Relation"/>.
    /// </summary>
    public class SqLiteRelation : CommonRelation
    {
        public SqLiteRelation(TBConnection connection, Relation relation)
            : base(connection, relation) { }


        /// <summary>
        /// Creates the current relation.
        /// </summary>
        /// <returns>
        /// The relation id returned by the base implementation.
        /// </returns>
        public override long? Create()
        {
            // The base create runs in its own transaction, so the relation is committed as a whole
            // or not at all.
            using (Transaction transaction = TBConnection.BeginTransaction())
            {
                long? relationId = base.Create();

                transaction.Commit();
                return relationId;
            }
        }
    }
}
