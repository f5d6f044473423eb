/*
 * Builds the job-explorer category node for features locked by a job, with one child node per
 * feature id. The node reports its ids only through GetLockedFcFidPairs and nothing through
 * GetModifiedFcFidPairs. The category's tooltip is null, while each child's tooltip names the
 * feature and the selected job.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.JobManager.Properties;
using System.Collections.Generic;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
    internal class LockedFcFidsNodeInformation : FeatureClassWithFidsCategoryNodeInformation, IJobExplorerNode
    {
        /// <summary>
        /// Highlight and zoom are turned on only when the feature class is not an attribute table.
        /// </summary>
        public LockedFcFidsNodeInformation(FeatureClass fc, ICollection<long> fids)
            : base(fc, fids, !fc.IsAttributeTable)
        {
    }

        protected override INodeInformation CreateChildNode(FeatureClass fc, long fid, string representation, bool enableHighlightZoom)
        {
            // The base class calls this once per fid to build the child nodes.
            return new LockedFcFidNodeInformation(fc, fid, representation, enableHighlightZoom);
        }

    /// <summary>
    /// Left empty so that locked features never show up in the modified list.
    /// </summary>
    public void GetModifiedFcFidPairs(IList<FcFidPair> list)
    {
    }

    public void GetLockedFcFidPairs(IList<FcFidPair> list)
    {
      GetFcFidPairs(list);
    }

    public string LoadTooltipText(TBConnection connection)
    {
      return null;
    }

    public class LockedFcFidNodeInformation : FcFidPairNodeInformation, IJobExplorerNode
    {
          internal LockedFcFidNodeInformation(FeatureClass fc, long fid, string text, bool enableHoghlightZoom)
              : base(new FcFidPair(fc, fid), text, enableHoghlightZoom)
          {
          }

      public void GetModifiedFcFidPairs(IList<FcFidPair> list)
      {
      }

      public void GetLockedFcFidPairs(IList<FcFidPair> list)
      {
        GetFcFidPairs(list);
      }

      public string LoadTooltipText(TBConnection connection)
            {
                // The feature is fetched again on every tooltip request, and the text uses
                // whichever job is selected right now.
                Feature f = FcFidPair.FeatureClass.GetFeature(FcFidPair.Fid);
                return string.Format(Resources.JEToolTipFeatureLocked, f.GetStringForUser(), connection.Jobs.Selected.Name);
            }
        }
    }
}
