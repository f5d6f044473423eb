/*
 * Reads logical-topology data on demand from the database into a caller-supplied TopologyData:
 * connectivity links around a feature, features inside a bounding box, or features by fid. The
 * FeatureDefinitionCache built in the constructor supplies, for each feature class and split, the
 * attribute names and definition that decide which columns are selected and how rows become
 * TopologyFeatures. Spatial loads keep a per-class tree of boxes already read, so a box covered by
 * an earlier read queries nothing. Both spatial and by-fid loads go through LoadFeatures, which
 * adds every requested fid to the data even when no row was read.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.SpaceGeometry;

using Attribute = Autodesk.Map.IM.Data.Attribute;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode {

  /// <summary>
  /// Holds no per-read state of its own; what has been loaded lives in the TopologyData passed to
  /// each call.
  /// </summary>
  public class DbReader : IDbReader, IDisposable {
    private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;
    private readonly TBConnection connection;
    private readonly FeatureDefinitionCache cache;

    public DbReader(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, TBConnection connection,
                    IDictionary<long, ICollection<string>> fcIdToAttributes ) {
      if (topology == null) {
        throw new ArgumentNullException("topology");
      }
      if ( connection == null ) {
        throw new ArgumentNullException( "connection" );
      }

      this.topology = topology;
      this.connection = connection;
      // The cache is built once here from the attribute lists per feature class id, so later
      // changes to that dictionary are not read through this reader.
      cache = new FeatureDefinitionCache(topology, fcIdToAttributes);
    }
    /// <summary>
    /// Loads all links connected to feature with <paramref name="fid"/>.
    /// </summary>
    /// <param name="fid">fid</param>
    /// <exception cref="TableNotExistsException"></exception>
    /// <exception cref="ColumnNotFoundException"></exception>
    /// <exception cref="InvalidFlowException"></exception>
    /// <exception cref="ConnectionNotSetException"></exception>
    public void LoadLinks(long fid, TopologyData data) {
      List<Link> links = new List<Link>();
      // Everthing in one single call. Doing more calls will be decelerating this.
      QTable ql = new QTable(this.topology.ConnectivityClass);
      QField fidFrom = new QField( ql, "FID_FROM" );
      QField fidTo = new QField( ql, "FID_TO" );
      // The select order fixes the column indexes FetchLink reads: 0 FID, 1 FID_FROM, 2 FID_TO, 3
      // and 4 the class ids, 5 FLOW. A link is returned whether the feature is its start or its
      // end.
      foreach ( Record rec in new Query()
      .Select( new QField( ql, "FID" ), fidFrom, fidTo, new QField( ql, "F_CLASS_ID_FROM" ), new QField( ql, "F_CLASS_ID_TO" ), new QField( ql, "FLOW" ) )
      .From( ql )
      .Where( fidFrom == fid | fidTo == fid )
      .Execute( this.connection ) ) {
        Link currentLink = FetchLink( rec, data );
        links.Add( currentLink );
      }
      // The list replaces the feature's links as a whole, so it must hold every link found by the
      // query.
      data.SetLinksForFeature( fid, links );
    }


    public void LoadFeaturesSpatially(IBoundingBox boundingBox, TopologyFcSplit fcSplit, TopologyData data) {
      if (!boundingBox.IsValid) {
        return;
      }

      TopologyDef topologyDef = null;
      // No break, so if several definitions share the id, the last one wins.
      foreach (var td in topology.TopologyDefs) {
        if (td.ID == fcSplit.TopoDefID) {
          topologyDef = td;
        }
      }
      if (topologyDef == null) {
        throw new ArgumentOutOfRangeException("fcSplit");
      }

      FeatureClass fc = this.connection.FeatureClasses[topologyDef.FeatureClassID];

      // Attribute tables have no geometry column to filter on, so a spatial read cannot return
      // anything from them.
      if (fc.IsAttributeTable) {
        return;
      }

      CRTree<IBoundingBox> readerState = data.GetReaderState(fc.ID);

      // A non-empty result means an earlier box already covering this one was read for this class,
      // so no query is needed.
      if (readerState.Including(boundingBox).Count > 0) {
        return;
      }

      BoundingCube cube = new BoundingCube(boundingBox.MinX, boundingBox.MinY, boundingBox.MinZ,
          boundingBox.MaxX, boundingBox.MaxY, boundingBox.MaxZ);

      List<long> fids = new List<long>();
      try {
      QTable qFc = new QTable(fc);
      QField qFid = new QField(qFc, "FID");
      QField qGeom = new QField(qFc, fc.Attributes.Geometry.Name);
      // Only fids are selected here; fids already in the data are dropped so that LoadFeatures
      // does not read them twice.
      foreach (var record in new Query().Select(qFid).From(qFc).Where(Condition.SpatialFilter(qGeom, cube)).Execute(connection)) {
        long fid = record.GetInt64(0).Value;
        TopologyFeature feature;
        if (!data.TryGetFeature(fid, out feature)) {
          fids.Add(fid);
        }
      }
      }
      catch(MissingSpatialIndexException ex){
        // The table name is added before rethrowing so the caller can tell which class lacks a
        // spatial index.
        ex.TableName = fc.Name;
        throw;
      }
      LoadFeatures(fc, fids, data);
      // mind. one bounding-box has been read - add it to the tree
      readerState.Insert(boundingBox);
    }
    /// <summary>
    /// Loads features with fid from <paramref name="fcId"/> and saves it into data.
    /// </summary>
    /// <param name="fid">fid</param>
    /// <param name="fcId">feature class id</param>
    /// <param name="data">data</param>
    /// <exception cref="InvalidFeaturePropsException"/>
    /// <exception cref="ColumnNotFoundException"/>
    public void LoadFeature(long fid, long fcId, TopologyData data) {
      LoadFeatures(connection.FeatureClasses[fcId], new long[] { fid }, data);
    }

    public TopologyFeature ConvertToTopologyFeature(Data.Feature feature) {
      TopologyDef topologyDef = topology.TopologyDefs[feature.FeatureClass];

      if (topologyDef == null) {
        throw new ArgumentOutOfRangeException("feature");
      }

      TopologyFcSplit split;
      if (string.IsNullOrEmpty(topologyDef.SplitAttributeName)) {
        // With no split attribute, the class's only split is stored under the null key.
        split = topologyDef.TopologyFcSplitList[(string)null];
      }
      else {
        string matchingKey = TopologyFcSplit.GetValueAsString(feature.Attributes[topologyDef.SplitAttributeName]);

        split = topologyDef.TopologyFcSplitList[matchingKey];
      }

      if (split == null) {
        // A null split means the feature's split value matches no definition, so the feature has
        // no place in the topology.
        return null;
      }

      TopologyFeatureDefinition attr = cache[split];
      object[] values = new object[attr.AttributeCount];
      int pos = 0;

      // Values are stored in the definition's attribute order, which is the order TopologyFeature
      // expects.
      using (var attributeNames = attr.AttributeNames) {
        while (attributeNames.MoveNext()) {
          Attribute attribute = feature.Attributes[attributeNames.Current];

          values[pos++] = TopologyFeature.GetValueFor(attribute);
        }
      }
      var val = new TopologyFeature(attr, values);

      return val;
    }

    /// <summary>
    /// Reads features from <paramref name="fids"/> and saves them into <paramref name="data"/>.
    /// </summary>
    /// <param name="fids">fids</param>
    /// <param name="data">data</param>
    /// <exception cref="InvalidFeaturePropsException"></exception>
    /// <exception cref="ColumnNotFoundException"></exception>
    private void LoadFeatures(FeatureClass fc, ICollection<long> fids, TopologyData data) {
      if (fids.Count == 0) {
        return;
      }

      TopologyDef topologyDef = topology.TopologyDefs[fc];

      string splitAttributeName = topologyDef.SplitAttributeName;

      string[] attributeNames = cache.GetAttributesNames(fc);

      // With a single cached attribute and no split, the one stored value is the fid itself, so
      // features are built without any query.
      if (attributeNames.Length == 1 && string.IsNullOrEmpty(splitAttributeName)) {
        TopologyFcSplit singleSplit = topologyDef.TopologyFcSplitList[(string)null];
        TopologyFeatureDefinition singleDefinition = cache[singleSplit];
        foreach (long fid in fids) {
          TopologyFeature fidFeature = new TopologyFeature(singleDefinition, new object[] { fid });
          data.AddFeature(fid, fidFeature);
        }
        return;
      }

      Attribute splitAttribute = null;
      int position = -1;

      ITable table = topology.Connection.GetSchemaInfo().GetTable(fc.Name);
      var properties = new List<KeyValuePair<IAttribute, Type>>();
      int fidPos = 0;
      foreach (string attrName in attributeNames) {
        Attribute attribute = fc.Attributes[attrName];

        if (attrName.Equals(splitAttributeName, StringComparison.InvariantCultureIgnoreCase)) {
          splitAttribute = attribute;
          position = fidPos;
        }

        properties.Add(new KeyValuePair<IAttribute, Type>(table.GetAttribute(attribute.Name), TopologyFeature.GetTypeFor(attribute)));
        fidPos++;
      }
      var addedSplitProperty = splitAttribute != null;

      // If the split attribute is not among the cached ones, it is appended as the last column
      // only so the split can be chosen. Example: attributes FID, NAME and split STATUS give
      // columns FID, NAME, STATUS with position 2.
      if (!addedSplitProperty && !string.IsNullOrEmpty(splitAttributeName)) {
        splitAttribute = fc.Attributes[splitAttributeName];
        position = fidPos;
        properties.Add(new KeyValuePair<IAttribute, Type>(table.GetAttribute(splitAttribute.Name), TopologyFeature.GetTypeFor(splitAttribute)));
        fidPos++;
      }

      TopologyFcSplitList splitList = topologyDef.TopologyFcSplitList;

      // Starts with every requested fid; fids are removed as rows are read.
      Autodesk.Map.IM.Collections.Generic.HashSet<long> missingFidSet = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, fids);

      // Each pair is one condition on the primary key over part of the fids and is run as its own
      // select.
      foreach (var pair in connection.BuildMultipleInConditionsEnumerable(fids, fc.Attributes.PrimaryKey)) {
        foreach (object[] current in table.Select(properties.ToArray(), pair.Key, pair.Value)) {

          TopologyFcSplit split;
          if (splitAttribute == null) {
            split = splitList[(string)null];
          }
          else {
            string matchingKey = TopologyFcSplit.GetValueAsString(splitAttribute, current[position]);

            split = splitList[matchingKey];
          }

          if (split == null) {
            // The fid stays in the missing set, so it is stored with null at the end.
            continue;
            // there is no matching feature definition
          }

          TopologyFeatureDefinition attr = cache[split];

          var val = current;

          // Drops the appended split column by copying all but the last value, which is correct
          // only because it was added last. A row 7, "a", "open" becomes 7, "a".
          if (!addedSplitProperty && splitAttribute != null) {
            // remove split attribute
            val = new object[current.Length - 1];

            for (int i = 0; i < val.Length; i++) {
              val[i] = current[i];
            }
          }

          var tFeature = new TopologyFeature(attr, val);
          long fid = tFeature.Fid;

          missingFidSet.Remove(fid); // remove features where values were read
          data.AddFeature(fid, tFeature);
        }
      }

      // don't forget to add never-loaded features
      foreach (long fid in missingFidSet) {
        // A null entry records fids with no row or no matching split, so the data holds an entry
        // for every fid that was asked for.
        data.AddFeature(fid, null);
      }
    }


    private Link FetchLink(Record record, TopologyData data) {
      Link link;
      long fid = record.GetInt64(0).Value;
      // A link already known to the data is reused, so several features sharing a link get one
      // instance.
      if (data.TryGetLink(fid, out link)) {
        return link;
      }

      // The fallback of 0 turns a null column into 0 instead of throwing.
      long fidFrom = record.GetInt64(1, 0);
      long fidTo = record.GetInt64(2, 0);
      long fClassIdFrom = record.GetInt64(3, 0);
      long fClassIdTo = record.GetInt64(4, 0);
      Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow)record.GetInt64(5, 0);

      link = new Link(data, fid, fidFrom, fidTo, fClassIdFrom, fClassIdTo, flow);
      return link;
    }

    #region IDataReader Members

    public void Dispose() {
      Dispose(true);
    }
    
    /// <summary>
    /// The connection passed to the constructor is not disposed here; it stays owned by the caller.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      }

    #endregion
  }
}
