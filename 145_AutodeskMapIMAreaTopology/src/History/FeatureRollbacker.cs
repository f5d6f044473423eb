/*
 * Undoes one recorded job change to a line or centroid feature of an area topology by applying the
 * inverse edit through a topology transaction. RollbackAreaTopolgoyFeature builds a transaction
 * whose reader and writer use the shared connection. It chooses the inverse operation from the
 * change kind and always hands the transaction to SaveAndDispose, which saves it and releases its
 * reader, fid getter and writer. HistoricalLine and HistoricalCentroid carry the feature id, the
 * job operation and the geometry before and after the change.
 */
using System;
using Autodesk.Map.IM.AreaTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.AreaTopology.OnlineMode;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.History
{
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;

    public class FeatureRollbacker
    {
        /// <summary>
        /// Connection used both for reading the topology and for writing the rollback; this class
        /// never disposes it.
        /// </summary>
        private TBConnection _connection;

        public FeatureRollbacker(TBConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// The inverse is chosen per operation. An inserted line is removed using its new geometry,
        /// an updated line is changed from its new geometry back to its old one, and a deleted line
        /// is added again with its old geometry. Any other operation leaves the transaction empty,
        /// but it is still saved.
        /// </summary>
        public void RollbackAreaTopolgoyFeature(IHistoricalObject histObject, AreaTopology topology)
        {
            TopologyTransaction trn = null;
            try
            {
                trn = CreateTopologyTransaction(topology);

                // Any type other than Line is cast to HistoricalCentroid, so the object must be
                // one of these two classes or the cast throws.
                if (histObject.Type == HistoricalObjectType.Line)
                {
                    HistoricalLine histLine = (HistoricalLine)histObject;

                    switch (histLine.JobOperation)
                    {
                        case Autodesk.Map.IM.Data.Jobs3.JobOperation.Inserted:
                            trn.RemoveLine(histLine.Fid, histLine.NewGeometry);
                            break;
                        case Autodesk.Map.IM.Data.Jobs3.JobOperation.Updated:
                            trn.ModifyLine(histLine.Fid, histLine.NewGeometry, histLine.OldGeometry);
                            break;
                        case Autodesk.Map.IM.Data.Jobs3.JobOperation.Deleted:
                            trn.AddLine(histLine.Fid, histLine.OldGeometry);
                            break;
                    }
                }
                else
                {
                    HistoricalCentroid histCentroid = (HistoricalCentroid)histObject;

                    switch (histCentroid.JobOperation)
                    {
                        case Autodesk.Map.IM.Data.Jobs3.JobOperation.Inserted:
                            trn.RemoveCentroid(histCentroid.Fid);
                            break;
                        case Autodesk.Map.IM.Data.Jobs3.JobOperation.Updated:
                            // Only the old position is needed to move an updated centroid back.
                            trn.ModifyCentroid(histCentroid.Fid, histCentroid.OldGeometry);
                            break;
                        case Autodesk.Map.IM.Data.Jobs3.JobOperation.Deleted:
                            trn.AddCentorid(histCentroid.Fid, histCentroid.OldGeometry ); 
                            break;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including when the edit above throws, so the transaction is
                // saved and its resources released. A null trn means creation itself failed and
                // there is nothing to clean up.
                if (trn != null)
                {
                    SaveAndDispose(trn);
                }
            }
        }

        /// <summary>
        /// The tolerance is twice the topology's spatial tolerance and uses its arc linearization
        /// setting. The new transaction shares the reader, the tolerance and the writer.
        /// </summary>
        private TopologyTransaction CreateTopologyTransaction(AreaTopology topology)
        {
            IDbReader dbReader = new DbReader(topology, _connection);
            Tolerance tolerance = Tolerance.Create(topology.SpatialTolerance * 2, topology.ArcLinearize);
            FidGetter fidGetter = FidGetter.Create(_connection);
            IDbWriter dbWriter = new SimpleDbWriter(_connection, topology, tolerance, fidGetter);
            // A rollback touches a single feature, and the fid getter reserves ids one at a time.
            dbWriter.FidGetter.AutoReserveAmount = 1;
            return new TopologyTransaction(dbReader, tolerance, dbWriter);
        }

        /// <summary>
        /// A failed save sets swallow and rethrows. The finally block still disposes the reader and
        /// the fid getter, then waits for the writer. If waiting also fails after a failed save,
        /// that second error is dropped so the save error surfaces; if the save succeeded, a wait
        /// error is rethrown. The writer is disposed in every case.
        /// </summary>
        private static void SaveAndDispose(TopologyTransaction transaction)
        {
            bool swallow = false;
            try
            {
                transaction.SaveToDb();
            }
            catch ( System.Exception )
            {
                swallow = true;
                throw;
            }
            finally
            {
                transaction.DbReader.Dispose();
                transaction.FidGetter.Dispose();
                try
                {
                    transaction.Writer.WaitForCompletion();
                }
                catch( System.Exception )
                {
                    if (!swallow)
                    {
                        throw;
                    }
                }
                finally
                {
                    transaction.Writer.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Snapshot of one centroid change, in which a missing position is Point2D.Undefined.
    /// </summary>
    internal class HistoricalCentroid : IHistoricalObject
    {
        private long _fid;
        private Autodesk.Map.IM.Data.Jobs3.JobOperation _jobOperation;
        private Point2D _oldGeometry;
        private Point2D _newGeometry;

        internal HistoricalCentroid(long fid, Autodesk.Map.IM.Data.Jobs3.JobOperation jobOperation,
            Point2D oldGeometry, Point2D newGeometry)
        {
            _fid = fid;
            _jobOperation = jobOperation;
            _oldGeometry = oldGeometry;
            _newGeometry = newGeometry;
        }

        internal Point2D OldGeometry
        {
            get { return _oldGeometry; }
        }

        internal Point2D NewGeometry
        {
            get { return _newGeometry; }
        }

        #region IHistoricalObject Members

        public long Fid
        {
            get { return _fid; }
        }

        public HistoricalObjectType Type
        {
            get { return HistoricalObjectType.Centroid; }
        }

        public Autodesk.Map.IM.Data.Jobs3.JobOperation JobOperation
        {
            get { return _jobOperation; }
        }

        #endregion
    }

    /// <summary>
    /// Snapshot of one line change, in which a missing geometry is null.
    /// </summary>
    internal class HistoricalLine : IHistoricalObject
    {
        private long _fid;
        private Autodesk.Map.IM.Data.Jobs3.JobOperation _jobOperation;
        private Line2D _oldGeometry;
        private Line2D _newGeometry;

        internal HistoricalLine(long fid, Autodesk.Map.IM.Data.Jobs3.JobOperation jobOperation,
            Line2D oldGeometry, Line2D newGeometry)
        {
            _fid = fid;
            _jobOperation = jobOperation;
            _oldGeometry = oldGeometry;
            _newGeometry = newGeometry;
        }

        internal Line2D OldGeometry
        {
            get { return _oldGeometry; }
        }

        internal Line2D NewGeometry
        {
            get { return _newGeometry; }
        }

        #region IHistoricalObject Members

        public long Fid
        {
            get { return _fid; }
        }

        public HistoricalObjectType Type
        {
            get { return HistoricalObjectType.Line; }
        }

        public Autodesk.Map.IM.Data.Jobs3.JobOperation JobOperation
        {
            get { return _jobOperation; }
        }

        #endregion
    }
}
