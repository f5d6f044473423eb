/*
 * Describes the attribute layout shared by the topology features of one feature class split. A
 * name array gives the positions used to index each feature's values array. It also records the
 * positions of the fid and the geometry, plus the flow attribute, the value-to-flow map and the
 * default flow from which a feature's flow is derived. Lookups upper-case the name and
 * binary-search it with the given comparer, so the names must be upper-case and sorted by that
 * comparer.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Collections.Generic;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode {
  public class TopologyFeatureDefinition {
    private long fcId;
    private int fcDimension;
    private TopologyFcSplit fcSplit;
    private string[] attributeNames;
    private IComparer<string> comparer;
    private int fidIndex;
    private int geomIndex;

    private Attribute flowAttribute;
    private HashMap<string, Flow> flowCache;
    private Flow defaultFlow;

    internal TopologyFeatureDefinition(FeatureClass fc, TopologyFcSplit fcSplit, string[] attributeNames, Attribute flowAttribute, HashMap<string, Flow> flowCache, Flow defaultFlow, IComparer<string> comparer) {
      if (fc == null) { throw new ArgumentNullException("fc"); }
      if (fcSplit == null) { throw new ArgumentNullException("fcSplit"); }
      if (attributeNames == null) { throw new ArgumentNullException("attributeNames"); }
      if (comparer == null) { throw new ArgumentNullException("comparer"); }
      if (flowCache == null) { throw new ArgumentNullException("flowCache"); }

      this.fcId = fc.ID;
      this.fcDimension = fc.Dimensions;
      this.fcSplit = fcSplit;
      this.attributeNames = attributeNames;
      this.comparer = comparer;

      // When the name is absent, BinarySearch returns a negative complement, which is normalized
      // to -1. TopologyFeature.Fid treats -1 as an error, and Geometry treats it as no geometry.
      this.fidIndex = Array.BinarySearch(this.attributeNames, fc.Attributes.PrimaryKey.Name.ToUpperInvariant(), comparer);
      if (this.fidIndex < 0) {
        this.fidIndex = -1;
      }

      // Attribute tables have no geometry attribute, so geomIndex is set to -1 without a search.
      if (fc.IsAttributeTable) {
        this.geomIndex = -1;
      } else {
        this.geomIndex = Array.BinarySearch(this.attributeNames, fc.Attributes.Geometry.Name.ToUpperInvariant(), comparer);
        if (this.geomIndex < 0) {
          this.geomIndex = -1;
        }
      }

      this.flowAttribute = flowAttribute;
      this.flowCache = flowCache;
      this.defaultFlow = defaultFlow;
    }

    public long FcId { get { return fcId; } }
    public int Dimension { get { return fcDimension; } }
    public TopologyFcSplit TopologyFcSplit { get { return fcSplit; } }
    public int AttributeCount { get { return attributeNames.Length; } }
    public int FidIndex { get { return fidIndex; } }
    public int GeomIndex { get { return geomIndex; } }

    public Attribute FlowAttribue { get { return flowAttribute; } }
    public HashMap<string, Flow> FlowValueCache { get { return flowCache; } }
    public Flow DefaultFlow { get { return defaultFlow; } }
    
    public int IndexOf(string attributeName) {
      // Example: with names {"FID","GEOM","NAME"} ordered that way by the comparer, "name" becomes
      // "NAME" and yields 2, while "x" yields -1.
      int index = Array.BinarySearch(this.attributeNames, attributeName.ToUpperInvariant(), this.comparer);
      if (index < 0) {
        return -1;
      }
      return index;
    }

    public IEnumerator<string> AttributeNames {
      get {
        return ((IEnumerable<String>)attributeNames).GetEnumerator();
      }
    }
  }
}
