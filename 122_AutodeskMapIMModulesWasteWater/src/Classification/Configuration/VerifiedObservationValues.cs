using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;

using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
  /// <summary>
  /// Contains the verified observation values.
  /// </summary>
  [DebuggerDisplay("Verified observation values for code = {ObservationCode}")]
  public abstract class VerifiedObservationValues
  {
    #region Public Abstract Methods

    /// <summary>
    /// Assigns the values for each concrete instance of this class.
    /// </summary>
    /// <param name="errorMessages">The error messages are added to this list if a value is wrong.</param>
    /// <returns>
    /// <c>True</c> if all values could be assigned; otherwise, <c>false</c>.
    /// </returns>
    public abstract bool AssignVerifiedValues([NotNull] List<string> errorMessages);
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="VerifiedObservationValues"/> class.
    /// </summary>
    /// <param name="observation">The observation.</param>
    /// <param name="featureToMatchOfMainFeature">The main object of the observation.</param>
    /// <exception cref="System.ArgumentNullException">The observation must not be null.</exception>
    /// <exception cref="System.ArgumentException">The observation code must not be null or empty.</exception>
    protected VerifiedObservationValues([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature)
    {
      if (observation == null)
        throw new System.ArgumentNullException("observation");

      // The observation code is required because it is later used in the "no table content found"
      // message.
      if (string.IsNullOrEmpty(observation.ObservationCode))
        throw new System.ArgumentException("The observation code of the observation is null or empty.", "observation");

      this.Observation = observation;
      // The code is copied at construction, so later changes to the observation do not change
      // ObservationCode.
      this.ObservationCode = observation.ObservationCode;
      this.FeatureToMatchOfMainFeature = featureToMatchOfMainFeature;
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the observation.
    /// </summary>
    [NotNull]
    public Observation Observation { get; private set; }

    /// <summary>
    /// Gets the main object of the observation.
    /// </summary>
    [CanBeNull]
    public IFeatureToMatch FeatureToMatchOfMainFeature { get; private set; }

    /// <summary>
    /// Gets the observation code.
    /// </summary>
    [NotNull]
    public string ObservationCode { get; private set; }

    /// <summary>
    /// Gets or sets the characterization1.
    /// </summary>
    [CanBeNull]
    public string Characterization1 { get; set; }

    /// <summary>
    /// Gets or sets the characterization2.
    /// </summary>
    [CanBeNull]
    public string Characterization2 { get; set; }

    /// <summary>
    /// Gets or sets the quantification1 numeric.
    /// </summary>
    public double? Quantification1Numeric { get; set; }

    /// <summary>
    /// Gets or sets the quantification2 numeric.
    /// </summary>
    public double? Quantification2Numeric { get; set; }

    /// <summary>
    /// Gets or sets the quantification1 textual.
    /// </summary>
    [CanBeNull]
    public string Quantification1Textual { get; set; }

    /// <summary>
    /// Gets or sets the quantification2 textual.
    /// </summary>
    [CanBeNull]
    public string Quantification2Textual { get; set; }

    /// <summary>
    /// Gets or sets the standard annotation found in the data matching information.
    /// </summary>
    [CanBeNull]
    public string StandardAnnotation { get; set; }
    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the attribute value of the main feature specified by the given attribute name.
    /// </summary>
    /// <param name="attributeName">Name of the attribute.</param>
    /// <returns>The attribute object.</returns>
    /// <exception cref="System.ArgumentNullException">The attribute name must not be null.</exception>
    [CanBeNull]
    public virtual Attribute GetAttributeOfMainObject([NotNull] string attributeName)
    {
      if (string.IsNullOrEmpty(attributeName))
        throw new System.ArgumentNullException("attributeName");

      IFeatureToMatch featureToMatch = this.FeatureToMatchOfMainFeature;
      if (featureToMatch != null)
      {
        // Excluded features, new features and features without a matching stored feature always
        // read from the incoming feature.
        if (!featureToMatch.IsExcluded && !featureToMatch.IsNewFeature && featureToMatch.MatchingFeature != null)
        {
          // The incoming feature and the stored matching feature are compared; when they differ, a
          // resolved conflict decision replaces the raw comparison result.
          AttributeComparison attributeComparison = featureToMatch.CompareAttribute(featureToMatch.MatchingFeature, featureToMatch.Feature, attributeName);

          if (attributeComparison != AttributeComparison.Equal)
          {
            AttributeComparison resolvedAttributeComparison;

            if (featureToMatch.IsConflictResolved(attributeName, out resolvedAttributeComparison))
              attributeComparison = resolvedAttributeComparison;

            // The stored value is returned only when the outcome is KeepOld; every other outcome
            // falls through to the incoming feature's value.
            if (attributeComparison == AttributeComparison.KeepOld)
              return featureToMatch.MatchingFeature.Attributes[attributeName];
          }
        }
      }

      if (featureToMatch != null)
        return featureToMatch.Feature.Attributes[attributeName];

      // Without a matched feature, the value comes from the observation's own main feature item,
      // or null if it has none.
      if (this.Observation.MainFeatureItem == null)
        return null;

      return this.Observation.MainFeatureItem.Feature.Attributes[attributeName];
    }
    #endregion
  }
}
