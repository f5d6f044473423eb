/*
 * Writes the polygon, island, link and centroid mapping features produced by topology
 * initialization through a direct bulk inserter on the topology's connection. PrepareFeatureClass
 * job-disables any job-enabled class before loading. RestoreFeatureClass re-enables it once its
 * pending inserts finish. Dispose re-enables any class still left disabled.
 */
using System;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.AreaTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.AreaTopology.Properties;
using System.IO;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;

    internal class SqlLoaderWriter : IDisposable
    {
        /// <summary>
        /// tolerance and fidGetter are passed to the data objects that build the polygon and island
        /// features.
        /// </summary>
        private AreaTopology topology;
        private Tolerance tolerance;
        private FidGetter fidGetter;

        private IFeatureHandler writer;

        // list of job-enabled feature classes. will be jobdisabled on creation,
        // and re-enabled again on completion.
        private HashSet<FeatureClass> jobEnable;

        internal SqlLoaderWriter( AreaTopology topology, Tolerance tolerance, FidGetter fidGetter )
        {
            this.topology = topology;
            this.tolerance = tolerance;
            this.fidGetter = fidGetter;

            writer = BulkInserter.Create(topology.Connection, BulkInserter.InsertMethod.Direct, null);
            jobEnable = new HashSet<FeatureClass>();
        }
    

        /// <summary>
        /// Classes without jobs are left untouched and are not tracked. The status text changes
        /// only while disabling and is put back afterwards.
        /// </summary>
        internal void PrepareFeatureClass( FeatureClass fc, IStatusDisplay status )
        {

            if (fc.IsJobEnabled)
            {
                jobEnable.Add(fc);
                if (status != null)
                {
                    string old = status.Status;
                    status.Status = string.Format(Resources.JobDisablingFeatureClass, fc.Name);
                    fc.JobDisable();
                    status.Status = old;
                }
                else
                {
                    fc.JobDisable();
                }
            }

        }

        /// <summary>
        /// The polygon geometry is built from the ring cache, and the area is stored in the AREA
        /// attribute only when the built geometry is a polygon. If a second feature comes back
        /// through polygonTser, its FID is recorded on the polygon and the feature is written after
        /// the polygon feature.
        /// </summary>
        internal void AddPolygon( Polygon polygon, WeakReferenceHashMap<Ring, Line2D> cache )
        {
            PolygonData polygonData = polygon.CreatePolygonData(cache);
            Feature polygonTser;
            Feature polygonFeature = polygonData.CreatePolygonFeature(topology.PolygonClass, topology.ErrorPolygonClass, fidGetter, tolerance, out polygonTser);
            Graphic.Polygon geom = polygonFeature.Geometry as Graphic.Polygon;
                if( geom != null)
                {
                    polygonFeature.Attributes["AREA"].Value = geom.ToPolygon2D().CalculateArea();
                }
            writer.HandleFeature(polygonFeature);
            if (polygonTser != null)
            {
                polygon.FidTser = polygonTser.FID;
                writer.HandleFeature(polygonTser);
            }
        }

        public void AddIsland( IslandData data )
        {
            Feature islandFeature = data.CreateIslandFeature(topology.IslandClass, tolerance);
            writer.HandleFeature(islandFeature);
        }

        public void AddLink( LinkData data )
        {
            Feature linkFeature = data.CreateLinkFeature(topology.EdgeClass);
            writer.HandleFeature(linkFeature);
        }

        public void AddCentroid( CentroidData data )
        {
            Feature centroidFeature = data.CreateCentroidFeature(topology.CentroidMappingClass);
            writer.HandleFeature(centroidFeature);
        }

        /// <summary>
        /// Waits for the class's queued inserts, and even if that throws, re-enables jobs when
        /// PrepareFeatureClass disabled them. Removing the class from the set keeps Dispose from
        /// enabling it again. The status text is left showing the enabling message.
        /// </summary>
        internal void RestoreFeatureClass( FeatureClass fc, IStatusDisplay status )
        {
            
            try
            {
                writer.WaitForCompletion( fc );
            }
                finally
            {

                if (jobEnable.Remove(fc))
                {
                    if (status != null)
                    {
                        status.Status = string.Format(
                            Resources.JobEnablingFeatureClass,
                            fc.Name);
                    }
                    fc.JobEnable();
                }
            }
        }

        /// <summary>
        /// Waits for all pending inserts across every class.
        /// </summary>
        internal void WaitForCompletion()
        {
            writer.WaitForCompletion();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The writer is disposed before jobs are enabled on the classes still in the set, skipping
        /// any that are already enabled.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if (disposing)
            {
                writer.Dispose();
            }

            // restore job-enable on feature classes in case we havnt restored them yet (can happen on error)
            if (disposing)
            {
                foreach (FeatureClass fc in jobEnable)
                {
                    if (!fc.IsJobEnabled)
                    {
                        fc.JobEnable();
                    }
                }
            }
        }

        #endregion
    }
}
