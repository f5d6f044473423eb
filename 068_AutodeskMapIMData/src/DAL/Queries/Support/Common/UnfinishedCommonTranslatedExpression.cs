using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    /// <summary>
    /// Represents a generic translated expression that has not yet been finalized,
    /// so it may request further information about the expression.
    /// </summary>
    public class UnfinishedCommonTranslatedExpression : CommonTranslatedExpression
    {
        #region Fields
        private readonly FinalizeExpression finalize;

        private FinalizedCommonTranslatedExpression finalized;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="finalize">The method that should be invoked to finalize this instance.</param>
        /// <param name="parameterType">The .Net type of the data inside the expression.</param>
        /// <param name="dotNetType">The .Net type of the object that the expression represents.</param>
        /// <param name="metaData">The meta data of the expression. May be <see langword="null"/> to indicate
        /// that the expression has no meta data, or the meta data of the expression is
        /// unknown.</param>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public UnfinishedCommonTranslatedExpression([NotNull] FinalizeExpression finalize, ParameterType? parameterType, [CanBeNull] Type dotNetType, [CanBeNull] IAttribute metaData)
        {
            if (finalize == null) throw new ArgumentNullException("finalize");
            this.finalize = finalize;

            if (metaData != null)
            {
                // Metadata takes priority: its DbDataType is used and the parameterType argument
                // is ignored.
                ParameterType = metaData.DbDataType;
            }
            else if (parameterType.HasValue && parameterType.Value != Provider.ParameterType.Number)
            {
                // A Number parameter type is not converted, so ParameterType stays null when there
                // is no metadata.
                ParameterType = parameterType.Value.ToDbDataType();
            }

            DotNetType = dotNetType;
            MetaData = metaData;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="finalize">The method that should be invoked to finalize this instance.</param>
        /// <param name="parameterType">The .Net type of the data inside the expression.</param>
        /// <param name="dotNetType">The .Net type of the object that the expression represents.</param>
        /// <param name="metaData">The meta data of the expression. May be <see langword="null"/> to indicate
        /// that the expression has no meta data, or the meta data of the expression is
        /// unknown.</param>
        public UnfinishedCommonTranslatedExpression([NotNull] FinalizeExpression finalize, DbDataType? parameterType, [CanBeNull] Type dotNetType, [CanBeNull] IAttribute metaData)
        {
            if (finalize == null) throw new ArgumentNullException("finalize");
            this.finalize = finalize;

            ParameterType = parameterType;
            DotNetType = dotNetType;
            MetaData = metaData;
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// Finalizes this instance.
        /// </summary>
        /// <param name="unfinished">The unfinished.</param>
        /// <returns></returns>
        [NotNull]
        public delegate FinalizedCommonTranslatedExpression FinalizeExpression([NotNull] UnfinishedCommonTranslatedExpression unfinished);
        #endregion

        #region ITranslatedExpression Members
        /// <summary>
        /// Gets a value indicating whether the instance's validity should be verified
        /// upon retreiving the final finalized translated expression.
        /// </summary>
        /// <value>A value indicating if the instance needs confirmation that it can be used.</value>
        public override bool NeedInformation
        {
            // Stays true until Finalize has run once; after that the cached result is used.
            get { return finalized == null; }
        }

        /// <summary>
        /// Finalizes this instance.
        /// </summary>
        /// <returns>The finalized expression.</returns>
        [NotNull]
        public override FinalizedCommonTranslatedExpression Finalize()
        {
            if (finalized == null)
            {
                // The finalize delegate runs at most once per instance, and later calls return the
                // same object. This is why expressions can serve as stable keys in the
                // translator's expression-to-index map.
                finalized = finalize(this);
            }

            return finalized;
        }
        #endregion
    }
}
