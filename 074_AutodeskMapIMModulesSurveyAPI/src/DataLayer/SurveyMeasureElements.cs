using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// Represents the TB_SUR_MEASURE_ELEMENT table in the survey database 
    /// </summary>
    public class SurveyMeasureElements : RowWrapperListBase<SurveyMeasureElement, SurveyMeasureElement.DataColumnDefinition>
    {
        Autodesk.Map.IM.Data.TBConnection connection;
        long fidParent;

        public SurveyMeasureElements(Autodesk.Map.IM.Data.TBConnection connection, long fidParent)
        {
            this.connection = connection;
            // The field is assigned before this check. A closed connection also raises
            // ArgumentNullException, not only a null one.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);

            // Int64.MinValue loads every element in the table and turns off FID stamping on
            // insert.
            this.fidParent = fidParent;

            LoadList();
        }

        public SurveyMeasureElements(Autodesk.Map.IM.Data.TBConnection connection, SurveyMeasure parent)
        {
            this.connection = connection;
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);

            // With a null parent, fidParent keeps its default of 0, so only elements whose
            // FID_MEASURE is 0 are loaded, and added elements are stamped with 0.
            if (parent != null)
            {
                this.fidParent = parent.FID;
            }

            LoadList();
        }

        /// <summary>
        /// Makes rows in the TB_SUR_MEASURE_ELEMENT table active or inactive.
        /// </summary>
        public bool Active
        {
            get
            {
                // if one of the measure elements is active -> SurveyMeasure is active 
                foreach (SurveyMeasureElement measureElement in this)
                {
                    if (measureElement.Active)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                foreach (SurveyMeasureElement measureElement in this)
                {
                        // if there are no observations -> active flag may not be set
                        if (value == true && 
                            measureElement.ObservationMeas == Double.MinValue && measureElement.ObservationCalc == Double.MinValue)
                        {
                            if (measureElement.Active)
                                measureElement.Active = false;
                        }
                        else
                        {
                            measureElement.Active = value;
                        }
                }
            }
        }

        public void UpdateActive()
        {
            // Turns on every element that has an observation and turns off those that have none.
            this.Active = true;
        }

        void LoadList()
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses["TB_SUR_MEASURE_ELEMENT"];

                FeatureList featList;

                if (fidParent == Int64.MinValue)
                {
                    // No parent filter, so every row of the table is loaded.
                    featList = fc.GetFeatures();
                }
                else
                {
                    // fidParent is a long, so the filter string contains only digits and a minus
                    // sign.
                    featList = fc.GetFeatures(string.Format("FID_MEASURE = {0}", fidParent));
                }

                foreach (Feature feature in featList)
                {
                    SurveyMeasureElement lsobj = new SurveyMeasureElement(this.connection, feature);
                    Add(lsobj);
                }
            }
            catch (Exception ex)
            {
                // Errors that IsNoCritical reports are wrapped with the entity name. All other
                // errors are rethrown unchanged, with their original stack trace.
                if (SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw new LoadLayerObjectsException(ex, "SurveyMeasureElement");
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Called after an object was inserted into the list
        /// </summary>
        /// <param name="index">The index at which value was inserted</param>
        /// <param name="value">The object that was set</param>
        protected override void OnInsertComplete(int index, SurveyMeasureElement value)
        {
            // Every element added to a parent-bound list is moved to that parent, which keeps
            // FID_MEASURE consistent with the list it is in.
            if (fidParent != Int64.MinValue)
            {
                SurveyMeasureElement me = (SurveyMeasureElement)value;
                if (me.MeasureFID != fidParent)
                {
                    me.MeasureFID = fidParent;
                }
            }
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Called after an item in the list was set to another value
        /// </summary>
        /// <param name="index">The index at which the oldValue was replaced with the newValue</param>
        /// <param name="oldValue">The object which was replaced</param>
        /// <param name="newValue">The object that was set</param>
        protected override void OnSetComplete(int index, SurveyMeasureElement oldValue, SurveyMeasureElement newValue)
        {
            // Replacing an element enforces the same parent link as inserting one.
            if (fidParent != Int64.MinValue)
            {
                SurveyMeasureElement me = (SurveyMeasureElement)newValue;
                if (me.MeasureFID != fidParent)
                {
                    me.MeasureFID = fidParent;
                }
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

    }
}
