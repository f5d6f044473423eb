/*
 * Loads survey session features from TB_SUR_SESSION into a typed list. It loads either all
 * sessions, or the sessions of one calculation project sorted by the ORDERING column. Each
 * constructor first checks for an open connection, then assigns the fields, and last calls
 * LoadList, because LoadList reads the project FID and the project object. When the list is built
 * from a calculation project, any fixpoint session is swapped for the project's moveable session
 * object. Each element that is inserted or replaced is also linked to the project and, if it is
 * changed and still unordered, gets the next session sequence number. Sessions can be looked up by
 * position or by FID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// List of survey observations.
    /// </summary>
    public class SurveySessions : RowWrapperListBase<SurveySession, SurveySession.DataColumnDefinition>
    {
        #region Private Members
        /// <summary>
        /// The DB connection.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// This is null unless the project-object constructor was used; the insert and set hooks do
        /// nothing project-specific while it is null.
        /// </summary>
        private readonly SurveyCalculationProject surCalcProject;

        /// <summary>
        /// Int64.MinValue is the sentinel for "no project filter"; while it holds, LoadList loads
        /// every session row.
        /// </summary>
        private readonly long fidCalcProject = Int64.MinValue;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the SurveySessions class.
        /// </summary>
        public SurveySessions(TBConnection connection) : this(connection, Int64.MinValue) 
  
        { }

        /// <summary>
        /// Initializes a new instance of the SurveySessions class.
        /// </summary>
        public SurveySessions(TBConnection connection, long fidCalcProject)
        {
            this.connection = connection;
            // A connection that exists but is not open also raises ArgumentNullException, not only
            // a null one.
            if (connection == null || connection.State != ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            this.fidCalcProject = fidCalcProject;

            // This runs last so that fidCalcProject is already set when the filter is built.
            LoadList();
        }

        /// <summary>
        /// Initializes a new instance of the SurveySessions class.
        /// </summary>
        public SurveySessions(TBConnection connection, SurveyCalculationProject surCalcProject)
        {
            this.connection = connection;
            if (connection == null || connection.State != ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            if (surCalcProject == null)
                throw new ArgumentNullException("Survey calculation project is null.");

            // The filter uses the project's own FID, so only sessions of that project are loaded.
            fidCalcProject = surCalcProject.FID;
            this.surCalcProject = surCalcProject;

            LoadList();
        }
        #endregion

        #region properties
        /// <summary>
        /// Returns the list in ascending order by ordering and ID. The smaller the value the first comes the object. -1 means the last entry will be stored in the list.
        /// </summary>
        internal ICollection<SurveySession> Ordered
        {
            get
            {
                // The sessions are copied into a new list, so sorting it never reorders the stored
                // elements; callers get a snapshot.
                List<SurveySession> sortedSessions = new List<SurveySession>(List.Count);
                foreach (SurveySession access in List)
                {
                    sortedSessions.Add(access);
                }
                sortedSessions.Sort(new SurveySession.OrderingComparer());
                return sortedSessions;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Loads the List.
        /// </summary>
        // ReSharper disable once CyclomaticComplexity
        private void LoadList()
        {
            try
            {
                FeatureClass table = connection.FeatureClasses["TB_SUR_SESSION"];

                FeatureList sessions;
                // The sentinel check picks between loading the whole table and loading a filtered
                // query.
                if (fidCalcProject == Int64.MinValue)
                    sessions = table.GetFeatures(false);
                else
                    sessions = table.GetFeatures(false, string.Format("FID_PROJECT={0}", fidCalcProject), "ORDERING");
                
                foreach (Feature feature in sessions) 
                {
                    SurveySession surveySession = new SurveySession(connection, feature);

                    // A fixpoint session row is replaced by the project's existing moveable
                    // session instance, so the list holds that object instead of a fresh wrapper;
                    // without a project, the fresh wrapper is kept.
                    if (surveySession.Type == SurveySessionType.TBFixpointSession)
                    {
                        if (surCalcProject != null && surCalcProject.surMoveableSession != null)
                            surveySession = surCalcProject.surMoveableSession;
                    }

                    Add(surveySession);
                }
            
            }
            catch (System.Exception ex)
            {

                // Critical exceptions are rethrown unchanged with their stack; all other failures
                // are wrapped in LoadLayerObjectsException naming SurveySession.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;

                throw new LoadLayerObjectsException(ex, "SurveySession");
            }
        }

        #region Indexer

        /// <summary>
        /// Indexer by position.
        /// </summary>
        public new SurveySession this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Indexer by FID.
        /// </summary>
        public SurveySession this[long fid]
        {

            get
            {
                // This is a linear scan that returns the first session with a matching FID, or
                // null if none match.
                for (int index = 0; index < Count; ++index)
                {
                    SurveySession element = base[index];
                    if (element.FID == fid)
                    {
                        return element;
                    }
                }
                return null;
            }

            set
            {
                // Only the first match is replaced; if no session has the FID, the setter does
                // nothing and throws nothing.
                for (int index = 0; index < Count; ++index)
                {
                    SurveySession element = base[index];
                    if (element.FID == fid)
                    {
                        List[index] = value;
                        return;
                    }
                }
            }

        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// OnInsertComplete.
        /// </summary>
        protected override void OnInsertComplete(int index, SurveySession value)
        {
            // The parent link and sequence numbering apply only when the list was built from a
            // project object.
            if (surCalcProject != null)
            {
                value.ParentCalcProject = surCalcProject;
                // Ordering long.MinValue marks "no sequence yet". Requiring Changed as well means
                // unmodified sessions keep their value, and only changed, unordered ones get the
                // project's next sequence number.
                if (value.Ordering == long.MinValue && value.Changed)
                    value.Ordering = SurveyCalculationProject.NextSessionSeq(connection, surCalcProject.FID);
            }
            // The base hook is called after the session has been prepared.
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// OnSetComplete.
        /// </summary>
        protected override void OnSetComplete(int index, SurveySession oldValue, SurveySession newValue)
        {
            // This does the same preparation as on insert, applied to the incoming value of an
            // indexer or set replacement.
            if (surCalcProject != null)
            {
                newValue.ParentCalcProject = surCalcProject;
                if (newValue.Ordering == long.MinValue && newValue.Changed)
                    newValue.Ordering = SurveyCalculationProject.NextSessionSeq(connection, surCalcProject.FID); 
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        #endregion
        #endregion
    }
}
