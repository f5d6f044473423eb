using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
	/// <summary>
	/// Implementation of the <see cref="IElementFinder"/> interface.
	/// </summary>
	public class ElementFinder : IElementFinder
	{
		private readonly TBConnection connection;
		private readonly Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology;

		/// <summary>
		/// Creates a new <see cref="ElementFinder"/> instance.
		/// </summary>
		/// <param name="connection">The <see cref="TBConnection"/> for feature class and table access.</param>
		/// <param name="topology">The <see cref="Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology"/> containing the topology element classes.</param>
		public ElementFinder(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology)
		{
			this.connection = connection;
			this.topology = topology;
		}

		/// <summary>
		/// Returns left polygon of line with fid fidLine.
		/// </summary>
		/// <param name="fidLine">The fid of the line whose left polygon is asked.</param>
		/// <returns>A <see cref="Feature"/> representing the left polygon. Null if it does not exist.</returns>
		public Feature LeftPolygon(long fidLine)
		{
			var polyClass = connection.FeatureClasses[topology.PolygonClass.ID];
			var t = new QTable(polyClass, "f");
			var f = new QField(t, "FID");

			var edgeClass = new QTable(topology.EdgeClass.Name, "e");
			var fEdge = new QField(edgeClass, "FID_EDGE");
			var fLeftPoly = new QField(edgeClass, "EAREA");

			// The sign is dropped, so -7 and 7 ask for the same line. The polygon is then matched
			// against EAREA in either sign, since the edge row may hold the polygon fid negated.
			fidLine = Math.Abs(fidLine);

			// Only the first match is returned; null when the edge or the polygon is missing.
			foreach (var f1 in polyClass.GetFeatures(t, new[] { edgeClass }, fEdge == fidLine & (f == fLeftPoly | f == -fLeftPoly)))
				return f1;

			return null;
		}

		/// <summary>
		/// Returns right polygon of line with fid fidLine.
		/// </summary>
		/// <param name="fidLine">The fid of the line whose right polygon is asked.</param>
		/// <returns>A <see cref="Feature"/> representing the right polygon. Null if it does not exist.</returns>
		public Feature RightPolygon(long fidLine)
		{
			var polyClass = connection.FeatureClasses[topology.PolygonClass.ID];
			var t = new QTable(polyClass, "f");
			var f = new QField(t, "FID");

			var edgeClass = new QTable(topology.EdgeClass.Name, "e");
			var fEdge = new QField(edgeClass, "FID_EDGE");
			// SAREA is read as the right-hand polygon, mirroring EAREA for the left.
			var fRightPoly = new QField(edgeClass, "SAREA");

			fidLine = Math.Abs(fidLine);

			foreach (var f1 in polyClass.GetFeatures(t, new[] { edgeClass }, fEdge == fidLine & (f == fRightPoly | f == -fRightPoly)))
				return f1;

			return null;
		}

		/// <summary>
		/// Returns all lines bordering polygon with fid fidPolygon.
		/// </summary>
		/// <param name="fidPolygon">The fid of the polygon whose bordering lines are asked.</param>
		/// <returns>A <see cref="FeatureList"/> representing the requested lines. Never returns null. If features do not exist (or the polygon is itself missing), and empty feature list is returned.</returns>
		public FeatureList LinesBordering(long fidPolygon)
		{
			var lineClass = connection.FeatureClasses[topology.LineClass.ID];
			var t = new QTable(lineClass, "f");
			var f = new QField(t, "FID");

			var edgeClass = new QTable(topology.EdgeClass.Name, "e");
			var fEdge = new QField(edgeClass, "FID_EDGE");
			var fRightPoly = new QField(edgeClass, "SAREA");
			var fLeftPoly = new QField(edgeClass, "EAREA");

			var result = new FeatureList();

			fidPolygon = Math.Abs(fidPolygon);

			// Line rows are joined to edge rows by fid. The polygon fid is accepted in either sign
			// on either side, so a line counts once for each side it borders.
			foreach (var f1 in lineClass.GetFeatures(t, new[] { edgeClass }, (fRightPoly == fidPolygon | fRightPoly == -fidPolygon | fLeftPoly == fidPolygon | fLeftPoly == -fidPolygon) & f == fEdge))
				result.Add(f1);

			return result;
		}

		/// <summary>
		/// Returns line fids bordering one of the polygons with the specified fids.
		/// </summary>
		/// <param name="fidPolygons">List of <see cref="Int64"/> containing the fids of the polygon which borders the lines to return.</param>
		/// <returns><see cref="ICollection{T}"/> of <see cref="Int64"/> containing the fids of the qualifying lines.</returns>
		public ICollection<long> LineFidsBordering(ICollection<long> fidPolygons)
		{
			var tLine = new QTable(topology.LineClass.Name, "f");
			var fLine = new QField(tLine, "FID");

			var tEdge = new QTable(topology.EdgeClass.Name, "e");
			var fEdge = new QField(tEdge, "FID_EDGE");
			var fRightPoly = new QField(tEdge, "SAREA");
			var fLeftPoly = new QField(tEdge, "EAREA");

			var polys = new List<long>();
			// Each fid is added together with its negation, e.g. {5, 9} becomes {5, -5, 9, -9}.
			// This doubles the list that the splitter has to chunk.
			foreach (long fid in fidPolygons) {
				polys.Add(fid);
				polys.Add(-fid);
			}

			// Split breaks a long IN list into several conditions small enough for the connection.
			// The two lists can come back with different chunk counts.
			var conds1 = fRightPoly.In(polys).Split(connection).ToList();
			var conds2 = fLeftPoly.In(polys).Split(connection).ToList();

			// if query count splitter returned more conditions for one of the
			// conditions, we pad the others with conditions that always evaluate
			// as false...
			while (conds1.Count < conds2.Count) { conds1.Add(Condition.False); }
			while (conds1.Count > conds2.Count) { conds2.Add(Condition.False); }

			// The set removes duplicate fids that appear in several chunks or match on both sides,
			// and keeps the result sorted.
			var fidLines = new BTreeSet<long>(Comparers.Int64Comparer.Instance);

			// Each pass runs one query for chunk i of both sides. The padding guarantees every
			// chunk of either side is used exactly once.
			for (int i = 0; i < conds1.Count; i++) {
				foreach (var r in new Query().Select(fLine)
					.From(tLine, tEdge)
					.Where((conds1[i] | conds2[i]) & fLine == fEdge)
					.Execute(connection)) {

					fidLines.Put(r.GetInt64(0).Value);

				}
			}
			return fidLines;
		}

		/// <summary>
		/// Returns polygon containing centroid with fid fidCentroid.
		/// </summary>
		/// <param name="fidCentroid">The fid of the polygon centroid.</param>
		/// <returns>A <see cref="Feature"/> representing the polygon containing the centroid. Null if the polygon, or the centroid-mapping are missing.</returns>
		public Feature PolygonContaining(long fidCentroid)
		{
			var polyClass = connection.FeatureClasses[topology.PolygonClass.ID];
			var tPoly = new QTable(polyClass, "f");
			var fPoly = new QField(tPoly, "FID");
			var tCMap = new QTable(topology.CentroidMappingClass.Name, "c");
			var fCent = new QField(tCMap, "FID_CENTROID");
			var fMapPoly = new QField(tCMap, "FID_TSUR");

			// The centroid fid is matched exactly as given, with no sign folding. Only the first
			// mapped polygon is returned.
			foreach (var f1 in polyClass.GetFeatures(tPoly, new[] { tCMap }, fCent == fidCentroid & fPoly == fMapPoly))
				return f1;

			return null;
		}

		/// <summary>
		/// Returns polygon fids containing of any of the passed centroids
		/// </summary>
		/// <param name="fidCentroids">The fids of the polygon centroids.</param>
		/// <returns>A <see cref="BTreeSet{T}"/> representing the fids of the polygons containing centroid. Return empty list if no polygons found or the centroid-mapping are missing.</returns>
		public ICollection<long> PolygonFidsContaining(ICollection<long> fidCentroids)
		{
			var tPoly = new QTable(topology.PolygonClass.Name, "f");
			var fPoly = new QField(tPoly, "FID");
			var tCMap = new QTable(topology.CentroidMappingClass.Name, "c");
			var fCent = new QField(tCMap, "FID_CENTROID");
			var fMapPoly = new QField(tCMap, "FID_TSUR");
			var polygonSet = new BTreeSet<long>(Comparers.Int64Comparer.Instance);

			// One query runs per chunk. The set collects polygons reached from several centroids
			// only once.
			foreach (var cond in fCent.In(fidCentroids).Split(connection))
			{
				foreach (var r in new Query().Select(fPoly)
					.From(tPoly, tCMap)
					.Where(cond & fPoly == fMapPoly)
					.Execute(connection))
					polygonSet.Put(r.GetInt64(0).Value);
			}

			return polygonSet;
		}

		/// <summary>
		/// Returns centroids inside polygon with fid fidPolygon.
		/// </summary>
		/// <param name="fidPolygon">The fid of the polygon whose centroids are asked.</param>
		/// <returns>A <see cref="FeatureList"/> representing the centroids inside the polygon. Can be empty in case of error.</returns>
		public FeatureList CentroidsInside(long fidPolygon)
		{
			var centClass = connection.FeatureClasses[topology.CentroidClass.ID];
			var tCent = new QTable(centClass, "f");
			var fCent = new QField(tCent, "FID");
			var tCMap = new QTable(topology.CentroidMappingClass.Name, "c");
			var fPolyCent = new QField(tCMap, "FID_CENTROID");
			var fMapPoly = new QField(tCMap, "FID_TSUR");

			var result = new FeatureList();

			// fidPolygon is compared with FID_TSUR exactly as given; unlike the edge lookups, its
			// sign is not folded here.
			foreach (var f1 in centClass.GetFeatures(tCent, new[] { tCMap }, fMapPoly == fidPolygon & fPolyCent == fCent))
				result.Add(f1);

			return result;
		}

		/// <summary>
		/// Returns all centroid fids inside the requested polygons
		/// </summary>
		/// <param name="fidPolygons">List of <see cref="Int64"/> containing the fids of the polygons whose centroids are asked.</param>
		/// <returns>A <see cref="BTreeSet{T}"/> representing the fids of centroids inside the polygon. Can be empty, in case of no features are found.</returns>
		public ICollection<long> CentroidsFidsInside(ICollection<long> fidPolygons)
		{
			var tCent = new QTable(topology.CentroidClass.Name, "f");
			var fCent = new QField(tCent, "FID");
			var tCMap = new QTable(topology.CentroidMappingClass.Name, "c");
			var fCentPoly = new QField(tCMap, "FID_CENTROID");
			var fMapPoly = new QField(tCMap, "FID_TSUR");

			var centroidsSet = new BTreeSet<long>(Comparers.Int64Comparer.Instance);

			// The polygon list is chunked by the connection, as in PolygonFidsContaining.
			// Centroids are collected into a sorted set, so repeats across chunks vanish.
			foreach (var cond in fMapPoly.In(fidPolygons).Split(connection))
			{
				foreach (var r in new Query().Select(fCent)
					.From(tCent, tCMap)
					.Where(cond & fCentPoly == fCent)
					.Execute(connection))
					centroidsSet.Put(r.GetInt64(0).Value);
			}

			return centroidsSet;
		}

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Disposes the object, where <paramref name="disposing"/> controls the disposal of any "native" resources.
		/// </summary>
		/// <param name="disposing">True when "native" resources should be disposed, false otherwise.</param>
		protected virtual void Dispose(bool disposing) { }
	}
}
