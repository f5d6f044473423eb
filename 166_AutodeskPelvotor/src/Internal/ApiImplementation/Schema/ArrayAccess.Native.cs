using System.Collections;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    /// <summary>
    /// The members of ArrayAccess that VectorReader and VectorEditor override, and the non-generic
    /// collection members that forward to them.
    /// </summary>
    public abstract partial class ArrayAccess<FieldType, CollectionType>
    {
        /// <summary>
        ///     Removes every value from the array, where the subclass allows it
        /// </summary>
        protected abstract void Clear();

        /// <summary>
        ///     Gets or sets the value at position 'index'
        /// </summary>
        public abstract CollectionType this[int index] { get; set; }

        /// <summary>
        ///     Gets whether this array is read-only
        /// </summary>
        public abstract bool IsReadOnly { get; }

        /// <summary>
        ///     Gets the number of items in the array
        /// </summary>
        protected abstract int Count { get; }

        int ICollection.Count
        {
            get { return Count; }
        }

        void IList.Clear()
        {
            Clear();
        }
    }
}
