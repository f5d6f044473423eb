/*
 * Editable view of a vector field's elements through a stored EditAccessor. Count and Length ask
 * the field for its element count, and the Length setter resizes the vector through SetCount. The
 * indexer reads and writes each element through a per-index accessor on the field's value field.
 * IsReadOnly is false, so the ArrayAccess add, insert and remove members report a fixed size, and
 * Clear empties the vector by setting Length to 0.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public class VectorEditor<ValueType> : ArrayAccess<Autodesk.Pelvotor.Api.Schema.VectorField, ValueType>, IDataEditAccess
    {
        /// <summary>An edit access accessor</summary>
        public Autodesk.Pelvotor.Api.Schema.EditAccessor Accessor
        {
            get
            {
                return m_accessor;
            }
        }

        public int Length
        {
            get
            {
                return Count;
            }

            set
            {
                // Resizing goes through the field's SetCount. The next Count read queries the
                // field again, so it reflects the new length.
                Field.SetCount(Accessor, value);
                GC.KeepAlive(this);
            }
        }

        public sealed override ValueType this[int index]
        {
            get
            {
                // Each access builds an accessor for that index from the field and reads the
                // element through the value field, then casts it to the element type; a stored
                // value of another type throws InvalidCastException.
                Autodesk.Pelvotor.Api.Schema.EditAccessor index_accessor = Field.GetIndexAccessor(Accessor, index);
                ValueType value = (ValueType) Field.ValueField.GetDynamicValue(index_accessor);
                GC.KeepAlive(this);
                return value;
            }
            set
            {
                Autodesk.Pelvotor.Api.Schema.EditAccessor index_accessor = Field.GetIndexAccessor(Accessor, index);
                Field.ValueField.SetDynamicValue(index_accessor, value);
                GC.KeepAlive(this);
            }
        }

        public sealed override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        protected sealed override int Count
        {
            get
            {
              // Not cached: every Count read asks the field, so a length change made through the
              // same accessor is seen at once.
              int result = Field.GetCount(Accessor);
              GC.KeepAlive(this);
              return result;
            }
        }

        /// <summary>protected entry for Generic Vector collection</summary>
        public VectorEditor(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor) : base(field)
        {
            m_accessor = accessor;
        }

        protected sealed override void Clear()
        {
            Length = 0;
        }
    }
}
