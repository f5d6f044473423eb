/*
 * Supplies the choice list and display text for a grid combobox bound to a feature attribute that
 * refers to other data through relations. GetChoices looks up the attribute's relations and picks
 * a source: the entries of a domain, the rows of one or more parent feature classes, or the rows
 * of a plain table. Each source builds key/text pairs, sorts them by text and stores them in a
 * KeyValueCache kept in the connection's UserTags, using a separate key per source. For parent
 * feature classes, the descriptor subscribes to insert, update and delete events that edit the
 * cached lists, and it forwards updates through RelationUpdated. Job selection, deletion and
 * rollback drop the whole cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using log4net;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Array = System.Array;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    [DebuggerDisplay("{_baseAttribute.Name,nq}")]
    public class RelationAttributePropertyDescriptor : AttributePropertyDescriptor, IDynamicChoice
    {
        /// <summary>
        /// Tag name of this class's cache on each connection. All three sources share this one
        /// cache and are told apart by their keys.
        /// </summary>
        private const string RELATION_KEYVALUECACHE = "RelationKeyValueCache";
        private static readonly ILog Log = LogManager.GetLogger(typeof(RelationAttributePropertyDescriptor));

        
        public RelationAttributePropertyDescriptor(Attribute attribute)
            : base(attribute)
        {
            AttributeArray = new System.Attribute[] { new DynamicPropertyColumnAttribute(typeof(TBComboBoxColumn), null, null)
            {
                // Setting Caption after creating of DynamicPropertyColumnAttribute because this ctor does not except the value
                // but uses it as special column caption. With setting caption to null(string.Empty) column caption will be taken from
                // Attribute caption in annotation
                Caption = attribute.Caption
            }};
        }

        #region IDynamicChoice Members

        /// <summary>
        /// Non-feature items and attributes without relations get an empty list. With exactly one
        /// relation, the source is chosen by what the relation points to. With several relations,
        /// the rows of all related parent feature classes are merged.
        /// </summary>
        public IList<KeyValuePair<object, string>> GetChoices(DynamicPropertyItem dynamicPropertyItem)
        {
            FeaturePropertyItem o = dynamicPropertyItem as FeaturePropertyItem;

            if (o == null)
            {
                return new List<KeyValuePair<object, string>>(0);
            }

            FeatureClass featureClass = o.Feature.FeatureClass;
            // Relations are looked up by the child class name and this descriptor's name.
            var relations = featureClass.Connection.Relations[featureClass.Name, Name];

            List<KeyValuePair<object, string>> choices;

            if (relations.Count == 0)
            {
                return new List<KeyValuePair<object, string>>(0);
            }

            if (relations.Count == 1)
            {
                var relation = relations[0];
                if (relation.ParentDomain != null) //relation to an TBD through a basic attribute
                {
                    choices = GetTBDValues(relation);
                }
                else if (relation.ParentFeatureClass != null)
                {
                    choices = GetRelationValues(featureClass);
                }
                else //relation is defined by the GEOGRAPHIC_ATTRIBUTE table
                {
                    choices = GetTableValues(featureClass);
                }
            }
            else
            {
                // GetRelationValues(FeatureClass) returns null when it found no values, so a
                // caller can receive null here.
                choices = GetRelationValues(featureClass);
            }

            return choices;
        }

        #endregion //IDynamicChoice Members

        #region formated values

        /// <summary>
        /// Maps a stored key to its display text by scanning the current choices; null, DBNull and
        /// the Int64.MinValue placeholder all give null. Matching uses object Equals, so the
        /// component must be boxed as the same type as the keys, e.g. Int64 for feature class and
        /// table keys.
        /// </summary>
        public object GetFormattedValue(object component, DynamicPropertyItem dynamicPropertyItem)
        {
            if (component == null || component == DBNull.Value)
            {
                return null;
            }

            if (Int64.MinValue.Equals(component))
            {
                return null;
            }

            // GetChoices runs on every call and answers from the cache once the list has been
            // loaded.
            var displayValues = GetChoices(dynamicPropertyItem);

            if (displayValues != null)
            {
                foreach (var pair in displayValues)
                {
                    if (Equals(pair.Key, component))
                    {
                        return pair.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Turns the Int64.MinValue placeholder used for the empty entry back into null.
        /// </summary>
        public object ParseValue(object value)
        {
            if (value != null)
            {
                if (Int64.MinValue.Equals(value))
                {
                    return null;
                }    
            }
            
            return value;
        }

        #endregion //formated values

        /// <summary>
        /// Raised after a related feature is updated, whether or not its list was cached.
        /// </summary>
        internal event FeatureEventHandler RelationUpdated;

        /// <summary>
        /// Drops all RelationUpdated subscribers; the feature class and connection subscriptions
        /// stay in place.
        /// </summary>
        internal void ReleaseResources()
        {
            RelationUpdated = null;
        }

        #region Get relation values

        #region Get choices from domains

        /// <summary>
        /// Reads a domain's active entries as (entry ID, entry value) pairs, led by an
        /// (Int64.MinValue, null) placeholder when the attribute is nullable. Returns an empty
        /// list, which is not cached, when the connection has no domain of that name.
        /// </summary>
        private List<KeyValuePair<object, string>> GetTBDValues(Relation relation)
        {
            if (Log.IsDebugEnabled)
            {
                Log.WarnFormat("Get domain values for \"{0}.{1}\" - \"{2}\"",
                    relation.ChildTableName, relation.ChildColumnName, relation.ParentTableName);
            }

            KeyValueCache keyValueCache = GetKeyValueCache(relation.ChildFeatureClass.Connection);
            // The cache key is the domain name together with whether the attribute is nullable, so
            // attributes on this connection that use the same domain share one list only when they
            // need the same nullable placeholder.
            var key = relation.ParentTableName + (BaseAttribute.Nullable ? "|nullable" : string.Empty);
            if (keyValueCache.Contains(key))
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Return cached list (list must be cleared calling ComboboxGridColumnInfo.ClearCach() when connection is closing)");
                }
                return keyValueCache[key];
            }

            Log.DebugFormat("Fetch the data from the datebase");

            if (relation.ChildFeatureClass.Connection.Domains.Contains(relation.ParentTableName))
            {
                var domain = relation.ChildFeatureClass.Connection.Domains[relation.ParentTableName];

                var list = new List<KeyValuePair<object, string>>(domain.Entries.Count);

                if (BaseAttribute.Nullable)
                {
                    list.Add(new KeyValuePair<object, string>(Int64.MinValue, null));
                }

                var entries = domain.Entries;
                // Entries are sorted before being filtered, so this list follows the domain's own
                // sort order rather than KeyValuePairComparer.
                entries.Sort();
                foreach (DomainEntry entry in entries)
                {
                    if (entry.Active)
                    {
                        list.Add(new KeyValuePair<object, string>(entry.ID, entry.Value));
                    }
                }

                // Cache list only if they are some valid entries.
                if (list.Count > 0)
                {
                    // A nullable attribute always has the placeholder, so its list is cached even
                    // when the domain has no active entries.
                    keyValueCache.Add(key, list);
                }

                return list;
            }
            return new List<KeyValuePair<object, string>>(0);
        }

        #endregion //Get choices from TBDs

        #region Get choices from a other feature class
        /// <summary>
        /// Searches all related featureclasses for the data to be displayed with the choice
        /// </summary>
        [CanBeNull]
        private List<KeyValuePair<object, string>> GetRelationValues(FeatureClass featureClass)
        {
            // Merges the cached or queried list of every relation into a new list, sorts it by
            // display text, and returns null instead of an empty list. When
            // BaseAttribute.IsDBNull, the (Int64.MinValue, null) placeholder is added first;
            // string.Compare places its null text before any other text.
            if (Log.IsDebugEnabled)
            {
                Log.WarnFormat("Get parent values for \"{0}.{1}\" ", featureClass.Name, Name);
            }
            var relations = featureClass.Connection.Relations[featureClass.Name, BaseAttribute.Name];
            var values = new List<KeyValuePair<object, string>>();

            if (BaseAttribute.IsDBNull)
            {
                values.Add(new KeyValuePair<object, string>(Int64.MinValue, null));
            }

            foreach (var relation in relations)
            {
                // AddRange copies the pairs into the merged list, so sorting it leaves the order
                // of the cached per-class lists unchanged.
                values.AddRange(GetRelationValues(relation));
            }

            values.Sort(KeyValuePairComparer);

            if (values.Count == 0)
            {
                return null;
            }

            return values;
        }

        /// <summary>
        /// Loads (primary key, display text) pairs for one parent feature class, from the cache
        /// when present. A relation without a parent feature class yields an empty list.
        /// </summary>
        private List<KeyValuePair<object, string>> GetRelationValues(Relation relation)
        {
            if (relation.ParentFeatureClass == null)
            {
                Log.WarnFormat("FeatureClass {0} has a relations to TBD and Table. Child values can not be loaded from all related tables", relation.ChildTableName);
                return new List<KeyValuePair<object, string>>(0);
            }

            TBConnection connection = relation.ParentFeatureClass.Connection;

            var keyValueCache = GetKeyValueCache(connection);
            // The key is the class name and the primary key column, e.g. "STREET-FID".
            var key = GetKey(relation.ParentFeatureClass);
            if (keyValueCache.Contains(key))
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Return cached list (list must be cleared calling ComboboxGridColumnInfo.ClearCach() when connection is closing)");
                }
                return keyValueCache[key];
            }

            Log.DebugFormat("Fetch the data from the database");

            var list = new List<KeyValuePair<object, string>>();

            FeatureClass fc = relation.ParentFeatureClass;

            //first try to get an attribute as identifies the feature class for the connection of a user
            const string defaultValues = "NAME_NUMBER;MODEL_NAME;NAME;VALUE;SHORT_VALUE;FID;ID"; //this is the order of identifying
            // The first name in the list that the class has becomes the display column, e.g. a
            // class with NAME and ID shows NAME. If the class has none of them, the method throws.
            var searchValues = defaultValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string attributeName = null;
            foreach (string val in searchValues)
            {
                if (fc.Attributes.Contains(val))
                {
                    attributeName = val;
                    break;
                }
            }

            if (string.IsNullOrEmpty(attributeName))
            {
                throw new InvalidOperationException(string.Format("Feature does not provide any supported Attribut {0} to display", defaultValues));
            }

            string sql;
            // Search a Table for NAME_NUMBER, MODEL_NAME, NAME, VALUE, SHORT_VALUE, FID, ID and return them as the value to display inside the combobox.

            var columnNameForPrimaryKey = fc.Attributes.PrimaryKey.Name;
            // When the display column is the primary key itself (compared without regard to case,
            // e.g. FID), only one column is selected and the text comes from column 0. Otherwise
            // the text comes from column 1.
            bool idEqualsFid = String.Equals(columnNameForPrimaryKey, attributeName,
                                             StringComparison.InvariantCultureIgnoreCase);
            if (idEqualsFid)
            {
                // If attribute name = ID, then both columnNameForPrimaryKey and attributeName are the same, so don't do a second select
                sql = String.Format("Select \"{0}\" from \"{1}\"",
                                                    EscapeIdentifier(columnNameForPrimaryKey), EscapeIdentifier(fc.Name));
            }
            else
            {
                // Identifiers are wrapped in double quotes after EscapeIdentifier doubles any
                // embedded quotes.
                sql = String.Format("Select \"{0}\", \"{1}\" from \"{2}\"",
                                                    EscapeIdentifier(columnNameForPrimaryKey), EscapeIdentifier(attributeName), EscapeIdentifier(fc.Name));
            }

            int iRelativeIndexForDisplayColumn = (idEqualsFid ? 0 : 1);
            using (var cc = new Command(sql, connection))
            {
                using (var de = cc.ExecuteReader())
                {
                    while (de.Read())
                    {
                        string attribute = de.GetValue(iRelativeIndexForDisplayColumn).ToString();
                        if (string.IsNullOrEmpty(attribute))
                        {
                            // Empty text, which includes a null column, falls back to the key in
                            // brackets, e.g. "(17)".
                            attribute = string.Format("({0})", de.GetInt64(0));
                        }

                        list.Add(new KeyValuePair<object, string>(de.GetInt64(0), attribute));
                    }
                }
            }

            // Each handler is removed before it is added, so this descriptor holds at most one
            // subscription of each. The handlers are instance methods, so other descriptors keep
            // their own subscriptions.
            fc.Inserted -= relatedFC_Inserted;
            fc.Updated -= relatedFC_Updated;
            fc.Deleted -= relatedFC_Deleted;

            fc.Inserted += relatedFC_Inserted;
            fc.Updated += relatedFC_Updated;
            fc.Deleted += relatedFC_Deleted;

            // Job selection, deletion and rollback clear the whole relation cache of the
            // connection.
            connection.JobSelected -= Job_Related_ClearCache;
            connection.JobDeleted -= Job_Related_ClearCache;
            connection.JobAfterRollback -= Job_Related_ClearCache_AfterRollBack;

            connection.JobSelected += Job_Related_ClearCache;
            connection.JobDeleted += Job_Related_ClearCache;
            connection.JobAfterRollback += Job_Related_ClearCache_AfterRollBack;

            //Cache the current gathered data.
            if (list.Count > 0)
            {
                // The list is stored in query order and is not sorted here; only the merged copy
                // made by GetRelationValues(FeatureClass) is sorted.
                keyValueCache.Add(key, list);
            }

            return list;
        }

        /// <summary>
        /// Unlike the domain and table keys, this key does not depend on nullability, because the
        /// placeholder is added only to the merged copy.
        /// </summary>
        private string GetKey(FeatureClass fc)
        {
            return fc.Name + "-" + fc.Attributes.PrimaryKey.Name;
        }
        #endregion //Get choices from a other feature class

        #region Get choices from tables

        /// <summary>
        /// Requires exactly one relation and throws otherwise. It also throws when the parent table
        /// is missing or has none of the listed display columns.
        /// </summary>
        private List<KeyValuePair<object, string>> GetTableValues(FeatureClass featureClass)
        {
            var relations = featureClass.Connection.Relations[featureClass.Name, Name];
            if (relations.Count == 1)
            {
                var relation = relations[0];
                if (Log.IsDebugEnabled)
                {
                    Log.WarnFormat("Get values for \"{0}.{1}\" - \"{2}.{3}\"",
                    relation.ChildTableName, relation.ChildColumnName, relation.ParentTableName, relation.ParentColumnName);
                }

                KeyValueCache keyValueCache = GetKeyValueCache(featureClass.Connection);
                // The key is the table name, with "|null" appended when the current value is null,
                // e.g. "VALVE_TYPE" or "VALVE_TYPE|null".
                var key = relation.ParentTableName + (BaseAttribute.IsDBNull ? "|null" : string.Empty);

                if (keyValueCache.Contains(key))
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Return cached list (list must be cleared calling ComboboxGridColumnInfo.ClearCach() when connection is closing)");
                    }
                    return keyValueCache[key];
                }

                Log.DebugFormat("Fetch the data from the database");

                var list = new List<KeyValuePair<object, string>>(1000);

                var dbTable = new DBTable(featureClass.Connection, relation.ParentTableName);
                if (!dbTable.Exists())
                {
                    throw new InvalidOperationException(string.Format("Table \"{0}\" not found", relation.ParentTableName));
                }

                //first try to get an attribute as identifies the feature class for the connection of a user
                const string defaultValues = "NAME_NUMBER;MODEL_NAME;NAME;VALUE;SHORT_VALUE;FID;ID"; //this is the order of identifying
                var searchValues = defaultValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string attributeName = null;
                foreach (string val in searchValues)
                {
                    if (dbTable.Attributes.Contains(val))
                    {
                        attributeName = val;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(attributeName))
                {
                    throw new InvalidOperationException("Feature does not provide any known Attribut to display");
                }

                // The placeholder is part of the cached list, so the cache key above includes the
                // null state.
                if (BaseAttribute.IsDBNull)
                {
                    list.Add(new KeyValuePair<object, string>(Int64.MinValue, null));
                }

                var sql = string.Format("Select \"{0}\", \"{1}\" from \"{2}\"", EscapeIdentifier(dbTable.Attributes.PrimaryKey.Name), EscapeIdentifier(attributeName), EscapeIdentifier(dbTable.Name));
                using (var cc = new Command(sql, featureClass.Connection))
                {
                    using (var de = cc.ExecuteReader())
                    {
                        while (de.Read())
                        {
                            // The display text is used as it is: a null column becomes an empty
                            // string, and no "(key)" fallback is applied.
                            string value = Convert.ToString(de.GetValue(1));
                            list.Add(new KeyValuePair<object, string>(de.GetInt64(0), value));
                        }
                    }
                }

                if (list.Count > 0)
                {
                    // The list is sorted and cached only when it is non-empty; the placeholder
                    // counts, so a null value always leads to caching.
                    list.Sort(KeyValuePairComparer);
                    keyValueCache.Add(key, list);
                }

                return list;
            }

            throw new InvalidOperationException(string.Format("There is no relation table defined for the column \"{0}.{1}\"",
                featureClass.Name, Name));
        }

        /// <summary>
        /// Doubles each double quote so a name can sit inside a quoted identifier, e.g. ab"c
        /// becomes ab""c; null is returned as null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("\"", "\"\"");
        }

        #endregion //Get choices from tables

        #endregion //Get relation values

        // Forward all the relevant feature class events for choices here to the column, which uses them and/or clear the cache
        #region event handling and forwarding to the column

        private void relatedFC_Deleted(object sender, FidEventArgs e)
        {
            // Removes the first cached pair whose key equals the deleted FID. The key is built
            // from the event's class, so it matches the lists from GetRelationValues(Relation).
            var keyValueCache = GetKeyValueCache(e.FeatureClass.Connection);
            var key = GetKey(e.FeatureClass);

            if (keyValueCache.Contains(key))
            {
                List<KeyValuePair<object, string>> cachedList = keyValueCache[key];
                for (int i = 0; i < cachedList.Count; i++)
                {
                    if ((Int64)cachedList[i].Key == e.FID)
                    {
                        cachedList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the display column from the updated feature's attributes using the same name
        /// order as when loading.
        /// </summary>
        private void relatedFC_Updated(object sender, FeatureEventArgs e)
        {
            // When an attribute gets updated, the only thing that can happen, which must be noticed,
            // is that the name is changing.
            const string defaultValues = "NAME_NUMBER;MODEL_NAME;NAME;VALUE;SHORT_VALUE;FID;ID";

            var searchValues = defaultValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string attributeName = null;
            foreach (string val in searchValues)
            {
                if (e.Feature.Attributes.Contains(val))
                {
                    attributeName = val;
                    break;
                }
            }

            if (!e.Feature.Attributes.Contains(attributeName)) // obviously the concerned attribute was not changed, so nothing to do
            {
                return;
            }

            // The key, which is used to store the object inside the cache.
            var keyValueCache = GetKeyValueCache(e.FeatureClass.Connection);
            var key = GetKey(e.FeatureClass);
            if (keyValueCache.Contains(key))
            {
                // The current list, which is cached.
                var cachedList = keyValueCache[key];

                // The new KeyValue Pair
                var newKeyValuePair = new KeyValuePair<object, string>(e.Feature.Attributes.PrimaryKey.ValueLong,
                    e.Feature.Attributes[attributeName].ValueString);

                // Find the item to replace
                for (int i = 0; i < cachedList.Count; i++)
                {
                    // The old pair is removed and the new one is put back by AddSorted, so a
                    // renamed entry moves to its sorted place.
                    if ((Int64)cachedList[i].Key == e.FID)
                    {
                        cachedList.RemoveAt(i);
                        break;
                    }
                }

                // insert new item sorted
                AddSorted(cachedList, newKeyValuePair);
            }
            // Listeners are notified even when no cached list exists for the class.
            OnRelationUpdated(e);
        }

        /// <summary>
        /// Copies the delegate first, so a subscriber removed between the null check and the call
        /// cannot cause a null invocation.
        /// </summary>
        private void OnRelationUpdated(FeatureEventArgs args)
        {
            var handler = RelationUpdated;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Adds the inserted feature's (primary key, display text) pair, in sorted position, to the
        /// cached list of its class.
        /// </summary>
        private void relatedFC_Inserted(object sender, FeatureEventArgs e)
        {
            var keyValueCache = GetKeyValueCache(e.FeatureClass.Connection);
            var key = GetKey(e.FeatureClass);

            // We will only update the cache child list, when it was fetched before.
            // otherwise this will happen, when the list is getting requested for the first time.
            if (keyValueCache.Contains(key))
            {
                const string defaultValues = "NAME_NUMBER;MODEL_NAME;NAME;VALUE;SHORT_VALUE;FID;ID";
                var searchValues = defaultValues.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                string attributeName = null;
                foreach (string val in searchValues)
                {
                    if (e.Feature.Attributes.Contains(val))
                    {
                        attributeName = val;
                        break;
                    }
                }

                var cachedList = keyValueCache[key];

                // The new KeyValue Pair
                var newKeyValuePair =
                    new KeyValuePair<object, string>(e.Feature.Attributes.PrimaryKey.ValueLong,
                                                     e.Feature.Attributes[attributeName].ValueString);
                AddSorted(cachedList, newKeyValuePair);
            }
        }


        /// <summary>
        /// Inserts before the first item whose text sorts after the new text under
        /// KeyValuePairComparer, or appends when there is none. An identical key and text found
        /// before that position ends the call without inserting. Example: "Bay" into ["Ash",
        /// "Cove"] goes to index 1.
        /// </summary>
        private void AddSorted(List<KeyValuePair<object, string>> list, KeyValuePair<object, string> newItem)
        {
            // Insert new item sorted and without duplicates
            if (list.Count == 0)
            {
                list.Add(newItem);
            }
            else
            {
                bool wasAdded = false;
                for (int i = 0; i < list.Count; i++)
                {
                    var currentItem = list[i];
                    if (currentItem.Equals(newItem)) // No duplicates.
                    {
                        return;
                    }

                    if (KeyValuePairComparer(currentItem, newItem) > 0)
                    {
                        list.Insert(i, newItem);
                        wasAdded = true;
                        break;
                    }
                }

                if (!wasAdded)
                {
                    list.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Compares display text using the invariant culture. The initial sorts and AddSorted both
        /// use it, so a list keeps a single order.
        /// </summary>
        private static int KeyValuePairComparer(KeyValuePair<object, string> x, KeyValuePair<object, string> y)
        {
            return string.Compare(x.Value, y.Value, StringComparison.InvariantCulture);
        }

        /// <summary>
        ///  Make the cache to be reloaded when necessary
        /// </summary>
        private void Job_Related_ClearCache_AfterRollBack(object sender, JobRollbackEventArgs e)
        {
            ClearCache(sender as TBConnection);
        }

        private void Job_Related_ClearCache(object sender, JobEventArgs e)
        {
            ClearCache(sender as TBConnection);
        }
    
        /// <summary>
        /// Removes the whole relation cache tag, dropping the domain, table and feature class lists
        /// together; the next GetKeyValueCache call starts an empty cache.
        /// </summary>
        private static void ClearCache(TBConnection connection)
        {
            var tagKey = new UserTagKey(typeof (KeyValueCache), RELATION_KEYVALUECACHE);
            connection.UserTags.Remove(tagKey);
        }

        /// <summary>
        /// Returns the connection's cache stored under (KeyValueCache, RelationKeyValueCache),
        /// creating and registering it on first use.
        /// </summary>
        protected KeyValueCache GetKeyValueCache(TBConnection connection)
        {
            KeyValueCache keyValueCache;

            var tagKey = new UserTagKey(typeof(KeyValueCache), RELATION_KEYVALUECACHE);

            if (!connection.UserTags.TryGetValue(tagKey, out keyValueCache))
            {
                keyValueCache = new KeyValueCache();
                connection.UserTags.Add(tagKey, keyValueCache, true);
            }
            return keyValueCache;
        }
        #endregion //event handling
    }
}
