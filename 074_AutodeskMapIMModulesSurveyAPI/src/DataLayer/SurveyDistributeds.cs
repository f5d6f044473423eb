/*
 * Loads, at construction, every TB_SUR_DISTRIBUTED row linked to one calculation-point FID and
 * holds each as a SurveyDistributed wrapper. GetSurveyDistributed finds an entry by FID, feature
 * class name and document name with a linear scan. The connection must be open before
 * construction. In loading and in searching, SurveyExceptionUtil.IsNoCritical sorts the errors:
 * the ones it rejects are rethrown unchanged, and the others are wrapped in module exceptions.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// List that contains SurveyDistributed objects
    /// </summary>
    public class SurveyDistributeds : RowWrapperListBase<SurveyDistributed, SurveyDistributed.DataColumnDefinition>
    {
        #region Private Fields

        /// <summary>
        /// Kept so that loadList can reach the feature classes; it is assigned before the check, so
        /// it holds the argument even when the constructor then throws.
        /// </summary>
        private TBConnection connection;

        private long _fidCalcPoint;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="fidCalcPoint">Key attribute value</param>
        public SurveyDistributeds(TBConnection connection, long fidCalcPoint)
        {
            this.connection = connection;

            // A connection that is not null but not open also throws ArgumentNullException.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            _fidCalcPoint = fidCalcPoint;

            loadList();
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Loads the list
        /// </summary>
        private void loadList()
        {
            try
            {
                FeatureClass featureClass = connection.FeatureClasses["TB_SUR_DISTRIBUTED"];

                // The long is formatted straight into the filter, for example 42 gives
                // "FID_CALC_POINT = 42".
                FeatureList featureList = featureClass.GetFeatures(string.Format("FID_CALC_POINT = {0}", _fidCalcPoint));

                foreach (Feature feature in featureList)
                {
                    SurveyDistributed surDistributed = new SurveyDistributed(connection, feature);
                    this.Add(surDistributed);
                }
            }
            catch (Exception ex)
            {
                // Errors that IsNoCritical rejects keep their original type; the rest become
                // LoadLayerObjectsException tagged "SurveyDistributed".
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }

                throw new LoadLayerObjectsException(ex, "SurveyDistributed");
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Returns a SurveyDistributed object from this list
        /// </summary>
        /// <param name="fidCalcPoint">SurveyCalculationPoint FID</param>
        /// <param name="FeatureClassName">FeatureClassName</param>
        /// <param name="Document">Document</param>
        /// <returns></returns>
        public SurveyDistributed GetSurveyDistributed(long fidCalcPoint, string FeatureClassName, string Document)
        {
            // A null or empty name returns null without scanning the list.
            if (FeatureClassName == null || FeatureClassName == String.Empty)
            {
                return null;
            }

            if (Document == null || Document == String.Empty)
            {
                return null;
            }

            try
            {
                for (int i = 0; i < Count; i++)
                {
                    SurveyDistributed surDistributed = this[i];

                    // The match is case-sensitive and ordinal. A row with a null FeatureClassName
                    // or DocumentName throws NullReferenceException here, and that exception goes
                    // through the catch below. Since the list holds only rows loaded for the
                    // constructor's FID, any other fidCalcPoint matches nothing unless a row's
                    // FIDCalculationPoint was changed after loading.
                    if (surDistributed.FIDCalculationPoint == fidCalcPoint && surDistributed.FeatureClassName.Equals(FeatureClassName) && surDistributed.DocumentName.Equals(Document))
                    {
                        return surDistributed;
                    }
                }

                // Null means no match; when several rows match, the first one in list order is
                // returned.
                return null;
            }
            catch (Exception ex)
            {
                if(!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }
                // Search failures that IsNoCritical accepts are wrapped with the original
                // exception as the inner exception.
                throw new SearchDistributedElementException(ex);
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Exception that is thrown when search for a SurveyDistributed element fails.
        /// </summary>
        public class SearchDistributedElementException : SurveyException
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="innerException">inner exception</param>
            public SearchDistributedElementException(Exception innerException)
                : base(Resources.ErrorSearchingSurveyDistributedElement, innerException)
            { }
        }
    }
}
