using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using JetBrains.Annotations;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Provides data for the <see cref="INotifyCollectionChanging.CollectionChanging"/> event.
	/// </summary>
	public class NotifyCollectionChangingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangingEventArgs"/> class for the <see cref="NotifyCollectionChangedAction.Reset"/> action.
		/// </summary>
		/// <param name="action">The action that caused the event. This must be set to <see cref="NotifyCollectionChangedAction.Reset"/>.</param>
		public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action)
		{
			// Reset carries no items, so only that action is accepted here.
			if (action != NotifyCollectionChangedAction.Reset)
				throw new ArgumentOutOfRangeException(nameof(action), action, "Only Reset is valid for this constructor.");

			Action = action;
			// Both lists are set to empty arrays rather than null, so handlers can enumerate them
			// without checking.
			NewItems = new object[0];
			OldItems = new object[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangingEventArgs"/> class for the <see cref="NotifyCollectionChangedAction.Add"/> or the <see cref="NotifyCollectionChangedAction.Remove"/> action.
		/// </summary>
		/// <param name="action">
		/// The action that caused the event.
		/// This must be set to <see cref="NotifyCollectionChangedAction.Add"/> or <see cref="NotifyCollectionChangedAction.Remove"/>.
		/// </param>
		/// <param name="changingItem">
		/// The item that is affected by the change; or <c>null</c> if <paramref name="action"/> is
		/// <see cref="NotifyCollectionChangedAction.Reset"/>.
		/// </param>
		[DelegationMethod]
		public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [CanBeNull] object changingItem)
			: this(action, changingItem != null ? new[] { changingItem } : new object[0])
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangingEventArgs"/> class for the <see cref="NotifyCollectionChangedAction.Add"/> or the <see cref="NotifyCollectionChangedAction.Remove"/> action.
		/// </summary>
		/// <param name="action">
		/// The action that caused the event.
		/// This must be set to <see cref="NotifyCollectionChangedAction.Add"/> or <see cref="NotifyCollectionChangedAction.Remove"/>.
		/// </param>
		/// <param name="changingItems">
		/// The items that are affected by the change.
		/// </param>
		public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [NotNull] IList changingItems)
		{
			// The list is checked before the action, so a null list throws ArgumentNullException
			// even for an invalid action.
			if (changingItems == null)
				throw new ArgumentNullException(nameof(changingItems));

			Action = action;
			// The single list goes to NewItems for Add and to OldItems for Remove. The other list
			// is empty. For example, removing one item gives NewItems.Count 0 and OldItems.Count
			// 1.
			switch (action)
			{
				case NotifyCollectionChangedAction.Add:
					NewItems = changingItems;
					OldItems = new object[0];
					break;
				case NotifyCollectionChangedAction.Remove:
					NewItems = new object[0];
					OldItems = changingItems;
					break;
				default:
					// Replace, Move and Reset are rejected here. Each has its own constructor with
					// the arguments it needs.
					throw new ArgumentOutOfRangeException(nameof(action), action, "Only Add and Remove are valid for this constructor.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangingEventArgs"/> class for the <see cref="NotifyCollectionChangedAction.Add"/> or the <see cref="NotifyCollectionChangedAction.Remove"/> action.
		/// </summary>
		/// <param name="action">
		/// The action that caused the event.
		/// This must be set to <see cref="NotifyCollectionChangedAction.Replace"/>.
		/// </param>
		/// <param name="newItem">
		/// The item that is affected by the change.
		/// </param>
		/// <param name="oldItem">
		/// The item that is affected by the change.
		/// </param>
		[DelegationMethod]
		public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [CanBeNull] object newItem, [CanBeNull] object oldItem)
			: this(action, newItem != null ? new[] { newItem } : new object[0], oldItem != null ? new[] { oldItem } : new object[0])
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangingEventArgs"/> class for the <see cref="NotifyCollectionChangedAction.Add"/> or the <see cref="NotifyCollectionChangedAction.Remove"/> action.
		/// </summary>
		/// <param name="action">
		/// The action that caused the event.
		/// This must be set to <see cref="NotifyCollectionChangedAction.Replace"/>.
		/// </param>
		/// <param name="newItems">
		/// The items that are replaced.
		/// </param>
		/// <param name="oldItems">
		/// The items that are put instead.
		/// </param>
		public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [NotNull] IList newItems, [NotNull] IList oldItems)
		{
			// The action is validated before the lists, so a wrong action is reported even when a
			// list is null.
			if (action != NotifyCollectionChangedAction.Replace)
				throw new ArgumentOutOfRangeException(nameof(action), action, "Only Replace is valid for this constructor.");

			if (newItems == null)
				throw new ArgumentNullException(nameof(newItems));
			if (oldItems == null)
				throw new ArgumentNullException(nameof(oldItems));

			Action = action;
			// The caller's lists are stored as given and are not copied. Changing them afterwards
			// changes what handlers see.
			NewItems = newItems;
			OldItems = oldItems;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionChangingEventArgs"/> class for the <see cref="NotifyCollectionChangedAction.Move"/> action.
		/// </summary>
		/// <param name="action">
		/// The action that caused the event.
		/// This must be set to <see cref="NotifyCollectionChangedAction.Move"/>.
		/// </param>
		/// <param name="newIndex">The new index to be moved from.</param>
		/// <param name="oldIndex">The old index to be mmved to.</param>
		public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, int newIndex, int oldIndex)
		{
			// Move carries only indexes. Both indexes must be zero or greater, and 0 is accepted.
			if (action != NotifyCollectionChangedAction.Move)
				throw new ArgumentOutOfRangeException(nameof(action), action, "Only Move is valid for this constructor.");
			if (newIndex < 0)
				throw new ArgumentOutOfRangeException(nameof(newIndex));
			if (oldIndex < 0)
				throw new ArgumentOutOfRangeException(nameof(oldIndex));

			Action = action;
			// For this action the two indexes are set, and both lists are empty.
			NewStartingIndex = newIndex;
			OldStartingIndex = oldIndex;
			NewItems = new object[0];
			OldItems = new object[0];
		}

		/// <summary>
		/// Gets the action that caused the change event.
		/// </summary>
		public NotifyCollectionChangedAction Action { get; private set; }

		/// <summary>
		/// Gets the items that are the subject of the change.
		/// </summary>
		/// <value>
		///	<list type="bullet">
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Add"/>: The list of items added to the collection.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Remove"/>: An empty <see cref="IList"/>.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Replace"/>: The new items that are replacing the original items.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Move"/>: An empty <see cref="IList"/>.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Reset"/>: An empty <see cref="IList"/>.</description>
		///		</item>
		///	</list>
		/// </value>
		public IList NewItems { get; private set; }

		/// <summary>
		/// Gets the index at which the change is being made.
		/// </summary>
		/// <value>
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				<see cref="NotifyCollectionChangedAction.Add"/>:
		///				The index at which the change is being made.
		///				<para>-OR-</para>
		///				<c>-1</c> if the change is not a single item change.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				<see cref="NotifyCollectionChangedAction.Remove"/>:
		///				The index at which the change is being made.
		///				<para>-OR-</para>
		///				<c>-1</c> if the change is not a single item change.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				<see cref="NotifyCollectionChangedAction.Replace"/>:
		///				The index at which the change is being made.
		///				<para>-OR-</para>
		///				<c>-1</c> if the change is not a single item change.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				<see cref="NotifyCollectionChangedAction.Move"/>:
		///				This is the index to which the item/items are moved.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				<see cref="NotifyCollectionChangedAction.Reset"/>:
		///				<c>-1</c>.
		///			</description>
		///		</item>
		///	</list>
		/// </value>
		public int NewStartingIndex { get; private set; }

		/// <summary>
		/// Gets the items that are affected by the <see cref="Action"/>.
		/// </summary>
		/// <value>
		///	<list type="bullet">
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Add"/>: An empty <see cref="IList"/>.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Remove"/>: The items removed from the collection.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Replace"/>: The original items that are replaced.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Move"/>: An empty <see cref="IList"/>.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Reset"/>: An empty <see cref="IList"/>.</description>
		///		</item>
		///	</list>
		/// </value>
		public IList OldItems { get; private set; }

		/// <summary>
		/// Gets the index at which the <see cref="Action"/> is being moved from.
		/// </summary>
		/// <value>
		///	<list type="bullet">
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Add"/>: <c>-1</c>.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Remove"/>: <c>-1</c>.</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Replace"/>: <c>-1</c>.</description>
		///		</item>
		///		<item>
		///			<description>
		///				<see cref="NotifyCollectionChangedAction.Move"/>:
		///				This is the index from which the item/items are moved.
		///			</description>
		///		</item>
		///		<item>
		///			<description><see cref="NotifyCollectionChangedAction.Reset"/>: <c>-1</c>.</description>
		///		</item>
		///	</list>
		/// </value>
		public int OldStartingIndex { get; private set; }
	}
}
