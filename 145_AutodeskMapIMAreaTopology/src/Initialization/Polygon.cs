/*
 * Polygon face built during topology initialization, holding its outer ring, the islands cut out
 * of it and the centroids inside it. Islands and centroids are stored in compact forms that are
 * replaced on each change. An optional related feature id is kept with a sentinel value.
 * CreatePolygonData combines the computed geometry with that id for writing.
 */
using System;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    internal class Polygon : Face
    {
        /// <summary>
        /// Shared empty array, so polygons without islands allocate nothing. It is only ever
        /// replaced, never written to.
        /// </summary>
        private static Island[] NO_ISLANDS = new Island[0];

        /// <summary>
        /// Int64.MinValue means no value, and FidTser maps it to null.
        /// </summary>
        private long fidTser;
        private Island[] islands;
        /// <summary>
        /// Null means no centroid, a single CentroidTcen means one, and a CentroidTcen array is
        /// used once a second centroid is added, so a polygon with one centroid needs no array.
        /// </summary>
        private object centroids;

        public Polygon( long fid, Ring outerRing, WeakReferenceHashMap<Ring, Line2D> cache ) :
            base (fid, outerRing, cache )
        {
            fidTser = Int64.MinValue;
            islands = NO_ISLANDS;
        }

        #region Geometry

        public override bool IsIsland
        {
            get { return false; }
        }

        /// <summary>
        /// The outer ring's line becomes the shell and each island ring is added as an inner ring
        /// in island order. Ring lines are resolved through the shared cache.
        /// </summary>
        public override Polygon2D CalculateGeometry( WeakReferenceHashMap<Ring, Line2D> cache )
        {
            Line2D ringGeometry = Ring.GetGeometry( cache );
            Polygon2D polygonGeometry = new Polygon2D(ringGeometry);
            for (int i=0;i<islands.Length;i++)
            {
                Line2D islandGeom = islands[i].Ring.GetGeometry( cache );
                polygonGeometry.AddInnerRing( islandGeom );
            }
            return polygonGeometry;
        }

        #endregion

        #region Island

        public int IslandCount
        {
            get { return islands.Length; }
        }

        public Island GetIsland( int index )
        {
            return islands[index];
        }

        /// <summary>
        /// Copies into an array one element longer, so each add costs the current count. Islands
        /// are not checked for duplicates.
        /// </summary>
        public void AddIsland( Island island )
        {
            Island[] newIslands = new Island[islands.Length + 1];
            islands.CopyTo(newIslands, 0);
            newIslands[islands.Length] = island;
            islands = newIslands;
        }

        /// <summary>
        /// Switches back to the shared empty array instead of clearing the current one.
        /// </summary>
        public void ClearIslands()
        {
            islands = NO_ISLANDS ;
        }

        #endregion

        #region Centroid

        /// <summary>
        /// After removals an array can hold one or zero entries, so its length is returned rather
        /// than assuming two or more.
        /// </summary>
        public int CentroidCount
        {
            get
            {
                if (centroids == null)
                {
                    return 0;
                }
                else
                {
                    CentroidTcen one = centroids as CentroidTcen;
                    if (one != null)
                    {
                        return 1;
                    }
                    else
                    {
                        CentroidTcen[] many = (CentroidTcen[])centroids;
                        return many.Length;
                    }
                }
            }
        }

        /// <summary>
        /// A negative index, or no centroids at all, throws IndexOutOfRangeException. With a single
        /// centroid any index other than 0 throws ArgumentOutOfRangeException, and with an array
        /// the array itself checks the bounds.
        /// </summary>
        public CentroidTcen GetCentroid( int index )
        {
            if (index < 0)
            {
                throw new IndexOutOfRangeException("index");
            }

            if (centroids != null)
            {
                CentroidTcen one = centroids as CentroidTcen;
                if (one == null)
                {
                    CentroidTcen[] many = (CentroidTcen[])centroids;
                    return many[index];
                }
                else
                {
                    if (index != 0)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                    return one;
                }
            }
            else
            {
                throw new IndexOutOfRangeException("index");
            }
        }

        /// <summary>
        /// Example: null becomes centroid A, adding B makes [A, B], and adding C copies to [A, B,
        /// C]. Duplicates are accepted.
        /// </summary>
        public void AddCentroid( CentroidTcen centroid )
        {
            if (centroids == null)
            {
                centroids = centroid;
            }
            else
            {
                CentroidTcen one = centroids as CentroidTcen;
                if (one == null)
                {
                    CentroidTcen[] many = (CentroidTcen[])centroids;
                    CentroidTcen[] newMany = new CentroidTcen[many.Length + 1];
                    many.CopyTo(newMany, 0);
                    newMany[many.Length] = centroid;
                    centroids = newMany;
                }
                else
                {
                    centroids = new CentroidTcen[] { one, centroid };
                }
            }
        }

        /// <summary>
        /// Matching is by Fid, and only the first match is dropped. If nothing matches, copying
        /// into the shorter array overflows on the last element and ArgumentOutOfRangeException is
        /// thrown with the field unchanged. For example, removing C from [A, B] fails when B is
        /// copied to index 1. The array form never collapses back to a single centroid.
        /// </summary>
        public void RemoveCentroid( CentroidTcen centroid )
        {
            if (centroids == null)
            {
                throw new ArgumentOutOfRangeException("centroid");
            }

            CentroidTcen one = centroids as CentroidTcen;
            if (one == null)
            {
                CentroidTcen[] many = (CentroidTcen[])centroids;
                CentroidTcen[] newMany = new CentroidTcen[many.Length - 1];
                int j = 0;
                bool one1 = true;
                for (int i = 0; i < many.Length; i++)
                {
                    if (one1 && many[i].Fid == centroid.Fid)
                    {
                        one1 = false;
                        continue;
                    }
                    try
                    {
                        newMany[j++] = many[i];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new ArgumentOutOfRangeException("centroid");
                    }
                }
                centroids = newMany;
            }
            else
            {
                if (centroid.Fid != one.Fid)
                {
                    throw new ArgumentOutOfRangeException("centroid");
                }
                centroids = null;
            }
        }

        #endregion

        /// <summary>
        /// Setting null clears the value and a positive value is stored. Zero or a negative value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public long? FidTser
        {
            get
            {
                if (fidTser == Int64.MinValue)
                {
                    return null;
                }
                else
                {
                    return fidTser;
                }
            }
            set
            {
                if (value.HasValue)
                {
                    if (value.Value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    else
                    {
                        fidTser = value.Value;
                    }
                }
                else
                {
                    fidTser = Int64.MinValue;
                }
            }
        }

        /// <summary>
        /// A missing FidTser is passed as 0.
        /// </summary>
        internal PolygonData CreatePolygonData( WeakReferenceHashMap<Ring, Line2D> cache )
        {
            return new PolygonData( Fid, CalculateGeometry(cache), FidTser.HasValue ? FidTser.Value : 0  );
        }
    }
}
