/*
 * Supplies a grid combobox column that lets the user pick a model for a feature, and caches the
 * list of models for each connection. GetChoices calls GetRelationValues. That method either
 * returns a cached list or queries the model feature class for its primary key and display
 * attribute. It stores the result in a KeyValueCache kept in the connection's UserTags and
 * subscribes to feature class and job events. Insert, update and delete events edit the cached
 * list in place. Job selection, deletion and rollback drop the whole cache, so the next request
 * queries again. Choosing a value calls SetValue, which applies the model to the feature and saves
 * the feature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Array = System.Array;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.Properties;


namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    [DebuggerDisplay("Model FC = {modelFeatureClass.Name,nq}")]
    public class ModelFCPropertyDescriptor : DynamicPropertyDescriptor, IDynamicChoice
    {
        /// <summary>
        /// Name passed to the base descriptor constructor.
        /// </summary>
        public const string MODELFC_VALUE_ATTRIBUTE = "MODELFC_SELECTOR";
        /// <summary>
        /// Preferred display column of the model feature class; when the class lacks it, the
        /// primary key is shown instead.
        /// </summary>
        private const string MODEL_NAME_ATTRIBUTE = "MODEL_NAME";
        /// <summary>
        /// Second part of the UserTagKey under which this class stores its cache on a connection.
        /// It differs from the tag used by RelationAttributePropertyDescriptor, so the two caches
        /// are kept apart.
        /// </summary>
        private const string MODELFCNAMES = "ModelFCNames";

        private static readonly ILog Log = LogManager.GetLogger(typeof(ModelFCPropertyDescriptor));
        /// <summary>
        /// Feature class whose rows are offered as choices; it is fixed for the life of the
        /// descriptor.
        /// </summary>
        private readonly FeatureClass modelFeatureClass;

        public ModelFCPropertyDescriptor(FeatureClass modelFC) :base(MODELFC_VALUE_ATTRIBUTE)
        {
            modelFeatureClass = modelFC;
            // Shows the property as a TBComboBoxColumn with a localized caption.
            AttributeArray = new System.Attribute[]
                                 {
                                     new DynamicPropertyColumnAttribute(typeof (TBComboBoxColumn), "ModelFCColumnName",
                                                                        null),
                                     new DisplayNameAttribute(Resources.ModelFCColumnName)
                                 };
        }

        public FeatureClass ModelFeatureClass
        {
            get { return modelFeatureClass; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// The property has no stored value to read; each row shows the fixed text from
        /// GetFormattedValue instead.
        /// </summary>
        public override object GetValue(object component)
        {
            return null;
        }

        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Acts only on a boxed Int64, which is the key type produced by GetRelationValues; null or
        /// any other type is ignored without error. The component must be a FeaturePropertyItem, or
        /// the cast throws.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            if (value != null && value is Int64)
            {
                var feature = (FeaturePropertyItem)component;
                // Applies the chosen model, then writes the feature back through its feature
                // class. UpdateFeature takes the feature by ref, so a local copy of the reference
                // is passed.
                feature.Feature.ApplyModel((Int64)value);
                
                Feature f = feature.Feature;
                feature.Feature.FeatureClass.UpdateFeature(ref f);
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof (Int64); }
        }

        /// <summary>
        /// Items that are not a FeaturePropertyItem get an empty list. All other items get the same
        /// list for the model feature class, whatever the item is.
        /// </summary>
        public IList<KeyValuePair<object, string>> GetChoices(DynamicPropertyItem dynamicPropertyItem)
        {
            FeaturePropertyItem o = dynamicPropertyItem as FeaturePropertyItem;

            if (o == null)
            {
                return new List<KeyValuePair<object, string>>(0);
            }
           
            return GetRelationValues(ModelFeatureClass);
        }

        #region formated values

        public object GetFormattedValue(object component, DynamicPropertyItem dynamicPropertyItem)
        {
            return GetFormattedValue(component);
        }

        /// <summary>
        /// Shown in place of a value in every row, since GetValue returns nothing.
        /// </summary>
        public override object GetFormattedValue(object component)
        {
            return "Select a model";
        }

        #endregion //formated values

        /// <summary>
        /// Int64.MinValue maps to null; any other value, including null, is returned unchanged.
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

        private List<KeyValuePair<object, string>> GetRelationValues(FeatureClass modelFC)
        {
            // The cache key is "ModelFC" plus the class name, e.g. a class named PIPE_MODEL is
            // stored under "ModelFCPIPE_MODEL".
            string key = GetKey(modelFC);
            var keyValueCache = GetKeyValueCache(modelFC.Connection);

            // On a cache hit the method returns without querying and without subscribing to events
            // again.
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
            // The attribute, which is used for displaying in the combobox.
            Attribute attributeToDisplay = modelFC.Attributes.PrimaryKey;

            // MODEL_NAME takes precedence over the primary key when the class has it.
            if (modelFC.Attributes.Contains(MODEL_NAME_ATTRIBUTE))
            {
                attributeToDisplay = modelFC.Attributes[MODEL_NAME_ATTRIBUTE];
            }

            // Reached only when the class has neither MODEL_NAME nor a primary key.
            if(attributeToDisplay == null)
            {
                throw new InvalidOperationException("Feature does not provide any known Attribut to display");
            }

            // Rows are sorted by display text, then by key, so equal names come out in a fixed
            // order.
            var query = new Query()
                .Select(modelFC.Attributes.PrimaryKey, attributeToDisplay)
                .From(modelFC)
                .OrderBy(attributeToDisplay, modelFC.Attributes.PrimaryKey);
            

            foreach (Autodesk.Map.IM.Data.DAL.Queries.Record record in query.Execute(modelFC.Connection))
            {
                // Column 0 is the primary key and column 1 the display text, matching the Select
                // order above.
                var value = record.GetInt64(0).Value;
                string display = record.GetString(1);

                if (string.IsNullOrEmpty(display))
                {
                    // An empty name falls back to the key in brackets, e.g. key 42 shows as
                    // "(42)".
                    display = string.Format("({0})", value);
                }

                list.Add(new KeyValuePair<object, string>(value, display));
            }
            
            // Removing each handler before adding it keeps a single subscription per handler, even
            // when the list is fetched again after the cache was cleared. The handlers are static,
            // so the removal matches any earlier registration.
            modelFC.Inserted -= modelFC_Inserted;
            modelFC.Updated -= modelFC_Updated;
            modelFC.Deleted -= modelFC_Deleted;

            modelFC.Inserted += modelFC_Inserted;
            modelFC.Updated += modelFC_Updated;
            modelFC.Deleted += modelFC_Deleted;

            var connection = modelFC.Connection;
            // Job selection, deletion and rollback on the connection drop the entire cache of this
            // class.
            connection.JobSelected -= Job_Related_ClearCache;
            connection.JobDeleted -= Job_Related_ClearCache;
            connection.JobAfterRollback -= Job_Related_ClearCache_AfterRollBack;

            connection.JobSelected += Job_Related_ClearCache;
            connection.JobDeleted += Job_Related_ClearCache;
            connection.JobAfterRollback += Job_Related_ClearCache_AfterRollBack;

            //Cache the data for the current feature class.
            if (list.Count > 0)
            {
                // Empty results are not cached, so an empty model class is queried again on every
                // request.
                keyValueCache.Add(key, list);
            }

            return list;
            
        }

        private static string GetKey(FeatureClass fc)
        {
            return "ModelFC" + fc.Name;
        }

        /// <summary>
        /// Removes the first cached pair whose key equals the deleted FID. Nothing happens if the
        /// list was never fetched.
        /// </summary>
        private static void modelFC_Deleted(object sender, FidEventArgs e)
        {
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
        /// Uses as the display column the first name in this list that the updated feature has,
        /// e.g. a feature with both NAME and FID uses NAME.
        /// </summary>
        static void modelFC_Updated(object sender, FeatureEventArgs e)
        {
            // When an attribute gets updated, the only thing that can happen, which must be noticed,
            // is that the name is changing.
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
                List<KeyValuePair<object, string>> cachedList = keyValueCache[key];

                // The new KeyValue Pair
                var newKeyValuePair = new KeyValuePair<object, string>(e.Feature.Attributes.PrimaryKey.ValueLong, 
                    e.Feature.Attributes[attributeName].ValueString);

                // Find the item to replace
                for (int i = 0; i < cachedList.Count; i++)
                {
                    // The matching pair is replaced at its current position; the list is not
                    // re-sorted.
                    if ((Int64)cachedList[i].Key == e.FID)
                    {
                        cachedList[i] = newKeyValuePair;
                        break;
                    }
                }
            }
            
        }
        
        /// <summary>
        /// Extends only a list already in the cache, choosing the display column the same way as
        /// modelFC_Updated.
        /// </summary>
        static void modelFC_Inserted(object sender, FeatureEventArgs e)
        {
            var keyValueCache = GetKeyValueCache(e.FeatureClass.Connection);
            var key = GetKey(e.FeatureClass);

            // We will only update the cache child list, when it was fetched before.
            // otherwise this will happen, when the list is getting requested for the first time.
            if (keyValueCache.Contains(key))
            {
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
                // The current list, which is cached.
                var cachedList = keyValueCache[key];

                // The new KeyValue Pair
                var newKeyValuePair = new KeyValuePair<object, string>(e.Feature.Attributes.PrimaryKey.ValueLong, e.Feature.Attributes[attributeName].ValueString);

                // We should maintain the sort order
                if (cachedList.Count == 0) // Add the first
                {
                    cachedList.Add(newKeyValuePair);
                }
                else // Now look for the right position
                {
                    bool wasAdded = false;
                    for (int i = 0; i < cachedList.Count; i++)
                    {
                        // Inserts before the first entry whose name sorts after the new one by
                        // ordinal comparison. For example, "B" into ["A", "C"] stops at "C" (index
                        // 1) and gives ["A", "B", "C"]; if no entry sorts after the new one, it is
                        // appended.
                        if (string.Compare(cachedList[i].Value, newKeyValuePair.Value, StringComparison.Ordinal) > 0)
                        {
                            cachedList.Insert(i, newKeyValuePair);
                            wasAdded = true;
                            break;
                        }
                    }

                    if (!wasAdded)
                    {
                        cachedList.Add(newKeyValuePair);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the cache stored in the connection's UserTags under (KeyValueCache,
        /// MODELFCNAMES) and creates and registers an empty one on first use. The cache therefore
        /// lives on, and is shared through, each connection.
        /// </summary>
        protected static KeyValueCache GetKeyValueCache(TBConnection connection)
        {
            KeyValueCache keyValueCache;

            var tagKey = new UserTagKey(typeof(KeyValueCache), MODELFCNAMES);

            if (!connection.UserTags.TryGetValue(tagKey, out keyValueCache))
            {
                keyValueCache = new KeyValueCache();
                connection.UserTags.Add(tagKey, keyValueCache, true);
            }
            return keyValueCache;
        }

        // Make the cache to be reloaded when necessary
        private static void ClearCache(TBConnection connection)
        {
            // Removing the tag discards every cached list of this class on the connection. The
            // next GetKeyValueCache call creates an empty cache, and the next request queries the
            // database again.
            var tagKey = new UserTagKey(typeof(KeyValueCache), MODELFCNAMES);
            connection.UserTags.Remove(tagKey);
        }

        /// <summary>
        /// Both job handlers take the connection from the event sender.
        /// </summary>
        static void Job_Related_ClearCache_AfterRollBack(object sender, JobRollbackEventArgs e)
        {
            ClearCache(sender as TBConnection);
        }

        static void Job_Related_ClearCache(object sender, JobEventArgs e)
        {
            ClearCache(sender as TBConnection);
        }
    }
}
