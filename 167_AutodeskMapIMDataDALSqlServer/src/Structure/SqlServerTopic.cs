using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure
{
    /// <summary>
    /// A SQL Server topic.
    /// </summary>
    public class SqlServerTopic : CommonTopic
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connection">The connection to be used.</param>
        /// <param name="topic">The topic.</param>
        public SqlServerTopic(TBConnection connection, Topic topic)
            : base(connection, topic)
        {
        }

        /// <summary>
        /// Drops the topic. Non-existing topics will be ignored.
        /// </summary>
        public override void Drop()
        {
            // Runs the base drop in one transaction so the topic is removed all at once; if it
            // fails, the using disposes the transaction without committing.
            using (var transaction = TBConnection.BeginTransaction())
            {
                base.Drop();
                transaction.Commit();
            }
        }
    }
}
