/*
 * Keeps a list of Property objects and maintains each item's Owner back-reference to the
 * collection holding it. Add, Insert and the indexer setter set Owner to this collection.
 * RemoveAt, Clear and replacement through the indexer reset the departing item's Owner to null.
 * Lookup and enumeration pass straight to the wrapped Collection<Property>.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    public class PropertiesCollection : IList<Property>
    {
        private Collection<Property> mProperties;
        private object mTag;


        public PropertiesCollection()
        {
            mProperties = new Collection<Property>();
        }

        /// <summary>
        /// Items passed in here keep whatever Owner they already had; only the adding members below
        /// assign it.
        /// </summary>
        public PropertiesCollection(IList<Property> list)
        {
            mProperties= new Collection<Property>(list);
        }
        #region Collection<Property> Members

        public int IndexOf(Property item)
        {
            return mProperties.IndexOf(item);
        }

        public void Insert(int index, Property item)
        {
            mProperties.Insert(index, item);
            item.Owner = this;
        }

        public void RemoveAt(int index)
        {
            Property p = mProperties[index];

            p.Owner = null;

            mProperties.RemoveAt(index);
        }

        public Property this[int index]
        {
            get
            {
                return mProperties[index];
            }
            set
            {

                Property p = mProperties[index];

                // Assigning the same instance again changes nothing. Otherwise the old item is
                // detached before the new one takes its slot, and a null value is stored without
                // an owner.
                if (p != value)
                {
                    p.Owner = null;

                    mProperties[index] = value;

                    if (value != null)
                    {
                        value.Owner = this;
                    }
                }
            }
        }

        public void Add(Property item)
        {
            mProperties.Add(item);
            // Null items are accepted and stored but get no Owner.
            if (item != null)
            {
                item.Owner = this;
            }
        }

        public void Clear()
        {
            // Each item is detached before the list is emptied.
            foreach (Property p in mProperties)
            {
                p.Owner = null;
            }

            mProperties.Clear();
        }

        public bool Contains(Property item)
        {
            return mProperties.Contains(item);
        }

        public void CopyTo(Property[] array, int arrayIndex)
        {
            mProperties.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mProperties.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(Property item)
        {
            item.Owner = null;
            return mProperties.Remove(item);
        }

        

        #endregion

        #region IEnumerable<Property> Members

        public IEnumerator<Property> GetEnumerator()
        {
            return mProperties.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mProperties.GetEnumerator();
        }

        #endregion
        /// <summary>
        /// Tag
        /// </summary>
        public object Tag
        {
            get
            {
                return mTag;
            }
            set
            {
                mTag = value;
            }
        }
    }
}
