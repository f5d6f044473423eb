/*
 * Represents a select-from-where-order query capped at a positive number of rows. It wraps the
 * ordered query it came from and adds only the limit. Every other property is read through the
 * wrapped SelectFromWhereOrderQuery, which reads from its own inner stage in turn, so this query
 * reports the same select items, tables, joins, condition and ordering as the stages below it. It
 * has no builder methods, so it can only be translated and executed.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    public sealed class SelectFromWhereOrderLimitQuery : AbstractQuery
    {
        #region Members
        private readonly SelectFromWhereOrderQuery selectFromWhereOrderQuery;
        /// <summary>
        /// Always greater than zero once the constructor has run.
        /// </summary>
        private readonly Int64 limit;
        #endregion

        #region Ctors
        internal SelectFromWhereOrderLimitQuery([NotNull] SelectFromWhereOrderQuery
            selectFromWhereOrderQuery, Int64 limit)
        {
            if (selectFromWhereOrderQuery == null) 
            { 
                throw new ArgumentNullException("selectFromWhereOrderQuery"); 
            }

            // Zero and negative counts are rejected. For example, LimitTo(0) throws and
            // LimitTo(10) stores 10.
            if (limit <= 0) { throw new ArgumentOutOfRangeException("limit"); }

            this.selectFromWhereOrderQuery = selectFromWhereOrderQuery;
            this.limit = limit;
        }
        #endregion

        #region Methods
        #region AbstractQuery methods
        protected internal override bool CanThisInstanceBeExecuted
        {
            get { return true; }
        }
        /// <summary>
        /// Builds a translator for the connection and passes this, so the translator's
        /// SelectFromWhereOrderLimitQuery overload produces the limited query.
        /// </summary>
        protected internal override ITranslatedQuery TranslateThisInstance(
            [NotNull] Provider.Connection connection)
        {
            if (connection == null) 
            { 
                throw new ArgumentNullException("connection"); 
            }
            
            IQueryTranslator translator = Factory.GetInstance(connection)
                .CreateQueryTranslator(connection);
            return translator.Translate(this);
        }
        protected internal override ITranslatedQuery TranslateThisInstance(
            IQueryTranslator translator)
        {
            return translator.Translate(this);
        }
        #endregion

        /// <summary>
        /// Goes through the inherited DetailedQuery. Nothing in this class reassigns it.
        /// </summary>
        [DelegationMethod]
        public ITranslatedQuery Translate([NotNull] Provider.Connection connection)
        { return DetailedQuery.TranslateThisInstance(connection); }

        [DelegationMethod]
        public IEnumerable<Record> Execute([NotNull] Provider.Connection connection)
        {
            return Translate(connection).Execute();
        }
        /// <summary>
        /// The parameter values go to the translated query's Execute, not into translation, so one
        /// translation shape serves different values.
        /// </summary>
        [DelegationMethod]
        public IEnumerable<Record> Execute([NotNull] Provider.Connection connection
            , params Parameter.PValue[] values)
        {
            return Translate(connection).Execute(values);
        }
        #endregion

        #region Properties
        #region SelectClauseProperties
        public Boolean IsDistinct
        {
            get { return selectFromWhereOrderQuery.IsDistinct; }
        }
        public AbstractExpression[] SelectItems
        {
            get { return selectFromWhereOrderQuery.SelectItems; }
        }
        public AbstractQueryTable[] FromTables
        {
            get { return selectFromWhereOrderQuery.FromTables; }
        }
        #endregion

        public Join[] Joins
        {
            get { return selectFromWhereOrderQuery.Joins; }
        }
        public Condition WhereCondition
        {
            get { return selectFromWhereOrderQuery.WhereCondition; }
        }
        /// <summary>
        /// Null when the ordered stage was built with no ordering expressions.
        /// </summary>
        public OrderByExpression[] OrderBy
        {
            get
            {
                return selectFromWhereOrderQuery.OrderBy;
            }
        }
        public Int64 Limit
        {
            get { return limit; }
        }
        #endregion
    }
}
