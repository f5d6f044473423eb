/*
 * Bulk-loads every feature of one feature class into an InMemoryDb. ReadFeatureClass starts
 * BackgroundRead as the producer on a background thread through ProducerConsumer. It consumes the
 * produced TopologyFeature objects on the calling thread, packs each with PackedFeature.Create and
 * adds it to the memory database. BackgroundRead selects the columns the cache lists for the
 * class, plus the split attribute when it is missing, picks a topology split per row and skips
 * rows without one. Progress is reported every 1000 features and once at the end; a false return
 * from the delegate stops the load early.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Data.Common;

using log4net;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tools.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Enumerable=System.Linq.Enumerable;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    internal class MassReader
    {
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topo;
        private readonly InMemoryDb memoryDb;

        private const string sqlReadFeatures = "select FID, GEOM{1} from {0}";

        public MassReader(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topo, InMemoryDb memoryDb)
        {
            this.topo = topo;
            this.memoryDb = memoryDb;
        }

        internal void ReadFeatureClass(Maintainance.ProgressDelegate progress, long featureClassId)
        {
            // An unknown class ID yields null here, which is turned into
            // ArgumentOutOfRangeException.
            FeatureClass fc = ((Topology)topo).Connection.FeatureClasses[featureClassId];
            if (fc == null)
            {
                throw new ArgumentOutOfRangeException("featureClassid");
            }
            int featureCount;
            using (ProducerConsumer<OnlineMode.TopologyFeature> producerConsumer = new ProducerConsumer<OnlineMode.TopologyFeature>())
            {
                // The feature class is handed to the producer as its state object.
                producerConsumer.RunProducerInBackgroundThread(BackgroundRead, fc);
                using (ConsumerCallback<OnlineMode.TopologyFeature> callback = producerConsumer.CreateConsumerCallback())
                {
                    featureCount = 0;
                    OnlineMode.TopologyFeature segment;
                    while (callback.Consume(out segment))
                    {
                        // Example: for 2500 features, progress is called at 1000, 2000 and, after
                        // the loop, 2500. If it returns false, the method returns at once: the
                        // feature that reached the multiple is not added, features already added
                        // stay in memoryDb, and no final call is made.
                        if (++featureCount % 1000 == 0)
                        {
                            if (!progress.Invoke(featureCount))
                            {
                                return;
                            }
                        }
                        PackedFeature pfeature = PackedFeature.Create(segment);
                        if (pfeature != null)
                        {
                            this.memoryDb.AddFeature(pfeature);
                        }
                    }
                    // The return value of the final progress call is ignored.
                    progress.Invoke(featureCount);
                }
            }
        }

        private void BackgroundRead(ProducerCallback<OnlineMode.TopologyFeature> callback, object state)
        {
            FeatureClass fc = (FeatureClass)state;
            TopologyDef topologyDef = ((Topology)this.topo).TopologyDefs[fc];
            string splitAttribName = topologyDef.SplitAttributeName;
            // Column order comes from the cache, so each row matches the layout of the cached
            // TopologyFeatureDefinition whose GeomIndex is used below.
            string[] orderedNames = this.memoryDb.Cache.GetAttributesNames(fc);
            ITable table = ((Topology)this.topo).Connection.GetSchemaInfo().GetTable(fc.Name);
            
            List<KeyValuePair<IAttribute, Type>> columnsToRead = new List<KeyValuePair<IAttribute, Type>>();
            Autodesk.Map.IM.Data.Attribute splitAttribute = null;
            int splitAttributeIndex = -1;
            int colID = 0;

            foreach (string attName in orderedNames)
            {
                Autodesk.Map.IM.Data.Attribute att = ((Autodesk.Map.IM.Data.Table)fc).Attributes[attName];

                // The split attribute is matched case-insensitively; when it is among the cached
                // columns, its index is remembered and no extra column is needed.
                if (attName.Equals(splitAttribName, StringComparison.InvariantCultureIgnoreCase))
                {
                    splitAttribute = att;
                    splitAttributeIndex = colID;
                }
                columnsToRead.Add(new KeyValuePair<IAttribute, Type>(table.GetAttribute(att.Name), OnlineMode.TopologyFeature.GetTypeFor(att)));
                colID++;
            }

            bool splitAttributeAlreadyDone = (splitAttribute != null);
            // Otherwise the split attribute is appended as a last column, read only to choose the
            // split and cut off again before the feature is built. Example: cached names FID,
            // GEOM, NAME with split TYPE give columns FID, GEOM, NAME, TYPE with
            // splitAttributeIndex 3, and rows are trimmed back to three values.
            if (!splitAttributeAlreadyDone && !string.IsNullOrEmpty(splitAttribName))
            {
                splitAttribute = ((Autodesk.Map.IM.Data.Table)fc).Attributes[splitAttribName];
                splitAttributeIndex = colID;
                columnsToRead.Add(new KeyValuePair<IAttribute, Type>(table.GetAttribute(splitAttribute.Name), OnlineMode.TopologyFeature.GetTypeFor(splitAttribute)));
                colID++;
            }

            // Shared across all rows, so equal attribute values are replaced by the single
            // instance already stored and repeated values are kept once in memory.
            Autodesk.Map.IM.Collections.Generic.HashSet<object> objCache = new Autodesk.Map.IM.Collections.Generic.HashSet<object>(EqualityComparers.DefaultEqualityComparer<object>.Instance);

            foreach (object[] row in table.Select(columnsToRead.ToArray(), null, null))
            {
                TopologyFcSplit split;
                if (splitAttribute == null)
                {
                    // Without a split attribute, the split list is looked up with a null key.
                    split = topologyDef.TopologyFcSplitList[null];
                }
                else
                {
                    string splitAttrib = TopologyFcSplit.GetValueAsString(splitAttribute, row[splitAttributeIndex]);
                    split = topologyDef.TopologyFcSplitList[splitAttrib];
                }
                
                // Rows whose split value has no entry in the split list are skipped.
                if (split != null)
                {
                    OnlineMode.TopologyFeatureDefinition definition = this.memoryDb.Cache[split];

                    object[] additionalAttributes;
                    if (!splitAttributeAlreadyDone && splitAttribute != null)
                    {
                        // Copies all but the trailing split column that was appended above.
                        additionalAttributes = new object[row.Length - 1];
                        for (int i = 0; i < additionalAttributes.Length; ++i)
                        {
                            additionalAttributes[i] = row[i];
                        }
                    }
                    else
                    {
                        additionalAttributes = row;
                    }
                    for (int i = 0; i < additionalAttributes.Length; ++i)
                    {
                        // The geometry value is not passed through the cache.
                        if (i == definition.GeomIndex)
                        {
                            continue;
                        }
                        if (!objCache.Put(additionalAttributes[i]))
                        {
                            objCache.TryGetItem(additionalAttributes[i], out additionalAttributes[i]);
                        }
                    }

                    OnlineMode.TopologyFeature tFeature = new OnlineMode.TopologyFeature(definition, additionalAttributes);
                    // Hands the feature to the consumer loop in ReadFeatureClass.
                    callback.Produced(tFeature);
                }
            }
        }
    }
}
