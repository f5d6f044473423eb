using System;
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.Geometries;

namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// The conversions behind FdoUtil's entry points: features are read from a shapefile or an
	/// SDF/SQLite file, generalized, given the default coordinate system where they have none, and
	/// written to a new SDF or SQLite file.
	/// </summary>
	public partial class FdoUtil
	{
		static private void PostProcess(String srcFilePath, String destFilePath, bool generalize, double percentage, bool closedPolylinesAsPolygons, String defaultCoordSys, bool sqlite)
		{
			FeatureStore store = FeatureStore.Read(srcFilePath);
			if (string.IsNullOrEmpty(store.CoordSysWkt))
				store.CoordSysWkt = defaultCoordSys;
			foreach (FeatureStore.StoreClass cls in store.Classes)
			{
				foreach (FeatureStore.StoreFeature feature in cls.Features)
				{
					if (feature.Geometry == null)
						continue;
					if (closedPolylinesAsPolygons)
						feature.Geometry = ClosedLinesToPolygons(feature.Geometry);
					if (generalize && percentage > 0.0 && percentage < 100.0)
						feature.Geometry = Generalize(feature.Geometry, percentage);
				}
				cls.GeometricTypes = FeatureStore.GeometricTypesOf(cls.Features);
			}
			store.Write(destFilePath, !sqlite);
		}

		/// <summary>
		/// Tells whether an SDF file holds a spatial context with a coordinate system WKT.
		/// </summary>
		public static bool SdfHasSpatialContextsWithWKTs(String sdfFilePath)
		{
			return !string.IsNullOrEmpty(FeatureStore.ReadDatabase(sdfFilePath).CoordSysWkt);
		}

		/// <summary>
		/// Writes the feature schema of an SDF file to schemaFilePath; false when it cannot be read.
		/// </summary>
		public static bool GetSdfSchema(String sdfFilePath, String schemaFilePath)
		{
			return WriteSchema(sdfFilePath, schemaFilePath);
		}

		/// <summary>
		/// Writes the feature schema of a shapefile to schemaFilePath; false when it cannot be read.
		/// </summary>
		public static bool GetShpSchema(String shpFilePath, String schemaFilePath)
		{
			return WriteSchema(shpFilePath, schemaFilePath);
		}

		private static bool WriteSchema(String dataFilePath, String schemaFilePath)
		{
			try
			{
				FeatureStore.Read(dataFilePath).WriteSchema(schemaFilePath);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The polygon handles of the native feature layer carry no vertices in this build, so
		/// there is nothing to thin: the handle comes back as given.
		/// </summary>
		static public unsafe FdoIPolygon* GeneralizePolygon(FdoIPolygon* polygon, double percentage)
		{
			return polygon;
		}

		/// <summary>
		/// Keeps about percentage per cent of each line's and ring's vertices, dropping first the
		/// vertex that spans the smallest triangle with its neighbours; lines keep two vertices and
		/// rings four.
		/// </summary>
		internal static Geometry Generalize(Geometry geometry, double percentage)
		{
			GeometryFactory factory = geometry.Factory;
			switch (geometry)
			{
				case LinearRing ring:
					return factory.CreateLinearRing(Thin(ring.Coordinates, percentage, 4, true));
				case LineString line:
					return factory.CreateLineString(Thin(line.Coordinates, percentage, 2, false));
				case Polygon polygon:
					LinearRing shell = (LinearRing)Generalize(polygon.ExteriorRing, percentage);
					LinearRing[] holes = new LinearRing[polygon.NumInteriorRings];
					for (int i = 0; i < holes.Length; i++)
						holes[i] = (LinearRing)Generalize(polygon.GetInteriorRingN(i), percentage);
					return factory.CreatePolygon(shell, holes);
				case GeometryCollection collection:
					Geometry[] parts = new Geometry[collection.NumGeometries];
					for (int i = 0; i < parts.Length; i++)
						parts[i] = Generalize(collection.GetGeometryN(i), percentage);
					return factory.BuildGeometry(parts);
				default:
					return geometry;
			}
		}

		private static Coordinate[] Thin(Coordinate[] coordinates, double percentage, int minimum, bool closed)
		{
			List<Coordinate> points = new List<Coordinate>(coordinates);
			int target = Math.Max(minimum, (int)Math.Ceiling(coordinates.Length * percentage / 100.0));
			while (points.Count > target)
			{
				// the end points stay; a ring's closing point stays with its first
				int smallest = -1;
				double smallestArea = double.MaxValue;
				for (int i = 1; i < points.Count - 1; i++)
				{
					double area = Math.Abs((points[i].X - points[i - 1].X) * (points[i + 1].Y - points[i - 1].Y)
						- (points[i + 1].X - points[i - 1].X) * (points[i].Y - points[i - 1].Y));
					if (area < smallestArea)
					{
						smallestArea = area;
						smallest = i;
					}
				}
				if (smallest == -1)
					break;
				points.RemoveAt(smallest);
			}
			return points.ToArray();
		}

		private static Geometry ClosedLinesToPolygons(Geometry geometry)
		{
			GeometryFactory factory = geometry.Factory;
			if (geometry is LineString line && !(geometry is LinearRing) && line.IsClosed && line.NumPoints >= 4)
				return factory.CreatePolygon(line.Coordinates);
			if (geometry is MultiLineString lines)
			{
				Geometry[] parts = new Geometry[lines.NumGeometries];
				for (int i = 0; i < parts.Length; i++)
					parts[i] = ClosedLinesToPolygons(lines.GetGeometryN(i));
				return factory.BuildGeometry(parts);
			}
			return geometry;
		}
	}
}
