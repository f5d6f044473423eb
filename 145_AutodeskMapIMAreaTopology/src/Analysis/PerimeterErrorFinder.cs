using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
	/// <summary>
	/// An <see cref="InsidePolygonErrorFinder"/> over the geometry of a job perimeter.
	/// </summary>
	public class PerimeterErrorFinder : InsidePolygonErrorFinder
	{
		public PerimeterErrorFinder([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, [NotNull] JobPerimeter perimeter, bool cacheIntermediaryResults)
			: base(connection, topology, perimeter.Geometry, cacheIntermediaryResults)
		{
		}

		/// <summary>
		/// The perimeter of <paramref name="job"/> that bounds the checks of <paramref name="topology"/>: the job's perimeter of this
		/// topology, else a system perimeter (no topology) of the polygon class's perimeter class, else a system perimeter
		/// of no feature class; null when the job has none of these.
		/// </summary>
		public static JobPerimeter GetPerimeter([NotNull] Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, [NotNull] Job job)
		{
			JobPerimeter[] perimeters = job.GetJobPerimeters();
			long perimeterFcId = topology.PolygonClass.PerimeterFeatureClassID;

			return perimeters.FirstOrDefault(p => p.TopologyID == topology.ID)
				?? (perimeterFcId < 0 ? null : perimeters.FirstOrDefault(p => p.TopologyID < 0 && p.FeatureClassID == perimeterFcId))
				?? perimeters.FirstOrDefault(p => p.TopologyID < 0 && p.FeatureClassID < 0);
		}
	}
}
