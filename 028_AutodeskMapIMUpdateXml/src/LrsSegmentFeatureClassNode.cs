/*
 * Describes a segment feature class of a linear reference system. It adds no data to the shared
 * base, only deletion through the parent, name-based ordering and equality, a segment-flavored
 * hash and generated defaults.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Node for segment feature class</summary>
  [Serializable]
  [DebuggerDisplay("LrsSegmentFeatureClassNode: FeatureClassName={FeatureClassName}; Op={Operation,nq}")]
  public class LrsSegmentFeatureClassNode: LrsFeatureClassNode
  {
    /// <summary>Constructor</summary>
    public LrsSegmentFeatureClassNode()
    {
    }

    /// <summary>Protected Constructor</summary>
    protected LrsSegmentFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>Deletes this node from parent</summary>
    public override bool Delete()
    {
      // Without a parent there is nothing to remove from, so false is returned; otherwise the
      // parent's DeleteChild result is passed on.
      if (Parent == null)
        return false;
      return Parent.DeleteChild(this);
    }
    
    /// <summary>Compares nodes</summary>
    public override int CompareTo(StructureNode other)
    {
      // Asset feature classes and any other node type yield -1, so they never compare equal to a
      // segment class.
      var node = other as LrsSegmentFeatureClassNode;
      if (node == null)
        return -1;
      return CompareTo(node);
    }

    /// <summary>Returns hash code</summary>
    public override int GetHashCode()
    {
      // A null or empty name hashes to 0, as in the asset node, so unnamed nodes of both kinds
      // share that hash.
      if (string.IsNullOrEmpty(FeatureClassName))
        return 0;
      return FeatureClassName.GetHashCode() ^ Role.Segment.GetHashCode();
    }

    /// <summary>Inits with valid values</summary>
    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();
      if (Operation == StructureOperation.Delete)
        return;

      var prefix = Properties.Resources.LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC.Replace("{0}", string.Empty);      
      // This uses the same bound as for asset classes: 10 raised to the characters left under 30,
      // at most 6, minus 1. For example, a 25-character prefix gives Next(1, 99999).
      var value = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, Math.Min(30 - prefix.Length, 6))) - 1);
      FeatureClassName = string.Format(CultureInfo.CurrentCulture, Properties.Resources.LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC, value);
    }

    /// <summary>Compares trees</summary>
    public bool Equals([CanBeNull] LrsSegmentFeatureClassNode other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>Compares trees</summary>
    public int CompareTo([CanBeNull] LrsSegmentFeatureClassNode other)
    {
      if (other == null)
        return -1;
      // Names compare without regard to case under the invariant culture; a null name sorts ahead
      // of a non-null one.
      return string.Compare(FeatureClassName, other.FeatureClassName, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
