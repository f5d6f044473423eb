/*
 * Shared base for LRS feature class nodes: it holds the feature class name and the parent link,
 * and exposes the parent as a LinearReferenceSystemNode through the generic interface. It also
 * declares that the name must be unique per parent among nodes of the same concrete type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Node for feature class</summary>
  [Serializable]
  [DefaultProperty("FeatureClassName")]
  [DebuggerDisplay("LrsFeatureClass: FeatureClassName={FeatureClassName}, Role={this.GetType().Name}; Op={Operation,nq}")]
  public abstract partial class LrsFeatureClassNode : StructureNode, IWithParent, IWithParent<LinearReferenceSystemNode>, IWithUniqueConstraints
  {
      private IWithChildren parent;
      private string featureClassName;

    /// <summary>Protected constructor</summary>
    protected LrsFeatureClassNode()
    {
    }

    /// <summary>Protected constructor</summary>
    protected LrsFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>Featureclass name</summary>
    [CanBeNull, PrimaryKeyProperty(UniqueConstraintType.UsedForExtendedCheck)]
    [XmlAttribute("FeatureClass")]
    public string FeatureClassName
    {
      get { return featureClassName; }
      // NormalizeToUpper is handed to ReplaceValue together with the new value.
      set { ReplaceValue(ref featureClassName, value, nameof(FeatureClassName), NormalizeToUpper); }
    }

    /// <summary>Compares trees</summary>
    public bool Equals([CanBeNull] LrsFeatureClassNode other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>Gets or sets the parent node</summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public virtual IWithChildren Parent
    {
      get { return parent; }
      set { ReplaceParent(ref parent, value, "Parent"); }
    }

    LinearReferenceSystemNode IWithParent<LinearReferenceSystemNode>.Parent
    {
      // This is a direct cast, so a parent of another IWithChildren type throws
      // InvalidCastException here, while null comes back as null.
      get { return (LinearReferenceSystemNode)Parent; }
      set { Parent = value; }
    }

    /// <inheritdoc cref="IWithUniqueConstraints.Constraints"/>
    public ICollection<UniqueConstraint> Constraints
    {
      get
      {
        // A new array is built on each read, and the key is a lambda, so it reflects the name at
        // check time. An asset class and a segment class both named X get the keys
        // "LrsAssetFeatureClassNode - X" and "LrsSegmentFeatureClassNode - X", which do not clash.
        return new[]
        {
          new UniqueConstraint(UniqueConstraintType.UniquePerParent, () => $"{GetType().Name} - {FeatureClassName}"),
        };
      }
    }
  }
}
