using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Data;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Selection holds generic items, exposed both as observables and as takeoff entities, with one
    /// focused item and change notification through SelectionChanged.
    /// </summary>
    public interface ITakeoffSelectionSet
    {
        /// <summary>
        /// Select an item.
        /// </summary>
        void Select<T>(T item);
        
        /// <summary>
        /// Select a collection of items.
        /// </summary>
        void Select<T>(IList<T> itemList);
        
        /// <summary>
        /// Determine whether the item is selected or not.
        /// </summary>
        bool IsSelected<T>(T item);
        
        /// <summary>
        /// Return the count of selected items.
        /// </summary>
        /// <returns></returns>
        int GetCount();
        
        /// <summary>
        /// Clear the selection.
        /// </summary>
        void ClearSelection();
        
        /// <summary>
        /// Set focus on the item.
        /// </summary>
        bool SetFocus<T>(T item);
        
        /// <summary>
        /// Selected observables. Read only.
        /// </summary>
        ReadOnlyCollection<Observable> SelectedObservable { get; }

        /// <summary>
        /// Selected IEntities. Read only.
        /// </summary>
        ReadOnlyCollection<ITakeoffEntity> SelectedEntity { get; }

        /// <summary>
        /// Focused observable.
        /// </summary>
        Observable Focused { get; }

        /// <summary>
        /// Focused IEntity.
        /// </summary>
        ITakeoffEntity FocusedEntity { get; }

        /// <summary>
        /// Last focused IEntity.
        /// </summary>
        ITakeoffEntity LastFocusedEntity { get; set; }

        /// <summary>
        /// The current selection provider.
        /// </summary>
        ISelectProvider Provider { get; }

        /// <summary>
        /// The ObservablesSelectedEventHandler
        /// Raised when the selection has changed.
        /// </summary>
        event System.EventHandler<ObservablesSelectedEventArgs> SelectionChanged;
    }
}
