#region Using

using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Drawing.Design;

#endregion

namespace Autodesk.Map.IM.Update.Xml
{
  #region LrsAssetFeatureClassNode

  /// <summary>
  /// LRS asset feature class node
  /// </summary>
  [Serializable]
  [DebuggerDisplay("LrsAssetFeatureClassNode: FeatureClassName={FeatureClassName}; Op={Operation,nq}")]
  public class LrsAssetFeatureClassNode: LrsFeatureClassNode
  {
    #region Constructor

    /// <summary>
    /// Class constructor
    /// </summary>
    public LrsAssetFeatureClassNode() { }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected LrsAssetFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion

    #region Properties

    /// <summary>
    /// LrsBehavior attribute
    /// </summary>
    [XmlAttribute("Behavior")]
    public LrsBehavior Behavior
    {
      get { return behavior; }
      set { ReplaceValue(ref behavior, value, BEHAVIOR_ATTRIBUTE_NAME); }
    }


    /// <summary>
    /// LrsOrientationBehavior attribute
    /// </summary>
    [XmlAttribute("OrientationBehavior")]
    public LrsOrientationBehavior OrientationBehavior
    {
      get { return orientationBehavior; }
      set { ReplaceValue(ref orientationBehavior, value, ORIENTATION_BEHAVIOR_ATTRIBUTE_NAME); }
    }


    /// <summary>
    /// LockGeometry attribute
    /// </summary>
    [XmlAttribute("LockGeometry")]
    public bool LockGeometry
    {
      get { return lockGeometry; }
      set { ReplaceValue(ref lockGeometry, value, LOCK_GEOMETRY_ATTRIBUTE_NAME); }
    }
    #endregion

    #region Overridden methods

    /// <summary>
    /// Deletes itself from a parent nodes
    /// </summary>
    /// <returns></returns>
    public override bool Delete()
    {
      // A node without a parent has nothing to delete from and reports false. Otherwise the
      // parent's removal result is returned.
      if (ReferenceEquals(null, Parent))
      {
        return false;
      }

      return Parent.DeleteChild(this);
    }

    /// <summary>
    /// Compares two nodes to detect moved nodes. Compares feature class names.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>Zero if both objexts are equal, positive number if current element is greater and negative number if current element is less.</returns>
    public override int CompareTo(StructureNode other)
    {
      LrsAssetFeatureClassNode otherNode = other as LrsAssetFeatureClassNode;
      if (ReferenceEquals(null, otherNode))
      {
        // Null or any node that is not an asset node makes this node sort first, and the two never
        // compare equal.
        return -1;
      }

      return CompareTo(otherNode);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // A null or empty name always hashes to 0.
      if (string.IsNullOrEmpty(FeatureClassName))
      {
        return 0;
      }

      // XOR with the role's hash keeps an asset node and a segment node with the same feature
      // class name from sharing a hash code. The enum is boxed only to call GetHashCode.
      return StringComparer.InvariantCultureIgnoreCase.GetHashCode(FeatureClassName) ^ ((object)Role.Asset).GetHashCode();
    }

    /// <summary>
    /// Inits children with values if their primary key has unique constraint type unique per parent and 
    /// sets randomly generated default value to this node primary key.
    /// </summary>
    public override void InitWithValidatingValues()
    {
      // The base call runs first, so children are initialised even when this node is marked for
      // deletion. Only this node's own values are left untouched in that case.
      base.InitWithValidatingValues();

      if (Operation == StructureOperation.Delete)
      {
        return;
      }

      // These fixed defaults are set before the name; only the name is randomised.
      OrientationBehavior = LrsOrientationBehavior.WithGeometryAndMeasureOrder;
      Behavior = LrsBehavior.Persistent;
      LockGeometry = false;

      // Removing the placeholder leaves only the fixed text of the template. Its length limits how
      // many digits the random number may add.
      string specify = Resources.LrsAssetFeatureClassNode_InitWithValidatingValues_Specify_AssetFC.Replace("{0}", string.Empty);
      // Random.Next excludes its upper bound, so the number has at most min(30 - fixed length, 6)
      // digits and the formatted name stays within 30 characters. Example: a fixed part of 25
      // characters gives 10^5 - 1 = 99999, so the number is 1 to 99998. The fixed part must stay
      // under 30 characters; at 30 the bound becomes 0 and Random.Next throws.
      int hh = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, Math.Min(30 - specify.Length, 6))) - 1);
      FeatureClassName = string.Format(Resources.LrsAssetFeatureClassNode_InitWithValidatingValues_Specify_AssetFC, hh);
    }



    /// <summary>
    /// Determines whether the specified LRS asset is equal to this instance.
    /// </summary>
    /// <param name="other">The LRS asset to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="LrsAssetFeatureClassNode" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals([CanBeNull] LrsAssetFeatureClassNode other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>
    /// Compares this current <see cref="LrsAssetFeatureClassNode" /> object with the object given in the parameter <paramref name="other" />
    /// </summary>
    /// <param name="other">Right hand object to compare to the left hand one.</param>
    /// <returns>
    /// Zero if objects are equal.
    /// Positive number if current instance is greater than the other.
    /// Negative number if current instance is less than the other.
    /// </returns>
    public int CompareTo([CanBeNull] LrsAssetFeatureClassNode other)
    {
      if (ReferenceEquals(null, other))
      {
        return -1;
      }

      // The comparison is invariant and case-insensitive, so "Roads" and "ROADS" compare equal and
      // Equals treats them as the same node. A null name sorts before any non-null name, and two
      // null names are equal.
      return string.Compare(FeatureClassName, other.FeatureClassName, StringComparison.InvariantCultureIgnoreCase);
    }


    #endregion
  }

  #endregion

  #region LrsSegmentFeatureClassNode

  /// <summary>
  /// LRS segment feature class node
  /// </summary>
  [Serializable]
  [DebuggerDisplay("LrsSegmentFeatureClassNode: FeatureClassName={FeatureClassName}; Op={Operation,nq}")]
  public class LrsSegmentFeatureClassNode : LrsFeatureClassNode
  {
    #region Constructor

    /// <summary>
    /// Class constructor
    /// </summary>
    public LrsSegmentFeatureClassNode() { }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected LrsSegmentFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion

    #region Overridden methods

    /// <summary>
    /// Deletes itself from a parent nodes
    /// </summary>
    /// <returns></returns>
    public override bool Delete()
    {
      if (ReferenceEquals(null, Parent))
      {
        return false;
      }

      return Parent.DeleteChild(this);
    }

    /// <summary>
    /// Compares two nodes to detect moved nodes. Compares feature class names.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>Zero if both objexts are equal, positive number if current element is greater and negative number if current element is less.</returns>
    public override int CompareTo(StructureNode other)
    {
      LrsSegmentFeatureClassNode otherNode = other as LrsSegmentFeatureClassNode;
      if (ReferenceEquals(null, otherNode))
      {
        // Null or any node that is not a segment node makes this node sort first, and the two
        // never compare equal.
        return -1;
      }

      return CompareTo(otherNode);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      if (string.IsNullOrEmpty(FeatureClassName))
      {
        return 0;
      }

      // Role.Segment here and Role.Asset in the asset node keep the two node kinds apart in hash
      // tables.
      return StringComparer.InvariantCultureIgnoreCase.GetHashCode(FeatureClassName) ^ ((object)Role.Segment).GetHashCode();
    }

    /// <summary>
    /// Inits children with values if their primary key has unique constraint type unique per parent and 
    /// sets randomly generated default value to this node primary key.
    /// </summary>
    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();

      // Nodes marked for deletion keep their existing name.
      if (Operation == StructureOperation.Delete)
      {
        return;
      }

      string specify = Resources.LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC.Replace("{0}", string.Empty);
      // Same bound as for asset nodes. Example: a fixed part of 24 characters gives 10^6 - 1 =
      // 999999, so the number is 1 to 999998 and the name is at most 30 characters.
      int hh = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, Math.Min(30 - specify.Length, 6))) - 1);
      FeatureClassName = string.Format(Resources.LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC, hh);
    }



    /// <summary>
    /// Determines whether the specified LRS segment is equal to this instance.
    /// </summary>
    /// <param name="other">The LRS segment to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="LrsSegmentFeatureClassNode" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals([CanBeNull] LrsSegmentFeatureClassNode other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>
    /// Compares this current <see cref="LrsSegmentFeatureClassNode" /> object with the object given in the parameter <paramref name="other" />
    /// </summary>
    /// <param name="other">Right hand object to compare to the left hand one.</param>
    /// <returns>
    /// Zero if objects are equal.
    /// Positive number if current instance is greater than the other.
    /// Negative number if current instance is less than the other.
    /// </returns>
    public int CompareTo([CanBeNull] LrsSegmentFeatureClassNode other)
    {
      if (ReferenceEquals(null, other))
      {
        return -1;
      }

      return string.Compare(FeatureClassName, other.FeatureClassName, StringComparison.InvariantCultureIgnoreCase);
    }


    #endregion
  }

  #endregion
}
