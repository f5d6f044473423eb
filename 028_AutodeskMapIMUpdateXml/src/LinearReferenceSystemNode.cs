using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Provides the LRS-prefix that is used to identify an LRS and the configurations for
    /// both the Segment and Asset label classes.
    /// </summary>
    [DebuggerDisplay("LRS: Prefix={Prefix}; Op={Operation,nq}")]
    [Serializable]
    public class LinearReferenceSystemNode : StructureNode, IWithParent, IWithChildren
    {
        private ObservableCollection<LrsAssetFeatureClassNode> assetFeatureClasses;
        private OffsetSystem offsetSystem;
        private ResourceElement caption;
        private String prefix;
        private UpdateVersionNode? parent;
        private ObservableCollection<LrsSegmentFeatureClassNode> segmentFeatureClasses;
        private const string CAPTION_ELEMENT_NAME = "Caption";
        private const string NAME_ATTRIBUTE_NAME = "Name";
        private const string OFFSET_SYSTEM_ATTRIBUTE_NAME = "OffsetSystem";
        private const string PREFIX_ATTRIBUTE_NAME = "Prefix";
        private string name;

        #region Constructors

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public LinearReferenceSystemNode()
        {
            // Both child lists are owned by this node. The deserialization constructor does not
            // create them, yet SegmentFeatureClassesSpecified reads the field directly.
            SegmentFeatureClasses = new ObservableCollection<LrsSegmentFeatureClassNode>(this);
            AssetFeatureClasses = new ObservableCollection<LrsAssetFeatureClassNode>(this);
        }

        /// <inheritdoc />
        protected LinearReferenceSystemNode([NotNull] SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }

        #endregion

        #region Public members
        /// <summary>
        /// Gets or sets the name of the LRS that is displayed when selecting a LRS or <code>null</code> if the <see cref="Prefix"/> should be used.
        /// </summary>
        [XmlAttribute("Name")]
        [CanBeNull]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Changes are reported under explicit attribute names because the XML names differ
                // from the property names.
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="Caption"/> property should be serialized to the output file
        /// with an element or not. This is necessary because <see cref="Caption"/> is of type <see cref="ResourceElement"/>
        /// and therefore makes implementing it difficult.
        /// </summary>
        /// <seealso cref="Caption"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool CaptionSpecified
        {
            get { return Caption.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets or sets the caption of the LRS that is displayed when selecting a LRS or <code>null</code> if the <see cref="Prefix"/> should be used.
        /// </summary>
        [XmlElement("Caption")]
        [NotNull]
        public ResourceElement Caption
        {
            get
            {
                if (caption == null)
                {
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, "Caption", null);
                }

                return caption;
            }
            set
            {
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, "Caption", CAPTION_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the prefix that is used on the LRS tables and fields for this LRS.
        /// </summary>
        [CanBeNull]
        [XmlAttribute("Prefix")]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public String Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                ReplaceValue(ref prefix, value, PREFIX_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the main offset system that is used with this LRS.
        /// </summary>
        [XmlAttribute("OffsetSystem")]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public OffsetSystem OffsetSystem
        {
            get
            {
                return offsetSystem;
            }
            set
            {
                ReplaceValue(ref offsetSystem, value, OFFSET_SYSTEM_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="SegmentFeatureClasses"/> collection should be serialized to the
        /// output file
        /// with an element or not. This is necessary because <see cref="SegmentFeatureClasses"/> is not guaranteed to be
        /// non-null. It also cannot be null because
        /// of interface requirements.
        /// </summary>
        /// <seealso cref="SegmentFeatureClasses"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public virtual bool SegmentFeatureClassesSpecified
        {
            // Reads the field, not the property, so an override of SegmentFeatureClasses does not
            // affect this check.
            get { return segmentFeatureClasses.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets or sets the list of configurations for the segment classes that are configured with this LRS.
        /// </summary>
        [NotNull]
        [XmlArray("SegmentConfigurations")]
        public ObservableCollection<LrsSegmentFeatureClassNode> SegmentFeatureClasses
        {
            get
            {
                return segmentFeatureClasses;
            }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref segmentFeatureClasses, value, (sender, args) => { OnSegmentFeatureClassesCollectionChanged(args); }, "SegmentFeatureClasses");
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="AssetFeatureClasses"/> collection should be serialized to the
        /// output file
        /// with an element or not. This is necessary because <see cref="AssetFeatureClasses"/> is not guaranteed to be
        /// non-null. It also cannot be null because
        /// of interface requirements.
        /// </summary>
        /// <seealso cref="AssetFeatureClasses"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public virtual bool AssetFeatureClassesSpecified
        {
            get { return AssetFeatureClasses.Count > 0; }
            set { }
        }

        /// <summary>
        /// Gets or sets the configurations for the asset classes that are configured with this LRS.
        /// </summary>
        [NotNull]
        [XmlArray("AssetConfigurations")]
        public ObservableCollection<LrsAssetFeatureClassNode> AssetFeatureClasses
        {
            get
            {
                return assetFeatureClasses;
            }
            [DelegationMethod]
            set
            {
                ReplaceCollection(ref assetFeatureClasses, value, (sender, args) => { OnAssetFeatureClassesCollectionChanged(args); }, "AssetFeatureClasses");
            }
        }

        #endregion

        /// <summary>
        /// Occurs when there was a change to the collection of <see cref="AssetFeatureClasses"/>.
        /// </summary>
        public event NotifyCollectionChangedEventHandler? AssetFeatureClassesChanged;

        /// <summary>
        /// Occurs when there was a change to the collection <see cref="SegmentFeatureClasses"/>.
        /// </summary>
        public event NotifyCollectionChangedEventHandler? SegmentFeatureClassesChanged;

        private void OnAssetFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            AssetFeatureClassesChanged?.Invoke(this, e);
        }

        private void OnSegmentFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            SegmentFeatureClassesChanged?.Invoke(this, e);
        }

        #region StructureNode members

        /// <inheritdoc/>
        public override bool Delete()
        {
            if (Parent == null)
                return false;

            return Parent.DeleteChild(this);
        }

        /// <inheritdoc/>
        public override int CompareTo(StructureNode other)
        {
            var typedOther = other as LinearReferenceSystemNode;
            if (typedOther == null)
                return -1;

            return CompareTo(typedOther);
        }

        #endregion

        #region IEquatable<LinearReferenceSystemNode>, IComparable<LinearReferenceSystemNode>

        /// <inheritdoc cref="object.Equals(object)"/>
        public bool Equals([CanBeNull] LinearReferenceSystemNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <inheritdoc cref="object.Equals(object)"/>
        public int CompareTo([CanBeNull] LinearReferenceSystemNode other)
        {
            if (other == null)
                return -1;
            // Prefixes are compared case-insensitively, so "abc" and "ABC" identify the same LRS.
            // Null sorts before any non-null prefix.
            return String.Compare(Prefix, other.Prefix, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc />
        public override Int32 GetHashCode()
        {
            // The prefix is hashed ignoring case, as CompareTo compares it. An empty or null prefix
            // hashes to -1.
            if (String.IsNullOrEmpty(Prefix))
                return -1;
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(Prefix);
        }
        #endregion

        /// <inheritdoc />
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            if (Operation == StructureOperation.Delete)
                return;

            OffsetSystem = OffsetSystem.Measured;
            // The placeholder is removed only to measure the fixed part of the name; that length
            // bounds how many digits the random number may have.
            var defaultNameBase = Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName.Replace("{0}", String.Empty);
            // The number is kept so that name and number fit in 7 characters. For example, a
            // 4-character base leaves 10^3, giving values from 1 to 998, since Next excludes the
            // upper bound of 999.
            var value = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, 7 - defaultNameBase.Length)) - 1);
            // Name and Prefix use the same number, so the default prefix can be traced back to the
            // default name.
            Name = String.Format(Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName, value);
            Prefix = String.Format(Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS_DefaultPrefix, value);
        }

        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(CAPTION_ELEMENT_NAME);
        }

        #region IWithParent, IWithChildren members
        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException when the new parent is not an
            // UpdateVersionNode; null passes through.
            set { Parent = (UpdateVersionNode) value; }
        }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public UpdateVersionNode? Parent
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

        /// <inheritdoc />
        public virtual bool Contains(IWithParent item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item is LrsAssetFeatureClassNode)
                return Contains((LrsAssetFeatureClassNode) item);

            if (item is LrsSegmentFeatureClassNode)
                return Contains((LrsSegmentFeatureClassNode) item);

            // Unknown child types are reported as absent rather than raising an error.
            return false;
        }

        /// <inheritdoc />
        [NotNull]
        public virtual ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null) throw new ArgumentNullException(nameof(itemType));

            if (typeof(LrsAssetFeatureClassNode).IsAssignableFrom(itemType))
            {
                return AssetFeatureClasses;
            }

            if (typeof(LrsSegmentFeatureClassNode).IsAssignableFrom(itemType))
            {
                return SegmentFeatureClasses;
            }

            // Unknown types receive a fresh empty array, so callers never get null and cannot add
            // to this node that way.
            return new IWithParent[] {};
        }


        /// <inheritdoc />
        [DelegationMethod]
        public virtual bool DeleteChild(IWithParent item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (item is LrsAssetFeatureClassNode)
                return DeleteChild((LrsAssetFeatureClassNode) item);
            if (item is LrsSegmentFeatureClassNode)
                return DeleteChild((LrsSegmentFeatureClassNode) item);
            // DeleteChild, unlike Contains, throws NotSupportedException for an unknown child
            // type.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public bool Contains([NotNull] LrsAssetFeatureClassNode item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return AssetFeatureClasses.Contains(item);
        }

        /// <inheritdoc />
        public bool Contains([NotNull] LrsSegmentFeatureClassNode item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return SegmentFeatureClasses.Contains(item);
        }

        /// <inheritdoc />
        [DelegationMethod]
        public bool DeleteChild([NotNull] LrsAssetFeatureClassNode item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return AssetFeatureClasses.Remove(item);
        }

        /// <inheritdoc />
        [DelegationMethod]
        public bool DeleteChild([NotNull] LrsSegmentFeatureClassNode item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return SegmentFeatureClasses.Remove(item);
        }

        #endregion
    }
}
