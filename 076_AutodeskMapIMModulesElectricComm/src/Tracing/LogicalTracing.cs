/*
 * Runs a logical-topology trace from one or more start features and turns the raw result tree into
 * a LogicalTracingResult of read features. Callers set stops, end features, loop detection and the
 * parse method before calling Trace, which resets state and runs the worker. With loop detection
 * on, a cycle-detection pass runs first; if it finds cycles, loops are resolved with a phase-aware
 * rule, and nodes fed by parents with clashing phases abort the run with LoopFeatureList filled.
 * Subscribers to ValidateCircuits may then cancel when the trace crosses foreign circuits, and the
 * result tree is finally walked breadth-first or depth-first and its features read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tracing.Data;
using System.Collections;
using Autodesk.Map.IM.Exception.DbException;
using JetBrains.Annotations;
namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing {
	using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

	public class LogicalTracing {

		/// <summary>
		/// Reused across runs; Trace clears it before each run, so a reference a caller took
		/// earlier sees the new content.
		/// </summary>
		private readonly LogicalTracingResult tracingResult = new LogicalTracingResult();

		/// <summary>
		/// Starts as FlatSearch, the enum's zero value, until the property is set.
		/// </summary>
		private TreeParseMethod resultParseMethod;

		private readonly Application application;
		private readonly TBConnection connection;
		private readonly LogicalTopology topology;
		private readonly NetworkSearchTemplate searchTemplate;
		private readonly ICollection<Feature> startFeatures;
		/// <summary>
		/// Filled by callers through StopFIDs; these are applied as temporary stop items only in
		/// the main trace pass, not in cycle detection.
		/// </summary>
		private readonly ICollection<long> stopFIDs = new List<long>();
		/// <summary>
		/// Null until EndFeatures is set; passed unchanged to both trace passes.
		/// </summary>
		private ICollection<Feature> endFeatures;

		/// <summary>
		/// Reset to null by every Trace call and set only when ValidatePhases finds a phase
		/// collision.
		/// </summary>
		private IList<Feature> loopFeatureList;

		[DelegationMethod]
		public LogicalTracing([NotNull] Application application, [NotNull] Feature startFeature, [NotNull] LogicalTopology topology, [NotNull] NetworkSearchTemplate searchTemplate, [NotNull] TBConnection connection)
			: this(application, new[] { startFeature }, topology, searchTemplate, connection) {
			// This check runs after the chained constructor, which accepts the one-element array
			// even if its element is null, so the null start feature is rejected here.
			if (startFeature == null)
				throw new ArgumentNullException("startFeature");
		}

		/// <summary>
		/// Stores the start collection as given; an empty collection is rejected because the trace
		/// needs at least one origin.
		/// </summary>
		public LogicalTracing([NotNull] Application application, [NotNull] ICollection<Feature> startFeatures, [NotNull] LogicalTopology topology, [NotNull] NetworkSearchTemplate searchTemplate, [NotNull] TBConnection connection) {
			if (application == null)
				throw new ArgumentNullException("application");

			if (startFeatures == null)
				throw new ArgumentNullException("startFeatures");

			if (startFeatures.Count == 0)
				throw new ArgumentException("The start features collection can not be empty.", "startFeatures");

			if (topology == null)
				throw new ArgumentNullException("topology");

			if (searchTemplate == null)
				throw new ArgumentNullException("searchTemplate");

			if (connection == null)
				throw new ArgumentNullException("connection");

			this.application = application;
			this.startFeatures = startFeatures;
			this.topology = topology;
			this.searchTemplate = searchTemplate;
			this.connection = connection;
		}

		/// <summary>
		/// Applied to the main pass only; the cycle-detection pass always includes stop features.
		/// </summary>
		public bool IncludeStopFeatures { get; set; }
		
		/// <summary>
		/// If set to true, the start features are treated as non-stopping features in the phase loop resolving algorithm.
		/// The user might trace from features that are normally stopping, but might be needed as traversal features in loop resolving.
		/// </summary>
		public bool TreatStartFeaturesAsNonStopping { get; set; }

		/// <summary>
		/// Adds the cycle-detection, loop-resolving and phase-loop stages to Trace and makes
		/// LoopFeatureList readable.
		/// </summary>
		public bool DetectLoops { get; set; }

		public TreeParseMethod ResultParseMethod {
			get { return resultParseMethod; }
			set {
				// Rejects cast integers that are not enum members, e.g. (TreeParseMethod)2.
				if (!Enum.IsDefined(typeof(TreeParseMethod), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(TreeParseMethod));
				resultParseMethod = value;
			}
		}

		[NotNull]
		public ICollection<Feature> StartFeatures {
			get { return startFeatures; }
		}

		[NotNull]
		public ICollection<long> StopFIDs {
			get { return stopFIDs; }
		}

		/// <summary>
		/// May return null if never set; the setter refuses null, so once assigned it cannot be
		/// cleared.
		/// </summary>
		public ICollection<Feature> EndFeatures {
			get { return endFeatures; }
			set {
				if (value == null)
					throw new ArgumentNullException("value");

				endFeatures = value;
			}
		}

		public IList<Feature> LoopFeatureList {
			// Returns null whenever DetectLoops is false, even if an earlier run with detection
			// stored a list.
			get { return (DetectLoops) ? loopFeatureList : null; }
		}

		public LogicalTracingResult TracingResult {
			get { return tracingResult; }
		}

		private TBConnection Connection {
			get { return connection; }
		}

		public bool Trace() {
			// Uses a display that never requests cancel, so the run only ends on completion or
			// error.
			return Trace(new DummyStatusDisplay());
		}

		public bool Trace(IStatusDisplay statusDisplay) {
			if (statusDisplay == null)
				throw new ArgumentNullException("statusDisplay");

			// Resetting here keeps results, the abort flag and loop features from a previous run
			// from leaking into this one.
			tracingResult.Clear();
			Aborted = false;
			loopFeatureList = null;
			return TracingWorkerMethod(statusDisplay);
		}

		private bool TracingWorkerMethod(IStatusDisplay statusDisplay) {
			// The engine is disposed when the run ends; its cancel callback polls the caller's
			// display so a cancel stops the trace.
			using (var tracing = new Autodesk.Map.IM.LogicalTopology.Tracing.LogicalTracing(topology, searchTemplate, () => statusDisplay.IsCancelRequested())) {
				StatusDisplaySequence statusDisplaySequence;
				if (DetectLoops) {
					statusDisplaySequence = new StatusDisplaySequence(statusDisplay, 10, 2, 5, 5, 2, 1, 3);
				}
				else {
					statusDisplaySequence = new StatusDisplaySequence(statusDisplay, 12, 1, 3);
				}
				TracingResult result;

				bool loopsFound = false;

				// The cycle-detection pass forces start features to be non-stopping and includes
				// stop features; only its bool is kept, since result is overwritten by the main
				// pass below.
				if (DetectLoops) {
					tracing.TraceType = TraceType.CycleDetection;
					tracing.IncludeStopFeatures = true;
					foreach (var feature in StartFeatures) {
						tracing.TemporaryStopIdStates.Put(feature.FID, TemporaryStopType.NoStopItem);
					}
					statusDisplaySequence.NextTask();
					statusDisplay.Status = Resources.TracingStatusFormTextDetectingLoops;
					loopsFound = tracing.Trace(StartFeatures, EndFeatures, out result);
					// Restores the trace type from the search template so the main pass uses the
					// configured type instead of cycle detection.
					tracing.TraceType = (TraceType)searchTemplate.Type;
				}

				tracing.IncludeStopFeatures = IncludeStopFeatures;
				// Clearing drops the overrides set for cycle detection; start features are
				// re-added below only when TreatStartFeaturesAsNonStopping is true.
				tracing.TemporaryStopIdStates.Clear();
				if (TreatStartFeaturesAsNonStopping) {
					foreach (var feature in StartFeatures) {
						tracing.TemporaryStopIdStates.Put(feature.FID, TemporaryStopType.NoStopItem);
					}
				}
				foreach (var stopFID in StopFIDs) {
					tracing.TemporaryStopIdStates.Put(stopFID, TemporaryStopType.IsStopItem);
				}
				statusDisplaySequence.NextTask();
				statusDisplaySequence.Status = Resources.TracingStatusFormTextExecuteTracing;
				// If the main trace returns false, the method returns false and tracingResult
				// stays empty.
				if (tracing.Trace(StartFeatures, EndFeatures, out result)) {

					if (DetectLoops) {
						statusDisplaySequence.NextTask();
						statusDisplaySequence.Status = Resources.LogicalTracing_TracingWorkerMethod_Resolve_network_loops;
					}

					// lösen von schleifen, aber nur, wenn loops detection aktiv ist, und innerhalb der loops nach phasen differenziert werden soll
					if (loopsFound) {
						NetworkLoopResolver loopResolver = new NetworkLoopResolver(result, statusDisplaySequence);

						var tracedNodeIds = result.GetNodesTracingResults().Select(tr => tr.Item.Id);

						var dictFIDPhases = GetPhasesForFeatures(tracedNodeIds);

						// Vetoes a series step when both nodes have a known phase and the phases
						// differ; a node without a phase entry (class lacks ID_PHASE or the value
						// is null) never blocks it.
						loopResolver.AllowSeries += (sender, e) => {
							Phase currentPhase;
							Phase previousPhase;
							if (dictFIDPhases.TryGetValue(e.CurrentNode.Id, out currentPhase) && dictFIDPhases.TryGetValue(e.PreviousNode.Id, out previousPhase)) {
								// if the phases differ then the series is not allowed
								e.Cancel = !(currentPhase == previousPhase);
							}
						};

						result = loopResolver.Resolve();

					}

					if (DetectLoops) {
						statusDisplaySequence.NextTask();
						statusDisplaySequence.Status = Resources.LogicalTracing_TracingWorkerMethod_Search_phase_loops;
					}


					// Only runs when cycles were found. On a collision the run is marked aborted
					// but still returns true unless cancelled, so callers must check Aborted.
					if (loopsFound) {
						IList<Feature> loopList = ValidatePhases(result);
						if (loopList.Count > 0) {
							Aborted = true;
							loopFeatureList = loopList;
							// to be compatible with old version
							return !statusDisplaySequence.IsCancelRequested();
						}
					}

					statusDisplaySequence.NextTask();
					statusDisplaySequence.Status = Resources.LogicalTracing_TracingWorkerMethod_Validate_circuits;


					// Local copy of the event; with no subscribers the whole circuit check is
					// skipped.
					var circuitsValidationHandler = ValidateCircuits;
					if (circuitsValidationHandler != null) {

						ICollection<long> fids = DoValidateCircuits(result);

						// A single circuit needs no confirmation, so the prompt is considered only
						// for two or more.
						if (fids.Count > 1) {

							// Load from config, because the config circuit loaded is assigned to the device.
							var configCircuits = StartFeatures.Select(f => Device.Get(f)).Where(d => d != null && (d.CircuitFID.HasValue || d.OutputCircuitFID.HasValue)).Select(d => d.OutputCircuitFID ?? d.CircuitFID).Select(fid => fid.Value).Distinct();



							// Circuits reached that do not belong to a start device; if every
							// circuit found is a start circuit, no prompt is raised.
							var fidsDistinct = fids.Except(configCircuits).ToList();
							if (fidsDistinct.Count > 0) {

								// Load from config, because the config circuit loaded is assigned to the device.
								ExpiringCollection<Circuit> circuitConfig = Circuit.Get(Connection, configCircuits.ToArray());

								// Without a loaded start circuit there is no reference to show, so
								// the prompt is skipped and tracing continues.
								if (circuitConfig.Count > 0) {

									List<ICircuit> circuits = new List<ICircuit>();
									foreach (ICircuit circuit in Circuit.Get(Connection, fidsDistinct.ToArray())) {
										circuits.Add(circuit);
									}

									// The first loaded start circuit is the reference; the others
									// are those the trace ran into.
									CircuitsEventArgs args = new CircuitsEventArgs(circuitConfig[0], circuits);

									// Ask user for validation
									circuitsValidationHandler(this, args);

									// If no continue return tracing aborted
									if (args.Cancel) {
										Aborted = true;
										// to be compatible with old version
										return !statusDisplaySequence.IsCancelRequested();
									}
								}
							}
						}


					}

					statusDisplaySequence.NextTask();
					statusDisplaySequence.Status = Resources.TracingStatusFormTextReadingFeatures;

					// Receives the caller's display, not the sequence, and builds its own
					// sub-sequence from it.
					GetFeaturesFromTracingResult(result, statusDisplay);

					return !statusDisplay.IsCancelRequested();

				}
				// Reached only when the main trace returned false.
				return false;
			}
		}

		public bool Aborted { get; private set; }
		public event EventHandler<CircuitsEventArgs> ValidateCircuits;


		/// <summary>
		/// Groups the FIDs by feature class, and for classes with an ID_PHASE column queries FID
		/// and phase in chunks produced by Split. Null phases are skipped, so such features have no
		/// entry; Dictionary.Add throws if the same FID is returned twice.
		/// </summary>
		private IDictionary<long, Phase> GetPhasesForFeatures(IEnumerable<long> featureIDs) {
			var featureList = featureIDs.ToList();

			var classes = connection.FeatureClasses.GetFeatureClassesWithFIDs(featureList);
			var dict = new Dictionary<long, Phase>(featureList.Count);
			QField fidField = new QField("FID");

			foreach (var entry in classes) {
				// select phases for feature classes that have phase attribute
				if (entry.Key.Attributes.Contains("ID_PHASE")) {
					QField phaseField = new QField("ID_PHASE");
					var qry = new Query().Select(fidField, phaseField).From(entry.Key);
					var condition = fidField.In(entry.Value).Split(Connection);

					foreach (var cond in condition) {
						var result = qry.Where(cond).Execute(Connection);

						foreach (var record in result) {
							var value = record.GetInt64(1);
							if (value.HasValue)
								dict.Add(record.GetInt64(0, -1), (Phase)value.Value);
						}
					}
				}
			}
			return dict;
		}


		/// <summary>
		/// Collects the distinct non-null FID_CIRCUIT values of traced nodes that have a parent,
		/// across every class with that column; the HashSet merges repeats, so the count is of
		/// distinct circuits.
		/// </summary>
		private ICollection<long> DoValidateCircuits(TracingResult result) {
			var fids = result.GetNodeTracingResultsWithParent().Select(n => n.Item.Id);

			var classes = Connection.FeatureClasses.GetFeatureClassesWithFIDs(fids.ToList());
			HashSet<long> ret = new HashSet<long>();
			foreach (var entry in classes) {
				if (entry.Key.Attributes.Contains("FID_CIRCUIT")) {

					QField phaseField = new QField("FID_CIRCUIT");
					var qry = new Query().Select(phaseField).Distinct.From(entry.Key);

					QField fidField = new QField("FID");

					var condition = fidField.In(entry.Value).Split(Connection);

					foreach (var cond in condition) {

						var phaseRows = qry.Where(cond & phaseField.IsNotNull).Execute(Connection);

						var phaseFids = phaseRows.Select(r => r.GetInt64(0, 0));

						foreach (var fid in phaseFids) {
							ret.Put(fid);
						}
					}
				}
			}
			return ret;
		}

		private IList<Feature> ValidatePhases(TracingResult result) {
			IList<Feature> ret = new Feature[0];

			// Groups non-stop nodes by the nodes they were reached from; a node listed with two or
			// more parents is where branches meet.
			var parentsByNode = result.GetNodeTracingResultsWithParent().Where(n => !n.Item.IsStopFeature).Where(t => t.Parent != null)
				.GroupBy(t => t.Item, t => t.Parent.Item);
			foreach (var tuple in parentsByNode) {
				var fids = tuple.Select(tr => tr.Id).ToList();

				if (fids.Count > 1) {
					var activeFeatureTables = connection.FeatureClasses.GetFeatureClassesWithFIDs(fids);

					List<string> souroundingCircuitPhaseQueries = new List<string>();
					foreach (var tableEntry in activeFeatureTables) {
						string subqry = string.Format("Select {0} from {1} where fid in ({2})", "ID_PHASE",
													 tableEntry.Key.Name, fids.JoinToString(", "));
						souroundingCircuitPhaseQueries.Add(subqry);
					}
					// UNION removes duplicate rows from the combined result, so across several
					// tables an ID_PHASE value shared by parents counts once.
					string qry = souroundingCircuitPhaseQueries.JoinToString(" union ");

					var connectedPhases = new List<long>();
					using (Command cmd = connection.CreateCommand()) {
						cmd.CommandText = qry;
						using (DataReader reader = cmd.ExecuteReader()) {
							while (reader.Read()) {
								if (!reader.IsDBNull(0))
									connectedPhases.Add(reader.GetInt64(0));
							}
						}
					}

					// Splits each parent phase value into single phases; a collision is any single
					// phase produced by two values, e.g. two values that both contain the same
					// single phase.
					var connectedPhasesCollision = connectedPhases.SelectMany(id => id.GetSinglePhases()).GroupBy(phase => phase, phase => phase).
						Any(g => g.Count() > 1);

					if (connectedPhasesCollision) {
						// The meeting node plus its parents form the reported loop; the loop stops
						// at the first colliding node, so at most one group is returned.
						var fidsLoop = new long[] { tuple.Key.Id }.Concat(fids).ToList();
						var featureTableLoop = connection.FeatureClasses.GetFeatureClassesWithFIDs(fidsLoop);
						List<Feature> roundFeatures = new List<Feature>();
						foreach (var entry in featureTableLoop) {
							roundFeatures.AddRange(entry.Key.GetFeatures(false, entry.Value));
						}
						ret = roundFeatures;
						break;
					}
				}
			}
			return ret;
		}


		/// <summary>
		/// Returns at once on cancel; otherwise fills tracingResult by the chosen walk, then reads
		/// the features and throws if any connectivity entries are reported invalid.
		/// </summary>
		private void GetFeaturesFromTracingResult(TracingResult result, IStatusDisplay statusDisplay) {
			if (statusDisplay.IsCancelRequested()) {
				return;
			}
			StatusDisplaySequence statusDisplaySequence = new StatusDisplaySequence(statusDisplay, 1, 10);
			statusDisplaySequence.NextTask();
			statusDisplaySequence.Maximum = 100;
			switch (resultParseMethod) {
				case TreeParseMethod.FlatSearch:
					FillTracingResultFlatSearch(result, statusDisplay);
					break;
				case TreeParseMethod.DeepSearch:
					FillTracingResultDeepSearch(result, statusDisplay);
					break;
				default:
					throw new NotImplementedException(Resources.ExceptionTextSpecifiedParsingMethodNotImplemented);
			}

			#region reading feature

			statusDisplaySequence.NextTask();
			ICollection<long> invalid = tracingResult.ReadFeatures(Connection, statusDisplaySequence);

			if (invalid.Count > 0) {
				string message =
					string.Format(
					   Resources.TheTopologyConnectivityTable01HasInvalidEntriesTheEntries,
					   topology.ConnectivityClass.Caption,
					   topology.ConnectivityClass.Name,
					   invalid.JoinToString(", "));
				throw new InvalidOperationElectricException(message);
			}
			#endregion
		}

		/// <summary>
		/// Breadth-first walk from a root wrapper at level 0 with no parent; only wrappers marked
		/// as real features are added, and a cancel ends the walk with a partial result.
		/// </summary>
		private void FillTracingResultFlatSearch(TracingResult result, IStatusDisplay statusDisplay) {
			Queue<LogicalTracingResultFeature> oSuchqueue = new Queue<LogicalTracingResultFeature>();
			oSuchqueue.Enqueue(new LogicalTracingResultFeature(result, 0, null));
			while (oSuchqueue.Count > 0 && !statusDisplay.IsCancelRequested()) {
				LogicalTracingResultFeature oResult = oSuchqueue.Dequeue();
				foreach (LogicalTracingResultFeature oSubResult in oResult.Children) {
					oSuchqueue.Enqueue(oSubResult);
				}
				if (oResult.IsRealFeature) {
					tracingResult.Add(oResult);
				}
			}

		}


		/// <summary>
		/// Depth-first variant; children are pushed in order, so the last child is popped and
		/// visited first.
		/// </summary>
		private void FillTracingResultDeepSearch(TracingResult result, IStatusDisplay statusDisplay) {
			Stack<LogicalTracingResultFeature> oSuchStack = new Stack<LogicalTracingResultFeature>();
			oSuchStack.Push(new LogicalTracingResultFeature(result, 0, null));
			while (oSuchStack.Count > 0 && !statusDisplay.IsCancelRequested()) {
				LogicalTracingResultFeature oResult = oSuchStack.Pop();
				foreach (LogicalTracingResultFeature oSubResult in oResult.Children) {
					oSuchStack.Push(oSubResult);
				}
				if (oResult.IsRealFeature) {
					tracingResult.Add(oResult);
				}
			}
		}


		#region custom electric exception handling

		/// <summary>
		/// Trace-condition errors are always shown, with an inner UnspecificDbException message
		/// appended, and reported as handled; other errors are shown and handled only when the
		/// action includes ShowMessageBox.
		/// </summary>
		public bool CustomExceptionHandler(System.Exception ex, CanHandleExceptionResult result, Response action, string title) {
			var invalidTraceConditionEx = ex as InvalidTraceConditionException;
			if (invalidTraceConditionEx != null) {
				StringBuilder sb = new StringBuilder(invalidTraceConditionEx.Message).AppendLine();
				var dbEx = invalidTraceConditionEx.InnerException;
				if (dbEx is UnspecificDbException)
					sb.Append(dbEx.Message);
				ShowExceptionMessageBox(sb.ToString());
				return true;
			}

			if (action.Test(Response.ShowMessageBox)) {
				ShowExceptionMessageBox(ex.Message);
				return true;
			}
			return false;
		}

		private void ShowExceptionMessageBox(string message) {
			application.MessageBox(message, ProductInfo.CurrentProductName);
		}

		#endregion


		/// <summary>
		/// No-op display used by the parameterless Trace: cancel is never requested and progress
		/// calls do nothing.
		/// </summary>
		private class DummyStatusDisplay : IStatusDisplay {

			#region IStatusDisplay Members

			public bool CancelRequested {
				get { return false; }
			}

			public bool IsCancelRequested() {
				return CancelRequested;
			}

			public int Maximum { get; set; }

			public int Minimum { get; set; }

			public void PerformStep() {
			}

			public void RequestCancel() {
			}

			public void ResetCancelRequest() {
			}

			public string Status { get; set; }

			public int UpdateInterval { get; set; }

			public int Value { get; set; }

			#endregion
		}

		/// <summary>
		/// Selects the walk used to flatten the result tree into tracingResult.
		/// </summary>
		public enum TreeParseMethod {
			FlatSearch = 0,
			DeepSearch = 1
		}
	}
}
