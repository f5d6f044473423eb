/*
 * Gives vector-style schema fields a fixed-size list interface over an indexer, Count, IsReadOnly
 * and Clear that subclasses override. Add, Insert and Remove never change the size: they throw
 * NotSupportedException, with a read-only message when IsReadOnly is true and a fixed-size message
 * otherwise. Lookup is a linear scan using each element's Equals. The object-typed IList members
 * cast their argument and turn a failed cast into false, -1 or a silent no-op. Structural
 * equality, ordering and hashing walk the elements by index, and they compare only against another
 * ArrayAccess whose type arguments ConvertToMatchingType accepts.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public abstract partial class ArrayAccess<FieldType, CollectionType> : FieldAccess<FieldType>, ICollection<CollectionType>, IList<CollectionType>, ICollection, IList, IStructuralEquatable, IStructuralComparable
    {
        /// <summary>
        /// The explicit generic Count exposes the protected Count that each subclass computes.
        /// </summary>
        int ICollection<CollectionType>.Count
        {
            get
            {
                return Count;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                // The sync object is created on first use, and CompareExchange keeps the first
                // installed object if threads race.
                if (m_syncRoot == null)
                {
                  System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
                }
                GC.KeepAlive(this);
                return m_syncRoot;
            }
        }

        bool ICollection.IsSynchronized
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        bool IList.IsFixedSize
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // The list reports a fixed size because no member here adds or removes elements; a
                // vector's length changes only through an editor's Length or Clear.
                return true;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                // The cast throws InvalidCastException for a value of another type before the
                // subclass setter runs.
                this[index] = (CollectionType) value;
            }
        }

        /// <summary>entry for Generic collection</summary>
        /// <param name="vector_field"> an sunderlying source </param>
        public ArrayAccess(FieldType vector_field) : base(vector_field)
        {}

        public IEnumerator<CollectionType> GetEnumerator()
        {
          return new ListEnumerator<CollectionType>(this);
        }

        /// <summary>
        /// This guard is shared by the mutators: a read-only collection reports that reason first,
        /// ahead of the fixed-size message.
        /// </summary>
        protected void ValidateIsReadOnly()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("Collection is read-only"); 
            }
        }

        void ICollection<CollectionType>.Add(CollectionType item)
        {
          ValidateIsReadOnly();
          // Add throws in every case: with the read-only message when IsReadOnly is true, and with
          // the fixed-size message otherwise.
          throw new NotSupportedException("Collection was of a fixed size");
        }

        int IList.Add(object value)
        {
            // The value is cast and then forwarded to the generic Add, so the call ends in that
            // member's exception; a value of the wrong type fails earlier with
            // InvalidCastException.
            CollectionType v = (CollectionType) value;
            (this as ICollection<CollectionType>).Add(v);
            return (this as IList<CollectionType>).IndexOf(v);
        }

        void ICollection<CollectionType>.CopyTo(CollectionType[] array, int arrayIndex)
        {
          CollectionImpl<CollectionType>.CopyTo(this, array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int index)
        {
          CollectionImpl<CollectionType>.CopyTo(this, array, index);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool ICollection<CollectionType>.Remove(CollectionType item)
        {
            ValidateIsReadOnly();
            throw new NotSupportedException ("Collection was of a fixed size");
        }

        void IList.Remove(object value)
        {
            try
            {
                // A value of another type is ignored silently, because the failed cast is caught.
                // A value of the right type reaches the generic Remove and throws.
                CollectionType v = (CollectionType) value;
                (this as ICollection<CollectionType>).Remove(v);
            }
            catch (InvalidCastException)
            {}
        }

        void IList<CollectionType>.Insert(int index, CollectionType item)
        {
            ValidateIsReadOnly();
            throw new NotSupportedException("Collection was of a fixed size");
        }

        void IList.Insert(int index, object value)
        {
            CollectionType v = (CollectionType) value;
            (this as IList<CollectionType>).Insert(index, v);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool ICollection<CollectionType>.Contains(CollectionType item)
        {
            // Contains means IndexOf found a match, so it uses the same Equals-based linear scan.
            return (this as IList<CollectionType>).IndexOf(item) != -1;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool IList.Contains(object value)
        {
            try
            {
                CollectionType v = (CollectionType) value;
                return (this as ICollection<CollectionType>).Contains(v);
            }
            catch (InvalidCastException)
            {}

            return false;
        }

        int IList<CollectionType>.IndexOf(CollectionType item)
        {
            // Count is re-read on every iteration, and the first element whose Equals returns true
            // wins. For example, with elements 4, 7, 7, a search for 7 returns 1.
            for (int i = 0; i < Count; i++)
            {
                CollectionType temp = this[i];
                if (temp.Equals(item))
                {
                    return i;
                }
            }
            GC.KeepAlive(this);
            return -1;
        }

        int IList.IndexOf(object value)
        {
            try
            {
                // A failed cast means the value cannot be in the collection, so -1 is returned.
                CollectionType v = (CollectionType) value;
                return (this as IList<CollectionType>).IndexOf(v);
            }
            catch (InvalidCastException)
            {}

            return -1;
        }

        void ICollection<CollectionType>.Clear()
        {
            // Forwards to the subclass Clear: the editor empties the vector by setting its length
            // to 0, and the reader throws.
            Clear();
        }

        void IList<CollectionType>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void IList.RemoveAt(int index)
        {
            // The index is checked before the read-only and fixed-size checks, so an out-of-range
            // index gets the index error even on a read-only collection.
            CollectionImpl<CollectionType>.ValidateIndex(this, index);
            ValidateIsReadOnly();
            throw new NotSupportedException("Collection was of a fixed size");
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
          return GetEnumerator();
        }

        int IStructuralComparable.CompareTo(object other, IComparer comparer)
        {
            // A null comparer throws. A null other orders this collection after it by returning 1.
            if (comparer == null)
            {
                throw new System.ArgumentNullException("comparer");
            }
            if (other == null)
            {
                return 1;
            }
            try
            {
                IList o = ConvertToMatchingType(other);
                // Collections of different lengths are not ordered; they are rejected with an
                // ArgumentException, which the catch below does not swallow.
                if (o.Count != Count)
                {
                    throw new System.ArgumentException("Provided collection is not of the correct length", "other");
                }

                int result = 0;
                
                // The ordering is lexicographic: the first element pair that compares unequal
                // decides. For [1, 5, 2] against [1, 3, 9], the result is the comparer's result
                // for 5 and 3; if all pairs are equal, the result is 0.
                for (int i = 0; i < Count; i++)
                {
                    object temp = this[i];
                    result = comparer.Compare(temp, o[i]);
                    if (result != 0)
                    {
                        break;
                    }
                }
                return result;
            }
            catch (InvalidCastException)
            {}
            // Reached only when the type check threw InvalidCastException.
            throw new System.ArgumentException("Provided object is not an ArrayAccess of correct type", "other");
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
        {
            if (comparer == null)
            {
                throw new System.ArgumentNullException("comparer");
            }

            // We're a reference, an array null cant be equal to us; a null dynamic object is not any kind array and thus
            // not us either.
            if (other == null)
            {
                return false;
            }

            // The same instance is equal without walking its elements.
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            try
            {
                IList o = ConvertToMatchingType(other); 
                // A length mismatch is unequal without comparing any elements. Otherwise the walk
                // stops at the first pair that the comparer calls unequal.
                if (o.Count != Count)
                {
                    return false;
                }
                bool equals = true;

                for (int i = 0; i < Count; i++)
                {
                    object temp = this[i];
                    equals = comparer.Equals(temp, o[i]); // could have checked references are equal here, but why optimise the 1 in a billion case...
                    if (!equals)
                    {
                        break;
                    }
                }
                return equals;
            }
            catch (InvalidCastException)
            {

            }

            // An other of an incompatible type is reported as unequal rather than raising an
            // error.
            return false;
        }

        int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
        {
            if (comparer == null)
            {
                throw new System.ArgumentNullException("comparer");
            }

            int hash = 0;

            // Only a sample of elements is hashed, which bounds the cost on long vectors. The
            // sampled indexes are 0 to 11 one by one, then steps of 10 up to 101, steps of 20 up
            // to 1001, steps of 100 up to 10001, and steps of 1000 after that.
            for (int i = 0; i < Count; i += (i > 10000 ? 1000 : (i > 1000 ? 100 : (i > 100 ? 20 : (i > 10 ? 10 : 1)))))
            {
                // Each sampled hash h is mixed in as (h XOR hash) + (hash << 5), so element order
                // affects the result.
                hash = (comparer.GetHashCode(this[i]) ^ hash) + (hash << 5);
            }

            GC.KeepAlive(this);
            return hash;
        }

        private IList ConvertToMatchingType(object other)
        {
            // Walks other's type up its base chain until it reaches a constructed ArrayAccess
            // type. If the walk reaches object, other is not an ArrayAccess and
            // InvalidCastException is thrown.
            System.Type otherType = other.GetType();
            System.Type arrayAccessType = typeof(ArrayAccess<FieldType, CollectionType>).GetGenericTypeDefinition();
    
            if (otherType != typeof (object))
            {
                while (!otherType.IsGenericType || otherType.GetGenericTypeDefinition() != arrayAccessType)
                {
                    otherType = otherType.BaseType;

                    if (otherType == typeof(object))
                    {
                        break;
                    }
                }
            }

            if (otherType == typeof (object))
            {
                throw new System.InvalidCastException();
            }

            // The field type argument must equal this collection's FieldType exactly.
            if (otherType.GetGenericArguments()[0] != typeof(FieldType))
            {
                throw new System.InvalidCastException();
            }

            // The element type argument is walked up its base chain until CollectionType is that
            // type or derives from it. For example, element types Derived and Derived2 that share
            // a base class Base meet at Base.
            System.Type elementType = otherType.GetGenericArguments()[1];
    
            if (elementType != typeof (object))
            {
                Type fieldAccessTypeDef = typeof(FieldAccess<FieldType>);
                Type elementTypeDef = typeof(CollectionType);
                do 
                {
                    if (elementType.IsGenericType && elementType.GetGenericTypeDefinition() == fieldAccessTypeDef)
                    {
                        break;
                    }
                    if (elementTypeDef == elementType || elementTypeDef.IsSubclassOf(elementType))
                    {
                        break;
                    }
                    elementType = elementType.BaseType;
                }
                while (elementType != typeof(object));
            }
    
            // An element type that ends at object, or one that is a FieldAccess of this field
            // type, is rejected. Otherwise other is returned as an IList for element-by-element
            // comparison.
            if (elementType != typeof (object) && (!elementType.IsGenericType || elementType.GetGenericTypeDefinition() != typeof(FieldAccess<FieldType>)))
            {
                GC.KeepAlive(this);
                return (IList) other;
            }

            throw new System.InvalidCastException();
        }
    }
}
