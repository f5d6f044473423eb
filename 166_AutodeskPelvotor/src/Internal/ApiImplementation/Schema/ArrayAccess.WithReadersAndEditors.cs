using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

using Autodesk.Pelvotor.Api.Schema;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    /// <summary>
    ///     Provides access to an array corresponding to a message in an message reader/editor 
    /// </summary>
    /// <typeparam name="FieldType">The type of the Schema field</typeparam>
    /// <typeparam name="CollectionType">The type of items in the collection</typeparam>
    public abstract partial class ArrayAccess<FieldType, CollectionType>: 
        FieldAccess<FieldType>, 
        IEnumerable<CollectionType>, 
        IEnumerable, 
        ICollection<CollectionType>, 
        IList<CollectionType>, 
        ICollection,
        IList,
        IStructuralEquatable,
        IStructuralComparable
    {
        #region Fields

        /// <summary>
        ///     Gets/Initiailizes the object used in its System.Collections.ICollection.SyncRoot implementation.
        /// </summary>
        private object m_syncRoot = null;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the number of items in the collection
        /// </summary>
        int ICollection<CollectionType>.Count
        {
            get { return Count; }
        }

        /// <summary>
        ///     Gets an object that can be used to synchronize access to the collection
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                // The null check avoids allocating on every call once the lock object exists; the
                // interlocked exchange below is what makes first-time creation consistent across
                // threads.
                if (m_syncRoot == null)
                {
                    // CompareExchange only installs the new object if the field is still null, so
                    // racing threads all end up returning the same lock object; the losers'
                    // objects are discarded.
                    Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
                }
                return m_syncRoot;
            }
        }

        /// <summary>
        ///     Gets whether access to the collection is synchronized (always false)
        /// </summary>
        bool ICollection.IsSynchronized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        ///     Gets whether the collection has a fixed size (always true)
        /// </summary>
        bool IList.IsFixedSize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return true; }
        }

        /// <summary>
        ///     Gets or sets the element at the specified index
        /// </summary>
        /// <param name="index">The zero-based index to access</param>
        object IList.this[int index]
        {
            get { return this[index]; }
            // The cast throws InvalidCastException for a value of the wrong type, and for null
            // when CollectionType is a value type, rather than storing anything.
            set { this[index] = (CollectionType)value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="ArrayAccess{FieldType,CollectionType}" /> class
        /// </summary>
        /// <param name="vector_field">The array field this instance will present</param>
        /// <suppress>T72; This is a very highly generic position</suppress>
        public ArrayAccess(FieldType vector_field)
            : base(vector_field)
        {
        }

        #endregion

        #region IEnumerable<VectorType> Members

        ///<summary>
        /// Returns an <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </summary>
        ///<returns>
        /// An <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        ///</returns>
        /// <suppress>P8; No mechanism here</suppress>
        public IEnumerator<CollectionType> GetEnumerator()
        {
            return new ListEnumerator<CollectionType>(this);
        }

        #endregion

        #region Utilities

        /// <summary>
        ///     Validates that this instance is not read only, throwing an exception if it is
        /// </summary>
        /// <suppress>S2232: Third party interface</suppress>
        /// <exception cref="NotSupportedException">If the array is read-only</exception>
        protected void ValidateIsReadOnly()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException("Collection is read-only");
            }
        }
        #endregion

        #region ICollection<CollectionType> Members

        void ICollection<CollectionType>.Add(CollectionType item)
        {
            // The read-only check comes first so a read-only collection reports that it is
            // read-only rather than that it is fixed-size; either way the call always throws.
            ValidateIsReadOnly();
            throw new NotSupportedException("Collection was of a fixed size");
        }

        /// <summary>
        ///     Adds an item to the System.Collections.IList.
        /// </summary>
        /// <param name="value">The object to add to the System.Collections.IList.</param>
        /// <returns>
        ///     The position into which the new element was inserted, or -1 to indicate that the item was not inserted into the collection,
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        ///     The System.Collections.IList is read-only.-or- The System.Collections.IList has a
        ///     fixed size.
        /// </exception>
        /// <suppress>S2232: Third party interface</suppress>
        int IList.Add(object value)
        {
            // The cast runs before Add, so a value of the wrong type fails with
            // InvalidCastException instead of the fixed-size NotSupportedException.
            CollectionType item = (CollectionType)value;
            // Add always throws for this fixed-size collection, so the IndexOf below is never
            // reached.
            Add(item);
            return IndexOf(item);
        }

        void ICollection<CollectionType>.CopyTo(CollectionType[] array, int arrayIndex)
        {
            CollectionImpl<CollectionType>.CopyTo(this, array, arrayIndex);
        }

        ///<summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection"></see> to an <see cref="T:System.Array"></see>, starting at a particular <see cref="T:System.Array"></see> index.
        ///</summary>
        ///
        ///<param name="index">The zero-based index in array at which copying begins.</param>
        ///<param name="array">The one-dimensional <see cref="T:System.Array"></see> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"></see>. The <see cref="T:System.Array"></see> must have zero-based indexing.</param>
        ///<exception cref="T:System.ArgumentException">
        ///     The number of elements in the source <see cref="T:System.Collections.ICollection"></see> is greater than the available
        ///      space from <paramref name="index" /> to the end of the destination <paramref name="array" />.
        ///</exception>
        /// <exception cref="T:System.ArgumentNullException">
        ///     <paramref name="array" /> is null.
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///     <paramref name="index" /> is less than zero. </exception>
        /// <suppress>S2232: Third party interface</suppress>
        void ICollection.CopyTo(Array array, int index)
        {
            CollectionImpl<CollectionType>.CopyTo(this, array, index);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        bool ICollection<CollectionType>.Remove(CollectionType item)
        {
            // Same order as Add: read-only is reported before fixed size, and removal never
            // succeeds.
            ValidateIsReadOnly();
            throw new NotSupportedException("Collection was of a fixed size");
        }

        /// <summary>Removes the first occurrence of a specific object from the System.Collections.IList.
        /// </summary>
        /// <param name="value">The object to remove from the System.Collections.IList.</param>
        /// <exception cref="T:System.NotSupportedException">
        ///     The <see cref="T:System.Collections.IList"></see> is read-only.-or- 
        ///     The <see cref="T:System.Collections.IList"></see> has a fixed size.
        /// </exception>
        /// <suppress>S2232: Third party interface</suppress>
        void IList.Remove(object value)
        {
            try
            {
                // A value of the wrong type cannot be in the list, so the cast failure is
                // swallowed and the call does nothing; a value of the right type reaches Remove,
                // which always throws.
                CollectionType item = (CollectionType)value;
                Remove(item);
            }
            catch (InvalidCastException)
            {
                /* We can safely ignore this exception */
            }
        }

        ///<summary>
        /// Inserts an item to the <see cref="T:System.Collections.Generic.ICollection`1"></see> at the specified index.
        ///</summary>
        ///<param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
        ///<param name="item">The object to insert into the <see cref="T:System.Collections.Generic.ICollection`1"></see>.</param>
        ///<exception cref="T:System.ArgumentOutOfRangeException">
        ///     <paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1"></see>.
        ///</exception>
        /// <exception cref="T:System.NotSupportedException">
        ///     The <see cref="T:System.Collections.Generic.IList`1"></see> is read-only.
        /// </exception>
        /// <suppress>S2232: Third party interface</suppress>
        void IList<CollectionType>.Insert(int index, CollectionType item)
        {
            // Insert always throws: read-only first, then fixed size.
            ValidateIsReadOnly();
            throw new NotSupportedException("Collection was of a fixed size");
        }

        /// <summary>
        ///     Inserts an item to the <see cref="T:System.Collections.IList"></see> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="value" /> should be inserted.</param>
        /// <param name="value">The object to insert into the <see cref="T:System.Collections.IList"></see>.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///     <paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.IList"></see>.
        /// </exception>
        ///<exception cref="T:System.NotSupportedException">
        ///     The <see cref="T:System.Collections.IList"></see> is read-only.-or- The <see cref="T:System.Collections.IList"></see> has a
        ///     fixed size.
        /// </exception>
        /// <suppress>S2232: Third party interface</suppress>
        void IList.Insert(int index, object value)
        {
            // Unlike Remove, a wrong-typed value here is not swallowed; the InvalidCastException
            // reaches the caller.
            CollectionType item = (CollectionType)value;
            Insert(index, item);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        bool ICollection<CollectionType>.Contains(CollectionType item)
        {
            // Containment is defined by the same element-by-element Equals scan as IndexOf.
            return IndexOf(item) != -1;
        }

        ///<summary>
        /// Determines whether the <see cref="T:System.Collections.IList"></see> contains a specific value.
        ///</summary>
        ///
        ///<returns>
        /// true if the <see cref="T:System.Object"></see> is found in the <see cref="T:System.Collections.IList"></see>; otherwise, false.
        ///</returns>
        ///
        ///<param name="value">The object to locate in the <see cref="T:System.Collections.IList"></see>.</param>
        /// <suppress>S2232: Third party interface</suppress>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IList.Contains(object value)
        {
            try
            {
                // A value of the wrong type cannot be in the list, so a failed cast means "not
                // contained" and returns false.
                CollectionType item = (CollectionType)value;
                return Contains(item);
            }
            catch (InvalidCastException)
            {
                /* We can safely ignore this exception */
            }
            return false;
        }

        ///<summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1"></see>.
        ///</summary>
        ///
        ///<returns>
        /// The index of <paramref name="item" /> if found in the list; otherwise, -1.
        ///</returns>
        ///
        ///<param name="item">The object to locate in the <see cref="T:System.Collections.Generic.IList`1"></see>.</param>
        int IList<CollectionType>.IndexOf(CollectionType item)
        {
            // Count and each element are read through the accessor on every pass, so this is a
            // linear scan costing one field read per element.
            for (int i = 0; i < Count; i++)
            {
                // The stored element's Equals is called, not the argument's; a null element of a
                // reference type would throw NullReferenceException here.
                if (this[i].Equals(item))
                {
                    return i;
                }
            }
            return -1;
        }

        ///<summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.IList"></see>.
        ///</summary>
        ///
        ///<returns>
        /// The index of <paramref name="value" /> if found in the list; otherwise, -1.
        ///</returns>
        ///
        ///<param name="value">The object to locate in the <see cref="T:System.Collections.IList"></see>.</param>
        /// <suppress>S2232: Third party interface</suppress>
        int IList.IndexOf(object value)
        {
            try
            {
                // A failed cast means the value cannot be in the list, so -1 is returned.
                CollectionType item = (CollectionType)value;
                return IndexOf(item);
            }
            catch (InvalidCastException)
            {

                /* We can safely ignore this exception */
            }
            return -1;
        }

        void ICollection<CollectionType>.Clear()
        {
            // This forwards to the subclass Clear: the reader always throws, and the editor sets
            // the count to zero even though the collection reports a fixed size.
            Clear();
        }

        void IList<CollectionType>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        ///     Removes the System.Collections.Generic.IList item at the specified index.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">
        ///     The <see cref="T:System.Collections.IList"></see> is read-only.-or-
        ///     The <see cref="T:System.Collections.IList"></see> has a fixed size.
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///     Index is not a valid index in the <see cref="T:System.Collections.Generic.IList`1"></see>.
        /// </exception>
        /// <suppress>S2232: Third party interface</suppress>
        void IList.RemoveAt(int index)
        {
            // The index is validated first, so a bad index gives ArgumentOutOfRangeException even
            // on a read-only collection; a valid index still always ends in NotSupportedException.
            CollectionImpl<CollectionType>.ValidateIndex(this, index);
            ValidateIsReadOnly();
            throw new NotSupportedException("Collection was of a fixed size");
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        /// <suppress>S2232: Third party interface</suppress>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

#region IStructuralComparable Members

        /// <summary>
        ///     Determines whether the current collection object precedes, occurs in the same position as, or follows another object in the sort order.
        /// </summary>
        /// <remarks>
        ///     This method performs a two stage comparison operation. Firstly, the length of the array is compared. 
        ///     If the length does not match, an exception is thrown. If the array length does match, each element of the array
        ///     is compared in order and the first non-zero comparison result is returned.
        /// </remarks>
        /// <param name="other">An object to compare with this instance.</param>
        /// <param name="comparer">An object that provides custom rules for comparison.</param>
        /// <returns>
        ///     A 32-bit signed integer that indicates the relative order of the objects being compared. The return value 
        ///     has the following meanings: Value Meaning Less than zero This instance precedes other in the sort order.
        ///     Zero This instance occurs in the same position in the sort order as other. Greater than zero This instance
        ///     follows other in the sort order.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">Exception: comparer is null.</exception>
        /// <exception cref="T:System.ArgumentException">Exception: other is not an object of the same array type.</exception>
        /// <suppress>S2232: Third party interface</suppress>
        int IStructuralComparable.CompareTo(object other, IComparer comparer)
        {
            // The comparer is checked before other, so a null comparer throws even when other is
            // null.
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            if (other == null)
            {
                // Null sorts before any instance, so this instance compares as greater.
                return 1;
            }
            try
            {
                // ConvertToMatchingType throws InvalidCastException when other is not an
                // ArrayAccess with the same FieldType and a compatible element type; that is
                // turned into an ArgumentException below.
                IList otherObject = ConvertToMatchingType(other);
                if (otherObject.Count != Count)
                {
                    // Arrays of different lengths are not ordered by length; they are treated as
                    // not comparable.
                    throw new ArgumentException("Provided collection is not of the correct length", "other");
                }

                // Two empty arrays of equal length compare as 0 because the loop never runs.
                int result = 0;
                for (int i = 0; i < Count; i++)
                {
                    object thisValue = this[i];
                    object otherValue = otherObject[i];
                    result = comparer.Compare(thisValue, otherValue);
                    if (result != 0)
                    {
                        // The first unequal element decides the order, as in a lexicographic
                        // comparison.
                        break;
                    }
                }
                return result;
            }
            catch (InvalidCastException)
            {
                throw new ArgumentException("Provided object is not an ArrayAccess of correct type", "other");
            }
        }
#endregion

#region IStructuralEquatable Members

        /// <summary>
        ///     Determines whether an object is structurally equal to the current instance.
        /// </summary>
        /// <remarks>
        ///     This method compares the length of the collection and each just element in order until an
        ///     element in this collection doesn't equal the appropriate element in other or all elements
        ///     have been checked. It doesn't compare each element against every other element in this
        ///     collection.
        /// </remarks>
        /// <param name="other">The object to compare with the current instance.</param>
        /// <param name="comparer">An object that determines whether the current instance and other are equal. </param>
        /// <returns>true if the two objects are equal; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">Exception: comparer is null.</exception>
        /// <suppress>S2232: Third party interface</suppress>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            // Null is checked before identity, so a null other always gives false.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            try
            {
                IList otherObject = ConvertToMatchingType(other);
                // Different lengths are unequal without looking at any elements.
                if (otherObject.Count != Count)
                {
                    return false;
                }
                // Starts true so that two empty arrays count as equal.
                bool result = true;
                for (int i = 0; i < Count; i++)
                {
                    object thisValue = this[i];
                    object otherValue = otherObject[i];
                    result = comparer.Equals(thisValue, otherValue);
                    if (!result)
                    {
                        break;
                    }
                }
                return result;
            }
            catch (InvalidCastException)
            {
                /* We can safely ignore this exception */
            }
            return false;
        }

        /// <summary>
        ///     Returns a hash code for the current instance.
        /// </summary>
        /// <remarks>
        ///     For larger collections only a sample of the elements contributes to the hash code.
        /// </remarks>
        /// <param name="comparer">An object that computes the hash code of the current instance.</param>
        /// <returns>A 32-bit signed integer hash code.</returns>
        /// <exception cref="T:System.ArgumentNullException">Exception: comparer is null.</exception>
        /// <suppress>S2232: Third party interface</suppress>
        int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // Any two collections that Equals reports as equal must give the same hash; this holds
            // because the same indices are sampled whenever the lengths match.
            int hc = 0;
            // The step grows with the index so large arrays are only sampled. Indices 0 to 11 are
            // visited one by one, then 21, 31 … 101, 111, 131 … 1011, 1111 and so on. An array of
            // length 200 therefore hashes 26 elements.
            for (int i = 0; i < Count; )
            {
                // Unchecked lets the shift-and-add wrap on overflow instead of throwing when the
                // project is compiled with overflow checking.
                hc = unchecked((comparer.GetHashCode(this[i]) ^ hc) + hc * 32);
                if (i > 10000)
                {
                    i += 1000;
                }
                else if (i > 1000)
                {
                    i += 100;
                }
                else if (i > 100)
                {
                    i += 20;
                }
                else if (i > 10)
                {
                    i += 10;
                }
                else
                {
                    i++;
                }
            }
            return hc;
        }

#endregion

        #region Enumerator Utilities

        /// <summary>
        ///     Converts an IStructuralComparable object to the correct
        ///     collection type. This is both a conversion of
        ///     object to Collection and object type, and a
        ///     conversion of the VectorField type to the
        ///     correct version.
        /// </summary>
        /// <param name="other">The object to convert</param>
        /// <returns>
        ///     A correctly typed IList object. This object
        ///     can then be compared against the value of this
        ///     as IList object
        /// </returns>
        private IList ConvertToMatchingType(object other)
        {
            Type compareType = other.GetType();

            // Taking the generic definition of an open generic type gives back the same open type,
            // so this is the ArrayAccess<,> definition used for matching.
            Type genericTypeDefn = typeof(ArrayAccess<,>).GetGenericTypeDefinition();

            // Keep walking up parent classes until we find a matching generic type
            if (compareType != typeof(object))
            {
                // Walks up from the runtime type of other until it reaches the constructed
                // ArrayAccess<,> base, so derived readers and editors can be compared with each
                // other.
                while (compareType.IsGenericType == false || compareType.GetGenericTypeDefinition() != genericTypeDefn)
                {
                    compareType = compareType.BaseType;
                    // Reaching object means other does not derive from ArrayAccess at all.
                    if (compareType == typeof(object))
                    {
                        break;
                    }
                }
            }

            // No matching type found
            if (compareType == typeof(object))
            {
                throw new InvalidCastException();
            }

            // Check FieldType type, first generic argument
            Type genericArgumentType = typeof(FieldType);
            // Both sides must wrap the same schema field type; otherwise the comparison is
            // rejected.
            if (compareType.GetGenericArguments()[0] != genericArgumentType)
            {
                throw new InvalidCastException();
            }

            // Now for collection type

            // Need to first walk up the heirarchy to see if this is a message of Message or some other parent type
            compareType = compareType.GetGenericArguments()[1];
            genericArgumentType = typeof(CollectionType);

            // Walk up the parent chain until we find something that matches the generic field access
            if (compareType != typeof(object))
            {
                do
                {
                    if (compareType.IsGenericType)
                    {
                        // typeof(FieldAccess<FieldType>) is a closed type, so comparing it with a
                        // generic type definition never matches, and this break is never taken.
                        Type fieldAccessDefn = typeof(FieldAccess<FieldType>);
                        if (compareType.GetGenericTypeDefinition() == fieldAccessDefn)
                        {
                            break;
                        }
                    }

                    // Accepts the other element type when it is identical to this CollectionType
                    // or when this CollectionType derives from it.
                    if (genericArgumentType == compareType || genericArgumentType.IsSubclassOf(compareType))
                    {
                        break;
                    }
                    compareType = compareType.BaseType;
                }
                while (compareType != typeof(object));
            }

            // Return if we found the target object
            if (compareType != typeof(object))
            {
                // A match that landed on a FieldAccess base is rejected; only element-type matches
                // are accepted.
                bool isFieldAccess = compareType.IsGenericType &&
                    compareType.GetGenericTypeDefinition() == typeof(FieldAccess<FieldType>);
                if (!isFieldAccess)
                {
                    return (IList)other;
                }
            }

            // Is the collection the exactly correct one
            throw new InvalidCastException();
        }

#endregion
    }

    /// <summary>
    /// Used to provide access to a simple field in a message
    /// reader collection
    /// </summary>
    /// <typeparam name="SimpleFieldType">The simple collection field type</typeparam>
    /// <typeparam name="SimpleType">The simple type of the collection field entry</typeparam>
    public partial class SimpleReader<SimpleFieldType, SimpleType> : SimpleAccess<SimpleFieldType, SimpleType>, IDataReadAccess,
        IEquatable<SimpleReader<SimpleFieldType, SimpleType>>, IComparable<SimpleReader<SimpleFieldType, SimpleType>>
        where SimpleFieldType : global::Autodesk.Pelvotor.Api.Schema.SimpleField where SimpleType : IComparable<SimpleType>
    {
        #region IDataReadAccess Members

        /// <summary>
        ///     Gets the read accessor used to initialize this collection
        /// </summary>
        /// <suppress>C9; This is explained by the frameworks interface </suppress>
        public Autodesk.Pelvotor.Api.Schema.ReadAccessor Accessor
        {
            get { return m_accessor; }
        }

        #endregion

        /// <summary>
        /// Gets the message accessor for this class
        /// </summary>
        protected override sealed Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor
        {
            get { return Accessor; }
        }

        #region IEquatable<SimpleReader<SimpleFieldType,SimpleType>> Members

        /// <summary>
        ///     Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="rhs">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the rhs parameter; otherwise, false.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IEquatable<SimpleReader<SimpleFieldType, SimpleType>>.Equals(SimpleReader<SimpleFieldType, SimpleType> rhs)
        {
            // Equality is delegated to the shared SimpleAccess implementation, which the editor
            // also uses.
            return base.EquatableEquals(rhs);
        }

        #endregion

#region IComparable<SimpleReader<SimpleFieldType,SimpleType>> Members

        /// <summary>
        ///     Determines whether the current collection object precedes, occurs in the same position as, or follows another object in the sort order.
        /// </summary>
        /// <param name="rhs">An object to compare with this object.</param>
        /// <returns>
        ///     A 32-bit signed integer that indicates the relative order of the objects being compared. The return value 
        ///     has the following meanings: Value Meaning Less than zero This instance precedes other in the sort order.
        ///     Zero This instance occurs in the same position in the sort order as other. Greater than zero This instance
        ///     follows other in the sort order.
        /// </returns>
        int IComparable<SimpleReader<SimpleFieldType, SimpleType>>.CompareTo(SimpleReader<SimpleFieldType, SimpleType> rhs)
        {
            // Ordering is delegated to the shared SimpleAccess implementation.
            return base.ComparableCompareTo(rhs);
        }

#endregion
    }

    /// <summary>
    /// Used to provide access to a simple field in a message
    /// editor collection
    /// </summary>
    /// <suppress>P6:description</suppress>
    /// <typeparam name="SimpleFieldType">The simple collection field type</typeparam>
    /// <typeparam name="SimpleType">The simple type of the collection field entry</typeparam>
    public partial class SimpleEditor<SimpleFieldType, SimpleType> : SimpleAccess<SimpleFieldType, SimpleType>, IDataEditAccess,
        IEquatable<SimpleEditor<SimpleFieldType, SimpleType>>, IComparable<SimpleEditor<SimpleFieldType, SimpleType>>
        where SimpleFieldType : global::Autodesk.Pelvotor.Api.Schema.SimpleField where SimpleType : IComparable<SimpleType>
    {
        #region IDataEditAccess Members

        /// <summary>
        ///     Gets the edit accessor used to initialize this object
        /// </summary>
        public Autodesk.Pelvotor.Api.Schema.EditAccessor Accessor
        {
            get { return m_accessor; }
        }

        #endregion

        /// <summary>
        /// Gets the edit accessor as a read accessor for this class
        /// </summary>
        protected override sealed Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor
        {
            get { return Accessor; }
        }

        #region Functions

        /// <summary>
        ///     Sets the value of this field
        /// </summary>
        /// <param name="value">The new value for this field</param>
        /// <returns>A reference to this SimpleEdited</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates",
            Justification = "This is likely only used to meet the unusual external requirement")]
        [SpecialName]
        public SimpleEditor<SimpleFieldType, SimpleType> op_Assign(SimpleType value)
        {
            // The double cast boxes the value before it goes to the field's dynamic setter; a
            // SimpleType that is a reference type fails here with InvalidCastException.
            ValueType arg = (ValueType)(object)value;
            Autodesk.Pelvotor.Api.Schema.EditAccessor message = Accessor;
            // Writes straight into the record through the edit accessor; there is no local copy of
            // the value.
            Field.SetDynamicValue(message, arg);
            // Returns this so that assignments can be chained.
            return this;
        }

        #region IEquatable<SimpleEditor<SimpleFieldType,SimpleType>> Members

        /// <summary>
        ///     Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="rhs">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the rhs parameter; otherwise, false.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IEquatable<SimpleEditor<SimpleFieldType, SimpleType>>.Equals(SimpleEditor<SimpleFieldType, SimpleType> rhs)
        {
            return base.EquatableEquals(rhs);
        }

        #endregion


        #region IComparable<SimpleEditor<SimpleFieldType,SimpleType>> Members

        /// <summary>
        ///     Determines whether the current collection object precedes, occurs in the same position as, or follows another object in the sort order.
        /// </summary>
        /// <param name="rhs">An object to compare with this object.</param>
        /// <returns>
        ///     A 32-bit signed integer that indicates the relative order of the objects being compared. The return value 
        ///     has the following meanings: Value Meaning Less than zero This instance precedes other in the sort order.
        ///     Zero This instance occurs in the same position in the sort order as other. Greater than zero This instance
        ///     follows other in the sort order.
        /// </returns>
        int IComparable<SimpleEditor<SimpleFieldType, SimpleType>>.CompareTo(SimpleEditor<SimpleFieldType, SimpleType> rhs)
        {
            return base.ComparableCompareTo(rhs);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Provides access to the fields of a fixed length array
    /// in a Navisworks message. This array is read-only
    /// </summary>
    /// <typeparam name="ValueType">The array value type</typeparam>
    /// <suppress>P6:description</suppress>
    public partial class VectorReader<ValueType>: ArrayAccess<Autodesk.Pelvotor.Api.Schema.VectorField, ValueType>, IDataReadAccess
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="VectorReader{ValueType}" /> class
        /// </summary>
        /// <param name="field">The field to initialize with</param>
        /// <param name="accessor">The read accessor to use to initialize</param>
        public VectorReader(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor)
            : base(field)
        {
            // The reader keeps no copy of the values; every read goes through this accessor, so it
            // always sees the current record.
            m_accessor = accessor;
        }

        #endregion

        #region Functions
        
        /// <summary>
        /// Clears the method and throws an exception as this array is read only
        /// </summary>
        /// <exception cref="NotSupportedException">Always thrown as this collection is read-only</exception>
        protected sealed override void Clear()
        {
            // Clear is reachable through ICollection<T>.Clear, and on a reader it always throws.
            throw new NotSupportedException("Data is read-only");
        }

        #endregion

        #region IDataReadAccess Members

        /// <summary>
        ///     Gets the read accessor used to initialize this object
        /// </summary>
        public Autodesk.Pelvotor.Api.Schema.ReadAccessor Accessor
        {
            get { return m_accessor; }
        }

#endregion

        #region VectorReader Members

        /// <summary>
        ///     Gets the length of this fixed size array
        /// </summary>
        public int Length
        {
            get { return Count; }
        }

        /// <summary>
        ///     Gets the value at position 'Index' in this read-only array
        ///     providing access to the array in reading cursors
        /// </summary>
        /// <param name="index">The zero-based index to access</param>
        /// <returns>The value of the array entry at position 'Index'</returns>
        /// <exception cref="NotSupportedException">
        ///     If this method is used to attempt to set the value in an array.
        ///     Possible using a writer.Editor.Array[Index] = ... form
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     If the index is out of range of the array.
        /// </exception>
        public override sealed ValueType this[int index] {
            get
            {
                Autodesk.Pelvotor.Api.Schema.VectorField field = Field;
                Autodesk.Pelvotor.Api.Schema.ReadAccessor containingMessage = Accessor;
                // Index bounds are checked by GetIndexAccessor, not here.
                Autodesk.Pelvotor.Api.Schema.ReadAccessor subMessageReader = field.GetIndexAccessor(containingMessage, index);
                // The cast unboxes the dynamic value; it throws if the schema value type does not
                // match ValueType.
                return (ValueType)((Field.ValueField).GetDynamicValue(subMessageReader));
            }
            set
            {
                // The setter exists only to satisfy the abstract indexer; writes through a reader
                // always fail.
                throw new NotSupportedException("Data is read-only");
            }
        }
        /// <summary>
        ///     Gets whether this array is read-only
        /// </summary>
        public override sealed bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return true; }
        }
        #endregion

        #region System.Array Members

        #region Properties

        /// <summary>
        ///     Gets the number of items currently in the vector array
        /// </summary>
        /// <suppress>C10; Fixed at time of message schema definition</suppress>
        protected sealed override int Count
        {
            get
            {
                Autodesk.Pelvotor.Api.Schema.VectorField @field = Field;
                Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor = Accessor;
                // The count is read from the record on every access, so it reflects edits made
                // through another accessor.
                return @field.GetCount(accessor);
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Provides access to the fields of an array
    /// in a Navisworks message. This is a fixed length array editor
    /// </summary>
    /// <typeparam name="ValueType">The array value type</typeparam>
    /// <suppress>P6:description</suppress>
    public partial class VectorEditor<ValueType>: ArrayAccess<Autodesk.Pelvotor.Api.Schema.VectorField, ValueType>, IDataEditAccess
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="VectorEditor{ValueType}" /> class
        /// </summary>
        /// <param name="field">The field to initialize with</param>
        /// <param name="accessor">The edit accessor to use to initialize</param>
        public VectorEditor(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor)
            : base(field)
        {
            m_accessor = accessor;
        }
        #endregion

        #region Functions
        /// <summary>
        ///     Clears the contents of this array
        /// </summary>
        /// <exception cref="NotSupportedException">If the set method of this array is inaccessible</exception>
        protected sealed override void Clear()
        {
            // Sets the record's element count to zero; this is where a "fixed size" collection
            // actually changes length.
            Field.SetCount(Accessor, 0);
        }
        #endregion

        #region IDataEditAccess Members

        /// <summary>
        ///     Gets the edit accessor used to initialize this object
        /// </summary>
        public Autodesk.Pelvotor.Api.Schema.EditAccessor Accessor
        {
            get { return m_accessor; }
        }

        #endregion

        #region VectorEditor

        /// <summary>
        ///     Gets or sets the size of this array
        /// </summary>
        public int Length
        {
            get { return Count; }
            // Resizes through the schema field. Any limit on the new value is enforced by
            // SetCount, not here.
            set { Field.SetCount(Accessor, value); }
        }

        /// <summary>
        ///     Gets or sets the value of an index within this array
        /// </summary>
        /// <param name="index">The zero-based index to access</param>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The index value must be less that the length of the array entry.
        /// </exception>
        /// <exception cref="NotSupportedException">
        ///     <p>For the set accessor: If the array is of a fixed length with value semantics, 
        ///     with the length given in the schema</p>
        /// </exception>
        /// <exception cref="NavisworksException">
        ///     If the write to the array fails due to a schema validation error.
        /// </exception>
        public override sealed ValueType this[int index] {
            get
            {
                Autodesk.Pelvotor.Api.Schema.VectorField field = Field;
                Autodesk.Pelvotor.Api.Schema.EditAccessor containingMessage = Accessor;
                Autodesk.Pelvotor.Api.Schema.EditAccessor subMessageReader = field.GetIndexAccessor(containingMessage, index);
                return (ValueType) ((Field.ValueField).GetDynamicValue(subMessageReader));
            }
            set
            {
                Autodesk.Pelvotor.Api.Schema.VectorField field = Field;
                Autodesk.Pelvotor.Api.Schema.EditAccessor containingMessage = Accessor;
                Autodesk.Pelvotor.Api.Schema.EditAccessor subMessageEditor = field.GetIndexAccessor(containingMessage, index);
                // The boxed value is passed to the field setter, which does any schema validation;
                // nothing is cached here.
                Field.ValueField.SetDynamicValue(subMessageEditor, value);
            }
        }

        /// <summary>
        ///     Gets whether this is a read only array (false for this editor)
        /// </summary>
        public override sealed bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }
        #endregion

        #region System.Array Members

        #region Properties
        /// <summary>
        ///     Gets the number of items in the vector array
        /// </summary>
        protected sealed override int Count
        {
            get
            {
                Autodesk.Pelvotor.Api.Schema.VectorField @field = Field;
                Autodesk.Pelvotor.Api.Schema.EditAccessor accessor = Accessor;
                return @field.GetCount(accessor);
            }
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Used to provide access to a fixed length array of
    /// a simple number type in a message reader collection
    /// </summary>
    /// <suppress>P6:description</suppress>
    /// <typeparam name="ValueType">The simple collection field type</typeparam>
    [DefaultMember("Item")]
    public class VectorSimpleReader<ValueType>:VectorReader<ValueType>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="VectorSimpleReader{ValueType}" /> class
        /// </summary>
        /// <param name="field">The field to initialize with</param>
        /// <param name="accessor">The read accessor to use to initialize</param>
        /// <suppress>C9; This matches the initialization seen from the framework</suppress>
        public VectorSimpleReader(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor)
            : base(field, accessor)
        {
        }

        /// <summary>
        ///     Gets the default value of this VectorSimpleReader
        /// </summary>
        public ValueType DefaultValue
        {
            get {
                // The cast to SimpleField throws InvalidCastException if the element field of this
                // vector is not a simple field.
                return (ValueType) (((Autodesk.Pelvotor.Api.Schema.SimpleField)Field.ValueField).GetDynamicDefaultValue());
            }
        }
    }


    /// <summary>
    /// Used to provide access to a fixed lenght array of
    /// a simple number type in a message editor collection
    /// </summary>
    /// <suppress>P6:description</suppress>
    /// <typeparam name="ValueType">The simple collection field type</typeparam>
    [DefaultMember("Item")]
    public class VectorSimpleEditor<ValueType>:VectorEditor<ValueType>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="VectorSimpleEditor{ValueType}" /> class
        /// </summary>
        /// <param name="field">The field to initialize with</param>
        /// <param name="accessor">The edit accessor to use to initialize</param>
        /// <suppress>C9; This matches the initialization seen from the framework</suppress>
        public VectorSimpleEditor(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor)
            : base(field, accessor)
        {
        }

        /// <summary>
        ///     Gets the default value of this VectorSimpleEditor
        /// </summary>
        public ValueType DefaultValue
        {
            get
            {
                // Same as the reader: the element field must be a SimpleField, or the cast throws.
                return (ValueType) (((Autodesk.Pelvotor.Api.Schema.SimpleField)Field.ValueField).GetDynamicDefaultValue());
            }
        }
    }
}
