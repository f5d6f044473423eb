/*
 * Vector editor for simple-typed elements that adds a DefaultValue read from the vector's value
 * field, and marks its indexer as the default member named Item.
 */
using Autodesk.Pelvotor.Api.Schema;
using System;
using System.Reflection;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    [DefaultMember("Item")]
    public class VectorSimpleEditor<ValueType> : VectorEditor<ValueType>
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

        public VectorSimpleEditor (Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor) : base(field, accessor) {}
    }
}
