/*
 * Adds ORDER BY expressions on top of a select-from-where query. It keeps a reference to that
 * query and reads the select items, FROM tables, joins and where condition back through it. Its
 * LimitTo wraps it in the final limit stage and records that stage in the inherited DetailedQuery.
 * Null and empty ordering lists are both stored as null, so readers only need to test for null.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    public sealed class SelectFromWhereOrderQuery : AbstractQuery
    {
        #region Members
        private readonly SelectFromWhereQuery selectFromWhereQuery;
        /// <summary>
        /// Null means no ordering. It is never an empty array.
        /// </summary>
        private readonly OrderByExpression[] orderBy;
        #endregion

        #region Ctors
        internal SelectFromWhereOrderQuery([NotNull] SelectFromWhereQuery selectFromWhereQuery
            , OrderByExpression[] orderBy)
        {
            if (selectFromWhereQuery == null) 
            { 
                throw new ArgumentNullException("selectFromWhereQuery"); 
            }

            this.selectFromWhereQuery = selectFromWhereQuery;
            // An empty array is turned into null here. For example, SelectFromWhereQuery.LimitTo
            // calls OrderBy() with no arguments, which passes a zero-length params array, so this
            // field stays null.
            if ((orderBy != null) && (orderBy.Length > 0))
            {
                this.orderBy = orderBy;
            }
        }
        #endregion

        #region Methods
        #region AbstractQuery methods
        protected internal override bool CanThisInstanceBeExecuted
        {
            get { return true; }
        }
        /// <summary>
        /// Gets a translator from the Factory for the connection and dispatches to its overload for
        /// SelectFromWhereOrderQuery.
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
        /// Translates whatever the inherited DetailedQuery holds. LimitTo below replaces it with
        /// the limit query it creates.
        /// </summary>
        [DelegationMethod]
        public ITranslatedQuery Translate([NotNull] Provider.Connection connection)
        { return DetailedQuery.TranslateThisInstance(connection); }

        [DelegationMethod]
        public IEnumerable<Record> Execute([NotNull] Provider.Connection connection)
        {
            return Translate(connection).Execute();
        }
        [DelegationMethod]
        public IEnumerable<Record> Execute([NotNull] Provider.Connection connection
            , params Parameter.PValue[] values)
        {
            return Translate(connection).Execute(values);
        }

        /// <summary>
        /// The limit query's constructor rejects counts of zero or less, so a bad count throws here
        /// before DetailedQuery changes.
        /// </summary>
        [DelegationMethod]
        public SelectFromWhereOrderLimitQuery LimitTo(Int64 numberOfRecords)
        {
            SelectFromWhereOrderLimitQuery query = new SelectFromWhereOrderLimitQuery(this
                , numberOfRecords);
            DetailedQuery = query;
            return query;
        }
        #endregion

        #region Properties
        #region SelectClauseProperties
        public Boolean IsDistinct
        {
            get { return selectFromWhereQuery.IsDistinct; }
        }
        public AbstractExpression[] SelectItems
        {
            get { return selectFromWhereQuery.SelectItems; }
        }
        public AbstractQueryTable[] FromTables
        {
            get { return selectFromWhereQuery.FromTables; }
        }
        #endregion

        public Join[] Joins
        {
            get { return selectFromWhereQuery.Joins; }
        }
        public Condition WhereCondition
        {
            get { return selectFromWhereQuery.WhereCondition; }
        }
        /// <summary>
        /// Returns this stage's own field. Select items, tables, joins and condition all come from
        /// the wrapped query.
        /// </summary>
        public OrderByExpression[] OrderBy
        {
            get
            {
                return orderBy;
            }
        }
        #endregion
    }
}
