using System ;
using System.Collections ;

namespace Autodesk.MisaLor.Studio.UI.Command
{
	/// <summary>
	/// A list of model objects that reports changes to itself and to the properties of its items.
	/// </summary>
	public class ModelObjectCollection : ArrayList
	{
		#region Internal Classes

		/// <summary>
		/// Undoable command that appends an item; Undo removes the first equal item, which is this
		/// one unless an equal item sits earlier in the list.
		/// </summary>
		public class AddItemCommand : Command 
		{
			// the collection to work on
			private ArrayList collection;
			private object item; 
			
			public AddItemCommand(ArrayList collection, object item, string description) : base(description) 
			{
				this.collection = collection;
				this.item = item;
			}
			
			/// <summary>
			/// The base call throws if already executed, so it must come before the change to keep
			/// a failed second Execute from altering the list.
			/// </summary>
			public override void Execute() 
			{
				base.Execute();
				collection.Add(item);
			}
			
			/// <summary>
			/// The base call throws if not executed or not undoable, so it runs first and leaves
			/// the list untouched on failure.
			/// </summary>
			public override void Undo() 
			{
				base.Undo();
				collection.Remove(item);
			}
		}

		/// <summary>
		/// Undoable command that inserts at a fixed index; Undo removes by value, not by index, so
		/// it does not depend on the index still being valid.
		/// </summary>
		public class InsertItemCommand : Command 
		{
			// the collection to work on
			private ArrayList collection;
			private object item; 
			private int index;
			
			public InsertItemCommand(ArrayList collection, object item, int index, string description) : base(description) 
			{
				this.collection = collection;
				this.item = item;
				this.index = index;
			}
			
			public override void Execute() 
			{
				base.Execute();
				// Index must be between 0 and Count inclusive when executed, or ArrayList.Insert
				// throws after the command is already marked executed.
				collection.Insert(index, item);
			}
			
			public override void Undo() 
			{
				base.Undo();
				collection.Remove(item);
			}
		}			
		
		/// <summary>
		/// Undo replays the move with the indices swapped; moving 1 to 4 and then 4 to 1 restores
		/// the order.
		/// </summary>
		public class MoveItemCommand : Command 
		{
			// the collection containing the item to swap
			private ModelObjectCollection collection;
			// the original index
			private int oldIndex;
			// the new index
			private int newIndex;
			
			public MoveItemCommand(ModelObjectCollection collection, int oldIndex, int newIndex, string description) : base(description) 
			{
				this.collection = collection;
				this.oldIndex = oldIndex;
				this.newIndex = newIndex;
			}
			
			public override void Execute() 
			{
				base.Execute();
				collection.Move(oldIndex, newIndex);
			}
			
			public override void Undo() 
			{
				base.Undo();
				// Move silently ignores out-of-range or equal indices, so a no-op Execute leaves a
				// no-op Undo.
				collection.Move(newIndex, oldIndex);
			}
		}


		/// <summary>
		/// Undoable removal that records the index at Execute time so Undo can put the item back in
		/// the same place.
		/// </summary>
		public class RemoveItemCommand : Command 
		{
			// the collection to work on
			private ArrayList collection;
			private object item; 
			private int index;
			
			public RemoveItemCommand(ArrayList collection, 
				object item, 
				string description) : base(description) 
			{
				this.collection = collection;
				this.item = item;
			}
			
			public override void Execute() 
			{
				base.Execute();
				// The index must be read before removal; if the item is absent it is -1 and Undo's
				// Insert would throw.
				index = collection.IndexOf(item);
				collection.Remove(item);
			}
			
			public override void Undo() 
			{
				base.Undo();
				collection.Insert(index, item);
			}
		}
		
		/// <summary>
		/// Undoable swap of one item for another in place; Undo swaps them back through the same
		/// Replace.
		/// </summary>
		public class ReplaceItemCommand : Command 
		{
			// the collection to work on
			private ModelObjectCollection collection;
			private object oldItem; 
			private object newItem;
			
			public ReplaceItemCommand(ModelObjectCollection collection, object oldItem, object newItem, string description) : base(description) 
			{
				this.collection = collection;
				this.oldItem = oldItem;
				this.newItem = newItem;
			}
			
			public override void Execute() 
			{
				base.Execute();
				collection.Replace(oldItem, newItem);
			}
			
			public override void Undo() 
			{
				base.Undo();
				collection.Replace(newItem, oldItem);
			}
		}
		
		/// <summary>
		/// Undoable clear that keeps a shallow copy of the items so Undo can add them back in the
		/// same order.
		/// </summary>
		public class ClearItemsCommand : Command 
		{
			// the collection to work on
			private ModelObjectCollection collection;

			private ArrayList oldCollection;
			
			public ClearItemsCommand(ModelObjectCollection collection, string description) : base(description) 
			{
				this.collection = collection;
			}
			
			public override void Execute() 
			{
				base.Execute();
				// tempararily store the old collection for remval
				oldCollection = (ArrayList) collection.Clone();
				collection.Clear();
			}
			
			public override void Undo() 
			{
				base.Undo();
				// AddRange appends, so the original order is restored only if nothing was added to
				// the list after the clear.
				collection.AddRange(oldCollection);
			}
		}

		#endregion
		/// <summary>
		/// Event raised when a change in the layer collection occurs.
		/// </summary>
		public event ModelObjectCollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// Event raised when the properties of an item in the collection changes
		/// </summary>
		public event ModelObjectPropertyChangeEventHandler ItemPropertyChanged;
		
		#region Constructor

		/// <summary>
		/// Constructs a new instance of this class
		/// </summary>
		public ModelObjectCollection()
		{
		}

		#endregion
			
		#region ArrayList overriden methods

		/// <summary>
		/// Adds a new item for this collection
		/// </summary>
		/// <param name="value">The item to add</param>
		/// <returns></returns>
		public override int Add(object value) 
		{
			// Register before firing so that listeners reacting to the add already see property
			// changes from the new item.
			int index = base.Add(value);
			RegisterItem(value);
			FireCollectionChangeEvent(value, CollectionChangeType.Add, -1, index);
			return index;
		}
        		
		/// <summary>
		/// Adds a list of items to this colelction
		/// </summary>
		/// <param name="c"></param>
		public override void AddRange(ICollection c) 
		{
			base.AddRange(c);
			// Items are all added first and then registered, and one AddRange event is fired for
			// the whole batch, not one per item.
			foreach (object item in c) 
			{
				RegisterItem(item);
			}
			FireCollectionChangeEvent(c, CollectionChangeType.AddRange, -1, -1);
		}

		/// <summary>
		/// Insert an item at the given index
		/// </summary>
		/// <param name="index">The insert index</param>
		/// <param name="value">The item to insert</param>
		public override void Insert(int index, object value) 
		{
			base.Insert(index, value);
			RegisterItem(value);
			FireCollectionChangeEvent(value, CollectionChangeType.Insert, -1, index);
		}

		/// <summary>
		/// Removes an item from this collection
		/// </summary>
		/// <param name="obj">The item to remove</param>
		public override void Remove(object obj) 
		{
			// The index is read before removal so the event reports where the item was; it is -1
			// if the item was not in the list.
			int origIndex = IndexOf(obj);
			base.Remove(obj);
			DeregisterItem(obj);
			FireCollectionChangeEvent(obj, CollectionChangeType.Remove, origIndex, -1);
		}

		/// <summary>
		/// Removes an item from this collection at the given index
		/// </summary>
		/// <param name="index">Removes the item at the given index</param>
		public override void RemoveAt(int index) 
		{
			// Reading the item by index throws for an out-of-range index before any handler is
			// detached.
			object affectedObj = this[index];
			DeregisterItem(affectedObj);
			base.RemoveAt(index);
			FireCollectionChangeEvent(affectedObj, CollectionChangeType.Remove, index, -1);
		}

		/// <summary>
		/// Removes all items from this collection
		/// </summary>
		public override void Clear() 
		{
			// An empty list fires no Clear event.
			if (this.Count > 0) 
			{
				// Items removed here are deregistered first, so their property and child collection
				// events no longer reach this collection.
				foreach (object item in this) 
				{
					DeregisterItem(item);
				}
				base.Clear();
				FireCollectionChangeEvent(null, CollectionChangeType.Clear, -1, -1);
			}
		}
				
		/// <summary>
		/// Replaces an item in the list with a new item
		/// </summary>
		/// <param name="oldItem">The item to replace</param>
		/// <param name="newItem">The item to replace it with</param>
		public void Replace(object oldItem, object newItem) 
		{
			// An old item not in the list makes Replace do nothing and fire no event.
			int index = IndexOf(oldItem);	
			if(index >= 0) 
			{
				DeregisterItem(oldItem);
				// remove the old item without firing a remove event
				base.RemoveAt(index);
				// now insert the item in the same place as the old one
				base.Insert(index, newItem);
				RegisterItem(newItem);
				// fire a single replace event
				FireCollectionChangeEvent(oldItem, CollectionChangeType.Replace, index, index);
			}
		}

		/// <summary>
		/// Moves an item from one position to another within this collection
		/// </summary>
		public void Move(int origIndex, int newIndex ) 
		{
			// Out-of-range indices, equal indices and null items are ignored without an event.
			if (origIndex >= 0 && origIndex < Count)
				if (newIndex >= 0 && newIndex < Count)
					if (origIndex != newIndex) 
					{
						object affectedItem = this[origIndex];
						if (affectedItem != null) 
						{
							// deregister item
							DeregisterItem(affectedItem);
							// remove old item
							base.RemoveAt(origIndex);
							// insert new item
							base.Insert(newIndex, affectedItem);
							// register item
							RegisterItem(affectedItem);
							// fire the collection changed event
							FireCollectionChangeEvent(affectedItem, CollectionChangeType.Move, origIndex, newIndex);
						}
					}
		}
		#endregion


		/// <summary>
		/// Registers an item withi this collection. This method should be called whenever an
		/// item is added to this collection
		/// </summary>
		/// <param name="item">The item to register with this collection.</param>
		private void RegisterItem(object item) 
		{
			// Only ModelObject items are observed; other values are stored but never report
			// property changes.
			if (item != null && item is ModelObject) 
			{
				((ModelObject) item).PropertyChanged += new ModelObjectPropertyChangeEventHandler(FireItemPropertyChangeEvent);

                ((ModelObject)item).ChildCollectionChanged += new ModelObjectCollectionChangeEventHandler(ForwardCollectionChangeEvent);

			}
		}

		/// <summary>
		/// Deregisters an item from this list. It should be called when an item is removed from 
		/// this list.
		/// </summary>
		/// <param name="item">The item to deregister.</param>
		private void DeregisterItem(object item) 
		{
			if (item != null && item is ModelObject) 
			{
				((ModelObject) item).PropertyChanged -= new ModelObjectPropertyChangeEventHandler(FireItemPropertyChangeEvent);

                ((ModelObject)item).ChildCollectionChanged -= new ModelObjectCollectionChangeEventHandler(ForwardCollectionChangeEvent);

			}
		}

		/// <summary>
		/// Fires the CollectionChanged event
		/// </summary>
		/// <param name="affectedObject">The item added or removed from this list</param>
		/// <param name="changeType">Whether this change was the addition or removal of an item</param>
		/// <param name="origIndex">The original index of the modified item</param>
		/// <param name="newIndex">The new index of the modified item</param>
		protected void FireCollectionChangeEvent(object affectedObject,
			CollectionChangeType changeType,
			int origIndex,
			int newIndex) 
		{
			if (CollectionChanged != null) 
			{
				// Events from this list are sent with the list itself as sender; forwarded child
				// events keep the child's sender.
				CollectionChanged(this, new ModelObjectCollectionChangeEventArgs(affectedObject, changeType, origIndex, newIndex));
			}
		}
		
		/// <summary>
		/// Fires an ItemPropertyChanged event with the event args passed in. This should be called
		/// by subclasses that need to be notified of item property changes
		/// </summary>
		/// <param name="item"></param>
		/// <param name="e"></param>
		private void FireItemPropertyChangeEvent(object item, ModelObjectPropertyChangeEventArgs e) 
		{
			if (ItemPropertyChanged != null) 
			{
				// The sender is the changed item, not this collection.
				ItemPropertyChanged(item, e);
			}
		}

        /// <summary>
        /// Fires a CollectionChanged event originating from a child item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ForwardCollectionChangeEvent(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            if (CollectionChanged != null)
            {
                // Child collection changes are passed on unchanged, so listeners must check the
                // sender to know which list changed.
                CollectionChanged(sender, e);
            }
        }
	}
}
