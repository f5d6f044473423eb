/*
 * Wraps one stored control-distance record as an editable business object. Every property reads
 * from and writes to that record, and the setters report the change through NotifyAndValidate
 * under the wrapper's property name. The change, delete and new flags, as well as Save, Reset and
 * SetDeleted, are passed straight through to the record. A custom layer validation rule,
 * CheckLayerPointConnectingStatus, checks an active measure: both end points must be connected,
 * the two ends must differ, and the kinds of the end points must fit. That rule gets its logic
 * object through Parent, so the owning collection must be set before validation runs.
 * IEditableObject support keeps an edit flag that pauses the rule, and it lets a measure created
 * by the collection's AddNew be removed again on cancel.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Data;
    using Logic;
    using Util;
    using Tools;
    using Properties;
    using Exceptions;
    using Util.Layers;
    using DataLayer;

    /// <summary>
    /// Registers CheckLayerPointConnectingStatus as this type's custom validation rule, found by
    /// the type-and-assembly name string and the method name. Renaming the class, the assembly or
    /// the method breaks this link without any compile error.
    /// </summary>
    [CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyControlDistanceMeasure, Autodesk.Map.IM.Modules.Survey.API", "CheckLayerPointConnectingStatus")]
    public class SurveyControlDistanceMeasure : ExposeConnectionBase, IEditableObject
    {
        /// <summary>
        /// The record that every property delegates to; it is fixed for the object's lifetime.
        /// </summary>
        [NotNull] private readonly SurveyControlDistance surControlDistance;
        /// <summary>
        /// The owning collection. It supplies ControlDistanceLogic to the validation rule and is
        /// the list CancelEdit removes from. IsAddNew sets it, and so do the collection's insert
        /// and replace hooks.
        /// </summary>
        private SurveyControlDistanceMeasures parentCollection;

        /// <summary>
        /// True between BeginEdit and EndEdit or CancelEdit. While it is set, the validation rule
        /// reports valid without checking anything.
        /// </summary>
        private bool inTxn;

        /// <summary>
        /// Marks an item created through the collection's AddNew, so that CancelEdit removes it
        /// again. EndEdit clears it.
        /// </summary>
        private bool isAddNew;

        /// <summary>
        /// Wraps a record that already exists, as loaded by the collection. A null or closed
        /// connection and a null record each cause an ArgumentNullException.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal SurveyControlDistanceMeasure(TBConnection connection, SurveyControlDistance surControlDistance) : base(connection)
        {
            if ((connection == null) || (connection.State != System.Data.ConnectionState.Open))
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            this.surControlDistance = surControlDistance;

            if (surControlDistance == null)
            {
                throw new ArgumentNullException("surSession", Resources.NullSurveyMeasure);
            }
        }

        /// <summary>
        /// Builds a fresh record for the given project and copies the project's FID into it, plus
        /// the operator's FID when an operator is given. Only Create calls this, and Create checks
        /// the two required arguments.
        /// </summary>
        private SurveyControlDistanceMeasure([NotNull] TBConnection connection, [NotNull] SurveyCalculationProject surCalculationProject, [CanBeNull] SurveyOperator surOperator) : base(connection)
        {
            var controlDist = SurveyControlDistance.Create(connection);
            
            controlDist.ProjectFID = surCalculationProject.FID;
            
            if (surOperator != null)
                controlDist.OperatorFID = surOperator.FID;
            
            surControlDistance = controlDist;

            State = State.New;
        }

        [NotNull]
        public SurveyControlDistance ControlDistance
        {
            get { return surControlDistance; }
        }

        /// <summary>
        /// Changed, Deleted and New all come from the record, not from this wrapper.
        /// </summary>
        public override bool Changed
        {
            get { return ControlDistance.Changed; }
        }

        public override bool Deleted
        {
            get { return ControlDistance.Deleted; }
        }

        public override bool New
        {
            get { return ControlDistance.New; }
        }

        internal SurveyControlDistanceMeasures Parent
        {
            get { return parentCollection; }
            set { parentCollection = value; }
        }
        
        public long FID
        {
            get { return surControlDistance.FID; }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "Active")]
        public bool Active
        {
            get { return surControlDistance.Active; }
            set
            {
                // Only a real change writes the record and triggers notification and validation.
                // The other checked setters follow the same pattern.
                if (Active != value)
                {
                    surControlDistance.Active = value;
                    NotifyAndValidate("Active");
                }
            }
        }

        [CanBeNull]
        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FromIdentifier")]
        public string FromIdentifier
        {
            get { return surControlDistance.FromIdentifier; }
            set
            {
                // The static string.Equals counts two nulls as equal and compares ordinally. So
                // assigning null over null, or the same text again, does nothing.
                if (!string.Equals(value, FromIdentifier))
                {
                    surControlDistance.FromIdentifier = value;
                    NotifyAndValidate("FromIdentifier");
                }
            }
        }

        [CanBeNull]
        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FromFieldCode")]
        public string FromFieldCode
        {
            get { return surControlDistance.FromFieldCode; }
            set
            {
                if (!string.Equals(value, FromFieldCode))
                {
                    surControlDistance.FromFieldCode = value;
                    NotifyAndValidate("FromFieldCode");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FromE")]
        public double FromE
        {
            get { return surControlDistance.FromE; }
            set
            {
                // This is an exact double comparison, so even a tiny rounding difference counts as
                // a change. NaN never equals itself, so assigning NaN always writes and notifies.
                if (value != FromE)
                {
                    surControlDistance.FromE = value;
                    NotifyAndValidate("FromE");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FromN")]
        public double FromN
        {
            get { return surControlDistance.FromN; }
            set
            {
                if (value != FromN)
                {
                    surControlDistance.FromN = value;
                    NotifyAndValidate("FromN");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FromFieldPointFID")]
        public long FromFieldPointFID
        {
            get { return surControlDistance.FromFieldPointFID; }
            set
            {
                if (value != FromFieldPointFID)
                {
                    surControlDistance.FromFieldPointFID = value;
                    NotifyAndValidate("FromFieldPointFID");
                }
            }
        }

        [CanBeNull]
        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ToIdentifier")]
        public string ToIdentifier
        {
            get { return surControlDistance.ToIdentifier; }
            set
            {
                if (!string.Equals(value, ToIdentifier))
                {
                    surControlDistance.ToIdentifier = value;
                    NotifyAndValidate("ToIdentifier");
                }
            }
        }

        [CanBeNull]
        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ToFieldCode")]
        public string ToFieldCode
        {
            get { return surControlDistance.ToFieldCode; }
            set
            {
                if (!string.Equals(value, ToFieldCode))
                {
                    surControlDistance.ToFieldCode = value;
                    NotifyAndValidate("ToFieldCode");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ToE")]
        public double ToE
        {
            get { return surControlDistance.ToE; }
            set
            {
                if (value != ToE)
                {
                    surControlDistance.ToE = value;
                    NotifyAndValidate("ToE");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ToN")]
        public double ToN
        {
            get { return surControlDistance.ToN; }
            set
            {
                if (value != ToN)
                {
                    surControlDistance.ToN = value;
                    NotifyAndValidate("ToN");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ToFieldPointFID")]
        public long ToFieldPointFID
        {
            get { return surControlDistance.ToFieldPointFID; }
            set
            {
                if (value != ToFieldPointFID)
                {
                    surControlDistance.ToFieldPointFID = value;
                    NotifyAndValidate("ToFieldPointFID");
                }
            }
        }
        
        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ObservationMeas")]
        public double DistanceMeasured
        {
            get { return surControlDistance.ObservationMeas; }
            set
            {
                if (DistanceMeasured != value)
                {
                    surControlDistance.ObservationMeas = value;
                    // The record field is ObservationMeas, but the notification uses the wrapper's
                    // name, DistanceMeasured.
                    NotifyAndValidate("DistanceMeasured");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "Fs")]
        public double Fs
        {
            get
            {
                double fs = surControlDistance.Fs;
                // double.MinValue is returned unchanged, because Math.Abs would turn it into
                // double.MaxValue. Any other value comes back as its magnitude; for example,
                // -0.012 gives 0.012.
                return (fs != double.MinValue) ? Math.Abs(fs) : fs;
            }
            internal set
            {
                // The comparison uses the absolute getter. With -0.012 stored, setting 0.012 looks
                // like no change, so the record keeps its negative sign; setting -0.012 over a
                // stored 0.012 does write.
                if (Fs != value)
                {
                    surControlDistance.Fs = value;
                    NotifyAndValidate("Fs");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FromResultType")]
        public SurveyControlDistanceResultType FromResultType
        {
            get { return surControlDistance.FromResultType; }
            internal set
            {
                if (value != FromResultType)
                {
                    surControlDistance.FromResultType = value;
                    NotifyAndValidate("FromResultType");
                }
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ToResultType")]
        public SurveyControlDistanceResultType ToResultType
        {
            get { return surControlDistance.ToResultType; }
            internal set
            {
                if (value != ToResultType)
                {
                    surControlDistance.ToResultType = value;                    
                    NotifyAndValidate("ToResultType");
                }
            }
        }

        /// <summary>
        /// Returns whichever of the two result types ranks higher in enum order. For example, if
        /// FromResultType ranks below ToResultType, ToResultType is returned; on a tie,
        /// FromResultType is returned.
        /// </summary>
        public SurveyControlDistanceResultType ResultType { get { return FromResultType < ToResultType ? ToResultType : FromResultType; } }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "OperatorFID")]
        public long OperatorFID
        {
            get { return surControlDistance.OperatorFID; }
            // There is no change check here, so every assignment writes and notifies. The
            // collection's Operator setter therefore compares before it assigns.
            internal set
            {
                surControlDistance.OperatorFID = value;
                NotifyAndValidate("OperatorFID");
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "ProjectFID")]
        public long ProjectFID
        {
            get { return surControlDistance.ProjectFID; }
            internal set
            {
                surControlDistance.ProjectFID = value;
                NotifyAndValidate("ProjectFID");
            }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyControlDistance), "FileFID")]
        public long FileFID
        {
            get { return surControlDistance.FileFID; }
            internal set
            {
                surControlDistance.FileFID = value;
                NotifyAndValidate("FileFID");
            }
        }
        
        public override void Save()
        {
            ControlDistance.Save();
        }

        public override void Reset()
        {
            ControlDistance.Reset();
        }

        public override void SetDeleted()
        {
            ControlDistance.SetDeleted();
        }

        [Obsolete]
        public void Correct()
        {
        }

        [Obsolete]
        public void CalculateDistanceStandardDeviation()
        {
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        static private void CheckLayerPointConnectingStatus(object sender, CustomValidationEventArgs e)
        {
            // TargetValue must be the measure under validation; anything else throws
            // ArgumentException.
            var self = e.TargetValue as SurveyControlDistanceMeasure;

            if (self == null)
            {
                throw new ArgumentException("TargetValue is null.", "e");
            }

            //Skip if in transaction or deactivated
            if (self.inTxn || !self.Active)
            {
                e.IsValid = true;
                return;
            }

            // From here on, the checks read the record's own connection flags and field point
            // FIDs.
            var controlDistance = self.surControlDistance;
            
            //Try to connect, if point tables are not updated or point rows have been updated while edit.
            if (!self.surControlDistance.IsFromPointConnectionHandled || !self.surControlDistance.IsToPointConnectionHandled)
            {
                // Asks the collection's logic object to connect the record's end points, but only
                // when one of the ends is not yet handled. Parent must be non-null at this point.
                self.Parent.ControlDistanceLogic.ConnectMeasure(controlDistance);
            }

            // For ends that are not connected, the message says which end failed: both, only the
            // from end, or only the target end. It then adds the field-code message of each
            // failing end, whenever the logic object returns non-empty text for it.
            if (!controlDistance.IsFromPointConnected || !controlDistance.IsToPointConnected)
            {
                e.IsValid = false;

                if (!controlDistance.IsFromPointConnected)
                {
                    if (!controlDistance.IsToPointConnected)
                    {
                        e.ErrorMessage = Resources.ErrorNoConnectonToExistingFromAndTargetFieldPoint;
                        var messageFrom = self.Parent.ControlDistanceLogic.GetMessageFieldCode(controlDistance.FromFieldCode);

                        if (messageFrom != null && !string.IsNullOrEmpty(messageFrom.Text))
                        {
                            e.ErrorMessage += Environment.NewLine + messageFrom.Text;
                        }

                        // When both ends share a field code, their message would be the same, so
                        // it is added only once.
                        if (controlDistance.FromFieldCode != controlDistance.ToFieldCode)
                        {
                            var messageTo = self.Parent.ControlDistanceLogic.GetMessageFieldCode(controlDistance.ToFieldCode);

                            if (messageTo != null && !string.IsNullOrEmpty(messageTo.Text))
                            {
                                e.ErrorMessage += Environment.NewLine + messageTo.Text;
                            }
                        }
                    }
                    else
                    {
                        e.ErrorMessage = Resources.ErrorNoConnectonToExistingFromFieldPoint;
                        var messageFrom = self.Parent.ControlDistanceLogic.GetMessageFieldCode(controlDistance.FromFieldCode);

                        if (messageFrom != null && !string.IsNullOrEmpty(messageFrom.Text))
                        {
                            e.ErrorMessage += Environment.NewLine + messageFrom.Text;
                        }
                    }
                }
                else if (!controlDistance.IsToPointConnected)
                {
                    e.ErrorMessage = Resources.ErrorNoConnectonToExistingTargetFieldPoint;
                    var messageTo = self.Parent.ControlDistanceLogic.GetMessageFieldCode(controlDistance.ToFieldCode);

                    if (messageTo != null && !string.IsNullOrEmpty(messageTo.Text))
                    {
                        e.ErrorMessage += Environment.NewLine + messageTo.Text;
                    }
                }
            }
            else
            {
                // With both ends connected, the checks run in this order and only the first
                // failure is reported. First, identical ends are rejected: the identifiers match
                // case-sensitively (a null on either side never matches) and the field codes are
                // equal. Next, at least one end must pass IsFieldPointPlaniNoFix. Last, at least
                // one end must pass IsFieldPointNoFixDetailPoint.
                if (controlDistance.FromIdentifier != null && controlDistance.ToIdentifier != null && controlDistance.FromIdentifier.Equals(controlDistance.ToIdentifier) && controlDistance.FromFieldCode == controlDistance.ToFieldCode)
                {
                    e.IsValid = false;
                    e.ErrorMessage = Resources.ErrorFromAndTargetFieldPointCanNotBeTheSame;
                }
                else if (!self.Parent.ControlDistanceLogic.IsFieldPointPlaniNoFix(controlDistance.ToFieldPointFID) &&
                         !self.Parent.ControlDistanceLogic.IsFieldPointPlaniNoFix(controlDistance.FromFieldPointFID))
                {
                    e.IsValid = false;
                    e.ErrorMessage = Resources.ErrorFromOrTargetFieldPointNeedToBeAFieldPoint;
                }
                else if (!self.Parent.ControlDistanceLogic.IsFieldPointNoFixDetailPoint(controlDistance.ToFieldPointFID) &&
                         !self.Parent.ControlDistanceLogic.IsFieldPointNoFixDetailPoint(controlDistance.FromFieldPointFID))
                {
                    e.IsValid = false;
                    e.ErrorMessage = Resources.ErrorFromOrTargetFieldPointNeedToBeADetailPoint;
                }
                else
                {
                    e.IsValid = true;
                }
            }
        }

        /// <summary>
        /// Factory for a brand-new measure. It rejects a null connection or project but, unlike the
        /// loading constructor, does not check that the connection is open. A null operator leaves
        /// OperatorFID untouched by this code.
        /// </summary>
        public static SurveyControlDistanceMeasure Create([NotNull] TBConnection connection, [NotNull] SurveyCalculationProject surCalculationProject, [CanBeNull] SurveyOperator surOperator)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (surCalculationProject == null)
            {
                throw new ArgumentNullException("surCalculationProject", Resources.NullSurveyCalculationProject);
            }
            
            return new SurveyControlDistanceMeasure(connection, surCalculationProject, surOperator);
        }
        #region IEditableObject Member

        /// <summary>
        /// Only the flag is set and no values are saved. That is why CancelEdit does not undo
        /// property changes; it only removes a newly added item.
        /// </summary>
        public void BeginEdit()
        {
            if (!inTxn)
            {
                inTxn = true;
            }
        }

        /// <summary>
        /// Clearing both flags makes the edit final, so a later CancelEdit no longer removes an
        /// added item.
        /// </summary>
        public void EndEdit()
        {
            if (inTxn)
            {
                inTxn = false;
                isAddNew = false;
            }
        }

        public void CancelEdit()
        {
            if (inTxn)
            {
                //Remove is item is added.
                inTxn = false;

                if (isAddNew)
                {
                    // Removing from the collection fires its OnRemoveComplete, which also takes
                    // the record out of the project's ControlDistances.
                    parentCollection.Remove(this);
                }
            }
        }

        #endregion

        /// <summary>
        /// The collection's AddNew calls this before Add, so the new item knows its owner and knows
        /// that a cancel must remove it.
        /// </summary>
        internal void IsAddNew(SurveyControlDistanceMeasures parent)
        {
            parentCollection = parent;
            isAddNew = true;
        }
    }
}
