using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
  /// <summary>
  /// Classification rule table
  /// </summary>
  /// <typeparam name="TObservation">Concrete Observation type to return to application</typeparam>
  [DebuggerDisplay("Rule table for {ObservationCodePattern}, {Rows.Count,nq} rows, for control codes: {IsControlCode,nq}")]
  public abstract class ClassificationRuleTable<TObservation> : IClassificationRuleTable where TObservation : Observation
  {

    #region Private Fields

    /// <summary>
    /// Holds the compiled observation code regex pattern.
    /// </summary>
    private Regex observationCodeRegex;

    #endregion


    #region Public Abstract Properties

    /// <summary>
    /// Gets the comparer used for damage classes.
    /// </summary>
    [NotNull]
    public abstract IComparer<int> DamageClassComparer { get; }

    #endregion

    #region Public Abstract Methods

    /// <summary>
    /// Classifies the observation according to the current rule table.
    /// </summary>
    /// <param name="observation">The observation to classify.</param>
    /// <param name="classifier">The classifier used for assigning the error messages, if any.</param>
    /// <param name="errorMessages">The error messages.</param>
    /// <returns>
    /// <c>True</c> if the observation was successfully classified; otherwise, <c>false</c>.
    /// </returns>
    public abstract bool ClassifyObservation([NotNull] TObservation observation, [NotNull] IClassifier classifier, [NotNull] List<string> errorMessages);

    bool IClassificationRuleTable.ClassifyObservation(Observation observation, IClassifier classifier, List<string> errorMessages)
    {
      return ClassifyObservation((TObservation)observation, classifier, errorMessages);
    }

    bool IClassificationRuleTable.ValidateObservation(Observation observation, IDataValidator dataValidator, List<string> errorMessages)
    {
      return ValidateObservation((TObservation)observation, dataValidator, errorMessages);
    }

    #endregion

    #region Protected Abstract Methods

    /// <summary>
    /// Gets the verified observation values or <c>null</c>, if the values could not be verified.
    /// </summary>
    /// <param name="observation">The observation.</param>
    /// <param name="featureToMatchOfMainFeature">The main object of the observation.</param>
    /// <param name="errorMessages">The error messages found during the check.</param>
    /// <returns>
    /// The verified observation values or <c>null</c>, if the values could not be verified.
    /// </returns>
    [CanBeNull]
    protected abstract VerifiedObservationValues GetVerifiedObservationValues([NotNull] TObservation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, [NotNull] List<string> errorMessages);

    /// <summary>
    /// Gets the error message that should be created if no table content is found for an observation that relies on this table.
    /// </summary>
    /// <param name="observationCode">The observation code of the given observation.</param>
    /// <returns>
    /// The error message that should be created if no table content is found for an observation that relies on this table.
    /// </returns>
    [NotNull]
    protected abstract string GetErrorMessageForNoTableContentFound([NotNull] string observationCode);

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationRuleTable{TObservation}"/> class, 
    /// where the <see cref="ClassificationRuleTable{T}.ObservationCodePattern"/> is set to the given <paramref name="observationCodePattern"/>. 
    /// Should only be used for the control codes.
    /// </summary>
    /// <param name="observationCodePattern">The observation code pattern.</param>
    /// <param name="observationType">Type of the observation (ReAsset/Map3)</param>
    /// <param name="controlCode">The only control code of the table, use <c>string.Empty</c> if there is no or only characterisation is used</param>
    [DelegationMethod]
    protected ClassificationRuleTable([NotNull] string observationCodePattern, ObservationType observationType, [NotNull] ControlCodeClassificationRuleCell controlCode) : this(observationCodePattern, observationType, new[] { new ClassificationRuleRow(new ClassificationRuleCell[] { controlCode }) })
    {
      // This check runs only after the chained constructor has already wrapped controlCode in a
      // row, so a null cell is stored before this throws.
      if (controlCode == null)
        throw new System.ArgumentNullException("controlCode");

      // Set here rather than in the shared constructor, so only tables built through this overload
      // count as control-code tables.
      this.IsControlCode = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationRuleTable{TObservation}"/> class, 
    /// where the observation code is set to the given <paramref name="observationCodePattern"/>.
    /// The table consists only of one row, which contains the given <paramref name="cells"/>.
    /// </summary>
    /// <param name="observationCodePattern">The observation code pattern.</param>
    /// <param name="observationType">Type of the observation (ReAsset/Map3)</param>
    /// <param name="cells">The cells of the only rule row.</param>
    [DelegationMethod]
    protected ClassificationRuleTable([NotNull] string observationCodePattern, ObservationType observationType, [NotNull] params ClassificationRuleCell[] cells) : this(observationCodePattern, observationType, new[] { new ClassificationRuleRow(cells) })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationRuleTable{TObservation}"/> class, 
    /// where the observation code is set to the given <paramref name="observationCodePattern"/>, and the given <paramref name="rows"/> are used.
    /// </summary>
    /// <param name="observationCodePattern">The observation code pattern.</param>
    /// <param name="observationType">Type of the observation (ReAsset/Map3)</param>
    /// <param name="rows">The rows.</param>
    protected ClassificationRuleTable([NotNull] string observationCodePattern, ObservationType observationType, [NotNull] params ClassificationRuleRow[] rows)
    {
      // An empty pattern would become "^$" and match only an empty code, which
      // IsApplicableForObservation never tests, so it is rejected up front.
      if (string.IsNullOrEmpty(observationCodePattern))
        throw new System.ArgumentNullException("observationCodePattern");

      if (rows == null)
        throw new System.ArgumentNullException("rows");

      // GetDamageClass always reports "no table content found" for a table without rows, so at
      // least one row is required.
      if (rows.Length == 0)
        throw new System.ArgumentException("At least one row is needed.", "rows");

      // pattern needs to match whole input string
      this.ObservationCodePattern = "^(?:" + observationCodePattern + ")$";
      // Anchoring means a pattern "BA" matches only the code "BA" and not "BAB"; the pattern is
      // grouped before anchoring, so "A|B" becomes "^(?:A|B)$".
      this.ObservationType = observationType;
      // The rows are copied into a new list, so later changes to the caller's array do not affect
      // the table.
      this.Rows = new List<ClassificationRuleRow>(rows);
    }


    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the type of the observation this rule table applies to (ReAsset, Map3).
    /// </summary>
    public ObservationType ObservationType { get; private set; }

    /// <summary>
    /// True if the observation code pattern is meant for a control code, false of it is meant for a characterisation
    /// </summary>
    public bool IsControlCode { get; private set; }

    /// <summary>
    /// Gets the rule rows of the table.
    /// </summary>
    public List<ClassificationRuleRow> Rows { get; private set; }

    /// <summary>
    /// Gets the observation code pattern the table is used for.
    /// </summary>
    public string ObservationCodePattern { get; private set; }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets the observation code of the table as the compiled Regex.
    /// </summary>
    [NotNull]
    protected Regex ObservationCodeRegex
    {
      get
      {
        // The regex is built on first use and cached; the check is not locked, so concurrent first
        // calls may each build one, and the last assignment wins.
        if (observationCodeRegex == null)
        {
          observationCodeRegex = new Regex(ObservationCodePattern);
        }
        return observationCodeRegex;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether this table is applicable for the given observation code.
    /// </summary>
    /// <param name="observationCode">The observation code to check. Should not be <c>null</c> or empty.</param>
    /// <returns>
    /// <c>True</c> if this table is applicable for the given <paramref name="observationCode"/>; otherwise, <c>false</c>.
    /// </returns>
    public virtual bool IsApplicableForObservation([NotNull] string observationCode)
    {
      // Null or empty codes are treated as not applicable instead of throwing, despite the NotNull
      // annotation.
      if (string.IsNullOrEmpty(observationCode))
        return false;

      // Subclasses may reduce the code here before matching, for example to strip a suffix, so the
      // anchored pattern sees only the relevant part.
      observationCode = this.GetTableDetectionRelevantObservationCode(observationCode);

      return ObservationCodeRegex.IsMatch(observationCode);
    }

    /// <summary>
    /// Validates the given observation.
    /// </summary>
    /// <param name="observation">The observation to validate.</param>
    /// <param name="dataValidator">The data validator.</param>
    /// <param name="errorMessages">The error messages, if any.</param>
    /// <returns>
    /// <c>True</c> if the observation could be validated without errors; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    /// <para>- observation</para>
    /// <para>or</para>
    /// <para>- dataValidator</para>
    /// <para>or</para>
    /// <para>- errorMessages</para>
    /// </exception>
    public virtual bool ValidateObservation([NotNull] TObservation observation, [NotNull] IDataValidator dataValidator, [NotNull] List<string> errorMessages)
    {
      if (observation == null)
        throw new System.ArgumentNullException("observation");

      if (dataValidator == null)
        throw new System.ArgumentNullException("dataValidator");

      if (errorMessages == null)
        throw new System.ArgumentNullException("errorMessages");

      IFeatureToMatch featureOfObservation = null;

      // Without a lookup table, or when the observation has no main feature fid or the fid is
      // unknown, the feature stays null and the verified values are computed without it.
      if (dataValidator.FidToFeatureToMatch != null)
      {
        long? fid = observation.MainFeatureFid;
        if (fid != null)
          dataValidator.FidToFeatureToMatch.TryGetValue((long)fid, out featureOfObservation);
      }

      // Validation runs the full classification and discards the resulting class; only success and
      // the error messages matter.
      return GetDamageClass(observation, featureOfObservation, out _, errorMessages);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Gets the observation code that should be used for detecting which classification table relies on this observation.
    /// </summary>
    /// <param name="observationCode">The observation code.</param>
    /// <returns>
    /// The observation code that should be used for detecting which classification table relies on this observation.
    /// </returns>
    [NotNull]
    protected virtual string GetTableDetectionRelevantObservationCode([NotNull] string observationCode)
    {
      // By default the full code is used for table detection.
      return observationCode;
    }

    /// <summary>
    /// Gets the damage class of the given observation, based on the table's contents.
    /// </summary>
    /// <param name="observation">The observation. Must not be <c>null</c>.</param>
    /// <param name="featureToMatchOfMainFeature">The main object of the observation.</param>
    /// <param name="damageClass">The damage class.</param>
    /// <param name="errorMessages">The error messages in a list.</param>
    /// <returns>
    /// <c>True</c> if the damage class could be found in the table; otherwise, <c>false</c>.
    /// </returns>
    protected virtual bool GetDamageClass([NotNull] TObservation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, out int? damageClass, [NotNull] List<string> errorMessages)
    {
      // A null result means the values could not be verified; the subclass is expected to have
      // added its own messages to errorMessages.
      VerifiedObservationValues values = GetVerifiedObservationValues(observation, featureToMatchOfMainFeature, errorMessages);

      if (values == null)
      {
        damageClass = null;
        return false;
      }

      // Cell errors are collected separately and reported only if no row yields a class, so an
      // error in one row does not fail an observation another row classifies.
      List<string> errors = new List<string>();
      bool found = false;
      int? dClass = null;

      // go through all rows of table
      foreach (ClassificationRuleRow row in this.Rows)
      {
        // for each row, go through all cells (content values)
        foreach (ClassificationRuleCell cell in row.Cells)
        {
          // Each row stops at its first applicable cell or its first cell that reports an error;
          // cells with neither are skipped.
          string error;

          // check if cell fits verified values of observation
          // use first that is not null

          if (cell.IsApplicableForValues(values, out error))
          {
            // found is set even when the matching cell has a null damage class, so a match without
            // a class still counts as success with a null result.
            found = true;
            // Across rows the most severe class wins: the first non-null class is taken, and a
            // later one replaces it only if the comparer ranks the current one lower.
            if (dClass == null)
            {
              dClass = cell.DamageClass;
              break;
            }
            // A later match without a class never clears a class found earlier.
            if (cell.DamageClass == null)
              break;

            // Comparer result >= 0 keeps the current class, so on a tie the earlier row wins; what
            // "more severe" means is defined by DamageClassComparer.
            if ((DamageClassComparer.Compare((int)dClass, (int)cell.DamageClass) >= 0))
              break;
            dClass = cell.DamageClass;
            break;

          }
          else
          { 
            // A null error means the cell simply does not apply; only a non-null error ends the
            // row and is remembered.
            if (error != null)
            {
              errors.Add(error);
              break;
            }
          }
        }

        
      }
      // Errors fail the call only when no class was found; if any row produced a class, the errors
      // are dropped.
      if (errors.Count > 0 && dClass == null)
      {
        errorMessages.AddRange(errors);
        damageClass = null;
        return false;

      }
      // Reaching here with found false means no cell applied and no cell gave an error.
      if (found)
      {
        damageClass = dClass;
        return true;
      }

      // something is wrong, no rule found for this observation
      errorMessages.Add(GetErrorMessageForNoTableContentFound(values.ObservationCode));
      damageClass = null;
      return false;
    }

    #endregion

  }
}
