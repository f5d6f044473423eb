using System;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Implements all methods and properties for SurveyMeasure
    /// </summary>
    [DebuggerDisplay("{typeof(SurveyMeasure).FullName}, FID: {FID}, Type: {Type}")]
    public class SurveyMeasure : LightDataRowWrapper<SurveyMeasure.DataColumnDefinition>, ICloneable
    {
        /// <summary>
        /// Specifies the columns of the Survey measurement table. Measurements are surveying observations
        /// such as distance and angle measurements or faults of a station or prism.
        /// </summary>
        [DataTable("TB_SUR_MEASURE", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// The type of the survey measurement
            /// Instrument Station, Instrument Height or … 
            /// </summary>
            [DataColumn("ID_TYPE", typeof(LongSurveyDBConverter))]
            IdType,

            /// <summary>
            /// The subtype of the survey measurement
            /// </summary>
            [DataColumn("ID_SUB_TYPE", typeof(LongSurveyDBConverter))]
            IdSubType,

            /// <summary>
            /// A boolean flag indicating whether or not 
            /// the line to the previous measurement should be connected
            /// </summary>
            [DataColumn("LINE2PREVIOUS", typeof(BoolSurveyDBConverter))]
            Line2Previous,

            /// <summary>
            /// The prism's centering error
            /// </summary>
            [DataColumn("CENTERING_ERROR", typeof(DoubleSurveyDBConverter))]
            CenteringError,

            /// <summary>
            /// The station's target height
            /// </summary>
            [DataColumn("TARGET_HEIGHT", typeof(DoubleSurveyDBConverter))]
            TargetHeight,

            /// <summary>
            /// The station's offset from its point
            /// </summary>
            [DataColumn("CROSS_OFFSET", typeof(DoubleSurveyDBConverter))]
            CrossOffset,

            /// <summary>
            /// The station's offset from its point
            /// </summary>
            [DataColumn("LENGTH_OFFSET", typeof(DoubleSurveyDBConverter))]
            LengthOffset,

            /// <summary>
            /// The ordering of this station setup
            /// </summary>
            [DataColumn("ORDERING", typeof(LongSurveyDBConverter))]
            Ordering,

            /// <summary>
            /// The FID of the session to which the measure(ment) belongs
            /// </summary>
            [DataColumn("FID_SESSION", typeof(LongSurveyDBConverter))]
            FidSession,

            /// <summary>
            /// The FID of the field point of the measure(ment)
            /// </summary>
            [DataColumn("FID_FIELD_POINT", typeof(LongSurveyDBConverter))]
            FidFieldPoint,

            /// <summary>
            /// Connection to a netplan line
            /// </summary>
            [DataColumn("FID_NETPLAN_LINE", typeof(LongSurveyDBConverter))]
            FidNetplanLine
        }

        /// <summary>
        /// Loads the existing TB_SUR_MEASURE row with this FID and wraps it as persistent, so a
        /// later Save updates that row rather than inserting a new one.
        /// </summary>
        public SurveyMeasure(Autodesk.Map.IM.Data.TBConnection connection, long fidMeasure)
            : base(connection)
        {
            Feature f = this.GetFeature(fidMeasure);
            CreateStructure(f, Util.State.Persistent);
        }

        /// <summary>
        /// Creates a new SurveyMeasure object and initializes it with the specified connection and feature
        /// </summary>
        /// <param name="connection">an opened valid survey connection to a database
        /// other than the one of the specified feature</param>
        /// <param name="feature">a feature that belongs to the TB_SUR_MEASURE table of
        /// a database or a workspace at the end of a different connection</param>
        public SurveyMeasure(Autodesk.Map.IM.Data.TBConnection connection, Feature feature)
            : base(connection)
        {
            // The feature is wrapped as persistent here; callers that create a new row mark it
            // with SetInitialState(State.New) afterwards.
            CreateStructure(feature, Util.State.Persistent);
        }

                private SurveyMeasureElements surMeasureElements;

        /// <summary>
        /// a collection of related distance and angle measurements
        /// </summary>
        public SurveyMeasureElements MeasureElements
        {
            get
            {
                // The elements are loaded lazily on first access and cached, so Save and Reset
                // only touch them when something has asked for them.
                if (this.surMeasureElements == null)
                {
                    // Passing this measure makes the list filter on FID_MEASURE = this FID and
                    // stamp that FID on every element added later.
                    this.surMeasureElements = new SurveyMeasureElements(this.Connection, this);
                }

                return surMeasureElements;
            }
        }

        /// <summary>
        /// Unique type of the measurement like instrument height or station
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.IdType)]
        public long TypeID
        {
            get { return (long)GetValue(DataColumnDefinition.IdType); }
            set
            {
                // Unchanged values are skipped, so neither the change notification nor the
                // validation runs when the same type is assigned again.
                if (TypeID != value)
                {
                    SetValue(DataColumnDefinition.IdType, value);

                    NotifyAndValidate("TypeID");
                    // Type is derived from TypeID, so its change is announced together with the
                    // TypeID change.
                    NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Unique type of the measurement like instrument height or station
        /// </summary>
        public SurveyMeasureType Type
        {
            get 
            { 
                // A plain cast with no range check: an ID with no matching SurveyMeasureType
                // member still comes back as a numeric enum value.
                return (SurveyMeasureType)TypeID; 
            }
            set 
            {
                TypeID = (long)value;
            }
        }


        /// <summary>
        /// SubType of the measurement like instrument height or measurement
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.IdSubType)]
        public long SubTypeID
        {
            get { return (long)GetValue(DataColumnDefinition.IdSubType); }
            set
            {
                if (this.SubTypeID != value)
                {
                    SetValue(DataColumnDefinition.IdSubType, value);

                    NotifyAndValidate("SubTypeID");
                    // SubType is derived from SubTypeID, so bindings on SubType are told about the
                    // change as well.
                    NotifyPropertyChanged("SubType");
                }
            }
        }

        /// <summary>
        /// SubType of the measurement like instrument height or measurement
        /// </summary>
        public SurveyMeasureSubType SubType
        {
            get 
            { 
                // A plain cast: an ID with no matching SurveyMeasureSubType member comes back as a
                // numeric enum value.
                return (SurveyMeasureSubType)SubTypeID; 
            }
            set 
            {
                SubTypeID = (long)value;
            }
        }

        /// <summary>
        /// Number position of the Measure column
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.Ordering)]
        public long Ordering
        {
            get { return (long)GetValue(DataColumnDefinition.Ordering); }
            set
            {
                if (this.Ordering != value)
                {
                    SetValue(DataColumnDefinition.Ordering, value);

                    NotifyAndValidate("Ordering");
                }
            }
        }

        /// <summary>
        /// Foreign key to session
        /// </summary>
        [RequiredLongValidationRule(InitialValue = Int64.MinValue, ErrorMessageKey = "ValidationMsgMeasureDoesNotAllowNoSession")]
        [TableColumnValidationRuleAttribute( DataColumnDefinition.FidSession)]
        public long SessionFID
        {
            get { return (long)GetValue(DataColumnDefinition.FidSession); }
            set
            {
                // Int64.MinValue is the "no value" marker for FID columns here, and a measure must
                // always belong to a session, so this value is rejected before it is stored.
                if (value == Int64.MinValue)
                {
                    throw new UnexpectedException(Properties.Resources.ValidationMsgMeasureDoesNotAllowNoSession);
                }

                if (this.SessionFID != value)
                {
                    SetValue(DataColumnDefinition.FidSession, value);

                    NotifyAndValidate("SessionFID");
                }
            }
        }

        private SurveySession surParentSession;

        /// <summary>
        /// Parent session of the measure
        /// </summary>
        public SurveySession Session
        {
            get
            {
                // The cached session is reloaded whenever SessionFID no longer matches it, so a
                // direct change of SessionFID is never hidden by a stale object.
                if (surParentSession == null || surParentSession.FID != SessionFID)
                {
                    surParentSession = new SurveySession(Connection, SessionFID);
                }

                return surParentSession;
            }
            set
            {
                // A measure must always have a session, so null is refused instead of clearing
                // SessionFID.
                if (value == null)
                {
                    throw new UnexpectedException(Properties.Resources.ValidationMsgMeasureDoesNotAllowNoSession);
                }

                surParentSession = value;
                // The column is written only on a real change, which avoids a needless
                // notification and validation pass.
                if (value.FID != SessionFID) SessionFID = value.FID;
            }
        }

        /// <summary>
        /// FID of Survey Point
        /// </summary>
        [RequiredLongValidationRule(InitialValue = Int64.MinValue, ErrorMessageKey = "ValidationMsgNoTargetPointExistInMeasure")]
        [TableColumnValidationRuleAttribute( DataColumnDefinition.FidFieldPoint)]
        public long FieldPointFID
        {
            get { return (long)GetValue(DataColumnDefinition.FidFieldPoint); }
            set
            {
                if (this.FieldPointFID != value)
                {
                    SetValue(DataColumnDefinition.FidFieldPoint, value);

                    NotifyAndValidate("FieldPointFID");
                }
            }
        }

        /// <summary>
        /// SurveyMeasure FieldPoint
        /// </summary>
        public SurveyFieldPoint FieldPoint
        {
            get
            {
                // Int64.MinValue means no field point is assigned, so null is returned.
                if (FieldPointFID != Int64.MinValue)
                {
                    // When the calculation project already has its field points loaded, the shared
                    // instance is returned so that every measure edits the same object.
                    if (this.ParentSession != null && this.ParentSession.ParentCalcProject != null &&
                        this.ParentSession.ParentCalcProject.IsFieldPointsLoaded)
                    {
                        if (this.ParentSession.ParentCalcProject.FieldPoints.Contains(FieldPointFID))
                        {
                            return this.ParentSession.ParentCalcProject.FieldPoints[FieldPointFID];
                        }
                        else
                        {
                            // A point that is not yet in the loaded project collection is fetched
                            // once and added, so the next lookup finds that same instance.
                            SurveyFieldPoint fieldPoint = new SurveyFieldPoint(Connection, FieldPointFID);
                            this.ParentSession.ParentCalcProject.FieldPoints.Add(fieldPoint);

                            return fieldPoint;
                        }
                    }
                    else
                    {
                        // Without a loaded project collection a fresh object is built on every
                        // access, so edits to one returned instance are not seen by the next call.
                        return new SurveyFieldPoint(Connection, FieldPointFID);
                    }
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    // Null is stored as the Int64.MinValue "no field point" marker.
                    FieldPointFID = Int64.MinValue;
                }
                else
                {
                    FieldPointFID = value.FID;

                    // The point is added to the project's loaded collection if it is not in it
                    // yet, keeping the getter's lookup consistent with what was just assigned.
                    if (this.ParentSession != null && this.ParentSession.ParentCalcProject != null &&
                        this.ParentSession.ParentCalcProject.IsFieldPointsLoaded && !this.ParentSession.ParentCalcProject.FieldPoints.Contains(FieldPointFID))
                    {
                        this.ParentSession.ParentCalcProject.FieldPoints.Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// A flag indicating whether or not the line to the previous measurement should be connected
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.Line2Previous)]
        public bool Line2Previous
        {
            get { return (bool)GetValue(DataColumnDefinition.Line2Previous); }
            set
            {
                if (this.Line2Previous != value)
                {
                    SetValue(DataColumnDefinition.Line2Previous, value);

                    NotifyAndValidate("Line2Previous");
                }
            }
        }


        /// <summary>
        /// instrument's centering error
        /// enter height at which instrument was centered
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.CenteringError)]
        public double CenteringError
        {
            get { return (double)GetValue(DataColumnDefinition.CenteringError); }
            set
            {
                if (this.CenteringError != value)
                {
                    SetValue(DataColumnDefinition.CenteringError, value);

                    NotifyAndValidate("CenteringError");
                }
            }
        }

        /// <summary>
        /// Indicate whether the station has a certain height
        /// </summary>
        public bool IsTargetHeight
        {
            get
            {
                // Double.MinValue is the "no value" marker for double columns, so any other value
                // counts as a target height, including zero.
                if (this.TargetHeight != Double.MinValue)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// The height of the target
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.TargetHeight)]
        public double TargetHeight
        {
            get { return (double)GetValue(DataColumnDefinition.TargetHeight); }
            set
            {
                if (this.TargetHeight != value)
                {
                    SetValue(DataColumnDefinition.TargetHeight, value);

                    NotifyAndValidate("TargetHeight");
                }
            }
        }

        /// <summary>
        /// The cross offset of the target
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.CrossOffset)]
        public double CrossOffset
        {
            get { return (double)GetValue(DataColumnDefinition.CrossOffset); }
            set
            {
                if (this.CrossOffset != value)
                {
                    SetValue(DataColumnDefinition.CrossOffset, value);

                    NotifyAndValidate("CrossOffset");
                }
            }
        }


        /// <summary>
        /// The length offset of the target
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.LengthOffset)]
        public double LengthOffset
        {
            get { return (double)GetValue(DataColumnDefinition.LengthOffset); }
            set
            {
                if (this.LengthOffset != value)
                {
                    SetValue(DataColumnDefinition.LengthOffset, value);

                    NotifyAndValidate("LengthOffset");
                }
            }
        }

        /// <summary>
        /// The measure's own row identifier, taken from the wrapped feature.
        /// </summary>
        public long FID
        {
            get
            {
                return this.FeatureFID;
            }
        }

        /// <summary>
        /// Makes rows in the TB_SUR_MEASURE_ELEMENT table active or inactive.
        /// </summary>
        public bool Active
        {
            // Derived from the elements: it is true as soon as any single element is active, and
            // false when there are no elements at all.
            get
            {
                return MeasureElements.Active;
            }
            set
            {
                // Elements that hold no observation are always set inactive, even when true is
                // requested.
                MeasureElements.Active = value;
            }
        }


        /// <summary>
        /// Foreign key pointing to a related netplan line
        /// </summary>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.FidNetplanLine)]
        public long NetplanLineFID
        {
            get { return (long)GetValue(DataColumnDefinition.FidNetplanLine); }
            set
            {
                if (this.NetplanLineFID != value)
                {
                    SetValue(DataColumnDefinition.FidNetplanLine, value);

                    NotifyAndValidate("NetplanLineFID");
                }
            }
        }

        /// <summary>
        /// Related SurveyNetplanLine
        /// </summary>
        public SurveyNetplanLine NetplanLine
        {
            get
            {
                // The netplan line is not cached, so every read builds a new object from
                // NetplanLineFID.
                if (NetplanLineFID != Int64.MinValue)
                {
                    return new SurveyNetplanLine(Connection, NetplanLineFID);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    // Null is stored as the Int64.MinValue "no netplan line" marker.
                    NetplanLineFID = Int64.MinValue;
                }
                else
                {
                    NetplanLineFID = value.FID;
                }
            }
        }

        /// <summary>
        /// The parent session of this measure object
        /// </summary>
        public SurveySession ParentSession
        {
            // Unlike Session, this returns only the cached object without loading it, so it is
            // null until a session has been assigned or Session has been read.
            get { return this.surParentSession; }
            set
            {
                this.surParentSession = value;

                // Assigning null clears only the cached object and leaves SessionFID as it is.
                if (value != null && SessionFID != value.FID) SessionFID = value.FID;
            }
        }

        #region Creation

        /// <summary>
        /// Deep copy: the row itself and each of its elements are cloned into new records that will
        /// be inserted on Save.
        /// </summary>
        private SurveyMeasure Create(SurveyMeasure surMeasure)
        {
            SurveyMeasure newSurMeasure = new SurveyMeasure(surMeasure.Connection, surMeasure.CloneFeature());

            // Marked New so that Save inserts a new row instead of updating the source row.
            newSurMeasure.SetInitialState(State.New);

            // Reading MeasureElements here creates the new measure's list, so the private field
            // used in the loop below is not null.
            SurveyMeasureElements newSurMeasureElements = newSurMeasure.MeasureElements;

            foreach (SurveyMeasureElement surMeasureElement in surMeasure.MeasureElements)
            {
                SurveyMeasureElement newSurMeasureElement = (SurveyMeasureElement)surMeasureElement.Clone();

                // Each cloned element is attached to the new measure's FID. The list's insert hook
                // would set it too, but only when that FID is not Int64.MinValue.
                newSurMeasureElement.MeasureFID = newSurMeasure.FID;
                newSurMeasure.surMeasureElements.Add(newSurMeasureElement);
            }

            return newSurMeasure;
        }

        /// <summary>
        /// Saves the data row and all measure elements
        /// </summary>
        public override void Save()
        {
            // The measure row is saved first, so the elements' FID_MEASURE values refer to a row
            // that already exists.
            base.Save();

            // When the measure has been deleted its elements are not saved, and elements that were
            // never loaded are skipped.
            if (surMeasureElements != null && !this.Deleted) surMeasureElements.Save();
        }

        /// <summary>
        /// revoke all changes
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Only elements that have been loaded need resetting. Unloaded ones hold no changes.
            if (surMeasureElements != null) surMeasureElements.Reset();
        }

        /// <summary>
        /// Creates a new database tuple and represents it as SurveyMeasure object
        /// </summary>
        public static SurveyMeasure Create(Autodesk.Map.IM.Data.TBConnection connection, bool createFieldPoint)
        {
            Feature f = CreateFeature(connection);

            SurveyMeasure measure = new SurveyMeasure(connection, f);

            // When requested, a new field point is created and linked through the setter, which
            // also registers it with a loaded project collection.
            if (createFieldPoint)
            {
                SurveyFieldPoint fieldPoint = SurveyFieldPoint.Create(connection);
                measure.FieldPoint = fieldPoint;
            }

            // Sets an explicit default so a new measure starts with no line connected to the
            // previous one.
            measure.Line2Previous = false;

            // State.New is set last, after the property setters have run, so the record is treated
            // as a new insert.
            measure.SetInitialState(State.New);

            return measure;
        }


        #endregion

        /// <summary>
        /// Returns a deep copy of the measure and its elements in the New state; the copy is not
        /// saved yet.
        /// </summary>
        public object Clone()
        {
            return Create(this);
        }
    }
}
