/*
 * Exposes a subclass-supplied set of property descriptors to data binding and property grids in
 * place of the item's reflected members. It also tracks a selected flag together with the time the
 * item was last selected, and reports update and delete outcomes through events. The Selected
 * setter raises SelectionChanged only when SetSelected reports a real change, so calling
 * SetSelected directly changes the flag silently. The four update and delete events fire only
 * after RaiseEvents is switched on, while PropertyChanged always fires.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    public abstract class DynamicPropertyItem :
        ICustomTypeDescriptor,
        IDisposable,
        ISelected,
        INotifyPropertyChanged
    {
        private bool _selected;

        // events are not raised by default
        private bool raiseEvents = false;


        /// <summary>
        /// The full descriptor set that GetProperties returns and that GetPropertyDescriptor and
        /// GetPropertyOwner search.
        /// </summary>
        protected abstract PropertyDescriptorCollection Descriptors { get; }

        public abstract void Dispose();

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (SetSelected(value))
                {
                    OnSelectionChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Returns true only when the flag actually changes. Selecting stamps selectedChangedTime
        /// with the current local time, and deselecting resets it to DateTime.MaxValue, so a
        /// selected item always sorts earlier than an unselected one. For example, setting true
        /// twice returns true and then false, and the first timestamp is kept.
        /// </summary>
        public bool SetSelected(bool selected)
        {
            if (_selected != selected)
            {
                _selected = selected;
                if (selected)
                {
                    selectedChangedTime = DateTime.Now;
                }
                else
                {
                    selectedChangedTime = DateTime.MaxValue;
                }
                return true;
            }
            return false;
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }


        /// <summary>
        /// Gates only Updated, UpdatingCanceled, Deleted and DeletingCanceled; SelectionChanged and
        /// PropertyChanged ignore it.
        /// </summary>
        public virtual bool RaiseEvents
        {
            get { return raiseEvents; }
            set { raiseEvents = value; }
        }

        public event DynamicItemEventHandler Updated;

        /// <summary>
        /// While RaiseEvents is false the notification is dropped, even if handlers are subscribed.
        /// </summary>
        protected virtual void OnUpdated(DynamicItemEventArgs e)
        {
            if (raiseEvents)
                Updated?.Invoke(this, e);
        }

        public event DynamicItemEventHandler UpdatingCanceled;

        protected virtual void OnUpdatingCanceled(DynamicItemEventArgs e)
        {
            if (raiseEvents)
                UpdatingCanceled?.Invoke(this, e);
        }

        public event DynamicItemEventHandler Deleted;

        protected virtual void OnDeleted(DynamicItemEventArgs e)
        {
            if (raiseEvents)
                Deleted?.Invoke(this, e);
        }

        public event DynamicItemEventHandler DeletingCanceled;

        protected virtual void OnDeletingCanceled(DynamicItemEventArgs e)
        {
            if (raiseEvents)
                DeletingCanceled?.Invoke(this, e);
        }

        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Passing true as noCustomTypeDesc makes TypeDescriptor read the class's own metadata
        /// instead of calling back into this descriptor, which would recurse without end.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The attribute filter is ignored, so every call returns the same Descriptors collection;
        /// the parameterless overload reaches it with null.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection filteredDescriptors = Descriptors;

            return filteredDescriptors;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// Compares names case-insensitively using the invariant culture and returns the first
        /// match. An unknown or null name yields null.
        /// </summary>
        public PropertyDescriptor GetPropertyDescriptor(string name)
        {
            foreach (PropertyDescriptor pd in Descriptors)
            {
                if (pd.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return pd;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns this item only when pd equals one of its own descriptors, and null for any
        /// foreign descriptor.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            foreach (PropertyDescriptor descriptor in Descriptors)
            {
                if (descriptor.Equals(pd))
                {
                    return this;
                }
            }
            return null;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Written only by SetSelected; DateTime.MaxValue marks an unselected item.
        /// </summary>
        internal DateTime selectedChangedTime = DateTime.MaxValue;

        /// <summary>
        /// Unlike the update and delete events, this fires whatever RaiseEvents is set to.
        /// </summary>
        protected internal void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, args);
        }
    }
}
