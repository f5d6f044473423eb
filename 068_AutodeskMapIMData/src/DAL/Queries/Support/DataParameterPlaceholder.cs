using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Represents a data parameter placeholder.
    /// </summary>
    public class DataParameterPlaceholder : Placeholder
    {
        private readonly string proposedName;
        /// <summary>
        /// Only DbDataType is stored. The obsolete ParameterType forms are converted on the way in
        /// and on the way out.
        /// </summary>
        private readonly DbDataType type;
        private readonly object value;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="proposedName">The proposed parameter name</param>
        /// <param name="type">The data type</param>
        /// <param name="value">The value</param>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        public DataParameterPlaceholder(string proposedName, ParameterType type, object value)
        {
            // There are no null checks, so the proposed name and the value may both be null.
            this.proposedName = proposedName;
            this.type = type.ToDbDataType();
            this.value = value;
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="proposedName">The proposed parameter name</param>
        /// <param name="type">The data type</param>
        /// <param name="value">The value</param>
        public DataParameterPlaceholder(string proposedName, DbDataType type, object value)
        {
            this.proposedName = proposedName;
            this.type = type;
            this.value = value;
        }

        /// <summary>
        /// Gets the proposed parameter name.
        /// </summary>
        public string ProposedName
        {
            get
            {
                return proposedName;
            }
        }

        /// <summary>
        /// Gets the parameter's data type.
        /// </summary>
        public DbDataType DataType
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets the parameter's data type.
        /// </summary>
        [Obsolete("Use DataType instead.", false)]
        public ParameterType Type
        {
            get
            {
                return type.ToParameterType();
            }
        }

        /// <summary>
        /// Gets the parameter value.
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// Indicates whether this instance and a specified other instance are equal.
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        public override bool Equals(Placeholder other)
        {
            DataParameterPlaceholder expression = other as DataParameterPlaceholder;
            // Equal only when name (ordinal), type and value all match. A difference in value
            // alone makes two placeholders distinct.
            return expression != null
                   && string.Equals(ProposedName, expression.ProposedName, StringComparison.Ordinal)
                   && this.DataType == expression.DataType
                   && EqualityComparers.DefaultEqualityComparer<object>.Instance.Equals(Value, expression.Value);
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        protected override int GetMyHashCode()
        {
            // string.GetHashCode is ordinal, matching the ordinal name comparison in Equals. A
            // null name or null value contributes 0, and the enum value of the type is XORed in
            // directly.
            int hashCode = proposedName == null ? 0 : proposedName.GetHashCode();
            hashCode ^= (int)this.DataType;
            hashCode ^= (value == null ? 0 : value.GetHashCode());
            return hashCode;
        }
    }
}
