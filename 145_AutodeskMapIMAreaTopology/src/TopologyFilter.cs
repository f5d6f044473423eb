/*
 * Decides which centroid and line features of an area topology pass the topology's SQL filter
 * expressions, answering either for a single FID or for a collection of FIDs. Each method reads
 * the current filter expression from the topology on every call. A null, empty or whitespace-only
 * expression counts as no filter; otherwise the method runs a query on the shared connection that
 * ANDs the raw SQL filter with an FID condition. The single-FID checks only ask whether any row
 * comes back, while the collection filters gather the FIDs the database returns. Nothing is cached
 * between calls, and Dispose releases nothing, so the caller keeps ownership of the connection.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.AreaTopology
{
    using Autodesk.Map.IM.Collections.Generic;
    public class TopologyFilter : ITopologyFilter
    {
        /// <summary>
        /// Supplies the centroid and line filter expressions and the feature classes they apply to;
        /// it is read afresh on every call, so a changed expression takes effect immediately.
        /// </summary>
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology;
        private readonly Connection connection;

        public TopologyFilter(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, Connection connection)
        {
            this.topology = topology;
            this.connection = connection;
        }

        #region ITopologyFilter Members

        public bool MatchesCentroidFilter(long fidCentroid)
        {
            string filterExp = topology.CentroidFilterExpression;

            // Trimming first makes an expression of only spaces count as empty, and an empty
            // expression lets every centroid FID pass without touching the database.
            if (!String.IsNullOrEmpty(filterExp))
            {
                filterExp = filterExp.Trim();
            }

            if (String.IsNullOrEmpty(filterExp))
            {
                return true;
            }

            // The alias "f" qualifies the FID field. The filter expression is inserted verbatim
            // into a query over this single table, so any column it names must resolve against
            // that table.
            QTable qClass = new QTable(topology.CentroidClass, "f");
            QField qFid = new QField(qClass, "FID");

            // DO NOT USE Join() !!! It will be EXTREMELY slow!
            foreach (Record r in new Query()
                .Select(Expression.Constant(1))
                .From(qClass)
                .Where(Condition.FromSql(filterExp) & qFid == fidCentroid)
                .Execute(connection))
            {
                // Any returned row means a centroid with this FID exists and satisfies the filter;
                // the selected constant itself is never read.
                return true;
            }

            // No row means either the feature fails the filter or no centroid with this FID exists
            // in the class.
            return false;
        }

        public bool MatchesLineFilter(long fidLine)
        {
            string filterExp = topology.LineFilterExpression;

            if (!String.IsNullOrEmpty(filterExp))
            {
                filterExp = filterExp.Trim();
            }

            // Same empty-expression rule as for centroids: every line FID passes.
            if (String.IsNullOrEmpty(filterExp))
            {
                return true;
            }

            QTable qClass = new QTable(topology.LineClass, "f");
            QField qFid = new QField(qClass, "FID");

            // DO NOT USE Join() !!! It will be EXTREMELY slow!
            foreach (Record r in new Query()
                .Select(Expression.Constant(1))
                .From(qClass)
                .Where(Condition.FromSql(filterExp) & qFid == fidLine)
                .Execute(connection))
            {
                return true;
            }

            return false;
        }

        public HashSet<long> FilterFidCentroids(ICollection<long> fidCentroids)
        {
            HashSet<long> fids;
            string filterExp = topology.CentroidFilterExpression;

            if (!String.IsNullOrEmpty(filterExp))
            {
                filterExp = filterExp.Trim();
            }

            if (String.IsNullOrEmpty(filterExp))
            {
                // With no filter the input is copied into a set, so duplicate FIDs collapse; for
                // example {5, 7, 7} returns {5, 7}, whether or not those features exist.
                fids = HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, fidCentroids);
                return fids;
            }

            QTable qClass = new QTable(topology.CentroidClass, "f");
            QField qFid = new QField(qClass, "FID");
            fids = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

            // Split(connection) turns the single IN list into one or more conditions, each run as
            // its own query. The FIDs found by all of them are merged into one set, so a FID
            // passed twice appears once.
            foreach (Condition c in qFid.In(fidCentroids).Split(connection))
            {
                // DO NOT USE Join() !!! It will be EXTREMELY slow!
                foreach (Record r in new Query()
                    .Select(qFid)
                    .From(qClass).Where(Condition.FromSql(filterExp) & c)
                    .Execute(connection))
                {
                    // Column 0 is the selected FID. Only FIDs that exist in the centroid class and
                    // match the filter are added, so the result is a subset of the input.
                    fids.Add((long)r.GetInt64(0));
                }
            }

            return fids;
        }

        public HashSet<long> FilterFidLines(ICollection<long> fidLines)
        {
            HashSet<long> fids;
            string filterExp = topology.LineFilterExpression;

            if (!String.IsNullOrEmpty(filterExp))
            {
                filterExp = filterExp.Trim();
            }

            if (String.IsNullOrEmpty(filterExp))
            {
                fids = HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, fidLines);
                return fids;
            }

            QTable qClass = new QTable(topology.LineClass, "f");
            QField qFid = new QField(qClass, "FID");
            fids = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

            // Same chunked query as for centroids, run against the line class with the line filter
            // expression.
            foreach (Condition c in qFid.In(fidLines).Split(connection))
            {
                // DO NOT USE Join() !!! It will be EXTREMELY slow!
                foreach (Record r in new Query()
                    .Select(qFid)
                    .From(qClass).Where(Condition.FromSql(filterExp) & c)
                    .Execute(connection))
                {
                    fids.Add((long)r.GetInt64(0));
                }
            }

            return fids;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose(bool) does nothing here; the topology and connection passed to the constructor
        /// are left untouched.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
