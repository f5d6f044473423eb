/*
 * Reports area topology errors for the whole topology rather than for a region. Each Find method
 * fills a SQL clause format shared with InsidePolygonErrorFinder with the name of a related table.
 * Where a filter expression is set, it is added to the clause, and the checked class is queried
 * under the alias "f". Polygon checks take no filter. FindInteractingLines works differently: it
 * returns an InteractionFinder that loads the filtered lines that have geometry through a
 * LineLoader.
 */
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
	/// <summary>
	/// An implementation of <see cref="ErrorFinder"/> that analyzes all objects of the topology, with the same checks
	/// as <see cref="InsidePolygonErrorFinder"/> but no spatial region; the topology's centroid and line filters apply.
	/// </summary>
	public class GlobalErrorFinder : ErrorFinder
	{
		public GlobalErrorFinder([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology) : base(connection, topology)
		{
		}

		public override FeatureList FindCentroidsWithoutPolygon()
		{
			return Find(Topology.CentroidClass, Topology.CentroidFilterExpression, InsidePolygonErrorFinder.CENTROIDS_WITHOUT_POLYGON_CLAUSE, Topology.CentroidMappingClass);
		}

		public override FeatureList FindCentroidsWithoutTcen()
		{
			return Find(Topology.CentroidClass, Topology.CentroidFilterExpression, InsidePolygonErrorFinder.CENTROIDS_WITHOUT_TCEN_CLAUSE, Topology.CentroidMappingClass);
		}

		public override FeatureList FindLinesWithoutTedg()
		{
			return Find(Topology.LineClass, Topology.LineFilterExpression, InsidePolygonErrorFinder.LINES_WITHOUT_TEDG_CLAUSE, Topology.EdgeClass);
		}

		public override FeatureList FindHangingLines()
		{
			return Find(Topology.LineClass, Topology.LineFilterExpression, InsidePolygonErrorFinder.HANGING_LINES_CLAUSE, Topology.EdgeClass);
		}

		public override FeatureList FindErrorPolygons()
		{
			// No filter is passed, so every polygon of the class is checked against the error
			// polygon table.
			return Find(Topology.PolygonClass, null, InsidePolygonErrorFinder.ERROR_SURFACES_CLAUSE, Topology.ErrorPolygonClass);
		}

		public override FeatureList FindPolygonsWithoutCentroids()
		{
			// Polygons listed in the error polygon table are left to FindErrorPolygons.
			QTable qTsur = new QTable(Topology.PolygonClass, "f");
			// The clause holds for a polygon that the centroid mapping lacks and that the error
			// polygon table does not list; each format gets its table name filled into {0}.
			Condition clause = Condition.FromSql(string.Format(InsidePolygonErrorFinder.SURFACES_WITHOUT_CENTROID_CLAUSE, Topology.CentroidMappingClass.Name))
				& !Condition.FromSql(string.Format(InsidePolygonErrorFinder.ERROR_SURFACES_CLAUSE, Topology.ErrorPolygonClass.Name));
			return Topology.PolygonClass.GetFeatures(qTsur, null, clause).ToFeatureList();
		}

		public override FeatureList FindPolygonsWithMultipleCentroids()
		{
			return Find(Topology.PolygonClass, null, InsidePolygonErrorFinder.SURFACES_WITH_MULTIPLE_CENTROIDS_CLAUSE, Topology.CentroidMappingClass);
		}

		public override InteractionFinder FindInteractingLines()
		{
			FeatureClass lineClass = Topology.LineClass;
			// Lines without geometry are excluded in the query itself, so the loader never
			// receives them.
			Condition clause = !Condition.IsNull(new QField(lineClass.Attributes.Geometry));
			// A filter of only spaces trims to empty and adds no condition.
			string filter = Topology.LineFilterExpression.Trim();
			if (!string.IsNullOrEmpty(filter))
			{
				clause &= Condition.FromSql(filter);
			}

			// The tolerance is twice the class's SDO tolerance, so 0.005 gives 0.01; arcs are
			// linearized by the topology's setting.
			Tolerance tolerance = Tolerance.Create(lineClass.SDOTolerance * 2, Topology.ArcLinearize);
			return new InteractionFinder(new LineLoader(lineClass, clause), tolerance);
		}

		/// <summary>
		/// The features of <paramref name="featureClass"/> (alias "f") that meet the clause, its {0} filled with the name of <paramref name="table"/>.
		/// </summary>
		private FeatureList Find(FeatureClass featureClass, string filter, string clauseFormat, FeatureClass table)
		{
			QTable qTable = new QTable(featureClass, "f");
			Condition clause = Condition.FromSql(string.Format(clauseFormat, table.Name));
			// A null, empty or blank filter leaves the clause as it is; otherwise the trimmed
			// filter is ANDed to it.
			if (!string.IsNullOrEmpty(filter) && filter.Trim().Length > 0)
			{
				clause &= Condition.FromSql(filter.Trim());
			}

			return featureClass.GetFeatures(qTable, null, clause).ToFeatureList();
		}
	}
}
