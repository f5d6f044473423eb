/*
 * Read-only view of a vector field's elements through a stored ReadAccessor. Count and Length
 * query the field's element count, and the indexer reads each element through a per-index
 * accessor. The setter and Clear throw NotSupportedException. IsReadOnly is true, so the
 * ArrayAccess mutators report read-only rather than fixed size.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public class VectorReader<ValueType> : ArrayAccess<Autodesk.Pelvotor.Api.Schema.VectorField, ValueType>, IDataReadAccess
    {
        /// <summary>A read access accessor</summary>
        public Autodesk.Pelvotor.Api.Schema.ReadAccessor Accessor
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
        }
        
        public sealed override ValueType this[int index]
        {
            get
            {
                Autodesk.Pelvotor.Api.Schema.ReadAccessor index_accessor = Field.GetIndexAccessor(Accessor, index);
                // The field supplies an accessor for the index, and the value field returns the
                // element through it, which is then cast to the element type.
                ValueType value = (ValueType) Field.ValueField.GetDynamicValue(index_accessor);
                GC.KeepAlive(this);
                return value;
            }

            set
            {
                // Writes are rejected here, including those that arrive through the non-generic
                // IList indexer, which forwards to this setter.
                throw new NotSupportedException("Data is read-only");
            }
        }

        public sealed override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return true;
            }
        }

        protected sealed override int Count
        {
            get
            {
                // The count is queried from the field on every read and is not cached.
                int result = Field.GetCount(Accessor);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>protected entry for Generic Vector collection</summary>
        public VectorReader(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor) : base(field)
        {
            m_accessor = accessor;
        }

        protected sealed override void Clear()
        {
            throw new NotSupportedException("Data is read-only");
        }
    }
}
