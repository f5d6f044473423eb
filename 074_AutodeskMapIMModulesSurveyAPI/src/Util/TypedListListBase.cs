using System;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Map.IM.Modules.Survey.API.DataLayer;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// A BindingList with PropertyDescriptors Cache allowing nullable PropertyDescriptors
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TypedListListBase<T> : BindingListBase<T>, ITypedList
    {
        /// <summary>
        /// Gets a BindingListBase which has no items.
        /// </summary>
        public TypedListListBase()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the Collection class with a specified capacity.
        /// </summary>
        /// <param name="capacity"></param>
        public TypedListListBase(int capacity)
            : base(capacity) { }

        /// <summary>
        /// The cache is static per closed generic type, so all lists of the same T share one
        /// descriptor collection.
        /// </summary>
        private static object typeDescriptorDictionaryLock = new object();
        private static Dictionary<RuntimeTypeHandle, PropertyDescriptorCollection> typeDescriptorDictionary = new Dictionary<RuntimeTypeHandle,PropertyDescriptorCollection>();

        ///<summary>
        ///Return the nullable propertyDescriptor of given interface type
        /// descriptor is nessceary to support nullable property as column of DataGridView
        ///</summary>
        ///<param name="listAccessors"></param>
        ///<returns>the nullable propertyDescriptor of interface type T</returns>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            RuntimeTypeHandle handle = typeof(T).TypeHandle;
            PropertyDescriptorCollection propertyDescriptorCollection;
            // Lookup without the lock first, then repeated inside it so only one thread builds and
            // adds the collection; Add would throw on a duplicate key.
            if (!typeDescriptorDictionary.TryGetValue(handle, out propertyDescriptorCollection))
            {
                lock (typeDescriptorDictionaryLock)
                {
                    if (!typeDescriptorDictionary.TryGetValue(handle, out propertyDescriptorCollection))
                    {
                        // Nullable descriptors let DataGridView show nullable properties as
                        // columns.
                        propertyDescriptorCollection = NullablePropertyDescriptor.CreateNullablePropertyDescriptorCollection(typeof(T));
                        typeDescriptorDictionary.Add(handle, propertyDescriptorCollection);
                    }
                }
            }
            return propertyDescriptorCollection;
        }

        ///<summary>
        ///Return the class name of TypedListBindingList
        ///</summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            // Returns the runtime type name, so subclasses report their own name, not this
            // class's.
            return GetType().Name;
        }
    }
}
