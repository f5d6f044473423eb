/*
 * Read-only accessor for a single simple schema value. It exposes a ReadAccessor, gives it to the
 * SimpleAccess base for reading, and has no member that writes. Equality and ordering against
 * another reader of the same type come from the base's EquatableEquals and ComparableCompareTo.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public class SimpleReader<SimpleFieldType, SimpleType> : SimpleAccess<SimpleFieldType, SimpleType>, IDataReadAccess, IEquatable<SimpleReader<SimpleFieldType, SimpleType>>, IComparable<SimpleReader<SimpleFieldType, SimpleType>>
        where SimpleFieldType : Autodesk.Pelvotor.Api.Schema.SimpleField
        where SimpleType : System.IComparable<SimpleType>
    {
        /// <summary>protected sender of the data read accessor</summary>
        public Autodesk.Pelvotor.Api.Schema.ReadAccessor Accessor
        {
            get
            {
                return m_accessor;
            }
        }

        /// <summary>
        /// Sealed, so every read in the base goes through the accessor this reader was given.
        /// </summary>
        protected sealed override Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor
        {
            get
            {
                return Accessor;
            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool IEquatable<SimpleReader<SimpleFieldType, SimpleType>>.Equals(SimpleReader<SimpleFieldType, SimpleType> rhs)
        {
            return EquatableEquals(rhs);
        }

        int IComparable<SimpleReader<SimpleFieldType, SimpleType>>.CompareTo(SimpleReader<SimpleFieldType, SimpleType> rhs)
        {
            return ComparableCompareTo(rhs);
        }
    }
}
