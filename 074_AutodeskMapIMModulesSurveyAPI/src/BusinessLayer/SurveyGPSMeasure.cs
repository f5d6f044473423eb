using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// The type name and method name given here are resolved by reflection at validation time, so
    /// renaming the class, its assembly or either rule method silently breaks these rules.
    /// </summary>
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyGPSMeasure, Autodesk.Map.IM.Modules.Survey.API",
                               "CheckLayerCoordinateRequireds")]
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyGPSMeasure, Autodesk.Map.IM.Modules.Survey.API",
                               "CheckLayerStandardDeviation")]
    public class SurveyGPSMeasure : ExposeConnectionBase, IEditableObject
    {
        /// <summary>
        /// Both constructors guarantee this is non-null: one throws on null, the other always
        /// creates it.
        /// </summary>
        private SurveyMeasure surMeasure = null;
        private SurveyFieldPoint surFieldPoint = null;

        // Measure elements
        private SurveyMeasureElement surEastElement = null;
        private SurveyMeasureElement surNorthElement = null;
        private SurveyMeasureElement surHeightElement = null;

        private SurveyGPSMeasures parentCollection;

        /// <summary>
        /// Set only by the constructor that builds a new measure; it tells the owning collection to
        /// add the underlying SurveyMeasure to the session once, on first insert.
        /// </summary>
        internal bool MeasureUnderlyingAdd;

        /// <summary>
        /// Callers see the ArgumentNullException as their own fault; a closed connection is
        /// reported the same way as a null one.
        /// </summary>
        [BlameCallerForException(typeof (ArgumentNullException))]
        internal SurveyGPSMeasure(TBConnection connection, SurveyMeasure measure)
            : base(connection)
        {
            // A connection that exists but is not open is rejected as if it were null.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            surMeasure = measure;
            if (surMeasure == null)
            {
                throw new System.ArgumentNullException("measure", Resources.NullSurveyMeasure);
            }
            // Element lookup needs surMeasure set first, so this must stay after the null check.
            LoadElements();
        }

        /// <summary>
        /// Used only through Create, which has already checked the connection, the session and that
        /// the session has an instrument and operator.
        /// </summary>
        private SurveyGPSMeasure(TBConnection connection, SurveySession session)
            : base(connection)
        {
            // session is dereferenced without a null check; Create rejects null before reaching
            // here.
            if (session.Type != SurveySessionType.GPS)
            {
                throw new NoGPSSessionException(session.FID);
            }
            State = State.New;

            // Add a measurment element for each coordinate column.
            surFieldPoint = SurveyFieldPoint.Create(connection);
            // Both calculation types start as New because this point does not exist in the
            // database yet.
            surFieldPoint.AltiType = PointCalcType.New;
            surFieldPoint.PlaniType = PointCalcType.New;

            // The measure is created before the elements because each element needs it as its
            // parent and is added to its element list.
            SurveyMeasure sMeasure = SurveyMeasure.Create(connection, false);
            sMeasure.ParentSession = session;
            sMeasure.TypeID = (int)SurveyMeasureType.GPS;
            sMeasure.SubTypeID = (int)SurveyMeasureSubType.NormalMeasurement;
            // FieldPoint returns surFieldPoint, which was set just above, so the measure is linked
            // to the new point.
            sMeasure.FieldPointFID = FieldPoint.FID;
            surMeasure = sMeasure;
            // The instrument supplies the starting a priori deviations: StdPosition for east and
            // north, StdHeight for height.
            SurveyInstrument instr = session.Instrument;

            // Easting:
            SurveyMeasureElement sEastMeasureElem = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.TransformationEastingCoordinate);
            // Each element starts inactive; UpdateActive in the measured-value setters decides
            // activity once a reading is entered.
            sEastMeasureElem.Active = false;
            sEastMeasureElem.ParentMeasure = sMeasure;
            sEastMeasureElem.StdObservation = instr.StdPosition;
            sMeasure.MeasureElements.Add(sEastMeasureElem);
            surEastElement = sEastMeasureElem;

            SurveyMeasureElement sNorthMeasureElem = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.TransformationNorthingCoordinate);
            sNorthMeasureElem.Active = false;
            sNorthMeasureElem.ParentMeasure = sMeasure;
            sNorthMeasureElem.StdObservation = instr.StdPosition;
            sMeasure.MeasureElements.Add(sNorthMeasureElem);
            surNorthElement = sNorthMeasureElem;

            SurveyMeasureElement sHeightMeasureElem = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.TransformationHeightAboveSea);
            sHeightMeasureElem.Active = false;
            sHeightMeasureElem.ParentMeasure = sMeasure;
            sHeightMeasureElem.StdObservation = instr.StdHeight;
            sMeasure.MeasureElements.Add(sHeightMeasureElem);
            surHeightElement = sHeightMeasureElem;

            // MeasureUnderlyingAdd must be true before the object reaches a collection, or
            // OnInsertComplete will not add the measure to the session.
            State = State.New;
            MeasureUnderlyingAdd = true;
        }

        /// <summary>
        /// Gets the <see cref="SurveyMeasure"/> of the <see cref="SurveyGPSMeasure"/>.
        /// </summary>
        /// <value> The <see cref="SurveyMeasure"/> of this <see cref="SurveyGPSMeasure"/>. </value>
        public SurveyMeasure Measure
        {
            get { return surMeasure; }
        }

        /// <summary>
        /// Gets the <see cref="SurveyFieldPoint"/> of the <see cref="SurveyGPSMeasure"/>.
        /// </summary>
        /// <value> The <see cref="SurveyFieldPoint"/> of this <see cref="SurveyGPSMeasure"/>. </value>
        public SurveyFieldPoint FieldPoint
        {
            get { return surFieldPoint; }
        }

        /// <summary>
        /// Gets the <see cref="SurveyMeasureElement"/> collection.
        /// </summary>
        /// <value> The <see cref="SurveyMeasureElements"/> collection. </value>
        internal SurveyMeasureElements MeasureElements
        {
            get { return surMeasure.MeasureElements; }
        }

        /// <summary>
        /// Gets the <see cref="SurveyInstrument"/>.
        /// </summary>
        public SurveyInstrument Instrument
        {
            // Throws if the measure has no parent session, because Session dereferences it.
            get { return Session.Instrument; }
        }

        /// <summary>
        /// Gets the <see cref="SurveyMeasureElement"/> of type
        /// <see cref="SurveyMeasureElementType.TransformationEastingCoordinate"/>
        /// </summary>
        /// <value>
        /// The <see cref="SurveyMeasureElement"/> or type
        /// <see cref="SurveyMeasureElementType.TransformationEastingCoordinate"/>
        /// </value>
        public SurveyMeasureElement EastingElement
        {
            get { return surEastElement; }
        }

        /// <summary>
        /// Gets the <see cref="SurveyMeasureElement"/> of type
        /// <see cref="SurveyMeasureElementType.TransformationNorthingCoordinate"/>
        /// </summary>
        /// <value>
        /// The <see cref="SurveyMeasureElement"/> or type
        /// <see cref="SurveyMeasureElementType.TransformationNorthingCoordinate"/>
        /// </value>
        public SurveyMeasureElement NorthingElement
        {
            get { return surNorthElement; }
        }

        /// <summary>
        /// Gets the <see cref="SurveyMeasureElement"/> of type
        /// <see cref="SurveyMeasureElementType.TransformationHeightAboveSea"/>
        /// </summary>
        /// <value>
        /// The <see cref="SurveyMeasureElement"/> or type
        /// <see cref="SurveyMeasureElementType.TransformationHeightAboveSea"/>
        /// </value>
        public SurveyMeasureElement HeightElement
        {
            get { return surHeightElement; }
        }

        /// <summary>
        /// Gets the parent <see cref="SurveySession"/> of this <see cref="SurveyGPSMeasure"/>.
        /// </summary>
        /// <value>
        /// The parent <see cref="SurveySession"/> of this <see cref="SurveyGPSMeasure"/>.
        /// </value>
        public SurveySession Session
        {
            get { return Measure.ParentSession; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SurveyGPSMeasure"/> has changed.
        /// </summary>
        public override bool Changed
        {
            // The whole GPS measure counts as changed if the point, the measure or any of its
            // three elements has changed.
            get
            {
                return surFieldPoint.Changed || Measure.Changed || surEastElement.Changed ||
                       surNorthElement.Changed || surHeightElement.Changed;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SurveyGPSMeasure"/> was deleted.
        /// </summary>
        public override bool Deleted
        {
            // Only the measure's flag is consulted; SetDeleted marks every part, so the flags stay
            // in step.
            get { return Measure.Deleted; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SurveyGPSMeasure"/> is a new <see cref="SurveyGPSMeasure"/>.
        /// </summary>
        public override bool New
        {
            get { return Measure.New; }
        }

        internal SurveyGPSMeasures Parent
        {
            get { return parentCollection; }
            set { parentCollection = value; }
        }

        /// <summary>
        /// Gets the (read-only) FID of this SurveyGPSMeasure.
        /// </summary>
        /// <value> The FID of this <see cref="SurveyGPSMeasure"/>. </value>
        public long FID
        {
            get { return Measure.FID; }
        }

        /// <summary>
        /// Gets or sets the identifier of this measure's field point.
        /// </summary>
        /// <value> The identifier of the field point. </value>
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgIdentifierIsRequired")]
        [UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "Identifier")]
        public string Identifier
        {
            get { return FieldPoint.Identifier; }
            set
            {
                // Equal values are skipped so that change notification and validation run only on
                // real edits.
                if (Identifier != value)
                {
                    FieldPoint.Identifier = value;
                    NotifyAndValidate("Identifier");
                }
            }
        }

        /// <summary>
        /// Gets or sets the field code of this measure's field point.
        /// </summary>
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgFieldCodeIsRequired")]
        [UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "FieldCode")]
        public string FieldCode
        {
            get { return FieldPoint.FieldCode; }
            set
            {
                if (FieldCode != value)
                {
                    FieldPoint.FieldCode = value;
                    NotifyAndValidate("FieldCode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the the point type (ie. geodetic point, boundary mark, ...) for this measure's field point.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "Type")]
        public SurveyPointType PointType
        {
            get { return FieldPoint.Type; }
            set
            {
                if (PointType != value)
                {
                    FieldPoint.Type = value;
                    NotifyAndValidate("PointType");
                }
            }
        }

        /// <summary>
        /// Gets the target height of the measure in meter.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "TargetHeight")]
        public double TargetHeight
        {
            get { return Measure.TargetHeight; }
            set
            {
                if (TargetHeight != value)
                {
                    Measure.TargetHeight = value;
                    NotifyAndValidate("TargetHeight");
                }
            }
        }

        /// <summary>
        /// Gets the 'line to previous point' indicator. If <see langword="true"/> then
        /// this <see cref="SurveyMeasure"/> forms a line with the previous point in the gesession's collection.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "Line2Previous")]
        public bool Line2Previous
        {
            get { return Measure.Line2Previous; }
            set
            {
                if (Line2Previous != value)
                {
                    Measure.Line2Previous = value;
                    NotifyAndValidate("Line2Previous");
                }
            }
        }

        /// <summary>
        /// Gets the number used for ordering.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasure), "Ordering")]
        public long OrderNumber
        {
            get { return Measure.Ordering; }
            set
            {
                if (OrderNumber != value)
                {
                    Measure.Ordering = value;
                    NotifyAndValidate("OrderNumber");
                }
            }
        }

        /// <summary>
        /// Gets or sets the active flag.
        /// </summary>
        /// <value> The active flag. </value>
        public bool Active
        {
            get { return Measure.Active; }
            set
            {
                if (Active != value)
                {
                    Measure.Active = value;
                    NotifyAndValidate("Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Measured East value.
        /// </summary>
        /// <value> The Measured East value. </value>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        public double EastMeasured
        {
            // Double.MinValue in any coordinate or deviation marks a value that has not been set;
            // the validation rules and lazy defaults depend on this.
            get { return EastingElement.ObservationMeas; }
            set
            {
                // Order matters: the reading goes to the element and the field point, the default
                // deviation is filled, then element activity is recomputed before notifying.
                if (EastMeasured != value)
                {
                    EastingElement.ObservationMeas = value;
                    FieldPoint.E = value;
                    // Fills the deviation from the instrument only while it is still unset, so a
                    // value the user entered is never overwritten.
                    SetLazyEastStandardDeviation();
                    // Recomputes the element active flags after the reading changes.
                    Measure.MeasureElements.UpdateActive();
                    NotifyAndValidate("EastMeasured");
                }
            }
        }

        /// <summary>
        /// Gets or sets the a priori standard deviation for <see cref="EastMeasured"/>.
        /// </summary>
        /// <value> The <a priori standard deviation for <see cref="EastMeasured"/>. </value>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double EastStandardDeviation
        {
            get { return EastingElement.StdObservation; }
            set
            {
                if (EastStandardDeviation != value)
                {
                    EastingElement.StdObservation = value;
                    NotifyAndValidate("EastStandardDeviation");
                }
            }
        }

        /// <summary>
        /// Gets the residual for <see cref="EastMeasured"/> after
        /// <see cref="SurveySession.Adjust"/>.
        /// </summary>
        public double EastVI
        {
            get { return EastingElement.VI; }
        }

        /// <summary>
        /// Gets the a posteriori standard deviation for <see cref="EastMeasured"/> after
        /// <see cref="SurveySession.Adjust"/>.
        /// </summary>
        public double EastZI
        {
            get { return EastingElement.ZI; }
        }

        /// <summary>
        /// Gets the value of the Cook's distance.
        /// </summary>
        public double EastGI
        {
            get { return EastingElement.GI; }
        }

        /// <summary>
        /// Gets the redundancy number for <see cref="EastMeasured"/>.
        /// </summary>
        public double EastWI
        {
            get { return EastingElement.WI; }
        }

        /// <summary>
        /// Gets the value of the generalized global test for <see cref="EastMeasured"/>.
        /// </summary>
        public double EastNABLA
        {
            get { return EastingElement.Nabla; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this measure element is used
        /// in the least squares adjustment.
        /// </summary>
        public bool EastElementActive
        {
            get { return EastingElement.Active; }
            set
            {
                if (EastElementActive != value)
                {
                    EastingElement.Active = value;
                    NotifyAndValidate("EastElementActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Measured North value.
        /// </summary>
        /// <value> The Measured North value. </value>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        public double NorthMeasured
        {
            get { return NorthingElement.ObservationMeas; }
            set
            {
                if (NorthMeasured != value)
                {
                    NorthingElement.ObservationMeas = value;
                    FieldPoint.N = value;
                    SetLazyNorthStandardDeviation();
                    Measure.MeasureElements.UpdateActive();
                    NotifyAndValidate("NorthMeasured");
                }
            }
        }

        /// <summary>
        /// Gets or sets the a priori standard deviation for <see cref="NorthMeasured"/>.
        /// </summary>
        /// <value> The <a priori standard deviation for <see cref="NorthMeasured"/>. </value>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double NorthStandardDeviation
        {
            get { return NorthingElement.StdObservation; }
            set
            {
                if (NorthStandardDeviation != value)
                {
                    NorthingElement.StdObservation = value;
                    NotifyAndValidate("NorthStandardDeviation");
                }
            }
        }

        /// <summary>
        /// Gets the residual for <see cref="NorthMeasured"/> after
        /// <see cref="SurveySession.Adjust"/>.
        /// </summary>
        public double NorthVI
        {
            get { return NorthingElement.VI; }
        }

        /// <summary>
        /// Gets the a posteriori standard deviation for <see cref="NorthMeasured"/> after
        /// <see cref="SurveySession.Adjust"/>.
        /// </summary>
        public double NorthZI
        {
            get { return NorthingElement.ZI; }
        }

        /// <summary>
        /// Gets the value of the Cook's distance.
        /// </summary>
        public double NorthGI
        {
            get { return NorthingElement.GI; }
        }

        /// <summary>
        /// Gets the redundancy number for <see cref="NorthMeasured"/>.
        /// </summary>
        public double NorthWI
        {
            get { return NorthingElement.WI; }
        }

        /// <summary>
        /// Gets the value of the generalized global test for <see cref="NorthMeasured"/>.
        /// </summary>
        public double NorthNABLA
        {
            get { return NorthingElement.Nabla; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this measure element is used
        /// in the least squares adjustment.
        /// </summary>
        public bool NorthElementActive
        {
            get { return NorthingElement.Active; }
            set
            {
                if (NorthElementActive != value)
                {
                    NorthingElement.Active = value;
                    NotifyAndValidate("NorthElementActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Measured Height value.
        /// </summary>
        /// <value> The Measured Height value. </value>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "ObservationMeas")]
        public double HeightMeasured
        {
            get { return HeightElement.ObservationMeas; }
            set
            {
                if (HeightMeasured != value)
                {
                    HeightElement.ObservationMeas = value;
                    FieldPoint.H = value;
                    SetLazyHeightStandardDeviation();
                    Measure.MeasureElements.UpdateActive();
                    NotifyAndValidate("HeightMeasured");
                }
            }
        }

        /// <summary>
        /// Gets or sets the a priori standard deviation for <see cref="HeightMeasured"/>.
        /// </summary>
        /// <value> The <a priori standard deviation for <see cref="HeightMeasured"/>. </value>
        [UnderlyingLayerValidationRule(typeof(SurveyMeasureElement), "StdObservation")]
        public double HeightStandardDeviation
        {
            get { return HeightElement.StdObservation; }
            set
            {
                if (HeightStandardDeviation != value)
                {
                    HeightElement.StdObservation = value;
                    NotifyAndValidate("HeightStandardDeviation");
                }
            }
        }

        /// <summary>
        /// Gets the residual for <see cref="HeightMeasured"/> after
        /// <see cref="SurveySession.Adjust"/>.
        /// </summary>
        public double HeightVI
        {
            get { return HeightElement.VI; }
        }

        /// <summary>
        /// Gets the a posteriori standard deviation for <see cref="HeightMeasured"/> after
        /// <see cref="SurveySession.Adjust"/>.
        /// </summary>
        public double HeightZI
        {
            get { return HeightElement.ZI; }
        }

        /// <summary>
        /// Gets the value of the Cook's distance.
        /// </summary>
        public double HeightGI
        {
            get { return HeightElement.GI; }
        }

        /// <summary>
        /// Gets the redundancy number for <see cref="HeightMeasured"/>.
        /// </summary>
        public double HeightWI
        {
            get { return HeightElement.WI; }
        }

        /// <summary>
        /// Gets the value of the generalized global test for <see cref="HeightMeasured"/>.
        /// </summary>
        public double HeightNABLA
        {
            get { return HeightElement.Nabla; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this measure element is used
        /// in the least squares adjustment.
        /// </summary>
        public bool HeightElementActive
        {
            get { return HeightElement.Active; }
            set
            {
                if (HeightElementActive != value)
                {
                    HeightElement.Active = value;
                    NotifyAndValidate("HeightElementActive");
                }
            }
        }

        /// <summary>
        /// Specifies that this <see cref="SurveyGPSMeasure"/> is deleted.
        /// </summary>
        public override void SetDeleted()
        {
            // Every part is marked, so the point, the measure and all three elements are deleted
            // together when saved.
            FieldPoint.SetDeleted();
            Measure.SetDeleted();
            surEastElement.SetDeleted();
            surNorthElement.SetDeleted();
            surHeightElement.SetDeleted();
        }

        /// <summary>
        /// Saves this <see cref="SurveyGPSMeasure"/>.
        /// </summary>
        public override void Save()
        {
            // The measure is saved before the field point; the null checks also cover a failed
            // load.
            if (surMeasure != null)
            {
                surMeasure.Save();
            }
            if (surFieldPoint != null)
            {
                surFieldPoint.Save();
            }
        }

        /// <summary>
        /// Resets this SurveyGPSMeasure to the last version saved in the database.
        /// </summary>
        public override void Reset()
        {
            if (surMeasure != null)
            {
                surMeasure.Reset();
            }
            if (surFieldPoint != null)
            {
                surFieldPoint.Reset();
            }
        }

        /// <summary>
        /// Loads this SurveyGPSMeasure's <see cref="SurveyFieldPoint"/>
        /// and <see cref="SurveyMeasureElement"/>s.
        /// </summary>
        private void LoadElements()
        {
            // The field point comes from the measure, not from a new record.
            surFieldPoint = Measure.FieldPoint;
            // An element type that is missing leaves its field null, and the properties that use
            // it then throw; if a type appears twice, the last one wins.
            foreach (SurveyMeasureElement sElem in MeasureElements)
            {
                if (sElem.Type == SurveyMeasureElementType.TransformationEastingCoordinate)
                {
                    surEastElement = sElem;
                }
                else if (sElem.Type == SurveyMeasureElementType.TransformationNorthingCoordinate)
                {
                    surNorthElement = sElem;
                }
                else if (sElem.Type == SurveyMeasureElementType.TransformationHeightAboveSea)
                {
                    surHeightElement = sElem;
                }
            }
        }

        /// <summary>
        /// Validation rule - CheckLayerCoordinateRequireds.
        /// </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e"> Custom validation event information. </param>
        [System.Reflection.Obfuscation(Exclude = true)]
        // ReSharper disable UnusedMember.Local
        private static void CheckLayerCoordinateRequireds(object sender, CustomValidationEventArgs e)
        // ReSharper restore UnusedMember.Local
        {
            // Any target that is not a SurveyGPSMeasure, including null, is an error rather than a
            // failed rule.
            SurveyGPSMeasure sGPSMeasure = e.TargetValue as SurveyGPSMeasure;
            if (sGPSMeasure == null)
            {
                throw new System.ArgumentNullException("e.TargetValue");
            }
            e.IsValid = true;
            // Inactive measures always pass, whatever their values.
            if (!sGPSMeasure.Active)
            {
                return;
            }
            // East and north must be set together; for example, E set and N still at
            // Double.MinValue fails. Height may stay empty.
            if (sGPSMeasure.EastMeasured != Double.MinValue && sGPSMeasure.NorthMeasured == Double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage = Resources.ValidationMsgMeasuredNorthCoordinateIsRequiredIfMeasuredEastCoordinateIsSet;
                // Returns early so only one pairing message is reported.
                return;
            }
            if (sGPSMeasure.NorthMeasured != Double.MinValue && sGPSMeasure.EastMeasured == Double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage = Resources.ValidationMsgMeasuredEastCoordinateIsRequiredIfMeasuredNorthCoordinateIsSet;
            }
        }

        /// <summary>
        /// Validation rule - CheckLayerStandardDeviation.
        /// </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e"> Custom validation event information. </param>
        [System.Reflection.Obfuscation(Exclude = true)]
        // ReSharper disable UnusedMember.Local
        private static void CheckLayerStandardDeviation(object sender, CustomValidationEventArgs e)
        // ReSharper restore UnusedMember.Local
        {
            SurveyGPSMeasure sGPSMeasure = e.TargetValue as SurveyGPSMeasure;
            if (sGPSMeasure == null)
            {
                throw new System.ArgumentNullException("e.TargetValue");
            }
            e.IsValid = true;
            if (!sGPSMeasure.Active)
            {
                return;
            }
            // Unlike the rule above, all three checks run, and the messages are joined by
            // newlines, so one failure can report several missing deviations.
            if (sGPSMeasure.EastMeasured != Double.MinValue && sGPSMeasure.EastStandardDeviation == Double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage = Resources.ErrorStandardDeviationaPrioriEastCoordinateIsMissing;
            }
            if (sGPSMeasure.NorthMeasured != Double.MinValue && sGPSMeasure.NorthStandardDeviation == Double.MinValue)
            {
                e.IsValid = false;
                // The newline is added only when a message already exists, so a single message has
                // no leading separator.
                e.ErrorMessage += (e.ErrorMessage != null ? "\n" : null) +
                                  Resources.ErrorStandardDeviationAPrioriNorthCoordinateIsMissing;
            }
            if (sGPSMeasure.HeightMeasured != Double.MinValue && sGPSMeasure.HeightStandardDeviation == Double.MinValue)
            {
                e.IsValid = false;
                e.ErrorMessage += (e.ErrorMessage != null ? "\n" : null) +
                                  Resources.ErrorStandardDeviationAPrioriHeightCoordinateIsMissing;
            }
        }

        /// <summary>
        /// Set the east standard deviation to the instrument preference if it was not set before.
        /// </summary>
        private void SetLazyEastStandardDeviation()
        {
            // Called from the EastMeasured setter; the assignment goes through the property, so it
            // also raises notification and validation for the deviation.
            if (EastStandardDeviation == Double.MinValue)
            {
                EastStandardDeviation = Instrument.StdPosition;
            }
        }

        /// <summary>
        /// Set the north standard deviation to the instrument preference if it was not set before.
        /// </summary>
        private void SetLazyNorthStandardDeviation()
        {
            if (NorthStandardDeviation == Double.MinValue)
            {
                NorthStandardDeviation = Instrument.StdPosition;
            }
        }

        /// <summary>
        /// Set the height standard deviation to the instrument preference if it was not set before.
        /// </summary>
        private void SetLazyHeightStandardDeviation()
        {
            if (HeightStandardDeviation == Double.MinValue)
            {
                HeightStandardDeviation = Instrument.StdHeight;
            }
        }

        /// <summary>
        /// Factory method for new <see cref="SurveyGPSMeasure"/>s.
        /// </summary>
        /// <param name="connection"> The <see cref="TBConnection"/> to capsel database access. </param>
        /// <param name="surSession"> The <see cref="SurveySession"/>. </param>
        /// <returns> A new <see cref="SurveyGPSMeasure"/> object. </returns>
        /// <exception cref="ArgumentNullException"> Thrown when trying to pass a 
        /// null-<paramref name="connection"/>.
        /// </exception>
        /// <exception cref="IM.Modules.Survey.API.Exceptions.CreateMeasureMissingInstrumentException">
        /// Thrown when either instrument or operator has not been set.
        /// </exception>
        public static SurveyGPSMeasure Create(TBConnection connection, SurveySession surSession)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (surSession == null)
            {
                throw new System.ArgumentNullException("surSession", Resources.NullSurveySession);
            }
            // Int64.MinValue stands for an unset instrument or operator; both are needed because
            // the constructor reads the session's instrument for the default deviations.
            if (surSession.InstrumentFID == Int64.MinValue || surSession.OperatorFID == Int64.MinValue)
            {
                throw new CreateMeasureMissingInstrumentException(surSession.FID);
            }
            // The private constructor also rejects a session that is not of type GPS.
            return new SurveyGPSMeasure(connection, surSession);
        }

        /// <summary>
        /// Begin an edit on an object.
        /// </summary>
        public void BeginEdit()
        {
            // Nested BeginEdit calls are no-ops, so one EndEdit or CancelEdit closes the edit.
            if (!inTxn)
            {
                inTxn = true;
            }
        }

        /// <summary>
        /// Pushes changes since the last  <see cref="BeginEdit"/> or <see cref="IBindingList.AddNew"/> call into
        /// the underlying object.
        /// </summary>
        public void EndEdit()
        {
            if (inTxn)
            {
                inTxn = false;
                // Once a new item is committed, it drops its collection link so that a later
                // CancelEdit cannot remove it.
                if (isAddNew)
                {
                    parentCollection = null;
                }
                isAddNew = false;
            }
        }

        /// <summary>
        /// Discards changes since the last <see cref="BeginEdit"/> call.
        /// </summary>
        public void CancelEdit()
        {
            if (inTxn)
            {
                inTxn = false;
                // Only an item created by AddNew is removed on cancel; edits to existing items are
                // not rolled back here.
                if (isAddNew)
                {
                    parentCollection.Remove(this);
                }
            }
        }

        /// <summary>
        /// Called by the collection's AddNew after Add, so a cancelled first edit can take the item
        /// back out.
        /// </summary>
        internal void IsAddNew(SurveyGPSMeasures parent)
        {
            parentCollection = parent;
            isAddNew = true;
        }

        private bool inTxn;
        private bool isAddNew;

        /// <summary>
        /// An Exception indicates that the session has the wrong type.
        /// </summary>
        public class NoGPSSessionException : SurveyException
        {
            internal NoGPSSessionException(long sessionFID)
                : base(
                    Resources.SessionISNotGPSType, new[] {Convert.ToString(sessionFID)})
            {
            }
        }
    }
}
