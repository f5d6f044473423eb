using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    /// <summary>
    /// Abatraction for an database (inserter, updater) for links.
    /// </summary>
    public interface IDbWriter : IDisposable
    {
        /// <summary>
        /// Adds a Link to be added to the topology.
        /// </summary>
        /// <param name="data">The link to add.</param>
        void AddLink(LinkData data);

        /// <summary>
        /// Adds a Link to be updated.
        /// </summary>
        /// <param name="data">The link to update.</param>
        void UpdateLink(LinkData data);

        /// <summary>
        /// Deletes a link.
        /// </summary>
        /// <param name="fid">The fid of the link to delete.</param>
        // ReSharper disable once UnusedMemberInSuper.Global
        void DeleteLink(long fid);

        /// <summary>
        /// Sets the operation the inserted FeatureClass belongs to 
        /// </summary>
        /// <param name="jobId">The job operation the inserted FeatureClass belongs to</param>
        void SetJob(long jobId);

        /// <summary>
        /// Wait for the writer to complete the update / inserts
        /// </summary>
        void WaitForCompletion();

        /// <summary>
        /// Gets the FidGetter object used by the writer.
        /// </summary>
        Autodesk.Map.IM.Data.DAL.FidGetter FidGetter { get; }
    }
}
