using System.Xml.Serialization;
using JetBrains.Annotations;
using System.ComponentModel;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Instances are a child of another instance.
	/// </summary>
	public interface IWithParent
	{
		/// <summary>
		/// Gets or sets the parent instance.
		/// </summary>
		/// <value>
		/// The parent instance; otherwise, <c>null</c>
		/// </value>
		/// <remarks>
		/// Some operations are illegal if this instance don't have a parent.
		/// </remarks>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		IWithChildren Parent { get; set; }

		/// <summary>
		/// Gets the top most node in the tree.
		/// </summary>
		/// <value>
		/// The top most node in the tree; otherwise, <c>null</c>.
		/// </value>
		/// <remarks>
		/// The type of the top most node is not specified. Use <see cref="GetTopMost{TSearched}"/> for getting the
		/// top most node and cast the result to the specified type.
		/// </remarks>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		object TopMost { get; }

		/// <summary>
		/// Gets the top most node in the tree.
		/// </summary>
		/// <typeparam name="TSearched">The type of the top most node.</typeparam>
		/// <returns>The top most node in the tree; otherwise, <c>null</c>.</returns>
		[CanBeNull]
		TSearched GetTopMost<TSearched>() where TSearched : class;
	}

	/// <summary>
	/// Instances are a child of another instance.
	/// </summary>
	public interface IWithParent<T> : IWithParent
		where T : IWithChildren
	{
		/// <summary>
		/// Gets or sets the parent instance.
		/// </summary>
		/// <value>
		/// The parent instance; otherwise, <c>null</c>
		/// </value>
		/// <remarks>
		/// Some operations are illegal if this instance don't have a parent.
		/// </remarks>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		new T Parent { get; set; }
	}
}
