using System;
using System.Xml;
using System.Xml.Serialization;


namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Attribute is used to define what fields and properties must be unique within a collection and valid for
	/// the <see cref="ValidationMode.CheckAllNodesStrict"/>, the <see cref="ValidationMode.CheckModifiedNodesStrict"/>
	/// validation modes.
	/// </summary>
	/// <remarks>
	/// <para>
	/// How to assign a primary key by using the <see cref="PrimaryKeyPropertyAttribute"/> and a unique
	/// constraint using the <see cref="UniqueConstraintPropertyAttribute"/> is best shown by an example:
	/// </para>
	/// <para>
	/// <example>
	/// <code language="#"><![CDATA[
	/// public class ItemWithPrimaryKeyAndUniqueConstraintProperty : ValueCompareNode
	/// {
	///		[PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
	///		[XmlAttribute]
	///		public string Name { get; set; }
	/// 
	///		[UniqueConstraintProperty(UniqueConstraintType.UniquePerType)]
	///		[XmlAttribute]
	///		public string OpenDefault
	///		{
	///			get { return openDefault; }
	///			set { ReplaceValue(ref openDefault, value, "OpenDefault"); }
	///		}
	/// 
	///		[XmlAttribute]
	///		public string CloseDefault { get; set; }
	///	}
	/// ]]></code>
	/// </example>
	/// </para>
	/// <para>
	/// In the listing above, the <c>Name</c> property will have to be unique within a collection that is going to be validated;
	/// this is also enforced by the <see cref="UpdateNode{TValue}.Name">UpdateNode.Name</see> property setter.
	/// </para>
	/// <para>
	/// The <c>OpenDefault</c> is a family of unique constraints that has to be unique per <c>node.Keys.Type</c>-combination.
	/// This is an extention to the unique key <c>Name</c>.
	/// </para>
	/// <para>
	/// As mentioned previously the <see cref="PrimaryKeyPropertyAttribute"/> derives form the
	/// <see cref="UniqueConstraintPropertyAttribute"/>; therefor all <see cref="UniqueConstraintType"/> are valid as key
	/// type for the attribute.
	/// </para>
	/// </remarks>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class UniqueConstraintPropertyAttribute : Attribute
	{
		/// <summary>
		/// Initializes a <see cref="UniqueConstraintPropertyAttribute"/> instance.
		/// </summary>
		/// <param name="type">The type of the unique constraint.</param>
		public UniqueConstraintPropertyAttribute(UniqueConstraintType type)
		{
			// The type cannot change after construction. Only CheckNullForUniqueness can be set
			// later, through a named attribute argument.
			Type = type;

			// By default, null values take part in the uniqueness check, so two nulls in the same
			// scope count as duplicates. Set this to false to exempt nulls from the check.
			CheckNullForUniqueness = true;
		}

		/// <summary>
		/// Gets the type of the unique constraint.
		/// </summary>
		public UniqueConstraintType Type { get; private set; }

		/// <summary>
		/// Gets and sets whether the constraint should also be enforced when the value is <c>null</c>.
		/// </summary>
		/// <value><c>true</c> (default) if enforced; otherwise, <c>false</c>.</value>
		public bool CheckNullForUniqueness { get; set; }
	}
}
