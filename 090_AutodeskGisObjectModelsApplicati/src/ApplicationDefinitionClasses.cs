using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;

//
// This file contains the classes that make up the Object Model for Fusion ApplicationDefinitions
// For further information refer to the ApplicationDefinition Schema
//
namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Base for model objects that report property changes and re-raise the change events of
    /// registered children, so one listener at the root sees changes anywhere below it.
    /// </summary>
    public class ApplicationDefinitionObject
	{
		#region Events
		public event ApplicationDefinitionObjectPropertyChangeEventHandler PropertyChanged;
		public event ApplicationDefinitionObjectCollectionChangeEventHandler ChildCollectionChanged;
		#endregion

		#region Lifecycle

		public ApplicationDefinitionObject()
		{
		}

		#endregion

		#region Implementation

		protected void FirePropertyChangeEvent(string propertyName, object oldValue, object newValue)
		{
			// The comparison is by reference on the boxed values, so two separate boxes of an
			// equal int or bool still count as different; SetProperty has already filtered equal
			// values before this point.
			if (this.PropertyChanged != null && oldValue != newValue)
			{
				this.PropertyChanged(this, new ApplicationDefinitionObjectPropertyChangeEventArgs(propertyName, oldValue, newValue));
			}
		}

		/// <summary>
		/// Passes the original sender through rather than this object, so a listener can tell which
		/// descendant actually changed.
		/// </summary>
		protected void ForwardPropertyChangeEvent(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(sender, e);
			}
		}
		
		private void ForwardCollectionChangedEvent(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
		{
			if (this.ChildCollectionChanged != null)
			{
				this.ChildCollectionChanged(sender, e);
			}
		}

		/// <summary>
		/// Only model objects and model collections are hooked; any other child type is ignored.
		/// Every call must be paired with DeregisterChild, or the child keeps this object reachable
		/// and its events keep arriving here.
		/// </summary>
		protected void RegisterChild(object child)
		{
			if (child != null)
			{
				if (child is ApplicationDefinitionObject)
				{
					((ApplicationDefinitionObject)child).PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);
					((ApplicationDefinitionObject)child).ChildCollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);
				}
				else if (child is ApplicationDefinitionObjectCollection)
				{
					((ApplicationDefinitionObjectCollection)child).ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);
					((ApplicationDefinitionObjectCollection)child).CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);
				}
			}
		}
		
		/// <summary>
		/// Unsubscribing with a new delegate works because delegate equality compares target and
		/// method, not instance.
		/// </summary>
		protected void DeregisterChild(object child)
		{
			if (child != null)
			{
				if (child is ApplicationDefinitionObject)
				{
					((ApplicationDefinitionObject)child).PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);
					((ApplicationDefinitionObject)child).ChildCollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);
				}
				else if (child is ApplicationDefinitionObjectCollection)
				{
					((ApplicationDefinitionObjectCollection)child).ItemPropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);
					((ApplicationDefinitionObjectCollection)child).CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);
				}
			}
		}
		
		/// <summary>
		/// Fires only on a real change, and assigns before firing so handlers that read the
		/// property see the new value. String comparison here is by value.
		/// </summary>
		protected void SetProperty(ref string property, string newValue, string propertyName)
		{
			if (property != newValue)
			{
				object oldValue = property;
				property = newValue;
				this.FirePropertyChangeEvent(propertyName, oldValue, newValue);
			}
		}

		protected void SetProperty(ref int property, int newValue, string propertyName)
		{
			if (property != newValue)
			{
				object oldValue = property;
				property = newValue;
				this.FirePropertyChangeEvent(propertyName, oldValue, (object)newValue);
			}
		}

		protected void SetProperty(ref double property, double newValue, string propertyName)
		{
			if (property != newValue)
			{
				object oldValue = property;
				property = newValue;
				this.FirePropertyChangeEvent(propertyName, oldValue, (object)newValue);
			}
		}

		protected void SetProperty(ref bool property, bool newValue, string propertyName)
		{
			if (property != newValue)
			{
				object oldValue = property;
				property = newValue;
				this.FirePropertyChangeEvent(propertyName, oldValue, (object)newValue);
			}
		}
        #endregion
    }
    
	/// <summary>
	/// A list that raises CollectionChanged for its own edits and re-raises the property and
	/// collection events of the model objects it holds. Items other than model objects are stored
	/// but never hooked.
	/// </summary>
	public class ApplicationDefinitionObjectCollection : ArrayList
    {
		#region Events

		/// <summary>
		/// Event context is determined by the type of change the collection undergoes. Refer to the ChangeType enum for more information.
		/// When the change is delete event.Object contains the removed item
		/// When the change is a reorder event.Object contains the item being moved, event.OrigIndex contains the original position of the item before the move. event.NewIndex contains the new position of the item in the collection
		///</summary>
		public event ApplicationDefinitionObjectCollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// Event context is determined by the type of change the item undergoes. Refer to the ChangeType enum for more information.
		/// When the change is delete event.Object contains the removed item
		/// When the change is a reorder event.Object contains the item being moved, event.OrigIndex contains the original position of the item before the move. event.NewIndex contains the new position of the item in the collection
		///</summary>
		public event ApplicationDefinitionObjectPropertyChangeEventHandler ItemPropertyChanged;

		#endregion
	
		#region Lifecycle

		public ApplicationDefinitionObjectCollection()
        {
        }
        #endregion

		#region Implementation
        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// 
        /// <param name="value">An item to add to the collection.
        /// </param>
        /// 
        /// <returns>The position into which the new element was inserted.
        /// </returns>
        ///
        /// <exception cref="NotSupportedException">
        /// The collection is read-only. -or- The collection has a fixed size.
        /// </exception>
		public override int Add(object value) 
		{
			// The item is registered only after base.Add succeeds, so a read-only or fixed-size
			// list throws before any subscription is made.
			int retVal = base.Add(value);							
			this.RegisterItem(value);
			this.FireCollectionChangeEvent(value, CollectionChangeType.Add, -1, retVal);
			return retVal;
	    }	

		/// <summary>
		/// Adds the collection of items to the collection.
		/// </summary>
		/// 
		/// <param name="c">The collection whose elements should be added to the end of the collection. This can be null but cannot contain null elements.
		/// </param> 
		public override void AddRange(System.Collections.ICollection c) 
		{		
			base.AddRange(c);
			foreach (object item in c) 
			{
				this.RegisterItem(item);
			}
			// One AddRange event carries the whole source collection, not one event per item.
			this.FireCollectionChangeEvent(c, CollectionChangeType.AddRange, -1, -1);
		}

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// 
        /// <param name="index">The zero-based index at which <paramref name="value"/> should be inserted.
        /// </param>
        /// 
        /// <param name="value">The <see cref="Object"/> to insert.
        /// </param>
        /// 
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.
        /// --or-- 
        /// <paramref name="index"/> is equal to
        /// <see cref="IList.Count"/>.
        /// </exception>
        ///
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="IList"/> is read-only.
        /// --or-- The <see cref="IList"/>
        /// has a fixed size.
        /// </exception>
        public override void Insert(int index, object value) 
        {					
			// The Insert event fires even when InsertObject skipped a negative index, so listeners
			// may see an insert that did not happen.
			this.InsertObject(index, value);
			this.FireCollectionChangeEvent(value, CollectionChangeType.Insert, -1, index);
        }
        
        protected virtual void InsertObject(int index, object value)
        {
        	// Negative indices are skipped silently instead of throwing; an index past Count still
        	// throws from the base list.
        	if (index >= 0)
        	{
				base.Insert(index, value);
				this.RegisterItem(value);
			}
        }

        /// <summary>
        /// Inserts one or more contiguous items into the collection.
        /// </summary>
        /// 
        /// <param name="indices">An array of indices that map each value in <paramref name="values"/> to an index location in the collection.
        /// </param>
        /// 
        /// <param name="values">An array of objects to insert in the collection
        /// </param>
		public void InsertMultiple(int[] indices, object[] values)
		{			
			this.InsertMultiple(indices, values, false, true);		
		}
		
        /// <summary>
        /// Inserts one or more contiguous items into the collection.
        /// </summary>
        /// 
        /// <param name="indices">An array of indices that map each value in <paramref name="values"/> to an index location in the collection.
        /// </param>
        /// 
        /// <param name="values">An array of objects to insert in the collection
        /// </param>
        /// 
        /// <param name="reverseOrder">Determines if the items should be inserted in the collection in reverse order. Default is false.
        /// </param>
		public void InsertMultiple(int[] indices, object[] values, bool reverseOrder)
		{			
			this.InsertMultiple(indices, values, reverseOrder, true);		
		}
		
		
        /// <summary>
        /// Inserts one or more contiguous items into the collection.
        /// </summary>
        /// 
        /// <param name="indices">An array of indices that map each value in <paramref name="values"/> to an index location in the collection.
        /// </param>
        /// 
        /// <param name="values">An array of objects to insert in the collection
        /// </param>
        /// 
        /// <param name="reverseOrder">Determines if the items should be inserted in the collection in reverse order.
        /// </param>
        /// 
        /// <param name="fireEvent">Determines if the ChangeType.InsertMultiple event should be fired.
        /// </param>
		public void InsertMultiple(int[] indices, object[] values, bool reverseOrder, bool fireEvent)
		{
			if (reverseOrder)
			{
                // The loop bound is the longer of the two arrays, so when their lengths differ the
                // shorter one throws IndexOutOfRange. Reverse order matters when later indices
                // assume earlier items are not yet in place.
                for (int cnt = Math.Max(indices.Length, values.Length) - 1; cnt >= 0; cnt--)
                {
                    this.InsertObject(indices[cnt], values[cnt]);
                }
			}
			else
			{
                for (int cnt = 0; cnt < Math.Max(indices.Length, values.Length); cnt++)
                {
                    this.InsertObject(indices[cnt], values[cnt]);
                }
			}
			if (fireEvent)
			{
				this.FireCollectionChangeEvent(values, CollectionChangeType.InsertMultiple, -1, -1);
			}						
		}
				
		/// <summary>
		/// Overloaded. Inserts a contiguous set of items beginning at the specified index in the collection.
		/// </summary>
		/// <param name="index">The starting index
		/// </param>
        /// 
		/// <param name="values">An array of objects to insert in the collection
		/// </param>
		public void InsertMultiple(int index, object[] values)
		{
			// Items go in consecutively, so index 2 with three values fills positions 2, 3 and 4
			// in their given order.
			int curIndex = index;
			for (int cnt = 0; cnt < values.Length; cnt++)
			{
				this.InsertObject(curIndex, values[cnt]);
				curIndex++;
			}
			this.FireCollectionChangeEvent(values, CollectionChangeType.InsertMultiple, -1, index);
		}
				
		/// <summary>
		/// Removes an instance of an item from the collection.
		/// </summary>
		/// <param name="obj">The item to remove.
		/// </param>
		/// 
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="ArrayList"/> is read-only.
        /// -or-The <see cref="ArrayList"/> has a fixed size.
        /// </exception>        
        /// 
		public override void Remove(object obj) 
        {
    		// The index is captured before removal, since it cannot be found afterwards; it is -1
    		// when the item is absent, yet the event still fires.
    		int index = IndexOf(obj);
			this.RemoveObject(obj);
			this.FireCollectionChangeEvent(obj, CollectionChangeType.Remove, index, -1);  
        }

		/// <summary>
		/// Removes an instance of an item from the collection.
		/// </summary>
		/// <param name="obj">The item to remove.
		/// </param>
		///
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="ArrayList"/> is read-only.
        /// -or-The <see cref="ArrayList"/> has a fixed size.
        /// </exception>        
        /// 
        private void RemoveObject(object obj)
        {
			int count = this.IndexOf(obj);
			if (count >= 0) 
			{
				base.RemoveAt(count);
			}
			// Deregistering an item that was not present is harmless, because removing a handler
			// that was never added does nothing.
			this.DeregisterItem(obj);
        }

		/// <summary>
		/// Removes a set of items from the collection.
		/// </summary>
		/// 
		/// <param name="objs">An array of items to be removed from the collection.
		/// </param>
		/// 
		/// <returns>An array containing the indices of the items before they were removed.
		/// </returns>
		public int[] RemoveMultiple(object[] objs)
		{
			return this.RemoveMultiple(objs, false, true);				
		}
		
		/// <summary>
		/// Removes a set of items from the collection.
		/// </summary>
		/// 
		/// <param name="objs">An array of items to be removed from the collection.
		/// </param>
		/// 
        /// <param name="reverseOrder">Determines if the items should be removed from the collection in reverse order.
        /// </param>
        /// 
        /// <param name="fireEvent">Determines if the ChangeType.RemoveMultiple event should be fired.
        /// </param>
		///
		/// <returns>An array containing the indices of the items before they were removed.
		/// </returns>
		public int[] RemoveMultiple(object[] objs, bool reverseOrder, bool fireEvent)
		{
			int[] removeIndices = null;
			if (objs != null)
			{
				removeIndices = new int[objs.Length];
				if (reverseOrder)
				{
					for (int cnt = objs.Length - 1; cnt >= 0; cnt--)
					{
						// Each index is taken just before its own removal, so later entries
						// reflect positions after the earlier items are gone. For example,
						// removing items at 1 and 2 in forward order gives 1 and 1.
						removeIndices[cnt] = this.IndexOf(objs[cnt]);
						this.RemoveObject(objs[cnt]);
					}
				}
				else
				{
					for (int cnt = 0; cnt < objs.Length; cnt++)
					{
						removeIndices[cnt] = this.IndexOf(objs[cnt]);
						this.RemoveObject(objs[cnt]);
					}
				}
				if (fireEvent)
				{
					this.FireCollectionChangeEvent(objs, CollectionChangeType.RemoveMultiple, -1, -1);
				}
			}
			return removeIndices;
		}
		
		/// <summary>
		/// Removes an item in the collection at the specified index.			
		/// </summary>
		/// <param name="index">The position of the item to remove.
		/// </param>
        /// 
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.
        /// -or- 
        /// <paramref name="index"/> is equal to or greater than <see cref="ArrayList.Count"/>.
        /// </exception>
        /// 
        /// <exception cref="NotSupportedException">
        /// The <see cref="ArrayList"/> is read-only.
        /// -or-The <see cref="ArrayList"/> has a fixed size.
        /// </exception>
		public override void RemoveAt(int index) 
		{
			// The item is read first so it can be unhooked and reported after removal; an
			// out-of-range index throws here before anything changes.
			object oldValue = this[index];
			this.DeregisterItem(oldValue);
			base.RemoveAt(index);
			this.FireCollectionChangeEvent(oldValue, CollectionChangeType.Remove, index, -1);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public override void Clear() 
		{
			// An empty list raises no event. The items are deregistered before the list is cleared.
			if (this.Count > 0)
			{
				foreach (object item in this)
				{
					this.DeregisterItem(item);
				}
				base.Clear();
				this.FireCollectionChangeEvent(null, CollectionChangeType.Clear, -1, -1);
			}
		}
		
		/// <summary>
		/// Replaces an old item in the collection with a new one.
		/// </summary>
        /// 
		/// <param name="oldItem">The item to be replaced.
		/// </param>
		/// <param name="newItem">The item to replace the old item with.
		/// </param>
		public void Replace(object oldItem, object newItem)
		{
			int nWhere = this.IndexOf(oldItem);
			
			// Since we're replacing with an item, we'll need an index too, the index of which the old one will be soon
			if (nWhere >= 0)
			{
				this.DeregisterItem(oldItem);
				
				// The new item takes the old one's position, and the event reports that position
				// as both the old and the new index. The event object is the old item.
				base.RemoveAt(nWhere);
				base.Insert(nWhere, newItem);
				this.RegisterItem(newItem);
				
				// Call the event
				if (this.CollectionChanged != null)
					this.CollectionChanged(this, new ApplicationDefinitionObjectCollectionChangeEventArgs(oldItem, CollectionChangeType.Replace, nWhere, nWhere));
			}
		}

		/// <summary>
		/// Moves an item to a new location in the collection.
		/// </summary>
		/// 
		/// <param name="origIndex">The index of the item to be moved
		/// </param>
		/// <param name="newIndex">The new index of the item to be moved.
		/// </param>
		public void Move(int origIndex, int newIndex)
		{
            this.Move(origIndex, newIndex, true);
		}
		
		/// <summary>
		/// Moves a set of items to the specified locations in the collection.
		/// </summary>
		/// 
		/// <param name="items">An array of items to be moved.
		/// </param>
		/// <param name="indices">An array of indices that map each of the items in <paramref name="items"/> to the
		/// locations they are to be moved to in the collection.
		/// </param>
		/// 
        /// <param name="reverseOrder">Determines if the items should be moved in the collection in reverse order.
        /// </param>
		///
		/// <returns>An array containing the indices of the items before they were removed.
		/// </returns>
		public int[] MoveMultiple(object[] items, int[] indices, bool reverseOrder)
		{
			int[] removeIndices = null;
			if (items != null)
			{
				// Removal runs without its own event and insertion runs with its InsertMultiple
				// event suppressed, so listeners receive a single MoveMultiple. The indices are
				// applied in forward order after all removals.
				removeIndices = this.RemoveMultiple(items, reverseOrder, false);
				this.InsertMultiple(indices, items, false, false);	
				this.FireCollectionChangeEvent(items, CollectionChangeType.MoveMultiple, -1, -1);
			}
			return removeIndices;					
		}
		
		/// <summary>
		/// Moves an item to a new location in the collection.
		/// </summary>
		/// 
		/// <param name="origIndex">The index of the item to be moved
		/// </param>
		/// <param name="newIndex">The new index of the item to be moved.
		/// </param>
		///
        /// <param name="fireEvent">Determines if the ChangeType.Move event should be fired.
        /// </param>
		public void Move(int origIndex, int newIndex, bool fireEvent)
		{	
			// Out-of-range or equal indices make the call a no-op, and null entries are never
			// moved. newIndex refers to the position after the item is removed, so moving 0 to 2
			// in a list of 4 places the item at 2 of the shortened list.
			if (origIndex >= 0 && origIndex < this.Count &&
				newIndex >= 0 && newIndex < this.Count &&
				(origIndex != newIndex))
			{
				object curValue = this[origIndex];		
				if (curValue != null)
				{			
					this.DeregisterItem(curValue);
					// Moving is easy: just remove the item at the old position, and add the saved value at the new position
					base.RemoveAt(origIndex);
					base.Insert(newIndex, curValue);
					this.RegisterItem(curValue);
					
					// Call the Move event
					if (fireEvent)
					{
						this.FireCollectionChangeEvent(curValue, CollectionChangeType.Move, origIndex, newIndex);
					}
				}	
			}	
		}

		private void RegisterItem(object item)
		{
			if (item != null)
			{
				if (item is ApplicationDefinitionObject)
				{
					((ApplicationDefinitionObject)item).PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(FireItemPropertyChangeEvent);
					((ApplicationDefinitionObject)item).ChildCollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(ForwardCollectionChangeEvent);
				}
			}
		}
		
		private void DeregisterItem(object item)
		{
			if (item != null)
			{
				if (item is ApplicationDefinitionObject)
				{
					((ApplicationDefinitionObject)item).PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(FireItemPropertyChangeEvent);
					((ApplicationDefinitionObject)item).ChildCollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(ForwardCollectionChangeEvent);
				}
			}
		}

		/// <summary>
		/// The collection itself is always the sender; the affected item lives in the event
		/// arguments.
		/// </summary>
		protected void FireCollectionChangeEvent(object affectedObject, CollectionChangeType changeType, int origIndex, int newIndex)
		{
			if (this.CollectionChanged != null)
			{
				this.CollectionChanged(this, new ApplicationDefinitionObjectCollectionChangeEventArgs(affectedObject, changeType, origIndex, newIndex));
			}
		}

		private void FireItemPropertyChangeEvent(object item, ApplicationDefinitionObjectPropertyChangeEventArgs e)
		{
			if (this.ItemPropertyChanged != null)
			{
				this.ItemPropertyChanged(item, e);
			}
		}

		private void ForwardCollectionChangeEvent(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
		{
			if (this.CollectionChanged != null)
			{
				this.CollectionChanged(sender, e);
			}
		}		 

		#endregion
		
    }

    public class ApplicationDefinitionObjectCollectionChangeEventArgs
	{		
		private object affectedObject;
		private CollectionChangeType changeType;
		private int oldIndex;
		private int newIndex;

		/// <summary>
		/// The indices stay 0 with this constructor, not -1.
		/// </summary>
		public ApplicationDefinitionObjectCollectionChangeEventArgs(object affectedObject, CollectionChangeType changeType)
		{
			this.affectedObject = affectedObject;
			this.changeType = changeType;		
		}
		
		public ApplicationDefinitionObjectCollectionChangeEventArgs(object affectedObject, CollectionChangeType changeType, int oldIndex, int newIndex)
		{
			this.affectedObject = affectedObject;
			this.changeType = changeType;	
			this.oldIndex = oldIndex;
			this.newIndex = newIndex;	
		}

				
		public object AffectedObject
		{
			get
			{	
				return this.affectedObject;
			}
		}

		
		public int OldIndex
		{
			get
			{		
				return this.oldIndex;
			}
		}

		
		public int NewIndex
		{
			get
			{		
				return this.newIndex;
			}
		}		

		public CollectionChangeType ChangeType
		{
			get
			{		
				return this.changeType;
			}
		}

	}

    public class ApplicationDefinitionObjectPropertyChangeEventArgs
	{		
		private string property;
		private object oldValue;
		private object newValue;

		public ApplicationDefinitionObjectPropertyChangeEventArgs(string property, object oldValue, object newValue)
		{
			this.property = property;	
			this.oldValue = oldValue;	
			this.newValue = newValue;		
		}
	
		public string Property
		{
			get
			{		
				return property;
			}
		}

		public object OldValue
		{
			get
			{		
				return oldValue;
			}
		}
		
		public object NewValue
		{
			get
			{		
				return newValue;
			}
		}		
	}

    public class ApplicationDefinitionParameterPair : ApplicationDefinitionObject
    {
        public const string PROP_KEY = "Key";
		public const string PROP_VALUE = "Value";
		
        private string key;
		private string val;

		public string Key
		{
			get
			{
				return key;
			}

			set
			{
				this.SetProperty(ref key, value, ApplicationDefinitionParameterPair.PROP_KEY);
			}
		}

		public string Value
		{
			get
			{
				return val;
			}

			set
			{
				this.SetProperty(ref val, value, ApplicationDefinitionParameterPair.PROP_VALUE);
			}
		}

        #region Lifecycle
        public ApplicationDefinitionParameterPair()
        {
        }

        /// <summary>
        /// The constructor assigns fields directly, so building a pair raises no change events.
        /// </summary>
        public ApplicationDefinitionParameterPair(string key, string val)
        {
			this.key = key;
			this.val = val;
        }
        #endregion
    }

    public class ApplicationDefinitionParameterPairCollection : ApplicationDefinitionObjectCollection
	{

		#region Lifecycle
		
		public ApplicationDefinitionParameterPairCollection()
		{
		}
		
		#endregion
		
		#region Implementation

		public ApplicationDefinitionParameterPair GetItem(int index)
		{
			ApplicationDefinitionParameterPair pair = null;
			if (index >= 0 && index < Count)
			{
				pair = this[index] as ApplicationDefinitionParameterPair;
			}
			return pair;
		}

		public ApplicationDefinitionParameterPair GetPair(string key)
		{
			ApplicationDefinitionParameterPair pair = null;
			foreach(ApplicationDefinitionParameterPair p in this)
			{
				if (p.Key == key)
				{
					pair = p;
					break;
				}
			}
			return pair;
		}
		
		#endregion
	}
    
	/// <summary>
	/// Process-wide singleton that caches the widget, template and container catalogs and the panel
	/// ids per template. SiteConnectionDelegate must be set before any fetch, otherwise the call to
	/// it throws.
	/// </summary>
	public class ApplicationDefinitionResourceManager
	{
        static ApplicationDefinitionResourceManager instance = new ApplicationDefinitionResourceManager();
        
        public delegate SiteConnection ObtainSiteConnectionDelegate();
		private ObtainSiteConnectionDelegate siteConnectionDelegate;
		
		public static ApplicationDefinitionResourceManager GetInstance()
		{
			return instance;
		}
		
		public ObtainSiteConnectionDelegate SiteConnectionDelegate
		{
			set 
			{ 
                this.siteConnectionDelegate = value; 
            }
		}
		
        private SiteConnection GetSiteConnection()
		{
            return siteConnectionDelegate();
		}

        private ApplicationDefinitionWidgetInfoSet widgetList;
		private ApplicationDefinitionTemplateInfoSet templateList;
		private ApplicationDefinitionContainerInfoSet containerList;
		private Hashtable templatePanelIdsMap = new Hashtable();
        
        const string DIV_OPEN = "<DIV";
		const string DIV_CLOSE = ">";
		/// <summary>
		/// Captures the value of a double-quoted id attribute made only of word characters and
		/// whitespace; single-quoted or hyphenated ids are not matched.
		/// </summary>
		const string REGEX_PATTERN = "id\\s*=\\s*\"([\\w\\s]*)\"";
		
		private ApplicationDefinitionResourceManager()
		{
		}
		
        public ApplicationDefinitionWidgetInfoSet GetWidgetInfoList(bool refresh)
        {
            if (this.widgetList == null || refresh)
            {
                try
                {
                    // Any failure, including an unset delegate, is swallowed and leaves the cache
                    // null, so the next call without refresh tries the fetch again.
                    this.widgetList = GetSiteConnection().EnumerateApplicationWidgets();
                }
                catch (Exception) 
                {
                    this.widgetList = null;
                }
            }
            return this.widgetList;
        }
        
        public ApplicationDefinitionTemplateInfoSet GetTemplateInfoList(bool refresh)
        {
            if (this.templateList == null || refresh)
            {
                try
                {
                    this.templateList = GetSiteConnection().EnumerateApplicationTemplates();
                }
                catch (Exception)
                {
                    this.templateList = null;
                }
            }
            return this.templateList;
        }
        
        public ApplicationDefinitionContainerInfoSet GetContainerInfoList(bool refresh)
        {
            if (this.containerList == null || refresh)
            {
                try
                {
                    this.containerList = GetSiteConnection().EnumerateApplicationContainers();
                }
                catch (Exception)
                {
                    this.containerList = null;
                }
            }
            return this.containerList;
        }
        
		public ApplicationDefinitionContainerInfoType GetContainerInfo(string containerType)
        {
            ApplicationDefinitionContainerInfoType container = null;            
            ApplicationDefinitionContainerInfoSet containerList = this.GetContainerInfoList(false);
            if (containerList != null && containerList.ContainerInfo != null) 
            {
                foreach (ApplicationDefinitionContainerInfoType c in containerList.ContainerInfo) 
                {
                    if (c.Type == containerType) 
                    {
                        container = c;
                        break;
                    }
                }
            }
            return container;
        }

		public ApplicationDefinitionWidgetInfoType GetWidgetInfo(string widgetType)
        {
            ApplicationDefinitionWidgetInfoType widget = null;           
            ApplicationDefinitionWidgetInfoSet widgetList = this.GetWidgetInfoList(false);
            if (widgetList != null && widgetList.WidgetInfo != null) 
            {
                foreach (ApplicationDefinitionWidgetInfoType w in widgetList.WidgetInfo) 
                {
                    if (w.Type == widgetType) 
                    {
                        widget = w;
                        break;
                    }
                }
            }
            return widget;
        }

		public ApplicationDefinitionTemplateInfoType GetTemplateInfo(string templateUrl)
        {
            ApplicationDefinitionTemplateInfoType template = null;      
            ApplicationDefinitionTemplateInfoSet templateList = this.GetTemplateInfoList(false);
            if (templateList != null && templateList.TemplateInfo != null) 
            {
                foreach (ApplicationDefinitionTemplateInfoType t in templateList.TemplateInfo) 
                {
                    if (t.LocationUrl == templateUrl) 
                    {
                        template = t;
                        break;
                    }
                }
            }
            return template;
        }

		public ArrayList GetTemplatePanelIds(string templateUrl, bool refresh)
        {
            // The catalog's panel list takes precedence; the template page is downloaded and
            // scanned only when the catalog has no panels for this URL.
            if (refresh || !templatePanelIdsMap.ContainsKey(templateUrl))
            {
                ApplicationDefinitionTemplateInfoType template = this.GetTemplateInfo(templateUrl);
                if (template != null && template.Panel != null && template.Panel.Length > 0)
                {
                    ArrayList panels = new ArrayList();
                    foreach (ApplicationDefinitionPanelType panel in template.Panel)
                    {
                        panels.Add(panel.Name);
                    }
                    this.templatePanelIdsMap[templateUrl] = panels;
                }
                else 
                {
                    String templateContents = this.RetrieveTemplate(templateUrl);
                    if (templateContents != null && templateContents.Length > 0)
                    {
                        ArrayList panels = this.ParseTemplateDivs(templateContents);
                        if (panels != null)
                        {
                            this.templatePanelIdsMap[templateUrl] = panels;
                        }
                    }
                }
            }
            // Returns null when neither source produced ids. Nothing is cached in that case, so
            // later calls try again.
            return this.templatePanelIdsMap[templateUrl] as ArrayList;
        }
        
        private String RetrieveTemplate(String templateURL)
        {
            String contents = null;
            try
            {
                // The trailing slash makes a relative template URL resolve beneath the site path
                // instead of replacing its last segment.
                System.Uri uri = new Uri(new Uri(this.GetSiteConnection().SiteUrl + "/"), templateURL);
                if (uri != null) 
                {
                    WebClient wc = new WebClient();
                    contents = wc.DownloadString(uri);
                }
            }
            catch (Exception)
            {
				contents = null;
            }   
            return contents;
        }
        
		private ArrayList ParseTemplateDivs(String templateContents)
        {
            ArrayList ids = new ArrayList();
            Regex regex = new Regex(ApplicationDefinitionResourceManager.REGEX_PATTERN, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            int startIdx = 0;
            int divIdx = 0;
            do
            {
                divIdx = templateContents.IndexOf(ApplicationDefinitionResourceManager.DIV_OPEN, startIdx, StringComparison.InvariantCultureIgnoreCase);
                if (divIdx >= 0)
                {
                    startIdx = templateContents.IndexOf(ApplicationDefinitionResourceManager.DIV_CLOSE, divIdx, StringComparison.InvariantCultureIgnoreCase);
                    if (startIdx > 0)
                    {
                        // The extra 1 skips the character after "<DIV", normally whitespace, so
                        // "<DIV id=..." gives "id=...". Note that "<DIVX" also matches the search.
                        int tagStart = divIdx + ApplicationDefinitionResourceManager.DIV_OPEN.Length + 1;
                        string divTag = startIdx > tagStart ? templateContents.Substring(tagStart, startIdx - tagStart) : string.Empty;
                        foreach (Match m in regex.Matches(divTag))
                        {
                            System.Text.RegularExpressions.GroupCollection groupCollection = m.Groups;
                            // Group 1 is the id value; duplicates are dropped and document order
                            // is kept.
                            if ((groupCollection.Count > 1) && (!ids.Contains(groupCollection[1].Value)))
                                ids.Add(groupCollection[1].Value);
                        }
                    }
                }
            }
            while (divIdx > 0);
            return ids;
        }
    }
}
