/*
 * Wraps a schema field whose value is a comparable simple type. Its current value is read through
 * an accessor that the subclass supplies, and its default value comes from the field. Equality,
 * hashing and the ==, !=, < and > operators are built on that value and the field. The actual
 * comparisons are delegated to EquatableEquals and ComparableCompareTo in the other part of this
 * partial class. An implicit conversion lets an instance be used directly as its SimpleType value.
 */
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public abstract partial class SimpleAccess<SimpleFieldType, SimpleType> : Autodesk.Pelvotor.Internal.ApiImplementation.Schema.FieldAccess<SimpleFieldType> where SimpleFieldType : Autodesk.Pelvotor.Api.Schema.SimpleField where SimpleType : System.IComparable<SimpleType>
    {
        protected abstract Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor { get; }

        protected SimpleType SimpleValue
        {
            get
            {
                Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor = ReadAccessor;
                // The value is read dynamically and then cast, so an object of another type raises
                // InvalidCastException. KeepAlive keeps this instance reachable until the read has
                // finished.
                SimpleType tmp = (SimpleType)Field.GetDynamicValue(accessor);
                GC.KeepAlive(this);
                return tmp;
            }
        }

        public SimpleType DefaultValue
        {
            get
            {
                SimpleType tmp = (SimpleType)Field.GetDynamicDefaultValue();
                GC.KeepAlive(this);
                return tmp;
            }
        }

        public SimpleAccess(SimpleFieldType simple_field) : base(simple_field) { }

        public sealed override bool Equals(Object rhs)
        {
            if (rhs == null) return false;
            if (Object.ReferenceEquals(this, rhs)) return true;
            try
            {
                // A cast failure means rhs is of another type, which counts as not equal.
                SimpleAccess<SimpleFieldType, SimpleType> p = (SimpleAccess<SimpleFieldType, SimpleType>)rhs;
                return EquatableEquals(p);
            }
            catch (InvalidCastException) { }
            return false;
        }

        public sealed override int GetHashCode()
        {
            int hash = Field.GetHashCode();
            // Combines the field hash with the current value's hash by XOR, so the hash changes
            // when the stored value changes.
            int combinedHash = SimpleValue.GetHashCode() ^ hash;
            GC.KeepAlive(this);
            return combinedHash;
        }

        public static implicit operator SimpleType(SimpleAccess<SimpleFieldType, SimpleType> val)
        {
            return val.SimpleValue;
        }

        public static bool operator ==(SimpleAccess<SimpleFieldType, SimpleType> lhs, SimpleAccess<SimpleFieldType, SimpleType> rhs)
        {
            if (Object.ReferenceEquals(lhs, rhs)) return true;
            if (((object)lhs != null) && ((object)rhs != null))
                return lhs.Equals(rhs);
            return false;
        }

        public static bool operator !=(SimpleAccess<SimpleFieldType, SimpleType> lhs, SimpleAccess<SimpleFieldType, SimpleType> rhs)
        {
            if (!Object.ReferenceEquals(lhs, rhs))
            {
                if (((object)lhs == null) || ((object)rhs == null) || !lhs.Equals(rhs))
                    return true;
            }
            return false;
        }

        public static bool operator <(SimpleAccess<SimpleFieldType, SimpleType> lhs, SimpleAccess<SimpleFieldType, SimpleType> rhs)
        {
            // If either side is null, both < and > yield false, so neither ordering holds against
            // null.
            if (((object)lhs != null) && ((object)rhs != null))
                return ((lhs.ComparableCompareTo(rhs)) < 0);
            return false;
        }

        public static bool operator >(SimpleAccess<SimpleFieldType, SimpleType> lhs, SimpleAccess<SimpleFieldType, SimpleType> rhs)
        {
            if (((object)lhs != null) && ((object)rhs != null))
                return ((lhs.ComparableCompareTo(rhs)) > 0);
            return false;
        }
    }
};
