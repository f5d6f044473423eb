/*
 * Wraps one required utility feature in a list, together with an optional tooltip and the name of
 * an attribute used to label it. The controller groups containers by the attribute feature class
 * of the first feature, builds the tree node text from that feature, and stores the list itself as
 * the node's tag.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
  /// <summary>
  /// Represents containers for the Utility Feature Explorer.
  /// </summary>
  public class UtilityFeatureExplorerContainer
  {
    private string _descriptionAttrName = null;
    private string _toolTipText = null;
    /// <summary>
    /// The list is created per instance and never replaced, so its reference identifies the
    /// container in comparisons; the getter hands out this same mutable list.
    /// </summary>
    private List<UtilityFeature> _utilityFeatures = new List<UtilityFeature>();

    public UtilityFeatureExplorerContainer(UtilityFeature utilityFeature)
      : this(utilityFeature, null)
    {
    }
    
    public UtilityFeatureExplorerContainer(UtilityFeature utilityFeature, string toolTipText)
      : this(utilityFeature, toolTipText, null)
    {
    }

    public UtilityFeatureExplorerContainer(UtilityFeature utilityFeature, string toolTipText, string descriptionAttrName)
    {
      if (utilityFeature == null)
      {
        throw new ArgumentNullException("utilityFeature");
      }

      _utilityFeatures.Add(utilityFeature);
      _toolTipText = toolTipText;
      _descriptionAttrName = descriptionAttrName;
    }

    public string ToolTipText
    {
      get
      {
        return _toolTipText;
      }
      set
      {
        _toolTipText = value;
      }
    }

    public string DescriptionAttrName
    {
      get
      {
        return _descriptionAttrName;
      }
    }
    
    public List<UtilityFeature> UtilityFeatures
    {
      get
      {
        return _utilityFeatures;
      }
    }
  }
}
