/*
 * Adds an optional WHERE condition on top of a select-from query, keeping a reference to that
 * query for its select items, tables and joins. OrderBy and LimitTo build the later stages, and
 * each records the query it creates in the inherited DetailedQuery. The condition may be null
 * because SelectFromQuery passes null when callers go straight to ordering or a limit.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    public sealed class SelectFromWhereQuery : AbstractQuery
    {
        #region Members
        private readonly SelectFromQuery selectFromQuery;
        /// <summary>
        /// Not null-checked. SelectFromQuery.OrderBy and LimitTo both pass null here.
        /// </summary>
        private readonly Condition whereCondition;
        #endregion

        #region Ctors
        internal SelectFromWhereQuery([NotNull] SelectFromQuery selectFromQuery
            , Condition whereCondition)
        {
            if (selectFromQuery == null) 
            { 
                throw new ArgumentNullException("selectFromQuery"); 
            }

            this.selectFromQuery = selectFromQuery;
            this.whereCondition = whereCondition;
        }
        #endregion

        #region Methods
        #region AbstractQuery methods
        protected internal override bool CanThisInstanceBeExecuted
        {
            get { return true; }
        }
        /// <summary>
        /// Rejects a null connection before asking the Factory for a translator. The translator
        /// then uses its SelectFromWhereQuery overload.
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
        /// Translates the inherited DetailedQuery, which OrderBy sets to the new ordered query.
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
        /// Calling this with no expressions still creates an ordered stage. Its OrderBy property is
        /// then null, because that constructor drops empty arrays.
        /// </summary>
        [DelegationMethod]
        public SelectFromWhereOrderQuery OrderBy(params OrderByExpression[] orderBy)
        {
            SelectFromWhereOrderQuery query = new SelectFromWhereOrderQuery(this, orderBy);
            DetailedQuery = query;
            return query;
        }
        /// <summary>
        /// Reaches the limit stage through an ordered stage with no expressions, since only
        /// SelectFromWhereOrderQuery offers LimitTo.
        /// </summary>
        [DelegationMethod]
        public SelectFromWhereOrderLimitQuery LimitTo(Int64 numberOfRecords)
        {
            return OrderBy().LimitTo(numberOfRecords);
        }
        #endregion

        #region Properties
        #region SelectClauseProperties
        public Boolean IsDistinct
        {
            get { return selectFromQuery.IsDistinct; }
        }
        public AbstractExpression[] SelectItems
        {
            get { return selectFromQuery.SelectItems; }
        }
        public AbstractQueryTable[] FromTables
        {
            get { return selectFromQuery.FromTables; }
        }
        #endregion

        public Join[] Joins
        {
            get { return selectFromQuery.Joins; }
        }
        /// <summary>
        /// May be null, meaning the query has no condition.
        /// </summary>
        public Condition WhereCondition
        {
            get
            {
                return whereCondition;
            }
        }
        #endregion
    }
}
