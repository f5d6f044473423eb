using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
  /// <summary>
  /// This class implements <see cref="IFeatureSplitLogic"/> and uses the Feature Definition
  /// Language logic for how attributes should be split.
  /// </summary>
  public class DefaultFeatureSplitLogic : IFeatureSplitLogic
  {
    /// <summary>
    /// The default priority -- this is used to check for priorities that actually have
    /// a priority. Setting something to this would allow for the default feature rules
    /// to execute.
    /// </summary>
    public const Int32 DefaultPriority = Int32.MaxValue;

    /// <summary>
    /// Gets the priority for this feature rule.
    /// </summary>
    /// <value> The priority of this feature rule.</value>
    /// The default priority
    public virtual Int32 Priority
    {
      // Int32.MaxValue is the lowest precedence, letting custom split rules with smaller
      // priorities go first.
      get { return DefaultPriority; }
    }

    /// <summary>
    /// Split attributes of feature list using default logic.
    /// </summary>
    /// <param name="oldParentFeature">The old parent feature.</param>
    /// <param name="newParentFeatures">A list of new parent features.</param>
    /// <param name="featureToSplit">The feature to split.</param>
    /// <param name="splitFeatures">A list of split features.</param>
    /// <param name="attributesToSplit">A list of attributes to split.</param>
    public virtual void Split(Feature oldParentFeature, IList<Feature> newParentFeatures,
                              Feature featureToSplit, IList<Feature> splitFeatures,
                              List<Attribute> attributesToSplit)
    {
      // Backwards iteration keeps the remaining indices valid as attributes that split
      // successfully are removed.
      for (Int32 i = attributesToSplit.Count - 1; i >= 0; i--)
      {
        if (TrySplit(oldParentFeature, newParentFeatures, featureToSplit, splitFeatures, attributesToSplit[i]))
          attributesToSplit.RemoveAt(i);
      }
    }

    /// <summary>
    /// Tries the split.
    /// </summary>
    /// <param name="oldParentFeature">The old parent feature.</param>
    /// <param name="newParentFeatures">The new parent features.</param>
    /// <param name="featureToSplit">The feature to split.</param>
    /// <param name="splitFeatures">The split features.</param>
    /// <param name="attributeToSplit">The attribute to split.</param>
    /// <returns>
    /// True if the split succeeded; otherwise false.
    /// </returns>
    protected virtual Boolean TrySplit(Feature oldParentFeature, IList<Feature> newParentFeatures,
                                       Feature featureToSplit, IList<Feature> splitFeatures, Attribute attributeToSplit)
    {
      // Splits the attribute among all split features
      foreach (Feature splitFeature in splitFeatures)
      {
        // Every split feature receives the original value unchanged, including DBNull; nothing is
        // divided proportionally.
        Attribute attribute = splitFeature.Attributes.Get(attributeToSplit.Name);
        // Attribute value is different then set value
        if ((attributeToSplit.IsDBNull) ? !attribute.IsDBNull : !attributeToSplit.Value.Equals(attribute.Value))
        {
          attribute.Value = attributeToSplit.Value;
        }
      }

      // Always true, so Split empties attributesToSplit.
      return true;
    }
  }
}
