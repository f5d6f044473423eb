// Stands in for the feature data access library (OSGeo.FDO): literal values beyond the data values
// (large objects, geometry) and the null values that the parameterless constructors make.
using System.Runtime.CompilerServices;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Expression
{
    public abstract partial class ValueExpression : Expression
    {
    }

    public abstract partial class LiteralValue : ValueExpression
    {
        private static readonly ConditionalWeakTable<LiteralValue, object> nullValues = new ConditionalWeakTable<LiteralValue, object>();

        /// <summary>Marks a value made by a parameterless constructor as null.</summary>
        protected void MarkNull()
        {
            nullValues.Remove(this);
            nullValues.Add(this, null);
        }

        /// <summary>Makes the value null.</summary>
        public void SetNull()
        {
            // Only the table records the null here, so a LOB value set null keeps its bytes and
            // its IsNull still reports false; only HoldsNull sees the change, whereas in FDO
            // SetNull makes IsNull report null.
            MarkNull();
        }

        /// <summary>Whether the value holds nothing: made without a value, or reporting itself null.</summary>
        public static bool HoldsNull(LiteralValue value)
        {
            if (value == null || nullValues.TryGetValue(value, out _))
                return true;
            return value is DataValue data ? data.IsNull() : value is GeometryValue geometry && geometry.IsNull();
        }
    }

    public abstract partial class LOBValue : DataValue
    {
        protected LOBValue()
        {
        }

        protected LOBValue(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; set; }

        public byte[] GetData() => Data;

        public override bool IsNull() => Data == null;
    }

    public partial class BLOBValue : LOBValue
    {
        public BLOBValue() { }
        public BLOBValue(byte[] data) : base(data) { }
        public override DataType DataType => DataType.DataType_BLOB;
    }

    public partial class CLOBValue : LOBValue
    {
        public CLOBValue() { }
        public CLOBValue(byte[] data) : base(data) { }
        public override DataType DataType => DataType.DataType_CLOB;
    }

    public partial class GeometryValue : LiteralValue
    {
        public GeometryValue() { }
        public GeometryValue(byte[] geometry) { Geometry = geometry; }
        public byte[] Geometry { get; set; }
        public bool IsNull() => Geometry == null;
    }

    public partial class BooleanValue { public BooleanValue() { MarkNull(); } }
    public partial class ByteValue { public ByteValue() { MarkNull(); } }
    public partial class DecimalValue { public DecimalValue() { MarkNull(); } }
    public partial class DoubleValue { public DoubleValue() { MarkNull(); } }
    public partial class Int16Value { public Int16Value() { MarkNull(); } }
    public partial class Int32Value { public Int32Value() { MarkNull(); } }
    public partial class Int64Value { public Int64Value() { MarkNull(); } }
    public partial class SingleValue { public SingleValue() { MarkNull(); } }
    public partial class StringValue { public StringValue() { MarkNull(); } }
    public partial class DateTimeValue { public DateTimeValue() { MarkNull(); } }
}
