using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.Schema
{
    /// <summary>
    /// A column of a database table as the provider reads it from the schema.
    /// </summary>
    public interface IAttribute
    {
        ITable Table { get; }

        string Name { get; }

        /// <summary>The index of the column in its table.</summary>
        int Position { get; }

        bool Nullable { get; }

        /// <summary>The provider's own name of the column type.</summary>
        string DataType { get; }

        Type DotNetType { get; }

        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        ParameterType ParameterType { get; }

        DbDataType DbDataType { get; }

        DataType TopobaseDataType { get; }

        int? Precision { get; }

        int? Scale { get; }

        int? Size { get; }

        AttributeLengthUnit? SizeUnit { get; }

        /// <summary>The default expression of the column.</summary>
        string Default { get; }

        object GetDefaultValue();

        void Alter(IAttribute template, bool changeName, bool changeDataType, bool changeDefaultValue);

        void Drop(bool force);

        int? NumberOfDimensions { get; }

        ICsDescription CoordinateSystem { get; }

        decimal? Tolerance { get; }

        string ToSqlString();
    }

    /// <summary>
    /// Checks a value against the definition of a column.
    /// </summary>
    public interface IAttributeValidator
    {
        AttributeValidationResult IsValueValid(IAttribute attribute, object value);
    }

    /// <summary>
    /// The outcome of <see cref="IAttributeValidator.IsValueValid"/>.
    /// </summary>
    public enum AttributeValidationResult
    {
        Succeed,
        NullableError,
        LengthError,
        NumericExpectedError,
        NumericRangeError
    }
}
