/*
 * Internal contract: from a starting LinkTraversion it returns a list of Ring, using a
 * caller-supplied Ring-to-Line2D dictionary.
 */
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.PlaneGeometry;
using System.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology
{
    internal interface ITracer
    {
        List<Ring> Trace(LinkTraversion startLink, IDictionary<Ring, Line2D> cache);
    }
}
