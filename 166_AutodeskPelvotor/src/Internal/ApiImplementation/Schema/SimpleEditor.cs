/*
 * Read-write accessor for a single simple schema value. It holds an EditAccessor, gives that
 * accessor to the SimpleAccess base as its read accessor, and writes new values through op_Assign.
 * Equality and ordering against another editor of the same type come from the base's
 * EquatableEquals and ComparableCompareTo.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public class SimpleEditor<SimpleFieldType, SimpleType> : SimpleAccess<SimpleFieldType, SimpleType>, IDataEditAccess, IEquatable<SimpleEditor<SimpleFieldType, SimpleType>>, IComparable<SimpleEditor<SimpleFieldType, SimpleType>>
        where SimpleFieldType : Autodesk.Pelvotor.Api.Schema.SimpleField
        where SimpleType : System.IComparable<SimpleType>
    {
        /// <summary>An edit access accessor</summary>
        public Autodesk.Pelvotor.Api.Schema.EditAccessor Accessor
        {
            get
            {
                return m_accessor;
            }
        }
        /// <summary>
        /// Sealed, so the base reads through the same EditAccessor that op_Assign writes with.
        /// </summary>
        protected sealed override Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor
        {
            get
            {
                return Accessor;
            }
        }

        public SimpleEditor<SimpleFieldType,SimpleType> op_Assign(SimpleType value)
        {
            Autodesk.Pelvotor.Api.Schema.EditAccessor accessor = Accessor;
            // The value is boxed and cast to System.ValueType before the field writes it through
            // the accessor. Returning this lets assignments be chained.
            Field.SetDynamicValue(accessor, (ValueType) (object) value);
            GC.KeepAlive(this);
            return this;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool IEquatable<SimpleEditor<SimpleFieldType, SimpleType>>.Equals(SimpleEditor<SimpleFieldType, SimpleType> rhs)
        {
            return EquatableEquals(rhs);
        }

        int IComparable<SimpleEditor<SimpleFieldType, SimpleType>>.CompareTo(SimpleEditor<SimpleFieldType, SimpleType> rhs)
        {
            return ComparableCompareTo(rhs);
        }
    }
}
