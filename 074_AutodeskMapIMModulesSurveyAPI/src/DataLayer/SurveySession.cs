/*
 * Wraps one session row as typed properties over the columns that DataColumnDefinition maps. Each
 * getter unboxes GetValue, and each setter writes through SetValue and calls NotifyAndValidate
 * only when the value changes. Unassigned FIDs are held as Int64.MinValue and cleared results as
 * Double.MinValue, and the Instrument and FieldPoint properties turn those FIDs into wrapper
 * objects. Both constructors mark the wrapper Persistent; Create and Clone build one on a new
 * feature and then switch it to New. Measures are loaded once and cached, and DeleteCascade saves
 * the deletion of the measures before the session's own, optionally inside one transaction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// A survey session, one row of TB_SUR_SESSION: the station of a tachymeter set-up, a GPS
    /// session with its transformation parameters, or the fixpoint session of a calculation
    /// project. Its measures point to it through FID_SESSION.
    /// </summary>
    public class SurveySession : LightDataRowWrapper<SurveySession.DataColumnDefinition>, ICloneable
    {
        /// <summary>
        /// The columns of the session table.
        /// </summary>
        [DataTable("TB_SUR_SESSION", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// Each member maps to the column named in its attribute and is read and written
            /// through the converter type given there. The property getters unbox
            /// LongSurveyDBConverter columns as long, DoubleSurveyDBConverter columns as double and
            /// IntSurveyDBConverter columns as int, so a member's converter and its property's cast
            /// must agree. Clone iterates every member, so a newly added member is copied with no
            /// further change.
            /// </summary>
            [DataColumn("ID_TYPE", typeof(LongSurveyDBConverter))]
            IdType,
            [DataColumn("NAME", typeof(StringSurveyDBConverter))]
            Name,
            [DataColumn("INTELSENSE_NAME", typeof(StringSurveyDBConverter))]
            IntelsenseName,
            [DataColumn("FID_INSTRUMENT", typeof(LongSurveyDBConverter))]
            InstrumentFID,
            [DataColumn("FID_FILE", typeof(LongSurveyDBConverter))]
            FileFID,
            [DataColumn("FID_OPERATOR", typeof(LongSurveyDBConverter))]
            OperatorFID,
            [DataColumn("FID_PROJECT", typeof(LongSurveyDBConverter))]
            ProjectFID,
            /// <summary>
            /// Read by FieldPoint, which treats Int64.MinValue as no station point and writes that
            /// value back when null is assigned.
            /// </summary>
            [DataColumn("FID_FIELD_POINT", typeof(LongSurveyDBConverter))]
            FieldPointFID,
            /// <summary>
            /// The only sort key used by OrderingComparer.
            /// </summary>
            [DataColumn("ORDERING", typeof(LongSurveyDBConverter))]
            Ordering,
            [DataColumn("INSTRUMENT_HEIGHT", typeof(DoubleSurveyDBConverter))]
            InstrumentHeight,
            [DataColumn("TEMPERATURE", typeof(DoubleSurveyDBConverter))]
            Temperature,
            [DataColumn("PRESSURE", typeof(DoubleSurveyDBConverter))]
            Pressure,
            [DataColumn("CENTERING_ERROR", typeof(DoubleSurveyDBConverter))]
            CenteringError,
            /// <summary>
            /// This column and the ones after it up to STD_SCALE_N are the 20 values that
            /// ClearResults resets to Double.MinValue.
            /// </summary>
            [DataColumn("ORIENTATION", typeof(DoubleSurveyDBConverter))]
            Orientation,
            [DataColumn("STD_ORIENTATION", typeof(DoubleSurveyDBConverter))]
            StdOrientation,
            [DataColumn("DELTA_E", typeof(DoubleSurveyDBConverter))]
            DeltaE,
            [DataColumn("STD_DELTA_E", typeof(DoubleSurveyDBConverter))]
            StdDeltaE,
            [DataColumn("DELTA_N", typeof(DoubleSurveyDBConverter))]
            DeltaN,
            [DataColumn("STD_DELTA_N", typeof(DoubleSurveyDBConverter))]
            StdDeltaN,
            [DataColumn("DELTA_H", typeof(DoubleSurveyDBConverter))]
            DeltaH,
            [DataColumn("STD_DELTA_H", typeof(DoubleSurveyDBConverter))]
            StdDeltaH,
            [DataColumn("ROT_1", typeof(DoubleSurveyDBConverter))]
            Rot1,
            [DataColumn("STD_ROT_1", typeof(DoubleSurveyDBConverter))]
            StdRot1,
            [DataColumn("ROT_2", typeof(DoubleSurveyDBConverter))]
            Rot2,
            [DataColumn("STD_ROT_2", typeof(DoubleSurveyDBConverter))]
            StdRot2,
            [DataColumn("ROT_E", typeof(DoubleSurveyDBConverter))]
            RotE,
            [DataColumn("STD_ROT_E", typeof(DoubleSurveyDBConverter))]
            StdRotE,
            [DataColumn("ROT_N", typeof(DoubleSurveyDBConverter))]
            RotN,
            [DataColumn("STD_ROT_N", typeof(DoubleSurveyDBConverter))]
            StdRotN,
            [DataColumn("SCALE_E", typeof(DoubleSurveyDBConverter))]
            ScaleE,
            [DataColumn("STD_SCALE_E", typeof(DoubleSurveyDBConverter))]
            StdScaleE,
            [DataColumn("SCALE_N", typeof(DoubleSurveyDBConverter))]
            ScaleN,
            [DataColumn("STD_SCALE_N", typeof(DoubleSurveyDBConverter))]
            StdScaleN,
            /// <summary>
            /// The USE_ flags are stored as ints and read back as SurveyTransCalcPara. ClearResults
            /// leaves them unchanged, and likewise INSTRUMENT_HEIGHT, TEMPERATURE, PRESSURE and
            /// CENTERING_ERROR.
            /// </summary>
            [DataColumn("USE_DELTA_E", typeof(IntSurveyDBConverter))]
            UseDeltaE,
            [DataColumn("USE_DELTA_N", typeof(IntSurveyDBConverter))]
            UseDeltaN,
            [DataColumn("USE_DELTA_H", typeof(IntSurveyDBConverter))]
            UseDeltaH,
            [DataColumn("USE_ROT_1", typeof(IntSurveyDBConverter))]
            UseRot1,
            [DataColumn("USE_ROT_2", typeof(IntSurveyDBConverter))]
            UseRot2,
            [DataColumn("USE_ROT_E", typeof(IntSurveyDBConverter))]
            UseRotE,
            [DataColumn("USE_ROT_N", typeof(IntSurveyDBConverter))]
            UseRotN,
            [DataColumn("USE_SCALE_E", typeof(IntSurveyDBConverter))]
            UseScaleE,
            [DataColumn("USE_SCALE_N", typeof(IntSurveyDBConverter))]
            UseScaleN,
        }

        /// <summary>
        /// Orders sessions by their ORDERING value.
        /// </summary>
        public class OrderingComparer : IComparer<SurveySession>
        {
            /// <summary>
            /// Compares by Ordering alone. For example, 3 against 5 gives a negative result, so the
            /// session with 3 sorts first. Equal Ordering values give 0, and a null argument throws
            /// NullReferenceException.
            /// </summary>
            public int Compare(SurveySession x, SurveySession y)
            {
                return x.Ordering.CompareTo(y.Ordering);
            }
        }

        /// <summary>
        /// The cached measures collection, null until Measures is first read. Clone does not copy
        /// it, so a copy builds its own.
        /// </summary>
        private SurveyMeasures surMeasures;

        /// <summary>
        /// Loads the TB_SUR_SESSION row with this FID.
        /// </summary>
        public SurveySession(TBConnection connection, long fidSession)
            : base(connection)
        {
            // Resolves the FID to its feature and then wraps it exactly as the Feature overload
            // does. Both constructors mark the wrapper Persistent, and Create and Clone later
            // override that with New.
            Feature f = this.GetFeature(fidSession);
            CreateStructure(f, Util.State.Persistent);
        }

        /// <summary>
        /// Wraps a feature of the TB_SUR_SESSION table.
        /// </summary>
        public SurveySession(TBConnection connection, Feature feature)
            : base(connection)
        {
            CreateStructure(feature, Util.State.Persistent);
        }

        /// <summary>
        /// The FID of the session row.
        /// </summary>
        public long FID
        {
            // Taken from the wrapped feature, not from a DataColumnDefinition column. Clone
            // therefore does not copy it, and a copy keeps the FID of its own new feature.
            get { return this.FeatureFID; }
        }

        /// <summary>
        /// The calculation project whose session list holds this session.
        /// </summary>
        public SurveyCalculationProject ParentCalcProject { get; internal set; }

        public SurveySessionType Type
        {
            // The stored object is unboxed as long and only then converted to the enum. The
            // matching setter writes a long so that this unboxing cast succeeds.
            get { return (SurveySessionType)(long)GetValue(DataColumnDefinition.IdType); }
            set
            {
                // Every property below follows the same pattern: compare with the current value
                // and, only when it differs, write it and call NotifyAndValidate with the
                // property's name. Assigning an equal value therefore raises nothing.
                if (Type != value)
                {
                    SetValue(DataColumnDefinition.IdType, (long)value);
                    NotifyAndValidate("Type");
                }
            }
        }

        public string Name
        {
            get { return (string)GetValue(DataColumnDefinition.Name); }
            set
            {
                // String != compares values ordinally, so null and an empty string count as
                // different, and switching between them notifies.
                if (Name != value)
                {
                    SetValue(DataColumnDefinition.Name, value);
                    NotifyAndValidate("Name");
                }
            }
        }

        public string IntelsenseName
        {
            get { return (string)GetValue(DataColumnDefinition.IntelsenseName); }
            set
            {
                if (IntelsenseName != value)
                {
                    SetValue(DataColumnDefinition.IntelsenseName, value);
                    NotifyAndValidate("IntelsenseName");
                }
            }
        }

        public long InstrumentFID
        {
            get { return (long)GetValue(DataColumnDefinition.InstrumentFID); }
            set
            {
                if (InstrumentFID != value)
                {
                    SetValue(DataColumnDefinition.InstrumentFID, value);
                    NotifyAndValidate("InstrumentFID");
                }
            }
        }

        public long FileFID
        {
            get { return (long)GetValue(DataColumnDefinition.FileFID); }
            set
            {
                if (FileFID != value)
                {
                    SetValue(DataColumnDefinition.FileFID, value);
                    NotifyAndValidate("FileFID");
                }
            }
        }

        public long OperatorFID
        {
            get { return (long)GetValue(DataColumnDefinition.OperatorFID); }
            set
            {
                if (OperatorFID != value)
                {
                    SetValue(DataColumnDefinition.OperatorFID, value);
                    NotifyAndValidate("OperatorFID");
                }
            }
        }

        public long ProjectFID
        {
            get { return (long)GetValue(DataColumnDefinition.ProjectFID); }
            set
            {
                if (ProjectFID != value)
                {
                    SetValue(DataColumnDefinition.ProjectFID, value);
                    NotifyAndValidate("ProjectFID");
                }
            }
        }

        public long FieldPointFID
        {
            get { return (long)GetValue(DataColumnDefinition.FieldPointFID); }
            set
            {
                if (FieldPointFID != value)
                {
                    SetValue(DataColumnDefinition.FieldPointFID, value);
                    NotifyAndValidate("FieldPointFID");
                }
            }
        }

        public long Ordering
        {
            get { return (long)GetValue(DataColumnDefinition.Ordering); }
            set
            {
                if (Ordering != value)
                {
                    SetValue(DataColumnDefinition.Ordering, value);
                    NotifyAndValidate("Ordering");
                }
            }
        }

        public double InstrumentHeight
        {
            get { return (double)GetValue(DataColumnDefinition.InstrumentHeight); }
            set
            {
                // Doubles are compared with !=. NaN never equals itself, so assigning NaN notifies
                // every time, while Double.MinValue does equal itself.
                if (InstrumentHeight != value)
                {
                    SetValue(DataColumnDefinition.InstrumentHeight, value);
                    NotifyAndValidate("InstrumentHeight");
                }
            }
        }

        public double Temperature
        {
            get { return (double)GetValue(DataColumnDefinition.Temperature); }
            set
            {
                if (Temperature != value)
                {
                    SetValue(DataColumnDefinition.Temperature, value);
                    NotifyAndValidate("Temperature");
                }
            }
        }

        public double Pressure
        {
            get { return (double)GetValue(DataColumnDefinition.Pressure); }
            set
            {
                if (Pressure != value)
                {
                    SetValue(DataColumnDefinition.Pressure, value);
                    NotifyAndValidate("Pressure");
                }
            }
        }

        public double CenteringError
        {
            get { return (double)GetValue(DataColumnDefinition.CenteringError); }
            set
            {
                if (CenteringError != value)
                {
                    SetValue(DataColumnDefinition.CenteringError, value);
                    NotifyAndValidate("CenteringError");
                }
            }
        }

        public double Orientation
        {
            get { return (double)GetValue(DataColumnDefinition.Orientation); }
            set
            {
                if (Orientation != value)
                {
                    SetValue(DataColumnDefinition.Orientation, value);
                    NotifyAndValidate("Orientation");
                }
            }
        }

        public double StdOrientation
        {
            get { return (double)GetValue(DataColumnDefinition.StdOrientation); }
            set
            {
                if (StdOrientation != value)
                {
                    SetValue(DataColumnDefinition.StdOrientation, value);
                    NotifyAndValidate("StdOrientation");
                }
            }
        }

        public double DeltaE
        {
            get { return (double)GetValue(DataColumnDefinition.DeltaE); }
            set
            {
                if (DeltaE != value)
                {
                    SetValue(DataColumnDefinition.DeltaE, value);
                    NotifyAndValidate("DeltaE");
                }
            }
        }

        public double StdDeltaE
        {
            get { return (double)GetValue(DataColumnDefinition.StdDeltaE); }
            set
            {
                if (StdDeltaE != value)
                {
                    SetValue(DataColumnDefinition.StdDeltaE, value);
                    NotifyAndValidate("StdDeltaE");
                }
            }
        }

        public double DeltaN
        {
            get { return (double)GetValue(DataColumnDefinition.DeltaN); }
            set
            {
                if (DeltaN != value)
                {
                    SetValue(DataColumnDefinition.DeltaN, value);
                    NotifyAndValidate("DeltaN");
                }
            }
        }

        public double StdDeltaN
        {
            get { return (double)GetValue(DataColumnDefinition.StdDeltaN); }
            set
            {
                if (StdDeltaN != value)
                {
                    SetValue(DataColumnDefinition.StdDeltaN, value);
                    NotifyAndValidate("StdDeltaN");
                }
            }
        }

        public double DeltaH
        {
            get { return (double)GetValue(DataColumnDefinition.DeltaH); }
            set
            {
                if (DeltaH != value)
                {
                    SetValue(DataColumnDefinition.DeltaH, value);
                    NotifyAndValidate("DeltaH");
                }
            }
        }

        public double StdDeltaH
        {
            get { return (double)GetValue(DataColumnDefinition.StdDeltaH); }
            set
            {
                if (StdDeltaH != value)
                {
                    SetValue(DataColumnDefinition.StdDeltaH, value);
                    NotifyAndValidate("StdDeltaH");
                }
            }
        }

        public double Rot1
        {
            get { return (double)GetValue(DataColumnDefinition.Rot1); }
            set
            {
                if (Rot1 != value)
                {
                    SetValue(DataColumnDefinition.Rot1, value);
                    NotifyAndValidate("Rot1");
                }
            }
        }

        public double StdRot1
        {
            get { return (double)GetValue(DataColumnDefinition.StdRot1); }
            set
            {
                if (StdRot1 != value)
                {
                    SetValue(DataColumnDefinition.StdRot1, value);
                    NotifyAndValidate("StdRot1");
                }
            }
        }

        public double Rot2
        {
            get { return (double)GetValue(DataColumnDefinition.Rot2); }
            set
            {
                if (Rot2 != value)
                {
                    SetValue(DataColumnDefinition.Rot2, value);
                    NotifyAndValidate("Rot2");
                }
            }
        }

        public double StdRot2
        {
            get { return (double)GetValue(DataColumnDefinition.StdRot2); }
            set
            {
                if (StdRot2 != value)
                {
                    SetValue(DataColumnDefinition.StdRot2, value);
                    NotifyAndValidate("StdRot2");
                }
            }
        }

        public double RotE
        {
            get { return (double)GetValue(DataColumnDefinition.RotE); }
            set
            {
                if (RotE != value)
                {
                    SetValue(DataColumnDefinition.RotE, value);
                    NotifyAndValidate("RotE");
                }
            }
        }

        public double StdRotE
        {
            get { return (double)GetValue(DataColumnDefinition.StdRotE); }
            set
            {
                if (StdRotE != value)
                {
                    SetValue(DataColumnDefinition.StdRotE, value);
                    NotifyAndValidate("StdRotE");
                }
            }
        }

        public double RotN
        {
            get { return (double)GetValue(DataColumnDefinition.RotN); }
            set
            {
                if (RotN != value)
                {
                    SetValue(DataColumnDefinition.RotN, value);
                    NotifyAndValidate("RotN");
                }
            }
        }

        public double StdRotN
        {
            get { return (double)GetValue(DataColumnDefinition.StdRotN); }
            set
            {
                if (StdRotN != value)
                {
                    SetValue(DataColumnDefinition.StdRotN, value);
                    NotifyAndValidate("StdRotN");
                }
            }
        }

        public double ScaleE
        {
            get { return (double)GetValue(DataColumnDefinition.ScaleE); }
            set
            {
                if (ScaleE != value)
                {
                    SetValue(DataColumnDefinition.ScaleE, value);
                    NotifyAndValidate("ScaleE");
                }
            }
        }

        public double StdScaleE
        {
            get { return (double)GetValue(DataColumnDefinition.StdScaleE); }
            set
            {
                if (StdScaleE != value)
                {
                    SetValue(DataColumnDefinition.StdScaleE, value);
                    NotifyAndValidate("StdScaleE");
                }
            }
        }

        public double ScaleN
        {
            get { return (double)GetValue(DataColumnDefinition.ScaleN); }
            set
            {
                if (ScaleN != value)
                {
                    SetValue(DataColumnDefinition.ScaleN, value);
                    NotifyAndValidate("ScaleN");
                }
            }
        }

        public double StdScaleN
        {
            get { return (double)GetValue(DataColumnDefinition.StdScaleN); }
            set
            {
                if (StdScaleN != value)
                {
                    SetValue(DataColumnDefinition.StdScaleN, value);
                    NotifyAndValidate("StdScaleN");
                }
            }
        }

        public SurveyTransCalcPara UseDeltaE
        {
            // Stored as an int column, so the value is unboxed to int and then converted to
            // SurveyTransCalcPara. The setter writes (int)value so the boxed type stays int.
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseDeltaE); }
            set
            {
                if (UseDeltaE != value)
                {
                    SetValue(DataColumnDefinition.UseDeltaE, (int)value);
                    NotifyAndValidate("UseDeltaE");
                }
            }
        }

        public SurveyTransCalcPara UseDeltaN
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseDeltaN); }
            set
            {
                if (UseDeltaN != value)
                {
                    SetValue(DataColumnDefinition.UseDeltaN, (int)value);
                    NotifyAndValidate("UseDeltaN");
                }
            }
        }

        public SurveyTransCalcPara UseDeltaH
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseDeltaH); }
            set
            {
                if (UseDeltaH != value)
                {
                    SetValue(DataColumnDefinition.UseDeltaH, (int)value);
                    NotifyAndValidate("UseDeltaH");
                }
            }
        }

        public SurveyTransCalcPara UseRot1
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseRot1); }
            set
            {
                if (UseRot1 != value)
                {
                    SetValue(DataColumnDefinition.UseRot1, (int)value);
                    NotifyAndValidate("UseRot1");
                }
            }
        }

        public SurveyTransCalcPara UseRot2
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseRot2); }
            set
            {
                if (UseRot2 != value)
                {
                    SetValue(DataColumnDefinition.UseRot2, (int)value);
                    NotifyAndValidate("UseRot2");
                }
            }
        }

        public SurveyTransCalcPara UseRotE
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseRotE); }
            set
            {
                if (UseRotE != value)
                {
                    SetValue(DataColumnDefinition.UseRotE, (int)value);
                    NotifyAndValidate("UseRotE");
                }
            }
        }

        public SurveyTransCalcPara UseRotN
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseRotN); }
            set
            {
                if (UseRotN != value)
                {
                    SetValue(DataColumnDefinition.UseRotN, (int)value);
                    NotifyAndValidate("UseRotN");
                }
            }
        }

        public SurveyTransCalcPara UseScaleE
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseScaleE); }
            set
            {
                if (UseScaleE != value)
                {
                    SetValue(DataColumnDefinition.UseScaleE, (int)value);
                    NotifyAndValidate("UseScaleE");
                }
            }
        }

        public SurveyTransCalcPara UseScaleN
        {
            get { return (SurveyTransCalcPara)(int)GetValue(DataColumnDefinition.UseScaleN); }
            set
            {
                if (UseScaleN != value)
                {
                    SetValue(DataColumnDefinition.UseScaleN, (int)value);
                    NotifyAndValidate("UseScaleN");
                }
            }
        }

        /// <summary>
        /// The instrument of the session, or null when none is assigned.
        /// </summary>
        public SurveyInstrument Instrument
        {
            // Int64.MinValue marks no instrument. Otherwise a new SurveyInstrument wrapper is
            // built on every read; it is not cached the way Measures is.
            get { return InstrumentFID == Int64.MinValue ? null : new SurveyInstrument(Connection, InstrumentFID); }
        }

        /// <summary>
        /// The station point of the session, or null when none is assigned.
        /// </summary>
        public SurveyFieldPoint FieldPoint
        {
            get
            {
                // No station point is assigned.
                if (FieldPointFID == Int64.MinValue)
                    return null;
                // When the parent project has its field points loaded and holds this FID, the
                // project's own instance is returned. Code working through the project therefore
                // sees one object per point.
                if (ParentCalcProject != null && ParentCalcProject.IsFieldPointsLoaded && ParentCalcProject.FieldPoints.Contains(FieldPointFID))
                    return ParentCalcProject.FieldPoints[FieldPointFID];
                // Otherwise a new wrapper is built on each read.
                return new SurveyFieldPoint(Connection, FieldPointFID);
            }
            // Null is stored as Int64.MinValue, the value the getter reads back as null. Otherwise
            // only the point's FID is kept, not the object.
            set { FieldPointFID = value == null ? Int64.MinValue : value.FID; }
        }

        /// <summary>
        /// The measures of the session (FID_SESSION = this FID), loaded on first access.
        /// </summary>
        public SurveyMeasures Measures
        {
            get
            {
                // Created once per session object and reused from then on; nothing in this class
                // resets it.
                if (surMeasures == null)
                    surMeasures = new SurveyMeasures(Connection, this);
                return surMeasures;
            }
        }

        /// <summary>
        /// Clears the results of the adjustment: the orientation and the transformation
        /// parameters with their standard deviations.
        /// </summary>
        public void ClearResults()
        {
            // Each assignment goes through its property setter, so NotifyAndValidate runs once for
            // each of the 20 values that was not already Double.MinValue. Calling ClearResults
            // twice in a row notifies nothing the second time.
            Orientation = Double.MinValue;
            StdOrientation = Double.MinValue;

            DeltaE = Double.MinValue;
            StdDeltaE = Double.MinValue;
            DeltaN = Double.MinValue;
            StdDeltaN = Double.MinValue;
            DeltaH = Double.MinValue;
            StdDeltaH = Double.MinValue;
            Rot1 = Double.MinValue;
            StdRot1 = Double.MinValue;
            Rot2 = Double.MinValue;
            StdRot2 = Double.MinValue;
            RotE = Double.MinValue;
            StdRotE = Double.MinValue;
            RotN = Double.MinValue;
            StdRotN = Double.MinValue;
            ScaleE = Double.MinValue;
            StdScaleE = Double.MinValue;
            ScaleN = Double.MinValue;
            StdScaleN = Double.MinValue;
        }

        /// <summary>
        /// Deletes the measures of the session and then the session itself; with inTransaction
        /// true all of it is committed or rolled back together.
        /// </summary>
        public void DeleteCascade(bool inTransaction)
        {
            // With inTransaction false, no transaction is opened, and nothing here undoes saves
            // already made if a later one throws.
            Transaction transaction = inTransaction ? Connection.BeginTransaction() : null;
            try
            {
                // Enumerates a snapshot of Measures, so changes to that collection during the
                // deletes cannot break the foreach.
                foreach (SurveyMeasure measure in new List<SurveyMeasure>(Measures))
                {
                    // Each measure is marked and saved individually, all of them before the
                    // session row they refer to through FID_SESSION.
                    measure.SetDeleted();
                    measure.Save();
                }
                // The session row itself goes last, after all its measures.
                SetDeleted();
                Save();
                // Commit is reached only when every Save above has succeeded.
                if (transaction != null)
                    transaction.Commit();
            }
            catch
            {
                // Any failure rolls back the measure deletions as well. The bare throw then
                // rethrows the original exception with its stack trace.
                if (transaction != null)
                    transaction.Rollback();
                throw;
            }
            finally
            {
                // Disposed after either commit or rollback. It is null when no transaction was
                // opened.
                if (transaction != null)
                    transaction.Dispose();
            }
        }

        /// <summary>
        /// Creates a new session of the given type in the New state, with the defaults of the
        /// session reference row of its kind; with createFieldPoint a new station point is created
        /// for it.
        /// </summary>
        public static SurveySession Create(TBConnection connection, bool createFieldPoint, SurveySessionType type)
        {
            // GPS sessions start from TB_SUR_SESSION_GPS_REF and all other types from
            // TB_SUR_SESSION_REF. For now the constructor marks the wrapper Persistent.
            SurveySession session = new SurveySession(connection, CreateFeature(connection, type == SurveySessionType.GPS ? "TB_SUR_SESSION_GPS_REF" : "TB_SUR_SESSION_REF"));
            // Set explicitly on the feature taken from the reference table; as with any setter, it
            // only notifies if the type differs.
            session.Type = type;
            // The FieldPoint setter stores the new station point's FID in FieldPointFID.
            if (createFieldPoint)
                session.FieldPoint = SurveyFieldPoint.Create(connection);
            // Set last, after the setters above have run, replacing the Persistent state the
            // constructor gave.
            session.SetInitialState(State.New);
            return session;
        }

        /// <summary>
        /// A copy of the session row in the New state, not saved yet.
        /// </summary>
        public object Clone()
        {
            // The copy wraps a new feature, so it gets its own FID.
            SurveySession copy = new SurveySession(Connection, CreateFeature(Connection));
            // Copies the value of every enum member, including Ordering, the results and the
            // ProjectFID, InstrumentFID and FieldPointFID references. Values go through SetValue
            // directly, without NotifyAndValidate.
            foreach (DataColumnDefinition column in Enum.GetValues(typeof(DataColumnDefinition)))
                copy.SetValue(column, GetValue(column));
            // The parent project reference is shared, so the copy's FieldPoint can also use the
            // project's loaded points. The copy is not added to the project's session list here.
            copy.ParentCalcProject = ParentCalcProject;
            // Marked New, like a session from Create. surMeasures is not copied, so the copy
            // builds its own Measures from itself on first read.
            copy.SetInitialState(State.New);
            return copy;
        }
    }
}
