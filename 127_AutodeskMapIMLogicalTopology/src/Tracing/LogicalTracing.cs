using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.LogicalTopology.Properties;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
	using Autodesk.Map.IM.Collections.Generic;
	using Autodesk.Map.IM.Data.Doc.Topologies;

	/// <summary>
	/// Provides basic tracing operations for the logical topology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Tracings in process can be canceled. Therefor you need to
	/// provide a callback in the constructor, which will be called
	/// from the tracing algorithm to check if the operation should be canceled.
	/// </para>
	/// </remarks>
	public class LogicalTracing : ITracing, IDisposable
	{
		private LogicalTopology topology;

		private LogicalTracingAlgorithms algorithms;

		private TraceType type;

		private Direction direction;

		private bool includeStopFeatures;

		private TracingAlgorithm.IsCancelRequested cancelRequested;

		private TopologyData data;

		/// <summary>
		/// Initializes a new instance of <see cref="LogicalTracing"/>.
		/// </summary>
		/// <param name="topology">The topology in which the tracings should be performed.</param>
		/// <param name="template">The <see cref="NetworkSearchTemplate"/> to provide default values for type, direction
		/// and conditions.</param>
		/// <exception cref="ArgumentNullException"><paramref name="topology"/> or <paramref name="template"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidTraceConditionException">There is a non-logical topology condition in <paramref name="template"/>.</exception>
		public LogicalTracing(LogicalTopology topology, NetworkSearchTemplate template)
			: this(topology, template, null) { }

		/// <summary>
		/// Initializes a new instance of <see cref="LogicalTracing"/>.
		/// </summary>
		/// <param name="topology">The topology in which the tracings should be performed.</param>
		/// <param name="template">The <see cref="NetworkSearchTemplate"/> to provide default values for type, direction
		/// and conditions.</param>
		/// <param name="cancelRequest">A callback to check for canceling tracings. Can be <c>null</c> if no
		/// cancel logic should be used.</param>
		/// <exception cref="ArgumentNullException"><paramref name="topology"/> or <paramref name="template"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidTraceConditionException">There is a non-logical topology condition in <paramref name="template"/>.</exception>
		public LogicalTracing(LogicalTopology topology, NetworkSearchTemplate template, TracingAlgorithm.IsCancelRequested cancelRequest) {
			if (topology == null) {
				throw new ArgumentNullException("topology");
			}

			if (template == null) {
				throw new ArgumentNullException("template");
			}

			// Get stop conditions from the template.
			List<string> stopFunctions = new List<string>();
			List<string> costFunctions = new List<string>();
			List<string> edgeStopFunctions = new List<string>();
			List<string> edgeCostFunctions = new List<string>();
			// Inactive conditions and conditions without a SearchCondition are ignored; any other
			// condition type throws.
			foreach (NetworkSearchTemplateCondition condition in template.Conditions) {
				NetworkSearchCondition searchCondition = condition.SearchCondition;
				if (searchCondition != null && searchCondition.Active) {
					switch (searchCondition.Type) {
						case NetworkSearchCondition.ConditionType.NodeCondition:
							if (searchCondition.IsCost) {
								costFunctions.Add(searchCondition.SqlStatement);
							} else {
								stopFunctions.Add(searchCondition.SqlStatement);
							}
							break;
						case NetworkSearchCondition.ConditionType.EdgeCondition:
							if (searchCondition.IsCost) {
								edgeCostFunctions.Add(searchCondition.SqlStatement);
							} else {
								edgeStopFunctions.Add(searchCondition.SqlStatement);
							}
							break;
						default:
							throw new NotImplementedException();
					}
				}
			}

			// Only node conditions are supported, so edge stop or cost conditions reject the
			// template here, before any field is set.
			if (edgeCostFunctions.Count > 0 || edgeStopFunctions.Count > 0) {
				throw new InvalidTraceConditionException(Resources.EdgeConditionsNotSupported);
			}

			// Set all params
			this.topology = topology;
            this.algorithms = new LogicalTracingAlgorithms(topology);
			this.type = (TraceType)template.Type;
			this.direction = (Direction)template.Direction;
			this.data = CreateTopologyData(costFunctions, stopFunctions);
			this.cancelRequested = cancelRequest;
			// Building from a template never includes stop features; the other constructor and the
			// property can change this.
			this.includeStopFeatures = false;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="LogicalTracing"/>.
		/// </summary>
		/// <param name="topology">The topology in which the tracings should be performed.</param>
		/// <param name="type">The <see cref="TraceType"/> for the tracings.</param>
		/// <param name="direction">The <see cref="Direction"/> in which the
		/// tracings should be performed.</param>
		/// <param name="costFunctions">A collection of SQL conditions to describe cost functions.</param>
		/// <param name="stopConditions">A collection of SQL conditions for features that should stop the tracing.</param>
		/// <param name="includeStopFeatures">If <c>true</c> features that stop the tracing are included in the results.</param>
		/// <param name="cancelRequested">A callback to check for canceling tracings. Can be <c>null</c> if no
		/// cancel logic should be used.</param>
		/// <exception cref="ArgumentNullException"><paramref name="topology"/> is <c>null</c>.</exception>
		/// <seealso cref="CreateStopConditionSkeleton(FeatureClass, out string)"/>
		/// <seealso cref="CreateCostFunctionSkeleton(FeatureClass, out string)"/>
		/// <seealso cref="CreateStopConditionSkeleton(System.Collections.Generic.IList{FeatureClass}, out string)"/>
		/// <seealso cref="CreateCostFunctionSkeleton(System.Collections.Generic.IList{FeatureClass}, out string)"/>
		public LogicalTracing(LogicalTopology topology, TraceType type, Direction direction,
							  ICollection<string> costFunctions, ICollection<string> stopConditions,
							  bool includeStopFeatures, TracingAlgorithm.IsCancelRequested cancelRequested) {
			if (topology == null) {
				throw new ArgumentNullException("topology");
			}

			this.topology = topology;
            this.algorithms = new LogicalTracingAlgorithms(topology);
			this.type = type;
			this.direction = direction;
			this.data = CreateTopologyData(costFunctions, stopConditions);
			this.cancelRequested = cancelRequested;
			this.includeStopFeatures = includeStopFeatures;
		}

		/// <summary>
		/// Converts the results of a tracing into a collection of features.
		/// </summary>
		/// <param name="result">The tracing result.</param>
		/// <returns>A list of features which are part of the tracing result.</returns>
		/// <exception cref="ArgumentNullException">Thrown when <paramref name="result"/> is <c>null</c>.</exception>
		/// <exception cref="SqlConnectionException">Thrown when the connection has lost.</exception>
		public IList<Feature> ConvertTracingResult(TracingResult result) {
			if (result == null) {
				throw new ArgumentNullException("result");
			}

			List<long> fids = new List<long>();
			// Groups FIDs by feature class, so each class is loaded with one GetFeatures call
			// instead of one query per feature.
			MultiHashMap<long, long, HashSet<long>> fcIdToFids = new MultiHashMap<long, long, HashSet<long>>(topology.BaseClasses.Count,
				EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.HashSetManipulator<long>.Instance,
				EqualityComparers.Int64EqualityComparer.Instance);
			// Despite the name, this is a FIFO queue, so the tree is walked breadth first and fids
			// keeps that order.
			Queue<TracingResult> resultStack = new Queue<TracingResult>();
			resultStack.Enqueue(result);
			while (resultStack.Count > 0) {
				TracingResult curResult = resultStack.Dequeue();
				foreach (TracingResult child in curResult.Children) {
					resultStack.Enqueue(child);
				}

				BaseFeature bf = curResult.Item as BaseFeature;
				// PutValue returns false for a repeat, so a feature met at several tree nodes
				// appears once, at its first position.
				if (bf != null && fcIdToFids.PutValue(bf.FeatureClassId, bf.Fid)) {
					fids.Add(bf.Fid);
				}
			}

			HashMap<long, Feature> featuresByFid = new HashMap<long, Feature>(fids.Count);
			foreach (KeyValuePair<long, ICollection<long>> fcIdToFid in fcIdToFids) {
				FeatureClass fc = topology.Connection.FeatureClasses[fcIdToFid.Key];
				foreach (Feature feature in fc.GetFeatures(true, fcIdToFid.Value)) {
					featuresByFid.Put(feature.FID, feature);
				}
			}

			List<Feature> features = new List<Feature>(fids.Count);
			// Results keep the traversal order of fids; a FID that the feature classes no longer
			// return is left out without error.
			foreach (long fid in fids) {
				Feature feature;
				if (featuresByFid.TryGetValue(fid, out feature)) {
					features.Add(feature);
				}
			}
			return features;
		}

		/// <summary>
		/// Gets the <see cref="Feature"/> instance for a certain tracing item.
		/// </summary>
		/// <param name="tracingItemId">The tracing item id.</param>
		/// <returns>The <see cref="Feature"/> instance that this item belongs to.</returns>
		/// <exception cref="SqlConnectionException">Thrown when the connection has lost.</exception>
		public Feature GetFeatureFor(long tracingItemId) {
			// A null result means the id is not a known topology item; a feature class missing
			// from the connection also yields null.
			IBaseFeature baseFeature = data.GetBaseFeature(tracingItemId);
			if (baseFeature != null) {
				FeatureClass fc = topology.Connection.FeatureClasses[baseFeature.FeatureClassId];
				if (fc != null)
					return fc.GetFeature(tracingItemId);
			}
			return null;
		}

		/// <summary>
		/// Performs a tracing with the configured parameters.
		/// </summary>
		/// <param name="startFeatures">A collection of start features (only one supported).</param>
		/// <param name="endFeatures">A collection of end features (not supported).</param>
		/// <param name="result">The result of the tracing.</param>
		/// <returns>Returns <c>true</c> if the tracings was successful.</returns>
		/// <exception cref="InvalidNumberOfStartItemsException">The number of
		/// start items is not supported by the algorithm.</exception>
		/// <exception cref="InvalidNumberOfEndItemsException">The number of
		/// end items is not supported by the algorithm.</exception>
		/// <exception cref="DirectionNotSupportedException">The direction
		/// is not supported by the algorithm.</exception>
		/// <exception cref="UninitializedTopologyException">Thrown when the topology is not initialized.</exception>
		/// <exception cref="SqlConnectionException">Thrown when the connection has lost.</exception>
		public bool Trace(ICollection<Feature> startFeatures, ICollection<Feature> endFeatures, out TracingResult result) {
			if (!topology.Initialized) {
				throw new UninitializedTopologyException(topology);
			}

			ICollection<ITopologyItem> startItems = BuildTopologyItemList(startFeatures);
			ICollection<ITopologyItem> endItems = BuildTopologyItemList(endFeatures);

			// A new algorithm instance is fetched for each trace, so the cancel checker and data
			// hints set below apply to this call only.
			TracingAlgorithm algorithm = TracingAlgorithms.GetAlgorithm(type);
			// A null callback leaves the algorithm's existing checker in place rather than
			// clearing it.
			if (cancelRequested != null)
				algorithm.CancelChecker = cancelRequested;
			algorithm.DataHints = data;

			return algorithm.Trace(startItems, endItems, direction, includeStopFeatures, out result);
		}

		#region Properties

		/// <summary>
		/// Gets the algorithm provider.
		/// </summary>
		public TracingAlgorithms TracingAlgorithms {
			get { return algorithms; }
		}

		/// <summary>
		/// Gets or sets the trace type.
		/// </summary>
		public TraceType TraceType {
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets the trace direction.
		/// </summary>
		public Direction Direction {
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets whether features that stop the tracing should be
		/// included in the results.
		/// </summary>
		public bool IncludeStopFeatures {
			get { return includeStopFeatures; }
			set { includeStopFeatures = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="TracingAlgorithm.IsCancelRequested"/>.
		/// </summary>
		public TracingAlgorithm.IsCancelRequested CancelRequested {
			get { return cancelRequested; }
			set { cancelRequested = value; }
		}

		/// <summary>
		/// Gets the temporary stops.
		/// </summary>
		public HashMap<long, TemporaryStopType> TemporaryStopIdStates {
			get { return data.TemporaryStopIdStates; }
		}

		#region Explicit interface implementation

		[Autodesk.Map.IM.Exception.DelegationMethod]
		IDictionary<long, TemporaryStopType> ITracing.TemporaryStopIdStates {
			get { return TemporaryStopIdStates; }
		}

		#endregion

		#endregion

		private TopologyData CreateTopologyData(ICollection<string> costFunctions, ICollection<string> stopConditions) {
			DbReader reader = new DbReader(topology.Connection, topology, costFunctions, stopConditions);
			TopologyData data = new TopologyData(reader);
			return data;
		}

		private ICollection<ITopologyItem> BuildTopologyItemList(
			ICollection<Feature> features) {
			List<ITopologyItem> items = new List<ITopologyItem>();
			if (features != null) {
				// Precache
				foreach (Feature feature in features) {
					data.PrecacheNode(feature.FID);
				}
				foreach (Feature feature in features) {
					IBaseFeature baseFeature = data.GetBaseFeature(feature.FID);
					// Features that are not part of the topology are left out, which can lower the
					// start count and trip the algorithm's count check.
					if (baseFeature != null) {
						items.Add(baseFeature);
					}
				}
			}
			return items;
		}

		/// <summary>
		/// Frees all resources that are used.
		/// </summary>
		public void Dispose() {
			Dispose(true);
		}

		/// <summary>
		/// Frees all resources that are used.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				if (data != null) {
					data.Dispose();
				}
				// Set to null after disposing, so a second Dispose call does nothing; any later
				// trace will fail on the null data.
				data = null;
			}
		}

		/// <summary>
		/// Creates a stop condition SQL skeleton from a set of features.
		/// </summary>
		/// <param name="fc">The feature class for the tracing.</param>
		/// <param name="fid">Returns the SQL parameter name for the feature id.</param>
		/// <returns>A skeleton SQL expression which can be used for <see cref="LogicalTracing"/> stop conditions.</returns>
		/// <seealso cref="LogicalTracing"/>
		/// <seealso cref="LogicalTracing.LogicalTracing(LogicalTopology,TraceType,Direction,ICollection{string},ICollection{string},bool,TracingAlgorithm.IsCancelRequested)"/>
		public static string CreateStopConditionSkeleton(FeatureClass fc, out string fid) {
			if (fc == null) {
				throw new ArgumentOutOfRangeException("fc");
			}
			return CreateStopConditionSkeleton(new FeatureClass[] { fc }, out fid);
		}

		/// <summary>
		/// Creates a stop condition SQL skeleton from a set of features.
		/// </summary>
		/// <param name="featureClasses">A collection of <see cref="FeatureClass"/> instances for the tracing.</param>
		/// <param name="fid">Returns the SQL parameter name for the feature id.</param>
		/// <returns>A skeleton SQL expression which can be used for <see cref="LogicalTracing"/> stop conditions.</returns>
		/// <seealso cref="LogicalTracing"/>
		/// <seealso cref="LogicalTracing.LogicalTracing(LogicalTopology,TraceType,Direction,ICollection{string},ICollection{string},bool,TracingAlgorithm.IsCancelRequested)"/>
		public static string CreateStopConditionSkeleton(IList<FeatureClass> featureClasses, out string fid) {
			if (featureClasses == null) {
				throw new ArgumentNullException("featureClasses");
			}
			// The FID placeholder is returned even for an empty list, whose expression is the
			// constant 1.
			fid = "&fid";
			if (featureClasses.Count == 0) {
				return "1";
			}
			StringBuilder builder = new StringBuilder();
			builder.Append("case ");
			for (int i = 0; i < featureClasses.Count; i++) {
				FeatureClass fc = featureClasses[i];
				if (fc == null) {
					throw new ArgumentException();
				}
				// Each class adds a branch with a numbered slot matching its list index. Example:
				// classes 5 and 9 give "when &f_class_id=5 then ({0}) when &f_class_id=9 then
				// ({1}) end".
				builder.Append("when &f_class_id=");
				// The invariant culture keeps the ID free of locale-specific digits or separators
				// in the SQL text.
				builder.Append(fc.ID.ToString(CultureInfo.InvariantCulture));
				builder.AppendLine(" then (");
				builder.Append("  {");
				builder.Append(i.ToString(CultureInfo.InvariantCulture));
				builder.AppendLine("}");
				builder.Append(") ");
			}
			builder.Append("end");
			return builder.ToString();
		}

		/// <summary>
		/// Creates a cost condition SQL skeleton from a set of features.
		/// </summary>
		/// <param name="fc">The feature class for the tracing.</param>
		/// <param name="fid">Returns the SQL parameter name for the feature id.</param>
		/// <returns>A skeleton SQL expression which can be used for <see cref="LogicalTracing"/> cost conditions.</returns>
		/// <seealso cref="LogicalTracing"/>
		/// <seealso cref="LogicalTracing.LogicalTracing(LogicalTopology,TraceType,Direction,ICollection{string},ICollection{string},bool,TracingAlgorithm.IsCancelRequested)"/>
		public static string CreateCostFunctionSkeleton(FeatureClass fc, out string fid) {
			if (fc == null) {
				throw new ArgumentOutOfRangeException("fc");
			}
			return CreateCostFunctionSkeleton(new FeatureClass[] { fc }, out fid);
		}

		/// <summary>
		/// Creates a cost condition SQL skeleton from a set of features.
		/// </summary>
		/// <param name="featureClasses">A collection of <see cref="FeatureClass"/> instances for the tracing.</param>
		/// <param name="fid">Returns the SQL parameter name for the feature id.</param>
		/// <returns>A skeleton SQL expression which can be used for <see cref="LogicalTracing"/> cost conditions.</returns>
		/// <seealso cref="LogicalTracing"/>
		/// <seealso cref="LogicalTracing.LogicalTracing(LogicalTopology,TraceType,Direction,ICollection{string},ICollection{string},bool,TracingAlgorithm.IsCancelRequested)"/>
		public static string CreateCostFunctionSkeleton(IList<FeatureClass> featureClasses, out string fid) {
			if (featureClasses == null) {
				throw new ArgumentNullException("featureClasses");
			}
			// Same shape as the stop condition skeleton; the {n} slots are meant to be filled with
			// the cost expression for each class.
			fid = "&fid";
			if (featureClasses.Count == 0) {
				return "1";
			}
			StringBuilder builder = new StringBuilder();
			builder.Append("case ");
			for (int i = 0; i < featureClasses.Count; i++) {
				FeatureClass fc = featureClasses[i];
				if (fc == null) {
					throw new ArgumentException();
				}
				builder.Append("when &f_class_id=");
				builder.Append(fc.ID.ToString(CultureInfo.InvariantCulture));
				builder.AppendLine(" then (");
				builder.Append("  {");
				builder.Append(i.ToString(CultureInfo.InvariantCulture));
				builder.AppendLine("}");
				builder.Append(") ");
			}
			builder.Append("end");
			return builder.ToString();
		}
	}
}
