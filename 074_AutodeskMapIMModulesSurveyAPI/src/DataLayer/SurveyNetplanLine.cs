/*
 * Wraps one row of the TB_SUR_NETPLAN_LINE feature class and exposes its measurement-type, quality
 * and foreign-key columns as typed properties. It also owns two child lists selected by this
 * line's FID: segments from TB_SUR_NETPLAN_LINE_L and points from TB_SUR_NETPLAN_POINT. Getters
 * read through GetValue and turn the int.MinValue or long.MinValue unset marker into an enum
 * default. Internal setters write through SetValue and then call NotifyAndValidate with the
 * property name. The child lists are created on first access and then cached, and Changed and Save
 * look only at lists already loaded, so segment and point edits are saved together with the line.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// SDO Wrapper from the Line
    /// </summary>
    public class SurveyNetplanLine : LightDataRowWrapper<SurveyNetplanLine.DataColumnDefinition>
    {
        #region Fields

        /// <summary>
        /// Segment list for this line. It stays null until LineSegmentElements is first read, and
        /// Changed and Save skip it while it is null.
        /// </summary>
        private SurveyNetplanLineLs _surNetplanLineLs;
        /// <summary>
        /// Point list for this line. It stays null until LinePointElements is first read, and
        /// Changed and Save treat it the same way as the segment list.
        /// </summary>
        private SurveyNetplanPoints _surNetplanPoints;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds the wrapper for an existing row, found by its FID through the base class's
        /// GetFeature, and marks it Persistent.
        /// </summary>
        internal SurveyNetplanLine(TBConnection connection, long fidNetPlanLine)
            : base(connection)
        {
            Feature feature = GetFeature(fidNetPlanLine);
            CreateStructure(feature, State.Persistent);
        }

        /// <summary>
        /// Creates an instance of the given Feature
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="feature"></param>
        internal SurveyNetplanLine(TBConnection connection, Feature feature)
            : base(connection)
        {
            // Used by the list loaders and by Create. Create afterwards replaces the Persistent
            // state with New.
            CreateStructure(feature, State.Persistent);
        }

        #endregion Constructors

        #region Altroelemente
       
        /// <summary>
        /// Segments whose FID_PARENT equals this line's FID. The first read runs the database query
        /// inside the SurveyNetplanLineLs constructor. Later reads return the same cached list, so
        /// rows added elsewhere afterwards are not seen by this instance.
        /// </summary>
        public SurveyNetplanLineLs LineSegmentElements
        {
            get
            {
                if (_surNetplanLineLs == null)
                {
                    _surNetplanLineLs = new SurveyNetplanLineLs(Connection,FID);
                }

                return _surNetplanLineLs;
            }
        }

        /// <summary>
        /// Points whose FID_LINE equals this line's FID, loaded on the first read and cached in the
        /// same way as LineSegmentElements.
        /// </summary>
        public SurveyNetplanPoints LinePointElements
        {
            get
            {
                if (_surNetplanPoints == null)
                {
                    _surNetplanPoints = new SurveyNetplanPoints(Connection,FID);
                }

                return _surNetplanPoints;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Netplan Line  angle measurement method: 
        /// </summary>
        public SurveyNetplanMeasureType TypeHzMeasure
        {
            get
            {
                // int.MinValue marks an unset column. The getter reports it as NoMeasure instead
                // of casting it to an enum value.
                int nullCheck = (int)this.GetValue(DataColumnDefinition.TypeHzMeasure);
                if (nullCheck == int.MinValue)
                    return SurveyNetplanMeasureType.NoMeasure;
                return (SurveyNetplanMeasureType)nullCheck;
            }
            internal set
            {
                // NoMeasure is stored as the unset marker so that it round-trips. For example,
                // setting NoMeasure writes int.MinValue, and the next get maps that back to
                // NoMeasure.
                if (value == SurveyNetplanMeasureType.NoMeasure)
                {
                    this.SetValue(DataColumnDefinition.TypeHzMeasure, int.MinValue);
                }
                else
                {
                    this.SetValue(DataColumnDefinition.TypeHzMeasure, value);
                }
                // Runs after the write so that notification and validation see the new value. The
                // name passed is the property name, not the column name.
                NotifyAndValidate("TypeHzMeasure");
            }
        }

        /// <summary>
        /// Netplan Line Height measurement method
        /// </summary>
        public SurveyNetplanMeasureType TypeVMeasure
        {
            get
            {
                int nullCheck = (int)this.GetValue(DataColumnDefinition.TypeVMeasure);
                if (nullCheck == int.MinValue)
                    return SurveyNetplanMeasureType.NoMeasure;
                return (SurveyNetplanMeasureType)nullCheck;
            }
            internal set
            {
                if (value == SurveyNetplanMeasureType.NoMeasure)
                {
                    this.SetValue(DataColumnDefinition.TypeVMeasure, int.MinValue);
                }
                else
                {
                    this.SetValue(DataColumnDefinition.TypeVMeasure, value);
                }
                NotifyAndValidate("TypeVMeasure");
            }
        }

        /// <summary>
        /// Netplan Line Distance measurement method
        /// </summary>
        public SurveyNetplanMeasureType TypeDistanze
        {
            get
            {
                int nullCheck = (int)this.GetValue(DataColumnDefinition.TypeDistance);
                if (nullCheck == int.MinValue)
                    return SurveyNetplanMeasureType.NoMeasure;
                return (SurveyNetplanMeasureType)nullCheck;
            }
            internal set
            {

                if (value == SurveyNetplanMeasureType.NoMeasure)
                {
                    this.SetValue(DataColumnDefinition.TypeDistance, int.MinValue);
                }
                else
                {
                    this.SetValue(DataColumnDefinition.TypeDistance, value);
                }
                // The name passed matches the property TypeDistanze, while the column member is
                // TypeDistance.
                NotifyAndValidate("TypeDistanze");
            }
        }

        /// <summary>
        /// Netplan Line Height Diff. measurement method
        /// </summary>
        public SurveyNetplanMeasureType TypeHeightDif
        {
            get
            {
                int nullCheck = (int)this.GetValue(DataColumnDefinition.TypeHeightDif);
                if (nullCheck == int.MinValue)
                    return SurveyNetplanMeasureType.NoMeasure;
                return (SurveyNetplanMeasureType)nullCheck;
            }
            internal set
            {

                if (value == SurveyNetplanMeasureType.NoMeasure)
                {
                    this.SetValue(DataColumnDefinition.TypeHeightDif, int.MinValue);
                }
                else
                {
                    this.SetValue(DataColumnDefinition.TypeHeightDif, value);
                }
                NotifyAndValidate("TypeHeightDif");
            }
        }

        /// <summary>
        /// 	Type of points in key list
        /// </summary>
        public SurveyPointType TypePoint
        {
            get
            {
                // if its not set should be the default DetailPoint
                int nullCheck = (int)this.GetValue(DataColumnDefinition.TypePoint);
                // An unset TYPE_POINT reads as DetailPoint. The setter has no reverse mapping, so
                // the enum value it is given is written as is.
                if (nullCheck == int.MinValue)
                    return SurveyPointType.DetailPoint;
                return (SurveyPointType)nullCheck;
            }
            internal set
            {
                this.SetValue(DataColumnDefinition.TypePoint, value);
                NotifyAndValidate("TypePoint");
            }
        }

        /// <summary>
        /// Session measurement method: Hz and V combination
        /// </summary>
        public SurveySessionType TypeSession
        {
            get
            {
                // TYPE_SESSION uses LongSurveyDBConverter, so its value is cast to long and the
                // unset marker is long.MinValue. An unset session type reads as ControlDistance.
                long nullCheck = (long)this.GetValue(DataColumnDefinition.TypeSession);
                if (nullCheck == long.MinValue)
                    return SurveySessionType.ControlDistance;
                return (SurveySessionType)nullCheck;
            }
            internal set
            {
                this.SetValue(DataColumnDefinition.TypeSession, value);
                NotifyAndValidate("TypeSession");
            }
        }
        /// <summary>
        /// Netplan Line Distance Measurement method
        /// </summary>
        public SurveyNetplanMeasureType TypeControlDistance
        {
            get
            {
                int nullCheck = (int)this.GetValue(DataColumnDefinition.TypeControlDistance);
                if (nullCheck == int.MinValue)
                    return SurveyNetplanMeasureType.NoMeasure;
                return (SurveyNetplanMeasureType)nullCheck;
            }
            internal set
            {
                this.SetValue(DataColumnDefinition.TypeControlDistance, value);
                NotifyAndValidate("TypeControlDistance");
            }
        }

        /// <summary>
        /// 	State of distance test in control session criterions
        /// </summary>
        public SurveyControlDistanceResultType ControlDistanceResultType
        {
            get
            {
                // An unset result reads as None.
                int nullCheck = (int)this.GetValue(DataColumnDefinition.ControlDistanceResult);
                if (nullCheck == int.MinValue)
                    return SurveyControlDistanceResultType.None;
                return (SurveyControlDistanceResultType)nullCheck;
            }
            internal set
            {
                this.SetValue(DataColumnDefinition.ControlDistanceResult, value);
                NotifyAndValidate("ControlDistanceResultType");
            }
        }

        /// <summary>
        /// 	Internal standard deviation of directions
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.WiMax)]
        public double WiMax
        {
            // The double, int and long columns below return GetValue's result directly, with no
            // unset check. The TableColumnValidationRule attribute ties each property to its
            // column.
            get { return (double)this.GetValue(DataColumnDefinition.WiMax); }
            internal set
            {
                this.SetValue(DataColumnDefinition.WiMax, value);
                NotifyAndValidate("WiMax");
            }
        }

        /// <summary>
        /// 	Internal height differences standard deviation
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.ZiMin)]
        public double ZiMin
        {
            get { return (double)this.GetValue(DataColumnDefinition.ZiMin); }
            internal set
            {
                this.SetValue(DataColumnDefinition.ZiMin, value);
                NotifyAndValidate("ZiMin");
            }
        }


        /// <summary>
        /// 	Number of coordinate sessions
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.CoordSessionCount)]
        public int CoordSessionCount
        {
            get { return (int)this.GetValue(DataColumnDefinition.CoordSessionCount); }
            internal set
            {
                this.SetValue(DataColumnDefinition.CoordSessionCount, value);
                NotifyAndValidate("CoordSessionCount");
            }
        }

        /// <summary>
        /// 	Length of the shift
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.ShiftLength)]
        public double ShiftLength
        {
            get { return (double)this.GetValue(DataColumnDefinition.ShiftLength); }
            internal set
            {
                this.SetValue(DataColumnDefinition.ShiftLength, value);
                NotifyAndValidate("ShiftLength");
            }
        }

        /// <summary>
        /// FID of stand field point
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FidStandFieldPoint)]
        public long StandFieldPointFID
        {
            // Holds only the raw FID of the stand field point; this class builds no wrapper object
            // for it.
            get { return (long)this.GetValue(DataColumnDefinition.FidStandFieldPoint); }
            internal set
            {
                this.SetValue(DataColumnDefinition.FidStandFieldPoint, value);
                NotifyAndValidate("StandFieldPointFID");
            }
        }


        /// <summary>
        /// FID of target field point
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FidTargetFieldPoint)]
        public long TargetFieldPointFID
        {
            get { return (long)this.GetValue(DataColumnDefinition.FidTargetFieldPoint); }
            internal set
            {
                this.SetValue(DataColumnDefinition.FidTargetFieldPoint, value);
                NotifyAndValidate("TargetFieldPointFID");
            }
        }


        /// <summary>
        /// FID of calculation project
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FidCalcProject)]
        [RequiredLongValidationRule(InitialValue = long.MinValue, ErrorMessageKey = "ValidationMsgCalculationProjectFIDIsRequired")]
        public long CalcProjectFID
        {
            get { return (long)this.GetValue(DataColumnDefinition.FidCalcProject); }
            internal set
            {
                // long.MinValue is the unset marker and is also the InitialValue of the
                // required-value rule above. The setter refuses it, so the project link cannot be
                // cleared through this setter.
                if (value == long.MinValue)
                    throw new UnexpectedException("Netplan line doesn't allows no calculation project.");
                this.SetValue(DataColumnDefinition.FidCalcProject, value);
                NotifyAndValidate("CalcProjectFID");
            }
        }
		
        /// <summary>
        /// Returns the FeatureFID
        /// </summary>
        public long FID
        {
            // The child lists are filtered by this value.
            get { return FeatureFID; }
        }

        /// <summary>
        /// Collects the features of all segments, followed by all points, into one array. Reading
        /// it loads both child lists if they are not loaded yet. For example, 3 segments and 2
        /// points give a 5-element array, with segments at indices 0–2 and points at 3–4.
        /// </summary>
        public Feature[] Features 
        { 
            get 
            {
                // Sized from both counts so that the two loops fill it exactly. The index i
                // carries over from the first loop into the second.
                Feature[] fs = new Feature[LineSegmentElements.Count + LinePointElements.Count];

                int i = 0;
                foreach (Feature f in LineSegmentElements.Features)
                {
                    fs[i] = f;
                    i++;
                }
                foreach (Feature f in LinePointElements.Features)
                {
                    fs[i] = f;
                    i++;
                }
                return fs;
            }
        }
        #endregion //PUBLIC PROPERTIES

        #region Public Members

        /// <summary>
        /// Test if the fature must be saved
        /// </summary>
        public override bool Changed
        {
            get {
                // The line counts as changed when its own row changed or any loaded child list
                // reports Modified. A list that was never loaded cannot hold edits made through
                // this wrapper, so it is ignored.
                if (base.Changed ||
                    (_surNetplanLineLs != null && _surNetplanLineLs.Modified) ||
                    (_surNetplanPoints != null && _surNetplanPoints.Modified))
                {
                    return true;
                }
                return false; 
            }
        }


        public override void Save()
        {
            // The line row is saved first, then each loaded child list. The child lists are saved
            // only when the line is not marked Deleted.
            base.Save();
            if(_surNetplanLineLs !=null && !Deleted)
                _surNetplanLineLs.Save();
            if (_surNetplanPoints != null && !Deleted)
                _surNetplanPoints.Save();
        }

        #endregion Public Methods

        #region Constructing methods

        /// <summary>
        /// Creates a new netplan line
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static SurveyNetplanLine Create(TBConnection connection)
        {
            // CreateFeature makes a new feature, and the constructor marks the wrapper Persistent.
            // SetInitialState then switches it to New.
            Feature f = CreateFeature(connection);
            SurveyNetplanLine line = new SurveyNetplanLine(connection, f);
            line.SetInitialState(State.New);
            return line;
        }
        #endregion Constructing methods

         #region DataColumnDefinition
  
        /// <summary>
        /// Maps each enum member to a TB_SUR_NETPLAN_LINE column and the converter type used for
        /// it. The casts in the getters follow these converters: int for the Int converter, long
        /// for the Long converter and double for the Double converter.
        /// </summary>
        [DataTable("TB_SUR_NETPLAN_LINE", true, true)]
        public enum DataColumnDefinition
        {
            [DataColumn("TYPE_HZ_MEASURE", typeof(IntSurveyDBConverter))]
            TypeHzMeasure,
            [DataColumn("TYPE_V_MEASURE", typeof(IntSurveyDBConverter))]
            TypeVMeasure,
            [DataColumn("TYPE_DISTANCE", typeof(IntSurveyDBConverter))]
            TypeDistance,
            [DataColumn("TYPE_HEIGHTDIF", typeof(IntSurveyDBConverter))]
            TypeHeightDif,
            [DataColumn("TYPE_POINT", typeof(IntSurveyDBConverter))]
            TypePoint,
            [DataColumn("TYPE_SESSION", typeof(LongSurveyDBConverter))]
            TypeSession,
            [DataColumn("TYPE_CONTROLDISTANCE", typeof(IntSurveyDBConverter))]
            TypeControlDistance,
            [DataColumn("CONTROLDISTANCE_RESULT", typeof(IntSurveyDBConverter))]
            ControlDistanceResult,
            [DataColumn("WI_MAX", typeof(DoubleIncInfSurveyDBConverter))]
            WiMax,
            [DataColumn("ZI_MIN", typeof(DoubleIncInfSurveyDBConverter))]
            ZiMin,
            [DataColumn("COORD_SESSION_COUNT", typeof(IntSurveyDBConverter))]
            CoordSessionCount,
            [DataColumn("SHIFTLENGTH", typeof(DoubleIncInfSurveyDBConverter))]
            ShiftLength,
            [DataColumn("FID_STAND_FIELD_POINT", typeof(LongSurveyDBConverter))]
            FidStandFieldPoint,
            [DataColumn("FID_TARGET_FIELD_POINT", typeof(LongSurveyDBConverter))]
            FidTargetFieldPoint,
            [DataColumn("FID_CALCPROJECT", typeof(LongSurveyDBConverter))]
            FidCalcProject,
        }
		#endregion
    }
}
