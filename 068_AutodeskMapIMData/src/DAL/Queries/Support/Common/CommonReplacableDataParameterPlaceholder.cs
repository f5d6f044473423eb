using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    /// <summary>
    /// Represents a place holder of a data parameter that should be replaced with
    /// another value.
    /// </summary>
    public class CommonReplacableDataParameterPlaceholder : ReplacableDataParameterPlaceholder
    {
        /// <summary>
        /// Initializes a new instance of this class with the specified parameters.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="type">The type of the data in the parameter.</param>
        /// <param name="metaData">The meta data.</param>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public CommonReplacableDataParameterPlaceholder(string name, ParameterType type, IAttribute metaData)
            : base(name, type)
        {
            // MetaData may be null; the base class keeps the name and type.
            MetaData = metaData;
        }

        /// <summary>
        /// Initializes a new instance of this class with the specified parameters.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="type">The type of the data in the parameter.</param>
        /// <param name="metaData">The meta data.</param>
        public CommonReplacableDataParameterPlaceholder(string name, DbDataType type, IAttribute metaData)
            : base(name, type)
        {
            // Same as the obsolete overload, but the type is given as a DbDataType.
            MetaData = metaData;
        }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <value>The meta data.</value>
        /// <remarks>May be <see langword="null"/>.</remarks>
        [CanBeNull]
        public IAttribute MetaData { get; private set; }
    }
}
