namespace Autodesk.MisaLor.Studio.UI.Command
{
	/// <summary>
	/// A simple model object that is observed within a collection by using the 
	/// ModelObjectCollection class
	/// </summary>
	public class ModelObject
	{
		/// <summary>
		/// Event raised when a _property_ of the object is changed. Collection property changes
		/// are propagated by using the ItemPropertyChanged event in the ModelObjectCollection 
		/// class
		/// </summary>
		public event ModelObjectPropertyChangeEventHandler PropertyChanged;

		/// <summary>
        /// Event raised when a collection in this object has changed.
		/// </summary>
        public event ModelObjectCollectionChangeEventHandler ChildCollectionChanged;
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public ModelObject()
		{
		}


		/// <summary>
		/// Fires a PropertyChanged event with the given params
		/// </summary>
		/// <param name="propertyName">The property name</param>
		/// <param name="oldValue">The old value prior to change</param>
		/// <param name="newValue">The new value</param>
		protected void FirePropertyChangeEvent(string propertyName, object oldValue, object newValue) 
		{
			// Compares references for boxed values, so an event still fires when two boxed numbers
			// are equal but distinct; callers guard with a typed compare first.
			if (PropertyChanged != null && oldValue != newValue) 
			{
				PropertyChanged(this, new ModelObjectPropertyChangeEventArgs(propertyName, oldValue, newValue));
			}
		}

		/// <summary>
		/// Passes the child's event on with the child as sender, so listeners see the object that
		/// actually changed.
		/// </summary>
		protected void ForwardPropertyChangeEvent(object sender, ModelObjectPropertyChangeEventArgs e) 
		{
			if (PropertyChanged != null) 
			{
				PropertyChanged(sender, e);
			}
		}

        private void ForwardCollectionChangedEvent(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            if (ChildCollectionChanged != null)
            {
                ChildCollectionChanged(sender, e);
            }
        }

		/// <summary>
		/// Connects a child object or child collection so its changes bubble up through this
		/// object; other types and null are ignored.
		/// </summary>
		protected void RegisterChild(object child) 
		{
			if (child != null) 
			{
				if (child is ModelObject) 
				{
					((ModelObject) child).PropertyChanged += 
						new ModelObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);

					((ModelObject) child).ChildCollectionChanged += 
					    new ModelObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);
				}
				else if (child is ModelObjectCollection)
				{
					((ModelObjectCollection)child).ItemPropertyChanged +=
						new ModelObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);

					((ModelObjectCollection)child).CollectionChanged +=
						new ModelObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);

				}
			}
		}

		/// <summary>
		/// Must be passed the same child given to RegisterChild, or handlers stay attached and keep
		/// forwarding events.
		/// </summary>
		protected void DeregisterChild(object child) 
		{
			if (child != null) 
			{
				if (child is ModelObject) 
				{
					((ModelObject) child).PropertyChanged -= 
						new ModelObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);

					((ModelObject) child).ChildCollectionChanged -= 
						new ModelObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);
				}
				else if (child is ModelObjectCollection)
				{
					((ModelObjectCollection)child).ItemPropertyChanged -= 
						new ModelObjectPropertyChangeEventHandler(ForwardPropertyChangeEvent);

					((ModelObjectCollection)child).CollectionChanged -= 
						new ModelObjectCollectionChangeEventHandler(ForwardCollectionChangedEvent);

				}
			}
		}
		#region "Convenience Property Setter Methods"

		/// <summary>
		/// Sets a new string value to the given property
		/// </summary>
		/// <param name="property"></param>
		/// <param name="newValue"></param>
		/// <param name="propertyName"></param>
		protected void SetProperty(ref string property, string newValue, string propertyName) 
		{
			// The typed comparison here prevents events for unchanged values that the boxed
			// reference check would miss.
			if (property != newValue) 
			{
				object oldValue = property;
				property = newValue;
				FirePropertyChangeEvent(propertyName, oldValue, newValue);
			}	
		}

		/// <summary>
		/// Sets a new integer value to the given property
		/// </summary>
		/// <param name="property"></param>
		/// <param name="newValue"></param>
		/// <param name="propertyName"></param>
		protected void SetProperty(ref int property, int newValue, string propertyName) 
		{
			if (property != newValue) 
			{
				object oldValue = property;
				property = newValue;
				FirePropertyChangeEvent(propertyName, oldValue, newValue);
			}		
		}
		/// <summary>
		/// Sets a new double value to the given property
		/// </summary>
		/// <param name="property"></param>
		/// <param name="newValue"></param>
		/// <param name="propertyName"></param>
		protected void SetProperty(ref double property, double newValue, string propertyName) 
		{
			if (property != newValue) 
			{
				object oldValue = property;
				property = newValue;
				FirePropertyChangeEvent(propertyName, oldValue, newValue);
			}		
		}

		/// <summary>
		/// Sets a new bool value to the given property
		/// </summary>
		/// <param name="property"></param>
		/// <param name="newValue"></param>
		/// <param name="propertyName"></param>
		protected void SetProperty(ref bool property, bool newValue, string propertyName) 
		{
			if (property != newValue) 
			{
				object oldValue = property;
				property = newValue;
				FirePropertyChangeEvent(propertyName, oldValue, newValue);
			}		
		}
		#endregion
	}
}
