using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    /// <summary>
    /// Implements <see cref="ITranslatedExpression"/> for generic SQL translators.
    /// </summary>
    public abstract class CommonTranslatedExpression : ITranslatedExpression
    {
        #region Abstract Members
        /// <summary>
        /// Gets a value indicating whether the instance's validity should be verified
        /// upon retreiving the final finalized translated expression.
        /// </summary>
        /// <value>A value indicating if the instance needs confirmation that it can be used.</value>
        public abstract bool NeedInformation { get; }

        /// <summary>
        /// Finalizes this instance.
        /// </summary>
        /// <returns>The finalized expression.</returns>
        [NotNull]
        public abstract FinalizedCommonTranslatedExpression Finalize();
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        /// <value>The type of the parameter.</value>
        /// <remarks>May be set to <see langword="null"/>.</remarks>
        public DbDataType? ParameterType { get; set; }

        /// <summary>
        /// Gets or sets the type of the .Net.
        /// </summary>
        /// <value>The type of the .Net.</value>
        /// <remarks>May be <see langword="null"/>.</remarks>
        [CanBeNull]
        public Type DotNetType { get; set; }

        /// <summary>
        /// Gets or sets the meta data of the field the expression represents.
        /// </summary>
        /// <value>The meta data.</value>
        /// <remarks>May be <see langword="null"/>.</remarks>
        [CanBeNull]
        public IAttribute MetaData { get; set; }
        #endregion
    }
}
