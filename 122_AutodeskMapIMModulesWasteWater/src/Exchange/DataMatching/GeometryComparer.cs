using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	/// <summary>
	/// Compares geometries by shape within a distance tolerance, dispatching on the runtime type of
	/// the first argument.
	/// </summary>
	internal static class GeometryComparer
	{
		internal static bool Equals(Geometry first, Geometry second, double tolerance)
		{
			// Don't compare null to non-null...
			if (first == null)
			{
				// Two nulls are equal; otherwise the arguments are swapped so the non-null one
				// drives the type dispatch and the null one fails the typed check.
				if (second == null)
				{
					return true;
				}
				var swap = first;
				first = second;
				second = swap;
			}

			var convrete = first as SimpleGeometry;
			if (convrete != null)
			{
				return Equals(convrete, second as SimpleGeometry, tolerance);
			}

			var multiPoint = first as MultiPoint;
			if (multiPoint != null)
			{
				return CompoundEquals(multiPoint, second as MultiPoint, tolerance);
			}

			var multiLine = first as MultiLineString;
			if (multiLine != null)
			{
				return CompoundEquals(multiLine, second as MultiLineString, tolerance);
			}

			var multPoly = first as MultiPolygon;
			if (multPoly != null)
			{
				return CompoundEquals(multPoly, second as MultiPolygon, tolerance);
			}

			var collection = first as Collection;
			if (collection != null)
			{
				return CompoundEquals(collection, second as Collection, tolerance);
			}

			// Geometry types outside the handled simple and compound kinds throw rather than
			// compare as unequal.
			throw new NotImplementedException();
		}

		private static bool Equals(Point first, Point second, double tolerance)
		{
			if (first == null)
			{
				return (second == null);
			}
			if (second == null)
			{
				return false;
			}

			// For exact comparison.
			if (tolerance == 0.0)
			{
				// A zero tolerance uses exact equality, because Distance3D < 0 could never be
				// true.
				return first.Equals(second);
			}

			// The test is strict: with tolerance 0.5, points exactly 0.5 apart are not equal.
			return first.Distance3D(second) < tolerance;
		}

		private static bool Equals(LinePoint first, LinePoint second, double tolerance)
		{
			if (first == null)
			{
				return (second == null);
			}
			if (second == null)
			{
				return false;
			}
			// Line points with different interpretations never match, however close they lie.
			if (first.Interpretation != second.Interpretation)
			{
				return false;
			}
			return ((Point)first).Distance3D(second) < tolerance;
		}

		private static bool Equals(LineString first, LineString second, double tolerance)
		{
			if (first == null)
			{
				return (second == null);
			}
			if (second == null)
			{
				return false;
			}
			// As a simplification we will only concern our self if both are of equal length right now...
			if (first.Count != second.Count)
			{
				return false;
			}

			for (int i = 0; i < first.Count; i++)
			{
				// We don't have exceptions that are expected from LinePoints...
				if (tolerance == 0.0 ? !object.Equals(first[i], second[i]) : !Equals(first[i], second[i], tolerance))
				{
					return false;
				}
			}
			return true;
		}

		private static bool Equals(Polygon first, Polygon second, double tolerance)
		{
			if (first == null)
			{
				return second == null;
			}
			if (second == null)
			{
				return false;
			}

			if (first.HolesCount != second.HolesCount)
			{
				return false;
			}
			// A polygon's outer ring is compared as a line string, so its vertices must match in
			// count and order.
			if (!Equals((LineString)first, (LineString)second, tolerance)) // Main perimeter of the doughnut...
			{
				return false;
			}
			// Holes are collected into multipolygons so they can be matched in any order.
			if (first.HolesCount > 0)
			{
				// The hole's circular linestring (will compare as Polygons...)
				var firstHoles = new MultiPolygon();
				var secondHoles = new MultiPolygon();

				for (int i = 0; i < first.HolesCount; i++)
				{
					firstHoles.Add(first.GetHoleAt(i));
					secondHoles.Add(second.GetHoleAt(i));
				}

				// Order doesn't matter as we are looking after the total of all holes (kind of a hack, but just because we don't know another way to do it...)
				if (!CompoundEquals(firstHoles, secondHoles, tolerance))
				{
					return false;
				}
			}
			return true;
		}

		private static bool Equals(SimpleGeometry first, Geometry second, double tolerance)
		{
			// Have to cast...
			var firstPoint = first as Point;
			if (firstPoint != null)
			{
				return Equals(firstPoint, second as Point, tolerance);
			}
			var firstPolygon = first as Polygon;
			if (firstPolygon != null)
			{
				return Equals(firstPolygon, second as Polygon, tolerance);
			}
			var firstLineString = first as LineString;
			if (firstLineString != null)
			{
				return Equals(firstLineString, second as LineString, tolerance);
			}
			// LinePoint is not treated as a simple geometry container...
			// LineString is treated as a simple geometry container in this case...

			throw new NotImplementedException();
		}

		/// <summary>
		/// Members are matched one-to-one without regard to order; each matched member of the
		/// second list is removed so it cannot pair twice. The cost is quadratic in member count.
		/// </summary>
		private static bool CompoundEquals<T>(CompoundGeometry<T> first, CompoundGeometry<T> second, double tolerance) where T : SimpleGeometry
		{
			// The first argument is never null here, because the public Equals only reaches this
			// path after a successful type cast.
			if (second == null)
			{
				return false;
			}

			// As a simplification we will only concern our self if both are of equal length right now...
			if (first.Count != second.Count)
			{
				return false;
			}

			var leftOvers = new List<T>(second);

			// Since unordered right now...
			for (int i = 0; i < first.Count; i++)
			{
				// remove this item and continue or return false
				bool found = false;

				for (int j = 0; j < leftOvers.Count; j++)
				{
					// We know the compiler will always resolve to the method we called this with
					if (Equals(first[i], leftOvers[j], tolerance))
					{
						leftOvers.RemoveAt(j);
						found = true;
						break;
					}
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}
	}
}
