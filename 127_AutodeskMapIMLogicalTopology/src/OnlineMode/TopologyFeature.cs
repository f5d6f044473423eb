using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Graphic;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode {
  /// <summary>
  /// A topology feature is a drawable shape that knows the flow direction
  /// of its geometry.
  /// 
  /// This class has no knowledge of database access and takes all information
  /// through its TopologyFeatureDefinition or in the object[] of attribute values.
  /// </summary>
  public class TopologyFeature {
    TopologyFeatureDefinition definition;
    object[] values;

    /// <summary>
    /// values must hold exactly one entry per attribute name, in the definition's sorted order.
    /// </summary>
    public TopologyFeature(TopologyFeatureDefinition definition, object[] values) {
      if (definition == null) {
        throw new ArgumentNullException("definition");
      }
      if (values == null) {
        throw new ArgumentNullException("values");
      }
      if (definition.AttributeCount != values.Length) {
        throw new ArgumentException();
      }
      this.definition = definition;
      this.values = values;
    }

    public TopologyFeatureDefinition Definition {
      get {
        return definition;
      }
    }

    public long Fid {
      get {
        int fidIndex = definition.FidIndex;
        // A definition without a primary key column has no fid; asking for it throws.
        if (fidIndex < 0) {
          throw new InvalidOperationException();
        }
        return Convert.ToInt64(values[fidIndex]);
      }
    }

    public Geometry Geometry {
      get {
        int geomIndex = definition.GeomIndex;
        // Attribute tables and definitions lacking the geometry column give a null geometry.
        if (geomIndex < 0) {
          return null;
        }
        return (values[geomIndex] as Geometry);
      }
    }

    public Flow GeometryFlow {
      get {
        // Attempt to get cached flow
        Attribute flowAttrribute = definition.FlowAttribue;
        // The flow attribute value is matched as text against the cached flow values; missing,
        // empty or unknown values fall back to the default flow.
        if (flowAttrribute != null) {
          string value = TopologyDef.GetValueAsString(flowAttrribute, this[flowAttrribute.Name]);
          Flow flow;
          if (!String.IsNullOrEmpty(value) &&
              definition.FlowValueCache.TryGetValue(value, out flow)) {
            return flow;
          }
        }

        // Return default flow
        return definition.DefaultFlow;
      }
    }

    public object this[string attributeName] {
      get {
        int valueIndex = definition.IndexOf(attributeName);
        if (valueIndex < 0) {
          throw new ArgumentOutOfRangeException("attributeName");
        }
        return values[valueIndex];
      }
    }

    public bool HasAttribute(string attributeName) {
      return definition.IndexOf(attributeName) >= 0;
    }

    public IEnumerator<KeyValuePair<string, object>> Attributes() {
      int index = 0;

      // Relies on the names enumerator following the same order as values.
      using (IEnumerator<string> names = definition.AttributeNames) {
        while (names.MoveNext()) {
          yield return new KeyValuePair<string, object>(names.Current, values[index++]);
        }
      }
    }

    /// <summary>
    /// Get the .NET type for values based on this IM Attribute
    /// </summary>
    public static Type GetTypeFor(Attribute attr) {
      if (attr.IsPrimaryKey) {
        return typeof(long);
      }

      switch (attr.Type) {
        case DataType.Geometry:
          return typeof(Geometry);
        case DataType.Number:
          // Integer-only numerics are narrowed by precision: over 9 to long, 3 to 9 to int, 1 to 2
          // to short; example precision 5, scale 0 gives int. Zero precision or non-zero scale
          // gives double.
          if (attr.Scale == 0 && attr.Precision != 0) {
            if (attr.Precision > 9) {
              return attr.Nullable ? typeof(long?) : typeof(long);
            } else if (attr.Precision > 2) {
              return attr.Nullable ? typeof(int?) : typeof(int);
            } else {
              return attr.Nullable ? typeof(short?) : typeof(short);
            }
          }
          return attr.Nullable ? typeof(double?) : typeof(double);
        case DataType.Date:
        case DataType.TimeStamp:
          return attr.Nullable ? typeof(DateTime?) : typeof(DateTime);
        case DataType.Char:
        case DataType.Clob:
        case DataType.Varchar2:
        case DataType.NVarchar2:
          return typeof(string);
      }
      // Unlisted data types have no mapped .NET type.
      return null;
    }

    /// <summary>
    /// Convert the IM Attribute value to an appropriate .NET value
    /// </summary>
    public static object GetValueFor(Attribute attr) {
      // Primary keys are read as long before the null check, so a key is never returned as null.
      if (attr.IsPrimaryKey) {
        return attr.ValueLong;
      }
      if (attr.IsDBNull) {
        return null;
      }
      switch (attr.Type) {
        case DataType.Geometry:
          return (Geometry)attr.Value;
        case DataType.Number:
          if (attr.Scale == 0 && attr.Precision != 0) {
            if (attr.Precision > 9) {
              return attr.ValueLong;
            } else if (attr.Precision > 2) {
              return attr.ValueInt;
            } else {
              // Matches the short type chosen in GetTypeFor for precision of 2 or less.
              return (short)attr.ValueInt;
            }
          }
          return attr.ValueDouble;
        case DataType.Date:
        case DataType.TimeStamp:
          return attr.ValueDateTime;
        case DataType.Char:
        case DataType.Clob:
        case DataType.Varchar2:
        case DataType.NVarchar2:
          return attr.ValueString;
      }
      // Unlisted data types pass the raw value through.
      return attr.Value;
    }
  }
}
