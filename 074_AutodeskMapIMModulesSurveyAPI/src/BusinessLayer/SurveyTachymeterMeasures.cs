using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Exception = System.Exception;
    /// <summary>Stores the tachymeter measures of a session.</summary>
    public class SurveyTachymeterMeasures : StateLayerListBase<SurveyTachymeterMeasure>
    {
        #region Fields

        /// <summary>For loading the measures from the database.</summary>
        private TBConnection connection;
        /// <summary>Underlying session.</summary>
        private SurveySession surSession;

        #endregion Fields


        /// <summary>Initialize the SurveyTachymeterMeasures object.</summary>
        /// <param name="connection">For loading the measures from the database.</param>
        /// <param name="session">Underlying session.</param>
        /// <exception cref="ArgumentNullException">if the connection is null or the user is not
        /// logged in.<br />If the session is null.</exception>
        public SurveyTachymeterMeasures(TBConnection connection, SurveySession session)
        {
            // The null check follows the assignment, so a failed check leaves the field set but
            // the object is never returned.
            this.connection = connection;
            if (this.connection == null)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            if (session == null)
                throw new ArgumentNullException("session");
            surSession = session;

            // Loading runs in the constructor, so the list mirrors the session's measures as soon
            // as it exists.
            LoadTachymeterMeasureElements();
        }


        #region Properties

        /// <summary>
        /// Read straight from the session on each access, so a change of instrument on the session
        /// shows here without reloading.
        /// </summary>
        public SurveyInstrument Instrument
        {
            get { return surSession.Instrument; }
        }

        /// <summary>New measures can always be added.</summary>
        public override bool AllowNew
        {
            get { return true; }
        }

        #endregion Properties

        #region Batches

        /// <summary>
        /// Applies the meteo correction to every measure in list order; the station calls this only
        /// when meteo values changed and the instrument has not corrected them itself.
        /// </summary>
        public void Correct()
        {
            //foreach of all measure, meteo correct it
            foreach (SurveyTachymeterMeasure measure in this)
            {
                measure.Correct();
            }
        }//SurveyTachymeterMeasures.Correct

        /// <summary>Set the detail points inactive.</summary>
        public void SetDetailPointInactive()
        {
            for (int i = 0; i < Count; i++)
            {
                SurveyTachymeterMeasure measure = this[i];
                if (measure.PointType == SurveyPointType.DetailPoint)
                {
                    measure.Active = false;
                    //if state was set from New to NewModified it should be fired
                    //because the user is using a grid-control to display measurements
                    if (measure.Changed)
                    {
                        // Raised by hand because setting Active does not by itself notify a bound
                        // grid; the index i lets the grid refresh just that row.
                        OnListChanged( new ListChangedEventArgs( ListChangedType.ItemChanged, i ) );
                    }
                }
            }
        }//SurveyTachymeterMeasures.SetDetailPointInactive

        /// <summary>Set the detail points active.</summary>
        public void SetDetailPointActive()
        {
            // Mirrors SetDetailPointInactive; only detail points are touched, base points keep
            // their Active flag.
            for (int i = 0; i < Count; i++)
            {
                SurveyTachymeterMeasure measure = this[i];
                if (measure.PointType == SurveyPointType.DetailPoint)
                {
                    measure.Active = true;
                    //if state was set from New to NewModified it should be fired
                    //because the user is using a grid-control to display measurements
                    if (measure.Changed)
                    {
                        OnListChanged( new ListChangedEventArgs( ListChangedType.ItemChanged, i ) );
                    }
                }
            }
        }//SurveyTachymeterMeasures.SetDetailPointActive

        #endregion Batches

        #region Private Methods

        /// <summary>Fills the list with the measures of the underlying session.</summary>
        private void LoadTachymeterMeasureElements()
        {
            try
            {
                // Clear first so a repeated load cannot duplicate measures already in the list.
                Clear();
                foreach (SurveyMeasure surMeasure in surSession.Measures)
                {
                    // Each session measure is wrapped, and Add triggers OnInsertComplete; loaded
                    // measures do not ask for an underlying add, so the session list is not grown
                    // again.
                    SurveyTachymeterMeasure measure = new SurveyTachymeterMeasure(connection, surMeasure);
                    Add(measure);
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate unchanged; only non-critical ones are wrapped as a
                // load failure for this layer.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;
                throw new LoadLayerObjectsException(ex, "SurveyTachymeterMeasure");
            }
        }//SurveyTachymeterMeasures.LoadTachymeterMeasureElements

        #endregion Private Methods

        #region Protected Methods

        /// <summary>If a new object is added, this method will be called and request the object to be
        /// initialized. The AddNew method calls this method.</summary>
        /// <returns>the new initialized object.</returns>
        protected override SurveyTachymeterMeasure AddNew()
        {
            // Ensure that instrument and operator fids are valid.
            // This is necessary to initialize the measures !
            if (surSession.InstrumentFID == long.MinValue || surSession.OperatorFID == long.MinValue)
            {
                // Checked before creating the measure because a new measure is initialized from
                // the session's instrument and operator; long.MinValue marks an unset FID.
                throw new UnexpectedException( Resources.ExceptionMsgInstrumentAndOperatorMustBeSet );
            }

            // Create does not add to the list; Add below does, and IsAddNew afterwards links the
            // measure back to this list.
            SurveyTachymeterMeasure newMeasure = SurveyTachymeterMeasure.Create( connection, surSession );
            Add(newMeasure);
            newMeasure.IsAddNew(this);

            return newMeasure;
        }//SurveyTachymeterMeasures.AddNew

        /// <summary>
        /// Keeps the session's measure collection in step with this list: removing a wrapper also
        /// removes its underlying measure.
        /// </summary>
        protected override void OnRemoveComplete(int index, SurveyTachymeterMeasure value)
        {
            base.OnRemoveComplete(index, value);

            surSession.Measures.Remove(value.Measure);
        }

        /// <summary>
        /// Only a newly created measure carries MeasureUnderlyingAdd; the flag is cleared after the
        /// first insert so re-inserting the same object does not add its measure to the session
        /// twice.
        /// </summary>
        protected override void OnInsertComplete(int index, SurveyTachymeterMeasure value)
        {
            base.OnInsertComplete(index, value);

            // Check for underlying add
            if ( value.MeasureUnderlyingAdd )
            {
                surSession.Measures.Add( value.Measure );
                value.MeasureUnderlyingAdd = false;
            }
        }

        #endregion Protected Methods
    }//SurveyTachymeterMeasures
}//namespace
