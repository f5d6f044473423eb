/*
 * Holds the points of one netplan line. The constructor loads them once from the
 * TB_SUR_NETPLAN_POINT rows whose FID_LINE equals the given line FID. The list mirrors the segment
 * list, with a Features array used by SurveyNetplanLine.Features, a lookup by index and a lookup
 * by point FID. Its contents change only through the list itself after construction.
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
    /// Implements the Netplan Points list
    /// </summary>
    public class SurveyNetplanPoints : StateLayerListBase<SurveyNetplanPoint>
    {
        #region Private fields

        private TBConnection connection;
        private long _fidLine;
        #endregion

        #region Constructors
        public SurveyNetplanPoints(TBConnection connection, long fidLine)
        {
            this.connection = connection;
            // A null connection or one that is not Open raises ArgumentNullException before the
            // query in loadList runs.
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
                // One entry per point in list order, taken from the internal Feature of each
                // wrapper. An empty list gives an empty array.
                Feature[] fs = new Feature[this.Count];
                int i = 0;
                foreach (SurveyNetplanPoint n in this)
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
                FeatureClass fc = connection.FeatureClasses["TB_SUR_NETPLAN_POINT"];
                FeatureList ls = fc.GetFeatures(string.Format("FID_LINE = {0}", _fidLine));
               
                foreach(Feature feature in ls)
                {
                    SurveyNetplanPoint resultantPoint = new SurveyNetplanPoint(this.connection, feature);
                    this.Add(resultantPoint);
                }
            }
            catch (Exception ex)
            {
                // if no critical then throw
                if (!SurveyExceptionUtil.IsNoCritical(ex)) throw;

                // Only exceptions that IsNoCritical accepts are wrapped here, tagged with the
                // element type; all others leave loadList unchanged.
                throw new LoadLayerObjectsException(ex, "SurveyNetplanPoint");
            }
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Gets the specified SurveyNetplanPoint given is index.
        /// </summary>
        /// <param name="index">The index of the 
        /// <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanPoint"/> to get.</param>
        /// <returns>The specified <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanPoint"/>.</returns>
        public new SurveyNetplanPoint this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the specified SurveyNetplanPoint given is FID.
        /// </summary>
        /// <param name="fid">The FID of the 
        /// <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanPoint"/> to get.</param>
        /// <returns>The specified <see cref="Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyNetplanPoint"/>.</returns>
        public new SurveyNetplanPoint this[long fid]
        {
            get
            {
                // Linear search that returns the first point with the given FID, or null when none
                // matches.
                for (int i = 0; i < this.Count; i++)
                {
                    SurveyNetplanPoint tmp = this[i];
                    if (tmp.FID == fid) return tmp;
                }
                return null;
            }
            set
            {
                // Overwrites the first point whose FID matches. When nothing matches, the setter
                // returns without any change or error.
                for (int i = 0; i < this.Count; i++)
                {
                    SurveyNetplanPoint tmp = this[i];
                    if (tmp.FID == fid) { this.List[i] = value; return; }
                }
            }
        }

        #endregion
    }
}
