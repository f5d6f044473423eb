using System;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic.Exceptions;
using InvalidGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException;

namespace Autodesk.Map.IM.Graphic {
	public static class Extensions {



		/// <summary> Convert Autodesk.Map.IM.PlaneGeometry.Point2D to Autodesk.Map.IM.Graphic.Point</summary>
		public static Point ToPoint(this Autodesk.Map.IM.PlaneGeometry.Point2D point) {
			// Every conversion goes through the default factory, so the result is whatever that
			// factory builds for the shape.
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(point);
		}

		/// <summary> Convert Autodesk.Map.IM.SpaceGeometry.Point3D to Autodesk.Map.IM.Graphic.Point</summary>
		public static Point ToPoint(this Autodesk.Map.IM.SpaceGeometry.Point3D point) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(point);
		}

		/// <summary> Convert Autodesk.Map.IM.PlaneGeometry.Line2D to Autodesk.Map.IM.Graphic.LineString </summary>
		public static LineString ToLineString(this Autodesk.Map.IM.PlaneGeometry.Line2D line) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(line);
		}

		/// <summary> Convert Autodesk.Map.IM.PlaneGeometry.Line2D to Autodesk.Map.IM.Graphic.LineString </summary>
		public static LineString ToLineString(this Autodesk.Map.IM.PlaneGeometry.Line2D line, Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(line, tolerance);
		}

		/// <summary> Convert Autodesk.Map.IM.SpaceGeometry.Line3D to Autodesk.Map.IM.Graphic.LineString </summary>
		public static LineString ToLineString(this Autodesk.Map.IM.SpaceGeometry.Line3D line) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(line);
		}

		/// <summary> Convert Autodesk.Map.IM.SpaceGeometry.Line3D to Autodesk.Map.IM.Graphic.LineString </summary>
		public static LineString ToLineString(this Autodesk.Map.IM.SpaceGeometry.Line3D line, Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(line, tolerance);
		}

		/// <summary> Convert Autodesk.Map.IM.PlaneGeometry.Polygon2D to Autodesk.Map.IM.Graphic.Polygon </summary>
		public static Polygon ToPolygon(this Autodesk.Map.IM.PlaneGeometry.Polygon2D polygon) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(polygon);
		}

		/// <summary> Convert Autodesk.Map.IM.PlaneGeometry.Polygon2D to Autodesk.Map.IM.Graphic.Polygon </summary>
		public static Polygon ToPolygon(this Autodesk.Map.IM.PlaneGeometry.Polygon2D polygon, Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(polygon, tolerance);
		}

		/// <summary> Convert Autodesk.Map.IM.SpaceGeometry.Polygon3D to Autodesk.Map.IM.Graphic.Polygon </summary>
		public static Polygon ToPolygon(this Autodesk.Map.IM.SpaceGeometry.Polygon3D polygon) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(polygon);
		}

		/// <summary> Convert Autodesk.Map.IM.SpaceGeometry.Polygon3D to Autodesk.Map.IM.Graphic.Polygon </summary>
		public static Polygon ToPolygon(this Autodesk.Map.IM.SpaceGeometry.Polygon3D polygon, Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance) {
			return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(polygon, tolerance);
		}



		/// <summary>
		/// Only X and Y are passed, so the cube is built without Z limits.
		/// </summary>
		public static BoundingCube ToBoundingCube(this Autodesk.Map.IM.PlaneGeometry.IBoundingBox box) {
			return new BoundingCube(box.MinX, box.MinY, box.MaxX, box.MaxY);
		}

		public static BoundingCube ToBoundingCube(this Autodesk.Map.IM.SpaceGeometry.IBoundingBox box) {
			return new BoundingCube(box.MinX, box.MinY, box.MinZ, box.MaxX, box.MaxY, box.MaxZ);
		}

		/// <exception cref="InvalidGeometryException" />
		/// <exception cref="InvalidOperationException" />
		[CanBeNull]
		public static T ConvertTo<T>([CanBeNull] this Geometry geometry, long? fid = null, bool throwException = true) where T : class {
			// Checking at the method call instead of in the object T's constructor until
			// the generics grammar allows specifying classes that derive from the base
			// class (or interface).
			if(!typeof(Geometry).IsAssignableFrom(typeof(T)))
				throw new InvalidOperationException(String.Format("{0} is not a valid geometry type", typeof(T)));

			// A null geometry returns null even when throwException is true; only a type mismatch
			// throws.
			if((geometry == null))
				return null;

			var ret = geometry as T;

			// With throwException false a mismatch returns null, so callers cannot tell a null
			// input from a wrong type.
			if((ret == null) && throwException) {
				// The feature id is added to the message when given, so the failing record can be
				// found.
				if(fid.HasValue)
					throw new InvalidGeometryException(String.Format(Properties.Resources.Extensions_ConvertTo_GeometryDoesNotMatchWithFID, geometry.GetType().Name, fid.Value, typeof(T).Name));

				throw new InvalidGeometryException(String.Format(Properties.Resources.Extensions_ConvertTo_GeometryDoesNotMatch, geometry.GetType().Name, typeof(T).Name));
			}

			return ret;
		}

	}
}
