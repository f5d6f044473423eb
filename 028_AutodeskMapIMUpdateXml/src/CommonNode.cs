using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// A named set of attributes that is shared: the feature classes or tables that refer to it by a
	/// <see cref="CommonNodeReference"/> get its attributes.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Common: Name={" + nameof(Name) + "}; Op={" + nameof(Operation) + ",nq}")]
	public abstract class CommonNode : StructureNode, IWithParent, IWithParent<UpdateVersionNode>, IWithChildren, IEquatable<string>
	{
		private const string NAME_ATTRIBUTE_NAME = "Name";

		private string name;
		private UpdateVersionNode parent;
		private ObservableCollection<TableAttributeNode> attributes;

		protected CommonNode()
		{
			Attributes = new ObservableCollection<TableAttributeNode>(this);
		}

		protected CommonNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		[CanBeNull]
		[XmlAttribute("Name")]
		[PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
		public string Name
		{
			get { return name; }
			set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool AttributesSpecified
		{
			get { return Attributes.Count > 0; }
			set { } // do nothing with value
		}

		[NotNull, XmlArray("Attributes")]
		public ObservableCollection<TableAttributeNode> Attributes
		{
			get { return attributes; }
			set { ReplaceCollection(ref attributes, value, (sender, args) => OnPropertyChanged("Attributes"), "Attributes"); }
		}

		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public UpdateVersionNode Parent
		{
			get { return parent; }
			set { ReplaceParent(ref parent, value, "Parent"); }
		}

		IWithChildren IWithParent.Parent
		{
			get { return Parent; }
			set { Parent = (UpdateVersionNode)value; }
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
			var node = other as CommonNode;
			if (node == null || node.GetType() != GetType())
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

		public bool Contains([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return item is TableAttributeNode && Attributes.Contains((TableAttributeNode)item);
		}

		[NotNull]
		public ICollection GetCollectionFromType([NotNull] Type itemType)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

			if (typeof(TableAttributeNode).IsAssignableFrom(itemType))
			{
				return Attributes;
			}

			return new IWithParent[0];
		}

		public bool DeleteChild([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			if (item is TableAttributeNode)
			{
				return Attributes.Remove((TableAttributeNode)item);
			}

			throw new NotSupportedException();
		}

		public override ValidationResult ValidateNode(object newDirectParent)
		{
			return ValidateNotNull(Name, NAME_ATTRIBUTE_NAME);
		}

		/// <summary>
		/// A new common class or table gets a placeholder name, as a new topic or table does, so that it validates.
		/// </summary>
		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();
			if (Operation == StructureOperation.Delete)
			{
				return;
			}

			Name = "COMMON_" + randomGeneratorForDefaultValues.Next(1, 999999);
		}
	}

	/// <summary>
	/// Attributes shared by feature classes (the <see cref="UpdateVersionNode.CommonClasses"/>).
	/// </summary>
	[Serializable]
	public class CommonClassNode : CommonNode
	{
		private ObservableCollection<CommonNodeReference> commonClasses;

		public CommonClassNode()
		{
			CommonClasses = new ObservableCollection<CommonNodeReference>(this);
		}

		/// <summary>
		/// Gets or sets the references to the common classes this one inherits from.
		/// </summary>
		[NotNull, XmlArray("CommonClasses")]
		public ObservableCollection<CommonNodeReference> CommonClasses
		{
			get { return commonClasses; }
			set { ReplaceCollection(ref commonClasses, value, (sender, args) => OnPropertyChanged("CommonClasses"), "CommonClasses"); }
		}

		protected CommonClassNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Attributes shared by tables (the <see cref="UpdateVersionNode.CommonTables"/>).
	/// </summary>
	[Serializable]
	public class CommonTableNode : CommonNode
	{
		private ObservableCollection<CommonNodeReference> commonTables;

		public CommonTableNode()
		{
			CommonTables = new ObservableCollection<CommonNodeReference>(this);
		}

		/// <summary>
		/// Gets or sets the references to the common tables this one inherits from.
		/// </summary>
		[NotNull, XmlArray("CommonTables")]
		public ObservableCollection<CommonNodeReference> CommonTables
		{
			get { return commonTables; }
			set { ReplaceCollection(ref commonTables, value, (sender, args) => OnPropertyChanged("CommonTables"), "CommonTables"); }
		}

		protected CommonTableNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
