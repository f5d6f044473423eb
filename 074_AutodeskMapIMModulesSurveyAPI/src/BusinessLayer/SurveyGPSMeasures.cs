using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// A collection of <see cref="SurveyGPSMeasure"/> s.
    /// </summary>
    public class SurveyGPSMeasures : StateLayerListBase<SurveyGPSMeasure>
    {
        private readonly TBConnection connection = null;

        // The SurveySession to which this measure collections belongs.
        private readonly SurveySession surSession;

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyGPSMeasures"/> class.
        /// </summary>
        /// <param name="connection"> The <see cref="TBConnection"/> to capset database access. </param>
        /// <param name="session"> The <see cref="SurveySession"/>. </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="session"/> is null.
        /// </exception>
        public SurveyGPSMeasures(TBConnection connection, SurveySession session)
        {
            this.connection = connection;

            // The connection is stored before it is checked, but the constructor throws on a null
            // or closed connection anyway.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (session == null)
            {
                throw new System.ArgumentNullException("session");
            }
            surSession = session;
            loadGPSMeasureElements();
        }

        public SurveyInstrument Instrument
        {
            get { return surSession.Instrument; }
        }

        /// <summary>
        /// Set all detail point to in active in the collection
        /// </summary>
        public void SetDetailPointInactive()
        {
            for (int i = 0; i < Count; i++)
            {
                SurveyGPSMeasure m = this[i];
                if (m.PointType == SurveyPointType.DetailPoint)
                {
                    m.Active = false;
                    // ItemChanged is raised only for items that now report a change, for bound
                    // views.
                    if (m.Changed)
                    {
                        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
                    }
                }
            }
        }

        /// <summary>
        /// Set all detail point to active in the collection
        /// </summary>
        public void SetDetailPointActive()
        {
            for (int i = 0; i < Count; i++)
            {
                SurveyGPSMeasure m = this[i];
                if (m.PointType == SurveyPointType.DetailPoint)
                {
                    m.Active = true;
                    if (m.Changed)
                    {
                        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
                    }
                }
            }
        }

        /// <summary>
        /// Loads (and caches) this collection's covering <see cref="SurveyGPSMeasure"/>s from the database.
        /// </summary>
        private void loadGPSMeasureElements()
        {
            try
            {
                // The list is cleared first, so on failure it is left empty or partly loaded
                // instead of holding stale items.
                Clear();
                foreach (SurveyMeasure dbMeasure in surSession.Measures)
                {
                    // Loaded measures leave MeasureUnderlyingAdd false, so adding them here does
                    // not add them to the session again.
                    SurveyGPSMeasure gpsMeasure = new SurveyGPSMeasure(connection, dbMeasure);
                    Add(gpsMeasure);
                }
            }
            catch (System.Exception e)
            {
                // Critical exceptions pass through unchanged; others are wrapped in
                // LoadLayerObjectsException.
                if (!SurveyExceptionUtil.IsNoCritical(e))
                {
                    throw;
                }
                throw new LoadLayerObjectsException(e, "SurveyGPSMeasure");
            }
        }

        /// <summary>
        /// Gets whether the list allows adding new items or not. 
        /// </summary>
        public override bool AllowNew
        {
            get { return true; }
        }

        /// <summary>
        /// Adds a new <see cref="SurveyGPSMeasure"/> to the /// current end of the collection.
        /// </summary>
        /// <returns> The new <see cref="SurveyGPSMeasure"/>. </returns>
        protected override SurveyGPSMeasure AddNew()
        {
            // This checks the same condition as Create but throws a different exception type to
            // binding callers.
            if (surSession.InstrumentFID == Int64.MinValue || surSession.OperatorFID == Int64.MinValue)
            {
                throw new UnexpectedException(Resources.ExceptionMsgInstrumentAndOperatorMustBeSet);
            }
            SurveyGPSMeasure newGpsMeasure = SurveyGPSMeasure.Create(connection, surSession);
            Add(newGpsMeasure);
            // Must follow Add: insertion adds the measure to the session, then the item is marked
            // as pending until EndEdit or CancelEdit.
            newGpsMeasure.IsAddNew(this);
            return newGpsMeasure;
        }

        /// <summary>
        /// Removes the given <see cref="SurveyGPSMeasure"/> from the 
        /// collection and deletes it from the data source.
        /// </summary>
        /// <param name="index">The index of item being removed.</param>
        /// <param name="value">The item being removed.</param>
        protected override void OnRemoveComplete(int index, SurveyGPSMeasure value)
        {
            base.OnRemoveComplete(index, value);
            // Removing from the list also removes the measure from the session, including when an
            // AddNew is cancelled.
            surSession.Measures.Remove(value.Measure);
        }

        /// <summary>
        /// Inserts the given <see cref="SurveyGPSMeasure"/> into the collection and adds
        /// it to the data source.
        /// </summary>
        /// <param name="index">The index of item being inserted.</param>
        /// <param name="value">The item being inserted.</param>
        protected override void OnInsertComplete(int index, SurveyGPSMeasure value)
        {
            base.OnInsertComplete(index, value);
            if (value.MeasureUnderlyingAdd)
            {
                // The flag is cleared after the first add, so the measure is added to the session
                // only once even if the item is inserted again.
                surSession.Measures.Add((value.Measure));
                value.MeasureUnderlyingAdd = false;
            }
        }
    }
}
