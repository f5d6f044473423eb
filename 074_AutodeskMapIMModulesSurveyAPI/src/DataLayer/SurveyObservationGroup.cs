/*
 * Wraps one row of the observation group table as a typed object. Each property reads its column
 * through GetValue with a cast, and its internal setter writes through SetValue and calls
 * NotifyAndValidate only when the value changes. A row comes from a FID or a Feature and is marked
 * Persistent, or from Create and is marked New. The nested Key pairs an instrument FID with a
 * group type, and GroupKey builds one from the row so SurveyObservationGroups can find a group by
 * instrument and type. ClearResults resets the computed columns, and two type tests split the
 * group types into horizontal and vertical sets.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Row in TB_SUR_OBSERVATIONGROUP
    /// </summary>
    public class SurveyObservationGroup : LightDataRowWrapper<SurveyObservationGroup.DataColumnDefinition>
    {
        /// <summary>No group: the start value of a group looked up with TryGetValue.</summary>
        public static readonly SurveyObservationGroup None = null;

        // ReSharper disable once PossibleInvalidOperationException
        public SurveyObservationGroup(TBConnection connection, long fidGroup) : base(connection)
        {
            // Fetches the feature by FID and then wraps it in the Persistent state, the same as
            // the Feature constructor does; Create is the only path here that ends in State.New.
            Feature feature = GetFeature(fidGroup);
            CreateStructure(feature, State.Persistent);
        }

        /// <summary>
        /// Wraps a feature that is already loaded and makes no GetFeature call;
        /// SurveyObservationGroups.LoadList builds each list item this way.
        /// </summary>
        public SurveyObservationGroup(TBConnection connection, Feature feature) : base(connection)
        {
            CreateStructure(feature, State.Persistent);
        }

        public SurveyObservationGroupType Type
        {
            // Casts the stored ID_TYPE number straight to the enum, so a stored number with no
            // matching member (for example 4) comes back as an unnamed value, and both
            // IsHorizontalTypeGroup and IsVerticalTypeGroup report false for it.
            get { return (SurveyObservationGroupType)GetValue(DataColumnDefinition.IdType); }
            internal set
            {
                // Writes and notifies only on a real change, so assigning the current type again
                // raises no notification. Changing the type also changes GroupKey, and a lookup
                // dictionary already built in SurveyObservationGroups is dropped only when the
                // list itself changes, not when a property does.
                if (Type != value)
                {
                    SetValue(DataColumnDefinition.IdType, value);
                    NotifyAndValidate("Type");
                }
            }
        }

        internal Key GroupKey
        {
            // Built new on every read from InstrumentFID and Type; Key compares by value, so two
            // keys built separately from the same pair match as dictionary keys.
            get { return new Key(InstrumentFID, Type); }
        }

        public double StandardDeviation1
        {
            get { return (double)GetValue(DataColumnDefinition.StandardDeviation1); }
            internal set
            {
                // Follows the same change-only pattern as the other setters; with double, != is
                // true when either side is NaN, so assigning NaN always writes and notifies.
                if (StandardDeviation1 != value)
                {
                    SetValue(DataColumnDefinition.StandardDeviation1, value);
                    NotifyAndValidate("StandardDeviation1");
                }
            }
        }

        public double StandardDeviation2
        {
            get { return (double)GetValue(DataColumnDefinition.StandardDeviation2); }
            internal set
            {
                if (StandardDeviation2 != value)
                {
                    SetValue(DataColumnDefinition.StandardDeviation2, value);
                    NotifyAndValidate("StandardDeviation2");
                }
            }
        }

        public double StandardDeviation3
        {
            get { return (double)GetValue(DataColumnDefinition.StandardDeviation3); }
            internal set
            {
                if (StandardDeviation3 != value)
                {
                    SetValue(DataColumnDefinition.StandardDeviation3, value);
                    NotifyAndValidate("StandardDeviation3");
                }
            }
        }

        /// <summary>
        /// Unlike the other properties in this class, this one carries a TableColumnValidationRule
        /// attribute, which ties it to the CENTERINGERROR column definition.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.CenteringError)]
        public double CenteringError
        {
            get { return (double)GetValue(DataColumnDefinition.CenteringError); }
            internal set
            {
                if (CenteringError != value)
                {
                    SetValue(DataColumnDefinition.CenteringError, value);
                    NotifyAndValidate("CenteringError");
                }
            }
        }

        public bool Active
        {
            get { return (bool)GetValue(DataColumnDefinition.Active); }
            internal set
            {
                if (Active != value)
                {
                    SetValue(DataColumnDefinition.Active, value);
                    NotifyAndValidate("Active");
                }
            }
        }

        //Result columns
        //------

        public int ObservationsCount
        {
            // ObservationsCount through Chi2Test are the result columns that ClearResults resets;
            // this one is an int and the other five are doubles.
            get { return (int)GetValue(DataColumnDefinition.ObservationsCount); }
            internal set
            {
                if (ObservationsCount != value)
                {
                    SetValue(DataColumnDefinition.ObservationsCount, value);
                    NotifyAndValidate("ObservationsCount");
                }
            }
        }

        public double StandardDeviation
        {
            get { return (double)GetValue(DataColumnDefinition.StandardDeviation); }
            internal set
            {
                if (StandardDeviation != value)
                {
                    SetValue(DataColumnDefinition.StandardDeviation, value);
                    NotifyAndValidate("StandardDeviation");
                }
            }
        }

        public double SoComp
        {
            get { return (double)GetValue(DataColumnDefinition.SoComp); }
            internal set
            {
                if (SoComp != value)
                {
                    SetValue(DataColumnDefinition.SoComp, value);
                    NotifyAndValidate("SoComp");
                }
            }
        }

        public double RedundanceFraction
        {
            get { return (double)GetValue(DataColumnDefinition.RedundanceFraction); }
            internal set 
            {
                if (RedundanceFraction != value)
                {
                    SetValue(DataColumnDefinition.RedundanceFraction, value);
                    NotifyAndValidate("RedundanceFraction");
                }
            }
        }

        public double Quotient
        {
            get { return (double)GetValue(DataColumnDefinition.Quotient); }
            internal set
            {
                if (Quotient != value)
                {
                    SetValue(DataColumnDefinition.Quotient, value);
                    NotifyAndValidate("Quotient");
                }
            }
        }

        public double Chi2Test
        {
            get { return (double)GetValue(DataColumnDefinition.Chi2Test); }
            internal set
            {
                if (Chi2Test != value)
                {
                    SetValue(DataColumnDefinition.Chi2Test, value);
                    NotifyAndValidate("Chi2Test");
                }
            }
        }

        public long CalcProjectFID
        {
            // SurveyObservationGroups.OnValidate reads Int64.MinValue here as "not yet assigned"
            // and fills in the list's project FID; any other value must equal that FID. The list
            // also selects its rows by this column.
            get { return (long)GetValue(DataColumnDefinition.FidCalcProject); }
            internal set
            {
                if (CalcProjectFID != value)
                {
                    SetValue(DataColumnDefinition.FidCalcProject, value);
                    NotifyAndValidate("CalcProjectFID");
                }
            }
        }

        public long InstrumentFID
        {
            // First half of GroupKey. Together with Type it must be unique within one project's
            // list, because the lookup dictionary adds each key with Dictionary.Add, which throws
            // on a duplicate.
            get { return (long)GetValue(DataColumnDefinition.FidInstrument); }
            internal set
            {
                if (InstrumentFID != value)
                {
                    SetValue(DataColumnDefinition.FidInstrument, value);
                    NotifyAndValidate("InstrumentFID");
                }
            }
        }

        // ReSharper disable InconsistentNaming
        public long FID
        {
            get
            {
                // Exposes the base FeatureFID under the name FID, matching SurveyOperator.FID.
                return FeatureFID;
            }
        }
        // ReSharper restore InconsistentNaming

        internal bool IsHorizontalTypeGroup
        {
            get
            {
                // The five types here and the four in IsVerticalTypeGroup cover all nine declared
                // members with no overlap, so each named type falls into exactly one of the two
                // sets; a stored number outside the enum gives false in both.
                switch (Type)
                {
                    case SurveyObservationGroupType.DirectionAngle:
                    case SurveyObservationGroupType.Coordinate:
                    case SurveyObservationGroupType.CoordinateTransformation:
                    case SurveyObservationGroupType.Distance:
                    case SurveyObservationGroupType.Bearing:
                        return true;

                    default:
                        return false;
                        
                }
            }
        }

        internal bool IsVerticalTypeGroup
        {
            get
            {
                // Vertical set: the vertical angle and the three height types, the complement of
                // IsHorizontalTypeGroup within the declared members.
                switch (Type)
                {
                    case SurveyObservationGroupType.VerticalAngle:
                    case SurveyObservationGroupType.Height:
                    case SurveyObservationGroupType.HeightDifference:
                    case SurveyObservationGroupType.HeightTransformation:
                        return true;

                    default:
                        return false;

                }
            }

        }

        internal void ClearResults()
        {
            // Each result column is set to its type's MinValue rather than zero, the same kind of
            // marker OnValidate in SurveyObservationGroups treats as unset for CalcProjectFID.
            // Each assignment goes through its setter, so only the columns that actually change
            // raise a notification.
            ObservationsCount = Int32.MinValue;
            StandardDeviation = Double.MinValue;
            SoComp = Double.MinValue;
            RedundanceFraction = Double.MinValue;
            Quotient = Double.MinValue;
            Chi2Test = Double.MinValue;
        }

        internal static SurveyObservationGroup Create(TBConnection connection)
        {
            // The constructor marks the wrapped feature Persistent, and SetInitialState then
            // replaces that with State.New, so these two steps must run in this order.
            Feature f = CreateFeature(connection);
            var sensor = new SurveyObservationGroup(connection, f);
            sensor.SetInitialState(State.New);
            return sensor;
        }

        /// <summary>
        /// Immutable lookup key of instrument FID and group type, compared by value through the
        /// Equals and GetHashCode overrides below.
        /// </summary>
        public class Key
        {
            private readonly long instrumentFid;
            private readonly SurveyObservationGroupType type;

            public Key(long instrumentFid, SurveyObservationGroupType type)
            {
                this.instrumentFid = instrumentFid;
                this.type = type;
            }

            /// <exception cref="NotSupportedException">The measure type is not supported</exception>
            public Key(long instrumentFid, SurveyMeasureElementType type)
            {
                this.instrumentFid = instrumentFid;
                // Maps a measure element to the group that collects it. For example, S1, S2 and
                // SHz all give Distance, so Key(42, S2) equals Key(42, Distance). Any element type
                // without a case here throws NotSupportedException.
                switch (type)
                {
                    case SurveyMeasureElementType.Direction:
                        this.type = SurveyObservationGroupType.DirectionAngle;
                        break;

                    case SurveyMeasureElementType.S1:
                    case SurveyMeasureElementType.S2:
                    case SurveyMeasureElementType.SHz:
                        this.type = SurveyObservationGroupType.Distance;
                        break;

                    case SurveyMeasureElementType.Bearing:
                        this.type = SurveyObservationGroupType.Bearing;
                        break;

                    case SurveyMeasureElementType.V1:
                    case SurveyMeasureElementType.V2:
                    case SurveyMeasureElementType.OldV2:
                        this.type = SurveyObservationGroupType.VerticalAngle;
                        break;

                    // Wx and Wy go to the horizontal CoordinateTransformation group and Wz alone
                    // goes to HeightTransformation, in line with the horizontal and vertical split
                    // above.
                    case SurveyMeasureElementType.Wx:
                    case SurveyMeasureElementType.Wy:
                        this.type = SurveyObservationGroupType.CoordinateTransformation;
                        break;

                    case SurveyMeasureElementType.Wz:
                        this.type = SurveyObservationGroupType.HeightTransformation;
                        break;

                    case SurveyMeasureElementType.dHt:
                        this.type = SurveyObservationGroupType.HeightDifference;
                        break;

                    case SurveyMeasureElementType.Easting:
                    case SurveyMeasureElementType.Northing:
                        this.type = SurveyObservationGroupType.Coordinate;
                        break;

                    case SurveyMeasureElementType.Height:
                        this.type = SurveyObservationGroupType.Height;
                        break;

                    default:
                        throw new NotSupportedException();
                }

            }

            public long InstrumentFID
            {
                get { return instrumentFid; }
            }

            public SurveyObservationGroupType Type
            {
                get { return type; }
            }

            public override int GetHashCode()
            {
                // XOR of the two field hashes, so equal keys always share a hash; unequal keys
                // that collide only slow the lookup, because Equals still compares both fields.
                return instrumentFid.GetHashCode() ^ type.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // Only another Key can be equal; null or a non-Key object gives false instead of
                // throwing.
                var key = obj as Key;
                if (key == null)
                {
                    return false;
                }

                if (key.InstrumentFID == InstrumentFID && key.Type == Type)
                    return true;

                return false;
            }
        }

        #region DataTable specifications
        /// <summary>
        /// Each member links a property to its column name and database converter; the double
        /// columns all use DoubleIncInfSurveyDBConverter, while the count, the FIDs, the type and
        /// the flag each use their own converter.
        /// </summary>
        [DataTable("TB_SUR_OBSERVATIONGROUP", true, false)]
        public enum DataColumnDefinition
        {
            [DataColumn("ID_TYPE", typeof(IntSurveyDBConverter))]
            IdType = 0,
            [DataColumn("OBSERVATIONSCOUNT", typeof(IntSurveyDBConverter))]
            ObservationsCount = 1,
            [DataColumn("STANDARDDEVIATION", typeof(DoubleIncInfSurveyDBConverter))]
            StandardDeviation = 2,
            [DataColumn("SO_COMP", typeof(DoubleIncInfSurveyDBConverter))]
            SoComp = 3,
            [DataColumn("REDUNDANCEFRACTION", typeof(DoubleIncInfSurveyDBConverter))]
            RedundanceFraction = 4,
            [DataColumn("QUOTIENT", typeof(DoubleIncInfSurveyDBConverter))]
            Quotient = 5,
            [DataColumn("CHI2TEST", typeof(DoubleIncInfSurveyDBConverter))]
            Chi2Test = 6,
            [DataColumn("FID_CALCPROJECT", typeof(LongSurveyDBConverter))]
            FidCalcProject = 7,
            [DataColumn("FID_INSTRUMENT", typeof(LongSurveyDBConverter))]
            FidInstrument = 8,
            [DataColumn("STANDARDDEVIATION1", typeof(DoubleIncInfSurveyDBConverter))]
            StandardDeviation1 = 9,
            [DataColumn("STANDARDDEVIATION2", typeof(DoubleIncInfSurveyDBConverter))]
            StandardDeviation2 = 10,
            [DataColumn("STANDARDDEVIATION3", typeof(DoubleIncInfSurveyDBConverter))]
            StandardDeviation3 = 11,
            [DataColumn("CENTERINGERROR", typeof(DoubleIncInfSurveyDBConverter))]
            CenteringError = 12,
            [DataColumn("ACTIVE", typeof(BoolSurveyDBConverter))]
            Active = 13
        }
        #endregion
        
        /// <summary>
        /// The numbers are the stored ID_TYPE values that the Type property casts to, so
        /// renumbering a member changes how existing rows are read; each member also names a
        /// localized description key.
        /// </summary>
        public enum SurveyObservationGroupType
        {
            [LRKeyDescription("ObservationGroupDirectionAngle")]
            DirectionAngle = 1,
            [LRKeyDescription("ObservationGroupDistance")]
            Distance = 2,
            [LRKeyDescription("ObservationGroupBearing")]
            Bearing = 3,
            [LRKeyDescription("ObservationGroupVerticalAngle")]
            VerticalAngle = 5,
            [LRKeyDescription("ObservationGroupCoordinateTransformation")]
            CoordinateTransformation = 6,
            [LRKeyDescription("ObservationGroupHeightTransformation")]
            HeightTransformation = 8,
            [LRKeyDescription("ObservationGroupHeightDifference")]
            HeightDifference = 9,
            [LRKeyDescription("ObservationGroupCoordinate")]
            Coordinate = 10,
            [LRKeyDescription("ObservationGroupHeight")]
            Height = 12,
        }
    }
}
