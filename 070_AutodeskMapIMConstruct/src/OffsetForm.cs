/*
 * Builds parallel copies of a picked line feature on the map and lists them in a matrix dialog.
 * The form keeps the picked base line in _ls and a list of ShiftedLineStringBlock objects, one per
 * shifted matrix row, each holding a shift distance and start and end abscissas. Edits travel from
 * the cells into the fields through UpdateMembersFromMatrix, onto the map through CalculateAndDraw
 * under per-row drawing keys, and back into the cells through UpdateMatrixFromMembers; most
 * actions run these three in that order. Buttons, menus and cell buttons hand Click methods to
 * Application.Interaction, and ClickSave inserts the drawn copies into the feature class chosen in
 * the combo box.
 */
namespace Autodesk.Map.IM.Construct
{
    public class OffsetForm : MatrixForm
    {
        /// <summary>
        /// Row keys for the fixed matrix rows: the base feature row, a coloured separator row and a
        /// second header row that names the columns for the shifted rows. Shifted rows take keys
        /// from 1000 upward, so they never collide with these.
        /// </summary>
        private const int HT_KEY_ELEMENT = 1;
        private const int HT_KEY_READONLY_ROW = 3;
        private const int HT_KEY_COLNAMES_TOO = 10;

        /// <summary>
        /// Column holding each row's label; for a shifted row that label text also serves as its
        /// map drawing key.
        /// </summary>
        private const int HT_KEY_NAME_OF_ROWS = 100;

        /// <summary>
        /// The base feature row reuses the start and end abscissa columns to show the feature ID
        /// and the feature class caption. This is why the top header reads FID and feature class,
        /// while the COLNAMES_TOO row labels the same columns for the shifted rows.
        /// </summary>
        private const int HT_KEY_START_ABSCISSA = 101;
        private const int HT_KEY_END_ABSCISSA = 102;
        private const int HT_KEY_SHIFT = 103;

        /// <summary>
        /// Base line picked by the user, null when no feature or a polygon was picked. Every
        /// shifted row offsets this geometry, and distance prompts are measured from its first
        /// vertex.
        /// </summary>
        private Autodesk.Map.IM.Graphic.LineString _ls = null;
        /// <summary>
        /// Feature ID of the base line, or -1 when none is picked; UpdateMatrixFromMembers shows -1
        /// as an empty cell.
        /// </summary>
        private long _fid = 0;
        private string _fcCaption = null;

        /// <summary>
        /// One ShiftedLineStringBlock per shifted row, kept in the same order as their matrix rows;
        /// InternalRemove depends on the last entry sitting in the last matrix row.
        /// </summary>
        private System.Collections.IList _shiftedLineStrings = new System.Collections.ArrayList();
        /// <summary>
        /// Key for the next shifted row. ClickNew resets it to 1000, and the row label shows the
        /// key minus 999, so the first row is numbered 1.
        /// </summary>
        private int _nextHashtableKey;

        private Autodesk.Map.IM.Forms.MenuItem menuViewHighlightElement = new Autodesk.Map.IM.Forms.MenuItem();

        private Autodesk.Map.IM.Forms.MenuItem menuElements = new Autodesk.Map.IM.Forms.MenuItem();
        private Autodesk.Map.IM.Forms.MenuItem menuBaseElement = new Autodesk.Map.IM.Forms.MenuItem();

        protected Autodesk.Map.IM.Forms.ToolBarButton tbbCalculate = new Autodesk.Map.IM.Forms.ToolBarButton();
        protected Autodesk.Map.IM.Forms.ToolBarButton tbbNew = new Autodesk.Map.IM.Forms.ToolBarButton();
        protected Autodesk.Map.IM.Forms.ToolBarButton tbbSave = new Autodesk.Map.IM.Forms.ToolBarButton();

        private Autodesk.Map.IM.Forms.MenuItem menuSave = new Autodesk.Map.IM.Forms.MenuItem();

        private Autodesk.Map.IM.Forms.MenuItem menuAddElement = new Autodesk.Map.IM.Forms.MenuItem();


        public OffsetForm(Autodesk.Map.IM.Forms.Document doc)
            : base(doc)
        {
            this.InitializeComponent();
            this.InitializeMatrix();
            // One extra row is appended briefly and given a label and button cells like a shifted
            // row, so SetSizeForMatrix sizes the dialog for such a row; the row is removed again
            // before InitializeForm.
            matrix.RowCount++;
            for (int i = 1; i <= matrix.ColCount; i++)
            {
                Autodesk.Map.IM.Forms.MatrixCell cell = matrix.Cell(matrix.RowCount, i);
                if (i == 1)
                {
                    // The sample label is formatted with 99, so the sizing accounts for a
                    // two-digit row number.
                    cell.Text = System.String.Format(Construct.Properties.Resources.MatrixShiftedLine, 99);
                    cell.Readonly = true;
                }
                else
                {
                    cell.Readonly = false;
                }
                cell.Button = true;
            }
            this.SetSizeForMatrix();
            matrix.RowCount--;
            this.InitializeForm();

            this.HelpUrl = Construct.Properties.Resources.help_OffsetForm;

            this.tbbCalculate.Click += new System.EventHandler(this.tbbCalculate_Click);
            this.tbbNew.Click += new System.EventHandler(this.tbbNew_Click);
            this.tbbSave.Click += new System.EventHandler(this.tbbSave_Click);
            this.tbbInfo.Click += new System.EventHandler(this.tbbInfo_Click);

            this.menuFileImport.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuFileImport_Click);
            this.menuFileExport.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuFileExport_Click);
            this.menuCalculateIntersection.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuCalculateIntersection_Click);
            this.menuHelpDynamical.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuHelpDynamical_Click);

            this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            this.buttonSaveFeatureBis.Click += new System.EventHandler(this.buttonAdd_Click);
            this.buttonSaveFeature.Click += new System.EventHandler(this.buttonSaveFeature_Click);

            Text = Construct.Properties.Resources.TitleOffset;
            buttonNew.Text = Construct.Properties.Resources.ButtonNew;
            buttonCalculate.Text = Construct.Properties.Resources.ButtonCalculate;
            buttonSaveFeatureBis.Text = Construct.Properties.Resources.ButtonAdd;

            // The original width is kept so the button can be restored if auto size makes it
            // narrower, and so its right edge can be held in place afterwards.
            int previousWidth = buttonSaveFeature.Width;
            // Autolayout of the OffsetForm dialog is not supported for the rt,
            // so we need to set the "AutoSize" on the label button (that is responsible for the bad dialog layout in this particular case)
            // Setting the "AutoSize" is not recommended, so we use it only when the item is really in stake
            if (IsDesktop)
                buttonSaveFeature.Desktop.AutoSize = true;
            else
                buttonSaveFeature.Width = (int)((float)2.1 * buttonSaveFeature.Width);

            buttonSaveFeature.Visible = true;
            buttonSaveFeature.Text = Construct.Properties.Resources.ButtonSaveFeatures;

            // When desktop auto size shrinks the button, the old width comes back, so the button
            // never ends up narrower than before. The position line below moves X left by the
            // width gained; for example, growing from 100 to 210 shifts it left by 110.
            if (IsDesktop && buttonSaveFeature.Width < previousWidth)
            {
                buttonSaveFeature.Desktop.AutoSize = false;
                buttonSaveFeature.Width = previousWidth;
            }
            // We have to put the label on it's original place in case of resizing
            buttonSaveFeature.Position = new System.Drawing.Point(buttonSaveFeature.Position.X - (buttonSaveFeature.Width - previousWidth), buttonSaveFeature.Position.Y);
        }


        /// <summary>
        /// Opens the form only after the CoGo data model check passes and ClickNew has run its line
        /// selection. When ClickNew returns false, after a reload or a disposal, the map operations
        /// are disposed and the form is not shown.
        /// </summary>
        public void Show()
        {
            if (!this.MapOperations.EnsureCoGoDataModel(true))
                return;

            if (this.ClickNew())
                base.Show();
            else
                this.MapOperations.Dispose();
        }


        protected override int ReservedRowCount
        {
            get
            {
                return 5;
            }
        }


        /// <summary>
        /// Redraws the base line and every shifted row while global settings are temporarily
        /// changed: map auto regeneration is off, and the shared calculation tolerance and safe
        /// mode are overridden. The finally block restores all three even if drawing throws. The
        /// task string gets at most one message, because AbortCalculation writes it only while it
        /// is null, so a missing base line reports ElementNotDefined instead of a per-row failure.
        /// </summary>
        public override void CalculateAndDraw()
        {

            bool bRestore = false;
            double dTol = Autodesk.Map.IM.Math.Calculations.Tolerance;
            bool bSafe = Autodesk.Map.IM.Math.Calculations.SafeModus;
            try
            {
                bRestore = this.MapOperations.MapLogic.AutoRegenerate;
                this.MapOperations.MapLogic.AutoRegenerate = false;

                // Tolerance and SafeModus are static settings, so the saved values must be put
                // back in the finally block, or later calculations elsewhere would run with 1e-10.
                Autodesk.Map.IM.Math.Calculations.Tolerance = 1e-10;
                Autodesk.Map.IM.Math.Calculations.SafeModus = false;

                string task = null;

                if (_ls == null)
                    task = Construct.Properties.Resources.ElementNotDefined;
                else
                    this.MapOperations.DrawLineStringConditionally(_ls, System.String.Format(Construct.Properties.Resources.LabelElement, ""), true, HT_KEY_ELEMENT, true, Construct.Properties.Resources.LabelStart, Construct.Properties.Resources.LabelEnd);

                // Every block gets the same task string by reference, and the first non-null
                // message stays.
                foreach (ShiftedLineStringBlock data in _shiftedLineStrings)
                    data.CalculateAndDraw(ref task);

                this.SetInformationText(task == null ? "" : task);
            }
            finally
            {
                Autodesk.Map.IM.Math.Calculations.SafeModus = bSafe;
                Autodesk.Map.IM.Math.Calculations.Tolerance = dTol;
                // Regeneration is switched back on only if it was on before. The modification log
                // is then replayed once for all the drawing done while it was off.
                if (bRestore)
                {
                    this.MapOperations.MapLogic.AutoRegenerate = true;
                    this.MapOperations.MapLogic.RegenenerateFromModificationLog();
                }
            }

            // Outside the web product, and only where the map interface supports it, focus moves
            // to the map and the form is then brought to the front.
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
                if (this.Application.MapInterface.IsImplemented(Autodesk.Map.IM.Map.MapInterface.ImplementedMask.SetFocus))
                {
                    this.Application.MapInterface.SetFocus();
                    this.BringToFront();
                }
        }


        public override void UpdateMembersFromMatrix()
        {
            foreach (ShiftedLineStringBlock data in _shiftedLineStrings)
                data.UpdateMembersFromMatrix();
        }


        public override void UpdateMatrixFromMembers()
        {
            // The base feature row shows the feature ID under the start abscissa column and the
            // caption under the end abscissa column. An ID of -1 or a null caption shows as empty
            // text.
            SetField(HT_KEY_ELEMENT, HT_KEY_START_ABSCISSA, this._fid == -1 ? "" : this._fid.ToString());
            SetField(HT_KEY_ELEMENT, HT_KEY_END_ABSCISSA, this._fcCaption == null ? "" : this._fcCaption);

            foreach (ShiftedLineStringBlock data in _shiftedLineStrings)
                data.UpdateMatrixFromMembers();

            this.Refresh();
        }


        /// <summary>
        /// Drops any current highlight, then highlights and zooms to the features drawn under the
        /// base feature key.
        /// </summary>
        protected void ClickHighlightElement(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
        {
            this.MapOperations.UnHighlightFeatures();
            this.MapOperations.HighlightFeaturesAndZoom(HT_KEY_ELEMENT);
            this.BringToFront();
        }


        /// <summary>
        /// Replaces the base line with a new map selection. The old base drawing is removed before
        /// the prompt.
        /// </summary>
        protected void ClickElement(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
        {
            if (!this.MapOperations.TestForSelectOperationInteractive())
                return;

            this.MapOperations.RemoveFeatures(HT_KEY_ELEMENT);

            int zoomCount;
            bool reload;

            Autodesk.Map.IM.Data.Feature feature = this.MapOperations.SelectFeature(Construct.Properties.Resources.SelectLine, out zoomCount, out reload);

            // Check if form has been disposed after reload
            if (this.MapOperations.IsDisposed)
                return;

            // After a reload the stored line, ID and caption stay unchanged; only the
            // recalculation below runs.
            if (!reload)
            {
                _ls = feature == null ? null : feature.Geometry as Autodesk.Map.IM.Graphic.LineString;
                // Polygons also pass the LineString cast, so they are cleared here; only open line
                // strings can serve as the base.
                if (_ls != null && _ls is Autodesk.Map.IM.Graphic.Polygon)
                    _ls = null;

                // The combo box is refilled with line feature classes, and a picked feature
                // preselects its own class as the save target.
                this.PopulateComboBox(Autodesk.Map.IM.Data.FeatureClassType.LineString);

                if (_ls == null)
                {
                    this._fid = -1;
                    this._fcCaption = null;
                }
                else
                {
                    this._fid = feature.FID;
                    this._fcCaption = feature.FeatureClass.Caption;
                    SetSelectedFeatureClass(feature.FeatureClass);
                }
            }

            // Redraw and rewrite run even after a reload or an empty pick, so both the map and the
            // matrix reflect the current base line.
            this.CalculateAndDraw();
            this.UpdateMatrixFromMembers();
            this.BringToFront();
        }


        /// <summary>
        /// Reads the edited cells, redraws, and writes the values back in that order, so values
        /// changed while reading, such as NaN abscissas turned into 0 or clamped shifts, show up in
        /// the matrix.
        /// </summary>
        protected override void ClickUpdateGraphic()
        {
            this.UpdateMembersFromMatrix();
            this.CalculateAndDraw();
            this.UpdateMatrixFromMembers();
        }


        /// <summary>
        /// Runs the same round trip as ClickUpdateGraphic, but only when
        /// TestForSelectOperationInteractive allows it.
        /// </summary>
        private void ClickCalculate(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
        {
            if (!this.MapOperations.TestForSelectOperationInteractive())
                return;

            this.UpdateMembersFromMatrix();
            this.CalculateAndDraw();
            this.UpdateMatrixFromMembers();
        }


        /// <summary>
        /// Keeps asking for offset distances and adds one shifted row per answer until the user
        /// enters zero or the prompt returns NaN. Each new row is created, listed, written to the
        /// matrix and drawn before the next prompt, so the next row can copy its start and end
        /// abscissas from this one's cells.
        /// </summary>
        private void ClickAdd(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
        {
            if (!this.MapOperations.TestForSelectOperationInteractive())
                return;

            this.UpdateMembersFromMatrix();
            this.CalculateAndDraw();
            // The current information text is carried through the loop and shown again at the end;
            // a row failure fills it only while it is null.
            string task = this.GetInformationText();

            this.MapOperations.MapLogic.WriteMessage(Construct.Properties.Resources.SelectDistancesAbortToEnd);

            for (; ; )
            {
                // Without a base line the prompt gets a NaN base point; otherwise distances are
                // measured from the base line's first vertex.
                Autodesk.Map.IM.Math.Point3D basePoint = new Autodesk.Map.IM.Math.Point3D(System.Double.NaN, System.Double.NaN, 0);
                if (_ls != null)
                    basePoint = new Autodesk.Map.IM.Math.Point3D(_ls[0].X, _ls[0].Y, 0);
                double distance = this.MapOperations.SelectDistance(Construct.Properties.Resources.SelectDistancesAbortToEnd, basePoint);

                // Check if form has been disposed after reload
                if (this.MapOperations.IsDisposed)
                    return;

                if (System.Double.IsNaN(distance) || distance == 0)
                    break;

                // Large distances are clamped to 1e9 while keeping their sign; for example, -2.5e9
                // becomes -1e9.
                if (System.Math.Abs(distance) > 1e9)
                    distance = System.Math.Sign(distance) * 1e9;

                // The block constructor treats the current last list entry as the previous row, so
                // it must run before the Add below.
                ShiftedLineStringBlock data = new ShiftedLineStringBlock(this, this._nextHashtableKey++, new int[] { HT_KEY_NAME_OF_ROWS, HT_KEY_START_ABSCISSA, HT_KEY_END_ABSCISSA, HT_KEY_SHIFT }, distance);
                _shiftedLineStrings.Add(data);
                data.UpdateMatrixFromMembers();
                data.CalculateAndDraw(ref task);
            }

            this.SetInformationText(task);
            this.UpdateMatrixFromMembers();
            this.BringToFront();
        }


        /// <summary>
        /// Resets the form and asks for a new base line. Rows are removed from last to first,
        /// because Remove on an inner row shifts the later rows up and drops the last list entry.
        /// Returns false after a reload or a disposal, which makes Show dispose the operations. A
        /// selection that yields no feature still returns true, leaving _ls null.
        /// </summary>
        protected override bool ClickNew()
        {
            if (!this.MapOperations.TestForSelectOperationInteractive())
                return false;

            this._fcCaption = null;
            this._fid = -1;
            this._ls = null;

            for (int i = this._shiftedLineStrings.Count - 1; i >= 0; i--)
                ((ShiftedLineStringBlock)_shiftedLineStrings[i]).Remove();

            // Row keys restart at 1000, so new rows are numbered from 1 again.
            this._nextHashtableKey = 1000;

            this.UpdateMatrixFromMembers();
            this.SetInformationText(null);
            // All map drawings are cleared once the rows are gone and before the new selection
            // prompt.
            this.MapOperations.RemoveAllFeatures();

            int zoomCount;
            bool reload;

            Autodesk.Map.IM.Data.Feature feature = this.MapOperations.SelectFeature(Construct.Properties.Resources.SelectLine, out zoomCount, out reload);

            // Check if form has been disposed after reload
            if (reload == false && this.MapOperations.IsDisposed)
                return false;
            if (reload)
                return false;

            _ls = feature == null ? null : feature.Geometry as Autodesk.Map.IM.Graphic.LineString;
            if (_ls != null && _ls is Autodesk.Map.IM.Graphic.Polygon)
                _ls = null;

            this.PopulateComboBox(Autodesk.Map.IM.Data.FeatureClassType.LineString);

            if (_ls == null)
            {
                this._fid = -1;
                this._fcCaption = null;
            }
            else
            {
                this._fid = feature.FID;
                this._fcCaption = feature.FeatureClass.Caption;
                SetSelectedFeatureClass(feature.FeatureClass);
            }

            this.CalculateAndDraw();
            this.UpdateMatrixFromMembers();
            this.BringToFront();

            return true;
        }


        /// <summary>
        /// Inserts the drawn offset lines into the feature class chosen in the combo box. The form
        /// is disabled during the save and re-enabled in finally, including on the early return
        /// when no insert function is available. Only drawn features of the map operations' line
        /// feature class go to the insert function, null results are skipped, and the new features
        /// open in the generic mask.
        /// </summary>
        protected override void ClickSave()
        {
            try
            {
                this.Enabled = false;

                System.Func<Autodesk.Map.IM.Graphic.Geometry, Autodesk.Map.IM.Data.Feature> insertFunction = this.GetSelectedInsertFunction();
                if (insertFunction == null)
                    return;

                System.Collections.ArrayList drawingKeys = new System.Collections.ArrayList();
                // Drawn features are gathered row by row through each row's drawing key, which is
                // its label text.
                foreach (ShiftedLineStringBlock data in this._shiftedLineStrings)
                    drawingKeys.AddRange(this.MapOperations.GetFeatures(data.DrawingKey));

                Autodesk.Map.IM.Data.FeatureClass outFc = this.MapOperations.LineFeatureClass;
                System.Collections.Generic.List<Autodesk.Map.IM.Data.Feature> newFeatures = new System.Collections.Generic.List<Autodesk.Map.IM.Data.Feature>();
                foreach (Autodesk.Map.IM.Data.Feature f in drawingKeys)
                {
                    if (f.FeatureClass.ID == outFc.ID)
                    {
                        Autodesk.Map.IM.Data.Feature f2 = insertFunction(f.Geometry);
                        if (f2 != null)
                            newFeatures.Add(f2);
                    }
                }

                this.OpenGenericMask(newFeatures);
            }
            catch (System.Exception ex)
            {
                // Exceptions that HandleException does not handle are rethrown unchanged.
                if (!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, this.Document, Construct.Properties.Resources.Construct))
                    throw;
            }
            finally
            {
                this.Enabled = true;
            }
        }


        /// <summary>
        /// Lays out the matrix with four 120-wide columns and the three fixed rows, and fills the
        /// matrix context menu. The base row's shift cell is read-only, the separator row gets the
        /// read-only row colour, and the second header row labels the start, end and shift columns.
        /// The base row's label cell gets a highlight button and its start cell a pick-feature
        /// button, with icons chosen for desktop or web.
        /// </summary>
        private void InitializeMatrix()
        {
            this.htRows.Clear();
            this.htColumns.Clear();

            matrix.RowCount = 1;
            matrix.ColCount = 0;

            // define context menu for the matrix
            Autodesk.Map.IM.Forms.Menu menu = matrix.ContextMenu;
            menu.MenuItems.Add(this.menuAddElement, Construct.Properties.Resources.MenuAdd);
            this.menuAddElement.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuAddElement_Click);
            menu.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
            menu.MenuItems.Add(this.menuCalculateIntersection, Construct.Properties.Resources.MenuCalculate);
            menu.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
            menu.MenuItems.Add(this.menuSave, Construct.Properties.Resources.MenuSave);
            this.menuSave.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuSave_Click);

            // define matrix properties
            matrix.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            // add rows and columns to the matrix
            this.AddColumn(HT_KEY_NAME_OF_ROWS, "", 120);
            this.AddColumn(HT_KEY_START_ABSCISSA, Construct.Properties.Resources.MatrixFid, 120);
            this.AddColumn(HT_KEY_END_ABSCISSA, Construct.Properties.Resources.FeatureClass, 120);
            this.AddColumn(HT_KEY_SHIFT, "", 120);
            this.AddRow(HT_KEY_ELEMENT, Construct.Properties.Resources.MatrixBaseFeature, "", true);
            this.AddRow(HT_KEY_READONLY_ROW, "", "", true);
            this.AddRow(HT_KEY_COLNAMES_TOO, "", "", true);

            // tweak matrix desgin
            Autodesk.Map.IM.Forms.MatrixCell cell = this.GetCell(HT_KEY_ELEMENT, HT_KEY_SHIFT);
            cell.Readonly = true;
            cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;

            // Column keys in display order; the same order is passed to every shifted row, so
            // indexes 0 to 3 there mean label, start, end and shift.
            int[] cols = new int[] { HT_KEY_NAME_OF_ROWS, HT_KEY_START_ABSCISSA, HT_KEY_END_ABSCISSA, HT_KEY_SHIFT };
            for (int i = 0; i < cols.Length; i++)
            {
                cell = this.GetCell(HT_KEY_READONLY_ROW, cols[i]);
                cell.BackColor = BACKCOLOR_OF_READ_ONLY_ROW;
            }

            this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_START_ABSCISSA, Construct.Properties.Resources.MatrixStartAbscissa);
            this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_END_ABSCISSA, Construct.Properties.Resources.MatrixEndAbscissa);
            this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_SHIFT, Construct.Properties.Resources.MatrixShift);

            // define control types
            cell = this.GetCell(HT_KEY_ELEMENT, HT_KEY_NAME_OF_ROWS);
            cell.Button = true;
            cell.ButtonClick += new System.EventHandler(this.cell_HighlightElementClick);
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
            {
                cell.Desktop.Button.Image = Highlight;
                cell.Desktop.Button.Text = System.String.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebHighlightImgName;
            }

            cell = this.GetCell(HT_KEY_ELEMENT, HT_KEY_START_ABSCISSA);
            cell.Button = true;
            cell.ButtonClick += new System.EventHandler(this.cell_ElementClick);
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
            {
                cell.Desktop.Button.Image = GetGeometry;
                cell.Desktop.Button.Text = System.String.Empty;
            }
            else
            {
                cell.WebIconFilePath = WebGetGeometryImgName;
            }
        }


        /// <summary>
        /// Builds the main menu bar. The calculate item is the same object placed in the matrix
        /// context menu, so its one Click handler serves both places.
        /// </summary>
        protected override void MatrixForm_InitMenu(object sender, Autodesk.Map.IM.Forms.Events.MenuEventArgs e)
        {
            e.Menu.MenuItems.Add(this.menuFile, Construct.Properties.Resources.MenuFile);
            this.menuFile.MenuItems.Add(this.menuFileNew, Construct.Properties.Resources.MenuNew);
            this.menuFile.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
            this.menuFile.MenuItems.Add(this.menuFileSave, Construct.Properties.Resources.MenuSave);
            this.menuFile.MenuItems.Add(new Autodesk.Map.IM.Forms.MenuItem(), "-");
            this.menuFile.MenuItems.Add(this.menuFileClose, Construct.Properties.Resources.MenuClose);

            e.Menu.MenuItems.Add(this.menuView, Construct.Properties.Resources.MenuView);
            this.menuView.MenuItems.Add(this.menuViewHighlightElement, Construct.Properties.Resources.MenuHighlightBaseFeature);
            this.menuViewHighlightElement.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuViewHighlightElement_Click);

            e.Menu.MenuItems.Add(this.menuElements, Construct.Properties.Resources.MenuElement);
            this.menuElements.MenuItems.Add(this.menuBaseElement, Construct.Properties.Resources.MenuBaseFeature);
            this.menuBaseElement.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(this.menuBaseElement_Click);

            e.Menu.MenuItems.Add(this.menuCalculate, Construct.Properties.Resources.MenuCalculate);
            this.menuCalculate.MenuItems.Add(this.menuCalculateIntersection, Construct.Properties.Resources.MenuCalculate);

            e.Menu.MenuItems.Add(this.menuHelp, Construct.Properties.Resources.MenuHelp);
            this.menuHelp.MenuItems.Add(this.menuHelpDynamical, Construct.Properties.Resources.MenuDynamicalHelp);
        }


        protected override void MatrixForm_Load(object sender, System.EventArgs e)
        {
            base.MatrixForm_Load(sender, e);
        }


        /// <summary>
        /// Most handlers from here on do no work themselves; they pass a Click method to
        /// Application.Interaction rather than calling it directly.
        /// </summary>
        private void tbbCalculate_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickCalculate));
        }


        private void tbbNew_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickNew));
        }


        private void tbbSave_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickSave));
        }


        private void tbbInfo_Click(object sender, System.EventArgs e)
        {
        }


        private void menuFileSaveFeatures_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickSave));
        }


        private void menuViewHighlightElement_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickHighlightElement));
        }


        private void menuBaseElement_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickElement));
        }


        private void menuElementsElement_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickElement));
        }


        /// <summary>
        /// Calls ClickCalculate directly with null event arguments instead of going through
        /// Application.Interaction; ClickCalculate does not read its arguments.
        /// </summary>
        protected override void menuCalculateIntersection_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.ClickCalculate(sender, null);
        }


        private void menuHelpDynamical_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
        }


        private void menuAddElement_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickAdd));
        }


        private void menuCalculate_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickCalculate));
        }


        private void menuSave_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickSave));
        }


        private void cell_ElementClick(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickElement));
        }


        private void cell_HighlightElementClick(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickHighlightElement));
        }


        private void buttonCalculate_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickCalculate));
        }


        private void buttonNew_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickNew));
        }


        private void buttonSaveFeature_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickSave));
        }


        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.ClickAdd));
        }


        /// <summary>
        /// Overrides TextBox_KeyDown with an empty body, so this form reacts to no key presses in
        /// the matrix text boxes.
        /// </summary>
        protected override void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }


        /// <summary>
        /// Applies the designer resources to the feature class combo box and sets the container
        /// name.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetForm));
            resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
            this.ContainerName = "OffsetForm";
        }


        /// <summary>
        /// One shifted row of the matrix together with its offset line on the map. The block keeps
        /// the shift and the start and end abscissas, reads and writes them through the outer
        /// form's cells, and draws its result under DrawingKey, the text of its label cell. Its
        /// cell buttons remove the row, pick the start or end point, or pick the shift distance,
        /// each through Application.Interaction.
        /// </summary>
        private class ShiftedLineStringBlock
        {
            OffsetForm        _outer;
            private int         _htKeyRow;
            /// <summary>
            /// Column keys in the order label, start, end, shift; every index used below depends on
            /// that order.
            /// </summary>
            private int[]       _htKeyCols;

            private double      _startAbscissa;
            private double      _endAbscissa;
            /// <summary>
            /// NaN until a shift is given; CalculateAndDraw skips the row while the shift is NaN or
            /// zero.
            /// </summary>
            private double      _shift = System.Double.NaN;


            /// <summary>
            /// Must run before the block is added to the outer list, because it treats the current
            /// last entry as the previous row. It copies that row's start and end abscissas, so
            /// successive rows share their clipping, while the first row starts with 0 and 0.
            /// </summary>
            public ShiftedLineStringBlock(OffsetForm outer,
                                           int htKeyRow,
                                           int[] htKeyCols,
                                           double shift)
            {
                _outer = outer;
                _htKeyRow = htKeyRow;
                _htKeyCols = htKeyCols;

                this._shift = shift;

                int index = _outer._shiftedLineStrings.Count;
                if (index > 0)
                {
                    ShiftedLineStringBlock oldbox = (ShiftedLineStringBlock)_outer._shiftedLineStrings[index - 1];
                    // The previous row's values are read from its cells rather than its fields, so
                    // unsaved edits there are inherited too.
                    this._startAbscissa = _outer.GetFieldDouble(oldbox._htKeyRow, oldbox._htKeyCols[1]);
                    this._endAbscissa = _outer.GetFieldDouble(oldbox._htKeyRow, oldbox._htKeyCols[2]);
                }

                AddToMatrix();
            }


            private void AddToMatrix()
            {
                // The label number is the row key minus 999; for example, key 1003 is labelled 4.
                // This text is also the drawing key.
                _outer.AddRow(_htKeyRow, System.String.Format(Construct.Properties.Resources.MatrixShiftedLine, _htKeyRow - 999));

                Autodesk.Map.IM.Forms.MatrixCell cell = _outer.GetCell(_htKeyRow, _htKeyCols[0]);
                cell.Readonly = true;
                cell.Button = true;
                cell.ButtonClick += new System.EventHandler(this.cell_RemoveClick);
                if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
                {
                    cell.Desktop.Button.Image = this._outer.ConstructRemove;
                    cell.Desktop.Button.Text = System.String.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebConstructRemoveImgName;
                }

                cell = _outer.GetCell(_htKeyRow, _htKeyCols[1]);
                cell.Button = true;
                cell.ButtonClick += new System.EventHandler(this.cell_StartPointClick);
                if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
                {
                    cell.Desktop.Button.Image = this._outer.ConstructCalculate;
                    cell.Desktop.Button.Text = System.String.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebConstructCalculate;
                }

                cell = _outer.GetCell(_htKeyRow, _htKeyCols[2]);
                cell.Button = true;
                cell.ButtonClick += new System.EventHandler(this.cell_EndPointClick);
                if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
                {
                    cell.Desktop.Button.Image = this._outer.ConstructCalculate;
                    cell.Desktop.Button.Text = System.String.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebConstructCalculate;
                }

                cell = _outer.GetCell(_htKeyRow, _htKeyCols[3]);
                cell.Button = true;
                cell.ButtonClick += new System.EventHandler(this.cell_GetOffsetClick);
                if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
                {
                    cell.Desktop.Button.Image = this._outer.GetGeometry;
                    cell.Desktop.Button.Text = System.String.Empty;
                }
                else
                {
                    cell.WebIconFilePath = WebGetGeometryImgName;
                }
            }


            /// <summary>
            /// NaN abscissas read from the cells become 0, meaning no clipping at that end. A NaN
            /// shift stays NaN, because Math.Abs(NaN) &gt; 1e9 is false; any other shift is clamped
            /// to 1e9 with its sign kept.
            /// </summary>
            public void UpdateMembersFromMatrix()
            {
                this._startAbscissa = _outer.GetFieldDouble(_htKeyRow, _htKeyCols[1]);
                if (System.Double.IsNaN(this._startAbscissa))
                    this._startAbscissa = 0;

                this._endAbscissa = _outer.GetFieldDouble(_htKeyRow, _htKeyCols[2]);
                if (System.Double.IsNaN(this._endAbscissa))
                    this._endAbscissa = 0;

                this._shift = _outer.GetFieldDouble(_htKeyRow, _htKeyCols[3]);
                if (System.Math.Abs(this._shift) > 1e9)
                    this._shift = System.Math.Sign(this._shift) * 1e9;
            }


            public void UpdateMatrixFromMembers()
            {
                _outer.SetFieldDouble(_htKeyRow, _htKeyCols[1], this._startAbscissa);
                _outer.SetFieldDouble(_htKeyRow, _htKeyCols[2], this._endAbscissa);
                _outer.SetFieldDouble(_htKeyRow, _htKeyCols[3], this._shift);
            }


            /// <summary>
            /// Offsets the base line by the shift, clips or extends it if asked, and draws it under
            /// DrawingKey. A NaN or zero shift, a missing base line, or an empty offset result
            /// removes the row's drawing and records UnableToCalculate if no message is set yet.
            /// </summary>
            public void CalculateAndDraw(ref string message)
            {
                if (System.Double.IsNaN(this._shift) || this._shift == 0 || _outer._ls == null)
                {
                    AbortCalculation(ref message);
                    return;
                }

                Autodesk.Map.IM.PlaneGeometry.Line2D ls = _outer._ls.ToLine2D();
                Autodesk.Map.IM.PlaneGeometry.Tolerance tol = Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(((_outer.MapOperations.LineFeatureClass as Autodesk.Map.IM.Data.Table)).Tolerance * 2);

                ls = ls.GetOffsetLine(this._shift);

                if (ls == null || ls.Count == 0)
                {
                    AbortCalculation(ref message);
                    return;
                }

                // The kept range runs from -start to length + end. On a 20-unit offset line, start
                // -2 and end -3 keep 2 to 17, while positive values ask for a range beyond the
                // line's ends. When both are 0 the whole line is kept.
                if (0 != this._startAbscissa || 0 != this._endAbscissa)
                    ls = ls.GetClippedLine(-this._startAbscissa, ls.CalculateLength() + this._endAbscissa);

                // The 2D result is turned back into a LineString with the line feature class's SDO
                // tolerance before drawing.
                Autodesk.Map.IM.Graphic.LineString ls2 = Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(ls, Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(_outer.MapOperations.LineFeatureClass.SDOTolerance));
                string drawingKey = this.DrawingKey;
                _outer.MapOperations.DrawLineStringConditionally(ls2, "", false, drawingKey);
            }


            /// <summary>
            /// Returns an element shifted by the row's shift. An element that is not a circle goes
            /// through Shifted(0, 0, shift). An arc keeps its centre and gets a new radius: the old
            /// radius minus the shift when Radius is positive, plus the shift otherwise, so radius
            /// 10 and shift 3 give 7. A radius at or below the line class tolerance yields an
            /// Undefined element.
            /// </summary>
            private Element ShiftedElement(Element e)
            {
                Element.Circle circ = e as Element.Circle;
                if (circ == null)
                {
                    return e.Shifted(0, 0, this._shift);
                }

                Autodesk.Map.IM.Math.Vector3D v1 = new Autodesk.Map.IM.Math.Vector3D(circ.Arc.Center, circ.P1);
                v1.Length += circ.Radius > 0 ? (-this._shift) : (this._shift);
                if (v1.Length <= ((Autodesk.Map.IM.Data.Table)_outer.MapOperations.LineFeatureClass).Tolerance)
                    return new Element.Undefined();

                // The start, middle and end points are each moved along their ray from the centre
                // to the new radius, and the arc is rebuilt through those three points.
                Autodesk.Map.IM.Math.Vector3D vMiddle = new Autodesk.Map.IM.Math.Vector3D(circ.Arc.Center, circ.GetPointOnElement(circ.Abscissa(circ.P2) / 2).Point3D);
                vMiddle.Length = v1.Length;
                Autodesk.Map.IM.Math.Vector3D v2 = new Autodesk.Map.IM.Math.Vector3D(circ.Arc.Center, circ.P2);
                v2.Length = v1.Length;

                return new Element.Circle(new Autodesk.Map.IM.Math.Point3D(circ.Arc.Center, v1),
                                          new Autodesk.Map.IM.Math.Point3D(circ.Arc.Center, vMiddle),
                                          new Autodesk.Map.IM.Math.Point3D(circ.Arc.Center, v2));
            }


            /// <summary>
            /// Removes whatever this row drew before, so a failed row shows no old line; only the
            /// first failure message is kept.
            /// </summary>
            private void AbortCalculation(ref string message)
            {
                string drawingKey = DrawingKey;
                _outer.MapOperations.RemoveFeatures(drawingKey);

                if (message == null)
                    message = System.String.Format(Construct.Properties.Resources.UnableToCalculate, drawingKey);
            }


            public void Remove()
            {
                string drawingKey = DrawingKey;
                _outer.MapOperations.RemoveFeatures(drawingKey);

                InternalRemove();
            }


            /// <summary>
            /// Keeps the rows contiguous by shifting content up instead of deleting from the
            /// middle. For the bottom row, the cells are reset to plain editable cells with their
            /// handlers detached, then the last list entry and the row key are dropped and the row
            /// count shrinks. Otherwise the next block's label and values are copied in and that
            /// block is removed recursively. For example, removing A from A, B, C leaves A showing
            /// B's data, B showing C's, and C's row deleted.
            /// </summary>
            private void InternalRemove()
            {
                // htRows maps the row key to its matrix row index; a match with RowCount means
                // this block is in the bottom row.
                if (((int)_outer.htRows[this._htKeyRow]) == _outer.matrix.RowCount)
                {
                    for (int i = 0; i < _htKeyCols.Length; i++)
                    {
                        Autodesk.Map.IM.Forms.MatrixCell cell = _outer.GetCell(this._htKeyRow, this._htKeyCols[i]);
                        cell.Readonly = false;
                        cell.Button = false;
                        switch (i)
                        {
                            case 0:
                                cell.ButtonClick -= new System.EventHandler(this.cell_RemoveClick);
                                break;
                            case 1:
                                cell.ButtonClick -= new System.EventHandler(this.cell_StartPointClick);
                                break;
                            case 2:
                                cell.ButtonClick -= new System.EventHandler(this.cell_EndPointClick);
                                break;
                            case 3:
                                cell.ButtonClick -= new System.EventHandler(this.cell_GetOffsetClick);
                                break;
                        }
                        cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
                        cell.ForeColor = FORECOLOR_OF_TEXT;
                        cell.Text = "";
                    }
                    // The entry dropped is the list's last one, which by now is this block,
                    // because list order matches row order.
                    _outer._shiftedLineStrings.RemoveAt(_outer._shiftedLineStrings.Count - 1);
                    _outer.htRows.Remove(this._htKeyRow);
                    _outer.matrix.RowCount--;
                    return;
                }

                ShiftedLineStringBlock feput = null;
                for (int i = 0; i < _outer._shiftedLineStrings.Count - 1; i++)
                {
                    if (_outer._shiftedLineStrings[i] == this)
                    {
                        feput = (ShiftedLineStringBlock)_outer._shiftedLineStrings[i + 1];
                        break;
                    }
                }
                // A block outside the bottom row must have a successor in the list, and
                // Assure.NotNull enforces that.
                Autodesk.Map.IM.Exception.Assure.NotNull(feput);

                // The label, and with it the drawing key, moves along with the data, so this block
                // now owns the line drawn for the next row.
                _outer.SetField(this._htKeyRow, this._htKeyCols[0], _outer.GetField(feput._htKeyRow, this._htKeyCols[0]));
                this._startAbscissa = feput._startAbscissa;
                this._endAbscissa = feput._endAbscissa;
                this._shift = feput._shift;
                this.UpdateMatrixFromMembers();

                feput.InternalRemove();
            }


            /// <summary>
            /// Reads the label cell on every access, so the key follows a label copied by
            /// InternalRemove.
            /// </summary>
            public string DrawingKey
            {
                get
                {
                    return _outer.GetField(this._htKeyRow, this._htKeyCols[0]);
                }
            }


            private void cell_RemoveClick(object sender, System.EventArgs e)
            {
                this._outer.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.RemoveHandler));
            }


            /// <summary>
            /// Removes the row and its drawing and brings the form to the front; the other rows are
            /// not redrawn.
            /// </summary>
            private void RemoveHandler(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
            {
                this.Remove();
                _outer.BringToFront();
            }


            private void cell_StartPointClick(object sender, System.EventArgs e)
            {
                this._outer.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.StartPointClickHandler));
            }


            private void StartPointClickHandler(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
            {
                this.StartPointClick();
            }


            /// <summary>
            /// Turns a picked map point into a start abscissa on the offset line, or on the base
            /// line when the shift is NaN. An irregular pick falls back to the line start. The
            /// closest point on the line decides the case; an interior point gives minus its
            /// abscissa, so a point 40 along gives -40 and the clip starts at 40.
            /// </summary>
            private void StartPointClick()
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                    return;

                if (_outer._ls != null && _outer._ls.Count > 0)
                {
                    // Cell edits are read first, because UpdateMatrixFromMembers below rewrites
                    // every row, and unread edits in the cells would be replaced by older field
                    // values.
                    _outer.UpdateMembersFromMatrix();

                    bool exit;
                    Autodesk.Map.IM.Math.Point3D pos = _outer.MapOperations.SelectPoint(Construct.Properties.Resources.SelectStartPoint, out exit).Point3D;

                    // Check if form has been disposed after selection of a point
                    if (_outer.MapOperations.IsDisposed)
                        return;

                    if (exit == false)
                    {
                        Autodesk.Map.IM.PlaneGeometry.Line2D ls = _outer._ls.ToLine2D();

                        if (!System.Double.IsNaN(this._shift))
                            ls = ls.GetOffsetLine(this._shift);

                        Autodesk.Map.IM.PlaneGeometry.Point2D p = new Autodesk.Map.IM.PlaneGeometry.Point2D(pos.X, pos.Y);
                        if (!p.IsRegular)
                            p = ls.Start;

                        // For a pick beyond the end, with a total length of 100, an end segment of
                        // 30 and a pick 35 along that segment, the start abscissa becomes -35 + 30
                        // - 100 = -105.
                        Autodesk.Map.IM.PlaneGeometry.Point2D p2 = ls.CalculateClosestPoint(p);

                        // For a pick before the start, the value is minus the pick's abscissa on
                        // the first segment, so the clip begins that far before the start.
                        if (p2.Equals(ls.Start))
                        {
                            // For an arc start segment the measured abscissa is first reduced by
                            // the full circumference 2πr. With r = 10 and an abscissa of 60, this
                            // gives 60 - 62.83 = -2.83, so the start is 2.83.
                            if (ls.StartSegment.SegmentType == Autodesk.Map.IM.PlaneGeometry.SegmentType.ArcSegment)
                                this._startAbscissa = -(ls.StartSegment.AbscissaOf(p) - ((Autodesk.Map.IM.PlaneGeometry.ArcSegment2D)ls.StartSegment).Circle.Radius * 2 * System.Math.PI);
                            else
                                this._startAbscissa = -ls.StartSegment.AbscissaOf(p);
                        }
                        else if (p2.Equals(ls.End))
                            this._startAbscissa = -ls.EndSegment.AbscissaOf(p) + ls.EndSegment.CalculateLength() - ls.CalculateLength();
                        else
                            this._startAbscissa = -ls.AbscissaOf(p2, Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(1));
                    }

                    // Redraw and rewrite run even when the pick was exited, so values read from
                    // the cells are shown again.
                    _outer.CalculateAndDraw();
                    _outer.UpdateMatrixFromMembers();
                }
            }


            private void cell_EndPointClick(object sender, System.EventArgs e)
            {
                this._outer.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.EndPointClickHandler));
            }


            private void EndPointClickHandler(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
            {
                this.EndPointClick();
            }


            /// <summary>
            /// Mirrors StartPointClick for the end abscissa, falling back to the line end for an
            /// irregular pick. An interior pick gives its abscissa minus the length, so 70 along a
            /// 100-long line gives -30 and the clip ends at 70. A pick 5 beyond the end along the
            /// last segment gives +5, extending the range to 105.
            /// </summary>
            private void EndPointClick()
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                    return;

                if (_outer._ls != null && _outer._ls.Count > 0)
                {
                    _outer.UpdateMembersFromMatrix();

                    bool exit;
                    Autodesk.Map.IM.Math.Point3D pos = _outer.MapOperations.SelectPoint(Construct.Properties.Resources.SelectEndPoint, out exit).Point3D;
                    // Check if form has been disposed after selection of a point
                    if (_outer.MapOperations.IsDisposed)
                        return;

                    if (exit == false)
                    {
                        Autodesk.Map.IM.PlaneGeometry.Line2D ls = _outer._ls.ToLine2D();

                        if (!System.Double.IsNaN(this._shift))
                            ls = ls.GetOffsetLine(this._shift);

                        Autodesk.Map.IM.PlaneGeometry.Point2D p = new Autodesk.Map.IM.PlaneGeometry.Point2D(pos.X, pos.Y);
                        if (!p.IsRegular)
                            p = ls.End;

                        Autodesk.Map.IM.PlaneGeometry.Point2D p2 = ls.CalculateClosestPoint(p);

                        if (p2.Equals(ls.Start))
                        {
                            // Before the start, the value is the start segment abscissa minus the
                            // total length, so the clip ends at that abscissa; an arc start
                            // segment again subtracts its circumference first.
                            if (ls.StartSegment.SegmentType == Autodesk.Map.IM.PlaneGeometry.SegmentType.ArcSegment)
                                this._endAbscissa = -ls.CalculateLength() + (ls.StartSegment.AbscissaOf(p) - ((Autodesk.Map.IM.PlaneGeometry.ArcSegment2D)ls.StartSegment).Circle.Radius * 2 * System.Math.PI);
                            else
                                this._endAbscissa = -ls.CalculateLength() + ls.StartSegment.AbscissaOf(p);
                        }
                        else if (p2.Equals(ls.End))
                            this._endAbscissa = ls.EndSegment.AbscissaOf(p) - ls.EndSegment.CalculateLength();
                        else
                            this._endAbscissa = ls.AbscissaOf(p2, Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(1)) - ls.CalculateLength();
                    }

                    _outer.CalculateAndDraw();
                    _outer.UpdateMatrixFromMembers();
                }
            }


            private void cell_GetOffsetClick(object sender, System.EventArgs e)
            {
                this._outer.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(this.GetOffsetClickHandler));
            }


            private void GetOffsetClickHandler(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
            {
                this.GetOffsetClick();
            }


            /// <summary>
            /// Asks for a shift distance measured from the base line's first vertex, clamps it to
            /// 1e9 with its sign kept, and redraws. A NaN result passes the clamp unchanged and
            /// makes this row skip drawing.
            /// </summary>
            private void GetOffsetClick()
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                    return;

                if (_outer._ls != null)
                {
                    _outer.UpdateMembersFromMatrix();

                    Autodesk.Map.IM.Graphic.LinePoint l2p = _outer._ls[0];
                    this._shift = _outer.MapOperations.SelectDistance(Construct.Properties.Resources.SelectDistance, new Autodesk.Map.IM.Math.Point3D(l2p.X, l2p.Y, 0));
                    if (System.Math.Abs(this._shift) > 1e9)
                        this._shift = System.Math.Sign(this._shift) * 1e9;

                    // Check if the form has been disposed after a user selection
                    if (_outer.MapOperations.IsDisposed)
                        return;

                    _outer.CalculateAndDraw();
                    _outer.UpdateMatrixFromMembers();
                }
            }
        }
    } // end class
} // end namespace
