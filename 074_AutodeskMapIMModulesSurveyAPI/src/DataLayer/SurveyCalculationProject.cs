/*
 * Wraps one row of the TB_SUR_CALC_PROJECT table as a survey calculation project. Typed properties
 * read and write its columns through the enum mapping below, and most setters write and notify
 * only when the value actually changes. Child collections (sessions, field points, calculation
 * points, messages, observation groups, control distances and result objects) are created lazily
 * on first read and cached in fields until ResetCache or Reload drops them. The Reset methods run
 * before each calculation step and clear results, point references and messages from that step
 * onward; some deletions they request are only flags, carried out later by Save, which saves the
 * row first and then the loaded children. Clone builds a new-state copy whose sessions, measures,
 * field points and control distances are cloned and rewired to each other, and DeleteCascade
 * removes the project's sessions before marking and saving the project as deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;
using Resources = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// Each of the three class-level rules names a static check method of this class by a type
    /// string and a method-name string, so those strings must keep matching CheckRequiredCalculate,
    /// CheckRequiredReduction and CheckRequiredReductionHeight further down.
    /// </summary>
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyCalculationProject, Autodesk.Map.IM.Modules.Survey.API", "CheckRequiredCalculate", ErrorMessageKey = "ValidationMsgCalculatePlanimetryOrCalculateAltimetryIsRequired")]
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyCalculationProject, Autodesk.Map.IM.Modules.Survey.API", "CheckRequiredReduction", ErrorMessageKey = "ValidationMsgReductionModuleAndReferenceframeIsRequired")]
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyCalculationProject, Autodesk.Map.IM.Modules.Survey.API", "CheckRequiredReductionHeight", ErrorMessageKey = "ValidationMsgReductionHeightIsRequired")]
    [DebuggerDisplay("{typeof(SurveyCalculationProject).FullName}, FID: {FID}, Name: {Name}")]
    public class SurveyCalculationProject: LightDataRowWrapper<SurveyCalculationProject.DataColumnDefinition>, ICloneable
    {
        #region --- Attributes Enum --

        /// <summary>
        /// Maps each member to a column of TB_SUR_CALC_PROJECT with a converter type. The getters
        /// below unbox GetValue results straight to bool, double, int or long, so each converter
        /// must return exactly that type for its column, or the cast throws.
        /// </summary>
        [DataTable("TB_SUR_CALC_PROJECT", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// Property names often differ from the member names (HeightReduction backs
            /// HeightForReduction, MinZi backs MinZIThreshold, FidProject backs ParentFID,
            /// ApprOrientationT backs ApprOrientationThreshold), so trace a column by its member,
            /// not by its property name.
            /// </summary>
            [DataColumn("NAME", typeof(StringSurveyDBConverter))] Name
            , [DataColumn("DESCRIPTION", typeof(StringSurveyDBConverter))] Description
            , [DataColumn("REDUCE_DISTANCES", typeof(BoolSurveyDBConverter))] ReduceDistances
            , [DataColumn("CALCULATE_HEIGHTS", typeof(BoolSurveyDBConverter))] CalculateHeights
            , [DataColumn("CALCULATE_PLANIMETRY", typeof(BoolSurveyDBConverter))] CalculatePlanimetry
            , [DataColumn("MAX_WI", typeof(DoubleSurveyDBConverter))] MaxWI
            , [DataColumn("ERROR_SECOND_TYPE", typeof(DoubleSurveyDBConverter))] ErrorSecondType
            , [DataColumn("MAX_COORD_INCREASE", typeof(DoubleSurveyDBConverter))] MaxCoordIncrease
            , [DataColumn("MAX_ITERATIONS", typeof(IntSurveyDBConverter))] MaxIterations
            , [DataColumn("APPR_ORIENTATION_THRESHOLD", typeof(DoubleSurveyDBConverter))] ApprOrientationT
            , [DataColumn("REFRACTION_COEFFICIENT", typeof(DoubleSurveyDBConverter))] RefractionCoeff
            , [DataColumn("STD_REFRACTION_COEFFICIENT", typeof(DoubleSurveyDBConverter))] StdRefractionCoeff
            , [DataColumn("MIN_ZI", typeof(DoubleSurveyDBConverter))] MinZi
            , [DataColumn("MIN_CHI2TEST", typeof(DoubleSurveyDBConverter))] MinChi2Test
            , [DataColumn("FID_PROJECT", typeof(LongSurveyDBConverter))] FidProject
            , [DataColumn("NB_OBS", typeof(LongSurveyDBConverter))] NbObs
            , [DataColumn("NB_UNK", typeof(LongSurveyDBConverter))] NbUnk
            , [DataColumn("SO_COMP", typeof(DoubleIncInfSurveyDBConverter))] SOComp
            , [DataColumn("CHI2_TEST", typeof(DoubleIncInfSurveyDBConverter))] Chi2Test
            , [DataColumn("NB_ITER", typeof(LongSurveyDBConverter))] NbIter
            , [DataColumn("NB_OBS_ALT", typeof(LongSurveyDBConverter))] NbObsAlt
            , [DataColumn("NB_UNK_ALT", typeof(LongSurveyDBConverter))] NbUnkAlt
            , [DataColumn("SO_COMP_ALT", typeof(DoubleIncInfSurveyDBConverter))] SOCompAlt
            , [DataColumn("CHI2_TEST_ALT", typeof(DoubleIncInfSurveyDBConverter))] Chi2TestAlt
            , [DataColumn("NB_ITER_ALT", typeof(LongSurveyDBConverter))] NbIterAlt
            , [DataColumn("HEIGHT_REDUCTION", typeof(DoubleSurveyDBConverter))] HeightReduction
            , [DataColumn("CURRENT_CALC_STEP", typeof(IntSurveyDBConverter))] CurrentCalcStep
            , [DataColumn("SESSION_COUNT", typeof(IntSurveyDBConverter))] SessionCount
            , [DataColumn("ONE_SIDE_VERTICAL_FACTOR", typeof(DoubleSurveyDBConverter))] OneSideVerticalFactor
            , [DataColumn("CD_TOLERANCE", typeof(DoubleSurveyDBConverter))] ControlDistanceTolerance
            , [DataColumn("REDUCTION_SYSTEM_ID", typeof(StringSurveyDBConverter))] ReductionSystemID
        }

        #endregion

        #region --- Attributes ---

        /// <summary>
        /// Created on the first read of Sessions and reused until ResetCache. Save checks it for
        /// null, and Clone adds to it directly, so both rely on that getter having run first.
        /// </summary>
        private SurveySessions surSessions;
        /// <summary>
        /// The session of type TBFixpointSession. It is found by loadMoveablePointSession or
        /// created by MoveablePointsSession, and is null while the project has none.
        /// </summary>
        internal SurveySession surMoveableSession;
        /// <summary>
        /// True once Sessions has been scanned for the fixpoint session, even when none was found.
        /// ResetMoveablePointSessionCache clears it so that the next read scans again.
        /// </summary>
        private bool isMoveableSessionLoad;
        /// <summary>
        /// Field points of the project. LoadFieldPoints fills it with all type lists, while Clone
        /// starts it with the None type list and adds the cloned points to it.
        /// </summary>
        private SurveyFieldPoints surFieldPointsCache;
        /// <summary>
        /// Calculated points. Null until CalculationPoints is read; that getter builds the set
        /// without the project while deleteCalcPoints is pending.
        /// </summary>
        private SurveyCalculationPoints surCalculationPoints;
        /// <summary>
        /// Set by clearCompensationResults. Save then deletes the project's netplan lines in the
        /// database and clears the flag.
        /// </summary>
        private bool deleteNetplanLines;
        /// <summary>
        /// Set when results are cleared while calculation points are not loaded. Save then deletes
        /// every TB_SUR_CALC_POINT row of the project with one call, instead of removing loaded
        /// items one by one.
        /// </summary>
        private bool deleteCalcPoints;
        /// <summary>
        /// Set by ResetCalculationStep and ResetToIdenticalPointStep so that
        /// clearCompensationResults removes every result, even when the step and iteration counts
        /// would not call for it. Only ResetBeforeConnectingPointSearch sets it back to false.
        /// </summary>
        private bool resetCalcStep;
        /// <summary>
        /// Messages of earlier calculation steps, loaded by project FID on the first read of
        /// Messages.
        /// </summary>
        private SurveyMessages surMessages;
        /// <summary>
        /// Cached distribution list. It exists only while CurrentCalculationStep is at least
        /// CalculateProject, and it is dropped on a lower step or when results are cleared.
        /// </summary>
        private SurveyDistributions surDistributions;
        /// <summary>
        /// Cached planimetric result. It is kept only while the step is at least CalculateProject
        /// and CalculatePlanimetry is on.
        /// </summary>
        private SurveyCompensationResultPlanimetry surCompensationResultPlanimetry;
        /// <summary>
        /// Cached altimetric result. It is kept only while the step is at least CalculateProject
        /// and CalculateHeights is on.
        /// </summary>
        private SurveyCompensationResultAltimetry surCompensationResultAltimetry;
        /// <summary>
        /// Observation groups loaded by project FID. clearCompensationResults deactivates and
        /// clears each of them.
        /// </summary>
        private SurveyObservationGroups surObservationGroups;
        /// <summary>
        /// Control distances of the project. Clone copies them with both field point references
        /// unset.
        /// </summary>
        private SurveyControlDistances surControlDistances;

        #endregion

        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyCalculationProject" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fidCalcProject">The fid calc project.</param>
        public SurveyCalculationProject(TBConnection connection, Int64 fidCalcProject)
            : base(connection)
        {
            // Reads the project row by FID, then wraps it in the Persistent state rather than New.
            Feature sessionFeature = GetFeature(fidCalcProject);

            CreateStructure(sessionFeature, State.Persistent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyCalculationProject"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="feature">The feature.</param>
        public SurveyCalculationProject(TBConnection connection, Feature feature)
            : base(connection)
        {
            // Wraps a feature that is already loaded. The static Create and Clone use this
            // constructor and then switch the state to New themselves.
            CreateStructure(feature, State.Persistent);
        }

        #endregion

        #region --- Properties ---

        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgNameIsRequired")]
        [TableColumnValidationRule(DataColumnDefinition.Name)]
        public string Name
        {
            get { return (string)GetValue(DataColumnDefinition.Name); }
            set
            {
                // The change check compares the raw input before trimming. So writing " Survey "
                // when Name is "Survey" still stores the trimmed, equal value and raises a
                // notification.
                if (!string.Equals(value, Name))
                {
                    if (value != null)
                    {
                        // Only non-null input is trimmed; null is stored unchanged.
                        value = value.Trim();
                    }

                    SetValue(DataColumnDefinition.Name, value);
                    // NotifyAndValidate takes the property name as a string, so that string must
                    // match the property name, not the column member.
                    NotifyAndValidate("Name");
                }
            }
        }

        [TableColumnValidationRule(DataColumnDefinition.Description)]
        public string Description
        {
            get { return (string)GetValue(DataColumnDefinition.Description); }
            set
            {
                // Uses the same trim-after-compare as Name, but without the required-string rule.
                if (!string.Equals(value, Description))
                {
                    if (value != null)
                    {
                        value = value.Trim();
                    }

                    SetValue(DataColumnDefinition.Description, value);
                    NotifyAndValidate("Description");
                }
            }
        }

        /// <summary>
        /// While this is true, CheckRequiredReductionHeight also requires HeightForReduction to be
        /// set.
        /// </summary>
        public bool ReduceDistances
        {
            get { return (bool)GetValue(DataColumnDefinition.ReduceDistances); }
            set
            {
                if (ReduceDistances != value)
                {
                    SetValue(DataColumnDefinition.ReduceDistances, value);
                    NotifyAndValidate("ReduceDistances");
                }
            }
        }

        /// <summary>
        /// Must lie between 0 and double.MaxValue. The unset marker, double.MinValue, falls outside
        /// this range, and CheckRequiredReductionHeight treats it as missing only while
        /// ReduceDistances is on.
        /// </summary>
        [RangeDoubleValidationRule(0d, double.MaxValue, ErrorMessageKey = "ValidationMsgAverageReductionHeightMustBeAbove0")]
        [TableColumnValidationRule(DataColumnDefinition.HeightReduction)]
        public double HeightForReduction
        {
            get { return (double)GetValue(DataColumnDefinition.HeightReduction); }
            set
            {
                if (HeightForReduction != value)
                {
                    SetValue(DataColumnDefinition.HeightReduction, value);
                    NotifyAndValidate("HeightForReduction");
                }
            }
        }

        /// <summary>
        /// CheckRequiredCalculate needs at least one of CalculatePlanimetry and CalculateHeights to
        /// be true. This flag also decides whether CompensationResultPlanimetry is built.
        /// </summary>
        public bool CalculatePlanimetry
        {
            get { return (bool)GetValue(DataColumnDefinition.CalculatePlanimetry); }
            set
            {
                if (CalculatePlanimetry != value)
                {
                    SetValue(DataColumnDefinition.CalculatePlanimetry, value);
                    NotifyAndValidate("CalculatePlanimetry");
                }
            }
        }

        /// <summary>
        /// This flag also decides whether CompensationResultAltimetry is built, and it counts
        /// toward CheckRequiredCalculate.
        /// </summary>
        public bool CalculateHeights
        {
            get { return (bool)GetValue(DataColumnDefinition.CalculateHeights); }
            set
            {
                if (CalculateHeights != value)
                {
                    SetValue(DataColumnDefinition.CalculateHeights, value);
                    NotifyAndValidate("CalculateHeights");
                }
            }
        }

        /// <summary>
        /// The required rule uses double.MinValue as its initial value, the same marker that means
        /// unset elsewhere in this class. A set value must lie between 0 and 20.
        /// </summary>
        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgMaximumNormalizedMeasureValueIsRequired")]
        [RangeDoubleValidationRule(0, 20, ErrorMessageKey = "ValidationMsgMaximumNormalizedMeasureValueRange")]
        public double MaxWI
        {
            get { return (double)GetValue(DataColumnDefinition.MaxWI); }
            set
            {
                if (MaxWI != value)
                {
                    SetValue(DataColumnDefinition.MaxWI, value);
                    NotifyAndValidate("MaxWI");
                }
            }
        }

        /// <summary>
        /// Required, with a range of 0 to 1.
        /// </summary>
        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgErrorOfSecondTypeValueIsRequired")]
        [RangeDoubleValidationRule(0d, 1d, ErrorMessageKey = "ValidationMsgErrorOfSecondTypeValueRange")]
        public double ErrorSecondType
        {
            get { return (double)GetValue(DataColumnDefinition.ErrorSecondType); }
            set
            {
                if (ErrorSecondType != value)
                {
                    SetValue(DataColumnDefinition.ErrorSecondType, value);
                    NotifyAndValidate("ErrorSecondType");
                }
            }
        }

        /// <summary>
        /// The lower bound is 1e-8, so zero is rejected while any positive value up to 1 passes,
        /// for example 0.001.
        /// </summary>
        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgMaximumCoordinateIncreaseValueIsRequired")]
        [RangeDoubleValidationRule(0.00000001, 1d, ErrorMessageKey = "ValidationMsgMaximumCoordinateIncreaseValueRange")]
        public double MaxCoordIncrease
        {
            get { return (double)GetValue(DataColumnDefinition.MaxCoordIncrease); }
            set
            {
                if (MaxCoordIncrease != value)
                {
                    SetValue(DataColumnDefinition.MaxCoordIncrease, value);
                    NotifyAndValidate("MaxCoordIncrease");
                }
            }
        }

        /// <summary>
        /// Stored as int. The required rule treats int.MinValue as unset, and the range allows 1 to
        /// 20 iterations.
        /// </summary>
        [RequiredIntValidationRule(InitialValue = int.MinValue, ErrorMessageKey = "ValidationMsgMaximumNumberOfIterationsValueIsRequired")]
        [RangeIntValidationRule(1, 20, ErrorMessageKey = "ValidationMsgMaximumNumberOfIterationsValueRange")]
        public int MaxIterations
        {
            get { return (int)GetValue(DataColumnDefinition.MaxIterations); }
            set
            {
                if (MaxIterations != value)
                {
                    SetValue(DataColumnDefinition.MaxIterations, value);
                    NotifyAndValidate("MaxIterations");
                }
            }
        }

        /// <summary>
        /// Range 1e-7 to 0.9, read from the APPR_ORIENTATION_THRESHOLD column through the
        /// ApprOrientationT member.
        /// </summary>
        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgOrientationThresholdValueIsRequired")]
        [RangeDoubleValidationRule(0.0000001, 0.9, ErrorMessageKey = "ValidationMsgOrientationThresholdValueRange")]
        [TableColumnValidationRule(DataColumnDefinition.ApprOrientationT)]
        public double ApprOrientationThreshold
        {
            get { return (double)GetValue(DataColumnDefinition.ApprOrientationT); }
            set
            {
                if (ApprOrientationThreshold != value)
                {
                    SetValue(DataColumnDefinition.ApprOrientationT, value);
                    NotifyAndValidate("ApprOrientationThreshold");
                }
            }
        }

        /// <summary>
        /// Has no required rule, only a range of 0 to 0.5, so an unset value is not reported as
        /// missing here.
        /// </summary>
        [RangeDoubleValidationRule(0, 0.5, ErrorMessageKey = "ValidationMsgRefractionCoefficientValueRange")]
        public double RefractionCoefficient
        {
            get { return (double)GetValue(DataColumnDefinition.RefractionCoeff); }
            set
            {
                if (RefractionCoefficient != value)
                {
                    SetValue(DataColumnDefinition.RefractionCoeff, value);
                    NotifyAndValidate("RefractionCoefficient");
                }
            }
        }

        /// <summary>
        /// Checked against the same 0 to 0.5 range as RefractionCoefficient, but with its own
        /// message key.
        /// </summary>
        [RangeDoubleValidationRule(0, 0.5, ErrorMessageKey = "ValidationMsgStandardDeviationOfTheRefractionCoefficientValueRange")]
        public double StdRefractionCoefficient
        {
            get { return (double)GetValue(DataColumnDefinition.StdRefractionCoeff); }
            set
            {
                if (StdRefractionCoefficient != value)
                {
                    SetValue(DataColumnDefinition.StdRefractionCoeff, value);
                    NotifyAndValidate("StdRefractionCoefficient");
                }
            }
        }

        /// <summary>
        /// Required, with a range of 0 to 5.
        /// </summary>
        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgOneSideVerticalFactorValueIsRequired")]
        [RangeDoubleValidationRule(0, 5, ErrorMessageKey = "ValidationMsgOneSideVerticalFactorValueRange")]
        public double OneSideVerticalFactor
        {
            get { return (double)GetValue(DataColumnDefinition.OneSideVerticalFactor); }
            set
            {
                if (OneSideVerticalFactor != value)
                {
                    SetValue(DataColumnDefinition.OneSideVerticalFactor, value);
                    NotifyAndValidate("OneSideVerticalFactor");
                }
            }
        }

        /// <summary>
        /// EqualsMinimumIsValid = false makes the minimum exclusive: 0 fails while 0.001 passes.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.ControlDistanceTolerance)]
        [RangeDoubleValidationRule(0, double.MaxValue, EqualsMinimumIsValid = false, ErrorMessageKey = "ValidationMsgControlDistanceToleranceRange")]
        public double ControlDistanceTolerance
        {
            get { return (double)GetValue(DataColumnDefinition.ControlDistanceTolerance); }
            set
            {
                if (ControlDistanceTolerance != value)
                {
                    SetValue(DataColumnDefinition.ControlDistanceTolerance, value);
                    NotifyAndValidate("ControlDistanceTolerance");
                }
            }
        }

        /// <summary>
        /// Required, with a range of 0 to 100.
        /// </summary>
        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgMinChi2TestThresholdIsRequired")]
        [RangeDoubleValidationRule(0, 100, ErrorMessageKey = "ValidationMsgMinChi2TestThresholdRange")]
        public double MinChi2TestThreshold
        {
            get { return (double)GetValue(DataColumnDefinition.MinChi2Test); }
            set
            {
                // The setter ignores negative input and double.MinValue without storing or
                // notifying, so those values never reach the row through this property and the old
                // value stays.
                if (MinChi2TestThreshold != value && value >= 0 && value != Double.MinValue)
                {
                    SetValue(DataColumnDefinition.MinChi2Test, value);
                    NotifyAndValidate("MinChi2TestThreshold");
                }
            }
        }

        [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgMinZIThresholdIsRequired")]
        [RangeDoubleValidationRule(0, 100, ErrorMessageKey = "ValidationMsgMinZIThresholdRange")]
        public double MinZIThreshold
        {
            get { return (double)GetValue(DataColumnDefinition.MinZi); }
            set
            {
                // Uses the same silent filter as MinChi2TestThreshold; for example, setting -1
                // leaves the current value untouched.
                if (MinZIThreshold != value && value >= 0 && value != Double.MinValue)
                {
                    SetValue(DataColumnDefinition.MinZi, value);
                    NotifyAndValidate("MinZIThreshold");
                }
            }
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any compiled use of it fails. The getter returns
        /// a constant GUID and the setter discards its input.
        /// </summary>
        [Obsolete("The universal reduction module is fix used.", true)]
        public Guid? ReductionModuleID
        {
            get { return new Guid("4F94F107-C5B3-4E51-B485-521F9490C21B"); }
            set { }
        }

        /// <summary>
        /// CheckRequiredReduction rejects a null or empty value of this ID.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.ReductionSystemID)]
        public string ReductionSystemID
        {
            get { return (string)GetValue(DataColumnDefinition.ReductionSystemID); }
            set
            {
                if (ReductionSystemID != value)
                {
                    SetValue(DataColumnDefinition.ReductionSystemID, value);
                    NotifyAndValidate("ReductionSystemID");
                }
            }
        }

        /// <summary>
        /// Result counters are written only from within the assembly and are stored without a
        /// change check. Each write also raises change notices for DegreeOfFreedomPlan and
        /// AverageRedundancyPlan, which are computed and have no setters.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.NbObs)]
        public Int64 NumberOfObservationsPlan
        {
            get { return (Int64)GetValue(DataColumnDefinition.NbObs); }
            internal set
            {
                SetValue(DataColumnDefinition.NbObs, value);
                NotifyAndValidate("NumberOfObservationsPlan");
                NotifyPropertyChanged("DegreeOfFreedomPlan");
                NotifyPropertyChanged("AverageRedundancyPlan");
            }
        }

        /// <summary>
        /// Changing the unknowns changes both derived Plan values, so it notifies them as well.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.NbUnk)]
        public Int64 NumberOfUnknownsPlan
        {
            get { return (Int64)GetValue(DataColumnDefinition.NbUnk); }
            internal set
            {
                SetValue(DataColumnDefinition.NbUnk, value);
                NotifyAndValidate("NumberOfUnknownsPlan");
                NotifyPropertyChanged("DegreeOfFreedomPlan");
                NotifyPropertyChanged("AverageRedundancyPlan");
            }
        }

        /// <summary>
        /// Compensation result value. clearCompensationResults resets it to double.MinValue.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.SOComp)]
        public double S0Plan
        {
            get { return (double)GetValue(DataColumnDefinition.SOComp); }
            internal set
            {
                SetValue(DataColumnDefinition.SOComp, value);
                NotifyAndValidate("S0Plan");
            }
        }

        /// <summary>
        /// Result of the planimetric compensation. It is reset to double.MinValue together with the
        /// other Plan results.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.Chi2Test)]
        public double Chi2TestPlan
        {
            get { return (double)GetValue(DataColumnDefinition.Chi2Test); }
            internal set
            {
                SetValue(DataColumnDefinition.Chi2Test, value);
                NotifyAndValidate("Chi2TestPlan");
            }
        }

        /// <summary>
        /// clearCompensationResults also reads this value: any value other than long.MinValue makes
        /// it remove all results.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.NbIter)]
        public Int64 NumberOfIterationsPlan
        {
            get { return (Int64)GetValue(DataColumnDefinition.NbIter); }
            internal set
            {
                SetValue(DataColumnDefinition.NbIter, value);
                NotifyAndValidate("NumberOfIterationsPlan");
            }
        }

        /// <summary>
        /// Computed from the two counters. Either counter being long.MinValue (unset) yields
        /// int.MinValue. Example: 120 observations and 45 unknowns give 75; the long difference is
        /// cast to int.
        /// </summary>
        public int DegreeOfFreedomPlan
        {
            get
            {
                Int64 obs = NumberOfObservationsPlan;
                Int64 unk = NumberOfUnknownsPlan;
                if (obs == Int64.MinValue || unk == Int64.MinValue)
                {
                    return Int32.MinValue;
                }
                return (int)(obs - unk);
            }
        }

        /// <summary>
        /// Ratio of degree of freedom to observations, for example 75 / 120 = 0.625. Unset inputs
        /// give double.MinValue, and zero observations give 0 instead of dividing by zero.
        /// </summary>
        public double AverageRedundancyPlan
        {
            get
            {
                Int64 obs = NumberOfObservationsPlan;
                int dOf = DegreeOfFreedomPlan;
                if (obs == Int64.MinValue || dOf == Int32.MinValue)
                {
                    return double.MinValue;
                }
                if (obs == 0)
                {
                    return 0;
                }
                return ((double)dOf / obs);
            }
        }

        /// <summary>
        /// Altimetric counterpart of NumberOfObservationsPlan, with the same notifications for the
        /// Alt derived values.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.NbObsAlt)]
        public Int64 NumberOfObservationsAlt
        {
            get { return (Int64)GetValue(DataColumnDefinition.NbObsAlt); }
            internal set
            {
                SetValue(DataColumnDefinition.NbObsAlt, value);
                NotifyAndValidate("NumberOfObservationsAlt");
                NotifyPropertyChanged("DegreeOfFreedomAlt");
                NotifyPropertyChanged("AverageRedundancyAlt");
            }
        }

        /// <summary>
        /// Changing the altimetric unknowns changes both Alt derived values, so it notifies them.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.NbUnkAlt)]
        public Int64 NumberOfUnknownsAlt
        {
            get { return (Int64)GetValue(DataColumnDefinition.NbUnkAlt); }
            internal set
            {
                SetValue(DataColumnDefinition.NbUnkAlt, value);
                NotifyAndValidate("NumberOfUnknownsAlt");
                NotifyPropertyChanged("DegreeOfFreedomAlt");
                NotifyPropertyChanged("AverageRedundancyAlt");
            }
        }

        [TableColumnValidationRule(DataColumnDefinition.SOCompAlt)]
        public double S0Alt
        {
            get { return (double)GetValue(DataColumnDefinition.SOCompAlt); }
            internal set
            {
                SetValue(DataColumnDefinition.SOCompAlt, value);
                NotifyAndValidate("S0Alt");
            }
        }

        [TableColumnValidationRule(DataColumnDefinition.Chi2TestAlt)]
        public double Chi2TestAlt
        {
            get { return (double)GetValue(DataColumnDefinition.Chi2TestAlt); }
            internal set
            {
                SetValue(DataColumnDefinition.Chi2TestAlt, value);
                NotifyAndValidate("Chi2TestAlt");
            }
        }

        /// <summary>
        /// A set value here also makes clearCompensationResults remove all results.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.NbIterAlt)]
        public Int64 NumberOfIterationsAlt
        {
            get { return (Int64)GetValue(DataColumnDefinition.NbIterAlt); }
            internal set
            {
                SetValue(DataColumnDefinition.NbIterAlt, value);
                NotifyAndValidate("NumberOfIterationsAlt");
            }
        }

        /// <summary>
        /// Applies the same rule as DegreeOfFreedomPlan to the altimetric counters.
        /// </summary>
        public int DegreeOfFreedomAlt
        {
            get
            {
                Int64 obs = NumberOfObservationsAlt;
                Int64 unk = NumberOfUnknownsAlt;
                if (obs == Int64.MinValue || unk == Int64.MinValue)
                {
                    return Int32.MinValue;
                }
                return (int)(obs - unk);
            }
        }

        /// <summary>
        /// Applies the same rule as AverageRedundancyPlan; for example, 40 observations and 30
        /// unknowns give 10 / 40 = 0.25.
        /// </summary>
        public double AverageRedundancyAlt
        {
            get
            {
                Int64 obs = NumberOfObservationsAlt;
                int dOf = DegreeOfFreedomAlt;
                if (obs == Int64.MinValue || dOf == Int32.MinValue)
                {
                    return double.MinValue;
                }
                if (obs == 0)
                {
                    return 0;
                }
                return ((double)dOf / obs);
            }
        }

        /// <summary>
        /// The setter always writes and notifies, with no change check. ProjectFID is an alias of
        /// this property.
        /// </summary>
        public Int64 ParentFID
        {
            get { return (Int64)GetValue(DataColumnDefinition.FidProject); }
            set
            {
                SetValue(DataColumnDefinition.FidProject, value);
                NotifyAndValidate("ParentFID");
            }
        }

        public Int64 ProjectFID
        {
            get { return ParentFID; }
            set { ParentFID = value; }
        }

        /// <summary>
        /// Each read builds a new SurveyProject from ProjectFID, so two reads give two separate
        /// objects. The setter calls SetModified and then stores only the given project's FID.
        /// </summary>
        public SurveyProject Project
        {
            get { return new SurveyProject(Connection, ProjectFID); }
            set
            {
                SetModified();
                ProjectFID = value.FID;
            }
        }

        /// <summary>
        /// FID of the wrapped feature. Messages, ObservationGroups, the SQL filters and the cloned
        /// children all key on it.
        /// </summary>
        public Int64 FID
        {
            get { return FeatureFID; }
        }

        /// <summary>
        /// Exposes the base feature within the assembly.
        /// </summary>
        internal Feature Feature
        {
            get { return base.Feature; }
        }

        /// <summary>
        /// Reports only whether the scan has been made, not whether a session was found.
        /// </summary>
        public bool IsMoveableSessionLoad
        {
            get { return isMoveableSessionLoad; }
        }

        public SurveySession MoveablePointsSession
        {
            get
            {
                // Sessions are scanned only once per cache lifetime; later reads reuse
                // surMoveableSession.
                if (!isMoveableSessionLoad)
                {
                    loadMoveablePointSession();
                }

                // Reading this property can change the project. When no TBFixpointSession exists,
                // a new one is created and added to Sessions, SessionCount is incremented, and the
                // session's Ordering is set to the new count. Example: an unset SessionCount reads
                // as 0, so the new session gets Ordering 1.
                if (surMoveableSession == null)
                {
                    SurveySession tempSession = SurveySession.Create(Connection, false, SurveySessionType.TBFixpointSession);
                    Sessions.Add(tempSession);
                    SessionCount += 1;
                    tempSession.Ordering = SessionCount;

                    surMoveableSession = tempSession;
                }

                return surMoveableSession;
            }
        }

        public CalculationSteps CurrentCalculationStep
        {
            get
            {
                // CURRENT_CALC_STEP holds an int, and int.MinValue (unset) is reported as
                // CalculationSteps.None.
                if ((int)GetValue(DataColumnDefinition.CurrentCalcStep) == Int32.MinValue)
                {
                    return CalculationSteps.None;
                }
                return (CalculationSteps)GetValue(DataColumnDefinition.CurrentCalcStep);
            }
            set
            {
                // Setting the current value returns at once, with no write and no notification.
                if (CurrentCalculationStep == value)
                {
                    return;
                }

                // Undefined enum values throw here, before any clamping.
                if (!Enum.IsDefined(typeof(CalculationSteps), value))
                {
                    throw new UnexpectedException(String.Format(Resources.ExceptionMsgValueIsNotDefinedInEnum, typeof(CalculationSteps).ToString()));
                }

                CalculationSteps valueToSet = value;

                // Defined values below None or above Distribute are clamped to the nearer end, so
                // every value written through this setter lies between None and Distribute.
                if ((int)CalculationSteps.None > (int)value)
                {
                    valueToSet = CalculationSteps.None;
                }
                else if ((int)CalculationSteps.Distribute < (int)value)
                {
                    valueToSet = CalculationSteps.Distribute;
                }

                SetValue(DataColumnDefinition.CurrentCalcStep, valueToSet);
                NotifyAndValidate("CurrentCalculationStep");
            }
        }

        /// <summary>
        /// Private counter of sessions created through MoveablePointsSession; an unset value reads
        /// as 0. NextSessionSeq updates the same column directly in the database instead.
        /// </summary>
        private int SessionCount
        {
            get
            {
                if ((int)GetValue(DataColumnDefinition.SessionCount) == int.MinValue)
                {
                    return 0;
                }
                return (int)GetValue(DataColumnDefinition.SessionCount);
            }
            set
            {
                SetValue(DataColumnDefinition.SessionCount, value);
                NotifyAndValidate("SessionCount");
            }
        }

        /// <summary>
        /// Určuje zda jsou měření načtena.
        /// </summary>
        public bool IsSessionsLoaded
        {
            // True once Sessions has been read since the last ResetCache. It never loads anything
            // itself.
            get
            {
                if (surSessions != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Survey sessions in Calculation project
        /// </summary>
        public SurveySessions Sessions
        {
            // Created on first read and given this project. Clone and Save rely on the field
            // having been set through this getter.
            get
            {
                if (surSessions == null)
                {
                    surSessions = new SurveySessions(Connection, this);
                }
                return surSessions;
            }
        }

        /// <summary>
        /// Returns the Ordered view of the cached Sessions collection, creating that collection
        /// first if needed.
        /// </summary>
        internal ICollection<SurveySession> SessionsOrdered
        {
            get { return Sessions.Ordered; }
        }

        /// <summary>
        /// Lazy list autoloads polar sessions or erase if not exist.
        /// </summary>
        public SurveyTachymeterStations SessionsTachymeter
        {
            get
            {
                // Builds a new collection on every read. It is not stored in a field, so Save,
                // ResetCache and Reload do not reach it.
                return new SurveyTachymeterStations(Connection, this);
            }
        }

        /// <summary>
        /// Lazy list autoloads GPS sessions or erase if not exist.
        /// </summary>
        public SurveyGPSSessions SessionsGPS
        {
            get
            {
                // Also rebuilt on every read and never cached, like SessionsTachymeter.
                return new SurveyGPSSessions(Connection, this);
            }
        }

        /// <summary>
        /// Určuje zda jsou body načteny.
        /// </summary>
        public bool IsFieldPointsLoaded
        {
            get
            {
                // Tests only the cache field; the FieldPoints getter is what loads the points when
                // this is false.
                if (surFieldPointsCache != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Survey field points in Calculation Project.
        /// </summary>
        public SurveyFieldPoints FieldPoints
        {
            get
            {
                // All field point types are loaded on the first read. ResetCache drops the cache
                // through the internal setter.
                if (surFieldPointsCache == null)
                {
                    LoadFieldPoints();
                }

                return surFieldPointsCache;
            }
            internal set { surFieldPointsCache = value; }
        }

        /// <summary>
        /// Določuje zda jsou vypočtené body načteny.
        /// </summary>
        public bool IsCalculationPointsLoaded
        {
            get
            {
                if (surCalculationPoints != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Survey calculating points in Project.
        /// </summary>
        public SurveyCalculationPoints CalculationPoints
        {
            get
            {
                if (surCalculationPoints == null)
                {
                    // While a database delete of the calculation points is pending, the collection
                    // is built from the connection alone rather than from this project, so it does
                    // not start from rows that Save is about to delete. Points added to it are
                    // saved after that delete.
                    if (deleteCalcPoints)
                    {
                        surCalculationPoints = new SurveyCalculationPoints(Connection);
                    }
                    else
                    {
                        surCalculationPoints = new SurveyCalculationPoints(Connection, this);
                    }
                }

                return surCalculationPoints;
            }
            set
            {
                // The public setter replaces the cache, and Save saves whatever collection is held
                // here.
                surCalculationPoints = value;
            }
        }

        /// <summary>
        /// Messages, which was generated during last calculation.
        /// </summary>
        public SurveyMessages Messages
        {
            get
            {
                if (surMessages == null)
                {
                    // Loaded by project FID. ClearMessages reads surMessages directly right after
                    // calling this getter, which ensures the field is set.
                    surMessages = new SurveyMessages(Connection, FID);
                   
                }

                return surMessages;
            }
        }

        /// <summary>
        /// Active and passive observation groups.
        /// </summary>
        public SurveyObservationGroups ObservationGroups
        {
            get
            {
                if (surObservationGroups == null)
                {
                    // Keyed by the project FID. clearCompensationResults iterates these groups on
                    // every call.
                    surObservationGroups = new SurveyObservationGroups(Connection, FID);
                }

                return surObservationGroups;
            }
        }

        /// <summary>
        /// Control distances from previous calculations.
        /// </summary>
        public SurveyControlDistances ControlDistances
        {
            get
            {
                if (surControlDistances == null)
                {
                    // Built with the project object, unlike Messages and ObservationGroups, which
                    // take only the FID.
                    surControlDistances = new SurveyControlDistances(Connection, this);
                }

                return surControlDistances;
            }
        }

        /// <summary>
        /// Information about distribution of errors and observation groups activity.
        /// Creation depends of CurrentCalculationStep atribute.
        /// </summary>
        public SurveyDistributions DistributionList
        {
            get
            {
                // Below CalculateProject the cache is dropped and null is returned, so callers
                // must handle null. Once that step is reached, the list is built with this project
                // and a newly read Project.
                if (CurrentCalculationStep < CalculationSteps.CalculateProject)
                {
                    if (surDistributions != null)
                    {
                        surDistributions = null;
                    }
                    return null;
                }
                else
                {
                    if (surDistributions == null)
                    {
                        surDistributions = new SurveyDistributions(Connection, this, Project);
                    }
                    return surDistributions;
                }
            }
        }

        /// <summary>
        /// Data of last compensation result - Planimetric part.
        /// Creation depends of CurrentCalculationStep atribute.
        /// </summary>
        public SurveyCompensationResultPlanimetry CompensationResultPlanimetry
        {
            get
            {
                // Null unless the step is at least CalculateProject and CalculatePlanimetry is on.
                // Turning CalculatePlanimetry off drops the cached result on the next read.
                if (CurrentCalculationStep < CalculationSteps.CalculateProject ||
                    !CalculatePlanimetry)
                {
                    if (surCompensationResultPlanimetry != null)
                    {
                        surCompensationResultPlanimetry = null;
                    }
                    return null;
                }
                else
                {
                    if (surCompensationResultPlanimetry == null)
                    {
                        surCompensationResultPlanimetry = new SurveyCompensationResultPlanimetry(Connection,this);
                    }
                    return surCompensationResultPlanimetry;
                }
            }
        }

        /// <summary>
        /// Data of last compensation result - Altimetric part.
        /// Creation depends of CurrentCalculationStep atribute.
        /// </summary>
        public SurveyCompensationResultAltimetry CompensationResultAltimetry
        {
            get
            {
                // Null unless the step is at least CalculateProject and CalculateHeights is on.
                // Otherwise any cached altimetric result is dropped.
                if (CurrentCalculationStep < CalculationSteps.CalculateProject ||
                    !CalculateHeights)
                {
                    if (surCompensationResultAltimetry != null)
                    {
                        surCompensationResultAltimetry = null;
                    }
                    return null;
                }
                else
                {
                    if (surCompensationResultAltimetry == null)
                    {
                        surCompensationResultAltimetry = new SurveyCompensationResultAltimetry(Connection, this);
                    }
                    return surCompensationResultAltimetry;
                }
            }
        }

        /// <summary>
        /// Exposes the base feature class within the assembly.
        /// </summary>
        internal FeatureClass FeatureClass
        {
            get
            {
                return base.FeatureClass;
            }
        }

        #endregion

        #region --- Private Methods ---

        /// <summary>
        /// Clones without progress reporting.
        /// </summary>
        private SurveyCalculationProject Create(SurveyCalculationProject surCalcProject)
        {
            return Create(surCalcProject, null);
        }

        private SurveyCalculationProject Create(SurveyCalculationProject surCalcProject, IStatusDisplay progressForm)
        {
            // Progress has one step per source session; a project with no sessions still sets a
            // maximum of 1.
            if (progressForm != null)
            {
                int count = surCalcProject.Sessions.Count;
                progressForm.Maximum = count > 0 ? count : 1;
            }

            // duplicate Calculation Project itself
            SurveyCalculationProject tmpCalculationProject = new SurveyCalculationProject(surCalcProject.Connection, surCalcProject.CloneFeature());
            // The copy starts as a new row, not as an update of the source row.
            tmpCalculationProject.SetInitialState(State.New);

            string name = tmpCalculationProject.Name;
            // Prefixes the copied name with the resource text. If the prefixed name fails its
            // validation rules, the original name is restored.
            tmpCalculationProject.Name = Resources.PrefixCopyOf + name;
            if (!tmpCalculationProject.IsValidProperty("Name"))
            {
                tmpCalculationProject.Name = name;
            }

            // A step at or past CalculateProject is moved back to SearchExistingPoints; earlier
            // steps are kept.
            if (tmpCalculationProject.CurrentCalculationStep >= CalculationSteps.CalculateProject)
            {
                tmpCalculationProject.CurrentCalculationStep = CalculationSteps.SearchExistingPoints;
            }

            // referencing field point source of session
            SurveySessions allSessions = tmpCalculationProject.Sessions;
            // Maps each source field point FID to its clone, so every session and measure that
            // referred to one point ends up sharing a single copy. The Sessions read just above
            // ensures surSessions is set for the Add calls below.
            Dictionary<long, SurveyFieldPoint> fieldPointsHashTable = new Dictionary<long, SurveyFieldPoint>();
            // When nothing has been loaded, the cache is created with the None type list rather
            // than loaded with All, and only the cloned points are added to it.
            if (tmpCalculationProject.surFieldPointsCache == null)
            {
                tmpCalculationProject.surFieldPointsCache = new SurveyFieldPoints(tmpCalculationProject.Connection, tmpCalculationProject, SurveyFieldPointsTypeList.None);
            }
            foreach (SurveySession session in surCalcProject.Sessions)
            {
                // Each session is cloned and pointed at the copy's FID before it is added to the
                // copy.
                SurveySession tmpSession = (SurveySession)session.Clone();
                tmpSession.ProjectFID = tmpCalculationProject.FID;
                tmpCalculationProject.surSessions.Add(tmpSession);

                // long.MinValue means the session has no field point. Otherwise, for example, two
                // sessions on field point 42 clone it once and both receive that clone.
                if (tmpSession.FieldPointFID != long.MinValue)
                {
                    if (!fieldPointsHashTable.ContainsKey(tmpSession.FieldPointFID))
                    {
                        SurveyFieldPoint tmpFieldPoint = (SurveyFieldPoint)tmpSession.FieldPoint.Clone();
                        fieldPointsHashTable.Add(tmpSession.FieldPointFID, tmpFieldPoint);
                        tmpCalculationProject.surFieldPointsCache.Add(tmpFieldPoint);
                    }
                    tmpSession.FieldPoint = fieldPointsHashTable[tmpSession.FieldPointFID];
                }
                // Each measure's field point is replaced by the shared clone, which is cloned the
                // first time its FID is seen.
                foreach (SurveyMeasure measure in tmpSession.Measures)
                {
                    if (!fieldPointsHashTable.ContainsKey(measure.FieldPointFID))
                    {
                        SurveyFieldPoint tmpFieldPoint = (SurveyFieldPoint)measure.FieldPoint.Clone();
                        fieldPointsHashTable.Add(measure.FieldPointFID, tmpFieldPoint);
                        tmpCalculationProject.surFieldPointsCache.Add(tmpFieldPoint);
                    }
                    measure.FieldPoint = fieldPointsHashTable[measure.FieldPointFID];
                }

                if (progressForm != null)
                {
                    // Advances the progress by one step per cloned session.
                    progressForm.PerformStep();
                }
            }

            // referencing main point and point main measurement source of field points 
            foreach (SurveyFieldPoint fieldPoint in fieldPointsHashTable.Values)
            {
                // Detail points whose main point was also cloned get that clone's FID as
                // MainPointFID. Main points, and detail points whose main point is outside the
                // copied set, keep their value.
                if (!fieldPoint.IsMainPoint && fieldPointsHashTable.ContainsKey(fieldPoint.MainPointFID))
                {
                    fieldPoint.MainPointFID = fieldPointsHashTable[fieldPoint.MainPointFID].FID;
                }
            }

            // duplicate calc. proj. control distances
            foreach (SurveyControlDistance controlDistance in surCalcProject.ControlDistances)
            {
                // Control distances are copied to the new project with both field point FIDs set
                // to long.MinValue, the unset marker, rather than rewired to the cloned points.
                SurveyControlDistance tmpControlDistance = (SurveyControlDistance) controlDistance.Clone();
                tmpControlDistance.ProjectFID = tmpCalculationProject.FID;
                tmpControlDistance.FromFieldPointFID = long.MinValue;
                tmpControlDistance.ToFieldPointFID = long.MinValue;
                tmpCalculationProject.ControlDistances.Add(tmpControlDistance);
            }

            // The state is set to New again after all the setters and additions above.
            tmpCalculationProject.SetInitialState(State.New);

            return tmpCalculationProject;
        }

        /// <summary>
        /// With all = true, base points are reset too; otherwise only non-base points are. Deleted
        /// points are skipped. Coordinates, main point and references are reset, and any Plani or
        /// Alti type other than None becomes New.
        /// </summary>
        private void resetFieldPointsRefAndCoord(bool all)
        {
            if (!IsFieldPointsLoaded)
            {
                LoadFieldPoints();
            }

            foreach (SurveyFieldPoint fieldPoint in FieldPoints)
            {
                if (all 
                    || fieldPoint.Type != SurveyPointType.BasePoint)
                {
                    if (!fieldPoint.Deleted)
                    {
                        fieldPoint.ResetPointCoordinatesLazy();
                        fieldPoint.ResetPointMainLazy();
                        fieldPoint.ResetPointReferencesLazy();
                        if (fieldPoint.PlaniType != PointCalcType.None)
                        {
                            fieldPoint.PlaniTypeLazy = PointCalcType.New;
                        }
                        if (fieldPoint.AltiType != PointCalcType.None)
                        {
                            fieldPoint.AltiTypeLazy = PointCalcType.New;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like resetFieldPointsRefAndCoord(false) but keeps coordinates: non-base,
        /// non-deleted points lose their main point and references, and their non-None types become
        /// New.
        /// </summary>
        private void resetDetailFieldPointsRefAndMain()
        {
            if (!IsFieldPointsLoaded)
            {
                LoadFieldPoints();
            }

            foreach (SurveyFieldPoint fieldPoint in FieldPoints)
            {
                if (fieldPoint.Type != SurveyPointType.BasePoint
                    && !fieldPoint.Deleted)
                {
                    fieldPoint.ResetPointMainLazy();
                    fieldPoint.ResetPointReferencesLazy();
                    if (fieldPoint.PlaniType != PointCalcType.None)
                    {
                        fieldPoint.PlaniTypeLazy = PointCalcType.New;
                    }
                    if (fieldPoint.AltiType != PointCalcType.None)
                    {
                        fieldPoint.AltiTypeLazy = PointCalcType.New;
                    }
                }
            }
        }

        /// <summary>
        /// The narrowest reset: only the references and types of non-base, non-deleted points
        /// change, while coordinates and main point stay.
        /// </summary>
        private void resetDetailFieldPointsRef()
        {
            if (!IsFieldPointsLoaded)
            {
                LoadFieldPoints();
            }

            foreach (SurveyFieldPoint fieldPoint in FieldPoints)
            {
                if (fieldPoint.Type != SurveyPointType.BasePoint
                    && !fieldPoint.Deleted)
                {
                    fieldPoint.ResetPointReferencesLazy();
                    if (fieldPoint.PlaniType != PointCalcType.None)
                    {
                        fieldPoint.PlaniTypeLazy = PointCalcType.New;
                    }
                    if (fieldPoint.AltiType != PointCalcType.None)
                    {
                        fieldPoint.AltiTypeLazy = PointCalcType.New;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first TBFixpointSession in Sessions order. If there is none, the field stays
        /// as it was and the flag is still set, so the list is not scanned again.
        /// </summary>
        private void loadMoveablePointSession()
        {
            if (!isMoveableSessionLoad)
            {
                foreach (SurveySession surSession in Sessions)
                {
                    if (surSession.Type == SurveySessionType.TBFixpointSession)
                    {
                        surMoveableSession = surSession;
                        break;
                    }
                }
                isMoveableSessionLoad = true;
            }
        }

        /// <summary>
        /// Removes every measure of the fixpoint session, last to first, so indexes stay valid
        /// during removal. For each measure, its point, or that point's main point for a detail
        /// point, is reset: base points become Fixpoint for both plani and alti, all others New.
        /// The measure's own field point is then removed from FieldPoints, which loads the points
        /// if needed.
        /// </summary>
        private void deleteMoveablePointsSessionMeasures()
        {
            loadMoveablePointSession();
            if (surMoveableSession != null)
            {
                int count = surMoveableSession.Measures.Count;
                for (int i = surMoveableSession.Measures.Count-1; i >=0; i--)
                {
                    SurveyMeasure offeredMeasure = surMoveableSession.Measures[i];

                    SurveyFieldPoint offeredPoint = null;
                    if (offeredMeasure.FieldPoint.IsMainPoint)
                    {
                        offeredPoint = offeredMeasure.FieldPoint;
                    }
                    else
                    {
                        offeredPoint = (SurveyFieldPoint)offeredMeasure.FieldPoint.MainPoint;
                    }

                    if (offeredPoint.Type == SurveyPointType.BasePoint)
                    {
                        offeredPoint.PlaniType = PointCalcType.Fixpoint;
                        offeredPoint.AltiType = PointCalcType.Fixpoint;
                    }
                    else
                    {
                        offeredPoint.PlaniType = PointCalcType.New;
                        offeredPoint.AltiType = PointCalcType.New;
                    }

                    FieldPoints.Remove(offeredMeasure.FieldPoint);
                    surMoveableSession.Measures.Remove(offeredMeasure);
                }
            }
        }

        /// <summary>
        /// Clears calculation results to a depth chosen from the current step, the iteration counts
        /// and resetCalcStep. Example: when the step is at least ApproximateCoordinates but
        /// removeResults is false, all = true clears only session results, while all = false
        /// touches no session.
        /// </summary>
        private void clearCompensationResults(bool all)
        {
            try
            {
                // setDefaultSess holds from ApproximateCoordinates on. removeResults holds from
                // CalculateProject on, or when either iteration count is set.
                bool setDefaultSess = CurrentCalculationStep >= CalculationSteps.ApproximateCoordinates;
                bool removeResults = CurrentCalculationStep >= CalculationSteps.CalculateProject || NumberOfIterationsPlan != long.MinValue ||
                    NumberOfIterationsAlt != long.MinValue;

                // A pending step reset forces the deepest clearing, whatever the step.
                if (resetCalcStep)
                {
                    setDefaultSess = true;
                    removeResults = true;
                }

                if (removeResults)
                {
                    // Result values go back to their unset markers. These setters also notify the
                    // derived degree-of-freedom and redundancy properties.
                    Chi2TestAlt = double.MinValue;
                    NumberOfIterationsAlt = long.MinValue;
                    NumberOfObservationsAlt = long.MinValue;
                    NumberOfUnknownsAlt = long.MinValue;
                    S0Alt = double.MinValue;
                    Chi2TestPlan = double.MinValue;
                    NumberOfIterationsPlan = long.MinValue;
                    NumberOfObservationsPlan = long.MinValue;
                    NumberOfUnknownsPlan = long.MinValue;
                    S0Plan = double.MinValue;
                }

                // delete in sessions and measures
                if ((setDefaultSess && all) || removeResults)
                {
                    // Sessions clear their own results when either condition holds. Measure
                    // netplan links and the results of active measure elements are cleared only
                    // when removeResults holds.
                    foreach (SurveySession session in Sessions)
                    {
                        session.ClearResults();
                        if (removeResults)
                        {
                            foreach (SurveyMeasure measure in session.Measures)
                            {
                                if (measure.NetplanLineFID != long.MinValue)
                                {
                                    measure.NetplanLineFID = long.MinValue;
                                }
                                foreach (SurveyMeasureElement measureElement in measure.MeasureElements)
                                {
                                    if (measureElement.Active)
                                    {
                                        measureElement.ClearResults();
                                    }
                                }
                            }
                        }
                    }
                }

                // delete in control distances
                if (removeResults)
                {
                    // Control distance results are cleared only together with the other
                    // compensation results.
                    foreach (SurveyControlDistance controlDistance in ControlDistances)
                    {
                        controlDistance.ClearResults();
                    }
                }

                // delete all calculated points and netplan lines
                if (removeResults)
                {
                    // Netplan lines are not deleted here; Save deletes them in the database when
                    // it sees this flag.
                    deleteNetplanLines = true;

                    // Loaded points are removed from the list, last to first. If they are not
                    // loaded, Save deletes them in the database through deleteCalcPoints.
                    if (IsCalculationPointsLoaded)
                    {
                        for (int i = surCalculationPoints.Count - 1; i >= 0; i--)
                        {
                            surCalculationPoints.Remove(surCalculationPoints[i]);
                        }
                    }
                    else
                    {
                        deleteCalcPoints = true;
                    }
                }
                // Result caches are always dropped, so the next read of DistributionList or a
                // result property rebuilds it after the step check.
                surDistributions = null;
                surCompensationResultPlanimetry = null;
                surCompensationResultAltimetry = null;

                // delete active and passive observation group data
                foreach (SurveyObservationGroup obsGroup in ObservationGroups)
                {
                    // Every observation group is set inactive and cleared, whatever the step.
                    obsGroup.Active = false;
                    obsGroup.ClearResults();
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions are rethrown unchanged; others are wrapped in
                // SurveyClearResultsException, which receives the original.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }
                throw new SurveyClearResultsException(ex);
            }
        }

        /// <summary>
        /// Removes every message whose step is at or after the given step. SearchConnectingPoints
        /// is mapped to None first, so that step clears messages from None onward.
        /// </summary>
        private void ClearMessages(CalculationSteps calculationStep)
        {
            // Point pairing is no longer equal to connecting point search. Connecting point search merged with approximation.
            if (calculationStep == CalculationSteps.SearchConnectingPoints)
            {
                calculationStep = CalculationSteps.None;
            }

            // delete messages of exceeding calculation steps and own step
            var msg = Messages;
            // Walks backwards so that removing a message does not skip the one after it.
            for (int i = surMessages.Count -1; i>=0; i--)
            {
                SurveyMessage surveyMessage = msg[i];
                if (surveyMessage.CalculationStep >= calculationStep)
                {
                    surMessages.Remove(surveyMessage);
                }
            }
        }
        #endregion

        #region -- Validation methods --

        /// <summary>
        /// Callback for the first class-level rule. A target that is not a SurveyCalculationProject
        /// throws. The project is valid when planimetry, heights or both are calculated.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private static void CheckRequiredCalculate(object sender, CustomValidationEventArgs e)
        {
            SurveyCalculationProject calcProject = e.TargetValue as SurveyCalculationProject;

            if (calcProject == null)
                throw new ArgumentNullException("e.TargetValue");

            if (calcProject.CalculatePlanimetry || calcProject.CalculateHeights)
            {
                e.IsValid = true;
                return;
            }
            e.IsValid = false;
        }

        /// <summary>
        /// Valid only when ReductionSystemID is neither null nor empty.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private static void CheckRequiredReduction(object sender, CustomValidationEventArgs e)
        {
            SurveyCalculationProject calcProject = e.TargetValue as SurveyCalculationProject;

            if (calcProject == null)
                throw new ArgumentNullException("e.TargetValue");

            if (string.IsNullOrEmpty(calcProject.ReductionSystemID))
            {
                e.IsValid = false;
                return;
            }
            e.IsValid = true;
        }

        /// <summary>
        /// Invalid in only one case: ReduceDistances is on and HeightForReduction still holds
        /// double.MinValue. A height of 0 passes this check.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private static void CheckRequiredReductionHeight(object sender, CustomValidationEventArgs e)
        {
            SurveyCalculationProject calcProject = e.TargetValue as SurveyCalculationProject;

            if (calcProject == null)
                throw new ArgumentNullException("e.TargetValue");

            if (calcProject.ReduceDistances && calcProject.HeightForReduction == double.MinValue)
            {
                e.IsValid = false;
                return;
            }
            e.IsValid = true;
        }

        #endregion

        #region --- Dedicated Methods ---

        /// <summary>
        /// Saves the element.
        /// </summary>
        public override void Save()
        {
            // The project row is saved first, then each child collection that has been loaded. The
            // children are skipped once the project is marked deleted.
            base.Save();

            if (IsFieldPointsLoaded && !Deleted)
            {
                FieldPoints.Save();
            }
            if (surSessions != null && !Deleted)
            {
                surSessions.Save();
            }
            if (surMessages != null && !Deleted)
            {
                surMessages.Save();
            }
            if (surObservationGroups != null && !Deleted)
            {
                surObservationGroups.Save();
            }
            if (surControlDistances != null && !Deleted)
            {
                surControlDistances.Save();
            }

            // delete all netplan lines
            if (deleteNetplanLines && !Deleted)
            {
                // The pending netplan delete runs only after the row and children are saved, and
                // the flag is cleared so it runs once.
                SurveyNetPlan.Delete(FID, Connection);
                deleteNetplanLines = false;
            }

            // delete all calculated points
            if (deleteCalcPoints && !Deleted)
            {
                // Deletes every TB_SUR_CALC_POINT row with this FID_PROJECT. This happens before
                // the loaded CalculationPoints are saved below, so points added after the clearing
                // are not wiped.
                FeatureClass surCalcPointFC = Connection.FeatureClasses["TB_SUR_CALC_POINT"];
                long[] ids = surCalcPointFC.GetFeatureIDs("FID_PROJECT = " + FID.ToString());
                surCalcPointFC.DeleteFeatures((IEnumerable<long>)ids);
                deleteCalcPoints = false;
            }
            
            if (IsCalculationPointsLoaded)
            {
                // Calculation points are saved last, after any pending database delete.
                CalculationPoints.Save();
            }
        }

        internal void LoadFieldPoints()
        {
            // Replaces any cached field points with a new collection of all types; the old
            // collection is dropped.
            surFieldPointsCache = new SurveyFieldPoints(Connection, this, SurveyFieldPointsTypeList.All);
        }

        /// <summary>
        /// Ausleert das gedachte Cache für ListPoints.
        /// Lazy entspricht der ListElement Felder werden erst bei GET zugriff erstellt. 
        /// </summary>
        public void ResetFieldPointCache()
        {
            // The cache is dropped only when it holds no unsaved changes; a modified collection
            // stays cached.
            if (IsFieldPointsLoaded && !FieldPoints.Modified)
            {
                surFieldPointsCache = null;
            }
        }

        /// <summary>
        /// Occurs when moveable session tried to erase. Deletes measures and session.
        /// </summary>
        public void DeleteMoveablePointsSession()
        {
            // Deletes the fixpoint session's measures, resetting their points, and then marks the
            // session itself deleted.
            loadMoveablePointSession();
            if (surMoveableSession != null)
            {
                deleteMoveablePointsSessionMeasures();
                surMoveableSession.SetDeleted();
            }
        }

        /// <summary>
        /// Occurs when moveable session is necessary to get but does not exist. It returns default moveable session
        /// in this project. If moveable session does not exist, it return -1 (NULL).
        /// </summary>
        /// <returns></returns>
        public Int64 MoveablePointSessionFID()
        {
            // Queries the database, not the cached sessions. It returns the FID only when exactly
            // one TBFixpointSession exists for this project, and -1 for none or several.
            FeatureClass sessionFC = Connection.FeatureClasses["TB_SUR_SESSION"];

            string whereClause = "ID_TYPE = " + ((int)SurveySessionType.TBFixpointSession).ToString() + " AND FID_PROJECT = " + FID.ToString();

            FeatureList moveableSessions = sessionFC.GetFeatures(false, whereClause);

            if (moveableSessions.Count == 1)
            {
                return moveableSessions[0].FID;
            }
            return -1;
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior connecting point search.
        /// </summary>
        public void ResetBeforeConnectingPointSearch()
        {
            // The deepest reset: fixpoint measures, all compensation results, every field point
            // including base points, and all messages from None onward. It also clears the pending
            // step-reset flag.
            deleteMoveablePointsSessionMeasures();
            clearCompensationResults(true);
            resetFieldPointsRefAndCoord(true);
            ClearMessages(CalculationSteps.SearchConnectingPoints);
            resetCalcStep = false;
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior approximation.
        /// </summary>
        public void ResetBeforeApproximation()
        {
            // Like the connecting point reset, but base points keep their coordinates and
            // references, messages from ApproximateCoordinates on are cleared, and resetCalcStep
            // stays as it is.
            deleteMoveablePointsSessionMeasures();
            clearCompensationResults(true);
            resetFieldPointsRefAndCoord(false);
            ClearMessages(CalculationSteps.ApproximateCoordinates);
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior identical point search.
        /// </summary>
        public void ResetBeforeIdenticalPointSearch()
        {
            // Uses all = false, so session results are cleared only when removeResults holds.
            // Detail points lose their main point and references but keep their coordinates.
            deleteMoveablePointsSessionMeasures();
            clearCompensationResults(false);
            resetDetailFieldPointsRefAndMain();
            ClearMessages(CalculationSteps.SearchIdenticalPoints);
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior existing point search.
        /// </summary>
        public void ResetBeforeExistingPointSearch()
        {
            // Detail points keep their main point; only their references and types are reset.
            deleteMoveablePointsSessionMeasures();
            clearCompensationResults(false);
            resetDetailFieldPointsRef();
            ClearMessages(CalculationSteps.SearchExistingPoints);
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior compensation.
        /// </summary>
        public void ResetBeforeCompensation()
        {
            // Keeps the fixpoint session and point references; only results, and messages from
            // CalculateProject on, are cleared.
            clearCompensationResults(false);
            ClearMessages(CalculationSteps.CalculateProject);
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior netplan build.
        /// </summary>
        public void ResetBeforeBuildNetplan()
        {
            // Only messages are cleared; results stay.
            ClearMessages(CalculationSteps.BuildNetplan);
        }

        /// <summary>
        /// Occurs when necessary erase all recources and messages prior distribution occuring.
        /// </summary>
        public void ResetBeforeDistribute()
        {
            // Clears only messages from the Distribute step on.
            ClearMessages(CalculationSteps.Distribute);
        }

        /// <summary>
        /// Remove all cached data in members.
        /// </summary>
        public void ResetCache()
        {
            // Drops every cached child collection and both pending delete flags, so pending
            // netplan and calculation point deletes are forgotten. The moveable session cache is
            // not touched.
            if (IsFieldPointsLoaded)
            {
                FieldPoints = null;
            }
            if (surSessions != null)
            {
                surSessions = null;
            }
            if(surMessages != null)
            {
                surMessages = null;
            }
            if (surObservationGroups != null)
            {
                surObservationGroups = null;
            }
            if (surControlDistances != null)
            {
                surControlDistances = null;
            }
            if (IsCalculationPointsLoaded)
            {
                surCalculationPoints = null;
            }
            deleteNetplanLines = false;
            deleteCalcPoints = false;

            surDistributions = null;
            surCompensationResultPlanimetry = null;
            surCompensationResultAltimetry = null;
        }

        /// <summary>
        /// Reloads data.
        /// </summary>
        public void Reload()
        {
            // The caches are dropped first; then the row is read again by FID and wrapped as
            // Persistent.
            ResetCache();

            Feature sessionFeature = GetFeature(FID);

            CreateStructure(sessionFeature, State.Persistent);
        }

        public void ResetMoveablePointSessionCache()
        {
            // Clears only when a scan was made, so the next MoveablePointsSession read scans
            // Sessions again.
            if (isMoveableSessionLoad)
            {
                surMoveableSession = null;
                isMoveableSessionLoad = false;
            }
        }

        public override string ToString()
        {
            // Returns Name, which may be null.
            return Name;
        }

        public bool DeleteCascade(bool inTransaction, IStatusDisplay progressForm)
        {
            // progressForm is dereferenced, so it must not be null. The whole cascade gets 10000
            // progress units, shared across the sessions.
            progressForm.Maximum = 10000;
            return DeleteCascade(inTransaction, progressForm, 10000);
        }

        /// <summary>
        /// Deletes each session of the project, then the project itself. stepSize is split evenly
        /// over the sessions: 4 sessions and 10000 give 2500 each, added to the display's current
        /// Value and truncated to int at each step. With no sessions the loop does not run.
        /// </summary>
        internal bool DeleteCascade(bool inTransaction, IStatusDisplay progressForm, double stepSize)
        {
            Transaction transaction = null;
            try
            {
                if (inTransaction)
                {
                    transaction = Connection.BeginTransaction();
                }

                ArrayList idList = new ArrayList();

                // Session FIDs are read with a direct query, so sessions are deleted without
                // loading the cached Sessions collection.
                string sql = "select fid from tb_sur_session where FID_PROJECT = " + FID.ToString();
                using (Command command = new Command(sql, Connection))
                {
                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            idList.Add(dataReader.GetInt64(0));
                        }
                    }
                }

                double step = stepSize / idList.Count;
                double progValue = progressForm.Value;

                foreach (Int64 fid in idList)
                {
                    // Cancellation is checked before each session. Sessions already deleted are
                    // rolled back only inside a transaction, and the method returns false.
                    if (progressForm.CancelRequested)
                    {
                        if (inTransaction)
                        {
                            transaction.Rollback();
                        }
                        return false;
                    }
                    SurveySession surSession = new SurveySession(Connection, fid);
                    surSession.DeleteCascade(false);
                    progValue += step;
                    progressForm.Value = (int)progValue;
                }
                // After the sessions are gone, the project is marked deleted and saved. Save skips
                // the child collections once Deleted is set.
                SetDeleted();
                Save();

                if (inTransaction)
                {
                    transaction.Commit();
                }
                return true;
            }
            catch
            {
                // Any failure rolls back the transaction opened here and rethrows.
                if (inTransaction)
                {
                    transaction.Rollback();
                }
                throw;
            }
            finally
            {
                // Only a transaction opened by this call is disposed.
                if (inTransaction && transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the step to None and sets resetCalcStep, so the next clearCompensationResults
        /// clears everything.
        /// </summary>
        public void ResetCalculationStep()
        {
            CurrentCalculationStep = CalculationSteps.None;
            resetCalcStep = true;
        }

        public void ResetToIdenticalPointStep()
        {
            // Only moves the step back. A step at or before SearchIdenticalPoints is left alone,
            // and the flag is not set.
            if (CurrentCalculationStep > CalculationSteps.SearchIdenticalPoints)
            {
                CurrentCalculationStep = CalculationSteps.SearchIdenticalPoints;
                resetCalcStep = true;
            }
        }

        /// <summary>
        /// True if any message has any of the given levels; an empty level list gives false.
        /// Reading Messages loads them if needed.
        /// </summary>
        public bool MessagesContains(params SurveyMessage.SurveyMessageLevel[] levels)
        {
            foreach(SurveyMessage msg in Messages)
            {
                foreach(SurveyMessage.SurveyMessageLevel lev in levels)
                {
                    if (msg.LevelMsg == lev)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region --- Class Methods ---

        /// <summary>
        /// Creates a new calculation project in the new state.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The created calculation project</returns>
        public static SurveyCalculationProject Create(TBConnection connection)
        {
            // The feature is created from the TB_SUR_CALC_PROJECT_REF type, which differs from the
            // TB_SUR_CALC_PROJECT table name used elsewhere, and the project starts in the New
            // state.
            const string featureTypeName = "TB_SUR_CALC_PROJECT_REF";

            Feature feature = CreateFeature(connection, featureTypeName);
            SurveyCalculationProject calcProject = new SurveyCalculationProject(connection, feature);
            calcProject.SetInitialState(State.New);

            return calcProject;
        }

        /// <summary>
        /// Vypočte další číslo pro session v rámci jedne calculation project.
        /// </summary>
        /// <param name="connection">Aktivní connection k databazi</param>
        /// <param name="fidCalcProject">FID calculation project.</param> 
        /// <returns>Další volné číslo pro session v calculation projektu.</returns>
        public static int NextSessionSeq(TBConnection connection, Int64 fidCalcProject)
        {
            // A closed connection also raises ArgumentNullException, with the same parameter name
            // as a null one.
            if (connection == null
                || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            // long.MinValue is the unset FID marker and is rejected.
            if(fidCalcProject == long.MinValue)
            {
                throw new ArgumentNullException("fidCalcProject", Resources.EmptySurveyCalculationProjecFid);
            }

            int newSessNum = 0;
            
            FeatureClass surCalcProjectFc = connection.FeatureClasses["TB_SUR_CALC_PROJECT"];
            Feature calcProject = surCalcProjectFc.GetFeature(fidCalcProject);

            if (calcProject != null)
            {
                // Works directly on the database row, not on any loaded project, and a null
                // SESSION_COUNT counts as 0. Example: null gives 1 and 4 gives 5; the new number
                // is written back before it is returned.
                if (!calcProject.Attributes.IsDBNull("SESSION_COUNT"))
                {
                    newSessNum = calcProject.Attributes["SESSION_COUNT"].ValueInt;
                }
                newSessNum++;

                calcProject.Attributes["SESSION_COUNT"].Value = newSessNum;
                surCalcProjectFc.UpdateFeature(ref calcProject);
            }
            else
            {
                // A missing row throws NoCalcProjectInDatabaseException carrying the FID.
                throw new NoCalcProjectInDatabaseException(fidCalcProject);
            }

            return newSessNum;
        }
        
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Returns a new-state copy built by the private Create, without progress reporting.
            return Create(this);
        }

        public object Clone(IStatusDisplay progressForm)
        {
            // Makes the same copy, with one progress step per source session.
            return Create(this, progressForm);
        }

        #endregion
    }
}
