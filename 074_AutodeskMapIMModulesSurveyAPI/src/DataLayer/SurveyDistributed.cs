/*
 * Wraps one row of the TB_SUR_DISTRIBUTED table as typed properties. Each property reads its value
 * through GetValue, keyed by a DataColumnDefinition member whose DataColumn attribute names the
 * column and its converter. The internal setters write through SetValue and then call
 * NotifyAndValidate with the property name. Instances wrap an existing feature, either loaded by
 * FID or passed in, and are marked Persistent, or they come from Create, which makes a new feature
 * and marks the wrapper New. The linked SurveyCalculationPoint is built only on first access and
 * then cached.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using System.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Represents a row from the TB_SUR_DISTRIBUTED table.
    /// </summary>
    public class SurveyDistributed : LightDataRowWrapper<SurveyDistributed.DataColumnDefinition>
    {
        #region Constructors

        /// <summary>
        /// Fetches the feature by FID before CreateStructure runs, since the structure is built
        /// from that row; the wrapper starts as Persistent.
        /// </summary>
        internal SurveyDistributed(TBConnection connection, long fidDistributed)
            : base(connection)
        {
            Feature row = this.GetFeature(fidDistributed);
            CreateStructure(row, State.Persistent);
        }

        /// <summary>
        /// Wraps a feature that is already loaded, as Create and the SurveyDistributeds list loader
        /// do, and gives it the Persistent state.
        /// </summary>
        internal SurveyDistributed(TBConnection connection, Feature feature)
            : base(connection)
        {
            CreateStructure((Feature)feature, State.Persistent);
        }

        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Gets the FID of the feature
        /// </summary>
        public long FID
        {
            // The FID comes from the base wrapper's FeatureFID and not from a column entry,
            // because DataColumnDefinition lists no FID column.
            get { return this.FeatureFID; }
        }
        /// <summary>
        /// Gets the FID of the associated SurveyCalculationPoint
        /// </summary>
        public long FIDCalculationPoint
        {
            // The direct cast unboxes, so GetValue must return a boxed long for this column; any
            // other runtime type throws InvalidCastException.
            get { return (long)GetValue(DataColumnDefinition.FidCalcPoint); }
            internal set
            {
                SetValue(DataColumnDefinition.FidCalcPoint, value);
                NotifyAndValidate(nameof(FIDCalculationPoint));
            }
        }

        private SurveyCalculationPoint surCalculationPoint;
        /// <summary>
        /// Returns associated SurveyCalculationPoint object
        /// </summary>
        public SurveyCalculationPoint SurveyCalculationPoint
        {
            get
            {
                // long.MinValue marks "no linked point": while FIDCalculationPoint holds it, the
                // getter returns null and checks again on every call. For a FID of 42, the first
                // call creates the point and later calls return that same instance.
                if (surCalculationPoint == null && FIDCalculationPoint != long.MinValue)
                {
                    surCalculationPoint = new SurveyCalculationPoint(this.Connection, this.FIDCalculationPoint);
                }

                return surCalculationPoint;
            }
        }

        /// <summary>
        /// Gets the topobase user
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.TopobaseUser)]
        public string TopobaseUser
        {
            get { return (string)GetValue(DataColumnDefinition.TopobaseUser); }
            internal set
            {
                // An identical value returns at once, with no write and no notification. The
                // comparison is ordinal and runs before trimming, so "P1 " against a stored "P1"
                // still passes and writes "P1" again.
                if (!string.Equals(value, this.TopobaseUser))
                {
                    if (value != null)
                    {
                        // Only non-null input is trimmed; null is stored as null.
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.TopobaseUser, value);
                    NotifyAndValidate(nameof(TopobaseUser));
                }
            }
        }

        /// <summary>
        /// Gets the document name
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.DocumentName)]
        public string DocumentName
        {
            get { return (string)GetValue(DataColumnDefinition.DocumentName); }
            internal set
            {
                // Same rule as TopobaseUser: skip when unchanged, trim non-null input, then write
                // and notify.
                if (!string.Equals(value, this.DocumentName))
                {
                    if (value != null)
                    {
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.DocumentName, value);
                    NotifyAndValidate(nameof(DocumentName));
                }
            }
        }

        /// <summary>
        /// Gets the name of the feature class
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FClassName)]
        public string FeatureClassName
        {
            get { return (string)GetValue(DataColumnDefinition.FClassName); }
            internal set
            {
                if (!string.Equals(value, this.FeatureClassName))
                {
                    if (value != null)
                    {
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.FClassName, value);
                    NotifyAndValidate(nameof(FeatureClassName));
                }
            }
        }

        /// <summary>
        /// Gets the date and time of the distribution
        /// </summary>
        public DateTime DistDateTime
        {
            // Unboxing cast, so the converter must yield a DateTime for DIST_DATETIME; a null from
            // GetValue would throw NullReferenceException on unboxing.
            get { return (DateTime)GetValue(DataColumnDefinition.DistDateTime); }
            internal set
            {
                SetValue(DataColumnDefinition.DistDateTime, value);
                NotifyAndValidate(nameof(DistDateTime));
            }
        }

        /// <summary>
        /// Gets if it is the first created Vertex
        /// </summary>
        public bool NewPoint
        {
            // Unboxes a bool produced by BoolSurveyDBConverter; the same cast rule applies to
            // InsertSuccessful, DistributedPlanimetry and DistributedHeight.
            get { return (bool)GetValue(DataColumnDefinition.NewPoint); }
            internal set
            {
                SetValue(DataColumnDefinition.NewPoint, value);
                NotifyAndValidate(nameof(NewPoint));
            }
        }

        /// <summary>
        /// Gets if the distributed element is inserted successful in the database
        /// </summary>
        public bool InsertSuccessful
        {
            get { return (bool)GetValue(DataColumnDefinition.Success); }
            internal set
            {
                SetValue(DataColumnDefinition.Success, value);
                NotifyAndValidate(nameof(InsertSuccessful));
            }
        }

        /// <summary>
        /// Gets the error message
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FailedMessage)]
        public string FailedMessage
        {
            get { return (string)GetValue(DataColumnDefinition.FailedMessage); }
            internal set
            {
                // Same skip, trim and notify pattern as the other string setters.
                if (!string.Equals(value, this.FailedMessage))
                {
                    if (value != null)
                    {
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.FailedMessage, value);
                    NotifyAndValidate(nameof(FailedMessage));
                }
            }
        }

        /// <summary>
        /// Gets if the planimetry was distributed
        /// </summary>
        public bool DistributedPlanimetry
        {
            get { return (bool)GetValue(DataColumnDefinition.DistrPlani); }
            internal set
            {
                SetValue(DataColumnDefinition.DistrPlani, value);
                NotifyAndValidate(nameof(DistributedPlanimetry));
            }
        }

        /// <summary>
        /// Gets if the height was distributed
        /// </summary>
        public bool DistributedHeight
        {
            get { return (bool)GetValue(DataColumnDefinition.DistrHeight); }
            internal set
            {
                SetValue(DataColumnDefinition.DistrHeight, value);
                NotifyAndValidate(nameof(DistributedHeight));
            }
        }

        /// <summary>
        /// Gets the point number
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.PointNumber)]
        public string PointNumber
        {
            get { return (string)GetValue(DataColumnDefinition.PointNumber); }
            internal set
            {
                if (!string.Equals(value, this.PointNumber))
                {
                    if (value != null)
                    {
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.PointNumber, value);
                    NotifyAndValidate(nameof(PointNumber));
                }
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Builds a new feature with CreateFeature and wraps it through the feature constructor,
        /// which marks it Persistent. SetInitialState(State.New) then overrides that state, so it
        /// must come after construction.
        /// </summary>
        public static SurveyDistributed Create(TBConnection connection)
        {
            Feature feature = CreateFeature(connection);

            SurveyDistributed newSurDef = new SurveyDistributed(connection, feature);
            newSurDef.SetInitialState(State.New);
            return newSurDef;
        }

        /// <summary>
        /// Enum that defines the columns of the Distributed data table
        /// </summary>
        [DataTable("TB_SUR_DISTRIBUTED", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// Each member binds a property to a column and a converter type; the getters' casts
            /// follow the converter: Long to long, String to string, DateTime to DateTime, Bool to
            /// bool.
            /// </summary>
            [DataColumn("FID_CALC_POINT", typeof(LongSurveyDBConverter))]
            FidCalcPoint,
            [DataColumn("TOPOBASE_USER", typeof(StringSurveyDBConverter))]
            TopobaseUser,
            [DataColumn("DOCUMENT_NAME", typeof(StringSurveyDBConverter))]
            DocumentName,
            [DataColumn("FCLASS_NAME", typeof(StringSurveyDBConverter))]
            FClassName,
            [DataColumn("DIST_DATETIME", typeof(DateTimeSurveyDBConverter))]
            DistDateTime,
            [DataColumn("NEW_POINT", typeof(BoolSurveyDBConverter))]
            NewPoint,
            [DataColumn("SUCCESS", typeof(BoolSurveyDBConverter))]
            Success,
            [DataColumn("FAILED_MESSAGE", typeof(StringSurveyDBConverter))]
            FailedMessage,
            [DataColumn("DISTR_PLANI", typeof(BoolSurveyDBConverter))]
            DistrPlani,
            [DataColumn("DISTR_HEIGHT", typeof(BoolSurveyDBConverter))]
            DistrHeight,
            [DataColumn("POINTNUMBER", typeof(StringSurveyDBConverter))]
            PointNumber,
        }
    }
}
