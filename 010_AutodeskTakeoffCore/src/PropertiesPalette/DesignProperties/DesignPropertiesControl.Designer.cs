using System;

namespace Autodesk.Takeoff.Core.PropertiesPalette.DesignProperties
{
    public class DesignPropertiesControl : Autodesk.Takeoff.Core.PropertiesPalette.Common.Control.PropertiesTreeList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignPropertiesControl));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // DesignPropertiesControl
            // 
            this.OptionsBehavior.ImmediateEditor = false;
            this.OptionsBehavior.MoveOnEdit = false;
            this.OptionsBehavior.ShowToolTips = false;
            this.OptionsMenu.EnableColumnMenu = false;
            this.OptionsMenu.EnableFooterMenu = false;
            this.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.OptionsSelection.MultiSelect = true;
            this.OptionsView.AutoWidth = false;
            this.OptionsView.ShowFocusedFrame = false;
            this.OptionsView.ShowHorzLines = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowVertLines = false;
            resources.ApplyResources(this, "$this");
            this.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public DesignPropertiesControl(Autodesk.Takeoff.Common.Interfaces.ITakeoffCore takeoffCore)
            : base(takeoffCore)
		{
            InitializeComponent();
            InitializeLayout();
            InitializeMembers(takeoffCore);
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(DesignPropertiesControl_MouseDown);
        }

        private void InitializeMembers(Autodesk.Takeoff.Common.Interfaces.ITakeoffCore takeoffCore)
        {
            NoneAvailable = true;

            mEditorContextMenu = new Autodesk.Takeoff.Utilities.Controls.TakeoffContextMenuStrip();

            mCopyItem = mEditorContextMenu.AddMenuItem(Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_CONTEXT_COPY,
                    new EventHandler(OnCopyMenuClick));
            mResetCellItem = mEditorContextMenu.AddMenuItem(Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_CONTEXT_RESETCELL,
                    new EventHandler(OnResetCellMenuClick));
            mEditorContextMenu.AddSeparator();
            mPropertiesItem = mEditorContextMenu.AddMenuItem(Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_CONTEXT_PROPERTIES,
                    new EventHandler(OnPropertiesMenuClick));
        }

        private void InitializeLayout()
        {
            Appearance.Empty.BackColor              = CommonBackColor.Color;
            Appearance.Empty.Options.UseBackColor   = true;
            Appearance.HorzLine.BackColor           = System.Drawing.Color.White;
            Appearance.HorzLine.Options.UseBackColor= true;
            Appearance.Row.BackColor                = CommonBackColor.Color;
            Appearance.Row.Options.UseBackColor     = true;
            Appearance.VertLine.BackColor           = System.Drawing.Color.White;
            Appearance.VertLine.Options.UseBackColor= true;

            // To highlight the selected cell
            this.Appearance.FocusedCell.BackColor   = CommonBackColor.Color;
            this.OptionsBehavior.ImmediateEditor    = false;
            this.OptionsSelection.MultiSelect       = false;
            this.OptionsSelection.EnableAppearanceFocusedCell = true;
            this.OptionsSelection.EnableAppearanceFocusedRow = false;
        }

        internal override Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils.PropertyEditor
             CreatePropertyEditor(Autodesk.Takeoff.Common.Interfaces.ITakeoffCore takeoffCore)
        {
            return new DesignPropertyEditor(takeoffCore);
        }

        private void DesignPropertiesControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.ContextMenuStrip = null;

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                DevExpress.XtraTreeList.TreeListHitInfo hitInfo = CalcHitInfo(e.Location);
                if (hitInfo == null)
                {
                    return;
                }
                if (PropsCount > 0)
                {
                    if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
                    {
                        ValidateContextMenu();

                        this.ContextMenuStrip = mEditorContextMenu;
                    }
                    else if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column ||
                        hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.BehindColumn ||
                        hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge ||
                        hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnButton)
                    {
                        this.ContextMenuStrip = this.ColumnsMenuStrip;
                    }
                }
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            bool bHandled = false;
            if (e.Button == System.Windows.Forms.MouseButtons.Left) // left button clicked
            {
                DevExpress.XtraTreeList.TreeListHitInfo hitInfo = CalcHitInfo(e.Location);

                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(); 
                if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column )
                { 

                    Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.TakeoffTreeListColumn column = hitInfo.Column as Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.TakeoffTreeListColumn;
                    if (column.Parent != null)
                    {
                        DevExpress.XtraTreeList.ViewInfo.ColumnInfo ci = ViewInfo.ColumnsInfo[column];
                        if (ci != null)
                        {
                            rect = ci.Bounds;
                            rect.Height /= 2;
                            if (rect.Contains(e.Location))
                            {
                                bHandled = true;
                            }
                        }
                    }

                }
            }
            if (!bHandled)
            {
                base.OnMouseUp(e);
            }
        }

        private void OnCopyMenuClick(Object sender, EventArgs e)
        {
            CopyFromEditorToClipboard();
        }

        private void OnResetCellMenuClick(Object sender, EventArgs e)
        {
        }

        private void OnPropertiesMenuClick(Object sender, EventArgs e)
        {
            ShowPropertiesForSelectedCells();
        }

        protected override void OnPropertiesControlVisibleChanged()
        {
            if (HasUpdates || ShownInScreen)
            {
                RequestProperties();
            }
            else
            {
                base.OnPropertiesControlVisibleChanged();
            }
        }

        public override string Title
        {
            get
            {
                return Autodesk.Takeoff.Core.PropertiesPalette.Resources.PropertiesPaletteResources.STR_DESIGNTABNAME;
            }
        }

        protected override void OnCustomeDrawColumnHeader(DevExpress.XtraTreeList.CustomDrawColumnHeaderEventArgs e)
        {
            if (e.ColumnType == DevExpress.XtraTreeList.HitInfoType.Column)
            {
                System.Drawing.Graphics graph = e.Graphics;
                System.Drawing.StringFormat format =e.Appearance.GetStringFormat();                
                format.Alignment = System.Drawing.StringAlignment.Center;
                format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
                    
                Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.TakeoffTreeListColumn column = e.Column as Autodesk.Takeoff.Core.PropertiesPalette.Common.Data.TakeoffTreeListColumn;
                if ( column != null && column.Parent != null)
                {
                    System.Drawing.Rectangle rect = column.Parent.Bounds;
                    rect.Height /= 2;
                    DrawHeaderBackground(e, rect, DevExpress.Utils.Drawing.ObjectState.Normal, DevExpress.Utils.Drawing.HeaderPositionKind.Center);

                    rect.Offset(1, 0);
                    rect.Inflate(-2, 0);
                    graph.DrawString(column.Parent.Caption,
                                     Appearance.HeaderPanel.Font,
                                     System.Drawing.Brushes.Black,
                                     rect,
                                     format);

                    rect = e.Bounds;
                    rect = new System.Drawing.Rectangle(rect.Left, rect.Height / 2 + 1, rect.Width, rect.Height / 2 + 1);
                    
                    DrawHeaderBackground(e, rect, e.ObjectArgs.State, DevExpress.Utils.Drawing.HeaderPositionKind.Center);
                    rect.Offset(1, 0);
                    rect.Inflate(-2, 0);
                    graph.DrawString(column.Caption,
                                     Appearance.HeaderPanel.Font,
                                     System.Drawing.Brushes.Black,
                                     rect,
                                     format);

                    System.Drawing.Point loc = rect.Location;
                    loc.X += rect.Width - 10;
                    loc.Y += 4;
                    DrawSortShape(e,loc,column.SortOrder);

                    e.Handled = true;
                }
                else if ( column.Parent == null )
                {
                    base.OnCustomeDrawColumnHeader(e);
                }
            }
        }
        
        private void ValidateContextMenu()
        {
            mCopyItem.Enabled = false;
            mPropertiesItem.Enabled = false;

            if(SelectedCells != null)
            {
                mCopyItem.Enabled = SelectedCells.Count > 0;
                mPropertiesItem.Enabled = ValidateShowProperties();
            }
            mResetCellItem.Enabled = false;
        }
        private Autodesk.Takeoff.Utilities.Controls.TakeoffContextMenuStrip mEditorContextMenu;
        private System.Windows.Forms.ToolStripMenuItem mCopyItem;
        private System.Windows.Forms.ToolStripMenuItem mResetCellItem;
        private System.Windows.Forms.ToolStripMenuItem mPropertiesItem;
    }
}
