/*
 * Describes an asset feature class within a linear reference system: the name inherited from the
 * shared feature-class base, plus routing behavior, orientation behavior and a geometry lock, each
 * stored as an XML attribute. Setters go through ReplaceValue under fixed attribute names.
 * Ordering and equality look only at the name, ignoring case. InitWithValidatingValues fills a
 * fresh node with default behaviors and a generated name.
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
  /// <summary>Node for asset feature class</summary>
  [Serializable]
  [DebuggerDisplay("LrsAssetFeatureClassNode: FeatureClassName={FeatureClassName}; Op={Operation,nq}")]
  public partial class LrsAssetFeatureClassNode : LrsFeatureClassNode
  {
      private LrsBehavior behavior;
      private LrsOrientationBehavior orientationBehavior;
      private bool lockGeometry;
      /// <summary>
      /// These constant names passed to ReplaceValue match the XmlAttribute names declared on the
      /// properties.
      /// </summary>
      private const string BEHAVIOR_ATTRIBUTE_NAME = "Behavior";
      private const string LOCK_GEOMETRY_ATTRIBUTE_NAME = "LockGeometry";
      private const string ORIENTATION_BEHAVIOR_ATTRIBUTE_NAME = "OrientationBehavior";

    /// <summary>Constructor</summary>
    public LrsAssetFeatureClassNode()
    {
    }

    /// <summary>Protected Constructor</summary>
    protected LrsAssetFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>LRS Behaviour of a asset feature class</summary>
    [XmlAttribute("Behavior")]
    public LrsBehavior Behavior
    {
      get { return behavior; }
      set { ReplaceValue(ref behavior, value, BEHAVIOR_ATTRIBUTE_NAME); }
    }

    /// <summary>LRS Orientation Behavior of a asset feature class</summary>
    [XmlAttribute("OrientationBehavior")]
    public LrsOrientationBehavior OrientationBehavior
    {
      get { return orientationBehavior; }
      set { ReplaceValue(ref orientationBehavior, value, ORIENTATION_BEHAVIOR_ATTRIBUTE_NAME); }
    }

    /// <summary>Lock geometry switch</summary>
    [XmlAttribute("LockGeometry")]
    public bool LockGeometry
    {
      get { return lockGeometry; }
      set { ReplaceValue(ref lockGeometry, value, LOCK_GEOMETRY_ATTRIBUTE_NAME); }
    }

    /// <summary>Deletes this node from parent</summary>
    public override bool Delete()
    {
      // A node with no parent has nowhere to be removed from and reports false; otherwise the
      // parent's DeleteChild decides the result.
      if (Parent == null)
        return false;
      return Parent.DeleteChild(this);
    }
    
    /// <summary>Compares nodes</summary>
    public override int CompareTo(StructureNode other)
    {
      // Against any node that is not an asset feature class this returns -1, placing this node
      // first.
      var node = other as LrsAssetFeatureClassNode;
      if (node == null)
        return -1;
      return CompareTo(node);
    }

    /// <summary>Returns hash code</summary>
    public override int GetHashCode()
    {
      if (string.IsNullOrEmpty(FeatureClassName))
        return 0;
      // Mixes in the asset role, where the segment node mixes in the segment role for the same
      // name.
      return FeatureClassName.GetHashCode() ^ Role.Asset.GetHashCode();
    }

    /// <summary>Inits with valid values</summary>
    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();
      // Nodes marked for deletion keep what the base set and get none of the defaults below.
      if (Operation == StructureOperation.Delete)
        return;

      OrientationBehavior = LrsOrientationBehavior.AfterAsset;
      Behavior = LrsBehavior.RoutingSpatial;
      LockGeometry = false;

      // Removing the placeholder leaves only the fixed text, whose length limits how many digits
      // the number may have.
      var prefix = Properties.Resources.LrsAssetFeatureClassNode_InitWithValidatingValues_Specify_AssetFC.Replace("{0}", string.Empty);
      // The bound is 10 raised to the room left under 30 characters, capped at 6, minus 1: a
      // 20-character prefix gives Next(1, 999999) and a 27-character prefix gives Next(1, 999), so
      // the number has no more digits than the room left.
      var value = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, Math.Min(30 - prefix.Length, 6))) - 1);
      FeatureClassName = string.Format(CultureInfo.CurrentCulture, Properties.Resources.LrsAssetFeatureClassNode_InitWithValidatingValues_Specify_AssetFC, value);
    }

    /// <summary>Compares trees</summary>
    public bool Equals([CanBeNull] LrsAssetFeatureClassNode other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>Compares trees</summary>
    public int CompareTo([CanBeNull] LrsAssetFeatureClassNode other)
    {
      if (other == null)
        return -1;
      // Names compare without regard to case under the invariant culture; a null argument returns
      // -1, so Equals(null) is false.
      return string.Compare(FeatureClassName, other.FeatureClassName, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
