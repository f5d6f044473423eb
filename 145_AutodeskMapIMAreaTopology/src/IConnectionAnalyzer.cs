/*
 * Internal contract taking a Point2D, a list of ILink and a LineSegmentReplacer, with no return
 * value.
 */
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.PlaneGeometry;
using System.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology
{
    internal interface IConnectionAnalyzer
    {
        void AnalyzeConnections(Point2D point, List<ILink> iLinks, LineSegmentReplacer replacer);
    }
}
