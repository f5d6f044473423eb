/*
 * Holds the SELECT and FROM stage of a chained query builder, plus any inner joins added to it.
 * Each builder method (InnerJoin, Where, OrderBy, LimitTo) makes a new query object from this
 * one's parts, stores it in the inherited DetailedQuery, and returns it so calls can be chained.
 * Translation gets a translator for the connection from the Factory and passes it this instance,
 * so the translator's overload for SelectFromQuery builds the result. Later stages read the select
 * items, FROM tables and joins through the getters at the end of this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    public sealed class SelectFromQuery : AbstractQuery
    {
        #region Members
        private readonly SelectClause selectClause;
        private readonly AbstractQueryTable[] fromTables;
        /// <summary>
        /// May be null, which means the query has no joins; InnerJoin treats null and a filled
        /// array differently.
        /// </summary>
        private readonly Join[] joins;
        #endregion

        #region Ctors
        /// <summary>
        /// The select clause and at least one FROM table are required, so an empty array throws
        /// just like null does. Joins are not checked and may be null.
        /// </summary>
        internal SelectFromQuery([NotNull] SelectClause selectClause
            , AbstractQueryTable[] fromTables, Join[] joins)
        {
            if (selectClause == null)
            {
                throw new ArgumentNullException("selectClause");
            }
            if (fromTables == null)
            {
                throw new ArgumentNullException("fromTables");
            }
            if (fromTables.Length == 0)
            {
                throw new ArgumentOutOfRangeException("fromTables"
                    , Properties.Resources.CollectionMustNotBeEmpty);
            }

            this.selectClause = selectClause;
            this.fromTables = fromTables;
            this.joins = joins;
        }
        #endregion

        #region Methods
        #region AbstractQuery methods
        /// <summary>
        /// A bare SELECT ... FROM can be run as it is, without adding a WHERE, ORDER BY or limit.
        /// </summary>
        protected internal override bool CanThisInstanceBeExecuted
        {
            get { return true; }
        }
        /// <summary>
        /// The translator comes from the Factory instance for this connection. Passing this picks
        /// the translator's Translate overload for SelectFromQuery at compile time.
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
        /// <summary>
        /// Uses the given translator as it is, with no null check and no Factory lookup.
        /// </summary>
        protected internal override ITranslatedQuery TranslateThisInstance(
            IQueryTranslator translator)
        {
            return translator.Translate(this);
        }
        #endregion

        /// <summary>
        /// Translates DetailedQuery rather than this. Because every builder method here sets
        /// DetailedQuery to the query it creates, calling InnerJoin or Where on this object changes
        /// what Translate then works on.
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
        /// Leaves this query's join array unchanged and builds a new one for the new query. For
        /// example, with 2 existing joins a 3-element array is made, the old joins are copied to
        /// indexes 0 and 1, and the new join goes to index 2. With no joins (null), a 1-element
        /// array is used. The select clause and FROM tables are shared by reference, not copied.
        /// </summary>
        [DelegationMethod]
        public SelectFromQuery InnerJoin(AbstractQueryTable table, Condition joinCondition)
        {
            Join joinToAdd = new Join(table, joinCondition);
            Join[] currentJoins = joins;
            SelectFromQuery query;
            if (currentJoins == null)
            {
                query = new SelectFromQuery(selectClause, fromTables
                    , new Join[] { joinToAdd });
            }
            else
            {
                Join[] newJoins = new Join[currentJoins.Length + 1];
                currentJoins.CopyTo(newJoins, 0);
                newJoins[currentJoins.Length] = joinToAdd;

                query = new SelectFromQuery(selectClause, fromTables, newJoins);
            }
            DetailedQuery = query;
            return query;
        }
        [DelegationMethod]
        public SelectFromWhereQuery Where(Condition whereCondition)
        {
            SelectFromWhereQuery query = new SelectFromWhereQuery(this, whereCondition);
            DetailedQuery = query;
            return query;
        }
        /// <summary>
        /// Adds a WHERE stage with a null condition first, because ordering is only available on
        /// SelectFromWhereQuery.
        /// </summary>
        [DelegationMethod]
        public SelectFromWhereOrderQuery OrderBy(params OrderByExpression[] orderBy)
        {
            return Where(null).OrderBy(orderBy);
        }
        /// <summary>
        /// Also goes through a WHERE stage with a null condition to reach LimitTo.
        /// </summary>
        [DelegationMethod]
        public SelectFromWhereOrderLimitQuery LimitTo(Int64 numberOfRecords)
        {
            return Where(null).LimitTo(numberOfRecords);
        }
        #endregion

        #region Properties
        #region SelectClauseProperties
        public Boolean IsDistinct
        {
            get { return selectClause.IsDistinct; }
        }
        /// <summary>
        /// Returns the array held by the select clause, so changes to its elements show up in every
        /// stage built on this query.
        /// </summary>
        public AbstractExpression[] SelectItems
        {
            get { return selectClause.SelectItems; }
        }
        public AbstractQueryTable[] FromTables
        {
            get { return fromTables; }
        }
        #endregion

        public Join[] Joins
        {
            get { return joins; }
        }
        #endregion
    }
}
