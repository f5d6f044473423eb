using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
    /// <summary>
    /// A node of the job explorer tree: it hands the controller the features it stands for and
    /// the tooltip shown over it.
    /// </summary>
    public interface IJobExplorerNode
    {
        /// <summary>Adds the modified features below this node to the list.</summary>
        void GetModifiedFcFidPairs(IList<FcFidPair> list);

        /// <summary>Adds the locked features below this node to the list.</summary>
        void GetLockedFcFidPairs(IList<FcFidPair> list);

        /// <summary>The tooltip text of this node.</summary>
        string LoadTooltipText(TBConnection connection);
    }
}
