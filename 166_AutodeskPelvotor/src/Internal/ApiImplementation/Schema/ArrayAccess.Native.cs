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

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    using System.Collections.Generic;

    /// <summary>
    /// The unqualified list calls of ArrayAccess, each bound to the interface member that does the
    /// work.
    /// </summary>
    public abstract partial class ArrayAccess<FieldType, CollectionType>
    {
        private void Add(CollectionType item) { ((ICollection<CollectionType>)this).Add(item); }

        private bool Remove(CollectionType item) { return ((ICollection<CollectionType>)this).Remove(item); }

        private bool Contains(CollectionType item) { return ((ICollection<CollectionType>)this).Contains(item); }

        private int IndexOf(CollectionType item) { return ((IList<CollectionType>)this).IndexOf(item); }

        private void Insert(int index, CollectionType item) { ((IList<CollectionType>)this).Insert(index, item); }

        private void RemoveAt(int index) { ((IList)this).RemoveAt(index); }
    }

    /// <summary>
    /// The accessor a vector reader reads through, and its constructor's target.
    /// </summary>
    public partial class VectorReader<ValueType>
    {
        private readonly Autodesk.Pelvotor.Api.Schema.ReadAccessor m_accessor;
    }

    /// <summary>
    /// The accessor a vector editor writes through.
    /// </summary>
    public partial class VectorEditor<ValueType>
    {
        private readonly Autodesk.Pelvotor.Api.Schema.EditAccessor m_accessor;
    }

    /// <summary>
    /// The accessor and the constructor of a simple reader; SimpleField builds it by reflection from
    /// (field, ReadAccessor).
    /// </summary>
    public partial class SimpleReader<SimpleFieldType, SimpleType>
    {
        private readonly Autodesk.Pelvotor.Api.Schema.ReadAccessor m_accessor;

        public SimpleReader(SimpleFieldType field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor) : base(field)
        {
            m_accessor = accessor;
        }
    }

    /// <summary>
    /// The accessor and the constructor of a simple editor; SimpleField builds it by reflection from
    /// (field, EditAccessor).
    /// </summary>
    public partial class SimpleEditor<SimpleFieldType, SimpleType>
    {
        private readonly Autodesk.Pelvotor.Api.Schema.EditAccessor m_accessor;

        public SimpleEditor(SimpleFieldType field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor) : base(field)
        {
            m_accessor = accessor;
        }
    }
}
