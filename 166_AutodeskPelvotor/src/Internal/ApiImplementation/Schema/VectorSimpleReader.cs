/*
 * Vector reader for simple-typed elements that adds a DefaultValue read from the vector's value
 * field, and marks its indexer as the default member named Item.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    [DefaultMember("Item")]
    public class VectorSimpleReader<ValueType> : VectorReader<ValueType>
    {
        public ValueType DefaultValue
        {
            get
            {
                // The value field is cast to SimpleField, so this throws InvalidCastException when
                // the vector's value field is not a SimpleField.
                ValueType result = (ValueType) ((SimpleField) Field.ValueField).GetDynamicDefaultValue();
                GC.KeepAlive(this);
                return result;
            }
        }

        public VectorSimpleReader (Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor) : base (field, accessor) {}
    }
}
