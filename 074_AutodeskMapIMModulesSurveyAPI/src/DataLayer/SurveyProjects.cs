using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Utilities;
using System;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// A list of all the projects in the project definition.
    /// </summary>
    public class SurveyProjects : RowWrapperListBase<SurveyProject, SurveyProject.DataColumnDefinition>
    {
        TBConnection connection;
        //all parent fids must set to this
        long fidParent;

        /// <summary>
        /// Creates a new instance of the SurveyProjects class finding all the entries
        /// in the database. The TBConnection has to contain a valid
        /// CS-Map connection to the database.
        /// </summary>
        /// <param name="connection">The TBConnection object holding the database connection.</param>
        public SurveyProjects (TBConnection connection, long fidParent)
        {
            this.connection = connection;
            // A null or non-open connection is rejected before any query runs.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            this.fidParent = fidParent;
            LoadList();
        }

        private void LoadList()
        {
            try {
                FeatureClass fc = connection.FeatureClasses["TB_SUR_PROJECT"];
                FeatureList fl;
                // long.MinValue means "no parent": all projects are loaded and no group is forced
                // onto added items.
                if (fidParent == long.MinValue)
                    fl = fc.GetFeatures();
                else
                    fl = fc.GetFeatures (string.Format ("FID_GROUP = {0}", fidParent));

                foreach (Feature feature in fl)
                {
                    SurveyProject sp = new SurveyProject(connection, feature);
                    Add(sp);
                }
            }
            catch (Exception ex)
            {     if (! SurveyExceptionUtil.IsNoCritical(ex))
                {     throw;
                }
                else {
                    throw new Exceptions.LoadLayerObjectsException (ex, "SurveyProject");
                }
            }
        }

        protected override void OnInsertComplete (int index, SurveyProject value)
        {
            // An item added to a list with a parent is moved into that group, which marks it
            // changed.
            if (fidParent != long.MinValue && value.ParentFID != fidParent)
                value.ParentFID = fidParent;
            base.OnInsertComplete (index, value);
        }

        protected override void OnSetComplete (int index, SurveyProject oldValue, SurveyProject newValue)
        {
            // Replacing an item applies the same group rule as inserting one; the old value is not
            // changed.
            if (fidParent != long.MinValue && newValue.ParentFID != fidParent)
                newValue.ParentFID = fidParent;
            base.OnSetComplete (index, oldValue, newValue);
        }
    }
}
