/*
 * Loads every line or centroid feature of an area topology into an in-memory database. The table
 * is read on a background thread and the geometry converted on the calling thread. Each Read
 * method packs the feature class and its filter into a MassReaderInfo, starts BackgroundRead as
 * the producer, and consumes FeatureInfo items one by one. The progress delegate is called before
 * each geometry is converted and added with its fid. Features with missing or unusable geometry
 * are still added, with an undefined point or a null line.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Threading;
using Autodesk.Map.IM.Graphic.Exceptions;
using static Autodesk.Map.IM.Data.Provider.CommandRewriter;
using Autodesk.Map.IM.Data.Doc.Topologies;
using ILink = Autodesk.Map.IM.AreaTopology.Data.ILink;

namespace Autodesk.Map.IM.AreaTopology.Initialization {
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;

    internal class MassReader
    {
        /// <summary>
        /// Topology whose classes and filter expressions are read. memoryDb receives every fid that
        /// is read.
        /// </summary>
        AreaTopology topo;
        InMemoryDb memoryDb;

        public MassReader(AreaTopology topo, InMemoryDb memoryDb )
        {
            this.topo = topo;
            this.memoryDb = memoryDb;
        }
  
     
        /// <summary>
        /// Carries the class and filter to BackgroundRead, which receives it as an untyped object.
        /// </summary>
        private class MassReaderInfo
        {
            public readonly FeatureClass Fc;            
            public string filterCondition;
            public MassReaderInfo(FeatureClass fc, string filterCondition )
            { 
                this.Fc = fc;
                this.filterCondition = filterCondition;
            }
        }

        /// <summary>
        /// One row as produced: the primary key and the raw geometry values, which are decoded on
        /// the consumer side.
        /// </summary>
        private class FeatureInfo
        {
            public long Fid;
            public DatabaseValues DbValues;
           
            public FeatureInfo(long fid, DatabaseValues dbValues)
            {
                Fid = fid;
                DbValues = dbValues;
               
            }
        }

        internal void ReadCentroidFeatureClass( Maintainance.ProgressDelegate progress )
        {
            FeatureClass fc = topo.CentroidClass;
            var readerInfo = new MassReaderInfo(fc, topo.CentroidFilterExpression);            
            // Disposing the producer-consumer and the consumer callback ends the exchange when the
            // loop stops, whether it drains the rows or the progress delegate cancels.
            using (var prodcons = new ProducerConsumer<FeatureInfo>())
            {
                prodcons.RunProducerInBackgroundThread(BackgroundRead, readerInfo);
               
                    
                using (ConsumerCallback<FeatureInfo> callback = prodcons.CreateConsumerCallback())
                {   
                    FeatureInfo item;
                    int count = 0;
                    while ( callback.Consume(out item))
                    {
                        // The count is incremented before the call, so the first item reports 1. A
                        // false return stops the load, and no remaining rows are added.
                        if (!progress(++count))
                        {
                            return; 
                        }

                        Point2D geometry;
                        // A null geometry value or a geometry that is not a point is stored as
                        // Point2D.Undefined, so the centroid is still known by its fid.
                        if (item.DbValues == null)
                        {
                            geometry = Point2D.Undefined;
                        }
                        else
                        {   
                            Graphic.Geometry graphicGeometry = item.DbValues.BuildGeometry ();
                            Point point = graphicGeometry as Point;
                            if (point == null)
                            {
                                geometry = Point2D.Undefined;
                            }
                            else
                            {                               
                                geometry = point.ToPoint2D();
                            }
                        }                     
                           
                            memoryDb.AddCentroid(item.Fid, geometry);
                        
                    }
                }
            }
        }


        internal void ReadLineFeatureClass( Maintainance.ProgressDelegate progress )
        {
            FeatureClass fc = topo.LineClass;
            var readerInfo = new MassReaderInfo(fc, topo.LineFilterExpression);            
            using (var prodcons = new ProducerConsumer<FeatureInfo>())
            {
                prodcons.RunProducerInBackgroundThread(BackgroundRead, readerInfo);
               
                using (ConsumerCallback<FeatureInfo> callback = prodcons.CreateConsumerCallback())
                {
                    FeatureInfo item;
                    int count = 0 ;
                    while (callback.Consume(out item))
                    {   
                        if (!progress(++count))
                        {
                            return ;
                        }

                        PackedLine2D geometry;
                        // Missing geometry, a non-LineString geometry, a line with zero points and
                        // a line that throws InvalidGeometryException on conversion all become a
                        // null packed line.
                        if (item.DbValues == null)
                        {
                            geometry = null;
                        }
                        else
                        {   
                            Graphic.Geometry graphicGeometry = item.DbValues.BuildGeometry();
                            LineString ls = graphicGeometry as LineString;
                            if (ls == null)
                            {
                                geometry = null;
                            }
                            else
                            {
                                try
                                {
                                    Line2D line2D = ls.ToLine2D();
                                    if (line2D.Count == 0)
                                    {
                                        geometry = null;
                                    }
                                    else
                                    {
                                        // Only non-empty lines are packed, using the converted
                                        // Line2D.
                                        geometry = new PackedLine2D(line2D);
                                    }
                                }
                                catch (Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException)
                                {
                                    geometry = null;
                                }
                            }

                        }                        
                           
                        memoryDb.AddLine(item.Fid, geometry);
                     
                        
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the producer thread. It selects only the primary key as long and the geometry as
        /// DatabaseValues, applies the filter, and hands each row to the callback.
        /// </summary>
        private void BackgroundRead( ProducerCallback<FeatureInfo> callback, object readerInfoObj )
        {
            MassReaderInfo readerInfo = (MassReaderInfo)readerInfoObj;
            ITable table = readerInfo.Fc.Connection.GetSchemaInfo().GetTable(readerInfo.Fc.Name);            
            string linetFilterExpr = readerInfo.filterCondition;
            

               // A null or empty filter is passed on unchanged; any other filter has surrounding
               // whitespace trimmed.
               if (!string.IsNullOrEmpty(linetFilterExpr))
                {
                        linetFilterExpr = linetFilterExpr.Trim();
                }

            foreach (object[] row in table.Select(new KeyValuePair<IAttribute, Type>[]
                {
                    new KeyValuePair<IAttribute, Type>(
                        table.GetAttribute(readerInfo.Fc.Attributes.PrimaryKey.Name),
                        typeof(long)),
                    new KeyValuePair<IAttribute, Type>(
                        table.GetAttribute(readerInfo.Fc.Attributes.Geometry.Name),
                        typeof(DatabaseValues))
                }, linetFilterExpr, null, OptimizationLevel.Safe))
            {
                long fid = (long)row[0];
                DatabaseValues dbValues = (DatabaseValues)row[1];                
                callback.Produced(new FeatureInfo(fid, dbValues));
            }
        }
    }
}
