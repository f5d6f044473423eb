using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using log4net;
using DbException = System.Data.Common.DbException;
using System.Linq;
using System.IO;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A class that holds features and has a spatial schema, in contrast to pure tables.
    /// </summary>
    public sealed partial class FeatureClass : Table, IJobTable
    {
        /// <summary>
        /// Inserts the specified feature. After the insert operation the feature instance feature 
        /// is returned and all member are readed out from the datase 
        /// again. By this the inserted geometry is also readed and is aviable after this function call.
        /// </summary>
        /// <param name="feature">The feature to insert</param>
        /// <returns>If the insert succeeded.</returns>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;)"/>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;, IInsertCommand)"/>
        /// @exbcpp <p><b>Sample code</b></p> \include InsertingData1.txt @exbdet
        /// @excs <p><b>Sample code</b></p> \include InsertingData1.cs.txt @endexcs
        /// @exvb <p><b>Sample code</b></p> \include InsertingData1.vb.txt @endexvb
        public bool InsertFeature([NotNull] ref Feature feature)
        {
            return InsertFeature(ref feature, true, true);
        }

        /// <summary>
        /// Inserts the specified feature. After the insert operation the feature instance feature is returned and all 
        /// members are readed out from the datase again if it is wanted.
        /// </summary>
        /// <param name="feature">The feature to insert</param>
        /// <param name="readGeometryAfterInsert">The flag if the geometry also should be read</param>
        /// <returns>If the insert succeeded.</returns>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;)"/>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;, IInsertCommand)"/>
        public bool InsertFeature([NotNull] ref Feature feature, bool readGeometryAfterInsert)
        {
            return InsertFeature(ref feature, readGeometryAfterInsert, true);
        }

        /// <summary>
        /// Inserts the specified feature. After the insert operation the feature instance feature is returned and all 
        /// members are readed out from the datase again if it is wanted.
        /// </summary>
        /// <param name="feature">The feature to insert</param>
        /// <param name="readGeometryAfterInsert">The flag if the geometry also should be read</param>
        /// <param name="readFeatureAfterInsert">The flag if after insert the feature should be read again to have all values up 
        /// to date.</param>
        /// <returns>If the insert succeeded.</returns>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;)"/>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;, IInsertCommand)"/>
        public bool InsertFeature([NotNull] ref Feature feature, bool readGeometryAfterInsert, bool readFeatureAfterInsert)
        {
            return InsertFeature(ref feature, null, readGeometryAfterInsert, readFeatureAfterInsert);
        }

        /// <summary>
        /// Inserts the specified feature. After the insert operation the feature instance feature is returned and all 
        /// members are readed out from the datase again if it is wanted.
        /// </summary>
        /// <param name="feature">The feature to insert</param>
        /// <param name="insertCmd">The prepared command to use</param>
        /// <param name="readGeometryAfterInsert">The flag if the geometry also should be read</param>
        /// <param name="readFeatureAfterInsert">The flag if after insert the feature should be read again to have all values up 
        /// to date.</param>
        /// <returns>If the insert succeeded.</returns>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;)"/>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;, IInsertCommand)"/>
        public bool InsertFeature([NotNull] ref Feature feature, [CanBeNull] IInsertCommand insertCmd, bool readGeometryAfterInsert, bool readFeatureAfterInsert)
        {
            // Checked before privileges, so a null argument is reported ahead of a privilege
            // failure.
            if (feature == null)
            {
                throw new System.ArgumentNullException("feature");
            }

            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Insert);

            // A feature whose job operation is Deleted is rejected before any logging, transaction
            // or event.
            if (feature.JobInfo.GetOperation() == Data.Feature.JobFeatureInfo.JobInfoOperation.Deleted)
            {
                throw new FeatureJobDeletedException(feature);
            }

            // Empty when performance debugging is off. The end-of-operation message in finally is
            // still issued with this value.
            Guid operationGuid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    operationGuid = Guid.NewGuid();
                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, operationGuid, string.Format("FC Insert Feature to {0}", Name));
                    if (PerformanceStrings.LogStackTrace)
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }
                // InsertRow takes the row by reference. This local gives it a Row-typed variable
                // without retyping the caller's Feature reference.
                Row row = feature;
                FeatureCancelEventArgs e = new FeatureCancelEventArgs(feature, false, false, false);
                using (Transaction tr = Connection.BeginTransaction())
                {
                    // The event fires inside the transaction, so handlers that set Cancel leave
                    // nothing committed.
                    OnInserting(e);
                    if (!e.Cancel)
                    {
                        OnFRuleBeforeInsert(new[] { e });
                        // When InsertRow returns false, control falls through to the canceled
                        // event after the transaction is disposed without a commit.
                        if (!e.Cancel && InsertRow(ref row, insertCmd))
                        {
                            if (readFeatureAfterInsert)
                            {
                                // The FID is saved first because GetFeature replaces feature. If
                                // the re-read finds nothing, the exception still reports the
                                // inserted FID and the transaction is not committed.
                                long newFID = feature.FID;
                                feature = GetFeature(feature.FID, readGeometryAfterInsert, false);
                                if(feature==null)
                                {
                                    throw new ReadAfterInsertException(Name, newFID);
                                }
                            }
                            
                            // When readFeatureAfterInsert is false, this is still the caller's
                            // instance, carrying whatever InsertRow set on it.
                            LogPerformance.DebugFormat(PerformanceStrings.IDArray, feature.FID);
                            FeatureEventArgs args = new FeatureEventArgs(feature, e.DataDictionary, false, false);

                            OnInserted(args);
                            OnFRuleAfterInsert(new[] { args });

                            // The commit comes after OnInserted and the after-insert rules. An
                            // exception from either leaves the insert uncommitted.
                            tr.Commit();
                            return true;
                        }
                    }
                }

                // Reached on cancellation by event or rule, or when InsertRow returned false.
                OnInsertingCanceled(new FeatureEventArgs(feature, e.DataDictionary, false, false));
                return false;
            }
            finally
            {
                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, operationGuid);
            }
        }

        /// <summary>
        /// Verifies if the database operations are allowed on the current feature class. Database
        /// operations are defined in the <see cref="Autodesk.Map.IM.Data.Provider.PrivilegeType"/> enum.
        /// </summary>
        /// <param name="operations">
        /// The <see cref="PrivilegeType"/> values that describe the operations that should be executed
        /// on the feature class.
        /// </param>
        /// <exception cref="FeatureClassIsReadOnlyException">
        /// thrown if the table is read only and an update operation was specified for <paramref name="operations"/>
        /// </exception>
        /// <exception cref="FeatureClassInsufficientPrivilegesException"> if the connected user does not have permissions to execute one of the operations
        /// specified for the <paramref name="operations"/>
        /// </exception>
        [BlameCallerForException(typeof (FeatureClassIsReadOnlyException))]
        [BlameCallerForException(typeof (FeatureClassInsufficientPrivilegesException))]
        private void VerifyDatabaseOperationsAllowed([NotNull] params PrivilegeType[] operations)
        {
            DatabaseOperationNotAllowedReason reason;
            if (!IsDatabaseOperationAllowed(operations, out reason))
            {
                // Each reason maps to its own exception. Any other reason throws
                // NotImplementedException.
                switch (reason)
                {
                    case DatabaseOperationNotAllowedReason.TableReadOnly:
                        throw new FeatureClassIsReadOnlyException(this);
                    case DatabaseOperationNotAllowedReason.InsufficientPrivileges:
                        throw new FeatureClassInsufficientPrivilegesException(this, operations);
                    default:
                        throw new System.NotImplementedException();
                }
            }
        }
        /// <summary>
        /// Write one label feature to this label feature class with auto determined orientation and position.
        /// </summary>
        /// <param name="parentFID">The feature id of the parent feature.</param>
        /// <param name="labelDef">The label definition to use.</param>
        /// <returns>The new inserted label feature or <c>null</c> if there is no label feature class attacht.</returns>
        /// <seealso cref="LabelFeatureClass"/>
        [CanBeNull]
        public Feature InsertLabelFeature(long parentFID, [NotNull] LabelDef labelDef)
        {
            Feature result;
            // Both branches pass NaN for position and orientation, which the overloads treat as
            // auto-determined. The two-dimensional overload adds a NaN z itself.
            if (Dimensions == 2)
            {
                result = InsertLabelFeature(parentFID, labelDef, double.NaN, double.NaN, double.NaN);
            }
            else
            {
                result = InsertLabelFeature(parentFID, labelDef, double.NaN, double.NaN, double.NaN, double.NaN);
            }
            return result;
        }

        /// <summary>
        /// Write one label feature to this label feature class.
        /// </summary>
        /// <param name="parentFID">The feature id of the parent feature.</param>
        /// <param name="labelDef">The label definition to use.</param>
        /// <param name="x">The x coordinate of the label position.</param>
        /// <param name="y">The y coordinate of the label position.</param>
        /// <param name="orientation">The orientation of the text starting from left to right counterclockwise to the x-axes.
        /// The unit depends on the <see cref="IDataConnection"/> which is responsible for this <see cref="ITable"/> instance.</param>
        /// <returns>The new inserted label feature or <c>null</c> if there is no label feature class attached.</returns>
        /// <seealso cref="InsertLabelFeature(long, LabelDef)"/>
        /// <seealso cref="TbConnectionPreferences"/>
        /// <seealso cref="ConnectionPreferences"/>
        [CanBeNull]
        public Feature InsertLabelFeature(long parentFID, [NotNull] LabelDef labelDef, double x, double y, double orientation)
        {
            return InsertLabelFeature(parentFID, labelDef, x, y, double.NaN, orientation);
        }

        /// <summary>
        /// Write one label feature to this label feature class.
        /// </summary>
        /// <param name="parentFID">The feature id of the parent feature.</param>
        /// <param name="labelDef">The label definition to use.</param>
        /// <param name="x">The x coordinate of the label position.</param>
        /// <param name="y">The y coordinate of the label position.</param>
        /// <param name="z">The z coordinate of the label position.</param>
        /// <param name="orientation">The orientation of the text starting from left to right counterclockwise to the x-axes.
        /// The unit depends on the <see cref="IDataConnection"/> which is responsible for this <see cref="ITable"/> instance.</param>
        /// <returns>The new inserted label feature or <c>null</c> if there is no label feature class attached.</returns>
        /// <seealso cref="InsertLabelFeature(long, LabelDef)"/>
        /// <seealso cref="TbConnectionPreferences"/>
        /// <seealso cref="ConnectionPreferences"/>
        [CanBeNull]
        public Feature InsertLabelFeature(long parentFID, [NotNull] LabelDef labelDef, double x, double y, double z, double orientation)
        {
            if (labelDef == null) throw new ArgumentNullException("labelDef");
            // Privileges are checked on the label feature class, not on this class. When there is
            // no label class, no check runs and the method returns null.
            FeatureClass labelFC = LabelFeatureClass;
            if (labelFC != null)
            {
                DatabaseOperationNotAllowedReason reason;
                var privileges = new[] { PrivilegeType.Select, PrivilegeType.Insert };
                if (!labelFC.IsDatabaseOperationAllowed(privileges, out reason))
                {
                    switch (reason)
                    {
                        case DatabaseOperationNotAllowedReason.TableReadOnly:
                            throw new FeatureClassIsReadOnlyException(labelFC);
                        case DatabaseOperationNotAllowedReason.InsufficientPrivileges:
                            throw new FeatureClassInsufficientPrivilegesException(labelFC, privileges);
                        default:
                            throw new System.NotImplementedException();
                    }
                }
            }

            Guid operationGuid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    operationGuid = Guid.NewGuid();
                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, operationGuid, string.Format("FC Insert Label Feature to {0}", Name));
                    if (PerformanceStrings.LogStackTrace)
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }
                FidCancelEventArgs args = new FidCancelEventArgs(this, parentFID);

                // Unlike InsertFeature, no transaction is opened here. The label event is raised
                // by this class with the parent FID.
                OnLabelInserting(args);
                if (!args.Cancel)
                {
                    FeatureCancelEventArgs args2 = null;

                    if (labelFC != null)
                    {
                        Feature feature = labelFC.CreateFeature(-1);

                        Attribute attribute = feature.Attributes.Get("FID_PARENT");
                        // The value is set without touching the attribute's Modified flag.
                        attribute.SetValuePreserveModifiedFlag(parentFID);

                        Attribute attribute2 = feature.Attributes.Get("LABEL_DEF_ID");
                        attribute2.SetValuePreserveModifiedFlag(labelDef.ID);

                        args2 = new FeatureCancelEventArgs(feature, false, false, false);

                        // The before-insert rules of this class run on the new feature of the
                        // label class.
                        OnFRuleBeforeInsert(new[] { args2 });
                    }

                    // args2 stays null when there is no label class. Then f is null and null is
                    // returned without the canceled event.
                    if (args2 == null || !args2.Cancel)
                    {
                        //Orientation conversion if needed
                        if (!double.IsNaN(orientation))
                        {
                            // A given orientation is converted from the connection's angle unit to
                            // an azimuth using a PI / 2 offset. NaN passes through unchanged.
                            orientation = Conversion.ToAzimuth(orientation, Connection.GetUnit(MeasuringUnitType.Angle), (Math.PI / 2d));
                        }
                        // The label feature prepared above, with FID_PARENT and LABEL_DEF_ID set,
                        // is what gets written.
                        Feature f = args2 != null ? iFeatureClass.InsertLabelFeature(args2.Feature, new Point(x, y, z), orientation) : null;
                        if (f != null)
                        {
                            LogPerformance.DebugFormat(PerformanceStrings.IDArray, f.FID);
                            FeatureEventArgs e = new FeatureEventArgs(f, args.DataDictionary, false, false);
                            OnLabelInserted(e);
                            OnFRuleAfterInsert(new[] { e });
                        }
                        return f;
                    }
                }

                // This canceled event carries ParentFeatureClass and the parent FID, not the label
                // feature.
                OnLabelInsertingCanceled(new FidEventArgs(ParentFeatureClass, parentFID, args.DataDictionary));
                return null;
            }
            finally
            {
                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, operationGuid);
            }
        }

        /// <summary>
        /// Inserts the <see cref="IEnumerable&lt;Feature&gt;"/>. This function is more performant than individual 
        /// <see cref="InsertFeature(Feature)"/>-commands.
        /// </summary>
        /// <param name="features">The enumerable which is to be inserted.</param>
        /// <returns>The number of successfully inserted features.</returns>
        /// <seealso cref="InsertFeature(Feature)"/>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;, IInsertCommand)"/>
        /// @exbcpp <p><b>Sample code</b></p> \include InsertingData3.txt @exbdet
        /// @excs <p><b>Sample code</b></p> \include InsertingData3.cs.txt @endexcs
        /// @exvb <p><b>Sample code</b></p> \include InsertingData3.vb.txt @endexvb
        public int InsertFeatures([NotNull] IEnumerable<Feature> features)
        {
            return InsertFeatures(features, null);
        }

        /// <summary>
        /// Inserts the <see cref="IEnumerable&lt;Feature&gt;"/>. This function is more performant than individual 
        /// <see cref="InsertFeature(Feature)"/>-commands.
        /// </summary>
        /// <param name="features">The enumerable which is to be inserted.</param>
        /// <param name="insertCmd">The prepared insert command. It is the caller's responsibility to ensure
        /// that the passed command is prepared for inserting values into the current table and that the command's 
        /// underlying connection did not change since the time the command was prepared. The passed command
        /// is reusable afterwards.</param>
        /// <returns>The number of successfully inserted features.</returns>
        /// <seealso cref="InsertFeature(Feature)"/>
        /// <seealso cref="InsertFeatures(IEnumerable&lt;Feature&gt;)"/>
        /// <seealso cref="PrepareInsert"/>
        public int InsertFeatures([NotNull] IEnumerable<Feature> features, [CanBeNull] IInsertCommand insertCmd)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            if (features == null) throw new ArgumentNullException("features");

            // The bulk path demands Select, Insert, Update and Delete privileges, more than the
            // single-feature insert needs.
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete);

            int rows = 0;
            int successfulInsertCount = 0;
            HashMap<int, System.Exception> failedInserts = null;
            System.Exception firstBulkInsertException = null;
            using (var iterator = features.GetEnumerator())
            {
                // An empty enumeration returns 0 before any command is prepared, transaction
                // opened or event fired.
                if (!iterator.MoveNext())
                {
                    //Loop was not entered, return 0.
                    return 0;
                }
                // A command is prepared only when the caller passed none. Only that owned command
                // is disposed in the finally block, and the caller's command stays usable.
                IInsertCommand ownerCmd = insertCmd ?? PrepareInsert();
                Guid operationGuid = Guid.Empty;
                try
                {
                    if (LogPerformance.IsDebugEnabled)
                    {
                        operationGuid = Guid.NewGuid();
                        LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, operationGuid, string.Format("FC Insert Features to {0}", Name));
                        if (PerformanceStrings.LogStackTrace)
                        {
                            LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                        }
                    }

                    using (Transaction tr = Connection.BeginTransaction())
                    {
                        // The topology burst covers the events, the inserts, the rules and the
                        // commit.
                        using (Connection.StartTopologyBurst(this))
                        {
                            // Fire inserting event
                            List<FeatureCancelEventArgs> cancelArgs = new List<FeatureCancelEventArgs>();
                            // Maps each entry of cancelArgs to the feature's index in the caller's
                            // enumeration, counting canceled features too. For features A, B, C
                            // where B is canceled by OnInserting, cancelArgs is [A, C] and this
                            // list is [0, 2]. failedInserts is keyed by these enumeration indexes.
                            List<int> cancelArgIndexToInsertingCanceledIndex = new List<int>();
                            int index = 0;
                            do
                            {
                                Feature feature = iterator.Current;
                                rows++;
                                FeatureCancelEventArgs args = new FeatureCancelEventArgs(feature, false, false, false);

                                OnInserting(args);
                                if (args.Cancel)
                                {
                                    OnInsertingCanceled(new FeatureEventArgs(feature, args.DataDictionary, false, false));
                                    ++index;
                                }
                                else
                                {
                                    cancelArgs.Add(args);
                                    cancelArgIndexToInsertingCanceledIndex.Add(index++);
                                }
                            } while (iterator.MoveNext());

                            // Business rules run once over all features that OnInserting did not
                            // cancel. They may still set Cancel, which the next loop checks.
                            OnFRuleBeforeInsert(cancelArgs.ToArray());

                            List<KeyValuePair<FeatureCancelEventArgs, int>> serverSideFids = new List<KeyValuePair<FeatureCancelEventArgs, int>>();
                            List<KeyValuePair<FeatureCancelEventArgs, int>> clientSideFids = new List<KeyValuePair<FeatureCancelEventArgs, int>>();

                            // we can use inverted insert for bulk inserts!
                            Autodesk.Map.IM.Collections.Generic.HashSet<string> bulkColumns = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(Attributes.Count - 1, EqualityComparers.StringEqualityComparer.Instance); //we don't expect to need the primary key here
                            foreach (Attribute attr in Attributes)
                            {
                                if (!attr.IsPrimaryKey)
                                {
                                    bulkColumns.Add(attr.Name);
                                }
                            }
                            // Cloned before any removals, so the server-side pass narrows its own
                            // copy independently of the client-side pass.
                            Autodesk.Map.IM.Collections.Generic.HashSet<string> columnsWithServerSideFids = bulkColumns.Clone();


                            bool tableSupportsInsertAndReturn = ITable.SupportsInsertAndReturn;
                            List<string> removedAttributesForFeature = new List<string>();
                            for (int i = 0; i < cancelArgs.Count; i++)
                            {
                                FeatureCancelEventArgs args = cancelArgs[i];
                                // A feature canceled by a business rule gets the canceled event
                                // here, the same as one canceled by OnInserting.
                                if (args.Cancel)
                                {
                                    OnInsertingCanceled(new FeatureEventArgs(args.Feature, args.DataDictionary, false, false));
                                }
                                else
                                {
                                    Feature feature = args.Feature;
                                    int failureIndex = cancelArgIndexToInsertingCanceledIndex[i];
                                    Autodesk.Map.IM.Collections.Generic.HashSet<string> columnsReserved;
                                    if (feature.UseServerSidePrimaryKey)
                                    {
                                        serverSideFids.Add(new KeyValuePair<FeatureCancelEventArgs, int>(args, failureIndex));
                                        // With insert-and-return the database assigns the FID and
                                        // ExecuteBulkInsert writes it back into the feature.
                                        if (tableSupportsInsertAndReturn)
                                        {
                                            columnsReserved = columnsWithServerSideFids;
                                        }
                                        else
                                        {
                                            clientSideFids.Add(new KeyValuePair<FeatureCancelEventArgs, int>(args, failureIndex));
                                            columnsReserved = bulkColumns;
                                            // These features get their FID assigned below before
                                            // the insert.
                                            args.Feature.Attributes.PrimaryKey.Modified = true;
                                        }
                                    }
                                    else
                                    {
                                        clientSideFids.Add(new KeyValuePair<FeatureCancelEventArgs, int>(args, failureIndex));
                                        columnsReserved = bulkColumns;
                                    }
                                    if (columnsReserved.Count > 0)
                                    {
                                        // remove already transferred attributes for this feature from the column mapping we want to use for the statement we use 
                                        // to insert this feature since we might want to mix inverted and normal inserts
                                        foreach (string attrName in columnsReserved)
                                        {
                                            if (feature.Attributes.Get(attrName).Modified)
                                            {
                                                removedAttributesForFeature.Add(attrName);
                                            }
                                        }
                                        if (removedAttributesForFeature.Count > 0)
                                        {
                                            foreach (string attrName in removedAttributesForFeature)
                                            {
                                                columnsReserved.Remove(attrName);
                                            }
                                            // Reused for every feature, so it must be empty before
                                            // the next feature's check.
                                            removedAttributesForFeature.Clear();
                                        }
                                    }
                                }
                            }

                            // Without insert-and-return, features that want a server-side key get
                            // FIDs reserved here. They were already added to clientSideFids, so
                            // they are inserted in the client-side pass.
                            if (serverSideFids.Count > 0 && !tableSupportsInsertAndReturn)
                            {
                                using (FidGetter fidGetter = FidGetter.Create(Connection))
                                {
                                    // Zero auto-reserve makes the getter reserve exactly
                                    // serverSideFids.Count FIDs, one per feature.
                                    fidGetter.AutoReserveAmount = 0;
                                    fidGetter.ReserveFids(serverSideFids.Count);
                                    foreach (KeyValuePair<FeatureCancelEventArgs, int> kvp in serverSideFids)
                                    {
                                        kvp.Key.Feature.FID = fidGetter.NextFid;
                                    }
                                }
                                // Emptied so the server-side pass below finds nothing to do for
                                // these features.
                                serverSideFids.Clear();
                            }

                            // Pass 0 inserts features with client-side FIDs using bulkColumns.
                            // Pass 1 inserts features whose FIDs come back from the database using
                            // columnsWithServerSideFids.
                            for (int passType = 0; passType < 2; ++passType)
                            {
                                bool serverSideFidPass;
                                Autodesk.Map.IM.Collections.Generic.HashSet<string> currColumns;
                                List<KeyValuePair<FeatureCancelEventArgs, int>> currList;
                                if (passType == 0)
                                {
                                    serverSideFidPass = false;
                                    currColumns = bulkColumns;
                                    currList = clientSideFids;
                                }
                                else
                                {
                                    serverSideFidPass = true;
                                    currColumns = columnsWithServerSideFids;
                                    currList = serverSideFids;
                                }

                                if (currList.Count > 0)
                                {
                                    // other bulk/bind implementations need inverted columns...
                                    List<IAttribute> insertColumn = new List<IAttribute>();

                                    foreach (Attribute attr in Attributes)
                                    {
                                        if (!currColumns.Contains(attr.Name))
                                        {
                                            insertColumn.Add(attr.IAttribute);
                                        }
                                    }

                                    IAttribute[] insertColumnArr = insertColumn.ToArray();

                                    List<Feature> batch = new List<Feature>();
                                    for (int i = 0; i < currList.Count; ++i)
                                    {
                                        Feature feature = currList[i].Key.Feature;
                                        batch.Add(feature);
                                        if (((i + 1) % 200) == 0)
                                        {
                                            // The count is raised by the full batch before
                                            // execution and lowered for each error Put accepts.
                                            // After a failure it holds only the rows that were not
                                            // reported as failed.
                                            successfulInsertCount += 200;
                                            try
                                            {
                                                ExecuteBulkInsert(insertColumnArr, batch, ownerCmd, serverSideFidPass);
                                            }
                                            catch (BulkStatementFailedException ex)
                                            {
                                                if (firstBulkInsertException == null)
                                                {
                                                    firstBulkInsertException = ex.InnerException;
                                                }
                                                if (failedInserts == null)
                                                {
                                                    failedInserts = new HashMap<int, System.Exception>(EqualityComparers.Int32EqualityComparer.Instance);
                                                }
                                                for (int j = 0; j < ex.ErrorCount; ++j)
                                                {
                                                    KeyValuePair<int, System.Exception> error = ex[j];
                                                    // error.Key is the failing row's position inside the
                                                    // batch of 200, and i is the position of the batch's
                                                    // last feature in currList. So for i = 399 and
                                                    // error.Key = 5 the failing feature is currList[399
                                                    // - 200 + 1 + 5] = currList[205]. Its Value is the
                                                    // feature's index in the caller's enumeration.
                                                    int exceptionIndex = i - 200 + 1 + error.Key;

                                                    if (failedInserts.Put(currList[exceptionIndex].Value, error.Value)) --successfulInsertCount;
                                                }
                                            }
                                            // The batch is cleared even after a failure, so failed
                                            // rows are not retried. Their errors are only
                                            // collected.
                                            batch.Clear();
                                        }
                                    }

                                    // insert any remaining batch data
                                    int remains = currList.Count % 200;
                                    if (remains > 0)
                                    {
                                        successfulInsertCount += remains;
                                        try
                                        {
                                            ExecuteBulkInsert(insertColumnArr, batch, ownerCmd, serverSideFidPass);
                                        }
                                        catch (BulkStatementFailedException ex)
                                        {
                                            if (firstBulkInsertException == null)
                                            {
                                                firstBulkInsertException = ex.InnerException;
                                            }
                                            if (failedInserts == null)
                                            {
                                                failedInserts = new HashMap<int, System.Exception>(EqualityComparers.Int32EqualityComparer.Instance);
                                            }
                                            for (int j = 0; j < ex.ErrorCount; ++j)
                                            {
                                                KeyValuePair<int, System.Exception> error = ex[j];
                                                // The remainder batch starts at currList.Count -
                                                // remains. With 450 features and remains = 50 it
                                                // starts at 400, and error.Key = 3 maps to
                                                // currList[403].
                                                int exceptionIndex = currList.Count - remains + error.Key;

                                                if (failedInserts.Put(currList[exceptionIndex].Value, error.Value)) --successfulInsertCount;
                                            }
                                        }
                                        batch.Clear();
                                    }
                                }
                            }

                            List<FeatureEventArgs> successfulInsertedFeatureArgs = new List<FeatureEventArgs>();
                            for (int i = 0; i < cancelArgs.Count; i++)
                            {
                                // Features whose rows were reported as failed, or that the
                                // before-insert rules canceled, get neither OnInserted nor the
                                // after-insert rules.
                                if (failedInserts != null)
                                {
                                    int failureIndex = cancelArgIndexToInsertingCanceledIndex[i];
                                    if (failedInserts.ContainsKey(failureIndex)) continue;
                                }
                                FeatureCancelEventArgs args = cancelArgs[i];
                                if (args.Cancel) continue;
                                FeatureEventArgs e = new FeatureEventArgs(args.Feature, args.DataDictionary, false, false);
                                OnInserted(e);
                                successfulInsertedFeatureArgs.Add(e);
                            }

                            OnFRuleAfterInsert(successfulInsertedFeatureArgs.ToArray());

                            // The commit runs even when some batches failed, so every row that did
                            // go in stays committed. The aggregated BulkStatementFailedException
                            // is thrown only after the commit.
                            tr.Commit();

                            if (LogPerformance.IsDebugEnabled)
                            {
                                LogPerformance.DebugFormat(PerformanceStrings.IDArray, StringUtils.JoinToString(successfulInsertedFeatureArgs, ",", x => x.FID.ToString()));
                            }
                        }
                    }

                    if (failedInserts != null)
                    {
                        // Throw a new BulkStatementFailedException
                        // the exception has to count the number of completed inserts when going to raise our bulk bind errors
                        BulkStatementFailedException ex = new BulkStatementFailedException(firstBulkInsertException)
                            {
                                BindSize = rows
                            };

                        foreach (KeyValuePair<int, System.Exception> kvp in failedInserts)
                        {
                            // kvp.Key is an index into the caller's enumeration, and ElementAt
                            // enumerates features again. The enumerable must therefore yield the
                            // same sequence a second time.
                            System.Exception exception = TryToImproveExceptionMessage(kvp.Value, features.ElementAt(kvp.Key));
                            // We could not improve the exception. Then just add the original exception.
                            if (exception == null)
                            {
                                exception = kvp.Value;
                            }

                            ex.Add(kvp.Key, exception);
                        }

                        throw ex;
                    }
                }
                finally
                {
                    if (insertCmd == null && ownerCmd != null)
                    {
                        ownerCmd.Dispose();
                    }

                    LogPerformance.DebugFormat(PerformanceStrings.EndOperation, operationGuid);
                }
            }

            return successfulInsertCount;
        }

        private void ExecuteBulkInsert([NotNull] IAttribute[] attributes,
            [NotNull] List<Feature> features,
            [CanBeNull] IInsertCommand insertCmd,
            bool serverSideFid)
        {
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            if (ITable == null)
            {
                throw new TableNotFoundException(tableName);
            }

            // Values are column-major: values[i][j] is attribute i of feature j. Three columns and
            // 200 features give three arrays of 200.
            object[][] values = new object[attributes.Length][];
            for (int i = 0; i < attributes.Length; i++)
            {
                object[] curArr = new object[features.Count];
                values[i] = curArr;

                // Looked up by name, because attributes holds only the columns chosen for this
                // pass, not the full attribute list.
                int attrIndex = Attributes.IndexOf(attributes[i].Name);
                for (int j = 0; j < features.Count; j++)
                {
                    curArr[j] = features[j].Attributes[attrIndex].Value;
                }
            }

            if (serverSideFid)
            {
                var retColumn = Attributes.PrimaryKey.IAttribute;

                object[][] retValues = null;
                // Returned FIDs are applied in finally, so rows the database accepted before an
                // exception still get their FIDs. Like values, retValues is column-major:
                // retValues[0][i] belongs to features[i], and a null value leaves that feature's
                // FID unchanged.
                try
                {
                    ITable.InsertBulkAndReturn(attributes, values, new[] { retColumn }, out retValues);
                }
                finally
                {
                    if (retValues != null)
                    {
                        var converter = ConverterFactory.GetConverter(typeof(long));
                        for (int i = 0; i < retValues[0].Length; ++i)
                        {
                            var val = converter(retValues[0][i]);
                            if (val != null)
                            {
                                features[i].FID = (long)val;
                            }
                        }
                    }
                }
            }
            else
            {
                // The prepared command is used only on this path. The server-side path ignores
                // insertCmd.
                ITable.InsertBulk(attributes, values, insertCmd);
            }
        }

        /// <summary>
        /// Inserts the <see cref="IEnumerable&lt;Feature&gt;"/>. This function is more performant than individual 
        /// <see cref="InsertFeature(Feature)"/>-commands.
        /// </summary>
        /// <param name="features">The enumerable which is to be inserted.</param>
        /// <param name="readGeometry">The flag if the geometry also should be read</param>
        /// <returns>The <see cref="IList&lt;Feature&gt;"/> with the inserted <see cref="Feature"/>s</returns>
        [NotNull]
        [BlameCallerForException(typeof(ArgumentNullException))]
        [BlameCallerForException(typeof(FeatureClassIsReadOnlyException))]
        public IList<Feature> InsertFeatures([NotNull] IEnumerable<Feature> features, bool readGeometry)
        {
            return InsertFeatures(features, null, readGeometry);
        }

        /// <summary>
        /// Inserts the <see cref="IEnumerable&lt;Feature&gt;"/>. This function is more performant than individual 
        /// <see cref="InsertFeature(Feature)"/>-commands.
        /// </summary>
        /// <param name="features">The enumerable which is to be inserted.</param>
        /// <param name="insertCmd">The prepared insert command. It is the caller's responsibility to ensure
        /// that the passed command is prepared for inserting values into the current table and that the command's 
        /// underlying connection did not change since the time the command was prepared. The passed command
        /// is reusable afterwards.</param>
        /// <param name="readGeometry">The flag if the geometry also should be read</param>
        /// <returns>The <see cref="IList&lt;Feature&gt;"/> with the inserted <see cref="Feature"/>s</returns>
        [NotNull]
        [BlameCallerForException(typeof(ArgumentNullException))]
        [BlameCallerForException(typeof(FeatureClassIsReadOnlyException))]
        public IList<Feature> InsertFeatures([NotNull] IEnumerable<Feature> features, [CanBeNull] IInsertCommand insertCmd, bool readGeometry)
        {
            // Any exception from the bulk insert, including a partial-failure
            // BulkStatementFailedException, propagates before anything is read back.
            InsertFeatures(features, insertCmd);

            Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

            // The features are enumerated a second time and their FIDs are read after the insert.
            // The enumerable must yield the same instances that were just updated.
            foreach (Feature feature in features)
            {
                fids.Add(feature.FID);
            }

            // The result is read from the database by FID set. Duplicate FIDs collapse to one
            // feature, and features canceled before insert are included only if their FID matches
            // a stored row.
            FeatureList featureList = GetFeatures(readGeometry, fids);

            return featureList;
        }

        /// <summary>
        /// Commits the <see cref="Feature"/> to the database.
        /// </summary>
        /// <param name="feature">The feature to commit. The result instance is again the same but all the members are updated that
        /// all values is up to date.</param>
        public bool UpdateFeature([NotNull] ref Feature feature)
        {
            return UpdateFeature(ref feature, true);
        }

        /// <summary>
        /// Commits the <see cref="Feature"/> to the database.
        /// </summary>
        /// <param name="feature">The feature to commit.</param>
        /// <param name="readGeometryAfterUpdate">The flag if the geometry also should be read</param>
        public bool UpdateFeature([NotNull] ref Feature feature, bool readGeometryAfterUpdate)
        {
            return UpdateFeature(ref feature, readGeometryAfterUpdate, true);
        }

        /// <summary>
        /// Commits the <see cref="Feature"/> to the database.
        /// </summary>
        /// <param name="feature">The feature to commit. The result instance is again the same but all the members are updated that
        /// all values is up to date.</param>
        /// <param name="readGeometryAfterUpdate">The flag if the geometry also should be read</param>
        /// <param name="updateGeometry">The flag if the geometry also is updated and saved</param>
        public bool UpdateFeature([NotNull] ref Feature feature, bool readGeometryAfterUpdate, bool updateGeometry)
        {
            return UpdateFeature(ref feature, readGeometryAfterUpdate, updateGeometry, true);
        }

        /// <summary>
        /// Commits the <see cref="Feature"/> to the database.
        /// </summary>
        /// <param name="feature">The feature to commit. The result instance is again the same but all the members are updated that
        /// all values is up to date.</param>
        /// <param name="readGeometryAfterUpdate">The flag if the geometry also should be read</param>
        /// <param name="updateGeometry">The flag if the geometry also is updated and saved</param>
        /// <param name="readFeatureAfterUpdate">The flag if the feature should be updated again from the database.</param>
        public bool UpdateFeature([NotNull] ref Feature feature, bool readGeometryAfterUpdate, bool updateGeometry, bool readFeatureAfterUpdate)
        {

            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            // An update needs only Select and Update privileges.
            VerifyDatabaseOperationsAllowed(PrivilegeType.Select, PrivilegeType.Update);

            // A feature whose job operation is Deleted is rejected, the same as on insert.
            if (feature.JobInfo.GetOperation() == Data.Feature.JobFeatureInfo.JobInfoOperation.Deleted)
            {
                throw new FeatureJobDeletedException(feature);
            }

            Guid operationGuid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    operationGuid = Guid.NewGuid();
                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, operationGuid, string.Format("FC Update Features of {0}", Name));
                    if (PerformanceStrings.LogStackTrace)
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }
                Row row = feature;
                FeatureCancelEventArgs e = new FeatureCancelEventArgs(feature, false, false, false);
                using (Transaction tr = Connection.BeginTransaction())
                {
                    // Events and rules run inside the transaction, so a cancel leaves the update
                    // uncommitted.
                    OnUpdating(e);
                    if (!e.Cancel)
                    {
                        OnFRuleBeforeUpdate(new[] { e });
                        // When UpdateRow returns false, control falls through to the canceled
                        // event without a commit.
                        if (!e.Cancel && UpdateRow(row, updateGeometry))
                        {
                            if (readFeatureAfterUpdate)
                            {
                                // The re-read replaces the caller's reference with the stored
                                // state.
                                feature = GetFeature(feature.FID, readGeometryAfterUpdate, false);
                            }

                            FeatureEventArgs args = new FeatureEventArgs(feature, e.DataDictionary, false, false);

                            OnUpdated(args);
                            OnFRuleAfterUpdate(new[] { args });

                            // The commit comes after OnUpdated and the after-update rules. An
                            // exception from either leaves the update uncommitted.
                            tr.Commit();
                            return true;
                        }
                    }
                }
                OnUpdatingCanceled(new FeatureEventArgs(feature, e.DataDictionary, false, false));
                return false;
            }
            finally
            {
                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, operationGuid);
            }
        }

    }
} // namespace Autodesk.Map.IM.Data
