using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;

namespace Autodesk.Map.IM.Modules.Electric.Common.DataModel
{
	/// <summary>
	/// Utility class declaration nearly identical to MergeJobHelper.
	/// 
	/// Main difference is that merges Jobs to state Live.
	/// </summary>
	public class MergeJobToLiveHelper
	{
		/// <summary>
		/// Callers are expected to run ValidateOpenToLivePath before merging, or leave it to
		/// MergeOpenJobToLive, which calls it once when no path is cached.
		/// </summary>
		public MergeJobToLiveHelper([NotNull] DocumentStructure documentStructure)
		{
			if (documentStructure == null)
			{
				throw new ArgumentNullException("documentStructure");
			}

			DocumentStructure = documentStructure;
		}

		[NotNull]
		internal TBConnection TBConnection => DocumentStructure.TBConnection;

		[NotNull]
		internal DocumentStructure DocumentStructure { get; private set; }

		/// <summary>
		/// Determines the path of forward transitions from the initial job state to the Live state
		/// and stores the transitions to perform.
		/// </summary>
		public void ValidateOpenToLivePath()
		{
			// initial state of job
			Node<JobState, JobStateTransition> source = null;
			List<Node<JobState, JobStateTransition>> targets = new List<Node<JobState, JobStateTransition>>();
			Graph<JobState, JobStateTransition> graph = new Graph<JobState, JobStateTransition>();
			// store the nodes in a hashmap for faster access
			var jsToNodeMap = new HashMap<JobState, Node<JobState, JobStateTransition>>();

			foreach (JobState js in TBConnection.JobStates)
			{
				// Delete states are not added to the graph, so no path can pass through them.
				if (js.DeleteState == false)
				{
					var node = graph.AddNode(js);
					jsToNodeMap.Add(js, node);

					if (js.InitialState) source = node;
					if (js.FinalState) targets.Add(node);
				}
			}

			// When no state is marked final, job state 1 is used as the only target. Its absence
			// aborts the update.
			if (targets.Count == 0) 
			{
				// then add live state and use as target. This is added since OpenToLive is not run when deleting job.
				JobState liveState = TBConnection.JobStates[1L];
				if (liveState == null)
				{
					throw new StructureUpdateException(Resources.ExceptionTextNoFinalJobStateFoundUnableToRunStructureUpdate);
				}
				var node = graph.AddNode(liveState);
				jsToNodeMap.Add(liveState, node);
				targets.Add(node);
			}
            else if (targets.Count > 0) // Keep only the live state if it is one of the final states
            {
                // When job state 1 is among several final states, the others are dropped so the
                // trace can only end there. Otherwise every final state stays a valid target.
                if (targets.Any(js => js.Id == 1L))
                {
                  targets.RemoveAll(js => js.Id != 1L);
                }
            }

			// An edge is added only when both ends are graph nodes, so transitions that touch a
			// delete state are skipped.
			foreach (var transition in graph.Nodes.SelectMany(node => node.Payload.GetJobStateTransitions(JobState.ReturnTransitionTypes.Starting)))
			{
				// setup the directed edges based on the rows in Tb_Job_State_Transition
				Node<JobState, JobStateTransition> from, to;
				if (jsToNodeMap.TryGetValue(transition.PredecessorState, out from) && jsToNodeMap.TryGetValue(transition.SuccessorState, out to))
				{
					graph.AddEdge(from, to, transition);
				}
			}

			// a path from the initial state to a target, along the direction of the transitions. 
			TracingAlgorithms tas = new TracingAlgorithms();
			tas.RegisterDefaultAlgorithm(TraceType.ShortestPath);
			TracingAlgorithm tracingAlgorithm = tas.GetAlgorithm(TraceType.ShortestPath);

			TracingResult tr;
			// The trace starts from the initial state. If no state is marked initial, source stays
			// null, and the failure message below would also dereference it.
			if (!tracingAlgorithm.Trace(new[] { source }, targets, Direction.Forward, true, out tr))
			{
				throw new StructureUpdateException(string.Format(Resources.ExceptionTextNoPathFromOpenToLiveJobStateFound, source.Payload.Name, targets[0].Payload.Name));
			}

			// The edges of the traced path, in the order they occur, become the cached transition
			// list that MergeOpenJobToLive replays.
			transitions = (from edge in Graph<JobState, JobStateTransition>.GetEdgesFor(tr) select edge.Payload).ToList();
		}

		/// <summary>
		/// Stays null until ValidateOpenToLivePath succeeds. After that it is reused on every
		/// merge, so changes to the job states or transitions made later are not picked up.
		/// </summary>
		private List<JobStateTransition> transitions;

		/// <summary>
		/// Merging a job from Open to Live.
		/// If transitions are not validated ValidateOpenToLivePath is called once.
		/// </summary>
		/// <param name="openJob"></param>
		public void MergeOpenJobToLive([NotNull] Job openJob)
		{
			if (transitions == null) 
			{
				ValidateOpenToLivePath();
			}

			// Every transition starts with an empty password. Rows with a NULL PASSWORD are
			// filtered out by the query and keep that empty value.
			Dictionary<JobStateTransition, string> transitionKeys = transitions.ToDictionary(item => item, item => string.Empty);

			// Query for the transition keys of ONLY the transitions we are to perform. It's relative quick (one row per transition) and avoids unneeded decryption.
			QTable queryTransitions = new QTable("TB_JOB_STATE_TRANSITION");
			QField fieldId = new QField(queryTransitions, "ID");
			QField fieldPwd = new QField(queryTransitions, "PASSWORD");
			
			// Construct the SQL query.
			SelectFromWhereQuery sqlTransitions = new Query()
				.Select(fieldId, fieldPwd)
				.From(queryTransitions)
				.Where(Condition.In(fieldId, transitionKeys.Keys.Select(t => t.ID)) & Condition.IsNotNull(fieldPwd));
			
			foreach (Record record in sqlTransitions.Execute(TBConnection))
			{
				// Assign the value of the TB_JOB_STATE_TRANSITION. PASSWORD column to correct tranisition.
				long? id = record.GetInt64(0);
				string encrypted = record.GetString(1);

				KeyValuePair<JobStateTransition, string> t = default;
				// This is a linear match on ID. The key set is the same short path list that the
				// query was restricted to.
				if (transitionKeys.TryGetFirst(out t, p => p.Key.ID == id.Value))
				{
					transitionKeys[t.Key] = Cryptography.Decrypt(encrypted); 
				}
			}

			// Perform the actual transitions.
			foreach (JobStateTransition transition in transitions)
			{
				// Each step changes the job to the successor state, using the full map of
				// decrypted passwords. The order must match the path, because every transition
				// starts from the state reached by the one before it.
				bool ok = openJob.ChangeState(transition.SuccessorState, transitionKeys);
				if (ok == false)
				{
					throw new StructureUpdateException(string.Format(Resources.exception_changeJobState0Failed1, openJob.Name, transition.SuccessorState.Name));
				}
			}

			DocumentStructure.SendUpdateInfoMessage(Resources.UpdateMessageMigrationJobSubmitted);
		}
	}
}
