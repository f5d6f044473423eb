using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Utilities;
using System;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// A list of all the project groups in the project definition.
    /// </summary>
    public class SurveyProjectGroups : RowWrapperListBase<SurveyProjectGroup, SurveyProjectGroup.DataColumnDefinition>
    {
        TBConnection connection;

        /// <summary>
        /// Creates a new instance of the SurveyProjectGroups class finding all the entries
        /// in the database. The TBConnection has to contain a valid
        /// CS-Map connection to the database.
        /// </summary>
        /// <param name="connection">The TBConnection objecht holding the database connection.</param>
        public SurveyProjectGroups(TBConnection connection)
        {
            this.connection = connection;
            // A closed connection also throws, as an ArgumentNullException, even when the
            // connection is not null.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            LoadList();
        }

        /// <summary>
        /// Every row of the group table is loaded, with no filter.
        /// </summary>
        private void LoadList()
        {
            try
            {
                FeatureClass fc = connection.FeatureClasses["TB_SUR_PROJECT_GROUP"];
                FeatureList fl = fc.GetFeatures();
                foreach (Feature feature in fl)
                {
                    SurveyProjectGroup spg = new SurveyProjectGroup(connection, feature);
                    Add(spg);
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions are rethrown unchanged; all others are wrapped so the caller
                // can see which object type failed to load.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }
                else
                {
                    throw new LoadLayerObjectsException(ex, "SurveyProjectGroup");
                }
            }
        }
    }
}
