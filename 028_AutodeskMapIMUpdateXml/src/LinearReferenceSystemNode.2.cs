#region Using

using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using Autodesk.Map.IM.Update.Xml.Utils;

#endregion

namespace Autodesk.Map.IM.Update.Xml
{
  #region LinearReferenceSystemNode

  /// <summary>
  /// LRS node
  /// </summary>
  [Serializable]
  [DebuggerDisplay("LRS: Prefix={Prefix}; Op={Operation,nq}")]
  public class LinearReferenceSystemNode : StructureNode, 
                                           IWithParent,
                                           IWithChildren
  {
    #region Constructor

    /// <summary>
    /// Default constructor
    /// </summary>
    public LinearReferenceSystemNode()
    {
      // Both child collections are created with this node passed in, so nodes built with this
      // constructor never start with null collections.
      SegmentFeatureClasses = new ObservableCollection<LrsSegmentFeatureClassNode>(this);
      AssetFeatureClasses = new ObservableCollection<LrsAssetFeatureClassNode>(this);
    }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected LinearReferenceSystemNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// LRS name (attribute)
    /// </summary>
    [CanBeNull]
    [XmlAttribute("Name")]
    public string Name
    {
      get { return name; }
      set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME); }
    }

    /// <summary>
    /// Only for XML serializer
    /// </summary>
    [Obsolete("Only for XML serializer")]
    [Browsable(false)]
    [XmlIgnore]
    public bool CaptionSpecified
    {
      // XmlSerializer reads a public bool named CaptionSpecified to decide whether to write the
      // Caption element. The setter is empty, so a value set during deserialization has no effect.
      // Reading Caption creates it if missing, so this never meets null.
      get { return Caption.RequiresSerialization; }
      set { }
    }

    /// <summary>
    /// LRS caption (tag)
    /// </summary>
    [XmlElement("Caption")]
    [NotNull]
    public ResourceElement Caption
    {
      get
      {
        // The caption is created on first read, so the getter keeps its NotNull contract even when
        // no caption was ever set or deserialized.
        if (caption == null)
        {
          ReplaceResourceElement
          (
            ref caption,
            new ResourceElement(),
            Caption_PropertyChanged,
            null,
            null
          );
        }
        return caption;
      }
      set
      {
        ReplaceResourceElement
        (
          ref caption,
          value,
          Caption_PropertyChanged,
          null,
          CAPTION_ELEMENT_NAME
        );
      }
    }

    /// <summary>
    /// LRS prefix (attribute)
    /// </summary>
    [CanBeNull]
    [XmlAttribute("Prefix")]
    [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
    public string Prefix
    {
      get { return prefix; }
      set { ReplaceValue(ref prefix, value, PREFIX_ATTRIBUTE_NAME); }
    }

    /// <summary>
    /// OffsetSystem attribute
    /// </summary>
    [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(LocalizedEnumConverter))]
    [XmlAttribute("OffsetSystem")]
    public OffsetSystem OffsetSystem
    {
      get { return offsetSystem; }
      set { ReplaceValue(ref offsetSystem, value, OFFSET_SYSTEM_ATTRIBUTE_NAME); }
    }

    /// <summary>
    /// Only for XML serializer
    /// </summary>
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    [XmlIgnore]
    public virtual bool SegmentFeatureClassesSpecified
    {
      get
      {
        // XmlSerializer uses this to leave out the SegmentConfigurations element when there are no
        // segment nodes. It reads the field, so the collection must already exist.
        return segmentFeatureClasses.Count > 0;
      }
      set { }
    }

    /// <summary>
    /// LRS segment configurations 
    /// </summary>
    [NotNull]
    [XmlArray("SegmentConfigurations")]
    public ObservableCollection<LrsSegmentFeatureClassNode> SegmentFeatureClasses
    {
      get { return segmentFeatureClasses; }
      [DelegationMethod]
      set
      {
        // Replacing the collection routes its change notifications to
        // SegmentFeatureClassesChanged, with this node as sender instead of the collection.
        ReplaceCollection
        (
          ref segmentFeatureClasses,
          value,
          (sender, args) =>
          {
            OnSegmentFeatureClassesCollectionChanged(args);
          },
          "SegmentFeatureClasses"
        );
      }
    }

    /// <summary>
    /// Only for XML serializer
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public virtual bool AssetFeatureClassesSpecified
    {
      get
      {
        // The same rule applies to AssetConfigurations: the element is written only when at least
        // one asset node exists.
        return AssetFeatureClasses.Count > 0;
      }
      set { }
    }

    /// <summary>
    /// LRS asset configurations nodes
    /// </summary>
    [Editor(typeof(ExternalEditor), typeof(UITypeEditor))]
    [NotNull]
    [XmlArray("AssetConfigurations")]
    public ObservableCollection<LrsAssetFeatureClassNode> AssetFeatureClasses
    {
      get { return assetFeatureClasses; }
      [DelegationMethod]
      set
      {
        // Asset collection changes are forwarded to AssetFeatureClassesChanged in the same way.
        ReplaceCollection
        (
          ref assetFeatureClasses,
          value,
          (sender, args) =>
          {
            OnAssetFeatureClassesCollectionChanged(args);
          },
          "AssetFeatureClasses"
        );
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when asset feature classes were changed
    /// </summary>
    public event NotifyCollectionChangedEventHandler AssetFeatureClassesChanged;

    /// <summary>
    /// Occurs when segment feature classes were changed
    /// </summary>
    public event NotifyCollectionChangedEventHandler SegmentFeatureClassesChanged;

    #endregion

    #region Private methods 

    private void OnAssetFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
      // Copying the handler to a local first means an unsubscribe on another thread between the
      // null check and the call cannot leave a null delegate to invoke.
      NotifyCollectionChangedEventHandler eh = AssetFeatureClassesChanged;
      if (!ReferenceEquals(null, eh))
      {
        eh(this, e);
      }
    }

    private void OnSegmentFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
    {
      NotifyCollectionChangedEventHandler eh = SegmentFeatureClassesChanged;
      if (!ReferenceEquals(null, eh))
      {
        eh(this, e);
      }
    } 
    #endregion

    #region Overridden methods

    /// <summary>
    /// Deletes itself from a parent nodes
    /// </summary>
    /// <returns></returns>
    public override bool Delete()
    {
      // A detached node has no parent to delete from and reports false.
      if (Parent == null)
      {
        return false;
      }

      return Parent.DeleteChild(this);
    }

    /// <summary>
    /// Compares two nodes to detect moved nodes. Compares prefixes.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>Zero if both objexts are equal, positive number if current element is greater and negative number if current element is less.</returns>
    public override int CompareTo(StructureNode other)
    {
      LinearReferenceSystemNode otherNode = other as LinearReferenceSystemNode;
      if (otherNode == null)
      {
        // Null or a node of another type makes this node sort first, and the two never compare
        // equal.
        return -1;
      }

      return CompareTo(otherNode);
    }

    /// <summary>
    /// Determines whether the specified LRS is equal to this instance.
    /// </summary>
    /// <param name="other">The LRS node to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="LinearReferenceSystemNode" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals([CanBeNull] LinearReferenceSystemNode other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>
    /// Compares this current <see cref="LinearReferenceSystemNode" /> object with the specified object.
    /// </summary>
    /// <param name="other">The object to compare with this instance.</param>
    /// <returns>
    /// A value less than zero if the current instance is less than the <paramref name="other" /> parameter.
    /// </returns>
    public int CompareTo([CanBeNull] LinearReferenceSystemNode other)
    {
      if (other == null)
      {
        return -1;
      }

      // Prefixes compare invariant and case-insensitive, so "RD" and "rd" name the same LRS. A
      // null prefix sorts before any non-null prefix.
      return string.Compare(Prefix, other.Prefix, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      if (string.IsNullOrEmpty(Prefix))
      {
        // A null or empty prefix always hashes to -1.
        return -1;
      }

      return Prefix.GetHashCode();
    }

    /// <summary>
    /// Inits children with values if their primary key has unique constraint type unique per parent and 
    /// sets randomly generated default value to this node primary key.
    /// </summary>
    public override void InitWithValidatingValues()
    {
      // The base call runs first, so children are initialised even for a node marked for deletion.
      base.InitWithValidatingValues();

      if (Operation == StructureOperation.Delete)
      {
        return;
      }

      // The offset system gets a fixed default; only the name and prefix are randomised.
      OffsetSystem = OffsetSystem.LeftToRight;

      // Only the name template is measured. The prefix template below gets the same number without
      // its own length check.
      string specify = Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName.Replace("{0}", string.Empty);
      // Unlike the feature class nodes, there is no cap here, so the number has at most 7 - fixed
      // length digits. Example: a fixed part of 4 characters gives 10^3 - 1 = 999, so the number
      // is 1 to 998 and the name is at most 7 characters. The fixed part must stay under 7
      // characters. At 7 or more the bound rounds to 1 or below, the upper limit becomes 0 or
      // less, and Random.Next throws.
      int hh = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, 7 - specify.Length)) - 1);

      Name = string.Format(Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName, hh);
      // Name and prefix share one random number, so a generated pair always carries the same
      // digits. Prefix is the primary key and must be unique per type.
      Prefix = string.Format(Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS_DefaultPrefix, hh);
    }

    #endregion

    #region Event handlers

    private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
      OnPropertyChanged(CAPTION_ELEMENT_NAME);
    } 

    #endregion

    #region IWithParent implementations

    IWithChildren IWithParent.Parent
    {
      get { return Parent; }
      // The cast throws InvalidCastException when the new parent is not an UpdateVersionNode. Null
      // passes through and detaches the node.
      set { Parent = (UpdateVersionNode)value; }
    }

    /// <summary>
    /// Parent of this LRS node
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public UpdateVersionNode Parent
    {
      get { return parent; }
      set { ReplaceParent(ref parent, value, "Parent"); }
    }

    #endregion

    #region IWithChildren implementation

    /// <summary>
    /// Checks if the instance contains child node.
    /// </summary>
    /// <param name="item">Child node.</param>
    /// <returns>True if <paramref name="item"/> is contained in that collection, false otherwise.</returns>
    public virtual bool Contains([NotNull] IWithParent item)
    {
      if (ReferenceEquals(null, item))
      {
        throw new ArgumentNullException("item");
      }

      // Any other IWithParent type is not a child of this node and yields false.
      if (item is LrsAssetFeatureClassNode)
      {
        return Contains((LrsAssetFeatureClassNode)item);
      }

      if (item is LrsSegmentFeatureClassNode)
      {
        return Contains((LrsSegmentFeatureClassNode)item);
      }

      return false;
    }

    /// <summary>
    /// Retrieves an appropriate child node collection from the instance.
    /// </summary>
    /// <param name="itemType">Child node type.</param>
    /// <returns>A collection instance.</returns>
    [NotNull]
    public virtual ICollection GetCollectionFromType
    (
      [NotNull] Type itemType
    )
    {
      if (ReferenceEquals(null, itemType))
      {
        throw new ArgumentNullException("itemType");
      }

      // IsAssignableFrom also routes subclasses of each node type to the same collection.
      if (typeof(LrsAssetFeatureClassNode).IsAssignableFrom(itemType))
      {
        return AssetFeatureClasses;
      }

      if (typeof(LrsSegmentFeatureClassNode).IsAssignableFrom(itemType))
      {
        return SegmentFeatureClasses;
      }

      // The result is never null. For unknown types it is a new empty array that belongs to no
      // node.
      return new IWithParent[0];
    }

    /// <summary>
    /// Deletes child node from instance.
    /// </summary>
    /// <param name="item">Child node.</param>
    /// <returns>True is delete operation is successful, false otherwise.</returns>
    [DelegationMethod]
    public virtual bool DeleteChild([NotNull] IWithParent item)
    {
      if (ReferenceEquals(null, item))
      {
        throw new ArgumentNullException("item");
      }

      if (item is LrsAssetFeatureClassNode)
      {
        return DeleteChild((LrsAssetFeatureClassNode)item);
      }

      if (item is LrsSegmentFeatureClassNode)
      {
        return DeleteChild((LrsSegmentFeatureClassNode)item);
      }

      // Contains answers false for other node types, but deleting one throws
      // NotSupportedException.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Checks if the LinearReferenceSystemNode contains particular LrsAssetFeatureClassNode.
    /// </summary>
    /// <param name="item">LrsAssetFeatureClassNode node.</param>
    /// <returns>True if <paramref name="item"/> belongs to the node, false otherwise.</returns>
    public bool Contains([NotNull] LrsAssetFeatureClassNode item)
    {
      if (ReferenceEquals(null, item))
      {
        throw new ArgumentNullException("item");
      }

      return AssetFeatureClasses.Contains(item);
    }

    /// <summary>
    /// Checks if the LinearReferenceSystemNode contains particular LrsSegmentFeatureClassNode.
    /// </summary>
    /// <param name="item">LrsSegmentFeatureClassNode node.</param>
    /// <returns>True if <paramref name="item"/> belongs to the node, false otherwise.</returns>
    public bool Contains([NotNull] LrsSegmentFeatureClassNode item)
    {
      if (ReferenceEquals(null, item))
      {
        throw new ArgumentNullException("item");
      }

      return SegmentFeatureClasses.Contains(item);
    }

    /// <summary>
    /// Deletes LRS asset feature class node from the <see cref="LinearReferenceSystemNode"/>.
    /// </summary>
    /// <param name="item">LrsAssetFeatureClassNode node.</param>
    /// <returns>True if delete succeded, false otherwise.</returns>
    [DelegationMethod]
    public bool DeleteChild([NotNull] LrsAssetFeatureClassNode item)
    {
      if (ReferenceEquals(null, item))
      {
        throw new ArgumentNullException("item");
      }

      // Returns false when the node is not in the collection, and nothing changes.
      return AssetFeatureClasses.Remove(item);
    }

    /// <summary>
    /// Deletes LRS segment feature class node from the <see cref="LinearReferenceSystemNode"/>.
    /// </summary>
    /// <param name="item">LrsSegmentFeatureClassNode node.</param>
    /// <returns>True if delete succeded, false otherwise.</returns>
    [DelegationMethod]
    public bool DeleteChild([NotNull] LrsSegmentFeatureClassNode item)
    {
      if (ReferenceEquals(null, item))
      {
        throw new ArgumentNullException("item");
      }

      return SegmentFeatureClasses.Remove(item);
    }

    #endregion
  }

  #endregion

  #region NodeReference

  /// <summary>
  /// Base class for node references.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("Reference to: {ReferencedNodeName}; Op={Operation,nq}")]
  [DefaultProperty("ReferencedNodeName")]
  public abstract class NodeReference : StructureNode,
                                        IWithParent
  {
    #region Properties

    /// <summary>
    /// Name of node, that is referered by current reference node.
    /// </summary>
    [CanBeNull]
    [XmlText]
    [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
    public string ReferencedNodeName
    {
      get
      {
        return referencedNodeName;
      }
      set
      {
        ReplaceValue(ref referencedNodeName, value, "ReferencedNodeName");
      }
    }

    #endregion

    #region Protected constructors
    /// <summary>
    /// Default constructor
    /// </summary>
    protected NodeReference() { }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected NodeReference(
      [NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    } 

    #endregion

    #region Public methods

    /// <summary>
    /// Deletes itself from a parent nodes
    /// </summary>
    /// <returns></returns>
    public override bool Delete()
    {
      if (Parent == null)
      {
        return false;
      }

      return Parent.DeleteChild(this);
    }

    /// <summary>
    /// Compares two nodes to detect moved nodes. Compares referenced node names.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>Zero if both objexts are equal, positive number if current element is greater and negative number if current element is less.</returns>
    public override int CompareTo(StructureNode other)
    {
      // Any NodeReference subclass qualifies here. The comparison looks only at the referenced
      // name, not the concrete type.
      NodeReference otherNode = other as NodeReference;
      if (otherNode == null)
      {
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
      if (string.IsNullOrEmpty(ReferencedNodeName))
      {
        return 0;
      }

      return ReferencedNodeName.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified node reference is equal to this instance.
    /// </summary>
    /// <param name="other">The attribute reference to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="NodeReference" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals([CanBeNull] NodeReference other)
    {
      return CompareTo(other) == 0;
    }

    /// <summary>
    /// Compares this current <see cref="NodeReference" /> object with the specified object.
    /// </summary>
    /// <param name="other">The object to compare with this instance.</param>
    /// <returns>
    /// A value less than zero if the current instance is less than the <paramref name="other" /> parameter.
    /// </returns>
    public int CompareTo([CanBeNull] NodeReference other)
    {
      if (other == null)
      {
        return -1;
      }

      // The comparison is invariant and case-insensitive. A null name sorts before any non-null
      // name.
      return string.Compare(ReferencedNodeName, other.ReferencedNodeName, StringComparison.InvariantCultureIgnoreCase);
    }

    #endregion

    #region IWithParent implementation

    /// <summary>
    /// Parent of this <see cref="NodeReference"/> node.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public IWithChildren Parent
    {
      get
      {
        return parent;
      }
      set
      {
        ReplaceParent(ref parent, value, "Parent");
      }
    }

    #endregion

    #region Overridden methods

    /// <summary>
    /// Inits children with values if their primary key has unique constraint type unique per parent and 
    /// sets randomly generated default value to this node primary key.
    /// </summary>
    public override void InitWithValidatingValues()
    {
      base.InitWithValidatingValues();

      // References marked for deletion keep their existing name.
      if (Operation == StructureOperation.Delete)
      {
        return;
      }

      // The upper bound is exclusive, so the number is 1 to 999998. The name is "REF_" plus up to
      // six digits, at most 10 characters, and must be unique per parent.
      ReferencedNodeName = "REF_" + randomGeneratorForDefaultValues.Next(1, 999999);
    }

    #endregion
  }

  #endregion

  #region CommonNodeReference

  /// <summary>
  /// Creator of domain node reference.
  /// </summary>
  [Serializable]
  public class CommonNodeReference : NodeReference
  {
    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public CommonNodeReference() { }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected CommonNodeReference(
      [NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    } 

    #endregion

    #region Overridden methods

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // XOR with a constant string hash keeps CommonNodeReference apart from other NodeReference
      // subclasses with the same name. A null or empty name hashes to the constant's hash alone.
      return base.GetHashCode() ^ "CommonNodeReference".GetHashCode();
    }

    #endregion
  }

  #endregion
}
