using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception;
    using JetBrains.Annotations;

    /// <summary>
    /// our common representation of a translated query.
    /// </summary>
    public class CommonTranslatedQuery : ITranslatedQuery
    {
        /// <summary>
        /// the connection adopted by this query translation
        /// </summary>
        private readonly Connection connection;

        /// <summary>
        /// the SQL text
        /// </summary>
        private readonly string sqlText;

        /// <summary>
        /// the parameters
        /// </summary>
        private readonly List<KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>> parameters;

        /// <summary>
        /// the fields
        /// </summary>
        private readonly Autodesk.Map.IM.Data.Provider.CommandRewriter.SelectFragment[] selectFragments;

        /// <summary>
        /// the names of the fields
        /// </summary>
        private readonly string[] fieldNames;

        /// <summary>
        /// the transformations.
        /// </summary>
        private readonly KeyValuePair<ClientSideTransformation, int>[] transformations;

        /// <summary>
        /// the filter
        /// </summary>
        private readonly ClientSideFilter filter;

        /// <summary>
        /// the comparer
        /// </summary>
        private readonly IComparer<Record> comparer;

        /// <summary>
        /// the field count
        /// </summary>
        private readonly int fieldCount;

        /// <summary>
        /// whether we are to do client-side distinctness
        /// </summary>
        private readonly bool clientSideDistinct;

        /// <summary>
        /// the limit
        /// </summary>
        private readonly long? limit;

        /// <summary>
        /// the client-side aggregate functions
        /// </summary>
        private readonly KeyValuePair<ClientSideTransformation, int>[] clientSideAggregators;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonTranslatedQuery"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="sqlText">The SQL text.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="selectFragments">The select fragments.</param>
        /// <param name="fieldNames">The field names.</param>
        /// <param name="transformations">The transformations.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="comparer">The comparer.</param>
        /// <param name="fieldCount">The field count.</param>
        /// <param name="clientSideDistinct">if set to <c>true</c> we need client-side distinctness.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="clientSideAggregators">The client side aggregate functions.</param>
        public CommonTranslatedQuery([NotNull] Connection connection, [NotNull] string sqlText, List<KeyValuePair<string, KeyValuePair<DataParameter, Converter<object, object>>>> parameters, [NotNull] Autodesk.Map.IM.Data.Provider.CommandRewriter.SelectFragment[] selectFragments, [NotNull] string[] fieldNames, KeyValuePair<ClientSideTransformation, int>[] transformations, ClientSideFilter filter, IComparer<Record> comparer, int fieldCount, bool clientSideDistinct, long? limit, KeyValuePair<ClientSideTransformation, int>[] clientSideAggregators)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (sqlText == null)
            {
                throw new ArgumentNullException("sqlText");
            }

            if (selectFragments == null)
            {
                throw new ArgumentNullException("selectFragments");
            }

            if (fieldNames == null)
            {
                throw new ArgumentNullException("fieldnames");
            }

            this.connection = connection;
            this.sqlText = sqlText;
            this.parameters = parameters;
            this.selectFragments = selectFragments;
            this.fieldNames = fieldNames;
            this.transformations = transformations;
            this.filter = filter;
            this.comparer = comparer;
            this.fieldCount = fieldCount;
            this.clientSideDistinct = clientSideDistinct;
            this.limit = limit;
            this.clientSideAggregators = clientSideAggregators;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        public Connection Connection
        {
            get { return this.connection; }
        }

        /// <summary>
        /// Executes this query without parameters.
        /// </summary>
        /// <returns>
        /// the result
        /// </returns>
        [DelegationMethod]
        public IEnumerable<Record> Execute()
        {
            return this.Execute(null);
        }

        /// <summary>
        /// Executes this query.
        /// </summary>
        /// <param name="values">The values that are to be injected in named (not nested!) parameters.</param>
        /// <returns>
        /// the result
        /// </returns>
        /// <exception cref="T:System.ArgumentException">Some of the named parameters cannot be satisfied from <paramref name="values"/> or some of the provided values have names not present in this query.</exception>
        public IEnumerable<Record> Execute(params Parameter.PValue[] values)
        {
            // With no parameters in the query, any supplied value counts as an unknown name and is
            // rejected.
            if ((this.parameters == null) || (this.parameters.Count == 0))
            {
                if ((values != null) && (values.Length != 0))
                {
                    throw new ArgumentException("Found items with name not present in query.", "values");
                }

                return new Enumerable(this, null);
            }
            else
            {
                Autodesk.Map.IM.Collections.Generic.HashMap<string, Parameter.PValue> valuesMap = null;
                if (values != null)
                {
                    // Names are matched ordinally and case-sensitively, and a name given twice is
                    // rejected before any binding happens.
                    valuesMap = new Autodesk.Map.IM.Collections.Generic.HashMap<string, Parameter.PValue>(values.Length, StringComparer.Ordinal);
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (!valuesMap.Put(values[i].Name, values[i]))
                        {
                            throw new ArgumentException(string.Format("Found multiple items with name '{0}'.", values[i].Name), "values");
                        }
                    }
                }

                DataParameter[] parameterInstances = new DataParameter[this.parameters.Count];
                for (int i = 0; i < this.parameters.Count; i++)
                {
                    var item = this.parameters[i];
                    // The template parameter is cloned, so each execution binds its own values and
                    // the shared query stays reusable.
                    DataParameter pi = item.Value.Key.Clone();

                    string key = item.Key;
                    // A null key marks a parameter with no supplied name; its clone keeps the
                    // value it already had.
                    if (key != null)
                    {
                        Parameter.PValue pair;
                        // The value is removed once used, so whatever remains in the map
                        // afterwards is a name the query does not have.
                        if ((valuesMap == null) || !valuesMap.GetAndRemove(key, out pair))
                        {
                            throw new ArgumentException(string.Format("Unable to get value for parameter {0}.", key), "values");
                        }

                        // Each value passes through its converter before it is bound to the
                        // command parameter.
                        object converted = item.Value.Value(pair.Value);
                        pi.Value = converted;
                    }

                    parameterInstances[i] = pi;
                }

                // Leftover values are rejected only after all parameters have been bound, so a
                // missing value is reported before an unknown one.
                if ((valuesMap != null) && (valuesMap.Count != 0))
                {
                    throw new ArgumentException("Found items with name not present in query.", "values");
                }

                return new Enumerable(this, parameterInstances);
            }
        }

        /// <summary>
        /// our enumerable
        /// </summary>
        private sealed class Enumerable : IEnumerable<Record>
        {
            /// <summary>
            /// the outer instance
            /// </summary>
            private readonly CommonTranslatedQuery outer;

            /// <summary>
            /// the parameters
            /// </summary>
            private readonly DataParameter[] parameters;

            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerable"/> class.
            /// </summary>
            /// <param name="outer">The outer.</param>
            /// <param name="parameters">The parameters.</param>
            public Enumerable(CommonTranslatedQuery outer, DataParameter[] parameters)
            {
                this.outer = outer;
                this.parameters = parameters;
            }

            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>
            /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
            /// </returns>
            [DelegationMethod]
            public IEnumerator<Record> GetEnumerator()
            {
                // Every enumeration builds a new enumerator, and so a new command and reader, so
                // the result can be enumerated more than once.
                return new Enumerator(this.outer.connection, this.outer.sqlText, this.parameters, this.outer.selectFragments, this.outer.fieldNames, this.outer.transformations, this.outer.filter, this.outer.comparer, this.outer.fieldCount, this.outer.clientSideDistinct, this.outer.limit, this.outer.clientSideAggregators);
            }

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
            /// </returns>
            [DelegationMethod]
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }

        /// <summary>
        /// our enumerator
        /// </summary>
        private sealed class Enumerator : IEnumerator<Record>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerator"/> class.
            /// </summary>
            /// <param name="connection">The connection.</param>
            /// <param name="sqlText">The SQL text.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="selectFragments">The select fragments.</param>
            /// <param name="fieldNames">The field names.</param>
            /// <param name="transformations">The transformations.</param>
            /// <param name="filter">The filter.</param>
            /// <param name="comparer">The comparer.</param>
            /// <param name="fieldCount">The field count.</param>
            /// <param name="clientSideDistinct">if set to <c>true</c> [client side distinct].</param>
            /// <param name="limit">The limit.</param>
            /// <param name="clientSideAggregators">The client side aggregators.</param>
            public Enumerator([NotNull] Connection connection, [NotNull] string sqlText, DataParameter[] parameters, [NotNull] Autodesk.Map.IM.Data.Provider.CommandRewriter.SelectFragment[] selectFragments, [NotNull] string[] fieldNames, KeyValuePair<ClientSideTransformation, int>[] transformations, ClientSideFilter filter, IComparer<Record> comparer, int fieldCount, bool clientSideDistinct, long? limit, KeyValuePair<ClientSideTransformation, int>[] clientSideAggregators)
            {
                this.connection = connection;
                this.sqlText = sqlText;
                this.parameters = parameters;
                this.selectFragments = selectFragments;
                this.fieldNames = fieldNames;
                this.transformations = transformations;
                this.filter = filter;
                this.comparer = comparer;
                this.fieldCount = fieldCount;
                this.clientSideDistinct = clientSideDistinct;
                this.limit = limit;
                this.clientSideAggregators = clientSideAggregators;
            }

            /// <summary>
            /// Gets the element in the collection at the current position of the enumerator.
            /// </summary>
            /// <returns>
            /// The element in the collection at the current position of the enumerator.
            /// </returns>
            /// <exception cref="T:System.ObjectDisposedException">trying to access the disposed enumerator.</exception>
            /// <exception cref="T:System.InvalidOperationException">The enumerator was not started or already finished.</exception>
            public Record Current
            {
                get
                {
                    Record result = this.current;
                    // A null current record is never a valid row, so it is used to report whether
                    // the enumerator was disposed, has finished or has not started.
                    if (result == null)
                    {
                        if (this.connection == null)
                        {
                            throw new System.ObjectDisposedException("Record enumerator of translated query.");
                        }
                        else if (EnumeratorFinished == this.stateObject)
                        {
                            throw new System.InvalidOperationException("Enumerator already finished.");
                        }
                        else
                        {
                            throw new System.InvalidOperationException("Enumerator not started.");
                        }
                    }

                    return result;
                }
            }

            /// <summary>
            /// Gets the element in the collection at the current position of the enumerator.
            /// </summary>
            /// <returns>
            /// The element in the collection at the current position of the enumerator.
            /// </returns>
            [DelegationMethod]
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>
            /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
            /// </returns>
            /// <exception cref="T:System.InvalidOperationException">
            /// The collection was modified after the enumerator was created.
            /// </exception>
            [BlameCallerForException(typeof(Autodesk.Map.IM.Exception.DbException.DatabaseException))]
            public bool MoveNext()
            {
                Autodesk.Map.IM.Data.Provider.DataReader dreader = this.dataReader;
                if (dreader == null)
                {
                    // After a client-side sort, stateObject holds the enumerator over the sorted
                    // list and the rows come from it rather than from the reader.
                    IEnumerator<Record> dsEnumerator = this.stateObject as IEnumerator<Record>;
                    if (dsEnumerator != null)
                    {
                        if (dsEnumerator.MoveNext())
                        {
                            this.current = dsEnumerator.Current;
                            return true;
                        }
                        else
                        {
                            dsEnumerator.Dispose();
                            this.stateObject = EnumeratorFinished;
                            this.current = null;
                            return false;
                        }
                    }
                    else
                    {
                        Connection localConnection = this.connection;
                        if (localConnection == null)
                        {
                            throw new ObjectDisposedException("Record enumerator of translated query.");
                        }
                        else if (EnumeratorFinished == this.stateObject)
                        {
                            return false;
                        }
                        else if (this.comparer != null)
                        {
                            List<Record> records = new List<Record>();

                            // The inner enumerator has no comparer and no limit, so it streams
                            // unsorted rows; it also keeps all select fragments, so fields used
                            // only by the sort stay available to the comparer.
                            using (Enumerator en = new Enumerator(localConnection, this.sqlText, this.parameters, this.selectFragments, this.fieldNames, this.transformations, this.filter, null, this.selectFragments.Length, this.clientSideDistinct, null, this.clientSideAggregators))
                            {
                                while (en.MoveNext())
                                {
                                    records.Add(en.Current);
                                }
                            }

                            // An empty result finishes at once, because the code that follows
                            // assumes at least one row when it takes the first element.
                            if (records.Count == 0)
                            {
                                this.stateObject = EnumeratorFinished;
                                return false;
                            }

                            records.TrimExcess();
                            records.Sort(this.comparer);

                            // The limit is applied after sorting so that the first rows by sort
                            // order are kept, for example the first 10 of 250 sorted rows.
                            if (this.limit.HasValue && (this.limit.Value < records.Count))
                            {
                                var newList = new List<Record>();
                                for (int i = 0; i < this.limit.Value; i++)
                                {
                                    newList.Add(records[i]);
                                }
                                records = newList;
                            }

                            // Extra trailing fields read only for sorting are removed here; for
                            // example, 5 fragments with a field count of 3 leave 3 fields per
                            // record.
                            if (this.selectFragments.Length != this.fieldCount)
                            {
                                for (int i = 0; i < records.Count; i++)
                                {
                                    records[i] = records[i].WithFirstFieldsOnly(this.fieldCount);
                                }
                            }

                            dsEnumerator = records.GetEnumerator();
                            // The sorted list is known to be non-empty, so the first MoveNext here
                            // always succeeds and its record is returned now.
                            dsEnumerator.MoveNext();
                            this.stateObject = dsEnumerator;
                            this.current = dsEnumerator.Current;
                            return true;
                        }

                        this.command = new Autodesk.Map.IM.Data.Provider.Command(this.sqlText, localConnection);
                        if (this.parameters != null)
                        {
                            this.command.Parameters.AddRange(this.parameters);
                        }

                        dreader = this.command.ExecuteReader();
                        this.dataReader = dreader;

                        // Distinct mode stores a set of records already returned in stateObject,
                        // and its count also serves as the row count for the limit.
                        if (this.clientSideDistinct)
                        {
                            this.stateObject = new Autodesk.Map.IM.Collections.Generic.HashSet<Record>();
                        }
                    }
                }

                bool ret;
                if (this.limit.HasValue)
                {
                    // stateObject holds either the distinct set or a boxed count of returned rows;
                    // null means no row has been counted yet, so counting starts at 0.
                    int? dummy = this.clientSideDistinct ? ((Autodesk.Map.IM.Collections.Generic.HashSet<Record>)this.stateObject).Count : (int?)this.stateObject;
                    if (!dummy.HasValue)
                    {
                        dummy = 0;
                        this.stateObject = dummy;
                    }

                    // The limit is checked before reading, so no further row is fetched once the
                    // limit is reached.
                    ret = (dummy.Value != this.limit.Value) && dreader.Read();
                }
                else
                {
                    ret = dreader.Read();
                }

                while (ret)
                {
                    object[] values = new object[this.selectFragments.Length];
                    int offset = 0;
                    for (int i = 0; i < this.selectFragments.Length; i++)
                    {
                        var f = this.selectFragments[i];
                        // One fragment may span several reader columns, so the column offset
                        // advances by the width of each fragment rather than by 1.
                        values[i] = f.ReadValue(dreader, offset);
                        offset += f.NumberOfFields;
                    }

                    Record rrecord = new Record(values, this.fieldNames);

                    // Transformations write into the values array that the record uses, so later
                    // transformations, the filter and the aggregates see the new values.
                    if (this.transformations != null)
                    {
                        for (int i = 0; i < this.transformations.Length; i++)
                        {
                            int idx = this.transformations[i].Value;
                            object newObject = this.transformations[i].Key(rrecord, idx);
                            values[idx] = newObject;
                        }
                    }

                    if (this.filter != null)
                    {
                        bool? filterResult = this.filter(rrecord);
                        // A null filter result is treated as false, so the row is skipped.
                        if (!filterResult.HasValue || !filterResult.Value)
                        {
                            ret = dreader.Read();
                            continue;
                        }
                    }

                    // With aggregates, every row is read and folded in, and only one record is
                    // returned when the reader is exhausted.
                    if (this.clientSideAggregators != null)
                    {
                        for (int i = 0; i < this.clientSideAggregators.Length; i++)
                        {
                            int idx = this.clientSideAggregators[i].Value;
                            object newObject = this.clientSideAggregators[i].Key(rrecord, idx);
                            values[idx] = newObject;
                        }

                        // Each row replaces current; the final aggregate values come from the last
                        // row that passed the filter.
                        this.current = rrecord.WithFirstFieldsOnly(this.fieldCount);
                        ret = dreader.Read();
                    }
                    else
                    {
                        Record q = rrecord.WithFirstFieldsOnly(this.fieldCount);
                        if (this.clientSideDistinct)
                        {
                            Autodesk.Map.IM.Collections.Generic.HashSet<Record> hsr = (Autodesk.Map.IM.Collections.Generic.HashSet<Record>)this.stateObject;
                            // A row equal to one already returned, on the visible fields only, is
                            // skipped and does not count toward the limit.
                            if (!hsr.Put(q))
                            {
                                ret = dreader.Read();
                                continue;
                            }
                        }
                        else if (this.limit.HasValue)
                        {
                            // Without distinct mode the count is kept as a boxed int in
                            // stateObject and goes up once for each row returned.
                            int y = (int)this.stateObject;
                            this.stateObject = y + 1;
                        }

                        this.current = q;
                        return true;
                    }
                }

                if (this.clientSideAggregators != null)
                {
                    // When no row passed, the aggregators are called with a null record so that
                    // they can produce their empty-input result, and one row is still returned.
                    if (this.current == null)
                    {
                        object[] values = new object[this.selectFragments.Length];
                        if (this.clientSideAggregators != null)
                        {
                            for (int i = 0; i < this.clientSideAggregators.Length; i++)
                            {
                                int idx = this.clientSideAggregators[i].Value;
                                object newObject = this.clientSideAggregators[i].Key(null, idx);
                                values[idx] = newObject;
                            }
                        }

                        Record rrecord = new Record(values, this.fieldNames);

                        this.current = rrecord.WithFirstFieldsOnly(this.fieldCount);
                    }
                    
                    dreader.Dispose();
                    this.dataReader = null;
                    this.command.Dispose();
                    this.command = null;
                    this.stateObject = EnumeratorFinished;
                    // The single aggregate row is returned now, and the finished state makes the
                    // next MoveNext return false.
                    return true;
                }

                dreader.Dispose();
                this.dataReader = null;
                this.command.Dispose();
                this.command = null;
                this.current = null;
                this.stateObject = EnumeratorFinished;
                return false;
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            /// <exception cref="T:System.InvalidOperationException">
            /// The collection was modified after the enumerator was created.
            /// </exception>
            [DelegationMethod]
            public void Reset()
            {
                this.ResetOrDispose(false);
            }

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            [DelegationMethod]
            public void Dispose()
            {
                this.ResetOrDispose(true);
            }

            /// <summary>
            /// resets or disposes this enumerator
            /// </summary>
            /// <param name="dispose">whether we are disposing.</param>
            /// <exception cref="T:System.ObjectDisposedException">Record enumerator of translated query.</exception>
            private void ResetOrDispose(bool dispose)
            {
                if (dispose)
                {
                    // Clearing the connection marks the enumerator as disposed, which Current,
                    // MoveNext and Reset all check.
                    this.connection = null;
                }
                else if (this.connection == null)
                {
                    throw new System.ObjectDisposedException("Record enumerator of translated query.");
                }

                IDisposable cursor = this.dataReader;
                if (cursor != null)
                {
                    this.dataReader = null;
                    cursor.Dispose();
                }

                cursor = this.command;
                if (cursor != null)
                {
                    this.command = null;
                    cursor.Dispose();
                }

                this.current = null;
                // stateObject may hold the sorted-list enumerator, which is disposed; a count or a
                // set is just dropped, so a reset starts over and runs the query again.
                cursor = this.stateObject as IDisposable;
                this.stateObject = null;
                if (cursor != null)
                {
                    cursor.Dispose();
                }
            }

            /// <summary>
            /// our connection
            /// </summary>
            private Connection connection;

            /// <summary>
            /// our SQL text
            /// </summary>
            private readonly string sqlText;

            /// <summary>
            /// our parameters
            /// </summary>
            private readonly DataParameter[] parameters;

            /// <summary>
            /// the select fragments
            /// </summary>
            private readonly Autodesk.Map.IM.Data.Provider.CommandRewriter.SelectFragment[] selectFragments;

            /// <summary>
            /// the field names.
            /// </summary>
            private readonly string[] fieldNames;

            /// <summary>
            /// the transformations
            /// </summary>
            private readonly KeyValuePair<ClientSideTransformation, int>[] transformations;

            /// <summary>
            /// the filter
            /// </summary>
            private readonly ClientSideFilter filter;

            /// <summary>
            /// the comparer
            /// </summary>
            private readonly IComparer<Record> comparer;

            /// <summary>
            /// the field count
            /// </summary>
            private readonly int fieldCount;

            /// <summary>
            /// whether we are to do client-side distinctness
            /// </summary>
            private readonly bool clientSideDistinct;

            /// <summary>
            /// the limit
            /// </summary>
            private readonly long? limit;

            /// <summary>
            /// the client-side aggregate functions
            /// </summary>
            private readonly KeyValuePair<ClientSideTransformation, int>[] clientSideAggregators;

            /// <summary>
            /// our command
            /// </summary>
            private Autodesk.Map.IM.Data.Provider.Command command;

            /// <summary>
            /// our reader
            /// </summary>
            private Autodesk.Map.IM.Data.Provider.DataReader dataReader;

            /// <summary>
            /// our current record
            /// </summary>
            private Record current;

            /// <summary>
            /// a staticmost sentinel of the enumerator state object
            /// </summary>
            private static readonly object EnumeratorFinished = new object();

            /// <summary>
            /// the distinct cursor or the limit left or nested enumerator.
            /// </summary>
            private object stateObject;
        }
    }
}
