/*
 * Loads every operator row, with no filter, into a list of SurveyOperator wrappers as soon as the
 * list is constructed; a null connection or one that is not open raises ArgumentNullException
 * before any query runs.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    public class SurveyOperators : RowWrapperListBase<SurveyOperator, SurveyOperator.DataColumnDefinition>
    {
        private TBConnection connection;

        public SurveyOperators(TBConnection connection)
        {
            this.connection = connection;

            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            
            LoadList();
        }

        private void LoadList()
        {
            try
            {
                FeatureClass featureClass = connection.FeatureClasses["TB_SUR_OPERATOR"];
                FeatureList features = featureClass.GetFeatures();

                foreach (Feature feature in features)
                {
                    var geometry = new SurveyOperator(connection, feature);
                    Add(geometry);
                }
            }
            catch (Exception ex)
            {
                // Errors for which IsNoCritical returns true are wrapped as
                // LoadLayerObjectsException naming SurveyOperator; all others are rethrown
                // unchanged with their stack trace.
                if (SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw new LoadLayerObjectsException(ex, "SurveyOperator");
                }

                throw;
            }
        }
        
    }
}
