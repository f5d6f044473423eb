/*
 * Wraps a feature from an LRS definition's route segment table and exposes its axis and route
 * references, start and end measures, measure direction and segment order as typed properties that
 * read and write the feature's attributes directly. The static factories check the feature class
 * against the connection's LRS definitions before wrapping a feature.
 * UpdateRouteSegmentMeasuresAndGeometry projects the segment's end points back onto an API axis.
 * When a point no longer lands on the axis it can fall back to neighbouring axis segment measures,
 * then it orders start below end and rebuilds the geometry by clipping the axis. GetWithAxisFIDs
 * returns the route segment FIDs for given axis FIDs using batched queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using AbstractExpression = Autodesk.Map.IM.Data.DAL.Queries.Support.AbstractExpression;
using AbstractQueryTable = Autodesk.Map.IM.Data.DAL.Queries.Support.AbstractQueryTable;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
	public class RouteSegment
		: GeometryFeatureItem
		, ILRSDataTable
		, IEquatable<RouteSegment>
	{
		public const string ATTRIBUTE_FID_AXIS = "FID_AXIS";

		public const string ATTRIBUTE_FID_ROUTE = "FID_ROUTE";

		public const string ATTRIBUTE_MEASURE_START = "MEASURE_START";
		/// <summary>
		/// Caches the start measure with its tolerance; the getter rebuilds it whenever the stored
		/// attribute value differs from the cached value.
		/// </summary>
		private DoubleWithTolerance? measureStart = null;

		public const string ATTRIBUTE_MEASURE_END = "MEASURE_END";
		private DoubleWithTolerance? measureEnd = null;

		public const string ATTRIBUTE_MEASURE_DIRECTION = "MEASURE_DIRECTION";

		public const string ATTRIBUTE_SEGMENT_ORDER = "SEGMENT_ORDER";

		private RouteSegment([NotNull] Feature feature)
			: base(feature)
		{ }

		[FeatureAttribute(ATTRIBUTE_FID_AXIS)]
		public long AxisFID
		{
			get { return Feature.Attributes.Get(ATTRIBUTE_FID_AXIS).ValueLong; }
			set { Feature.Attributes.Get(ATTRIBUTE_FID_AXIS).Value = value; }
		}

		[NotNull]
		public FeatureClass AxisFeatureClass => Connection.FeatureClasses.Get(AxisFID);

		[FeatureAttribute(ATTRIBUTE_FID_ROUTE)]
		public long RouteFID
		{
			get { return Feature.Attributes.Get(ATTRIBUTE_FID_ROUTE).ValueLong; }
			set { Feature.Attributes.Get(ATTRIBUTE_FID_ROUTE).Value = value; }
		}

		[NotNull]
		public FeatureClass RouteFeatureClass => Connection.FeatureClasses.Get(RouteFID);

		[FeatureAttribute(ATTRIBUTE_MEASURE_START)]
		public DoubleWithTolerance MeasureStart
		{
			get
			{
				var dbVal = Feature.Attributes.Get(ATTRIBUTE_MEASURE_START).ValueDouble;
				// The tolerance outlives value changes: the first read takes
				// FeatureClass.Tolerance, and later rebuilds reuse the cached tolerance. For
				// example, a cache of 10 and a stored value of 12.5 give a new 12.5 with the old
				// tolerance.
				if (!measureStart.HasValue || dbVal != measureStart.Value.Value)
				{
					measureStart = new DoubleWithTolerance(
						dbVal,
						measureStart?.Tolerance ?? Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(FeatureClass.Tolerance));
				}
				return measureStart.Value;
			}
			// Only the numeric part is written and the tolerance of the assigned value is dropped;
			// the next read rebuilds the cache with the earlier tolerance.
			set { Feature.Attributes.Get(ATTRIBUTE_MEASURE_START).Value = value.Value; }
		}

		/// <summary>
		/// Tells whether the column holds a value, which the MeasureStart getter does not check
		/// before reading ValueDouble.
		/// </summary>
		public bool MeasureStartSet => !Feature.Attributes.Get(ATTRIBUTE_MEASURE_START).IsDBNull;

		[FeatureAttribute(ATTRIBUTE_MEASURE_END)]
		public DoubleWithTolerance MeasureEnd
		{
			get
			{
				var dbVal = Feature.Attributes.Get(ATTRIBUTE_MEASURE_END).ValueDouble;
				if (!measureEnd.HasValue || dbVal != measureEnd.Value.Value)
				{
					measureEnd = new DoubleWithTolerance(
						dbVal,
						measureEnd?.Tolerance ?? Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(FeatureClass.Tolerance));
				}
				return measureEnd.Value;
			}
			// Like MeasureStart, only the number is stored and the cached tolerance is kept.
			set { Feature.Attributes.Get(ATTRIBUTE_MEASURE_END).Value = value.Value; }
		}

		public bool MeasureEndSet => !Feature.Attributes.Get(ATTRIBUTE_MEASURE_END).IsDBNull;

		[FeatureAttribute(ATTRIBUTE_MEASURE_DIRECTION)]
		public bool MeasureDirection
		{
			get { return Feature.Attributes.Get(ATTRIBUTE_MEASURE_DIRECTION).ValueBool; }
			set { Feature.Attributes.Get(ATTRIBUTE_MEASURE_DIRECTION).Value = value; }
		}

		[FeatureAttribute(ATTRIBUTE_SEGMENT_ORDER)]
		public long SegmentOrder
		{
			get { return Feature.Attributes.Get(ATTRIBUTE_SEGMENT_ORDER).ValueLong; }
			set { Feature.Attributes.Get(ATTRIBUTE_SEGMENT_ORDER).Value = value; }
		}

		[CanBeNull]
		public Axis GetAxis()
		{
			// Returns null when the lookup fails; reading LRSDefinitionPrefix throws if no LRS
			// definition matches this feature class.
			Axis.TryGet(Connection, AxisFID, LRSDefinitionPrefix, out var axis);
			return axis;
		}

		[CanBeNull]
		public Route GetRoute()
		{
			Route.TryGet(Connection, RouteFID, out var route);
			return route;
		}

		/// <summary>
		/// Returns true on every path, so callers learn the outcome from notDefinedOnAxis and the
		/// changed attributes. With no geometry, the measures stay as they are and only the
		/// geometry is rebuilt from them.
		/// </summary>
		public bool UpdateRouteSegmentMeasuresAndGeometry([NotNull] Axis axis, [NotNull] Autodesk.Map.IM.LRS.API.Axis apiAxis, out bool notDefinedOnAxis)
		{
			if (axis == null)
			{
				throw new ArgumentNullException(nameof(axis));
			}
			if (apiAxis == null)
			{
				throw new ArgumentNullException(nameof(apiAxis));
			}

			notDefinedOnAxis = false;

			if (Geometry != null)
			{
				// Equal measures describe a point-like segment, so only one point is projected and
				// both measures take the result. For a multiline, that point is the start of its
				// first line.
				if (MeasureStart == MeasureEnd)
				{
					var point = Geometry is Point ? Geometry as Point : ((MultiLineString)Geometry).First().StartPoint;
					var newMeasure = RecalculatePointForMeasure(MeasureStart, point, apiAxis);
					if (!double.IsNaN(newMeasure.Value))
					{
						MeasureStart = newMeasure;
						MeasureEnd = newMeasure;
					}
					else
					{
						// The measures keep their old values, but the geometry below is still
						// clipped from them.
						notDefinedOnAxis = true;
					}
				}
				else
				{
					var startPoint = Geometry is Point ? Geometry as Point : ((MultiLineString)Geometry).First().StartPoint;
					var endPoint = Geometry is Point ? Geometry as Point : ((MultiLineString)Geometry).Last().EndPoint;

					var newMeasure1 = RecalculatePointForMeasure(MeasureStart, startPoint, apiAxis);
					var newMeasure2 = RecalculatePointForMeasure(MeasureEnd, endPoint, apiAxis);

					var lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
					// && binds tighter than ||, so a lost start always enters this block, while a
					// lost end enters it only when the setting is TrimDeletedPart.
					if (double.IsNaN(newMeasure1.Value) || double.IsNaN(newMeasure2.Value) && lrsSettings.AssetPartInSegmentRangeBehavior == AssetPartInSegmentRangeBehavior.TrimDeletedPart)
					{
						var bestMeasureMin = default(double?);
						var bestMeasureMax = default(double?);

						if (double.IsNaN(newMeasure1.Value))
						{
							// A lost start snaps forward to the first axis segment, in enumeration
							// order, that begins after the old start. For example, with an old
							// start of 100 and segments starting at 50, 120 and 200 listed in that
							// order, the new start is 120.
							if (apiAxis.Segments
								.SelectMany(cs => cs)
								.Where(aseg => aseg.MeasureStart > MeasureStart)
								.TryGetFirst(out var next))
							{
								bestMeasureMin = next.MeasureStart.Value.Value;
							}
						}

						if (double.IsNaN(newMeasure2.Value))
						{
							ISegment lastSegment = null;
							// A lost end snaps back to the largest segment end below the old end.
							// For example, with an old end of 300 and segment ends of 150 and 250,
							// the new end is 250.
							if (apiAxis.Segments
								.SelectMany(cs => cs)
								.Where(aseg => aseg.MeasureEnd < MeasureEnd)
								.MaxBy(out lastSegment, (oldMax, item) => oldMax.MeasureEnd.Value.Value.CompareTo(item.MeasureEnd.Value.Value), true))
							{
								bestMeasureMax = lastSegment.MeasureEnd.Value.Value;
							}
						}

						// Both ends are lost and no axis piece lies between the candidates, so the
						// method returns early and leaves the measures and geometry untouched.
						if (double.IsNaN(newMeasure1.Value) && double.IsNaN(newMeasure2.Value)
							&& bestMeasureMax.HasValue && bestMeasureMin.HasValue
							&& bestMeasureMax.Value < bestMeasureMin.Value)
						{
							notDefinedOnAxis = true;
							return true;
						}

						if (bestMeasureMin.HasValue)
						{
							newMeasure1 = new DoubleWithTolerance(bestMeasureMin.Value, newMeasure1.Tolerance);
						}

						if (bestMeasureMax.HasValue)
						{
							newMeasure2 = new DoubleWithTolerance(bestMeasureMax.Value, newMeasure2.Tolerance);
						}
					}

					if (!double.IsNaN(newMeasure1.Value)
						&& !double.IsNaN(newMeasure2.Value))
					{
						// Keeps start below end. For example, projections of 80 for the start and
						// 40 for the end are stored as 40 and 80, and the direction is toggled so
						// the geometry still runs from the digitized start.
						if (newMeasure1 < newMeasure2) // saved direction is 'int start to end'
						{
							MeasureStart = newMeasure1;
							MeasureEnd = newMeasure2;
						}
						else
						{
							MeasureStart = newMeasure2;
							MeasureEnd = newMeasure1;
							MeasureDirection = !MeasureDirection;
						}
					}
					else
					{
						// Reached when a projection is still NaN after the fallback; the stored
						// measures are left unchanged.
						notDefinedOnAxis = true;
					}
				}
			}

			Geometry geom = null;
			// The geometry always comes from the current stored measures, updated or not; an empty
			// clip result sets Geometry to null.
			var result = apiAxis.GetClippedGeometry(MeasureStart.Value, MeasureEnd.Value).ToList();
			if (result.Count > 0)
			{
				// A point as the first result comes from a zero-length measure range.
				if (result[0] is Point)
				{
					geom = result[0];
				}
				else
				{
					var lineStrings = result.OfType<LineString>().ToList();
					// For a false direction, each line string is reversed and so is their order,
					// so the multiline runs from the high measure to the low one.
					if (!MeasureDirection)
					{
						lineStrings.ForEach(ls => ls.Reverse());
						lineStrings.Reverse();
					}
					geom = new MultiLineString(lineStrings);
				}
			}

			Geometry = geom;

			return true;
		}

		/// <summary>
		/// Places a temporary point asset with FID -1 and zero offset at the old measure, then lets
		/// the axis move it along the line. Returns the original measure when UpdateAsset returns
		/// false, and NaN when the asset ends up without geometry.
		/// </summary>
		private DoubleWithTolerance RecalculatePointForMeasure(
			DoubleWithTolerance measure,
			Point point,
			Autodesk.Map.IM.LRS.API.Axis apiAxis)
		{
			var newMeasure = measure;

			var filmInfo = new PointInfo(measure, new DoubleWithTolerance(0, measure.Tolerance), MathOrientation.ReferenceDirection);
			var filmPointAsset = new Autodesk.Map.IM.LRS.API.PointAsset(-1, point, filmInfo)
			{
				Behavior = LrsBehavior.MovingWithLine,
				OrientationBehavior = LrsOrientationBehavior.Perpendicular,
			};
			if (apiAxis.UpdateAsset(filmPointAsset))
			{
				if (filmPointAsset.Geometry == null)
				{
					return new DoubleWithTolerance(double.NaN, measure.Tolerance);
				}
				newMeasure = filmPointAsset.Measure;
			}

			return newMeasure;
		}

		public override bool IsDatabaseOperationAllowed(params PrivilegeType[] operations)
		{
			var result = base.IsDatabaseOperationAllowed(operations);
			// The base checks the route segment's feature class and a different geometry class; the
			// class of a separate geometry feature is checked as well.
			if (!ReferenceEquals(GeomFeature, Feature))
			{
				result &= GeomFeatureClass.IsDatabaseOperationAllowed(operations);
			}
			return result;
		}

		/// <summary>
		/// Accepts a class only when the first LRS definition found for it names that class as its
		/// route segment table, compared without regard to case.
		/// </summary>
		protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
		{
			if (featureClass == null)
			{
				_Log.Debug("argument is null");
				return false;
			}

			if (_Log.IsDebugEnabled)
				_Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

			if (!featureClass.Connection.LrsDefinitions.GetWithFC(featureClass, null).TryGetFirst(out var lrs)
				|| !string.Equals(lrs.RouteSegmentTableName, featureClass.Name, StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Applies the same rule as IsValidFeatureClass to the feature's class; it is static so the
		/// factories can call it before wrapping a feature.
		/// </summary>
		public static bool IsValidFeature([CanBeNull] Feature feature)
		{
			if (feature == null)
			{
				_Log.Debug("argument is null");
				return false;
			}

			if (_Log.IsDebugEnabled)
				_Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

			if (!feature.FeatureClass.Connection.LrsDefinitions.GetWithFC(feature.FeatureClass, null).TryGetFirst(out var lrs)
				|| !string.Equals(lrs.RouteSegmentTableName, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}

			return true;
		}

		public string LRSDefinitionPrefix => LRS.Prefix;

		public Lrs LRS
		{
			get
			{
				// Picks the first definition whose route segment table matches this feature
				// class's name and throws InvalidOperationException when none matches.
				if (!Connection.LrsDefinitions.TryGetFirst(out var lrs, l => string.Equals(l.RouteSegmentTableName, FeatureClass.Name, StringComparison.OrdinalIgnoreCase)))
				{
					throw new InvalidOperationException(Properties.Resources.Exception_CouldNotFindTheLRSDefinition(FeatureClass.Name));
				}
				return lrs;
			}
		}

		[CanBeNull]
		public static RouteSegment CreateNew([NotNull] TBConnection connection, string lrsPrefix)
		{
			if (connection == null)
			{
				throw new ArgumentNullException(nameof(connection));
			}

			if (!connection.LrsDefinitions.TryGet(lrsPrefix, out var lrs))
			{
				return null;
			}

			var fc = connection.FeatureClasses.Get(lrs.RouteSegmentTableName);
			var feature = fc.CreateFeature();
			if (!TryGet(feature, out var rsa))
			{
				throw new InvalidOperationException("Failed to create a RouteSegment wrapper");
			}
			return rsa;
		}

		/// <summary>
		/// Returns false for an unknown prefix; otherwise the result depends on TryGet(Feature),
		/// which also rejects a null feature.
		/// </summary>
		public static bool TryGet(TBConnection connection, long fid, string lrsPrefix, out RouteSegment routeSegment)
		{
			if (!connection.LrsDefinitions.TryGet(lrsPrefix, out var lrs))
			{
				routeSegment = null;
				return false;
			}

			var fc = connection.FeatureClasses.Get(lrs.RouteSegmentTableName);
			var feature = fc.GetFeature(fid);
			return TryGet(feature, out routeSegment);
		}

		public static bool TryGet([CanBeNull] Feature feature, out RouteSegment routeSegment)
		{
			if (feature == null || !IsValidFeature(feature))
			{
				routeSegment = null;
				return false;
			}
			routeSegment = new RouteSegment(feature);
			return true;
		}

		[CanBeNull]
		public static RouteSegment Get([CanBeNull] Feature routeSegmentFeature)
		{
			if (routeSegmentFeature == null)
			{
				return null;
			}
			if (!TryGet(routeSegmentFeature, out var result))
			{
				return null;
			}
			return result;
		}

		/// <summary>
		/// An iterator, so the queries run only while the result is enumerated. Without a table
		/// name, the FIDs are grouped by their feature classes; with one, every FID is assigned to
		/// that class. Classes without an LRS definition are skipped.
		/// </summary>
		public static IEnumerable<long> GetWithAxisFIDs([NotNull] TBConnection connection, IEnumerable<long> fidAxes, [CanBeNull] string routeAssetTableName = null)
		{
			IDictionary<FeatureClass, ICollection<long>> dict;
			if (string.IsNullOrEmpty(routeAssetTableName))
			{
				dict = connection.FeatureClasses.GetFeatureClassesWithFIDs(fidAxes);
			}
			else
			{
				dict = new Dictionary<FeatureClass, ICollection<long>>();
				var key = connection.FeatureClasses.Get(routeAssetTableName);
				dict.Add(key, fidAxes.ToList());
			}

			foreach (var kvp in dict)
			{
				if (connection.LrsDefinitions.GetWithFC(kvp.Key, null).TryGetFirst(out var lrs))
				{
					var fcRouteSegment = connection.FeatureClasses.Get(lrs.RouteSegmentTableName);
					var fidField = new QField(fcRouteSegment, "FID");
					var fidAxisField = new QField(fcRouteSegment, ATTRIBUTE_FID_AXIS);
					// Splits the IN condition into several conditions, each run as its own query,
					// and yields the FIDs of all of them.
					foreach (var condition in fidAxisField.In(kvp.Value).Split(connection))
					{
						var query = new Query()
							.Select(fidField)
							.From(fcRouteSegment)
							.Where(condition);

						foreach (var record in query.Execute(connection))
						{
							yield return record.GetInt64(0).Value;
						}
					}
				}
			}
		}

		#region ILRSDataTable
		/// <summary>
		/// Anything that is not a RouteSegment becomes null and compares unequal.
		/// </summary>
		public bool Equals(ILRSDataTable other)
		{
			return Equals(other as RouteSegment);
		}

		/// <summary>
		/// Logger for this type, used by the validation methods.
		/// </summary>
		private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType);
		#endregion

		#region IEquatable<RouteSegment>

		/// <summary>
		/// Equality compares only FIDs, not feature classes.
		/// </summary>
		public bool Equals(RouteSegment other)
		{
			if (other == null) return false;
			return FID == other.FID;
		}

		#endregion
	}

}
