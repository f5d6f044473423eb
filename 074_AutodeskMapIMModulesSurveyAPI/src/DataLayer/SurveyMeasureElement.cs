using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// SurveyMeasureElement represents the table TB_SUR_MEASURE_ELEMENT in the survey database
    /// </summary>
    [DebuggerDisplay("{typeof(SurveyMeasureElement).FullName}, FID: {FID}, Type: {Type}")]
    public class SurveyMeasureElement : LightDataRowWrapper<SurveyMeasureElement.DataColumnDefinition>, ICloneable
    {
        /// <summary>
        /// Columns of the observation element table: one row per distance or angle observation of a
        /// measure, holding its adjustment results and its control-distance test result.
        /// </summary>
        [DataTable("TB_SUR_MEASURE_ELEMENT", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// The type of the measurement like distance or normal(from 2 FC) angle
            /// </summary>
            [DataColumn("ID_TYPE", typeof(LongSurveyDBConverter))]
            IdType,

            /// <summary>
            /// The observed value of the measure element
            /// The measured distance or angle value.
            /// 9,7654321230000 for angle 1 but LINE_DISTANCE field for example don’t use
            /// </summary>
            [DataColumn("OBSERVATION_MEAS", typeof(DoubleSurveyDBConverter))]
            ObservationMeas,

            /// <summary>
            /// The calculated observation in case this observation was
            /// corrected by the least square adjustment
            /// </summary>
            [DataColumn("OBSERVATION_CALC", typeof(DoubleSurveyDBConverter))]
            ObservationCalc,

            /// <summary>
            /// The std of the measure element
            /// STD for angle in rad doesn’t use "LINE_DIST_STDEV" in old table
            /// </summary>
            [DataColumn("STD_OBSERVATION", typeof(DoubleSurveyDBConverter))]
            StdObservation,

            /// <summary>
            /// A boolean flag indicating whether or not the measurement is switched on or off
            /// </summary>
            [DataColumn("ACTIVE", typeof(BoolSurveyDBConverter))]
            Active,

            /// <summary>
            /// V is the correction of the observation, if this observation was
            /// adjusted by the least square adjustment
            /// </summary>
            [DataColumn("VI", typeof(DoubleIncInfSurveyDBConverter))]
            VI,

            /// <summary>
            /// Result columns of the least-squares adjustment. They use a converter that also
            /// accepts infinite values.
            /// </summary>
            [DataColumn("ZI", typeof(DoubleIncInfSurveyDBConverter))]
            ZI,

            [DataColumn("NABLA", typeof(DoubleIncInfSurveyDBConverter))]
            Nabla,

            [DataColumn("GI", typeof(DoubleIncInfSurveyDBConverter))]
            GI,

            [DataColumn("WI", typeof(DoubleIncInfSurveyDBConverter))]
            WI,

            /// <summary>
            /// Result of CD test:
            /// </summary>
            [DataColumn("ID_CD_TYPE", typeof(IntSurveyDBConverter))]
            IdControlDistanceResultType,

            /// <summary>
            /// The FID of the measure(ment) to which the measure element belongs
            /// </summary>
            [DataColumn("FID_MEASURE", typeof(LongSurveyDBConverter))]
            FidMeasure
        }

        /// <summary>
        /// Cached parent object. It is set only through ParentMeasure and is never loaded from
        /// MeasureFID.
        /// </summary>
        SurveyMeasure _surParentMeasure;

        public SurveyMeasureElement(Autodesk.Map.IM.Data.TBConnection connection, long fidMeasureElement)
            : base(connection)
        {
            // Loads the existing row with this FID and wraps it as persistent.
            Feature f = this.GetFeature(fidMeasureElement);
            CreateStructure(f, Util.State.Persistent);
        }

        /// <summary>
        /// Creates a new SurveyMeasureElement object and initializes it with the specified connection and feature
        /// </summary>
        /// <param name="connection">an opened valid survey connection to a database
        /// other than the one of the specified feature</param>
        /// <param name="feature">a feature that belongs to the TB_SUR_MEASURE_ELEMENT table of
        /// a database or a workspace at the end of a different connection</param>
        public SurveyMeasureElement(Autodesk.Map.IM.Data.TBConnection connection, Feature feature)
            : base(connection)
        {
            CreateStructure(feature, Util.State.Persistent);
        }

        /// <summary>
        /// Copies the row into a new feature marked New. MeasureFID still points at the source
        /// measure until the caller reassigns it.
        /// </summary>
        private SurveyMeasureElement Create(SurveyMeasureElement surMeasureElement)
        {
            SurveyMeasureElement newSurMeasureElement = new SurveyMeasureElement(surMeasureElement.Connection, surMeasureElement.CloneFeature());

            newSurMeasureElement.SetInitialState(State.New);

            return newSurMeasureElement;
        }

        /// <summary>
        /// Clear Result data
        /// </summary>
        public void ClearResults()
        {
            // Double.MinValue is the "no value" marker, so this clears the adjustment results
            // while leaving the observations and the standard deviation untouched.
            GI = Double.MinValue;
            Nabla = Double.MinValue;
            VI = Double.MinValue;
            WI = Double.MinValue;
            ZI = Double.MinValue;
            // None is stored as Int32.MinValue by the setter, so the column reads back as empty.
            ControlDistanceResultType = SurveyControlDistanceResultType.None;
        }

        /// <summary>
        /// Type of the measurement
        /// </summary>
        public long TypeID
        {
            get { return (long)GetValue(DataColumnDefinition.IdType); }
            set
            {
                if (TypeID != value)
                {
                    SetValue(DataColumnDefinition.IdType, value);

                    NotifyAndValidate("TypeID");
                }
            }
        }

        /// <summary>
        /// Type of the measurement
        /// </summary>
        public SurveyMeasureElementType Type
        {
            // A plain cast: an ID with no matching enum member still comes back as a numeric
            // value.
            get { return (SurveyMeasureElementType)TypeID; }
            set { TypeID = (long)value; }
        }

        /// <summary>
        /// Measurement that belongs to this measure element
        /// </summary>
        public long MeasureFID
        {
            get { return (long)GetValue(DataColumnDefinition.FidMeasure); }
            set
            {
                if (MeasureFID != value)
                {
                    SetValue(DataColumnDefinition.FidMeasure, value);

                    NotifyAndValidate("MeasureFID");
                }
            }
        }

        /// <summary>
        /// Measurement that belongs to this measure element
        /// </summary>
        public SurveyMeasure ParentMeasure
        {
            get { return _surParentMeasure; }
            set
            {
                _surParentMeasure = value;

                // Assigning null clears only the cached object and leaves MeasureFID as it is.
                if (value != null && MeasureFID != value.FID) MeasureFID = value.FID;
            }
        }

        /// <summary>
        /// The distance(meter, feet) or angle value(rad) of the measure element
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.ObservationMeas)]
        public double ObservationMeas
        {
            get { return (double)GetValue(DataColumnDefinition.ObservationMeas); }
            set
            {
                if (ObservationMeas != value)
                {
                    SetValue(DataColumnDefinition.ObservationMeas, value);

                    NotifyAndValidate("ObservationMeas");
                }
            }
        }

        /// <summary>
        /// The calculated value of the measure element
        /// The measured distance or angle value adjusted by LSA
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.ObservationCalc)]
        public double ObservationCalc
        {
            get { return (double)GetValue(DataColumnDefinition.ObservationCalc); }
            set
            {
                if (ObservationCalc != value)
                {
                    SetValue(DataColumnDefinition.ObservationCalc, value);

                    NotifyAndValidate("ObservationCalc");
                }
            }
        }

        /// <summary>
        /// The adjusted or in case no adjustment is present the normal observation
        /// </summary>
        public double Observation
        {
            get
            {
                // Uses the adjusted value when one exists, otherwise the raw observation. If both
                // are empty the result is Double.MinValue.
                return this.ObservationCalc != Double.MinValue ? this.ObservationCalc : this.ObservationMeas;
            }
        }

        /// <summary>
        /// The standard deviation of the measure element
        /// The standard deviation of the distance or angle value 
        /// (in case of angle and distance values of the same beam are stored seperately)
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.StdObservation)]
        public double StdObservation
        {
            get { return (double)GetValue(DataColumnDefinition.StdObservation); }
            set
            {
                if (StdObservation != value)
                {
                    SetValue(DataColumnDefinition.StdObservation, value);

                    NotifyAndValidate("StdObservation");
                }
            }
        }

        /// <summary>
        /// Exclude this measurement from network computation
        /// </summary>
        public bool Active
        {
            get { return (bool)GetValue(DataColumnDefinition.Active); }
            set
            {
                if (Active != value)
                {
                    SetValue(DataColumnDefinition.Active, value);

                    NotifyAndValidate("Active");
                }
            }
        }

        /// <summary>
        /// Part of least square adjustment v = ax + z
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.VI)]
        public double VI
        {
            get { return (double)GetValue(DataColumnDefinition.VI); }
            // These setters are internal, so adjustment results can only be written from inside
            // this assembly.
            internal set
            {
                if (VI != value)
                {
                    SetValue(DataColumnDefinition.VI, value);

                    NotifyAndValidate("VI");
                }
            }
        }

        /// <summary>
        /// Part of least square adjustment v = ax + z
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.ZI)]
        public double ZI
        {
            get { return (double)GetValue(DataColumnDefinition.ZI); }
            internal set
            {
                if (ZI != value)
                {
                    SetValue(DataColumnDefinition.ZI, value);

                    NotifyAndValidate("ZI");
                }
            }
        }

        /// <summary>
        /// Part of least square adjustment
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.Nabla)]
        public double Nabla
        {
            get { return (double)GetValue(DataColumnDefinition.Nabla); }
            internal set
            {
                if (Nabla != value)
                {
                    SetValue(DataColumnDefinition.Nabla, value);

                    NotifyAndValidate("Nabla");
                }
            }
        }


        /// <summary>
        /// Part of least square adjustment
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.GI)]
        public double GI
        {
            get { return (double)GetValue(DataColumnDefinition.GI); }
            internal set
            {
                if (GI != value)
                {
                    SetValue(DataColumnDefinition.GI, value);

                    NotifyAndValidate("GI");
                }
            }
        }

        /// <summary>
        /// Part of least square adjustment
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.WI)]
        public double WI
        {
            get { return (double)GetValue(DataColumnDefinition.WI); }
            internal set
            {
                if (WI != value)
                {
                    SetValue(DataColumnDefinition.WI, value);

                    NotifyAndValidate("WI");
                }
            }
        }

        /// <summary>
        /// Control distance test results
        /// </summary>
        public SurveyControlDistanceResultType ControlDistanceResultType
        {
            get
            {
                int controlDistanceResultType = (int)GetValue(DataColumnDefinition.IdControlDistanceResultType);

                // Int32.MinValue is the "no result" marker and is mapped to None.
                if (controlDistanceResultType != Int32.MinValue)
                {
                    return (SurveyControlDistanceResultType)controlDistanceResultType;
                }
                else
                {
                    return SurveyControlDistanceResultType.None;
                }
            }
            internal set
            {
                if (value != ControlDistanceResultType)
                {
                    // A value of 0 is stored as Int32.MinValue, so None and an empty column both
                    // read back as None.
                    SetValue(DataColumnDefinition.IdControlDistanceResultType, (int)value == 0 ? (int)Int32.MinValue : (int)value);

                    NotifyAndValidate("ControlDistanceResultType");
                }
            }
        }

        public long FID
        {
            get
            {
                return this.FeatureFID; 
            }
        }

        #region Creation

        /// <summary>
        /// Creates a new row in the New state. It has no parent FID until the element is added to a
        /// measure's list or given a ParentMeasure.
        /// </summary>
        internal static SurveyMeasureElement Create(Autodesk.Map.IM.Data.TBConnection connection)
        {
            Feature f = CreateFeature(connection);

            SurveyMeasureElement measureElement = new SurveyMeasureElement(connection, f);

            measureElement.SetInitialState(State.New);

            return measureElement;
        }

        internal static SurveyMeasureElement Create(Autodesk.Map.IM.Data.TBConnection connection, SurveyMeasure parentMeasure)
        {
            SurveyMeasureElement measureElement = Create(connection);

            measureElement.ParentMeasure = parentMeasure;

            // State.New is set again because setting ParentMeasure has written MeasureFID.
            measureElement.SetInitialState(State.New);

            return measureElement;
        }

        internal static SurveyMeasureElement Create(Autodesk.Map.IM.Data.TBConnection connection, SurveyMeasureElementType measureElementType)
        {
            SurveyMeasureElement measureElement = Create(connection);

            measureElement.Type = measureElementType;

            // State.New is set again after the Type setter has written the column.
            measureElement.SetInitialState(State.New);

            return measureElement;
        }

        #endregion

        public object Clone()
        {
            return Create(this);
        }
    }
}
