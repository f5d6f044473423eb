/*
 * Island face of the in-memory topology: its geometry is a Polygon2D built from its ring's lines,
 * and it packs itself into IslandData for writing.
 */
using System;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    internal class Island : Face, IEquatable<Island>
    {
        public Island(long fid, Ring outerRing, WeakReferenceHashMap<Ring, Line2D> cache)
            : base(fid, outerRing, cache)
        {

        }

        public override bool IsIsland { get { return true; } }

        public override Polygon2D CalculateGeometry(WeakReferenceHashMap<Ring, Line2D> cache)
        {
            Line2D lines = Ring.GetGeometry(cache);
            return new Polygon2D(lines);
        }

        internal IslandData CreateIslandData(WeakReferenceHashMap<Ring, Line2D> cache)
        {
            Polygon2D geometry = CalculateGeometry(cache);
            LinkTraversion traversion = Ring[0];
            // The start fid is signed by the first traversion, so edge 7 traversed EndToStart
            // gives -7.
            return new IslandData(Fid, geometry, traversion.Direction == Direction.EndToStart ? -((LineEdge)traversion.Link).Fid : ((LineEdge)traversion.Link).Fid);
        }

        /// <summary>
        /// Identity is the fid alone, so two islands with the same fid but different rings are
        /// equal. GetHashCode matches this.
        /// </summary>
        public bool Equals(Island other)
        {
            return other != null && Fid == other.Fid;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Island);
        }

        public override int GetHashCode()
        {
            return Fid.GetHashCode();
        }
    }
}
