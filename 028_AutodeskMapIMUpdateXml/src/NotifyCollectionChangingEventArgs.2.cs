/*
 * Carries the data for a notification raised before a collection changes. Because it derives from
 * CancelEventArgs, a handler can set Cancel. Each constructor accepts only specific actions and
 * throws ArgumentOutOfRangeException for any other action. Item lists that a given action does not
 * use are set to empty arrays rather than null, except in the Move constructor, which sets only
 * the two indexes.
 */
namespace Autodesk.Map.IM.Update.Xml {
    using Exception;
    using JetBrains.Annotations;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;

    // API PUBLIC DOCUMENTED INTERFACE
    /// <summary>
    /// The event data for the <see cref="IAdvancedNotifyCollectionChanged.NotifyCollectionChanging"/> event.
    /// </summary>
    public partial class NotifyCollectionChangingEventArgs: CancelEventArgs {
        /// <summary>
        /// Reset carries no items, so both lists are empty.
        /// </summary>
        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action) {
            if (action != NotifyCollectionChangedAction.Reset) {
                throw new ArgumentOutOfRangeException("action", action, "Only Reset is valid for this constructor.");
            }
            Action = action;
            NewItems = new object[0];
            OldItems = new object[0];
        }

        /// <summary>
        /// A single item is wrapped in a one-element array, and null becomes an empty array. For
        /// example, Add with item x gives NewItems [x] and an empty OldItems.
        /// </summary>
        [DelegationMethod]
        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [CanBeNull] object changingItem)
            : this(action, changingItem != null? new[] { changingItem } : new object[0]) {}

        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [NotNull] IList changingItems) {
            if (changingItems == null) {
                throw new ArgumentNullException("changingItems");
            }
            Action = action;
            // Add places the items in NewItems, and Remove places them in OldItems. Replace, Move
            // and Reset are rejected here.
            switch (action) {
                case NotifyCollectionChangedAction.Add:
                    NewItems = changingItems;
                    OldItems = new object[0];
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NewItems = new object[0];
                    OldItems = changingItems;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("action", action, "Only Add and Remove are valid for this constructor.");
            }
        }

        /// <summary>
        /// Each null item becomes an empty list before delegating. The target constructor still
        /// requires the Replace action.
        /// </summary>
        [DelegationMethod]
        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [CanBeNull] object newItem, [CanBeNull] object oldItem)
            : this(action, newItem != null? new[] { newItem } : new object[0], oldItem != null? new[] { oldItem } : new object[0]) {}

        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, [NotNull] IList newItems, [NotNull] IList oldItems) {
            if (action != NotifyCollectionChangedAction.Replace) {
                throw new ArgumentOutOfRangeException("action", action, "Only Replace is valid for this constructor.");
            }
            if (newItems == null) {
                throw new ArgumentNullException("newItems");
            }
            if (oldItems == null) {
                throw new ArgumentNullException("oldItems");
            }
            Action = action;
            NewItems = newItems;
            OldItems = oldItems;
        }

        /// <summary>
        /// Only the starting indexes are set; NewItems and OldItems are not assigned in this
        /// constructor.
        /// </summary>
        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action, int newIndex, int oldIndex) {
            if (action != NotifyCollectionChangedAction.Move) {
                throw new ArgumentOutOfRangeException("action", action, "Only Move is valid for this constructor.");
            }
            if (newIndex < 0) {
                throw new ArgumentOutOfRangeException("newIndex");
            }
            if (oldIndex < 0) {
                throw new ArgumentOutOfRangeException("oldIndex");
            }
            Action = action;
            NewStartingIndex = newIndex;
            OldStartingIndex = oldIndex;
        }
    }
}
