using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API {
	/// <summary>
	/// Utility feature item representing a soft split utility line, made of one or more utility lines
	/// sharing the same attribute feature.
	/// </summary>
	[DebuggerDisplay("Geom: {UtilityFeatureClass.GeomFeatureClass.Name,nq}, Attribute: {FeatureClass.Name,nq}, Fid = {FID}")]
	public abstract class SoftSplitUtilityLineFeatureItem : FeatureItem, 
		IGeometryLogicalTopologyFeatureItem, ILogicalTopologyFeatureItem, IFeatureItem, IGeometryFeatureItem, ILineStringFeatureItem {
		/// <summary>
		/// Creates a new instance from an attribute feature of a utility line feature class.
		/// </summary>
		/// <param name="attrFeature">
		/// attribute feature from a utility line feature class
		/// </param>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting=true)]
		protected SoftSplitUtilityLineFeatureItem([NotNull] Feature attrFeature)
			: base(attrFeature) { 
			if (attrFeature.FeatureClass.Type != FeatureClassType.Attribute) {
				throw new ArgumentException("Only attribute features are allowed", "attrFeature");
			}

			// Create returns null when the attribute feature has no utility line behind it; the
			// next check turns that into an ArgumentException.
			this.softSplitUtilityLine = SoftSplitUtilityLine.Create(attrFeature);

			if (this.softSplitUtilityLine == null) {
				throw new ArgumentException("The feature doesn't belong to a utility line", "attrFeature");
			}
		}

		/// <summary>
		/// Creates a new instance and creates a new <see cref="SoftSplitUtilityLine"/> from the single
		/// utility line passed. 
		/// </summary>
		/// <param name="utilityLine"></param>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
		protected SoftSplitUtilityLineFeatureItem([NotNull]UtilityLine utilityLine) :
			this(GetAttrFeature(new [] { utilityLine }, "utilityLine")) {
			// The delegated constructor has already run GetAttrFeature on a one-element array,
			// which throws ArgumentException for a null line before this check is reached. The
			// wrapper built by that constructor from the attribute feature is then replaced by one
			// holding exactly this line.
			if (utilityLine == null) {
				throw new ArgumentNullException("utilityLine");
			}
			// base.Feature is read while softSplitUtilityLine still holds the wrapper created from
			// the attribute feature, so it returns that wrapper's AttrFeature.
			this.softSplitUtilityLine = new SoftSplitUtilityLine(base.Feature, new[] { utilityLine });
		}

		/// <summary>
		/// Creates a new instance and creates a new <see cref="SoftSplitUtilityLine"/> from the utility lines passed. 
		/// </summary>
		/// <param name="utilityLines"></param>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
		protected SoftSplitUtilityLineFeatureItem([NotNull] ICollection<UtilityLine> utilityLines) :
			this(utilityLines, null) {
		}

		/// <summary>
		/// Creates a new instance and creates a new <see cref="SoftSplitUtilityLine"/> from the utility lines passed. 
		/// </summary>
		/// <param name="utilityLines"></param>
		/// <param name="isPartial"></param>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
		protected SoftSplitUtilityLineFeatureItem([NotNull] ICollection<UtilityLine> utilityLines, bool? isPartial) :
			base(GetAttrFeature(utilityLines, "utilityLines")) {
			// Unreachable for null in practice: GetAttrFeature in the base initializer already
			// throws ArgumentNullException with the same parameter name.
			if (utilityLines == null) {
				throw new ArgumentNullException("utilityLines");
			}
			// base.Feature is virtual and overridden here to read
			// SoftSplitUtilityLine.AttrFeature, but the field is still null at this point. Moving
			// this assignment after any other use of Feature in this constructor would throw
			// NullReferenceException.
			this.softSplitUtilityLine = new SoftSplitUtilityLine(base.Feature, utilityLines, isPartial);
		}

		/// <summary>
		/// Walks the lines once, taking the first non-null attribute feature as the reference. A
		/// line whose AttrFeature is null is tolerated and skipped, but a null entry in the
		/// collection is rejected. Lines are compared by FID, not by reference, so two Feature
		/// objects loaded separately for the same row are accepted.
		/// </summary>
		[NotNull]
		private static Feature GetAttrFeature([CanBeNull]IEnumerable<UtilityLine> utilityLines, [NotNull, InvokerParameterName]string paramName) {
			if (utilityLines == null) {
				throw new ArgumentNullException(paramName);
			}
			Feature attrFeature = null;
			foreach (var utilityLine in utilityLines) {
				if (utilityLine == null) {
					throw new ArgumentException("The utility line collection contains null references which is not valid.", paramName);
				}
				if (attrFeature == null) {
					attrFeature = utilityLine.AttrFeature;
				} else if (utilityLine.AttrFeature != null && attrFeature.FID != utilityLine.AttrFeature.FID) {
					throw new ArgumentException("All utility lines need to have the same attribute feature.", paramName);
				}
			}
			// Reached both for an empty collection and for one where every line has a null
			// AttrFeature; either way there is nothing to bind the item to.
			if (attrFeature == null) {
				throw new ArgumentException("At least one utility line is needed to create an instance of SoftSplitUtilityLineFeatureItem.",
					paramName);
			}
			return attrFeature;
		}
		#region Fields

		/// <summary>
		/// The soft split utility line this feature item wraps.
		/// </summary>
		private SoftSplitUtilityLine softSplitUtilityLine;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the utility that this feature item belongs to
		/// </summary>
		[NotNull]
		public Utility Utility {
			[DebuggerStepThrough]
			get { return SoftSplitUtilityLine.UtilityFeatureClass.Utility; }
		}

		/// <summary>
		/// Gets the utility feature class of the soft split utility line.
		/// </summary>
		[NotNull]
		public UtilityFeatureClass UtilityFeatureClass {
			[DebuggerStepThrough]
			get { return SoftSplitUtilityLine.UtilityFeatureClass; }
		}

		/// <summary>
		/// Gets the <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology"/> that this feature item, the connection, resides in.
		/// </summary>
		[CanBeNull]
		public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology Topology {
			[DebuggerStepThrough]
			get { return Utility.Topology; }
		}

		/// <summary>
		/// Gets the <see cref="Feature"/> that this feature item is currently bound to, the attribute feature.
		/// </summary>
		public override Feature Feature {
			[DebuggerStepThrough]
			get { return SoftSplitUtilityLine.AttrFeature; }
		}

		/// <summary>
		/// Throws always <see cref="FeatureItemHasNoGeometryFeatureException"/>.
		/// </summary>
		/// <exception cref="FeatureItemHasNoGeometryFeatureException">
		/// Thrown always to indicate that no underlying geom feature exists.
		/// </exception>
		[CanBeNull]
		public virtual Feature FeatureInTopology {
			// The item is backed by an attribute feature and possibly several geometry features,
			// so there is no single geometry feature to return from these members.
			get { throw new FeatureItemHasNoGeometryFeatureException(this); }
		}

		/// <summary>
		/// Throws always <see cref="FeatureItemHasNoGeometryFeatureException"/>.
		/// </summary>
		[CanBeNull]
		Feature IGeometryFeatureItem.GeomFeature {
			get { throw new FeatureItemHasNoGeometryFeatureException(this); }
		}


		long IGeometryFeatureItem.FIDGeom {
			get { throw new FeatureItemHasNoGeometryFeatureException(this); }
		}

		[NotNull]
		Autodesk.Map.IM.Data.FeatureClass IGeometryFeatureItem.GeomFeatureClass {
			[DebuggerStepThrough]
			get { return this.softSplitUtilityLine.UtilityFeatureClass.GeomFeatureClass; }
		}

    /// <summary>
    /// Throws always <see cref="FeatureItemHasNoGeometryFeatureException"/>.
    /// </summary>
    long? IGeometryLogicalTopologyFeatureItem.FIDGeom {
      get { throw new FeatureItemHasNoGeometryFeatureException(this); }
    }

    /// <summary>
		/// Gets whether the feature item has a geometry.
		/// </summary>
		bool IGeometryFeatureItem.HasGeometry {
			[DebuggerStepThrough]
			get { return this.Geometry != null; }
		}

		/// <summary>
		/// Gets the tolerance of the geometry feature class.
		/// </summary>
		public double Tolerance {
			[DebuggerStepThrough]
			get { return this.UtilityFeatureClass.GeomFeatureClass.Tolerance; }
		}

		/// <summary>
		/// Gets the dimensions of the geometry feature class.
		/// </summary>
		public int Dimensions {
			[DebuggerStepThrough]
			get { return this.UtilityFeatureClass.GeomFeatureClass.Dimensions; }
		}
		/// <summary>
		/// Gets or sets the geometry in the utility feature item.
		/// </summary>
		/// <remarks>
		/// The geometry can be 2D or 3D if the underlying geometry feature class 
		/// is 2 dimensional or 3 dimensional respectively. 
		/// </remarks>
		[CanBeNull]
		public virtual LineString Geometry {
			[DebuggerStepThrough]
			get {
				// Unordered segments cannot be joined into one line, so no geometry is reported
				// rather than a partial one. IGeometryFeatureItem.HasGeometry therefore reports
				// false in that state as well.
				if (!SoftSplitUtilityLine.LinesOrdered) {
					return null;
				}
				// Any dimension count other than 2 selects the 3D line, not just exactly 3.
				if (this.UtilityFeatureClass.GeomFeatureClass.Dimensions != 2) {
					return this.SoftSplitUtilityLine.Line3D;
				}
				return this.SoftSplitUtilityLine.Line2D;
			}
			[DebuggerStepThrough]
			set { throw new FeatureItemHasNoGeometryFeatureException(this); }
		}

		/// <summary>
		/// Gets or sets the geometry of the feature item.
		/// </summary>
		/// <exception cref="InvalidCastException">
		/// If <paramref name="value"/> is not <see cref="LineString"/>.
		/// </exception>
		[CanBeNull]
		[DelegationMethod]
		Autodesk.Map.IM.Graphic.Geometry IGeometryFeatureItem.Geometry {
			[DebuggerStepThrough]
			get { return this.Geometry; }
			[DebuggerStepThrough]
			set { this.Geometry = (LineString)value; }
		}

		/// <summary>
		/// Gets the <see cref="Autodesk.Map.IM.Utilities.SoftSplitUtilityLine"/> for this feature item.
		/// </summary>
		[NotNull]
		public SoftSplitUtilityLine SoftSplitUtilityLine {
			[DebuggerStepThrough]
			get { return softSplitUtilityLine; }
			[DebuggerStepThrough]
			private set { softSplitUtilityLine = value; }
		}

		bool ILineStringFeatureItem.UseReverse { get; set; }

		/// <summary>
		/// Gets the starting point of this line if both geometry and attributes are loaded.
		/// </summary>
		[CanBeNull]
		public Autodesk.Map.IM.Graphic.Point Start {
			[DebuggerStepThrough]
			get {
				UtilityPoint startPoint;
				UtilityPoint endPoint;
				// Both end points are computed on every read, so reading Start and then End does
				// the work twice.
				SoftSplitUtilityLine.GetExteriorPointsOfLine(out startPoint, out endPoint);
				if (startPoint != null && startPoint.Point != null) {
					return startPoint.Point;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the ending point of this line if both geometry and attributes are loaded.
		/// </summary>
		[CanBeNull]
		public Autodesk.Map.IM.Graphic.Point End {
			[DebuggerStepThrough]
			get {
				UtilityPoint startPoint;
				UtilityPoint endPoint;
				SoftSplitUtilityLine.GetExteriorPointsOfLine(out startPoint, out endPoint);
				if (endPoint != null && endPoint.Point != null) {
					return endPoint.Point;
				}
				return null;
			}
		}
		#endregion Properties

		/// <summary>
		/// Returns the connections on this line item unit. The geometries needs to have been read first. 
		/// </summary>
		/// <returns>
		/// Read the directions on where flow is going with respect to the direction of this line, from start to end.
		/// </returns>
		public virtual Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow HasConnections() {
			Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None;
			// Without ordered segments, the first and last entries of UtilityLines are not known
			// to be the line's ends, so no flow is reported.
			if (SoftSplitUtilityLine.UtilityLines.Count == 0 || !SoftSplitUtilityLine.LinesOrdered) {
				return flow;
			}
			UtilityPoint startPoint;
			UtilityPoint endPoint;
			SoftSplitUtilityLine.GetExteriorPointsOfLine(out startPoint, out endPoint);
			// One missing end still lets the other end contribute its flow; only when both are
			// missing does the method stop.
			if (startPoint == null && endPoint == null) {
				return flow;
			}
			UtilityLine firstLine = SoftSplitUtilityLine.UtilityLines[0];
			UtilityLine lastLine = SoftSplitUtilityLine.UtilityLines[SoftSplitUtilityLine.UtilityLines.Count - 1];
			if (firstLine.GeomFeature == null || lastLine.GeomFeature == null) {
				return flow;
			}

			using (Utilities.ElementFinder elementFinder = new Utilities.ElementFinder(this.Utility)) {
				// Connections are looked up by geometry FID: the start point is matched against
				// the first segment and the end point against the last. With one segment both ends
				// share a single query result.
				List<Autodesk.Map.IM.LogicalTopology.Analysis.Connection> startConnections = elementFinder.GetConnections(firstLine.GeomFeature.FID);
				List<Autodesk.Map.IM.LogicalTopology.Analysis.Connection> endConnections;
				if (SoftSplitUtilityLine.UtilityLines.Count == 1) {
					endConnections = startConnections;
				} else {
					endConnections = elementFinder.GetConnections(lastLine.GeomFeature.FID);
				}

				if (startPoint != null) {
					foreach (Autodesk.Map.IM.LogicalTopology.Analysis.Connection connection in startConnections) {
						// Only the first connection whose Fid matches the end point's geometry
						// feature is used. The flags from both ends are OR-combined, so flow at
						// the start and at the end can both be set.
						if (startPoint.GeomFeature != null && connection.Fid == startPoint.GeomFeature.FID) {
							flow |= connection.Flow;
							break;
						}
					}
				}
				if (endPoint != null) {
					foreach (Autodesk.Map.IM.LogicalTopology.Analysis.Connection connection in endConnections) {
						if (endPoint.GeomFeature != null && connection.Fid == endPoint.GeomFeature.FID) {
							flow |= connection.Flow;
							break;
						}
					}
				}
				return flow;
			}
		}

		/// <summary>
		/// Returns the connected feature items at the extremities of this utility line feature item using the specified item fetcher.
		/// </summary>
		/// <param name="featureItemFetcher">
		/// Item fetcher to use when fetching connected feature items.
		/// </param>
		[NotNull]
		public virtual FeatureItemCollection<ILogicalTopologyFeatureItem> GetConnectedFeatureItems([NotNull]IUtilityFeatureFetcher featureItemFetcher) {
			UtilityPoint startPoint;
			UtilityPoint endPoint;
			SoftSplitUtilityLine.GetExteriorPointsOfLine(out startPoint, out endPoint);
			// The collection is given capacity 2 because at most one item is added for each end.
			FeatureItemCollection<ILogicalTopologyFeatureItem> items = new FeatureItemCollection<ILogicalTopologyFeatureItem>(this.Connection, 2);
			if (startPoint != null) {
				// Whatever the fetcher returns is added as is, including null when nothing is
				// found for that point.
				IUtilityFeatureItem connectedFeatureItem = featureItemFetcher.GetFeatureItem(startPoint);
				items.Add(connectedFeatureItem);
			}
			if (endPoint != null) {
				IUtilityFeatureItem connectedFeatureItem = featureItemFetcher.GetFeatureItem(endPoint);
				items.Add(connectedFeatureItem);
			}
			return items;
		}

		/// <summary>
		/// Calls <see cref="GetConnectedFeatureItems(IUtilityFeatureFetcher)"/> if the fetcher is an <see cref="IUtilityFeatureFetcher"/>.
		/// </summary>
		[NotNull]
		public FeatureItemCollection<ILogicalTopologyFeatureItem> GetConnectedFeatureItems([NotNull]IFeatureItemFetcher featureItemFetcher) {
			if (featureItemFetcher is IUtilityFeatureFetcher) {
				return GetConnectedFeatureItems((IUtilityFeatureFetcher)featureItemFetcher);
			}
			// The general fetcher cannot resolve UtilityPoint instances, so only the
			// utility-specific one is accepted.
			throw new NotSupportedException("Use GetConnectedFeatureItems(IUtilityFeatureFetcher)");
		}

		/// <summary>
		/// Loads the geometries (nodes and lines) needed to calculate connections. Does nothing by default.
		/// </summary>
		public virtual void LoadGeometry() { }

		/// <summary>
		/// Checks is a pointFeature is connected to this utility line feature item.
		/// </summary>
		/// <param name="pointFeatureItem">The point to check</param>
		/// <param name="includeEndPoints">If a point at the end points should be considered true of not.</param>
		/// <returns></returns>
		public bool IsPointOnLine([NotNull]IPointFeatureItem pointFeatureItem, bool includeEndPoints) {
			if (pointFeatureItem == null) {
				throw new ArgumentNullException("pointFeatureItem");
			}
			LineString line = Geometry;
			if (line == null) {
				return false;
			}
			// The stricter of the two tolerances and the lower of the two dimension counts are
			// used. For example, a 3D line with tolerance 0.005 tested against a 2D point with
			// tolerance 0.001 compares in 2D with 0.001.
			var tolerance = Math.Min(this.Tolerance, pointFeatureItem.Tolerance);
			var dimensions = Math.Min(this.Dimensions, pointFeatureItem.Dimensions);
			// The feature class tolerance is an SDO value and must be converted before the plane
			// geometry test can use it.
			Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance2 = Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(tolerance);
			return LineStringFeatureItem.IsPointOnLine(pointFeatureItem.Geometry, line, tolerance2, dimensions, includeEndPoints);
		}

		/// <summary>
		/// Checks is a point is connected to this utility line feature item.
		/// </summary>
		/// <param name="point">The point to check</param>
		/// <param name="tolerance">
		/// A tolerance that is used when comparing if the point is the same as or close to the lines end points.
		/// </param>
		/// <param name="dimensions">The number of dimensions</param>
		/// <param name="includeEndPoints">If a point at the end points should be considered true of not.</param>
		/// <returns></returns>
		public bool IsPointOnLine([NotNull]Autodesk.Map.IM.Graphic.Point point, [NotNull]Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance, 
			double dimensions, bool includeEndPoints) {
			LineString line = Geometry;
			if (line == null) {
				return false;
			}
			return LineStringFeatureItem.IsPointOnLine(point, line, tolerance, dimensions, includeEndPoints);
		}

		/// <summary>
		/// Re-gets the feature from the database and updates the geometry and establishes a new relation to a 
		/// possible new geometry feature in a reshape operation.
		/// </summary>
		public override bool ReGetFeatureFromDatabase() {
			// Reads the FID from the current wrapper, then replaces the whole wrapper so that
			// segments added or removed by a reshape are picked up.
			var feature = this.FeatureClass.GetFeature(Feature.FID);
			if (feature == null) {
				return false;
			}
			// Create can return null when the feature no longer belongs to a utility line. In that
			// case the current wrapper is kept and false is returned.
			var reloadedLine = SoftSplitUtilityLine.Create(feature);
			if (reloadedLine == null) {
				return false;
			}
			this.SoftSplitUtilityLine = reloadedLine;
			return true;
		}

		/// <summary>
		/// Indicates whether the feature class is usable by this feature item.
		/// </summary>
		/// <param name="featureClass">Feature class to test for usability.</param>
		/// <returns>True if the feature class is the attribute feature class of a utility line;
		/// otherwise false.</returns>
		protected override bool IsValidFeatureClass([NotNull]FeatureClass featureClass) {
			if (featureClass == null) {
				throw new ArgumentNullException("featureClass");
			}
			if (featureClass.Type != FeatureClassType.Attribute) {
				return false;
			}
			// An attribute class with no utility feature class behind it is rejected rather than
			// treated as an error.
			var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
			if (utilityFeatureClass == null) {
				return false;
			}
			return utilityFeatureClass.GeometryType == FeatureClassType.LineString;
		}

		/// <summary>
		/// Inserts the feature item in its <see cref="Feature"/>'s feature class.
		/// </summary>
		/// <returns>True if the feature was inserted; otherwise false.</returns>
		public override bool Insert() {
			// Insert, Update and Delete each cover the attribute feature and every segment through
			// the wrapper, not only Feature.
			return SoftSplitUtilityLine.InsertFeatures();
		}

		/// <summary>
		/// Updates the feature item's <see cref="Feature"/> in its feature class.
		/// </summary>
		/// <returns>True if the feature was updated; otherwise false.</returns>
		public override bool Update() {
			return SoftSplitUtilityLine.UpdateFeatures();
		}

		/// <summary>
		/// Deletes the feature item's <see cref="Feature"/> from the feature class.
		/// </summary>
		/// <returns>True if the feature was deleted; otherwise false.</returns>
		public override bool Delete() {
			return SoftSplitUtilityLine.DeleteFeatures();
		}
		#region Static Methods

		/// <summary>
		/// Creates a new instance of the <see cref="SoftSplitUtilityLineFeatureItem"/> class 
		/// containing a new attribute feature.
		/// </summary>
		/// <typeparam name="T">The feature item type to create.</typeparam>
		/// <param name="connection">
		/// Database connection to operate on.
		/// </param>
		/// <param name="attributeTableName">
		/// Name of the attribute table in the utility line feature class.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Connection is null.
		/// 
		/// attributeTableName is null.
		/// </exception>
		/// <exception cref="FeatureClassNotFoundException">
		/// Thrown if there is no existing attribute table with the specified name.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if the type of <paramref name="attributeTableName"/> is not Line.
		/// </exception>
		/// <exception cref="GenuineCreateInstanceException">
		/// The featureitem type in T's constructors threw an exception.
		/// </exception>
		[NotNull]
		public static T CreateNew<T>([NotNull]TBConnection connection, [NotNull]string attributeTableName) 
				where T : SoftSplitUtilityLineFeatureItem {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}
			if (attributeTableName == null) {
				throw new ArgumentNullException("attributeTableName");
			}
			var utilityFeatureClass = GetUtilityFeatureClass(connection, attributeTableName);
			if (utilityFeatureClass == null) {
				throw new FeatureClassNotFoundException(attributeTableName);
			}
			if (!utilityFeatureClass.IsLine) {
				throw new ArgumentException("The attribute feature class name is not of a utility line.", "attributeTableName");
			}
			// Create returns a new utility line record; the cast assumes IsLine guarantees the
			// UtilityLine type.
			var utilityFeature = utilityFeatureClass.Create();
			return CreateInstance<T>((UtilityLine)utilityFeature);
		}

		/// <summary>
		/// Gets an existing attribute feature and creates a new instance of the 
		/// <see cref="SoftSplitUtilityLineFeatureItem"/> class containing it. 
		/// If the attribute feature is not found, null is returned.
		/// </summary>
		/// <typeparam name="T">The feature item type to create.</typeparam>
		/// <param name="connection">
		/// Database connection to operate on.
		/// </param>
		/// <param name="attributeTableName">
		/// Name of the attribute table in the utility line feature class.
		/// </param>
		/// <param name="attrFid">
		/// FID of the attribute feature to create the feature item from.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="connection"/> is null.
		/// </exception>
		/// <exception cref="FeatureClassNotFoundException">
		/// Thrown if there is no existing attribute table with the specified name.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if the type of <paramref name="attributeTableName"/> is not Line.
		/// </exception>
		/// <exception cref="GenuineCreateInstanceException">
		/// The featureitem type in T's constructors threw an exception.
		/// </exception>
		[CanBeNull]
		public static T Get<T>([NotNull]TBConnection connection, [NotNull]string attributeTableName, long attrFid)
				where T : SoftSplitUtilityLineFeatureItem {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}
			// An empty table name is reported as ArgumentNullException, the same as null.
			if (string.IsNullOrEmpty(attributeTableName)) {
				throw new ArgumentNullException("attributeTableName");
			}
			var utilityFeatureClass = GetUtilityFeatureClass(connection, attributeTableName);
			if (utilityFeatureClass == null) {
				throw new FeatureClassNotFoundException(attributeTableName);
			}
			if (!utilityFeatureClass.IsLine) {
				throw new ArgumentException("The attribute feature class name is not of a utility line.", "attributeTableName");
			}
			Feature feature = utilityFeatureClass.AttrFeatureClass.GetFeature(attrFid);
			if (feature == null) {
				return null;
			}
			return CreateInstance<T>(feature);
		}

		/// <summary>
		/// Gets an existing attribute feature and creates a new instance of the 
		/// <see cref="SoftSplitUtilityLineFeatureItem"/> class containing it.
		/// If the attribute feature is not found, null is returned. 
		/// </summary>
		/// <typeparam name="T">The feature item type to create.</typeparam>
		/// <param name="connection">
		/// Database connection to operate on.
		/// </param>
		/// <param name="childAttrTableName">
		/// Name of the attribute table in the utility line feature class.
		/// </param>
		/// <param name="childAttrColumnName">
		/// Name of the column to use when matching using <paramref name="parentFid"/>.
		/// </param>
		/// <param name="parentFid">
		/// Value to match the <paramref name="childAttrColumnName"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="connection"/> is null.
		/// </exception>
		/// <exception cref="FeatureClassNotFoundException">
		/// Thrown if there is no existing attribute table with the specified name.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if <paramref name="childAttrColumnName"/> is not a valid column name.
		/// 
		/// Thrown if the type of <paramref name="childAttrTableName"/> is not Line.
		/// </exception>
		/// <exception cref="GenuineCreateInstanceException">
		/// The featureitem type in T's constructors threw an exception.
		/// </exception>
		[CanBeNull]
		public static T Get<T>([NotNull]TBConnection connection, [NotNull]string childAttrTableName, 
				[NotNull]string childAttrColumnName, long parentFid) 
				where T : SoftSplitUtilityLineFeatureItem {
			if (childAttrTableName == null) {
				throw new ArgumentNullException("childAttrTableName");
			}
			if (childAttrColumnName == null) {
				throw new ArgumentNullException("childAttrColumnName");
			}
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}
			if (string.IsNullOrEmpty(childAttrTableName)) {
				throw new ArgumentNullException("childAttrTableName");
			}
			if (string.IsNullOrEmpty(childAttrColumnName)) {
				throw new ArgumentNullException("childAttrColumnName");
			}
			// The column name is placed directly into the where clause text, so it must be a plain
			// identifier or a double-quoted name. The value itself is passed as a bound parameter.
			if (!ColumnNamePattern.IsMatch(childAttrColumnName)) {
				throw new ArgumentException("The column name is not a valid identifier.", "childAttrColumnName");
			}
			var utilityFeatureClass = GetUtilityFeatureClass(connection, childAttrTableName);
			if (utilityFeatureClass == null) {
				throw new FeatureClassNotFoundException(childAttrTableName);
			}
			if (!utilityFeatureClass.IsLine) {
				throw new ArgumentException("The attribute feature class name is not of a utility line.", "childAttrTableName");
			}
			string whereClause = string.Format(CultureInfo.InvariantCulture, "{0} = :ParentFid", childAttrColumnName);
			DataParameter dataParameter = new DataParameter("ParentFid", DbDataType.Int64, parentFid, ParameterDirection.Input);
			// Results are ordered by fid, so when several rows match, the lowest fid is the one
			// returned.
			FeatureList features = utilityFeatureClass.AttrFeatureClass.GetFeatures(whereClause, new [] { dataParameter }, "fid ASC");
			if (features.Count == 0) {
				return null;
			}
			if (features.Count > 1) {
				logger.WarnFormat(CultureInfo.InvariantCulture, "More than one feature found when getting "
					+ "features with the following where clause: {0}.{1} = {2}",
					childAttrTableName, childAttrColumnName, parentFid);
			}
			return CreateInstance<T>(features[0]);
		}

		/// <summary>
		/// Gets existing attribute features and creates a new collection containing new instances of the 
		/// <see cref="SoftSplitUtilityLineFeatureItem"/> class containing them. If any attribute feature is not found,
		/// it is simply skipped.
		/// </summary>
		/// <typeparam name="T">The feature item type to create.</typeparam>
		/// <typeparam name="C">The collection type to create.</typeparam>
		/// <param name="connection">
		/// Database connection to operate on.
		/// </param>
		/// <param name="attrTableName">
		/// Name of the attribute table in the utility line feature class.
		/// </param>
		/// <param name="attrFids">
		/// FIDs of the attribute features to create the feature items from.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="connection"/> is null.
		/// 
		/// <paramref name="attrFids"/> is null.
		/// </exception>
		/// <exception cref="FeatureClassNotFoundException">
		/// Thrown if there is no existing attribute feature class with the specified name.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if the type of <paramref name="attrTableName"/> is not Line.
		/// </exception>
		[NotNull]
		public static C Get<T, C>([NotNull]TBConnection connection, [NotNull]string attrTableName, [NotNull]IEnumerable<long> attrFids)
				where T : SoftSplitUtilityLineFeatureItem
				where C : FeatureItemCollection<T> {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}
			if (string.IsNullOrEmpty(attrTableName)) {
				throw new ArgumentNullException("attrTableName");
			}
			if (attrFids == null) {
				throw new ArgumentNullException("attrFids");
			}
			var utilityFeatureClass = GetUtilityFeatureClass(connection, attrTableName);
			if (utilityFeatureClass == null) {
				throw new FeatureClassNotFoundException(attrTableName);
			}
			if (!utilityFeatureClass.IsLine) {
				throw new ArgumentException("The attribute feature class name is not of a utility line.", "attrTableName");
			}

			// FIDs with no matching row simply do not appear in the result, so the collection can
			// be shorter than the input.
			FeatureList attrFeatures = utilityFeatureClass.AttrFeatureClass.GetFeatures(true, attrFids);
			if (attrFeatures.Count == 0) {
				return FeatureItemCollection<T>.CreateInstance<C>(connection, 0);
			}
			
			C utilityFeatureItems = FeatureItemCollection<T>.CreateInstance<C>(connection, attrFeatures.Count);
			foreach (Feature attrFeature in attrFeatures) {
				utilityFeatureItems.Add(CreateInstance<T>(attrFeature));
			}
			return utilityFeatureItems;
		}

		/// <summary>
		/// Gets existing attribute features and creates a new collection containing new instances of
		/// <see cref="SoftSplitUtilityLineFeatureItem"/> class containing them.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <typeparam name="C"></typeparam>
		/// <param name="connection"></param>
		/// <param name="attrTableName"></param>
		/// <param name="attrColumnName"></param>
		/// <param name="fid"></param>
		/// <returns></returns>
		[NotNull]
		public static C Get<T, C>([NotNull]TBConnection connection, 
				[NotNull]string attrTableName, [NotNull]string attrColumnName, long fid)
				where T : SoftSplitUtilityLineFeatureItem
				where C : FeatureItemCollection<T> {
			// The single FID is matched against attrColumnName, not against the fid column.
			return Get<T, C>(connection, attrTableName, attrColumnName, new [] { fid });
		}

		/// <summary>
		/// Gets existing attribute features and creates a new collection containing new instances of
		/// <see cref="SoftSplitUtilityLineFeatureItem"/> class containing them. If any attribute feature is not found,
		/// it is simply skipped.
		/// </summary>
		/// <typeparam name="T">The feature item type to create.</typeparam>
		/// <typeparam name="C">The collection type to create.</typeparam>
		/// <param name="connection">
		/// Database connection to operate on.
		/// </param>
		/// <param name="attrTableName">
		/// Name of the attribute table in the utility line feature class.
		/// </param>
		/// <param name="attrColumnName">
		/// Name of the column to match against <paramref name="fids"/>.
		/// </param>
		/// <param name="fids">
		/// FIDs of the attribute features which will become <see cref="SoftSplitUtilityLineFeatureItem"/> from.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="connection"/> is null.
		/// 
		/// <paramref name="attrTableName"/> is null or empty.
		/// 
		/// <paramref name="attrColumnName"/> is null or empty.
		/// </exception>
		/// <exception cref="FeatureClassNotFoundException">
		/// Thrown if there is no existing attribute table with the specified name.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if the type of <paramref name="attrTableName"/> is not Line.
		/// </exception>
		/// <exception cref="GenuineCreateInstanceException">
		/// The featureitem type in T's constructors threw an exception.
		/// </exception>
		[NotNull]
		public static C Get<T, C>([NotNull]TBConnection connection, [NotNull]string attrTableName, 
				[NotNull]string attrColumnName, [NotNull]IEnumerable<long> fids)
				where T : SoftSplitUtilityLineFeatureItem
				where C : FeatureItemCollection<T> {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}
			if (string.IsNullOrEmpty(attrTableName)) {
				throw new ArgumentNullException("attrTableName");
			}
			if (string.IsNullOrEmpty(attrColumnName)) {
				throw new ArgumentNullException("attrColumnName");
			}
			var utilityFeatureClass = GetUtilityFeatureClass(connection, attrTableName);
			if (utilityFeatureClass == null) {
				throw new FeatureClassNotFoundException(attrTableName);
			}
			if (!utilityFeatureClass.IsLine) {
				throw new ArgumentException("The attribute feature class name is not a utility line.", "attrTableName");
			}
			C utilityFeatureItems;
			// The capacity is known in advance only when the input is an ICollection; a lazy
			// sequence gets the default capacity and is enumerated once, by the IN-condition
			// builder.
			var collection = fids as ICollection;
			if (collection != null) {
				if (collection.Count == 0) {
					return FeatureItemCollection<T>.CreateInstance<C>(connection, 0);
				}
				utilityFeatureItems = FeatureItemCollection<T>.CreateInstance<C>(connection, collection.Count);
			} else {
				utilityFeatureItems = FeatureItemCollection<T>.CreateInstance<C>(connection);
			}
			
			// Long FID lists are split into several IN conditions, one query each, so a single
			// statement does not grow beyond the database's limits. A row matched in more than one
			// batch is added more than once.
			foreach (var pair in utilityFeatureClass.Connection.BuildMultipleInConditionsEnumerable(attrColumnName,
				fids, "fid", utilityFeatureClass.AttrFeatureClass.Attributes.Get(attrColumnName))) {
				FeatureList attrFeatures = utilityFeatureClass.AttrFeatureClass.GetFeatures(pair.Key, pair.Value);
				foreach (Feature attrFeature in attrFeatures) {
					utilityFeatureItems.Add(CreateInstance<T>(attrFeature));
				}
			}
			return utilityFeatureItems;
		}
				
		/// <summary>
		/// Creates a new instance of the <see cref="SoftSplitUtilityLineFeatureItem"/> class 
		/// containing the attribute feature passed.
		/// </summary>
		/// <param name="attrFeature">
		/// Attribute feature to create the feature item from.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="attrFeature"/> is null.
		/// </exception>
		/// <exception cref="GenuineCreateInstanceException">
		/// The featureitem type in T's constructors threw an exception.
		/// </exception>
		[NotNull]
		public static T CreateInstance<T>([NotNull]Feature attrFeature) 
				where T : SoftSplitUtilityLineFeatureItem {
			if (attrFeature == null) {
				throw new ArgumentNullException("attrFeature");
			}
			return (T)CreateInstance(attrFeature, null, typeof(T));
		}

		/// <summary>
		/// Creates a new instance of the <see cref="SoftSplitUtilityLineFeatureItem"/> class 
		/// containing the <see cref="UtilityLine.AttrFeature"/> from the utility line passed.
		/// </summary>
		/// <param name="utilityLine">
		/// Utility line to create the feature item from.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="utilityLine"/> is null.
		/// </exception>
		/// <exception cref="GenuineCreateInstanceException">
		/// The featureitem type in T's constructors threw an exception.
		/// </exception>
		[NotNull]
		public static T CreateInstance<T>([NotNull]UtilityLine utilityLine) 
				where T : SoftSplitUtilityLineFeatureItem {
			if (utilityLine == null) {
				throw new ArgumentNullException("utilityLine");
			}
			return (T)CreateInstance(null, utilityLine, typeof(T));
		}

		/// <summary>
		/// Reflection help.
		/// </summary>
		[NotNull]
		private static SoftSplitUtilityLineFeatureItem CreateInstance(
				Feature attrFeature, UtilityLine utilityLine, Type type) {
			// At least one source is required; when both are given, the utility line wins and the
			// attribute feature is ignored.
			if (attrFeature == null && utilityLine == null) {
				throw new ArgumentNullException("attrFeature and utilityLine");
			}
			const BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
			MethodInfo methodInfo;
			object[] arguments;
			if (utilityLine == null) {
				methodInfo = type.GetMethod("Get", bindingFlags, null, new [] { typeof(Feature) }, null);
				arguments = new object[] { attrFeature };
			} else {
				methodInfo = type.GetMethod("Get", bindingFlags, null, new [] { typeof(UtilityLine) }, null);
				arguments = new object[] { utilityLine };
			}
			if (methodInfo != null) {
				return (SoftSplitUtilityLineFeatureItem)methodInfo.Invoke(null, arguments);
			}
			BindingFlags createBindings = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.CreateInstance;
			// Activator picks the constructor from the runtime type of the single argument, so an
			// attribute feature reaches the Feature constructor and a utility line reaches the
			// UtilityLine constructor. Exceptions thrown inside the constructor or the invoked Get
			// arrive wrapped in TargetInvocationException.
			return (SoftSplitUtilityLineFeatureItem)Activator.CreateInstance(
				type, createBindings, null, arguments, null);
		}

		[CanBeNull]
		private static UtilityFeatureClass GetUtilityFeatureClass([NotNull] TBConnection connection, [NotNull] string attributeTableName) {
			// Returns null both when the table is unknown and when it is not part of a utility
			// feature class; callers report both as FeatureClassNotFoundException.
			var fc = connection.FeatureClasses[attributeTableName];
			if (fc == null) {
				return null;
			}
			var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);
			return utilityFeatureClass;
		}

		/// <summary>
		/// Pattern a column name must match before it is written into a where clause.
		/// </summary>
		private static readonly Regex ColumnNamePattern =
			new Regex("^(?:[A-Za-z_][A-Za-z0-9_$#]*|\"[^\"]+\")$", RegexOptions.CultureInvariant);

		/// <summary>
		/// The log4net named instance used for logging.
		/// </summary>
		private static readonly log4net.ILog logger =
			log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion Static Methods
	}
}
