/*
 * Declares per-fid tests for centroids and lines, and batch filters that return the HashSet from
 * Autodesk.Map.IM.Collections.Generic, which is why ICollection is fully qualified.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology
{
    public interface ITopologyFilter : IDisposable
    {
        bool MatchesCentroidFilter(long fidCentroid);

        bool MatchesLineFilter(long fidCentroid);

        HashSet<long> FilterFidCentroids(System.Collections.Generic.ICollection<long> fidCentroids);

        HashSet<long> FilterFidLines(System.Collections.Generic.ICollection<long> fidLines);
    }
}
