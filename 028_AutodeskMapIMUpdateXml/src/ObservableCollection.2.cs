using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Xml.Serialization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{

  /// <summary>
  ///   This class provides some helper operations on the normal <see cref="System.Collections.ObjectModel.ObservableCollection{T}" /> class.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <remarks>
  ///   It provides the changed events and it automatically notifies the parent when it's changed.
  /// </remarks>
  [Serializable]
  [Editor ("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof (UITypeEditor))]
  public partial class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, INotifyCollectionChanging, IWithParent
    where T : StructureNode, IWithParent
  {

    public ObservableCollection()
    {
    }

    /// <summary>
    /// An owner is required here because every item added later takes this owner as its Parent. The
    /// parameterless constructor leaves Parent null until the property is set.
    /// </summary>
    public ObservableCollection ([NotNull] IWithChildren owner)
    {
      if (owner == null) {
        throw new ArgumentNullException ("owner");
      }

      this.parent = owner;
    }

    #region Events

    #region ChildPropertyChanged

    /// <summary>
    ///   Event which will be raised when the Property of a Child is changed.
    /// </summary>
    /// <remarks>
    ///   Used by the update automation.
    /// </remarks>
    public event PropertyChangedEventHandler ChildPropertyChanged;

    #endregion

    #region CollectionChanging

    /// <summary>
    ///   This event is raised when the collection is changing.
    /// </summary>
    public event EventHandler<NotifyCollectionChangingEventArgs> CollectionChanging;

    #endregion

    #endregion

    #region Properties

    /// <summary>
    ///   Gets or sets the parent.
    /// </summary>
    [Browsable (false)]
    [XmlIgnore]
    public IWithChildren Parent
    {
      get
      {
        return this.parent;
      }
      set
      {
        // The new parent is pushed to every non-null item, so items always report the same parent
        // as the collection that holds them.
        this.parent = value;
        foreach (T entry in this) {
          if (entry != null) {
            entry.Parent = this.parent;
          }
        }
      }
    }

    [Browsable (false)]
    [XmlIgnore]
    public object TopMost
    {
      get
      {
        // This walks up through parents that implement IWithParent and returns the first one that
        // does not. It returns null when the collection has no parent.
        if (this.Parent is IWithParent) {
          return ((IWithParent)this.Parent).TopMost;
        }

        return this.Parent;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The ancestors are asked first, so the highest matching node wins. The direct parent is used
    /// only when nothing above it matches TSearched.
    /// </summary>
    public TSearched GetTopMost<TSearched>() where TSearched : class
    {
      TSearched result = null;
      if (this.Parent is IWithParent) {
        result = ((IWithParent)this.Parent).GetTopMost<TSearched>();
      }

      if (result == null && this.Parent is TSearched) {
        result = (TSearched)this.Parent;
      }

      return result;
    }

    #region Overrides of CollectionBase

    /// <summary>
    ///   Inserts an element into the <see cref="Collection{T}" /> at the specified index.
    /// </summary>
    /// <param name="index">
    ///   The zero-based index at which value should be inserted.
    /// </param>
    /// <param name="item">
    ///   The object to insert. The value can not be <see langword="null" />.
    /// </param>
    protected override void InsertItem (int index, [CanBeNull] T item)
    {
      // An item may belong to only one owner. Removing it from its old collection clears its
      // Parent, and only then can it be inserted here. Null items are allowed and get no parent or
      // subscription.
      if (item != null && item.Parent != null) {
        throw new ArgumentException (
          "An item already assigned to a parent can't be added to a new parent.", "item");
      }

      // CollectionChanging is raised before anything is modified. A handler that sets Cancel
      // leaves both the collection and the item untouched, and the insert then returns without an
      // exception.
      NotifyCollectionChangingEventArgs e =
        this.InvokeCollectionChanging (new NotifyCollectionChangingEventArgs (
                                         NotifyCollectionChangedAction.Add, item));
      if (e.Cancel) {
        return;
      }

      if (item != null) {
        // The parent is set before the base insert, so CollectionChanged handlers already see the
        // item attached.
        item.Parent = this.Parent;
        item.PropertyChanged += this.ObservableCollection_PropertyChanged;
      }

      base.InsertItem (index, item);
    }

    /// <summary>
    ///   Replaces the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to replace.</param>
    /// <param name="item">
    ///   The new value for the element at the specified index. The value can be <see langword="null" />.
    /// </param>
    protected override void SetItem (int index, [CanBeNull] T item)
    {
      // The same single-owner rule as InsertItem applies, so the replacement must not already have
      // a parent.
      if (item != null && item.Parent != null) {
        throw new ArgumentException (
          "An item already assigned to a parent can't be added to a new parent.", "item");
      }

      T oldItem = this [index];

      NotifyCollectionChangingEventArgs e =
        this.InvokeCollectionChanging (new NotifyCollectionChangingEventArgs (
                                         NotifyCollectionChangedAction.Replace, item, oldItem));
      if (e.Cancel) {
        return;
      }

      // The outgoing item is unsubscribed and its parent cleared, so it can be added to another
      // collection afterwards.
      if (oldItem != null) {
        oldItem.PropertyChanged -= this.ObservableCollection_PropertyChanged;
        oldItem.Parent = null;
      }

      if (item != null) {
        item.Parent = this.Parent;
        item.PropertyChanged += this.ObservableCollection_PropertyChanged;
      }

      base.SetItem (index, item);
    }

    /// <summary>
    ///   Removes the element at the specified index of the <see cref="Collection{T}" />.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    protected override void RemoveItem (int index)
    {
      T oldItem = this [index];

      NotifyCollectionChangingEventArgs e =
        this.InvokeCollectionChanging (new NotifyCollectionChangingEventArgs (
                                         NotifyCollectionChangedAction.Remove, oldItem));
      if (e.Cancel) {
        return;
      }

      if (oldItem != null) {
        oldItem.PropertyChanged -= this.ObservableCollection_PropertyChanged;
        oldItem.Parent = null;
      }

      base.RemoveItem (index);
    }

    /// <summary>
    ///   Removes all elements from the <see cref="Collection{T}" />.
    /// </summary>
    protected override void ClearItems()
    {
      // Reset carries no items. Handlers can still read the current contents because they are
      // cleared only after this event.
      NotifyCollectionChangingEventArgs e =
        this.InvokeCollectionChanging (
          new NotifyCollectionChangingEventArgs (NotifyCollectionChangedAction.Reset));

      if (e.Cancel) {
        return;
      }

      // Each item is detached before the base clear, so none keeps a parent link or a handler into
      // this collection.
      foreach (T oldItem in this.Items) {
        if (oldItem != null) {
          oldItem.PropertyChanged -= this.ObservableCollection_PropertyChanged;
          oldItem.Parent = null;
        }
      }

      base.ClearItems();
    }

    #endregion

    #endregion

    #region Sort

    /// <summary>
    ///   Sorts the items.
    /// </summary>
    public void Sort()
    {
      // With zero or one item there is nothing to move.
      if (this.Count <= 1) {
        return;
      }

      // A copy is sorted with the default comparer for T, and then items are moved one by one so
      // that observers get Move notifications. After step i, positions 0..i match the sorted
      // order. Example: [c,a,b] moves a from 1 to 0, giving [a,c,b], then b from 2 to 1, giving
      // [a,b,c].
      List<T> list = new List<T> (this.Items);
      list.Sort();

      for (int i = 0; i < list.Count; i++) {
        T item = list [i];
        int index = this.Items.IndexOf (item);
        if (index != i) {
          this.MoveItem (index, i);
        }
      }
    }

    #endregion

    #region Event Raisers

    private void ObservableCollection_PropertyChanged ([NotNull] object sender,
                                                       [NotNull] PropertyChangedEventArgs e)
    {
      PropertyChangedEventHandler handler = this.ChildPropertyChanged;
      if (handler != null) {
        // Child property changes are re-raised with the collection as sender and the original
        // arguments.
        handler (this, e);
      }
    }

    [NotNull]
    private NotifyCollectionChangingEventArgs InvokeCollectionChanging ([NotNull] NotifyCollectionChangingEventArgs e)
    {
      EventHandler<NotifyCollectionChangingEventArgs> handler = this.CollectionChanging;
      if (handler != null) {
        handler (this, e);
      }

      // The same args instance is returned, so the caller can read Cancel as left by the handlers.
      return e;
    }

    #endregion

  }

}
