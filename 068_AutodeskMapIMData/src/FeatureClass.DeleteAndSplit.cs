using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    ///<summary>
    /// FeatureClass is a table whose records include a geometric location. 
    /// In a database, IFeatureClass is represented by a normal table with spatial columns added according to the Oracle Spatial specifications, 
    /// and (at intervals) a trigger that updates the FEATURE_REGISTRY table.
    /// </summary>
    public sealed partial class FeatureClass: Table, Jobs3.IJobTable
    {
        /// <summary>
        /// Gets the child feature ids. All items in <c>fids</c> are processed. A related feature, if any, will have an item in <c>parentToChildren</c>.
        /// </summary>
        /// <param name="fids">The unique identifiers of the features to search for related features. Those with a key in <c>parentToChildren</c> are ignored.</param>
        /// <param name="parentToChildren">The collection used for storing results. A foreing key for a feature will also have an entry. The collection must not be <c>null</c>.</param>
        /// <param name="depth">If <c>0</c>, this method returns immediatly.</param>
        /// <param name="geometryFeaturesOnly">If <c>true</c> only geometry features are collected.</param>
        /// <exception cref="ArgumentNullException"><c>fids</c> or <c>parentToChildren</c> is <c>null</c>.</exception>
        public void GetChildrenFeatureIDs([NotNull] IEnumerable<long> fids, [NotNull] HashMap<long, MultiHashMap<long,long,Autodesk.Map.IM.Collections.Generic.HashSet<long>>> parentToChildren, int depth, bool geometryFeaturesOnly)
        {
            if (fids == null) throw new ArgumentNullException(nameof(fids));
            if (parentToChildren == null) throw new ArgumentNullException(nameof(parentToChildren));

            if (depth <= 0)
                return;

            MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> newFIDsOfChildren;
            Autodesk.Map.IM.Collections.Generic.HashSet<long> parentsWithoutChildren;
            using (IEnumerator<long> enumerator = fids.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    return;

                newFIDsOfChildren = new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
                                            EqualityComparers.Int64EqualityComparer.Instance,
                                            ContainerManipulators.HashSetManipulator<long>.Instance,
                                            EqualityComparers.Int64EqualityComparer.Instance);
                parentsWithoutChildren = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                do
                {
                    long fid = enumerator.Current;
                    // A feature that already has an entry in parentToChildren was expanded by an
                    // earlier call, so its known children are reused and passed down again instead
                    // of querying the database a second time. This also keeps a shared child from
                    // being searched twice when several parents point to it.
                    if (parentToChildren.TryGetValue(fid, out MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> childrenOfParent))
                    {
                        foreach (var childrenGroup in childrenOfParent)
                        {
                            newFIDsOfChildren.PutValues(childrenGroup.Key, childrenGroup.Value);
                        }
                        continue;
                    }
                    parentsWithoutChildren.Put(fid);
                }
                while (enumerator.MoveNext());
            }
            // ignore other search business as soon as we've got all the children
            if (parentsWithoutChildren.Count > 0)
            {
                List<Relation> relations = new List<Relation>();
                foreach (Relation relation in Connection.Relations[Name, true, false])
                {
                    FeatureClass fc = relation.ChildFeatureClass;
                    if (fc == null || !relation.Active)
                        continue;

                    // When only geometry features are wanted, an attribute-table child is kept
                    // only if it can lead to a geometry table within the remaining depth. For
                    // example, with depth 2 and a relation A to attribute table B to geometry
                    // table C, B is kept because B can reach C at depth 1.
                    if (geometryFeaturesOnly && fc.IsAttributeTable && !fc.CanReachGeometryFc(depth - 1))
                        continue;

                    relations.Add(relation);
                }

                foreach (long fid in parentsWithoutChildren)
                {
                    // An empty map is added for every parent before any query runs, so a parent
                    // without related rows still gets an entry. The next call then treats it as
                    // already processed rather than searching for it again.
                    parentToChildren.Add(fid, new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
                                                        EqualityComparers.Int64EqualityComparer.Instance,
                                                        ContainerManipulators.HashSetManipulator<long>.Instance,
                                                        EqualityComparers.Int64EqualityComparer.Instance));
                }

                foreach (Relation relation in relations)
                {
                    FeatureClass parentFc = relation.ParentFeatureClass;
                    FeatureClass childFc = relation.ChildFeatureClass;
                    string template;
                    IEnumerable<KeyValuePair<string, IList<DataParameter>>> wheres;
                    // When the relation joins on the parent's primary key, the child's foreign key
                    // column already holds the parent FID, so a single-table query on the child is
                    // enough. Otherwise the parent table is joined to turn the related column back
                    // into the parent FID.
                    if (relation.ParentColumnName.Equals(parentFc.Attributes.PrimaryKey.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DAL.ISqlBuilder sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
                        StringBuilder queryStringBuilder = new StringBuilder();
                        queryStringBuilder.Append("select ");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, childFc.Attributes.PrimaryKey.IAttribute);
                        queryStringBuilder.Append(", ");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, childFc.Attributes.Get(relation.ChildColumnName).IAttribute);
                        queryStringBuilder.Append(" from ");
                        sqlBuilder.AppendTableName(queryStringBuilder, childFc.ITable);
                        queryStringBuilder.Append(" where {0}");
                        template = queryStringBuilder.ToString();
                        // The FIDs are split into several IN conditions, each with its own
                        // parameter list, so that no single statement exceeds the database's limit
                        // for an IN list. The query template is run once for each condition.
                        wheres = DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, parentsWithoutChildren, childFc.Attributes[relation.ChildColumnName]);
                    }
                    else
                    {
                        DAL.ISqlBuilder sqlBuilder = DAL.Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
                        StringBuilder queryStringBuilder = new StringBuilder();
                        queryStringBuilder.Append("select c.");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, childFc.Attributes.PrimaryKey.IAttribute);
                        queryStringBuilder.Append(", p.");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, parentFc.Attributes.PrimaryKey.IAttribute);
                        queryStringBuilder.Append(" from ");
                        sqlBuilder.AppendTableName(queryStringBuilder, childFc.ITable);
                        queryStringBuilder.Append(" c, ");
                        sqlBuilder.AppendTableName(queryStringBuilder, parentFc.ITable);
                        queryStringBuilder.Append(" p where c.");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, childFc.Attributes.Get(relation.ChildColumnName).IAttribute);
                        queryStringBuilder.Append(" = p.");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, parentFc.Attributes.Get(relation.ParentColumnName).IAttribute);
                        queryStringBuilder.Append(" and {0}");
                        template = queryStringBuilder.ToString();
                        queryStringBuilder.Clear();
                        queryStringBuilder.Append("p.");
                        sqlBuilder.AppendAttributeName(queryStringBuilder, parentFc.Attributes.PrimaryKey.IAttribute);
                        wheres = DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, queryStringBuilder.ToString(), fids, parentFc.Attributes.PrimaryKey);
                    }
                    foreach (KeyValuePair<string, IList<DataParameter>> where in wheres)
                    {
                        string query = string.Format(template, where.Key);
                        using (Command queryCommand = new Command(query, Connection))
                        {
                            queryCommand.Parameters.AddRange(where.Value);
                            using (DataReader reader = queryCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    long childID = reader.GetInt64(0);
                                    long filterID = reader.GetInt64(1);
                                    // Column 1 holds the parent key the row was matched on, so
                                    // each child is filed under its own parent as well as in the
                                    // set that drives the next level down. The lookup by indexer
                                    // relies on every parent searched here already having an
                                    // entry, which the loop that adds empty maps for childless
                                    // parents ensures.
                                    parentToChildren[filterID].PutValue(childFc.ID, childID);
                                    newFIDsOfChildren.PutValue(childFc.ID, childID);
                                }
                            }
                        }
                    }
                }
            }
            // Recursion descends one level for each child feature class found. It stops at depth
            // 0, or when a level finds no new children, because an empty enumeration returns
            // early.
            if (depth > 0)
            {
                foreach (var newFIDsOfChild in newFIDsOfChildren)
                {
                    FeatureClass fc = Connection.FeatureClasses[newFIDsOfChild.Key];
                    fc.GetChildrenFeatureIDs(newFIDsOfChild.Value, parentToChildren, depth - 1, geometryFeaturesOnly);
                }
            }
        }

        /// <summary>
        /// Determines whether the current feature class is a non-attribute table or has a child that could reach a non-attibute table (depth is 2 and table A has a non-attribute B child which has an attribute table C)
        /// </summary>
        /// <param name="depth">Levels above the base level. Must be positive.</param>
        /// <returns><c>true</c>, if is a filter table or has a non attribute table as child; <c>false</c>, otherwise.</returns>
        private bool CanReachGeometryFc(int depth)
        {
            // Depth counts the levels that may still be followed below this table. At 0 nothing is
            // reachable, so the result is false even if this table itself has geometry.
            if (depth <= 0)
                return false;
            foreach (Relation relation in Connection.Relations[Name, true, false])
            {
                FeatureClass fc = relation.ChildFeatureClass;
                if (fc == null || !relation.Active)
                    continue;

                if (!fc.IsAttributeTable)
                    return true;

                if (fc.CanReachGeometryFc(depth - 1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the specified feature.
        /// </summary>
        /// <param name="fid">The FID.</param>
        /// <returns><c>true</c> if the feature was deleted.</returns>
        public bool DeleteFeature(long fid)
        {
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Delete);

            // Guid.Empty is written to the end-of-operation log line when debug logging is off.
            Guid guid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    guid = Guid.NewGuid();
                    LogPerformance.DebugFormat(Logging.PerformanceStrings.BeginOperation, guid,
                                                  $"FC Delete Feature {Name}");
                    LogPerformance.DebugFormat(Logging.PerformanceStrings.IDArray, fid);
                    if (Logging.PerformanceStrings.LogStackTrace)
                        LogPerformance.DebugFormat(Logging.PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                }
                FidCancelEventArgs e = new FidCancelEventArgs(this, fid);
                // The Deleting event, the before-delete rule, the delete and the after-delete
                // notifications all run inside one transaction. Any path that does not reach
                // Commit is rolled back when the transaction is disposed.
                using (Transaction transaction = Connection.BeginTransaction())
                {
                    OnDeleting(e);
                    if (!e.Cancel)
                    {
                        OnFRuleBeforeDelete(new[] { e });
                        if (!e.Cancel)
                        {
                            if (DeleteRow(fid))
                            {
                                FidEventArgs args = new FidEventArgs(this, fid, e.DataDictionary);
                                OnDeleted(args);
                                OnFRuleAfterDelete(new[] { args });
                                transaction.Commit();
                                return true;
                            }
                        }
                    }
                }
                // This point is reached whether an event cancels the delete or the row is not
                // deleted, and both cases raise DeletingCanceled.
                OnDeletingCanceled(new FidEventArgs(this, fid, e.DataDictionary));
                return false;
            }
            finally
            {
                LogPerformance.DebugFormat(Logging.PerformanceStrings.EndOperation, guid);
            }
        }

        /// <summary>
        /// Deletes all features identified by the given list of 
        /// feature id.
        /// The features will be processed in chunks, so that changes already processed may not be rolled back on errors.
        /// </summary>
        /// <param name="fidsToDelete">The FIDs to be deleted.</param>
        /// <returns><c>true</c> if the number of features was deleted.</returns>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException">At one or more entries in <c>fidToDelete</c> cause an exception.</exception>
        public int DeleteFeatures([NotNull] IEnumerable<long> fidsToDelete)
        {
            if (fidsToDelete == null) throw new System.ArgumentNullException(nameof(fidsToDelete));
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Delete);

            int deletedCounter = 0;
            int numberTotal = 0;
            // buffering errors on segments -- avoids too much exceptions:
            HashMap<int, System.Exception> indexedExceptions = null;
            System.Exception anyException = null;

            // The FIDs are processed in chunks of 400. A failing chunk records its errors and does
            // not stop the loop, so the rest of the chunks are still tried, and the transaction is
            // committed even when some chunks failed.
            using (IEnumerator<List<long>> enumerator = fidsToDelete.Partitiate(400).GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    return 0;
                using (Transaction transaction = Connection.BeginTransaction())
                {
                    do
                    {
                        var fids = enumerator.Current;
                        try
                        {
                            numberTotal += fids.Count;
                            deletedCounter += DeleteInOneStep(fids);
                        }
                        catch (Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException exc)
                        {
                            int deletedPartitially = 400;
                            if (anyException == null)
                                anyException = exc.InnerException;
                            if (indexedExceptions == null)
                                indexedExceptions = new HashMap<int, System.Exception>(EqualityComparers.Int32EqualityComparer.Instance);
                            foreach (var excPair in exc) {
                                // A chunk-local index is shifted to an index over the whole input.
                                // For example, with a chunk size of 400 and the second chunk being
                                // processed, numberTotal is 800, so local index 5 becomes 405. Put
                                // returns true only for a new key, and each new failure is taken
                                // off the count that assumes the whole chunk was deleted.
                                if (indexedExceptions.Put(numberTotal - fids.Count + excPair.Key, excPair.Value)) {
                                    deletedPartitially--;
                                }
                            }
                            deletedCounter += deletedPartitially;
                        }
                    } while (enumerator.MoveNext());
                    // The commit happens before the collected errors are thrown, so features that
                    // were deleted stay deleted and the exception only reports the ones that
                    // failed.
                    transaction.Commit();
                }
            }
            if (indexedExceptions != null)
            {
                // BindSize is set to the total number of FIDs processed, so the indices in the
                // exception refer to positions in fidsToDelete as a whole.
                var exception = new Exception.DbException.BulkStatementFailedException(anyException) { BindSize = numberTotal };
                foreach (var kvp in indexedExceptions)
                {
                    exception.Add(kvp.Key, kvp.Value);
                }
                throw exception;
            }
            return deletedCounter;
        }

        /// <summary>
        /// Deletes all features in <c>fidsToDelete</c> (the real delete operation). 
        /// The number of features should not exceed the maximal IN condition for a single SQL statement, i.e. DAL.Extensions.MaximalInConditionListSize or they should differ in just a single property each.
        /// </summary>
        /// <param name="fidsToDelete">The features to delete.</param>
        /// <returns>The number of features deleted from the <c>fidsToDelete</c>.</returns>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException">If one or more entries in <c>fidsToDelete</c> causes an exception.</exception>
        private int DeleteInOneStep(ICollection<long> fidsToDelete)
        {
            long deletedCounter = 0;
            // buffering errors on feature level -- avoids too much delete calls (more performant):
            HashMap<int, System.Exception> indexedExceptions = null;
            System.Exception anyException = null;
            Guid guid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    guid = Guid.NewGuid();
                    LogPerformance.DebugFormat(Logging.PerformanceStrings.BeginOperation, guid,
                                                $"FC Delete Features from {Name}");
                    LogPerformance.DebugFormat(Logging.PerformanceStrings.IDArray, fidsToDelete.JoinToString(","));
                    if (Logging.PerformanceStrings.LogStackTrace)
                        LogPerformance.DebugFormat(Logging.PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                }
                // The topology burst groups the topology work of the whole batch into one unit.
                using (Connection.StartTopologyBurst(this))
                {
                    // Each event is paired with its position in fidsToDelete, so an error index
                    // stays in step with the caller's input even when features before it were
                    // canceled by the Deleting event.
                    List<FidCancelEventArgs> events2Trigger = new List<FidCancelEventArgs>(fidsToDelete.Count);
                    List<int> numbersFor1stLoop = new List<int>(fidsToDelete.Count);
                    int index = 0;
                    foreach (long fid in fidsToDelete)
                    {
                        FidCancelEventArgs e = new FidCancelEventArgs(this, fid);
                        OnDeleting(e);
                        if (e.Cancel)
                        {
                            OnDeletingCanceled(new FidEventArgs(this, fid, e.DataDictionary));
                            index++;
                        }
                        else
                        {
                            events2Trigger.Add(e);
                            numbersFor1stLoop.Add(index++);
                        }
                    }
                    // The before-delete rules run once for the whole batch. A rule may cancel
                    // individual features, and those are dropped in the loop below.
                    OnFRuleBeforeDelete(events2Trigger.ToArray());

                    // Indexes of statments to execute for loop 2.
                    var pairs2Loop = new List<KeyValuePair<FidCancelEventArgs, int>>(events2Trigger.Count);
                    // Indices of delete execution statement.
                    var indices = new HashMap<long, int>(events2Trigger.Count);
                    for (int i = 0; i < events2Trigger.Count; i++)
                    {
                        var e = events2Trigger[i];
                        if (e.Cancel)
                        {
                            OnDeletingCanceled(new FidEventArgs(this, e.FID, e.DataDictionary));
                        }
                        else
                        {
                            int pairIndex = numbersFor1stLoop[i];
                            pairs2Loop.Add(new KeyValuePair<FidCancelEventArgs, int>(e, pairIndex));
                            // The map goes from FID to its position in the input. It both supplies
                            // the keys for the delete statement and maps a failed statement's
                            // parameters back to input positions.
                            indices.Add(e.FID, pairIndex);
                        }
                    }
                    // If every feature was canceled, no SQL is run and no Deleted events or
                    // after-delete rules fire.
                    if (pairs2Loop.Count == 0)
                        return 0;

                    Attribute pk = Attributes.PrimaryKey;
                    if (this.ITable == null)
                        throw new TableNotFoundException(this.tableName);
                    foreach(var kvp in DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, indices.Keys, pk))
                    {
                        try
                        {
                            // A failing statement marks every FID it bound as failed, because the
                            // error cannot be traced to a single row. The remaining statements are
                            // still executed.
                            deletedCounter += ITable.Delete(kvp.Key, kvp.Value);
                        }
                        catch (System.Exception exc)
                        {
                            if (anyException == null)
                                anyException = exc.InnerException;
                            if (indexedExceptions == null)
                                indexedExceptions = new HashMap<int, System.Exception>(EqualityComparers.Int32EqualityComparer.Instance);
                            foreach(var pk2Delete in kvp.Value)
                            {
                                long fid2Delete = (long)pk2Delete.Value;
                                if (indices.TryGetValue(fid2Delete, out int index2Delete))
                                {
                                    indexedExceptions.Add(index2Delete, exc);
                                }
                            }
                        }
                    }

                    List<FidEventArgs> events2Trigger2 = new List<FidEventArgs>();
                    // Deleted events and after-delete rules fire only for features whose statement
                    // did not throw.
                    foreach (var kvp in pairs2Loop)
                    {
                        if (indexedExceptions?.ContainsKey(kvp.Value) == true)
                            continue;
                        FidCancelEventArgs e2 = kvp.Key;
                        FidEventArgs args = new FidEventArgs(this, e2.FID, e2.DataDictionary);
                        OnDeleted(args);
                        events2Trigger2.Add(args);
                    }
                    OnFRuleAfterDelete(events2Trigger2.ToArray());
                }
            }
            finally
            {
                LogPerformance.DebugFormat(Logging.PerformanceStrings.EndOperation, guid);
            }
            // The exception is thrown only after the logging in the finally block has run, so the
            // end of the operation is always logged.
            if (indexedExceptions != null)
            {
                Exception.DbException.BulkStatementFailedException exception = null;
                foreach (var kvp in indexedExceptions)
                {
                    if (exception == null)
                    {
                        exception = new Exception.DbException.BulkStatementFailedException(anyException);
                        exception.BindSize = fidsToDelete.Count;
                    }
                    exception.Add(kvp.Key, kvp.Value);
                }
                if (exception != null)
                {
                    throw exception;
                }
            }
            return (int)deletedCounter;
        }

        /// <summary>
        /// Deletes the features.
        /// </summary>
        /// <returns><c>true</c> if the given feature was deleted.</returns>
        /// <param name="whereClause"> where clause.</param>
        /// <param name="parameters">where clause parameters.</param>
        public int DeleteFeatures([CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters)
        {
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Delete);

            // The matching FIDs are read first and then deleted through the chunked path, so
            // events and rules fire for each feature. A null where clause is passed on unchanged.
            ICollection<long> fids = GetFeatureIDs(whereClause, parameters);

            return DeleteFeatures(fids);
        }

        /// <summary>
        /// Deletes the features, specified by the where clause provided.
        /// </summary>
        /// <returns><c>true</c> if the given feature was deleted.</returns>
        /// <param name="whereClause">Where clause.</param>
        /// <exception cref="Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException">If one or more entries fails in the deletion process.</exception>
        public int DeleteFeatures([CanBeNull] string whereClause)
        {
            return DeleteFeatures(whereClause, null);
        }

        /// <summary>
        /// Synchronizes all compound nodes with their compound links
        /// by updating the NODE table.
        /// </summary>
        /// <returns>Returns true if able to update.Otherwise, false.</returns>
        public bool UpdateCompounds()
        {
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete);
            return iFeatureClass.UpdateCompounds();
        }

        /// <summary>
        /// SplitFeature method accepts either a line feature class or polygon
        /// feature class and the point, at which should be performed splitting.
        /// In case the specified point does not belong to the feature, method returns false.
        /// </summary>
        /// <param name="featureToSplit">A corresponding line or polygon feature, which
        ///                              should be splitted.</param>
        /// <param name="splitPoint">A corresponding point, at which a line feature should be splitted.</param>
        /// <param name="firstNewFeature">The first new feature.</param>
        /// <param name="secondNewFeature">The second new feature.</param>
        /// <returns>Returns <c>true</c> on succes. Otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentException">Throws an ArgumentException exception in case
        /// the supplied "splitPoint" does not belongs to the "featureToSplit".</exception>
        public bool SplitFeature([NotNull] Feature featureToSplit, [NotNull] Point splitPoint, [CanBeNull] out Feature firstNewFeature, [CanBeNull] out Feature secondNewFeature)
        {
            if (featureToSplit == null) throw new System.ArgumentNullException(nameof(featureToSplit));
            if (splitPoint == null) throw new System.ArgumentNullException(nameof(splitPoint));
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete);

            if (IsAttributeTable || featureToSplit.Geometry == null)
            {
                throw new ArgumentException(Properties.Resources.OnlyLineStringCanBeSplit);
            }

            // Feature classes that have a compound child class cannot be split here.
            if (CompoundChildFeatureClass != null)
            {
                throw new System.InvalidOperationException();
            }

            Geometry first;
            Geometry second;
            LineString lineStringGeometry = featureToSplit.Geometry as LineString;

            // Polygon is tested separately because a polygon geometry also passes the cast to
            // LineString.
            if (lineStringGeometry == null || lineStringGeometry is Polygon)
            {
                throw new ArgumentException(Properties.Resources.OnlyLineStringCanBeSplit);
            }

            // The split is done in 2D or 3D according to the class's dimensions, so that Z values
            // are kept for 3D classes.
            switch (Dimensions)
            {
                case 2:
                    Line2D linetosplit = lineStringGeometry.ToLine2D();
                    // The split tolerance comes from the class's SDO tolerance, so a point within
                    // that distance of the line counts as lying on it.
                    Line2D[] lineparts = linetosplit.GetSplit(splitPoint.ToPoint2D(), PlaneGeometry.Tolerance.CreateFromSDOTolerance(SDOTolerance));
                    // GetSplit returns a null part when the split point lies at the start or end
                    // of the line, where a split would give an empty piece.
                    if (lineparts[0] == null || lineparts[1] == null)
                    {
                        throw new ArgumentOutOfRangeException("splitPoint", Properties.Resources.CanNotSplitAtStartOrEnd);
                    }
                    first = lineparts[0].ToLineString();
                    second = lineparts[1].ToLineString();
                    break;
                case 3:
                    Line3D linetosplit3D = lineStringGeometry.ToLine3D();
                    Line3D[] lineparts3D = linetosplit3D.GetSplit(splitPoint.ToPoint3D(), PlaneGeometry.Tolerance.CreateFromSDOTolerance(SDOTolerance));
                    if (lineparts3D[0] == null || lineparts3D[1] == null)
                    {
                        throw new ArgumentOutOfRangeException("splitPoint", Properties.Resources.CanNotSplitAtStartOrEnd);
                    }
                    first = lineparts3D[0].ToLineString();
                    second = lineparts3D[1].ToLineString();
                    break;
                default:
                    throw new NotImplementedException("unknown number of dimensions");
            }
            return SplitFeature(featureToSplit, first, second, out firstNewFeature, out secondNewFeature);
        }

        /// <summary>
        /// SplitFeature method accepts either a line feature class or polygon
        /// feature class and new geometry for the feature.
        /// </summary>
        /// <param name="featureToSplit">A corresponding line or polygon feature, which
        ///                              should be splitted.</param>
        /// <param name="firstNewGeometry">The first new geometry.</param>
        /// <param name="secondNewFeometry"> The new feometry.</param>
        /// <param name="firstNewFeature">The first new feature.</param>
        /// <param name="secondNewFeature">The second new feature.</param>
        /// <returns>Returns <c>true</c> on success. Otherwise, <c>false</c>.</returns>
        public bool SplitFeature([NotNull] Feature featureToSplit, [NotNull] Geometry firstNewGeometry, Geometry secondNewFeometry, [CanBeNull] out Feature firstNewFeature, [CanBeNull] out Feature secondNewFeature)
        {
            if (featureToSplit == null) throw new System.ArgumentNullException(nameof(featureToSplit));
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete);

            // Both new features are created from the original, so they take its attribute values.
            // Only geometry classes get the new geometries assigned.
            firstNewFeature = CreateFeature(featureToSplit);
            secondNewFeature = CreateFeature(featureToSplit);

            if (!IsAttributeTable)
            {
                firstNewFeature.Geometry = firstNewGeometry;
                secondNewFeature.Geometry = secondNewFeometry;
            }

            // On failure both out features are set to null, so callers never receive features that
            // were created but not stored.
            if (SplitFeature(featureToSplit, ref firstNewFeature, ref secondNewFeature)) return true;

            firstNewFeature = null;
            secondNewFeature = null;
            return false;
        }

        /// <summary>
        /// Splits the feature into the two given new features, reading geometry and features after the split.
        /// </summary>
        /// <param name="featureToSplit">The feature to split.</param>
        /// <param name="firstNewFeature">The first new feature.</param>
        /// <param name="secondNewFeature">The second new feature.</param>
        /// <returns>Returns <c>true</c> on success. Otherwise, <c>false</c>.</returns>
        [Exception.DelegationMethod]
        public bool SplitFeature([NotNull] Feature featureToSplit, [NotNull] ref Feature firstNewFeature, [NotNull] ref Feature secondNewFeature)
        {
            return SplitFeature(featureToSplit, ref firstNewFeature, ref secondNewFeature, true, true);
        }

        /// <summary>
        /// Splits the feature into the two given new features.
        /// </summary>
        /// <param name="featureToSplit">The feature to split.</param>
        /// <param name="firstNewFeature">The first new feature.</param>
        /// <param name="secondNewFeature">The second new feature.</param>
        /// <param name="readGeometryAfterSplit">If <c>true</c> the geometry is read after the split.</param>
        /// <param name="readFeaturesAfterSplit">If <c>true</c> the new features are read after the split.</param>
        /// <returns>Returns <c>true</c> on success. Otherwise, <c>false</c>.</returns>
        public bool SplitFeature([NotNull] Feature featureToSplit, [NotNull] ref Feature firstNewFeature, [NotNull] ref Feature secondNewFeature, bool readGeometryAfterSplit, bool readFeaturesAfterSplit)
        {
            if (firstNewFeature == null) throw new System.ArgumentNullException(nameof(firstNewFeature));
            if (secondNewFeature == null) throw new System.ArgumentNullException(nameof(secondNewFeature));
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete);

            FeatureList newFeatures = new FeatureList();
            newFeatures.Add(firstNewFeature);
            newFeatures.Add(secondNewFeature);
            bool result = SplitFeature(featureToSplit, ref newFeatures, readGeometryAfterSplit, readFeaturesAfterSplit);
            // When the features are not read back, the caller keeps its own instances. Otherwise
            // they are replaced by the reloaded ones from the list, where the first and second new
            // features keep their order.
            if (readFeaturesAfterSplit)
            {
                firstNewFeature = newFeatures[0];
                secondNewFeature = newFeatures[1];
            }
            return result;
        }
    }
}
