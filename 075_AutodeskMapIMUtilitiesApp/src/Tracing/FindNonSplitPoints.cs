using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using static Autodesk.Map.IM.PlaneGeometry.Predicates.WithinDistance;
using JetBrains.Annotations;
using Document = Autodesk.Map.IM.Forms.Document;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Utilities.App.Tracing
{
	/// <summary>
	/// Class for finding the not split points in a utility network.
	/// </summary>
	public class FindNonSplitPoints : UtilityTracing
	{
		#region Fields

		private FeatureList restrictedGeomFeatures;

		private readonly IList<FeatureClass> attributeFeatureClasses;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FindNonSplitPoints class.
		/// </summary>
		/// <param name="document">The Document.</param>
		/// <param name="utility">The utility network.</param>
		/// <param name="attributeFeatureClasses">The feature classes which feature should
		/// also be included in the result. They are handled also as so called
		/// <em>pure attribute features</em> meaning that they are attribute features
		/// connected to the geometry features directly and not as featurepart of
		/// an aggregate feature.</param>
		/// <remarks>For example, this is used in the Validate utility after
		/// splitting lines. Valves along a Pipe are protected with
		/// non-split lines, which will not be found, unless the valve attribute
		/// class is included in the attributeFeatureClasses list.</remarks>
		public FindNonSplitPoints(Document document, Utility utility, IList<FeatureClass> attributeFeatureClasses)
			: base(document, utility)
		{
			if (attributeFeatureClasses == null)
				throw new ArgumentNullException("attributeFeatureClasses");

			// Null means no restriction: every point is considered.
			this.restrictedGeomFeatures = null;
			this.attributeFeatureClasses = attributeFeatureClasses;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Restricts the result list to a given list of features.
		/// </summary>
		/// <param name="geometryFeatures">The geometry features that contain the points to search for.</param>
		/// <remarks>This method is used when the results counts more than one result lset for instance:
		/// 1. restrict on the set of all geometryfeatures in order to get all pipes with non split points
		/// 2. restrict on the set of all attributefeatures in order to get all valves with non split points</remarks>
		public void RestrictResult(FeatureList geometryFeatures)
		{
			if (geometryFeatures == null)
				throw new ArgumentNullException("geometryFeatures");

			this.restrictedGeomFeatures = geometryFeatures;
		}

		/// <summary>
		/// Finds the non split sections for a given point all connected to the given point.
		/// </summary>
		/// <param name="document">The Document.</param>
		/// <param name="utility">The utility network class.</param>
		/// <param name="utilityFeature">The point utility feature</param>
		/// <returns>An collection with all the sections, that are connected to the point
		/// and is not split at the location of the point.</returns>
		public static ICollection<UtilityLine> FindNonSplitSectionsForPoint(Document document, Utility utility, UtilityFeature utilityFeature)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			if (utility == null)
				throw new ArgumentNullException("utility");
			if (utilityFeature == null)
				throw new ArgumentNullException("utilityFeature");

			Feature geomFeature = utilityFeature.GeomFeature;

			if (geomFeature == null)
				throw new ArgumentException();

			// Only features of the network's point class are accepted.
			if (!geomFeature.FeatureClass.Equals(utility.PointFeatureClass))
				throw new ArgumentOutOfRangeException("utilityFeature");

			Point point = geomFeature.Geometry as Point;

			if (point == null)
				throw new ArgumentException();

			// Get all lines near the point
			var lineFeatureClass = utility.LineFeatureClass;
			// Lines within the snap distance of the point are candidates. The map keyed by FID
			// removes duplicates before the connected lines are subtracted.
			var condition = Condition.WithinDistance(lineFeatureClass.Attributes.Geometry, point, utility.Topology.PointSnap);
			HashMap<long, Feature> features = new HashMap<long, Feature>();

			foreach (var feature in lineFeatureClass.GetFeatures(condition))
				features.Put(feature.FID, feature);

			using (var eleFinder = new ElementFinder(utility))
			{
				// Lines already joined to the point in the connectivity data are not unsplit at
				// it, so they are removed from the candidates.
				foreach (var fid in eleFinder.GetConnectedLineFids(geomFeature.FID))
					features.Remove(fid);
			}

			List<UtilityFeature> utilityFeatures = UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(features.Values);
			List<UtilityLine> utilityLines = new List<UtilityLine>(utilityFeatures.Count);

			foreach (UtilityFeature uf in utilityFeatures)
				utilityLines.Add((UtilityLine)uf);

			return utilityLines;
		}

		/// <summary>
		/// Finds and returns all points in the network that are not split.
		/// </summary>
		/// <remarks>A point is not split:
		/// - if a line intersects the point but not points there
		/// - if there is only one line intersecting the point.
		/// </remarks>
		public override void StartTrace()
		{
			EmptyResultFeatures();

			FindNonSplitPointsHelper helper;

			// The helper is chosen once per connection and registered on first use: Oracle gets
			// the spatial-SQL version, and every other database gets the in-memory R-tree version.
			if (!Utility.TBConnection.TryGetDbSpecificInstance(out helper))
			{
				string dbms = Utility.TBConnection.Identifier.DatabaseType;

				if (dbms == "Oracle")
					Utility.TBConnection.RegisterDbSpecificType<FindNonSplitPointsHelper, OracleFindNonSplitPointsHelper>(false);
				else
					Utility.TBConnection.RegisterDbSpecificType<FindNonSplitPointsHelper, CommonFindNonSplitPointsHelper>(false);

				// The second lookup relies on the registration just made to produce an instance.
				Utility.TBConnection.TryGetDbSpecificInstance(out helper);
			}

			ICollection<UtilityFeature> finalCollection = helper.GetNonSplitPoints(Utility, restrictedGeomFeatures, attributeFeatureClasses, IsStopTracing);

			// A null collection means the trace was cancelled, so the previous FoundFeatures,
			// emptied above, is left as it is.
			if (finalCollection != null)
			{
				FoundFeatures = finalCollection;
			}
		}
		#endregion

		#region Nested type: FindNonSplitPointsHelper

		public abstract class FindNonSplitPointsHelper : IDbSpecificType
		{
			protected internal abstract ICollection<UtilityFeature> GetNonSplitPoints
				([NotNull] Utility utility, ICollection<Feature> restrictedFeatures, ICollection<FeatureClass> attributeFeatureClasses, Func<bool> isStopTracing);
		}
		#endregion

		#region Nested type: CommonFindNonSplitPointsHelper

		/// <summary>
		/// A common implementation for the algorithm for finding non-split points.
		/// </summary>
		/// <remarks>
		/// <para>The algorithm involves:</para>
		/// <list type="number">
		/// <item><description>
		/// Store the points as bounding boxes in a <see cref="CRTree"/>
		/// </description></item>
		/// <item><description>
		/// For each line, build a search box based on the bounding box, expanded by the point snap, and test it against the stored points
		/// </description></item>
		/// <item><description>
		/// For all lines that pass through a point where the point is not an end point, record the line for the point
		/// </description></item>
		/// <item><description>
		/// Remove the lines that are connected to the point; the points with lines left are the non-split points
		/// </description></item>
		/// </list>
		/// </remarks>
		protected class CommonFindNonSplitPointsHelper : FindNonSplitPointsHelper
		{
			/// <summary>
			/// Applies the algorithm specified in the class description to identify non-split points.
			/// </summary>
			/// <returns><see cref="UtilityPoint"/> results instances, or <strong>null</strong> to indicate
			/// that the tracing has been cancelled.</returns>
			protected internal override ICollection<UtilityFeature> GetNonSplitPoints(
				[NotNull] Utility utility, ICollection<Feature> restrictedFeatures, ICollection<FeatureClass> attributeFeatureClasses, Func<bool> isStopTracing)
			{
				if (utility == null)
					throw new ArgumentNullException("utility");

				var restrictedFids = new BTreeSet<long>(Comparers.Int64Comparer.Instance);

				if (restrictedFeatures != null)
				{
					foreach (Feature feature in restrictedFeatures)
						restrictedFids.Put(feature.FID);
				}

				var attrFClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

				if (attributeFeatureClasses != null)
				{
					foreach (FeatureClass attrFClass in attributeFeatureClasses)
						attrFClassIds.Put(attrFClass.ID);
				}

				int pointAttrFClassCount = utility.Dictionary.GetFeatureClasses(FeatureClassType.Point).Count;

				// When every point class is selected, the filter would change nothing, so an empty
				// set is used, which means no class filter at all.
				if (attrFClassIds.Count == pointAttrFClassCount)
					attrFClassIds.Clear(); // all feature classes would be returned as a filter condition, hence ignore filter at all

				ICollection<long> nonSplitPointFids = GetNonSplitPointFids(utility, restrictedFids, attrFClassIds, isStopTracing);

				// Cancellation makes GetNonSplitPointFids return an empty collection, so the stop
				// flag is checked again here to return null instead of an empty result.
				if (isStopTracing())
					return null;

				// Stopping here avoids loading features for an empty FID list.
				if (nonSplitPointFids.Count == 0)
					return new List<UtilityFeature>(0);

				FeatureList nonSplitPoints = utility.PointFeatureClass.GetFeatures(true, nonSplitPointFids);

				if (isStopTracing())
					return null;

				return UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(nonSplitPoints);
			}

			/// <summary>
			/// Finds all non-split points as described in the class description.
			/// </summary>
			/// <param name="utility">The utility data</param>
			/// <param name="restrictedFids">If not empty, the result will only contain geometry features from the list.</param>
			/// <param name="attrFClassIds">The list of feature class IDs that represents point attribute feature classes which should also
			/// be found. If empty, only geometric features are found.</param>
			/// <param name="isStopTracing">Returns whether the algorithm thread should stop.</param>
			/// <returns>The FIDs of the non-split points, or an empty collection if the tracing has been cancelled.</returns>
			protected virtual ICollection<long> GetNonSplitPointFids([NotNull] Utility utility,
				ITbSet<long> restrictedFids, ITbSet<long> attrFClassIds, Func<bool> isStopTracing)
			{
				// Store all points in the tb network as bounding boxes
				// in an Rtree for fast access.

				var circles = new CRTree<BoundingBox<long>>();
				QTable pointTable = new QTable(utility.PointFeatureClass);
				Condition cFClassCondition = null;

				if (attrFClassIds.Count > 0)
					cFClassCondition = new QField(pointTable, "F_CLASS_ID_ATTR").In(attrFClassIds);

				List<Condition> filterConditions = new List<Condition>();

				// With no FID restriction a single filter is used, and it may be null, which means
				// the query has no WHERE clause. With FIDs, the IN list is split into batches the
				// connection can accept, each combined with the class filter.
				if (restrictedFids.Count == 0)
				{
					filterConditions.Add(cFClassCondition);
				}
				else
				{
					foreach (Condition cFidCondition in new QField(pointTable, "FID").In(restrictedFids).Split(utility.TBConnection))
						filterConditions.Add(cFClassCondition == null ? cFidCondition : cFClassCondition & cFidCondition);
				}

				int stopTracingCount = 0;

				foreach (Condition ectoFilter in filterConditions)
				{
					var query = new Query();

					if (ectoFilter == null)
						query.Select(new QField(pointTable, "FID"), new QField(pointTable, "GEOM")).From(pointTable);
					else
						query.Select(new QField(pointTable, "FID"), new QField(pointTable, "GEOM")).From(pointTable).Where(ectoFilter);

					foreach (var row in query.Execute(utility.TBConnection))
					{
						var point = row.GetGeometry(1) as Point;

						// Points with no usable coordinates are left out of the tree, so they can
						// never be reported as non-split.
						if (point != null && !Double.IsNaN(point.X) && !Double.IsInfinity(point.X) && !Double.IsNaN(point.Y) && !Double.IsInfinity(point.Y))
						{
							long fid = row.GetInt64(0).Value;
							var bbox = new MutableBoundingBox<long>(point.X, point.Y, point.X, point.Y, fid);
							circles.Insert(bbox);
						}

						// Cancellation is polled only every 1024 rows, to keep the callback cost
						// low.
						if (((++stopTracingCount) & 0x3FF) == 0 && isStopTracing.Invoke())
							return new long[0]; // We won't use the result
					}
				}

				// Get the lines that pass through a point within the snap distance
				// and store results in a binary tree.

				BTree<long, List<long>> pointToLineFids = new BTree<long, List<long>>(Comparers.Int64Comparer.Instance);

				var tolerance = Tolerance.Create(utility.Topology.PointSnap);

				FeatureClass lineFeatureClass = utility.LineFeatureClass;
				ITable lineTable = lineFeatureClass.Connection.GetSchemaInfo().GetTable(lineFeatureClass.Name);
				var lineRows = lineTable.Select(new[] {
					new KeyValuePair<IAttribute, Type>(lineTable.GetAttribute(lineFeatureClass.Attributes.PrimaryKey.Name), typeof(long)),
					new KeyValuePair<IAttribute, Type>(lineTable.GetAttribute(lineFeatureClass.Attributes.Geometry.Name), typeof(Geometry)) }, null, null);

				stopTracingCount = 0;
				List<long> lineFids = null;
				foreach (object[] row in lineRows)
				{
					var line = row[1] as LineString;

					if (line == null)
						continue;

					try
					{
						var line2D = line.ToLine2D();

						if (line2D.Count == 0)
							continue;

						var boundingBox = new MutableBoundingBox<object>(line2D.CalculateBoundingBox(), null);
						// The line's box is grown by the snap tolerance, so points lying just off
						// the line are still found as candidates.
						boundingBox.ExpandByTolerance(tolerance);

						IGeometryPredicate withinCircleCheck = null;

						foreach (var circle in circles.OverlappingOrTouching(boundingBox))
						{
							// Points are stored as zero-size boxes, so the bottom-left corner is
							// the point itself.
							Point2D circleCenter = circle.BottomLeft;

							// A point at either end of the line within the snap distance is an end
							// point, not a missing split.
							if (line2D.Start.Equals(circleCenter, tolerance) || line2D.End.Equals(circleCenter, tolerance))
								continue;

							// The distance predicate is built lazily, once per line, and only when
							// a candidate point survives the end-point test.
							withinCircleCheck = withinCircleCheck ?? new Line(line2D, tolerance.Value);

							if (withinCircleCheck.Matches(circleCenter))
							{
								// TryGetValue needs an out variable, which is why lineFids is
								// declared outside the loop and shared.
								if (!pointToLineFids.TryGetValue(circle.BoundedObject, out lineFids))
								{
									lineFids = new List<long>(1);
									pointToLineFids.Add(circle.BoundedObject, lineFids);
								}

								lineFids.Add((long)row[0]);
							}
						}
					}
					catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException)
					{
						// Not much we can do -- the geometry of the line is corrupt
					}
					catch (InvalidGeometryException)
					{
						// Not much we can do -- the geometry of the line is corrupt
					}

					if (((++stopTracingCount) & 0x3FF) == 0 && isStopTracing.Invoke())
						return new long[0]; // We won't use the result
				}

				// Get all the lines that are connected to the points

				QTable connectivityTable = new QTable(utility.Topology.ConnectivityClass);
				QField fidFromField = new QField(connectivityTable, "FID_FROM");
				QField fidToField = new QField(connectivityTable, "FID_TO");
				List<Query> queries = new List<Query>();

				// With a restriction, the connectivity rows are fetched twice, matched on FID_FROM
				// and then on FID_TO, because the point may sit on either side. A row can come
				// back from both queries; removing an absent line fid from the list does nothing.
				if (restrictedFids.Count == 0)
				{
					Query query = new Query();
					query.Select(fidFromField, fidToField).From(connectivityTable);
					queries.Add(query);
				}
				else
				{
					foreach (Condition condition in fidFromField.In(restrictedFids).Split(utility.TBConnection))
					{
						Query query = new Query();
						query.Select(fidFromField, fidToField).From(connectivityTable).Where(condition);
						queries.Add(query);
					}

					foreach (Condition condition in fidToField.In(restrictedFids).Split(utility.TBConnection))
					{
						Query query = new Query();
						query.Select(fidFromField, fidToField).From(connectivityTable).Where(condition);
						queries.Add(query);
					}
				}

				stopTracingCount = 0;

				foreach (Query query in queries)
				{
					foreach (Record record in query.Execute(utility.TBConnection))
					{
						long fidFrom = record.GetInt64(0).Value;
						long fidTo = record.GetInt64(1).Value;

						if (pointToLineFids.TryGetValue(fidFrom, out lineFids))
						{
							// fidFrom is a non-split point
							// That means that the other fid is a line so we can remove it

							lineFids.Remove(fidTo);

							// A point whose lines are all connected is dropped, so the keys left
							// at the end are exactly the non-split points.
							if (lineFids.Count == 0)
								pointToLineFids.Remove(fidFrom);
						}
						else if (pointToLineFids.TryGetValue(fidTo, out lineFids))
						{
							// fidTo is a non-split point

							lineFids.Remove(fidFrom);

							if (lineFids.Count == 0)
								pointToLineFids.Remove(fidTo);
						}

						if (((++stopTracingCount) & 0x3FF) == 0 && isStopTracing.Invoke())
							return new long[0]; // We won't use the result
					}
				}

				// Return a list of all the points that still have unconnected lines

				return pointToLineFids.Keys;
			}
		}
		#endregion

		#region Nested type: OracleFindNonSplitPointsHelper

		/// <summary>
		/// An implementation for the algorithm for finding non-split points using spatial methods feasible for Oracle.
		/// </summary>
		/// <remarks>
		/// <para>Uses a single Spatial SQL statement with a
		/// <a href="http://download.oracle.com/docs/cd/E11882_01/appdev.112/e11830/sdo_inter_sql.htm#BHCFEAJF"><strong><c>within_distance</c></strong></a> condition
		/// and two <c><strong>not exists</strong></c> subqueries.</para>
		/// <para>Because Oracle spatial cannot select a distance with geodetic coordinates,
		/// this implementation had to become more complex to circumvent this issue.
		/// A modified approach is used that calculates the required circles in morton space (not distance
		/// in metres/feet etc, but coordinate space) to select non-intersecting points.
		/// In a second step, a custom geometry comparison selects
		/// only those nonjoining points that are really not intersected by the lines.</para>
		/// </remarks>
		protected class OracleFindNonSplitPointsHelper : CommonFindNonSplitPointsHelper
		{
			#region Constants

			/// <summary>
			/// Returns points that have some line within the snap distance with no connectivity
			/// record in either direction between the two. Fragments for the class and FID filters
			/// are appended after the closing bracket with " AND ", so they apply to the outer
			/// point query.
			/// </summary>
			private const string FindInteractinPointsTemplate = "SELECT p.fid FROM {0} p " +
				"WHERE EXISTS " +
				"(SELECT 1 FROM {1} l WHERE sdo_within_distance(l.geom, p.geom, 'distance={2}') = 'TRUE' " +
				"AND NOT EXISTS " +
				"(SELECT 1 FROM {3} c WHERE (p.fid = c.fid_from and l.fid = c.fid_to) OR (p.fid = c.fid_to and l.fid = c.fid_from)))";

			/// <summary>
			/// The circle is given by three points on its boundary, each offset by the snap in
			/// coordinate units, so the test works in coordinate space and not in ground distance.
			/// For a point at (10, 20) and snap 0.5 these are (10, 19.5), (10.5, 20) and (10,
			/// 20.5).
			/// </summary>
			private const string LoadGeometries = "WITH circles AS " +
				"(SELECT p.fid AS fid, " +
				"p.geom AS geom, " +
				"mdsys.sdo_geometry(2003, p.geom.sdo_srid, null, " +
				"mdsys.sdo_elem_info_array(1, 1003, 4), " +
				"mdsys.sdo_ordinate_array(" +
				"p.geom.sdo_point.x, p.geom.sdo_point.y-{3}, " +
				"p.geom.sdo_point.x+{3}, p.geom.sdo_point.y, " +
				"p.geom.sdo_point.x, p.geom.sdo_point.y+{3})) " +
				"AS circle " +
				"FROM {0} p WHERE {2}) " +
				"SELECT c.fid, c.geom pgeom, l.geom lgeom " +
				"FROM circles c, {1} l " +
				"WHERE sdo_relate(l.geom, c.circle, 'mask=anyinteract') = 'TRUE'";

			#endregion

			/// <summary>
			/// Applies the algorithm specified in the class description to identify non-split points.
			/// </summary>
			/// <returns>The FIDs of the non-split points, or an empty collection if the tracing has been cancelled.</returns>
			protected override ICollection<long> GetNonSplitPointFids(Utility utility, ITbSet<long> restrictedFids, ITbSet<long> attrFClassIds, Func<bool> isStopTracing)
			{
				bool hasRestrictedFids = restrictedFids.Count > 0;
				bool hasFClasses = attrFClassIds.Count > 0;
				double snap = utility.Topology.PointSnap;

				// Oracle doesn't allow using within_distance in geodetic spaces, so we have to apply a different approach.
				// First of all, we're using within_circle (using a virtual polygon) instead, which allows doing this in morton space
				// and simulates within_distance. Note that because we only have a fixed distance datum, we cannot create a circle based
				// on geodetic metres.
				// However, within_circle (together with 'anyinteract') gives false positives. To eliminate these false positives, we
				// check the distance of the points to the line end points, keeping only the points that are intersected by _lines_.
				// The directly connected points (in tb_connectivity) are already excluded by the first query.

				var connectionPairs = new List<KeyValuePair<string, IList<DataParameter>>>();

				if (!hasRestrictedFids && !hasFClasses)
				{
					// Simple case without FIDs or FClass filtering

					string queryText = string.Format(CultureInfo.InvariantCulture, FindInteractinPointsTemplate,
						utility.PointFeatureClass.Name, utility.LineFeatureClass.Name, snap, utility.Topology.ConnectivityClass.Name);

					connectionPairs.Add(new KeyValuePair<string, IList<DataParameter>>(queryText, null));
				}
				else
				{
					StringBuilder queryBuilder = new StringBuilder();

					queryBuilder.AppendFormat(CultureInfo.InvariantCulture, FindInteractinPointsTemplate,
						utility.PointFeatureClass.Name, utility.LineFeatureClass.Name, snap, utility.Topology.ConnectivityClass.Name);

					IList<DataParameter> commonParameters = null;

					if (hasFClasses)
					{
						ISqlBuilder sqlBuilder = utility.TBConnection.CreateSqlBuilder();

						string fClassCondition = sqlBuilder.BuildInCondition("p.f_class_id_attr", DbDataType.Int64, attrFClassIds,
							utility.TBConnection.GetSchemaInfo().GetLazyAttribute(utility.PointFeatureClass.Name, "F_CLASS_ID_ATTR"));

						queryBuilder.Append(" AND ");
						queryBuilder.Append(fClassCondition);
					}

					if (hasRestrictedFids)
					{
						foreach (var conditionPair in utility.TBConnection.BuildMultipleInConditionsEnumerable("p.fid", restrictedFids, utility.PointFeatureClass.Attributes.PrimaryKey))
						{
							if (commonParameters != null)
								foreach (var dataParam in commonParameters)
									conditionPair.Value.Add(dataParam.Clone()); // ! Clone each time !

							// The shared prefix is kept and only the FID condition for this batch
							// is appended, then cut off again, so each batch query holds exactly
							// one FID list.
							int posOfAnd = queryBuilder.Length;
							queryBuilder.Append(" AND ");
							queryBuilder.Append(conditionPair.Key);

							connectionPairs.Add(new KeyValuePair<string, IList<DataParameter>>(queryBuilder.ToString(), conditionPair.Value));

							queryBuilder.Length = posOfAnd;
						}
					}
					else
						connectionPairs.Add(new KeyValuePair<string, IList<DataParameter>>(queryBuilder.ToString(), commonParameters));
				}

				// Execute query by query

				BTreeSet<long> interactingFids = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
				int stopTracingCount = 0;

				foreach (KeyValuePair<string, IList<DataParameter>> queryParamPair in connectionPairs)
				{
					using (Command cmd = new Command(queryParamPair.Key, utility.TBConnection))
					{
						if (queryParamPair.Value != null)
							cmd.Parameters.AddRange(queryParamPair.Value);

						using (var reader = cmd.ExecuteReader())
						{
							while (reader.Read())
							{
								long fid = reader.GetInt64(0);
								interactingFids.Put(fid);

								// Polled every 256 rows; cancellation returns an empty array, so
								// the empty set from a cancelled run looks the same as "no
								// non-split points", and callers must check isStopTracing
								// themselves.
								if (((++stopTracingCount) & 0xFF) == 0 && isStopTracing.Invoke())
									return new long[0]; // We won't use the result
							}
						}
					}
				}

				// The fids from the first pass are copied out, and the same variable is reused for
				// the stricter second pass, which keeps only points that really lie on the inner
				// part of a line.
				long[] allFids = interactingFids.ToArray();
				interactingFids = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
				stopTracingCount = 0;

				foreach (var pointFidBatch in utility.TBConnection.BuildMultipleInConditionsEnumerable("p.fid", allFids, utility.PointFeatureClass.Attributes.PrimaryKey))
				{
					string queryText = string.Format(CultureInfo.InvariantCulture, LoadGeometries,
						utility.PointFeatureClass.Name, utility.LineFeatureClass.Name, pointFidBatch.Key, snap);

					using (Command cmd = new Command(queryText, utility.TBConnection))
					{
						cmd.Parameters.AddRange(pointFidBatch.Value);

						using (var reader = cmd.ExecuteReader())
						{
							while (reader.Read())
							{
								long fid = reader.GetInt64(0);

								// A point can be returned once per nearby line; once a single line
								// has proved it non-split, further rows for that fid are skipped.
								if (!interactingFids.Contains(fid))
								{
									Point pp = reader.GetGeometry(1) as Point;

									if (pp != null)
									{
										LineString ls = reader.GetGeometry(2) as LineString;

										// A line is taken as passing through the point only if
										// neither end lies within the snap distance; a point near
										// an end is a line end, not a missed split.
										if (ls != null && ls.Count > 0)
											if (!(ls.StartPoint.Distance2D(pp) <= utility.Topology.PointSnap))
												if (!(ls.EndPoint.Distance2D(pp) <= utility.Topology.PointSnap))
													interactingFids.Add(fid);
									}
								}

								if (((++stopTracingCount) & 0xFF) == 0 && isStopTracing.Invoke())
									return new long[0]; // We won't use the result
							}
						}
					}
				}

				return interactingFids;
			}
		}

		#endregion
	}
}
