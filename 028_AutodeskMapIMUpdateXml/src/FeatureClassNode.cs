using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// A node representation of a feature class: its attributes, indexes, data rows and the label
	/// classes and views below it.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(FeatureClassViewNode))]
	[DebuggerDisplay("FeatureClass: Name={" + nameof(Name) + "}; Op={" + nameof(Operation) + ",nq}")]
	public partial class FeatureClassNode : StructureNode, IWithParent, IWithParent<TopicNode>, IWithChildren, IWithChildren<TableAttributeNode>, IEquatable<string>
	{
		protected const string NAME_ATTRIBUTE_NAME = "Name";

		private string name;
		private string modelFeatureClass;
		private FeatureClassType type;
		private ResourceElement caption;
		private IWithChildren parent;
		private ObservableCollection<TableAttributeNode> attributes;
		private ObservableCollection<IndexNode> indexes;
		private ObservableCollection<RowNode> dataRows;
		private ObservableCollection<CommonNodeReference> commonClasses;
		private LabelFeatureClassNode labelFeatureClass;

		public FeatureClassNode()
		{
			Attributes = new ObservableCollection<TableAttributeNode>(this);
			Indexes = new ObservableCollection<IndexNode>(this);
			DataRows = new ObservableCollection<RowNode>(this);
			CommonClasses = new ObservableCollection<CommonNodeReference>(this);
		}

		protected FeatureClassNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		[CanBeNull]
		[XmlAttribute("Name")]
		[PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
		public virtual string Name
		{
			get { return name; }
			set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
		}

		/// <summary>
		/// Gets or sets the name of the model feature class this feature class is built from.
		/// </summary>
		[CanBeNull]
		[XmlAttribute("ModelFeatureClass")]
		public virtual string ModelFeatureClass
		{
			get { return modelFeatureClass; }
			set { ReplaceValue(ref modelFeatureClass, value, "ModelFeatureClass", NormalizeToUpper); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public virtual bool TypeSpecified
		{
			get { return true; }
			set { } // do nothing with value
		}

		[XmlAttribute("Type")]
		public virtual FeatureClassType Type
		{
			get { return type; }
			set
			{
				if (type != value)
				{
					type = value;
					OnPropertyChanged("Type");
				}
			}
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CaptionSpecified
		{
			get { return Caption.RequiresSerialization; }
			set { } // do nothing with value
		}

		[NotNull]
		[XmlElement]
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
			set { ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, "Caption", "Caption"); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public virtual bool AttributesSpecified
		{
			get { return Attributes.Count > 0; }
			set { } // do nothing with value
		}

		[NotNull, XmlArray("Attributes")]
		public virtual System.Collections.ObjectModel.ObservableCollection<TableAttributeNode> Attributes
		{
			get { return attributes; }
			set { ReplaceCollection(ref attributes, (ObservableCollection<TableAttributeNode>)value, OnChildCollectionChanged, "Attributes"); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool IndexesSpecified
		{
			get { return Indexes.Count > 0; }
			set { } // do nothing with value
		}

		[NotNull, XmlArray]
		public virtual System.Collections.ObjectModel.ObservableCollection<IndexNode> Indexes
		{
			get { return indexes; }
			set { ReplaceCollection(ref indexes, (ObservableCollection<IndexNode>)value, OnChildCollectionChanged, "Indexes"); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool DataRowsSpecified
		{
			get { return DataRows.Count > 0; }
			set { } // do nothing with value
		}

		[NotNull, XmlArray, XmlArrayItem("DataRow")]
		public virtual System.Collections.ObjectModel.ObservableCollection<RowNode> DataRows
		{
			get { return dataRows; }
			set { ReplaceCollection(ref dataRows, (ObservableCollection<RowNode>)value, OnChildCollectionChanged, "DataRows"); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CommonClassesSpecified
		{
			get { return CommonClasses.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		/// Gets or sets the references to the common classes whose attributes this feature class gets.
		/// </summary>
		[NotNull, XmlArray("CommonClasses")]
		public ObservableCollection<CommonNodeReference> CommonClasses
		{
			get { return commonClasses; }
			set { ReplaceCollection(ref commonClasses, value, OnChildCollectionChanged, "CommonClasses"); }
		}

		/// <summary>
		/// Gets or sets the label feature class of this feature class.
		/// </summary>
		[CanBeNull]
		[XmlElement]
		public LabelFeatureClassNode LabelFeatureClass
		{
			get { return labelFeatureClass; }
			set
			{
				var old = labelFeatureClass;
				if (ReplaceValue(ref labelFeatureClass, value, "LabelFeatureClass"))
				{
					if (old != null && old.Parent == this)
					{
						old.Parent = null;
					}

					if (value != null)
					{
						value.Parent = this;
					}
				}
			}
		}

		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public virtual IWithChildren Parent
		{
			get { return parent; }
			set { ReplaceParent(ref parent, value, "Parent"); }
		}

		TopicNode IWithParent<TopicNode>.Parent
		{
			get { return Parent as TopicNode; }
			set { Parent = value; }
		}

		public override bool Delete()
		{
			if (Parent == null)
			{
				return false;
			}

			return Parent.DeleteChild(this);
		}

		public override int CompareTo(StructureNode other)
		{
			var node = other as FeatureClassNode;
			if (node == null)
			{
				return 1;
			}

			return string.Compare(Name, node.Name, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.ToUpperInvariant().GetHashCode();
		}

		public bool Equals(string other)
		{
			return string.Equals(Name, other);
		}

		public virtual bool Contains([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			var collection = GetCollectionFromType(item.GetType()) as IList;
			return collection != null && collection.Contains(item);
		}

		[NotNull]
		public virtual ICollection GetCollectionFromType([NotNull] Type itemType)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

			if (typeof(TableAttributeNode).IsAssignableFrom(itemType))
			{
				return Attributes;
			}

			if (typeof(IndexNode).IsAssignableFrom(itemType))
			{
				return Indexes;
			}

			if (typeof(RowNode).IsAssignableFrom(itemType))
			{
				return DataRows;
			}

			if (typeof(CommonNodeReference).IsAssignableFrom(itemType))
			{
				return CommonClasses;
			}

			if (typeof(LabelFeatureClassNode).IsAssignableFrom(itemType))
			{
				return LabelFeatureClass == null ? new IWithParent[0] : new IWithParent[] { LabelFeatureClass };
			}

			return new IWithParent[0];
		}

		public virtual bool DeleteChild([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			if (item is LabelFeatureClassNode)
			{
				if (LabelFeatureClass != item)
				{
					return false;
				}

				LabelFeatureClass = null;
				return true;
			}

			var collection = GetCollectionFromType(item.GetType()) as IList;
			if (collection == null || collection.IsFixedSize)
			{
				throw new NotSupportedException();
			}

			if (!collection.Contains(item))
			{
				return false;
			}

			collection.Remove(item);
			return true;
		}

		public bool Contains([NotNull] TableAttributeNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return Attributes.Contains(item);
		}

		public bool DeleteChild([NotNull] TableAttributeNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return Attributes.Remove(item);
		}

		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();

			if (Operation == StructureOperation.Delete)
			{
				return;
			}

			Name = "FEATURECLASS_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
		}

		public override ValidationResult ValidateNode(object newDirectParent)
		{
			return ValidateMultiple(new[] { ValidateName(Name), ValidateType(Type), ValidateParent(newDirectParent) });
		}

		protected virtual ValidationResult ValidateName([CanBeNull] string value)
		{
			return ValidateNotNull(value, NAME_ATTRIBUTE_NAME);
		}

		protected virtual ValidationResult ValidateType(FeatureClassType value)
		{
			return ValidationResult.Empty;
		}

		protected virtual ValidationResult ValidateParent([CanBeNull] object newDirectParent)
		{
			return ValidationResult.Empty;
		}

		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Caption");
		}

		private void OnChildCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}
	}
}
