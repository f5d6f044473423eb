using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Attribute is used to define what fields are the primary keys and valid for the
	/// <see cref="ValidationMode.CheckModifiedNodesStrict"/> validation mode.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This attribute is a subset for the <see cref="UniqueConstraintPropertyAttribute"/>; therefore can all
	///  values in <see cref="UniqueConstraintType"/> be used as valid types for this attribute.
	/// </para>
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
	public sealed class PrimaryKeyPropertyAttribute : UniqueConstraintPropertyAttribute
	{
		/// <summary>
		/// Initializes a <see cref="PrimaryKeyPropertyAttribute"/> instance.
		/// </summary>
		/// <param name="type">The type of the unique constraint.</param>
		public PrimaryKeyPropertyAttribute(UniqueConstraintType type)
			: base(type)
		{ }
	}
}
