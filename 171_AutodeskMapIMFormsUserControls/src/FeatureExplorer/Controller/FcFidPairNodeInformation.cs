#region Imports

using System;
using System.Collections.Generic;

using JetBrains.Annotations;
using Autodesk.Map.IM.Data;

#endregion

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
  /// <summary>
  /// INodeInformation for <see cref="FcFidPair"/>'s.
  /// </summary>
  public class FcFidPairNodeInformation : NodeInformation
  {
    private readonly FcFidPair pair;
    private readonly string text;

    private readonly bool enableHighlightZoom;

    #region Constructors

    /// <summary>
    /// Creates a new <c>FcFidPairNodeInformation</c>.
    /// </summary>
    /// <param name="pair">The <see cref="FcFidPair"/> this element refers to (can be <see cref="FcFidPair.IsNullFeaturePair"/>).</param>
    /// <param name="text">The text to be displayed in the header (can be <c>null</c> - displayed is determined by <see cref="pair"/>).</param>
    public FcFidPairNodeInformation([NotNull] FcFidPair pair, [CanBeNull] string text)
      : this(pair, text, !pair.IsNullFeaturePair && !pair.FeatureClass.IsAttributeTable)
    {
    }

    /// <summary>
    /// Creates a new <c>FcFidPairNodeInformation</c>.
    /// </summary>
    /// <param name="pair">The <see cref="FcFidPair"/> this element refers to (can be <see cref="FcFidPair.IsNullFeaturePair"/>).</param>
    /// <param name="text">The text to be displayed in the header (can be <c>null</c> - displayed is determined by <see cref="pair"/>).</param>
    /// <param name="enableHighlightZoom">Highlight zoom is enabled.</param>
    public FcFidPairNodeInformation([NotNull] FcFidPair pair, [CanBeNull] string text, bool enableHighlightZoom)
    {
      this.pair = pair;
      this.text = text;

      this.enableHighlightZoom = enableHighlightZoom;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the <see cref="FcFidPair"/> this element refers to.
    /// </summary>
    public FcFidPair FcFidPair
    {
      get
      {
        return pair;
      }
    }

    #endregion

    #region INodeInformation members

    /// <summary>
    /// Returns the name of the image resource of this element.
    /// </summary>
    public override string ImageName
    {
      get
      {
        // A null feature pair has no feature class, so no image is chosen for it.
        if (pair.IsNullFeaturePair)
          return null;

        return FeatureNodeInformation.GetImageName(pair.FeatureClass.Type);
      }
    }

    /// <summary>
    /// Returns the text to be displayed in the tree control.
    /// </summary>
    public override string Text
    {
      get
      {
        return text;
      }
    }

    /// <summary>
    /// Returns the <see cref="FcFidPair"/> this information provides.
    /// </summary>
    public override object Key
    {
      get
      {
        // The pair is the key, so restoring state after a refresh depends on FcFidPair equality.
        return pair;
      }
    }

    /// <summary>
    /// Returns <see langword="false"/>.
    /// </summary>
    public override bool HasSubnodes
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Not supported; this element has no subnodes.
    /// </summary>
    public override IList<INodeInformation> GetSubnodes()
    {
      // Callers must check HasSubnodes, which is always false here, before asking for subnodes.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Adds itself to the list.
    /// </summary>
    public override void GetFcFidPairs(IList<FcFidPair> list)
    {
      // Null feature pairs are never added, so categories do not count them.
      if (!pair.IsNullFeaturePair)
      {
        list.Add(pair);
      }
    }

    /// <summary>
    /// Calculates the size of the element.
    /// </summary>
    public override Amount GetAmountOfFeatures()
    {
      if (pair.IsNullFeaturePair)
        return Amount.NoFeatures;

      return Amount.OneFeature;
    }

    /// <summary>
    /// Adds itself to the list of features, if it is feature-based.
    /// </summary>
    public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
    {
      if (enableHighlightZoom)
      {
        if (!pair.IsNullFeaturePair)
          list.Add(pair);
      }
    }

    /// <summary>
    /// Calculates the size of the element, if it is feature-based.
    /// </summary>
    public override Amount GetAmountOfFeaturesForHighlightOrZoom()
    {
      // Kept in line with GetFcFidPairsForHighlightOrZoom so that the amount matches the pairs
      // that would be added.
      if (!enableHighlightZoom || pair.IsNullFeaturePair)
        return Amount.NoFeatures;

      return Amount.OneFeature;
    }

    #endregion
  }
}
