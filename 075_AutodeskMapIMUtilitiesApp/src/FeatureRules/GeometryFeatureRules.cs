using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using log4net;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Utilities.App.FeatureRules;

/// <summary>
/// All utilities geometry data store rules.
/// </summary>
public class GeometryFeatureRules : FeatureRulePlugIn
{
    /// <summary>
    /// Every rule definition in this class is registered with this version string.
    /// </summary>
    private const string VERSION = "8.00.10";

    // The group keys
    private const string GROUP_DELETE_ATTRIBUTE = "DeleteAttribute";
    /// <summary>
    /// Label rules form their own group, separate from the attribute deletion group, so marks in
    /// the DeleteAttribute context do not affect them.
    /// </summary>
    private const string GROUP_UPDATE_ATTRIBUTE_LABEL = "UpdateAttributeLabel";

    #region Class methods

    /// <summary>
    /// Gets an instance of this feature rule plug-in.
    /// </summary>
    /// <param name="connection">The map connection.</param>
    /// <returns>An instance of this class.</returns>
    internal static GeometryFeatureRules GetInstance(TBConnection connection)
    {
        return connection.GetFeatureRulePlugIn<GeometryFeatureRules>();
    }

    /// <summary>
    /// Creates a context in which the feature rules of a utilities geometry table do not
    /// delete the corresponding row of the attribute table of the specified features. The
    /// parameters passed to the rule method are ignored within that context.
    /// </summary>
    /// <param name="fids">Feature ID of features in a utilities geometry table for which the
    /// attribute record shall not be deleted.</param>
    /// <returns>An object representing that context.</returns>
    [DelegationMethod]
    internal IDisposable DontDeleteAttributeFeatureFor(params long[] fids)
    {
        // The cast selects the IEnumerable overload. Without it this call would bind back to the
        // params overload.
        return this.DontDeleteAttributeFeatureFor((IEnumerable<long>)fids);
    }
    
    /// <summary>
    /// Creates a context in which the feature rules of a utilities geometry table do not
    /// delete the corresponding row of the attribute table of the specified features. The
    /// parameters passed to the rule method are ignored within that context.
    /// </summary>
    /// <param name="fids">Feature ID of features in a utilities geometry table for which the
    /// attribute record shall not be deleted.</param>
    /// <returns>An object representing that context.</returns>
    internal IDisposable DontDeleteAttributeFeatureFor(IEnumerable<long> fids)
    {
        // This uses the same group key as the delete and update rules, so the marks are visible to
        // them while the returned context is alive. The caller owns the context and ends the marks
        // by disposing it.
        RecursionContext context = this.GetRecursionContext(GROUP_DELETE_ATTRIBUTE);
        object value = true;
        foreach (long fid in fids)
        {
            // One boxed true is shared by all entries. Duplicate FIDs simply overwrite the same
            // mark.
            context.SetValue(fid, value);
        }

        return context;
    }

    #endregion Class methods

    #region DeleteAttribute

    /// <summary>
    /// Updates utility attributes if a geometry has been deleted. 
    /// Answers the question: What attributes were deleted?
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        BeforeDeleteFeatureRuleDef(
        75, "DeleteAttribute_BD", "GeometryFeatureRule_DeleteAttribute_BD",
        VERSION, Group = GROUP_DELETE_ATTRIBUTE),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void DeleteAttribute_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
    {
        // Map each affected feature class to its multiple FID.
        MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> byFeatureClass =
            new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
            EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
            ContainerManipulators.HashSetManipulator<long>.Instance,
            EqualityComparers.Int64EqualityComparer.Instance);

        // Map each relevant Fid to its event.
        HashMap<long, FidCancelEventArgs> byFids = new HashMap<long, FidCancelEventArgs>(
            EqualityComparers.Int64EqualityComparer.Instance);

        // The link is read in the before rule because the geometry row is gone, or its FID_ATTR
        // already changed, by the time the after rule runs. The before rule has priority 75 and
        // the after rule 135.
        using (RecursionContext context = this.GetRecursionContext(GROUP_DELETE_ATTRIBUTE))
        {
            foreach (FidCancelEventArgs eventArg in eventArgs)
            {
                FeatureClass featureClass = eventArg.FeatureClass;
                // A feature class already recorded in this batch passes straight through, so its
                // schema is tested only on first sight. A class is skipped when it is an attribute
                // table itself or lacks either of the link columns F_CLASS_ID_ATTR and FID_ATTR,
                // because it cannot point at an attribute record.
                if (!byFeatureClass.ContainsKey(featureClass) &&
                    (featureClass.IsAttributeTable
                    || !featureClass.Attributes.Contains("F_CLASS_ID_ATTR")
                    || !featureClass.Attributes.Contains("FID_ATTR")))
                {
                    continue;
                }

                long fid = eventArg.FID;
                // Only FIDs marked true through DontDeleteAttributeFeatureFor are skipped here.
                // The context comes from the same group key, so marks set by a caller for this
                // rule group are visible. A skipped FID gets no dictionary entry, so the after
                // rule leaves its attribute record alone.
                bool doNotDeleteAttributeFeature = context.GetValue<bool>(fid);
                if (doNotDeleteAttributeFeature)
                {
                    continue;
                }

                byFeatureClass.PutValue(featureClass, fid);
                byFids.Put(fid, eventArg);
            }
        }

        // Do all the SQL work for each affected FeatureClass.
        foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in byFeatureClass)
        {
            FeatureClass featureClass = pair.Key;
            ITable schemaInfo = featureClass.Connection.GetSchemaInfo().GetTable(
                featureClass.Name);

            // Build the conditions.
            foreach (KeyValuePair<string, IList<DataParameter>> conditionPair in
                base.Connection.BuildMultipleInConditionsEnumerable(
                pair.Value, featureClass.Attributes.PrimaryKey))
            {
                // Issue the query
                IEnumerable<object[]> rows = schemaInfo.Select(
                    new KeyValuePair<IAttribute, Type>[] {
                            new KeyValuePair<IAttribute, Type>(
                                schemaInfo.GetAttribute(featureClass.Attributes.PrimaryKey.Name),
                                typeof(long)),
                            new KeyValuePair<IAttribute, Type>(
                                schemaInfo.GetAttribute("F_CLASS_ID_ATTR"),typeof(long)),
                            new KeyValuePair<IAttribute, Type>(
                                schemaInfo.GetAttribute("FID_ATTR"),typeof(long))},
                    conditionPair.Key, conditionPair.Value);

                // Find the FIDs of the points of the relevant features,
                // that point to an existing feature.
                foreach (object[] valueArray in rows)
                {
                    // A row with a null link column refers to no attribute record. It stores
                    // nothing, so the after rule finds no FCAttr entry and skips it.
                    if (valueArray[1] == null || valueArray[2] == null)
                    {
                        continue;
                    }
                    
                    long fid = (long)valueArray[0];
                    long featureClassId = (long)valueArray[1];
                    FeatureClass attrFeatureClass = base.Connection.FeatureClasses[featureClassId];
                    // The stored class ID may name no feature class on this connection. Such a row
                    // is skipped rather than recorded with a null class.
                    if (attrFeatureClass == null)
                    {
                        continue;
                    }

                    // Put the data where we find them
                    long attrFid = (long)valueArray[2];
                    // byFids is keyed by FID alone. The query only returns primary keys taken from
                    // byFeatureClass, and each of those was put into byFids at the same time, so
                    // the lookup finds an entry.
                    FidCancelEventArgs laterEventArgs = byFids[fid];
                    IDictionary laterDict = this.GetDict(laterEventArgs);
                    // FidAttr and FCAttr are always written together. The after rule tests only
                    // FCAttr and then casts FidAttr without a null check, so both must stay set as
                    // a pair.
                    laterDict[DictEntries.FidAttr] = attrFid;
                    laterDict[DictEntries.FCAttr] = attrFeatureClass;
                }
            }
        }
    }

    /// <summary>
    /// Updates utility attributes if a geometry has been deleted. 
    /// Answers the question: What attributes are not needed anymore?
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        AfterDeleteFeatureRuleDef(
        135, "DeleteAttribute_AD", "GeometryFeatureRule_DeleteAttribute_AD",
        VERSION, Group = GROUP_DELETE_ATTRIBUTE),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void DeleteAttribute_AD(FidEventArgs[] eventArgs, params string[] parameters)
    {
        // Map each utility feature class to its multiple FID.
        MultiHashMap<UtilityFeatureClass, long, List<long>> byUtilityFeatureClass =
            new MultiHashMap<UtilityFeatureClass, long, List<long>>(
            ContainerManipulators.CollectingListManipulator<long>.Instance);

        foreach (FidEventArgs eventArg in eventArgs)
        {
            FeatureClass featureClass = eventArg.FeatureClass;
            // Attribute tables are not geometry tables, so they carry no link to follow.
            if (featureClass.IsAttributeTable)
            {
                continue;
            }

            IDictionary dictionary = this.GetDict(eventArg);
            object value = dictionary[DictEntries.FCAttr];
            // No entry means the before rule skipped this feature: it had no link, it was marked
            // to keep its attribute, or its class was filtered out.
            if (value == null)
            {
                continue;
            }

            // If the FC was stored we know that the FID was too.
            FeatureClass attrFeatureClass = (FeatureClass)value;
            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(
                attrFeatureClass);
            // The stored attribute class may not belong to a utility. In that case there is no
            // paired geometry table to test references against.
            if (utilityFeatureClass == null)
            {
                continue;
            }

            // The cast to long is valid because FidAttr is always stored alongside FCAttr.
            long attrFid = (long)dictionary[DictEntries.FidAttr];
            byUtilityFeatureClass.PutValue(utilityFeatureClass, attrFid);
        }

        // Do all the SQL work
        this.DeleteUnneededAttributeFeatures(byUtilityFeatureClass);
    }

    #endregion

    #region DeleteAttribute Update

    /// <summary>
    /// Updates utility attributes if a geometry has been updated. 
    /// Answers the question: What attributes were deleted?
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        BeforeInsertUpdateFeatureRuleDef(
        75, "DeleteAttribute_BU", 
        "GeometryFeatureRule_DeleteAttribute_BU", 
        RuleTriggerEvent.BeforeUpdate, VERSION, Column = "FID_ATTR", Group = GROUP_DELETE_ATTRIBUTE),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void DeleteAttribute_BU(
        FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
        // Map each affected feature class to its multiple FID.
        MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> byFeatureClass =
            new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
            EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
            ContainerManipulators.HashSetManipulator<long>.Instance,
            EqualityComparers.Int64EqualityComparer.Instance);

        // Map each relevant Fid to its event.
        HashMap<long, FeatureCancelEventArgs> byFids = new HashMap<long, FeatureCancelEventArgs>(
            EqualityComparers.Int64EqualityComparer.Instance);

        // This is the update counterpart of DeleteAttribute_BD. It fires only when FID_ATTR
        // changes, and it records the link value held before the update, so the after rule can
        // check whether the old attribute record is still referenced.
        using (RecursionContext context = this.GetRecursionContext(GROUP_DELETE_ATTRIBUTE))
        {
            foreach (FeatureCancelEventArgs eventArg in eventArgs)
            {
                FeatureClass featureClass = eventArg.Feature.FeatureClass;
                if (!byFeatureClass.ContainsKey(featureClass) &&
                    (featureClass.IsAttributeTable
                    || !featureClass.Attributes.Contains("F_CLASS_ID_ATTR")
                    || !featureClass.Attributes.Contains("FID_ATTR")))
                {
                    continue;
                }

                long fid = eventArg.Feature.FID;
                bool doNotDeleteAttributeFeature = context.GetValue<bool>(fid);
                if (doNotDeleteAttributeFeature)
                {
                    continue;
                }

                byFeatureClass.PutValue(featureClass, fid);
                byFids.Put(fid, eventArg);
            }
        }

        // Do all the SQL work for each affected FeatureClass.
        foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in byFeatureClass)
        {
            FeatureClass featureClass = pair.Key;
            ITable schemaInfo = featureClass.Connection.GetSchemaInfo().GetTable(
                featureClass.Name);

            // Build the conditions.
            foreach (KeyValuePair<string, IList<DataParameter>> conditionPair in
                base.Connection.BuildMultipleInConditionsEnumerable(
                pair.Value, featureClass.Attributes.PrimaryKey))
            {
                // Issue the query
                IEnumerable<object[]> rows = schemaInfo.Select(
                    new KeyValuePair<IAttribute, Type>[] {
                            new KeyValuePair<IAttribute, Type>(
                                schemaInfo.GetAttribute(featureClass.Attributes.PrimaryKey.Name),
                                typeof(long)),
                            new KeyValuePair<IAttribute, Type>(
                                schemaInfo.GetAttribute("F_CLASS_ID_ATTR"),typeof(long)),
                            new KeyValuePair<IAttribute, Type>(
                                schemaInfo.GetAttribute("FID_ATTR"),typeof(long))},
                    conditionPair.Key, conditionPair.Value);

                // Find the FIDs of the points of the relevant features,
                // that point to an existing feature.
                foreach (object[] valueArray in rows)
                {
                    // A null link before the update means there was no previous attribute record
                    // to orphan.
                    if (valueArray[1] == null || valueArray[2] == null)
                    {
                        continue;
                    }
                    
                    long fid = (long)valueArray[0];
                    long featureClassId = (long)valueArray[1];
                    FeatureClass attrFeatureClass = base.Connection.FeatureClasses[featureClassId];
                    if (attrFeatureClass == null)
                    {
                        continue;
                    }

                    // Put the data where we find them
                    long attrFid = (long)valueArray[2];
                    // The lookup always succeeds, because every primary key queried was put into
                    // byFids together with its event.
                    FeatureCancelEventArgs laterEventArgs = byFids[fid];
                    IDictionary laterDict = this.GetDict(laterEventArgs);
                    laterDict[DictEntries.FidAttr] = attrFid;
                    laterDict[DictEntries.FCAttr] = attrFeatureClass;
                }
            }
        }
    }

    /// <summary>
    /// Updates utility attributes if a geometry has been updated. 
    /// Answers the question: What attributes are not needed anymore?
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        AfterInsertUpdateFeatureRuleDef(
        135, "DeleteAttribute_AU", "GeometryFeatureRule_DeleteAttribute_AU",
        RuleTriggerEvent.AfterUpdate, VERSION, Group = GROUP_DELETE_ATTRIBUTE),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void DeleteAttribute_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
        // Map each utility feature class to its multiple FID.
        MultiHashMap<UtilityFeatureClass, long, List<long>> byUtilityFeatureClass =
            new MultiHashMap<UtilityFeatureClass, long, List<long>>(
            ContainerManipulators.CollectingListManipulator<long>.Instance);

        foreach (FeatureEventArgs eventArg in eventArgs)
        {
            FeatureClass featureClass = eventArg.FeatureClass;
            // Attribute tables carry no link to an attribute record.
            if (featureClass.IsAttributeTable)
            {
                continue;
            }

            IDictionary dictionary = this.GetDict(eventArg);
            object value = dictionary[DictEntries.FCAttr];
            // A missing entry means the before-update rule recorded no previous link for this
            // feature.
            if (value == null)
            {
                continue;
            }

            // If the FC was stored we know that the FID was too.
            FeatureClass attrFeatureClass = (FeatureClass)value;
            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(
                attrFeatureClass);
            // Without a utility there is no geometry table to test references against.
            if (utilityFeatureClass == null)
            {
                continue;
            }

            long attrFid = (long)dictionary[DictEntries.FidAttr];
            byUtilityFeatureClass.PutValue(utilityFeatureClass, attrFid);
        }

        // Do all the SQL work
        this.DeleteUnneededAttributeFeatures(byUtilityFeatureClass);
    }

    /// <summary>
    /// Deletes all attribute features given.
    /// </summary>
    /// <param name="utilityAttributeFeatures">Maps the utility feature class to FIDs of its attribute
    /// features which should be deleted if they are not needed anymore.</param>
    private void DeleteUnneededAttributeFeatures(
        IDictionary<UtilityFeatureClass, ICollection<long>> utilityAttributeFeatures)
    {
        // Get all the attribute feature that are not used anymore.
        List<KeyValuePair<FeatureClass, List<long>>> byFc
            = new List<KeyValuePair<FeatureClass, List<long>>>();
        List<long> attrFids = new List<long>();
        foreach (KeyValuePair<UtilityFeatureClass, ICollection<long>> pair in utilityAttributeFeatures)
        {
            UtilityFeatureClass utilityFeatureClass = pair.Key;

            // Create a list of attribute features to be deleted.
            List<long> attrFeaturesToBeDeleted = new List<long>();

            // The SQL builder is taken per utility connection, so quoting of names and parameters
            // follows that connection's provider.
            ISqlBuilder builder = Factory.GetInstance(utilityFeatureClass.Connection).CreateSqlBuilder(
                utilityFeatureClass.Connection);

            StringBuilder query = new StringBuilder();
            query.Append("select ");
            ITable attrSchemaInfo = utilityFeatureClass.Connection.GetSchemaInfo().GetTable(
                utilityFeatureClass.AttrFeatureClass.Name);
            IAttribute attrIdAttribute = attrSchemaInfo.GetAttribute("FID");
            builder.AppendAttributeName(query, attrIdAttribute);
            query.Append(" from ");
            builder.AppendTableName(query, attrSchemaInfo);
            // The {0} placeholder is filled later with an IN condition on the attribute FID. The
            // alias f ties the outer attribute row to the correlated subquery. With two candidates
            // the text reads roughly: select FID from ATTR f where f.FID in (:id0, :id1) and not
            // exists (select FID_ATTR from GEOM where FID_ATTR = f.FID). Only attribute records
            // that no geometry row references any more come back.
            query.Append(" f where f.{0} and not exists (select ");
            ITable geomSchemaInfo = utilityFeatureClass.Connection.GetSchemaInfo().GetTable(
                utilityFeatureClass.GeomFeatureClass.Name);
            IAttribute fidAttrAttribute = geomSchemaInfo.GetAttribute("FID_ATTR");
            builder.AppendAttributeName(query, fidAttrAttribute);
            query.Append(" from ");
            builder.AppendTableName(query, geomSchemaInfo);
            query.Append(" where ");
            builder.AppendAttributeName(query, fidAttrAttribute);
            query.Append(" = f.");
            builder.AppendAttributeName(query, attrIdAttribute);
            query.Append(')');
            string queryString = query.ToString();

            // Build the conditions.
            foreach (KeyValuePair<string, IList<DataParameter>> conditionPair in
                builder.BuildMultipleInConditionsEnumerable(
                attrIdAttribute, pair.Value, "id"))
            {
                // Create the command.
                using (Command command = new Command(
                    string.Format(queryString,conditionPair.Key), 
                    utilityFeatureClass.Connection))
                {
                    // Setup the parameters.
                    command.Parameters.AddRange(conditionPair.Value);

                    // Execute the query.
                    using (DataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long fid = reader.GetInt64(0);
                            attrFeaturesToBeDeleted.Add(fid);
                        }
                    }
                }
            }

            // If still used, add to the process.
            if (attrFeaturesToBeDeleted.Count != 0)
            {
                // Only classes with at least one unreferenced record are queued, so DeleteFeatures
                // is never called with an empty list.
                byFc.Add(new KeyValuePair<FeatureClass, List<long>>(
                    utilityFeatureClass.AttrFeatureClass,
                    attrFeaturesToBeDeleted));
            }
        }

        // Delete all the attribute features in a batch command.
        foreach (KeyValuePair<FeatureClass, List<long>> pair in byFc)
        {
            // Deletion happens before the label pass. The deleted FIDs are collected so that pass
            // does not try to fetch features that no longer exist.
            pair.Key.DeleteFeatures(pair.Value);
            attrFids.AddRange(pair.Value);
        }

        // Tell the utility features to update labels.
        foreach (KeyValuePair<UtilityFeatureClass, ICollection<long>> pair in
            utilityAttributeFeatures)
        {
            // Get the geometry features that are invalid now.
            List<Feature> invalidUtilityGeomFeatures = new List<Feature>();
            foreach (long attrFid in pair.Value)
            {
                // Was just deleted by us?
                if (attrFids.Contains(attrFid))
                {
                    continue;
                }

                // Fire the update.
                Feature feature = pair.Key.AttrFeatureClass.GetFeature(attrFid);
                // The record may already be gone through some other path, so a null result is
                // skipped.
                if (feature != null)
                {
                    invalidUtilityGeomFeatures.Add(feature);
                }
            }
            
            // The call passes false for geometry, so only attribute-side updates such as labels
            // are triggered. It runs for every utility class, even when the list is empty.
            pair.Key.AttrFeatureClass.UpdateFeatures(
                invalidUtilityGeomFeatures, /*Geometry*/false);
        }
    }

    #endregion

    #region UpdateAttributeLabel Update

    /// <summary>
    /// Tells utility features to update their labels if a geometry has been updated.
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        BeforeInsertUpdateFeatureRuleDef(
        75, "UpdateAttributeLabel_BU",
        "GeometryFeatureRule_UpdateAttributeLabel_BU",
        RuleTriggerEvent.BeforeUpdate, VERSION, Column = "GEOM",
        Group = GROUP_UPDATE_ATTRIBUTE_LABEL),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void UpdateAttributeLabel_BU(
        FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
        foreach (FeatureCancelEventArgs eventArg in eventArgs)
        {
            Feature feature = eventArg.Feature;
            FeatureClass featureClass = feature.FeatureClass;
            // Only geometry of a utility is followed up. Other simple or utility classes add
            // nothing.
            if (this.Connection.Utilities.GetUtility(featureClass) == null)
            {
                continue;
            }

            // Store the updated geometry feature.
            this.PutCollection(
                eventArg, DictEntries.GeomModifiedFeature, new FeatureList(feature));
        }
    }

    /// <summary>
    /// Updates the labels of the utility features whose geometry has been updated.
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        AfterInsertUpdateFeatureRuleDef(
      190, "UpdateAttributeLabel_AU",
      "GeometryFeatureRule_UpdateAttributeLabel_AU",
      RuleTriggerEvent.AfterUpdate, VERSION, Group = GROUP_UPDATE_ATTRIBUTE_LABEL),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void UpdateAttributeLabel_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
        foreach (FeatureEventArgs eventArg in eventArgs)
        {
            Feature feature = eventArg.Feature;
            FeatureClass featureClass = feature.FeatureClass;

            // Get the utility features of the geometry features stored in a previous rule.
            UtilityFeature[] utilityFeatures = this.GetGeomModifiedUtilityFeatures(eventArg);
            
            // GetGeomModifiedUtilityFeatures returns an empty array when the before rule stored
            // nothing, and UpdateUtilityLabels then returns at once.
            this.UpdateUtilityLabels(utilityFeatures);
        }
    }

    #endregion

    #region UpdateAttributeLabel Delete

    /// <summary>
    /// Tells utility features to update their labels if a geometry has been deleted.
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        BeforeDeleteFeatureRuleDef(
        75, "UpdateAttributeLabel_BD",
        "GeometryFeatureRule_UpdateAttributeLabel_BD",
        VERSION, Group = GROUP_UPDATE_ATTRIBUTE_LABEL),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void UpdateAttributeLabel_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
    {
        // Map each affected feature class to its multiple FID.
        MultiHashMap<FeatureClass, long, BTreeSet<long>> byFeatureClass =
            MultiHashMap<FeatureClass, long, BTreeSet<long>>.Create<FidCancelEventArgs>(
            new ContainerManipulators.BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance),
            eventArgs,
            delegate (FidCancelEventArgs e) { return e.FeatureClass; },
            delegate (FidCancelEventArgs e) { return e.FID; });

        // Map each Fid to its event.
        HashMap<long, FidCancelEventArgs> byFid = HashMap<long, FidCancelEventArgs>.Create(
            eventArgs,
            delegate (FidCancelEventArgs e) { return e.FID; },
            delegate (FidCancelEventArgs e) { return e; });

        foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in byFeatureClass)
        {
            FeatureClass featureClass = pair.Key;
            // Classes that belong to no utility are ignored, so their events never get a
            // GeomModifiedFeature entry.
            if (this.Connection.Utilities.GetUtility(featureClass) == null)
            {
                continue;
            }

            // The features are read in the before rule because their rows and link values are
            // unavailable after the delete. The before rule has priority 75 and the after rule
            // 190.
            foreach (Feature feature in featureClass.GetFeatures(true, pair.Value))
            {
                // Check for a relation.
                if (feature.Attributes.IsDBNull("FID_ATTR") ||
                    feature.Attributes.IsDBNull("F_CLASS_ID_ATTR"))
                {
                    continue;
                }
                
                FidCancelEventArgs eventArg = byFid[feature.FID];
                this.PutCollection(
                    eventArg, DictEntries.GeomModifiedFeature, new FeatureList(feature));
            }
        }
    }

    /// <summary>
    /// Updates the labels of the utility features whose geometry has been deleted.
    /// </summary>
    /// <param name="eventArgs">The information of the event that has been performed.</param>
    /// <param name="parameters">The parameters of the rule.</param>
    [
        AfterDeleteFeatureRuleDef(
      190, "UpdateAttributeLabel_AD",
      "GeometryFeatureRule_UpdateAttributeLabel_AD",
      VERSION, Group = GROUP_UPDATE_ATTRIBUTE_LABEL),
        RuleFeatureClassType(FeatureClassType.Point),
        RuleFeatureClassType(FeatureClassType.LineString)]
    private void UpdateAttributeLabel_AD(FidEventArgs[] eventArgs, params string[] parameters)
    {
        foreach (FidEventArgs eventArg in eventArgs)
        {
            long fid = eventArg.FID;
            FeatureClass featureClass = eventArg.FeatureClass;

            UtilityFeature[] utilityFeatures = this.GetGeomModifiedUtilityFeatures(
                eventArg);
            // The utility features are built from the feature copies captured before the delete,
            // not from the database.
            this.UpdateUtilityLabels(utilityFeatures);
        }
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Returns the dictionary associated with the given container.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <returns>The dictionary.</returns>
    private IDictionary GetDict(IDataContainer container)
    {
        // The dictionary is created lazily and stored against the container, so a before rule and
        // its after rule share the same entries for one event.
        IDictionary dictionary = this.GetValue(container) as IDictionary;
        if (dictionary == null)
        {
            dictionary = new Hashtable();
            this.SetValue(container, dictionary);
        }

        return dictionary;
    }
    
    /// <summary>
    /// Puts a collection into the container dictionary.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="key">The key.</param>
    /// <param name="collection">The collection.</param>
    private void PutCollection(IDataContainer container, object key, ICollection collection)
    {
        IDictionary dictionary = this.GetDict(container);
        // A null collection is stored as an empty array, so readers always find a collection under
        // the key.
        dictionary[key] = collection ?? new object[0];
    }
    
    /// <summary>
    /// Gets the utility features of the geometry features that have been modified, from the
    /// container dictionary.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <returns>The utility features.</returns>
    private UtilityFeature[] GetGeomModifiedUtilityFeatures(IDataContainer container)
    {
        IDictionary dictionary = this.GetDict(container);
        object value = dictionary[DictEntries.GeomModifiedFeature];
        // Any value that is not a FeatureList yields an empty result rather than an exception.
        if (value != null && value is FeatureList)
        {
            FeatureList features = value as FeatureList;
            ArrayList featureList = new ArrayList(features.Count);
            int geomFeatureClassIdIndex = -1;
            int geomFidIndex = -1;
            // Column positions are taken from the first feature and reused for all of them, which
            // requires every feature in the list to share that attribute layout. An empty list
            // never reaches the indexers in the loop.
            if (features.Count > 0)
            {
                geomFeatureClassIdIndex = features[0].Attributes.IndexOf(
                    "F_CLASS_ID_ATTR");
                geomFidIndex = features[0].Attributes.IndexOf(
                    "FID_ATTR");
            }

            foreach (Feature modifiedFeature in features)
            {
                // No relation to a utility.
                Attribute geomFeatureClassIdAttribute = modifiedFeature.Attributes[
                    geomFeatureClassIdIndex];
                Attribute geomFidAttribute = modifiedFeature.Attributes[
                    geomFidIndex];
                // A null in either link column means the geometry is not tied to a utility
                // attribute record.
                if (geomFeatureClassIdAttribute.IsDBNull || geomFidAttribute.IsDBNull)
                {
                    continue;
                }

                // Get the utility.
                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(
                    this.Connection, geomFeatureClassIdAttribute.ValueLong);
                // The class ID may not resolve to a utility class on this connection.
                if (utilityFeatureClass == null)
                {
                    continue;
                }

                featureList.Add(utilityFeatureClass.GetUtilityFeature(modifiedFeature));
            }

            return featureList.ToArray(typeof(UtilityFeature)) as UtilityFeature[];
        }

        return new UtilityFeature[0];
    }

    /// <summary>
    /// Updates the labels of the given utility features.
    /// </summary>
    /// <param name="utilityFeatures">The utility features.</param>
    private void UpdateUtilityLabels(UtilityFeature[] utilityFeatures)
    {
        // With nothing to update, the grouping and the label calls are skipped.
        if (utilityFeatures.Length == 0)
        {
            return;
        }

        // Map each attribute feature class to its multiple IDs. Leave out utility features
        // without an attribute feature.
        MultiHashMap<FeatureClass, long, List<long>> byFeatureClass =
            new MultiHashMap<FeatureClass, long, List<long>>(
            EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
            ContainerManipulators.CollectingListManipulator<long>.Instance);
        foreach (UtilityFeature utilityFeature in utilityFeatures)
        {
            // A utility feature without an attribute feature has no label to refresh.
            if (utilityFeature.AttrFeature == null)
            {
                continue;
            }

            byFeatureClass.Add(
                utilityFeature.UtilityFeatureClass.AttrFeatureClass,
                utilityFeature.AttrFeature.FID);
        }

        // Trigger label update
        foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in byFeatureClass)
        {
            // A failed SQL statement for one label class is logged so that the remaining classes
            // still get their labels updated. Other exception types propagate to the caller.
            try
            {
                pair.Key.UpdateLabels(pair.Value);
            }
            catch (InvalidSqlStatementException e)
            {
                ILog log = LogManager.GetLogger(this.GetType());
                log.Error(
                    string.Format("Unable to update all labels of this label feature class '{0}'.",
                        pair.Key.Name), 
                    e);
            }
        }
    }

    /// <summary>
    /// Gets the online trace plug-in, which is the only plug-in that can write utility features.
    /// </summary>
    /// <returns>The plugin.</returns>
    private LogicalTopologyRules GetOnlineModePlugin()
    {
        FeatureRulePlugIn plugIn;
        // Returns null when no LogicalTopologyRules plug-in is registered with the rule engine.
        return this.RuleEngine.TryGetFeatureRulePlugin(typeof(LogicalTopologyRules), out plugIn)
            ? (LogicalTopologyRules)plugIn : null;
    }

    #endregion Helper methods

    /// <summary>
    /// Dictionary entry names.
    /// </summary>
    private enum DictEntries
    {
        /// <summary>
        /// The FidAttr data.
        /// </summary>
        FidAttr,

        /// <summary>
        /// The FCAttr data.
        /// </summary>
        FCAttr,
        
        /// <summary>
        /// The geometry feature that was modified.
        /// </summary>
        GeomModifiedFeature
    }
}
