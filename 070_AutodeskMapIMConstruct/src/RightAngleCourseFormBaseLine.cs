/*
 * Builds a right-angle course from a baseline. Points 1 and 2 are picked or typed to form the
 * baseline, and each later matrix row holds a measured leg length. The legs alternate between the
 * direction across the baseline and the direction along it, and a row may also hold a known point
 * that closes the legs before it. RightAngleCourseFormBaseLine owns the matrix, the two baseline
 * points and a list of nested SectionBlock objects, one per input row. Every edit runs in the same
 * order: UpdateMembersFromMatrix reads cells into fields, CalculateAndDraw derives corrected
 * points, the polyline and the map graphics, and UpdateMatrixFromMembers writes the results back.
 * The polyline is drawn under the key of row 3, which highlighting and saving look up; saving
 * inserts it into the chosen line feature class and writes one report entry per saved feature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Utilities;
using MapCalculations = Autodesk.Map.IM.Math.Calculations;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
#pragma warning disable 618 // Obsolete

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// Matrix form whose fixed rows 1 and 2 hold the baseline points and whose read-only row 3
    /// shares its key with the drawn polyline. Each later row belongs to a SectionBlock, and block
    /// i sits in matrix row i + 5, which the menu handlers and focus calls rely on.
    /// </summary>
    public class RightAngleCourseFormBaseLine : MatrixForm
    {
        /// <summary>
        /// Binds one matrix row to one leg of the course. It keeps the typed or picked point and
        /// distance, the point and error that CalculateAndDraw computes, and the handlers of its
        /// row buttons. Blocks are created only through the outer AddRow and removed through
        /// Remove, which shift values between existing blocks instead of reordering them.
        /// </summary>
        private class SectionBlock
        {
            private RightAngleCourseFormBaseLine _outer;

            /// <summary>
            /// Position in _sectionBlocks, set once on append; it stays valid because insertion
            /// appends a new object and removal drops only the last object, moving values instead.
            /// </summary>
            private int _index;
            /// <summary>
            /// Row key in the outer htRows table; AddRow hands out increasing keys starting at
            /// 1001.
            /// </summary>
            private int _htKeyRow;
            /// <summary>
            /// Six column keys in the order name, X, Y, distance, calculated distance, difference;
            /// indices 0 to 5 are used directly below.
            /// </summary>
            private int[] _htKeyCols;

            /// <summary>
            /// Point entered for this leg; when defined, it closes the chain of legs before it and
            /// is used unchanged as the calculated point.
            /// </summary>
            private Point3D _point;
            /// <summary>
            /// Measured leg length; NaN when no value has been entered.
            /// </summary>
            private double _distance;
            
            /// <summary>
            /// Set by CalculateAndDraw; it has NaN coordinates when the baseline is incomplete or
            /// no defined point follows this block.
            /// </summary>
            private Point3D _calculatedPoint;
            /// <summary>
            /// Distance between the corrected point and the position reached from the raw distances
            /// alone, i.e. the correction applied at this leg.
            /// </summary>
            private double _errorOverAll;

            /// <summary>
            /// Clears the values, then adds and decorates the matrix row, then appends itself, so
            /// _index equals the list count before the append.
            /// </summary>
            public SectionBlock(RightAngleCourseFormBaseLine outer, int htKeyRow, int[] htKeyCols, double distance)
            {
                _outer = outer;
                _htKeyRow = htKeyRow;
                _htKeyCols = htKeyCols;

                Clear();
                AddToMatrix();

                _index = _outer._sectionBlocks.Count;
                _outer._sectionBlocks.Add(this);
            }

            /// <summary>
            /// Adds the row and sets up its cells. Cell 0 becomes the remove button, the Y cell a
            /// point-pick button and the distance cell a distance-measure button, each with an
            /// image on desktop and an icon path on web. The two result cells become read-only.
            /// InternalRemove undoes exactly these buttons and handlers.
            /// </summary>
            private void AddToMatrix()
            {
                _outer.AddRow(_htKeyRow,"");

                // Column 0 holds the row label and doubles as the remove button, so it must not be
                // editable.
                MatrixCell cell = _outer.GetCell(_htKeyRow, _htKeyCols[0]);
                cell.Readonly = true;
                cell.Button = true;
                cell.ButtonClick += new EventHandler(cell_RemoveClick);
                if(Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    cell.Desktop.Button.Image = _outer.ConstructRemove;
                    cell.Desktop.Button.Text = string.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebConstructRemoveImgName;
                }

                // Column 2 is the Y cell; its button starts the map pick that fills both X and Y.
                cell = _outer.GetCell(_htKeyRow, _htKeyCols[2]);
                cell.Button = true;
                cell.ButtonClick += new EventHandler(cell_GetPointClick);
                if(Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    cell.Desktop.Button.Image = _outer.GetGeometry;
                    cell.Desktop.Button.Text = string.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebGetGeometryImgName;
                }

                // Column 3 is the distance cell; its button measures a distance on the map.
                cell = _outer.GetCell(_htKeyRow, _htKeyCols[3]);
                cell.Button = true;
                cell.ButtonClick += new EventHandler(cell_GetDistanceClick);
                if(Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    cell.Desktop.Button.Image = _outer.GetGeometry;
                    cell.Desktop.Button.Text = string.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebGetGeometryImgName;
                }

                // Columns 4 and 5 only ever show results written by UpdateMatrixFromMembers.
                cell = _outer.GetCell(_htKeyRow, _htKeyCols[4]);
                cell.Readonly = true;
                cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;

                cell = _outer.GetCell(_htKeyRow, _htKeyCols[5]);
                cell.Readonly = true;
                cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
            }

            /// <summary>
            /// Reads X, Y and distance from this block's cells; the calculated values stay
            /// untouched and are refreshed only by CalculateAndDraw.
            /// </summary>
            public void UpdateMembersFromMatrix()
            {
                // Z is always 0, since the whole construction is planar.
                _point = new Point3D(_outer.GetFieldDouble(_htKeyRow, _htKeyCols[1]), _outer.GetFieldDouble(_htKeyRow, _htKeyCols[2]), 0.0);
                _distance = _outer.GetFieldDouble(_htKeyRow, _htKeyCols[3]);
            }

            public void UpdateMatrixFromMembers()
            {
                if (_point.IsDefined())
                {
                    // Defined points are numbered after the two baseline points. The counter
                    // starts at 3 and adds one for every earlier block with a defined point. For
                    // example, with blocks 0 and 2 defined and block 1 empty, block 2 is labelled
                    // point 4. Rows without a point get an empty label.
                    int counter = 3;
                    for (int i = 0; i < _index; i++)
                    {
                        if (((SectionBlock) _outer._sectionBlocks[i])._point.IsDefined())
                        {
                            counter++;
                        }
                    }
                    _outer.SetField(_htKeyRow, _htKeyCols[0], String.Format(Properties.Resources.MatrixPoint, counter));
                }
                else
                {
                    _outer.SetField(_htKeyRow, _htKeyCols[0], "");
                }
                _outer.SetFieldDouble(_htKeyRow, _htKeyCols[1], _point.X);
                _outer.SetFieldDouble(_htKeyRow, _htKeyCols[2], _point.Y);
                _outer.SetFieldDouble(_htKeyRow, _htKeyCols[3], _distance);

                // Calculated distances shorter than twice the line class SDO tolerance are shown
                // as NaN instead of a near-zero value.
                double epsilon2 = _outer.MapOperations.LineFeatureClass.SDOTolerance * 2;

                double deltaDist = CalculatedDistance;
                if (double.IsNaN(deltaDist) || System.Math.Abs(deltaDist) < epsilon2)
                {
                    _outer.SetFieldDouble(_htKeyRow, _htKeyCols[4], double.NaN);
                }
                else
                {
                    _outer.SetFieldDouble(_htKeyRow, _htKeyCols[4], deltaDist);
                }
                // The difference column shows ErrorOverAll, but only when a non-zero distance was
                // measured for this leg.
                if (double.IsNaN(_distance) || _distance == 0)
                {
                    _outer.SetFieldDouble(_htKeyRow, _htKeyCols[5], double.NaN);
                }
                else
                {
                    _outer.SetFieldDouble(_htKeyRow, _htKeyCols[5],  ErrorOverAll);
                }
            }

            /// <summary>
            /// Draws this block's point under a label numbered like its matrix name and returns
            /// that key so CalculateAndDraw can track it. It returns null and draws nothing when
            /// the point is undefined or coincides with a baseline point, since those already have
            /// their own graphics.
            /// </summary>
            public string Draw()
            {
                if (_point.IsDefined() &&
                    !MapCalculations.Tolerance2DEquals(_point, _outer._p1) &&
                    !MapCalculations.Tolerance2DEquals(_point, _outer._p2))
                {
                    int counter = 3;
                    for (int i = 0; i < _index; i++)
                    {
                        if (((SectionBlock) _outer._sectionBlocks[i])._point.IsDefined())
                        {
                            counter++;
                        }
                    }
                    Element pointElement = new Element.Point(_point);
                    string drawingkey = String.Format(Properties.Resources.LabelPoint, counter);
                    _outer.MapOperations.DrawElementConditionally(pointElement, drawingkey, false, drawingkey, drawingkey, drawingkey);
                    return drawingkey;
                }
                return null;
            }

            /// <summary>
            /// Resets all four values to NaN, the form's marker for undefined points and missing
            /// distances.
            /// </summary>
            public void Clear()
            {
                _point = new Point3D(double.NaN, double.NaN, 0.0);
                _calculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
                _distance = double.NaN;
                _errorOverAll = double.NaN;
            }

            /// <summary>
            /// Takes over every stored and calculated value of another block but keeps its own row
            /// key, index and handlers. AddRow and InternalRemove use this to shift row contents by
            /// one place.
            /// </summary>
            public void CopyFrom(SectionBlock block)
            {
                _point = block._point;
                _calculatedPoint = block._calculatedPoint;
                _distance = block._distance;
                _errorOverAll = block._errorOverAll;
            }

            /// <summary>
            /// Reads the cells first so edits in other rows survive the shift, then removes this
            /// block's data, recalculates and rewrites all rows.
            /// </summary>
            public void Remove()
            {
                _outer.UpdateMembersFromMatrix();

                InternalRemove();

                _outer.CalculateAndDraw();
                _outer.UpdateMatrixFromMembers();
                // When the last block goes, a fresh empty row is added so at least one input row
                // always remains.
                if (_outer._sectionBlocks.Count == 0)
                {
                    _outer.AddRow(0);
                }
               
                // Resizes the form to the new row count.
                _outer.matrix_Resize(null, null);
                 
            }

            /// <summary>
            /// Shifts every later block's values one place up, overwriting this block, then
            /// detaches the last block object. That object's cells lose their read-only state,
            /// buttons and handlers, and the object leaves _sectionBlocks and htRows while the
            /// matrix drops one row. Example: removing index 1 from A, B, C leaves A, C in the
            /// first two block objects and drops the third object.
            /// </summary>
            private void InternalRemove()
            {
                for (int i = _index; i < _outer._sectionBlocks.Count - 1; i++)
                {
                    SectionBlock block = ((SectionBlock)_outer._sectionBlocks[i]);
                    block.CopyFrom((SectionBlock)_outer._sectionBlocks[i + 1]);
                }
                // After the shift, the last object holds a duplicate of its predecessor's values,
                // so it is the one discarded.
                SectionBlock lastBlock = ((SectionBlock)_outer._sectionBlocks[_outer._sectionBlocks.Count - 1]);

                for (int i = 0; i < lastBlock._htKeyCols.Length; i++)
                {
                    MatrixCell cell = _outer.GetCell(lastBlock._htKeyRow, lastBlock._htKeyCols[i]);
                    cell.Readonly = false;
                    cell.Button = false;

                    switch (i)
                    {
                        case 0:
                            // A newly built delegate removes the attached one because delegates
                            // with the same target and method compare equal.
                            cell.ButtonClick -= new EventHandler(lastBlock.cell_RemoveClick);
                            break;
                        case 2:
                            cell.ButtonClick -= new EventHandler(lastBlock.cell_GetPointClick);
                            break;
                        case 3:
                            cell.ButtonClick -= new EventHandler(lastBlock.cell_GetDistanceClick);
                            break;
                    }

                    if (Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                    {
                        // On desktop, the freed row's text box key handlers are detached as well.
                        cell.Desktop.TextBox.KeyDown -= new System.Windows.Forms.KeyEventHandler(_outer.TextBox_KeyDown);
                        cell.Desktop.TextBox.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(_outer.TextBox_KeyPress);
                    }
                }

                // The list, htRows and RowCount shrink together so that row keys, block indices
                // and matrix rows stay aligned.
                _outer._sectionBlocks.RemoveAt(_outer._sectionBlocks.Count - 1);
                _outer.htRows.Remove(lastBlock._htKeyRow);
                _outer.matrix.RowCount = _outer.matrix.RowCount - 1;
            }

            public Point3D Point
            {
                get { return _point; }
            }

            public double Distance
            {
                get { return _distance; }
            }

            public Point3D CalculatedPoint
            {
                get { return _calculatedPoint; }
                set { _calculatedPoint = value; }
            }

            /// <summary>
            /// Recomputes the leg length from calculated points. pA is the previous calculated
            /// point and pC the one before it, with point 2 and point 1 standing in at the start,
            /// so block 0 is measured from point 2 against the baseline direction. The direction pC
            /// to pA is turned a quarter clockwise, and the leg's length turns negative when the
            /// leg points more than 90 degrees away from that turned direction.
            /// </summary>
            public double CalculatedDistance
            {
                get
                {
                    Point3D pA =  _index == 0 ? _outer._p2 : ((SectionBlock)_outer._sectionBlocks[_index -1]).CalculatedPoint;
                    Point3D pC = _index == 0 ? _outer._p1 : _index == 1 ? _outer._p2 : ((SectionBlock)_outer._sectionBlocks[_index - 2]).CalculatedPoint;
                    Vector2D ba = new Vector2D(new Point2D(pC.X, pC.Y), new Point2D(pA.X, pA.Y));
                    // The turned previous direction is the reference that decides the sign of this
                    // leg.
                    ba.TurnByQuarterClockwise(); 
                    Vector2D ac = new Vector2D(new Point2D(pA.X, pA.Y), new Point2D(_calculatedPoint.X, _calculatedPoint.Y));
                    double distance = ac.Length;
                    // The absolute angle is used, so a leg on either side within 90 degrees of the
                    // reference counts as positive.
                    double angle = System.Math.Abs(ac.AngleTo(ba));
                    if ( angle > System.Math.PI / 2)
                    {
                        distance = -distance;
                    }
                    return distance;
                }
            }

            public double ErrorOverAll
            {
                get { return _errorOverAll; }
                set { _errorOverAll = value; }
            }

            /// <summary>
            /// Row button handlers defer their work through Application.Interaction, which runs the
            /// matching method below.
            /// </summary>
            private void cell_GetPointClick(object sender, EventArgs e)
            {
                _outer.Application.Interaction(new InteractionEventHandler(GetPointClick));
            }

            /// <summary>
            /// Lets the user pick this leg's point on the map; it is also started from the row
            /// menu's point item. Escape keeps the old point but still recalculates.
            /// </summary>
            public void GetPointClick(object sender, InteractionEventArgs e)
            {
                if (!_outer.MapOperations.TestForSelectOperationInteractive()) { return; } // Exit if necessary

                // Cells are read before the pick so that values typed but not yet applied are not
                // overwritten by the write-back after recalculation.
                _outer.UpdateMembersFromMatrix();

                bool esc;
                Point3D point = _outer.MapOperations.SelectPoint(Properties.Resources.SelectPoint, out esc).Point3D;

                if (_outer.MapOperations.IsDisposed) { return; } // Exit if we have disposed

                if (!esc)
                {
                    // A pick within the point class tolerance of point 1 takes point 1's exact
                    // coordinates, so a course returning to its start closes exactly on it.
                    _point = point;
                    if (MapCalculations.Tolerance2DEquals(_point, _outer._p1, _outer.MapOperations.PointFeatureClass.Tolerance))
                    {
                        _point = new Point3D(_outer._p1);
                    }
                }

                _outer.CalculateAndDraw();
                _outer.UpdateMatrixFromMembers();

                // Returns focus to the form after the map interaction.
                _outer.Activate();
            }

            private void cell_RemovePointClick(object sender, EventArgs e)
            {
                _outer.Application.Interaction(new InteractionEventHandler(RemovePointClick));
            }

            private void RemovePointClick(object sender, InteractionEventArgs e)
            {
                if (!_outer.MapOperations.TestForSelectOperationInteractive()) { return; } // Exit if necessary

                _outer.UpdateMembersFromMatrix();

                _point = new Point3D(double.NaN, double.NaN, 0.0);

                _outer.CalculateAndDraw();
                _outer.UpdateMatrixFromMembers();
            }

            private void cell_RemoveClick(object sender, EventArgs e)
            {
                _outer.Application.Interaction(new InteractionEventHandler(RemoveClick));
            }

            /// <summary>
            /// Removes this block's row on button click; the selected cell is captured first
            /// because Remove changes the row count.
            /// </summary>
            private void RemoveClick(object sender, InteractionEventArgs e)
            {
                // Row and column are taken before Remove so focus can be put back near the same
                // cell afterwards.
                int r = _outer.matrix.SelectedCell.Row;
                int c = _outer.matrix.SelectedCell.Col;
                Remove();

                if (r == _index + 4 && Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    if (r > _outer.matrix.RowCount)
                    {
                        r--;
                    }
                    _outer.matrix.Cell(r, c).Desktop.TextBox.Focus();
                }
            }

            private void cell_GetDistanceClick(object sender, EventArgs e)
            {
                _outer.Application.Interaction(new InteractionEventHandler(DistanceClick));
            }

            /// <summary>
            /// Measures this leg's distance on the map. The measurement starts from the calculated
            /// point of the nearest earlier block that has one, or from point 2 if none does.
            /// Example: for block 3 with block 2 undefined and block 1 calculated, the measurement
            /// starts at block 1's calculated point.
            /// </summary>
            private void DistanceClick(object sender, InteractionEventArgs e)
            {
                if (!_outer.MapOperations.TestForSelectOperationInteractive()) { return; } // Exit if necessary

                _outer.UpdateMembersFromMatrix();

                Point3D currentPoint = _outer._p2;
                // Finds this block's position, then walks backward from it; the outer break stops
                // the search once the block is found.
                for (int i = 0; i < _outer._sectionBlocks.Count; i++)
                {
                    if (this == _outer._sectionBlocks[i])
                    {
                        while (--i >= 0)
                        {
                            Point3D candidate = ((SectionBlock)_outer._sectionBlocks[i]).CalculatedPoint;
                            if (candidate != null && candidate.IsDefined())
                            {
                                currentPoint = candidate;
                                break;
                            }
                        }
                        break;
                    }
                }

                _distance = _outer.MapOperations.SelectDistance(Properties.Resources.SelectDistance, currentPoint);

                if (_outer.MapOperations.IsDisposed) { return; } // Exit if we have disposed

                _outer.CalculateAndDraw();
                _outer.UpdateMatrixFromMembers();
            }
        }

        /// <summary>
        /// Row keys of the fixed rows: baseline point 1, baseline point 2 and the read-only row 3.
        /// Row 3's key also tags the drawn polyline for highlighting and saving.
        /// </summary>
        private const int HT_KEY_POINT_ONE = 1;
        private const int HT_KEY_POINT_TWO = 2;
        private const int HT_KEY_READONLY_ROW = 3;

        /// <summary>
        /// Column keys in matrix column order 1 to 6; SectionBlock receives them as its column
        /// array.
        /// </summary>
        private const int HT_KEY_NAME_OF_ROWS = 100;
        private const int HT_KEY_X_COORDINATE = 101;
        private const int HT_KEY_Y_COORDINATE = 102;
        private const int HT_KEY_DISTANCE = 103;
        private const int HT_KEY_CALCULATED_DISTANCE = 104;
        private const int HT_KEY_DELTA = 105;

        /// <summary>
        /// Baseline start and end; NaN coordinates mean not yet defined, and the baseline direction
        /// runs from _p1 to _p2.
        /// </summary>
        private Point3D _p1;
        private Point3D _p2;
        /// <summary>
        /// Next row key for a new SectionBlock; ClickNew resets it to 1001.
        /// </summary>
        private int _nextHashtableKey;
        /// <summary>
        /// Course polyline from the last CalculateAndDraw, or null while a baseline point is
        /// missing.
        /// </summary>
        private LineString _lineString;
        
        // Keys of drawn objects
        private HashSet _oldDrawingKeys = new HashSet(); // of string

        // Section blocks of constructed (intersection) points
        private IList _sectionBlocks = new ArrayList(); // of SectionBlock
        
        private MenuItem menuViewHighlightElement = new MenuItem();

        // Menu
        private MenuItem menuRows = new MenuItem();
        private MenuItem menuRowsDelete = new MenuItem();
        private MenuItem menuRowsInsert = new MenuItem();
        private MenuItem menuRowsPoint = new MenuItem();

        // Toolbar
        protected ToolBarButton tbbCalculate = new ToolBarButton();
        protected ToolBarButton tbbNew = new ToolBarButton();
        protected ToolBarButton tbbSave = new ToolBarButton();

        // Right click menu
        private MenuItem menuSave = new MenuItem();

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="doc">document of classical App-setting</param>
        public RightAngleCourseFormBaseLine(Document doc)
            : base(doc)
        {
            // InitializeMatrix creates the columns and fixed rows before the temporary sizing row
            // is appended below them.
            InitializeComponent();
            InitializeMatrix();

            //------------------------------------------------------------------------

            // Add new row for starting to add other adding rows behind it, see AddRow(int htKey)
            matrix.RowCount++;

            // A temporary row styled like a block row, with label text and buttons in columns 1, 3
            // and 4, exists only while SetSizeForMatrix runs and is removed again right after.
            for (int c = 1; c <= matrix.ColCount; c++)
            {
                MatrixCell cell2 = matrix.Cell(matrix.RowCount, c);
                switch (c)
                {
                    case 1:
                        cell2.Text = String.Format(Properties.Resources.MatrixPoint, 99);
                        cell2.Readonly = true;
                        break;
                    default:
                        cell2.Readonly = false;
                        break;
                }

                switch (c)
                {
                    case 1:
                    case 3:
                    case 4:
                        cell2.Button = true;
                        break;
                }
            }

            // Sizing happens while the temporary row is present, so the form is measured with a
            // block row in place.
            SetSizeForMatrix();

            // Reduce by 1 
            matrix.RowCount--;

            //------------------------------------------------------------------------

            InitializeForm();

            // fix behavior of moving to the next cell
            if (Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
            {
                // Enter is then handled by TextBox_KeyPress, which moves focus and can append
                // rows.
                matrix.EnterNavigation = false;
            }

            this.HelpUrl = Properties.Resources.help_RightAngleCourseFormBaseLine;

            // Add Toolbar events
            tbbCalculate.Click += new System.EventHandler(tbbCalculate_Click);
            // Most handlers wired here route their work through Application.Interaction. The add
            // button and the row delete and insert menu items run their code directly, and the
            // calculate menu item calls ClickCalculate directly.
            tbbNew.Click += new System.EventHandler(tbbNew_Click);
            tbbSave.Click += new System.EventHandler(tbbSave_Click);
            tbbInfo.Click += new System.EventHandler(tbbInfo_Click);
            menuRowsDelete.Click += new MenuItemClickEventHandler(menuRowsDelete_Click);
            menuRowsInsert.Click += new MenuItemClickEventHandler(menuRowsInsert_Click);
            menuRowsPoint.Click += new MenuItemClickEventHandler(menuRowsPoint_Click);
            menuCalculateIntersection.Click += new MenuItemClickEventHandler(menuCalculateIntersection_Click);
            menuHelpDynamical.Click += new MenuItemClickEventHandler(menuHelpDynamical_Click);
            buttonCalculate.Click += new EventHandler(buttonCalculate_Click);
            buttonNew.Click += new System.EventHandler(buttonNew_Click);
            // buttonSaveFeatureBis serves as the add-row button.
            buttonSaveFeatureBis.Click += new System.EventHandler(buttonAdd_Click);
            buttonSaveFeature.Click += new System.EventHandler(buttonSaveFeature_Click);

            // Initialize controls texts
            Text = Properties.Resources.TitleRightAngleCourse;
            buttonNew.Text = Properties.Resources.ButtonNew;
            buttonCalculate.Text = Properties.Resources.ButtonCalculate;
            buttonSaveFeatureBis.Visible = true;
            buttonSaveFeatureBis.Text = Properties.Resources.ButtonAdd;
            buttonSaveFeature.Visible = true;
            buttonSaveFeature.Text = Properties.Resources.ButtonSaveFeature;
        }

        /// <summary>
        /// Shows the form
        /// </summary>
        public new void Show()
        {
            // Exit if necessary
            if (!MapOperations.EnsureCoGoDataModel(true)) { return; }

            // Perform ClickNew()
            if (ClickNew())
            {
                // Reached only when ClickNew returned true, i.e. both point picks were neither
                // escaped nor interrupted by disposal.
                base.Show();
                if (Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    Application.Desktop.Activate();
                    // Row 5, column 4 is the distance cell of the first block.
                    matrix.Cell(5, 4).Desktop.TextBox.Focus();
                }
            }
            else
            {
                // ClickNew failed or was escaped, so the form is never shown and its map
                // operations are released.
                MapOperations.Dispose();
            }
        }

        /// <summary>
        /// Gets the reserved row count
        /// </summary>
        protected override int ReservedRowCount
        {
            get { return 8; }
        }

        /// <summary>
        /// Calculates all values and draws
        /// </summary>
        public override void CalculateAndDraw()
        {
            // Initiate burst drawing
            Map.MapDrawBurst mdb = MapOperations.MapLogic.InitiateDrawBurst();

            // The global calculation tolerance and safe mode are saved and overridden for the
            // calculation. They are restored in finally, together with closing the draw burst,
            // even when an exception escapes.
            double tol = MapCalculations.Tolerance;
            bool safeMode = MapCalculations.SafeModus;
            try
            {
                MapCalculations.Tolerance = 1e-10;
                MapCalculations.SafeModus = false;

                // Stays null when both baseline points exist, which clears the information text at
                // the end.
                string infoText = null;

                // Calculate constructed points
                if (!_p1.IsDefined())
                {
                    // Without point 1 nothing can be constructed, so the line is dropped and every
                    // block's calculated point is reset to NaN; the same holds for point 2 below.
                    infoText = String.Format(Properties.Resources.PointNumNotDefined, "1");
                    _lineString = null;

                    foreach (SectionBlock block in _sectionBlocks)
                    {
                        block.CalculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
                    }
                }
                else if (!_p2.IsDefined())
                {
                    infoText = String.Format(Properties.Resources.PointNumNotDefined, "2");
                    _lineString = null;

                    foreach (SectionBlock block in _sectionBlocks)
                    {
                        block.CalculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
                    }
                }
                else
                {
                    // Subproblem

                    Vector3D uv1 = new Vector3D(_p1, _p2);
                    // uv1 is the unit baseline direction from point 1 to point 2, and uv2 is that
                    // direction turned a quarter. Even-indexed blocks lay out their distance along
                    // uv2, odd-indexed blocks along uv1.
                    uv1.Normalise();
                    Vector3D uv2 = Element.RotatedQuarterXY(uv1, true);

                    // Blocks are processed in chains. Each chain starts at the previous closing
                    // point (point 2 at first) and runs to the next block with a defined point.
                    // prevSign carries the signed last leg from one chain into the next.
                    Point3D prevPoint = _p2;
                    int point = 0;
                    double prevSign = 1.0;
                    while (point < _sectionBlocks.Count)
                    {
                        Point3D pointA = prevPoint;

                        prevPoint = ((SectionBlock)_sectionBlocks[point]).Point;
                        // nextDefined ends on the first block at or after point with a defined
                        // point, or on the last block when none has one.
                        int nextDefined = point;
                        while (nextDefined < _sectionBlocks.Count - 1 && !prevPoint.IsDefined())
                        {
                            prevPoint = ((SectionBlock)_sectionBlocks[++nextDefined]).Point;
                        }

                        // A chain is adjusted only when it ends in a defined point; a trailing
                        // chain without one gets NaN results in the else branch.
                        if (pointA.IsDefined() && prevPoint.IsDefined())
                        {
                            // v3 accumulates the raw offset from pointA, and table keeps a copy of
                            // it after each block. sum1 and cnt1 collect legs along the baseline,
                            // sum2 and cnt2 legs across it.
                            Vector3D v3 = new Vector3D(0.0, 0.0, 0.0);
                            Vector3D[] table = new Vector3D[nextDefined - point + 1];
                            double sum1 = 0.0;
                            double sum2 = 0.0;
                            int cnt1 = 0;
                            int cnt2 = 0;
                            for (int p = point; p <= nextDefined; p++)
                            {
                                SectionBlock curBlock = (SectionBlock)_sectionBlocks[p];
                                // An even index means an across leg laid out along uv2.
                                bool isOdd = ((p & 1) == 0); //true if even
                                double dist = curBlock.Distance;
                                if (!double.IsNaN(dist))
                                {
                                    if (isOdd)
                                    {
                                        // An across leg keeps the sign of the previous signed leg,
                                        // while an along leg takes the opposite sign, so positive
                                        // inputs turn the course at each leg. Example starting
                                        // from prevSign 1: distances 5, 3, 4 become +5, -3, -4.
                                        if (prevSign < 0)
                                        {
                                            dist = -dist;
                                        }
                                        v3.XComponent += dist * uv2.XComponent;
                                        v3.YComponent += dist * uv2.YComponent;
                                        sum2 += dist;
                                        cnt2++;
                                    }
                                    else
                                    {
                                        if (!(prevSign < 0))
                                        {
                                            dist = -dist;
                                        }
                                        v3.XComponent += dist * uv1.XComponent;
                                        v3.YComponent += dist * uv1.YComponent;
                                        sum1 += dist;
                                        cnt1++;
                                    }
                                }
                                // A missing distance leaves NaN here, so the next even leg keeps
                                // its sign and the next odd leg is negated.
                                prevSign = dist;
                                table[p - point] = new Vector3D(v3.XComponent, v3.YComponent, 0.0);
                            }

                            // The closing point is expressed as abscissa and ordinate on a line
                            // through pointA in the baseline direction, to compare with the summed
                            // along and across legs.
                            Element.StraightLine line = new Element.StraightLine(pointA, uv1);
                            double abs = line.Abscissa(prevPoint);
                            double ord = line.Ordinate(prevPoint);

                            // The misclosure along the baseline is split evenly over the along
                            // legs, and the misclosure across it over the across legs. Example:
                            // legs +10 across and -20 along, with the closing point at abscissa
                            // -19.8 and ordinate 10.1, give d1 = 0.2 and d2 = 0.1.
                            double d1 = (abs - sum1) / cnt1;
                            // A NaN result, for instance 0/0 when the chain has no leg of this
                            // kind and no misclosure, is treated as no correction.
                            if (double.IsNaN(d1))
                            {
                                d1 = 0.0;
                            }

                            double d2 = (ord - sum2) / cnt2;
                            if (double.IsNaN(d2))
                            {
                                d2 = 0.0;
                            }

                            // v4 sums the corrections of all legs up to the current block.
                            Vector3D v4 = new Vector3D(0.0, 0.0, 0.0);
                            for (int p = point; p <= nextDefined; p++)
                            {
                                bool isOdd = ((p & 1) == 0); //true, if even
                                SectionBlock curBlock = (SectionBlock)_sectionBlocks[p];
                                Vector3D vvv = table[p - point];

                                if (!double.IsNaN(curBlock.Distance))
                                {
                                    if (isOdd)
                                    {
                                        v4.XComponent += (d2 * uv2.XComponent);
                                        v4.YComponent += (d2 * uv2.YComponent);
                                        // The last leg's correction is added to prevSign so the
                                        // next chain continues from the adjusted signed value.
                                        if (p == nextDefined)
                                        {
                                            prevSign += d2;
                                        }
                                    }
                                    else
                                    {
                                        v4.XComponent += (d1 * uv1.XComponent);
                                        v4.YComponent += (d1 * uv1.YComponent);
                                        if (p == nextDefined)
                                        {
                                            prevSign += d1;
                                        }
                                    }
                                }

                                // origin is pointA moved by the raw offset. Intermediate blocks
                                // get origin plus the accumulated correction, while the closing
                                // block gets its own point exactly. ErrorOverAll is the distance
                                // from the calculated point to origin; in the example above, block
                                // 0 shows 0.1 and the closing block about 0.224.
                                Point3D origin = new Point3D(pointA, vvv);
                                curBlock.CalculatedPoint =
                                    p == nextDefined
                                    ? prevPoint
                                    : new Point3D(origin.X + v4.XComponent,
                                                    origin.Y + v4.YComponent,
                                                    0.0);
                                ((SectionBlock)_sectionBlocks[p]).ErrorOverAll = (double.IsNaN(curBlock.Distance) ? double.NaN : curBlock.CalculatedPoint.Distance2D(origin));
                            }
                        }
                        else
                        {
                            for (int p = point; p <= nextDefined; p++)
                            {
                                SectionBlock curBlock = (SectionBlock)_sectionBlocks[p];
                                curBlock.CalculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
                                curBlock.ErrorOverAll = double.NaN;
                            }
                        }
                        // Processing continues after the closing block, whose point becomes pointA
                        // of the next chain.
                        point = nextDefined + 1;
                    }

                    // The polyline vertices are point 1, point 2, then each calculated point lying
                    // at least twice the SDO tolerance from the previously added vertex, so
                    // coinciding points add no zero-length segments.
                    List<LinePoint> linePoints = new List<LinePoint>();
                    linePoints.Add(new LinePoint(_p1.X, _p1.Y, Interpretations.Straight));
                    linePoints.Add(new LinePoint(_p2.X, _p2.Y, Interpretations.Straight));

                    Point3D lastPoint = new Point3D(_p2.X, _p2.Y, 0.0);
                    double distTolerance = MapOperations.LineFeatureClass.SDOTolerance * 2.0;
                    foreach (SectionBlock block in _sectionBlocks)
                    {
                        if (block.CalculatedPoint.IsDefined() &&
                            block.CalculatedPoint.Distance2D(lastPoint) >= distTolerance)
                        {
                            lastPoint = block.CalculatedPoint;
                            linePoints.Add(new LinePoint(lastPoint.X, lastPoint.Y, Interpretations.Straight));
                        }
                    }
                    // A polyline is built only when there is more than one vertex.
                    _lineString = linePoints.Count > 1
                                    ? new LineString(linePoints)
                                    : null;
                }

                // Draw line and constructed points
                HashSet newDrawingKeys = new HashSet();
                // Drawn under key 3 (HT_KEY_READONLY_ROW), which ClickHighlightElement and
                // ClickSave look up.
                MapOperations.DrawLineStringConditionally(_lineString, "", false, HT_KEY_READONLY_ROW);

                // Draw points
                string drawingkey = String.Format(Properties.Resources.LabelPoint, "1");
                // Each baseline point is drawn with its label as key, and every key drawn in this
                // pass is collected in newDrawingKeys.
                if (_p1.IsDefined())
                {
                    MapOperations.DrawElementConditionally(new Element.Point(_p1), drawingkey, false, drawingkey, drawingkey, drawingkey);
                    newDrawingKeys.Add(drawingkey);
                }

                drawingkey = String.Format(Properties.Resources.LabelPoint, "2");
                if (_p2.IsDefined())
                {
                    MapOperations.DrawElementConditionally(new Element.Point(_p2), drawingkey, false, drawingkey, drawingkey, drawingkey);
                    newDrawingKeys.Add(drawingkey);
                }

                // Draw points
                if (_p1.IsDefined() && _p2.IsDefined())
                {
                    // Block points are drawn only when the baseline is complete; Draw itself skips
                    // undefined points and those coinciding with point 1 or 2.
                    foreach (SectionBlock block in _sectionBlocks)
                    {
                        string retKey = block.Draw();
                        if (retKey != null)
                        {
                            newDrawingKeys.Add(retKey);
                        }
                    }
                }

                // Remove old keys
                foreach (string delKey in newDrawingKeys.NewElements(_oldDrawingKeys))
                {
                    // Keys that NewElements reports between the new and previous sets are erased
                    // from the map, and the new set is then kept for the next pass.
                    MapOperations.RemoveFeatures(delKey);
                }
                _oldDrawingKeys = newDrawingKeys;

                SetInformationText(infoText);
            }
            finally
            {
                mdb.Dispose();
                MapCalculations.SafeModus = safeMode;
                MapCalculations.Tolerance = tol;
            }

            if (Config.Product.Web != Config.ProductInfo.CurrentlyRunning &&
                Application.MapInterface.IsImplemented(Map.MapInterface.ImplementedMask.SetFocus))
            {
                // Desktop only, and only when the map interface supports it: focus moves to the
                // map and the form is then brought to the front.
                Application.MapInterface.SetFocus();
                BringToFront();
            }
        }

        /// <summary>
        /// Reads both baseline points from rows 1 and 2, then lets every block read its own row; Z
        /// is always 0.
        /// </summary>
        public override void UpdateMembersFromMatrix()
        {
            _p1 = new Point3D(GetFieldDouble(1, HT_KEY_X_COORDINATE), GetFieldDouble(1, HT_KEY_Y_COORDINATE), 0.0);
            _p2 = new Point3D(GetFieldDouble(2, HT_KEY_X_COORDINATE), GetFieldDouble(2, HT_KEY_Y_COORDINATE), 0.0);

            foreach (SectionBlock block in _sectionBlocks)
            {
                block.UpdateMembersFromMatrix();
            }
        }

        /// <summary>
        /// Writes the baseline coordinates, shows the baseline length in row 2's distance column,
        /// lets every block write its row and refreshes the form.
        /// </summary>
        public override void UpdateMatrixFromMembers()
        {
            SetFieldDouble(1, HT_KEY_X_COORDINATE, _p1.X);
            SetFieldDouble(1, HT_KEY_Y_COORDINATE, _p1.Y);
            SetFieldDouble(2, HT_KEY_X_COORDINATE, _p2.X);
            SetFieldDouble(2, HT_KEY_Y_COORDINATE, _p2.Y);
            SetFieldDouble(2, HT_KEY_DISTANCE, _p1.Distance2D(_p2));
            foreach (SectionBlock block in _sectionBlocks)
            {
                block.UpdateMatrixFromMembers();
            }
            Refresh();
        }

        /// <summary>
        /// Clears earlier highlights, then highlights and zooms to what was drawn under key 3, the
        /// course polyline.
        /// </summary>
        protected void ClickHighlightElement(object sender, InteractionEventArgs e)
        {            
            MapOperations.UnHighlightFeatures();

            MapOperations.HighlightFeaturesAndZoom(HT_KEY_READONLY_ROW);

            BringToFront();
        }

        // Event handler called at clicking a point one
        protected void ClickPointOne(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive()) { return; } // Exit if necessary

            // Same read, pick, calculate and write order as the block pick handlers.
            UpdateMembersFromMatrix();

            bool esc;
            Point3D point = MapOperations.SelectPoint(String.Format(Properties.Resources.SelectPointNum, 1), out esc).Point3D;

            if (MapOperations.IsDisposed) { return; } // Exit if we have disposed

            if (!esc)
            {
                _p1 = point;
                // If point 1 lands within tolerance of the last block's point, it takes that
                // point's exact coordinates; this mirrors the snapping in
                // SectionBlock.GetPointClick.
                if (_sectionBlocks.Count > 0 && 
                    MapCalculations.Tolerance2DEquals(_p1, ((SectionBlock)_sectionBlocks[_sectionBlocks.Count - 1]).Point, MapOperations.PointFeatureClass.Tolerance))
                {
                    _p1 = ((SectionBlock)_sectionBlocks[_sectionBlocks.Count - 1]).Point;
                }
            }

            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        // Event handler called at clicking a point two
        protected void ClickPointTwo(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive()) { return; } // Exit if necessary

            UpdateMembersFromMatrix();

            bool esc;
            Point3D point = MapOperations.SelectPoint(String.Format(Properties.Resources.SelectPointNum, 2), out esc).Point3D;

            if (MapOperations.IsDisposed) { return; } // Exit if we have disposed

            // Escape keeps the old point 2; unlike point 1, no snapping is applied.
            if (!esc) 
            {
                _p2 = point;
            }

            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        // Event performed when the drawing must be updated
        protected override void ClickUpdateGraphic()
        {
            // Same sequence as ClickCalculate, but without the interactive-operation check.
            UpdateMembersFromMatrix();
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        /// <summary>
        /// Appends an empty block at the end and focuses its distance cell. Block count + 4 is the
        /// new block's row, since block i lives in row i + 5.
        /// </summary>
        protected void ClickAdd()
        {
            MatrixCell cell = matrix.SelectedCell;
            int row = cell.Row;
            AddRow(_sectionBlocks.Count);

            if (IsDesktop)
            {
                matrix.Cell(_sectionBlocks.Count + 4, 4).Desktop.TextBox.Focus();
            }
        }

        /// <summary>
        /// Recalculates from the current cell contents unless another select operation blocks it.
        /// </summary>
        private void ClickCalculate(object sender, InteractionEventArgs e)
        {
            if (!MapOperations.TestForSelectOperationInteractive()) { return; } // Exit if necessary

            UpdateMembersFromMatrix();
            CalculateAndDraw();
            UpdateMatrixFromMembers();
        }

        // Add one unfilled line (:== SectionBlock) to input construct points
        private void AddRow(int index)
        {
            // Add new entry and update rows
            matrix.Visible = false;
            // Reads the cells first, then always appends a new block object with the next row key;
            // the insert position only decides whether values are shifted.
            UpdateMembersFromMatrix();
            SectionBlock newBlock = new SectionBlock(this, _nextHashtableKey++, new int[] { HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE, HT_KEY_DISTANCE, HT_KEY_CALCULATED_DISTANCE, HT_KEY_DELTA }, double.NaN);

            // Update constructed points when there is no new constructed point            
            if (index < _sectionBlocks.Count - 1)
            {
                // Inserting before the end moves the values of blocks index to count - 2 one place
                // down, into the new last block, and clears block index. Example: A, B, C with
                // index 1 becomes A, empty, B, C, while index 3 on the same list is a plain
                // append.
                for (int i = _sectionBlocks.Count - 1; i > index; i--)
                {
                    newBlock = ((SectionBlock)_sectionBlocks[i]);
                    newBlock.CopyFrom((SectionBlock)_sectionBlocks[i - 1]);
                }
                newBlock = ((SectionBlock)_sectionBlocks[index]);
                newBlock.Clear();
                // Shifting moves points past a new gap, so the whole course is recalculated and
                // rewritten.
                CalculateAndDraw();
                UpdateMatrixFromMembers();
            }
            else
            {
                // A plain append only needs the new row written.
                newBlock.UpdateMatrixFromMembers();
            }

            // Show the matrix again
            matrix.Visible = true;
        }

        // Click new button event handler
        protected override bool ClickNew()
        {
            if (!MapOperations.TestForSelectOperationInteractive()) { return false; } // Exit if necessary

            // Resets the baseline and writes the NaN values into the cells before the blocks are
            // removed.
            _p1 = new Point3D(double.NaN, double.NaN, 0.0);
            _p2 = new Point3D(double.NaN, double.NaN, 0.0);
            _lineString = null;
            UpdateMatrixFromMembers();            

            // Block row keys start above the fixed row keys 1 to 3.
            _nextHashtableKey = 1000 + 1;
            if (_sectionBlocks.Count > 0)
            {
                // Blocks are removed from last to first with the matrix hidden. Removing the last
                // one makes Remove add one fresh empty block, so a single input row remains.
                matrix.Visible = false;
                for (int i = _sectionBlocks.Count - 1; i >= 0; i--)
                {
                    ((SectionBlock)_sectionBlocks[i]).Remove();
                }
                matrix.Visible = true;
            }
            UpdateMatrixFromMembers();

            SetInformationText(null);

            // Map graphics are cleared before the new picks.
            MapOperations.RemoveAllFeatures();

            bool esc;
            // Escape or disposal during either pick ends ClickNew with false.
            _p1 = MapOperations.SelectPoint(String.Format(Properties.Resources.SelectPointNum, 1), out esc).Point3D;
            
            if (esc || MapOperations.IsDisposed) { return false; } // Exit if necessary
            
            UpdateMatrixFromMembers();

            if (_p1.IsDefined())
            {
                string drawingkey = String.Format(Properties.Resources.LabelPoint, "1");
                MapOperations.DrawElementConditionally(new Element.Point(_p1), drawingkey, false, drawingkey, drawingkey, drawingkey);
                
                // Recorded as drawn so the next CalculateAndDraw can reconcile it with the keys it
                // draws.
                _oldDrawingKeys.Put(drawingkey);

                _p2 = MapOperations.SelectPoint(String.Format(Properties.Resources.SelectPointNum, 2), out esc).Point3D;
                
                if (esc || MapOperations.IsDisposed) { return false; } // Exit if necessary
                
                UpdateMatrixFromMembers();
            }

            // Needed on the first call after construction, when no block exists yet; later calls
            // keep the block left by the removal loop.
            if (_sectionBlocks.Count == 0)
            {
                AddRow(0);
            }

            // The feature class choice is limited to line string classes, matching the polyline
            // that is saved.
            PopulateComboBox(FeatureClassType.LineString);

            CalculateAndDraw();
            UpdateMatrixFromMembers();

            BringToFront();
            if (IsDesktop)
            {
                Application.Desktop.Activate();
                // Focuses the first block's distance cell.
                matrix.Cell(5, 4).Desktop.TextBox.Focus();
            }
            return true;
        }

        // Click save button event handler
        protected override void ClickSave()
        {
            try
            {
                // The form stays disabled while saving and is re-enabled in finally, also on the
                // early return when no insert function is selected.
                this.Enabled = false;

                Func<Geometry, Feature> insertfunction = GetSelectedInsertFunction();
                if (insertfunction == null)
                {
                    return;
                }

                // Fetches the graphics drawn under key 3 and saves only those of the line feature
                // class; an insert returning null is skipped.
                IList features = MapOperations.GetFeatures(HT_KEY_READONLY_ROW);
                FeatureClass fc = MapOperations.LineFeatureClass;

                List<Feature> savedFeatures = new List<Feature>();

                // Save line features
                foreach (Feature feature in features)
                {
                    if (feature.FeatureClass.ID == fc.ID)
                    {
                        Feature record = insertfunction(feature.Geometry);
                        if (record != null)
                        {
                            savedFeatures.Add(record);
                        }
                    }
                }

                // Only the records actually inserted are reported and opened in the generic mask.
                CreateReport(savedFeatures);
                OpenGenericMask(savedFeatures);
            }
            catch (System.Exception ex)
            {
                // Exceptions the shared handler does not handle are rethrown unchanged.
                if (!ex.HandleException(Document, Properties.Resources.Construct))
                {
                    throw;
                }
            }
            finally
            {
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Adds one report entry per saved feature, each listing every block's point, its distance
        /// and the difference of calculated minus measured distance, NaN values included.
        /// </summary>
        private void CreateReport(IList features)
        {
            foreach (Feature feature in features)
            {
                string title = Properties.Resources.TitleRightAngleCourse;

                IList pointList = new ArrayList();
                IList distList = new ArrayList();
                IList diffList = new ArrayList();

                foreach (SectionBlock block in _sectionBlocks)
                {
                    pointList.Add(block.Point);
                    distList.Add(block.Distance);
                    diffList.Add(block.CalculatedDistance - block.Distance);
                }

                Report.InsertTBReportRightAngleCourse(Document, title, 0, OmegaGui, feature.FeatureClass.Caption, feature.FID, RightAngleMode.Point,
                   pointList, distList, diffList, (Clockwise) ? "Clockwise" : "Counter-clockwise", GuiUnit.ToString(), Precision);
            }
        }

        /// <summary>
        /// Rebuilds the matrix from empty: six columns keyed 100 to 105 at width 120, the three
        /// fixed rows, editable coordinates for points 1 and 2, row 3 painted as a read-only row,
        /// and pick buttons on the Y cells of rows 1 and 2.
        /// </summary>
        private void InitializeMatrix()
        {
            htRows.Clear();
            htColumns.Clear();
            // RowCount starts at 1 so that the fixed rows follow that first row and the first
            // block lands in row 5.
            matrix.RowCount = 1;
            matrix.ColCount = 0;

            // Create right click menu
            Menu cm = matrix.ContextMenu;
            cm.MenuItems.Add(menuCalculateIntersection, Properties.Resources.MenuCalculate);
            cm.MenuItems.Add(new MenuItem(), "-");
            cm.MenuItems.Add(menuSave, Properties.Resources.MenuSave);
            // The context menu offers calculate and save; save is routed through menuSave_Click.
            menuSave.Click += new MenuItemClickEventHandler(menuSave_Click);

            // setting
            matrix.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            // Add columns
            AddColumn(HT_KEY_NAME_OF_ROWS, "", 120);
            AddColumn(HT_KEY_X_COORDINATE, Properties.Resources.MatrixEasting, 120);
            AddColumn(HT_KEY_Y_COORDINATE, Properties.Resources.MatrixNorthing, 120);
            AddColumn(HT_KEY_DISTANCE, Properties.Resources.MatrixDistance, 120);
            AddColumn(HT_KEY_CALCULATED_DISTANCE, Properties.Resources.MatrixCalculated, 120);
            AddColumn(HT_KEY_DELTA, Properties.Resources.MatrixDistanceDifference, 120);

            // Insert the needed two rows
            AddRow(1, String.Format(Properties.Resources.MatrixPoint, "1"), "", true);
            AddRow(2, String.Format(Properties.Resources.MatrixPoint, "2"), "", true);
            AddRow(3, "", "", true);

            // Set calculate cell not readiony
            MatrixCell cell = GetCell(1, HT_KEY_X_COORDINATE);
            // Among the fixed rows, only the X and Y cells of points 1 and 2 are editable.
            cell.Readonly = false;
            cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;

            cell = GetCell(1, HT_KEY_Y_COORDINATE);
            cell.Readonly = false;
            cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;

            cell = GetCell(2, HT_KEY_X_COORDINATE);
            cell.Readonly = false;
            cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;

            cell = GetCell(2, HT_KEY_Y_COORDINATE);
            cell.Readonly = false;
            cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;

            // Row 3 gets the read-only row colour across all six columns.
            int[] itemsToBeColored = { HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE, HT_KEY_DISTANCE, HT_KEY_CALCULATED_DISTANCE, HT_KEY_DELTA };

            for (int i = 0; i < itemsToBeColored.Length; i++)
            {
                cell = GetCell(3, itemsToBeColored[i]);
                cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_ROW;
            }

            // Insert button in initial point
            cell = GetCell(1, HT_KEY_Y_COORDINATE);
            // The Y cell of row 1 starts the map pick for point 1; row 2 does the same for point 2
            // below.
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_PointOneClick);
            {
                if(Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
                {
                    cell.Desktop.Button.Image = GetGeometry;
                    cell.Desktop.Button.Text = string.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebGetGeometryImgName;
                }
            }

            // Insert button in end point
            cell = GetCell(2, HT_KEY_Y_COORDINATE);
            cell.Button = true;
            cell.ButtonClick += new EventHandler(cell_PointTwoClick);
            if (Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = string.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }
        }

        /// <summary>
        /// Handles form.InitMenu
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
        {
            // Build Menu
            // Add my own menu
            e.Menu.MenuItems.Add(menuFile, Properties.Resources.MenuFile);
            menuFile.MenuItems.Add(menuFileNew, Properties.Resources.MenuNew);
            menuFile.MenuItems.Add(new MenuItem(), "-");
            menuFile.MenuItems.Add(menuFileSave, Properties.Resources.MenuSave);
            menuFile.MenuItems.Add(new MenuItem(), "-");
            menuFile.MenuItems.Add(menuFileClose, Properties.Resources.MenuClose);

            //--------------------------------------------------------------------

            e.Menu.MenuItems.Add(menuView, Properties.Resources.MenuView);
            menuView.MenuItems.Add(menuViewHighlightElement, Properties.Resources.MenuHighlightConstructedFeature);
            menuViewHighlightElement.Click += new MenuItemClickEventHandler(menuViewHighlightElement_Click);

            //--------------------------------------------------------------------

            e.Menu.MenuItems.Add(menuRows, Properties.Resources.MenuEdit);
            // The delete, insert and point items act on the block in the selected row; their
            // shortcuts are set in MatrixForm_InitComplete.
            menuRows.MenuItems.Add(menuRowsDelete, Properties.Resources.MenuDelete);
            menuRows.MenuItems.Add(menuRowsInsert, Properties.Resources.MenuInsert);
            menuRows.MenuItems.Add(new MenuItem(), "-");
            menuRows.MenuItems.Add(menuRowsPoint, Properties.Resources.MenuPoint);

            //--------------------------------------------------------------------

            e.Menu.MenuItems.Add(menuCalculate, Properties.Resources.MenuCalculate);
            menuCalculate.MenuItems.Add(menuCalculateIntersection, Properties.Resources.MenuCalculate);

            //--------------------------------------------------------------------

            e.Menu.MenuItems.Add(menuHelp, Properties.Resources.MenuHelp);
            menuHelp.MenuItems.Add(menuHelpDynamical, Properties.Resources.MenuDynamicalHelp);
        }

        /// <summary>
        /// Called after component was initialized by MicroStation/ AutoCAD environment
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        protected override void MatrixForm_InitComplete(object sender, EventArgs e)
        {
            base.MatrixForm_InitComplete(sender, e);

            // Special treatment for AutoCAD
            if (Application != null && Config.Product.Web != Config.ProductInfo.CurrentlyRunning)
            {
                menuRowsDelete.Desktop.ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D;
                menuRowsInsert.Desktop.ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I;
                menuRowsPoint.Desktop.ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
            }
        }


        /// <summary>
        /// Called before form is shown
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        protected override void MatrixForm_Load(object sender, EventArgs e)
        {
            base.MatrixForm_Load(sender, e);
        }

        /// <summary>
        /// Fetches calculate toolbar button click
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void tbbCalculate_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickCalculate));
        }

        /// <summary>
        /// Handles new toolbar button click
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void tbbNew_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickNew));
        }

        /// <summary>
        /// Fetches save toolbar button click
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void tbbSave_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSave));
        }

        private void tbbInfo_Click(object sender, EventArgs e)
        {
        }

        private void menuFileSaveFeatures_Click(object sender, MenuItemClickEventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSave));
        }

        private void menuViewHighlightElement_Click(object sender, MenuItemClickEventArgs e)
        {            
            Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
        }

        // menu item - delete entry
        private void menuRowsDelete_Click(object sender, MenuItemClickEventArgs e)
        {
            // Converts the selected row to a block index; the rows above row 5 are not block rows
            // and are ignored.
            int index = matrix.SelectedCell.Row - 5;

            if (index >= 0)
            {
                int col = matrix.SelectedCell.Col;
                ((SectionBlock)_sectionBlocks[index]).Remove();
                // When the removed block was the last one, focus moves up one row. If it was the
                // only block, Remove has already added a fresh one at index 0.
                if (index >= _sectionBlocks.Count)
                {
                    index--;
                }
                if (IsDesktop)
                {
                    matrix.Cell(index + 5, col).Desktop.TextBox.Focus();
                }
            }
        }

        // menu item - insert entry
        private void menuRowsInsert_Click(object sender, MenuItemClickEventArgs e)
        {
            int index = matrix.SelectedCell.Row - 5;
            if (index >= 0)
            {
                int col = matrix.SelectedCell.Col;
                // Inserts an empty block at the selected position. On desktop it recalculates when
                // a defined point follows, then keeps focus in the same cell, which now belongs to
                // the new empty row.
                AddRow(index);

                if (IsDesktop)
                {
                    if (RecalculateWhenLeaving())
                    {
                        CalculateAndDraw();
                        UpdateMatrixFromMembers();
                    }
                    matrix.Cell(index + 5, col).Desktop.TextBox.Focus();
                }
            }
        }

        // menu item - "get new construction point" in this entry
        private void menuRowsPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            int index = matrix.SelectedCell.Row - 5;
            if (index >= 0)
            {
                // Starts the selected block's own point pick.
                SectionBlock block = (SectionBlock)_sectionBlocks[index];
                Application.Interaction(new InteractionEventHandler(block.GetPointClick));
            }
        }

        protected override void menuCalculateIntersection_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            // Called directly rather than through Application.Interaction; ClickCalculate does not
            // use its event argument.
            ClickCalculate(sender, null);
        }

        // menu item - online help
        private void menuHelpDynamical_Click(object sender, MenuItemClickEventArgs e)
        {
        }

        private void menuCalculate_Click(object sender, MenuItemClickEventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickCalculate));
        }

        private void menuSave_Click(object sender, MenuItemClickEventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSave));
        }

        private void cell_HighlightElementClick(object sender, EventArgs e)
        {
            // Call to UpdateMembersFromMatrix is performed in the Event Handler
            Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
        }

        private void cell_PointOneClick(object sender, EventArgs e)
        {
            // Call to UpdateMembersFromMatrix is performed in the Event Handler
            Application.Interaction(new InteractionEventHandler(ClickPointOne));
        }

        private void cell_PointTwoClick(object sender, EventArgs e)
        {
            // Call to UpdateMembersFromMatrix is performed in the Event Handler
            Application.Interaction(new InteractionEventHandler(ClickPointTwo));
        }

        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickCalculate));
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            ClickAdd();
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickNew));
        }

        private void buttonSaveFeature_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(ClickSave));
        }

        // Manage return key handling
        protected override void TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Check for CR or LF
            if (e.KeyChar != '\r' && e.KeyChar != '\n')
            {
                return;
            }
            // Enter or line feed is consumed here so the text box does not process it.
            e.Handled = true;

            // Move to next cell
            MatrixCell cell = matrix.SelectedCell;
            int row = cell.Row;
            int col = cell.Col;
            switch (col)
            {
                // Enter in the distance column recalculates when RecalculateWhenLeaving allows it,
                // appends a block when leaving the last block row, and moves down one row.
                // Example: with 2 blocks, row 6 is the last block row, 6 - 4 == 2, so a third
                // block is added in row 7.
                case 4:  // Calculated input field  
                    // Calculate if Recalculate when leaving flag is set
                    if (RecalculateWhenLeaving())
                    {
                        UpdateMembersFromMatrix();
                        CalculateAndDraw();
                        UpdateMatrixFromMembers();
                    }

                    if (row - 4 == _sectionBlocks.Count)
                    {
                        AddRow(row - 4);
                    }
                    matrix.Cell(row + 1, col).Desktop.TextBox.Focus();
                    break;

                // Other columns move right to the next editable cell, wrapping to column 1 of the
                // next row and stopping after the last row.
                default:  // Normal fields
                    do
                    {
                        if (++col > matrix.ColCount)
                        {
                            if (++row > matrix.RowCount)
                            {
                                return;
                            }
                            col = 1;
                        }
                        cell = matrix.Cell(row, col);
                    } while (cell.Readonly); // Find next cell but ignore readonly cells

                    cell.Desktop.TextBox.Focus();
                    break;
            }
        }

        // Calculate when leaving flag
        private bool RecalculateWhenLeaving()
        {
            // Check for first point defined
            if (!_p1.IsDefined())
            {
                return false;
            }

            // Check if used key was valid
            MatrixCell cell = matrix.SelectedCell;
            // Recalculation only helps where a later defined point closes the chain. For the last
            // block row it depends on that block's point; for other rows, on any defined point
            // from the selected block onward. Rows below 5 are not block rows.
            int row = cell.Row;
            if (row < 5)
            {
                return false;
            }

            // Calculated input field
            if (row - 4 == _sectionBlocks.Count)
            {
                // row - 5 is the block index, and row - 4 equal to the count marks the last block.
                return ((SectionBlock)_sectionBlocks[row - 5]).Point.IsDefined();
            }

            // Input field with constructed point
            for (int i = row - 5; i < _sectionBlocks.Count; i++)
            {
                if (((SectionBlock)_sectionBlocks[i]).Point.IsDefined())
                {
                    return true;
                }
            }
            return false;
        }

        protected override void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Applies the form's resources to the feature class combo box and sets the container name.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RightAngleCourseFormBaseLine));
            resources.ApplyResources(comboBoxFeatureClass, "comboBoxFeatureClass");
            ContainerName = "RightAngleCourseFormBaseLine";
        }
    }
}
