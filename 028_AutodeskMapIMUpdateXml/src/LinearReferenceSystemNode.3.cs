using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// <see cref="StructureNode"/> that contains information about a LinearReferencing System <see cref="LRSDefinition"/>.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("LRS: Prefix={" + nameof(Prefix) + "}; Op={" + nameof(StructureNode.Operation) + ",nq}")]
	public class LinearReferenceSystemNode :
		StructureNode,
		IWithParent,
		IWithChildren
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LinearReferenceSystemNode"/> class.
		/// </summary>
		public LinearReferenceSystemNode()
		{
			// Both collections are created with this node as owner, so the serialization getters
			// for the Specified flags never see null on a new instance.
			SegmentFeatureClasses = new ObservableCollection<LrsSegmentFeatureClassNode>(this);
			AssetFeatureClasses = new ObservableCollection<LrsAssetFeatureClassNode>(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearReferenceSystemNode"/> class.
		/// </summary>
		/// <param name="info">The information.</param>
		/// <param name="context">The context.</param>
		protected LinearReferenceSystemNode(
			[NotNull] SerializationInfo info,
			StreamingContext context) :
			base(info, context)
		{ }

		/// <summary>
		/// Gets or sets the name of <see cref="LRSDefinition"/>.
		/// </summary>
		/// <value>
		/// The name of the LRS.
		/// </value>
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
				ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME);
			}
		}

		/// <summary>
		/// Do NOT use this. It is only used by the XML/ProtoBuf serializer.
		/// </summary>
		/// <value>
		/// <c>TRUE</c> if the caption of this <see cref="StructureNode"/> has been set to a value; otherwise <c>FALSE</c>.
		/// </value>
		[Obsolete("Only for XML serializer")]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public bool CaptionSpecified
		{
			get
			{
				return Caption.RequiresSerialization;
			}

			// ReSharper disable once ValueParameterNotUsed
			set
			{}
		}

		/// <summary>
		/// Gets or sets the caption of the <see cref="LRSDefinition"/>, which is a localizable caption. This can be used for a neat user frontend.
		/// </summary>
		/// <value>
		/// The caption of the LRS.
		/// </value>
		[XmlElement("Caption")]
		[NotNull]
		public ResourceElement Caption
		{
			get
			{
				if (caption == null)
				{
					ReplaceResourceElement(
						ref caption,
						new ResourceElement(),
						Caption_PropertyChanged);
				}

				return caption;
			}

			set
			{
				ReplaceResourceElement(
					ref caption,
					value,
					Caption_PropertyChanged,
					null,
					CAPTION_ELEMENT_NAME);
			}
		}

		/// <summary>
		/// Gets or sets the prefix of the <see cref="LRSDefinition"/>.
		/// </summary>
		/// <value>
		/// The prefix of the LRS.
		/// </value>
		[XmlAttribute("Prefix")]
		[CanBeNull]
		[PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
		public string Prefix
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
		/// Gets or sets the offset system of the <see cref="LRSDefinition"/>.
		/// </summary>
		/// <value>
		/// offset system.
		/// </value>
		[XmlAttribute("OffsetSystem")]
		[TypeConverter(typeof(LocalizedEnumConverter))]
		[Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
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
		/// Do NOT use this. It is only used by the XML/ProtoBuf serializer.
		/// </summary>
		/// <value>
		/// <c>TRUE</c> if the <see cref="SegmentFeatureClasses"/> collection has any elements; otherwise <c>FALSE</c>.
		/// </value>
		[Obsolete("Only for XML serializer")]
		[XmlIgnore]
		[Browsable(false)]
		[DiffIgnore]
		public virtual bool SegmentFeatureClassesSpecified
		{
			get
			{
				// Reads the field directly; an empty collection is left out of the XML entirely.
				return segmentFeatureClasses.Count > 0;
			}

			// ReSharper disable once ValueParameterNotUsed
			set
			{
				/* Required for Serializer */
			}
		}

		/// <summary>
		/// Gets or sets the collection with the segment feature classes of this LRS.
		/// </summary>
		[XmlArray("SegmentConfigurations")]
		[NotNull]
		public ObservableCollection<LrsSegmentFeatureClassNode> SegmentFeatureClasses
		{
			get
			{
				return segmentFeatureClasses;
			}

			[DelegationMethod]
			set
			{
				// ReplaceCollection swaps the backing collection and rewires the change handler,
				// so AssetFeatureClassesChanged and SegmentFeatureClassesChanged keep firing after
				// a reassignment.
				ReplaceCollection(
					ref segmentFeatureClasses,
					value,
					(sender, args) => OnSegmentFeatureClassesCollectionChanged(args),
					nameof(SegmentFeatureClasses));
			}
		}

		/// <summary>
		/// Do NOT use this. It is only used by the XML/ProtoBuf serializer.
		/// </summary>
		/// <value>
		/// <c>TRUE</c> if the <see cref="AssetFeatureClasses"/> collection has any elements; otherwise <c>FALSE</c>.
		/// </value>
		[XmlIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		[DiffIgnore]
		public virtual bool AssetFeatureClassesSpecified
		{
			get
			{
				return AssetFeatureClasses.Count > 0;
			}

			// ReSharper disable once ValueParameterNotUsed
			set
			{
				/* Required for Serializer */
			}
		}

		/// <summary>
		/// Gets or sets the collection with the asset feature classes of this LRS.
		/// </summary>
		[XmlArray("AssetConfigurations")]
		[NotNull]
		public ObservableCollection<LrsAssetFeatureClassNode> AssetFeatureClasses
		{
			get
			{
				return assetFeatureClasses;
			}
			[DelegationMethod]
			set
			{
				ReplaceCollection(
					ref assetFeatureClasses,
					value,
					(sender, args) => OnAssetFeatureClassesCollectionChanged(args),
					nameof(AssetFeatureClasses));
			}
		}

		/// <summary>
		/// Occurs when <see cref="AssetFeatureClasses"/> or one of its <see cref="LrsAssetFeatureClassNode"/> changed.
		/// </summary>
		public event NotifyCollectionChangedEventHandler AssetFeatureClassesChanged;

		/// <summary>
		/// Occurs when <see cref="SegmentFeatureClasses"/> or one of its <see cref="LrsSegmentFeatureClassNode"/> changed.
		/// </summary>
		public event NotifyCollectionChangedEventHandler SegmentFeatureClassesChanged;

		private void OnAssetFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			// The handler is copied to a local first, so a subscriber removed on another thread
			// between the null check and the call cannot cause a null invocation.
			NotifyCollectionChangedEventHandler handler = AssetFeatureClassesChanged;
			if (!ReferenceEquals(null, handler))
				handler(this, e);
		}

		private void OnSegmentFeatureClassesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			NotifyCollectionChangedEventHandler handler = SegmentFeatureClassesChanged;
			if (!ReferenceEquals(null, handler))
				handler(this, e);
		}

		/// <summary>
		///   Deletes this LinearReferenceSystemNode instance from its <see cref="XmlUpdateNode.Parent"/>.<br />
		/// </summary>
		/// <returns>
		///   <c>true</c>, if the node the node is in a writable  <see cref="XmlUpdateNode.Parent"/>; oterwise <c>false</c>.
		/// </returns>
		public override bool Delete()
		{
			// A node without a parent cannot be removed and reports false instead of throwing.
			if (Parent == null)
				return false;

			return Parent.DeleteChild(this);
		}

		/// <summary>Compares this StructureNode to another StructureNode object and returns an integer that indicates whether the value of this instance is less than, equal to, or greater than the value of the specified object.</summary>
		/// <returns>A signed number indicating the relative values of this instance and the other parameter.  Value Description Less than zero This instance precedes <paramref name="other" /> in the sort order.  Zero This instance occurs in the same position in the sort order as <paramref name="other" />. Greater than zero This instance follows <paramref name="other" /> in the sort order.</returns>
		/// <param name="other">A StructureNode object to compare, or <c>null</c>.</param>
		public override int CompareTo(StructureNode other)
		{
			var otherNode = other as LinearReferenceSystemNode;

			// Any node that is not an LRS node sorts before this one, including null.
			if (otherNode == null)
				return -1;

			return CompareTo(otherNode);
		}

		/// <summary>
		/// Returns a value indicating whether this structure node and another <see cref="LinearReferenceSystemNode" />.
		/// are equal.
		/// </summary>
		/// <param name="other">The structure node to compare.</param>
		/// <returns>
		///   <c>TRUE</c> if the specified <see cref="LinearReferenceSystemNode" /> is equal to this instance; otherwise, <c>FALSE</c>.
		/// </returns>
		public bool Equals([CanBeNull] LinearReferenceSystemNode other)
		{
			// Equality follows CompareTo, so two nodes are equal when their prefixes match
			// ignoring case, whatever their names or collections.
			return CompareTo(other) == 0;
		}

		/// <summary>
		/// Compares to LRS NODE
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo([CanBeNull] LinearReferenceSystemNode other)
		{
			if (other == null)
				return -1;

			// The comparison ignores case, and GetHashCode below hashes the prefix ignoring case
			// as well.
			return String.Compare(Prefix, other.Prefix, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Returns the hash code of the <see cref="Prefix"/>.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="LinearReferenceSystemNode" />.
		/// </returns>
		public override int GetHashCode()
		{
			// Null and empty prefixes share the hash -1, matching the fact that they compare
			// equal.
			if (String.IsNullOrEmpty(Prefix))
				return -1;

			return StringComparer.InvariantCultureIgnoreCase.GetHashCode(Prefix);
		}

		/// <summary>
		/// Called after an object has been deserialized or a new instance has been created. This method
		/// has to guarantee, that all required values exist. This function is used to transform serialization
		/// values (such as environment variables or placeholders) into runtime values. The validation functiones are called
		/// (<see cref="XmlUpdateNode.Validate" /> resp. <see cref="XmlUpdateNode.ValidateRecursive" />), before this
		/// method is called. This method defaults any property, that has been returned by <see cref="XmlUpdateNode.ValidateIsDirty" />
		/// with its defaultValue (see <see cref="DefaultValueAttribute" />).
		/// </summary>
		public override void InitWithValidatingValues()
		{
			// The base defaults run first; for a delete operation nothing else is filled in.
			base.InitWithValidatingValues();

			// all other properties are not needed for an delete
			if (Operation == StructureOperation.Delete)
				return;

			// A new non-delete node always gets this offset system and a fresh random name and
			// prefix; existing values are overwritten.
			OffsetSystem = OffsetSystem.OffsetFeetUsPerMile;

			// The "{0}" placeholder is removed to measure how many characters the fixed text of
			// the default name takes.
			string baseName = Properties.Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName.Replace("{0}", string.Empty);
			// The upper bound keeps the name within seven characters. For example, a base name of
			// 3 characters gives Next(1, 9999), so the number has at most four digits.
			int randomNumber = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, 7 - baseName.Length)) - 1);

			// The same random number is used in both the name and the prefix, so the two defaults
			// belong together.
			Name = string.Format(Properties.Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS__DefaultName, randomNumber);

			Prefix = string.Format(Properties.Resources.LinearReferenceSystemNode_InitWithValidatingValues_LRS_DefaultPrefix, randomNumber);
		}

		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			OnPropertyChanged(CAPTION_ELEMENT_NAME);
		}

		#region Implementation of IWithParent

		IWithChildren IWithParent.Parent
		{
			get
			{
				return Parent;
			}
			set
			{
				// The cast throws InvalidCastException when the parent set through the interface
				// is not an UpdateVersionNode.
				Parent = (UpdateVersionNode) value;
			}
		}

		/// <summary>
		/// Gets or sets the parent <see cref="UpdateVersionNode"/> of this <see cref="LinearReferenceSystemNode"/>.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		[DiffIgnore]
		public UpdateVersionNode Parent
		{
			get
			{
				return parent;
			}
			set
			{
				// Strips the "set_" accessor prefix so the property-change name becomes "Parent".
				ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
			}
		}

		#endregion Implementation of IWithParent

		#region Implementation of IWithChildren

		/// <summary>
		/// Checks if this object contains the given child.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns><c>TRUE</c> if the given item should be managed by this instance; otherwise <c>FALSE</c>.</returns>
		public virtual bool Contains(
			[NotNull] IWithParent item)
		{
			if (ReferenceEquals(null, item))
				throw new ArgumentNullException("item");

			var asset = item as LrsAssetFeatureClassNode;
			if (asset != null)
				return Contains(asset);

			var segment = item as LrsSegmentFeatureClassNode;
			if (segment != null)
				return Contains(segment);

			return false;
		}

		/// <summary>
		/// Gets the appropriate collection for the given type.
		/// This method has to guarantee, that the returned collection is the right collection for the given <paramref name="itemType" />.
		/// </summary>
		/// <param name="itemType">The type of the item.</param>
		/// <returns>A <see cref="T:System.Collections.Generic.ICollection{T}" /> for the <paramref name="itemType" />. This collection
		///            should be modifiable (not read only).</returns>
		[NotNull]
		public virtual ICollection GetCollectionFromType(
			[NotNull] Type itemType)
		{
			if (ReferenceEquals(null, itemType))
				throw new ArgumentNullException("itemType");

			// Asset types are checked before segment types; an unknown type gets an empty array,
			// which callers cannot add to.
			if (typeof(LrsAssetFeatureClassNode).IsAssignableFrom(itemType))
				return AssetFeatureClasses;

			if (typeof(LrsSegmentFeatureClassNode).IsAssignableFrom(itemType))
				return SegmentFeatureClasses;

			return new IWithParent[0];
		}

		/// <summary>
		/// Removes the given item from the correct collection depending on item type.
		/// </summary>
		/// <param name="item">The item to delete.</param>
		/// <returns>
		///   <c>TRUE</c> if the item was succesfully removed; otherwise <c>FALSE</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="item" /> is null.</exception>
		/// <exception cref="NotSupportedException">The collection, that contains the <paramref name="item" /> is read only.</exception>
		[DelegationMethod]
		public virtual bool DeleteChild(
			[NotNull] IWithParent item)
		{
			if (ReferenceEquals(null, item))
				throw new ArgumentNullException("item");

			var asset = item as LrsAssetFeatureClassNode;
			if (asset != null)
				return DeleteChild(asset);

			var segment = item as LrsSegmentFeatureClassNode;
			if (segment != null)
				return DeleteChild(segment);

			// Unlike Contains, which returns false, an unsupported child type is an error here.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Checks the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns><c>TRUE</c> if the given item should be managed by this instance; otherwise <c>FALSE</c>.</returns>
		public bool Contains(
			[NotNull] LrsAssetFeatureClassNode item)
		{
			if (ReferenceEquals(null, item))
				throw new ArgumentNullException("item");

			return AssetFeatureClasses.Contains(item);
		}

		/// <summary>
		/// Checks the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns><c>TRUE</c> if the given item should be managed by this instance; otherwise <c>FALSE</c>.</returns>
		public bool Contains(
			[NotNull] LrsSegmentFeatureClassNode item)
		{
			if (ReferenceEquals(null, item))
				throw new ArgumentNullException("item");

			return SegmentFeatureClasses.Contains(item);
		}

		/// <summary>
		/// Removes the given child from the correct (depending on type of item) collection.
		/// </summary>
		/// <param name="item">The child to delete.</param>
		/// <returns>
		///   <c>TRUE</c> if the item was succesfully removed; otherwise <c>FALSE</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="item" /> is null.</exception>
		/// <exception cref="NotSupportedException">The collection, that contains the <paramref name="item" /> is read only.</exception>
		[DelegationMethod]
		public bool DeleteChild(
			[NotNull] LrsAssetFeatureClassNode item)
		{
			if (ReferenceEquals(null, item))
				throw new ArgumentNullException("item");

			return AssetFeatureClasses.Remove(item);
		}

		/// <summary>
		/// Removes the given child from the correct (depending on type of item) collection.
		/// </summary>
		/// <param name="item">The child to delete.</param>
		/// <returns>
		///   <c>TRUE</c> if the item was succesfully removed; otherwise <c>FALSE</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="item" /> is null.</exception>
		/// <exception cref="NotSupportedException">The collection, that contains the <paramref name="item" /> is read only.</exception>
		[DelegationMethod]
		public bool DeleteChild(
			[NotNull] LrsSegmentFeatureClassNode item)
		{
			if (ReferenceEquals(null, item))
				throw new ArgumentNullException("item");

			return SegmentFeatureClasses.Remove(item);
		}

		#endregion Implementation of IWithChildren
	}
}
