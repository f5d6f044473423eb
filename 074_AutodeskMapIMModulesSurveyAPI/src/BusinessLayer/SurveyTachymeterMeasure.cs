/*
 * Wraps one tachymeter observation as a single editable, bindable object. It sits over a
 * SurveyMeasure, that measure's field point and up to four measure elements: distance, horizontal
 * angle, vertical angle and height difference. Their values are exposed as flat properties whose
 * setters write through, raise change notification and validation, and, for measured values, rerun
 * Correct so the calculated distance and angles stay in step. An instance either wraps an existing
 * measure, where LoadElements finds its parts by element type, or is built fresh through Create
 * from the session's instrument settings. Throughout, double.MinValue marks a value that has not
 * been entered. The IEditableObject members use a small flag pair so that a cancelled add-new
 * removes the item from its parent collection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// A measure in a block.
    /// </summary>
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyTachymeterMeasure, Autodesk.Map.IM.Modules.Survey.API", "CheckLayerSlopeDistanceRequireds", ErrorMessageKey = "ValidationMsgVerticalAngleMeasureIsRequiredWhenMeasuredASlopeDistance")]
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyTachymeterMeasure, Autodesk.Map.IM.Modules.Survey.API", "CheckLayerStandardDeviation")]
    public class SurveyTachymeterMeasure : ExposeConnectionBase, IEditableObject
    {
        #region Constructors

        /// <summary>
        /// Creates a tachymeter measure for an existing measure.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <param name="measure">The measure.</param>
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal SurveyTachymeterMeasure(TBConnection connection, SurveyMeasure measure)
            : base(connection)
        {
            // Rejects a null connection and a connection that is not open with the same exception,
            // before anything is read from the measure.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            // The field is assigned before its null check, so a null measure throws here and
            // LoadElements never runs.
            this.surMeasure = measure;
            if (this.surMeasure == null)
            {
                throw new ArgumentNullException("measure", Resources.NullSurveyMeasure);
            }

            // Until LoadElements runs, the field point and element fields are null, and almost
            // every property below dereferences one of them.
            this.LoadElements();
        }

        /// <summary>
        /// Reached only through Create, which has already checked the connection, the session and
        /// the session's instrument and operator FIDs. This constructor builds a complete in-memory
        /// graph: a new field point, a new measure attached to the session, and four inactive
        /// elements whose types and default deviations come from the session's instrument.
        /// </summary>
        private SurveyTachymeterMeasure(TBConnection connection, SurveySession session)
            : base(connection)
        {
            // The session type is checked before any object is created, so a non-tachymeter
            // session leaves nothing half built; the exception carries the session's FID.
            if (session.Type != Autodesk.Map.IM.Modules.Survey.API.SurveySessionType.Tachymeter)
            {
                throw new NoTachymeterSessionException(session.FID);
            }

            // The field point must exist before the measure is built, because the measure is
            // linked to it below through the FieldPoint property, which returns this field.
            this.surFieldPoint = SurveyFieldPoint.Create(this.Connection);
            // AltiType and PlaniType both start as PointCalcType.New for a freshly created point.
            this.surFieldPoint.AltiType = PointCalcType.New;
            this.surFieldPoint.PlaniType = PointCalcType.New;

            // The measure gets its session, fixed type and subtype IDs, and the new field point
            // before the elements are attached to it.
            SurveyMeasure measure = SurveyMeasure.Create(connection, false);
            measure.ParentSession = session;
            measure.TypeID = 1;
            measure.SubTypeID = 6;
            measure.FieldPoint = this.FieldPoint;
            this.surMeasure = measure;

            // The instrument is read once here and decides the distance and vertical-angle element
            // types and the starting a priori deviations of three of the elements.
            SurveyInstrument surInstrument = session.Instrument;

            // Build Elements

            // Height
            SurveyMeasureElement heightDifference = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.HeightDifference);
            // Each element starts inactive; MeasureElements.UpdateActive is called from the
            // measured-value setters once values are entered.
            heightDifference.Active = false;
            heightDifference.ParentMeasure = measure;
            heightDifference.StdObservation = surInstrument.StdHeightDifference;
            measure.MeasureElements.Add(heightDifference);
            this.surHeightDifferenceElement = heightDifference;

            // Distance
            SurveyMeasureElementType typeDistance = SurveyMeasureElementType.HorizontalDistance;
            // Maps the instrument's distance type to an element type: Slope gives SlopeDistance,
            // Horizontal gives HorizontalDistance, NoReduction gives
            // HorizontalDistanceAtTargetPointHeight. Any other value keeps the HorizontalDistance
            // default set just above.
            switch (surInstrument.DistanceType)
            {
                case SurveyDistanceType.Slope:
                    typeDistance = SurveyMeasureElementType.SlopeDistance;
                    break;
                case SurveyDistanceType.Horizontal:
                    typeDistance = SurveyMeasureElementType.HorizontalDistance;
                    break;
                case SurveyDistanceType.NoReduction:
                    typeDistance = SurveyMeasureElementType.HorizontalDistanceAtTargetPointHeight;
                    break;
            }

            SurveyMeasureElement distanceElement = SurveyMeasureElement.Create(connection, typeDistance);
            distanceElement.Active = false;
            distanceElement.ParentMeasure = measure;
            // Unlike the other elements, the distance deviation does not come from the instrument;
            // CalculateDistanceStandardDeviation overwrites it from the calculated distance
            // whenever DistanceMeasured is set.
            distanceElement.StdObservation = 0;
            measure.MeasureElements.Add(distanceElement);
            this.surDistanceElement = distanceElement;

            // Angles
            SurveyMeasureElementType typeVAngle = SurveyMeasureElementType.VerticalAngle;
            // Maps the instrument's height type: Vertical gives VerticalAngle, Zenith gives
            // ZenithAngle, Nadir gives NadirAngle; any other value keeps the VerticalAngle
            // default.
            switch (surInstrument.HeightType)
            {
                case SurveyVerticalAngleType.Vertical:
                    typeVAngle = SurveyMeasureElementType.VerticalAngle;
                    break;
                case SurveyVerticalAngleType.Zenith:
                    typeVAngle = SurveyMeasureElementType.ZenithAngle;
                    break;
                case SurveyVerticalAngleType.Nadir:
                    typeVAngle = SurveyMeasureElementType.NadirAngle;
                    break;
            }

            SurveyMeasureElement vAngle = SurveyMeasureElement.Create(connection, typeVAngle);
            vAngle.Active = false;
            vAngle.ParentMeasure = measure;
            vAngle.StdObservation = surInstrument.StdVAngle;
            measure.MeasureElements.Add(vAngle);
            this.surVAngleElement = vAngle;

            // The horizontal angle has a single element type, so no mapping is needed here.
            SurveyMeasureElement hzAngle = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.HorizontalAngle);
            hzAngle.Active = false;
            hzAngle.ParentMeasure = measure;
            hzAngle.StdObservation = surInstrument.StdHzAngle;
            measure.MeasureElements.Add(hzAngle);
            this.surHzAngleElement = hzAngle;

            this.State = Autodesk.Map.IM.Modules.Survey.API.Util.State.New; // state has to be set after in memory connection is made
            // MeasureUnderlyingAdd is set only on this creation path; an instance built from an
            // existing measure leaves it false.
            this.MeasureUnderlyingAdd = true; // State must be new to set this!
        }
        #endregion

        #region Class Properties

        /// <summary>
        /// The measure of the underlying layer.
        /// </summary>
        public SurveyMeasure Measure
        {
            get
            {
                return this.surMeasure;
            }
        }

        /// <summary>
        /// The field point.
        /// </summary>
        public SurveyFieldPoint FieldPoint
        {
            get
            {
                return this.surFieldPoint;
            }
        }

        /// <summary>
        /// The element of the measure in the underlying layer.
        /// </summary>
        internal SurveyMeasureElements MeasureElements
        {
            get
            {
                // Reads through to the measure's own element collection, the same collection
                // LoadElements scans and the creation path fills.
                return this.surMeasure.MeasureElements;
            }
        }

        /// <summary>
        /// The instrument.
        /// </summary>
        public SurveyInstrument Instrument
        {
            get
            {
                // Resolved through Measure.ParentSession on each read, so Correct and
                // CalculateDistanceStandardDeviation always use whatever session the measure
                // currently points to.
                return this.Session.Instrument;
            }
        }

        /// <summary>
        /// The element of the distance in the underlying layer.
        /// </summary>
        public SurveyMeasureElement DistanceElement
        {
            get
            {
                return this.surDistanceElement;
            }
        }

        /// <summary>
        /// The element of the height difference in the underlying layer.
        /// </summary>
        public SurveyMeasureElement HeightDifferenceElement
        {
            get
            {
                return this.surHeightDifferenceElement;
            }
        }

        /// <summary>
        /// The element of the horizontal angle in the underlying layer.
        /// </summary>
        public SurveyMeasureElement HzAngleElement
        {
            get
            {
                return this.surHzAngleElement;
            }
        }

        /// <summary>
        /// The element of the vertical angle in the underlying layer.
        /// </summary>
        public SurveyMeasureElement VAngleElement
        {
            get
            {
                return this.surVAngleElement;
            }
        }

        /// <summary>
        /// The Session.
        /// </summary>
        public SurveySession Session
        {
            get
            {
                return this.Measure.ParentSession;
            }
        }

        /// <summary>
        /// Gets if this measure is changed.
        /// </summary>
        public override bool Changed
        {
            get
            {
                // True when any one of the six underlying objects reports a change. This needs the
                // field point and all four element fields to be assigned.
                return this.surFieldPoint.Changed
                    || this.Measure.Changed
                    || this.surDistanceElement.Changed
                    || this.surHzAngleElement.Changed
                    || this.surVAngleElement.Changed
                    || this.surHeightDifferenceElement.Changed;
            }
        }

        /// <summary>
        /// Gets if this Measure is deleted.
        /// </summary>
        public override bool Deleted
        {
            get
            {
                // Deleted and New reflect only the measure itself, not the field point or the
                // elements.
                return this.Measure.Deleted;
            }
        }

        /// <summary>
        /// Gets if this Measure is new.
        /// </summary>
        public override bool New
        {
            get
            {
                return this.Measure.New;
            }
        }

        /// <summary>
        /// Set by IsAddNew and cleared by EndEdit. CancelEdit uses it to remove an add-new item.
        /// </summary>
        internal SurveyTachymeterMeasures Parent
        {
            get
            {
                return this.parentCollection;
            }

            set
            {
                this.parentCollection = value;
            }
        }

        /// <summary>
        /// The feature identifier.
        /// </summary>
        public long FID
        {
            get
            {
                return this.Measure.FID;
            }
        }

        /// <summary>
        /// The Identifier of the survey point.
        /// </summary>
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgIdentifierIsRequired")]
        [UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "Identifier")]
        public string Identifier
        {
            get
            {
                return this.FieldPoint.Identifier;
            }

            set
            {
                // Every setter follows the same pattern: compare with the current value, write
                // through to the underlying object, then NotifyAndValidate by property name.
                // Assigning an equal value therefore raises no notification and triggers no
                // validation.
                if (this.Identifier != value)
                {
                    this.FieldPoint.Identifier = value;
                    this.NotifyAndValidate("Identifier");
                }
            }
        }

        /// <summary>
        /// The Fieldcode of the survey point.
        /// </summary>
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgFieldCodeIsRequired")]
        [UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "FieldCode")]
        public string FieldCode
        {
            get
            {
                return this.FieldPoint.FieldCode;
            }

            set
            {
                if (this.FieldCode != value)
                {
                    this.FieldPoint.FieldCode = value;
                    this.NotifyAndValidate("FieldCode");
                }
            }
        }

        /// <summary>
        /// The Type of the survey point.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "Type")]
        public SurveyPointType PointType
        {
            get
            {
                return this.FieldPoint.Type;
            }

            set
            {
                if (this.PointType != value)
                {
                    this.FieldPoint.Type = value;
                    this.NotifyAndValidate("PointType");
                    // PointTypeID is announced as well because it is read from the same field
                    // point type and would otherwise show a stale value to bound controls.
                    this.NotifyPropertyChanged("PointTypeID");
                }
            }
        }

        /// <summary>
        /// The Subtype of the Tachymeter measure.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "SubType")]
        public SurveyMeasureSubType MeasureSubType
        {
            get
            {
                return this.Measure.SubType;
            }

            set
            {
                if (this.MeasureSubType != value)
                {
                    this.Measure.SubType = value;
                    this.NotifyAndValidate("MeasureSubType");
                }
            }
        }

        /// <summary>
        /// The target height.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "TargetHeight")]
        public double TargetHeight
        {
            get
            {
                return this.Measure.TargetHeight;
            }

            set
            {
                if (this.TargetHeight != value)
                {
                    this.Measure.TargetHeight = value;
                    this.NotifyAndValidate("TargetHeight");
                }
            }
        }

        /// <summary>
        /// The length offset.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "LengthOffset")]
        public double LengthOffset
        {
            get
            {
                return this.Measure.LengthOffset;
            }

            set
            {
                if (this.LengthOffset != value)
                {
                    this.Measure.LengthOffset = value;
                    // Offsets feed into Correct, so changing one recomputes the calculated
                    // distance and horizontal angle before the change is announced.
                    this.Correct();
                    this.NotifyAndValidate("LengthOffset");
                }
            }
        }

        /// <summary>
        /// The cross offset.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "CrossOffset")]
        public double CrossOffset
        {
            get
            {
                return this.Measure.CrossOffset;
            }

            set
            {
                if (this.CrossOffset != value)
                {
                    this.Measure.CrossOffset = value;
                    // The cross offset goes through the same recompute path as the length offset.
                    this.Correct();
                    this.NotifyAndValidate("CrossOffset");
                }
            }
        }

        /// <summary>
        /// Whether the measure is connected by a line to the previous one.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "Line2Previous")]
        public bool Line2Previous
        {
            get
            {
                return this.Measure.Line2Previous;
            }

            set
            {
                if (this.Line2Previous != value)
                {
                    this.Measure.Line2Previous = value;
                    this.NotifyAndValidate("Line2Previous");
                }
            }
        }

        /// <summary>
        /// The Ordering of the measure.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "Ordering")]
        public long OrderNumber
        {
            get
            {
                return this.Measure.Ordering;
            }

            set
            {
                if (this.OrderNumber != value)
                {
                    this.Measure.Ordering = value;
                    this.NotifyAndValidate("OrderNumber");
                }
            }
        }

        /// <summary>
        /// If the measure active.
        /// </summary>
        public bool Active
        {
            get
            {
                return this.Measure.Active;
            }

            set
            {
                if (this.Active != value)
                {
                    this.Measure.Active = value;
                    this.NotifyAndValidate("Active");
                }
            }
        }

        /// <summary>
        /// The observed distance.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        [RangeDoubleValidationRule(0, double.PositiveInfinity, EqualsMinimumIsValid = false, ErrorMessageKey = "ValidationMsgDistanceMeasuredMustBeLongerThan0")]
        public double DistanceMeasured
        {
            get
            {
                return this.DistanceElement.ObservationMeas;
            }

            set
            {
                // The order matters here. Correct runs first so that DistanceCalculated is
                // current. CalculateDistanceStandardDeviation then derives the deviation from that
                // calculated distance. UpdateActive refreshes the element flags last. The range
                // rule on this property rejects 0, because EqualsMinimumIsValid is false, as well
                // as negative values.
                if (this.DistanceMeasured != value)
                {
                    this.DistanceElement.ObservationMeas = value;
                    this.Correct();
                    this.CalculateDistanceStandardDeviation();
                    this.Measure.MeasureElements.UpdateActive();
                    this.NotifyAndValidate("DistanceMeasured");
                }
            }
        }

        /// <summary>
        /// The calculated distance.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationCalc")]
        public double DistanceCalculated
        {
            get
            {
                return this.DistanceElement.ObservationCalc;
            }

            // The internal setter lets Correct write the result without exposing it publicly. It
            // still raises notification when the value changes.
            internal set
            {
                if (this.DistanceCalculated != value)
                {
                    this.DistanceElement.ObservationCalc = value;
                    this.NotifyAndValidate("DistanceCalculated");
                }
            }
        }

        /// <summary>
        /// The type of the distance.
        /// </summary>
        public SurveyMeasureElementType DistanceType
        {
            get
            {
                return this.DistanceElement.Type;
            }

            // This setter writes the element type without any notification, unlike DistanceTypeID.
            // Correct casts this type to SurveyDistanceType when it applies the corrections.
            set
            {
                this.DistanceElement.Type = value;
            }
        }

        public long DistanceTypeID
        {
            get
            {
                return this.DistanceElement.TypeID;
            }

            set
            {
                if (this.DistanceTypeID != value)
                {
                    this.DistanceElement.TypeID = value;
                    this.NotifyAndValidate("DistanceTypeID");
                    // DistanceType is announced too because it is read from the same element as
                    // DistanceTypeID.
                    this.NotifyPropertyChanged("DistanceType");
                }
            }
        }

        /// <summary>
        /// The A priori standard deviation of the distance.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double StandardDeviationDistance
        {
            get
            {
                return this.DistanceElement.StdObservation;
            }

            set
            {
                if (this.StandardDeviationDistance != value)
                {
                    this.DistanceElement.StdObservation = value;
                    this.NotifyAndValidate("StandardDeviationDistance");
                }
            }
        }

        /// <summary>
        /// The vi value of the distance.
        /// </summary>
        public double DistanceVI
        {
            get
            {
                return this.DistanceElement.VI;
            }
        }

        /// <summary>
        /// The zi value of the distance.
        /// </summary>
        public double DistanceZI
        {
            get
            {
                return this.DistanceElement.ZI;
            }
        }

        /// <summary>
        /// The gi value of the distance.
        /// </summary>
        public double DistanceGI
        {
            get
            {
                return this.DistanceElement.GI;
            }
        }

        /// <summary>
        /// The wi value of the distance.
        /// </summary>
        public double DistanceWI
        {
            get
            {
                return this.DistanceElement.WI;
            }
        }

        /// <summary>
        /// The nabla value of the distance.
        /// </summary>
        public double DistanceNABLA
        {
            get
            {
                return this.DistanceElement.Nabla;
            }
        }

        /// <summary>
        /// If the distance element is active.
        /// </summary>
        public bool DistanceElementActive
        {
            get
            {
                return this.DistanceElement.Active;
            }

            set
            {
                if (this.DistanceElementActive != value)
                {
                    this.DistanceElement.Active = value;
                    this.NotifyAndValidate("DistanceElementActive");
                }
            }
        }

        /// <summary>
        /// The observed hz angle.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        public double HzAngleMeasured
        {
            get
            {
                return this.HzAngleElement.ObservationMeas;
            }

            set
            {
                if (this.HzAngleMeasured != value)
                {
                    // After the recompute, SetLazyStandardHzAngle copies the instrument's
                    // horizontal-angle deviation only if none has been entered yet, that is, while
                    // it is still double.MinValue. A value entered by the user is kept.
                    this.HzAngleElement.ObservationMeas = value;
                    this.Correct();
                    this.SetLazyStandardHzAngle();
                    this.Measure.MeasureElements.UpdateActive();
                    this.NotifyAndValidate("HzAngleMeasured");
                }
            }
        }

        /// <summary>
        /// The calculated hz angle.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationCalc")]
        public double HzAngleCalculated
        {
            get
            {
                return this.HzAngleElement.ObservationCalc;
            }

            internal set
            {
                if (this.HzAngleCalculated != value)
                {
                    this.HzAngleElement.ObservationCalc = value;
                    this.NotifyAndValidate("HzAngleCalculated");
                }
            }
        }

        /// <summary>
        /// The A priori standard deviation of the hz angle.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double StandardHzAngle
        {
            get
            {
                return this.HzAngleElement.StdObservation;
            }

            set
            {
                if (this.StandardHzAngle != value)
                {
                    this.HzAngleElement.StdObservation = value;
                    this.NotifyAndValidate("StandardHzAngle");
                }
            }
        }

        /// <summary>
        /// The vi value of the hz angle.
        /// </summary>
        public double HzAngleVI
        {
            get
            {
                return this.HzAngleElement.VI;
            }
        }

        /// <summary>
        /// The zi value of the hz angle.
        /// </summary>
        public double HzAngleZI
        {
            get
            {
                return this.HzAngleElement.ZI;
            }
        }

        /// <summary>
        /// The gi value of the hz angle.
        /// </summary>
        public double HzAngleGI
        {
            get
            {
                return this.HzAngleElement.GI;
            }
        }

        /// <summary>
        /// The wi value of the hz angle.
        /// </summary>
        public double HzAngleWI
        {
            get
            {
                return this.HzAngleElement.WI;
            }
        }

        /// <summary>
        /// The nabla value of the hz angle.
        /// </summary>
        public double HzAngleNABLA
        {
            get
            {
                return this.HzAngleElement.Nabla;
            }
        }

        /// <summary>
        /// If the hz angle element is active.
        /// </summary>
        public bool HzAngleElementActive
        {
            get
            {
                return this.HzAngleElement.Active;
            }

            set
            {
                if (this.HzAngleElementActive != value)
                {
                    this.HzAngleElement.Active = value;
                    this.NotifyAndValidate("HzAngleElementActive");
                }
            }
        }

        /// <summary>
        /// The observed vertical angle.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        public double VAngleMeasured
        {
            get
            {
                return this.VAngleElement.ObservationMeas;
            }

            set
            {
                if (this.VAngleMeasured != value)
                {
                    // Follows the same sequence as the horizontal angle: recompute, lazily fill
                    // the deviation from the instrument, refresh the active flags, then notify.
                    this.VAngleElement.ObservationMeas = value;
                    this.Correct();
                    this.SetLazyStandardVAngle();
                    this.Measure.MeasureElements.UpdateActive();
                    this.NotifyAndValidate("VAngleMeasured");
                }
            }
        }

        /// <summary>
        /// The calculated vertical angle.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationCalc")]
        public double VAngleCalculated
        {
            get
            {
                return this.VAngleElement.ObservationCalc;
            }

            internal set
            {
                if (this.VAngleCalculated != value)
                {
                    this.VAngleElement.ObservationCalc = value;
                    this.NotifyAndValidate("VAngleCalculated");
                }
            }
        }

        /// <summary>
        /// The A priori standard deviation of the vertical angle.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double StandardVAngle
        {
            get
            {
                return this.VAngleElement.StdObservation;
            }

            set
            {
                if (this.StandardVAngle != value)
                {
                    this.VAngleElement.StdObservation = value;
                    this.NotifyAndValidate("StandardVAngle");
                }
            }
        }

        /// <summary>
        /// The type of the vertical angle.
        /// </summary>
        public SurveyMeasureElementType VAngleType
        {
            get
            {
                return this.VAngleElement.Type;
            }

            set
            {
                // Like DistanceType, this setter raises no notification; only VAngleTypeID
                // announces the change.
                this.surVAngleElement.Type = value;
            }
        }

        public long VAngleTypeID
        {
            get
            {
                return this.VAngleElement.TypeID;
            }

            set
            {
                if (this.VAngleTypeID != value)
                {
                    this.surVAngleElement.TypeID = value;
                    this.NotifyAndValidate("VAngleTypeID");
                    // VAngleType is announced alongside VAngleTypeID because both read the same
                    // element.
                    this.NotifyPropertyChanged("VAngleType");
                }
            }
        }

        /// <summary>
        /// The vi value of the vertical angle.
        /// </summary>
        public double VAngleVI
        {
            get
            {
                return this.VAngleElement.VI;
            }
        }

        /// <summary>
        /// The zi value of the vertical angle.
        /// </summary>
        public double VAngleZI
        {
            get
            {
                return this.VAngleElement.ZI;
            }
        }

        /// <summary>
        /// The gi value of the vertical angle.
        /// </summary>
        public double VAngleGI
        {
            get
            {
                return this.VAngleElement.GI;
            }
        }

        /// <summary>
        /// The wi value of the vertical angle.
        /// </summary>
        public double VAngleWI
        {
            get
            {
                return this.VAngleElement.WI;
            }
        }

        /// <summary>
        /// The nabla value of the vertical angle.
        /// </summary>
        public double VAngleNABLA
        {
            get
            {
                return this.VAngleElement.Nabla;
            }
        }

        /// <summary>
        /// If the VAngle element is active.
        /// </summary>
        public bool VAngleElementActive
        {
            get
            {
                return this.VAngleElement.Active;
            }

            set
            {
                if (this.VAngleElementActive != value)
                {
                    this.VAngleElement.Active = value;
                    this.NotifyAndValidate("VAngleElementActive");
                }
            }
        }

        /// <summary>
        /// The observed Height Difference.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        public double HeightDifferenceMeasured
        {
            get
            {
                return this.HeightDifferenceElement.ObservationMeas;
            }

            set
            {
                if (this.HeightDifferenceMeasured != value)
                {
                    // No correction applies to the height difference, so the calculated value is
                    // simply set equal to the measured one and Correct is not called. Example:
                    // entering 1.25 stores 1.25 in both.
                    this.HeightDifferenceElement.ObservationMeas = value;
                    this.HeightDifferenceElement.ObservationCalc = value;
                    this.SetLazyStandardHeightDifference();
                    this.Measure.MeasureElements.UpdateActive();
                    this.NotifyAndValidate("HeightDifferenceMeasured");
                }
            }
        }

        /// <summary>
        /// The calculated height difference.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationCalc")]
        public double HeightDifferenceCalculated
        {
            get
            {
                return this.HeightDifferenceElement.ObservationCalc;
            }

            internal set
            {
                if (this.HeightDifferenceCalculated != value)
                {
                    this.HeightDifferenceElement.ObservationCalc = value;
                    this.NotifyAndValidate("HeightDifferenceCalculated");
                }
            }
        }

        /// <summary>
        /// The A priori standard deviation of the height difference.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double StandardHeightDifference
        {
            get
            {
                return this.HeightDifferenceElement.StdObservation;
            }

            set
            {
                if (this.StandardHeightDifference != value)
                {
                    this.HeightDifferenceElement.StdObservation = value;
                    this.NotifyAndValidate("StandardHeightDifference");
                }
            }
        }

        /// <summary>
        /// The vi value of the height difference.
        /// </summary>
        public double HeightDifferenceVI
        {
            get
            {
                return this.HeightDifferenceElement.VI;
            }
        }

        /// <summary>
        /// The zi value of the height difference.
        /// </summary>
        public double HeightDifferenceZI
        {
            get
            {
                return this.HeightDifferenceElement.ZI;
            }
        }

        /// <summary>
        /// The gi value of the height difference.
        /// </summary>
        public double HeightDifferenceGI
        {
            get
            {
                return this.HeightDifferenceElement.GI;
            }
        }

        /// <summary>
        /// The wi value of the height difference.
        /// </summary>
        public double HeightDifferenceWI
        {
            get
            {
                return this.HeightDifferenceElement.WI;
            }
        }

        /// <summary>
        /// The nabla value of the height difference.
        /// </summary>
        public double HeightDifferenceNABLA
        {
            get
            {
                return this.HeightDifferenceElement.Nabla;
            }
        }

        /// <summary>
        /// If the height difference element is active.
        /// </summary>
        public bool HeightDifferenceElementActive
        {
            get
            {
                return this.HeightDifferenceElement.Active;
            }

            set
            {
                if (this.HeightDifferenceElementActive != value)
                {
                    this.HeightDifferenceElement.Active = value;
                    this.NotifyAndValidate("HeightDifferenceElementActive");
                }
            }
        }
        #endregion

        #region IBlock Functions

        /// <summary>
        /// Saves the measure to the underlying layer.
        /// </summary>
        public override void Save()
        {
            // Saves the field point first, then the measure; the four elements get no direct Save
            // call here, whereas SetDeleted marks each one.
            this.FieldPoint.Save();
            this.Measure.Save();
        }

        /// <summary>
        /// Resets the measure to the values in the underlying database.
        /// </summary>
        public override void Reset()
        {
            // Reset goes in the same order as Save and also reaches only the field point and the
            // measure.
            this.FieldPoint.Reset();
            this.Measure.Reset();
        }

        /// <summary>
        /// Removes the measure from the underlaying layer.
        /// </summary>
        public override void SetDeleted()
        {
            // Marks all six underlying objects as deleted, so Deleted, which reads only the
            // measure, becomes true along with the rest.
            this.FieldPoint.SetDeleted();
            this.Measure.SetDeleted();
            this.HzAngleElement.SetDeleted();
            this.HeightDifferenceElement.SetDeleted();
            this.VAngleElement.SetDeleted();
            this.DistanceElement.SetDeleted();
        }
        #endregion

        #region Corrections and Calculations

        /// <summary>
        /// Correct the measured value to a calculated value.
        /// </summary>
        public void Correct()
        {
            // Works on local copies of the three measured values and writes the calculated
            // properties only at the end, so each calculated property changes at most once per
            // call.
            double distanceInMtr = this.DistanceMeasured;
            double hzAngleInDeg = this.HzAngleMeasured;
            double vzAngleInDeg = this.VAngleMeasured;

            // Reduce atmospheric pressure and temperature if needed
            if (!this.Instrument.MeteoCorrected)
            {
                // Get The temperature of the session
                MeasuringUnit temperatureUnit = this.Connection.GetUnit(MeasuringUnitType.Temperature);
                // The session temperature is converted to Kelvin unless the connection's unit
                // already is Kelvin or the temperature is unset. A double.MinValue temperature is
                // passed on unchanged.
                double temperatureInDegK;
                if (temperatureUnit != MeasuringUnit.Kelvin && this.Session.Temperature != double.MinValue)
                {
                    temperatureInDegK = Conversion.FromUnitToUnit(this.Session.Temperature, temperatureUnit, MeasuringUnit.Kelvin);
                }
                else
                {
                    temperatureInDegK = this.Session.Temperature;
                }

                // Get the pressure of the session
                MeasuringUnit pressureUnit = this.Connection.GetUnit(MeasuringUnitType.Pressure);
                double pressureInMBar;
                // An unset pressure stays double.MinValue. Otherwise the pressure is brought to
                // hectopascal if needed and then divided by 1000. Example: a session pressure of
                // 1013 hectopascal is passed on as 1.013.
                if (this.Session.Pressure == double.MinValue)
                {
                    pressureInMBar = double.MinValue;
                }
                else if (pressureUnit != MeasuringUnit.Hectopascal)
                {
                    pressureInMBar = Conversion.FromUnitToUnit(this.Session.Pressure, pressureUnit, MeasuringUnit.Hectopascal) / 1000;
                }
                else
                {
                    pressureInMBar = this.Session.Pressure / 1000;
                }

                // The atmospheric correction is applied only when the instrument reports that it
                // does not already correct for meteorology itself.
                distanceInMtr = SurveyCorrections.CorrectDistWithTempAndPress(distanceInMtr, temperatureInDegK, pressureInMBar);
            }

            // Apply the instrument corrections, including the second face
            SurveyCorrections.CorrectTachymeterMeasure(ref distanceInMtr, (SurveyDistanceType)this.DistanceType, ref hzAngleInDeg, ref vzAngleInDeg, (SurveyVerticalAngleType)this.VAngleType, this.Instrument.AngleUnit, this.Measure.SubType == Autodesk.Map.IM.Modules.Survey.API.SurveyMeasureSubType.SecondFaceMeasurement);

            // Reduce length offset, note that this must be before cross offset reduction
            if (this.LengthOffset != double.MinValue)
            {
                // The length offset is converted from the connection's length unit to the
                // instrument's distance unit and applied using the vertical angle already
                // corrected above. It is skipped while the offset is unset.
                distanceInMtr = SurveyCorrections.CorrectLengthOffset(
                        distanceInMtr,
                        SurveyConvert.FromUnitToUnit(this.LengthOffset, this.Connection.GetUnit(MeasuringUnitType.Length), this.Instrument.DistanceUnit),
                        vzAngleInDeg,
                        this.Instrument.AngleUnit,
                        (SurveyDistanceType)this.DistanceType);
            }

            // Reduce cross offset
            if (this.CrossOffset != double.MinValue)
            {
                // The cross offset changes both the distance and the horizontal angle through ref
                // parameters, so it runs after the length offset has been applied to the distance.
                SurveyCorrections.CorrectCrossOffset(
                        ref distanceInMtr,
                        ref hzAngleInDeg,
                        this.Instrument.AngleUnit,
                        SurveyConvert.FromUnitToUnit(this.CrossOffset, this.Connection.GetUnit(MeasuringUnitType.Length), this.Instrument.DistanceUnit));
            }

            // These writes go through the internal setters, so each calculated property raises
            // notification and validation only when its value actually changes.
            this.DistanceCalculated = distanceInMtr;
            this.HzAngleCalculated = hzAngleInDeg;
            this.VAngleCalculated = vzAngleInDeg;
        }

        /// <summary>
        /// This method calculates the a priori standard deviation of the
        /// measured distance.
        /// </summary>
        public void CalculateDistanceStandardDeviation()
        {
            // Uses DistanceCalculated, not the measured distance, together with the instrument's
            // ParamA, ParamB and ParamC. Callers should run Correct first so the calculated
            // distance is current, as the DistanceMeasured setter does.
            this.StandardDeviationDistance = SurveyLogic.CalculateDistanceStandardDeviation(
                                                                this.DistanceCalculated,
                                                                this.Instrument.ParamA,
                                                                this.Instrument.ParamB,
                                                                this.Instrument.ParamC);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the elements of the measure.
        /// </summary>
        private void LoadElements()
        {
            // Takes the field point from the measure rather than creating one, unlike the creation
            // path.
            this.surFieldPoint = this.Measure.FieldPoint;

            // Each element is routed by its type. The three distance types share one field and the
            // three vertical-angle types share another, so if two elements of the same group
            // exist, the one enumerated last wins. Types not listed are ignored, and any group
            // with no element leaves its field null.
            foreach (SurveyMeasureElement element in this.MeasureElements)
            {
                switch (element.Type)
                {
                    case SurveyMeasureElementType.HorizontalAngle:
                        this.surHzAngleElement = element;
                        break;
                    case SurveyMeasureElementType.HorizontalDistance:
                    case SurveyMeasureElementType.SlopeDistance:
                    case SurveyMeasureElementType.HorizontalDistanceAtTargetPointHeight:
                        this.surDistanceElement = element;
                        break;
                    case SurveyMeasureElementType.VerticalAngle:
                    case SurveyMeasureElementType.ZenithAngle:
                    case SurveyMeasureElementType.NadirAngle:
                        this.surVAngleElement = element;
                        break;
                    case SurveyMeasureElementType.HeightDifference:
                        this.surHeightDifferenceElement = element;
                        break;
                }
            }
        }
        #endregion

        #region Misc methods

        /// <summary>
        /// Checks if the slope distance and the vAngle are correctly filled in.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The event arguments.</param>
        [Obfuscation(Exclude = true)]
        private static void CheckLayerSlopeDistanceRequireds(object sender, CustomValidationEventArgs e)
        {
            // Validation handler named in the class attribute. The measure under validation
            // arrives in e.TargetValue, and any other object type throws.
            SurveyTachymeterMeasure current = e.TargetValue as SurveyTachymeterMeasure;
            if (current == null)
            {
                throw new ArgumentNullException("e.TargetValue");
            }

            // The result defaults to valid, and an inactive measure is never reported as invalid.
            e.IsValid = true;

            if (!current.Active)
            {
                return;
            }

            // Invalid when a slope distance has been entered but the vertical angle is still unset
            // (double.MinValue). The message comes from the ErrorMessageKey given in the class
            // attribute.
            if (current.DistanceType == SurveyMeasureElementType.SlopeDistance &&
                current.DistanceMeasured != double.MinValue &&
                current.VAngleMeasured == double.MinValue)
            {
                e.IsValid = false;
            }
        }

        /// <summary>
        /// Checks if the a priori standard deviations are filled in for the measured values.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The event arguments.</param>
        [Obfuscation(Exclude = true)]
        private static void CheckLayerStandardDeviation(object sender, CustomValidationEventArgs e)
        {
            SurveyTachymeterMeasure current = e.TargetValue as SurveyTachymeterMeasure;
            if (current == null)
            {
                throw new ArgumentNullException("e.TargetValue");
            }

            // Same defaults as the slope-distance check: valid unless a rule below fails, and
            // always valid while the measure is inactive.
            e.IsValid = true;

            if (!current.Active)
            {
                return;
            }

            // Each rule pairs an entered measured value with its a priori deviation. The first
            // rule assigns ErrorMessage directly, and later rules append to it.
            if (current.DistanceMeasured != double.MinValue &&
                current.StandardDeviationDistance == double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage = Resources.ErrorStandardDeviationAPrioriDistanceIsMissing;
            }

            if (current.HzAngleMeasured != double.MinValue &&
                current.StandardHzAngle == double.MinValue)
            {
                e.IsValid = false;
                // A newline is inserted only when a message is already present. Example: with both
                // the distance and horizontal-angle deviations missing, the text is the distance
                // message, a newline, then the angle message.
                e.ErrorMessage += (e.ErrorMessage != null ? "\n" : null) + Resources.ErrorStandardDeviationAPrioriHorizontalAngleIsMissing;
            }

            if (current.VAngleMeasured != double.MinValue &&
                current.StandardVAngle == double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage += (e.ErrorMessage != null ? "\n" : null) + Resources.ErrorStandardDeviationAPrioriVerticalAngleIsMissing;
            }

            if (current.HeightDifferenceMeasured != double.MinValue &&
                current.StandardHeightDifference == double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage += (e.ErrorMessage != null ? "\n" : null) + Resources.ErrorStandardDeviationAPrioriHeightDifferenceIsMissing;
            }

            // A cross offset together with a horizontal angle needs a distance, because Correct
            // applies the cross offset to the distance and angle together.
            if (current.CrossOffset != double.MinValue &&
                current.HzAngleMeasured != double.MinValue &&
                current.DistanceMeasured == double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage += (e.ErrorMessage != null ? "\n" : null) + Resources.ErrorCrossOffsetCanNotBeAdaptedWhenDistanceIsMissing;
            }
        }

        /// <summary>
        /// Sets the standard hz angle to the one in the instrument if it is not set.
        /// </summary>
        private void SetLazyStandardHzAngle()
        {
            // Copies the instrument default only while no deviation has been entered, so a value
            // set by the user survives later angle edits.
            if (this.StandardHzAngle == double.MinValue)
            {
                this.StandardHzAngle = this.Instrument.StdHzAngle;
            }
        }

        /// <summary>
        /// Sets the standard vertical angle to the one in the instrument if it is not set.
        /// </summary>
        private void SetLazyStandardVAngle()
        {
            // Same rule as for the horizontal angle, using the instrument's vertical-angle
            // deviation.
            if (this.StandardVAngle == double.MinValue)
            {
                this.StandardVAngle = this.Instrument.StdVAngle;
            }
        }

        /// <summary>
        /// Sets the standard height difference to the one in the instrument if it is not set.
        /// </summary>
        private void SetLazyStandardHeightDifference()
        {
            // Same rule again, using the instrument's height-difference deviation.
            if (this.StandardHeightDifference == double.MinValue)
            {
                this.StandardHeightDifference = this.Instrument.StdHeightDifference;
            }
        }
        #endregion

        #region Classes

        /// <summary>
        /// Exception for when the session is not a tachymeter session.
        /// </summary>
        public class NoTachymeterSessionException : SurveyException
        {
            /// <summary>
            /// Creates a new no tachymeter session exception.
            /// </summary>
            /// <param name="sessionFID">The fid of the session.</param>
            internal NoTachymeterSessionException(long sessionFID)
                : base(Resources.SessionISNotTachType, new string[] { Convert.ToString(sessionFID) })
            {
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Create a new Survey Tachymeter Measure.
        /// </summary>
        /// <param name="connection">The Connection to the database.</param>
        /// <param name="surSession">The Survey Session.</param>
        /// <returns>Returns a Survey Tachymeter Measure based on the in the survey session set instrument.</returns>
        public static SurveyTachymeterMeasure Create(TBConnection connection, SurveySession surSession)
        {
            // Unlike the internal constructor, this path does not check whether the connection is
            // open; it checks only for null.
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            if (surSession == null)
            {
                throw new ArgumentNullException("surSession", Resources.NullSurveySession);
            }

            // A session with an unset instrument or operator FID (long.MinValue) cannot supply the
            // instrument settings the constructor reads, so creation stops here with the session's
            // FID.
            if (surSession.InstrumentFID == long.MinValue || surSession.OperatorFID == long.MinValue)
            {
                throw new CreateMeasureMissingInstrumentException(surSession.FID);
            }

            return new SurveyTachymeterMeasure(connection, surSession);
        }
        #endregion

        #region IEditableObject
        /// <summary>
        /// Only sets the transaction flag; calling it again while already inside an edit does
        /// nothing. No property values are saved for a later rollback.
        /// </summary>
        public void BeginEdit()
        {
            if (!this.inTxn)
            {
                this.inTxn = true;
            }
        }

        /// <summary>
        /// Ends the edit. For an add-new item, the parent reference is dropped, so a later
        /// CancelEdit cannot remove it from the collection. isAddNew is cleared either way.
        /// </summary>
        public void EndEdit()
        {
            if (this.inTxn)
            {
                this.inTxn = false;
                if (this.isAddNew)
                {
                    this.parentCollection = null;
                }

                this.isAddNew = false;
            }
        }

        /// <summary>
        /// Restores no property values. Besides clearing the flag, its only effect is to remove a
        /// still-pending add-new item from the collection that registered it through IsAddNew.
        /// </summary>
        public void CancelEdit()
        {
            if (this.inTxn)
            {
                this.inTxn = false;
                if (this.isAddNew)
                {
                    this.parentCollection.Remove(this);
                }
            }
        }

        /// <summary>
        /// Called with the owning collection when an item is added, so that CancelEdit knows where
        /// to remove it from and EndEdit knows to forget it.
        /// </summary>
        internal void IsAddNew(SurveyTachymeterMeasures parent)
        {
            this.parentCollection = parent;
            this.isAddNew = true;
        }

        #endregion IEditableObject
        #region members
        /// <summary>
        /// The wrapped measure. It is set by both constructors and is also the source of FID,
        /// Session, Deleted and New.
        /// </summary>
        private SurveyMeasure surMeasure;
        private SurveyFieldPoint surFieldPoint;
        /// <summary>
        /// The four element fields are filled either by LoadElements or by the creation path, and
        /// every element-backed property reads through them.
        /// </summary>
        private SurveyMeasureElement surDistanceElement;
        private SurveyMeasureElement surHzAngleElement;
        private SurveyMeasureElement surVAngleElement;
        private SurveyMeasureElement surHeightDifferenceElement;
        private SurveyTachymeterMeasures parentCollection;
        /// <summary>
        /// Set to true only by the creation constructor; no code here reads it.
        /// </summary>
        internal bool MeasureUnderlyingAdd;
        /// <summary>
        /// inTxn is true between BeginEdit and EndEdit or CancelEdit. isAddNew is true from
        /// IsAddNew until EndEdit.
        /// </summary>
        private bool inTxn = false;
        private bool isAddNew = false;
        #endregion
    }
}
