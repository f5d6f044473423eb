using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using log4net;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Exception = System.Exception;
    /// <summary>Represents a collection of stations. The underlying layer 
    /// of this class is a calculation project that contains tachymeter session
    /// and tachymeter measurements.</summary>
    public class SurveyTachymeterStations : StateLayerListBase<SurveyTachymeterStation>
    {
        #region Fields
        /// <summary>For loading the sessions from the database.</summary>
        private TBConnection connection;
        /// <summary>Underlying calculation project.</summary>
        private SurveyCalculationProject surCalculationProject;
        /// <summary>Stores the objects that were first initialized to be added
        /// to the underlying collection. So the underlying collecion knows
        /// something about objects, which are currently not added to its list.</summary>
        private SurveySessions surSessionsUnderlying;

        #endregion Fields

        #region Constructors

        /// <summary>Constructs an empty list using the underlying CalcProject. 
        /// An empty list in this case means not adding SurveyTachymeterStations 
        /// objects from the SURVEY_SESSION collection which have the session.TYPE 
        /// == SurveyFileType.Tachymeter</summary>
        /// <param name="connection">SurveyProvider to be used, since it handles the BeginTransaction etc.</param>
        /// <param name="calculationProject">Underlying calculation project</param>
        internal SurveyTachymeterStations(TBConnection connection, SurveyCalculationProject calculationProject)
        {
            // Store params.
            this.connection = connection;
            // Condition validation.
            if (this.connection == null || this.connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            // The connection is also required to be open, because LoadList builds stations, and
            // each station checks the same.
            if (calculationProject == null)
                throw new ArgumentNullException("calculationProject");
            else
                surCalculationProject = calculationProject;

            // Initialize underlying sessions
            surSessionsUnderlying = calculationProject.Sessions;

            // Load all stations
            LoadList();
        }//SurveyTachymeterStations.SurveyTachymeterStations



        #endregion Constructors

        #region StateLayerListBase Overridden Members
        /// <summary>This function does the actual work of the class. It does implement the loading procedure to
        /// initialize the list.
        /// This method is called by the constructor. So the list is initialized after creation. In the current 
        /// implementation the list fills itsself.</summary>
        private void LoadList()
        {
            // Loads first all sessions if not done yet.
            foreach (SurveySession surSession in surSessionsUnderlying)
            {
                // Add this station
                if (surSession.Type == SurveySessionType.Tachymeter)
                {
                    // Only tachymeter sessions become stations; other session types in the project
                    // stay in the underlying collection untouched.
                    SurveyTachymeterStation tachoStation = new SurveyTachymeterStation(connection, surSession, surSession.FieldPoint);
                    Add(tachoStation);
                }
            }
        }//SurveyTachymeterStations.LoadList
        
        /// <summary>Also saves the underlying collections.</summary>
        public override void Save()
        {
            // The list is saved before the sessions so station-level changes reach the sessions
            // collection before it is written.
            base.Save();
            
            // Save underlying sessions first to avoid data inconsistency.
            surCalculationProject.Sessions.Save();

            // Save field points only if they have been loaded
            if (surCalculationProject.IsFieldPointsLoaded)
            {
                surCalculationProject.FieldPoints.Save();
            }
        }//SurveyTachymeterStations.Save

        public virtual void SaveInTransaction()
        {
            TBConnection conn = null;
            if (Count > 0)
            {
                // Stations share the project connection, so the first station or, with an empty
                // list, the first removed one supplies it; with neither there is nothing to save
                // and the method returns.
                SurveyTachymeterStation tachoStation = this[0];
                conn = tachoStation.Connection;
            }
            else if (RemovedItems != null && RemovedItems.Count > 0)
            {
                SurveyTachymeterStation station = RemovedItems[0];
                conn = station.Connection;
            }
            else
            {
                return;
            }
            Transaction transaction = null;
            try
            {
                transaction = conn.BeginTransaction();
                Save();
                transaction.Commit(); // Commit
            }
            catch (SurveyDataException)
            {
                try
                {
                    if (transaction != null)
                    {
                        // As in the station, a data exception still commits the work done so far;
                        // a commit failure is logged and the original exception is rethrown.
                        transaction.Commit();
                    }
                }
                catch (Exception commitException)
                {
                    LogManager.GetLogger(typeof(StateLayerListBase<SurveyTachymeterStation>))
                        .Error(string.Format(Resources.LogSaveFeatureCollectionFailed, "SurveyTachymeterStation"), commitException);
                }
                throw;
            }
            catch
            {
                if (transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch { }
                }
                throw;
            }
        }//SurveyTachymeterStations.SaveInTransaction

        public override void Reset()
        {
            base.Reset();

            // Reset the underlying calculation project.
            surCalculationProject.Sessions.Reset();

            if (surCalculationProject.IsFieldPointsLoaded)
            {
                surCalculationProject.FieldPoints.Reset();
            }
        }//SurveyTachymeterStations.Reset

        protected override void OnRemoveComplete(int index, SurveyTachymeterStation value)
        {
            base.OnRemoveComplete(index, value);

            // The session is looked up by FID; if none matches, null is passed to Remove.
            long removedSessionFID = value.SessionFID;
            SurveySession surSessionFound = null;
            //search for session in underlying layer and remove
            foreach (SurveySession session in surSessionsUnderlying)
            {
                if (session.FID == removedSessionFID)
                {
                    surSessionFound = session;
                    break;
                }
            }
            surSessionsUnderlying.Remove(surSessionFound);                      
        }

        protected override void OnInsertComplete(int index, SurveyTachymeterStation value)
        {
            base.OnInsertComplete(index, value);

            // Check for underlying add
            if (value.SessionUnderlyingAdd)
            {
                // Only stations built by SurveyTachymeterStation.Create carry the flag; clearing
                // it keeps a re-insert from adding the session twice.
                surSessionsUnderlying.Add(value.Session);
                value.SessionUnderlyingAdd = false;
            }
        }

        #endregion StateLayerListBase Overridden Members
    }//SurveyTachymeterStations
}//namespace
