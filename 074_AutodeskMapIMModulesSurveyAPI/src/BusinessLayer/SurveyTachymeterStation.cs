using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using log4net;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Exception = System.Exception;
    /// <summary>Represents a station of a tachymeter session.</summary>
    /// <remarks>This class wraps 3 database objects: SURVEYFIELDPOINT, SURVEYSESSION and
    /// SURVEYMEASURETACHYMETER.<br />In most cases setting an atttribute for this class will also
    /// set the attribute for the corresponding database objects.
    /// Corresponding means setting the attribute IDENTIFIER for example will also set the attribute
    /// IDENTIFIER in the database object SURVEYFIELDPOINT.<br />
    /// Only if the attribute cannot be mapped automatically the name of the attribute differs.
    /// For example ORIENTATION of the class represents ORIENTATION of the database object
    /// SURVEYSESSION.<br />
    /// For some attributes in special cases the two objects do not have identical values. The values
    /// for HORIZONTAL_ANGLE, SLOPE_DISTANCE and BEARING of the database object SURVEYMEASURETACHYMETER
    /// are independent of the class representation.</remarks>

    public class SurveyTachymeterStation : ExposeConnectionBase
    {
        #region Nested Classes

        /// <summary>Exception that gets thrown when a session for a tachymetery station gets
        /// initialized, and the underlying session does not have the correct type tachymeter.</summary>
        public class NoTachoSessionException : SurveyException
        {
            // contains the message id of the session object
            public NoTachoSessionException(long sessionFID)
                : base(Resources.SessionISNotTachType, Convert.ToString(sessionFID))
            {}
        }//NoTachoSessionException

        #endregion Nested Classes

        #region Fields

        /// <summary>Always shows if the meteo correction is needed. The meteo correction is done in lazy
        /// mode, that means only if necessary.</summary>
        private bool _meteoChanged = false;
        /// <summary>Represents the session that supplies the attributes for this object in the underlying
        /// SURVEYSESSION.</summary>
        private SurveySession surSession;
        /// <summary>Represents the field point that supplies the attributes for this object in the 
        /// underlying SURVEYFIELDPOINT.</summary>
        private SurveyFieldPoint surFieldPoint;
        /// <summary>This collection is initialized only for tachymeter measures that were aquired in
        /// tachymeter mode.</summary>
        private SurveyTachymeterMeasures surTachymeterMeasures;
        
        /// <summary><c>true</c> if the underlaying session must be added.
        /// <c>false</c> otherwise.</summary>
        internal bool SessionUnderlyingAdd = false;

        #endregion Fields

        #region Construction
        /// <summary>Constructs the station object from an existing Session.</summary>
        [BlameCallerForException( typeof (ArgumentNullException) )]
        internal SurveyTachymeterStation(TBConnection connection, SurveySession tachoSession, SurveyFieldPoint fieldPoint)
            : base(connection)
        {
            // A closed connection is rejected as well as null, because the measures are loaded
            // from the database in this constructor.
            if ( connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            if (tachoSession == null)
                throw new ArgumentNullException("tachoSession");
            else
            {
                // Check if this a tachymeter session
                surSession = tachoSession;
                // Only tachymeter sessions may back a station; any other type throws with the
                // session FID in the message.
                if (surSession.Type != SurveySessionType.Tachymeter)
                    throw new NoTachoSessionException(surSession.FID);
            }

            // The field point properties below dereference this field directly.
            surFieldPoint = fieldPoint; //Can be null. In this case it will be loaded when the attribute is first requested

            //Load the measure elements of this tachymeter measure
            surTachymeterMeasures = new SurveyTachymeterMeasures(connection, surSession);
        }//SurveyTachymeterStation.SurveyTachymeterStation
        #endregion Construction

        #region Batch Properties

        /// <summary>
        /// Always non-null after construction, since the constructor builds it.
        /// </summary>
        public SurveyTachymeterMeasures TachymeterMeasures
        {
            get { return surTachymeterMeasures; }
        }//SurveyTachymeterStation.TachymeterMeasures

        /// <summary>Shows if any of the meteo relevant instrument parameters were changed after the last
        /// meteo correction.</summary>
        public bool MeteoChanged
        {
            get { return _meteoChanged; }
        }//SurveyTachymeterStation.MeteoChanged

        #endregion Batch Properties

        #region Validation

        /// <summary>
        /// Identifier and FieldCode write through to the field point, so a null field point fails
        /// here.
        /// </summary>
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgIdentifierIsRequired")]
        [UnderlyingLayerValidationRule(typeof (SurveyFieldPoint), "Identifier")]
        public string Identifier
        {
            get { return surFieldPoint.Identifier; }
            set
            {
                surFieldPoint.Identifier = value;
                NotifyAndValidate("Identifier");
            }
        }//SurveyTachymeterStation.Identifier

        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgFieldCodeIsRequired")]
        [UnderlyingLayerValidationRule(typeof (SurveyFieldPoint), "FieldCode")]
        public string FieldCode
        {
            get { return surFieldPoint.FieldCode; }
            set
            {
                surFieldPoint.FieldCode = value;
                NotifyAndValidate("FieldCode");
            }
        }//SurveyTachymeterStation.FieldCode

        [UnderlyingLayerValidationRule(typeof (SurveySession), "InstrumentHeight")]
        public double InstrumentHeight
        {
            get { return surSession.InstrumentHeight; }
            set
            {
                surSession.InstrumentHeight = value;
                NotifyAndValidate("InstrumentHeight");
            }//SurveyTachymeterStation.InstrumentHeight
        }

        [UnderlyingLayerValidationRule(typeof(SurveySession), "Temperature")]
        public double Temperature
        {
            get { return surSession.Temperature; }
            set
            {
                surSession.Temperature = value;
                // Marks the measures as needing a new meteo correction, which is applied lazily on
                // the next Save.
                _meteoChanged = true;
                NotifyAndValidate("Temperature");
            }//SurveyTachymeterStation.Temperature
        }//SurveyTachymeterStation.Temperature

        [UnderlyingLayerValidationRule(typeof(SurveySession), "Pressure")]
        public double Pressure
        {
            get { return surSession.Pressure; }
            set
            {
                surSession.Pressure = value;
                // Like Temperature, a pressure change only flags the correction; the measures are
                // not corrected here.
                _meteoChanged = true;
                NotifyAndValidate("Pressure");
            }//SurveyTachymeterStation.Pressure
        }//SurveyTachymeterStation.Pressure

        [UnderlyingLayerValidationRule(typeof(SurveySession), "CenteringError")]
        public double CenteringError
        {
            get { return surSession.CenteringError; }
            set
            {
                surSession.CenteringError = value;
                NotifyAndValidate("CenteringError");
            }//SurveyTachymeterStation.CenteringError
        }//SurveyTachymeterStation.CenteringError


        [UnderlyingLayerValidationRule(typeof (SurveySession), "Orientation")]
        public double Orientation
        {
            get { return surSession.Orientation; }
            // Settable only inside the assembly, as the orientation is a calculated value rather
            // than user input.
            internal set
            {
                surSession.Orientation = value;
                NotifyAndValidate("Orientation");
            }//SurveyTachymeterStation.Orientation
        }

        [UnderlyingLayerValidationRule(typeof (SurveySession), "StdOrientation")]
        public double StdOrientation
        {
            get { return surSession.StdOrientation; }
            internal set
            {
                surSession.StdOrientation = value;
                NotifyAndValidate("StdOrientation");
            }
        }

        /// <summary>
        /// long.MinValue is the unset value the rule rejects; AddNew on the measures uses the same
        /// value to refuse new measures.
        /// </summary>
        [RequiredLongValidationRule(InitialValue = Int64.MinValue, ErrorMessageKey = "ValidationMsgInstrumentIsRequired")]
        [UnderlyingLayerValidationRule(typeof (SurveySession), "InstrumentFID")]
        public long InstrumentFID
        {
            get { return surSession.InstrumentFID; }
            set
            {
                surSession.InstrumentFID = value;
                NotifyAndValidate("InstrumentFID");
            }
        }

        public long FileFID
        {
            get { return surSession.FileFID; }
        }//SurveyTachymeterStation.FileFID

        [RequiredLongValidationRule(InitialValue = Int64.MinValue, ErrorMessageKey = "ValidationMsgOperatorIsRequired")]
        [UnderlyingLayerValidationRule(typeof (SurveySession), "OperatorFID")]
        public long OperatorFID
        {
            get { return surSession.OperatorFID; }
            set
            {
                surSession.OperatorFID = value;
                NotifyAndValidate("OperatorFID");
            }
        }//SurveyTachymeterStation.OperatorFID

        public long ProjectFID
        {
            get { return surSession.ProjectFID; }
        }

        //Read only Properties
        public long SessionFID
        {
            get { return surSession.FID; }
        }//SurveyTachymeterStation.SessionFID

        public long FieldPointFID
        {
            get { return surFieldPoint.FID; }
        }//SurveyTachymeterStation.FieldPointFID

        #endregion Validation

        #region Properties

        public SurveyInstrument Instrument
        {
            get { return surSession.Instrument; }
        }//SurveyTachymeterStation.Instrument

        #endregion Properties

        #region Internal Methods

        internal SurveySession Session
        {
            get { return surSession; }
        }

        #endregion Internal Methods

        #region Persistence Operations

        /// <summary>
        /// A station counts as changed when any of its three underlying objects or its measure list
        /// changed.
        /// </summary>
        public override bool Changed
        {
            get
            {
                return surFieldPoint.Changed || surSession.Changed || surTachymeterMeasures.Modified;
            }
        }

        /// <summary>
        /// Deleted and New follow the session only; the field point state is not consulted.
        /// </summary>
        public override bool Deleted
        {
            get { return surSession.Deleted; }
        }

        public override bool New
        {
            get { return surSession.New; }
        }

        ///<summary>This method acts like the Save() with the exception that it makes use of a
        ///transaction mechanism. If no error occurs during saving the transaction will be commited.</summary>
        public virtual void SaveInTransaction()
        {
            Transaction trans = null;
            try
            {
                // Save runs inside this transaction so the field point, session and measures are
                // written together or not at all.
                trans = Connection.BeginTransaction();
                Save();
                trans.Commit();
            }
            catch (SurveyDataException)
            {
                try
                {
                    if (trans != null)
                    {
                        // On a SurveyDataException the transaction is committed, not rolled back,
                        // so writes made before the failure stay; a commit error is only logged
                        // and the original exception is rethrown.
                        trans.Commit();
                    }
                }
                catch (Exception commitException)
                {
                    LogManager.GetLogger(typeof(SurveyTachymeterStation))
                        .Error(string.Format(Resources.LogSaveSessionFailed, Identifier + "FID: " + SessionFID.ToString()), commitException);
                }
                throw;
            }
            catch
            {
                if (trans != null)
                {
                    try
                    {
                        // Any rollback error is swallowed so the original exception reaches the
                        // caller.
                        trans.Rollback();
                    }
                    catch
                    {}
                }
                throw;
            }
        }//SurveyTachymeterStation.SaveInTransaction

        /// <summary>Corrects the measures if necessary and saves the underlying database objects
        /// including the tachymeter measures.</summary>
        public override void Save()
        {
            //Correct measures at first
            MeasuresMeteoCorrect();
            
            //Save the underlying layer objects.
            surFieldPoint.Save();
            // Order is meteo correction, then field point, session and measures, then this object;
            // the correction must come first so corrected measures are what gets saved.
            surSession.Save();
            surTachymeterMeasures.Save();

            //Save this
            base.Save();
        }//SurveyTachymeterStation.Save

        public override void Reset()
        {
            //Reset the underlying layer objects.
            surFieldPoint.Reset();
            surSession.Reset();
            surTachymeterMeasures.Reset();
        }//SurveyTachymeterStation.Reset

        #endregion Persistence Operations

        #region Extended Methods

        public void DeleteCascade()
        {
            surSession.DeleteCascade (true);
        }//SurveyTachymeterStation.DeleteCascade

        #endregion Extended Methods

        #region Private Methods

        /// <summary>Meteo correct updates the data of the tachymeter measures using meteo relevant values. Therfore
        /// meteo correct does not check whether the measures have changed.</summary>
        private void MeasuresMeteoCorrect()
        {
            // The flag is cleared only when correction actually ran; if the instrument corrects on
            // its own or is null, it stays set.
            if (_meteoChanged)
            {
                if (Instrument != null && !Instrument.MeteoCorrected)
                {
                    TachymeterMeasures.Correct();
                    _meteoChanged = false;
                }
            }
        }//SurveyTachymeterStation.MeasuresMeteoCorrect

        #endregion Private Methods

        #region Static Methods

        /// <summary>Creates a new tachymeter station witch can be added to the collection.
        /// The sessionFID is preset.</summary>
        public static SurveyTachymeterStation Create(TBConnection connection, long fidCalcProject)
        {
            // create underlying objects
            SurveySession tachoSession = SurveySession.Create(connection, false, SurveySessionType.Tachymeter);

            SurveyFieldPoint fieldPoint = SurveyFieldPoint.Create(connection);
            // A new station defaults to a base point with new planimetry and altimetry.
            fieldPoint.Type = SurveyPointType.BasePoint; //Default is base point
            fieldPoint.PlaniType = PointCalcType.New; //Default is new point
            fieldPoint.AltiType = PointCalcType.New; //Default is new point
            tachoSession.FieldPoint = fieldPoint;

            tachoSession.ProjectFID = fidCalcProject;


            SurveyTachymeterStation tachoStation = new SurveyTachymeterStation(connection, tachoSession, fieldPoint);
            // Set by hand because the new session does not report the station as new on first
            // creation.
            tachoStation.State = State.New; //State is not tracked by underlying class 1st creation
            // Makes the stations list add this session to the project's sessions when the station
            // is inserted.
            tachoStation.SessionUnderlyingAdd = true;

            return tachoStation;
        }//SurveyTachymeterStation.Create

        #endregion Static Methods
    }//SurveyTachymeterStation
}//namespace
