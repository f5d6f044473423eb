/*
 * Keeps the current selection as a list of observables, together with a focused observable and the
 * last focused entity, and leaves conversion between items, observables and entities to its
 * SelectProvider. Select replaces the whole list and focuses its first observable, and
 * ClearSelection empties it. Both raise SelectionChanged with the observables from before and
 * after the change. SetFocus only moves the focus within the selection and raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.Selection
{
    /// <summary>
    /// The core's one selection, shared by the palettes, the tools and the viewer: selecting items
    /// replaces what was selected, focuses the first of them and raises SelectionChanged; the
    /// provider turns what is selected into observables and entities.
    /// </summary>
    internal class TakeoffSelectionSet : ITakeoffSelectionSet
    {
        private readonly SelectProvider mProvider = new SelectProvider();
        /// <summary>
        /// Always replaced and never changed in place, so a read-only view from SelectedObservable
        /// keeps showing the selection as it was when the view was taken.
        /// </summary>
        private List<Observable> mSelected = new List<Observable>();
        private Observable mFocused;

        public event EventHandler<ObservablesSelectedEventArgs> SelectionChanged;

        public void Select<T>(T item)
        {
            // A null item selects nothing: it clears the selection and still raises the event.
            Select<T>(item == null ? new List<T>() : new List<T> { item });
        }

        public void Select<T>(IList<T> itemList)
        {
            IList<Observable> selected = new List<Observable>();
            mProvider.ProvideObservable(itemList ?? new List<T>(), ref selected);
            // changed holds the old selection followed by the new one, so an observable in both
            // appears twice; for example, old {A,B} and new {B,C} give {A,B,B,C}. The event is
            // raised even when nothing differs.
            List<Observable> changed = new List<Observable>(mSelected);
            changed.AddRange(selected);
            mSelected = new List<Observable>(selected);
            mFocused = mSelected.Count > 0 ? mSelected[0] : null;
            OnSelectionChanged(changed);
        }

        public bool IsSelected<T>(T item)
        {
            Observable observable = null;
            return mProvider.ProvideObservable(item, ref observable) && mSelected.Contains(observable);
        }

        public int GetCount()
        {
            return mSelected.Count;
        }

        public void ClearSelection()
        {
            List<Observable> changed = mSelected;
            mSelected = new List<Observable>();
            mFocused = null;
            OnSelectionChanged(changed);
        }

        public bool SetFocus<T>(T item)
        {
            Observable observable = null;
            // Focus can only move to an item that the provider converts and that is already
            // selected. No event is raised.
            if (!mProvider.ProvideObservable(item, ref observable) || !mSelected.Contains(observable))
            {
                return false;
            }
            mFocused = observable;
            return true;
        }

        public ReadOnlyCollection<Observable> SelectedObservable
        {
            get { return mSelected.AsReadOnly(); }
        }

        public ReadOnlyCollection<ITakeoffEntity> SelectedEntity
        {
            get
            {
                IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                // Converted again on every read, so the entities always follow the current
                // selection.
                mProvider.ProvideTakeoffEntity(SelectedObservable, ref entities);
                return new ReadOnlyCollection<ITakeoffEntity>(entities);
            }
        }

        public Observable Focused
        {
            get { return mFocused; }
        }

        public ITakeoffEntity FocusedEntity
        {
            get { return mFocused as ITakeoffEntity; }
        }

        public ITakeoffEntity LastFocusedEntity { get; set; }

        public ISelectProvider Provider
        {
            get { return mProvider; }
        }

        private void OnSelectionChanged(IList<Observable> changed)
        {
            // Updated only when the new focus is an entity, so LastFocusedEntity survives
            // ClearSelection and selections without an entity.
            if (FocusedEntity != null)
            {
                LastFocusedEntity = FocusedEntity;
            }
            EventHandler<ObservablesSelectedEventArgs> handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, new ObservablesSelectedEventArgs(mSelected.Count > 0, changed, mSelected, mFocused));
            }
        }
    }
}
