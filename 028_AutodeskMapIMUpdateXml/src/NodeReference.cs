/*
 * Base for nodes that point at another node by name: the name is the element's XML text and a
 * per-parent primary key. Ordering, equality and hashing all rest on that name, and deletion goes
 * through the parent. The parent link is kept out of XML, diffs and the property grid.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Base class for all other node references</summary>
  [Serializable]
  [DefaultProperty("ReferencedNodeName")]
  [DebuggerDisplay("Reference to: {ReferencedNodeName}; Op={Operation,nq}")]
  public abstract partial class NodeReference : StructureNode, IWithParent
  {
      private IWithChildren parent;
      private string referencedNodeName;

    /// <summary>Node name of the node that should be referenced</summary>
    [CanBeNull]
    [XmlText]
    [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
    public string ReferencedNodeName
    {
      get { return referencedNodeName; }
      set { ReplaceValue(ref referencedNodeName, value, nameof(ReferencedNodeName)); }
    }

    /// <summary>Constructor</summary>
    protected NodeReference()
    {
    }

    /// <summary>Protected Constructor</summary>
    protected NodeReference([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>Deletes this node from parent</summary>
    public override bool Delete()
    {
      if (Parent == null)
        return false;
      // Returns whatever DeleteChild reports; a reference without a parent returns false and
      // changes nothing.
      return Parent.DeleteChild(this);
    }

    /// <summary>Compares nodes</summary>
    public override int CompareTo(StructureNode other)
    {
      // Any NodeReference subtype is compared by name here, so references of different subtypes
      // with the same name compare as 0.
      var node = other as NodeReference;
      if (node == null)
        return -1;
      return CompareTo(node);
    }

    /// <summary>Returns hash code</summary>
    public override int GetHashCode()
    {
      // Null and empty names both hash to 0; other names use the case-sensitive string hash.
      if (string.IsNullOrEmpty(ReferencedNodeName))
        return 0;
      return ReferencedNodeName.GetHashCode();
    }

    /// <summary>Compares trees</summary>
    public bool Equals([CanBeNull] NodeReference other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>Compares trees</summary>
    public int CompareTo([CanBeNull] NodeReference other)
    {
      if (other == null)
        return -1;
      // Comparison ignores case under the invariant culture, so "Pipe" and "PIPE" compare as 0.
      return string.Compare(ReferencedNodeName, other.ReferencedNodeName, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>Gets or sets the parent node</summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public IWithChildren Parent
    {
      get { return parent; }
      set { ReplaceParent(ref parent, value, "Parent"); }
    }

    /// <summary>Inits with valid values</summary>
    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();
      if (Operation == StructureOperation.Delete)
        return;

      // A random suffix from Next(1, 999999) gives a name such as REF_42.
      ReferencedNodeName = $"REF_{randomGeneratorForDefaultValues.Next(1, 999999)}";
    }
  }
}
