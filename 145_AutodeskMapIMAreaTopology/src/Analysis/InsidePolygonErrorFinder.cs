/*
 * Narrows area-topology error checks to features that touch or lie in a given geometry. Each Find
 * method first gathers candidate FIDs through GetCentroidFids, GetLineFids or GetPolygonFids. If
 * that set is empty it returns an empty list without querying. Otherwise it queries the feature
 * class once per chunk from Split(Connection), ANDing the chunk's FID IN-list with a correlated
 * SQL template. Polygon FIDs come from the SAREA and EAREA columns of edge rows whose lines are in
 * the area. With caching on, each FID set is computed once per instance and reused by every later
 * Find call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
	/// <summary>
	/// An implementation of <see cref="ErrorFinder"/> that analyzes only objects that are intersect with a given geometry.
	/// </summary>
	public class InsidePolygonErrorFinder : ErrorFinder
	{
		/// <summary>
		/// Each template below is filled with a table name through string.Format and refers to the
		/// outer row as f.FID. It only works when the outer QTable carries the alias "f". This one
		/// matches a centroid whose mapping row exists but has a null FID_TSUR.
		/// </summary>
		internal const string CENTROIDS_WITHOUT_POLYGON_CLAUSE = "exists (select 1 from {0} where FID_CENTROID = f.FID and FID_TSUR is null)";

		/// <summary>
		/// Matches a centroid that has no row at all in the mapping table, which is the complement
		/// of the existence part of the clause above.
		/// </summary>
		internal const string CENTROIDS_WITHOUT_TCEN_CLAUSE = "not exists (select 1 from {0} where FID_CENTROID = f.FID)";

		/// <summary>
		/// Matches a line whose FID never appears as FID_EDGE in the edge table.
		/// </summary>
		internal const string LINES_WITHOUT_TEDG_CLAUSE = "not exists (select 1 from {0} where FID_EDGE = f.FID)";

		/// <summary>
		/// Matches a line with an edge row where both SAREA and EAREA are null, so neither side
		/// refers to a polygon.
		/// </summary>
		internal const string HANGING_LINES_CLAUSE = "exists (select 1 from {0} where FID_EDGE = f.FID and SAREA is null and EAREA is null)";

		/// <summary>
		/// Filled with the error polygon table name, it matches a polygon listed there.
		/// FindPolygonsWithoutCentroids also uses it negated.
		/// </summary>
		internal const string ERROR_SURFACES_CLAUSE = "exists (select 1 from {0} where FID_TSUR = f.FID)";

		/// <summary>
		/// Matches a polygon with no mapping row referencing it through FID_TSUR.
		/// </summary>
		internal const string SURFACES_WITHOUT_CENTROID_CLAUSE = "not exists (select 1 from {0} where FID_TSUR = f.FID)";

		/// <summary>
		/// Counts mapping rows per polygon; two rows pointing at the same FID_TSUR already satisfy
		/// it.
		/// </summary>
		internal const string SURFACES_WITH_MULTIPLE_CENTROIDS_CLAUSE = "(select count(*) from {0} where FID_TSUR = f.FID) > 1";

		/// <summary>
		/// Area of interest passed to every spatial condition and spatial query service call; set
		/// once in the constructor and never null.
		/// </summary>
		private readonly Geometry graphPolygon;

		/// <summary>
		/// When true, the three FID sets below are kept for the life of the instance and never
		/// refreshed. Later database changes are then not seen by this finder.
		/// </summary>
		private readonly bool cacheIntermediatryResults;

		/// <summary>
		/// Null until GetLineFids first runs with caching enabled; reused by FindLinesWithoutTedg,
		/// FindHangingLines, FindInteractingLines and GetPolygonFids.
		/// </summary>
		private BTreeSet<long> cachedLineFids;

		/// <summary>
		/// Null until GetCentroidFids first runs with caching enabled.
		/// </summary>
		private BTreeSet<long> cachedCentroidFids;

		/// <summary>
		/// Null until GetPolygonFids first runs with caching enabled.
		/// </summary>
		private BTreeSet<long> cachedPolygonFids;

		/// <summary>
		/// Initializes a new instance of the <see cref="InsidePolygonErrorFinder"/> class.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="topology">The topology to repair.</param>
		public InsidePolygonErrorFinder([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, [NotNull] Geometry polygon) : this(connection, topology, polygon, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InsidePolygonErrorFinder"/> class.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="topology">The topology to repair.</param>
		public InsidePolygonErrorFinder([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, [NotNull] Geometry polygon, bool cacheIntermediaryResults) : base(connection, topology)
		{
			// Only the polygon is checked here; connection and topology go straight to the base
			// constructor.
			if (polygon == null)
			{
				throw new ArgumentNullException("polygon");
			}

			graphPolygon = polygon;
			cacheIntermediatryResults = cacheIntermediaryResults;
		}

		/// <summary>
		/// Finds all the centroids in topology that are not associated with any polygon.
		/// </summary>
		/// <returns>A feature-list containing the features found.</returns>
		public override FeatureList FindCentroidsWithoutPolygon()
		{
			FeatureList resultList = new FeatureList();

			// Candidate centroids in the area, already narrowed by the centroid filter expression
			// when one is set.
			BTreeSet<long> mbrCentroidFids = GetCentroidFids();
			if (mbrCentroidFids.Count != 0)
			{
				FeatureClass centroidClass = Topology.CentroidClass;
				FeatureClass centroidMappingClass = Topology.CentroidMappingClass;

				QTable qtCentroid = new QTable(centroidClass, "f");

				IEnumerable<long> centroidFids = mbrCentroidFids;

				// Split turns the IN-list into one or more conditions. Each is queried on its own,
				// and the results of all chunks are appended to the one list.
				foreach (Condition whereClause in Condition.In(new QField(qtCentroid, "FID"), centroidFids).Split(Connection))
				{
					// The subquery's f.FID binds to qtCentroid's alias "f". Renaming that alias
					// would break the correlation.
					Condition clause = whereClause & Condition.FromSql(string.Format(CENTROIDS_WITHOUT_POLYGON_CLAUSE, centroidMappingClass.Name));

					foreach (Feature centroid in centroidClass.GetFeatures(qtCentroid, null, clause))
					{
						resultList.Add(centroid);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Finds the centroids that have no entry in the centroid mapping table.
		/// </summary>
		/// <returns>Return the features</returns>
		public override FeatureList FindCentroidsWithoutTcen()
		{
			FeatureList resultList = new FeatureList();

			// Same chunked pattern as FindCentroidsWithoutPolygon, only the subquery is a NOT
			// EXISTS against the mapping table.
			BTreeSet<long> mbrCentroidFids = GetCentroidFids();
			if (mbrCentroidFids.Count != 0)
			{
				FeatureClass centroidClass = Topology.CentroidClass;
				FeatureClass centroidMappingClass = Topology.CentroidMappingClass;

				QTable qtCentroid = new QTable(centroidClass, "f");

				IEnumerable<long> centroidFids = mbrCentroidFids;

				foreach (Condition whereClause in Condition.In(new QField(qtCentroid, "FID"), centroidFids).Split(Connection))
				{
					Condition clause = whereClause & Condition.FromSql(string.Format(CENTROIDS_WITHOUT_TCEN_CLAUSE, centroidMappingClass.Name));

					foreach (Feature centroid in centroidClass.GetFeatures(qtCentroid, null, clause))
					{
						resultList.Add(centroid);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Find lines without Tedg
		/// </summary>
		/// <returns>Return the features</returns>
		public override FeatureList FindLinesWithoutTedg()
		{
			// Shared with FindHangingLines and, for non-2D lines, with FindInteractingLines. With
			// caching, all of them see the same set.
			BTreeSet<long> mbrLineFids = GetLineFids();

			FeatureList resultList = new FeatureList();

			if (mbrLineFids.Count != 0)
			{
				FeatureClass lineClass = Topology.LineClass;
				FeatureClass edgeClass = Topology.EdgeClass;

				QTable qtLine = new QTable(lineClass, "f");

				foreach (Condition whereClause in Condition.In(new QField(qtLine, "FID"), mbrLineFids).Split(Connection))
				{
					// Edge table name fills the template, so a line is reported when no edge row
					// carries its FID.
					Condition clause = whereClause & Condition.FromSql(string.Format(LINES_WITHOUT_TEDG_CLAUSE, edgeClass.Name));

					foreach (Feature line in lineClass.GetFeatures(qtLine, null, clause))
					{
						resultList.Add(line);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Finds lines whose edges have no polygon on either side.
		/// </summary>
		/// <returns>Return the features.</returns>
		public override FeatureList FindHangingLines()
		{
			BTreeSet<long> mbrFids = GetLineFids();

			FeatureList resultList = new FeatureList();

			if (mbrFids.Count != 0)
			{
				FeatureClass lineClass = Topology.LineClass;
				FeatureClass edgeClass = Topology.EdgeClass;

				QTable qtLine = new QTable(lineClass, "f");

				foreach (Condition whereClause in Condition.In(new QField(qtLine, "FID"), mbrFids).Split(Connection))
				{
					// Same line candidates as FindLinesWithoutTedg, but a line is reported when at
					// least one of its edge rows has both sides null.
					Condition clause = whereClause & Condition.FromSql(string.Format(HANGING_LINES_CLAUSE, edgeClass.Name));

					foreach (Feature line in lineClass.GetFeatures(qtLine, null, clause))
					{
						resultList.Add(line);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Finds the polygons that are recorded in the error polygon table.
		/// </summary>
		/// <returns>Return the features.</returns>
		public override FeatureList FindErrorPolygons()
		{
			// Polygon candidates are derived from edges of in-area lines, not from a spatial query
			// on the polygon class itself.
			BTreeSet<long> mbrPolygonFids = GetPolygonFids();

			FeatureList resultList = new FeatureList();

			if (mbrPolygonFids.Count != 0)
			{
				FeatureClass surfaceClass = Topology.PolygonClass;
				FeatureClass entityClass = Topology.ErrorPolygonClass;

				QTable qTsur = new QTable(surfaceClass, "f");

				foreach (Condition whereClause in Condition.In(new QField(qTsur, "FID"), mbrPolygonFids).Split(Connection))
				{
					// The error polygon table name fills the template, so only polygons already
					// recorded there are returned.
					Condition clause = whereClause & Condition.FromSql(string.Format(ERROR_SURFACES_CLAUSE, entityClass.Name));

					foreach (Feature surface in surfaceClass.GetFeatures(qTsur, null, clause))
					{
						resultList.Add(surface);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Find missing mapped centroids in polygons.
		/// </summary>
		/// <returns>Return the features.</returns>
		public override FeatureList FindPolygonsWithoutCentroids()
		{
			BTreeSet<long> mbrPolygonFids = GetPolygonFids();

			FeatureList resultList = new FeatureList();

			if (mbrPolygonFids.Count != 0)
			{
				FeatureClass surfaceClass = Topology.PolygonClass;
				FeatureClass centroidMappingClass = Topology.CentroidMappingClass;
				FeatureClass entityClass = Topology.ErrorPolygonClass;

				QTable qTsur = new QTable(surfaceClass, "f");

				foreach (Condition whereClause in Condition.In(new QField(qTsur, "FID"), mbrPolygonFids).Split(Connection))
				{
					// Polygons already in the error table are excluded, so a polygon found by
					// FindErrorPolygons is not reported here as well.
					Condition clause = whereClause & Condition.FromSql(string.Format(SURFACES_WITHOUT_CENTROID_CLAUSE, centroidMappingClass.Name)) & !Condition.FromSql(string.Format(ERROR_SURFACES_CLAUSE, entityClass.Name));

					foreach (Feature surface in surfaceClass.GetFeatures(qTsur, null, clause))
					{
						resultList.Add(surface);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Find polygons with more than one mapped centroid.
		/// </summary>
		/// <returns>Return the features found.</returns>
		public override FeatureList FindPolygonsWithMultipleCentroids()
		{
			BTreeSet<long> mbrPolygonFids = GetPolygonFids();

			FeatureList resultList = new FeatureList();

			if (mbrPolygonFids.Count != 0)
			{
				FeatureClass surfaceClass = Topology.PolygonClass;
				FeatureClass centroidMappingClass = Topology.CentroidMappingClass;

				QTable qTsur = new QTable(surfaceClass, "f");

				foreach (Condition whereClause in Condition.In(new QField(qTsur, "FID"), mbrPolygonFids).Split(Connection))
				{
					// A polygon with, for example, two mapping rows gives count 2 > 1 and is
					// returned.
					Condition clause = whereClause & Condition.FromSql(string.Format(SURFACES_WITH_MULTIPLE_CENTROIDS_CLAUSE, centroidMappingClass.Name));

					foreach (Feature surface in surfaceClass.GetFeatures(qTsur, null, clause))
					{
						resultList.Add(surface);
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Find interacting lines.
		/// </summary>
		/// <returns>The interaction finder for the lines.</returns>
		public override InteractionFinder FindInteractingLines()
		{
			FeatureClass lineClass = Topology.LineClass;

			LineLoader loader;

			// For 2D lines the loader receives the spatial condition itself rather than an FID
			// set, so the cached line FIDs are not used on this path. The mask matches
			// GetLineFids.
			if (lineClass.Dimensions == 2)
			{
				Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
				mask.CoveredBy = mask.Inside = mask.On = true;

				Condition clause = Condition.SpatialRelates(new QField(lineClass.Attributes.Geometry), graphPolygon, mask);

				// Support the topology zone filter definitions at the loop detection step
				string filter = Topology.LineFilterExpression.Trim();

				// An empty or whitespace filter adds nothing. Otherwise the filter text is ANDed
				// in as raw SQL.
				if (!string.IsNullOrEmpty(filter))
				{
					clause &= Condition.FromSql(filter);
				}

				loader = new LineLoader(lineClass, clause);
			}
			else
			{
				// Non-2D lines reuse GetLineFids, which has already applied the filter through
				// TopologyFilter, split into IN-list chunks.
				loader = new LineLoader(lineClass, new QField(lineClass.Attributes.PrimaryKey).In(GetLineFids()).Split(Connection));
			}

			// Doubles the line class tolerance; a tolerance of 0.005 becomes 0.01.
			Tolerance tolerance = Tolerance.Create(Topology.LineClass.SDOTolerance * 2, Topology.ArcLinearize);

			return new InteractionFinder(loader, tolerance);
		}

		private BTreeSet<long> GetCentroidFids()
		{
			// Cache hit returns the same set instance each time, so callers share it.
			if (cacheIntermediatryResults && cachedCentroidFids != null)
			{
				return cachedCentroidFids;
			}

			BTreeSet<long> fids = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);

			FeatureClass centroidClass = Topology.CentroidClass;

			string filter = Topology.CentroidFilterExpression.Trim();

			// For 2D centroids, AnyInteract and the filter go into one SQL query. Otherwise the
			// spatial query service finds centroids and the filter is applied afterwards through
			// TopologyFilter.
			if (centroidClass.Dimensions == 2)
			{
				Condition whereClause = Condition.AnyInteract(new QField(centroidClass.Attributes.Geometry), this.graphPolygon);
				if (!string.IsNullOrEmpty(filter))
				{
					whereClause &= Condition.FromSql(filter);
				}

				IEnumerable<Record> rows = new Query()
					.Select(new QField("FID"))
					.From(centroidClass)
					.Where(whereClause)
					.Execute(Connection);

				foreach (Record row in rows)
				{
					fids.Put(row.GetInt64(0).Value);
				}
			}
			else
			{
				ISpatialQueryService spatialQuerier = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

				Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
				// AnyInteract keeps centroids anywhere touching the geometry, unlike the line mask
				// used elsewhere in this class.
				mask.AnyInteract = true;

				SdoRelateParameter relateParams = new SdoRelateParameter(mask, double.NaN, double.NaN, "window");

				IEnumerable<Feature> features = spatialQuerier.GetFeatures(centroidClass, this.graphPolygon, relateParams);
				foreach (Feature feature in features)
				{
					fids.Put(feature.FID);
				}

				if (!string.IsNullOrEmpty(filter))
				{
					TopologyFilter filterTopology = new TopologyFilter(Topology, Connection);

					var topologyFilterFids = filterTopology.FilterFidCentroids(fids);

					// The unfiltered set is replaced by a new one holding only the FIDs that
					// FilterFidCentroids returned.
					fids = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);

					foreach (var fid in topologyFilterFids)
					{
						fids.Put(fid);
					}
				}
			}

			// The set is stored only after it is fully built. If a query throws, the cache stays
			// null and the next call computes it again.
			if (cacheIntermediatryResults)
			{
				cachedCentroidFids = fids;
			}

			return fids;
		}

		private BTreeSet<long> GetLineFids()
		{
			if (cacheIntermediatryResults && cachedLineFids != null)
			{
				return cachedLineFids;
			}

			BTreeSet<long> fids = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);

			FeatureClass lineClass = Topology.LineClass;

			string filter = Topology.LineFilterExpression.Trim();

			Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
			// CoveredBy, Inside and On keep lines lying within or on the geometry. A line that
			// crosses the boundary matches none of these three relations, so it is not selected.
			mask.CoveredBy = mask.Inside = mask.On = true;

			if (lineClass.Dimensions == 2)
			{
				// Support the topology zone filter definitions at the loop detection step
				Condition whereClause = Condition.SpatialRelates(new QField(lineClass.Attributes.Geometry), graphPolygon, mask);

				if (!string.IsNullOrEmpty(filter))
				{
					whereClause &= Condition.FromSql(filter);
				}

				IEnumerable<Record> rows = new Query()
					.Select(new QField("FID"))
					.From(lineClass)
					.Where(whereClause)
					.Execute(Connection);

				foreach (Record row in rows)
				{
					fids.Put(row.GetInt64(0).Value);
				}
			}
			else
			{
				ISpatialQueryService spatialQuerier = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

				SdoRelateParameter relateParams = new SdoRelateParameter(mask, double.NaN, double.NaN, "window");

				IEnumerable<Feature> features = spatialQuerier.GetFeatures(lineClass, this.graphPolygon, relateParams);
				foreach (Feature feature in features)
				{
					fids.Put(feature.FID);
				}

				// As for centroids, the filter is applied after the spatial query, here through
				// FilterFidLines.
				if (!string.IsNullOrEmpty(filter))
				{
					TopologyFilter filterTopology = new TopologyFilter(Topology, Connection);

					var topologyFilterFids = filterTopology.FilterFidLines(fids);

					fids = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);

					foreach (var fid in topologyFilterFids)
					{
						fids.Put(fid);
					}
				}
			}

			if (cacheIntermediatryResults)
			{
				cachedLineFids = fids;
			}

			return fids;
		}

		private BTreeSet<long> GetPolygonFids()
		{
			if (cacheIntermediatryResults && cachedPolygonFids != null)
			{
				return cachedPolygonFids;
			}

			BTreeSet<long> fids = new BTreeSet<long>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);

			FeatureClass lineClass = Topology.LineClass;

			// The single join path runs only for 2D lines without caching, and it does not apply
			// LineFilterExpression. The other path builds on GetLineFids, which does apply the
			// filter and also fills the line cache.
			if (lineClass.Dimensions == 2 && !cacheIntermediatryResults)
			{
				FeatureClass edgeClass = Topology.EdgeClass;

				QTable qtLines = new QTable(lineClass);
				QTable qtEdges = new QTable(edgeClass);

				Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
				mask.CoveredBy = mask.Inside = mask.On = true;

				// Absolute values are taken, so an edge storing -42 on one side and 42 on the
				// other yields polygon FID 42 once in the set.
				IEnumerable<Record> rows = new Query()
					.Select(new QField(qtEdges, "SAREA").Abs(), new QField(qtEdges, "EAREA").Abs())
					.From(qtLines, qtEdges)
					.Where(
						new QField(qtLines, "FID") == new QField(qtEdges, "FID_EDGE")
						& Condition.SpatialRelates(new QField(qtLines, lineClass.Attributes.Geometry.Name),
						  graphPolygon, mask)
					)
					.Execute(Connection);

				foreach (Record row in rows)
				{
					// A null side means the edge has no polygon there, and it adds nothing.
					if (row.GetInt64(0) != null)
					{
						fids.Put(row.GetInt64(0).Value);
					}

					if (row.GetInt64(1) != null)
					{
						fids.Put(row.GetInt64(1).Value);
					}
				}
			}
			else
			{
				FeatureClass edgeClass = Topology.EdgeClass;

				QTable qtEdges = new QTable(edgeClass);

				// Edge rows are fetched by FID_EDGE, one query per chunk of the in-area line FIDs.
				IEnumerable<Condition> queryChunks = new QField(qtEdges, "FID_EDGE").In(GetLineFids()).Split(Connection);

				foreach (Condition queryChunk in queryChunks)
				{
					IEnumerable<Record> rows = new Query()
						.Select(new QField(qtEdges, "SAREA").Abs(), new QField(qtEdges, "EAREA").Abs())
						.From(qtEdges)
						.Where(queryChunk)
						.Execute(Connection);

					foreach (Record row in rows)
					{
						if (row.GetInt64(0) != null)
						{
							fids.Put(row.GetInt64(0).Value);
						}

						if (row.GetInt64(1) != null)
						{
							fids.Put(row.GetInt64(1).Value);
						}
					}
				}
			}

			// Caching also happens on the join path, but that path is skipped whenever caching is
			// on, so a cached polygon set always comes from the chunked edge queries.
			if (cacheIntermediatryResults)
			{
				cachedPolygonFids = fids;
			}

			return fids;
		}
	}
}
