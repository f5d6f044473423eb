using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.AreaTopology.History;
using Autodesk.Map.IM.AreaTopology.OnlineMode;
using Autodesk.Map.IM.AreaTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology.ConflictResolution
{
    /// <summary>
    /// Rebuilds the area topology from a job's history of line and centroid edits after its state
    /// change, writing through the job's own connection.
    /// </summary>
    public class AfterStateChangeTasks
    {
        #region Fields

        private Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology _topology;
        private Job _job;
        private Connection _jobConnection;
        private TBConnection _connection;

        #endregion

        #region Constructor

        public AfterStateChangeTasks(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, Job job,
            Connection jobConnection, TBConnection connection)
        {
            _topology = topology;
            _job = job;
            _jobConnection = jobConnection;
            _connection = connection;
        }

        #endregion

        #region Public Methods

        public void UpdateTopology()
        {
            HistoryReader historyReader = new HistoryReader();
            List<IHistoricalObject> historyObjects =
                historyReader.GetHistory(_topology, _job, _jobConnection);
           
            // With no history there is nothing to rebuild and the modifiable flag is never
            // touched.
            if (historyObjects.Count > 0)
            {
                try
                {
                    // Support classes must be modifiable in all states while the topology is
                    // rewritten; the finally block always clears the flag again, even on failure.
                    SetModifiableFlag(_topology, true);

                    // The rebuild writes into the currently selected job, so it must be this job.
                    Exception.Assure.Equals(_job.ID, _connection.Jobs.Selected.ID);

                    using (ITopologyFilter filter = new TopologyFilter(_topology, _connection))
                    {
                        ReinitializeTopology(historyObjects, filter);
                    }
                }
                finally
                {
                    SetModifiableFlag(_topology, false);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a transaction whose reader and writer both use the job connection, with twice the
        /// topology's spatial tolerance, e.g. 0.01 becomes 0.02.
        /// </summary>
        private OnlineMode.TopologyTransaction CreateTopologyTransaction()
        {
            IDbReader reader = new DbReader(_topology, _connection);

            //double the spatial tolerance
            Tolerance doubleSpatialToleranceAT =
                Tolerance.Create(_topology.SpatialTolerance * 2, _topology.ArcLinearize);

            //We use a FidGetter that belongs to the _connection because we write back to the same
            //connection to work on a job
            FidGetter fidGetter = FidGetter.Create(_connection);

            //There is no need to save with transactions here, because we always work on an owned connection
            //that belongs to a job. And db2 don't support nested transactions
            IDbWriter writer = new SimpleDbWriter(_connection, _topology,
                    doubleSpatialToleranceAT, fidGetter);

            //We don't need any master state rows in here, only FIDs for centroids to be 
            //inserted and in the future maybe other objects, too.
            writer.FidGetter.AutoReserveAmount = 1;

            return new OnlineMode.TopologyTransaction(reader, doubleSpatialToleranceAT, writer);
        }

        /// <summary>
        /// Saves the transaction, then releases reader, FID getter and writer in that order
        /// whatever happens.
        /// </summary>
        private static void SaveAndDispose(OnlineMode.TopologyTransaction transaction)
        {
            bool exceptionCaught = false;

            try
            {
                transaction.SaveToDb();
            }
            catch (System.Exception)
            {
                exceptionCaught = true;
                throw;
            }
            finally
            {
                transaction.DbReader.Dispose();

                transaction.FidGetter.Dispose();

                try
                {
                    // Waiting for the writer may fail too; that failure is raised only when saving
                    // succeeded, so the first exception is the one that reaches the caller.
                    transaction.Writer.WaitForCompletion();
                }
                catch (System.Exception)
                {
                    if (exceptionCaught == false)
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

        /// <summary>
        /// Sets or clears the modifiable-in-all-states flag on every support feature class through
        /// a database procedure call.
        /// </summary>
        private void SetModifiableFlag(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, bool activate)
        {
            string format;
            if (activate)
            {
                format = "begin job3.SETMODIFIABLEINALLSTATES('{0}'); end;";
            }
            else
            {
                format = "begin job3.UNSETMODIFIABLEINALLSTATES('{0}'); end;";
            }

            //set is_modifiable_in_all_states
            foreach (FeatureClass featureClass in topology.SupportFeatureClasses)
            {
                string cmdText = string.Format(CultureInfo.InvariantCulture, format,
                    (featureClass.Name ?? string.Empty).Replace("'", "''"));
                Command command = new Command(cmdText, _connection);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// First collects the FIDs of inserted or modified objects, lets the filter narrow them,
        /// then replays every history entry against the topology.
        /// </summary>
        private void ReinitializeTopology(List<IHistoricalObject> historyObjects, ITopologyFilter filter)
        {
            //The topology might not be dirty and this must have no effect then.
            TopologyTransaction topology = null;
            try
            {
                topology = CreateTopologyTransaction();

                // Sets hold each FID once, however many history entries refer to it.
                Autodesk.Map.IM.Collections.Generic.HashSet<long> fidLinesToAdd = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                Autodesk.Map.IM.Collections.Generic.HashSet<long> fidCentroidsToAdd = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

                //the baseline is changed and on topology level we can forget all 
                //added lines.
                foreach (IHistoricalObject historyObject in historyObjects)
                {
                    if (historyObject.JobOperation == JobOperation.Deleted)
                    {
                        // on successfull job "delete", an object can be removed
                        // from all supporting feature classes. There is no entry in topology
                        // to onsert it, so we cannot do anything here.
                        // To avoid that row is inserted again on a check-out, you need more
                        // logic to distinguish if a change is made in own job - either
                        // in an "already know" by topology perspective, or on an "unknown"
                        continue;
                    }

                    if (historyObject.Type == HistoricalObjectType.Line)
                    {
                        fidLinesToAdd.Put(historyObject.Fid);
                    }
                    else
                    {
                        fidCentroidsToAdd.Put(historyObject.Fid);
                    }
                }

                // Only FIDs kept by the filter are added or modified below; a modified FID the
                // filter drops is removed from the topology instead.
                fidLinesToAdd = filter.FilterFidLines(fidLinesToAdd);
                fidCentroidsToAdd = filter.FilterFidCentroids(fidCentroidsToAdd);

                foreach (IHistoricalObject historyObject in historyObjects)
                {
                    if (historyObject.Type == HistoricalObjectType.Line)
                    {
                        HistoricalLine historicalLine = (HistoricalLine) historyObject;

                        switch (historicalLine.JobOperation)
                        {
                            case JobOperation.Inserted:
                                if (fidLinesToAdd.Contains(historicalLine.Fid))
                                {
                                    topology.AddLine(historicalLine.Fid, historicalLine.NewGeometry);
                                }
                                break;
                                //On job delete (job3.DELETE) the job_operation is set back  
                                //to "JobOperation.None", so there should not occur any JobOperation.Deleted here.
                                //See also comment above.
                            case JobOperation.Updated:
                                if (fidLinesToAdd.Contains(historicalLine.Fid))
                                {
                                    topology.ModifyLine(historicalLine.Fid,
                                        historicalLine.OldGeometry, historicalLine.NewGeometry);
                                }
                                else
                                {
                                    topology.RemoveLine(historicalLine.Fid,
                                        historicalLine.OldGeometry);
                                }
                                break;
                            // Deletes are replayed even though they were skipped when collecting
                            // FIDs, so the object leaves the topology.
                            case JobOperation.Deleted:
                                topology.RemoveLine(historicalLine.Fid,
                                    historicalLine.OldGeometry);
                                break;
                        }
                    }
                    else //historicaObject.Type == HistoricalObjectType.Centroid
                    {
                        HistoricalCentroid historicalCentroid = (HistoricalCentroid) historyObject;

                        switch (historicalCentroid.JobOperation)
                        {
                            case JobOperation.Inserted:
                                if (fidCentroidsToAdd.Contains(historicalCentroid.Fid))
                                {
                                    // Inserts that the filter dropped are skipped rather than
                                    // removed, since they were never part of the topology.
                                    topology.AddCentorid(historicalCentroid.Fid, historicalCentroid.NewGeometry);
                                }
                                break;
                                //On job delete (job3.DELETE) the job_operation is set back  
                                //to "JobOperation.None", so there should not occur any JobOperation.Deleted here.
                                //See also comment above.
                            case JobOperation.Updated:
                                if (fidCentroidsToAdd.Contains(historicalCentroid.Fid))
                                {
                                    topology.ModifyCentroid(historicalCentroid.Fid,
                                        historicalCentroid.NewGeometry);
                                }
                                else
                                {
                                    topology.RemoveCentroid(historicalCentroid.Fid);
                                }
                                break;
                            case JobOperation.Deleted:
                                topology.RemoveCentroid(historicalCentroid.Fid);
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (topology != null)
                {
                    // Saves even when replay threw, so the changes made so far are written before
                    // the exception propagates.
                    SaveAndDispose(topology);
                }
            }
        }

        #endregion
    }
}
