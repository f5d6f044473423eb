using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
  /// <summary>
  /// Provides default <see cref="IFeatureMergeLogic"/> that using Feature Defintion
  /// Language rule.
  /// </summary>
  public class DefaultFeatureMergeLogic : IFeatureMergeLogic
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
    public virtual Int32 Priority
    {
      get { return DefaultPriority; }
    }

    /// <summary>
    /// Checks if the attribute values of the feature passed are the same so then the attribute to check
    /// can be removed from the list of attributes to be checked.
    /// </summary>
    /// <param name="firstParent">The first parent feature.</param>
    /// <param name="first">The first feature.</param>
    /// <param name="secondParent">The second parent feature.</param>
    /// <param name="second">The second feature.</param>
    /// <param name="attributesToCheck">The list of attributes to be checked.</param>
    public virtual void CheckIdenticalAttributes(Feature firstParent, Feature first, Feature secondParent,
                                                 Feature second, List<String> attributesToCheck)
    {
      // Iterating backwards keeps the indices still to be visited valid after RemoveAt.
      for (Int32 i = attributesToCheck.Count - 1; i >= 0; i--)
      {
        if (IsIdentical(firstParent, first, secondParent, second, attributesToCheck[i]))
          attributesToCheck.RemoveAt(i);
      }
    }

    /// <summary>
    /// Merge the attributes of the old parent features, the new parent feature, the features to merge and
    /// the merged feature according to the feature merge logic.
    /// </summary>
    /// <param name="oldParentFeatures">The list of old parent features.</param>
    /// <param name="newParentFeature">The new parent feature.</param>
    /// <param name="featuresToMerge">The list of features to be merged.</param>
    /// <param name="mergedFeature">The merged feature.</param>
    /// <param name="attributesToMerge">The list of attributes of the merged feature to be merged.</param>
    public virtual void Merge(IList<Feature> oldParentFeatures, Feature newParentFeature,
                              IList<Feature> featuresToMerge, Feature mergedFeature,
                              List<Attribute> attributesToMerge)
    {
      // Going backwards lets merged attributes be removed without skipping the next element; only
      // attributes TryMerge rejects stay in the list.
      for (Int32 i = attributesToMerge.Count - 1; i >= 0; i--)
      {
        if (TryMerge(oldParentFeatures, newParentFeature, featuresToMerge, mergedFeature, attributesToMerge[i]))
          attributesToMerge.RemoveAt(i);
      }
    }

    /// <summary>
    /// Determines whether the attribute's value of the two features are same.
    /// </summary>
    /// <param name="firstParent">The first parent feature.</param>
    /// <param name="first">The first feature.</param>
    /// <param name="secondParent">The second parent feature.</param>
    /// <param name="second">The second feature.</param>
    /// <param name="attributeToCheck">The attribute to be checked.</param>
    /// <returns>
    /// True if the attributes's value are the same, otherwise returns False.
    /// </returns>
    protected virtual Boolean IsIdentical(Feature firstParent, Feature first, Feature secondParent,
                                          Feature second, string attributeToCheck)
    {
      // Get the attributes for the row and then the value
      Attribute firstAttribute = first.Attributes.Get(attributeToCheck);
      // Only first and second are compared; the parent arguments are unused here, and Get is
      // assumed to return an attribute for every name checked.
      Attribute secondAttribute = second.Attributes.Get(attributeToCheck);

      // Two DBNull values count as identical. If only the first is DBNull, its Value is compared
      // against the second's value.
      if (firstAttribute.IsDBNull)
        return secondAttribute.IsDBNull || secondAttribute.Value.Equals(firstAttribute.Value);

      // A null Value on the first attribute that is not flagged DBNull would throw
      // NullReferenceException here.
      return firstAttribute.Value.Equals(secondAttribute.Value);
    }

    /// <summary>
    /// Attempts to merge the specified attribute.
    /// </summary>
    /// <param name="oldParentFeatures">The old parent features.</param>
    /// <param name="newParentFeature">The new parent feature.</param>
    /// <param name="featuresToMerge">The features to merge.</param>
    /// <param name="mergedFeature">The merged feature.</param>
    /// <param name="attributeToMerge">The attribute to merge.</param>
    /// <returns>True if the attribute was merged.</returns>
    protected virtual Boolean TryMerge(IList<Feature> oldParentFeatures, Feature newParentFeature,
                                       IList<Feature> featuresToMerge, Feature mergedFeature,
                                       Attribute attributeToMerge)
    {
      // Find the first non-null attribute and try to merge it
      foreach (Feature featureToMerge in featuresToMerge)
      {
        // The order of featuresToMerge matters: the first feature holding a non-null value
        // supplies the result, and later values are ignored.
        Attribute attribute = featureToMerge.Attributes.Get(attributeToMerge.Name);
        if (!attribute.IsDBNull)
        {
          // Attribute value is different then set value
          if (attributeToMerge.IsDBNull ||
              !attributeToMerge.Value.Equals(attribute.Value))
          {
            // Assigning only when the value differs avoids marking an unchanged attribute as
            // modified.
            attributeToMerge.Value = attribute.Value;
          }

          return true;
        }
      }

      // For certain databases, setting a value to Null results in a delete; others result in a 
      // null.  It is the responsibility of the person writing the AttributeRule to determine
      // what to do here.
      
      // This to me, doesn't seem right, so we are handling this case by setting the attribute
      // to null.
      if (!attributeToMerge.IsDBNull)
        attributeToMerge.Value = null;
      // Always true, so Merge removes every attribute it visits.
      return true;
    }
  }
}
