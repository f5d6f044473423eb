using System;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Represents a data parameter placeholder with unspecified value.
    /// </summary>
    public class ReplacableDataParameterPlaceholder : Placeholder
    {
        private readonly string name;
        /// <summary>
        /// There is no value; identity rests on the name and type alone.
        /// </summary>
        private readonly DbDataType type;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="type">The data type</param>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        public ReplacableDataParameterPlaceholder(string name, ParameterType type)
        {
            // The name is required here, unlike the proposed name of DataParameterPlaceholder.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.name = name;
            // Converted immediately, so only DbDataType is kept.
            this.type = type.ToDbDataType();
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="type">The data type</param>
        public ReplacableDataParameterPlaceholder(string name, DbDataType type)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.name = name;
            this.type = type;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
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
        /// Indicates whether this instance and a specified other instance are equal.
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        public override bool Equals(Placeholder other)
        {
            ReplacableDataParameterPlaceholder parameter = other as ReplacableDataParameterPlaceholder;
            // Names compare ordinally, so placeholders that differ only in case are distinct.
            return parameter != null &&
                   string.Equals(Name, parameter.Name, StringComparison.Ordinal)
                   && this.DataType == parameter.DataType;
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        protected override int GetMyHashCode()
        {
            // Ordinal string hash, consistent with the ordinal name comparison in Equals.
            int hashCode = name == null ? 0 : name.GetHashCode();
            hashCode ^= (int)this.DataType;
            return hashCode;
        }
    }
}
