using System;
using System.Collections;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Relation information between a parent and a child item.
	/// </summary>
	public interface IWithChildren
	{
		/// <summary>
		/// Determines whether the specified parent item is a child element of this item.
		/// </summary>
		/// <param name="item">The item that the collection is checked for.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="item"/> is a child of this element; otherwise, <c>false</c>.
		/// </returns>
		bool Contains([NotNull] IWithParent item);

		/// <summary>
		/// Gets the collection of children with the specified type.
		/// </summary>
		/// <param name="itemType">Type of the item that the collection should be returned for.</param>
		/// <returns>The children collection from the specified <paramref name="itemType"/>.</returns>
		/// <remarks>
		/// <para>
		/// If the collection does not exist it will be created, if a type isn't specified as possible child then
		/// an exception will be thrown.
		/// </para>
		/// </remarks>
		[NotNull]
		ICollection GetCollectionFromType([NotNull] Type itemType);

		/// <summary>
		/// Marks a specific child for deletion.
		/// </summary>
		/// <param name="item">The child to mark for deletion.</param>
		/// <returns>Whether the child is deleted or not.</returns>
		/// <remarks>
		/// Does only work on collections that have operations.
		/// </remarks>
		bool DeleteChild([NotNull] IWithParent item);
	}

	/// <summary>
	/// Relation information between a parent and a child item.
	/// </summary>
	public interface IWithChildren<T> : IWithChildren
		where T : IWithParent
	{
		/// <summary>
		/// Determines whether the specified parent item is a child element of this item.
		/// </summary>
		/// <param name="item">The item that the collection is checked for.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="item"/> is a child of this element; otherwise, <c>false</c>.
		/// </returns>
		bool Contains([NotNull] T item);

		/// <summary>
		/// Marks a specific child for deletion.
		/// </summary>
		/// <param name="item">The child to mark for deletion.</param>
		/// <returns>Whether the child is deleted or not.</returns>
		/// <remarks>
		/// Does only work on collections that have operations.
		/// </remarks>
		bool DeleteChild([NotNull] T item);
	}
}
