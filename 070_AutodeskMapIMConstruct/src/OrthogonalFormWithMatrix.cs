/*
 * Runs an interactive orthogonal construction. The user picks a base element on the map, and a
 * point is built at a distance along that element and at a perpendicular offset from it, with
 * optional deltas, a measured-distance scale factor and a starting abscissa at point 1. Each value
 * lives both in a private field and in a matrix cell. UpdateMembersFromMatrix reads the cells into
 * the fields, CalculateAndDraw computes the projected and constructed points and redraws map
 * features grouped under the HT_KEY_ integers, and UpdateMatrixFromMembers writes the results
 * back. ClickSave inserts the drawn point into a chosen point feature class, can add a dimension,
 * and writes one report per inserted feature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// This form is to calculate orthogonal points
    /// </summary>
    public class OrthogonalFormWithMatrix : MatrixForm
    {
        // Build the matrix of the form with the following struture
        //
        // Row         | Column         | Explanation | Read  | Element:1  2 | Geometry:1 2 |
        //             |                |             | Only  | Point:1      | Line:1   2   |
        // ------------+----------------+-------------+-------+--------------+--------------+-------
        // 1           | Element        | Button      |       | X            |              | HT_KEY
        //             |                |             |       |              |              |
        // 2           | Point1         | Button      |       |              | X            | HT_KEY
        // 3           | Point2         | Button      |       |              | X            | HT_KEY
        // 4           | Constructed    | Button      |       |              |              | HT_KEY
        //             |                |             |       |              |              |
        // 5           |                | Label       | X     |              |              | ReadOnlyRow
        // 10          |                | Titles      | X     |              |              |
        // 11          | Abscissa       | Data        |       | X            | X            | Abscissa
        // 12          | Ordinate       | Data        |       | X            | X            | Ordinate
        // 13          |                | Data        |       |              | X            | Lowest
        //             |                |             |       |              |              |
        // Column      | X-Coordinate   | Data        |       |              |              | HT_KEY
        // 10          | Y-Coordinate   | Data        |       | X            | X            | HT_KEY
        //             | Z-Coordinate   | Data        |       |              |              | HT_KEY
        //             | Offset         | Data        |       |              | X            | HT_KEY
        //             | Radius         | Data        |       |              | X            | HT_KEY
        //             | Tangent        | Data        |       |              | X            | HT_KEY

        #region Constants
        private const int HT_KEY_ELEMENT = 1;
        private const int HT_KEY_POINT_1 = 2;
        private const int HT_KEY_POINT_2 = 3;
        private const int HT_KEY_CONSTRUCTED = 4;

        /// <summary>
        /// These are row keys: 1 to 4 for the element block rows and the constructed row, 5 to 13
        /// for the label, title and calculation rows. HT_KEY_ELEMENT, HT_KEY_CONSTRUCTED,
        /// HT_KEY_ABSCISSA and HT_KEY_ORDINATE also serve as MapOperations feature-group keys, so
        /// each names both a matrix row and a set of drawn map features.
        /// </summary>
        private const int HT_KEY_READONLY_ROW = 5;
        private const int HT_KEY_COLNAMES_TOO = 10;
        private const int HT_KEY_ABSCISSA = 11;
        private const int HT_KEY_ORDINATE = 12;
        private const int HT_KEY_LOWEST = 13;

        /// <summary>
        /// These are column keys, numbered from 100. Every cell access passes a row key first and
        /// one of these second. In the calculation rows the columns are reused. The X column holds
        /// the value, the Y column the delta, and the Radius column the measured distance, the
        /// factor or the abscissa at P1, depending on the row. The Tangent column holds the
        /// calculated length, and the Offset column holds the row captions.
        /// </summary>
        private const int HT_KEY_NAME_OF_ROWS = 100;
        private const int HT_KEY_X_COORDINATE = 101;
        private const int HT_KEY_Y_COORDINATE = 102;
        private const int HT_KEY_Z_COORDINATE = 103;
        private const int HT_KEY_OFFSET = 104;
        private const int HT_KEY_RADIUS = 105;
        private const int HT_KEY_TANGENT = 106;

        /// <summary>
        /// This feature-group key is used only with MapOperations and never as a matrix row. It
        /// groups the drawn shifted element, is passed next to HT_KEY_ELEMENT to
        /// DrawElementsConditionally, and is cleared together with it in CalculateAndDraw.
        /// </summary>
        private const int HT_KEY_SHIFTED_ELEMENT = 1431655764;
        #endregion
        #region Members
        ///<summary>
        /// ElementBlock named eb related to a matrix
        ///</summary>
        private MatrixForm.ElementBlock _eb;
        ///<summary>
        /// Projected 3rd dimensional point's value
        ///</summary>
        private Math.Point3D _projected;
        ///<summary>
        /// Constructed 3rd dimensional point's value
        ///</summary>
        private Math.Point3D _constructed;

        ///<summary>
        /// _abscissa of construction
        ///</summary>
        private double _abscissa;
        ///<summary>
        /// _abscissaDelta value of construction
        ///</summary>
        private double _abscissaDelta;

        ///<summary>
        /// _ordinate of construction
        ///</summary>
        private double _ordinate;
        ///<summary>
        /// _ordinateDelta value of construction
        ///</summary>
        private double _ordinateDelta;
        
        ///<summary>
        /// Measured distance's field
        ///</summary>
        private double _measuredDistance;
        ///<summary>
        /// Last measuremed distance's field
        ///</summary>
        private double _lastMeasuredDistance;
        ///<summary>
        /// _abscissa At Point1's field'
        ///</summary>
        private double _abscissaAtP1;
        ///<summary>
        /// Last _abscissa at Point1's field
        ///</summary>
        private double _lastAbscissaAtP1;
        ///<summary>
        /// _factor variable
        ///</summary>
        private double _factor;
        /// <summary>
        /// Holds the name of the dimension feature class, read from the settings in the
        /// constructor. When it is null or empty, the save-dimension check box is switched off and
        /// disabled. ClickSave only creates a dimension when this name is non-null and the
        /// connection returns a class for it.
        /// </summary>
        readonly private string _DimensionFeatureClassName;
        #endregion
        #region Additional Controls
        /// <summary>
        /// These menu items get their captions when InitializeMatrix and MatrixForm_InitMenu add
        /// them, and their Click handlers in the constructor. The same element and point instances
        /// appear both in the matrix context menu and in the Elements menu, so a single handler
        /// serves both places.
        /// </summary>
        private MenuItem menuViewHighlightElement = new MenuItem();
        private MenuItem menuViewHighlightConstructedPoint = new MenuItem();
        private MenuItem menuElements = new MenuItem();
        private MenuItem menuElementsElement = new MenuItem();
        private MenuItem menuElementsPoint1 = new MenuItem();
        private MenuItem menuElementsPoint2 = new MenuItem();
        private MenuItem menuElementsNewPoint = new MenuItem();
        /// <summary>
        /// These toolbar buttons are registered with the toolbar definition in MatrixForm_Load.
        /// Their Click events are connected in the constructor, and each handler starts its work
        /// through Application.Interaction.
        /// </summary>
        protected ToolBarButton tbbCalculate = new ToolBarButton();
        protected ToolBarButton tbbElement = new ToolBarButton();
        protected ToolBarButton tbbNew = new ToolBarButton();
        protected ToolBarButton tbbPoint1 = new ToolBarButton();
        protected ToolBarButton tbbPoint2 = new ToolBarButton();
        protected ToolBarButton tbbSave = new ToolBarButton();
        protected ToolBarButton tbbNewPoint = new ToolBarButton();
        protected ToolBarButton tbbSwitch = new ToolBarButton();
        #endregion
        #region Constructor
        /// <summary>
        /// This function constructs an OrthogonalFormWithMatrix object. This object is used for calculating orthogonal points.
        /// </summary>
        /// <param name="doc">'the doc</param>
        public OrthogonalFormWithMatrix(Document doc) : base(doc)
        {
            // Initialize the controls
            InitializeComponent();

            // Initialize the matrix
            InitializeMatrix();

            // Set size and anchor for matrix
            SetSizeForMatrix();

            // Initialize the form
            InitializeForm();

            // Set help url
            HelpUrl = Resources.help_OrthagonalFormWithMatrix;
            // Show the dimension check box
            checkBoxSaveDimension.Visible = true;

            // Connect the events
            tbbCalculate.Click += new EventHandler(tbbCalculate_Click);
            // Each toolbar handler below wraps the real work in an InteractionEventHandler, so map
            // picking and drawing run inside an application interaction rather than directly in
            // the click event.
            tbbNew.Click += new EventHandler(tbbNew_Click);
            tbbSave.Click += new EventHandler(tbbSave_Click);
            tbbElement.Click += new EventHandler(tbbElement_Click);
            tbbPoint1.Click += new EventHandler(tbbPoint1_Click);
            tbbPoint2.Click += new EventHandler(tbbPoint2_Click);
            tbbNewPoint.Click += new EventHandler(tbbNewPoint_Click);
            tbbSwitch.Click += new EventHandler(tbbSwitch_Click);
            tbbInfo.Click += new EventHandler(tbbInfo_Click);

            menuViewHighlightElement.Click += new MenuItemClickEventHandler(menuViewHighlightElement_Click);
            menuViewHighlightConstructedPoint.Click += new MenuItemClickEventHandler(menuViewHighlightConstructedPoint_Click);

            menuElementsElement.Click += new MenuItemClickEventHandler(menuElementsElement_Click);
            menuElementsPoint1.Click += new MenuItemClickEventHandler(menuElementsPoint1_Click);
            menuElementsPoint2.Click += new MenuItemClickEventHandler(menuElementsPoint2_Click);
            menuElementsNewPoint.Click += new MenuItemClickEventHandler(menuElementsNewPoint_Click);

            menuCalculateIntersection.Click += new MenuItemClickEventHandler(menuCalculateIntersection_Click);

            buttonCalculate.Click += new EventHandler(buttonCalculate_Click);
            buttonNew.Click += new EventHandler(buttonNew_Click);
            // The visible save button is wired to buttonSaveFeatureBis_Click, which starts
            // ClickSave. The Bis button itself is hidden a few lines below.
            buttonSaveFeature.Click += new EventHandler(buttonSaveFeatureBis_Click);

            // Set title, default feature class and set default for check box
            Text = Resources.TitleOrthogonalCalculation;
            buttonNew.Text = Resources.ButtonNew;
            buttonCalculate.Text = Resources.ButtonCalculate;
            buttonSaveFeature.Text = Resources.ButtonSaveFeature;
            buttonSaveFeatureBis.Visible = false;
            // The dimension class name and the last check-box state are read for all users from
            // the COGO dimension settings. ClickClose writes the check-box state back under the
            // same key, so the choice persists between sessions.
            Database db = new Database(Application.Documents.Active.Connection, Application.UserId);
            _DimensionFeatureClassName = db.ReadString(THEMA_COGO_DIMENSION_SETTING, KEY_ORTHOGONAL_CALCULATION, Dependency.AllUsers);
            checkBoxSaveDimension.Checked = db.ReadBoolean(THEMA_COGO_DIMENSION_SETTING, KEY_ORTHOGONAL_CALCULATION_CHECK, Dependency.AllUsers, false);
            if (string.IsNullOrEmpty(_DimensionFeatureClassName))
            {
                // With no dimension class configured, the box is forced off and disabled. A stored
                // true state therefore cannot turn dimensioning on.
                checkBoxSaveDimension.Checked=false; // Disable check box 
                checkBoxSaveDimension.Enabled=false;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// This function is the starting point of the tool. It shows the form after the initialization has succeeded.
        /// </summary>
        public new void Show()
        {
            // If the COGO data model cannot be ensured, the method returns without showing the
            // form and without disposing MapOperations.
            if (!MapOperations.EnsureCoGoDataModel(true))
            {
                return;
            }
            // Start with a new construction element and only show form when a construction element was selected
            if (ClickNew())
            {
                // The form is shown only after ClickNew has picked a base element. On a cancel, a
                // failed interactive test or a disposal during the pick, MapOperations is disposed
                // instead and the form never appears.
                base.Show();
            }
            else
            {
                MapOperations.Dispose();
            }
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// This function calculates the construction introduced in the matrix and draws all the involved elements and points in the map window.
        /// This member is automatically called after a construction element has been selected.
        /// </summary>
        public override void CalculateAndDraw()
        {
            // The auto-regenerate flag, the calculation tolerance and the safe mode are saved
            // before the try block. This lets the finally block restore the old tolerance and safe
            // mode, and turn regeneration back on, even when drawing throws.
            bool autoRegenerate = false;
            double oldTolerance = Calculations.Tolerance;
            bool oldSafe = Calculations.SafeModus;
            try
            {
                // Disable automatic regeneration and set max. delta
                autoRegenerate = MapOperations.MapLogic.AutoRegenerate;
                MapOperations.MapLogic.AutoRegenerate = false;
                // The tight tolerance and the disabled safe mode apply only while this method
                // runs. Point comparisons that decide what gets drawn use the point feature class
                // tolerance read just below, or the global setting when no tolerance is passed.
                Calculations.Tolerance = 1e-10;
                Calculations.SafeModus = false;

                // Get the tolerance of the current featureclass
                double tolerance = MapOperations.PointFeatureClass.Tolerance;

                // Verify the information in the selected construction element
                // and the values in the matrix. This will provide information
                // on why not all points/lines are available.

                string informationText = null;

                // Check if the construction element is defined
                if (_eb.Element is Element.Undefined)
                {
                    // informationText keeps only the first problem found, because each later check
                    // runs only while it is still null. An undefined element is therefore reported
                    // instead of the undefined shifted element it implies.
                    informationText = Resources.ElementNotDefined;
                }

                // Get the ShiftedElement
                Element shiftedElement = _eb.ShiftedElement();

                // Check if the ShiftedElement is defined
                // (This implicits that the element should be defined as well)
                if (informationText == null && shiftedElement is Element.Undefined)
                {
                    informationText = Resources.ShiftedElementNotDefined;
                }

                // Calculate projected point

                double abscissaProjected = (_abscissa - _abscissaAtP1) / _factor;

                // _abscissa is counted in measured units from the starting abscissa at P1.
                // Subtracting _abscissaAtP1 and dividing by _factor turns it into a distance along
                // the shifted element. Example: with _abscissa 45.8, _abscissaAtP1 5 and _factor
                // 1.02, the distance is 40.8 / 1.02 = 40, so the projected point lies 40 units
                // along the element from its P1.
                _projected = shiftedElement.GetPointOnElement(abscissaProjected).Point3D;
                if (!_projected.IsDefined())
                {
                    // When the element yields no point for that distance, the projected point
                    // falls back to the shifted element's first point. This keeps a base for the
                    // delta and ordinate picks that measure from _projected.
                    _projected = shiftedElement.P1;
                }

                // Calculate constructed point
                _constructed = shiftedElement.GetPoint(abscissaProjected, _ordinate).Point3D;

                // Check if points are defined
                if (informationText == null && !_constructed.IsDefined())
                {
                    // The constructed point comes from the same along-element distance, with
                    // _ordinate as the perpendicular offset. When it is undefined, the message is
                    // only set and drawing continues, so the element and any other points still
                    // appear.
                    informationText = Resources.ConstructedPointUndefined;
                }

                // Clear all features if measured distance has or abscissa at P1
                if (_lastAbscissaAtP1 != _abscissaAtP1 ||
                    (_measuredDistance != _lastMeasuredDistance && (!double.IsNaN(_measuredDistance) || !double.IsNaN(_lastMeasuredDistance))))
                {
                    // The end labels of the drawn element and shifted element depend on
                    // _abscissaAtP1 and on the measured distance, so both groups are removed
                    // whenever either value changed since the last draw. The NaN test makes a
                    // measured distance that stays NaN count as unchanged, which is needed because
                    // NaN != NaN is always true.
                    MapOperations.RemoveFeatures(HT_KEY_ELEMENT);
                    MapOperations.RemoveFeatures(HT_KEY_SHIFTED_ELEMENT);
                }

                // Draw the element and points
                bool p1IsStart  = _eb.P1.Equals(shiftedElement.P1);
                // An end gets its running abscissa as a label only when the element's point
                // coincides with the matching end of the shifted element. Otherwise it keeps the
                // generic "Point 1" or "Point 2" label, and the shifted element carries the
                // abscissa labels.
                bool p2IsEnd    = _eb.P2.Equals(shiftedElement.P2);
                string lablP1   = RoundToPrecision(_abscissaAtP1, LengthUnitPrecision()).ToString();
                double length   = double.IsNaN(_measuredDistance)
                                    ? shiftedElement.Length
                                    : _measuredDistance;
                // P2 is labelled with the length plus the starting abscissa, and the length is the
                // measured distance whenever one was entered. Example: _abscissaAtP1 5 and
                // measured distance 102 give the end labels "5" and "107". Without a measured
                // distance, the shifted element's own length is used instead.
                string lablP2   = RoundToPrecision(length + _abscissaAtP1, LengthUnitPrecision()).ToString();

                // DrawElementsConditionally receives the original and the shifted element with
                // their labels, the three shift values and both group keys. It draws the shifted
                // element beside the original under its own key.
                MapOperations.DrawElementsConditionally(_eb.Element, String.Format(Resources.LabelElement, ""), true,
                                p1IsStart ? lablP1 : String.Format(Resources.LabelPoint, "1"), p2IsEnd ? lablP2 : String.Format(Resources.LabelPoint, "2"),
                                shiftedElement, String.Format(Resources.LabelShiftedElement, ""), lablP1, lablP2,
                                _eb.ShiftP1, _eb.ShiftP2, _eb.ShiftElement, HT_KEY_ELEMENT, HT_KEY_SHIFTED_ELEMENT);

                // Draw the projected point
                IList featureList = MapOperations.GetFeatures(HT_KEY_ABSCISSA);
                // featureList captures what was drawn under HT_KEY_ABSCISSA before this pass.
                // After the new points are drawn, that list goes to RemoveFeaturesList, so
                // features from the previous pass disappear while the new ones stay. The same
                // pattern repeats for the ordinate and constructed groups. The abscissa zero point
                // lies at -_abscissaAtP1 / _factor along the element, for example at -5 for
                // _abscissaAtP1 5 and factor 1. It is labelled "0".
                if (!double.IsNaN(_abscissaAtP1) && _abscissaAtP1!=0)
                {
                    Math.Point3D p = shiftedElement.GetPointOnElement(-_abscissaAtP1 / _factor).Point3D;
                    // The zero point is skipped when it falls on either end of the shifted
                    // element, since those ends already carry their own abscissa labels.
                    if (p.IsDefined() && !Calculations.Tolerance2DEquals(p, shiftedElement.P1) && !Calculations.Tolerance2DEquals(p, shiftedElement.P2))
                    {
                        MapOperations.DrawPoint(p, "0", HT_KEY_ABSCISSA);
                    }
                }
                // The projected point gets its abscissa label only when it is away from P1, which
                // already shows the starting abscissa. It is also skipped when it coincides with
                // the constructed point, because the constructed point then carries the abscissa
                // label instead.
                if (_projected.IsDefined() && !Calculations.Tolerance2DEquals(shiftedElement.P1, _projected, tolerance))
                {
                    if (!_constructed.IsDefined() || !Calculations.Tolerance2DEquals(_projected, _constructed, tolerance))
                    {
                        MapOperations.DrawPoint(_projected, RoundToPrecision(_abscissa, LengthUnitPrecision()).ToString(), HT_KEY_ABSCISSA);
                    }
                }
                MapOperations.RemoveFeaturesList(HT_KEY_ABSCISSA, featureList);


                // Draw the line
                featureList = MapOperations.GetFeatures(HT_KEY_ORDINATE);
                // This line is the perpendicular offset from the foot point to the constructed
                // point. It is drawn only when the two points differ beyond the feature class
                // tolerance, that is, when the ordinate is not zero.
                if (_constructed.IsDefined() && !Calculations.ToleranceEquals(_projected, _constructed, tolerance))
                {
                    MapOperations.DrawLine(_projected, _constructed, "", HT_KEY_ORDINATE);
                }
                MapOperations.RemoveFeaturesList(HT_KEY_ORDINATE, featureList);

                // Draw the constructed point

                featureList = MapOperations.GetFeatures(HT_KEY_CONSTRUCTED);
                if (_constructed.IsDefined())
                {
                    // The constructed point is normally labelled with the ordinate. When it lies
                    // on the element, where it coincides with the projected point, it takes the
                    // abscissa label that the projected point did not get.
                    string lbl = RoundToPrecision(_ordinate, LengthUnitPrecision()).ToString();
                    if (Calculations.Tolerance2DEquals(_constructed, _projected))
                    {
                        lbl = RoundToPrecision(_abscissa, LengthUnitPrecision()).ToString();
                    }
                    MapOperations.DrawPoint(_constructed, lbl, HT_KEY_CONSTRUCTED);
                }
                MapOperations.RemoveFeaturesList(HT_KEY_CONSTRUCTED, featureList);


                // Set information string
                SetInformationText((informationText == null) ? "" : informationText);

                // The last values are recorded only after the whole drawing succeeded. They are
                // the reference for the change test near the top of the next call.
                _lastAbscissaAtP1 = _abscissaAtP1;
                _lastMeasuredDistance = _measuredDistance;
            }
            finally
            {
                // Restore setting for Calculation safe state and Tolerance
                Calculations.SafeModus = oldSafe;
                Calculations.Tolerance = oldTolerance;
                // Enable automatic regeneration and call regenerate
                if (autoRegenerate)
                {
                    // Regeneration is switched back on only if it was on before the call.
                    // RegenenerateFromModificationLog then applies the map changes made while it
                    // was off.
                    MapOperations.MapLogic.AutoRegenerate = true;
                    MapOperations.MapLogic.RegenenerateFromModificationLog();
                }
            }
            // Bring the MapWindow to front if needed
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                // Outside the Web product, and only when the map interface implements SetFocus,
                // the map window gets the focus. The form is then brought in front of it so both
                // stay visible.
                if (Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus))
                {
                    Application.MapInterface.SetFocus();
                    this.BringToFront();
                }
            }
        }
        /// <summary>
        /// This function forces the eb to update the members from the matrix and performs local code to complete the update of the field values.
        /// </summary>
        public override void UpdateMembersFromMatrix()
        {
            // Get the tolerance of the current featureclass
            double tolerance = MapOperations.PointFeatureClass.Tolerance;

            // Set in which mode ElementBlock will work
            Element element = _eb.ShiftedElement();
            // The shifted element's length is taken before and after _eb reads its rows from the
            // matrix. Any edit to the element, its points or its shifts that alters the length
            // counts as a length change in the factor rule below.
            double oldLength = element.Length;
            _eb.UpdateMembersFromMatrix();
            element = _eb.ShiftedElement();
            double length = element.Length;

            // Update factor and measured distance using the factor if the measured distance was changed
            double oldMeasuredDistance = _measuredDistance;
            // As laid out in InitializeMatrix, the measured distance sits in the Abscissa row's
            // Radius cell and the factor in the Ordinate row's Radius cell.
            double distance = GetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_RADIUS);
            double oldFactor = _factor;
            double factor = GetFieldDouble(HT_KEY_ORDINATE, HT_KEY_RADIUS);

            // In each changed flag, a value that is NaN both before and after counts as unchanged,
            // because it needs at least one side to be a number. A change from NaN to a number, or
            // from a number to NaN, counts as changed.
            bool bLengthChanged = (double.IsNaN(oldLength) == false || double.IsNaN(length) == false) && oldLength != length;
            bool bDistanceChanged = (double.IsNaN(oldMeasuredDistance) == false || double.IsNaN(distance) == false) && oldMeasuredDistance != distance;
            bool bFactorChanged = (double.IsNaN(oldFactor) == false || double.IsNaN(factor) == false) && oldFactor != factor;
            // If the measured distance was not edited, but the factor or the element length was,
            // the distance is rescaled from the factor. Example: length 100 and a factor edited to
            // 1.02 give a measured distance of 102. If the element is then shifted so its length
            // becomes 110, the measured distance becomes 112.2.
            if ((bDistanceChanged == false) && (bFactorChanged || bLengthChanged))
            {
                _measuredDistance = length * factor;
                _factor = factor;
            }
            else
            {
                _measuredDistance = distance;
                // Otherwise the factor follows the measured distance. Example: a distance of 102
                // on a length of 100 gives a factor of 1.02. With no measured distance, NaN /
                // length is NaN, which the next check turns into 1, so that positions are taken
                // unscaled.
                _factor = distance / length;
            }
            if (double.IsNaN(_factor))
            {
                _factor = 1;
            }

            // Update _abscissa at starting point
            _abscissaAtP1 = GetFieldDouble(HT_KEY_LOWEST, HT_KEY_RADIUS);
            // An empty starting-abscissa cell reads as NaN and is treated as 0. In that case P1 is
            // abscissa zero.
            if (double.IsNaN(_abscissaAtP1))
            {
                _abscissaAtP1 = 0;
            }

            // Calculate _abscissa and _ordinate
            Point3D constructed = new Point3D(GetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_X_COORDINATE),
                                              GetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE),
                                              0);
            // This decides which input the user edited. If the typed constructed coordinates
            // differ from the last computed point, they win, and the abscissa and ordinate are
            // derived from them. Example: a typed point 40 along the element with factor 1.02 and
            // _abscissaAtP1 5 gives _abscissa 40 * 1.02 + 5 = 45.8.
            if (constructed.IsDefined() || _constructed.IsDefined())
            {
                if (!Calculations.Tolerance2DEquals(constructed, _constructed, tolerance))
                {
                    _abscissa = element.Abscissa(constructed) * _factor + _abscissaAtP1;  // Abscissa is changed
                    _ordinate = element.Ordinate(constructed);
                }
                else
                {
                    // If the coordinates still match the last computed point, the change can only
                    // be in the value cells, so the abscissa and ordinate are read from them
                    // directly.
                    _abscissa = GetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_X_COORDINATE);    // Ordinate is changed
                    _ordinate =GetFieldDouble(HT_KEY_ORDINATE, HT_KEY_X_COORDINATE);
                }
            }
            else
            {
                // If neither the typed nor the last point is defined, nothing can be derived, and
                // both values come straight from their cells.
                _abscissa = GetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_X_COORDINATE);    // Both
                _ordinate = GetFieldDouble(HT_KEY_ORDINATE, HT_KEY_X_COORDINATE);
            }
            // Get delta fields
            _abscissaDelta = GetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_Y_COORDINATE);
            _ordinateDelta = GetFieldDouble(HT_KEY_ORDINATE, HT_KEY_Y_COORDINATE);
            // Complete values
            if (double.IsNaN(_abscissa) && !double.IsNaN(_abscissaDelta))
            {
                // Entering only an abscissa delta makes the abscissa 0, so ClickCalculate then
                // yields the delta itself. Once an abscissa exists, a missing ordinate becomes 0,
                // which places the point on the element.
                _abscissa = 0.0;
            }
            if (!double.IsNaN(_abscissa) && double.IsNaN(_ordinate))
            {
                _ordinate = 0.0;
            }
        }

        /// <summary>
        /// This function forces the ElementBlock (and its ShiftedElement) to update the matrix 
        /// from its members. After this, it performs local code to complete the update 
        /// fo the matrix by adding some calculated information.
        /// </summary>
        public override void UpdateMatrixFromMembers()
        {
            // Get the tolerance of the current featureclass
            double tolerance = MapOperations.PointFeatureClass.Tolerance;

            // Update the element block
            _eb.UpdateMatrixFromMembers();

            // Write to fields
            SetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_X_COORDINATE, _constructed.X);
            // These cells show the point computed by the last CalculateAndDraw.
            // UpdateMembersFromMatrix compares them with _constructed to tell whether the user
            // typed new coordinates.
            SetFieldDouble(HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE, _constructed.Y);

            // In the Abscissa and Ordinate rows, the X column carries the value and the Y column
            // the delta, matching the Value and Delta titles set in InitializeMatrix.
            SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_X_COORDINATE, _abscissa);
            SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_Y_COORDINATE, _abscissaDelta);
            SetFieldDouble(HT_KEY_ORDINATE, HT_KEY_X_COORDINATE, _ordinate);
            SetFieldDouble(HT_KEY_ORDINATE, HT_KEY_Y_COORDINATE, _ordinateDelta);

            // Get the ShiftedElement
            Element shiftedElement = _eb.ShiftedElement();
            double length = shiftedElement.Length;

            // The Radius column shows the measured distance, under the title "Measured". The
            // read-only Tangent cell shows the shifted element's computed length, under the title
            // "Calculated".
            SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_RADIUS, _measuredDistance);
            SetFieldDouble(HT_KEY_ABSCISSA, HT_KEY_TANGENT, length);

            // Set factor if a measured distance is given
            double factor=double.NaN;
            // The factor cell stays empty, by writing NaN, unless a measured distance exists.
            // _factor itself keeps its value, which is 1 after ClickNew.
            if (!double.IsNaN(_measuredDistance))
            {
                factor = _factor;
            }
            SetFieldDouble(HT_KEY_ORDINATE, HT_KEY_RADIUS, factor);
            // The starting abscissa goes into the editable Radius cell of the lowest row. That is
            // where UpdateMembersFromMatrix reads it back.
            SetFieldDouble(HT_KEY_LOWEST, HT_KEY_RADIUS, _abscissaAtP1);

            // Refresh
            Refresh();
        }
        #endregion
        #region Private Methods


        // GUI related methods (button clicks)

        ///<summary>
        /// this method handles the highlight elect interaction
        ///</summary>
        private void ClickHighlightElement(object sender, InteractionEventArgs e)
        {
            // Any earlier highlight is cleared first, so only the features under HT_KEY_ELEMENT
            // end up highlighted and zoomed to.
            MapOperations.UnHighlightFeatures();
            MapOperations.HighlightFeaturesAndZoom(OrthogonalFormWithMatrix.HT_KEY_ELEMENT);
            this.BringToFront();
        }

        ///<summary>
        /// This method handles the click on highlight constructed point interaction
        ///</summary>
        private void ClickHighlightConstructedPoint(object sender, InteractionEventArgs e)
        {
            // This clears earlier highlights, then highlights and zooms to the constructed point's
            // features before returning the form to the front.
            MapOperations.UnHighlightFeatures();
            MapOperations.HighlightFeaturesAndZoom(OrthogonalFormWithMatrix.HT_KEY_CONSTRUCTED);
            this.BringToFront();
        }

        ///<summary>
        /// This method handles the click on abscissa interaction.
        ///</summary>
        private void ClickAbscissa(object sender, InteractionEventArgs e)
        {
            // When TestForSelectOperationInteractive returns false, the handler does nothing. The
            // same guard opens every pick handler below.
            if(!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element
            Element shiftedElement = _eb.ShiftedElement(); // Determine the abscissa's properties
            // The distance picked from the shifted element's P1 becomes _abscissa as it is. It is
            // neither offset by _abscissaAtP1 nor scaled by _factor here; CalculateAndDraw applies
            // both when it positions the point.
            _abscissa = MapOperations.SelectDistance(Resources.SelectDistance, shiftedElement.P1);
            // If MapOperations was disposed while the pick was pending, the handler stops before
            // drawing or touching the matrix.
            if (MapOperations.IsDisposed)
            {
                return;
            }
            CalculateAndDraw();
            // This runs after CalculateAndDraw so the matrix receives the new constructed
            // coordinates. Written earlier, the cells would still hold the old point, and the next
            // UpdateMembersFromMatrix would see coordinates that differ from _constructed and
            // would overwrite the picked abscissa with one derived from the stale point.
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// this method handles the click on abscissa Delta interaction.
        ///</summary>
        private void ClickAbscissaDelta(object sender, InteractionEventArgs e)
        {
            if(!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element
            // The abscissa delta is measured as a distance from the current projected point, the
            // foot of the perpendicular.
            _abscissaDelta = MapOperations.SelectDistance(Resources.SelectDistance, _projected);
            if (MapOperations.IsDisposed)
            {
                return;
            }
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// This method handles the click on _abscissaAtPoint1 interaction.
        ///</summary>
        private void ClickAbscissaAtPoint1(object sender, InteractionEventArgs e)
        {
            if(!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element
            bool informationSelected;
            Point3D p3 = MapOperations.SelectPoint(Resources.SelectStartPoint, out informationSelected).Point3D;
            if (MapOperations.IsDisposed)
            {
                return;
            }
            // When the pick returned information instead of a point, _abscissaAtP1 is left
            // unchanged, but the construction is still redrawn and written back.
            if (!informationSelected)
            {
                if (p3.IsDefined())
                {
                    // Calculate the value of _abscissa at P1 from the abscissa of the selected point.
                    Element shiftedElement = _eb.ShiftedElement();
                    // The starting abscissa is the negated, scaled abscissa of the picked point,
                    // which makes that point abscissa zero. Example: a point picked 30 units along
                    // the element with factor 1 gives _abscissaAtP1 -30, so P1 is labelled -30 and
                    // the picked spot 0.
                    _abscissaAtP1 = -(shiftedElement.Abscissa(p3) * _factor);

                    // Re-centre on a circle
                    Element.Circle circle = shiftedElement as Element.Circle;
                    if (circle != null)
                    {
                        // On a circle, the starting abscissa is wrapped into the range from minus
                        // half to plus half the circumference. Example: radius 10 gives a
                        // circumference of about 62.83, so -40 lies below -31.42 and becomes 62.83
                        // - 40 = 22.83.
                        double circumerence = System.Math.Abs(circle.Radius) * System.Math.PI * 2;
                        if (_abscissaAtP1 < -circumerence / 2)
                        {
                            _abscissaAtP1 = circumerence + _abscissaAtP1;
                        }
                        else if (_abscissaAtP1 > circumerence / 2)
                        {
                            _abscissaAtP1 -= circumerence;
                        }
                    }
                }
                else
                {
                    // With no defined point, the starting abscissa resets to 0. The NaN check
                    // below does the same for an abscissa that could not be computed.
                    _abscissaAtP1 = 0;
                }
                if (double.IsNaN(_abscissaAtP1))
                {
                    _abscissaAtP1 = 0;
                }
            }
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// This method handles the click on _abscissaAtPoint1Distance interaction.
        ///</summary>
        private void ClickAbscissaAtPoint1Distance(object sender, InteractionEventArgs e)
        {
            if(!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element
            Element shiftedElement = _eb.ShiftedElement(); // Determine the abscissa's properties
            // The distance picked from the shifted element's P1 becomes the starting abscissa
            // directly, without the negation applied in ClickAbscissaAtPoint1.
            _abscissaAtP1 = MapOperations.SelectDistance(Resources.SelectDistance, shiftedElement.P1);
            if (MapOperations.IsDisposed)
            {
                return;
            }
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }


        ///<summary>
        /// This method handles the click on ordinate interaction.
        ///</summary>
        private void ClickOrdinate(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element
            // The ordinate is picked as a distance from the projected point, which is the foot of
            // the perpendicular on the shifted element.
            _ordinate = MapOperations.SelectDistance(Resources.SelectDistance, _projected);
            if (MapOperations.IsDisposed)
            {
                return;
            }
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// this method handles the click on the _ordinateDelta interaction.
        ///</summary>
        private void ClickOrdinateDelta(object sender, InteractionEventArgs e)
        {
            if(!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element

            // The ordinate delta is measured from the constructed point. When that point is not
            // yet defined, it is measured from the element block's P1 instead.
            Point3D pBase = _constructed;
            if (double.IsNaN(pBase.X) || double.IsNaN(pBase.Y))
            {
                pBase = _eb.P1;
            }

            _ordinateDelta = MapOperations.SelectDistance(Resources.SelectDistance, pBase);
            if (MapOperations.IsDisposed)
            {
                return;
            }
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// This method handles the click on measured distance interaction.
        ///</summary>
        private void ClickMeasuredDistance(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element

            // First select the distance whereby you can cruise along the element
            Element shiftedElement = _eb.ShiftedElement();
            _measuredDistance=MapOperations.SelectDistance(Resources.SelectDistance, shiftedElement.P1);
            if (MapOperations.IsDisposed)
            {
                return;
            }
            // The factor is the picked distance over the shifted element's current length.
            // Example: 102 picked on a 100-long element gives 1.02. UpdateMatrixFromMembers then
            // shows both the distance and the factor.
            _factor = _measuredDistance / _eb.ShiftedElement().Length;

            // Determine abscissa, ordinate
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// This method handles the click on NewPoint interaction.
        ///</summary>
        private void ClickNewPoint(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            UpdateMembersFromMatrix(); // To determine shifted element

            // First select the point
            Element shiftedElement = _eb.ShiftedElement();
            bool informationSelected;
            Point3D pt = MapOperations.SelectPoint(Resources.SelectPoint, out informationSelected).Point3D;
            if (MapOperations.IsDisposed)
            {
                return;
            }
            if (!informationSelected)
            {
                // The picked point becomes the constructed point, and its abscissa and ordinate
                // are derived with the current factor and starting abscissa. For example, a point
                // 20 along the element with factor 1 and _abscissaAtP1 5 gives _abscissa 25. The
                // matrix coordinates then match it after CalculateAndDraw.
                _constructed = pt;
                _abscissa = shiftedElement.Abscissa(_constructed) * _factor + _abscissaAtP1;
                _ordinate = shiftedElement.Ordinate(_constructed);
            }
            // Determine the abscissa, ordinate
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        /// This method handles the click on new interaction.
        ///</summary>
        protected override bool ClickNew()
        {
            // Test if a select form is open
            if(!MapOperations.TestForSelectOperationInteractive())
            {
                // A false result here also stops Show from displaying the form.
                return false;
            }

            // Preset the members
            _eb.Element = new Element.Undefined();
            // All construction members go back to their empty state: no shifts, factor 1, starting
            // abscissa 0, and NaN for the values and points. The matrix is cleared from them, and
            // every feature this form drew is removed before the new base element is chosen.
            _eb.ShiftElement = 0;
            _eb.ShiftP1 = 0;
            _eb.ShiftP2 = 0;

            _abscissa = double.NaN;
            _abscissaAtP1 = 0;
            _abscissaDelta = double.NaN;
            _constructed = new Math.Point3D(double.NaN, double.NaN, 0);
            _factor = 1;
            _measuredDistance = double.NaN;
            _projected = new Point3D(double.NaN, double.NaN, 0);
            _ordinate = double.NaN;
            _ordinateDelta = double.NaN;

            // Update matrix from members
            UpdateMatrixFromMembers();

            // Empty information string
            SetInformationText(null);

            // Remove calculated features
            MapOperations.RemoveAllFeatures();

            Feature feature;
            bool cancel;
            // The base element is picked from a map feature. On a cancel, or when MapOperations
            // was disposed during the pick, the method returns false with the members still reset.
            _eb.Element = MapOperations.SelectFeature(Resources.SelectBaseElement, out feature, out cancel);
            if (cancel || MapOperations.IsDisposed)
            {
                return false;
            }

            // The picked feature's class and id are stored in the element block. CreateReport
            // later passes them for both end points.
            _eb.SetFidAndFclass(feature);
            // Construct data
            CalculateAndDraw();
            UpdateMatrixFromMembers();
           
            // The feature-class combo box is filled with point classes, which are the kind of
            // features ClickSave inserts.
            PopulateComboBox(FeatureClassType.Point);

            // Bring the order of windows back
            this.BringToFront();

            return true;
        }

        ///<summary>
        /// This function handles the click on calculate interaction.
        ///</summary>
        private void ClickCalculate(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive())
            {
                return;
            }
            // Read the current values
            UpdateMembersFromMatrix();

            // A click at calculate will reset the delta factors
            if (!double.IsNaN(_abscissaDelta))
            {
                // The deltas are added to the values but are not cleared, because
                // UpdateMatrixFromMembers writes them back. Each further click therefore steps
                // again. Example: abscissa 10 with delta 2.5 gives 12.5, then 15 on the next
                // click.
                _abscissa += _abscissaDelta;
            }
            
            if (!double.IsNaN(_ordinateDelta))
            {
                _ordinate += _ordinateDelta;
            }

            // Do and draw the construction
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        ///<summary>
        ///This method handles the click on the  UpdateGraphic interaction.
        ///</summary>
        protected override void ClickUpdateGraphic()
        {
            // Read the current values from the matrix
            UpdateMembersFromMatrix();

            // Construct the graphics
            CalculateAndDraw();
            // Unlike ClickCalculate, this rereads the matrix and redraws without applying the
            // deltas.
            UpdateMatrixFromMembers();
        }

        //
        // (over)ridded methods
        //

        ///<summary>
        /// This function handles the click on save interaction.
        ///</summary>
        protected override void ClickSave()
        {
            try
            {
                // Disable the form
                Enabled = false;

                // The insert function comes from the form's selection of a target point class.
                // When there is none, the method returns at once, and the finally block still
                // re-enables the form.
                Func<Graphic.Geometry, Data.Feature> insertFunction = GetSelectedInsertFunction();

                // Test if an insert function is found
                if (insertFunction == null)
                {
                     //noting to save / cannot find save layer
                    return;
                }

                // Copy array (remark: deep copy impossible, a closer look should be taken to the LoadObject function)

                ArrayList copiedCalculations = new ArrayList();
                // The constructed features are copied into a separate list before any insert runs.
                // Only features of the point feature class are inserted, and inserts that return
                // null are neither collected nor reported.
                copiedCalculations.AddRange(MapOperations.GetFeatures(HT_KEY_CONSTRUCTED));

                // Select all points
                Data.FeatureClass pointFeatureClass = MapOperations.PointFeatureClass;
                List<Data.Feature> createds = new List<Data.Feature>();

                foreach (Data.Feature feature in copiedCalculations)
                {
                    if (feature.FeatureClass.ID == pointFeatureClass.ID)
                    {
                        Data.Feature f = insertFunction(feature.Geometry);
                        if (f != null)
                        {
                            createds.Add(f);
                        }
                    }
                }
               
                // A dimension is created only when the check box is ticked, the class name is set
                // and found, and a constructed point exists. The element block's P1 and P2 give
                // the base line, and the constructed point gives the offset.
                if (checkBoxSaveDimension.Checked && _DimensionFeatureClassName != null)
                {
                    Data.FeatureClass dimensionFeatureClass = base.Document.Connection.FeatureClasses[_DimensionFeatureClassName];
                    if (dimensionFeatureClass != null)
                    {
                        if (_eb != null && _constructed.IsDefined())
                        {
                            // The dimensioning handler is requested under the key "OC" and cast to
                            // OrthogonalDimensioning. Its start, end and offset points are set
                            // before CreateFeatures draws through MapOperations.
                            OrthogonalDimensioning od = (OrthogonalDimensioning)Dimensioning.GetHandler("OC", base.Document, dimensionFeatureClass);
                            od.StartPoint = _eb.P1;
                            od.EndPoint = _eb.P2;
                            od.SetOffsetPoint(_constructed);
                            od.CreateFeatures(MapOperations);
                        }
                    }
                }

                // Report
                CreateReport(createds);

                // Open Generic Mask
                OpenGenericMask(createds);
            }
            catch (System.Exception exc)
            {
                // When HandleException reports the exception as not handled, it is rethrown with
                // its original stack. Otherwise it is swallowed, and the finally block re-enables
                // the form in either case.
                if (!exc.HandleException(Document, Resources.Construct))
                {
                    throw;
                }
            }
            finally
            {
                Enabled = true;
            }
        }

        ///<summary>
        /// This function creates a report. This method is called after a save of the construction features
        ///</summary>
        private void CreateReport(IList features)
        {
            // Loop all features
            foreach (Data.Feature feature in features)
            {
                // Get the title
                string title = Resources.TitleOrthogonalCalculation;

                // Get the text for the constructed and basepoint
                Math.Point3D Point3d = new Point3D(double.NaN, double.NaN, 0);

                // A feature whose geometry is not a point is reported with NaN coordinates.
                Graphic.Point p = feature.Geometry as Graphic.Point;
                if (p != null)
                {
                    Point3d = new Point3D(p.X, p.Y, 0);
                }
                // Get the shifted element and its length
                Element shiftedElement = _eb.ShiftedElement();
                // One report row is inserted for each created feature, all sharing the same
                // construction values. NaN abscissa, ordinate and deltas are reported as 0, while
                // the measured distance and the factor are passed as they are. The element's class
                // and id are given for both P1 and P2.
                double shiftedLength = shiftedElement.Length;

                // Create the report
                long reportFid = Report.InsertTBReportOrthogonal(Document, title, 0,
                                                                OmegaGui,
                                                                feature.FeatureClass.Caption, feature.FID, Point3d,
                                                                _eb.FcName, _eb.Fid,
                                                                _eb.P1,
                                                                _eb.FcName, _eb.Fid,
                                                                _eb.P2,
                                                                _eb.ShiftP1, _eb.ShiftP2,
                                                                _eb.Radius, _eb.ShiftElement,
                                                                _abscissaAtP1, double.IsNaN(_abscissa) ? 0 : _abscissa,
                                                                double.IsNaN(_abscissaDelta) ? 0 : _abscissaDelta, double.IsNaN(_ordinate) ? 0 : _ordinate,
                                                                double.IsNaN(_ordinateDelta) ? 0 : _ordinateDelta, shiftedLength,
                                                                _measuredDistance, _factor,
                                                                Clockwise ? "Clockwise" : "Counter-clockwise", GuiUnit.ToString(), Precision);
            }
        }

        ///<summary>
        /// This function handles the click on switch interaction.
        ///</summary>
        private void ClickSwitch(object sender, InteractionEventArgs e)
        {
            // Read the current values
            UpdateMembersFromMatrix();

            //Switch the P1 and P2
            _eb.Element = _eb.Element.Reversed();

            // Do and draw the construction
            CalculateAndDraw();
            // After the element is reversed, the unchanged abscissa and ordinate are measured from
            // the other end. The constructed point is recomputed and written back on that basis.
            UpdateMatrixFromMembers();
        }
        #endregion

        #region Component Designer generated code
        ///<summary>
        /// This method initializes the matrix
        ///</summary>
        private void InitializeMatrix()
        {
            // Clear the cell-lookup
            htRows.Clear();
            // The row and column lookups are cleared, so the keys registered by AddColumn, AddRow
            // and the element block are the only ones present.
            htColumns.Clear();

            // Start with no rows and columns
            //
            matrix.RowCount = 1;
            // The matrix starts with one row and no columns. AddColumn, the ElementBlock
            // constructor and AddRow then grow it in the order shown in the layout table above.
            matrix.ColCount = 0;

            // Add items to the contextmenu
            Menu matrixContextMenu = matrix.ContextMenu;
            // The same element, point and new-point items also go into the Elements menu in
            // MatrixForm_InitMenu. Each has its Click handler connected once, in the constructor.
            matrixContextMenu.MenuItems.Add(menuElementsElement, Resources.MenuElement);
            matrixContextMenu.MenuItems.Add(new MenuItem(), "-");
            matrixContextMenu.MenuItems.Add(menuElementsPoint1, Resources.MenuPointOne);
            matrixContextMenu.MenuItems.Add(menuElementsPoint2, Resources.MenuPointTwo);
            matrixContextMenu.MenuItems.Add(new MenuItem(), "-");
            matrixContextMenu.MenuItems.Add(menuElementsNewPoint, Resources.MenuNewPoint);
            matrixContextMenu.MenuItems.Add(new MenuItem(), "-");
            matrixContextMenu.MenuItems.Add(menuCalculateIntersection, Resources.MenuCalculate);

            matrix.BorderStyle = BorderStyle.Fixed3D;
            // Create Columns
            AddColumn(OrthogonalFormWithMatrix.HT_KEY_NAME_OF_ROWS, "", 120);
            // Six columns are created. HT_KEY_Z_COORDINATE is listed in fields for the element
            // block but gets no column here.
            AddColumn(OrthogonalFormWithMatrix.HT_KEY_X_COORDINATE, Resources.MatrixEasting, 120);
            AddColumn(OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE, Resources.MatrixNorthing, 120);
            AddColumn(OrthogonalFormWithMatrix.HT_KEY_OFFSET, Resources.MatrixOffset, 120);
            AddColumn(OrthogonalFormWithMatrix.HT_KEY_RADIUS, Resources.MatrixRadius, 120);
            AddColumn(OrthogonalFormWithMatrix.HT_KEY_TANGENT, Resources.MatrixAzimuth, 120);

            // Create ElementBlock : Column Element
            int[] fields= {OrthogonalFormWithMatrix.HT_KEY_NAME_OF_ROWS, OrthogonalFormWithMatrix.HT_KEY_X_COORDINATE, OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE, OrthogonalFormWithMatrix.HT_KEY_Z_COORDINATE, OrthogonalFormWithMatrix.HT_KEY_OFFSET, OrthogonalFormWithMatrix.HT_KEY_RADIUS, OrthogonalFormWithMatrix.HT_KEY_TANGENT};
                    
            // The element block takes over the element, P1 and P2 rows, with the given fields and
            // titles. Its UpdateMembersFromMatrix, UpdateMatrixFromMembers and ShiftedElement
            // methods supply the base geometry for every calculation in this form.
            _eb=new MatrixForm.ElementBlock(this,
                                            // Row-numbers
                                             new int[] { OrthogonalFormWithMatrix.HT_KEY_ELEMENT,
                                                         OrthogonalFormWithMatrix.HT_KEY_POINT_1,
                                                         OrthogonalFormWithMatrix.HT_KEY_POINT_2
                                                       },
                                            // Column-numbers of form fields
                                            fields,
                                            // Titles
                                            new string[] { Resources.MatrixElement,
                                                           String.Format(Resources.MatrixPoint, "1"),
                                                           String.Format(Resources.MatrixPoint, "2")
                                                         },
                                            -1);

            // Create ReadOnly row
            AddEmptyRow(true);
            // The constructed row is added read-only, and only its X and Y cells are made editable
            // below.
            AddRow(OrthogonalFormWithMatrix.HT_KEY_CONSTRUCTED,
                                    Resources.MatrixConstructed,
                                    "",
                                    true);

            // Create Column for ReadOnly cells
            AddRow(OrthogonalFormWithMatrix.HT_KEY_READONLY_ROW,
                                    "",
                                    "",
                                    true);

            // Create the titles
            AddRow(OrthogonalFormWithMatrix.HT_KEY_COLNAMES_TOO,
                                    "",
                                    "",
                                    true);

            // Create calculation fields
            AddRow(OrthogonalFormWithMatrix.HT_KEY_ABSCISSA, Resources.MatrixAbscissa, "");
            AddRow(OrthogonalFormWithMatrix.HT_KEY_ORDINATE, Resources.MatrixOrdinate, "");
            // The lowest row is read-only apart from its Radius cell, which holds the starting
            // abscissa at P1.
            AddRow(OrthogonalFormWithMatrix.HT_KEY_LOWEST, "", "", true);

            // Colore the cells of ConstructedPoint in a white and editable way
            MatrixCell cell;

            // Making the constructed X and Y cells editable lets the user type a point.
            // UpdateMembersFromMatrix then derives the abscissa and ordinate from it.
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_CONSTRUCTED, OrthogonalFormWithMatrix.HT_KEY_X_COORDINATE);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_EDITABLE_CELL;
            cell.Readonly = false;

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_CONSTRUCTED, OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_EDITABLE_CELL;
            cell.Readonly = false;

            // Color the ReadOnly row
            foreach (int field in fields)
            {
                // The null check skips any field that has no cell in this row, and the title cell
                // below is coloured only for fields that have one.
                cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_READONLY_ROW, field);
                if (cell != null)
                {
                    cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_READ_ONLY_ROW;

                    // Set the Titles in the ReadOnly row
                    cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_COLNAMES_TOO, field);
                    cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_TITLE_ROW;
                    cell.ForeColor = OrthogonalFormWithMatrix.FORECOLOR_OF_TITLE_ROW;
                }
            }

            // Set names for titles row
            SetField(OrthogonalFormWithMatrix.HT_KEY_COLNAMES_TOO, OrthogonalFormWithMatrix.HT_KEY_X_COORDINATE, Resources.MatrixValue);
            // These titles explain how the columns are reused in the calculation rows: value,
            // delta, measured and calculated.
            SetField(OrthogonalFormWithMatrix.HT_KEY_COLNAMES_TOO, OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE, Resources.MatrixDelta);
            SetField(OrthogonalFormWithMatrix.HT_KEY_COLNAMES_TOO, OrthogonalFormWithMatrix.HT_KEY_RADIUS, Resources.MatrixMeasured);
            SetField(OrthogonalFormWithMatrix.HT_KEY_COLNAMES_TOO, OrthogonalFormWithMatrix.HT_KEY_TANGENT, Resources.MatrixCalculated);

            // Set default values
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ABSCISSA, OrthogonalFormWithMatrix.HT_KEY_OFFSET);
            // In the calculation rows, the Offset cells act as read-only captions, such as
            // Distance and Factor. The Tangent cells are display-only results.
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_TITLE_ROW;
            cell.ForeColor = OrthogonalFormWithMatrix.FORECOLOR_OF_TITLE_ROW;
            cell.Text = Resources.MatrixDistance;
            cell.Readonly = true;

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ABSCISSA, OrthogonalFormWithMatrix.HT_KEY_TANGENT);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_READ_ONLY_CELL;
            cell.Readonly = true;

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ORDINATE, OrthogonalFormWithMatrix.HT_KEY_OFFSET);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_TITLE_ROW;
            cell.ForeColor = OrthogonalFormWithMatrix.FORECOLOR_OF_TITLE_ROW;
            cell.Text = Resources.MatrixFactor;
            cell.Readonly = true;

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ORDINATE, OrthogonalFormWithMatrix.HT_KEY_TANGENT);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_READ_ONLY_CELL;
            cell.Readonly = true;


            // The caption cell of the lowest row also gets a button further down, which computes
            // the starting abscissa from a picked point.
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_LOWEST, OrthogonalFormWithMatrix.HT_KEY_OFFSET);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_TITLE_ROW;
            cell.ForeColor = OrthogonalFormWithMatrix.FORECOLOR_OF_TITLE_ROW;
            cell.Readonly = false;
            cell.Text = Resources.MatrixAbscissaPOne;
            cell.Readonly = true;

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_LOWEST, OrthogonalFormWithMatrix.HT_KEY_RADIUS);
            cell.BackColor = OrthogonalFormWithMatrix.BACKCOLOR_OF_EDITABLE_CELL;
            cell.Readonly = false;


            // Set Button and FormCellEventArgs
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ELEMENT, OrthogonalFormWithMatrix.HT_KEY_NAME_OF_ROWS);
            // The Element caption cell gets a highlight button. On the desktop it shows an image,
            // and in the Web product an icon path. The same choice repeats for every button cell
            // below.
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_HighlightElementClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = Highlight;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebHighlightImgName;
            }

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_CONSTRUCTED,
                                    OrthogonalFormWithMatrix.HT_KEY_NAME_OF_ROWS);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_HighlightConstructedClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = Highlight;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebHighlightImgName;
            }

            // The button on the constructed Y cell starts ClickNewPoint, so the point can be
            // picked on the map instead of typed.
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_CONSTRUCTED, OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_ConstructedPointClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }
            
            // The value and delta cells of the Abscissa and Ordinate rows each get a pick button,
            // wired to the matching Click handler that measures a distance on the map.
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ABSCISSA, OrthogonalFormWithMatrix.HT_KEY_X_COORDINATE);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_AbscissaClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ABSCISSA, OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_AbscissaDeltaClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ORDINATE, OrthogonalFormWithMatrix.HT_KEY_X_COORDINATE);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_OrdinateClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ORDINATE, OrthogonalFormWithMatrix.HT_KEY_Y_COORDINATE);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_OrdinateDeltaClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }

            // The measured-distance cell's button starts ClickMeasuredDistance, which also
            // recomputes the factor from the picked distance.
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_ABSCISSA, OrthogonalFormWithMatrix.HT_KEY_RADIUS);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_MeasuredDistanceClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }


            // The caption button starts ClickAbscissaAtPoint1, which derives the value from a
            // picked point. The Radius cell's button below instead picks a plain distance from P1.
            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_LOWEST, OrthogonalFormWithMatrix.HT_KEY_OFFSET);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_AbscissaAtPoint1Click);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = ConstructCalculate;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebConstructCalculate;
            }

            cell = GetCell(OrthogonalFormWithMatrix.HT_KEY_LOWEST, OrthogonalFormWithMatrix.HT_KEY_RADIUS);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_AbscissaAtPoint1DistanceClick);
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }
        }

        ///<summary>
        /// This Method is responsible for initiallizing the menus and adds the corresponding button for it
        ///</summary>
        protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
        {
            // The base menus are built first, and this form's items are then appended to its View
            // and Elements menus.
            base.MatrixForm_InitMenu(sender, e);

            // Add new menu items
            
            menuView.MenuItems.Add(this.menuViewHighlightElement, Resources.MenuHighlightElement);
            menuView.MenuItems.Add(new MenuItem(), "-");
            menuView.MenuItems.Add(this.menuViewHighlightConstructedPoint, Resources.MenuHighlightConstructedPoint);

            menuElements.MenuItems.Add(this.menuElementsElement, Resources.MenuElement);
            menuElements.MenuItems.Add(this.menuElementsPoint1, Resources.MenuPointOne);
            menuElements.MenuItems.Add(this.menuElementsPoint2, Resources.MenuPointTwo);
            menuElements.MenuItems.Add(this.menuElementsNewPoint, Resources.MenuNewPoint);
        }

        protected override void MatrixForm_Load(object sender, EventArgs e)
        {
            // These buttons are added to the toolbar definition before base.MatrixForm_Load runs,
            // with a command name and a caption for each.
            baseToolBarDef.Buttons.Add(tbbNew, "ConstructNew", Resources.MenuNew);
            baseToolBarDef.Buttons.Add(tbbSave, "ConstructSave", Resources.MenuSave);
            baseToolBarDef.Buttons.Add(tbbCalculate, "ConstructCalculate", Resources.MenuCalculate);
            baseToolBarDef.Buttons.Add(tbbElement, "ConstructElement", Resources.MenuElement);
            baseToolBarDef.Buttons.Add(tbbPoint1, "ConstructPoint1", Resources.MenuPointOne);
            baseToolBarDef.Buttons.Add(tbbPoint2, "ConstructPoint2.", Resources.MenuPointTwo);
            baseToolBarDef.Buttons.Add(tbbNewPoint, "ConstructNewPoint", Resources.MenuNewPoint);
            baseToolBarDef.Buttons.Add(tbbSwitch, "ConstructSwitch", Resources.MenuSwitch);
            baseToolBarDef.Buttons.Add(tbbInfo, "ConstructInfo", Resources.MenuInfo);

            base.MatrixForm_Load(sender, e);
        }

        // Filter the keypress on the points, cause they are readonly
        protected override void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }
        #endregion

        #region Event Handlers
        private void tbbNewPoint_Click(object sender, EventArgs e)
        {
            // Starting the pick through Application.Interaction lets ClickNewPoint use map
            // selection.
            Application.Interaction(new InteractionEventHandler(ClickNewPoint));
        }

        private void tbbElement_Click(object sender, EventArgs e)
        {
            // Element and point picks are delegated to the element block's own handlers.
            Application.Interaction(new InteractionEventHandler(_eb.ElementClick));
        }

        private void tbbPoint1_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(_eb.Point1Click));
        }

        private void tbbPoint2_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(_eb.Point2Click));
        }

        private void tbbCalculate_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickCalculate));
        }

        private void tbbNew_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickNew));
        }

        private void tbbSave_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSave));
        }

        private void tbbConstructedPoint_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickNewPoint));
        }

        private void tbbSwitch_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSwitch));
        }

        private void tbbInfo_Click(object sender, EventArgs e)
        {
        }

        private void menuViewHighlightConstructedPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickHighlightConstructedPoint));
        }


        private void menuViewHighlightElement_Click(object sender, MenuItemClickEventArgs e)
        {
            // This highlights directly on the menu click, with the same three steps as
            // ClickHighlightElement.
            MapOperations.UnHighlightFeatures();
            MapOperations.HighlightFeaturesAndZoom(OrthogonalFormWithMatrix.HT_KEY_ELEMENT);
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

        protected override void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
        {
            // The base Calculate menu entry is redirected to ClickCalculate, which applies the
            // deltas.
            Application.Interaction(new InteractionEventHandler(ClickCalculate));
        }

        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickCalculate));
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickNew));
        }

        private void buttonSaveFeatureBis_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSave));
        }

        protected override void ClickClose()
        {
            Database db = new Database(Application.Documents.Active.Connection, Application.UserId);
            // The save-dimension choice is stored for all users before the base close runs. The
            // constructor reads it back the next time the form opens.
            db.Write(THEMA_COGO_DIMENSION_SETTING, KEY_ORTHOGONAL_CALCULATION_CHECK, Dependency.AllUsers, checkBoxSaveDimension.Checked);
            base.ClickClose();
        }

        /// <summary>
        /// The cell button handlers below each start their matching Click method inside an
        /// application interaction.
        /// </summary>
        private void cell_AbscissaClick(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickAbscissa));
        }

        private void cell_OrdinateClick(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickOrdinate));
        }

        private void cell_AbscissaDeltaClick(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickAbscissaDelta));
        }

        private void cell_OrdinateDeltaClick(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickOrdinateDelta));
        }

        private void cell_MeasuredDistanceClick(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickMeasuredDistance));
        }

        private void cell_AbscissaAtPoint1DistanceClick(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickAbscissaAtPoint1Distance));
        }

        private void cell_AbscissaAtPoint1Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickAbscissaAtPoint1));
        }

        private void cell_ConstructedPointClick(object sender, EventArgs e)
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

        #endregion

        /// <summary>
        /// Applies the stored resources to the feature-class combo box and sets the container name.
        /// The constructor calls this first, before the matrix is built.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrthogonalFormWithMatrix));
            resources.ApplyResources(comboBoxFeatureClass, "comboBoxFeatureClass");
            ContainerName = "OrthogonalFormWithMatrix";
        }
    }
}
