/*
 * Offers line-string feature classes for an LRS segment setting and turns the pick into a
 * one-element collection of LrsSegmentFeatureClassNode, so the edited value receives a list rather
 * than a name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class LrsSegmentFeatureClassEditor : SelectFeatureClassEditor
    {
        protected override List<FeatureClassNode> FilterFeatureClasses(string inputFcName, List<FeatureClassNode> featureClasses)
        {
            // After the inherited name filter, this keeps only line strings whose owner is empty
            // or does not start with "LRS" in any case, and whose node type is exactly
            // FeatureClassNode.
            featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
            return featureClasses.Where(fc => fc.Type == FeatureClassType.LineString)
                                 // for non solutions: no LRS in the name
                                 .Where(fc => string.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS", true, null))
                                 // no derived DCSharpFeatureClass or the like
                                 .Where(fc => fc.GetType().Equals(typeof (FeatureClassNode))).ToList();
        }

        protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
        {
            LrsSegmentFeatureClassNode node = new LrsSegmentFeatureClassNode
                                                  {
                                                      FeatureClassName = selectedNode.Name
                                                  };
            // A new collection is created on each selection, holding only the chosen class. For
            // example, picking "PIPE" yields one node whose FeatureClassName is "PIPE".
            return new ObservableCollection<LrsSegmentFeatureClassNode> { node };
        }
    }
}
