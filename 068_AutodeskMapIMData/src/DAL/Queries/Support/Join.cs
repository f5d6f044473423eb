using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Specifies a join for a query.
    /// </summary>
    public class Join
    {
        /// <summary>
        /// Neither the table nor the condition can be replaced after construction.
        /// </summary>
        private readonly AbstractQueryTable table;
        private readonly Condition joinCondition;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="table">The table to join</param>
        /// <param name="joinCondition">The condition for the join</param>
        public Join([NotNull] AbstractQueryTable table, [NotNull] Condition joinCondition)
        {
            // Both parts are required, so every join has a table and a condition.
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            if (joinCondition == null)
            {
                throw new ArgumentNullException("joinCondition");
            }

            this.table = table;
            this.joinCondition = joinCondition;
        }

        /// <summary>
        /// Gets the table to join.
        /// </summary>
        public AbstractQueryTable Table
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// Gets the condition for the join.
        /// </summary>
        public Condition JoinCondition
        {
            get
            {
                return joinCondition;
            }
        }
    }
}
