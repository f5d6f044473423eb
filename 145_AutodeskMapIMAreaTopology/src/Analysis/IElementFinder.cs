/*
 * Declares lookups between area-topology elements keyed by feature id: each single-fid query
 * returns a Feature or FeatureList, and each batch form maps a collection of fids to a collection
 * of fids.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using System.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
    public interface IElementFinder : IDisposable
    {
        Feature LeftPolygon(long fidLine);

        Feature RightPolygon(long fidLine);


        FeatureList LinesBordering(long fidPolygon);

        ICollection<long> LineFidsBordering(ICollection<long> fidPolygons);


        Feature PolygonContaining(long fidCentroid);

        ICollection<long> PolygonFidsContaining(ICollection<long> fidCentroids);


        FeatureList CentroidsInside(long fidPolygon);

        ICollection<long> CentroidsFidsInside(ICollection<long> fidPolygons);
    }
}
