/*
 * A node collection that keeps each item's parent in step with the collection's own parent. Every
 * insert, replace, remove and clear first raises CollectionChanging with an args object that
 * handlers can cancel; only then are event hooks and parent links changed and the base operation
 * run. Item property changes are re-raised as ChildPropertyChanged with the collection as sender.
 * An item that already has a parent is refused, so it must first be removed from its old list,
 * which clears its parent.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Implementation of an ObservableCollection</summary>
  [Serializable]
  [Editor("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof(System.Drawing.Design.UITypeEditor))]
  public partial class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, INotifyCollectionChanging, IWithParent
    where T : StructureNode, IWithParent
  {
      private IWithChildren? parent;

    /// <summary>Constructor</summary>
    public ObservableCollection()
    {
    }

    /// <summary>Constructor</summary>
    public ObservableCollection([NotNull] IWithChildren owner)
    {
      // A null owner throws at once; the parameterless constructor leaves the parent null until
      // Parent is set.
      parent = owner ?? throw new ArgumentNullException(nameof(owner));
    }

    /// <inheritdoc/>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public IWithChildren? Parent
    {
      get
      {
        return parent;
      }
      set
      {
        // Setting the parent pushes it to every non-null item already held, so items and
        // collection stay in step.
        parent = value;
        foreach (var node in this)
        {
          if (node != null)
          {
            node.Parent = parent;
          }
        }
      }
    }

    /// <inheritdoc/>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public object? TopMost
    {
      get
      {
        // Climbs through the parent while that parent is itself a child; otherwise the parent,
        // possibly null, is the top.
        if (Parent is IWithParent)
        {
          // Not null!
          return ((IWithParent)Parent).TopMost;
        }
        return Parent;
      }
    }

    /// <inheritdoc cref="IWithParent.GetTopMost{TSearched}"/>
    public TSearched? GetTopMost<TSearched>() where TSearched : class
    {
      TSearched? searched = null;
      if (Parent is IWithParent)
      {
        // Not null!
        searched = ((IWithParent)Parent).GetTopMost<TSearched>();
      }
      // A match found higher up wins; the direct parent is used only when nothing above it is a
      // TSearched.
      if (searched == null && Parent is TSearched)
        searched = (TSearched)Parent;
      return searched;
    }

    /// <summary>Notifies of property changes</summary>
    public event PropertyChangedEventHandler? ChildPropertyChanged;

    /// <summary>Notifies of collections changes</summary>
    public event EventHandler<NotifyCollectionChangingEventArgs>? CollectionChanging;

    /// <inheritdoc cref="System.Collections.ObjectModel.ObservableCollection{T}.InsertItem"/>
    protected override void InsertItem(int index, T? item)
    {
      // Refusing items that already have a parent keeps one item from being owned by two
      // collections.
      if (item != null && item.Parent != null)
        throw new ArgumentException("An item already assigned to a parent can't be added to a new parent.", nameof(item));

      var args = InvokeCollectionChanging(new NotifyCollectionChangingEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, item));

      // A cancelled add leaves the item untouched: it gets no parent and no handler, and it is not
      // inserted.
      if (args.Cancel)
        return;

      if (item != null)
      {
        item.Parent = Parent;
        item.PropertyChanged += ObservableCollection_PropertyChanged;
      }
      base.InsertItem(index, item!); //issue with nullable type e.g. issue if T not nullable but item is nullable
    }

    /// <inheritdoc cref="System.Collections.ObjectModel.ObservableCollection{T}.SetItem"/>
    protected override void SetItem(int index, T? item)
    {
      // An item already in this collection has its Parent set, so putting it back, even at its own
      // index, throws here.
      if (item != null && item.Parent != null)
        throw new ArgumentException("An item already assigned to a parent can't be added to a new parent.", nameof(item));

      var oldItem = this[index];
      var args = InvokeCollectionChanging(new NotifyCollectionChangingEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Replace, item, oldItem));

      if (args.Cancel)
        return;

      // The replaced item is unhooked and given a null parent before the new one is attached.
      if (oldItem != null)
      {
        oldItem.PropertyChanged -= ObservableCollection_PropertyChanged;
        oldItem.Parent = null;
      }
      if (item != null)
      {
        item.Parent = Parent;
        item.PropertyChanged += ObservableCollection_PropertyChanged;
      }
      base.SetItem(index, item!); //issue with nullable type e.g. issue if T not nullable but item is nullable
    }

    /// <inheritdoc cref="System.Collections.ObjectModel.ObservableCollection{T}.RemoveItem"/>
    protected override void RemoveItem(int index)
    {
      var item = this[index];
      var args = InvokeCollectionChanging(new NotifyCollectionChangingEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, item));

      if (args.Cancel)
        return;

      if (item != null)
      {
        item.PropertyChanged -= ObservableCollection_PropertyChanged;
        item.Parent = null;
      }
      base.RemoveItem(index);
    }

    /// <inheritdoc cref="System.Collections.ObjectModel.ObservableCollection{T}.ClearItems"/>
    protected override void ClearItems()
    {
      // A Reset event carries no items, so handlers learn only that everything is about to go.
      var args = InvokeCollectionChanging(new NotifyCollectionChangingEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));

      if (args.Cancel)
        return;

      foreach (var item in Items)
      {
        if (item != null)
        {
          item.PropertyChanged -= ObservableCollection_PropertyChanged;
          item.Parent = null;
        }
      }
      base.ClearItems();
    }

    /// <summary>Sorts this collection</summary>
    public void Sort()
    {
      if (Count <= 1)
        return;

      // Sorts a copy with T's default comparer, then moves items into place one by one. For
      // example, with [C, A, B], A moves from 1 to 0 giving [A, C, B], then B moves from 2 to 1
      // giving [A, B, C], and C is already in place.
      var array = new System.Collections.Generic.List<T>(Items);
      array.Sort();

      for (var index = 0; index < array.Count; index++)
      {
        var node = array[index];
        var oldIndex = Items.IndexOf(node);
        // MoveItem does not pass through the overridden InsertItem and RemoveItem, so parents and
        // handlers stay and no CollectionChanging is raised.
        if (oldIndex != index)
          MoveItem(oldIndex, index);
      }
    }

    /// <summary>Listen to changes in the item inside this collection</summary>
    private void ObservableCollection_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
      ChildPropertyChanged?.Invoke(this, e);
    }

    /// <summary>Fires CollectionChanging event</summary>
    [NotNull]
    private NotifyCollectionChangingEventArgs InvokeCollectionChanging([NotNull] NotifyCollectionChangingEventArgs e)
    {
      // The same args object is returned so the caller reads Cancel after all handlers have run.
      CollectionChanging?.Invoke(this, e);
      return e;
    }
  }
}
