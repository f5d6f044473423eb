using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents a graph where nodes are <see cref="FeatureClass"/>es and edges are <see cref="Relation"/>s.
	/// </summary>
	public class FeatureSpider
	{
		private TBConnection connection;

		private Graph graph;

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureSpider"/> class.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
		[DelegationMethod]
		public FeatureSpider(TBConnection connection)
			: this(connection, (FeatureClass[])null)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureSpider"/> class.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="featureClasses">Array of initial <see cref="FeatureClass"/>es.</param>
		/// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>
		/// or <paramref name="featureClasses"/> contains one or more <c>null</c> elements.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="featureClasses"/> contains a <see cref="FeatureClass"/>
		/// which is not from <paramref name="connection"/>.</exception>
		[DelegationMethod]
		public FeatureSpider(TBConnection connection, params FeatureClass[] featureClasses)
			: this(connection, (ICollection<FeatureClass>)featureClasses)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureSpider"/> class.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="featureClasses">Initial <see cref="FeatureClass"/>es.</param>
		/// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>
		/// or <paramref name="featureClasses"/> contains one or more <c>null</c> elements.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="featureClasses"/> contains a <see cref="FeatureClass"/>
		/// which is not from <paramref name="connection"/>.</exception>
		[BlameCallerForException(typeof(ArgumentNullException))]
		[BlameCallerForException(typeof(ArgumentOutOfRangeException))]
		public FeatureSpider(TBConnection connection, ICollection<FeatureClass> featureClasses)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			this.connection = connection;

			graph = new Graph();
			if (featureClasses != null)
			{
				foreach (FeatureClass fc in featureClasses)
				{
					// Caller must be aware that array must not contain null elements.
					if (fc == null)
					{
						throw new ArgumentNullException();
					}
					// The AddFeatureClass throws ArgumentOutOfRangeException if fc is not from this.connection.
					this.AddFeatureClass(fc);
				}
			}
		}

		public TBConnection Connection { get { return connection; } }

		public ICollection<FeatureClass> FeatureClasses
		{
			get
			{
				List<FeatureClass> l = new List<FeatureClass>();
				foreach (Node n in graph.Nodes)
				{
					l.Add(n.FeatureClass);
				}
				return l;
			}
		}

		public ICollection<Relation> Relations
		{
			get
			{
				List<Relation> l = new List<Relation>();
				// A relation has one edge per direction, so it is deduplicated by ID here and
				// listed once.
				Autodesk.Map.IM.Collections.Generic.HashSet<long> relationIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
				foreach (Edge e in graph.Edges)
				{
					if (relationIds.Put(e.Relation.ID))
					{
						l.Add(e.Relation);
					}
				}
				return l;
			}
		}

		/// <summary>
		/// Adds a <see cref="FeatureClass"/> to this <see cref="FeatureSpider"/>. If <paramref name="fc"/> has one or more
		/// <see cref="Relation"/>s connecting it to other added <see cref="FeatureClass"/>es, those relations may be followed
		/// when finding <see cref="Feature"/>s.
		/// </summary>
		/// <param name="fc">The feature class to add.</param>
		/// <exception cref="ArgumentNullException"><paramref name="fc"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="fc"/> is not from this <see cref="FeatureSpider"/>'s
		/// database connection.</exception>
		public void AddFeatureClass(FeatureClass fc)
		{
			if (fc == null)
			{
				throw new ArgumentNullException("fc");
			}
			if (!connection.Equals(fc.Connection))
			{
				throw new ArgumentOutOfRangeException("fc");
			}
			Node node = graph[fc];
			if (node == null)
			{
				node = graph.AddNode(fc);

				// A relation becomes edges only once both of its classes are in the graph.
				// Whichever class is added second picks the relation up, so the order of
				// AddFeatureClass calls does not matter.
				foreach (Relation r in connection.Relations[fc.Name])
				{
					if (r.Active
						&& r.RelationBetweenFeatureClasses
						&& graph[r.ParentFeatureClass] != null
						&& graph[r.ChildFeatureClass] != null)
					{
						// Each relation is stored as two directed edges so that follow can allow
						// or refuse each direction separately.
						graph.AddEdge(r, /* parentToChild = */ true);
						graph.AddEdge(r, /* parentToChild = */ false);
					}
				}
			}
		}

		public ICollection<Relation> RelationsFor(FeatureClass fc)
		{
			// Caller must be aware that fc cannot be null.
			if (fc == null)
			{
				throw new ArgumentNullException("fc");
			}
			
			Node n = graph[fc];

			// Caller must be aware that given fc must be added to this earlier.
			if (n == null)
			{
				throw new ArgumentOutOfRangeException("fc");
			}

			List<Relation> relations = new List<Relation>();
			Autodesk.Map.IM.Collections.Generic.HashSet<long> relationIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

			foreach (Edge e in n.Edges)
			{
				if (relationIds.Put(e.Relation.ID))
				{
					relations.Add(e.Relation);
				}
			}
			return relations;
		}

		#region FindFeatures methods

		/// <summary>
		/// Finds related Feature:s for startFeatures. Note that given startFeatures are also included in response, and if this
		/// instance has other relation from parents to children, and associates given startFeature for parents, the returned
		/// collection will also contain those associated children. If parentToChild is false, then no such children will be
		/// included.
		/// </summary>
		/// <remarks>This is a special case of the more general
		/// <see cref="FindFeatures(ICollection{Feature},FeatureSpider.FollowRelation)"/> method. The following calls are
		/// equivalent:
		/// <code>
		/// FindFeatures(theStartFeatures, true, true)
		/// FindFeatures(theStartFeatures, new FollowRelation((r, dir) => { return true; } )
		/// </code></remarks>
		/// <param name="startFeatures">The starting set for the search for related Features. Note that all Features in this collection
		/// must belong to FeatureClasses that are known to this FeatureSpider instance in advance using AddFeatureClass method.</param>
		/// <param name="parentToChild">If true, the search follows relations from parent Features to child Features.</param>
		/// <param name="childToParent">If true, the search follows relations from child Features to parent Features.</param>
		/// <returns>A map of Feature instances by FeatureClasses, extending the original startFeatures by any Features that are
		/// connected to them directly or indirectly via relations added to this instance earlier.</returns>
		[DelegationMethod]
		public IDictionary<FeatureClass, ICollection<Feature>> FindFeatures(ICollection<Feature> startFeatures,
			bool parentToChild, bool childToParent)
		{
			// With neither direction allowed, the result is an empty map, not the start features
			// themselves.
			if (!parentToChild && !childToParent)
			{
				// no relations would be followed between related features
				return new MultiHashMap<FeatureClass, Feature, Feature[]>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
					ContainerManipulators.ArrayManipulator<Feature>.Instance);
			}
			else
			{
				return FindFeatures(startFeatures, CreateFollowRelation(parentToChild, childToParent));
			}
		}

		/// <summary>
		/// Finds related Feature:s for startFeatures. Note that given startFeatures are also included in response, and if this
		/// instance has other relation from parents to children, and associates given startFeature for parents, the returned
		/// collection will also contain those associated children.
		/// </summary>
		/// <param name="startFeatures">The starting set for the search for related Features. Note that all Features in this collection
		/// must belong to FeatureClasses that are known to this FeatureSpider instance in advance using AddFeatureClass method.</param>
		/// <param name="follow">The delegate used for determining if the search should follow a given relation.</param>
		/// <returns>A map of Feature instances by FeatureClasses, extending the original startFeatures by any Features that are
		/// connected to them directly or indirectly via relations added to this instance earlier.</returns>
		public IDictionary<FeatureClass, ICollection<Feature>> FindFeatures(ICollection<Feature> startFeatures,
			FeatureSpider.FollowRelation follow)
		{
			// Maps each fid to its known Feature instance, so that any same fid is stored only once.
			HashMap<long, Feature> allFeatures = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
			// At first, all given features must be added to the output.
			MultiHashMap<FeatureClass, long, List<long>> foundThisIteration = new MultiHashMap<FeatureClass, long, List<long>>(
				EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
				ContainerManipulators.CollectingListManipulator<long>.Instance);
			// Duplicate FIDs in startFeatures keep the first Feature instance. Only that instance
			// is returned.
			foreach (Feature f in startFeatures)
			{
				// The HashMap.Put returns true if and only if this HashMap did not contain a similar key before.
				if (allFeatures.Put(f.FID, f))
				{
					foundThisIteration.PutValue(f.FeatureClass, f.FID);
				}
			}
			// The FindFids does the real work by traversing thru all relevant FeatureClasses and related Features.
			IDictionary<FeatureClass, ICollection<long>> foundFidsThisIteration = FindFids(foundThisIteration, follow);

			// The foundFidsThisIteration contains all Features in the topology, even those who are not added
			// to allFeatures lookup above. When we traverse thru the foundFidsThisIteration, we need to take Feature objects
			// from allFeatures when possible, and only consider those Features that are missing.
			HashMap<FeatureClass, ICollection<Feature>> response = new HashMap<FeatureClass, ICollection<Feature>>(
				EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
			// reallyMissingFids is reused across classes and cleared after each fetch, so fids
			// from one class are never fetched through another class.
			List<long> reallyMissingFids = new List<long>();
			foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in foundFidsThisIteration)
			{
				List<Feature> featuresThisFC = new List<Feature>();
				FeatureClass currentFC = pair.Key;
				foreach (long currentFid in pair.Value)
				{
					Feature knownFeature;
					if (allFeatures.TryGetValue(currentFid, out knownFeature))
					{
						featuresThisFC.Add(knownFeature);
					}
					else
					{
						reallyMissingFids.Add(currentFid);
					}
				}
				// Now, featuresThisFC contains known Feature instances for this FeatureClass, and reallyMissingFids contains
				// fids of those Features that are not known (and thus must be fetched from database using the
				// currentFC.GetFeatures method).
				if (reallyMissingFids.Count != 0)
				{
					// Features missing from the start set are loaded from the database with lock
					// set to true.
					featuresThisFC.AddRange(currentFC.GetFeatures(/* lock = */ true, reallyMissingFids));
					reallyMissingFids.Clear();
				}
				// Classes with no features are left out of the response, so an empty start set
				// returns an empty map.
				if (featuresThisFC.Count != 0)
				{
					response.Add(pair.Key, featuresThisFC);
				}
			}
			return response;
		}

		#endregion // FindFeatures methods

		#region FindFids methods

		/// <summary>
		/// Finds related Feature:s for startFids. Note that given startFids are also included in response, and if this
		/// instance has other relation from parents to children, and associates given startFid for parents, the returned
		/// collection will also contain those associated children. If parentToChild is false, then no such children will be
		/// included.
		/// </summary>
		/// <remarks>This is a special case of the more general
		/// <see cref="FindFids(ICollection{KeyValuePair{FeatureClass, ICollection{long}}},FeatureSpider.FollowRelation)"/> method.
		/// The following calls are equivalent:
		/// <code>
		/// FindFids(theStartFids, true, true)
		/// FindFids(theStartFids, new FollowRelation((r, dir) => { return true; } )
		/// </code></remarks>
		/// <param name="startFids">The starting set for the search for related Features. Note that all FeatureClasses in the keys of
		/// this collection must be known to this FeatureSpider instance in advance using AddFeatureClass method.</param>
		/// <param name="parentToChild">If true, the search follows relations from parent Features to child Features.</param>
		/// <param name="childToParent">If true, the search follows relations from child Features to parent Features.</param>
		/// <returns>A map of fids by FeatureClasses, extending the original startFids by any Features that are
		/// connected to them directly or indirectly via relations added to this instance earlier.</returns>
		[DelegationMethod]
		public IDictionary<FeatureClass, ICollection<long>> FindFids(ICollection<KeyValuePair<FeatureClass, ICollection<long>>> startFids,
			bool parentToChild, bool childToParent)
		{
			// With neither direction allowed, the result is an empty map, not startFids.
			if (!parentToChild && !childToParent)
			{
				// no relations would be followed between related features
				return new MultiHashMap<FeatureClass, long, long[]>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
					ContainerManipulators.ArrayManipulator<long>.Instance);
			}
			else
			{
				return FindFids(startFids, CreateFollowRelation(parentToChild, childToParent));
			}
		}

		/// <summary>
		/// Expands startFids into every fid reachable under follow and returns the same map. The
		/// BTreeSet containers keep each class's fids sorted and free of duplicates, so a fid given
		/// twice in startFids is stored once.
		/// </summary>
		public IDictionary<FeatureClass, ICollection<long>> FindFids(ICollection<KeyValuePair<FeatureClass, ICollection<long>>> startFids,
			FeatureSpider.FollowRelation follow)
		{
			// Initially contains the startFids.
			MultiHashMap<FeatureClass, long, BTreeSet<long>> updatedExpression = new MultiHashMap<FeatureClass,
				long, BTreeSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
				new ContainerManipulators.BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance));
			
			foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in startFids)
			{
				updatedExpression.PutValues(pair.Key, pair.Value);
			}

			this.FindFidsAndAddThem(updatedExpression, follow);

			return updatedExpression;
		}

		/// <summary>
		/// Adds to fidMap, in place, every fid reachable from its current contents. Only edges that
		/// follow accepts are used, and classes reached through them are added to the working graph
		/// even if fidMap has no fids for them yet. An empty fidMap returns at once without
		/// building a graph or querying.
		/// </summary>
		public void FindFidsAndAddThem<T>(MultiHashMap<FeatureClass, long, T> fidMap,
			FeatureSpider.FollowRelation follow) where T : ICollection<long>
		{
			if (fidMap.ValuesCount == 0)
			{
				return;
			}

			// Create a new graph from FeatureClasses in fidMap
			Graph tree = new Graph();
			foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in fidMap)
			{
				tree.AddNode(pair.Key);
			}
			foreach (Edge edge in graph.Edges)
			{
				// Add an edge between nodes if specified in the follow parameter
				Relation relation = edge.Relation;
				if (follow.Invoke(relation, edge.ParentToChild))
				{
					if (tree[relation.ParentFeatureClass] == null)
					{
						tree.AddNode(relation.ParentFeatureClass);
					}
					if (tree[relation.ChildFeatureClass] == null)
					{
						tree.AddNode(relation.ChildFeatureClass);
					}
					tree.AddEdge(relation, edge.ParentToChild);
				}
			}

			// Edges removed to break cycles are kept here and followed separately after the sorted
			// pass on every round. Their relations therefore still take part in the search, only
			// outside the topological order.
			List<Edge> cycleEdges = new List<Edge>();
			// Detect all cycles in the tree and remove edges until the tree has no more cycles
			while (true)
			{
				// Only one cycle removal at a time, because when we remove edges of a cycle we could remove edge 
				// we need in another cycle
				ICollection<IList<Edge>> cycles = DetectCyclesInGraph(tree);
				if (cycles.Count == 0)
				{
					break;
				}
				foreach (IList<Edge> cycle in cycles)
				{
					// Each cycle drops the edge with the lowest signed graph id, parent-to-child
					// as +ID and child-to-parent as -ID, so the choice does not depend on
					// traversal order. For example, edges for relation 5 in both directions give
					// +5 and -5, and the -5 edge is removed.
					long lowestId = long.MaxValue;
					Edge lowestEdge = null;
					for (int i = 0; i < cycle.Count; i++)
					{
						Edge currentEdge = cycle[i];
						// The signed id matches the key that Graph uses for edges, so the two
						// directions of one relation compare as different values.
						long currentId = currentEdge.ParentToChild ? currentEdge.Relation.ID : -currentEdge.Relation.ID;
						if (i == 0 || currentId < lowestId)
						{
							lowestEdge = currentEdge;
							lowestId = currentId;
						}
					}
					// One edge may be present multiple times in the cycle, so check first that we do not try to remove one we have already removed
					if (tree[lowestEdge.Relation, lowestEdge.ParentToChild] != null)
					{
						tree.RemoveEdge(lowestEdge);
						cycleEdges.Add(lowestEdge);
					}
				}
			}

			// Sort the nodes topologically, so we can traverse the nodes in the correct order
			IList<Node> sortedNodes = SortNodesTopologically(tree);

			// On the first round the start fids are spread without recording them in a next set,
			// because all of them are already in fidMap. Later rounds pass stepMap, so fids found
			// by the sorted pass are added to the set being iterated and reach classes later in
			// the order during the same round.
			IDictionary<FeatureClass, ICollection<long>> stepMap = fidMap;
			HashMap<FeatureClass, ICollection<long>> next = new HashMap<FeatureClass, ICollection<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
			bool firstStep = true;

			// Each round begins only from the fids found in the previous round, held in next. The
			// loop ends once a round finds nothing new, and it must end because fidMap.PutValue
			// accepts each fid only once.
			while (true)
			{
				// This loop handles relations represented by sortedNodes
				for (int i = 0; i < sortedNodes.Count; i++)
				{
					Node currentNode = sortedNodes[i];
					ICollection<long> fids;
					if (stepMap.TryGetValue(currentNode.FeatureClass, out fids))
					{
						// On later rounds stepMap is both the source and the sink. The inner
						// FindFids copies fids before querying for exactly this reason.
						FindFids(currentNode, fids, fidMap, firstStep ? null : stepMap);
					}
				}

				// This loop handles cycles
				foreach (Edge cycleEdge in cycleEdges)
				{
					Relation relation = cycleEdge.Relation;
					if (cycleEdge.ParentToChild)
					{
						ICollection<long> fids;
						if (stepMap.TryGetValue(relation.ParentFeatureClass, out fids))
						{
							// We need to take a copy, since we are iterating it and we might
							// add new fids into it.
							long[] fidsArray = new long[fids.Count];
							fids.CopyTo(fidsArray, 0);

							FindFids(relation.ParentFeatureClass, fidsArray, relation, /* parentToChild = */ true, fidMap, next);
						}
					}
					else
					{
						ICollection<long> fids;
						if (stepMap.TryGetValue(relation.ChildFeatureClass, out fids))
						{
							// We need to take a copy, since we are iterating it and we might
							// add new fids into it.
							long[] fidsArray = new long[fids.Count];
							fids.CopyTo(fidsArray, 0);
							FindFids(relation.ChildFeatureClass, fidsArray, relation, /* parentToChild = */ false, fidMap, next);
						}
					}
				}
				// Only fids found through cycle edges go into next. Fids found by the sorted pass
				// on later rounds go into stepMap itself, which is consumed in the same round.
				if (next.Count == 0)
				{
					break;
				}
				firstStep = false;
				stepMap = next;
				next = new HashMap<FeatureClass, ICollection<long>>(next.Comparer);
			}
		}

		#endregion FindFids methods

		private static FeatureSpider.FollowRelation CreateFollowRelation(bool parentToChild, bool childToParent)
		{
			return delegate(Relation relation, bool followParentToChild)
			{
				return followParentToChild ? parentToChild : childToParent;
			};
		}

		/// <summary>
		/// Returns the cycles found from the first node that has any, or an empty collection if
		/// none is acyclic. Callers must run it again after removing edges, because cycles reached
		/// from other nodes are not reported in the same call.
		/// </summary>
		private static ICollection<IList<Edge>> DetectCyclesInGraph(Graph graph)
		{
			List<IList<Edge>> cycleListList = new List<IList<Edge>>();
			TracingAlgorithm traceAlg = new FindCyclesDFS();
			foreach (Node node in graph.Nodes)
			{
				TracingResult res;
				if (traceAlg.Trace(new ITopologyItem[] { node }, null, Direction.Forward, false, out res))
				{
					if (res.Item != null || res.Children == null)
					{
						throw new InvalidOperationException();
					}
					for (int i = 0; i < res.Children.Length; i++)
					{
						TracingResult tr = res.Children[i];
						List<Edge> cycleEdges = new List<Edge>();
						while (true)
						{
							// It must be true because our graph has only Edge and Node (it is not NetworkTree that may have
							// Edge joins), and FindCyclesDFS returns only after reached a Node (or not at all).
							if (tr.Item == null)
							{
								throw new InvalidOperationException();
							}
							Edge edge = tr.Item as Edge;
							// "StopFeature" edges are not real cycle edges
							if (edge != null)
							{
								cycleEdges.Add(edge);
							}
							if (tr.Children == null || tr.Children.Length == 0)
							{
								break;
							}
							// It must be true because we use the not-allowBranching version of the FindCyclesDFS class.
							if (tr.Children.Length != 1)
							{
								throw new InvalidOperationException();
							}
							tr = tr.Children[0];
						}
						// If cycle contained just one 'StopFeature' edge, cycleEdges can contain zero edges
						if (cycleEdges.Count == 0)
						{
							throw new InvalidOperationException();
						}
						cycleListList.Add(cycleEdges);
					}
					// Stopping at the first node with cycles keeps each round's cycles consistent
					// with the same graph state.
					if (cycleListList.Count != 0)
					{
						break;
					}
				}
			}
			return cycleListList;
		}

		/// <summary>
		/// Flattens the TopologicalSort result tree depth first with an explicit stack. Children
		/// are pushed in order, so the last child is visited first. The graph must already be
		/// acyclic, otherwise the trace fails and InvalidOperationException is thrown.
		/// </summary>
		private static IList<Node> SortNodesTopologically(Graph graph)
		{
			TracingAlgorithm a = new TopologicalSort();
			List<ITopologyItem> startPoints = new List<ITopologyItem>(graph.Nodes.Count);
			foreach (Node n in graph.Nodes)
			{
				startPoints.Add(n);
			}
			TracingResult tr;
			if (!a.Trace(startPoints, null, Direction.Forward, false, out tr))
			{
				throw new InvalidOperationException();
			}
			else
			{
				List<Node> nodes = new List<Node>();
				Stack<TracingResult> stack = new Stack<TracingResult>();
				while (true)
				{
					Node node = tr.Item as Node;
					if (node != null)
					{
						nodes.Add(node);
					}
					if (tr.Children != null)
					{
						for (int i = 0; i < tr.Children.Length; i++)
						{
							stack.Push(tr.Children[i]);
						}
					}
					if (stack.Count == 0)
					{
						break;
					}
					tr = stack.Pop();
				}
				return nodes;
			}
		}

		/// <summary>
		/// Find all the FIDs starting from startFids and NOT SEARCHING FURTHER ( see method SortNodesTopologically() ) 
		/// </summary>
		private void FindFids<T>(Node from, ICollection<long> fidsFrom, MultiHashMap<FeatureClass, long, T> allFeatures, 
			IDictionary<FeatureClass, ICollection<long>> foundThisIteration)
			where T : ICollection<long>
		{
			long[] fidsFromArray = null;
			foreach (Edge edge in from.Edges)
			{
				// Edges whose end is this node are stored on it too, but they lead toward this
				// node and are skipped here.
				if (edge.StartNode == from)
				{
					if (fidsFromArray == null)
					{
						fidsFromArray = new long[fidsFrom.Count];
						fidsFrom.CopyTo(fidsFromArray, 0);
					}
					FindFids(from.FeatureClass, fidsFromArray, edge.Relation, edge.ParentToChild, allFeatures, foundThisIteration);
				}
			}
		}

		/// <summary>
		/// Find all the FIDs starting from relation and fidsFrom. The fids are 
		/// automatically put in allFeatures database. The found Fids are also put into the foundThisIteration, unless
		/// it is null.
		/// </summary>
		private void FindFids<T>(FeatureClass fcFrom, ICollection<long> fidsFrom, Relation relation, bool parentToChild,
			MultiHashMap<FeatureClass, long, T> allFeatures, IDictionary<FeatureClass, ICollection<long>> foundThisIteration)
			where T : ICollection<long>
		{
			FeatureClass fcTo;
			Attribute fromAttribute, toAttribute;

			if (parentToChild && fcFrom.Equals(relation.ParentFeatureClass))
			{
				fcTo = relation.ChildFeatureClass; fromAttribute = fcFrom.Attributes[relation.ParentColumnName];
				toAttribute = fcTo.Attributes[relation.ChildColumnName];
			}
			else if (!parentToChild && fcFrom.Equals(relation.ChildFeatureClass))
			{
				fcTo = relation.ParentFeatureClass; fromAttribute = fcFrom.Attributes[relation.ChildColumnName];
				toAttribute = fcTo.Attributes[relation.ParentColumnName];
			}
			else
			{
				// Edge in graph cannot be used because its primary direction is opposite to given direction.
				return;
			}
			// This collects all matching condition to query.
			IEnumerable<KeyValuePair<string, IList<DataParameter>>> parameterizedQuery;

			///
			/// Prepare the command text
			/// 1. query all primary keys [Q]
			/// 2. by using IN statement for parameters [P]

			ISqlBuilder sqlBuilder = Factory.GetInstance((Connection)connection).CreateSqlBuilder(connection);
			StringBuilder command = new StringBuilder();
			// When the from column is the primary key, the to column holds from-fids directly. The
			// fids can then be matched against toAttribute without reading fcFrom's table.
			if (fromAttribute.Equals(fcFrom.Attributes.PrimaryKey))
			{
				// +--------------+----------------------+
				// |     query    |      parameters      |
				// +--------------+-----------------------
				// | Q1[c.p] =    |  param 1 ( p1 )      |
				// | Q1[c.p] =    |  param 2 ( p2 )      |
				// | Q1[c.p] =    |  param 3 ( p3 )      |
				// +--------------+----------------------+

				command.Append("select ");
				sqlBuilder.AppendAttributeName(command, fcTo.Attributes.PrimaryKey.IAttribute); 
				command.Append(" from ");
				sqlBuilder.AppendTableName(command, fcTo.ITable);
				command.Append(" where {0}");

				parameterizedQuery = ((Connection)connection).BuildMultipleInConditionsEnumerable(fidsFrom, toAttribute);
			}
			else if (toAttribute.Equals(fcTo.Attributes.PrimaryKey))
			{
				// +-----------------+-------------+------------------+
				// |     query       |    param    |      param       |
				// +-----------------+--------------------------------+
				// |  Q1[p] in ( Q2[p.c] ) where P1[c = p1]    | id in (.. )      | 
				// |  Q1[p] in ( Q2[p.c] ) where P2[c = p2]    | id in (.. )      | 
				// |  Q2[p] in ( Q2[p.c] ) where P3[c = p3]    | id in (.. )      | 
				// +-----------------+-------------+------------------+
				command.Append("select distinct ");
				sqlBuilder.AppendAttributeName(command, fromAttribute.IAttribute); 
				command.Append(" from ");
				sqlBuilder.AppendTableName(command, fcFrom.ITable); 
				command.Append(" f where ({0}) and exists (");
				command.Append("select 1 from ");
				sqlBuilder.AppendTableName(command, fcTo.ITable);
				command.Append(" where ");
				sqlBuilder.AppendAttributeName(command, toAttribute.IAttribute); 
				command.Append(" = f.");
				sqlBuilder.AppendAttributeName(command, fromAttribute.IAttribute); 
				command.Append(")");

				parameterizedQuery = ((Connection)connection).BuildMultipleInConditionsEnumerable(fidsFrom, fcFrom.Attributes.PrimaryKey);
			}
			else
			{
				// +----------------------+----------------------+
				// |     query1           |      parameters      |
				// +----------------------------------------------
				// |  Q1[p] in ( Q2[p.c] ) where P1[c = p1]    |
				// |  Q1[p] in ( Q2[p.c] ) where P2[c = p2]    |
				// |  Q2[p] in ( Q2[p.c] ) where P3[c = p3]    |
				// +----------------------+----------------------+
				command.Append("select ");
				sqlBuilder.AppendAttributeName(command, fcTo.Attributes.PrimaryKey.IAttribute);
				command.Append(" from ");
				sqlBuilder.AppendTableName(command, fcTo.ITable);
				command.Append(" where ");
				sqlBuilder.AppendAttributeName(command, toAttribute.IAttribute);
				command.Append(" in (select distinct ");
				sqlBuilder.AppendAttributeName(command, fromAttribute.IAttribute);
				command.Append(" from ");
				sqlBuilder.AppendTableName(command, fcFrom.ITable); 
				command.Append(" where {0})");

				parameterizedQuery
					= ((Connection)connection).BuildMultipleInConditionsEnumerable(fidsFrom, fcFrom.Attributes.PrimaryKey);
			}

			// finally fetching data from DL
			foreach (KeyValuePair<string, IList<DataParameter>> onePortion in parameterizedQuery)
			{
				// The template's {0} receives the IN condition text for one batch, and the fid
				// values travel as that batch's parameters. This keeps each statement within the
				// provider's parameter limits, however many fids there are.
				string realCommandText = string.Format(command.ToString(), onePortion.Key);
				using (Command myCommand = new Command(realCommandText, (Connection)connection))
				{
					myCommand.Parameters.AddRange(onePortion.Value);
					using (DataReader dataReader = myCommand.ExecuteReader())
					{
						while (dataReader.Read())
						{
							// Sometimes non-valid features might exist in the database, and we must be able to ignore them
							// Example of a non-valid feature is a record that has a null primary key value
							if (!dataReader.IsDBNull(0))
							{
								long fid = dataReader.GetInt64(0);
								// Only fids new to allFeatures go into foundThisIteration, which
								// keeps already known features from being expanded again.
								if (allFeatures.PutValue(fcTo, fid))
								{
									if (foundThisIteration != null)
									{
										ICollection<long> nextStep;
										if (!foundThisIteration.TryGetValue(fcTo, out nextStep))
										{
											nextStep = new List<long>();
											foundThisIteration.Add(fcTo, nextStep);
										}
										nextStep.Add(fid);
									}
								}
							}
						}
					}
				}
			}
		}

		private class Graph
		{
			private long sequence;
			private HashMap<FeatureClass, Node> nodes = new HashMap<FeatureClass, Node>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
			private HashMap<long, Edge> edges = new HashMap<long, Edge>(EqualityComparers.Int64EqualityComparer.Instance);

			public FeatureSpider.Node AddNode(FeatureClass fc)
			{
				if (fc == null)
				{
					throw new ArgumentNullException("fc");
				}
				if (nodes.ContainsKey(fc))
				{
					throw new ArgumentOutOfRangeException("fc");
				}
				// Nodes and edges share one sequence, so their Ids never collide within a graph,
				// which tracing relies on in IsIdenticalTo.
				FeatureSpider.Node node = new Node(++sequence, fc);
				nodes.Add(fc, node);
				return node;
			}

			public FeatureSpider.Node this[FeatureClass fc]
			{
				get
				{
					Node n;
					if (nodes.TryGetValue(fc, out n))
					{
						return n;
					}
					return null;
				}
			}

			public ICollection<Node> Nodes
			{
				get
				{
					return nodes.Values;
				}
			}

			public Edge AddEdge(Relation relation, bool parentToChild)
			{
				if (relation == null)
				{
					throw new ArgumentNullException("relation");
				}
				// The key is +ID for parent-to-child and -ID for child-to-parent, so both
				// directions of a relation can coexist. Adding the same direction twice throws.
				long graphId = parentToChild ? relation.ID : -relation.ID;
				if (edges.ContainsKey(graphId))
				{
					throw new ArgumentOutOfRangeException();
				}
				Node startNode = this[relation.ParentFeatureClass];
				Node endNode = this[relation.ChildFeatureClass];
				if ((startNode == null) || (endNode == null))
				{
					throw new ArgumentOutOfRangeException("relation");
				}
				Edge edge;
				if (parentToChild)
				{
					edge = new Edge(++sequence, relation, /* parentToChild = */ true, startNode, endNode);
				}
				else
				{
					// A child-to-parent edge starts at the child node, so StartNode is always the
					// node the edge is followed from.
					edge = new Edge(++sequence, relation, /* parentToChild = */ false, endNode, startNode);
				}
				startNode.Edges.Add(edge);
				// Add Edge to nodes only once
				if (startNode != endNode)
				{
					endNode.Edges.Add(edge);
				}
				edges.Add(graphId, edge);
				return edge;
			}

			public Edge this[Relation relation, bool parentToChild]
			{
				get
				{
					long graphId = parentToChild ? relation.ID : -relation.ID;
					Edge edge;
					if (edges.TryGetValue(graphId, out edge))
					{
						return edge;
					}
					return null;
				}
			}

			public ICollection<Edge> Edges
			{
				get
				{
					return edges.Values;
				}
			}

			public void RemoveEdge(Edge edge)
			{
				if (edge == null)
				{
					throw new ArgumentNullException();
				}
				long graphId = edge.ParentToChild ? edge.Relation.ID : -edge.Relation.ID;
				if (edge != edges[graphId])
				{
					throw new ArgumentOutOfRangeException("edge");
				}
				// Remove edge from graph edges
				edges.Delete(graphId);
				// Remove edge from start node edges
				for (int i = edge.StartNode.Edges.Count - 1; i >= 0; i--)
				{
					if (edge == edge.StartNode.Edges[i])
					{
						edge.StartNode.Edges.RemoveAt(i);
						break;
					}
				}
				// Remove edge from end node edges (Start and End can be parent or child depending on direction)
				if (edge.StartNode != edge.EndNode)
				{
					for (int i = edge.EndNode.Edges.Count - 1; i >= 0; i--)
					{
						if (edge == edge.EndNode.Edges[i])
						{
							edge.EndNode.Edges.RemoveAt(i);
							break;
						}
					}
				}
			}
		}

		private class Node : INode
		{
			private long id;
			private FeatureClass fc;
			private List<Edge> edges;

			public Node(long id, FeatureClass fc)
			{
				if (fc == null)
				{
					throw new ArgumentNullException("fc");
				}
				this.id = id;
				this.fc = fc;
				this.edges = new List<Edge>();
			}

			public FeatureClass FeatureClass { get { return fc; } }

			public List<Edge> Edges { get { return edges; } }

			ICollection<IEdge> INode.Edges
			{
				get
				{
					IEdge[] il = new IEdge[edges.Count];
					for (int i = 0; i < edges.Count; i++)
					{
						il[i] = edges[i];
					}
					return il;
				}
			}

			public double Cost { get { return 0.0; } }

			public long Id { get { return id; } }

			/// <summary>
			/// Unlike Edge, item is not checked for null here.
			/// </summary>
			public bool IsIdenticalTo(ITopologyItem item) { return id == item.Id; }

			public bool IsStopFeature { get { return false; } }
		}

		private class Edge : IEdge
		{
			private long id;
			private Relation relation;
			private bool parentToChild;
			private Node fromNode;
			private Node toNode;

			public Edge(long id, Relation relation, bool parentToChild, Node fromNode, Node toNode)
			{
				if (relation == null)
				{
					throw new ArgumentNullException("relation");
				}
				if (fromNode == null)
				{
					throw new ArgumentNullException("fromNode");
				}
				if (toNode == null)
				{
					throw new ArgumentNullException("toNode");
				}
				if (parentToChild)
				{
					if (!fromNode.FeatureClass.Equals(relation.ParentFeatureClass)
						|| !toNode.FeatureClass.Equals(relation.ChildFeatureClass))
					{
						throw new ArgumentOutOfRangeException("parentToChild");
					}
				}
				else
				{
					if (!fromNode.FeatureClass.Equals(relation.ChildFeatureClass)
						|| !toNode.FeatureClass.Equals(relation.ParentFeatureClass))
					{
						throw new ArgumentOutOfRangeException("parentToChild");
					}
				}
				this.id = id;
				this.relation = relation;
				this.parentToChild = parentToChild;
				this.fromNode = fromNode;
				this.toNode = toNode;
			}

			public Relation Relation { get { return relation; } }

			public bool ParentToChild { get { return parentToChild; } }

			public Node StartNode { get { return fromNode; } }

			public Node EndNode { get { return toNode; } }

			INode IEdge.EndNode { get { return toNode; } }
			INode IEdge.StartNode { get { return fromNode; } }

			public double Cost { get { return 1.0; } }

			public long Id { get { return id; } }

			public bool IsIdenticalTo(ITopologyItem item) { return item != null && id == item.Id; }

			public bool IsStopFeature { get { return false; } }
		}

		public delegate bool FollowRelation(Relation relation, bool parentToChild);
	}
}
