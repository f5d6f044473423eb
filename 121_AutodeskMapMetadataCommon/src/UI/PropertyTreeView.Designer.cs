namespace Autodesk.Map.Metadata.Common.UI
{
	partial class PropertyTreeView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyTreeView));
			this._contentTimer = new System.Windows.Forms.Timer(this.components);
			this._dataGridView = new Autodesk.Map.Metadata.Common.UI.CustomDataGridView();
			this._columnProperty = new Autodesk.Map.Metadata.Common.UI.PropertyTreeViewColumn();
			this._columnValue = new Autodesk.Map.Metadata.Common.UI.PropertyTreeViewColumn();
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _contentTimer
			// 
			this._contentTimer.Interval = 1000;
			this._contentTimer.Tick += new System.EventHandler(this._toolTipTimer_Tick);
			// 
			// _dataGridView
			// 
			this._dataGridView.AllowDrop = true;
			this._dataGridView.AllowUserToAddRows = false;
			this._dataGridView.AllowUserToDeleteRows = false;
			this._dataGridView.AllowUserToResizeRows = false;
			this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
			this._dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._columnProperty,
            this._columnValue});
			resources.ApplyResources(this._dataGridView, "_dataGridView");
			this._dataGridView.MultiSelect = false;
			this._dataGridView.Name = "_dataGridView";
			this._dataGridView.RowHeadersVisible = false;
			this._dataGridView.RowTemplate.Height = 20;
			this._dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this._dataGridView.VirtualMode = true;
			this._dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._dataGridView_CellBeginEdit);
			this._dataGridView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this._dataGridView_QueryContinueDrag);
			this._dataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseDown);
			this._dataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this._dataGridView_DragOver);
			this._dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridView_CellClick);
			this._dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridView_CellDoubleClick);
			this._dataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dataGridView_MouseMove);
			this._dataGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this._dataGridView_RowPrePaint);
			this._dataGridView.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseMove);
			this._dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this._dataGridView_CellValueNeeded);
			this._dataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._dataGridView_CellPainting);
			this._dataGridView.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this._dataGridView_CellContextMenuStripNeeded);
			this._dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._dataGridView_CellFormatting);
			this._dataGridView.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this._dataGridView_CellParsing);
			this._dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this._dataGridView_CellValidating);
			this._dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridView_CellEndEdit);
			this._dataGridView.MouseLeave += new System.EventHandler(this._dataGridView_MouseLeave);
			this._dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this._dataGridView_DataError);
			this._dataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this._dataGridView_CellValuePushed);
			this._dataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this._dataGridView_DragDrop);
			this._dataGridView.CurrentCellChanged += new System.EventHandler(this._dataGridView_CurrentCellChanged);
			this._dataGridView.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this._dataGridView_CellToolTipTextNeeded);
			this._dataGridView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this._dataGridView_GiveFeedback);
			// 
			// _columnProperty
			// 
			resources.ApplyResources(this._columnProperty, "_columnProperty");
			this._columnProperty.Name = "_columnProperty";
			this._columnProperty.ReadOnly = true;
			// 
			// _columnValue
			// 
			resources.ApplyResources(this._columnValue, "_columnValue");
			this._columnValue.Name = "_columnValue";
			// 
			// PropertyTreeView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this._dataGridView);
			this.Name = "PropertyTreeView";
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.Timer _contentTimer;
        private Autodesk.Map.Metadata.Common.UI.PropertyTreeViewColumn _columnProperty;
        private Autodesk.Map.Metadata.Common.UI.PropertyTreeViewColumn _columnValue;
        private Autodesk.Map.Metadata.Common.UI.CustomDataGridView _dataGridView;
	}
}
