/*
 * Runs a dialog that intersects two picked map elements, each held with its two defining points
 * and shift values in an ElementBlock, giving either intersection points or tangential line
 * strings of a chosen radius. The matrix holds the user's input. UpdateMembersFromMatrix reads it
 * into fields, CalculateAndDraw computes _intersections and draws them under fixed feature keys,
 * and UpdateMatrixFromMembers writes the results back; the calculate and switch actions run these
 * three in that order. Up to two results show at once, starting at _currentIntersection, and a
 * matrix cell pages through the rest. Saving inserts the drawn results through the selected insert
 * function and writes one report record per inserted feature.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Exception;

using OmegaText = Autodesk.Map.IM.Construct.Properties.Resources;

namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// This class implements the dialog for intersection calculation.
	/// The user interface is a matrix with elements on one number and points or tangentials on the other.
	/// This class owns two instances of MatrixForm.ElementBlock, encapsulating an element 
	/// and two points; one block for the first element, one for the second.
	/// This class only prepares all information needed and calls Construct to calculate 
	/// the intersection points or tangentials.
	/// </summary>
	public class IntersectionFormWithMatrix : MatrixForm
	{
		#region Constants

		private const int NUMBER_OF_COLUMNS = 6;
		/// <summary>
		/// Row keys 1 to 8 address matrix rows through GetCell, SetField and SetFieldDouble, and
		/// also tag the map features MapOperations draws, highlights and removes. HT_KEY_ELEMENT_1
		/// and HT_KEY_ELEMENT_2 have the same values as the literals 1 and 4 passed when the
		/// elements are drawn.
		/// </summary>
		private const int HT_KEY_ELEMENT_1 = 1;
		private const int HT_KEY_POINT_1 = 2;
		private const int HT_KEY_POINT_2 = 3;
		private const int HT_KEY_ELEMENT_2 = 4;
		private const int HT_KEY_POINT_3 = 5;
		private const int HT_KEY_POINT_4 = 6;
		private const int HT_KEY_INTERSECTION_1 = 7;
		private const int HT_KEY_INTERSECTION_2 = 8;
		/// <summary>
		/// Column keys start at 101 so they never coincide with a row key; every block row spans
		/// all seven of them.
		/// </summary>
		private const int HT_KEY_NAME_OF_ROWS = 101;
		private const int HT_KEY_X_COORDINATE = 102;
		private const int HT_KEY_Y_COORDINATE = 103;
		private const int HT_KEY_Z_COORDINATE = 104;
		private const int HT_KEY_OFFSET = 105;
		private const int HT_KEY_RADIUS = 106;
		private const int HT_KEY_TANGENT = 107;

		#endregion

        #region Constructor

		/// <summary>
		/// InitializeMatrix must run before SetSizeForMatrix and before any handler fires. It
		/// creates _eb1 and _eb2, which the toolbar and menu handlers below dereference at click
		/// time.
		/// </summary>
		public IntersectionFormWithMatrix(Document document) : base(document)
		{
			InitializeComponent();

			InitializeMatrix();
			SetSizeForMatrix();

			InitializeForm();

            this.HelpUrl = Properties.Resources.help_IntersectionFormWithMatrix;

            tbbNew.Click += new EventHandler(tbbNew_Click);
            tbbSave.Click += new EventHandler(tbbSave_Click);
            tbbCalculate.Click += new EventHandler(tbbCalculate_Click);
            tbbElement1.Click += new EventHandler(tbbElement1_Click);
            tbbElement2.Click += new EventHandler(tbbElement2_Click);
            tbbPoint1.Click += new EventHandler(tbbPoint1_Click);
            tbbPoint2.Click += new EventHandler(tbbPoint2_Click);
            tbbPoint3.Click += new EventHandler(tbbPoint3_Click);
            tbbPoint4.Click += new EventHandler(tbbPoint4_Click);
            tbbSwitch.Click += new EventHandler(tbbSwitch_Click);
            tbbInfo.Click += new EventHandler(tbbInfo_Click);

            menuFileSaveIntersection1.Click += new MenuItemClickEventHandler(menuFileSaveIntersection1_Click);
			menuFileSaveIntersection2.Click += new MenuItemClickEventHandler(menuFileSaveIntersection2_Click);

			menuViewHighlightElement1.Click += new MenuItemClickEventHandler(menuViewHighlightElement1_Click);
			menuViewHighlightElement2.Click += new MenuItemClickEventHandler(menuViewHighlightElement2_Click);
			menuViewHighlightIntersection1.Click += new MenuItemClickEventHandler(menuViewHighlightIntersection1_Click);
			menuViewHighlightIntersection2.Click += new MenuItemClickEventHandler(menuViewHighlightIntersection2_Click);

			menuElementsElement1.Click += new MenuItemClickEventHandler(menuElementsElement1_Click);
            menuElementsElement2.Click += new MenuItemClickEventHandler(menuElementsElement2_Click);
			menuElementsPoint1.Click += new MenuItemClickEventHandler(menuElementsPoint1_Click);
			menuElementsPoint2.Click += new MenuItemClickEventHandler(menuElementsPoint2_Click);
			menuElementsPoint3.Click += new MenuItemClickEventHandler(menuElementsPoint3_Click);
			menuElementsPoint4.Click += new MenuItemClickEventHandler(menuElementsPoint4_Click);

			// Context-menu items share the main menu's handlers, so both routes open the same
			// interactions.
			ctxMenuElementsElement1.Click += new MenuItemClickEventHandler(menuElementsElement1_Click);
            ctxMenuElementsElement2.Click += new MenuItemClickEventHandler(menuElementsElement2_Click);
			ctxMenuElementsPoint1.Click += new MenuItemClickEventHandler(menuElementsPoint1_Click);
			ctxMenuElementsPoint2.Click += new MenuItemClickEventHandler(menuElementsPoint2_Click);
			ctxMenuElementsPoint3.Click += new MenuItemClickEventHandler(menuElementsPoint3_Click);
			ctxMenuElementsPoint4.Click += new MenuItemClickEventHandler(menuElementsPoint4_Click);

			ctxMenuCalculateIntersection.Click += new MenuItemClickEventHandler(menuCalculateIntersection_Click);
			ctxMenuCalculateSwitch.Click += new MenuItemClickEventHandler(menuCalculateSwitch_Click);

			menuCalculateIntersection.Click += new MenuItemClickEventHandler(menuCalculateIntersection_Click);
			menuCalculateSwitch.Click += new MenuItemClickEventHandler(menuCalculateSwitch_Click);

			// The two save buttons are crossed over. buttonSaveFeatureBis saves intersection 1 and
			// buttonSaveFeature saves intersection 2, which matches the texts assigned below.
			buttonCalculate.Click += new EventHandler(buttonCalculate_Click);
			buttonNew.Click += new EventHandler(buttonNew_Click);
			buttonSaveFeatureBis.Click += new EventHandler(buttonSaveFeature_Click);
			buttonSaveFeature.Click += new EventHandler(buttonSaveFeature2_Click);

			//Set texts
            this.Text = OmegaText.TitleIntersection;
			buttonNew.Text = OmegaText.ButtonNew;
			buttonCalculate.Text = OmegaText.ButtonCalculate;
			// Widths are recorded before resizing so that each button can later be moved left by
			// exactly the width it gained, which keeps its right edge in place.
			int oldWidthOne = buttonSaveFeature.Width;
			int oldWidthTwo = buttonSaveFeatureBis.Width;
			if (IsDesktop)
			{
				buttonSaveFeature.Desktop.AutoSize = true;
				buttonSaveFeatureBis.Desktop.AutoSize = true;
			}
			else
			{
				// Off the desktop the width is scaled by 2.1 to fit the longer save labels; an 80
				// pixel button becomes (int)(2.1 * 80) = 168.
				buttonSaveFeature.Width = (int)(2.1 * buttonSaveFeature.Width);
				buttonSaveFeatureBis.Width = (int)(2.1 * buttonSaveFeatureBis.Width);
			}
			buttonSaveFeatureBis.Text = OmegaText.ButtonSaveIntersectionOne;
			buttonSaveFeature.Visible = true;
			buttonSaveFeature.Text = OmegaText.ButtonSaveIntersectionTwo;
			// X moves left by the width gained, whatever width the button has after its text is
			// set; for 80 to 168 the button shifts 88 pixels left.
			buttonSaveFeature.Position = new System.Drawing.Point(buttonSaveFeature.Position.X - (buttonSaveFeature.Width - oldWidthOne), buttonSaveFeature.Position.Y);
			buttonSaveFeatureBis.Position = new System.Drawing.Point(buttonSaveFeatureBis.Position.X - (buttonSaveFeatureBis.Width - oldWidthTwo), buttonSaveFeatureBis.Position.Y);
        }

        #endregion

        #region Show

		public void Show()
		{
			// When EnsureCoGoDataModel returns false, the method ends here and nothing is shown.
			if (!MapOperations.EnsureCoGoDataModel(true)) 
				return;

			// ClickNew performs the whole first selection of both elements. The dialog appears
			// only when that succeeds without an abort; otherwise MapOperations is disposed and
			// the form is never shown.
			if (ClickNew())
				base.Show();
			else
				MapOperations.Dispose();
		}

		#endregion

        #region Intersection

		///<summary>
		/// This method updates variables from controls of the dialog,
		/// calls Construct (MapOperations), and fills combo box with possible solutions
		/// to be selected by the user.
		/// @see MapOperations#getIntersectionPoints
		/// @see MapOperations#getIntersectionTangentials
		/// </summary>
		public override void CalculateAndDraw()
		{
			// Map auto-regeneration, Calculations.Tolerance and Calculations.SafeModus are shared
			// global settings. They are saved here, overridden for this calculation and restored
			// in the finally block, which also runs after an exception or after the 3D early
			// return.
			bool previousAutoRegeneration = false;
			double oldTolerance = Calculations.Tolerance;
			bool oldSafeModus = Calculations.SafeModus;
			try
			{
				// Regeneration stays off for the whole calculation and drawing. If it was on, the
				// finally block turns it back on and regenerates once from the modification log.
				previousAutoRegeneration = MapOperations.MapLogic.AutoRegenerate;
				MapOperations.MapLogic.AutoRegenerate = false;
				Calculations.Tolerance = 0.0000000001;
				Calculations.SafeModus = false;

				// Each later check sets errorMessage only while it is still null, so the first
				// undefined element or shifted element found is the one reported. The calculation
				// still runs, and a message set here replaces the count message chosen further
				// down.
				string errorMessage = null;
				if (_eb1.Element is Element.Undefined)
				{
					errorMessage = string.Format(OmegaText.ElementNumNotDefined, new object[] { 1 });
				}
				// ShiftedElement applies the block's shift values. Its result is checked
				// separately from the element, and an undefined shifted element gets its own
				// message.
				Element e1Shifted = _eb1.ShiftedElement();
				if (errorMessage == null && e1Shifted is Element.Undefined)
				{
					errorMessage = string.Format(OmegaText.ShiftedElementNumNotDefined, new object[] { 1 });
				}
				if (errorMessage == null && _eb2.Element is Element.Undefined)
				{
					errorMessage = string.Format(OmegaText.ElementNumNotDefined, new object[] { 2 });
				}
				Element e2Shifted = _eb2.ShiftedElement();
				if (errorMessage == null && e2Shifted is Element.Undefined)
				{
					errorMessage = string.Format(OmegaText.ShiftedElementNumNotDefined, new object[] { 2 });
				}

				if (_calculatePoints)
				{
					// Two points closer than the point feature class tolerance are collapsed into
					// a single entry, so they are counted, listed and drawn as one intersection.
					_intersections = e1Shifted.GetIntersectionPoints(e2Shifted);
					if (_intersections.Length == 2 && Calculations.Tolerance3DEquals((Point3D)_intersections[0], (Point3D)_intersections[1], MapOperations.PointFeatureClass.Tolerance))
						_intersections = new Point3D[] { (Point3D)_intersections[0] };

					PopulateComboBox(FeatureClassType.Point);
				}
				else
				{
					// Tangentials are not computed on a 3D connection. Returning here skips
					// everything below, including the focus handling after the finally block, and
					// leaves _intersections and _shownIntersections as the previous run set them.
					if (Connection.DefaultDimension == 3)
					{
						this.SetInformationText(OmegaText.IntersectionTangentNotSupportIn3D);
						return;
					}
					// An unset radius is stored as NaN (see UpdateMembersFromMatrix) and is passed
					// to the tangential calculation as 0.
					double r = _intersectionRadius;
					if (Double.IsNaN(r))
						r = 0;

					_intersections = e1Shifted.GetIntersectionTangentials(e2Shifted, r);
					PopulateComboBox(FeatureClassType.LineString);
				}

				// _shownIntersections counts how many consecutive results, starting at
				// _currentIntersection, are drawn and listed. It is 0 with no results. It is 2
				// when all four element points are defined and at least one element has a non-zero
				// radius, and 1 otherwise.
				if (_intersections.Length == 0)
					_shownIntersections = 0;
				else
				{
					if (_eb1.Element.P1.IsDefined() && _eb1.Element.P2.IsDefined()
						&& _eb2.Element.P1.IsDefined() && _eb2.Element.P2.IsDefined())
					{
						if (System.Math.Abs(_eb1.Element.Radius) > 0 || System.Math.Abs(_eb2.Element.Radius) > 0)
						{
							_shownIntersections = 2;
							// Subtraction binds tighter than &, so this masks with Int32.MaxValue
							// - 1 and clears the lowest bit, which aligns the start to a pair. For
							// example, 3 becomes 2 and 2 stays 2.
							_currentIntersection = _currentIntersection & System.Int32.MaxValue - 1;
						}
						else
						{
							_shownIntersections = 1;
						}
					}
					else
					{
						_shownIntersections = 1;
					}
					// Paging wraps back to the start when the shown window would run past the end.
					// With two results, two shown and _currentIntersection 2, the test 2 + 2 - 1 =
					// 3 >= 2 resets it to 0.
					if (_currentIntersection + _shownIntersections - 1 >= _intersections.Length)
						_currentIntersection = 0;
				}

				if (errorMessage == null)
				{
                    // The key packs the shown count and the mode: shown count shifted left by one,
                    // plus 1 for tangentials. For example, two shown tangentials give 2 << 1 | 1 =
                    // 5, the tangential-pair message.
                    switch (_shownIntersections << 1 | (this._calculatePoints ? 0 : 1))
					{
						case 0: 
							errorMessage = OmegaText.NoIntersections;
							break;
						case 1: 
							errorMessage = OmegaText.NoTangentials;
							break;
						case 2:
							errorMessage = String.Format(OmegaText.NumIntersections, _intersections.Length);
							break;
						case 3:
							errorMessage = String.Format(OmegaText.NumTangentials, _intersections.Length);
							break;
						case 4:
							// Pairs round up, so three results give (3 + 1) >> 1 = 2 pairs.
							errorMessage = String.Format(OmegaText.NumIntersectionPairs, (_intersections.Length + 1) >> 1);
							break;
						case 5:
							errorMessage = String.Format(OmegaText.NumTangentialPairs, (_intersections.Length + 1) >> 1);
							break;
					}
				}

				// Draws element 1 with its points and its shifted form and labels. The 1 passed
				// here has the value of HT_KEY_ELEMENT_1, the key that ClickHighlightElement1
				// highlights.
				MapOperations.DrawElementsConditionally(
					_eb1.Element, string.Format(OmegaText.LabelElement, "1"),
					true, string.Format(OmegaText.LabelPoint, "1"), string.Format(OmegaText.LabelPoint, "2"),
					e1Shifted, string.Format(OmegaText.LabelShiftedElement, "1"),
					string.Format(OmegaText.LabelShiftedPoint, "1"), string.Format(OmegaText.LabelShiftedPoint, "2"),
					_eb1.ShiftP1, _eb1.ShiftP2, _eb1.ShiftElement,
					1, unchecked((int)0x55555554));
				// Element 2 uses 4, the value of HT_KEY_ELEMENT_2, and takes the point labels 3
				// and 4.
				MapOperations.DrawElementsConditionally(
					_eb2.Element, string.Format(OmegaText.LabelElement, "2"),
					true, string.Format(OmegaText.LabelPoint, "3"), string.Format(OmegaText.LabelPoint, "4"),
					e2Shifted, string.Format(OmegaText.LabelShiftedElement, "2"),
					string.Format(OmegaText.LabelShiftedPoint, "3"), string.Format(OmegaText.LabelShiftedPoint, "4"),
					_eb2.ShiftP1, _eb2.ShiftP2, _eb2.ShiftElement,
					4, unchecked((int)0x55555551));
				// This runs while regeneration is still off. DrawIntersections therefore reads
				// AutoRegenerate as false and leaves the single regeneration to this method's
				// finally block.
				DrawIntersections();

				// An empty string replaces any earlier information text when there is no message.
				SetInformationText(errorMessage == null ? "" : errorMessage);
			}
			finally
			{
				Calculations.SafeModus = oldSafeModus;
				Calculations.Tolerance = oldTolerance;
				if (previousAutoRegeneration)
				{
					MapOperations.MapLogic.AutoRegenerate = true;
					MapOperations.MapLogic.RegenenerateFromModificationLog();
				}
			}

			// Outside the web product, and only when the map interface supports SetFocus, focus
			// goes to the map and the dialog is then brought to the front again.
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				if (Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus))
				{
					Application.MapInterface.SetFocus();
					this.BringToFront();
				}
			}
		}

		///<summary>
		/// This method draws intersection(s) accordingly to current selection.
		///</summary>
		protected void DrawIntersections()
		{
			// When called from CalculateAndDraw, regeneration is already off, so
			// previousAutoRegeneration is false and the caller does the regeneration. When called
			// on its own, this method suspends and regenerates by itself.
			bool previousAutoRegeneration = false;
			try
			{
				previousAutoRegeneration = MapOperations.MapLogic.AutoRegenerate;
				if (previousAutoRegeneration)
					// Stop Auto-Regenerate of Map and Views during intersection calculation
					MapOperations.MapLogic.AutoRegenerate = false;

				// Slot 0 draws under HT_KEY_INTERSECTION_1 and slot 1 under HT_KEY_INTERSECTION_2,
				// taking results _currentIntersection and _currentIntersection + 1 respectively.
				for (int i = 0; i < _shownIntersections; ++i)
				{
					string label = null;
					int indexToDraw = 0;

					if (i == 0) 
					{ 
						label = string.Format(OmegaText.LabelIntersection, "1");
						indexToDraw = HT_KEY_INTERSECTION_1;
					}
					else if (i == 1) 
					{ 
						label = string.Format(OmegaText.LabelIntersection, "2");
						indexToDraw = HT_KEY_INTERSECTION_2;
					}
					else
						Assure.Fail();

					// Features already drawn under this key are collected first. The list is
					// passed to the draw calls and then to RemoveFeaturesList, which runs for
					// every shown slot even when its index lies past the end of _intersections.
					ArrayList oldFeatures = new ArrayList();
					oldFeatures.AddRange(MapOperations.GetFeatures(indexToDraw));

					if (_currentIntersection + i < _intersections.Length)
					{
						Point3D point = _intersections[_currentIntersection + i] as Point3D;
						LineString lineString = _intersections[_currentIntersection + i] as LineString;
						if (point != null)
							MapOperations.DrawPoint(point, label, indexToDraw, oldFeatures);
						else if (lineString != null)
						{
							MapOperations.DrawLineString(lineString, label, false, indexToDraw, oldFeatures);
							// For a tangential line string of 3 or 5 vertices, the first three
							// vertices, flattened to z = 0, define an arc. Its centre is drawn as
							// an extra point under the same key and label.
							if (lineString.Count == 3 || lineString.Count == 5)
							{
								Arc arc = new Arc(new Point3D(lineString[0].X, lineString[0].Y, 0.0), new Point3D(lineString[1].X, lineString[1].Y, 0.0), new Point3D(lineString[2].X, lineString[2].Y, 0.0));
								MapOperations.DrawPoint(arc.Center, label, indexToDraw, oldFeatures);
							}
						}
						else
						{
							// A result that is neither a Point3D nor a LineString, such as a null
							// entry, removes every feature under this key.
							MapOperations.RemoveFeatures(indexToDraw);
						}
					}

					MapOperations.RemoveFeaturesList(indexToDraw, oldFeatures);
				}

				// Slots beyond _shownIntersections are cleared so that an earlier run's results do
				// not stay on the map. With one result shown, only HT_KEY_INTERSECTION_2 is
				// cleared; with none shown, both keys are cleared.
				for (int i = _shownIntersections; i < 2; ++i)
				{
					int indexToDraw = 0;
					if (i == 0) 
						indexToDraw = HT_KEY_INTERSECTION_1;
					else if (i == 1) 
						indexToDraw = HT_KEY_INTERSECTION_2;

					MapOperations.RemoveFeatures(indexToDraw);
				}
			}
			finally
			{
				if (previousAutoRegeneration)
				{
					MapOperations.MapLogic.AutoRegenerate = true;
					MapOperations.MapLogic.RegenenerateFromModificationLog();
				}
			}
		}

		#endregion

        #region Matrix

        /// <summary>
		/// This method updates UI members using the information in the matrix.
		/// </summary>
		public override void UpdateMembersFromMatrix()
		{
			// Each block first reads its own element, point and shift cells.
			_eb1.UpdateMembersFromMatrix();
			_eb2.UpdateMembersFromMatrix();

			// The radius lives in the intersection 1 row. A value of 0 is stored as NaN so that an
			// empty cell and zero are treated alike, and CalculateAndDraw turns NaN back into 0.
			_intersectionRadius = GetFieldDouble(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
			if (_intersectionRadius == 0.0)
				_intersectionRadius = Double.NaN;
		}

		/// <summary>
		/// This method updates the matrix using UI members (normally after recalculation).
		/// </summary>
		public override void UpdateMatrixFromMembers()
		{
			_eb1.UpdateMatrixFromMembers();
			_eb2.UpdateMatrixFromMembers();

			// Rows for shown slots receive the coordinates of the matching result. Tangential
			// results, null entries and slots past the end of _intersections get NaN in all three
			// coordinate cells.
			for (int i = 0; i < _shownIntersections; ++i)
			{
				int indexOfRow = 0;
				if (i == 0) 
					indexOfRow = HT_KEY_INTERSECTION_1;
				else if (i == 1) 
					indexOfRow = HT_KEY_INTERSECTION_2;
				else
					Assure.Fail();

				if (_currentIntersection + i < _intersections.Length)
				{
					object intersection = _intersections[i + _currentIntersection];
					if (intersection is Point3D)
					{
						Point3D ip = (Point3D)intersection;
						SetFieldDouble(indexOfRow, HT_KEY_X_COORDINATE, ip.X);
						SetFieldDouble(indexOfRow, HT_KEY_Y_COORDINATE, ip.Y);
						// Z is written only on a 3D connection; on 2D the elevation cell shows
						// NaN.
						SetFieldDouble(indexOfRow, HT_KEY_Z_COORDINATE, Document.Connection.DefaultDimension == 3 ? ip.Z : Double.NaN);
					}
					else if (intersection is LineString || intersection == null)
					{
						SetFieldDouble(indexOfRow, HT_KEY_X_COORDINATE, Double.NaN);
						SetFieldDouble(indexOfRow, HT_KEY_Y_COORDINATE, Double.NaN);
						SetFieldDouble(indexOfRow, HT_KEY_Z_COORDINATE, Double.NaN);
					}
				}
				else
				{
					SetFieldDouble(indexOfRow, HT_KEY_X_COORDINATE, Double.NaN);
					SetFieldDouble(indexOfRow, HT_KEY_Y_COORDINATE, Double.NaN);
					SetFieldDouble(indexOfRow, HT_KEY_Z_COORDINATE, Double.NaN);
				}
			}

			// Rows that are not shown are blanked so coordinates from an earlier result do not
			// remain visible.
			for (int i = _shownIntersections; i < 2; ++i)
			{
				int indexOfRow = 0;
				if (i == 0) 
					indexOfRow = HT_KEY_INTERSECTION_1;
				else if (i == 1) 
					indexOfRow = HT_KEY_INTERSECTION_2;
				else
					Assure.Fail();

				SetFieldDouble(indexOfRow, HT_KEY_X_COORDINATE, Double.NaN);
				SetFieldDouble(indexOfRow, HT_KEY_Y_COORDINATE, Double.NaN);
				SetFieldDouble(indexOfRow, HT_KEY_Z_COORDINATE, Double.NaN);
			}

			// An unset radius is written back as NaN, so a zero radius never reappears as a number
			// in the cell.
			SetFieldDouble(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS, _intersectionRadius);
			SetField(HT_KEY_INTERSECTION_1, HT_KEY_OFFSET, _calculatePoints ? OmegaText.MatrixPoints : OmegaText.MatrixTangentials);
			// The intersection 2 offset cell is the paging button. It is drawn in normal text only
			// when more results exist than are shown, for example three results with one shown,
			// and dimmed otherwise, which matches when ClickSwitch acts.
			MatrixCell cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_OFFSET);
			if (_intersections.Length > _shownIntersections)
				cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
			else
				cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;

			// The radius cell is editable only in tangential mode. In points mode the radius is
			// not used by the calculation.
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
			if (_calculatePoints)
			{
				cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
				cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
				cell.Readonly = true;
			}
			else
			{
				cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
				cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;
				cell.Readonly = false;
			}
			Refresh();

		}

		#endregion

        #region Interaction handler

		/// <summary>
		/// This method highlights the first intersection.
		/// </summary>
		private void ClickHighlightIntersection1(object sender, InteractionEventArgs e)
		{
			// remove former highlights
			MapOperations.UnHighlightFeatures();
			// highlight first intersection
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_INTERSECTION_1);
			// keep focus in intersection dialog
			this.BringToFront();
		}

		/// <summary>
		/// This method highlights the second intersection.
		/// </summary>
		private void ClickHighlightIntersection2(object sender, InteractionEventArgs e)
		{
			// remove former highlights
			MapOperations.UnHighlightFeatures();
			// highlight second intersection
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_INTERSECTION_2);
			// keep focus in intersection dialog
			this.BringToFront();
		}

		/// <summary>
		/// This method highlights the first element.
		/// </summary>
		private void ClickHighlightElement1(object sender, InteractionEventArgs e)
		{
			// remove former highlights
			MapOperations.UnHighlightFeatures();
			// highlight first element
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_ELEMENT_1);
			// keep focus in intersection dialog
			this.BringToFront();
		}

		/// <summary>
		/// This method highlights the second element.
		/// </summary>
		private void ClickHighlightElement2(object sender, InteractionEventArgs e)
		{
			// remove former highlights
			MapOperations.UnHighlightFeatures();
			// highlight second element
			MapOperations.HighlightFeaturesAndZoom(HT_KEY_ELEMENT_2);
			// keep focus in intersection dialog
			this.BringToFront();
		}

		/// <summary>
		/// This method updates the dialog and recalculates the information.
		/// </summary>
		private void ClickCalculate(object sender, InteractionEventArgs e)
		{
            // When TestForSelectOperationInteractive fails, nothing is read, calculated or written
            // back.
            if (!MapOperations.TestForSelectOperationInteractive())
				return;

			// Matrix edits must be read before calculating and results written back afterwards.
			// Otherwise the calculation uses the old members and the matrix keeps showing old
			// results.
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		#endregion

        #region Initialization as part of Show

		/// <summary>
		/// Initialize all members that correspond with the matrix ("UI members").
		/// </summary>
		private void InitializeMatrixMembers()
		{
			// Init first element block (element 1, point 1, point 2)
			_eb1.Element = new Element.Undefined();
			_eb1.ShiftP1 = 0.0;
			_eb1.ShiftP2 = 0.0;
			_eb1.ShiftElement = 0.0;

			// Init second element block (element 2, point 3, point 4)
			_eb2.Element = new Element.Undefined();
			_eb2.ShiftP1 = 0.0;
			_eb2.ShiftP2 = 0.0;
			_eb2.ShiftElement = 0.0;

			// General calculation details: point/tangential, radius, chosen intersection, number of intersections
			_calculatePoints = true;
			// NaN marks the radius as unset. _intersections becomes an empty array rather than
			// null because CalculateAndDraw, the switch logic and UpdateMatrixFromMembers read its
			// Length.
			_intersectionRadius = Double.NaN;
			_intersections = new object[0];
			_shownIntersections = 0;
			_currentIntersection = 0;

			// The blocks write their reset values to the matrix before the intersection rows are
			// blanked.
			_eb1.UpdateMatrixFromMembers();
			_eb2.UpdateMatrixFromMembers();

			// Forget about possible intersections
			// Init intersection block (intersection 1, intersection 2)
			for (int i = _shownIntersections; i < 2; ++i)
			{
				// Because _shownIntersections was just set to 0, this loop blanks both
				// intersection rows.
				int indexOfRow = 0;
				if (i == 0) 
					indexOfRow = HT_KEY_INTERSECTION_1;
				else if (i == 1) 
					indexOfRow = HT_KEY_INTERSECTION_2;
				else
					Assure.Fail();

				SetFieldDouble(indexOfRow, HT_KEY_X_COORDINATE, Double.NaN);
				SetFieldDouble(indexOfRow, HT_KEY_Y_COORDINATE, Double.NaN);
				SetFieldDouble(indexOfRow, HT_KEY_Z_COORDINATE, Double.NaN);
			}

			// Points mode is the default, so the radius cell starts read-only and dimmed, the same
			// state UpdateMatrixFromMembers gives it in points mode.
			SetFieldDouble(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS, _intersectionRadius);
			SetField(HT_KEY_INTERSECTION_1, HT_KEY_OFFSET, _calculatePoints ? OmegaText.MatrixPoints : OmegaText.MatrixTangentials);
			MatrixCell cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_OFFSET);
			// The paging cell starts in normal text colour. The UpdateMatrixFromMembers call at
			// the end of ClickNew dims it when there are no further results.
			cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;

			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
			cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell.Readonly = true;
		}

		#endregion

        #region MatrixForm events

	    /// <summary>
		/// This method implements saving both intersections as features to FIS.
		/// </summary>
		protected override void ClickSave()
		{
			// The dialog is disabled for the whole save and re-enabled in finally. That includes
			// the early return when no insert function is selected.
			try
			{
				//Disable the dialog to prevent GUI problems!
				this.Enabled = false;
				//Instantiate the method that inserts the right feature into the right dataset
				Func<Geometry, Feature> insertFunction = GetSelectedInsertFunction();
				// A null insert function ends the save without inserting anything.
				if (insertFunction == null)
					return;
				// Features under both intersection keys are collected, so this saves every drawn
				// result of the currently shown pair.
				ArrayList tmpFeatures = new ArrayList();
				tmpFeatures.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_1));
				tmpFeatures.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_2));
				// Only drawn features of the point class (points mode) or the line class
				// (tangential mode) are inserted. Drawn features of any other class under these
				// keys are skipped.
				FeatureClass intersectionFC = _calculatePoints
					? MapOperations.PointFeatureClass
					: MapOperations.LineFeatureClass;
				List<Feature> features = new List<Feature>();
				foreach (Feature intersection in tmpFeatures)
				{
					if (intersection.FeatureClass.ID == intersectionFC.ID)
					{
						// The insert function receives only the geometry and may return null. A
						// null result creates neither a report row nor a mask entry.
						Feature feature = insertFunction(intersection.Geometry);
						if (feature != null)
							features.Add(feature);
					}
				}
				// Report rows are written and the generic mask is opened for the inserted features
				// only.
				CreateReport(features);
				OpenGenericMask(features);
			}
			catch (System.Exception e)
			{
				// HandleException reports whether the error was dealt with. If it was not, the
				// bare throw rethrows the original exception with its stack trace.
				if (!e.HandleException(Document, OmegaText.Construct))
					throw;
			}
			finally
			{
				// Re-enable dialog
				this.Enabled = true;
			}
		}

		/// <summary>
		/// Writes one intersection report record per feature, each carrying the full input: both
		/// elements' class names, FIDs and defining points, the shifts, radii, tangents in GUI
		/// units, direction and precision. Each element's class name and FID are passed once for
		/// each of its two points.
		/// </summary>
		private void CreateReport(IList features)
		{
			foreach (Feature feature in features)
			{
				string reportType = OmegaText.TitleIntersection;
				// Non-point geometry, such as a tangential line string, is reported with x and y
				// NaN and z 0.
				Point3D pointOne = new Point3D(System.Double.NaN, System.Double.NaN, 0.0);
				Autodesk.Map.IM.Graphic.Point p = feature.Geometry as Autodesk.Map.IM.Graphic.Point;
				if (p != null)
					pointOne = new Point3D(p.X, p.Y, p.Z);

				// NaN radii are reported as 0.0, and the tangents are converted from radians to
				// the GUI angle unit.
				long reportId = Report.InsertTBReportIntersection(
					Document, reportType, 0,
					OmegaGui, feature.FeatureClass.Caption, feature.FID,
					pointOne,
					_eb1.FcName, _eb1.Fid, _eb1.P1, _eb1.FcName, _eb1.Fid, _eb1.P2,
					_eb2.FcName, _eb2.Fid, _eb2.P1, _eb2.FcName, _eb2.Fid, _eb2.P2,
					_eb1.ShiftP1, _eb1.ShiftP2, _eb2.ShiftP1, _eb2.ShiftP2,
					Double.IsNaN(_eb1.Radius) ? 0.0 : _eb1.Radius,
					Double.IsNaN(_eb2.Radius) ? 0.0 : _eb2.Radius,
					RadianToGuiUnit(_eb1.Tangent), RadianToGuiUnit(_eb2.Tangent),
					Clockwise ? "Clockwise" : "Counter-clockwise",
					GuiUnit.ToString(), Precision
				);
			}
		}

		/// <summary>
		/// Runs the same read, calculate and write sequence as ClickCalculate, but without the
		/// selection test.
		/// </summary>
		protected override void ClickUpdateGraphic()
		{
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();			
		}

		/// <summary>
		/// This methods resets all dialog, erases the graphical information, and lets the user
		/// select two new elements to begin a brand new intersection.
		/// </summary>
		///  <retuns><c>true</c> for successful execution</retuns>
		protected override bool ClickNew()
		{
            // When no selection can run, this returns false, and Show then disposes MapOperations
            // instead of opening the dialog.
            if (!MapOperations.TestForSelectOperationInteractive())
                return false;

			// reset everything
			InitializeMatrixMembers();
			// State is reset before selection starts, so an abort during selection leaves empty
			// members rather than the previous pair.
			SetInformationText(null);	

			// This is irreversible but deletes all features.
			MapOperations.RemoveAllFeatures();

			// re-select first element (always type element)
			Feature feature;
			bool abort;
            // An abort, or MapOperations being disposed while the user selects, returns false. By
            // then the members are already reset and all drawn features are removed.
            _eb1.Element = MapOperations.SelectFeature(string.Format(OmegaText.SelectElementNum, "1"), out feature, out abort);
			if (abort || MapOperations.IsDisposed)
				return false;
			// SetFidAndFclass records the selected feature's identity, which CreateReport later
			// writes for element 1.
			_eb1.SetFidAndFclass(feature);

			// neccessary update for matrix!
			_eb2.Element = new Autodesk.Map.IM.Construct.Element.Undefined();

			// give feedback about selection by drawing it
			if (!(_eb1.Element is Element.Undefined))
			{
				// draw first element
				MapOperations.DrawElementConditionally(
					_eb1.Element, string.Format(OmegaText.LabelElement, "1"),
					true, string.Format(OmegaText.LabelPoint, "1"), string.Format(OmegaText.LabelPoint, "2"),
					1);

				// re-select second element (always type element)
				_eb2.Element = MapOperations.SelectFeature(string.Format(OmegaText.SelectElementNum, "2"), out feature, out abort);
				// Element 2 is selected only when element 1 is defined; an abort here returns
				// false the same way.
				if (abort || MapOperations.IsDisposed)
					return false;
				_eb2.SetFidAndFclass(feature);
			}

			// If element 1 is undefined, element 2 is never selected, and CalculateAndDraw reports
			// element 1 as not defined. Otherwise the pair is computed and shown right away.
			CalculateAndDraw();
			UpdateMatrixFromMembers();
			// Selecting on the map moves focus away, so the dialog is brought to the front again.
			this.BringToFront();
            return true;
		}

		/// <summary>
		/// This method implements saving the first intersection as a feature to FIS.
		/// </summary>
		private void ClickSaveIntersection1(object sender, InteractionEventArgs e)
		{
			try
			{
				//Disable the dialog to prevent GUI problems!
				this.Enabled = false;
				//Instantiate the method that inserts the right feature into the right dataset
				Func<Geometry, Feature> insertFunction = GetSelectedInsertFunction();
				if (insertFunction == null)
					return;
				ArrayList tmpFeatures = new ArrayList();
				// Same save path as ClickSave, restricted to features under HT_KEY_INTERSECTION_1.
				// With a pair shown this saves the first of the pair; with one result shown it
				// saves that result.
				tmpFeatures.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_1));
				FeatureClass intersectionFC = _calculatePoints
					? MapOperations.PointFeatureClass
					: MapOperations.LineFeatureClass;
				List<Feature> features = new List<Feature>();
				foreach (Feature intersection in tmpFeatures)
				{
					if (intersection.FeatureClass.ID == intersectionFC.ID)
					{
						Feature feature = insertFunction(intersection.Geometry);
						if (feature != null)
							features.Add(feature);
					}
				}
				CreateReport(features);
				OpenGenericMask(features);
			}
			catch (System.Exception excp)
			{
				if (!excp.HandleException(Document, OmegaText.Construct))
					throw;
			}
			finally
			{
				// Re-enable dialog
				this.Enabled = true;
			}
		}

		/// <summary>
		/// This method implements saving the second intersection as a feature to FIS.
		/// </summary>
		private void ClickSaveIntersection2(object sender, InteractionEventArgs e)
		{
			try
			{
				//Disable the dialog to prevent GUI problems!
				this.Enabled = false;
				//Instantiate the method that inserts the right feature into the right dataset
				Func<Geometry, Feature> insertFunction = GetSelectedInsertFunction();
				if (insertFunction == null)
					return;
				ArrayList tmpFeatures = new ArrayList();
				// Only features under HT_KEY_INTERSECTION_2 are saved. With a single result shown,
				// that key has been cleared, so nothing is inserted.
				tmpFeatures.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_2));
				FeatureClass intersectionFC = _calculatePoints
					? MapOperations.PointFeatureClass
					: MapOperations.LineFeatureClass;
				List<Feature> features = new List<Feature>();
				foreach (Feature intersection in tmpFeatures)
				{
					if (intersection.FeatureClass.ID == intersectionFC.ID)
					{
						Feature feature = insertFunction(intersection.Geometry);
						if (feature != null)
							features.Add(feature);
					}
				}
				CreateReport(features);
				OpenGenericMask(features);
			}
			catch (System.Exception excp)
			{
				if (!excp.HandleException(Document, OmegaText.Construct))
					throw;
			}
			finally
			{
				// Re-enable dialog
				this.Enabled = true;
			}

		}	

		/// <summary>
		/// Toggles between calculating of intersection points and tangentials and displays
		/// accordingly.
		///</summary>
		private void ClickPointTangentSwitch(object sender, InteractionEventArgs e)
		{
			// Pending matrix edits, including a typed radius, are read before the mode is toggled,
			// so the new calculation uses them.
			UpdateMembersFromMatrix();

			_calculatePoints = !_calculatePoints;
			CalculateAndDraw();
			// In 3D tangential mode, CalculateAndDraw returned before replacing _intersections,
			// which still holds the previous points. The rows are blanked directly instead,
			// because UpdateMatrixFromMembers would write those points back into the matrix.
			if (Connection.DefaultDimension == 3 && !_calculatePoints)
			{
                for (int i = 0; i < 2; ++i)
                {
                    int indexOfRow = 0;
                    if (i == 0)
                        indexOfRow = HT_KEY_INTERSECTION_1;
                    else if (i == 1)
                        indexOfRow = HT_KEY_INTERSECTION_2;
                    SetFieldDouble(indexOfRow, HT_KEY_X_COORDINATE, Double.NaN);
                    SetFieldDouble(indexOfRow, HT_KEY_Y_COORDINATE, Double.NaN);
                    SetFieldDouble(indexOfRow, HT_KEY_Z_COORDINATE, Double.NaN);
                }
			}
			else
			{
				UpdateMatrixFromMembers();
			}
		}

		/// <summary>
		/// Changes sign of radius for showing tangentials.
		///</summary>
		private void ClickSwitchTangentSign(object sender, InteractionEventArgs e)
		{
			// Ignored in points mode. The negated radius goes to the next
			// GetIntersectionTangentials call, so 5 becomes -5; an unset NaN radius stays NaN and
			// is still passed as 0.
			if (!_calculatePoints)
			{
				UpdateMembersFromMatrix();
				_intersectionRadius = -_intersectionRadius;
				CalculateAndDraw();
				UpdateMatrixFromMembers();
			}
		}

		/// <summary>
		/// Switches between first and second intersection points or tangentials if existing.
		///</summary>
		private void ClickSwitch(object sender, InteractionEventArgs e)
		{
			// Pages only when more results exist than are shown. _currentIntersection advances by
			// the shown count and CalculateAndDraw wraps it. With four results and two shown it
			// goes 0, 2, then back to 0, since 4 + 2 - 1 = 5 >= 4.
			if (_intersections.Length > _shownIntersections)
			{
				UpdateMembersFromMatrix();
				_currentIntersection += _shownIntersections;
				CalculateAndDraw();
				UpdateMatrixFromMembers();
			}
		}

		#endregion

        #region Initialize Matrix

		/// <summary>
		/// Initializes the matrix with all induvidual elements.
		/// </summary>
		private void InitializeMatrix()
		{
			// Rebuilds the matrix from scratch: both key tables are cleared, and the grid is reset
			// to one row and no columns before the columns are added.
			htRows.Clear();
			htColumns.Clear();

			matrix.RowCount = 1;
			matrix.ColCount = 0;

			// The context menu reuses the ctxMenu items wired in the constructor. Separators group
			// the element 1 entries, the element 2 entries, calculate and switch.
			Autodesk.Map.IM.Forms.Menu mc = new Autodesk.Map.IM.Forms.Menu();
			mc.MenuItems.Add(ctxMenuElementsElement1, OmegaText.MenuElementOne);
			mc.MenuItems.Add(ctxMenuElementsPoint1, string.Format(OmegaText.MatrixPoint, "1"));
			mc.MenuItems.Add(ctxMenuElementsPoint2, string.Format(OmegaText.MatrixPoint, "2"));
			mc.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
			mc.MenuItems.Add(ctxMenuElementsElement2, OmegaText.MenuElementTwo);
			mc.MenuItems.Add(ctxMenuElementsPoint3, string.Format(OmegaText.MatrixPoint, "3"));
			mc.MenuItems.Add(ctxMenuElementsPoint4, string.Format(OmegaText.MatrixPoint, "4"));
			mc.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
			mc.MenuItems.Add(ctxMenuCalculateIntersection, OmegaText.MenuCalculate);
			mc.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
			mc.MenuItems.Add(ctxMenuCalculateSwitch, OmegaText.MenuSwitch);
			matrix.ContextMenu = mc;
			matrix.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

			//Define columns
			AddColumn(HT_KEY_NAME_OF_ROWS, "", 120);
			AddColumn(HT_KEY_X_COORDINATE, OmegaText.MatrixEasting, 120);
			AddColumn(HT_KEY_Y_COORDINATE, OmegaText.MatrixNorthing, 120);
			AddColumn(HT_KEY_Z_COORDINATE, OmegaText.MatrixElevation, 120);
			AddColumn(HT_KEY_OFFSET, OmegaText.MatrixOffset, 120);
			AddColumn(HT_KEY_RADIUS, OmegaText.MatrixRadius, 120);
			AddColumn(HT_KEY_TANGENT, OmegaText.MatrixAzimuth, 120);

			// Every block row spans the same seven column keys, in the order the columns were
			// added.
			int[] values = new int[] {
				HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE, HT_KEY_Z_COORDINATE, HT_KEY_OFFSET, HT_KEY_RADIUS, HT_KEY_TANGENT
			};

			// Each ElementBlock owns three rows, the element and its two points, under the given
			// row keys and captions. Block 1 uses points 1 and 2, block 2 uses points 3 and 4, and
			// the final argument is 1 and 2 respectively.
			_eb1 = new MatrixForm.ElementBlock(this, new int[] { HT_KEY_ELEMENT_1, HT_KEY_POINT_1, HT_KEY_POINT_2 }, values,
				new string[] { OmegaText.MenuElementOne, string.Format(OmegaText.MatrixPoint, "1"), string.Format(OmegaText.MatrixPoint, "2") }, 1);
			// An empty row separates the two blocks, and another separates block 2 from the
			// intersection rows.
			AddEmptyRow(true);

			_eb2 = new MatrixForm.ElementBlock(this, new int[] { HT_KEY_ELEMENT_2, HT_KEY_POINT_3, HT_KEY_POINT_4 }, values,
				new string[] { OmegaText.MenuElementTwo, string.Format(OmegaText.MatrixPoint, "3"), string.Format(OmegaText.MatrixPoint, "4") }, 2);
			AddEmptyRow(true);

			AddRow(HT_KEY_INTERSECTION_1, string.Format(OmegaText.MatrixIntersection, "1"), "");
			AddRow(HT_KEY_INTERSECTION_2, string.Format(OmegaText.MatrixIntersection, "2"), "");

			// Every intersection cell starts read-only. Only the radius cell is later made
			// editable, by UpdateMatrixFromMembers in tangential mode.
			MatrixCell cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_X_COORDINATE);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_Y_COORDINATE);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_Z_COORDINATE);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_OFFSET);
			cell.Readonly = true;
			// The offset cell holds the longer of the two mode labels while the matrix is sized.
			// InitializeMatrixMembers later writes the label for the current mode.
			cell.Text = GetLongestString(OmegaText.MatrixPoints, OmegaText.MatrixTangentials);
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_TANGENT);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;

			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_X_COORDINATE);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_Y_COORDINATE);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_Z_COORDINATE);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_OFFSET);
			cell.Readonly = true;
			// Intersection 2's offset cell carries the show-next label and serves as the paging
			// button; it starts dimmed.
			cell.Text = OmegaText.MatrixShowNext;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_RADIUS);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
			cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_TANGENT);
			cell.Readonly = true;
			cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;

			// highlight first element
			cell = GetCell(HT_KEY_ELEMENT_1, HT_KEY_NAME_OF_ROWS);
			// The name cells of the element rows and intersection rows become highlight buttons.
			// The desktop shows the image with no text, and the web product uses an icon path
			// instead.
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_HighlightElement1Click);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebHighlightImgName;

			// highlight second element
			cell = GetCell(HT_KEY_ELEMENT_2, HT_KEY_NAME_OF_ROWS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_HighlightElement2Click);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebHighlightImgName;

			// highlight first intersection point
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_NAME_OF_ROWS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_Intersection1Click);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebHighlightImgName;

			// highlight second intersection point
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_NAME_OF_ROWS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_Intersection2Click);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebHighlightImgName;

			// switch between tangential and points
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_OFFSET);
			// The intersection 1 offset cell toggles between points and tangentials, and the
			// radius cell next to it flips the radius sign.
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_SwitchPointTangentClick);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = SwitchImage;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebSwitchImageName;

			// sign for tangential radius
			cell = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_SwitchTangentSignClick);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = SwitchImage;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebSwitchImageName;

			// switch between intersection 1 and 2
			cell = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_OFFSET);
			// Despite the handler's name, this cell runs ClickSwitch, which pages to the next
			// results.
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_SwitchTangentClick);
			if (Product.Web != ProductInfo.CurrentlyRunning)
			{
				cell.Desktop.Button.Image = SwitchImage;
				cell.Desktop.Button.Text = string.Empty;
			}
			else
				cell.WebIconFilePath = MatrixForm.WebSwitchImageName;
		}
		#endregion

        #region Initiliaze Toolbar & Menu

		/// <summary>
		/// Builds the File, View, Elements, Calculate and Help menus. The save, view, element and
		/// calculate entries use the items this form's constructor wires to handlers.
		/// </summary>
		protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
		{
			e.Menu.MenuItems.Add(menuFile, OmegaText.MenuFile);
			menuFile.MenuItems.Add(menuFileNew, OmegaText.MenuNew);
			menuFile.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
			menuFile.MenuItems.Add(menuFileSave, OmegaText.MenuSave);
			menuFile.MenuItems.Add(menuFileSaveIntersection1, OmegaText.MenuSaveIntersectionOne);
			menuFile.MenuItems.Add(menuFileSaveIntersection2, OmegaText.MenuSaveIntersectionTwo);
			menuFile.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
			menuFile.MenuItems.Add(menuFileClose, OmegaText.MenuClose);

			e.Menu.MenuItems.Add(menuView, OmegaText.MenuView);
			menuView.MenuItems.Add(menuViewHighlightElement1, OmegaText.MenuHighlightElementOne);
			menuView.MenuItems.Add(menuViewHighlightElement2, OmegaText.MenuHighlightElementTwo);
			menuView.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
			menuView.MenuItems.Add(menuViewHighlightIntersection1, OmegaText.MenuHighlightIntersectionOne);
			menuView.MenuItems.Add(menuViewHighlightIntersection2, OmegaText.MenuHighlightIntersectionTwo);

                
			e.Menu.MenuItems.Add(menuElements, OmegaText.MenuElement);
			menuElements.MenuItems.Add(menuElementsElement1, OmegaText.MenuElementOne);
			menuElements.MenuItems.Add(menuElementsElement2, OmegaText.MenuElementTwo);
			menuElements.MenuItems.Add(menuElementsPoint1, string.Format(OmegaText.MatrixPoint, "1"));
			menuElements.MenuItems.Add(menuElementsPoint2, string.Format(OmegaText.MatrixPoint, "2"));
			menuElements.MenuItems.Add(menuElementsPoint3, string.Format(OmegaText.MatrixPoint, "3"));
			menuElements.MenuItems.Add(menuElementsPoint4, string.Format(OmegaText.MatrixPoint, "4"));

			e.Menu.MenuItems.Add(menuCalculate, OmegaText.MenuCalculate);
			menuCalculate.MenuItems.Add(menuCalculateIntersection, OmegaText.MenuCalculate);
			menuCalculate.MenuItems.Add(menuCalculateSwitch, OmegaText.MenuSwitch);

			e.Menu.MenuItems.Add(menuHelp, OmegaText.MenuHelp);
			menuHelp.MenuItems.Add(menuHelpDynamical, OmegaText.MenuDynamicalHelp);
		}

		/// <summary>
		/// Every toolbar button wired in the constructor, plus tbbInfo, whose handler does nothing,
		/// is added with a key and tooltip before the base load handler runs.
		/// </summary>
		protected override void MatrixForm_Load(object sender, EventArgs e)
		{
			baseToolBarDef.Buttons.Add(tbbNew, "ConstructNew", OmegaText.MenuNew);
			baseToolBarDef.Buttons.Add(tbbSave, "ConstructSave", OmegaText.MenuSave);
			baseToolBarDef.Buttons.Add(tbbCalculate, "ConstructCalculate", OmegaText.MenuCalculate);
			baseToolBarDef.Buttons.Add(tbbElement1, "ConstructElement1", OmegaText.MenuElementOne);
			baseToolBarDef.Buttons.Add(tbbElement2, "ConstructElement2", OmegaText.MenuElementTwo);
			baseToolBarDef.Buttons.Add(tbbPoint1, "ConstructPoint1", string.Format(OmegaText.MatrixPoint, "1"));
			baseToolBarDef.Buttons.Add(tbbPoint2, "ConstructPoint2", string.Format(OmegaText.MatrixPoint, "2"));
			baseToolBarDef.Buttons.Add(tbbPoint3, "ConstructPoint3", string.Format(OmegaText.MatrixPoint, "3"));
			baseToolBarDef.Buttons.Add(tbbPoint4, "ConstructPoint4", string.Format(OmegaText.MatrixPoint, "4"));
			baseToolBarDef.Buttons.Add(tbbSwitch, "ConstructSwitch", OmegaText.MenuSwitch);
			baseToolBarDef.Buttons.Add(tbbInfo, "ConstructInfo", OmegaText.MenuInfo);
			base.MatrixForm_Load(sender, e);
		}

        /// <summary>
        /// Toolbar, menu, context-menu, cell and button handlers only route through
        /// Application.Interaction to the Click methods. ElementBlock handlers are read from _eb1
        /// and _eb2 at click time.
        /// </summary>
        private void tbbNew_Click(object sender, EventArgs e)
        {
            Application.Interaction(ClickNew);
        }

        private void tbbSave_Click(object sender, EventArgs e)
        {
            Application.Interaction(ClickSave);
        }

        private void tbbCalculate_Click(object sender, EventArgs e)
        {
            Application.Interaction(ClickCalculate);
        }

        private void tbbElement1_Click(object sender, EventArgs e)
        {
            Application.Interaction(_eb1.ElementClick);
        }

        private void tbbElement2_Click(object sender, EventArgs e)
        {
            Application.Interaction(_eb2.ElementClick);
        }

        private void tbbPoint1_Click(object sender, EventArgs e)
        {
            Application.Interaction(_eb1.Point1Click);
        }

        private void tbbPoint2_Click(object sender, EventArgs e)
        {
            Application.Interaction(_eb1.Point2Click);
        }

        private void tbbPoint3_Click(object sender, EventArgs e)
        {
            // Points 3 and 4 belong to element 2, so they map to _eb2's Point1Click and
            // Point2Click.
            Application.Interaction(_eb2.Point1Click);
        }

        private void tbbPoint4_Click(object sender, EventArgs e)
        {
            Application.Interaction(_eb2.Point2Click);
        }

        private void tbbSwitch_Click(object sender, EventArgs e)
        {
            Application.Interaction(ClickPointTangentSwitch);
        }

        /// <summary>
        /// Empty body, so the info button has no effect here.
        /// </summary>
        private void tbbInfo_Click(object sender, EventArgs e)
        {

        }
		#endregion

        #region Special MatrixForm

		/// <summary>
		/// Reached from the File menu. The bottom buttons reach the same methods through
		/// buttonSaveFeature_Click and buttonSaveFeature2_Click.
		/// </summary>
		protected void menuFileSaveIntersection1_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickSaveIntersection1);
		}

		protected void menuFileSaveIntersection2_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickSaveIntersection2);
		}
		#endregion

        #region Menu handler

		private void menuViewHighlightElement1_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickHighlightElement1);
		}

		private void menuViewHighlightElement2_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickHighlightElement2);
		}

		private void menuViewHighlightIntersection1_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickHighlightIntersection1);
		}

		private void menuViewHighlightIntersection2_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickHighlightIntersection2);
		}

		private void menuElementsElement1_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(_eb1.ElementClick);
		}

        private void menuElementsElement2_Click(object sender, MenuItemClickEventArgs e)
        {
            Application.Interaction(_eb2.ElementClick);
        }

		private void menuElementsPoint1_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(_eb1.Point1Click);
		}

		private void menuElementsPoint2_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(_eb1.Point2Click);
		}

		private void menuElementsPoint3_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(_eb2.Point1Click);
		}

		private void menuElementsPoint4_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(_eb2.Point2Click);
		}

		private void menuCalculateSwitch_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickPointTangentSwitch);
		}

		protected override void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
		{
			Application.Interaction(ClickCalculate);
		}

        /// <summary>
        /// Overridden with an empty body and no base call, so the base key handling does not run
        /// for this form.
        /// </summary>
        protected override void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

        }
		#endregion

        #region Matrix cell handler

		private void cell_HighlightElement1Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickHighlightElement1);
		}

		private void cell_HighlightElement2Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickHighlightElement2);
		}

		private void cell_Intersection1Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickHighlightIntersection1);
		}

		private void cell_Intersection2Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickHighlightIntersection2);
		}

		private void cell_SwitchPointTangentClick(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickPointTangentSwitch);
		}

		private void cell_SwitchTangentSignClick(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickSwitchTangentSign);
		}

		private void cell_SwitchTangentClick(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickSwitch);
		}

		#endregion

        #region Button handler

		private void buttonCalculate_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickCalculate);
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickNew);
		}

		/// <summary>
		/// Wired to buttonSaveFeatureBis, which is labelled as saving intersection one.
		/// </summary>
		private void buttonSaveFeature_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickSaveIntersection1);
		}

		/// <summary>
		/// Wired to buttonSaveFeature, which is labelled as saving intersection two.
		/// </summary>
		private void buttonSaveFeature2_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(ClickSaveIntersection2);
		}

		#endregion

    #region Component Designer generated code
        
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntersectionFormWithMatrix));
			resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
			this.ContainerName = "IntersectionFormWithMatrix";
		}

    #endregion

        #region Member fields

	    /// <summary>
	    /// Blocks for element 1 with points 1 and 2, and for element 2 with points 3 and 4. They
	    /// are created in InitializeMatrix and read by the calculation, drawing and CreateReport.
	    /// </summary>
	    MatrixForm.ElementBlock _eb1, _eb2;
        /// <summary>
        /// True for intersection points, false for tangentials. It selects the calculation, the
        /// mode label, the radius cell state and the feature class that saving accepts.
        /// </summary>
        private bool _calculatePoints;
        /// <summary>
        /// NaN means no radius. A 0 read from the matrix is stored as NaN and passed to the
        /// tangential calculation as 0.
        /// </summary>
        private double _intersectionRadius;
        /// <summary>
        /// Results of the last calculation, each a Point3D or a LineString; InitializeMatrixMembers
        /// sets it to an empty array.
        /// </summary>
        private object[] _intersections;
	    /// <summary>
	    /// Index of the first displayed result. It is made even when pairs are shown and reset to 0
	    /// when the shown window would pass the end.
	    /// </summary>
	    private int _currentIntersection;
        /// <summary>
        /// Number of results drawn and listed starting at _currentIntersection: 0, 1 or 2.
        /// </summary>
        private int _shownIntersections;

	    private Autodesk.Map.IM.Forms.MenuItem menuViewHighlightElement1 =	new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuViewHighlightElement2 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuViewHighlightIntersection1 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuViewHighlightIntersection2 = new Autodesk.Map.IM.Forms.MenuItem();

		private Autodesk.Map.IM.Forms.MenuItem menuElements = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuElementsElement1 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuElementsPoint1 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuElementsPoint2 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuElementsElement2 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuElementsPoint3 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuElementsPoint4 = new Autodesk.Map.IM.Forms.MenuItem();

		// context menu
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElements = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElementsElement1 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElementsPoint1 =	new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElementsPoint2 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElementsElement2 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElementsPoint3 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuElementsPoint4 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuCalculateSwitch = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem ctxMenuCalculateIntersection = new Autodesk.Map.IM.Forms.MenuItem();

		private Autodesk.Map.IM.Forms.MenuItem menuCalculateSwitch = new Autodesk.Map.IM.Forms.MenuItem();

        /// <summary>
        /// Toolbar buttons are created with the form; MatrixForm_Load registers them and the
        /// constructor wires their clicks.
        /// </summary>
        protected ToolBarButton tbbNew = new ToolBarButton();
        protected ToolBarButton tbbSave = new ToolBarButton();
        protected ToolBarButton tbbCalculate = new ToolBarButton();
        protected ToolBarButton tbbElement1 = new ToolBarButton();
        protected ToolBarButton tbbElement2 = new ToolBarButton();
        protected ToolBarButton tbbPoint1 = new ToolBarButton();
        protected ToolBarButton tbbPoint2 = new ToolBarButton();
        protected ToolBarButton tbbPoint3 = new ToolBarButton();
        protected ToolBarButton tbbPoint4 = new ToolBarButton();
        protected ToolBarButton tbbSwitch = new ToolBarButton();

		//Additional Menu
		private Autodesk.Map.IM.Forms.MenuItem menuFileSaveIntersection1 = new Autodesk.Map.IM.Forms.MenuItem();
		private Autodesk.Map.IM.Forms.MenuItem menuFileSaveIntersection2 = new Autodesk.Map.IM.Forms.MenuItem();

		#endregion
    }
}
