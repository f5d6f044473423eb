/*
 * Works out which jobs an area topology must initialize and in what order, then replays one job's
 * history into the topology. FindJobsToInit reads the modifications of the defining feature
 * classes that sit in pending or open job states. It checks that each job reports one state,
 * builds a dependency graph over the pending jobs and sorts it topologically.
 * FindPendingAndLiveStates checks the job-state layout that this relies on. InitializeJob makes
 * sure the job's topics cover the support classes, then feeds each centroid and line change to an
 * optional InMemoryDb and a TopologyTransaction before saving it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.History;


using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;

using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
using Comp = Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.OnlineMode;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.AreaTopology.Initialization
{
	internal class JobAnalyzer
	{
		private Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology;

		private DirectDbOperations direct;


		internal JobAnalyzer(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, DirectDbOperations direct)
		{
			this.topology = topology;
			this.direct = direct;
		}

		/// <summary>
		/// Returns pending jobs in dependency order and open jobs, using the topology and
		/// DirectDbOperations given to the constructor. Throws if a job shows two states or if
		/// pending jobs depend on each other in a cycle.
		/// </summary>
		internal void FindJobsToInit(out IList<long> pendingJobs, out IList<long> openJobs)
		{

			ICollection<long> pendingStates;
			ICollection<long> openStates;

			FindPendingAndLiveStates(out pendingStates, out openStates);

			List<long> states = new List<long>();
			states.AddRange(pendingStates);
			states.AddRange(openStates);

			// Every modification of one job must carry the same job state. The first state seen is
			// stored and any later mismatch throws JobInconsistentException.
			HashMap<long, long> jobToState = new HashMap<long, long>(Comp.EqualityComparers.Int64EqualityComparer.Instance);

			// Maps each version a modification created to the job that created it, so a later
			// modification's OldVersion can be traced back to the job that wrote it.
			HashMap<long, long> versToJob = new HashMap<long, long>(Comp.EqualityComparers.Int64EqualityComparer.Instance);



			List<DirectDbOperations.Modification> allModifications = new List<DirectDbOperations.Modification>();

			foreach (FeatureClass fc in topology.DefiningFeatureClasses)
			{
				IList<DirectDbOperations.Modification> modificationsInFc = direct.ReadModifications(fc.Name, states);

				foreach (DirectDbOperations.Modification trans in modificationsInFc)
				{
					long state;
					if (jobToState.TryGetValue(trans.Job, out state))
					{

						if (state != trans.JobState)
						{
							throw new JobInconsistentException(trans.Job);
						}
					}
					else
					{
						jobToState.Add(trans.Job, trans.JobState);
					}

					versToJob.Add(trans.NewVersion, trans.Job);
					allModifications.Add(trans);
				}
			}

			openJobs = new List<long>();
			Graph<long> graph = new Graph<long>();
			List<ITopologyItem> items = new List<ITopologyItem>();
			HashMap<long, Node<long>> jobToNode = new HashMap<long, Node<long>>(Comp.EqualityComparers.Int64EqualityComparer.Instance);

			// Only jobs in a pending state become graph nodes and take part in ordering. Jobs in
			// the open state go straight to openJobs.
			foreach (KeyValuePair<long, long> e in jobToState)
			{
				if (pendingStates.Contains(e.Value))
				{
					Node<long> node = graph.AddNode(e.Key);
					items.Add(node);
					jobToNode.Add(node.Payload, node);
				}
				else
				{
					openJobs.Add(e.Key);
				}
			}

			foreach (DirectDbOperations.Modification trans in allModifications)
			{
				Node<long> fromNode;
				long toVers;
				Node<long> toNode;

				// An edge is added only when both the modifying job and the job that wrote the old
				// version are pending. Example: job 7 writes version 100 and job 9 changes that
				// row, so its OldVersion is 100. This gives edge 7→9, and 7 is sorted before 9.
				if (jobToNode.TryGetValue(trans.Job, out fromNode) && versToJob.TryGetValue(trans.OldVersion, out toVers) && jobToNode.TryGetValue(toVers, out toNode))
				{
					graph.AddEdge(toNode, fromNode);
				}
			}

			pendingJobs = new List<long>();
			// With no pending jobs the sort is skipped and pendingJobs stays empty.
			if (items.Count > 0)
			{
				TopologicalSort sort = new TopologicalSort();
				TracingResult result;
				// A failed trace is taken to mean the pending jobs depend on each other in a
				// cycle.
				if (!sort.Trace(items, null, Direction.Forward, false, out result))
				{
					throw new MutualDependingJobsException();
				}
				foreach (Node<long> node in Graph<long>.GetNodesFor(result))
				{
					pendingJobs.Add(node.Payload);
				}
			}
		}

		private void FindPendingAndLiveStates(out ICollection<long> pendingStates, out ICollection<long> openStates)
		{

			Autodesk.Map.IM.Data.Jobs3.JobStates states = topology.Connection.JobStates;

			// The ids and states are kept as parallel arrays so that the sort below reorders both
			// by state id together.
			long[] ids = new long[states.Count];

			Autodesk.Map.IM.Data.Jobs3.JobState[] state = new Autodesk.Map.IM.Data.Jobs3.JobState[states.Count];

			int i = 0;

			foreach (Autodesk.Map.IM.Data.Jobs3.JobState st in states)
			{
				ids[i] = st.ID;
				state[i++] = st;
			}

			System.Array.Sort<long, Autodesk.Map.IM.Data.Jobs3.JobState>(ids, state, Comp.Comparers.Int64Comparer.Instance);

			pendingStates = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Comp.EqualityComparers.Int64EqualityComparer.Instance);
			openStates = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Comp.EqualityComparers.Int64EqualityComparer.Instance);



			// The expected layout, by ascending id, is: state 1 with neither flag, then a run of
			// pending states with neither flag, then at most one open state with UseJobId, then at
			// most one delete state. Example: ids 1, 2, 3 plain, 4 UseJobId, 5 DeleteState give
			// pending {2,3} and open {4}. State 1 goes in neither set.
			if (state.Length == 0 || ids[0] != 1L || state[0].UseJobId || state[0].DeleteState)
			{
				throw new JobStatesNotSupportedException();
			}

			// Starts at index 1 so that state 1 is skipped.
			for (i = 1; i < state.Length && !state[i].UseJobId && !state[i].DeleteState; i++)
			{
				pendingStates.Add(ids[i]);
			}


			if (i < state.Length && state[i].UseJobId && !state[i].DeleteState)
			{
				openStates.Add(ids[i]);
				i++;
			}


			// The delete state is accepted but recorded in neither set.
			if (i < state.Length && state[i].DeleteState)
			{
				i++;
			}


			// Any state left over breaks the layout, for example a second open state or a plain
			// state after the open one.
			if (i < state.Length)
			{
				throw new JobStatesNotSupportedException();
			}
		}

		internal void InitializeJob(long jobId, Autodesk.Map.IM.AreaTopology.OnlineMode.IDbReader reader, IDbWriter writer, InMemoryDb memoryDb)
		{


			Autodesk.Map.IM.Data.Jobs3.Job job = topology.Connection.Jobs[jobId];

			// Topics are fixed before the history is read, so support feature classes are attached
			// to the job first.
			CheckFeatureClassesInJob(job);

			HistoryReader hr = new HistoryReader();

			IList<IHistoricalObject> history = hr.GetHistory(topology, job, direct.MaintenanceConnection);

			// Holds the line and centroid fids that fail the topology's filter expressions.
			Autodesk.Map.IM.Collections.Generic.HashSet<long> filteredFids = FindFilteredFids(history, jobId);

			// An empty history writes nothing, and SetJob and SaveToDb are not called.
			if (history.Count > 0)
			{

				TopologyTransaction operation = new TopologyTransaction(reader, writer.Tolerance, writer);

				writer.SetJob(jobId);

				// A JobInitializationWriter needs a reference back to the transaction that drives
				// it.
				if (writer is JobInitializationWriter)
				{
					((JobInitializationWriter)writer).SetTransaction(operation);
				}

				foreach (IHistoricalObject hio in history)
				{
					JobOperation jo = hio.JobOperation;
					// An object that fails its filter is replayed as a deletion, even if the job
					// inserted or updated it, so it drops out of the topology.
					if (jo != JobOperation.Deleted && filteredFids.Contains(hio.Fid))
					{
						jo = JobOperation.Deleted;
					}
					switch (hio.Type)
					{
						case HistoricalObjectType.Centroid:
						{
							HistoricalCentroid historicalCentroid = (HistoricalCentroid)hio;
							switch (jo)
							{
							case JobOperation.Unchanged:
								break;
							case JobOperation.Inserted:
							{
								// centroid inserted

								if (memoryDb != null)
								{

									CentroidTcen c;
									// An insert updates the geometry when a live centroid with
									// this fid already exists. Otherwise it adds the centroid,
									// which also covers one that exists but is marked deleted. The
									// Updated case below follows the same rule.
									if (memoryDb.TryGetCentroid(historicalCentroid.Fid, out c) && !c.IsCentroidDeleted)
									{
										memoryDb.UpdateCentroidGeometry(historicalCentroid.Fid, historicalCentroid.NewGeometry);

									}
									else
									{
										memoryDb.AddCentroid(historicalCentroid.Fid, historicalCentroid.NewGeometry);
									}
								}

								operation.AddCentorid(historicalCentroid.Fid, historicalCentroid.NewGeometry);
								break;
							}
							case JobOperation.Updated:
							{
								// centroid updated
								if (memoryDb != null)
								{
									CentroidTcen centroid;
									if (memoryDb.TryGetCentroid(historicalCentroid.Fid, out centroid) && !centroid.IsCentroidDeleted)
									{
										memoryDb.UpdateCentroidGeometry(historicalCentroid.Fid, historicalCentroid.NewGeometry);

									}
									else
									{
										memoryDb.AddCentroid(historicalCentroid.Fid, historicalCentroid.NewGeometry);
									}

								}
								operation.ModifyCentroid(historicalCentroid.Fid, historicalCentroid.NewGeometry);
								break;
							}
							case JobOperation.Deleted:
							{
								// centroid deleted

								if (memoryDb != null)
								{
									CentroidTcen centroiddeleted;
									// Only a centroid that is present and not already marked
									// deleted is deleted in memory. The transaction is told to
									// remove it either way.
									if (memoryDb.TryGetCentroid(historicalCentroid.Fid, out centroiddeleted) && !centroiddeleted.IsCentroidDeleted)
										memoryDb.DeleteCentroid(historicalCentroid.Fid);
								}
								operation.RemoveCentroid(historicalCentroid.Fid);
								break;
							}
							default:
								// Any job operation not listed above is rejected.
								throw new NotImplementedException();
							}
							break;
						}
						case HistoricalObjectType.Line:
						{
							HistoricalLine historicalLine = (HistoricalLine)hio;
							switch (jo)
							{
							case JobOperation.Unchanged:
								// line not affected
								break;

							case JobOperation.Inserted:
							{
								// line inserted
								if (memoryDb != null)
								{
									LineEdge lineedge;

									if (memoryDb.TryGetLine(historicalLine.Fid, out lineedge) && !lineedge.IsLineDeleted)
									{
										// The in-memory db stores lines as PackedLine2D, while the
										// transaction receives the raw geometry.
										memoryDb.UpdateLineGeometry(historicalLine.Fid, new PackedLine2D(historicalLine.NewGeometry));
									}
									else
									{
										memoryDb.AddLine(historicalLine.Fid, new PackedLine2D(historicalLine.NewGeometry));
									}
								}
								operation.AddLine(historicalLine.Fid, historicalLine.NewGeometry);
								break;
							}

							case JobOperation.Updated:

							{
								// line updated
								if (memoryDb != null)
								{
									LineEdge lineedge;
									if (memoryDb.TryGetLine(historicalLine.Fid, out lineedge) && !lineedge.IsLineDeleted)
									{
										memoryDb.UpdateLineGeometry(historicalLine.Fid, new PackedLine2D(historicalLine.NewGeometry));

									}
									else
									{
										memoryDb.AddLine(historicalLine.Fid, new PackedLine2D(historicalLine.NewGeometry));
									}

								}
								// The transaction needs both the old and the new geometry to
								// rework the topology around the changed line.
								operation.ModifyLine(historicalLine.Fid, historicalLine.OldGeometry, historicalLine.NewGeometry);
								break;
							}

							case JobOperation.Deleted:
							{

								// line deleted
								if (memoryDb != null)
								{
									LineEdge linedelete;
									if (memoryDb.TryGetLine(historicalLine.Fid, out linedelete) && !linedelete.IsLineDeleted)
										memoryDb.DeleteLine(historicalLine.Fid);
								}

								// The old geometry tells the transaction where the removed line
								// used to lie.
								operation.RemoveLine(historicalLine.Fid, historicalLine.OldGeometry);
								break;
							}
							default:
								throw new NotImplementedException();
							}
							break;
						}

						default:
							throw new NotImplementedException();
					}
				}

				// Here, it is mandatory to "flush" any remaining operations, and we must make sure no writes take
				// place afterwards. Another transaction (bound to another job) may follow.
				operation.SaveToDb();
			}
		}

		private void CheckFeatureClassesInJob(Autodesk.Map.IM.Data.Jobs3.Job job)
		{
			// Picks the first job topic that contains any defining feature class of the topology.
			Autodesk.Map.IM.Data.Jobs3.JobTopic topic = null;

			foreach (Autodesk.Map.IM.Data.Jobs3.JobTopic jt in job.JobTopics)
			{
				foreach (FeatureClass fc in topology.DefiningFeatureClasses)
				{
					if (jt.ContainsFeatureClass(fc))
					{
						topic = jt;
						break;
					}
				}

				if (topic != null)
					break;
			}

			// As a fallback, a job with no topics gets a new topic under the centroid class's
			// parent topic. Otherwise the job's first topic is used.
			if (topic == null)
			{

				if (job.JobTopics.Count == 0)
				{
					topic = new Autodesk.Map.IM.Data.Jobs3.JobTopic(topology.Connection, job, topology.CentroidClass.ParentTopic);

					job.JobTopics.Add(topic);
				}
				else
				{



					topic = job.JobTopics[0];
				}
			}

			// Each support feature class that none of the job's topics contain is added to the
			// chosen topic.
			foreach (FeatureClass fc in topology.SupportFeatureClasses)
			{
				bool found = false;

				foreach (Autodesk.Map.IM.Data.Jobs3.JobTopic jt in job.JobTopics)
				{
					if (jt.ContainsFeatureClass(fc))
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					topic.AddFeatureClass(fc);
				}
			}
		}



		/// <summary>
		/// Returns the set of fids to treat as deleted, meaning those the database reports as not
		/// matching the line or centroid filter. A null or blank filter skips that kind of object.
		/// </summary>
		private Autodesk.Map.IM.Collections.Generic.HashSet<long> FindFilteredFids(IList<IHistoricalObject> historicalObjects, long jobId)
		{
			Autodesk.Map.IM.Collections.Generic.HashSet<long> filteredFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

			string filter;

			filter = topology.LineFilterExpression;
			if (filter != null)
			{
				filter = filter.Trim();
				if (filter.Length > 0)
				{
					List<long> normFids = new List<long>();
					foreach (IHistoricalObject hio in historicalObjects)
					{
						HistoricalLine hl = hio as HistoricalLine;
						if (hl != null)
						{
							normFids.Add(hl.Fid);
						}
					}

					if (normFids.Count > 0)
					{
						// The database returns the subset of the given line fids that match the
						// filter. Every fid outside that subset is filtered out.
						Autodesk.Map.IM.Collections.Generic.HashSet<long> fidsMatchingFilter = direct.FilterLineFids(topology, jobId, normFids);
						foreach (long fidToTest in normFids)
						{
							if (!fidsMatchingFilter.Contains(fidToTest))
							{
								filteredFids.Put(fidToTest);
							}
						}
					}
				}
			}

			filter = topology.CentroidFilterExpression;
			if (filter != null)
			{
				filter = filter.Trim();
				if (filter.Length > 0)
				{
					List<long> centroidFids = new List<long>();
					foreach (IHistoricalObject hio in historicalObjects)
					{
						HistoricalCentroid hc = hio as HistoricalCentroid;
						if (hc != null)
						{
							centroidFids.Add(hc.Fid);
						}
					}

					if (centroidFids.Count > 0)
					{
						// Works the same way for centroids. The result is merged into the same set
						// as the lines, since fids are looked up without regard to type.
						Autodesk.Map.IM.Collections.Generic.HashSet<long> fidsMatchingFilter = direct.FilterCentroidFids(topology, jobId, centroidFids);
						foreach (long fidToTest in centroidFids)
						{
							if (!fidsMatchingFilter.Contains(fidToTest))
							{
								filteredFids.Put(fidToTest);
							}
						}
					}
				}
			}

			return filteredFids;
		}

	}
}
