/*
 * Builds a point by polar construction from a base element. The user picks the element and may
 * shift it. A zero point is set on it, and a distance and an angle measured against the element
 * direction are entered or picked on the map, with optional longitudinal and lateral shifts. The
 * resulting point is computed, drawn and saved with a report row. Every interaction reads the grid
 * into the fields, changes one value from a map pick, then recomputes and redraws in
 * CalculateAndDraw and writes the fields back to the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Map;
using static Autodesk.Map.IM.Math.Calculations;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// Inputs are kept in the private fields and in _eb. CalculateAndDraw derives _zero,
	/// _measuredOne, _measuredTwo, _constructed and _azimuth from them. Handlers for a picked point
	/// or azimuth instead work backwards to distance and angle. Double.NaN is the marker for "not
	/// entered" throughout.
	/// </summary>
	public class PolarFormWithMatrix : MatrixForm
	{
		#region constants 
		/// <summary>
		/// Keys below 100 name grid rows and keys from 100 name grid columns. Row keys also tag the
		/// map features drawn for that row, so GetFeatures and RemoveFeatures with a key touch only
		/// that group of drawings.
		/// </summary>
		private const int HT_KEY_ELEMENT = 1;

		/// <summary>
		/// Rows of the element's two end points, created by _eb together with the element row.
		/// </summary>
		private const int HT_KEY_POINT_1 = 2;
		private const int HT_KEY_POINT_2 = 3;

		/// <summary>
		/// Title-coloured row above the constructed point row.
		/// </summary>
		private const int HT_KEY_ABOVE_CONSTRUCTED = 4;

		/// <summary>
		/// Constructed point row: X and Y columns hold its coordinates and the Tangent column holds
		/// _azimuth. All three are editable, and also tag the drawn constructed point.
		/// </summary>
		private const int HT_KEY_CONSTRUCTED	= 5;
		/// <summary>
		/// Spacer row whose cells are given the read-only background colour.
		/// </summary>
		private const int HT_KEY_READONLY_ROW	= 6;
		/// <summary>
		/// Sub-heading row that labels the X column "Value", the Y column "Delta" and the Radius
		/// column "Value" for the distance and angle rows below it.
		/// </summary>
		private const int HT_KEY_COLNAMES_TOO	= 10;
		/// <summary>
		/// Distance row: X holds _distance, Y holds _distanceDelta, Radius holds
		/// _longitudinalShift. Its key also tags the "0" marker drawn at the zero point.
		/// </summary>
		private const int HT_KEY_DISTANCE		= 11;
		/// <summary>
		/// Angle row: X holds _angle, Y holds _angleDelta, Radius holds _lateralShift. Its key also
		/// tags the helper points and lines of the construction.
		/// </summary>
		private const int HT_KEY_ANGLE			= 12;
		/// <summary>
		/// Base angle row: X holds _elementAngle.
		/// </summary>
		private const int HT_KEY_LOWEST			= 13;

		private const int HT_KEY_NAME_OF_ROWS	= 100;

		private const int HT_KEY_X_COORDINATE	= 101;
		private const int HT_KEY_Y_COORDINATE	= 102;
		private const int HT_KEY_Z_COORDINATE	= 103;

		private const int HT_KEY_OFFSET			= 104;
		private const int HT_KEY_RADIUS			= 105;

		private const int HT_KEY_TANGENT		= 106;

		/// <summary>
		/// Feature key only, with no grid row; it groups the element end-point drawings made by
		/// DrawElementsConditionally.
		/// </summary>
		private const int HT_KEY_ELEMENT_POINTS	= 1431655764;
		#endregion

		#region class members
		/// <summary>
		/// Owns the base element, its points, its three shift values and its own grid rows.
		/// ShiftedElement() returns the element after those shifts, and that is the reference for
		/// every calculation here.
		/// </summary>
		private ElementBlock _eb;
		/// <summary>
		/// Origin of the polar measurement. It lies on the shifted element at the offset given by
		/// _distanceAtP1, or at its P1 when no point results.
		/// </summary>
		private Point3D		_zero;
		/// <summary>
		/// _zero moved by _distance in the rotated element direction.
		/// </summary>
		private Point3D		_measuredOne;
		/// <summary>
		/// _measuredOne moved further along the same ray by _longitudinalShift. It equals
		/// _measuredOne when there is no such shift.
		/// </summary>
		private Point3D		_measuredTwo;
		/// <summary>
		/// Final point after the lateral shift. NaN coordinates mark it as undefined, which is how
		/// ClickNew resets it.
		/// </summary>
		private Point3D		_constructed;
		/// <summary>
		/// A value of 0 read from the grid or computed back is turned into NaN. That way "zero
		/// distance" and "unset" look the same.
		/// </summary>
		private double		_distance;
		/// <summary>
		/// Added to _distance only by ClickCalculate. Since it stays in the grid, each further
		/// Calculate adds it again.
		/// </summary>
		private double		_distanceDelta;
		/// <summary>
		/// Radians, measured from the shifted element's P1-to-P2 direction and including
		/// _elementAngle. Most setters wrap it into [0, 2π).
		/// </summary>
		private double		_angle;
		private double		_angleDelta;
		/// <summary>
		/// Subtracted from _angle before rotating in CalculateAndDraw. NaN is treated as 0
		/// everywhere.
		/// </summary>
		private double		_elementAngle;
		/// <summary>
		/// Position of the zero point along the shifted element, stored with the sign opposite to
		/// the element abscissa. It is never read from the grid, so ClickNew and the NaN guards
		/// keep it at a number.
		/// </summary>
		private double		_distanceAtP1;
		/// <summary>
		/// Value used in the last draw. A change forces the element drawings, whose labels depend
		/// on it, to be removed and drawn again.
		/// </summary>
		private double		_lastDistanceAtP1;
		/// <summary>
		/// Direction from _zero to _constructed, or NaN when they coincide or the point is
		/// undefined. Editing or picking it rotates _angle by the same amount.
		/// </summary>
		private double		_azimuth;
		/// <summary>
		/// Offset perpendicular to the measurement ray; NaN or 0 means none.
		/// </summary>
		private double		_lateralShift;
		/// <summary>
		/// Offset along the measurement ray beyond _measuredOne; NaN or 0 means none.
		/// </summary>
		private double		_longitudinalShift;
		#endregion

		#region Menu items
		private	MenuItem menuViewHighlightElement = new MenuItem();
		private	MenuItem menuViewHighlightConstructedPoint = new MenuItem();
		private MenuItem menuElements = new MenuItem();
		private MenuItem menuElementsElement = new MenuItem();
		private MenuItem menuElementsPoint1 = new MenuItem();
		private MenuItem menuElementsPoint2 = new MenuItem();
		private MenuItem menuElementsNewPoint = new MenuItem();
		#endregion

		#region ToolBar
		protected  ToolBarButton tbbCalculate = new ToolBarButton();
		protected  ToolBarButton tbbElement = new ToolBarButton();
		protected  ToolBarButton tbbNew = new ToolBarButton();
		protected  ToolBarButton tbbPoint1 = new ToolBarButton();
		protected  ToolBarButton tbbPoint2 = new ToolBarButton();
		protected  ToolBarButton tbbSave = new ToolBarButton();
		protected  ToolBarButton tbbNewPoint = new ToolBarButton();
		protected  ToolBarButton tbbSwitch = new ToolBarButton();
		#endregion

		#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public PolarFormWithMatrix(Document doc) : base(doc)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Required for Matrix support
			//
			InitializeMatrix();
			// InitializeMatrix has just created _eb and the grid rows. Every handler wired below
			// reads _eb when it fires.
			SetSizeForMatrix();
			InitializeForm();
			HelpUrl = Properties.Resources.help_PolarFormWithMatrix;
			
			// Toolbar clicks only queue the matching Click* method through
			// Application.Interaction. The real work runs there.
			tbbCalculate.Click			+= new System.EventHandler(tbbCalculate_Click);
			tbbNew.Click					+= new System.EventHandler(tbbNew_Click);
			tbbSave.Click					+= new System.EventHandler(tbbSave_Click);
			tbbElement.Click				+= new System.EventHandler(tbbElement_Click);
			tbbPoint1.Click					+= new System.EventHandler(tbbPoint1_Click);
			tbbPoint2.Click					+= new System.EventHandler(tbbPoint2_Click);
			tbbNewPoint.Click				+= new System.EventHandler(tbbNewPoint_Click);
			tbbSwitch.Click					+= new System.EventHandler(tbbSwitch_Click);
			tbbInfo.Click					+= new System.EventHandler(tbbInfo_Click);
			
			menuViewHighlightElement.Click				+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuViewHighlightElement_Click);
			menuViewHighlightConstructedPoint.Click		+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuViewHighlightConstructedPoint_Click);
			menuElementsElement.Click					+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuElementsElement_Click);
			menuElementsPoint1.Click					+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuElementsPoint1_Click);
			menuElementsPoint2.Click					+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuElementsPoint2_Click);
			menuElementsNewPoint.Click					+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuElementsNewPoint_Click);
			menuCalculateIntersection.Click				+= new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuCalculateIntersection_Click);

			buttonCalculate.Click							+= new System.EventHandler(buttonCalculate_Click);
			buttonNew.Click									+= new System.EventHandler(buttonNew_Click);
			// The visible save button goes to the same ClickSave interaction as the toolbar Save
			// button.
			buttonSaveFeature.Click							+= new System.EventHandler(buttonSaveFeatureBis_Click);

			Text							= Properties.Resources.TitlePolarCalculation;
			buttonNew.Text					= Properties.Resources.ButtonNew;
			buttonCalculate.Text			= Properties.Resources.ButtonCalculate;
			buttonSaveFeature.Text			= Properties.Resources.ButtonSaveFeature;
			// Hidden so only one save button is shown.
			buttonSaveFeatureBis.Visible	= false;
		}
        #endregion

        #region public methods
        /// <summary>
        /// Shows the polar calculation dialog
        /// </summary>
        public  void Show()
        {
            // Without the coordinate-geometry data model available, the form is not shown at all.
            if ( !MapOperations.EnsureCoGoDataModel(true) )
            {
                return;
            }

            // The user must pick a base element first. If that pick is cancelled, the form is
            // never shown and MapOperations is released instead.
            if ( ClickNew() )
            {
                base.Show();
            }
            else
            {
                MapOperations.Dispose();
            }
        }
 
		/// <summary>
		/// Computes the construction chain from the current fields, then redraws its helper
		/// geometry on the map. The process runs from the zero on the shifted element, to the
		/// rotated ray, to the longitudinal shift, to the lateral shift. Example: element
		/// (0,0)-(10,0), _distanceAtP1 0, _distance 5, _angle 0, shifts 2 and 1. This gives
		/// _measuredOne (5,0), _measuredTwo (7,0), and _constructed one unit off the x axis at x =
		/// 7. It also posts the first problem found as information text.
		/// </summary>
		public override void CalculateAndDraw()
		{
			bool regenerate = false;
			// The shared Calculations settings are saved here so the finally block restores them,
			// even when a step throws.
			double savedTolerance = Calculations.Tolerance;
			bool savedSafetyModus = Calculations.SafeModus;
			try
			{
				regenerate = MapOperations.MapLogic.AutoRegenerate;
				// Auto regeneration is off while features are removed and drawn. If it was on, the
				// finally block regenerates once from the modification log.
				MapOperations.MapLogic.AutoRegenerate = false;
				Calculations.Tolerance = 1E-10;
				Calculations.SafeModus = false;

				// The point feature class tolerance decides below whether two helper points are
				// far enough apart to be drawn separately.
				double toleranceForNearEqualPoints = ((Autodesk.Map.IM.Data.Table)MapOperations.PointFeatureClass).Tolerance;
				// Each later check sets the text only while it is still null, so the first failing
				// condition is the one reported.
				string informationText = null;
				if (_eb.Element is Element.Undefined)
				    informationText = Properties.Resources.ElementNotDefined;

				// Next depends on the shown shifted element: do not uses these shifted variables anymore
				Element formShiftedElement = _eb.ShiftedElement();
				if (informationText == null && formShiftedElement is Element.Undefined)
				    informationText = Properties.Resources.ShiftedElementNotDefined;

				// Start point on the shifted element
				_zero = formShiftedElement.GetPointOnElement(-_distanceAtP1).Point3D;
				if (!_zero.IsDefined())
				    _zero = formShiftedElement.P1;

				// The ray starts along the shifted element's P1-to-P2 direction, gets length
				// _distance, and is turned by the angle minus the base angle.
				Vector3D vHelper = new Vector3D(formShiftedElement.P1, formShiftedElement.P2);
				vHelper.Length = _distance;
				double elementAngle = Double.IsNaN(_elementAngle) ? 0.0 : _elementAngle;
				vHelper.Rotate(_angle - elementAngle, UnitOfAngle.Radians);

				// Without lateral or longitunidal shift
				_measuredOne = new Point3D(_zero, vHelper);
				_measuredTwo = _measuredOne;
				// After the longitudinal shift, vHelper is rebuilt as the _zero-to-_measuredOne
				// ray. Only its direction matters, because the lateral step overwrites its length.
				if (!Double.IsNaN(_longitudinalShift) && _longitudinalShift != 0.0)
				{
				    vHelper.Length = _longitudinalShift;
				    _measuredTwo = new Point3D(_measuredOne, vHelper);
				    vHelper = new Vector3D(_zero, _measuredOne);
				}

				// Do the lateral shift
				_constructed = _measuredTwo;
				if (!Double.IsNaN(_lateralShift) && _lateralShift != 0.0)
				{
				    // The lateral offset runs perpendicular to the measurement ray in XY, not to
				    // the element.
				    vHelper = Element.RotatedQuarterXY(vHelper, true);
				    vHelper.Length = _lateralShift;
				    _constructed = new Point3D(_measuredTwo, vHelper);
				}

				// No azimuth exists when the constructed point coincides with the zero point in
				// XY, so NaN is stored.
				if (_constructed.IsDefined() &&
				    !Tolerance2DEquals(_zero, _constructed))
				    _azimuth = new Autodesk.Map.IM.Construct.Element.StraightLine(_zero, _constructed).Tangent;
				else
				    _azimuth = Double.NaN;

				if (informationText == null && !_constructed.IsDefined())
				    informationText = Properties.Resources.ConstructedPointUndefined;

				// Removing the element groups here makes DrawElementsConditionally draw them
				// again, with labels for the new offset.
				if (_lastDistanceAtP1 != _distanceAtP1)
				{
				    MapOperations.RemoveFeatures(HT_KEY_ELEMENT);
				    MapOperations.RemoveFeatures(HT_KEY_ELEMENT_POINTS);
				}

				// Unshifted end points keep their numeric labels. Shifted ones are labelled "Point
				// 1" or "Point 2" on the original element.
				bool isElementP1 = _eb.P1.Equals(formShiftedElement.P1);
				bool isElementP2 = _eb.P2.Equals(formShiftedElement.P2);

				// End labels are distances from the zero point. With length 10 and _distanceAtP1 =
				// -3, the ends read -3 and 7.
				string labelP1Value = RoundToPrecision(_distanceAtP1, LengthUnitPrecision()).ToString();
				double lengthElementShifted = formShiftedElement.Length;
				string labelP2Value = RoundToPrecision(lengthElementShifted + _distanceAtP1, LengthUnitPrecision()).ToString();

				MapOperations.DrawElementsConditionally(_eb.Element, string.Format(Properties.Resources.LabelElement, ""), true,
				    isElementP1 ? labelP1Value : string.Format(Properties.Resources.LabelPoint, "1"),
				    isElementP2 ? labelP2Value : string.Format(Properties.Resources.LabelPoint, "2"),
				    formShiftedElement, string.Format(Properties.Resources.LabelShiftedElement, ""),
				    labelP1Value, labelP2Value,
				    _eb.ShiftP1, _eb.ShiftP2, _eb.ShiftElement,
				    HT_KEY_ELEMENT, HT_KEY_ELEMENT_POINTS);

				// Same pattern for each group: take the current features, draw the new ones, then
				// remove the old list, so only the fresh drawings remain.
				IList tempList = MapOperations.GetFeatures(HT_KEY_DISTANCE);
				// The "0" marker is skipped when the zero lies on shifted P1, because that end
				// already carries a label.
				if (_zero.IsDefined() && !_zero.Equals(formShiftedElement.P1))
				    MapOperations.DrawPoint(_zero, "0", HT_KEY_DISTANCE);
				MapOperations.RemoveFeaturesList(HT_KEY_DISTANCE, tempList);

				tempList = MapOperations.GetFeatures(HT_KEY_ANGLE);
				// A helper point is drawn only when it is apart from both of its neighbours by
				// more than the point class tolerance, so no labels are stacked.
				if (_measuredOne.IsDefined() && !Tolerance2DEquals(_measuredOne, _zero, toleranceForNearEqualPoints) &&
				    !Tolerance2DEquals(_measuredOne, _constructed, toleranceForNearEqualPoints))
				    MapOperations.DrawPoint(_measuredOne, RoundToPrecision(_distance, LengthUnitPrecision()).ToString(), HT_KEY_ANGLE);
				if (_measuredTwo.IsDefined() && !Tolerance2DEquals(_measuredTwo, _measuredOne, toleranceForNearEqualPoints) &&
				    !Tolerance2DEquals(_measuredTwo, _constructed, toleranceForNearEqualPoints))
				    MapOperations.DrawPoint(_measuredTwo, RoundToPrecision(_distance + _longitudinalShift, LengthUnitPrecision()).ToString(), HT_KEY_ANGLE);
				// With a negative longitudinal shift, _measuredTwo lies before _measuredOne, so
				// the ray is drawn to _measuredOne, the farther point. Distance 5 and shift -2
				// give a line to 5, not to 3.
				if (_measuredTwo.IsDefined() && !Tolerance2DEquals(_measuredTwo, _zero, toleranceForNearEqualPoints) &&
				    !Tolerance2DEquals(_measuredTwo, _zero, toleranceForNearEqualPoints))
				{
				    Point3D picked = _measuredTwo;
				    if (_longitudinalShift < 0)
				        picked = _measuredOne;

				    MapOperations.DrawLine(_zero, picked, string.Empty, HT_KEY_ANGLE);
				}
				// Lateral leg from the end of the ray to the constructed point.
				if (_constructed.IsDefined() && !Tolerance2DEquals(_measuredTwo, _constructed, toleranceForNearEqualPoints))
				    MapOperations.DrawLine(_measuredTwo, _constructed, string.Empty, HT_KEY_ANGLE);
				MapOperations.RemoveFeaturesList(HT_KEY_ANGLE, tempList);

				tempList = MapOperations.GetFeatures(HT_KEY_CONSTRUCTED);
				if (_constructed.IsDefined() && !_constructed.Equals(_zero))
				    MapOperations.DrawPoint(_constructed, Properties.Resources.LabelConstructedPoint, HT_KEY_CONSTRUCTED);
				MapOperations.RemoveFeaturesList(HT_KEY_CONSTRUCTED, tempList);

				// An empty string clears any earlier message once every check has passed.
				SetInformationText(informationText == null ? "" : informationText);
				_lastDistanceAtP1 = _distanceAtP1;
			}
			finally
			{
				Calculations.SafeModus = savedSafetyModus;
				Calculations.Tolerance = savedTolerance;
				if (regenerate)
				{
					MapOperations.MapLogic.AutoRegenerate = true;
					MapOperations.MapLogic.RegenenerateFromModificationLog();
				}
			}

			// we do want to show what the user did to interact to see plus/minus points etc.
			if (Product.Web != ProductInfo.CurrentlyRunning &&
				Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus))
			{
				// Not done on the web product, or where the map interface lacks SetFocus. The form
				// is brought to front again after the map takes focus, so it stays visible.
				Application.MapInterface.SetFocus();
				this.BringToFront();

			}
		}

		/// <summary>
		/// Reads the grid into the fields after the user may have typed into any cell. The key
		/// decision is whether the constructed point's coordinates were edited. If so, distance and
		/// angle are worked out again from them and the distance and angle cells are ignored. The
		/// azimuth cell is applied afterwards as a rotation of _angle.
		/// </summary>
		public override void UpdateMembersFromMatrix()
		{
			double calculateToleranceForNearEqualPoints = ((Autodesk.Map.IM.Data.Table)MapOperations.PointFeatureClass).Tolerance;

			Element formShiftedElement = _eb.ShiftedElement();
			double formLength = formShiftedElement.Length;

			// _eb reads its own rows first, so the ShiftedElement taken next reflects edits to the
			// element, its points or its shifts.
			_eb.UpdateMembersFromMatrix();

			// Next depends of the shown values of the element
			formShiftedElement = _eb.ShiftedElement();
			double formLengthOriginal = formShiftedElement.Length;

			// _distanceAtP1 is not a grid value, so it is only guarded here against NaN.
			if (Double.IsNaN(_distanceAtP1))
				_distanceAtP1 = 0.0;

			// The shifts sit in the Radius column of the distance and angle rows. The base angle
			// sits in the X column of its own row.
			_longitudinalShift = GetFieldDouble(HT_KEY_DISTANCE, HT_KEY_RADIUS);
			_lateralShift = GetFieldDouble(HT_KEY_ANGLE, HT_KEY_RADIUS);
			_elementAngle = GetFieldAngle(HT_KEY_LOWEST, HT_KEY_X_COORDINATE);

			// On screenspace there is distance and angle, but if there is a constructed point
			// that predominates over the distance and angle
			// so either select constructed or the distance/angle
			// on screenspace this was not done because of differences between rounding and floating points
			Point3D constructedPointOnScreen = new Point3D(
				GetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_X_COORDINATE),
				GetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE),
				0.0);

			// The comparison uses the point class tolerance in XY, so only a difference beyond it
			// between the grid coordinates and _constructed counts as a moved point. In that case
			// distance and angle are derived back from the grid point, and the distance and angle
			// cells are ignored.
			if ((constructedPointOnScreen.IsDefined() || _constructed.IsDefined()) &&
				!Tolerance2DEquals(constructedPointOnScreen, _constructed, calculateToleranceForNearEqualPoints))
			{ // InMask predominates Screenspace!
				// when the user does not like it, they can
				// deactivate the lateral and longitudinal shift
				// or the elevation of the constructed point
				Vector3D v1 = new Vector3D(_zero, constructedPointOnScreen);
				double lateralShift = Double.IsNaN(_lateralShift) ? 0.0 : _lateralShift;
				double longitudinalShift = Double.IsNaN(_longitudinalShift) ? 0.0 : _longitudinalShift;
				if (lateralShift != 0.0)
				{
					double hypothenusa = System.Math.Sqrt(v1.Length * v1.Length - lateralShift * lateralShift);
					double angle = System.Math.Atan(lateralShift / hypothenusa);
					v1.Rotate(angle, UnitOfAngle.Radians);
					v1.Length = hypothenusa;
				}
				if (longitudinalShift != 0.0)
					v1.Length -= longitudinalShift;

				// since a shift of the value which is picked changes the actual report
				// the user likely expects that the distance calculates from there
				Vector3D reference = new Vector3D(formShiftedElement.P1, formShiftedElement.P2);
				// A back-computed zero length is stored as unset, like a fresh form.
				_distance = v1.Length;
				if (_distance == 0.0)
					_distance = Double.NaN;

				double elementAngle = Double.IsNaN(_elementAngle) ? 0.0 : _elementAngle;
				// The angle is measured from the shifted element direction and has the base angle
				// added back, matching how CalculateAndDraw subtracts it.
				_angle = reference.Angle(v1, UnitOfAngle.Radians, false) + elementAngle;
				if (_angle < 0.0)
					_angle = _angle + System.Math.PI * 2.0;

				// When Angle yields NaN, π is used instead.
				if (Double.IsNaN(_angle))
					_angle = System.Math.PI;
			}
			else // InMask and Screenspace are not equal but consistent: the point hasn't moved
			{ // distance and angle must be the same: in case of rounding differences chose mask, so mask predominates
				// The point has not moved, so the typed distance and angle cells take precedence
				// over values derived from coordinates.
				_distance = GetFieldDouble(HT_KEY_DISTANCE, HT_KEY_X_COORDINATE);
				if (_distance == 0.0)
					_distance = Double.NaN;
				_angle = GetFieldAngle(HT_KEY_ANGLE, HT_KEY_X_COORDINATE);
			}

			// The azimuth cell is compared with the _azimuth of the last calculation to detect an
			// edit.
			double azimuth = GetFieldAzimuth(HT_KEY_CONSTRUCTED, HT_KEY_TANGENT);

			// compensate the angle if the azimuth has changed
			if (!Double.IsNaN(_azimuth) || !Double.IsNaN(azimuth))
			{
				// The guard above skips the case where both are NaN, because NaN != NaN would
				// otherwise count as a change. Example: _azimuth 1.0 and cell 1.2 give angleDiff
				// −0.2, so _angle grows by 0.2 and is then wrapped into [0, 2π).
				if (_azimuth != azimuth)
				{
					double angleDiff = _azimuth - azimuth;
					_azimuth = azimuth;
					_angle = _angle - angleDiff;
					
					if (_angle < 0.0)
						_angle = _angle + System.Math.PI * 2.0;
					if (_angle >= System.Math.PI * 2.0)
						_angle = _angle - System.Math.PI * 2.0;
				}
			}

			// The deltas are read only to be stored. ClickCalculate applies them.
			_distanceDelta = GetFieldDouble(HT_KEY_DISTANCE, HT_KEY_Y_COORDINATE);
			_angleDelta = GetFieldAngle(HT_KEY_ANGLE, HT_KEY_Y_COORDINATE);

			// A delta with no distance starts from 0, so Calculate yields the delta itself.
			if (Double.IsNaN(_distance) && !Double.IsNaN(_distanceDelta))
				_distance = 0.0;
			// A distance without an angle is measured straight along the element direction.
			if (!Double.IsNaN(_distance) && Double.IsNaN(_angle))
				_angle = 0.0;
		}

		/// <summary>
		/// Writes the fields into the grid: _eb's own rows first, then the constructed point,
		/// distance, angle and shift cells. NaN base angle is shown as 0. Refresh repaints the
		/// grid.
		/// </summary>
		public override void UpdateMatrixFromMembers()
		{
			double calculateToleranceForNearEqualPoints = ((Autodesk.Map.IM.Data.Table)MapOperations.PointFeatureClass).Tolerance;

			_eb.UpdateMatrixFromMembers();

			SetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_X_COORDINATE, _constructed.X);
			SetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE, _constructed.Y);
			SetFieldAzimuth(HT_KEY_CONSTRUCTED, HT_KEY_TANGENT, _azimuth);

			SetFieldDouble(HT_KEY_DISTANCE, HT_KEY_X_COORDINATE, _distance);
			SetFieldDouble(HT_KEY_DISTANCE, HT_KEY_Y_COORDINATE, _distanceDelta);
			SetFieldAngle(HT_KEY_ANGLE, HT_KEY_X_COORDINATE, _angle);
			SetFieldAngle(HT_KEY_ANGLE, HT_KEY_Y_COORDINATE, _angleDelta);
			SetFieldAngle(HT_KEY_LOWEST, HT_KEY_X_COORDINATE, Double.IsNaN(_elementAngle) ? 0.0 : _elementAngle);
			SetFieldDouble(HT_KEY_DISTANCE, HT_KEY_RADIUS, _longitudinalShift);
			SetFieldDouble(HT_KEY_ANGLE, HT_KEY_RADIUS, _lateralShift);

			Refresh();
		}
        #endregion

        #region event handlers
        /// <summary>
        /// Clears existing highlights, then highlights and zooms to the drawn element features.
        /// </summary>
        private void ClickHighlightElement(object sender, InteractionEventArgs e)
		{
			MapOperations.UnHighlightFeatures();
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_ELEMENT);
			this.BringToFront();
		}

		/// <summary>
		/// Same for the drawn constructed point.
		/// </summary>
		private void ClickHighlightConstructedPoint(object sender, InteractionEventArgs e)
		{
			MapOperations.UnHighlightFeatures();
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_CONSTRUCTED);
			this.BringToFront();
		}

		/// <summary>
		/// Every pick handler follows one order. The guard stops it when a selection cannot start.
		/// UpdateMembersFromMatrix keeps values typed into the grid. After the pick, IsDisposed
		/// aborts if the form was closed meanwhile. CalculateAndDraw and UpdateMatrixFromMembers
		/// then show the result.
		/// </summary>
		private void ClickDistance(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();
			Element formShiftedElement = _eb.ShiftedElement();
			
			// The distance is measured from the zero point, or from the element start before any
			// zero exists.
			Point3D from = _zero;
			if (!from.IsDefined())
				from = _eb.P1;

			_distance = (double)MapOperations.SelectDistance(Properties.Resources.SelectDistance, from);
			if (MapOperations.IsDisposed)
				return;

			// A pick shorter than the line class tolerance counts as no distance.
			if (_distance < ((Autodesk.Map.IM.Data.Table)MapOperations.LineFeatureClass).Tolerance)
				_distance = Double.NaN;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		private void ClickDistanceDelta(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();

			// The delta is measured from the end of the current ray, the natural place to extend
			// from.
			Point3D from = _measuredOne;
			if (!from.IsDefined())
				from = _eb.P1;

			_distanceDelta = (double)MapOperations.SelectDistance(Properties.Resources.SelectDistance, from);
			if (MapOperations.IsDisposed)
				return;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Sets the zero point by picking a point. A coincident pick leaves the offset unchanged,
		/// and an undefined pick resets it to 0.
		/// </summary>
		private void ClickDistanceAtPoint1(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();
			bool isCoincidentPoint;
			Point3D pAt1 = MapOperations.SelectPoint(string.Empty, out isCoincidentPoint).Point3D;
			if (MapOperations.IsDisposed)
				return;

			if (!isCoincidentPoint)
			{
				if (pAt1.IsDefined())
				{
					Element shiftedElement = _eb.ShiftedElement();
					_distanceAtP1 = -shiftedElement.Abscissa(pAt1);
					if (shiftedElement is Element.Circle)
					{	// a circle wraps around: keep the distance within half its circumference
						// Example: radius 2 gives a circumference of about 12.566. An offset of
						// −10 is below −6.283, so it becomes 2.566, the same place reached the
						// short way.
						double	circumference = System.Math.Abs(((Element.Circle)shiftedElement).Radius) * System.Math.PI * 2;
						if	   (_distanceAtP1 < circumference / -2)
							_distanceAtP1 = circumference + _distanceAtP1;
						else if(_distanceAtP1 >	circumference / 2)
							_distanceAtP1 = _distanceAtP1 - circumference;
					}
				}
				else
					_distanceAtP1 = 0;
			}

			if (Double.IsNaN(_distanceAtP1))
				_distanceAtP1 = 0;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		private void ClickDistanceAtPoint1Distance(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();
			Element shiftedElement = _eb.ShiftedElement();
			// Takes the offset as a distance picked from the shifted element's start point.
			_distanceAtP1 = MapOperations.SelectDistance(Properties.Resources.SelectDistance, shiftedElement.P1);
			if (MapOperations.IsDisposed)
				return;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		private void ClickAngle(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();
			Element shiftedElement = _eb.ShiftedElement();

			// The picked azimuth becomes a unit vector along x rotated by that azimuth, measured
			// against the element direction, plus the base angle.
			double azimuth = MapOperations.SelectTangent(Properties.Resources.SelectDirection, _zero);
			if (MapOperations.IsDisposed)
				return;

			Vector3D reference = new Vector3D(shiftedElement.P1, shiftedElement.P2);
			Vector3D direction = new Vector3D(1.0, 0.0, 0.0);
			direction.Rotate(azimuth, UnitOfAngle.Radians);

			double elementAngle = Double.IsNaN(_elementAngle) ? 0.0 : _elementAngle;
			_angle = reference.Angle(direction, UnitOfAngle.Radians, false) + elementAngle;
			// Wraps into [0, 2π); for example −0.5 becomes about 5.783.
			if (_angle < 0.0)
				_angle = _angle + System.Math.PI * 2.0;
			if (_angle >= System.Math.PI * 2.0)
				_angle = _angle - System.Math.PI * 2.0;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		private void ClickAngleDelta(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();

			double azimuth = MapOperations.SelectTangent(Properties.Resources.SelectDirection, _zero);
			if (MapOperations.IsDisposed)
				return;

			// The delta is the angle from the current ray (_zero to _measuredTwo) to the picked
			// direction. It is not wrapped.
			Vector3D pointer = new Vector3D(_zero, _measuredTwo);
			Vector3D direction = new Vector3D(1.0, 0.0, 0.0);
			direction.Rotate(azimuth, UnitOfAngle.Radians);
			_angleDelta = pointer.Angle(direction, UnitOfAngle.Radians, false);

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		private void ClickElementAngle(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();

			double azimuth = MapOperations.SelectTangent(Properties.Resources.SelectDirection, _zero);
			if (MapOperations.IsDisposed)
				return;

			// The base angle is measured against the unshifted element's P1-to-P2 direction. NaN
			// falls back to 0.
			Vector3D pointer = new Vector3D(_eb.P1, _eb.P2);
			Vector3D direction = new Vector3D(1.0, 0.0, 0.0);
			direction.Rotate(azimuth, UnitOfAngle.Radians);
			_elementAngle = pointer.Angle(direction, UnitOfAngle.Radians, true);
			if (Double.IsNaN(_elementAngle))
				_elementAngle = 0.0;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		// change the longitudinal shift from the screen
		private void ClickLongitudinalShift(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();
			
			// The shift is picked from _measuredOne, where the longitudinal shift starts.
			Point3D from = _measuredOne;
			if (!from.IsDefined())
				from = _eb.P1;

			_longitudinalShift = (double)MapOperations.SelectDistance(Properties.Resources.SelectDistance, from);
			if (MapOperations.IsDisposed)
				return;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		// change the lateral shift (the perpendicular shift direction) from the screen
		private void ClickLateralShift(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;

			UpdateMembersFromMatrix();

			// The shift is picked from _measuredTwo, where the lateral shift starts.
			Point3D from = _measuredTwo;
			if (!from.IsDefined())
				from = _eb.P1;

			_lateralShift = (double)MapOperations.SelectDistance(Properties.Resources.SelectDistance, from);
			if (MapOperations.IsDisposed)
				return;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Picks the constructed point directly and works distance and angle back from it, as
		/// UpdateMembersFromMatrix does for typed coordinates. A coincident pick keeps the previous
		/// _constructed.
		/// </summary>
		private void ClickNewPoint(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();
			// Next depends of the shown values of the element
			Element formShiftedElement = _eb.ShiftedElement();

			bool isCoincidentPoint;
			Point3D picked = MapOperations.SelectPoint(Properties.Resources.SelectPoint, out isCoincidentPoint).Point3D;
			if (MapOperations.IsDisposed)
				return;
			if (!isCoincidentPoint)
				_constructed = picked;

			Vector3D v1 = new Vector3D(_zero, _constructed);

			double lateralShift = Double.IsNaN(_lateralShift) ? 0.0 : _lateralShift;
			double longitudinalShift = Double.IsNaN(_longitudinalShift) ? 0.0 : _longitudinalShift;
			if (lateralShift != 0.0)
			{
				double hypothenusa = System.Math.Sqrt(v1.Length * v1.Length - lateralShift * lateralShift);
				double angle = System.Math.Atan(lateralShift / hypothenusa);
				v1.Rotate(angle, UnitOfAngle.Radians);
				v1.Length = hypothenusa;
			}
			if (longitudinalShift != 0.0)
				v1.Length = (v1.Length - longitudinalShift);

			Vector3D reference = new Vector3D(formShiftedElement.P1, formShiftedElement.P2);
			_distance = v1.Length;
			if (_distance == 0.0)
				_distance = Double.NaN;
			double elementAngle = Double.IsNaN(_elementAngle) ? 0.0 : _elementAngle;
			_angle = reference.Angle(v1, UnitOfAngle.Radians, false) + elementAngle;
			if (_angle < 0.0)
				_angle = _angle + System.Math.PI * 2.0;
			if (Double.IsNaN(_angle))
				_angle = System.Math.PI;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}
		
		private void ClickAzimuth(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;

			UpdateMembersFromMatrix();
			// Next depends of the shown values of the element
			Element formShiftedElement = _eb.ShiftedElement();

			double calculatedAzimuth = MapOperations.SelectTangent(Properties.Resources.SelectDirection, _zero);
			if (MapOperations.IsDisposed)
				return;

			// The angle turns by the same amount the azimuth changed. Example: 1.0 to 0.7 gives
			// diff 0.3, so _angle drops by 0.3 and is then wrapped into [0, 2π).
			double backup = _azimuth;
			_azimuth = calculatedAzimuth;
			double diff = backup - _azimuth;

			_angle = _angle - diff;

			if (_angle < 0.0)
				_angle = _angle + System.Math.PI * 2.0;
			if (_angle >= System.Math.PI * 2.0)
				_angle = _angle - System.Math.PI * 2.0;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}


		/// <summary>
		/// Resets every input to unset (NaN) or zero and writes that to the grid. It clears all
		/// drawings, then asks for a new base element. Returns false when the user cancels or the
		/// form is disposed, which Show uses to decide whether to open.
		/// </summary>
		protected override bool ClickNew()
		{
			if (!MapOperations.TestForSelectOperationInteractive())
			{
				return false;
			}

			_angle = Double.NaN;
			_angleDelta = Double.NaN;
			_azimuth = Double.NaN;
			_constructed = new Point3D(Double.NaN, Double.NaN, 0.0);
			_distance = Double.NaN;
			_distanceAtP1 = 0.0;
			_distanceDelta = Double.NaN;
			_eb.Element = new Element.Undefined();
			_eb.ShiftElement = 0.0;
			_eb.ShiftP1 = 0.0;
			_eb.ShiftP2 = 0.0;
			_elementAngle = 0.0;
			_lateralShift = Double.NaN;
			_longitudinalShift = Double.NaN;

			UpdateMatrixFromMembers();
			SetInformationText(null); // reset all text to yerstart basic state.

			MapOperations.RemoveAllFeatures();
			Element element = MapOperations.SelectFeature(Properties.Resources.SelectBaseElement, out Feature feature, out bool isCanceled);
			if (isCanceled || MapOperations.IsDisposed)
				return false;

			// The element is rebuilt from P1, P2 and radius at the line class tolerance. The
			// source feature id and class, later written to the report, are kept only when the
			// selection is reproduced by those values.
			Element sameAsFeature = Element.CreateElement(element.P1, element.P2, element.Radius, false,
				((Autodesk.Map.IM.Data.Table)MapOperations.LineFeatureClass).Tolerance);

			_eb.Element = element;
			if (_eb.Element.Equals(sameAsFeature))
				_eb.SetFidAndFclass(feature);

			CalculateAndDraw();
			UpdateMatrixFromMembers();
			PopulateComboBox(FeatureClassType.LineString);
			this.BringToFront();
			return true;
		}

		private void ClickCalculate(object sender, InteractionEventArgs e)
		{
			if (!MapOperations.TestForSelectOperationInteractive())
				return;
			UpdateMembersFromMatrix();

			// The deltas are added once per click and stay in the grid. Distance 10 with delta 2
			// becomes 12, and a second Calculate gives 14.
			if (!Double.IsNaN(_distanceDelta))
				_distance = _distance + _distanceDelta;
			if (!Double.IsNaN(_angleDelta))
				_angle = _angle + _angleDelta;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}
		
		/// <summary>
		/// A full round trip, so grid edits are recomputed and shown.
		/// </summary>
		protected override void ClickUpdateGraphic()
		{
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// The form is disabled during the save and re-enabled in finally, even after the early
		/// return or an exception. Only features of the constructed group that belong to the point
		/// feature class are inserted. Each non-null result is reported and opened in the generic
		/// mask.
		/// </summary>
		protected override void ClickSave()
		{
			try
			{
				Enabled = false;

				var insertFunction = GetSelectedInsertFunction();

				if (insertFunction == null)
				{
					return;
				}

				ArrayList features = new ArrayList();
				features.AddRange(MapOperations.GetFeatures(HT_KEY_CONSTRUCTED));
				var pointFeatureClass = MapOperations.PointFeatureClass;
				var savedFeatures = new List<Feature>();
				foreach (Feature feature in features)
				{
					if (feature.FeatureClass.ID == pointFeatureClass.ID)  
					{
						var savedFeature = insertFunction(feature.Geometry);

						if (savedFeature != null)
						{
							savedFeatures.Add(savedFeature);
						}
					}
				}

				CreateReport(savedFeatures);
				OpenGenericMask(savedFeatures);
				return;
			}
			catch (System.Exception exception)
			{
				// An exception the shared handler does not take care of is rethrown unchanged.
				if (!exception.HandleException(Document, Properties.Resources.Construct))
				{
					throw;
				}
			}
			finally
			{
				Enabled = true;
			}
		}

		/// <summary>
		/// Writes one polar report row per saved feature. Point geometries supply their XY, and
		/// anything else gets NaN coordinates. Base angle and angle are converted to the GUI unit
		/// and normalised as azimuths. _distance is passed as stored. The base element's feature
		/// class name and id are given for both of its points.
		/// </summary>
		private void CreateReport(System.Collections.IList features)
		{
			foreach (Feature feature in features)
			{
				string sReportData = Properties.Resources.TitlePolarCalculation;
				Point3D sregPoint = new Point3D(Double.NaN, Double.NaN, 0.0);
				if (feature.Geometry is Autodesk.Map.IM.Graphic.Point)
                {
					Autodesk.Map.IM.Graphic.Point point = (Autodesk.Map.IM.Graphic.Point)(feature.Geometry);
					sregPoint = new Point3D(point.X, point.Y, 0.0);
				}
				Element fromShiftedElement = _eb.ShiftedElement();
                double lengthOriginal = fromShiftedElement.Length;
				long tmp = Report.InsertTBReportPolar(Document, sReportData, 0
					, OmegaGui, feature.FeatureClass.Caption, feature.FID, sregPoint, _eb.FcName, _eb.Fid, _eb.P1, _eb.FcName, _eb.Fid, _eb.P2
					, Autodesk.Map.IM.Data.UnitSupport.Conversion.NormalizeAzimuth(RadianAngleToGuiUnit(_elementAngle), GuiAngularUnit)
					, Autodesk.Map.IM.Data.UnitSupport.Conversion.NormalizeAzimuth(RadianAngleToGuiUnit(_angle), GuiAngularUnit), _distance, 0.0
					, RadianToGuiUnit(_azimuth)
					, Clockwise ? "Clockwise" : "Counter-clockwise"
					, GuiUnit.ToString(), Precision);
			}
		}

		/// <summary>
		/// Reverses the base element in place, without a map pick. The next draw takes the
		/// reference direction and the zero offset from the reversed element.
		/// </summary>
		private void ClickSwitch(object sender, InteractionEventArgs e)
		{
			UpdateMembersFromMatrix();
			_eb.Element = _eb.Element.Reversed();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}
		#endregion

		#region class methods
		/// <summary>
		/// Initialize matrix
		/// </summary>
		private void InitializeMatrix()
		{
			// Rebuilds the grid from scratch, so the key maps start empty before any AddColumn or
			// AddRow.
			htRows.Clear();
			htColumns.Clear();
			
			matrix.RowCount = 1;
			matrix.ColCount = 0;

			// The grid's context menu gets the element, point and calculate commands, separated by
			// "-" entries.
			Menu contextMenu = matrix.ContextMenu;
			contextMenu.MenuItems.Add(menuElementsElement, Properties.Resources.MenuElement);
			contextMenu.MenuItems.Add(new MenuItem(), "-");
			contextMenu.MenuItems.Add(menuElementsPoint1, Properties.Resources.MenuPointOne);
			contextMenu.MenuItems.Add(menuElementsPoint2, Properties.Resources.MenuPointTwo);
			contextMenu.MenuItems.Add(new MenuItem(), "-");
			contextMenu.MenuItems.Add(menuElementsNewPoint, Properties.Resources.MenuNewPoint);
			contextMenu.MenuItems.Add(new MenuItem(), "-");
			contextMenu.MenuItems.Add(menuCalculateIntersection, Properties.Resources.MenuCalculate);

			matrix.BorderStyle = BorderStyle.FixedSingle;

			AddColumn(HT_KEY_NAME_OF_ROWS, "" , 120);
			AddColumn(HT_KEY_X_COORDINATE, Properties.Resources.MatrixEasting , 120);
			AddColumn(HT_KEY_Y_COORDINATE, Properties.Resources.MatrixNorthing , 120);
			AddColumn(HT_KEY_OFFSET , Properties.Resources.MatrixOffset , 120);
			AddColumn(HT_KEY_RADIUS , Properties.Resources.MatrixRadius , 120);
			AddColumn(HT_KEY_TANGENT , Properties.Resources.MatrixAzimuth , 120);

			// These column keys are given to _eb and reused below to style the spacer and title
			// rows. GetCell can return null for a key with no cell in a row, hence the check in
			// the loop.
			int[] RowKeys = new int[] {
										  HT_KEY_NAME_OF_ROWS,
										  HT_KEY_X_COORDINATE,
										  HT_KEY_Y_COORDINATE,
										  HT_KEY_Z_COORDINATE,
										  HT_KEY_OFFSET,
										  HT_KEY_RADIUS,
										  HT_KEY_TANGENT
									  };

			// _eb creates the element, Point 1 and Point 2 rows with these keys and captions,
			// before the rows this form adds itself.
			_eb = new ElementBlock(this, new int[]{
													  HT_KEY_ELEMENT,
													  HT_KEY_POINT_1,
													  HT_KEY_POINT_2
												  },
				RowKeys,
				new string[] {
								Properties.Resources.MatrixElement,
								string.Format(Properties.Resources.MatrixPoint, 1),
								string.Format(Properties.Resources.MatrixPoint, 2)
							},
				true, -1);

			AddRow(HT_KEY_ABOVE_CONSTRUCTED, "", "", true);

			// constructed point
			AddRow(HT_KEY_CONSTRUCTED, Properties.Resources.MatrixConstructed , "" , true);
			AddRow(HT_KEY_READONLY_ROW, "" , "" , true);
			AddRow(HT_KEY_COLNAMES_TOO, "" , "" , true);
			
			AddRow(HT_KEY_DISTANCE, Properties.Resources.MatrixDistance , "");
			AddRow(HT_KEY_ANGLE, Properties.Resources.MatrixAngle, "");
			AddRow(HT_KEY_LOWEST, Properties.Resources.MatrixBaseAngle, "", true);

            MatrixCell cell = GetCell(HT_KEY_ABOVE_CONSTRUCTED, HT_KEY_TANGENT);
			cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
			cell.ForeColor = FORECOLOR_OF_TITLE_ROW;

            // Constructed Point
            cell = GetCell(HT_KEY_CONSTRUCTED, HT_KEY_X_COORDINATE);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;
			cell = GetCell(HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;
			cell = GetCell(HT_KEY_CONSTRUCTED, HT_KEY_TANGENT);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;

			foreach (int key in RowKeys)
			{
				cell = GetCell(HT_KEY_READONLY_ROW, key);
				if (cell != null)
				{
					cell.BackColor = BACKCOLOR_OF_READ_ONLY_ROW;

					cell = GetCell(HT_KEY_COLNAMES_TOO, key);
					// Use this colors
					cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
					cell.ForeColor = FORECOLOR_OF_TITLE_ROW;
				}
			}

			SetField(HT_KEY_COLNAMES_TOO, HT_KEY_X_COORDINATE, Properties.Resources.MatrixValue);
			SetField(HT_KEY_COLNAMES_TOO, HT_KEY_Y_COORDINATE, Properties.Resources.MatrixDelta);
			SetField(HT_KEY_COLNAMES_TOO, HT_KEY_RADIUS, Properties.Resources.MatrixValue);

            // The Offset cells of the distance and angle rows are fixed captions naming the shift
            // whose value sits in the Radius column of the same row.
            cell = GetCell(HT_KEY_DISTANCE, HT_KEY_OFFSET);
			cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
			cell.ForeColor = FORECOLOR_OF_TITLE_ROW;
			cell.Text = Properties.Resources.MatrixLongitudinalShift;
			cell.Readonly = true;
			cell = GetCell(HT_KEY_DISTANCE, HT_KEY_TANGENT);
			cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
			cell.Readonly = true;

            cell = GetCell(HT_KEY_ANGLE, HT_KEY_OFFSET);
			cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
			cell.ForeColor = FORECOLOR_OF_TITLE_ROW;
			cell.Text = Properties.Resources.MatrixLateralShift;
			cell.Readonly = true;
			cell = GetCell(HT_KEY_ANGLE, HT_KEY_OFFSET);
			cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
			cell.Readonly = true;
			cell = GetCell(HT_KEY_ANGLE, HT_KEY_TANGENT);
			cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
			cell.Readonly = true;
			
			// The base angle can be typed in as well as picked.
			cell = GetCell(HT_KEY_LOWEST, HT_KEY_X_COORDINATE);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;

			// element
			cell = GetCell(HT_KEY_ELEMENT, HT_KEY_NAME_OF_ROWS);
			cell.Button = true;
			cell.ButtonClick += cell_HighlightElementClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebHighlightImgName;

			// constructed point
			cell = GetCell(HT_KEY_CONSTRUCTED, HT_KEY_NAME_OF_ROWS);
			cell.Button = true;
			cell.ButtonClick += cell_HighlightConstructedClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebHighlightImgName;

            // This button picks the constructed point on the map.
            cell = GetCell(HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += cell_ConstructedPointClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			// This button picks the azimuth.
			cell = GetCell(HT_KEY_CONSTRUCTED, HT_KEY_TANGENT);
			cell.Button = true;
			cell.ButtonClick += cell_AzimuthClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

            // The next buttons pick, in order: distance, distance delta, angle, angle delta,
            // longitudinal shift, lateral shift and base angle.
            cell = GetCell(HT_KEY_DISTANCE, HT_KEY_X_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += cell_AbscissaClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			cell = GetCell(HT_KEY_DISTANCE, HT_KEY_Y_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += cell_AbscissaDeltaClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			cell = GetCell(HT_KEY_ANGLE, HT_KEY_X_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += cell_OrdinateClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			cell = GetCell(HT_KEY_ANGLE, HT_KEY_Y_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += cell_OrdinateDeltaClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			cell = GetCell(HT_KEY_DISTANCE, HT_KEY_RADIUS);
			cell.Button = true;
			cell.ButtonClick += cell_LongitudinalShiftClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			cell = GetCell(HT_KEY_ANGLE, HT_KEY_RADIUS);
			cell.Button = true;
			cell.ButtonClick += cell_LateralShiftClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;

			cell = GetCell(HT_KEY_LOWEST, HT_KEY_X_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += cell_ElementAngleClick;

			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = WebGetGeometryImgName;
		}

		/// <summary>
		/// The base menus are built first, then the highlight and element commands are appended.
		/// </summary>
		protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
		{
			base.MatrixForm_InitMenu(sender, e);
			menuView.MenuItems.Add(menuViewHighlightElement, Properties.Resources.MenuHighlightElement);
			menuView.MenuItems.Add(new MenuItem(), "-");
			menuView.MenuItems.Add(menuViewHighlightConstructedPoint, Properties.Resources.MenuHighlightConstructedPoint);

			menuElements.MenuItems.Add(menuElementsElement, Properties.Resources.MenuElement);
			menuElements.MenuItems.Add(menuElementsPoint1, Properties.Resources.MenuPointOne);
			menuElements.MenuItems.Add(menuElementsPoint2, Properties.Resources.MenuPointTwo);
			menuElements.MenuItems.Add(menuElementsNewPoint, Properties.Resources.MenuNewPoint);
		}

		protected override void MatrixForm_Load(object sender, EventArgs e)
		{
			// The toolbar buttons are added to baseToolBarDef before the base Load handler runs.
			baseToolBarDef.Buttons.Add(tbbNew,				"Document\\ConstructNew.ico",		Properties.Resources.MenuNew);
			baseToolBarDef.Buttons.Add(tbbSave,				"Document\\ConstructSave.ico",		Properties.Resources.MenuSave);
			baseToolBarDef.Buttons.Add(tbbCalculate,		"Document\\ConstructCalculate.ico", Properties.Resources.MenuCalculate);
			baseToolBarDef.Buttons.Add(tbbElement,			"Document\\ConstructElement.ico",	Properties.Resources.MenuElement);
			baseToolBarDef.Buttons.Add(tbbPoint1,			"Document\\ConstructPoint1.ico",	Properties.Resources.MenuPointOne);
			baseToolBarDef.Buttons.Add(tbbPoint2,			"Document\\ConstructPoint2.ico",	Properties.Resources.MenuPointTwo);
			baseToolBarDef.Buttons.Add(tbbNewPoint,			"Document\\ConstructNewPoint.ico",	Properties.Resources.MenuNewPoint);
			baseToolBarDef.Buttons.Add(tbbSwitch,			"Document\\ConstructSwitch.ico",	Properties.Resources.MenuSwitch);
			baseToolBarDef.Buttons.Add(tbbInfo,				"Document\\ConstructInfo.ico",		Properties.Resources.MenuInfo);
			
			base.MatrixForm_Load(sender, e);
		}

		/// <summary>
		/// Overridden with an empty body, so the base form's key handling for the text box does not
		/// run here.
		/// </summary>
		protected override void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Each of these wrappers hands the real work to Application.Interaction, so it runs as a
		/// map interaction rather than directly in the click event.
		/// </summary>
		private void tbbNewPoint_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNewPoint));
		}

		private void tbbElement_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(_eb.ElementClick));
		}

		private void tbbPoint1_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(_eb.Point1Click));
		}

		private void tbbPoint2_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(_eb.Point2Click));
		}

		private void tbbCalculate_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickCalculate));
		}

		private void tbbNew_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNew));
		}

		private void tbbSave_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickSave));
		}

		private void tbbConstructedPoint_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNewPoint));
		}

		private void tbbSwitch_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickSwitch));
		}
		
		private void tbbInfo_Click(object sender, System.EventArgs e)
		{
		}

		private void menuViewHighlightConstructedPoint_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightConstructedPoint));
		}
		
		/// <summary>
		/// Unlike the constructed-point menu item, this one highlights directly without going
		/// through Application.Interaction.
		/// </summary>
		private void menuViewHighlightElement_Click(object sender, MenuItemClickEventArgs e)
		{
			MapOperations.UnHighlightFeatures();
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_ELEMENT);
			this.BringToFront();
		}
		
		private void menuElementsElement_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(_eb.ElementClick));
		}

		private void menuElementsPoint1_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(_eb.Point1Click));
		}

		private void menuElementsPoint2_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(_eb.Point2Click));
		}

		private void menuElementsNewPoint_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNewPoint));
		}

		protected override  void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickCalculate));
		}

		private void buttonCalculate_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickCalculate));
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNew));
		}

		private void buttonSaveFeatureBis_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickSave));
		}

		private void cell_AbscissaClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickDistance));
		}

		private void cell_OrdinateClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickAngle));
		}

		private void cell_AbscissaDeltaClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickDistanceDelta));
		}

		private void cell_OrdinateDeltaClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickAngleDelta));
		}

		private void cell_AbscissaAtPoint1DistanceClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickDistanceAtPoint1Distance));
		}

		private void cell_AbscissaAtPoint1Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickDistanceAtPoint1));
		}

		private void cell_HighlightConstructedClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightConstructedPoint));
		}

		private void cell_HighlightElementClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
		}

		private void cell_ConstructedPointClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNewPoint));
		}

		private void cell_AzimuthClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickAzimuth));
		}

		private void cell_ElementAngleClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickElementAngle));
		}

		private void cell_LongitudinalShiftClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickLongitudinalShift));
		}

		private void cell_LateralShiftClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickLateralShift));
		}

		/// <summary>
		/// Applies the localised resources to the feature class combo box and names the container.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PolarFormWithMatrix));
			resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
			this.ContainerName = "PolarFormWithMatrix";
		}
		#endregion

	}
}
