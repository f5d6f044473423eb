using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
  /// <summary>
  /// Holds range sets checked in insertion order; the first set whose regex matches and whose
  /// ranges accept the number supplies the classification.
  /// </summary>
  public class ClassificationSet
  {
    public ClassificationSet()
    {

    }

    private readonly List<ClassificationRangeSet> listCRS = new List<ClassificationRangeSet>();

    public bool IsEmpty
    {
      get
      {
        return (this.listCRS.Count == 0);
      }
    }

    public void AddItem(ClassificationRangeSet newItem)
    {
      this.listCRS.Add(newItem);
    }

    public void AddItem(string regex, params ClassificationRange[] items)
    {
      AddItem(new ClassificationRangeSet(regex, items));
    }

    public bool GetClassification(Observation observation, out long? classificationValue, out string errorMessage)
    {
      // The key has the form "C1;C2" and, for manhole observations, ";area letter" is appended. A
      // null characterisation contributes an empty string, giving for example "A;" or "A;;X".
      var compareString = new StringBuilder();
      compareString.Append(observation.Characterization1).Append(";");
      compareString.Append(this.GetCharacterization2(observation)); // may be overwritten by subclasses

      double? number = null;

      // For Manhole Observations we add the MANHOLE_AREA_NUMBER and use the QUANTIFICATION_1_NUMERIC for checking the classification rules:
      if (observation is ManholeObservation)
      {
        var manholeObservation = observation as ManholeObservation;
        // The separator is added only with a known area, as in IsValid.
        if (manholeObservation.ManholeAreaID != null)
        {
          string dictValue;
          // An area number missing from the dictionary fails at once with its own message instead
          // of falling through to rule matching.
          if (!ClassficationUtility.DictManholeAreaNumber2Letter.TryGetValue((int)manholeObservation.ManholeAreaID, out dictValue))
          {
            classificationValue = null;
            errorMessage = Properties.Resources.UnknownValueForManholeArea;
            return false;
          }
          compareString.Append(";").Append(dictValue);
        }
        // For observation types that are neither manhole nor section, number stays null and is
        // passed as null to the range sets.
        number = manholeObservation.QuantificationNumeric1;
      }

      // Section Observations only use the QUANTIFICATION_1_NUMERIC for checking the classification rules:
      else if(observation is SectionObservation)
      {
        var sectionObservation = observation as SectionObservation;
        number = sectionObservation.QuantificationNumeric1;
      }

      foreach (var classificationRangeSet in this.listCRS)
      {
        // Check whether we handle the provided observation (CHARACTERISATION1, CHARACTERISATION2, MANHOLE_AREA_NUMBER)
        if (Regex.IsMatch(compareString.ToString(), classificationRangeSet.Regex))
        {
          // Check whether we handle the provided exact number
          if (classificationRangeSet.GetClassification(number, out classificationValue))
          {
            errorMessage = null;
            return true;
          }
        }
      }
      // One generic message is returned whether no regex matched or a regex matched but no range
      // accepted the number.
      errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ClassifyNoRuleFoundForIsybauDWAObject, "CHARACTERIZATION1", "CHARACTERIZATION2", "QUANTIFICATION_1_NUMERIC");
      classificationValue = null;
      return false;
    }

    /// <summary>
    /// Subclasses can supply a different second characterisation; it is used both for classifying
    /// and for validating.
    /// </summary>
    protected virtual string GetCharacterization2(Observation observation)
    {
      return observation.Characterization2;
    }

    /// <summary>
    /// Checks only whether some set's regex accepts the key; the numeric value is not considered.
    /// </summary>
    public bool IsValid(Observation observation)
    {
      var compareString = new StringBuilder();
      compareString.Append(observation.Characterization1).Append(";");
      compareString.Append(this.GetCharacterization2(observation)); // may be overwritten by subclasses

      // For Manhole Observations we add the MANHOLE_AREA_NUMBER for checking the classification rules:
      if (observation is ManholeObservation)
      {
        var manholeObservation = observation as ManholeObservation;
        if (manholeObservation.ManholeAreaID != null)
        {
          string dictValue;
          if (!ClassficationUtility.DictManholeAreaNumber2Letter.TryGetValue((int)manholeObservation.ManholeAreaID, out dictValue))
          {
            return false;
          }
          compareString.Append(";").Append(dictValue);
        }
      }
      return this.ValidateCode(compareString.ToString());

    }

    private bool ValidateCode(string code)
    {
      // An empty set would produce an empty pattern, which matches every string, so it is reported
      // as invalid instead.
      if (this.IsEmpty)
      {
        return false;
      }
      string sRegex = "";

      // compose the regulation from the several regular expressions
      bool first = true;
      foreach (var classificationRange in this.listCRS)
      {
        if (!first)
        {
          sRegex += "|";
        }
        else
        {
          first = false;
        }
        // Each pattern is wrapped in its own group so that alternations inside one pattern stay
        // separate from the others; for example "A;B" and "C|D" give "(A;B)|(C|D)".
        sRegex += string.Format("({0})", classificationRange.Regex);
      }

      return Regex.IsMatch(code, sRegex);
    }
  }

  /// <summary>
  /// A range over IComparable values with each bound separately inclusive or exclusive; min equal
  /// to max is allowed and with both bounds included matches exactly that value.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("Range: Min = {MinValue,nq}; Max = {MaxValue,nq}")]
  public class Range<T> where T : System.IComparable<T>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Range{T}"/> class, with <see cref="MinValue"/> and <see cref=" MaxValue"/> set to <paramref name="value"/>, and both <see cref="IncludingMinValue"/> and <see cref="IncludingMaxValue"/> set to <c>true</c>.
    /// </summary>
    /// <param name="value">The value.</param>
    [DelegationMethod]
    public Range(T value) : this(value, value, true, true) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Range{T}"/> class.
    /// </summary>
    /// <param name="minValue">The minimum value.</param>
    /// <param name="maxValue">The maximum value.</param>
    /// <param name="includingMinValue">if set to <c>true</c>, the range includes <paramref name="minValue"/> .</param>
    /// <param name="includingMaxValue">if set to <c>true</c>, the range includes <paramref name="maxValue"/> .</param>
    /// <exception cref="System.ArgumentNullException">
    /// <para>- minValue</para>
    /// <para>or</para>
    /// <para>- maxValue</para>
    /// </exception>
    /// <exception cref="System.ArgumentOutOfRangeException">The maximum value has to be bigger than the minimum value.</exception>
    public Range(T minValue, T maxValue, bool includingMinValue, bool includingMaxValue)
    {
      if (minValue == null)
        throw new System.ArgumentNullException("minValue");

      if (maxValue == null)
        throw new System.ArgumentNullException("maxValue");

      // Only min greater than max is rejected; min equal to max with an exclusive bound is
      // accepted and then never matches anything.
      if (minValue.CompareTo(maxValue) > 0)
        throw new System.ArgumentOutOfRangeException("minValue");

      this.MinValue = minValue;
      this.MaxValue = maxValue;
      this.IncludingMinValue = includingMinValue;
      this.IncludingMaxValue = includingMaxValue;
    }

    /// <summary>
    /// Gets the minimum value.
    /// </summary>
    public T MinValue { get; private set; }

    /// <summary>
    /// Gets the maximum value.
    /// </summary>
    public T MaxValue { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the range includes <see cref="MinValue"/>.
    /// </summary>
    /// <value>
    ///   <c>True</c> if the range includes <see cref="MinValue"/>; otherwise, <c>false</c>.
    /// </value>
    public bool IncludingMinValue { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the range includes <see cref="MaxValue"/>.
    /// </summary>
    /// <value>
    ///   <c>True</c> if the range includes <see cref="MaxValue"/>; otherwise, <c>false</c>.
    /// </value>
    public bool IncludingMaxValue { get; private set; }

    /// <summary>
    /// Determines whether the given <paramref name="candidate" /> lies within the current range.
    /// </summary>
    /// <param name="candidate">The candidate.</param>
    /// <returns>
    ///   <c>True</c> if the <paramref name="candidate" /> falls into the range defined by <see cref="MinValue" />, <see cref="MaxValue" />, <see cref="IncludingMinValue" />, and <see cref="IncludingMaxValue" />, and <c>false</c> if it doesn't.
    /// </returns>
    public bool WithinRange(T candidate)
    {
      var compareMin = this.MinValue.CompareTo(candidate);
      var compareMax = this.MaxValue.CompareTo(candidate);

      // compareMin > 0 means the candidate lies below the minimum; equality counts only when the
      // minimum is inclusive. For the range 1 to 5 with the minimum excluded, 1 fails and 1.5
      // passes.
      if (compareMin > 0 || (!this.IncludingMinValue && compareMin == 0))
        return false;

      if (compareMax < 0 || (!this.IncludingMaxValue && compareMax == 0))
        return false;

      return true;
    }
  }
}
