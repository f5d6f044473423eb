using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using static Autodesk.Map.IM.Data.DAL.Extensions;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Validators.Properties;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using static Autodesk.Map.IM.Data.Provider.CommandRewriter;
using Autodesk.Map.IM.Data.Provider;
using KeyValuePair = System.Collections.Generic.KeyValuePair<Autodesk.Map.IM.Data.DAL.Schema.IAttribute, System.Type>;

namespace Autodesk.Map.IM.Validators.DAL {
	/// <summary>
	/// implementation of IValidators that will suit all RDBMS providers
	/// </summary>
	public class CommonValidators : IValidators, IDbSpecificType {

		[NotNull]
		public virtual ICollection<ValidationResult> ValidateNullGeometry([NotNull] FeatureClass featureClass,
			params NullGeomValidator.nullvalidate[] arguments) {
			if(featureClass == null)
				throw new ArgumentNullException("featureClass");
			// A null arguments array gives an empty result rather than an error.
			if(arguments == null)
				return new List<ValidationResult>();
			List<ValidationResult> res = new List<ValidationResult>();
			// Attribute (geometry-less) feature classes are not checked and give an empty list.
			if(featureClass.Type == FeatureClassType.Attribute)
				return res;
			foreach(NullGeomValidator.nullvalidate nul in arguments) {
				if(nul == NullGeomValidator.nullvalidate.geom) {
					//check for elements where geometry is null
					foreach(Record record in
						new Query()
						.Select(featureClass.Attributes.PrimaryKey)
						.Distinct
						.From(featureClass)
						.Where(new QField(featureClass.Attributes.Geometry).IsNull)
						.Execute(featureClass.Connection)) {
						// The primary key is read as an Int64 and its Value is used directly, so
						// the key is taken to be non null.
						res.Add(new ValidationResult(featureClass, record.GetInt64(0).Value, featureClass.ID, Resources.geomIsNull, 0, ValidatorType.NullGeometry));
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Perform all Spatial Rules for the featureclass except Shape not null
		/// </summary>
		/// <param name="featureClass">the fc to validate</param>
		/// <returns>all spatial errors found</returns>
		[NotNull]
		public virtual ICollection<ValidationResult> ValidateSpatial([NotNull]FeatureClass featureClass) {
			if(featureClass == null)
				throw new ArgumentNullException("featureClass");
			var res = new List<ValidationResult>();
			if(featureClass.Type == FeatureClassType.Attribute)
				return res;

			ITable ts = featureClass.Connection.GetSchemaInfo().GetTable(featureClass.Name);
			// Only records with a stored shape are read, so a null shape is never passed to
			// ValidateGeometry. Null shapes are reported by ValidateNullGeometry instead.
			foreach(object[] data in
				ts.Select(
					new[] {
						new KeyValuePair(ts.GetAttribute(featureClass.Attributes.PrimaryKey.Name), typeof(long)),
						new KeyValuePair(ts.GetAttribute(featureClass.Attributes.Geometry.Name), typeof(Geometry))
					},
					String.Format("not {0} is null", featureClass.Attributes.Geometry.Name), null)) {
				var geom = (Geometry)data[1];
				// Only the first problem found in a geometry is returned, so each record gives at
				// most one result.
				string message = ValidateGeometry(geom, featureClass.Tolerance, featureClass.Dimensions);
				if(!string.IsNullOrEmpty(message)) {
					var fid = (long)data[0];
					res.Add(new ValidationResult(featureClass, fid, featureClass.ID, message, 0, ValidatorType.SpatialErrors));
				}
			}
			return res;
		}

		[NotNull]
		public virtual ICollection<ValidationResult> ValidateSpatialAllJob([NotNull] FeatureClass featureClass) {
			return null;
		}

		/// <summary>
		/// Performs validation of Shape Feature Type
		/// </summary>
		/// <param name="featureClass">The <see cref="FeatureClass"/> containing the Shape to be validated</param>
		/// <returns>The collection of any validations performed</returns>
		[NotNull]
		public virtual ICollection<ValidationResult> ValidateGeometryType([NotNull] FeatureClass featureClass) {
			if(featureClass == null)
				throw new ArgumentNullException("featureClass");
			var res = new List<ValidationResult>();
			if(featureClass.Type == FeatureClassType.Attribute)
				return res;

			ITable ts = featureClass.Connection.GetSchemaInfo().GetTable(featureClass.Name);
			foreach(object[] data in
				ts.Select(
					new[] {
						new KeyValuePair(ts.GetAttribute(featureClass.Attributes.PrimaryKey.Name), typeof(long)),
						new KeyValuePair(ts.GetAttribute(featureClass.Attributes.Geometry.Name), typeof(Geometry))
					},
					String.Format("not {0} is null", featureClass.Attributes.Geometry.Name), null)) {
				var geom = (Geometry)data[1];
				var fid = (long)data[0];

				if(!ValidateGeometryType(featureClass, geom)) {
					string message = string.Format(Resources.ValidateGeometryTypeMessage, featureClass.Type.ToString());
					res.Add(new ValidationResult(featureClass, fid, featureClass.ID, message, 0, ValidatorType.SpatialErrors));
				}
			}
			return res;
		}	

		/// <summary>
		/// Checks if a <see cref="Geometry"/> is valid for an associated <see cref="FeatureClass"/>
		/// </summary>
		private bool ValidateGeometryType(FeatureClass fc, Geometry geom) {
			FeatureClassType fcType = fc.Type;
			String message = String.Empty;

			switch (fcType) {
				case FeatureClassType.Point:
					return geom is Point;
				case FeatureClassType.Collection:
					// A Plot class accepts any point, line or polygon kind, simple or multi, as
					// well as a Collection. A BoundingCube is not accepted.
					return (geom is Point || geom is LineString || geom is Polygon || geom is Collection || geom is MultiPoint || geom is MultiLineString || geom is MultiPolygon);
				case FeatureClassType.Polygon:
					return (geom is Polygon || geom is MultiPolygon);
				case FeatureClassType.LineString:
					return geom is LineString;
				case FeatureClassType.Centroid:
				case FeatureClassType.Label:
					return geom is Point;
			}

			// Feature class types not listed in the switch never accept any geometry.
			return false;
		}

		/// <summary>
		/// Performs validation of Spatial geometries
		/// </summary>
		/// <param name="geom">The <see cref="Geometry"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidateGeometry(Geometry geom, double tolerance, int dimensions) {
			if(geom is SimpleGeometry)
				return ValidateSimpleGeometry((SimpleGeometry) geom, tolerance, dimensions);
			if(geom is MultiPoint)
				return ValidateMultiPoint((MultiPoint) geom, tolerance, dimensions);
			if(geom is MultiLineString)
				return ValidateMultiLine((MultiLineString) geom, tolerance, dimensions);
			if(geom is MultiPolygon)
				return ValidateMultiPolygon((MultiPolygon) geom, tolerance, dimensions);
			if(geom is Collection)
				return ValidateCollection((Collection) geom, tolerance, dimensions);
			if(geom is BoundingCube)
				return ValidateBoundingBox((BoundingCube) geom, tolerance, dimensions);
			// A geometry kind that is not handled here throws, and that stops the whole scan for
			// the feature class.
			throw new NotImplementedException();
		}

		private string ValidateSimpleGeometry(SimpleGeometry geom, double tolerance, int dimensions) {
			if(geom is Point)
				return ValidatePoint((Point) geom, tolerance, dimensions);
			if(geom is Polygon)
				return ValidatePolygon((Polygon) geom, tolerance, dimensions);
			if(geom is LineString)
				return ValidateLine((LineString) geom, tolerance, dimensions);
			throw new NotImplementedException();
		}

		/// <summary>
		/// Validates Point geometry
		/// </summary>
		/// <remarks>Validate for NaN and Infinity</remarks> 
		/// <param name="p">The <see cref="Point"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidatePoint(Point p, double tolerance, int dimensions) {
			// Z is checked only when the feature class has 3 or more dimensions. Infinity is
			// tested before NaN, so a point with both problems is reported as infinite.
			if(double.IsInfinity(p.X) || double.IsInfinity(p.Y) || (dimensions >= 3 && double.IsInfinity(p.Z)))
				return Resources.CoordinateIsInfinite;
			if(double.IsNaN(p.X) || double.IsNaN(p.Y) || (dimensions >= 3 && double.IsNaN(p.Z)))
				return Resources.CoordinateNaN;
			return null;
		}

		/// <summary>
		/// Validates Line geometry
		/// </summary>
		/// <remarks>Validate for NaN or Infinity, consistency of the point interpretations
		/// and arcs that are linear</remarks>
		/// <param name="line">The <see cref="LineString"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidateLine(LineString line, double tolerance, int dimensions) {

			if(line.Count < 2)
				return Resources.LineStringNotEnoughPoints;

			for(int i = 0, end = line.Count; i < end; i++) {
				LinePoint curr = line[i];

				string curr_msg = ValidatePoint(curr, tolerance, dimensions);
				if(!string.IsNullOrEmpty(curr_msg))
					return curr_msg;

				// A loop rather than an if, because an arc may end on an ArcStart that opens the
				// next arc at once. For example, points 0..4 as Start, Mid, Start, Mid, End give
				// two chained arcs, and i moves from 0 to 2 to 4.
				while(curr.Interpretation == Interpretations.ArcBegin) { // check that it is a valid arc, i.e.  a circle arc
					//all arc at least 3 points : mid, end must be defined
					if(i + 2 >= end)
						return Resources.LinePointInterpretationsNotConsistent;
					LinePoint mid = line[i + 1];
					curr_msg = ValidatePoint(mid, tolerance, dimensions);
					if(!string.IsNullOrEmpty(curr_msg))
						return curr_msg;
					if(mid.Interpretation != Interpretations.ArcMidpoint)
						return Resources.LinePointInterpretationsNotConsistent;
					LinePoint arcEnd = line[i + 2];
					curr_msg = ValidatePoint(arcEnd, tolerance, dimensions);
					if(!string.IsNullOrEmpty(curr_msg))
						return curr_msg;
					if(arcEnd.Interpretation != Interpretations.ArcEnd && arcEnd.Interpretation != Interpretations.ArcBegin)
						return Resources.LinePointInterpretationsNotConsistent;
					// In 3D the arc shape is not checked; only the point interpretations and
					// coordinates are.
					if(dimensions == 2) {
							// We only attempt to construct an arc with three points is 2D since we don't have ArcSegment3D yet.
						ArcSegment2D arc;
						// TryCreate fails when the three points give no circle, for example when
						// they are collinear, and such an arc is reported as linear.
						if(!ArcSegment2D.TryCreate(((Point) curr).ToPoint2D(), ((Point) mid).ToPoint2D(), ((Point) arcEnd).ToPoint2D(), out arc))
							return Resources.ArcLinear;
						Straight2D line2D = new Straight2D(arc.Start, arc.End);
						// An arc is also treated as linear when its mid point lies on the chord
						// from start to end within the feature class tolerance.
						if(arc.ArcMid.Equals(line2D.Projection(arc.ArcMid), Tolerance.Create(tolerance)))
							return Resources.ArcLinear;
					}
					// Skips the mid and end points already checked. curr becomes the end point so
					// that the while test can see whether it starts another arc.
					i += 2;
					curr = arcEnd;
				}
				// Reached after any arc chain, so curr is a vertex or the last arc end. An ArcEnd
				// is accepted as a plain point only when it does not stand at index 0; an ArcMid
				// or stray ArcEnd anywhere else makes the line inconsistent.
				if(curr.Interpretation != Interpretations.Straight && (curr.Interpretation != Interpretations.ArcEnd || i == 0))
					return Resources.LinePointInterpretationsNotConsistent;
			}
			return null;
		}

		/// <summary>
		/// Validates Polygon geometry
		/// </summary>
		/// <remarks>Validate for NaN or Infinity, Ring doesn't touch            
		/// If more then one hole, the holes cannot be inside one another
		/// </remarks> 
		/// <param name="poly">The <see cref="Polygon"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidatePolygon(Polygon poly, double tolerance, int dimensions) {
			// i == -1 stands for the outer ring and 0..HolesCount-1 for the holes, so one loop
			// covers every ring.
			for(int i = -1; i < poly.HolesCount; i++) {
					//for each ring, check the line and that last + first points are the same
				LineString ring = (i == -1 ? poly : poly.GetHoleAt(i));
				// This check comes before ValidateLine so that a short ring gets the ring message
				// rather than the line message.
				if(ring.Count < 2)
					return Resources.RingNotEnoughPoints;

				string ring_msg = ValidateLine(ring, tolerance, dimensions);
				if(!string.IsNullOrEmpty(ring_msg))
					return ring_msg;

					//Rings must be closed
				if(ring.StartPoint.X != ring.EndPoint.X || ring.StartPoint.Y != ring.EndPoint.Y)
					return Resources.RingNotClosed;
			}
			// Self touching, orientation and ring interaction are checked only for 2D feature
			// classes.
			if(dimensions == 2) {

				Tolerance tol = Tolerance.Create(tolerance);
				Polygon2D poly2d = poly.ToPolygon2D();

				for(int i = -1; i < poly2d.InnerRingCount; i++){
					Line2D ring = (i == -1 ? poly2d.OuterRing : poly2d.GetInnerRing(i));

					if(ring.IntersectsOrTouchesSelf(tol))
						return Resources.PolygonRingInteractsSelf;
					// A positive loop area counts as clockwise. Only the outer ring (i == -1) may
					// be clockwise and every inner ring must be the other way; the XOR reports a
					// ring that breaks either rule.
					bool cw = ring.CalculateLoopArea() > 0;
					if(cw ^ (i == -1))
						return Resources.RingWrongOrientation;
				}

				//Rings must not interact (intersect)
				if(!poly2d.RingInteractionsOkey(tol))
					return Resources.PolygonRingsInteract;
			}
			return null;
		}

		/// <summary>
		/// Validates MultiPoint geometry
		/// </summary>
		/// <remarks>Validate for NaN and Infinity</remarks> 
		/// <param name="mp">The <see cref="MultiPoint"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidateMultiPoint(MultiPoint mp, double tolerance, int dimensions) {
			foreach(Point p in mp) {
				string message = ValidatePoint(p, tolerance, dimensions);
				if(!String.IsNullOrEmpty(message))
					return message;
			}
			return null;
		}

		/// <summary>
		/// Validates MultiLine geometry
		/// </summary>
		/// <remarks>Validates each line of the collection</remarks>
		/// <param name="ml">The <see cref="MultiLineString"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidateMultiLine(MultiLineString ml, double tolerance, int dimensions) {
			foreach(LineString ls in ml) {
				string message = ValidateLine(ls, tolerance, dimensions);
				if(!String.IsNullOrEmpty(message))
					return message;
			}
			return null;
		}

		/// <summary>
		/// Validates MultiPolygon geometry
		/// </summary>
		/// <remarks>Validate for NaN or Infinity,  Ring doesn't touch, If more then one hole, the holes cannot be inside one another
		/// </remarks>
		/// <param name="mp">The <see cref="MultiPolygon"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>		
		private string ValidateMultiPolygon(MultiPolygon mp, double tolerance, int dimensions) {
			foreach(Polygon poly in mp) {
				string message = ValidatePolygon(poly, tolerance, dimensions);
				if(!String.IsNullOrEmpty(message))
					return message;
			}
			return null;
		}

		/// <summary>
		/// Validates collection geometry
		/// </summary>
		/// <remarks>Validates each geometry of the collection</remarks>
		/// <param name="c">The <see cref="Collection"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidateCollection(Collection c, double tolerance, int dimensions) {
			foreach(SimpleGeometry g in c) {
				string message = ValidateSimpleGeometry(g, tolerance, dimensions);
				if(!String.IsNullOrEmpty(message))
					return message;
			}
			return null;
		}

		/// <summary>
		/// Validates Bounding Box geometry
		/// </summary>
		/// <remarks>Validate for NaN or Infinity</remarks>
		/// <param name="box">The <see cref="BoundingCube"/> to be validated</param>
		/// <returns>The validation error message, or null if the geometry is valid</returns>
		private string ValidateBoundingBox(BoundingCube box, double tolerance, int dimensions) {
			if(double.IsInfinity(box.MinX) || double.IsInfinity(box.MinY) || (dimensions >= 3 && double.IsInfinity(box.MinZ))
				|| double.IsInfinity(box.MaxX) || double.IsInfinity(box.MaxY) || (dimensions >= 3 && double.IsInfinity(box.MaxZ)))
				return Resources.CoordinateIsInfinite;
			if(double.IsNaN(box.MinX) || double.IsNaN(box.MinY) || (dimensions >= 3 && double.IsNaN(box.MinZ))
				|| double.IsNaN(box.MaxX) || double.IsNaN(box.MaxY) || (dimensions >= 3 && double.IsNaN(box.MaxZ)))
				return Resources.CoordinateNaN;
			return null;
		}

		/// <summary>
		/// find out all records that have too many vertices
		/// </summary>
		/// <param name="featureClass">The featureClass to check</param>
		/// <param name="amountOfVertices">The max amount of vertices</param>
		/// <returns>list of validation results</returns>
		[NotNull]
		public virtual ICollection<ValidationResult> ValidateTooManyVertices([NotNull] FeatureClass featureClass, double amountOfVertices) {
			if(featureClass == null)
				throw new ArgumentNullException("featureClass");
			var res = new List<ValidationResult>();
			if(featureClass.Type == FeatureClassType.Attribute)
				return res;

			ITable ts = featureClass.Connection.GetSchemaInfo().GetTable(featureClass.Name);
			foreach(object[] data in
				ts.Select(
					new[] {
						new KeyValuePair(ts.GetAttribute(featureClass.Attributes.PrimaryKey.Name), typeof(long)),
						new KeyValuePair(ts.GetAttribute(featureClass.Attributes.Geometry.Name), typeof(Geometry))
					},
					String.Format("not {0} is null", featureClass.Attributes.Geometry.Name), null)) {
				var geom = (Geometry)data[1];
				int vertices = CountVertices(geom);
				// vertices is an int and amountOfVertices is a double, so the comparison is done
				// in double. For example, a limit of 100.5 reports a geometry with 101 vertices.
				if(vertices > amountOfVertices) {
					var fid = (long)data[0];
					res.Add(new ValidationResult(featureClass, fid, featureClass.ID,
						String.Format(Resources.elementWithNumberOfVertices, vertices), 0, ValidatorType.TooManyVertices));
				}
			}
			return res;
		}
		/// <summary>
		/// Performs validation of too many vertices
		/// </summary>
		/// <param name="geom">The <see cref="Geometry"/> to be validated</param>
		/// <returns>The number of vertices of the geometry</returns>
		private int CountVertices(Geometry geom) {
			if(geom is SimpleGeometry)
				return CountVerticesSimpleGeometry((SimpleGeometry) geom);
			if(geom is MultiPoint)
				return CountVerticesMultiPoint((MultiPoint) geom);
			if(geom is MultiLineString)
				return CountVerticesMultiLine((MultiLineString) geom);
			if(geom is MultiPolygon)
				return CountVerticesMultiPolygon((MultiPolygon) geom);
			if(geom is Collection)
				return CountVerticesCollection((Collection) geom);
			if(geom is BoundingCube)
				return CountVerticesBoundingBox((BoundingCube) geom);
			throw new NotImplementedException();
		}

		private int CountVerticesSimpleGeometry(SimpleGeometry geom) {
			if(geom is Point)
				return CountVerticesPoint((Point) geom);
			if(geom is Polygon)
				return CountVerticesPolygon((Polygon) geom);
			if(geom is LineString)
				return CountVerticesLine((LineString) geom);
			throw new NotImplementedException();
		}

		private int CountVerticesPoint(Point p) {
			return 1;
		}

		private int CountVerticesLine(LineString ls) {
			return ls.Count;
		}

		/// <summary>
		/// The outer ring and all holes are summed, so a closing point that repeats the start is
		/// counted again in each ring.
		/// </summary>
		private int CountVerticesPolygon(Polygon poly) {
			int numOfVertices = poly.Count;
			for(int i = 0; i < poly.HolesCount; i++) {
				numOfVertices += poly.GetHoleAt(i).Count;
			}
			return numOfVertices;
		}
		private int CountVerticesMultiPoint(MultiPoint mp) {
			return mp.Count;
		}
		private int CountVerticesMultiLine(MultiLineString ml) {
			int vertexCount = 0;
			foreach(LineString ls in ml) {
				vertexCount += CountVerticesLine(ls);
			}
			return vertexCount;
		}

		private int CountVerticesMultiPolygon(MultiPolygon mp) {
			int vertexCount = 0;
			foreach(Polygon poly in mp) {
				vertexCount += CountVerticesPolygon(poly);
			}
			return vertexCount;
		}

		private int CountVerticesCollection(Collection c) {
			int vertexCount = 0;
			foreach(SimpleGeometry g in c) {
				vertexCount += CountVerticesSimpleGeometry(g);
			}
			return vertexCount;
		}
		private int CountVerticesBoundingBox(BoundingCube box) {
			// A box is counted as its two corner points.
			return 2;
		}

		/// <summary>
		/// find out all records whose geometry equals the geometry of another record within tolerance
		/// </summary>
		/// <param name="featureClass">The featureClass to check</param>
		/// <param name="isLine">If the featureClass is a line representation</param>
		/// <returns>list of validation results</returns>
		[NotNull]
		public virtual ICollection<ValidationResult> ValidateRedundancy([NotNull] FeatureClass featureClass, bool isLine) {
			if(featureClass == null)
				throw new ArgumentNullException("featureClass");
			var res = new List<ValidationResult>();

			if(featureClass.Type == FeatureClassType.Attribute)
				return res;
			// Only 2D feature classes are handled; any other dimension count throws.
			if(featureClass.Dimensions == 2) {
				BTree<long, long> offenders = new BTree<long,long>(Collections.Generic.Comparers.Int64Comparer.Instance);
					// Spatial index for the incoming geometries
				RStarTree<MutableBoundingBox<GeometryItem>> geometries = new RStarTree<MutableBoundingBox<GeometryItem>>();
				ITable ts = featureClass.Connection.GetSchemaInfo().GetTable(featureClass.Name);
				List<KeyValuePair> kvpairs = new List<KeyValuePair>();
				kvpairs.Add(new KeyValuePair(ts.GetAttribute(featureClass.Attributes.PrimaryKey.Name), typeof(long))); // 0
				kvpairs.Add(new KeyValuePair(ts.GetAttribute(featureClass.Attributes.Geometry.Name), typeof(Geometry))); // 1
				// The column index 2 is used only when this column was added, which line 516 tells
				// apart by kvpairs.Count == 3.
				if(featureClass.Attributes.Contains("SEQUENCE_NUMBER"))
					kvpairs.Add(new KeyValuePair(ts.GetAttribute("SEQUENCE_NUMBER"), typeof(long?))); // 2

				Tolerance tol = Tolerance.Create(featureClass.Tolerance);

				// Find all geoms with equal geometry and geoms that overlaps within tolerance
				foreach(object[] data in
					ts.Select(kvpairs.ToArray(), String.Format("not {0} is null", featureClass.Attributes.Geometry.Name), null)) {
					long fid = (long)data[0];
					Geometry geom = (Geometry)data[1];
					// The sequence column is read only when the feature class has one. A null or
					// missing sequence is stored as 0, and that value is passed on in the result.
					long sequenceOfGeom = kvpairs.Count == 3 ? (((long?)data[2]) ?? 0) : 0; // Default 0

					var geomItem = new GeometryItem(fid, geom, sequenceOfGeom);
					var box = geom.Bounds;
					// The predicate compares this record's geometry in 2D against the others
					// within the tolerance value.
					Predicate<Geometry> zeroPredicate = geom.Equals2DPredicate(tol.Value);

					//Expand this geometries bounding box by tolerance

					var itemBox = new MutableBoundingBox<GeometryItem>(box.MinX, box.MinY, box.MaxX, box.MaxY, geomItem);
						// A copy of the box is widened so that neighbours lying just outside the
						// exact bounds, but inside tolerance, are still found. The unwidened box
						// is the one stored in the tree.
						var itemExpandedBox = new MutableBoundingBox<GeometryItem>(itemBox, geomItem);
					itemExpandedBox.ExpandByTolerance(tol);

					// Only records read earlier are in the tree, so each pair is compared once.
					// Only the later record of an equal pair is put in offenders, so the first of
					// a group of duplicates is never reported.
					foreach(MutableBoundingBox<GeometryItem> entry in geometries.OverlappingOrTouching(itemExpandedBox)) {
						try {
							// Put keys on the fid, so a record equal to several earlier ones is
							// reported once.
							if(zeroPredicate(entry.BoundedObject.Geometry)) {
								offenders.Put(geomItem.Fid, geomItem.Sequence);
							}
						} catch(Graphic.Exceptions.InvalidGeometryException) { // This exception is thrown when we try to interact a simplegeometry or some collection with something else
							
						}
					}
					// The record is inserted only after it has been compared, so it is never
					// matched against itself.
					geometries.Insert(itemBox);
				}

				foreach(KeyValuePair<long, long> item in offenders)
					res.Add(new ValidationResult(featureClass, item.Key, featureClass.ID, Resources.elementWithEqualGeometries, item.Value, ValidatorType.RedundantGeometries));
			} else {
				throw new NotImplementedException();
			}

			return res;
		}

		/// <summary>
		/// Feature id, geometry and sequence
		/// </summary>
		private class GeometryItem {
			public readonly long Fid;
			public readonly Geometry Geometry;
			/// <summary>
			/// Sequence number of the feature, 0 if not available
			/// </summary>
			public readonly long Sequence;

			public GeometryItem(long fid, Geometry geometry, long sequence) {
				Fid = fid;
				Geometry = geometry;
				Sequence = sequence;
			}
		}
	}
}
