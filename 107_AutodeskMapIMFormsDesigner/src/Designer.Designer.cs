using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms.Designer
{
    partial class Designer : System.Windows.Forms.Form
    {
        // Form remplace la méthode Dispose pour nettoyer la liste des composants.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.MainToolBar.ImageList = null;
                if (components is not null)
                {
                    components.Dispose();
                }
                DisposeAll();
            }
            base.Dispose(disposing);
        }

        // Requis par le Concepteur Windows Form
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MenuStrip _MainMenu;
        private System.Windows.Forms.ToolStripMenuItem _mnuDesigner;
        private System.Windows.Forms.ToolStripMenuItem _mnuExit;
        private System.Windows.Forms.ToolStripMenuItem _mnuLayout;
        private System.Windows.Forms.ToolStripMenuItem _mnuRemoveSelected;
        private System.Windows.Forms.ToolStripMenuItem _mnuRemoveAll;
        private System.Windows.Forms.ToolStripMenuItem _mnuAddAll;
        private System.Windows.Forms.ToolStripMenuItem _mnuCloseGaps;
        private System.Windows.Forms.ToolStripMenuItem _mnuStandardTabOrder;
        private System.Windows.Forms.ToolStripMenuItem _mnuMoveUpwards;
        private System.Windows.Forms.ToolStripMenuItem _mnuMoveDownwards;
        private System.Windows.Forms.ToolStripSeparator _mnuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _mnuCreateGap;
        private System.Windows.Forms.ToolStripSeparator _mnuSeparator2;
        private System.Windows.Forms.Splitter _Splitter1;
        private Layout _LayoutWindow;
        private System.Windows.Forms.ToolStrip _MainToolBar;
        private System.Windows.Forms.Panel _PanelLeft;
        private System.Windows.Forms.Panel _PanelProperties;
        private System.Windows.Forms.Panel _PanelLayout;
        private System.Windows.Forms.ToolStripMenuItem _mnuDeleteControl;
        private System.Windows.Forms.ToolStripSeparator _MenuItem2;
        private System.Windows.Forms.ToolStripMenuItem _mnuOptions;
        private System.Windows.Forms.ToolStripSeparator _MenuItem3;
        private System.Windows.Forms.ToolStripMenuItem _mnuMasterDetail;
        private System.Windows.Forms.ToolStripSeparator _MenuItem1;
        private System.Windows.Forms.TabPage _TabControls;
        private System.Windows.Forms.TabControl _TabLeft;
        private ToolBox _ToolBoxWindow;
        private System.Windows.Forms.ToolStripMenuItem _mnuReset;
        private System.Windows.Forms.ToolStripSeparator _MenuItem4;
        private System.Windows.Forms.TabPage _TabProps;
        private System.Windows.Forms.PropertyGrid _PropertyGrid;
        private System.Windows.Forms.ToolStripMenuItem _mnuAutoGridOrder;
        private System.Windows.Forms.ToolStripMenuItem _mnuSelection;
        private System.Windows.Forms.ToolStripMenuItem _mnuMoveSelected;
        private System.Windows.Forms.ToolStripMenuItem _mnuDeleteSelected;
        private System.Windows.Forms.ToolStripMenuItem _mnuTabPages;
        private System.Windows.Forms.ToolStripMenuItem _mnuSelectAll;
        private System.Windows.Forms.ToolStripMenuItem _mnuHideEmpty;
        private System.Windows.Forms.Splitter _Splitter2;
        private System.Windows.Forms.Panel _Panel1;
        private System.Windows.Forms.TextBox _LabelPropInfo;
        private System.Windows.Forms.ToolStripMenuItem _mnuHighlightRelated;
        private System.Windows.Forms.ToolStripMenuItem _mnuRemoveReferenceControls;
        private System.Windows.Forms.ToolStripSeparator _MenuItem6;
        private System.Windows.Forms.ToolStripMenuItem _mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem _mnuCopyControls;
        private System.Windows.Forms.ToolStripMenuItem _mnuPasteControls;
        private System.Windows.Forms.ToolStripSeparator _MenuItem8;
        private System.Windows.Forms.ToolTip _MainToolTip;
        private System.Windows.Forms.Splitter _Splitter3;
        private System.Windows.Forms.PropertyGrid _PropertyGridMain;
        private System.Windows.Forms.ToolStripSeparator _ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem _mnuInfoRedirect;
        private System.Windows.Forms.ToolStripMenuItem _mnuHideControl;

        // REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        // Elle peut être modifiée en utilisant le Concepteur Windows Form.  
        // Ne la modifiez pas en utilisant l'éditeur de code.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            {
                components = new System.ComponentModel.Container();
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(Designer));
                MainMenu = new System.Windows.Forms.MenuStrip();
                mnuDesigner = new System.Windows.Forms.ToolStripMenuItem();
                mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
                mnuMasterDetail = new System.Windows.Forms.ToolStripMenuItem();
                mnuAutoGridOrder = new System.Windows.Forms.ToolStripMenuItem();
                mnuHighlightRelated = new System.Windows.Forms.ToolStripMenuItem();
                MenuItem4 = new System.Windows.Forms.ToolStripSeparator();
                mnuReset = new System.Windows.Forms.ToolStripMenuItem();
                MenuItem3 = new System.Windows.Forms.ToolStripSeparator();
                mnuExit = new System.Windows.Forms.ToolStripMenuItem();
                mnuLayout = new System.Windows.Forms.ToolStripMenuItem();
                mnuCopyControls = new System.Windows.Forms.ToolStripMenuItem();
                mnuPasteControls = new System.Windows.Forms.ToolStripMenuItem();
                MenuItem8 = new System.Windows.Forms.ToolStripSeparator();
                mnuAddAll = new System.Windows.Forms.ToolStripMenuItem();
                mnuRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
                MenuItem6 = new System.Windows.Forms.ToolStripSeparator();
                mnuHideEmpty = new System.Windows.Forms.ToolStripMenuItem();
                mnuRemoveReferenceControls = new System.Windows.Forms.ToolStripMenuItem();
                mnuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
                mnuCreateGap = new System.Windows.Forms.ToolStripMenuItem();
                mnuCloseGaps = new System.Windows.Forms.ToolStripMenuItem();
                mnuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
                mnuStandardTabOrder = new System.Windows.Forms.ToolStripMenuItem();
                MenuItem1 = new System.Windows.Forms.ToolStripSeparator();
                mnuMoveUpwards = new System.Windows.Forms.ToolStripMenuItem();
                mnuMoveDownwards = new System.Windows.Forms.ToolStripMenuItem();
                MenuItem2 = new System.Windows.Forms.ToolStripSeparator();
                mnuHideControl = new System.Windows.Forms.ToolStripMenuItem();
                mnuDeleteControl = new System.Windows.Forms.ToolStripMenuItem();
                mnuSelection = new System.Windows.Forms.ToolStripMenuItem();
                mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
                mnuRemoveSelected = new System.Windows.Forms.ToolStripMenuItem();
                mnuDeleteSelected = new System.Windows.Forms.ToolStripMenuItem();
                mnuMoveSelected = new System.Windows.Forms.ToolStripMenuItem();
                mnuTabPages = new System.Windows.Forms.ToolStripMenuItem();
                mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
                Splitter1 = new System.Windows.Forms.Splitter();
                PanelLeft = new System.Windows.Forms.Panel();
                PanelProperties = new System.Windows.Forms.Panel();
                TabLeft = new System.Windows.Forms.TabControl();
                TabControls = new System.Windows.Forms.TabPage();
                ToolBoxWindow = new ToolBox();
                TabProps = new System.Windows.Forms.TabPage();
                PropertyGrid = new System.Windows.Forms.PropertyGrid();
                Splitter2 = new System.Windows.Forms.Splitter();
                Panel1 = new System.Windows.Forms.Panel();
                LabelPropInfo = new System.Windows.Forms.TextBox();
                Splitter3 = new System.Windows.Forms.Splitter();
                PropertyGridMain = new System.Windows.Forms.PropertyGrid();
                PanelLayout = new System.Windows.Forms.Panel();
                LayoutWindow = new Layout();
                MainToolBar = new System.Windows.Forms.ToolStrip();
                MainToolTip = new System.Windows.Forms.ToolTip(components);
                ToolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
                mnuInfoRedirect = new System.Windows.Forms.ToolStripMenuItem();
                MainMenu.SuspendLayout();
                PanelLeft.SuspendLayout();
                PanelProperties.SuspendLayout();
                TabLeft.SuspendLayout();
                TabControls.SuspendLayout();
                TabProps.SuspendLayout();
                Panel1.SuspendLayout();
                PanelLayout.SuspendLayout();
                SuspendLayout();
                // MainMenu
                MainMenu.ImageScalingSize = new Size(ControlHiPPIHelper.ReCalcValueUnderHiPPI(16), ControlHiPPIHelper.ReCalcValueUnderHiPPI(16));
                MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuDesigner, mnuLayout, mnuSelection, mnuTabPages, mnuHelp });
                resources.ApplyResources(MainMenu, "MainMenu");
                MainMenu.Name = "MainMenu";
                // mnuDesigner
                mnuDesigner.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuOptions, mnuMasterDetail, mnuAutoGridOrder, ToolStripMenuItem1, mnuHighlightRelated, mnuInfoRedirect, MenuItem4, mnuReset, MenuItem3, mnuExit });
                mnuDesigner.Name = "mnuDesigner";
                resources.ApplyResources(mnuDesigner, "mnuDesigner");
                // mnuOptions
                mnuOptions.Name = "mnuOptions";
                resources.ApplyResources(mnuOptions, "mnuOptions");
                // mnuMasterDetail
                mnuMasterDetail.Name = "mnuMasterDetail";
                resources.ApplyResources(mnuMasterDetail, "mnuMasterDetail");
                // mnuAutoGridOrder
                mnuAutoGridOrder.Name = "mnuAutoGridOrder";
                resources.ApplyResources(mnuAutoGridOrder, "mnuAutoGridOrder");
                // mnuHighlightRelated
                mnuHighlightRelated.Name = "mnuHighlightRelated";
                resources.ApplyResources(mnuHighlightRelated, "mnuHighlightRelated");
                // MenuItem4
                MenuItem4.Name = "MenuItem4";
                resources.ApplyResources(MenuItem4, "MenuItem4");
                // mnuReset
                mnuReset.Name = "mnuReset";
                resources.ApplyResources(mnuReset, "mnuReset");
                // MenuItem3
                MenuItem3.Name = "MenuItem3";
                resources.ApplyResources(MenuItem3, "MenuItem3");
                // mnuExit
                mnuExit.Name = "mnuExit";
                resources.ApplyResources(mnuExit, "mnuExit");
                // mnuLayout
                mnuLayout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuCopyControls, mnuPasteControls, MenuItem8, mnuAddAll, mnuRemoveAll, MenuItem6, mnuHideEmpty, mnuRemoveReferenceControls, mnuSeparator1, mnuCreateGap, mnuCloseGaps, mnuSeparator2, mnuStandardTabOrder, MenuItem1, mnuMoveUpwards, mnuMoveDownwards, MenuItem2, mnuHideControl, mnuDeleteControl });
                mnuLayout.Name = "mnuLayout";
                resources.ApplyResources(mnuLayout, "mnuLayout");
                // mnuCopyControls
                mnuCopyControls.Name = "mnuCopyControls";
                mnuCopyControls.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
                resources.ApplyResources(mnuCopyControls, "mnuCopyControls");
                // mnuPasteControls
                mnuPasteControls.Name = "mnuPasteControls";
                mnuPasteControls.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
                resources.ApplyResources(mnuPasteControls, "mnuPasteControls");
                // MenuItem8
                MenuItem8.Name = "MenuItem8";
                resources.ApplyResources(MenuItem8, "MenuItem8");
                // mnuAddAll
                mnuAddAll.Name = "mnuAddAll";
                resources.ApplyResources(mnuAddAll, "mnuAddAll");
                // mnuRemoveAll
                mnuRemoveAll.Name = "mnuRemoveAll";
                resources.ApplyResources(mnuRemoveAll, "mnuRemoveAll");
                // MenuItem6
                MenuItem6.Name = "MenuItem6";
                resources.ApplyResources(MenuItem6, "MenuItem6");
                // mnuHideEmpty
                mnuHideEmpty.Name = "mnuHideEmpty";
                resources.ApplyResources(mnuHideEmpty, "mnuHideEmpty");
                // mnuRemoveReferenceControls
                mnuRemoveReferenceControls.Name = "mnuRemoveReferenceControls";
                resources.ApplyResources(mnuRemoveReferenceControls, "mnuRemoveReferenceControls");
                // mnuSeparator1
                mnuSeparator1.Name = "mnuSeparator1";
                resources.ApplyResources(mnuSeparator1, "mnuSeparator1");
                // mnuCreateGap
                mnuCreateGap.Name = "mnuCreateGap";
                mnuCreateGap.ShortcutKeys = System.Windows.Forms.Keys.F4;
                resources.ApplyResources(mnuCreateGap, "mnuCreateGap");
                // mnuCloseGaps
                mnuCloseGaps.Name = "mnuCloseGaps";
                resources.ApplyResources(mnuCloseGaps, "mnuCloseGaps");
                // mnuSeparator2
                mnuSeparator2.Name = "mnuSeparator2";
                resources.ApplyResources(mnuSeparator2, "mnuSeparator2");
                // mnuStandardTabOrder
                mnuStandardTabOrder.Name = "mnuStandardTabOrder";
                resources.ApplyResources(mnuStandardTabOrder, "mnuStandardTabOrder");
                // MenuItem1
                MenuItem1.Name = "MenuItem1";
                resources.ApplyResources(MenuItem1, "MenuItem1");
                // mnuMoveUpwards
                mnuMoveUpwards.Name = "mnuMoveUpwards";
                mnuMoveUpwards.ShortcutKeys = System.Windows.Forms.Keys.F9;
                resources.ApplyResources(mnuMoveUpwards, "mnuMoveUpwards");
                // mnuMoveDownwards
                mnuMoveDownwards.Name = "mnuMoveDownwards";
                mnuMoveDownwards.ShortcutKeys = System.Windows.Forms.Keys.F10;
                resources.ApplyResources(mnuMoveDownwards, "mnuMoveDownwards");
                // MenuItem2
                MenuItem2.Name = "MenuItem2";
                resources.ApplyResources(MenuItem2, "MenuItem2");
                // mnuHideControl
                mnuHideControl.Name = "mnuHideControl";
                mnuHideControl.ShortcutKeys = System.Windows.Forms.Keys.F8;
                resources.ApplyResources(mnuHideControl, "mnuHideControl");
                // mnuDeleteControl
                mnuDeleteControl.Name = "mnuDeleteControl";
                mnuDeleteControl.ShortcutKeys = System.Windows.Forms.Keys.F11;
                resources.ApplyResources(mnuDeleteControl, "mnuDeleteControl");
                // mnuSelection
                mnuSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuSelectAll, mnuRemoveSelected, mnuDeleteSelected, mnuMoveSelected });
                mnuSelection.Name = "mnuSelection";
                resources.ApplyResources(mnuSelection, "mnuSelection");
                // mnuSelectAll
                mnuSelectAll.Name = "mnuSelectAll";
                resources.ApplyResources(mnuSelectAll, "mnuSelectAll");
                // mnuRemoveSelected
                mnuRemoveSelected.Name = "mnuRemoveSelected";
                mnuRemoveSelected.ShortcutKeys = System.Windows.Forms.Keys.F8;
                resources.ApplyResources(mnuRemoveSelected, "mnuRemoveSelected");
                // mnuDeleteSelected
                mnuDeleteSelected.Name = "mnuDeleteSelected";
                resources.ApplyResources(mnuDeleteSelected, "mnuDeleteSelected");
                // mnuMoveSelected
                mnuMoveSelected.Name = "mnuMoveSelected";
                resources.ApplyResources(mnuMoveSelected, "mnuMoveSelected");
                // mnuTabPages
                mnuTabPages.Name = "mnuTabPages";
                resources.ApplyResources(mnuTabPages, "mnuTabPages");
                // mnuHelp
                mnuHelp.Name = "mnuHelp";
                resources.ApplyResources(mnuHelp, "mnuHelp");
                // Splitter1
                resources.ApplyResources(Splitter1, "Splitter1");
                Splitter1.Name = "Splitter1";
                Splitter1.TabStop = false;
                // PanelLeft
                PanelLeft.Controls.Add(PanelProperties);
                resources.ApplyResources(PanelLeft, "PanelLeft");
                PanelLeft.Name = "PanelLeft";
                // PanelProperties
                PanelProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                PanelProperties.Controls.Add(TabLeft);
                PanelProperties.Controls.Add(Splitter3);
                PanelProperties.Controls.Add(PropertyGridMain);
                resources.ApplyResources(PanelProperties, "PanelProperties");
                PanelProperties.Name = "PanelProperties";
                // TabLeft
                TabLeft.Controls.Add(TabControls);
                TabLeft.Controls.Add(TabProps);
                resources.ApplyResources(TabLeft, "TabLeft");
                TabLeft.Name = "TabLeft";
                TabLeft.SelectedIndex = 0;
                TabLeft.ItemSize = new System.Drawing.Size(TabLeft.ItemSize.Width, TabLeft.Font.Height);
                // TabControls
                TabControls.Controls.Add(ToolBoxWindow);
                resources.ApplyResources(TabControls, "TabControls");
                TabControls.Name = "TabControls";
                // ToolBoxWindow
                resources.ApplyResources(ToolBoxWindow, "ToolBoxWindow");
                ToolBoxWindow.Name = "ToolBoxWindow";
                // TabProps
                TabProps.Controls.Add(PropertyGrid);
                TabProps.Controls.Add(Splitter2);
                TabProps.Controls.Add(Panel1);
                resources.ApplyResources(TabProps, "TabProps");
                TabProps.Name = "TabProps";
                // PropertyGrid
                resources.ApplyResources(PropertyGrid, "PropertyGrid");
                PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
                PropertyGrid.Name = "PropertyGrid";
                PropertyGrid.ToolbarVisible = false;
                // Splitter2
                resources.ApplyResources(Splitter2, "Splitter2");
                Splitter2.Name = "Splitter2";
                Splitter2.TabStop = false;
                // Panel1
                Panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                Panel1.Controls.Add(LabelPropInfo);
                resources.ApplyResources(Panel1, "Panel1");
                Panel1.Name = "Panel1";
                // LabelPropInfo
                LabelPropInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
                resources.ApplyResources(LabelPropInfo, "LabelPropInfo");
                LabelPropInfo.Name = "LabelPropInfo";
                LabelPropInfo.ReadOnly = true;
                // Splitter3
                resources.ApplyResources(Splitter3, "Splitter3");
                Splitter3.Name = "Splitter3";
                Splitter3.TabStop = false;
                // PropertyGridMain
                resources.ApplyResources(PropertyGridMain, "PropertyGridMain");
                PropertyGridMain.Name = "PropertyGridMain";
                {
                    var withBlock1 = PropertyGridMain;
                    withBlock1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
                    withBlock1.ToolbarVisible = false;
                }
                // PanelLayout
                PanelLayout.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                PanelLayout.Controls.Add(LayoutWindow);
                resources.ApplyResources(PanelLayout, "PanelLayout");
                PanelLayout.Name = "PanelLayout";
                // LayoutWindow
                resources.ApplyResources(LayoutWindow, "LayoutWindow");
                LayoutWindow.Name = "LayoutWindow";
                // MainToolBar
                resources.ApplyResources(MainToolBar, "MainToolBar");
                MainToolBar.Name = "MainToolBar";
                MainToolBar.ImageScalingSize = new Size(ControlHiPPIHelper.ReCalcValueUnderHiPPI(16), ControlHiPPIHelper.ReCalcValueUnderHiPPI(16));
                // ToolStripMenuItem1
                ToolStripMenuItem1.Name = "ToolStripMenuItem1";
                resources.ApplyResources(ToolStripMenuItem1, "ToolStripMenuItem1");
                // mnuInfoRedirect
                mnuInfoRedirect.Name = "mnuInfoRedirect";
                resources.ApplyResources(mnuInfoRedirect, "mnuInfoRedirect");
                // Designer
                resources.ApplyResources(this, "$this");
                Controls.Add(PanelLayout);
                Controls.Add(Splitter1);
                Controls.Add(PanelLeft);
                Controls.Add(MainToolBar);
                Controls.Add(MainMenu);
                Name = "Designer";
                MainMenu.ResumeLayout(false);
                MainMenu.PerformLayout();
                PanelLeft.ResumeLayout(false);
                PanelProperties.ResumeLayout(false);
                TabLeft.ResumeLayout(false);
                TabControls.ResumeLayout(false);
                TabProps.ResumeLayout(false);
                Panel1.ResumeLayout(false);
                Panel1.PerformLayout();
                PanelLayout.ResumeLayout(false);
                ResumeLayout(false);
                PerformLayout();
            }
        }

        internal virtual System.Windows.Forms.MenuStrip MainMenu
        {
            get
            {
                return _MainMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MainMenu = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuDesigner
        {
            get
            {
                return _mnuDesigner;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuDesigner = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuExit
        {
            get
            {
                return _mnuExit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuExit_Click;
                if (_mnuExit is not null)
                {
                    _mnuExit.Click -= handler;
                }

                _mnuExit = value;
                if (_mnuExit is not null)
                {
                    _mnuExit.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuLayout
        {
            get
            {
                return _mnuLayout;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuLayout = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuRemoveSelected
        {
            get
            {
                return _mnuRemoveSelected;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuRemoveSelected_Click;
                if (_mnuRemoveSelected is not null)
                {
                    _mnuRemoveSelected.Click -= handler;
                }

                _mnuRemoveSelected = value;
                if (_mnuRemoveSelected is not null)
                {
                    _mnuRemoveSelected.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuRemoveAll
        {
            get
            {
                return _mnuRemoveAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuRemoveAll_Click;
                if (_mnuRemoveAll is not null)
                {
                    _mnuRemoveAll.Click -= handler;
                }

                _mnuRemoveAll = value;
                if (_mnuRemoveAll is not null)
                {
                    _mnuRemoveAll.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuAddAll
        {
            get
            {
                return _mnuAddAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuAddAll_Click;
                if (_mnuAddAll is not null)
                {
                    _mnuAddAll.Click -= handler;
                }

                _mnuAddAll = value;
                if (_mnuAddAll is not null)
                {
                    _mnuAddAll.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuCloseGaps
        {
            get
            {
                return _mnuCloseGaps;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuCloseGaps_Click;
                if (_mnuCloseGaps is not null)
                {
                    _mnuCloseGaps.Click -= handler;
                }

                _mnuCloseGaps = value;
                if (_mnuCloseGaps is not null)
                {
                    _mnuCloseGaps.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuStandardTabOrder
        {
            get
            {
                return _mnuStandardTabOrder;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuStandardTabOrder_Click;
                if (_mnuStandardTabOrder is not null)
                {
                    _mnuStandardTabOrder.Click -= handler;
                }

                _mnuStandardTabOrder = value;
                if (_mnuStandardTabOrder is not null)
                {
                    _mnuStandardTabOrder.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuMoveUpwards
        {
            get
            {
                return _mnuMoveUpwards;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuMoveUpwards_Click;
                if (_mnuMoveUpwards is not null)
                {
                    _mnuMoveUpwards.Click -= handler;
                }

                _mnuMoveUpwards = value;
                if (_mnuMoveUpwards is not null)
                {
                    _mnuMoveUpwards.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuMoveDownwards
        {
            get
            {
                return _mnuMoveDownwards;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuMoveDownwards_Click;
                if (_mnuMoveDownwards is not null)
                {
                    _mnuMoveDownwards.Click -= handler;
                }

                _mnuMoveDownwards = value;
                if (_mnuMoveDownwards is not null)
                {
                    _mnuMoveDownwards.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator mnuSeparator1
        {
            get
            {
                return _mnuSeparator1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuSeparator1 = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuCreateGap
        {
            get
            {
                return _mnuCreateGap;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuCreateGap_Click;
                if (_mnuCreateGap is not null)
                {
                    _mnuCreateGap.Click -= handler;
                }

                _mnuCreateGap = value;
                if (_mnuCreateGap is not null)
                {
                    _mnuCreateGap.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator mnuSeparator2
        {
            get
            {
                return _mnuSeparator2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuSeparator2 = value;
            }
        }

        internal virtual System.Windows.Forms.Splitter Splitter1
        {
            get
            {
                return _Splitter1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Splitter1 = value;
            }
        }

        internal virtual Layout LayoutWindow
        {
            get
            {
                return _LayoutWindow;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutWindow = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStrip MainToolBar
        {
            get
            {
                return _MainToolBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.ToolStripItemClickedEventHandler handler = MainToolBar_ItemClicked;
                if (_MainToolBar is not null)
                {
                    _MainToolBar.ItemClicked -= handler;
                }

                _MainToolBar = value;
                if (_MainToolBar is not null)
                {
                    _MainToolBar.ItemClicked += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.Panel PanelLeft
        {
            get
            {
                return _PanelLeft;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelLeft = value;
            }
        }

        internal virtual System.Windows.Forms.Panel PanelProperties
        {
            get
            {
                return _PanelProperties;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelProperties = value;
            }
        }

        internal virtual System.Windows.Forms.Panel PanelLayout
        {
            get
            {
                return _PanelLayout;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelLayout = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuDeleteControl
        {
            get
            {
                return _mnuDeleteControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuDeleteControl_Click;
                if (_mnuDeleteControl is not null)
                {
                    _mnuDeleteControl.Click -= handler;
                }

                _mnuDeleteControl = value;
                if (_mnuDeleteControl is not null)
                {
                    _mnuDeleteControl.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator MenuItem2
        {
            get
            {
                return _MenuItem2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuItem2 = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuOptions
        {
            get
            {
                return _mnuOptions;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuOptions_Click;
                if (_mnuOptions is not null)
                {
                    _mnuOptions.Click -= handler;
                }

                _mnuOptions = value;
                if (_mnuOptions is not null)
                {
                    _mnuOptions.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator MenuItem3
        {
            get
            {
                return _MenuItem3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuItem3 = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuMasterDetail
        {
            get
            {
                return _mnuMasterDetail;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuMasterDetail_Click;
                if (_mnuMasterDetail is not null)
                {
                    _mnuMasterDetail.Click -= handler;
                }

                _mnuMasterDetail = value;
                if (_mnuMasterDetail is not null)
                {
                    _mnuMasterDetail.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator MenuItem1
        {
            get
            {
                return _MenuItem1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuItem1 = value;
            }
        }

        internal virtual System.Windows.Forms.TabPage TabControls
        {
            get
            {
                return _TabControls;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabControls = value;
            }
        }

        internal virtual System.Windows.Forms.TabControl TabLeft
        {
            get
            {
                return _TabLeft;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabLeft = value;
            }
        }

        internal virtual ToolBox ToolBoxWindow
        {
            get
            {
                return _ToolBoxWindow;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ToolBoxWindow_Load;
                if (_ToolBoxWindow is not null)
                {
                    _ToolBoxWindow.Load -= handler;
                }

                _ToolBoxWindow = value;
                if (_ToolBoxWindow is not null)
                {
                    _ToolBoxWindow.Load += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuReset
        {
            get
            {
                return _mnuReset;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuReset_Click;
                if (_mnuReset is not null)
                {
                    _mnuReset.Click -= handler;
                }

                _mnuReset = value;
                if (_mnuReset is not null)
                {
                    _mnuReset.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator MenuItem4
        {
            get
            {
                return _MenuItem4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuItem4 = value;
            }
        }

        internal virtual System.Windows.Forms.TabPage TabProps
        {
            get
            {
                return _TabProps;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabProps = value;
            }
        }

        internal virtual System.Windows.Forms.PropertyGrid PropertyGrid
        {
            get
            {
                return _PropertyGrid;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.PropertyValueChangedEventHandler propValueEvent = PropertyGrid_PropertyValueChanged;
                EventHandler selectedChangedEvent = PropertyGrid_SelectedObjectsChanged;
                System.Windows.Forms.SelectedGridItemChangedEventHandler selectGridChangedEvent = PropertyGrid_SelectedGridItemChanged;
                if (_PropertyGrid is not null)
                {
                    _PropertyGrid.PropertyValueChanged -= propValueEvent;
                    _PropertyGrid.SelectedObjectsChanged -= selectedChangedEvent;
                    _PropertyGrid.SelectedGridItemChanged -= selectGridChangedEvent;
                }

                _PropertyGrid = value;
                if (_PropertyGrid is not null)
                {
                    _PropertyGrid.PropertyValueChanged += propValueEvent;
                    _PropertyGrid.SelectedObjectsChanged += selectedChangedEvent;
                    _PropertyGrid.SelectedGridItemChanged += selectGridChangedEvent;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuAutoGridOrder
        {
            get
            {
                return _mnuAutoGridOrder;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuAutoGridOrder_Click;
                if (_mnuAutoGridOrder is not null)
                {
                    _mnuAutoGridOrder.Click -= handler;
                }

                _mnuAutoGridOrder = value;
                if (_mnuAutoGridOrder is not null)
                {
                    _mnuAutoGridOrder.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuSelection
        {
            get
            {
                return _mnuSelection;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuSelection = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuMoveSelected
        {
            get
            {
                return _mnuMoveSelected;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuMoveSelected_Click;
                if (_mnuMoveSelected is not null)
                {
                    _mnuMoveSelected.Click -= handler;
                }

                _mnuMoveSelected = value;
                if (_mnuMoveSelected is not null)
                {
                    _mnuMoveSelected.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuDeleteSelected
        {
            get
            {
                return _mnuDeleteSelected;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuDeleteSelected_Click;
                if (_mnuDeleteSelected is not null)
                {
                    _mnuDeleteSelected.Click -= handler;
                }

                _mnuDeleteSelected = value;
                if (_mnuDeleteSelected is not null)
                {
                    _mnuDeleteSelected.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuTabPages
        {
            get
            {
                return _mnuTabPages;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuTabPages = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuSelectAll
        {
            get
            {
                return _mnuSelectAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuSelectAll_Click;
                if (_mnuSelectAll is not null)
                {
                    _mnuSelectAll.Click -= handler;
                }

                _mnuSelectAll = value;
                if (_mnuSelectAll is not null)
                {
                    _mnuSelectAll.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuHideEmpty
        {
            get
            {
                return _mnuHideEmpty;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuHideEmpty_Click;
                if (_mnuHideEmpty is not null)
                {
                    _mnuHideEmpty.Click -= handler;
                }

                _mnuHideEmpty = value;
                if (_mnuHideEmpty is not null)
                {
                    _mnuHideEmpty.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.Splitter Splitter2
        {
            get
            {
                return _Splitter2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Splitter2 = value;
            }
        }

        internal virtual System.Windows.Forms.Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual System.Windows.Forms.TextBox LabelPropInfo
        {
            get
            {
                return _LabelPropInfo;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelPropInfo = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuHighlightRelated
        {
            get
            {
                return _mnuHighlightRelated;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuHighlightRelated_Click;
                if (_mnuHighlightRelated is not null)
                {
                    _mnuHighlightRelated.Click -= handler;
                }

                _mnuHighlightRelated = value;
                if (_mnuHighlightRelated is not null)
                {
                    _mnuHighlightRelated.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuRemoveReferenceControls
        {
            get
            {
                return _mnuRemoveReferenceControls;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuRemoveReferenceControls_Click;
                if (_mnuRemoveReferenceControls is not null)
                {
                    _mnuRemoveReferenceControls.Click -= handler;
                }

                _mnuRemoveReferenceControls = value;
                if (_mnuRemoveReferenceControls is not null)
                {
                    _mnuRemoveReferenceControls.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator MenuItem6
        {
            get
            {
                return _MenuItem6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuItem6 = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuHelp
        {
            get
            {
                return _mnuHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuHelp_Click;
                if (_mnuHelp is not null)
                {
                    _mnuHelp.Click -= handler;
                }

                _mnuHelp = value;
                if (_mnuHelp is not null)
                {
                    _mnuHelp.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuCopyControls
        {
            get
            {
                return _mnuCopyControls;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuCopyControls_Click;
                if (_mnuCopyControls is not null)
                {
                    _mnuCopyControls.Click -= handler;
                }

                _mnuCopyControls = value;
                if (_mnuCopyControls is not null)
                {
                    _mnuCopyControls.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuPasteControls
        {
            get
            {
                return _mnuPasteControls;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuPasteControls_Click;
                if (_mnuPasteControls is not null)
                {
                    _mnuPasteControls.Click -= handler;
                }

                _mnuPasteControls = value;
                if (_mnuPasteControls is not null)
                {
                    _mnuPasteControls.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator MenuItem8
        {
            get
            {
                return _MenuItem8;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuItem8 = value;
            }
        }

        internal virtual System.Windows.Forms.ToolTip MainToolTip
        {
            get
            {
                return _MainToolTip;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MainToolTip = value;
            }
        }

        internal virtual System.Windows.Forms.Splitter Splitter3
        {
            get
            {
                return _Splitter3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Splitter3 = value;
            }
        }

        internal virtual System.Windows.Forms.PropertyGrid PropertyGridMain
        {
            get
            {
                return _PropertyGridMain;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PropertyGridMain = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripSeparator ToolStripMenuItem1
        {
            get
            {
                return _ToolStripMenuItem1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ToolStripMenuItem1 = value;
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuInfoRedirect
        {
            get
            {
                return _mnuInfoRedirect;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuInfoRedirect_Click;
                if (_mnuInfoRedirect is not null)
                {
                    _mnuInfoRedirect.Click -= handler;
                }

                _mnuInfoRedirect = value;
                if (_mnuInfoRedirect is not null)
                {
                    _mnuInfoRedirect.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.ToolStripMenuItem mnuHideControl
        {
            get
            {
                return _mnuHideControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuHideControl_Click;
                if (_mnuHideControl is not null)
                {
                    _mnuHideControl.Click -= handler;
                }

                _mnuHideControl = value;
                if (_mnuHideControl is not null)
                {
                    _mnuHideControl.Click += handler;
                }
            }
        }
    }
}
