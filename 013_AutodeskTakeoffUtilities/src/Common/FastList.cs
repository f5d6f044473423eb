using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// This list is implemented using Dictionary in order to make Add/Remove/Contains O(1) instead of O(n) in List.
    ///
    /// This collection does not allow null items nor duplicate items.
    /// </summary>
    /// <typeparam name="T">type of items the FastList contains</typeparam>
    public class FastList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Add the item to the list if the item does not already exist and the item is not null.
        /// </summary>
        /// <param name="value">item to be added</param>
        /// <returns>If the item being added already exists or it is a null reference this method
        /// will return false.  Otherwise, it returns true.</returns>
        public bool Add(T value)
        {
            // For value types the null check is always false, so only reference or nullable types
            // can be rejected here.
            if(null == value)
            {
                return false;
            }

            if(!mDictionary.ContainsKey(value))
            {
                mDictionary.Add(value, EmptyObject.Instance);
                return true;
            }

            return false; 
        }

        /// <summary>
        /// Determines whether the a FastList contains a particular value.
        /// </summary>
        /// <param name="key">value to be checked for existance</param>
        /// <returns>true if the FastList contains the specified key; otherwise, false.</returns>
        public bool Contains(T key)
        {
            if (null == key)
            {
                return false;
            }
            return mDictionary.ContainsKey(key);
        }
        
        /// <summary>
        /// Converts the FastList to a generic IList.  Inorder to improve performance this should be
        /// called after all items have been added.
        /// </summary>
        /// <returns>A generic IList version of this object.</returns>
        public IList<T> ToIList()
        {
            IList<T> iList = new List<T>();
            foreach (T item in mDictionary.Keys)
            {
                iList.Add(item);
            }
            return iList;
        }

        /// <summary>
        /// Enable the use of foreach over a fastlist
        /// </summary>
        /// <returns>an IEnumerator for enumerating over a FastList</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return mDictionary.Keys.GetEnumerator();
        }
        /// <summary>
        /// Enable the use of foreach (useful for vs2005)
        /// </summary>
        /// <returns>an IEnumerator for enumerating over a FastList</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mDictionary.Keys.GetEnumerator();
        }

        /// <summary>
        /// Clear the FastList of its contents.
        /// </summary>
        public void Clear()
        {
            mDictionary.Clear();
        }

        /// <summary>
        /// determines the number of items in the FastList
        /// </summary>
        public int Count
        {
            get { return mDictionary.Count; }
        }
        /// <summary>
        /// Remove an element from the FastList.
        /// </summary>
        /// <param name="item">item to be removed</param>
        /// <returns>true if the item was removed; otherwise, false.</returns>
        public bool Remove(T item)
        {
            if (null == item)
            {
                return false;
            }
            return mDictionary.Remove(item);
        }

        #region Member Variables

        Dictionary<T, EmptyObject> mDictionary = new Dictionary<T, EmptyObject>();
        /// <summary>
        /// The value is a single shared placeholder, so each entry holds just a reference and never
        /// a new object.
        /// </summary>
        class EmptyObject
        {
            private EmptyObject() { }
            public static EmptyObject Instance
            {
                get
                {
                    return mInstance;
                }
            }
            private static EmptyObject mInstance = new EmptyObject();
        }

        #endregion 
    }

}
