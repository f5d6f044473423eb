using System;
using System.Collections;

namespace Autodesk.Map.IM.Collections
{
	
	/// <summary>
	/// MetaCollection is a virtual container for group of collections.
	/// It basically offers unified access (wrapping) methods for their group, 
	/// e.g. one can count items in whole group of collections same way like one counts
	/// items in usual collection.
	/// </summary>
	public class MetaCollection : ICollection
	{
		/// <summary> 
		/// The collection of collections.
		/// </summary>
		private ICollection _collections;
		
		/// <summary>
		/// Constructor...
		/// </summary>
		/// <param name="collectionOfCollections">Collection of collections.</param>
		public MetaCollection(ICollection collectionOfCollections)
		{
			// The collections are not copied, so each call sees their contents at that time. Every
			// element must be an ICollection, otherwise the casts below throw
			// InvalidCastException.
			_collections = collectionOfCollections;
		}
		
		/// <summary> 
		/// States whether the collection is synchronized.
		/// </summary>
		/// <value>Whether the collection is synchronized.</value>
		public bool IsSynchronized
		{
			get { return _collections.IsSynchronized; }
		}
		
		/// <summary> 
		/// Counts the items stored in the collection.
		/// </summary>
		/// <value>Count of items stored in the collection.</value>
		public int Count
		{
			get
			{
				int count = 0;
				// The sum is recomputed on every call.
				foreach (ICollection collection in _collections)
				{
					count += collection.Count;
				}
				return count;
			}
		}
		
		/// <summary> 
		/// Copies contents to the array.
		/// </summary>
		/// <param name="array">Destination array.</param>
		/// <param name="index">Starting index in destination array to copy values to.</param>
		public void CopyTo(Array array, int index)
		{
			foreach (ICollection collection in _collections)
			{
				collection.CopyTo(array, index);
				// Each CopyTo is expected to write exactly Count items. Example: collections of 2
				// and 3 copied at index 0 fill slots 0 to 1 and 2 to 4.
				index += collection.Count;
			}
		}
		
		/// <summary> 
		/// Root the object that can be used for synchronization. 
		/// </summary>
		/// <value>Object that can be used for synchronization.</value>
		public object SyncRoot
		{
			get { return _collections; }
		}
		
		/// <summary> 
		/// Gets the enumerator capable of enumerating all items in this meta collection. 
		/// </summary>
		/// <returns>Enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

        
        #region inner class
        /// <summary>
        /// Enumerator for the meta-collection.
        /// </summary>
        private class Enumerator : IEnumerator
        {
            /// <summary>
            /// Enumerator of meta-collections.
            /// </summary>
            private IEnumerator _outerEnum;
            /// <summary>
            /// Enumerator of collection.
            /// </summary>
            private IEnumerator _currentEnum;

            /// <summary>
            /// Constructor for the enumerator.
            /// </summary>
            /// <param name="outer">Collection to enumerate.</param>
            public Enumerator(MetaCollection outer)
            {
                _outerEnum = outer._collections.GetEnumerator();
            }

            /// <summary>
            /// Resets the enumerator.
            /// </summary>
            public void Reset()
            {
                _outerEnum.Reset();
                // With no inner enumerator, Current throws until MoveNext is called again.
                _currentEnum = null;
            }

            /// <summary>
            /// Gets the current object in the collection.
            /// </summary>
            /// <value>Current object in the collection.</value>
            public object Current
            {
                get
                {
                    if (_currentEnum == null)
                        throw new InvalidOperationException();
                    return _currentEnum.Current;
                }
            }

            /// <summary>
            /// Advances enumerator to the next object.
            /// </summary>
            /// <returns>Indication whether there are any more objects.</returns>
            public bool MoveNext()
            {
                // Empty inner collections are skipped. The loop keeps taking the next collection
                // until one yields an item or the outer enumeration ends.
                while (_currentEnum == null || !_currentEnum.MoveNext())
                {
                    if (!_outerEnum.MoveNext())
                    {
                        _currentEnum = null;
                        return false;
                    }
                    _currentEnum = ((ICollection)_outerEnum.Current).GetEnumerator();
                }
                return true;
            }
        }
        #endregion

    }
}
