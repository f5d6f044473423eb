/*
 * A SQLite topic that runs the common drop logic inside a transaction on the topic's connection.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite.Structure
{
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.DAL.Structure.Common;
    using Autodesk.Map.IM.Data.Provider;

    public class SqLiteTopic : CommonTopic
    {
        public SqLiteTopic(Autodesk.Map.IM.Data.TBConnection connection, Autodesk.Map.IM.Data.Topic topic)
            : base(connection, topic)
        {
        }

        /// <summary>
        /// Commit is reached only if base.Drop returns normally; if it throws, the transaction is
        /// disposed without being committed.
        /// </summary>
        public override void Drop()
        {
            using (Transaction transaction = this.TBConnection.BeginTransaction())
            {
                base.Drop();
                transaction.Commit();
            }
        }
    }
}
