using System.Diagnostics;
using Autodesk.Map.IM.Data.DAL.Queries.Serialization;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// This class is the base class for all queries.
    /// </summary>
    [DebuggerDisplay("{Serialize()}")]
    public abstract class AbstractQuery
    {
        /// <summary>
        /// Set when this query has been extended into a newer one. Null means this instance is
        /// still the latest.
        /// </summary>
        private AbstractQuery detailedQuery;

        /// <summary>
        /// Gets a value indicating whether this instance is executable.
        /// </summary>
        protected internal abstract bool CanThisInstanceBeExecuted
        {
            get;
        }

        /// <summary>
        /// Translates this instance into an implementation specific query.
        /// </summary>
        /// <param name="connection">The connection to translate against.</param>
        /// <returns>The translated query</returns>
        protected internal abstract ITranslatedQuery TranslateThisInstance([NotNull] Connection connection);

        /// <summary>
        /// Translates this instance into an implementation specific query.
        /// </summary>
        /// <param name="translator">The translator to use</param>
        /// <returns>The translated query</returns>
        protected internal abstract ITranslatedQuery TranslateThisInstance([NotNull] IQueryTranslator translator);

        /// <summary>
        /// Gets or sets the detailed query.
        /// </summary>
        protected internal AbstractQuery DetailedQuery
        {
            get
            {
                AbstractQuery temp = detailedQuery;
                // Follows the chain to its end. Example: select.Distinct.From(t) links select to
                // the DISTINCT clause and that clause to the FROM query, so select.DetailedQuery
                // yields the FROM query.
                return temp == null ? this : temp.DetailedQuery;
            }
            protected set
            {
                detailedQuery = value;
            }
        }

        /// <summary>
        /// Serializes this instance.<br />
        /// Note: This method is debugging-only. Never use it for production code.
        /// </summary>
        public string Serialize()
        {
            return new QuerySerializer().Serialize(this);
        }
    }
}
