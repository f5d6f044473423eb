/*
 * Holds the segments of one netplan line. The constructor loads them once by querying
 * TB_SUR_NETPLAN_LINE_L for rows whose FID_PARENT equals the given line FID. The list adds lookup
 * by index and by segment FID, and a Features array that SurveyNetplanLine.Features combines with
 * the points. It is not reloaded later, so it holds the rows present at construction plus changes
 * made through the list itself.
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
    /// Implements the Netplan Line Segments list
    /// </summary>
    public class SurveyNetplanLineLs : StateLayerListBase<SurveyNetplanLineL>
    {
        #region Private fields

        /// <summary>
        /// Kept after construction so that loadList can wrap each loaded feature with it.
        /// </summary>
        private TBConnection connection;
        private long _fidLine;
        #endregion

        #region Constructors
        public SurveyNetplanLineLs(TBConnection connection, long fidLine)
        {
            this.connection = connection;
            // Both a null connection and one whose State is not Open raise ArgumentNullException
            // before any query runs.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            this._fidLine = fidLine;
            this.loadList();
        }
        #endregion

        #region Internal properties
        internal Feature[] Features
        {
            get
            {
                // Built in list order from each element's internal Feature. An empty list gives an
                // empty array.
                Feature[] fs = new Feature[this.Count];
                int i = 0;
                foreach (SurveyNetplanLineL n in this)
                {
                    fs[i] = n.Feature;
                    i++;
                }
                return fs;
            }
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
                FeatureClass fc = connection.FeatureClasses["TB_SUR_NETPLAN_LINE_L"];
                // The filter is built from the line FID as text. For example, FID 42 gives
                // "FID_PARENT = 42".
                FeatureList ls = fc.GetFeatures(string.Format("FID_PARENT = {0}", _fidLine));
               
                foreach(Feature feature in ls)
                {
                    SurveyNetplanLineL resultantPoint = new SurveyNetplanLineL(this.connection, feature);
                    this.Add(resultantPoint);
                }
            }
            catch (Exception ex)
            {
                // if no critical then throw
                if (!SurveyExceptionUtil.IsNoCritical(ex)) throw;

                // Reached only for exceptions that SurveyExceptionUtil.IsNoCritical accepts; any
                // other exception has already been rethrown unchanged. These are wrapped in
                // LoadLayerObjectsException, which names the element type.
                throw new LoadLayerObjectsException(ex, "SurveyNetplanLineL");
            }
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Gets the specified SurveyNetplanLineL given is index.
        /// </summary>
        /// <param name="index">The index of the 
        /// <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanLineL"/> to get.</param>
        /// <returns>The specified <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanLineL"/>.</returns>
        public new SurveyNetplanLineL this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the specified SurveyNetplanLineL given is FID.
        /// </summary>
        /// <param name="fid">The FID of the 
        /// <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanLineL"/> to get.</param>
        /// <returns>The specified <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanLineL"/>.</returns>
        public new SurveyNetplanLineL this[long fid]
        {
            get
            {
                // Linear search that returns the first element with a matching FID. It returns
                // null when none matches, including on an empty list.
                for (int i = 0; i < this.Count; i++)
                {
                    SurveyNetplanLineL tmp = this[i];
                    if (tmp.FID == fid) return tmp;
                }
                return null;
            }
            set
            {
                // Replaces the first element with a matching FID in the base List. If no element
                // matches, nothing changes and no error is raised.
                for (int i = 0; i < this.Count; i++)
                {
                    SurveyNetplanLineL tmp = this[i];
                    if (tmp.FID == fid) { this.List[i] = value; return; }
                }
            }
        }

        #endregion
    }
}
