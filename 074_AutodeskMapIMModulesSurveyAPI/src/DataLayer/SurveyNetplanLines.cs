/*
 * Holds the netplan lines of one calculation project, loaded in the constructor by querying
 * TB_SUR_NETPLAN_LINE for rows whose FID_CALCPROJECT equals the given FID. A second constructor
 * creates an empty list without any query. Lookups by index and by line FID work on whatever the
 * list currently holds.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// Implements the Netplan Lines list
    /// </summary>
    public class SurveyNetplanLines : StateLayerListBase<SurveyNetplanLine>
    {
        #region Private fields

        private TBConnection connection;
        private long _fidCalcProject;
        #endregion

        #region Constructors
        public SurveyNetplanLines(TBConnection connection,long fidCalcProject)
        {
            this.connection = connection;
            // A null connection or one that is not Open raises ArgumentNullException before
            // loading.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            this._fidCalcProject = fidCalcProject;
            this.loadList();
        }

        /// <summary>
        /// Starts an empty list: nothing is queried and _fidCalcProject stays 0. This constructor
        /// checks only for a null connection, not for an Open state.
        /// </summary>
        public SurveyNetplanLines(TBConnection connection)
        {
            this.connection = connection;
            if (this.connection == null)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Loads the feature list
        /// </summary>
        private void loadList()
        {
            try
            {
                FeatureClass fc = connection.FeatureClasses["TB_SUR_NETPLAN_LINE"];
                // The project FID is formatted into the filter. For example, FID 7 gives
                // "FID_CALCPROJECT = 7".
                FeatureList ls = fc.GetFeatures(string.Format("FID_CALCPROJECT = {0}",_fidCalcProject));
               
                foreach(Feature feature in ls)
                {
                    SurveyNetplanLine resultantPoint = new SurveyNetplanLine(this.connection, feature);
                    this.Add(resultantPoint);
                }
            }
            catch (Exception ex)
            {
                // if no critical then throw
                if (!SurveyExceptionUtil.IsNoCritical(ex)) throw;

                // Only exceptions accepted by IsNoCritical get this far; they are wrapped with the
                // element type name. All other exceptions are rethrown unchanged above.
                throw new LoadLayerObjectsException(ex, "SurveyNetplanLine");
            }
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Gets the specified SurveyNetplanLine given is index.
        /// </summary>
        public new SurveyNetplanLine this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the specified SurveyNetplanLine given is FID.
        /// </summary>
        public new SurveyNetplanLine this[long fid]
        {
            get
            {
                // Returns the first line with a matching FID, or null when none matches.
                for (int i = 0; i < this.Count; i++)
                {
                    SurveyNetplanLine tmp = this[i];
                    if (tmp.FID == fid) return tmp;
                }
                return null;
            }
            set
            {
                // Replaces the first matching element. If no FID matches, the list stays as it
                // was.
                for (int i = 0; i < this.Count; i++)
                {
                    SurveyNetplanLine tmp = this[i];
                    if (tmp.FID == fid) { this.List[i] = value; return; }
                }
            }
        }

        #endregion
    }
}
