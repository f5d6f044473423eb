/*
 * Wraps one row of the control-distance table as an editable object: a measured distance between a
 * from point and a to point. Each end is named by an identifier and a field code, and is linked
 * either to a field point FID or to E/N coordinates. Most setters write through SetValue only on a
 * change and then call NotifyAndValidate, so the validation attributes on that property are
 * checked again. Changing an identifier or field code clears that end's link, and setting a real
 * distance switches the row to active. double.MinValue, long.MinValue and int.MinValue stand for
 * "unset" throughout.
 */
#region Imports

using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

#endregion

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
  [DebuggerDisplay("{typeof(SurveyControlDistance).FullName}, FID: {FID}, Identifier: {FromIdentifier}-{ToIdentifier}, Distance: {ObservationMeas}")]
  public class SurveyControlDistance : LightDataRowWrapper<SurveyControlDistance.DataColumnDefinition>, ICloneable {
    #region Fields

    /// <summary>
    /// Set while ResetFromPointConnection or ResetToPointConnection runs, so a second reset entered
    /// in that time returns at once. One flag serves both ends.
    /// </summary>
    private bool isReset;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Looks up the row for the given FID with the base class's GetFeature and marks it Persistent,
    /// not the New state that Create gives.
    /// </summary>
    public SurveyControlDistance([NotNull] TBConnection connection, long fidControlDistance) : base(connection) {

      Feature feature = GetFeature(fidControlDistance);
      CreateStructure(feature, State.Persistent);
    }

    /// <summary>
    /// Wraps a feature that has already been fetched, as SurveyControlDistances.LoadList does, and
    /// marks it Persistent.
    /// </summary>
    public SurveyControlDistance([NotNull] TBConnection connection, [NotNull] Feature feature) : base(connection) {
      CreateStructure(feature, State.Persistent);
    }

    #endregion

    #region Properties

    public long FID {
      get { return FeatureFID; }
    }

    public bool Active {
      get { return (bool)GetValue(DataColumnDefinition.Active); }

      set {
        // Writes and notifies only on a change, so assigning the current value again triggers no
        // validation.
        if (Active != value) {
          SetValue(DataColumnDefinition.Active, value);
          NotifyAndValidate("Active");
        }
      }
    }

    [CanBeNull]
    [TableColumnValidationRule(DataColumnDefinition.FromIdentifier)]
    public string FromIdentifier {
      get { return (string)GetValue(DataColumnDefinition.FromIdentifier); }

      set {
        // The comparison uses the untrimmed value. So " A" against a stored "A" counts as a
        // change: "A" is written again and the from link is still cleared.
        if (!string.Equals(value, FromIdentifier)) {
          if (value != null) {
            value = value.Trim();
          }
          SetValue(DataColumnDefinition.FromIdentifier, value);
          // Any identifier change drops the from end's field point FID and coordinates and marks
          // that end unhandled, so the end has to be connected again.
          ResetFromPointConnection();
          NotifyAndValidate("FromIdentifier");
        }
      }
    }

    [CanBeNull]
    [TableColumnValidationRule(DataColumnDefinition.FromFieldCode)]
    public string FromFieldCode {
      get { return (string)GetValue(DataColumnDefinition.FromFieldCode); }

      set {
        if (!string.Equals(value, FromFieldCode)) {
          if (value != null) {
            // Field codes are stored in upper case and trimmed; for example, " ab " becomes "AB".
            value = value.ToUpperInvariant().Trim();
          }
          SetValue(DataColumnDefinition.FromFieldCode, value);
          // A field code change clears the from link in the same way an identifier change does.
          ResetFromPointConnection();
          NotifyAndValidate("FromFieldCode");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FromE)]
    public double FromE {
      get { return (double)GetValue(DataColumnDefinition.FromE); }

      set {
        // Exact double comparison: a reset to double.MinValue counts as a change and is notified
        // like any other value.
        if (value != FromE) {
          SetValue(DataColumnDefinition.FromE, value);
          NotifyAndValidate("FromE");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FromN)]
    public double FromN {
      get { return (double)GetValue(DataColumnDefinition.FromN); }

      set {
        if (value != FromN) {
          SetValue(DataColumnDefinition.FromN, value);
          NotifyAndValidate("FromN");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FidFromFieldPoint)]
    public long FromFieldPointFID {
      get { return (long)GetValue(DataColumnDefinition.FidFromFieldPoint); }

      set {
        if (value != FromFieldPointFID) {
          SetValue(DataColumnDefinition.FidFromFieldPoint, value);
          NotifyAndValidate("FromFieldPointFID");
        }
      }
    }

    [CanBeNull]
    [TableColumnValidationRule(DataColumnDefinition.ToIdentifier)]
    public string ToIdentifier {
      get { return (string)GetValue(DataColumnDefinition.ToIdentifier); }

      set {
        if (!string.Equals(value, ToIdentifier)) {
          if (value != null) {
            value = value.Trim();
          }
          SetValue(DataColumnDefinition.ToIdentifier, value);
          // Same rule as FromIdentifier, applied to the to end.
          ResetToPointConnection();
          NotifyAndValidate("ToIdentifier");
        }
      }
    }

    [CanBeNull]
    [TableColumnValidationRule(DataColumnDefinition.ToFieldCode)]
    public string ToFieldCode {
      get { return (string)GetValue(DataColumnDefinition.ToFieldCode); }

      set {
        if (!string.Equals(value, ToFieldCode)) {
          if (value != null) {
            // Upper-cased and trimmed like FromFieldCode.
            value = value.ToUpperInvariant().Trim();
          }
          SetValue(DataColumnDefinition.ToFieldCode, value);
          ResetToPointConnection();
          NotifyAndValidate("ToFieldCode");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.ToE)]
    public double ToE {
      get { return (double)GetValue(DataColumnDefinition.ToE); }

      set {
        if (value != ToE) {
          SetValue(DataColumnDefinition.ToE, value);
          NotifyAndValidate("ToE");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.ToN)]
    public double ToN {
      get { return (double)GetValue(DataColumnDefinition.ToN); }

      set {
        if (value != ToN) {
          SetValue(DataColumnDefinition.ToN, value);
          NotifyAndValidate("ToN");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FidToFieldPoint)]
    public long ToFieldPointFID {
      get { return (long)GetValue(DataColumnDefinition.FidToFieldPoint); }

      set {
        if (value != ToFieldPointFID) {
          SetValue(DataColumnDefinition.FidToFieldPoint, value);
          NotifyAndValidate("ToFieldPointFID");
        }
      }
    }

    /// <summary>
    /// double.MinValue is the unset value the required rule checks for. The range rule also rejects
    /// 0, because EqualsMinimumIsValid is false, so only positive distances are valid.
    /// </summary>
    [TableColumnValidationRule(DataColumnDefinition.ObservationMeas)]
    [RequiredDoubleValidationRule(InitialValue = double.MinValue, ErrorMessageKey = "ValidationMsgControlDistanceIsRequired")]
    [RangeDoubleValidationRule(0, double.MaxValue, EqualsMinimumIsValid = false, ErrorMessageKey = "ValidationMsgControlDistanceRange")]
    public double ObservationMeas {
      get { return (double)GetValue(DataColumnDefinition.ObservationMeas); }

      set {
        if (ObservationMeas != value) {
          SetValue(DataColumnDefinition.ObservationMeas, value);

          // Set active flag to true if a valid value has been set
          if (double.MinValue != value) {
            // This only switches Active on. Clearing the distance back to double.MinValue leaves
            // Active as it was. Setting Active here runs its own notification before
            // ObservationMeas is notified.
            if (!Active) {
              Active = true;
            }
          }

          NotifyAndValidate("ObservationMeas");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.Fs)]
    public double Fs {
      get { return (double)GetValue(DataColumnDefinition.Fs); }
      // Only code in this assembly can set Fs; ClearResults puts it back to double.MinValue.
      internal set {
        if (Fs != value) {
          SetValue(DataColumnDefinition.Fs, value);
          NotifyAndValidate("Fs");
        }
      }
    }

    public SurveyControlDistanceResultType FromResultType {
      get {
        // int.MinValue in the column means "no result" and maps to None. Any other number is cast
        // without a check, so an id outside the enum comes back as an unnamed enum value.
        int value = (int)GetValue(DataColumnDefinition.IdFromResultType);
        if (value != int.MinValue) {
          return (SurveyControlDistanceResultType)value;
        }
        return SurveyControlDistanceResultType.None;
      }

      internal set {
        if (value != FromResultType) {
          // None is stored as int.MinValue, matching the getter, so reading back a stored None
          // gives None again.
          SetValue(DataColumnDefinition.IdFromResultType, value == SurveyControlDistanceResultType.None ? int.MinValue : (int)value);
          NotifyAndValidate("FromResultType");
        }
      }
    }

    public SurveyControlDistanceResultType ToResultType {
      get {
        int value = (int)GetValue(DataColumnDefinition.IdToResultType);
        if (value != int.MinValue) {
          return (SurveyControlDistanceResultType)value;
        }
        return SurveyControlDistanceResultType.None;
      }

      internal set {
        if (value != ToResultType) {
          // Same mapping as FromResultType: None is stored as int.MinValue.
          SetValue(DataColumnDefinition.IdToResultType, value == SurveyControlDistanceResultType.None ? int.MinValue : (int)value);
          NotifyAndValidate("ToResultType");
        }
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FidOperator)]
    public long OperatorFID {
      get { return (long)GetValue(DataColumnDefinition.FidOperator); }

      // Unlike most setters, this one writes and notifies even when the value has not changed;
      // ProjectFID and FileFID behave the same way.
      set {
        SetValue(DataColumnDefinition.FidOperator, value);
        NotifyAndValidate("OperatorFID");
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FidProject)]
    public long ProjectFID {
      get { return (long)GetValue(DataColumnDefinition.FidProject); }

      set {
        SetValue(DataColumnDefinition.FidProject, value);
        NotifyAndValidate("ProjectFID");
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FidFile)]
    public long FileFID {
      get { return (long)GetValue(DataColumnDefinition.FidFile); }

      set {
        SetValue(DataColumnDefinition.FidFile, value);
        NotifyAndValidate("FileFID");
      }
    }

    [TableColumnValidationRule(DataColumnDefinition.FidNetplanLine)]
    public long NetplanLineFID {
      get { return (long)GetValue(DataColumnDefinition.FidNetplanLine); }

      set {
        if (NetplanLineFID != value) {
          SetValue(DataColumnDefinition.FidNetplanLine, value);
          NotifyAndValidate("NetplanLineFID");
        }
      }
    }

    /// <summary>
    /// Both coordinates must differ from double.MinValue, so an end with E set and N unset counts
    /// as not set.
    /// </summary>
    public bool IsFromPointCoordinatesSet {
      get {
        return (FromE != double.MinValue && FromN != double.MinValue);
      }
    }

    public bool IsFromPointFieldPointSet {
      get {
        return (FromFieldPointFID != long.MinValue);
      }
    }

    /// <summary>
    /// An end counts as connected if it has a field point FID or both coordinates; either one is
    /// enough.
    /// </summary>
    public bool IsFromPointConnected {
      get {
        return IsFromPointFieldPointSet || IsFromPointCoordinatesSet;
      }
    }

    public bool IsToPointCoordinatesSet {
      get {
        return (ToE != double.MinValue && ToN != double.MinValue);
      }
    }

    public bool IsToPointFieldPointSet {
      get {
        return (ToFieldPointFID != long.MinValue);
      }
    }

    public bool IsToPointConnected {
      get {
        return IsToPointFieldPointSet || IsToPointCoordinatesSet;
      }
    }

    /// <summary>
    /// In this class only the reset methods write these flags, and they always set them to false.
    /// IsConnectionHandled needs both ends to be true.
    /// </summary>
    internal bool IsFromPointConnectionHandled { get; set; }

    internal bool IsToPointConnectionHandled { get; set; }

    internal bool IsConnectionHandled {
      get { return IsToPointConnectionHandled && IsFromPointConnectionHandled; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns the computed fields to their unset values: Fs to double.MinValue, and both result
    /// types to None, which is stored as int.MinValue. Each assignment notifies only if its value
    /// changes.
    /// </summary>
    internal void ClearResults() {
      Fs = double.MinValue;
      FromResultType = SurveyControlDistanceResultType.None;
      ToResultType = SurveyControlDistanceResultType.None;
    }

    /// <summary>
    /// Clears the from end's link through the property setters, so each changed field is notified
    /// and validated in turn.
    /// </summary>
    private void ResetFromPointConnection() {
      // Prevent recursive calls
      if (isReset) {
        return;
      }
      try {
        // The flag is raised before the setters run. The finally block lowers it even if a setter
        // throws, so later resets still work.
        isReset = true;

        FromFieldPointFID = long.MinValue;
        FromE = double.MinValue;
        FromN = double.MinValue;
        IsFromPointConnectionHandled = false;
      } finally {
        isReset = false;
      }
    }

    /// <summary>
    /// Same steps as ResetFromPointConnection, for the to end. The shared isReset flag also blocks
    /// this method while a from reset is running.
    /// </summary>
    private void ResetToPointConnection() {
      // Prevent recursive calls
      if (isReset) {
        return;
      }

      try {
        isReset = true;
        ToFieldPointFID = long.MinValue;
        ToE = double.MinValue;
        ToN = double.MinValue;
        IsToPointConnectionHandled = false;
      } finally {
        isReset = false;
      }
    }

    /// <summary>
    /// Copies the source row's feature with CloneFeature. The constructor sets the copy to
    /// Persistent, and SetInitialState then changes it to New.
    /// </summary>
    private SurveyControlDistance Create(SurveyControlDistance surControlDistance) {
      SurveyControlDistance newSurveyControlDistance = new SurveyControlDistance(surControlDistance.Connection, surControlDistance.CloneFeature());
      newSurveyControlDistance.SetInitialState(State.New);
      return newSurveyControlDistance;
    }

    /// <summary>
    /// Builds a fresh feature with CreateFeature and wraps it as a New row. Its column values are
    /// whatever CreateFeature supplies.
    /// </summary>
    public static SurveyControlDistance Create(TBConnection connection) {
      Feature newLFeature = CreateFeature(connection);
      SurveyControlDistance newSurveyControlDistance = new SurveyControlDistance(connection, newLFeature);
      newSurveyControlDistance.SetInitialState(State.New);
      return newSurveyControlDistance;
    }

    #endregion

    #region Implementation of ICloneable

    /// <summary>
    /// The copy shares the connection but has its own cloned feature, so editing it does not change
    /// this row's values.
    /// </summary>
    public object Clone() {
      return Create(this);
    }

    #endregion

    #region Types

    /// <summary>
    /// Each member maps to a table column and the converter for its database value. The getters
    /// cast the converted value to bool, string, double, long or int, so each cast must match what
    /// its converter returns.
    /// </summary>
    [DataTable(SurveyDataDictionary.TB_SUR_CONTROL_DISTANCE, true, false)]
    public enum DataColumnDefinition {
      [DataColumn(SurveyDataDictionary.ACTIVE, typeof(BoolSurveyDBConverter))]
      Active,

      [DataColumn(SurveyDataDictionary.FROM_IDENTIFIER, typeof(StringSurveyDBConverter))]
      FromIdentifier,

      [DataColumn(SurveyDataDictionary.FROM_FIELD_CODE, typeof(StringSurveyDBConverter))]
      FromFieldCode,

      [DataColumn(SurveyDataDictionary.FROM_E, typeof(DoubleSurveyDBConverter))]
      FromE,

      [DataColumn(SurveyDataDictionary.FROM_N, typeof(DoubleSurveyDBConverter))]
      FromN,

      [DataColumn(SurveyDataDictionary.FID_FROM_FIELD_POINT, typeof(LongSurveyDBConverter))]
      FidFromFieldPoint,

      [DataColumn(SurveyDataDictionary.TO_IDENTIFIER, typeof(StringSurveyDBConverter))]
      ToIdentifier,

      [DataColumn(SurveyDataDictionary.TO_FIELD_CODE, typeof(StringSurveyDBConverter))]
      ToFieldCode,

      [DataColumn(SurveyDataDictionary.TO_E, typeof(DoubleSurveyDBConverter))]
      ToE,

      [DataColumn(SurveyDataDictionary.TO_N, typeof(DoubleSurveyDBConverter))]
      ToN,

      [DataColumn(SurveyDataDictionary.FID_TO_FIELD_POINT, typeof(LongSurveyDBConverter))]
      FidToFieldPoint,

      [DataColumn(SurveyDataDictionary.OBSERVATION_MEAS, typeof(DoubleSurveyDBConverter))]
      ObservationMeas,

      /// <summary>
      /// Fs uses a different double converter from the other double columns.
      /// </summary>
      [DataColumn(SurveyDataDictionary.FS, typeof(DoubleIncInfSurveyDBConverter))]
      Fs,

      /// <summary>
      /// Stores the numeric SurveyControlDistanceResultType, with int.MinValue meaning None.
      /// </summary>
      [DataColumn(SurveyDataDictionary.ID_FROM_TYPE, typeof(IntSurveyDBConverter))]
      IdFromResultType,

      [DataColumn(SurveyDataDictionary.ID_TO_TYPE, typeof(IntSurveyDBConverter))]
      IdToResultType,

      [DataColumn(SurveyDataDictionary.FID_OPERATOR, typeof(LongSurveyDBConverter))]
      FidOperator,

      [DataColumn(SurveyDataDictionary.FID_PROJECT, typeof(LongSurveyDBConverter))]
      FidProject,

      [DataColumn(SurveyDataDictionary.FID_FILE, typeof(LongSurveyDBConverter))]
      FidFile,

      [DataColumn(SurveyDataDictionary.FID_NETPLAN_LINE, typeof(LongSurveyDBConverter))]
      FidNetplanLine,
    }
    #endregion
  }
}
