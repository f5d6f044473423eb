using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// This class represents a point in some way connecting the world coordinate system and a plotting coordinate
	/// (usually in a very rough estimate). It contains both, the world and the plot point and furthermore the orientation
	/// of world and plot at the insert point
	/// </summary>
	/// <status>Revision</status>
	public class PlotCaptureInsertionPoint :ICloneable{
		#region Fields

		/// <summary>
		/// The x component of the world insert point
		/// </summary>
		private double worldX;

		/// <summary>
		/// The y component of the world insert point
		/// </summary>
		private double worldY;

		/// <summary>
		/// The world orientation in the associated unit
		/// </summary>
		private double worldOrientation=Double.NaN;

		/// <summary>
		/// The world orientation in rad red clockwise
		/// </summary>
		private double worldOrientationRadianCW=Double.NaN;

		/// <summary>
		/// The world orientation in rad red counter clockwise
		/// </summary>
		private double worldOrientationRadianCCW=Double.NaN;

		/// <summary>
		///   The x component of the plot insert point
		/// </summary>
		private double plotX;

		/// <summary>
		/// The y component of the plot insert point
		/// </summary>
		private double plotY;

		/// <summary>
		/// The plot orientation in the associated unit
		/// </summary>
		private double plotOrientation;

		/// <summary>
		/// The plot orientation in rad red clockwise
		/// </summary>
		private double plotOrientationRadianCW;

		/// <summary>
		/// The plot orientation in rad red counter clockwise
		/// </summary>
		private double plotOrientationRadianCCW;

		/// <summary>
		///   The unit of the rotation
		/// </summary>
		private MeasuringUnit rotationUnit;

		#endregion

	

		#region Helper

		/// <summary>
		/// Verifies that all given numbers are valid double values.
		/// </summary>
		/// <param name="numbers">the numbers to check</param>
		/// <exception cref="ArgumentException">thrown if one of the numbers is NaN or infinite</exception>
		private void VerifyNumbers(params double[] numbers) {
			// Rejects NaN and both infinities. An empty argument list passes without error.
			foreach (double number in numbers) {
				if (Double.IsNaN(number) || Double.IsInfinity(number)) {
					throw new ArgumentException("All double parameter have to valid double numbers");
				}
			}
		}

		/// <summary>
		/// Helper for initialisation and the initialisation constructor
		/// </summary>
		/// <param name="worldX">world x coordinate of the instert point; can be NaN if plot orientation is not NaN</param>
		/// <param name="worldY">world y coordinate of the insert point; can be NaN if plot orientation is not NaN</param>
		/// <param name="worldOrientation">world orientation in the given unit or NaN</param>
		/// <param name="plotX">plot x part of the insert point</param>
		/// <param name="plotY">plot y part of the insert point</param>
		/// <param name="plotOrientation">plot orientation either as clockwise or counterclockwise</param>
		/// <param name="orientationUnit">unit of the rotation</param>
		/// <exception cref="ArgumentException">thrown if plotX, plotY or plotOrientation is NaN or infinite</exception>
		private void InitInstance(double worldX, double worldY, double worldOrientation, double plotX, double plotY, 
			double plotOrientation, MeasuringUnit orientationUnit) {

			// Only the plot values are validated. World values may be missing, and NaN is how
			// "unset" is stored for them.
			VerifyNumbers(new[] { plotX, plotY, plotOrientation });
			// The unit must be stored before the conversions below, because they read rotationUnit
			// and not the parameter.
			rotationUnit = orientationUnit;

			// Infinite world values become NaN, so "unset" has a single form. WorldInsertion and
			// callers then only need to test for NaN.
			if (double.IsInfinity(worldX)) {
				worldX = double.NaN;
			}

			if (Double.IsInfinity(worldY)) {
				worldY = double.NaN;
			}

			if (Double.IsInfinity(worldOrientation)) {
				worldOrientation = Double.NaN;
			}

			this.worldX = worldX;
			this.worldY = worldY;
			this.worldOrientation = worldOrientation;

			// With no world orientation, both radian world fields keep their NaN initial values
			// and are not computed.
			if (!Double.IsNaN(worldOrientation)) {

				// Each direction is converted and then normalized separately. This keeps the
				// clockwise and counterclockwise forms consistent, so callers never convert the
				// stored unit themselves.
				worldOrientationRadianCW = Conversion.FromUnitToUnit(this.worldOrientation, this.rotationUnit, MeasuringUnit.RadianClockwise);
				worldOrientationRadianCW = Conversion.NormalizeAzimuth(worldOrientationRadianCW, MeasuringUnit.RadianClockwise);

				worldOrientationRadianCCW = Conversion.FromUnitToUnit(this.worldOrientation, this.rotationUnit, MeasuringUnit.RadianCounterClockwise);
				worldOrientationRadianCCW = Conversion.NormalizeAzimuth(worldOrientationRadianCCW, MeasuringUnit.RadianCounterClockwise);
			}

			this.plotX = plotX;
			this.plotY = plotY;
			this.plotOrientation = plotOrientation;

			// Plot orientation was verified above, so its radian forms are always computed.
			plotOrientationRadianCW = Conversion.FromUnitToUnit(this.plotOrientation, this.rotationUnit, MeasuringUnit.RadianClockwise);
			plotOrientationRadianCW = Conversion.NormalizeAzimuth(plotOrientationRadianCW, MeasuringUnit.RadianClockwise);

			plotOrientationRadianCCW = Conversion.FromUnitToUnit(this.plotOrientation, this.rotationUnit, MeasuringUnit.RadianCounterClockwise);
			plotOrientationRadianCCW = Conversion.NormalizeAzimuth(plotOrientationRadianCCW, MeasuringUnit.RadianCounterClockwise);
		}
		#endregion



		#region Initialization and construction

		/// <summary>
		/// This constructor takes the plot map as base and uses its WorldCapture, Orientation, PlotCapture
		/// and the rotation of its parent as relevant information. 
		/// </summary>
		/// <param name="plotMap">the plot map to use</param>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="plotMap"/> is null</exception>
		/// <exception cref="ArgumentException">thrown if the PlotCapture of the plot map is missing or invalid</exception>
		public PlotCaptureInsertionPoint(IPlotMap plotMap)
		{
			// check parameters
			if (plotMap == null) {
				throw new ArgumentNullException("plotMap");
			}

			// The capture polygon is required because its first vertex becomes the plot insertion
			// point.
			Polygon polygon = plotMap.PlotCapture;
			if (polygon == null)
			{
				throw new ArgumentException("The parameter's property PlotCapture is invalid", "plotMap");
			}

			// The polygon is checked against the tolerance of the plot map's own feature class.
			FeatureClass featureClass = plotMap.Feature.FeatureClass;
			var sdoTolerance = featureClass.SDOTolerance;
			if (!polygon.IsValid(sdoTolerance))
			{
				throw new ArgumentException("The parameter's property PlotCapture is invalid", "plotMap");
			}

			double worldOrientation = plotMap.Orientation;
			// This one unit is passed to InitInstance for both orientations, so the parent's
			// rotation is read in the connection's direction unit as well.
			MeasuringUnit worldOrientationUnit = plotMap.Connection.Connection.GetUnit(MeasuringUnitType.Direction);

			Point worldInsertionPoint = plotMap.WorldCapture;

			// The first vertex of the capture polygon serves as the plot insertion point.
			Point firstPolygonVertex = polygon[0];
			double plotOrientation = plotMap.Parent.Rotation;

			// A missing WorldCapture yields NaN world coordinates, and WorldInsertion then returns
			// null.
			InitInstance(worldInsertionPoint?.X ?? double.NaN, worldInsertionPoint?.Y ?? double.NaN, worldOrientation, firstPolygonVertex.X, firstPolygonVertex.Y, plotOrientation,  worldOrientationUnit);
		}

		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="worldX">world x coordinate of the instert point; can be NaN if plot orientation is not NaN</param>
		/// <param name="worldY">world y coordinate of the insert point; can be NaN if plot orientation is not NaN</param>
		/// <param name="worldOrientation">world orientation in the given unit or NaN</param>
		/// <param name="plotX">plot x part of the insert point</param>
		/// <param name="plotY">plot y part of the insert point</param>
		/// <param name="plotOrientation">plot orientation either as clockwise or counterclockwise</param>
		/// <param name="orientationUnit">unit of the rotation</param>
		/// <exception cref="ArgumentException">thrown if plotX, plotY or plotOrientation is NaN or infinite</exception>
		public PlotCaptureInsertionPoint(double worldX, double worldY, double worldOrientation, double plotX, double plotY, double plotOrientation, MeasuringUnit orientationUnit) {

			InitInstance(worldX, worldY, worldOrientation, plotX, plotY, plotOrientation, orientationUnit);
		}


		/// <summary>
		/// Constructor specifying the points, the orientations and the unit.
		/// </summary>
		/// <param name="worldInsertPoint">The world (geographic) coordinates of the insertion point, can be <c>null</c>.</param>
		/// <param name="worldOrientation">The world (geographic) orientation expressed in the given unit (in clockwise direction) or <c>Double.NAN</c> to specify an orientation being completely unset or unspecified.</param>
		/// <param name="plotInsertPoint">The plotting insertion point coordinates, must not be <c>null</c>.</param>
		/// <param name="plotOrientation">The plotting orientation expressed in the given unit (in clockwise direction).</param>
		/// <param name="orientationUnit">The measuring unit used for orientation values.</param>
		/// <exception cref="ArgumentNullException">thrown if <paramref name="plotInsertPoint"/> is <c>null</c></exception>
		/// <exception cref="ArgumentException">thrown if the plot coordinates or <paramref name="plotOrientation"/> are NaN or infinite</exception>
		public PlotCaptureInsertionPoint(Point worldInsertPoint, double worldOrientation, Point plotInsertPoint, double plotOrientation, MeasuringUnit orientationUnit) {
			// The world point may be null, but the plot point may not.
			if (plotInsertPoint == null) {
				throw new ArgumentNullException("plotInsertPoint");
			}

			InitInstance(worldInsertPoint?.X ?? double.NaN, worldInsertPoint?.Y ?? double.NaN, worldOrientation, plotInsertPoint.X, plotInsertPoint.Y, plotOrientation, orientationUnit);
		}
		#endregion



		#region Properties
		/// <summary>
		///   Gets the x component of the plot insert point
		/// </summary>
		/// <value>The plot x.</value>
		/// <status>reviewed</status>
		public double PlotX {
			get { return plotX; }
		}

		/// <summary>
		///   Gets the y component of the plot insert point
		/// </summary>
		/// <value>The plot y.</value>
		/// <status>reviewed</status>
		public double PlotY {
			get { return plotY; }
		}

		/// <summary>
		///   Gets the x component of the world insert point
		/// </summary>
		/// <value>The world x.</value>
		/// <status>reviewed</status>
		public double WorldX {
			get { return worldX; }
		}

		/// <summary>
		///   Gets the y component of the world insert point
		/// </summary>
		/// <value>The world y.</value>
		/// <status>reviewed</status>
		public double WorldY {
			get { return worldY; }
		}

		/// <summary>
		///   Gets the unit of the rotation
		/// </summary>
		/// <value>The orientation unit.</value>
		/// <status>reviewed</status>
		public MeasuringUnit OrientationUnit {
			get { return rotationUnit; }
		}

		/// <summary>
		///   Gets the plot orientation in the associated unit
		/// </summary>
		/// <value>The plot orientation.</value>
		/// <status>reviewed</status>
		public double PlotOrientation {
			get { return plotOrientation; }
		}

		/// <summary>
		///   Gets the plot orientation in rad red clockwise
		/// </summary>
		/// <value>The plot orientation radian CW.</value>
		/// <status>reviewed</status>
		public double PlotOrientationRadianCW {
			get { return plotOrientationRadianCW; }
		}

		/// <summary>
		///   Gets the plot orientation in rad red counter clockwise
		/// </summary>
		/// <value>The plot orientation radian CCW.</value>
		/// <status>reviewed</status>
		public double PlotOrientationRadianCCW {
			get { return plotOrientationRadianCCW; }
		}

		/// <summary>
		///   Gets the world orientation in the associated unit
		/// </summary>
		/// <value>The world orientation.</value>
		/// <status>reviewed</status>
		public double WorldOrientation {
			get { return worldOrientation; }
		}

		/// <summary>
		///   Gets the world orientation in rad red clockwise
		/// </summary>
		/// <value>The world orientation radian CW.</value>
		/// <status>reviewed</status>
		public double WorldOrientationRadianCW {
			get { return worldOrientationRadianCW; }
		}

		/// <summary>
		///   Gets the world orientation in rad red counter clockwise
		/// </summary>
		/// <value>The world orientation radian CCW.</value>
		/// <status>reviewed</status>
		public double WorldOrientationRadianCCW {
			get { return worldOrientationRadianCCW; }
		}


		/// <summary>
		///   Gets or sets the world insertion point.
		/// </summary>
		/// <value>The world insertion.</value>
		/// <status>reviewed</status>
		public Point WorldInsertion {
			get {
				// Returns null if either coordinate is NaN. Otherwise it builds a new Point on
				// every call, so changing the result does not affect this instance.
				return (Double.IsNaN(worldX) || Double.IsNaN(worldY))? null
					: new Point(worldX, worldY);
			}
			set {
				// Only the coordinates change here. The world orientation fields keep their
				// current values.
				if (value == null) {
					worldX = Double.NaN;
					worldY = Double.NaN;
				} else {
					worldX = value.X;
					worldY = value.Y;
				}
			}
		}

		/// <summary>
		///   Gets the insert point of the plotting coordinate system in the associated unit
		/// </summary>
		/// <value>The plot insertion.</value>
		/// <status>reviewed</status>
		public Point PlotInsertion {
			get {
				return new Point(plotX, plotY);
			}
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A copy of this instance</returns>
		/// <threadsafety static="true" instance="true" />
		/// <status>reviewed</status>
		public object Clone() {
			// All numeric fields are copied by value, so the clone's coordinates and orientations
			// are independent of this instance.
			Object copy = MemberwiseClone();
			return copy;
		}
		#endregion
	}
}
