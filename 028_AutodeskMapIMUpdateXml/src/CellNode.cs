using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// One cell of a data row: the value of one attribute.
	/// </summary>
	[Serializable]
	[XmlRoot("Cell")]
	[DebuggerDisplay("Cell: {AttributeName,nq} = {Value}; Op={Operation,nq}")]
	public class CellNode : StructureNode, IWithParent, IWithParent<RowNode>
	{
		private string attributeName;
		private object value;
		private bool globalizedValue;
		private RowNode parent;

		public CellNode()
		{
		}

		protected CellNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Gets or sets the name of the attribute the cell holds the value of.
		/// </summary>
		[CanBeNull]
		[XmlAttribute("AttributeName")]
		[PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
		public string AttributeName
		{
			get { return attributeName; }
			set { ReplaceValue(ref attributeName, value, "AttributeName", NormalizeToUpper); }
		}

		/// <summary>
		/// Gets or sets the value of the cell. A NULL column (<see cref="DBNull"/>) is kept as no value,
		/// which the XML writer can write.
		/// </summary>
		[CanBeNull]
		[XmlElement("Value")]
		public object Value
		{
			get { return value; }
			set { ReplaceValue(ref this.value, value is DBNull ? null : value, "Value"); }
		}

		/// <summary>
		/// Gets or sets whether the value is a localized text (a <see cref="ResourceElement"/>).
		/// </summary>
		[XmlAttribute("GlobalizedValue")]
		[DefaultValue(false)]
		public bool GlobalizedValue
		{
			get { return globalizedValue; }
			set { ReplaceValue(ref globalizedValue, value, "GlobalizedValue"); }
		}

		/// <summary>
		/// Attributes of the geometry element of a geometry cell that this version does not know.
		/// </summary>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public List<XmlAttribute> UnknownGeometryAttributes { get; set; }

		/// <summary>
		/// Elements of the geometry element of a geometry cell that this version does not know.
		/// </summary>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public List<XmlElement> UnknownGeometryElements { get; set; }

		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public RowNode Parent
		{
			get { return parent; }
			set { ReplaceParent(ref parent, value, "Parent"); }
		}

		IWithChildren IWithParent.Parent
		{
			get { return Parent; }
			set { Parent = (RowNode)value; }
		}

		/// <summary>
		/// Gets the <see cref="TableAttributeNode"/> of the row's FeatureClass/Table that this cell holds a value for,
		/// or null if the cell has no row, the row no parent, or no attribute carries <see cref="AttributeName"/>.
		/// </summary>
		[CanBeNull]
		public TableAttributeNode GetTableAttributeNode()
		{
			if (Parent == null || Parent.Parent == null || AttributeName == null)
			{
				return null;
			}

			foreach (TableAttributeNode item in Parent.Parent.GetCollectionFromType(typeof(TableAttributeNode)))
			{
				if (string.Equals(item.Name, AttributeName, StringComparison.OrdinalIgnoreCase))
				{
					return item;
				}
			}

			return null;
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
			var node = other as CellNode;
			if (node == null)
			{
				return 1;
			}

			return string.Compare(AttributeName, node.AttributeName, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return AttributeName == null ? 0 : AttributeName.ToUpperInvariant().GetHashCode();
		}
	}
}
