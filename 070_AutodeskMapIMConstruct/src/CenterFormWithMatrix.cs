/*
 * Builds a form that averages map-picked points into one center point and saves that center as
 * point features. The user picks points; each one becomes a PointBlock that owns one matrix row,
 * keyed from 1000 upward, and one drawing on the map. Every action reads the cells into the
 * blocks, calls CalculateAndDraw, then writes the results back, so typed edits are never lost. The
 * center is drawn under key 1, and ClickSave later inserts the features found under that key.
 * _pointBlocks always lists blocks in the same order as their rows, which the row-shifting removal
 * in PointBlock depends on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Construct {
	public class CenterFormWithMatrix : MatrixForm {
		/// <summary>
		/// Row keys (1 = center, 3 = read-only separator) and column keys (100 = label/button,
		/// 101–103 = coordinates) index htRows and htColumns. The literal numbers used in the code
		/// below are these same keys.
		/// </summary>
		private const int HT_KEY_CENTER = 1;
		private const int HT_KEY_READONLY_ROW = 3;
		private const int HT_KEY_NAME_OF_ROWS = 100;
		private const int HT_KEY_X_COORDINATE = 101;
		private const int HT_KEY_Y_COORDINATE = 102;
		private const int HT_KEY_Z_COORDINATE = 103;

		/// <summary>
		/// Holds PointBlock instances in row order; InternalRemove relies on the last list entry
		/// owning the last matrix row.
		/// </summary>
		private IList _pointBlocks = new ArrayList();
		private Element _centerPoint;
		/// <summary>
		/// Reset to 1000 by ClickNew and increased once per added block, so each block gets a row
		/// key that has not been used since the last reset.
		/// </summary>
		private int _nextHashtableKey;

		private MenuItem menuViewHighlightElement = new MenuItem();
		private MenuItem menuElements = new MenuItem();
		private MenuItem menuBaseElement = new MenuItem();
		protected ToolBarButton tbbCalculate = new ToolBarButton();
		protected ToolBarButton tbbNew = new ToolBarButton();
		protected ToolBarButton tbbSave = new ToolBarButton();
		private MenuItem menuSave = new MenuItem();
		private MenuItem menuAddElement = new MenuItem();

		public CenterFormWithMatrix(Document doc)
			: base(doc) {
			InitializeComponent();

			if (DesignMode) {
				return;
			}

			InitializeMatrix();
			// A temporary row is filled like a point row, with a two-digit sample label and
			// buttons in columns 1 and 3. SetSizeForMatrix can then size the matrix for real point
			// rows before the row is taken away again.
			matrix.RowCount++;
			for (int j = 1; j <= matrix.ColCount; ++j) {
				MatrixCell matrixCell = matrix.Cell(matrix.RowCount, j);

				if (j == 1) {
					matrixCell.Text = string.Format(Resources.MatrixPoint, 99);
					matrixCell.Readonly = true;
				} else {
					matrixCell.Readonly = false;
				}
				if (j == 1 || j == 3) {
					matrixCell.Button = true;
				}
			}
			SetSizeForMatrix();
			matrix.RowCount--;


			InitializeForm();

			HelpUrl = Resources.help_CenterFormWithMatrix;

			tbbCalculate.Click += new EventHandler(tbbCalculate_Click);
			tbbNew.Click += new EventHandler(tbbNew_Click);
			tbbSave.Click += new EventHandler(tbbSave_Click);
			tbbInfo.Click += new EventHandler(tbbInfo_Click);
			menuFileImport.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuFileImport_Click);
			menuFileExport.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuFileExport_Click);
			menuCalculateIntersection.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuCalculateIntersection_Click);
			menuHelpDynamical.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuHelpDynamical_Click);
			buttonCalculate.Click += new EventHandler(buttonCalculate_Click);
			buttonNew.Click += new EventHandler(buttonNew_Click);
			buttonSaveFeatureBis.Click += new System.EventHandler(this.buttonAdd_Click);
			buttonSaveFeature.Click += new System.EventHandler(this.buttonSaveFeature_Click);

			this.Text = Resources.TitleCenter;
			buttonNew.Text = Resources.ButtonNew;
			buttonCalculate.Text = Resources.ButtonCalculate;
			buttonSaveFeatureBis.Text = Resources.ButtonAdd;
			buttonSaveFeature.Visible = true;
			buttonSaveFeature.Text = Resources.ButtonSaveFeature;
		}

		/// <summary>
		/// Opens the form only after the CoGo data model exists and the first point picking
		/// succeeds. If ClickNew returns false (cancel, disposal or a busy select operation),
		/// MapOperations is disposed instead of showing an empty form.
		/// </summary>
		public void Show() {
			if (!MapOperations.EnsureCoGoDataModel(true)) {
				return;
			}
			if (ClickNew()) {
				base.Show();
			} else {
				MapOperations.Dispose();
			}
		}

		protected override int ReservedRowCount {
			get {
				return 5;
			}
		}

		/// <summary>
		/// Computes the center as the plain mean of every defined block point, skipping undefined
		/// ones. For (0,0,0) and (2,4,6) it gives (1,2,3). Global calculation settings and map
		/// auto-regeneration are switched off for the run and restored in the finally block, even
		/// if drawing throws.
		/// </summary>
		public override void CalculateAndDraw() {
			bool wasAutoRegenerate = false;
			double tolerance = Calculations.Tolerance;
			bool safeModus = Calculations.SafeModus;
			try {
				wasAutoRegenerate = MapOperations.MapLogic.AutoRegenerate;
				MapOperations.MapLogic.AutoRegenerate = false;
				Calculations.Tolerance = 0.0000000001;
				Calculations.SafeModus = false;
				string text = null;
				double sumX = 0.0;
				double sumY = 0.0;
				double sumZ = 0.0;
				int pointCount = 0;
				foreach (PointBlock pointBlock in _pointBlocks) {
					if (pointBlock.Point.IsDefined()) {
						sumX += pointBlock.Point.X;
						sumY += pointBlock.Point.Y;
						sumZ += pointBlock.Point.Z;
						pointCount++;
					}
					// Each block is redrawn, including ones with undefined points, so every map
					// drawing follows its current row label and point.
					pointBlock.Draw();
				}
				// With no defined point, the center becomes undefined and an explanation is shown;
				// otherwise the information text is cleared to an empty string.
				if (pointCount == 0) {
					text = Resources.UnableToCalculateCenterPoint;
					_centerPoint = new Element.Undefined();
				} else {
					_centerPoint = new Element.Point(new Point3D(sumX / pointCount, sumY / pointCount, sumZ / pointCount));
				}
				SetInformationText(text ?? "");
				string title = Resources.TitleCenter;
				// The center is drawn only from two points on. With a single point it would lie on
				// that point, so key 1 is cleared instead, although _centerPoint still holds that
				// point.
				if (pointCount > 1) {
					MapOperations.DrawElementConditionally(_centerPoint, title, false, title, title, 1);
				} else {
					MapOperations.RemoveFeatures(1);
				}
			} finally {
				Calculations.SafeModus = safeModus;
				Calculations.Tolerance = tolerance;
				if (wasAutoRegenerate) {
					MapOperations.MapLogic.AutoRegenerate = true;
					// Regeneration is replayed from the modification log only if it was on before,
					// so drawings made while it was off appear in one pass.
					MapOperations.MapLogic.RegenenerateFromModificationLog();
				}
			}
			// Outside the web product, focus goes back to the map and the form is raised above it
			// again.
			if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning && Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus)) {
				Application.MapInterface.SetFocus();
				BringToFront();
			}
		}

		public override void UpdateMembersFromMatrix() {
			foreach (PointBlock pointBlock in _pointBlocks) {
				pointBlock.UpdateMembersFromMatrix();
			}
		}

		/// <summary>
		/// Fills the center row. Undefined coordinates are written as NaN, and elevation is shown
		/// only when the connection's default dimension is 3.
		/// </summary>
		public override void UpdateMatrixFromMembers() {
			SetFieldDouble(1, 101, _centerPoint.P1.IsDefined() ? _centerPoint.P1.X : double.NaN);
			SetFieldDouble(1, 102, _centerPoint.P1.IsDefined() ? _centerPoint.P1.Y : double.NaN);
			SetFieldDouble(1, 103, Document.Connection.DefaultDimension == 3 ? _centerPoint.P1.Z : double.NaN);
			foreach (PointBlock pointBlock in _pointBlocks) {
				pointBlock.UpdateMatrixFromMembers();
			}
			Refresh();
		}

		protected void ClickHighlightElement(object sender, Forms.Events.InteractionEventArgs e) {
			MapOperations.UnHighlightFeatures();
			MapOperations.HighlightFeaturesAndZoom(1);
			BringToFront();
		}

		/// <summary>
		/// Same read, calculate, write order as ClickCalculate, without the select-operation check.
		/// </summary>
		protected override void ClickUpdateGraphic() {
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Reads cells first so hand-typed coordinates are used, then writes results back. Swapping
		/// these steps would overwrite the user's edits with stale values.
		/// </summary>
		private void ClickCalculate(object sender, Forms.Events.InteractionEventArgs e) {
			if (!MapOperations.TestForSelectOperationInteractive()) {
				return;
			}

			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}
		/// <summary>
		/// Appends more points to the existing set. The cancel flag is not checked, so the loop
		/// ends only when an undefined point comes back, or returns early if MapOperations was
		/// disposed.
		/// </summary>
		private void ClickAdd(object sender, Forms.Events.InteractionEventArgs e) {
			if (!MapOperations.TestForSelectOperationInteractive()) {
				return;
			}

			UpdateMembersFromMatrix();

			MapOperations.MapLogic.WriteMessage(Resources.SelectPoints);
			while (true) {
				bool cancel;
				Point3D point = MapOperations.SelectPoint(Resources.SelectPoints, out cancel).Point3D;
				if (MapOperations.IsDisposed) {
					return;
				}

				if (!point.IsDefined()) {
					break;
				}
				// Each new block takes the next key: 1003 after blocks 1000–1002, which the block
				// shows as index 4.
				PointBlock point2 = new PointBlock(this, _nextHashtableKey++, new int[4] { 100, 101, 102, 103 }, point);
				_pointBlocks.Add(point2);
				point2.UpdateMatrixFromMembers();
				point2.Draw();
			}

			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

		/// <summary>
		/// Starts over: clears the center, removes every block, resets keys, wipes drawings, then
		/// lets the user pick a fresh set. Returns false on cancel, which makes Show dispose
		/// MapOperations.
		/// </summary>
		protected override bool ClickNew() {
			if (!MapOperations.TestForSelectOperationInteractive()) {
				return false;
			}

			_centerPoint = new Element.Undefined();
			// Removing from the last block backwards means each Remove hits the last matrix row.
			// That takes the short path in InternalRemove, with no label shifting.
			for (int index = _pointBlocks.Count - 1; index >= 0; index--) {
				((PointBlock)_pointBlocks[index]).Remove();
			}
			_nextHashtableKey = 1000;
			UpdateMatrixFromMembers();
			SetInformationText(null);
			MapOperations.RemoveAllFeatures();
			while (true) {
				bool cancel;
				Point3D point = MapOperations.SelectPoint(Resources.SelectPoints, out cancel).Point3D;
				// Unlike ClickAdd, cancel here aborts the whole new set; an undefined point
				// without cancel just ends picking.
				if (cancel || MapOperations.IsDisposed) {
					return false;
				}
				if (!point.IsDefined()) {
					break;
				}
				PointBlock point2 = new PointBlock(this, _nextHashtableKey++, new int[4] { 100, 101, 102, 103 }, point);
				_pointBlocks.Add(point2);
				// Rows are not written one by one here; the UpdateMatrixFromMembers call after
				// CalculateAndDraw fills them all.
				point2.Draw();
			}
			// Loads the combo box with point feature classes, which is where
			// GetSelectedInsertFunction later takes its target from.
			PopulateComboBox(FeatureClassType.Point);

			CalculateAndDraw();
			UpdateMatrixFromMembers();
			BringToFront();
			return true;
		}

		/// <summary>
		/// Turns the drawn center into saved features. The form is disabled throughout, and the
		/// finally block re-enables it, including after the early return. Exceptions that
		/// HandleException does not accept are rethrown.
		/// </summary>
		protected override void ClickSave() {
			try {
				Enabled = false;

				Func<Geometry, Feature> selectedInsertFunction = GetSelectedInsertFunction();
				if (selectedInsertFunction == null) {
					return;
				}
				// Features under key 1 are the center drawings; only those in the point feature
				// class are passed to the insert function, and null results are dropped.
				IList features = MapOperations.GetFeatures(1);

				FeatureClass pointFeatureClass = MapOperations.PointFeatureClass;
				var res = new List<Feature>();
				foreach (Feature item in features) {
					if (item.FeatureClass.ID == pointFeatureClass.ID) {
						var feature = selectedInsertFunction(item.Geometry);
						if (feature != null)
							res.Add(feature);
					}
				}
				CreateReport(res);

				OpenGenericMask(res);
			} catch (System.Exception e) {
				if (!e.HandleException(Document, Resources.Construct)) {
					throw;
				}
			} finally {
				Enabled = true;
			}
		}

		/// <summary>
		/// Writes one report entry per saved feature. A non-point geometry is reported with NaN
		/// coordinates. The source points are taken from the blocks' defined points, each with FID
		/// -1 and no class name, since they are picked points rather than stored features.
		/// </summary>
		private void CreateReport(IList features) {
			foreach (Feature item in features) {
				string title = Resources.TitleCenter;
				Point3D point3D = new Point3D(double.NaN, double.NaN, double.NaN);
				if (item.Geometry is Graphic.Point point) {
					point3D = new Point3D(point.X, point.Y, point.Z);
				}
				ArrayList points = new ArrayList();
				ArrayList pointFids = new ArrayList();
				ArrayList pointFeatureClassNames = new ArrayList();
				foreach (PointBlock pointBlock in _pointBlocks) {
					if (pointBlock.Point.IsDefined()) {
						points.Add(pointBlock.Point);
						pointFids.Add(-1L);
						pointFeatureClassNames.Add(null);
					}
				}
				Report.InsertTBReportCenter(Document, title, 0L, OmegaGui, item.FeatureClass.Caption, item.FID, point3D, points, pointFids, pointFeatureClassNames, Clockwise ? "Clockwise" : "Counter-clockwise", GuiUnit.ToString(), Precision);
			}
		}

		/// <summary>
		/// Resets the row and column key tables and rebuilds the fixed layout: four keyed columns,
		/// the center row, and a grey read-only separator row. It also adds context-menu entries
		/// and the center row's highlight button, shown as an image on desktop and an icon path on
		/// web.
		/// </summary>
		private void InitializeMatrix() {
			htRows.Clear();
			htColumns.Clear();
			matrix.RowCount = 1;
			matrix.ColCount = 0;

			Menu contextMenu = matrix.ContextMenu;
			contextMenu.MenuItems.Add(menuAddElement, Resources.MenuAdd);
			menuAddElement.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuAddElement_Click);
			contextMenu.MenuItems.Add(new MenuItem(), "-");
			contextMenu.MenuItems.Add(menuCalculateIntersection, Resources.MenuCalculate);
			contextMenu.MenuItems.Add(new MenuItem(), "-");
			contextMenu.MenuItems.Add(menuSave, Resources.MenuSave);
			menuSave.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuSave_Click);

			matrix.BorderStyle = BorderStyle.Fixed3D;
			AddColumn(100, "", 120);
			AddColumn(101, Resources.MatrixEasting, 120);
			AddColumn(102, Resources.MatrixNorthing, 120);
			AddColumn(103, Resources.MatrixElevation, 120);

			AddRow(1, Resources.TitleCenter, "", true);
			AddRow(3, "", "", true);

			MatrixCell cell;
			int[] array = new int[4] { 100, 101, 102, 103 };
			foreach (int col in array) {
				cell = GetCell(3, col);
				cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_ROW;
			}

			cell = GetCell(1, 100);
			cell.Button = true;
			cell.ButtonClick += new EventHandler(cell_HighlightElementClick);
			if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) {
				cell.Desktop.Button.Image = Highlight;
				cell.Desktop.Button.Text = string.Empty;
			} else {
				cell.WebIconFilePath = MatrixForm.WebHighlightImgName;
			}
		}

		protected override void MatrixForm_InitMenu(object sender, Forms.Events.MenuEventArgs e) {
			e.Menu.MenuItems.Add(menuFile, Resources.MenuFile);
			menuFile.MenuItems.Add(menuFileNew, Resources.MenuNew);
			menuFile.MenuItems.Add(new MenuItem(), "-");
			menuFile.MenuItems.Add(menuFileSave, Resources.MenuSave);
			menuFile.MenuItems.Add(new MenuItem(), "-");
			menuFile.MenuItems.Add(menuFileClose, Resources.MenuClose);
			e.Menu.MenuItems.Add(menuView, Resources.MenuView);
			menuView.MenuItems.Add(menuViewHighlightElement, Resources.MenuHighlightCenter);
			menuViewHighlightElement.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(menuViewHighlightElement_Click);
			e.Menu.MenuItems.Add(menuCalculate, Resources.MenuCalculate);
			menuCalculate.MenuItems.Add(menuCalculateIntersection, Resources.MenuCalculate);
			e.Menu.MenuItems.Add(menuHelp, Resources.MenuHelp);
			menuHelp.MenuItems.Add(menuHelpDynamical, Resources.MenuDynamicalHelp);
		}

		protected override void MatrixForm_Load(object sender, EventArgs e) {
			base.MatrixForm_Load(sender, e);
		}

		private void tbbCalculate_Click(object sender, EventArgs e) {
			Application.Interaction(ClickCalculate);
		}

		private void tbbNew_Click(object sender, EventArgs e) {
			Application.Interaction(ClickNew);
		}

		private void tbbSave_Click(object sender, EventArgs e) {
			Application.Interaction(ClickSave);
		}

		private void tbbInfo_Click(object sender, EventArgs e) {
		}

		private void menuFileSaveFeatures_Click(object sender, Forms.Events.MenuItemClickEventArgs e) {
			Application.Interaction(ClickSave);
		}

		private void menuViewHighlightElement_Click(object sender, Forms.Events.MenuItemClickEventArgs e) {
			Application.Interaction(ClickHighlightElement);
		}

		/// <summary>
		/// Calls ClickCalculate directly rather than through Application.Interaction;
		/// ClickCalculate does not use its event arguments, so null is passed.
		/// </summary>
		protected override void menuCalculateIntersection_Click(object sender, Forms.Events.MenuItemClickEventArgs e) {
			ClickCalculate(sender, null);
		}

		private void menuHelpDynamical_Click(object sender, Forms.Events.MenuItemClickEventArgs e) {
		}

		private void menuAddElement_Click(object sender, Forms.Events.MenuItemClickEventArgs e) {
			Application.Interaction(ClickAdd);
		}

		private void menuSave_Click(object sender, Forms.Events.MenuItemClickEventArgs e) {
			Application.Interaction(ClickSave);
		}

		private void cell_HighlightElementClick(object sender, EventArgs e) {
			Application.Interaction(ClickHighlightElement);
		}

		private void buttonCalculate_Click(object sender, EventArgs e) {
			Application.Interaction(ClickCalculate);
		}

		private void buttonNew_Click(object sender, EventArgs e) {
			Application.Interaction(ClickNew);
		}

		private void buttonSaveFeature_Click(object sender, System.EventArgs e) {
			Application.Interaction(ClickSave);
		}

		private void buttonAdd_Click(object sender, System.EventArgs e) {
			Application.Interaction(ClickAdd);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CenterFormWithMatrix));
			resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
			ContainerName = "CenterFormWithMatrix";
		}

		/// <summary>
		/// One picked point and the matrix row it owns. The row key is fixed for the block's
		/// lifetime, while the point, index and label text can be taken over from the following
		/// block during removal.
		/// </summary>
		private class PointBlock {
			private CenterFormWithMatrix _outer;
			private int _index;
			private int _htKeyRow;
			private int[] _htKeyCols;
			private Point3D _point;

			public PointBlock(CenterFormWithMatrix outer, int htKeyRow, int[] htKeyCols, Point3D point) {
				_outer = outer;
				_htKeyRow = htKeyRow;
				_htKeyCols = htKeyCols;
				// Row key 1000 gives index 1, key 1004 gives index 5. The index numbers the row
				// label and the map label.
				_index = _htKeyRow + 1 - 1000;
				_point = point;

				AddToMatrix();
			}

			/// <summary>
			/// First column gets a read-only remove button, and the Northing column a button that
			/// re-picks the point. The image versus web-icon choice matches the center row.
			/// </summary>
			private void AddToMatrix() {
				_outer.AddRow(_htKeyRow, string.Format(Resources.MatrixPoint, _index));
				MatrixCell cell = _outer.GetCell(_htKeyRow, _htKeyCols[0]);
				cell.Readonly = true;
				cell.Button = true;
				cell.ButtonClick += new EventHandler(cell_RemoveClick);
				if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) {
					cell.Desktop.Button.Image = _outer.ConstructRemove;
					cell.Desktop.Button.Text = string.Empty;
				} else {
					cell.WebIconFilePath = MatrixForm.WebConstructRemoveImgName;
				}

				cell = _outer.GetCell(_htKeyRow, _htKeyCols[2]);
				cell.Button = true;
				cell.ButtonClick += new EventHandler(cell_GetPointClick);
				if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) {
					cell.Desktop.Button.Image = _outer.GetGeometry;
					cell.Desktop.Button.Text = string.Empty;
				} else {
					cell.WebIconFilePath = MatrixForm.WebGetGeometryImgName;
				}
			}

			private void cell_GetPointClick(object sender, EventArgs e) {
				_outer.Application.Interaction(GetPointClick);
			}

			/// <summary>
			/// Re-picks this block's point. Cells are read first so other rows' edits survive; on
			/// cancel the old point is kept, but the center is still recalculated and all rows are
			/// rewritten.
			/// </summary>
			private void GetPointClick(object sender, Forms.Events.InteractionEventArgs e) {
				if (!_outer.MapOperations.TestForSelectOperationInteractive()) {
					return;
				}

				_outer.UpdateMembersFromMatrix();
				Point3D point = _outer.MapOperations.SelectPoint(Resources.SelectPoint, out var cancel).Point3D;

				if (_outer.MapOperations.IsDisposed) {
					return;
				}
				if (!cancel) {
					_point = point;
				}

				_outer.CalculateAndDraw();
				_outer.UpdateMatrixFromMembers();
			}

			private void cell_RemoveClick(object sender, EventArgs e) {
				_outer.Application.Interaction(RemoveClick);
			}

			private void RemoveClick(object sender, Forms.Events.InteractionEventArgs e) {
				Remove();
			}

			/// <summary>
			/// Reads the three coordinate cells. A cell that is blank or not a number yields
			/// whatever GetFieldDouble returns for it, which decides whether the point still counts
			/// as defined.
			/// </summary>
			public void UpdateMembersFromMatrix() {
				_point = new Point3D(_outer.GetFieldDouble(_htKeyRow, _htKeyCols[1]), _outer.GetFieldDouble(_htKeyRow, _htKeyCols[2]), _outer.GetFieldDouble(_htKeyRow, _htKeyCols[3]));
			}

			public void UpdateMatrixFromMembers() {
				_outer.SetFieldDouble(_htKeyRow, _htKeyCols[1], _point.X);
				_outer.SetFieldDouble(_htKeyRow, _htKeyCols[2], _point.Y);
				_outer.SetFieldDouble(_htKeyRow, _htKeyCols[3], _point.Z);

				MatrixCell cell = _outer.GetCell(_htKeyRow, _htKeyCols[0]);
				// Rows with an undefined point are dimmed to show they are left out of the
				// average.
				if (_point.IsDefined()) {
					cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
				} else {
					cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
				}
			}

			public void Draw() {
				// Wraps the single point as an element; the second point and the distance are NaN,
				// and the tolerance is 1E-10.
				Element element = Element.CreateElement(_point, new Point3D(double.NaN, double.NaN, double.NaN), double.NaN, false, 1E-10);
				string text = string.Format(Resources.LabelPoint, _index);
				_outer.MapOperations.DrawElementConditionally(element, text, false, text, text, DrawingKey);
			}

			/// <summary>
			/// Deletes this block's map drawing under its current label key before rows shift. Then
			/// it recalculates, rewrites the rows and resizes the matrix for the lower row count.
			/// </summary>
			public void Remove() {
				_outer.UpdateMembersFromMatrix();
				_outer.MapOperations.RemoveFeatures(DrawingKey);
				InternalRemove();
				_outer.CalculateAndDraw();
				_outer.UpdateMatrixFromMembers();
				_outer.matrix_Resize(null, null);
			}

			private void InternalRemove() {
				// Short path: this block owns the last matrix row. Its cells are reset to plain
				// editable blank cells with their button handlers removed. Then the last list
				// entry, its row key and the last row are dropped.
				if ((int)_outer.htRows[_htKeyRow] == _outer.matrix.RowCount) {
					for (int i = 0; i < _htKeyCols.Length; i++) {
						MatrixCell cell = _outer.GetCell(_htKeyRow, _htKeyCols[i]);
						cell.Readonly = false;
						cell.Button = false;

						switch (i) {
							case 0:
								cell.ButtonClick -= new System.EventHandler(cell_RemoveClick);
								break;
							case 2:
								cell.ButtonClick -= new System.EventHandler(cell_GetPointClick);
								break;
						}
						cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;
						cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
						cell.Text = "";
					}
					_outer._pointBlocks.RemoveAt(_outer._pointBlocks.Count - 1);
					_outer.htRows.Remove(_htKeyRow);
					_outer.matrix.RowCount--;
					return;
				}
				PointBlock pointBlock = null;
				// Otherwise the block takes over the next block's label, point and index, and then
				// removes that next block the same way. Removing row 2 of rows 1–3 leaves row 2
				// showing the former row 3 data, and the last row goes away.
				for (int j = 0; j < _outer._pointBlocks.Count - 1; j++) {
					if (_outer._pointBlocks[j] == this) {
						pointBlock = (PointBlock)_outer._pointBlocks[j + 1];
						break;
					}
				}
				Assure.NotNull(pointBlock);
				_outer.SetField(_htKeyRow, _htKeyCols[0], _outer.GetField(pointBlock._htKeyRow, _htKeyCols[0]));
				_point = pointBlock._point;
				_index = pointBlock._index;
				pointBlock.InternalRemove();
			}

			/// <summary>
			/// The label text in the first cell doubles as the map drawing key, so a label copied
			/// during removal carries the drawing's identity with it.
			/// </summary>
			public string DrawingKey {
				get {
					return _outer.GetField(_htKeyRow, _htKeyCols[0]);
				}
			}

			public Point3D Point {
				get {
					return _point;
				}
			}
		}
	}
}
