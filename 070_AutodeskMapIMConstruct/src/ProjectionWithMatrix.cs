/*
 * Builds the orthogonal projection of a point onto a base element picked from the map, and shows
 * the inputs and results in a grid of rows and columns. Each user action goes through
 * Application.Interaction to a Click handler. Most handlers follow one order: read the grid into
 * the fields with UpdateMembersFromMatrix, change one value (often by an interactive pick),
 * recompute and redraw with CalculateAndDraw, then write the fields back with
 * UpdateMatrixFromMembers. The fields hold the shared state: the element block _eb, the point to
 * project, the measured distance with its scale factor, and the abscissa offset at P1. ClickNew
 * resets all of it and must succeed before the form is shown. ClickSave inserts the drawn
 * projection points and reports each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;

using Autodesk.Map.IM.Math;

namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// Summary description for ProjectionWithMatrix.
	/// </summary>
	public class ProjectionWithMatrix : MatrixForm
	{

		#region Fields

		// Row key constants
		private const int HT_KEY_ELEMENT			= 1;
		/// <summary>
		/// With HT_KEY_ELEMENT above, the first three row keys are handed to the element block in
		/// InitializeMatrix. HT_KEY_ELEMENT, HT_KEY_TO_BE_PROJECTED and HT_KEY_PROJECTION are also
		/// passed to MapOperations as feature keys, so they group the map drawings as well as the
		/// grid rows.
		/// </summary>
		private const int HT_KEY_POINT_1			= 2;
		private const int HT_KEY_POINT_2			= 3;
		private const int HT_KEY_TO_BE_PROJECTED	= 4;
		private const int HT_KEY_PROJECTION			= 5;
		private const int HT_KEY_READONLY_ROW		= 6;
		private const int HT_KEY_COLNAMES_TOO		= 10;
		private const int HT_KEY_ABSCISSA			= 11;
		private const int HT_KEY_ORDINATE			= 12;
		private const int HT_KEY_LOWEST				= 13;

		// Column key constants
		private const int HT_KEY_NAME_OF_ROWS		= 100;
		/// <summary>
		/// Column keys, together with HT_KEY_NAME_OF_ROWS above. In the lower rows the offset,
		/// radius and tangent columns are reused to hold labels, measured values and calculated
		/// values rather than geometry.
		/// </summary>
		private const int HT_KEY_X_COORDINATE		= 101;
		private const int HT_KEY_Y_COORDINATE		= 102;
		private const int HT_KEY_Z_COORDINATE		= 103;
		private const int HT_KEY_OFFSET				= 104;
		private const int HT_KEY_RADIUS				= 105;
		private const int HT_KEY_TANGENT			= 106;

		/// <summary>
		/// Holds the base element, its points P1 and P2 and the three shifts. ShiftedElement()
		/// derives a fresh shifted element from these on every call.
		/// </summary>
		MatrixForm.ElementBlock _eb;

		/// <summary>
		/// _toBeProjected is the input point and _projected is the foot point computed by
		/// CalculateAndDraw. ClickNew sets X and Y of both to NaN, which IsDefined() reports as
		/// undefined.
		/// </summary>
		Point3D _projected;
		Point3D _toBeProjected;

		double	_abscissa;							// on the shifted element
		/// <summary>
		/// The ordinate is the element's Ordinate of the input point, taken on the shifted element.
		/// </summary>
		double	_ordinate;
		/// <summary>
		/// NaN means no distance has been measured. The _last* copies let CalculateAndDraw skip
		/// clearing the element drawings when nothing relevant changed.
		/// </summary>
		double	_measuredDistance;
		double	_lastMeasuredDistance;				// Used in drawing decision
		double	_abscissaAtP1;
		double	_lastAbscissaAtP1;					// Used in drawing decision
		/// <summary>
		/// Kept so that measured distance = shifted element length * _factor; it is 1 when nothing
		/// has been measured.
		/// </summary>
		double	_factor;							// between construed and measured distance

		/// <summary>
		/// Menu items wired in the constructor and placed in the view and element menus by
		/// MatrixForm_InitMenu. The element items also go into the grid's context menu.
		/// </summary>
		MenuItem	menuViewHighlightElement			= new MenuItem();
		MenuItem	menuViewHighlightConstructedPoint	= new MenuItem();
													
		MenuItem	menuElements						= new MenuItem();
		MenuItem	menuElementsElement					= new MenuItem();
		MenuItem	menuElementsPoint1					= new MenuItem();
		MenuItem	menuElementsPoint2					= new MenuItem();
		MenuItem	menuElementsNewPoint				= new MenuItem();

		/// <summary>
		/// Toolbar buttons registered in MatrixForm_Load; each click is routed through
		/// Application.Interaction.
		/// </summary>
		protected ToolBarButton tbbCalculate = new ToolBarButton();
		protected ToolBarButton tbbElement	 = new ToolBarButton();
		protected ToolBarButton tbbNew		 = new ToolBarButton();
		protected ToolBarButton tbbPoint1	 = new ToolBarButton();
		protected ToolBarButton tbbPoint2	 = new ToolBarButton();
		protected ToolBarButton tbbSave		 = new ToolBarButton();
		protected ToolBarButton tbbNewPoint	 = new ToolBarButton();
		protected ToolBarButton tbbSwitch	 = new ToolBarButton();

		#endregion Fields

		#region Constructors

		public ProjectionWithMatrix(Document doc) : base(doc)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// InitializeMatrix creates _eb and the rows and cells. It has to run before any
			// handler or update method touches _eb or the grid.
			InitializeMatrix();
			SetSizeForMatrix();

			InitializeForm();

			HelpUrl = Properties.Resources.help_ProjectionFormWithMatrix;

			tbbCalculate.Click	   += new EventHandler(tbbCalculate_Click);
			tbbNew.Click		   += new EventHandler(tbbNew_Click);
			tbbSave.Click		   += new EventHandler(tbbSave_Click);
			tbbElement.Click	   += new EventHandler(tbbElement_Click);
			tbbPoint1.Click		   += new EventHandler(tbbPoint1_Click);
			tbbPoint2.Click		   += new EventHandler(tbbPoint2_Click);
			tbbNewPoint.Click	   += new EventHandler(tbbNewPoint_Click);
			tbbSwitch.Click		   += new EventHandler(tbbSwitch_Click);
			tbbInfo.Click		   += new EventHandler(tbbInfo_Click);

			menuViewHighlightElement.Click			+= new MenuItemClickEventHandler(menuViewHighlightElement_Click);
			menuViewHighlightConstructedPoint.Click	+= new MenuItemClickEventHandler(menuViewHighlightConstructedPoint_Click);
			menuElementsElement.Click				+= new MenuItemClickEventHandler(menuElementsElement_Click);
			menuElementsPoint1.Click				+= new MenuItemClickEventHandler(menuElementsPoint1_Click);
			menuElementsPoint2.Click				+= new MenuItemClickEventHandler(menuElementsPoint2_Click);
			menuElementsNewPoint.Click				+= new MenuItemClickEventHandler(menuElementsNewPoint_Click);
			menuCalculateIntersection.Click			+= new MenuItemClickEventHandler(menuCalculateIntersection_Click);

			// The visible save button is wired to the same ClickSave route as the toolbar save,
			// and the second save button is hidden.
			buttonCalculate.Click		+= new EventHandler(buttonCalculate_Click);
			buttonNew.Click				+= new EventHandler(buttonNew_Click);
			buttonSaveFeature.Click		+= new EventHandler(buttonSaveFeatureBis_Click);

			this.Text							= Properties.Resources.TitleOrthogonalProjection;
			buttonNew.Text						= Properties.Resources.ButtonNew;
			buttonCalculate.Text				= Properties.Resources.ButtonCalculate;
			buttonSaveFeature.Text				= Properties.Resources.ButtonSaveFeature;
			buttonSaveFeatureBis.Visible		= false;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Shows the form only after ClickNew has picked a base element and a point. If the data
		/// model check fails it returns without showing; if ClickNew fails it disposes
		/// MapOperations instead.
		/// </summary>
		public void Show()
		{
			// This is a task instantiated in gui2 using its own show function and always
			// with cogo connectable = true, so no other options need to be tested
			if (!MapOperations.EnsureCoGoDataModel(true))
			{
				return;
			}

			if (ClickNew())
			{
				base.Show();
				return;
			}
			else
			{
				MapOperations.Dispose();
			}
		}

		#endregion Methods

		#region ProjectionWithMatrix Members

		/// <summary>
		/// Projects _toBeProjected onto the shifted element, derives abscissa and ordinate, and
		/// redraws the element, point, connecting line and projection. Screen regeneration, the
		/// calculation tolerance and SafeModus are changed for the run and put back in the finally
		/// block, even if a step throws. The first problem found is kept in msg and shown in the
		/// information text, while the remaining steps still run.
		/// </summary>
		public override void CalculateAndDraw()
		{
			bool	_regenerate			= false;
			double	tolerance			= Calculations.Tolerance;
			bool	_calculationsMode	= Calculations.SafeModus;
			try
			{
				// Switch off screen updates
				_regenerate = MapOperations.MapLogic.AutoRegenerate;
				// Redraw is switched off while the many drawing calls run. If it was on before,
				// the finally block switches it back on and regenerates once from the modification
				// log.
				MapOperations.MapLogic.AutoRegenerate = false;

				Calculations.Tolerance	 = 1e-10;
				Calculations.SafeModus	 = false;

				// And get the point tolerance from the point feature class
				double _fcpTolerance = (MapOperations.PointFeatureClass as Table).Tolerance;

				// From here messages can be inserted
				string msg = null;

				// Checks run in order, and each later check sets msg only while it is still null,
				// so the first failing condition decides the message.
				if (_eb.Element is Element.Undefined)
				{
					msg = String.Format(Properties.Resources.ElementNotDefined, string.Empty);
				}

				// Define the shifted element, j.i.t.,
				// because no shift may have been entered
				Element element = _eb.ShiftedElement();
				if ( msg == null && element is Element.Undefined )
				{
					msg = Properties.Resources.ShiftedElementNotDefined;
				}

				if (msg == null && !_toBeProjected.IsDefined())
				{
					msg = Properties.Resources.PointToBeProjectedUndefined;
				}

				// Compute the coordinates of the projection
				// i.e. project the point on the element j.i.t.
				double t = element.Abscissa(_toBeProjected);
				// t is the abscissa of the point on the shifted element, and the foot point at t
				// becomes _projected. The displayed abscissa scales t by _factor and adds
				// _abscissaAtP1: t = 10, factor 1.02 and abscissaAtP1 = 5 give 15.2.
				Element.Point poe = element.GetPointOnElement(t);
				_projected		= poe.Point3D;

				// Case of the circle: if the projection is on the difference arc
				// then the abscissa is derived from the other way round

				_abscissa = t * _factor + _abscissaAtP1;
				_ordinate = element.Ordinate(_toBeProjected);

				// On a circle the abscissa is folded so that it runs at most half the scaled
				// circumference. With radius 10 and factor 1 the length is about 62.83, so an
				// abscissa of 40 becomes 40 - 62.83 = -22.83.
				Element.Circle circ = _eb.Element as Element.Circle;
				if (circ != null)
				{
					double clength = System.Math.Abs(circ.Radius) * System.Math.PI * 2d * _factor;
					if (_abscissa > clength / 2)
					{
						_abscissa -= clength;
					}
				}

				if (msg == null && !_projected.IsDefined())
				{
					msg = Properties.Resources.ProjectedPointUndefined;
				}

				// Clean up the map
				// Elements are only recalculated if required. So no unnecessary reloads
				// from the database are performed.
				if (_lastAbscissaAtP1 != _abscissaAtP1 ||
					((_measuredDistance != _lastMeasuredDistance) && (!double.IsNaN(_measuredDistance) || !double.IsNaN(_lastMeasuredDistance))))
				{
					// Clears both feature keys that DrawElementsConditionally uses below. The NaN
					// guard is needed because NaN != NaN is true: without it, a distance that was
					// never measured would force a clear on every run.
					MapOperations.RemoveFeatures(HT_KEY_ELEMENT);
					MapOperations.RemoveFeatures(1431655764);
				}

				// Display the element
				bool fixed1		= _eb.P1.Equals(element.P1);
				// An end point whose shift leaves it unchanged is labelled with its abscissa
				// value; a shifted one is labelled Point 1 or Point 2.
				bool fixed2		= _eb.P2.Equals(element.P2);
				double ab1		= RoundToPrecision(_abscissaAtP1, LengthUnitPrecision());
				double dist		= double.IsNaN(_measuredDistance) ? element.Length : _measuredDistance;
				// Without a measured distance, P2 gets the element length plus the offset. For
				// example, length 50 and abscissaAtP1 5 give labels 5 and 55, each rounded to the
				// length unit precision.
				double ab2		= RoundToPrecision(dist + _abscissaAtP1, LengthUnitPrecision());
				string strab1	= ab1.ToString();
				string strab2	= ab2.ToString();

				// Draws the original element and the shifted element in one call, with their
				// shifts, under the same two keys that were cleared above.
				MapOperations.DrawElementsConditionally(
					_eb.Element,
					String.Format(Properties.Resources.LabelElement, string.Empty),
					true,
					fixed1 ? strab1 : String.Format(Properties.Resources.LabelPoint, "1"),
					fixed2 ? strab2 : String.Format(Properties.Resources.LabelPoint, "2"),
					element,
					String.Format(Properties.Resources.LabelShiftedElement, string.Empty),
					strab1,
					strab2,
					_eb.ShiftP1,
					_eb.ShiftP2,
					_eb.ShiftElement,
					HT_KEY_ELEMENT, 1431655764);

				// Display the given point
				// but first remember all features in key 4
				// we will lose them on behalf of drawing the line from abscissa to point - whatever may it be
				IList old4Features = MapOperations.GetFeatures(HT_KEY_TO_BE_PROJECTED);

				// A non-zero offset means abscissa zero lies away from P1. Stepping back by
				// -_abscissaAtP1/_factor along the element finds that origin; with offset 5 and
				// factor 1 it is 5 units before P1. It is drawn as "0" unless it coincides with an
				// end point.
				if (!double.IsNaN(_abscissaAtP1) && _abscissaAtP1 != 0)
				{
					// Draw the position of origin of the abscissaAtP1
					// recalculate the position where the abscissaAtP1 comes from (cut shift location with element)
					Point3D source = element.GetPointOnElement(-_abscissaAtP1 / _factor).Point3D;
					if (source.IsDefined() && 
						!Calculations.Tolerance2DEquals(source, element.P1) &&
						!Calculations.Tolerance2DEquals(source, element.P2))
					{
						MapOperations.DrawPoint(source, "0", (int)HT_KEY_TO_BE_PROJECTED);
					}
				}

				// The input point and its line to the foot point are drawn only when they are
				// apart by more than the point feature class tolerance. A point lying on the
				// element therefore shows only the projection.
				if (_toBeProjected.IsDefined() &&
					!Calculations.Tolerance2DEquals(_projected, _toBeProjected, _fcpTolerance))
				{
					MapOperations.DrawPoint(
						_toBeProjected,
						String.Format(Properties.Resources.LabelPoint, string.Empty),
						(int)HT_KEY_TO_BE_PROJECTED);

					if (_projected.IsDefined() &&
						!Calculations.ToleranceEquals(_projected, _toBeProjected, _fcpTolerance))
					{
						MapOperations.DrawLine(_toBeProjected, _projected, "", (int)HT_KEY_TO_BE_PROJECTED);
					}
				}

				// Now recover the lost features
				MapOperations.RemoveFeaturesList(HT_KEY_TO_BE_PROJECTED, old4Features);

				// Show the projection
				Element elementProjection = Element.CreateElement(_projected, null, 0d, false, 0d);
				// The foot point becomes a point element under HT_KEY_PROJECTION. ClickSave later
				// reads its features from this key and inserts them.
				MapOperations.DrawElementConditionally(
					elementProjection,
					Properties.Resources.LabelConstructedPoint,
					false,								// no callout
					HT_KEY_PROJECTION);
				// restore the user's message
				SetInformationText(msg == null ? "" : msg);

				// Remember the current settings
				_lastAbscissaAtP1 = _abscissaAtP1;
				// Stored only after a run completes, so the next run clears the element drawings
				// only when these values differ.
				_lastMeasuredDistance = _measuredDistance;

			}
			finally
			{
				// Restored in the reverse order of setting, whatever happened in the try block.
				Calculations.SafeModus = _calculationsMode;
				Calculations.Tolerance = tolerance;
				// restore auto generate level
				if (_regenerate)
				{
					MapOperations.MapLogic.AutoRegenerate = true;
					MapOperations.MapLogic.RegenenerateFromModificationLog();
				}
			}

			// bring to front unless running on the web
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web &&
				Application.MapInterface.IsImplemented(Autodesk.Map.IM.Map.MapInterface.ImplementedMask.SetFocus))
			{
				// The map gets the focus first and the form is then raised above it, so the form
				// stays visible after the drawing.
				Application.MapInterface.SetFocus();
				this.BringToFront();
			}
		}

		/// <summary>
		/// Members = Form
		/// </summary>
		public override void UpdateMembersFromMatrix()
		{
			// Get the point tolerance for later use
			double _fcpTolerance = (MapOperations.PointFeatureClass as Table).Tolerance;

			// get the undefined values before update
			Element element = _eb.ShiftedElement();
			// The length is read before and after the element block reloads from the grid, which
			// shows whether the element or its shifts were edited.
			double oldLength = element.Length;

			// take back all element data
			_eb.UpdateMembersFromMatrix();
			// And compute the current intermediate values
			element = _eb.ShiftedElement();
			double newLength = element.Length;

			// Figure out what has been entered or changed while observing
			// rules for collisions
			double	oldm		= _measuredDistance;
			// The displayed measured distance and factor are compared with the fields, which still
			// hold the values last written to the grid, so any difference is a user edit.
			double	oldab		= GetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_RADIUS);
			double	oldf		= _factor;
			double	oldor		= GetFieldDouble(HT_KEY_ORDINATE, HT_KEY_RADIUS);

			// Each flag is true only when the values differ and are not both NaN; NaN != NaN is
			// true, so the extra test stops two blanks from counting as a change.
			bool	changeE		= ((!double.IsNaN(oldLength) || !double.IsNaN(newLength)) && oldLength != newLength);
			bool	changem		= ((!double.IsNaN(oldm)      || !double.IsNaN(oldab))      && oldm      != oldab);
			bool	changef		= ((!double.IsNaN(oldf)      || !double.IsNaN(oldor))      && oldf      != oldor);

			// An edited measured distance wins. Otherwise an edited factor or element length gives
			// distance = length * factor, so length 100 with factor 1.01 gives 101. In the other
			// branch, a distance of 99 on length 100 gives factor 0.99.
			if (!changem && (changef || changeE))
			{
				// When nothing was measured, the factor cell is blank (NaN) while _factor is 1, so
				// changef is true. The distance stays NaN and the factor falls back to 1 below.
				_measuredDistance = newLength * oldor;
				_factor			  = oldor;
			}
			else
			{
				_measuredDistance = oldab;
				_factor			  = oldab / newLength;
			}

			// Update if necessary
			if ( double.IsNaN(_factor) )
			{
				// A NaN factor (no distance, or a zero length giving 0/0) is reset to the neutral
				// factor 1.
				_factor	= 1;
			}

			// A blank offset cell means no offset, so it becomes 0.
			_abscissaAtP1 = GetFieldDouble(HT_KEY_LOWEST, HT_KEY_RADIUS);
			if ( double.IsNaN(_abscissaAtP1) )
			{
				_abscissaAtP1	= 0;
			}

			// Z is optional and defaults to 0, while blank X or Y leave the point undefined.
			double Z = GetFieldDouble(HT_KEY_TO_BE_PROJECTED, HT_KEY_Z_COORDINATE);
			if (double.IsNaN(Z))
			{
				Z = 0;
			}
			// And the projected point
			_toBeProjected = new Point3D(
				GetFieldDouble(HT_KEY_TO_BE_PROJECTED, HT_KEY_X_COORDINATE),
				GetFieldDouble(HT_KEY_TO_BE_PROJECTED, HT_KEY_Y_COORDINATE),
				Z );
		}

		/// <summary>
		/// Form = Members
		/// </summary>
		public override void UpdateMatrixFromMembers()
		{
			double _fcpTolerance = (MapOperations.PointFeatureClass as Table).Tolerance;

			// The element block writes its own three rows; the rows below are written here from
			// the fields.
			_eb.UpdateMatrixFromMembers();

			// Update the _toBeProjected coordinates
			SetFieldDouble(HT_KEY_TO_BE_PROJECTED, HT_KEY_X_COORDINATE, _toBeProjected.X);
			SetFieldDouble(HT_KEY_TO_BE_PROJECTED, HT_KEY_Y_COORDINATE, _toBeProjected.Y);
			SetFieldDouble(HT_KEY_TO_BE_PROJECTED, HT_KEY_Z_COORDINATE, _toBeProjected.Z);

			// Update the display
			SetFieldDouble(HT_KEY_PROJECTION, HT_KEY_X_COORDINATE, _projected.X);
			SetFieldDouble(HT_KEY_PROJECTION, HT_KEY_Y_COORDINATE, _projected.Y);
			SetFieldDouble(HT_KEY_PROJECTION, HT_KEY_Z_COORDINATE, _projected.Z);

			// Abscissa and ordinate are shown in the X column of their rows, whose column heading
			// row labels it as the value.
			SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_X_COORDINATE, _abscissa);
			SetFieldDouble(HT_KEY_ORDINATE, HT_KEY_X_COORDINATE, _ordinate);

			// To display replaces edit fields on line 3
			Element element = _eb.ShiftedElement();
			double oldLength = element.Length;

			// The abscissa row also carries the measured distance in the radius column and the
			// current shifted length in the tangent column, so both can be compared side by side.
			SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_RADIUS	, _measuredDistance);
			SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_TANGENT	, oldLength);
			// The factor is only shown if a distance has been measured
			double factor = Double.NaN;
			// The factor stays blank when nothing was measured, which UpdateMembersFromMatrix
			// relies on to treat it as 1.
			if (!double.IsNaN(_measuredDistance))
			{
				factor = _factor;
			}
			SetFieldDouble(HT_KEY_ORDINATE, HT_KEY_RADIUS	, factor);
			SetFieldDouble(HT_KEY_LOWEST  , HT_KEY_RADIUS	, _abscissaAtP1);

			Refresh();
		}

		#endregion ProjectionWithMatrix Members

		#region ProjectionWithMatrix Events

		/// <summary>
		/// Clears any highlight, then highlights and zooms to the features drawn under the element
		/// key.
		/// </summary>
		private void ClickHighlightElement(object sender, InteractionEventArgs e)
		{
			MapOperations.UnHighlightFeatures();
			MapOperations.HighlightFeaturesAndZoom((int)HT_KEY_ELEMENT);
			BringToFront();
		}
		private void ClickHighlightConstructedPoint(object sender, InteractionEventArgs e)
		{
			MapOperations.UnHighlightFeatures();
			MapOperations.HighlightFeaturesAndZoom((int)HT_KEY_PROJECTION);
			BringToFront();
		}

		/// <summary>
		/// Evaluate the distance of P1 from the base element
		/// </summary>
		private void ClickAbscissaAtPoint1(object sender, InteractionEventArgs ev)
		{
			// Lets the user pick the point that should have abscissa zero. The offset is the
			// negated scaled abscissa of that point, so a pick 12 units along the element with
			// factor 1 gives -12, and P1 then reads -12.
			if (MapOperations.TestForSelectOperationInteractive() == false)
			{
				return;
			}

			// Reads pending grid edits first, so the pick uses the current element and factor.
			UpdateMembersFromMatrix();

			// interactive routine that runs as instrincated process
			Element.Point sp = MapOperations.SelectPoint( Properties.Resources.SelectStartPoint, out bool esc);
			Point3D p = sp.Point3D;
			// The form may be closed during the pick; then nothing more may run.
			if (MapOperations.IsDisposed)
			{
				return;
			}

			// Calculate new abscissa at Point1
			if (!esc)
			{
				if ( p.IsDefined() )
				{
					Element element = _eb.ShiftedElement();
					_abscissaAtP1 = - (element.Abscissa(p) * _factor);
					// Is the element a circle?
					if (element is Element.Circle circ)
					{
						// it is
						double length = System.Math.Abs(circ.Radius) * System.Math.PI * 2 * _factor;
						// On a circle the offset is wrapped into minus to plus half the scaled
						// circumference. With radius 10 (length about 62.83), an offset of -50
						// becomes 12.83.
						if ( _abscissaAtP1 < length / -2d )
						{
							_abscissaAtP1 = length + _abscissaAtP1;
						}
						else if ( _abscissaAtP1 > length / 2d )
						{
							_abscissaAtP1 = _abscissaAtP1 - length;
						}
					}
				}
				else
				{
					// An undefined pick resets the offset to 0, and Escape leaves it as it was;
					// either way the form is recomputed.
					_abscissaAtP1	= 0;
				}

				if ( double.IsNaN(_abscissaAtP1) )
				{
					_abscissaAtP1	= 0;
				}
			}

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Evaluate the distance of P2 from P1 - means abscissa!
		/// </summary>
		private void ClickAbscissaAtPoint1Distance(object sender, InteractionEventArgs e)
		{
			// Takes the offset as a distance picked interactively from the shifted element's P1,
			// with no sign or circle wrapping applied.
			if (MapOperations.TestForSelectOperationInteractive() == false)
			{
				return;
			}

			UpdateMembersFromMatrix();

			Element element = _eb.ShiftedElement();

			// interactive routine that runs as instrincated process
			_abscissaAtP1 = MapOperations.SelectDistance( Properties.Resources.SelectDistance, element.P1);
			if (MapOperations.IsDisposed)
			{
				return;
			}

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Measure distance
		/// </summary>
		private void ClickMeasuredDistance(object sender, InteractionEventArgs e)
		{
			// Check selection
			if (MapOperations.TestForSelectOperationInteractive() == false)
			{
				return;
			}

			UpdateMembersFromMatrix();

			Element element = _eb.ShiftedElement();
			// The distance is picked interactively starting at the shifted element's P1.
			_measuredDistance = MapOperations.SelectDistance( Properties.Resources.SelectDistance, element.P1);
			if (MapOperations.IsDisposed)
			{
				return;
			}

			// Measured 101 on a shifted length of 100 gives factor 1.01, which scales every
			// abscissa shown afterwards.
			_factor = _measuredDistance / _eb.ShiftedElement().Length;

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Select a point to be projected
		/// </summary>
		private void ClickNewPoint(object sender, InteractionEventArgs e)
		{
			// Check selection
			if (MapOperations.TestForSelectOperationInteractive() == false)
			{
				return;
			}

			UpdateMembersFromMatrix();

			Element element = _eb.ShiftedElement();

			// interactive routine that runs as instrincated process
			Element.Point sp = MapOperations.SelectPoint( Properties.Resources.SelectPoint, out bool esc);
			// Escape keeps the previous point, but the form is still recomputed and rewritten.
			Point3D pointTBP = sp.Point3D;
			if (MapOperations.IsDisposed)
			{
				return;
			}

			if (!esc)
			{
				_toBeProjected = pointTBP;
			}

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Resets every field, clears the grid and the drawings, then asks for a base feature and a
		/// point to project. It returns false if the selection mode check fails, the user presses
		/// Escape or the form is disposed; Show relies on that result.
		/// </summary>
		protected override bool ClickNew()
		{
			if (MapOperations.TestForSelectOperationInteractive() == false)
			{
				return false;
			}

			// clear the abscissa field to force update
			_abscissa		= Double.NaN;

			// initialize all form fields
			_abscissaAtP1	= 0d;
			_factor			= 1d;
			_measuredDistance = Double.NaN;

			// Both points start undefined, with NaN X and Y, until the user picks a point.
			_projected = new Point3D(Double.NaN, Double.NaN, 0d);
			_toBeProjected = new Point3D(Double.NaN, Double.NaN, 0d);

			_eb.Element			= new Element.Undefined();
			_eb.ShiftElement	= 0d;
			_eb.ShiftP1			= 0d;
			_eb.ShiftP2			= 0d;

			// Writes the cleared state to the grid before the picks, so old values are not shown
			// while the user selects.
			UpdateMatrixFromMembers();
			SetInformationText(null);

			// Clear all Drawing
			MapOperations.RemoveAllFeatures();

			// interactive routines that run as instrincated process
			_eb.Element = MapOperations.SelectFeature(Properties.Resources.SelectBaseElement, out Feature f, out bool esc);
			// The element block keeps the feature's ID and class so that CreateReport can refer to
			// the base feature.
			if ( esc || MapOperations.IsDisposed )
			{
				return false;
			}
			_eb.SetFidAndFclass(f);

			// Get the line precision
			double oldLinePrecision = (MapOperations.LineFeatureClass as Table).Tolerance;

			// Shows the raw element at once, with P1 labelled 0 and P2 labelled with its rounded
			// abscissa, before the user picks the point.
			MapOperations.DrawElementConditionally(
				_eb.Element,
				String.Format(Properties.Resources.LabelElement, string.Empty),
				true,					// show callouts
				"0",					// abscissa at P1
				RoundToPrecision(_eb.Element.Abscissa(_eb.P2), LengthUnitPrecision()).ToString(),
				HT_KEY_ELEMENT);

			// The point is asked for only when a real element was selected.
			if ( !(_eb.Element is Element.Undefined) )
			{
				// Select the point
				_toBeProjected = MapOperations.SelectPoint( Properties.Resources.SelectPoint, out esc).Point3D;
				if ( esc || MapOperations.IsDisposed )
				{
					return false;
				}
			}

			// After the first computation the point feature classes are loaded into the combo box
			// used when saving.
			CalculateAndDraw();
			UpdateMatrixFromMembers();
			PopulateComboBox(FeatureClassType.Point);

			BringToFront();

			return true;
		}

		/// <summary>
		/// Reads the grid, recomputes and redraws, then writes the results back.
		/// </summary>
		private void ClickCalculate(object sender, InteractionEventArgs e)
		{
			// Check selection
			if (MapOperations.TestForSelectOperationInteractive() == false)
			{
				return;
			}

			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Update entire properties display
		/// </summary>
		protected override void ClickUpdateGraphic()
		{
			// Runs the same read, compute and write sequence as ClickCalculate, without the
			// selection mode check.
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Inserts each point feature drawn under HT_KEY_PROJECTION into the point class chosen in
		/// the form, then reports and opens the new features. The form is disabled during the save
		/// and re-enabled in finally on every path, including the early return.
		/// </summary>
		protected override void ClickSave()
		{
			try
			{
				Enabled = false;

				Func <Geometry, Feature> insertFunc = GetSelectedInsertFunction();
				// Without a chosen insert function nothing is saved.
				if (insertFunc == null)
				{
					return;
				}

				// Save the intersection points
				// Get the point feature class tolerance
				ArrayList alInFc = new ArrayList();
				alInFc.AddRange(MapOperations.GetFeatures(HT_KEY_PROJECTION));
				FeatureClass pointFc = MapOperations.PointFeatureClass;
				List<Feature> pointsBePereentered = new List<Feature>();

				foreach (Feature f in alInFc)
				{
					// Only interested in points
					if (f.FeatureClass.ID == pointFc.ID)
					{
						// Features of other classes under the same key are skipped, and an insert
						// that returns null is left out of the report.
						Feature newFeature = insertFunc(f.Geometry);

						if (newFeature != null)
						{
							pointsBePereentered.Add(newFeature);
						}
					}
				}

				CreateReport(pointsBePereentered);

				OpenGenericMask(pointsBePereentered);
			}
			catch (System.Exception ex)
			{
				// An exception that HandleException reports as handled ends the save; any other is
				// rethrown.
				if (ex.HandleException(Document, Properties.Resources.Construct))
				{
					return;
				}
				throw;
			}
			finally
			{
				Enabled = true;
			}
		}

		/// <summary>
		/// Writes one report record per saved feature, with the base feature's class name and ID
		/// against both P1 and P2. The distance passed is the 2D distance from the point to be
		/// projected to the saved point.
		/// </summary>
		private void CreateReport(IList features)
		{
			foreach (Feature f in features)
			{
				string title = Properties.Resources.TitleOrthogonalProjection;
				Point3D origin = new Point3D(Double.NaN, Double.NaN, 0d);
				// Non-point geometry leaves the origin with NaN X and Y.
				if (f.Geometry is Autodesk.Map.IM.Graphic.Point pnt)
				{
					origin = new Point3D(pnt.X, pnt.Y, pnt.Z);
				}

				Element element = _eb.ShiftedElement();
				double length = element.Length;

				long odid = Report.InsertTBReportProjection(Document,
															  title,
															  0L,  // orderid
															  OmegaGui,
															  f.FeatureClass.Caption,
															  f.FID,
															  origin,
															  _eb.FcName,
															  _eb.Fid,
															  _eb.P1,
															  _eb.FcName,
															  _eb.Fid,
															  _eb.P2,
															  null,
															  -1,
															  // Projection params
															  _toBeProjected,
															  _toBeProjected.Distance2D(origin),
															  _eb.Radius,
															  Clockwise ? "Clockwise" : "Counter-clockwise",
															  GuiUnit.ToString(),
															  Precision);
			}
		}

		/// <summary>
		/// Switch P1 and P2
		/// </summary>
		private void ClickSwitch(object sender, InteractionEventArgs e)
		{
			// Reversing the element swaps P1 and P2, so abscissas are counted from the other end
			// after the recomputation.
			UpdateMembersFromMatrix();

			// The result is a reversed element
			_eb.Element = _eb.Element.Reversed();

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		#endregion ProjectionWithMatrix Events

		#region Matrix

		/// <summary>
		/// The top level of the hash table is
		/// the rows indicated by key 1, ...
		/// - the second level is the list of the keys of the columns
		/// </summary>
		private void InitializeMatrix()
		{
			// Builds the grid from scratch: context menu, the column set, the element block's
			// three rows, then the rows for the input point, the projection and the lower value
			// rows. Cells are editable only where set here.
			htRows.Clear();
			htColumns.Clear();
			matrix.RowCount = 1;
			matrix.ColCount = 0;
	
			// To provide for a context menu, the ContextMenu object must be instanciated as the matrix is complete
			Menu matrixContextMenu = matrix.ContextMenu;

			// Link
			matrixContextMenu.MenuItems.Add(menuElementsElement, Properties.Resources.MenuElement);
			// Separator entries are plain menu items added with the text "-".
			matrixContextMenu.MenuItems.Add(new MenuItem(), "-");
			matrixContextMenu.MenuItems.Add(menuElementsPoint1, Properties.Resources.MenuPointOne);
			matrixContextMenu.MenuItems.Add(menuElementsPoint2, Properties.Resources.MenuPointTwo);
			matrixContextMenu.MenuItems.Add(new MenuItem(), "-");
			matrixContextMenu.MenuItems.Add(menuElementsNewPoint, Properties.Resources.MenuPointToBeProjected);
			matrixContextMenu.MenuItems.Add(new MenuItem(), "-");
			matrixContextMenu.MenuItems.Add(menuCalculateIntersection, Properties.Resources.MenuCalculate);

			matrix.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

			// Add Column keys
			AddColumn(HT_KEY_NAME_OF_ROWS		, ""												, 120);
			AddColumn(HT_KEY_X_COORDINATE		, Properties.Resources.MatrixEasting				, 120);
			AddColumn(HT_KEY_Y_COORDINATE		, Properties.Resources.MatrixNorthing				, 120);
			AddColumn(HT_KEY_Z_COORDINATE		, Properties.Resources.MatrixElevation				, 120);

			AddColumn(HT_KEY_OFFSET				, Properties.Resources.MatrixOffset					, 120);
			AddColumn(HT_KEY_RADIUS				, Properties.Resources.MatrixRadius					, 120);
			AddColumn(HT_KEY_TANGENT			, Properties.Resources.MatrixAzimuth				, 120);
			
			// The same column set is given to the element block and used below to colour every
			// cell of the read-only row.
			int[] columnKeys = {HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE, HT_KEY_Z_COORDINATE, HT_KEY_OFFSET, HT_KEY_RADIUS, HT_KEY_TANGENT};

			// Now having all necessary rows and columns, the ElementBlock
			// can be initialized
			_eb = new MatrixForm.ElementBlock(this,
										new int[]{HT_KEY_ELEMENT, HT_KEY_POINT_1, HT_KEY_POINT_2},
										columnKeys,
										new string[]{Properties.Resources.MatrixElement, String.Format(Properties.Resources.MatrixPoint, "1"), String.Format(Properties.Resources.MatrixPoint, "2")},
										-1);

			// Adds an empty row between the element block's rows and the rows added here.
			AddEmptyRow(true);

			AddRow(HT_KEY_TO_BE_PROJECTED, Properties.Resources.MatrixPointP, "", true);
			AddRow(HT_KEY_PROJECTION, Properties.Resources.MatrixProjection, "", true);
			AddRow(HT_KEY_READONLY_ROW, "", "", true);
			AddRow(HT_KEY_COLNAMES_TOO, "", "", true);
			AddRow(HT_KEY_ABSCISSA, Properties.Resources.MatrixAbscissa, "", true);
			AddRow(HT_KEY_ORDINATE, Properties.Resources.MatrixOrdinate, "", true);
			AddRow(HT_KEY_LOWEST, "", "", true);

			// Enable the point#3 
			MatrixCell cell = GetCell(HT_KEY_TO_BE_PROJECTED, HT_KEY_X_COORDINATE);
			
			// Only X, Y and Z of the input point row are made editable; Z is checked for null
			// because that column may be missing.
			cell.BackColor	= BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly	= false;

			cell			= GetCell(HT_KEY_TO_BE_PROJECTED, HT_KEY_Y_COORDINATE);
			cell.BackColor	= BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly	= false;

			cell			= GetCell(HT_KEY_TO_BE_PROJECTED, HT_KEY_Z_COORDINATE);
			if (cell != null)
			{
				cell.BackColor	= BACKCOLOR_OF_EDITABLE_CELL;
				cell.Readonly	= false;
			}

			// Set the background to readonly color for all columns of this row
			foreach( int key in columnKeys )
			{
				// The null check covers columns that have no cell; the heading row is styled in
				// the same pass.
				cell = GetCell(HT_KEY_READONLY_ROW, key);
				if (cell != null)
				{
					cell.BackColor = BACKCOLOR_OF_READ_ONLY_ROW;

					// Column names are also read only
					cell = GetCell(HT_KEY_COLNAMES_TOO, key);
					cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
					cell.ForeColor = FORECOLOR_OF_TITLE_ROW;
				}
			}

			// Column names
			SetField(HT_KEY_COLNAMES_TOO, HT_KEY_X_COORDINATE, Properties.Resources.MatrixValue);
			SetField(HT_KEY_COLNAMES_TOO, HT_KEY_RADIUS, Properties.Resources.MatrixMeasured);
			SetField(HT_KEY_COLNAMES_TOO, HT_KEY_TANGENT, Properties.Resources.MatrixCalculated);

			// The label cell is made writable only long enough to set its text, then locked again
			// so the user cannot edit it.
			cell = GetCell(HT_KEY_ABSCISSA, HT_KEY_OFFSET);
			cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
			cell.ForeColor = FORECOLOR_OF_TITLE_ROW;

			// Normally switched off - no risk then
			cell.Readonly = false;
			cell.Text = Properties.Resources.MatrixDistance;
			cell.Readonly = true;

			// The measured distance cell is editable and read back by UpdateMembersFromMatrix; the
			// factor and offset cells below follow the same pattern.
			cell = GetCell(HT_KEY_ABSCISSA, HT_KEY_RADIUS);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;

			cell = GetCell(HT_KEY_ORDINATE, HT_KEY_OFFSET);
			cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
			cell.ForeColor = FORECOLOR_OF_TITLE_ROW;

			// Normally switched off - no risk then
			cell.Readonly = false;
			cell.Text = Properties.Resources.MatrixFactor;
			cell.Readonly = true;

			cell = GetCell(HT_KEY_ORDINATE, HT_KEY_RADIUS);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;

			cell = GetCell(HT_KEY_LOWEST, HT_KEY_OFFSET);
			cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
			cell.ForeColor = FORECOLOR_OF_TITLE_ROW;

			// Normally switched off - no risk then
			cell.Readonly = false;
			cell.Text = Properties.Resources.MatrixAbscissaPOne;
			cell.Readonly = true;

			cell = GetCell(HT_KEY_LOWEST, HT_KEY_RADIUS);
			cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
			cell.Readonly = false;

			// The icons (take the matrix interface BUTTON of it)
			cell = GetCell(HT_KEY_ELEMENT, HT_KEY_NAME_OF_ROWS);
			// Row name cells get buttons that highlight their drawings. The web product uses an
			// icon path and the desktop an image, so each button is set up in both ways.
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_HighlightElementClick);
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				cell.WebIconFilePath = WebHighlightImgName;
			}
			else
			{
				cell.Desktop.Button.Image = this.Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}

			cell = GetCell(HT_KEY_PROJECTION, HT_KEY_NAME_OF_ROWS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_HighlightConstructedClick);
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				cell.WebIconFilePath = WebHighlightImgName;
			}
			else
			{
				cell.Desktop.Button.Image = this.Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}

			// The button on the Y cell of the input point row starts an interactive pick of the
			// point.
			cell = GetCell(HT_KEY_TO_BE_PROJECTED, HT_KEY_Y_COORDINATE);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_ConstructedPointClick);			
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				cell.WebIconFilePath = WebGetGeometryImgName;
			}
			else
			{
				cell.Desktop.Button.Image = this.GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}

			// The measured distance cell gets a pick button. On the offset row, the label cell's
			// button picks a zero point and the value cell's button picks a distance from P1.
			cell = GetCell(HT_KEY_ABSCISSA, HT_KEY_RADIUS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_MeasuredDistanceClick);
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				cell.WebIconFilePath = WebGetGeometryImgName;
			}
			else
			{
				cell.Desktop.Button.Image = this.GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}

			cell = GetCell(HT_KEY_LOWEST, HT_KEY_OFFSET);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_AbscissaAtPoint1Click);
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				cell.WebIconFilePath = WebConstructCalculate;
			}
			else
			{
				cell.Desktop.Button.Image = this.ConstructCalculate;
				cell.Desktop.Button.Text = string.Empty;
			}

			cell = GetCell(HT_KEY_LOWEST, HT_KEY_RADIUS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_AbscissaAtPoint1DistanceClick);
			if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				cell.WebIconFilePath = WebGetGeometryImgName;
			}
			else
			{
				cell.Desktop.Button.Image = this.GetGeometry;
				cell.Desktop.Button.Text = string.Empty;
			}
		}

		#endregion Matrix

		#region Menue

		/// <summary>
		/// Adds the highlight entries to the view menu after the base menu has been set up, then
		/// fills the element submenu.
		/// </summary>
		protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
		{
			base.MatrixForm_InitMenu(sender, e);

			// Menu view
			menuView.MenuItems.Add(menuViewHighlightElement, Properties.Resources.MenuHighlightElement);
			menuView.MenuItems.Add(new MenuItem(), "-");
			menuView.MenuItems.Add(menuViewHighlightConstructedPoint, Properties.Resources.MenuHighlightConstructedPoint);

			menuElements.MenuItems.Add(menuElementsElement, Properties.Resources.MenuElement);
			menuElements.MenuItems.Add(menuElementsPoint1, Properties.Resources.MenuPointOne);
			menuElements.MenuItems.Add(menuElementsPoint2, Properties.Resources.MenuPointTwo);
			menuElements.MenuItems.Add(menuElementsNewPoint, Properties.Resources.MenuNewPoint);
		}

		#endregion Menue

		#region ToolBar

		/// <summary>
		/// The buttons are added to the toolbar definition before the base load runs.
		/// </summary>
		protected override void MatrixForm_Load(object sender, System.EventArgs e)
		{
			baseToolBarDef.Buttons.Add(tbbNew,				"ConstructNew",			Properties.Resources.MenuNew);
			baseToolBarDef.Buttons.Add(tbbSave,				"ConstructSave",		Properties.Resources.MenuSave);
			baseToolBarDef.Buttons.Add(tbbCalculate,		"ConstructCalculate",	Properties.Resources.MenuCalculate);

			baseToolBarDef.Buttons.Add(tbbElement,			"ConstructElement",		Properties.Resources.MenuElement);
			baseToolBarDef.Buttons.Add(tbbPoint1,			"ConstructPoint1",		Properties.Resources.MenuPointOne);
			baseToolBarDef.Buttons.Add(tbbPoint2,			"ConstructPoint2",		Properties.Resources.MenuPointTwo);
			baseToolBarDef.Buttons.Add(tbbNewPoint,			"ConstructNewPoint",	Properties.Resources.MenuNewPoint);

			baseToolBarDef.Buttons.Add(tbbSwitch,			"ConstructSwitch",		Properties.Resources.MenuSwitch);
			baseToolBarDef.Buttons.Add(tbbInfo,				"ConstructInfo",		Properties.Resources.MenuInfo);

			base.MatrixForm_Load(sender, e);
		}

		/// <summary>
		/// Replaces the base key handling with an empty body, so the base handler never runs for
		/// this form.
		/// </summary>
		protected override void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// so as X shall receive Enter keystrokes
		}

		/// <summary>
		/// Toolbar, menu and cell handlers only queue their action through Application.Interaction,
		/// which calls the Click method with InteractionEventArgs.
		/// </summary>
		private void tbbNewPoint_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNewPoint));
		}

		private void tbbElement_Click(object sender, System.EventArgs e)
		{
			// Element and point picks are handled by the element block itself.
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

		#endregion ToolBar

		#region Menue Events

		/// <summary>
		/// Menu and cell highlights both go to the same two highlight handlers.
		/// </summary>
		private void menuViewHighlightConstructedPoint_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightConstructedPoint));
		}

		private void menuViewHighlightElement_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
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

		protected override void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickCalculate));
		}

		#endregion Menue Events

		#region Button Events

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

		#endregion Button Events

		#region Matrix Events

		/// <summary>
		/// Cell buttons route to the interactive picks for measured distance, offset distance, zero
		/// point and input point.
		/// </summary>
		private void cell_MeasuredDistanceClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickMeasuredDistance));
		}

		private void cell_AbscissaAtPoint1DistanceClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickAbscissaAtPoint1Distance));
		}

		private void cell_AbscissaAtPoint1Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickAbscissaAtPoint1));
		}

		private void cell_ConstructedPointClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNewPoint));
		}

		private void cell_HighlightConstructedClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightConstructedPoint));
		}
		private void cell_HighlightElementClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
		}

		#endregion Matrix Events

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectionWithMatrix));
			resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
			this.ContainerName = "ProjectionWithMatrix";
		}
		#endregion
	}
}
