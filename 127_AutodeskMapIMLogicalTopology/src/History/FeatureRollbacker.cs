/*
 * Reverts the logical-topology side of one historical feature change through a TopologyTransaction
 * built on the given TBConnection. For an inserted feature, all of its links are removed; deleted
 * and updated features are left as they are, but the transaction is still saved.
 * CreateTopologyTransaction wires a DbReader, a FidGetter and a SimpleDbWriter into the
 * transaction. SaveAndDispose then saves it and disposes those parts.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Writer;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;

namespace Autodesk.Map.IM.LogicalTopology.History
{
    public class FeatureRollbacker
    {
        private TBConnection connection;
        public FeatureRollbacker(TBConnection connection)
        {
            this.connection = connection;
        }


        public void RollbackLogicalTopolgoyFeature(HistoricalFeature histFeature, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
        {
            // A new transaction is built for every call and is disposed at the end, so it is never
            // reused.
            TopologyTransaction transaction = this.CreateTopologyTransaction(topology);
            
            switch (histFeature.JobOperation)
            {
                case JobOperation.Inserted:
                    // release
                    transaction.RemoveAllLinks(histFeature.Fid, false);
                    
                    break;
                case JobOperation.Deleted:
                    break;
                case JobOperation.Updated:
                    break;
            }

            // Runs for every operation, including those that made no change to the transaction.
            SaveAndDispose(transaction);
        }

        private TopologyTransaction CreateTopologyTransaction(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
        {
            IDbReader reader = new DbReader(topology, connection, null);
            FidGetter fidGetter = FidGetter.Create(connection);
            // FIDs are reserved from the connection one at a time.
            fidGetter.AutoReserveAmount = 1;
            IDbWriter writer = new SimpleDbWriter(connection, fidGetter, topology);
            // The snap tolerance for the transaction comes from the topology's DefaultPointSnap.
            return new TopologyTransaction(reader, writer, fidGetter, Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(topology.DefaultPointSnap), topology);
        }

        private static void SaveAndDispose(TopologyTransaction transaction)
        {
            // Records whether SaveToDb threw, so that a later failure in WaitForCompletion does
            // not hide the original exception.
            bool transactionFailed = false;
            try
            {
                transaction.SaveToDb();
            }
            catch (System.Exception)
            {
                transactionFailed = true;
                throw;
            }
            finally
            {
                // Reader and FID getter are disposed before the writer is waited on.
                transaction.DbReader.Dispose();
                transaction.FidGetter.Dispose();
                try
                {
                    // An error here is rethrown only if the save itself succeeded; the writer is
                    // disposed in either case.
                    transaction.Writer.WaitForCompletion();
                }
                catch (System.Exception)
                {
                    if (!transactionFailed)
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
}
