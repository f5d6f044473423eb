/*
 * Holds the ordered parameter list of one rule definition and loads it from the rule parameter
 * table supplied by the owning RuleDefs collection. A load reads every row of that table, ordered
 * by RULE_DEF_ID and then POSITION. GetMultipleInstances gives the base class the parameter list
 * of each rule definition in the same RuleDefs, keyed by ID, so one read can fill all of them.
 * While the rule definition belongs to no collection, the list reports itself as disconnected, and
 * Table and GetMultipleInstances throw. Each addition re-sorts the list by Position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data
{
    public class RuleParams : MetaDataList<RuleParam>, IComparer
    {
        /// <summary>
        /// Passed to every RuleParam this list creates, both by the base factory and by Add.
        /// </summary>
        private readonly TBConnection connection;

        private readonly RuleDef ruleDef;

        /// <summary>
        /// Internal, so only this assembly creates the list; both arguments must be non-null or
        /// ArgumentNullException is thrown.
        /// </summary>
        internal RuleParams(TBConnection connection, RuleDef ruleDef) : base(() => new RuleParam(connection))
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (ruleDef == null)
            {
                throw new ArgumentNullException("ruleDef");
            }
            this.connection = connection;
            this.ruleDef = ruleDef;
        }

        /// <summary>
        /// Resolved on each access through the rule definition's collection, so it throws until the
        /// rule definition has been added to a RuleDefs collection.
        /// </summary>
        protected override Table Table
        {
            get
            {
                RuleDefs ruleDefs = (RuleDefs)ruleDef.Collection;
                if (ruleDefs == null)
                {
                    throw new InvalidOperationException("RuleDef is not yet in database.");
                }
                return ruleDefs.RuleParamTable;
            }
        }
        /// <summary>
        /// The condition field and values are not applied: the single query reads the requested
        /// fields of all rows, grouped by rule definition and in position order within each.
        /// </summary>
        protected override IEnumerable<Query> BuildQueries(Table table, IList<FieldAttribute> fields, FieldAttribute conditionField, IEnumerable conditionValues)
        {
            QTable qTable = new QTable(table);
            AbstractExpression[] expressions = new AbstractExpression[fields.Count];
            for (int i = 0; i < fields.Count; i++)
            {
                expressions[i] = new QField(qTable, fields[i].Name);
            }
            QField qField = new QField(qTable, "RULE_DEF_ID");
            QField qPosition = new QField(qTable, "POSITION");

            Query query = new Query();
            query
                .Select(expressions)
                .From(qTable)
                .OrderBy(new OrderByExpression(qField), new OrderByExpression(qPosition));
            return new[] { query };
        }
        
        /// <summary>
        /// Returning true makes the base class use GetMultipleInstances to load the lists of all
        /// rule definitions together.
        /// </summary>
        protected override bool LoadMultipleListsAtOnce
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Pairs each rule definition's ID with its Parameters list and names RULE_DEF_ID as the
        /// column that carries that key in the loaded rows.
        /// </summary>
        protected override ICollection<KeyValuePair<object, MetaDataList<RuleParam>>> GetMultipleInstances(out string keyName)
        {
            RuleDefs ruleDefs = (RuleDefs)ruleDef.Collection;
            if (ruleDefs == null)
            {
                throw new InvalidOperationException("RuleDef is not yet in database.");
            }

            List<KeyValuePair<object, MetaDataList<RuleParam>>> result = new List<KeyValuePair<object, MetaDataList<RuleParam>>>();
            foreach (RuleDef aRuleDef in ruleDefs)
            {
                result.Add(new KeyValuePair<object,MetaDataList<RuleParam>>(aRuleDef.ID, aRuleDef.Parameters));
            }

            keyName = "RULE_DEF_ID";
            return result;
        }
        
        /// <summary>
        /// True while the rule definition has no collection, which is the same condition under
        /// which Table throws.
        /// </summary>
        public override bool WorkDisconnected
        {
            get { return ruleDef.Collection == null; }
        }

        public RuleParam this[int index]
        {
            get
            {
                RuleParam item;
                // The boolean result is ignored, so the method returns whatever TryGetItemByIndex
                // leaves in item when the index is not found.
                TryGetItemByIndex(index, out item);
                return item;
            }
        }

        public void Sort()
        {
            SortEntries(
                (x, y) =>
                    {
                        return x.Position.CompareTo(y.Position);
                    });
        }

        public RuleParam Add(int position, string name)
        {
            return Add(position, name, null);
        }

        /// <summary>
        /// Takes RuleDefID from the owning rule definition, appends the parameter and then re-sorts
        /// the whole list, so entries stay in Position order after each addition.
        /// </summary>
        public RuleParam Add(int position, string name, string defaultValue)
        {
            RuleParam param = new RuleParam(connection);
            param.RuleDefID = ruleDef.ID;
            param.Position = position;
            param.Name = name;
            param.DefaultValue = defaultValue;
            Add(param);
            Sort();
            return param;
        }

        /// <summary>
        /// Linear scan that compares Position only, one pass over the list per call.
        /// </summary>
        public bool Contains(int aPosition)
        {
            foreach (RuleParam param in this)
            {
                if (param.Position == aPosition)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IComparer ordering by Position; both arguments must be non-null RuleParam instances or
        /// an exception is thrown. Example: positions 3 and 5 give 3 - 5 = -2, so the first sorts
        /// before the second.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }
            if (y == null)
            {
                throw new ArgumentNullException("y");
            }

            RuleParam p1 = x as RuleParam;
            RuleParam p2 = y as RuleParam;

            if (p1 == null)
            {
                throw new ArgumentException("x is not of type RuleParam", "x");
            }
            if (p2 == null)
            {
                throw new ArgumentException("y is not of type RuleParam", "y");
            }

            return p1.Position - p2.Position;
        }
        
    }
}
