using System;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Indicates that some precondition has been violated - loaded (surely unreliable or invalid) data found that could not
    /// be recovered.
    /// </summary>
    /// <remarks>
    /// This exception is the parent of several other exceptions.
    /// It is preferred to use (one of) the more specific exception type(s), than this exception type.<br />
    /// <br />
    /// @SeeAlso: <list type="bullet"><item><description><see cref="PlotDataModelMissingException"></see></description></item>
    /// <item><description><see cref="TemplateMismatchException"></see></description></item></list>
    /// </remarks>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class PlotDataCorruptedException : PlotDataException, IConfigurationRelatedException
    {
        /// <summary>
        /// Don't call this ctor directly - use a parameterized instead
        /// </summary>
        /// <since>DevKit 13.6</since>
        [Obsolete("Don't call this ctor directly - use a parameterized instead", true)]
        public PlotDataCorruptedException()
            : base()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <since>DevKit 13.6</since>
        public PlotDataCorruptedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="documentName">Name of the DMS document (al model/.gui)</param>
        /// <param name="featureClassId">Identifier of the failing DMS feature class</param>
        /// <param name="featureId">Identifier of the failing DMS feature</param>
        /// <param name="message">The exception message</param>
        /// <since>DevKit 13.6</since>
        public PlotDataCorruptedException(string documentName, long featureClassId, long featureId, string message)
            : base(message)
        {
            // Empty names are stored as null, so callers only need a single null test.
            this.documentName = string.IsNullOrEmpty(documentName) ? null : documentName;
            // Non-positive identifiers become long.MinValue, so 0 and -5 both read back as
            // long.MinValue, marking "unknown"; any valid identifier is always positive.
            this.featureClassId = featureClassId <= 0 ? long.MinValue : featureClassId;
            this.featureId = featureId <= 0 ? long.MinValue : featureId;
        }

        /// <summary>
        /// Name of the DMS document (al model/.gui)
        /// </summary>
        /// <since>DevKit 13.6</since>
        public string DocumentName
        {
            get
            {
                return this.documentName;
            }
        }

        /// <summary>
        /// Identifier of the failing DMS feature class
        /// </summary>
        ///  <since>DevKit 13.6</since>
        public long FeatureClassId
        {
            get
            {
                return this.featureClassId;
            }
        }

        /// <summary>
        /// Identifier of the failing DMS feature
        /// </summary>
        /// <since>DevKit 13.6</since>
        public long FeatureId
        {
            get
            {
                return this.featureId;
            }
        }

        #region private members
        /// <summary>
        /// These stay null and long.MinValue when only the message ctor is used.
        /// </summary>
        private readonly string documentName;
        private readonly long featureClassId = long.MinValue;
        private readonly long featureId = long.MinValue;
        #endregion private members
    }
}
