using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using SM = Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using log4net;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Business layer object for user GPS session.
    /// </summary>
    /// <seealso>SurveyTachymeterSession</seealso>
    public class SurveyGPSSession : ExposeConnectionBase
    {
        #region private members
        private SurveySession surSession;
        private SurveyGPSMeasures surGPSMeasures;

        /// <summary>
        /// Indicate whether the session is newly created and need to be added to sessions
        /// </summary>
        internal bool SessionUnderlyingAdd = false;
        #endregion

        #region constructor

        [BlameCallerForException(typeof(ArgumentNullException))]
        internal SurveyGPSSession(TBConnection connection, SurveySession gpsSession)
            : base(connection)
        {
            // A connection that exists but is not open is rejected with the same
            // ArgumentNullException as a null one, so callers cannot tell the two cases apart by
            // exception type.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.NullTBSurveyUserForConnecting);
            if (gpsSession == null)
                throw new ArgumentNullException("gpsSession");
            this.surSession = gpsSession;
            // The type check runs after the session is stored but before the measures are built,
            // so a non-GPS session never gets a SurveyGPSMeasures list loaded for it.
            if (surSession.Type != SurveySessionType.GPS)
            {
                throw new NoGPSSessionException(surSession.FID);
            }
            // The measures share the connection and the underlying session, so Save and Reset
            // below must keep handling the session and its measures as a pair.
            this.surGPSMeasures = new SurveyGPSMeasures(connection, surSession);
        }
        #endregion

        #region public members

        /// <summary>
        /// GPS measures
        /// </summary>
        public SurveyGPSMeasures GPSMeasures { get { return surGPSMeasures; } }

        /// <summary>
        /// Name for display, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "Name")]
        public string Name
        {
            get { return surSession.Name; }
            set
            {
                //underlying layer will do validation
                surSession.Name = value;
                // Name and IntelsenseName are linked in the underlying session, so each setter
                // also raises change notification for the other to keep bound views in step.
                NotifyAndValidate("Name");
                NotifyPropertyChanged("IntelsenseName");
            }
        }

        /// <summary>
        /// Intelsense name for auto creation name when name is null, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "IntelsenseName")]
        public string IntelsenseName
        {
            get { return surSession.IntelsenseName; }
            set
            {
                //underlying layer will do validation
                surSession.IntelsenseName = value;
                NotifyAndValidate("IntelsenseName");
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Ordering of the session, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "Ordering")]
        public long Ordering
        {
            get { return surSession.Ordering; }
            set
            {
                //underlying layer will do validation
                surSession.Ordering = value;
                NotifyAndValidate("Ordering");
                // IntelsenseName is only re-announced when Name is empty, since the ordering feeds
                // the generated name only while no explicit name is set.
                if (string.IsNullOrEmpty(this.Name))
                    NotifyPropertyChanged("IntelsenseName");
            }
        }

        /// <summary>
        /// FID of instrument object, user should not use this value directly for validation issue.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "InstrumentFID")]
        [RequiredLongValidationRule(InitialValue = long.MinValue, ErrorMessageKey = "ValidationMsgInstrumentIsRequired")]
        public long InstrumentFID
        {
            get { return surSession.InstrumentFID; }
            set
            {
                // Unlike the other setters this one has no underlying-layer note, but it still
                // relies on the SurveySession rule named in the attribute for validation.
                surSession.InstrumentFID = value;
                NotifyAndValidate("InstrumentFID");
            }
        }

        /// <summary>
        /// FID of file object
        /// </summary>
        public long FileFID
        {
            get { return surSession.FileFID; }
        }

        /// <summary>
        /// FID of operator, user should not use this value directly for validation issue.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "OperatorFID")]
        [RequiredLongValidationRule(InitialValue = long.MinValue, ErrorMessageKey = "ValidationMsgOperatorIsRequired")]
        public long OperatorFID
        {
            get { return surSession.OperatorFID; }
            set
            {
                //underlying layer will do validation
                surSession.OperatorFID = value;
                NotifyAndValidate("OperatorFID");
            }
        }

        /// <summary>
        /// FID of project which the session belongs to.
        /// </summary>
        public long ProjectFID
        {
            get { return surSession.ProjectFID; }
        }

        /// <summary>
        /// FID of this session.
        /// </summary>
        public long SessionFID
        {
            get
            {
                return surSession.FID;
            }
        }

        /// <summary>
        /// Instrument object.
        /// </summary>
        public SurveyInstrument Instrument
        {
            get { return surSession.Instrument; }
        }

        /// <summary>
        /// Wether E component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseDeltaE
        {
            get { return surSession.UseDeltaE; }
            set
            {
                //underlying layer will do validation
                surSession.UseDeltaE = value;
                NotifyAndValidate("UseDeltaE");
            }
        }

        /// <summary>
        /// Wether N component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseDeltaN
        {
            get { return surSession.UseDeltaN; }
            set
            {
                //underlying layer will do validation
                surSession.UseDeltaN = value;
                NotifyAndValidate("UseDeltaN");
            }
        }

        /// <summary>
        /// Wether rot1 component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseRot1
        {
            get { return surSession.UseRot1; }
            set
            {
                //underlying layer will do validation
                surSession.UseRot1 = value;
                NotifyAndValidate("UseRot1");
            }
        }

        /// <summary>
        /// Wether rot2 component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseRot2
        {
            get { return surSession.UseRot2; }
            set
            {
                //underlying layer will do validation
                surSession.UseRot2 = value;
                NotifyAndValidate("UseRot2");
            }
        }

        /// <summary>
        /// Wether ScaleE component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseScaleE
        {
            get { return surSession.UseScaleE; }
            set
            {
                //underlying layer will do validation
                surSession.UseScaleE = value;
                NotifyAndValidate("UseScaleE");
            }
        }

        /// <summary>
        /// Wether ScaleN component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseScaleN
        {
            get { return surSession.UseScaleN; }
            set
            {
                //underlying layer will do validation
                surSession.UseScaleN = value;
                NotifyAndValidate("UseScaleN");
            }
        }

        /// <summary>
        /// Wether RotE component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseRotE
        {
            get { return surSession.UseRotE; }
            set
            {
                //underlying layer will do validation
                surSession.UseRotE = value;
                NotifyAndValidate("UseRotE");
            }
        }

        /// <summary>
        /// Wether RotN component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseRotN
        {
            get { return surSession.UseRotN; }
            set
            {
                //underlying layer will do validation
                surSession.UseRotN = value;
                NotifyAndValidate("UseRotN");
            }
        }

        /// <summary>
        /// Wether DeltaH component in session parameters are used in calculation,seldom be null.
        /// </summary>
        public SurveyTransCalcPara UseDeltaH
        {
            get { return surSession.UseDeltaH; }
            set
            {
                //underlying layer will do validation
                surSession.UseDeltaH = value;
                NotifyAndValidate("UseDeltaH");
            }
        }

        /// <summary>
        /// E component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "DeltaE")]
        public double DeltaE
        {
            get { return surSession.DeltaE; }
            internal set
            {
                //underlying layer will do validation
                surSession.DeltaE = value;
                NotifyAndValidate("DeltaE");
            }
        }

        /// <summary>
        /// Standard deviation of DeltaE component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdDeltaE")]
        public double StdDeltaE
        {
            get { return surSession.StdDeltaE; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdDeltaE = value;
                NotifyAndValidate("StdDeltaE");
            }
        }

        /// <summary>
        /// N component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "DeltaN")]
        public double DeltaN
        {
            get { return surSession.DeltaN; }
            internal set
            {
                //underlying layer will do validation
                surSession.DeltaN = value;
                NotifyAndValidate("DeltaN");
            }
        }

        /// <summary>
        /// Standard deviation of DeltaN component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdDeltaN")]
        public double StdDeltaN
        {
            get { return surSession.StdDeltaN; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdDeltaN = value;
                NotifyAndValidate("StdDeltaN");
            }
        }

        /// <summary>
        /// Rot1 component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "Rot1")]
        public double Rot1
        {
            get { return surSession.Rot1; }
            internal set
            {
                //underlying layer will do validation
                surSession.Rot1 = value;
                NotifyAndValidate("Rot1");
            }
        }

        /// <summary>
        /// Standard deviation of Rot1 component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdRot1")]
        public double StdRot1
        {
            get { return surSession.StdRot1; }
            internal set
            {
                surSession.StdRot1 = value;
                NotifyAndValidate("StdRot1");
            }
        }

        /// <summary>
        /// Rot2 component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "Rot2")]
        public double Rot2
        {
            get { return surSession.Rot2; }
            internal set
            {
                //underlying layer will do validation
                surSession.Rot2 = value;
                NotifyAndValidate("Rot2");
            }
        }

        /// <summary>
        /// Standard deviation of Rot2 component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdRot2")]
        public double StdRot2
        {
            get { return surSession.StdRot2; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdRot2 = value;
                NotifyAndValidate("StdRot2");
            }
        }

        /// <summary>
        /// ScaleE component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "ScaleE")]
        public double ScaleE
        {
            get { return surSession.ScaleE; }
            internal set
            {
                //underlying layer will do validation
                surSession.ScaleE = value;
                NotifyAndValidate("ScaleE");
            }
        }

        /// <summary>
        /// Standard Deviation of ScaleE component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdScaleE")]
        public double StdScaleE
        {
            get { return surSession.StdScaleE; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdScaleE = value;
                NotifyAndValidate("StdScaleE");
            }
        }

        /// <summary>
        /// ScaleN component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "ScaleN")]
        public double ScaleN
        {
            get { return surSession.ScaleN; }
            internal set
            {
                //underlying layer will do validation
                surSession.ScaleN = value;
                NotifyAndValidate("ScaleN");
            }
        }

        /// <summary>
        /// Standard deviation of ScaleN component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdScaleN")]
        public double StdScaleN
        {
            get { return surSession.StdScaleN; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdScaleN = value;
                NotifyAndValidate("StdScaleN");
            }
        }

        /// <summary>
        /// RotE component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "RotE")]
        public double RotE
        {
            get { return surSession.RotE; }
            internal set
            {
                //underlying layer will do validation
                surSession.RotE = value;
                NotifyAndValidate("RotE");
            }
        }

        /// <summary>
        /// Standard Deviation of RotE component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdRotE")]
        public double StdRotE
        {
            get { return surSession.StdRotE; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdRotE = value;
                NotifyAndValidate("StdRotE");
            }
        }

        /// <summary>
        /// RotN component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "RotN")]
        public double RotN
        {
            get { return surSession.RotN; }
            internal set
            {
                //underlying layer will do validation
                surSession.RotN = value;
                NotifyAndValidate("RotN");
            }
        }

        /// <summary>
        /// Standard deviation of RotN component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdRotN")]
        public double StdRotN
        {
            get { return surSession.StdRotN; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdRotN = value;
                NotifyAndValidate("StdRotN");
            }
        }

        /// <summary>
        /// DeltaH component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "DeltaH")]
        public double DeltaH
        {
            get { return surSession.DeltaH; }
            internal set
            {
                //underlying layer will do validation
                surSession.DeltaH = value;
                NotifyAndValidate("DeltaH");
            }
        }


        /// <summary>
        /// Standard deviation of DeltaH component of session parameters, seldom be null.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveySession), "StdDeltaH")]
        public double StdDeltaH
        {
            get { return surSession.StdDeltaH; }
            internal set
            {
                //underlying layer will do validation
                surSession.StdDeltaH = value;
                NotifyAndValidate("StdDeltaH");
            }
        }
        #endregion

        #region internal members

        internal SurveySession Session { get { return surSession; } }
        #endregion

        #region override members

        /// <summary>
        /// Indicates that the object is changed since last reset or save.
        /// </summary>
        public override bool Changed
        {
            get { return surSession.Changed || surGPSMeasures.Modified; }
        }

        public override bool Deleted
        {
            get { return surSession.Deleted; }
        }

        public override bool New
        {
            get { return surSession.New; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Save all changes back to database in a tarnsaction.
        /// </summary>
        /// <precondition>object is in editing state</precondition>
        public virtual void SaveInTransaction()
        {
            Transaction transaction = null;

            try
            {
                transaction = this.Connection.BeginTransaction();

                this.Save();

                transaction.Commit();
            }
            catch (SurveyDataException)
            {
                try
                {
                    if (transaction != null)
                    {
                        transaction.Commit();
                    }
                }
                catch (System.Exception ex)
                {
                    // A failure of that commit is only logged, so the caller sees the original
                    // SurveyDataException rather than the commit error.
                    LogManager.GetLogger(typeof(SurveyGPSSession)).Error
                            (string.Format(Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.LogSaveSessionFailed, this.IntelsenseName + "FID: " + this.SessionFID.ToString()), ex);
                }

                throw;
            }
            catch
            {
                if (transaction != null)
                {
                    // A failing rollback is swallowed so that the original exception, not the
                    // rollback error, reaches the caller.
                    try
                    {
                        transaction.Rollback();
                    }
                    catch { }
                }

                throw;
            }
        }

        /// <summary>
        /// save the underlying layer
        /// </summary>
        public override void Save()
        {
            // The session row is saved before its measures, so the measures can refer to a session
            // that already exists in the database.
            this.surSession.Save();
            this.surGPSMeasures.Save();
        }

        /// <summary>
        /// Reset the underlying layer
        /// </summary>
        public override void Reset()
        {
            // Reset discards pending changes on both the session and its measures, the same pair
            // that Changed looks at.
            surSession.Reset();
            this.surGPSMeasures.Reset();
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Mark this object for deletion.
        /// </summary>
        public void DeleteCascade()
        {
            // Passing true cascades the delete from the session to its dependent records.
            surSession.DeleteCascade(true);
        }

        /// <summary>
        /// Create a GPS session for the given calculation project.
        /// </summary>
        /// <param name="connection">Connection to TransactionalBase</param>
        /// <param name="fidCalcProject">FID of the calculation project</param>
        /// <returns>The new created GPS session</returns>
        public static SurveyGPSSession Create(TBConnection connection, long fidCalcProject)
        {
            //create a new underlying session 
            SurveySession newUnderlyingSession = SurveySession.Create(connection, false, SurveySessionType.GPS);
            // The project FID is set before the wrapper is built, so the new session already
            // belongs to the calculation project when its measures are created.
            newUnderlyingSession.ProjectFID = fidCalcProject;
            //create a new SurveyGPSSession from new underlying session 
            SurveyGPSSession newSession = new SurveyGPSSession(connection, newUnderlyingSession);
            // SessionUnderlyingAdd makes the sessions list add the underlying session to the
            // project's sessions once this object is inserted.
            newSession.State = State.New;
            newSession.SessionUnderlyingAdd = true;
            return newSession;
        }

        #endregion

        #region Except classes

        /// <summary>
        /// Thrown if the session is not of GPS type.
        /// </summary>
        public class NoGPSSessionException : Autodesk.Map.IM.Modules.Survey.API.Exceptions.SurveyException
        {
            /// <summary>
            /// The session FID goes into the resource message as its only format argument.
            /// </summary>
            public NoGPSSessionException(long sessionFID)
                : base(Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.SessionISNotGPSType, new string[] { Convert.ToString(sessionFID) })
            {
            }
        }
        #endregion
    }

    /// <summary>
    /// Business layer object for SurveyGPSSessions.
    /// </summary>
    public class SurveyGPSSessions : StateLayerListBase<SurveyGPSSession>
    {
        private TBConnection connection;
        private SurveyCalculationProject surCalculationProject;
        private SurveySessions surSessionsUnderlying;

        internal SurveyGPSSessions(TBConnection connection, SurveyCalculationProject calculationProject)
        {
            this.connection = connection;
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.NullTBSurveyUserForConnecting);
            if (calculationProject == null)
                throw new ArgumentNullException("calculationProject");
            this.surCalculationProject = calculationProject;
            // The underlying list is the project's own Sessions collection, so inserts and removes
            // here change the project's session list directly.
            this.surSessionsUnderlying = calculationProject.Sessions;
            this.LoadList(calculationProject);
        }

        private void LoadList(SurveyCalculationProject calculationProject)
        {
            foreach (SurveySession session in surSessionsUnderlying)
            {
                // Sessions of other types are skipped, so the Count of this list can be lower than
                // that of the project's sessions.
                if (session.Type == SurveySessionType.GPS)
                {
                    SurveyGPSSession newSession = new SurveyGPSSession(connection, session);
                    base.Add(newSession);
                }
            }
        }

        #region Override members

        /// <summary>
        /// Save missing changes in surveySessions.
        /// </summary>
        public override void Save()
        {
            //save the inserted/deleted/updated items.
            base.Save();

            // base.Save handles only the wrappers; the project's session list and, if loaded, its
            // field points must be saved afterwards to persist removals and additions.
            this.surCalculationProject.Sessions.Save();
            if (surCalculationProject.IsFieldPointsLoaded)
            {
                surCalculationProject.FieldPoints.Save();
            }
        }

        /// <summary>
        /// save and transactionbase
        /// </summary>
        public virtual void SaveInTransaction()
        {
            TBConnection connection = null;
            // The connection is taken from the first remaining item, or else from the first
            // removed one; with neither there is nothing to save and no transaction is opened.
            if (this.Count > 0)
            {
                SurveyGPSSession surGPSSession = this[0];
                connection = surGPSSession.Connection;
            }
            else if (this.RemovedItems != null && this.RemovedItems.Count > 0)
            {
                SurveyGPSSession surGPSSession = this.RemovedItems[0];
                connection = surGPSSession.Connection;
            }
            else
                return;

            Transaction transaction = null;

            try
            {
                transaction = connection.BeginTransaction();

                this.Save();

                transaction.Commit();
            }
            catch (SurveyDataException)
            {
                // As in the single-session save, a SurveyDataException commits the work done so
                // far and is then rethrown.
                try
                {
                    if (transaction != null)
                    {
                        transaction.Commit();
                    }
                }
                catch (System.Exception ex)
                {
                    // The logger is keyed to the station list type, so these entries appear under
                    // that logger rather than a GPS one.
                    LogManager.GetLogger(typeof(StateLayerListBase<SurveyTachymeterStation>)).Error
                            (string.Format(Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.LogSaveFeatureCollectionFailed, nameof(SurveyGPSSession)), ex);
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
        }

        /// <summary>
        /// Reset missing changes in surveySessions.
        /// </summary>
        public override void Reset()
        {
            //discard all the deleted/inserted/updated items
            base.Reset();

            // Field points are only reset when already loaded, so a reset never forces them to
            // load.
            this.surCalculationProject.Sessions.Reset();
            if (surCalculationProject.IsFieldPointsLoaded)
            {
                surCalculationProject.FieldPoints.Reset();
            }
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Remove one surveySession.
        /// </summary>
        /// <param name="value">Object to remove.</param>
        protected override void OnRemoveComplete(int index, SurveyGPSSession value)
        {
            base.OnRemoveComplete(index, value);
            //get the underlying session
            long fidSession = value.SessionFID;
            SurveySession underlyingSessionToRemove = null;
            // The wrapper is matched to its underlying session by FID; if none matches, null is
            // passed to Remove.
            foreach (SurveySession underlyingSession in this.surSessionsUnderlying)
            {
                if (underlyingSession.FID == fidSession)
                {
                    underlyingSessionToRemove = underlyingSession;
                    break;
                }
            }

            //remove the feature from sessions
            surSessionsUnderlying.Remove(underlyingSessionToRemove);
        }

        /// <summary>
        /// Insert one session.
        /// </summary>
        /// <param name="value">Object to add.</param>
        protected override void OnInsertComplete(int index, SurveyGPSSession value)
        {
            base.OnInsertComplete(index, value);
            // add a new session to sessions from the new items
            if (value.SessionUnderlyingAdd)
            {
                surSessionsUnderlying.Add(value.Session);
                // Clearing the flag stops the same underlying session from being added a second
                // time if the wrapper is reinserted.
                value.SessionUnderlyingAdd = false;
            }
        }
        #endregion
    }
}
