using System;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Specifies the SELECT clause of a query.
    /// </summary>
    public sealed class SelectClause : AbstractQuery
    {
        private readonly bool distinct;
        /// <summary>
        /// Stored and exposed without copying. Distinct passes the same array on, so a change made
        /// through SelectItems shows in both clauses.
        /// </summary>
        private readonly AbstractExpression[] selectItems;

        internal SelectClause(bool distinct, [NotNull] AbstractExpression[] selectItems)
        {
            if (selectItems == null)
            {
                throw new ArgumentNullException("selectItems");
            }

            this.distinct = distinct;
            this.selectItems = selectItems;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is executable.
        /// </summary>
        protected internal override bool CanThisInstanceBeExecuted
        {
            get
            {
                // A SELECT clause cannot run alone; From must turn it into a SelectFromQuery
                // first. For this reason both Translate overloads throw.
                return false; // Post-selection is NOT a query by its own
            }
        }

        /// <summary>
        /// Translates this instance into an implementation specific query.
        /// </summary>
        /// <param name="connection">The connection to translate against.</param>
        /// <returns>The translated query</returns>
        protected internal override ITranslatedQuery TranslateThisInstance(Connection connection)
        {
            throw new InvalidOperationException(Resources.ExceptionTextCanNotExecuteUnifinishedQuery);
        }

        /// <summary>
        /// Translates this instance into an implementation specific query.
        /// </summary>
        /// <param name="translator">The translator to use</param>
        /// <returns>The translated query</returns>
        protected internal override ITranslatedQuery TranslateThisInstance(IQueryTranslator translator)
        {
            throw new InvalidOperationException(Resources.ExceptionTextCanNotExecuteUnifinishedQuery);
        }

        /// <summary>
        /// Gets a value indicating whether or not the distinct flag was set.
        /// </summary>
        public bool IsDistinct
        {
            get
            {
                return distinct;
            }
        }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        public AbstractExpression[] SelectItems
        {
            get
            {
                return selectItems;
            }
        }

        /// <summary>
        /// Eliminates all non-distinct results.
        /// </summary>
        /// <returns>New clause. This instance cannot be used any more.</returns>
        public SelectClause Distinct
        {
            get
            {
                // Builds a new clause and links this one to it, so DetailedQuery on the old clause
                // resolves to the distinct one.
                SelectClause detailedQuery = new SelectClause(true, this.selectItems);
                DetailedQuery = detailedQuery;
                return detailedQuery;
            }
        }

        /// <summary>
        /// Specifies the FROM clause of a query and thereby returns complete query.<br />
        /// You cannot modify this instance afterwards.
        /// </summary>
        /// <param name="fromTables">The query tables</param>
        /// <returns>The complete query</returns>
        [DelegationMethod]
        public SelectFromQuery From([NotNull] params AbstractQueryTable[] fromTables)
        {
            // Links this clause to the complete query, which becomes the end of its DetailedQuery
            // chain.
            var detailedQuery = new SelectFromQuery(this, fromTables, null);
            DetailedQuery = detailedQuery;
            return detailedQuery;
        }
    }
}
