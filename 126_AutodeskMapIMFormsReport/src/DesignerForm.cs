/*
 * Runs the report designer window. The constructor builds the menus and toolbar, and InitDesigner
 * then binds the form to the host connection and fills the insert submenus. Opening or creating a
 * report goes through InitReport and PreInit, which place the report's property grids and page
 * containers into the panels. Most menu and toolbar handlers forward to the current mReport, which
 * stays null until a report is opened or created; EnableMenus keeps their items hidden until then.
 * Switching to the preview tab runs Print, which prepares the report on the UI thread while a wait
 * dialog runs on a second thread. Loading, creating, checking and closing all ask to save first
 * when HasChanged is set.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Exception;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms.Report;

internal partial class DesignerForm :Form {
    /// <summary>
    /// Host system connection, assigned in InitDesigner from the engine's host and used for schema
    /// attribute lookups and the create and rename dialogs.
    /// </summary>
    private Data.Provider.Connection mConnection;
    /// <summary>
    /// Wrapper over mConnection, also created in InitDesigner; it serves row counts, new IDs, XML
    /// exchange and the ConnectionTools property, and is null before InitDesigner runs.
    /// </summary>
    private ConnectionTools mConnectionTools;
    /// <summary>
    /// Backing field of mReport; assign through the property so the ReportChanged handler follows
    /// the current report.
    /// </summary>
    private Definition.Report _mReport;
    /// <summary>
    /// Maps each generated menu item (the key, compared by reference) to the placeholder text a
    /// click inserts as a new text control. Every Add uses a freshly created item, so Hashtable.Add
    /// never meets a duplicate key.
    /// </summary>
    private Hashtable mSpecialItems;
    /// <summary>
    /// Same item-to-placeholder map as mSpecialItems, filled only by AddUnitMenuItem for the unit
    /// submenu.
    /// </summary>
    private Hashtable mUnitItems;
    /// <summary>
    /// Backing field of the page tab control that PreInit creates only when the report has more
    /// than one page; with a single page PreInit leaves this field as it was.
    /// </summary>
    private TabControl _mTabControl;
    /// <summary>
    /// Set only by the constructor that takes an engine; InitDesigner and most handlers read the
    /// host, plug-ins and reports from it.
    /// </summary>
    private ReportEngineBase mReportEngine;
    /// <summary>
    /// Thread that runs StartWait so the wait dialog has its own message loop while Print prepares
    /// the report.
    /// </summary>
    private Thread mWaitThread;
    /// <summary>
    /// Handshake between Print and StartWait: Print clears it, StartWait sets it once the wait form
    /// exists, and Print polls it every 100 ms before starting preparation.
    /// </summary>
    private bool mReady;
    /// <summary>
    /// Wait dialog created and shown on mWaitThread; CloseWaitForm closes it and clears the
    /// reference.
    /// </summary>
    private WaitForm mWaitForm;

    /// <summary>
    /// Event hooks, DPI scales and the extra menu items must be in place before
    /// InitializeComponent, which reads the scales and creates the remaining controls.
    /// </summary>
    public DesignerForm() {
        Closing += DesignerForm_Closing;
        Load += DesignerForm_Load;
        // The scales are read here because InitializeComponent sizes the tab headers from them and
        // the fields are readonly. At a scale of 1.5 the header becomes 87 by 28, since
        // Convert.ToInt32 rounds 28.5 to the even 28.
        mDpiXScale = HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
        mDpiYScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);

        // These manage items and separators are not created by InitializeComponent; assigning them
        // through their properties attaches the Click handlers. InitDesigner sets their text, and
        // the Refresh methods insert them at the top of their submenus.
        mnuFormulaManage = new();
        mnuFormulaSeparator1 = new();
        mnuSqlManage = new();
        mnuSqlSeparator1 = new();
        mnuUnits = new();
        mnuPlugInManage = new();
        mnuPlugInSeparator1 = new();
        mnuParametersManage = new();
        mnuParametersSeparator1 = new();
        mSpecialItems = new();
        mUnitItems = new();
        // Print resets this flag before every preview run anyway; this value covers the time
        // before the first one.
        mReady = false;

        //This call is required by the Windows Form Designer.
        InitializeComponent();
        // Renderer and color can only be set after InitializeComponent has created MainToolBar;
        // the color is copied from the panel that hosts the toolbar.
        MainToolBar.Renderer = new Desktop.AcMapToolStripBaseRenderer();
        MainToolBar.BackColor = PanelTopLeft.BackColor;

        Icon = Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Map.IM.ImageResources.Desktop.IconNames.Report_DesignWindow);
        // Assigns the shared image list; Dispose sets MainToolBar.ImageList back to null before
        // disposing the components.
        SetMainToolBarButtonImages();
        // Runs before any Utils.Printing.PrinterInstalled check, which InitDesigner and both
        // create methods depend on.
        Utils.Printing.Initialize();
    }

    /// <summary>
    /// Current report. The setter moves the ReportChanged subscription from the old report to the
    /// new one, so a replaced or cleared report (CloseReport assigns null) no longer appends the
    /// asterisk to the title.
    /// </summary>
    private Definition.Report mReport {
        get => _mReport;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler handler = mReport_ReportChanged;
            Definition.Report val = _mReport;
            if (val is not null) {
                val.ReportChanged -= handler;
            }
            _mReport = value;
            val = _mReport;
            if (val is not null) {
                val.ReportChanged += handler;
            }
        }
    }

    /// <summary>
    /// Page tab control. The setter detaches both handlers from the previous control before
    /// attaching them to the new one, because PreInit creates a fresh control on each multi-page
    /// rebuild.
    /// </summary>
    private TabControl mTabControl {
        get => _mTabControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler selectedIndexChangedHandler = PageTabControl_SelectedIndexChanged;
            ControlEventHandler controlAddedHandler = PageTabControl_ControlAdded;
            TabControl val = _mTabControl;
            if (val is not null) {
                val.SelectedIndexChanged -= selectedIndexChangedHandler;
                val.ControlAdded -= controlAddedHandler;
            }
            _mTabControl = value;
            val = _mTabControl;
            if (val is not null) {
                val.SelectedIndexChanged += selectedIndexChangedHandler;
                val.ControlAdded += controlAddedHandler;
            }
        }
    }


    /// <summary>
    /// Chains to the parameterless constructor so the whole UI exists before the engine is stored;
    /// InitDesigner must still be called before the form is used.
    /// </summary>
    public DesignerForm(ReportEngineBase reportEngine) : this() {
        mReportEngine = reportEngine;
    }

    public ConnectionTools ConnectionTools =>
        mConnectionTools;

    /// <summary>
    /// Completes setup against the engine's host. If no printer is installed it throws
    /// DesignerInitializationException, and nothing here is initialized, including the connection.
    /// Call it only once, since every call appends another set of generated menu items.
    /// </summary>
    public void InitDesigner() {
        if (Utils.Printing.PrinterInstalled) {
            mConnection = mReportEngine.Host.SystemConnection;
            mConnectionTools = new ConnectionTools(mConnection);
            // The text box limit comes from the CONTENT column of TB_RPT_CONTROL; when the
            // attribute gives no maximum, 0 is used, which a TextBox treats as no explicit limit.
            TextContent.MaxLength = AttributeCache.GetAttribute(mConnection, "TB_RPT_CONTROL", "CONTENT").GetMaxLength() ?? 0;
            // Initialize report helper
            ReportHelper.Initialize(mConnection);
            // Update report tables
            ReportUpdate updater = new(mConnection);
            // Rewrites obsolete method references in the stored report tables before any report
            // can be opened from them.
            updater.ReplaceObsoleteMethodsInReportTables();

            // The design and preview tabs stay hidden and the report-only menus stay invisible
            // until OpenReport or a create method shows them.
            TabControl.Visible = false;
            EnableMenus(false);
            tbbNew.ToolTipText = My.Resources.Resources.ToolbarButtonNew;
            tbbOpen.ToolTipText = My.Resources.Resources.ToolbarButtonOpen;
            tbbSave.ToolTipText = My.Resources.Resources.ToolbarButtonSave;
            tbbPrintPreView.ToolTipText = My.Resources.Resources.ToolbarButtonPreView;
            tbbPrint.ToolTipText = My.Resources.Resources.ToolbarButtonPrint;
            tbbAddLabel.ToolTipText = My.Resources.Resources.ToolbarButtonAddLabel;
            tbbAddDBColumn.ToolTipText = My.Resources.Resources.ToolbarButtonAddDBControl;
            tbbAddLine.ToolTipText = My.Resources.Resources.ToolbarButtonAddLine;
            tbbAddPicture.ToolTipText = My.Resources.Resources.ToolbarButtonPicture;
            tbbAddChart.ToolTipText = My.Resources.Resources.ToolbarButtonChart;
            // Accessible names copy the tooltips just assigned, so both carry the same localized
            // text.
            tbbNew.AccessibleName = tbbNew.ToolTipText;
            tbbOpen.AccessibleName = tbbOpen.ToolTipText;
            tbbSave.AccessibleName = tbbSave.ToolTipText;
            tbbPrintPreView.AccessibleName = tbbPrintPreView.ToolTipText;
            tbbPrint.AccessibleName = tbbPrint.ToolTipText;
            tbbAddLabel.AccessibleName = tbbAddLabel.ToolTipText;
            tbbAddDBColumn.AccessibleName = tbbAddDBColumn.ToolTipText;
            tbbAddLine.AccessibleName = tbbAddLine.ToolTipText;
            tbbAddPicture.AccessibleName = tbbAddPicture.ToolTipText;
            tbbAddChart.AccessibleName = tbbAddChart.ToolTipText;


            // Add special menu items
            AddSpecialMenuItem(My.Resources.Resources.specialPageCount, "{Report.PageCount}");
            // Each special item pairs a localized caption with a placeholder that a click inserts
            // verbatim as a text control's content.
            AddSpecialMenuItem(My.Resources.Resources.specialPageIndex, "{Report.PageIndex}");
            // The page-of entry combines the two placeholders through a localized format string,
            // so its text holds both {Report.PageIndex} and {Report.PageCount} in the order that
            // format places them.
            AddSpecialMenuItem(My.Resources.Resources.specialPageOf, string.Format(My.Resources.Resources.specialPageOfParameter, "{Report.PageIndex}", "{Report.PageCount}"));
            AddSpecialMenuItem(My.Resources.Resources.specialContinuePage, "{Report.ContinuePage}");
            AddSpecialMenuItem(My.Resources.Resources.specialRecordCount, "{Report.RecordCount}");
            AddSpecialMenuItem(My.Resources.Resources.specialRecordIndex, "{Report.RecordIndex}");
            AddSpecialMenuItem(My.Resources.Resources.specialNotFirstRecord, "{Report.RecordNotFirst}");
            AddSpecialMenuItem(My.Resources.Resources.specialPrintDate, "{Report.PrintDate}");
            AddSpecialMenuItem(My.Resources.Resources.specialPrintTime, "{Report.PrintTime}");
            AddSpecialMenuItem(My.Resources.Resources.specialSum, "{Report.Sum(ColumnName)}");
            AddSpecialMenuItem(My.Resources.Resources.specialAverage, "{Report.Avg(ColumnName)}");

            // Add unit menu items
            mnuFormulaManage.Text = My.Resources.Resources.wordManage;
            // Each manage item shares one localized caption; the Refresh methods place them as the
            // first entry of the Formula, Sql, PlugIns and Parameters submenus.
            mnuFormulaSeparator1.Text = "-";
            mnuSqlManage.Text = My.Resources.Resources.wordManage;
            mnuSqlSeparator1.Text = "-";
            mnuPlugInManage.Text = My.Resources.Resources.wordManage;
            mnuPlugInSeparator1.Text = "-";
            mnuParametersManage.Text = My.Resources.Resources.wordManage;
            mnuParametersSeparator1.Text = "-";
            mnuUnits.Text = My.Resources.Resources.Units;
            // The Units dialog item and a separator go into the unit submenu before the loop
            // below, so the per-unit-type entries follow them.
            mnuUnit.DropDownItems.Add(mnuUnits);
            ToolStripSeparator MenuItem = new();
            MenuItem.Text = "-";
            mnuUnit.DropDownItems.Add(MenuItem);

            // These three items appear only when the host's flag is set; the unit-type entries
            // added below stay visible either way.
            mnuUnits.Visible = mReportEngine.Host.IsTopobaseHost;
            mnuAddTBControl.Visible = mReportEngine.Host.IsTopobaseHost;
            mnuGroupSeparator1.Visible = mReportEngine.Host.IsTopobaseHost;
            // Unknown is skipped; every other unit type becomes an entry whose placeholder is
            // "{Unit." plus the type name plus "}", so a UnitType value X inserts {Unit.X}.
            foreach (var unitDef in UnitTypeDefinitions.SortedUnitTypeDefs().Where(unitDef => unitDef.UnitType != MeasuringUnitType.Unknown))
                    AddUnitMenuItem(unitDef.DefaultCaption, "{Unit." + unitDef.UnitType + "}");
            // Appends one Print submenu entry per engine plug-in after the fixed output items.
            InitCustomGeneratorMenuItems();
        } else
            throw new DesignerInitializationException("No printers are available");
    }

    /// <summary>
    /// Builds one Print entry per report generator plug-in; the plug-in is stored in the item's Tag
    /// so the shared click handler can find it again.
    /// </summary>
    private void InitCustomGeneratorMenuItems() {
        foreach (ReportGeneratorPlugIn plugIn in mReportEngine.PlugIns) {
            ToolStripMenuItem item = new();
            item.Tag = plugIn;
            item.Text = plugIn.Text;
            item.Click += CustomGeneratorMenuItemClicked;
            mnuPrint.DropDownItems.Add(item);
        }
    }

    /// <summary>
    /// Works only for items created by InitCustomGeneratorMenuItems, since it casts both the sender
    /// and its Tag.
    /// </summary>
    private void CustomGeneratorMenuItemClicked(object sender, EventArgs e) {
        ReportGeneratorPlugIn plugIn = (ReportGeneratorPlugIn)((ToolStripMenuItem)sender).Tag;
        mReport.PrintCustom(plugIn);
    }

    /// <summary>
    /// The command is the placeholder text; it is stored against the item so mnuUnitItem_Click can
    /// look it up by sender.
    /// </summary>
    private void AddUnitMenuItem(string caption, string command) {
        ToolStripMenuItem item = new();
        item.Click += mnuUnitItem_Click;
        item.Text = caption;
        mUnitItems.Add(item, command);
        mnuUnit.DropDownItems.Add(item);
    }

    /// <summary>
    /// Looks up the clicked item in mUnitItems and inserts its placeholder as a new text control on
    /// the current report.
    /// </summary>
    private void mnuUnitItem_Click(object sender, EventArgs e) {
        mReport.AddTextControl(Conversions.ToString(mUnitItems[sender]));
    }

    /// <summary>
    /// Like AddUnitMenuItem, but the item goes into the Add Special submenu and is registered in
    /// mSpecialItems.
    /// </summary>
    private void AddSpecialMenuItem(string caption, string command) {
        ToolStripMenuItem item = new();
        item.Click += mnuSpecialItem_Click;
        item.Text = caption;
        mSpecialItems.Add(item, command);
        mnuAddSpecial.DropDownItems.Add(item);
    }

    private void mnuSpecialItem_Click(object sender, EventArgs e) {
        mReport.AddTextControl(Conversions.ToString(mSpecialItems[sender]));
    }

    /// <summary>
    /// Shows or hides everything that needs an open report. Create, load, remove, XML, check and
    /// quit in the Report menu, Help, and the New and Open toolbar buttons are not touched, so they
    /// stay available with no report.
    /// </summary>
    public void EnableMenus(bool state) {
        mnuEdit.Visible = state;
        mnuAdd.Visible = state;
        mnuRemove.Visible = state;
        mnuMove.Visible = state;
        mnuPrint.Visible = state;
        PanelTopRight.Visible = state;
        mnuReportSeparator1.Visible = state;
        mnuReportSeparator3.Visible = state;
        mnuReportSave.Visible = state;
        mnuReportOptions.Visible = state;
        mnuReportRename.Visible = state;
        tbbAddDBColumn.Visible = state;
        tbbAddLabel.Visible = state;
        tbbAddLine.Visible = state;
        tbbAddPicture.Visible = state;
        tbbAddChart.Visible = state;
        tbbPrint.Visible = state;
        tbbPrintPreView.Visible = state;
        tbbSave.Visible = state;
    }

    /// <summary>
    /// Replaces mReport with a new report object for the given id (0 for an unsaved blank report)
    /// and rebuilds the left panel from that report's property grids.
    /// </summary>
    private void InitReport(long id) {
        mReport = new(mReportEngine, id, true);
        TabControl.Visible = true;

        // Removes the previous report's grids and splitters before the new report's grids are
        // added.
        PanelLeft.Controls.Clear();

        // 
        // LabelGroup
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridGroupLabel);
        // Each BringToFront moves a control to the front of the z-order, and among top-docked
        // controls the one brought forward later lays out below the earlier ones, so the add order
        // here fixes the vertical stacking of labels, grids and splitters.
        mReport.PropertyGridGroupLabel.BringToFront();

        // 
        // GroupProperties
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridGroup);
        // Grid heights scale with the DPI factor; 190 at a scale of 1.25 gives 237.5, which
        // Convert.ToInt32 rounds to the even 238.
        mReport.PropertyGridGroup.Height = Convert.ToInt32(190 * mDpiYScale);
        mReport.PropertyGridGroup.HelpVisible = false;
        mReport.PropertyGridGroup.ToolbarVisible = false;
        mReport.PropertyGridGroup.BringToFront();

        // 
        // Splitter2
        // 
        Splitter Splitter2 = new();
        PanelLeft.Controls.Add(Splitter2);
        // Top docking lets this splitter resize the group grid placed just before it.
        Splitter2.Dock = DockStyle.Top;
        Splitter2.BringToFront();

        // 
        // LabelSection
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridSectionLabel);
        mReport.PropertyGridSectionLabel.BringToFront();

        // 
        // GroupProperties
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridSection);
        mReport.PropertyGridSection.BringToFront();
        // At a scale of 1.5 the section grid becomes 105 pixels high.
        mReport.PropertyGridSection.Height = Convert.ToInt32(70 * mDpiYScale);
        mReport.PropertyGridSection.HelpVisible = false;
        mReport.PropertyGridSection.ToolbarVisible = false;
        // 
        // Splitter1
        // 
        Splitter Splitter1 = new();
        PanelLeft.Controls.Add(Splitter1);
        Splitter1.Dock = DockStyle.Top;
        Splitter1.BringToFront();
        // 
        // LabelZone
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridZoneLabel);
        mReport.PropertyGridZoneLabel.BringToFront();

        // 
        // GroupProperties
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridZone);
        mReport.PropertyGridZone.BringToFront();
        // At a scale of 1.5 the zone grid becomes 150 pixels high.
        mReport.PropertyGridZone.Height = Convert.ToInt32(100 * mDpiYScale);
        mReport.PropertyGridZone.HelpVisible = false;
        mReport.PropertyGridZone.ToolbarVisible = false;

        // 
        // Splitter3
        // 
        Splitter Splitter3 = new();
        PanelLeft.Controls.Add(Splitter3);
        Splitter3.Dock = DockStyle.Top;
        Splitter3.BringToFront();

        // 
        // LabelControl
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridControlLabel);
        mReport.PropertyGridControlLabel.BringToFront();

        // 
        // GroupProperties
        // 
        PanelLeft.Controls.Add(mReport.PropertyGridControl);
        mReport.PropertyGridControl.BringToFront();
        mReport.PropertyGridControl.HelpVisible = false;
        mReport.PropertyGridControl.ToolbarVisible = false;

        // 
        // Events
        // 
        mReport.PropertyGridControl.SelectedObjectsChanged += PropertyGridControl_SelectedObjectsChanged;
        mReport.PropertyGridControl.PropertyValueChanged += PropertyGridControl_PropertyValueChanged;
    }

    /// <summary>
    /// Icons are looked up by name in the shared image list, and the toolbar image size is 16
    /// pixels times the DPI scaling value, so a scaling of 1.5 gives 24 by 24.
    /// </summary>
    private void SetMainToolBarButtonImages() {
        MainToolBar.ImageList = ImageResources.Desktop.ImageListProvider.Imagelist;
        MainToolBar.ImageScalingSize = new((int)Math.Round(HiDpi.GetDpiScalingValue()*16), (int)Math.Round(HiDpi.GetDpiScalingValue() * 16));
        
        tbbNew.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Core_New.ToString());
        tbbOpen.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Core_OpenFolder.ToString());
        tbbSave.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Core_Save.ToString());
        tbbPrintPreView.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Core_PrintPreview.ToString());
        tbbPrint.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Core_Print.ToString());

        tbbAddLabel.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Report_Text.ToString());
        tbbAddDBColumn.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Report_Database.ToString());
        tbbAddLine.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Layout_Line.ToString());
        tbbAddPicture.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Report_Picture.ToString());
        tbbAddChart.ImageIndex = ImageResources.Desktop.ImageListProvider.GetImageIndex(IconNames.Chart_WizardBar.ToString());
    }

    /// <summary>
    /// Rebuilds the page area from mReport.Pages. With more than one page it creates a new tab
    /// control with one tab per page; otherwise the first page's section container fills PanelPages
    /// directly.
    /// </summary>
    private void PreInit() {
        PanelPages.Controls.Clear();
        if (mReport.Pages.Count > 1) {
            // Assigning through the property attaches the page handlers, so each tab added below
            // raises ControlAdded and updates CurrentPageIndex while the tabs are filled.
            mTabControl = new();
            int pageNr = 0;
            PanelPages.Controls.Add(mTabControl);
            mTabControl.Dock = DockStyle.Fill;
            foreach (Page page in mReport.Pages) {
                pageNr += 1;
                TabPage tabPage = new();
                mTabControl.Controls.Add(tabPage);
                // Tabs are numbered from 1 in page order, so the third page's tab shows the
                // localized word for page followed by " 3".
                tabPage.Text = My.Resources.Resources.wordPage + " " + Conversions.ToString(pageNr);
                tabPage.Controls.Add(page.SectionContainer);
                page.SectionContainer.Dock = DockStyle.Fill;
            }
        } else {
            // With a single page there is no page tab control, which is why the page handlers that
            // read mTabControl return early when Pages.Count is 1.
            PanelPages.Controls.Add(mReport.Pages.Item(0).SectionContainer);
            mReport.Pages.Item(0).SectionContainer.Dock = DockStyle.Fill;
        }
    }

    /// <summary>
    /// Rebuilds the title from the caption, which also removes the asterisk appended by
    /// mReport_ReportChanged.
    /// </summary>
    public void RefreshTitle() {
        Text = My.Resources.Resources.ApplicationTitle + " - " + mReport.Caption;
    }
    /// <summary>
    /// Also reached from the toolbar Open button with null arguments. When the open report has
    /// changes, Cancel aborts, Yes saves first and No discards them.
    /// </summary>
    private void mnuReportLoad_Click(object sender, EventArgs e) {
        if (mReport is not null && mReport.HasChanged) {
            DialogResult result = MessageBox.Show(
                My.Resources.Resources.SaveCurrentReport,
                My.Resources.Resources.Information,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question
            );


            if (result == DialogResult.Cancel)
                return;

            if (result == DialogResult.Yes)
                SaveReport();
        }

        ReportOpenDialog reports = new();
        // A report is opened only when the dialog was not cancelled and an entry is selected.
        if (reports.ShowDialog(mConnectionTools) != DialogResult.Cancel && reports.ListReports.SelectedItems.Count > 0) {
            KeyValueItem reportEntry = (KeyValueItem)reports.ListReports.SelectedItem;

            // The key is parsed with the Visual Basic Val function and rounded, so a key of "42"
            // opens report 42.
            OpenReport((long)Math.Round(Microsoft.VisualBasic.Conversion.Val(reportEntry.Key)));
        }
    }

    /// <summary>
    /// The design tab is selected first so that leaving the preview restores the design-state
    /// menus. InitReport must precede Load, and PreInit needs the loaded pages; the submenus are
    /// refreshed last from the loaded lists.
    /// </summary>
    public void OpenReport(long reportId) {
        TabControl.SelectedTab = TabPageDesign;
        InitReport(reportId);
        mReport.PaperSize = null; // force use default printer papersize
        mReport.Load();
        PreInit();
        RefreshTitle();
        EnableMenus(true);
        RefreshFormula();
        RefreshSql();
        RefreshPlugins();
        RefreshParameters();
    }

    /// <summary>
    /// Passes the current report, which is null when none is open.
    /// </summary>
    private void mnuReportRemove_Click(object sender, EventArgs e) {
        ReportRemoveDialog dialog = new(mReportEngine);
        dialog.ShowDialog(this, mReport);
    }

    /// <summary>
    /// SaveReport reports errors itself and does not rethrow, so the title is refreshed even after
    /// a failed save.
    /// </summary>
    private void mnuReportSave_Click(object sender, EventArgs e) {
        SaveReport();
        RefreshTitle();
    }

    private void mnuGroupAddChild_Click(object sender, EventArgs e) {
        mReport.AddChildGroup();
    }

    private void mnuAddZone_Click(object sender, EventArgs e) {
        mReport.AddZone();
    }

    /// <summary>
    /// The toolbar's database button calls the same Report method directly from
    /// MainToolBar_ButtonClick.
    /// </summary>
    private void mnuAddDBControl_Click(object sender, EventArgs e) {
        mReport.AddDbControl();
    }

    private void mnuAddTextControl_Click(object sender, EventArgs e) {
        mReport.AddTextControl();
    }

    private void mnuAddPictureControl_Click(object sender, EventArgs e) {
        mReport.AddPictureControl();
    }

    private void mnuAddLineControl_Click(object sender, EventArgs e) {
        mReport.AddLineControl();
    }

    private void mnuAddChartControl_Click(object sender, EventArgs e) {
        mReport.AddChartControl();
    }

    private void mnuGroupRemove_Click(object sender, EventArgs e) {
        mReport.RemoveControl();
    }

    /// <summary>
    /// Only selects the tab; TabControl_SelectedIndexChanged does the preparation, and if the
    /// preview tab is already selected no change event fires and nothing is rebuilt.
    /// </summary>
    private void mnuPrintToPreView_Click(object sender, EventArgs e) {
        TabControl.SelectedTab = TabPagePreview;
    }

    /// <summary>
    /// Prepares the report for the preview while a wait dialog is shown, then hands the prepared
    /// report to the preview control. Returns false when the preparation was cancelled or when
    /// InitializePrint reports failure.
    /// </summary>
    private Boolean Print() {
        Boolean PrintedSuccessfully;
        Preparation Prepa = new();
        Printer Print = new(mReportEngine, mReport);
        // The loop below blocks until StartWait has created the wait form, so the form exists
        // before preparation starts and before StopWait closes it.
        mWaitThread = new(StartWait);
        mReady = false;
        mWaitThread.Start();
        while (!mReady)
            Thread.Sleep(100);
        // The finally block closes the wait dialog even if preparation throws; the exception then
        // leaves Print and the tab-change handler.
        try {
            Prepa.Execute(mReport);
        } finally {
            StopWait();
        }
        // Pumps pending messages so the form and preview can repaint after the wait dialog closes
        // and before the preview is initialized.
        Application.DoEvents();
        Refresh();
        PreViewControl.Refresh();
        Application.DoEvents();
        // When preparation was cancelled, the flag is reset so the next preview starts fresh, and
        // selecting the design tab re-enters the tab-change handler before this call returns.
        if (!mReport.Cancel) {
            PreViewControl.Init(mReport, Print);
            PrintedSuccessfully = Print.InitializePrint(PreViewControl.PrintPreview);
            // The page label starts at 1 of the number of prepared pages, for example "1" and 12
            // for a report that produced 12 pages.
            PreViewControl.LabelPage.Text = string.Format(My.Resources.Resources.pageOfShort, "1", mReport.PagesContent.Count);
        } else {
            mReport.Cancel = false;
            TabControl.SelectedTab = TabPageDesign;
            PrintedSuccessfully = false;
        }

        return PrintedSuccessfully;
    }

    /// <summary>
    /// Runs on mWaitThread. The form is created and hidden before mReady is set, and ShowDialog
    /// then blocks this thread until CloseWaitForm closes the form. Exceptions end the thread
    /// quietly.
    /// </summary>
    private void StartWait() {
        try {
            mWaitForm = new();
            mWaitForm.Init(mReport);
            mWaitForm.Hide();
            mReady = true;
            mWaitForm.ShowDialog();
        } catch (System.Exception) {

        }
    }

    /// <summary>
    /// Delegate type used to marshal CloseWaitForm through Invoke.
    /// </summary>
    private delegate void CloseWaitFormCallback();

    /// <summary>
    /// Clears the reference after closing so the next Print run starts with a new wait form.
    /// </summary>
    private void CloseWaitForm() {
        mWaitForm.Close();
        mWaitForm = null;
    }

    /// <summary>
    /// Invoke runs CloseWaitForm on the thread that owns this form's handle and waits for it to
    /// finish; when called from that thread it runs directly.
    /// </summary>
    private void StopWait() {
        CloseWaitFormCallback d = CloseWaitForm;
        Invoke(d);
    }

    /// <summary>
    /// Toolbar print: selecting the preview tab triggers preparation if it is not already shown. It
    /// depends on PreViewControl being the first control of TabPagePreview, and DoEvents lets the
    /// tab switch finish before printing starts.
    /// </summary>
    private void PrintToPrinter() {
        TabControl.SelectedTab = TabPagePreview;
        PreViewControl viewerControl = (PreViewControl)TabPagePreview.Controls[0];
        Application.DoEvents();
        viewerControl.InitiatePrint();
    }

    /// <summary>
    /// Menu print: same preparation as PrintToPrinter, but the user picks the printer first.
    /// Cancelling the dialog prints nothing, and print errors are shown in a message box.
    /// </summary>
    private void PrintToPrinterWithSetup() {
        TabControl.SelectedTab = TabPagePreview;
        PreViewControl viewerControl = (PreViewControl)TabPagePreview.Controls[0];

        PrintDialog printDialog = new() {
            Document = viewerControl.PrintPreview.Document,
            AllowPrintToFile = true
        };
        if (printDialog.ShowDialog() == DialogResult.OK) {
            try {
                viewerControl.PrintPreview.Document.Print();
            } catch (System.Exception ex) {
                MessageBox.Show(ex.Message, My.Resources.Resources.Information, MessageBoxButtons.OK);
            }
        }
    }

    /// <summary>
    /// Runs when the top-level Print menu is clicked; PDF output is offered only while the preview
    /// tab is selected, because it is produced from the preview control.
    /// </summary>
    private void mnuPrint_Click(object sender, EventArgs e) {
        if (TabControl.SelectedTab == TabPagePreview) {
            mnuPrintToPdf.Enabled = true;
        } else {
            mnuPrintToPdf.Enabled = false;
        }
    }

    /// <summary>
    /// Like PrintToPrinter, this takes the preview control from the first control of
    /// TabPagePreview.
    /// </summary>
    private void mnuPrintToPdf_Click(object sender, EventArgs e) {
        PreViewControl viewerControl = (PreViewControl)TabPagePreview.Controls[0];
        mReport.PrintPdf(viewerControl, "");
    }

    /// <summary>
    /// HTML and ASCII output do not use the preview control and are not switched off on the design
    /// tab.
    /// </summary>
    private void mnuPrintToHtmlFloat_Click(object sender, EventArgs e) {
        mReport.PrintHtml("");
    }

    private void mnuPrintToAscii_Click(object sender, EventArgs e) {
        mReport.PrintAscii("");
    }

    /// <summary>
    /// The preview tab triggers a Print run. On a cancelled run Print has already switched back to
    /// design, so the else branch leaves editing on and printing enabled. If InitializePrint fails
    /// while still on the preview, editing stays off and printing is disabled.
    /// </summary>
    private void TabControl_SelectedIndexChanged(object sender, EventArgs e) {
        if (TabControl.SelectedTab == TabPagePreview) {
            if (Print()) {
                EnablePrint(true);
                SwitchPreviewState(true);
            } else {
                SwitchPreviewState(TabControl.SelectedTab == TabPagePreview);
                EnablePrint(TabControl.SelectedTab == TabPageDesign);
            }
        } else {
            SwitchPreviewState(false);
            EnablePrint(true);
        }
    }

    /// <summary>
    /// Keeps the report's current page in step with the selected page tab.
    /// </summary>
    private void PageTabControl_SelectedIndexChanged(object sender, EventArgs e) {
        if (mReport is not null)
            mReport.CurrentPageIndex = mTabControl.SelectedIndex;
    }

    /// <summary>
    /// Fires as PreInit adds tab pages, so CurrentPageIndex is also set during a rebuild, not only
    /// when the user picks a tab.
    /// </summary>
    private void PageTabControl_ControlAdded(object sender, EventArgs e) {
        if (mReport is not null)
            mReport.CurrentPageIndex = mTabControl.SelectedIndex;
    }

    /// <summary>
    /// In preview the add, edit and options actions, the text box and the preview command are
    /// disabled, so the definition cannot be edited while a prepared preview is shown.
    /// </summary>
    private void SwitchPreviewState(Boolean isPreview) {
        // enable/disable menus and toobar buttons in the new design
        mnuAdd.Enabled = !isPreview;
        mnuEdit.Enabled = !isPreview;
        mnuPrintToPreView.Enabled = !isPreview;
        tbbPrintPreView.Enabled = !isPreview;
        tbbAddChart.Enabled = !isPreview;
        tbbAddDBColumn.Enabled = !isPreview;
        tbbAddLabel.Enabled = !isPreview;
        tbbAddLine.Enabled = !isPreview;
        tbbAddPicture.Enabled = !isPreview;
        mnuReportOptions.Enabled = !isPreview;
        TextContent.Enabled = !isPreview;
    }

    private void EnablePrint(Boolean enable) {
        mnuPrint.Enabled = enable;
        tbbPrint.Enabled = enable;
    }

    /// <summary>
    /// Closing raises DesignerForm_Closing, which may save or cancel.
    /// </summary>
    private void mnuReportQuit_Click(object sender, EventArgs e) {
        Close();
    }

    /// <summary>
    /// Exports the selected reports as XML files into a chosen folder. Each file name is made from
    /// the report's caption with invalid characters removed and a numeric suffix to avoid
    /// overwriting.
    /// </summary>
    private void mnuReportSaveAsXml_Click(object sender, EventArgs e) {
        ReportExportDialog dialog = new();
        dialog.ListReports.Items.Clear();
        // The cast requires GetSortedReportCaptions to return a List of KeyValueItem.
        System.Collections.Generic.List<KeyValueItem> reports = (System.Collections.Generic.List<KeyValueItem>)ReportHelper.GetSortedReportCaptions(mConnectionTools.Connection);
        dialog.ListReports.Items.AddRange(reports.ToArray());

        Map.IM.Settings.Disk settings = new();
        // The last folder comes from the machine-level settings, with "C:\" as the default; it is
        // written back on OK before the folder is validated.
        dialog.TextBoxDirectory.Text = settings.ReadString("ReportDesigner", "LastReportXMLFolder", Settings.Dependency.CurrentMachine, "C:\\");

        if (dialog.ShowDialog() == DialogResult.OK) {
            settings.Write("ReportDesigner", "LastReportXMLFolder", Settings.Dependency.CurrentMachine, dialog.TextBoxDirectory.Text);
            String directory = dialog.TextBoxDirectory.Text;
            // A trailing backslash is added so the file name can be appended by plain
            // concatenation.
            if (!directory.EndsWith("\\"))
                directory += "\\";
            if (Directory.Exists(directory)) {
                foreach (KeyValueItem reportEntry in dialog.ListReports.SelectedItems) {
                    long id = (long)Math.Round(Microsoft.VisualBasic.Conversion.Val(reportEntry.Key));
                    String name = reportEntry.Value;
                    name = ToFilename(name);
                    name = directory + name;
                    Int32 extra = 0;
                    String suffix = "";
                    // Picks the first free name: if Sales.xml and Sales_1.xml exist, the export
                    // goes to Sales_2.xml.
                    while (File.Exists(name + suffix + ".xml")) {
                        extra += 1;
                        suffix = "_" + extra.ToString();
                    }

                    name = name + suffix + ".xml";

                    // Only the open report with unsaved changes triggers the prompt; answering No
                    // exports without writing those edits first.
                    if (mReport is not null && id == mReport.Id && mReport.HasChanged
                        && MessageBox.Show(My.Resources.Resources.SaveBeforeExport
                        + "\r\n\r\n" + My.Resources.Resources.SaveBeforeExportHint,
                            My.Resources.Resources.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        SaveReport();

                    // A name longer than 255 characters stops the whole export, so later selected
                    // reports are not exported.
                    if (name.Length > 255) {
                        MessageBox.Show(string.Format(My.Resources.Resources.FileNameTooLong, name),
                        My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // A failing report shows its error and the loop continues with the next
                    // selection.
                    XmlExchange xml = new(mConnectionTools.Connection);
                    try {
                        xml.Save(name, id);
                    } catch (System.Exception ex) {
                        MessageBox.Show(ex.Message, My.Resources.Resources.Information, MessageBoxButtons.OK);
                    }
                }
            } else {
                MessageBox.Show(My.Resources.Resources.SelectedDirectoryNotValid, My.Resources.Resources.Information, MessageBoxButtons.OK);
            }
        }
    }

    /// <summary>
    /// Keeps only characters not in the platform's invalid file name set, so "A/B:C" becomes "ABC".
    /// When nothing is left, a random file name is used.
    /// </summary>
    private String ToFilename(String value) {
        String invalidChars = new(Path.GetInvalidFileNameChars());
        String result = "";
        foreach (Char character in value) {
            if (!invalidChars.Contains(Conversions.ToString(character).ToUpper()))
                result += Conversions.ToString(character);
        }

        if (String.IsNullOrEmpty(result))
            result = Path.GetRandomFileName();
        return result;
    }

    /// <summary>
    /// Imports one or more XML files from the host's Template folder by default and collects one
    /// result line per file for a single summary message.
    /// </summary>
    private void mnuReportLoadXml_Click(object sender, EventArgs e) {
        OpenFileDialog oOpenFileDialog = new();
        oOpenFileDialog.Filter = "XML|*.XML";
        oOpenFileDialog.FilterIndex = 0;
        oOpenFileDialog.RestoreDirectory = true;
        oOpenFileDialog.InitialDirectory = Path.Combine(mReportEngine.Host.RootDirectory(), "Template");
        oOpenFileDialog.Multiselect = true;
        if (oOpenFileDialog.ShowDialog() == DialogResult.OK) {
            StringBuilder results = new();
            foreach (var filename in oOpenFileDialog.FileNames) {
                XmlExchange xml = new(mConnectionTools.Connection);
                // The file type decides the import: "Report" loads one definition, "Reports" loads
                // all, and anything else is reported as invalid.
                switch (xml.GetFileType(filename)) {
                    case "Report": {
                            if (xml.Load(filename))
                                results.AppendLine(
                                    string.Format(My.Resources.Resources.DefinitionSavedAsReport, xml.Caption)
                                );
                            else
                                results.AppendLine(
                                    string.Format(My.Resources.Resources.NoReportDefinitionsFoundInFile, filename)
                                );
                            break;
                        }

                    case "Reports": {
                            // Unlike the single-report case, this path adds no line to the
                            // summary.
                            xml.LoadAll(filename);
                            break;
                        }

                    default: {
                            results.AppendLine(string.Format(My.Resources.Resources.InvalidXMLFile, filename));
                            break;
                        }
                }
            }
            MessageBox.Show(results.ToString(), My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Routes toolbar clicks by comparing item references and passes null arguments, since the
    /// reused handlers ignore them. New opens the wizard without selecting the design tab
    /// afterwards, unlike its menu counterpart.
    /// </summary>
    private void MainToolBar_ButtonClick(object sender, ToolStripItemClickedEventArgs e) {
        if (e.ClickedItem == tbbOpen) {
            mnuReportLoad_Click(null, null);
        } else if (e.ClickedItem == tbbSave) {
            mnuReportSave_Click(null, null);
        } else if (e.ClickedItem == tbbPrintPreView) {
            mnuPrintToPreView_Click(null, null);
        } else if (e.ClickedItem == tbbAddDBColumn) {
            // The add buttons call mReport directly; they are visible only after
            // EnableMenus(true), when a report is open.
            mReport.AddDbControl();
        } else if (e.ClickedItem == tbbAddLabel) {
            mReport.AddTextControl();
        } else if (e.ClickedItem == tbbAddLine) {
            mReport.AddLineControl();
        } else if (e.ClickedItem == tbbAddPicture) {
            mReport.AddPictureControl();
        } else if (e.ClickedItem == tbbAddChart) {
            mReport.AddChartControl();
        } else if (e.ClickedItem == tbbNew) {
            CreateReportWithWizzard();
        } else if (e.ClickedItem == tbbPrint) {
            // Prints without a printer dialog, unlike the Print To Printer menu entry.
            PrintToPrinter();
        }
    }

    private void mnuGroupMoveUp_Click(object sender, EventArgs e) {
        mReport.MoveGroupUp();
    }

    private void mnuGroupMoveDown_Click(object sender, EventArgs e) {
        mReport.MoveGroupDown();
    }

    private void mnuZoneMoveUp_Click(object sender, EventArgs e) {
        mReport.MoveZoneUp();
    }

    private void mnuZoneMoveDown_Click(object sender, EventArgs e) {
        mReport.MoveZoneDown();
    }

    private void mnuRemoveGroup_Click(object sender, EventArgs e) {
        mReport.RemoveGroup();
    }

    private void mnuRemoveZone_Click(object sender, EventArgs e) {
        mReport.RemoveZone();
    }

    private void mnuPrintToPrinter_Click(object sender, EventArgs e) {
        PrintToPrinterWithSetup();
    }

    private void mnuHelpAbout_Click(object sender, EventArgs e) {
        MessageBox.Show(My.Resources.Resources.ApplicationTitle, My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Yes saves and lets the window close, Cancel keeps it open, and No closes it without saving.
    /// </summary>
    private void DesignerForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
        if (mReport is not null && mReport.HasChanged) {
            DialogResult result = MessageBox.Show(
                My.Resources.Resources.SaveCurrentReport,
                My.Resources.Resources.Information,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question
            );

            if (result == DialogResult.Yes)
                SaveReport();
            else if (result == DialogResult.Cancel)
                e.Cancel = true;
        }
    }

    /// <summary>
    /// The options dialog can throw DesignerInitializationException when it is created or shown,
    /// which is turned into a warning about printer settings.
    /// </summary>
    private void mnuReportOptions_Click(object sender, EventArgs e) {
        try {
            OptionDialog opt = new(mReport);
            opt.ShowDialog();
        } catch (DesignerInitializationException) {
            MessageBox.Show(My.Resources.Resources.unableToAccessPrinterSettings, My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// PreInit rebuilds the page area, so going from one page to two replaces the single container
    /// with a page tab control.
    /// </summary>
    private void mnuAddPage_Click(object sender, EventArgs e) {
        mReport.AddPage();
        mReport.RefreshLayout();
        PreInit();
    }

    private void mnuRemovePage_Click(object sender, EventArgs e) {
        // The last page cannot be removed; with two or more pages the page tab control exists and
        // gives the page index.
        if (mReport.Pages.Count == 1) {
            MessageBox.Show(My.Resources.Resources.YouCanNotRemoveThisPage, My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        mReport.RemovePage(mTabControl.SelectedIndex);
        mReport.RefreshLayout();
        PreInit();
    }

    /// <summary>
    /// With one page there is nothing to reorder. Otherwise the page of the selected tab moves, and
    /// PreInit rebuilds the tabs.
    /// </summary>
    private void mnuMovePageUp_Click(object sender, EventArgs e) {
        if (mReport.Pages.Count == 1)
            return;
        Page page = mReport.Pages.Item(mTabControl.SelectedIndex);
        mReport.Pages.MoveUp(page);
        mReport.RefreshLayout();
        PreInit();
    }

    private void mnuMovePageDown_Click(object sender, EventArgs e) {
        if (mReport.Pages.Count == 1)
            return;
        Page page = mReport.Pages.Item(mTabControl.SelectedIndex);
        mReport.Pages.MoveDown(page);
        mReport.RefreshLayout();
        PreInit();
    }

    /// <summary>
    /// The Sql and Formula submenus are rebuilt afterwards so they list the report's current
    /// entries.
    /// </summary>
    private void mnuAddTBControl_Click(object sender, EventArgs e) {
        mReport.AddTbControl();
        RefreshSql();
        RefreshFormula();
    }

    /// <summary>
    /// Design tab is selected after creation so a report created while previewing opens in design
    /// view.
    /// </summary>
    private void mnuReportCreateBlank_Click(object sender, EventArgs e) {
        CreateReportBlank();
        TabControl.SelectedTab = TabPageDesign;
    }

    private void mnuReportCreateWizzard_Click(object sender, EventArgs e) {
        CreateReportWithWizzard();
        TabControl.SelectedTab = TabPageDesign;
    }

    /// <summary>
    /// Creates an unsaved report with id 0. The default caption numbers one past the current row
    /// count of TB_RPT_REPORT, so with 4 reports it ends in 5. HasChanged is cleared last, so
    /// closing an untouched new report does not prompt.
    /// </summary>
    private void CreateReportBlank() {
        if (mReport is not null && mReport.HasChanged) {
            DialogResult result = MessageBox.Show(
                My.Resources.Resources.SaveCurrentReport,
                My.Resources.Resources.Information,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question
            );

            if (result == DialogResult.Cancel)
                return;

            if (result == DialogResult.Yes)
                SaveReport();
        }

        if (Utils.Printing.PrinterInstalled) {
            String defaultCaption = My.Resources.Resources.DefaultReportName + Conversions.ToString(mConnectionTools.LngValue(string.Format("select count(*) from {0}", "TB_RPT_REPORT")) + 1L);
            CreateReport dialog = new(mConnection, defaultCaption, string.Empty, false);
            if (dialog.ShowDialog() == DialogResult.OK) {
                InitReport(0);
                mReport.Create();
                mReport.Name = dialog.ReportName;
                mReport.Caption = dialog.ReportCaption;
                mReport.RefreshLayout();
                PreInit();
                RefreshTitle();
                EnableMenus(true);
                RefreshFormula();
                RefreshSql();
                RefreshPlugins();
                RefreshParameters();
                mReport.HasChanged = false;
            }
        } else
            MessageBox.Show(My.Resources.Resources.unableToAccessPrinterSettings,
                            string.Format(My.Resources.Resources.MessageBoxTitle, My.Resources.Resources.MessageBoxTitleActionNoPrinterInstalled),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Like CreateReportBlank, but it also needs paper sizes for the default printer. It reserves a
    /// real ID, saves before and after the wizard, and runs the wizard on the open report.
    /// </summary>
    private void CreateReportWithWizzard() {
        if (mReport is not null && mReport.HasChanged) {
            DialogResult result = MessageBox.Show(
                My.Resources.Resources.SaveCurrentReport,
                My.Resources.Resources.Information,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question
            );

            if (result == DialogResult.Cancel)
                return;

            if (result == DialogResult.Yes)
                SaveReport();
        }

        if (Utils.Printing.PrinterInstalled) {
            var paperSizes = Utils.Printing.Instance.GetPaperSizes();
            if (paperSizes != null && paperSizes.Count > 0) {
                String defaultCaption = My.Resources.Resources.DefaultReportName + Conversions.ToString(mConnectionTools.LngValue(string.Format("select count(*) from {0}", "TB_RPT_REPORT")) + 1L);
                CreateReport dialog = new(mConnection, defaultCaption, string.Empty, false);

                if (dialog.ShowDialog() == DialogResult.OK) {
                    // The ID comes from NextValue on TB_RPT_REPORT, so this report is saved under
                    // that id, unlike the blank path, which uses 0.
                    long id = mConnectionTools.NextValue("TB_RPT_REPORT", "ID");
                    InitReport(id);
                    mReport.Create();
                    mReport.Name = dialog.ReportName;
                    mReport.Caption = dialog.ReportCaption;
                    SaveReport();
                    mReport.RefreshLayout();
                    PreInit();
                    RefreshTitle();
                    EnableMenus(true);
                    RefreshFormula();
                    RefreshSql();
                    RefreshPlugins();
                    RefreshParameters();
                    ReportCreateWizzard wizzard = new(mReport);
                    wizzard.ShowDialog();
                    SaveReport();
                    /* Must be called, since paper can be changed within class */
                    mReport.RefreshLayout();
                }
            } else
                MessageBox.Show(My.Resources.Resources.NoPapersizesForDefaultPrinter,
                                My.Resources.Resources.Information,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
        } else
            MessageBox.Show(My.Resources.Resources.unableToAccessPrinterSettings,
                            My.Resources.Resources.Information,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Assigning null detaches ReportChanged. The Formula submenu is emptied, while the other
    /// submenus keep their entries and are only hidden with the Add menu.
    /// </summary>
    public void CloseReport() {
        mnuFormula.DropDownItems.Clear();
        mnuFormula.Visible = false;
        mReport = null;

        TabControl.Visible = false;
        EnableMenus(false);
    }

    /// <summary>
    /// Only the caption is taken from the dialog. It is written to TB_RPT_REPORT at once when the
    /// report has a stored id, and otherwise kept in memory until a save.
    /// </summary>
    private void mnuReportRename_Click(object sender, EventArgs e) {
        CreateReport dialog = new(mConnection, mReport.Name, mReport.Caption, true);
        if (dialog.ShowDialog() == DialogResult.OK) {
            mReport.Caption = dialog.ReportCaption;
            RefreshTitle();
            if (mReport.Id > 0) {
                RecordWriter writer = new(ConnectionTools.Connection, "TB_RPT_REPORT");
                writer.WriteKey("ID", mReport.Id);
                writer.Write("CAPTION", dialog.ReportCaption);
                writer.Update();
            }
        }
    }

    /// <summary>
    /// Text is set before Enabled, so TextContent_TextChanged writes it back only when the box was
    /// already enabled from an earlier text selection.
    /// </summary>
    private void PropertyGridControl_SelectedObjectsChanged(object sender, EventArgs e) {
        if (mReport.PropertyGridControl.SelectedObject is Definition.Ctrls.Text control) {
            TextContent.Text = control.Content;
            TextContent.Enabled = true;
            TextContent.Focus();
        } else
            TextContent.Enabled = false;
    }

    /// <summary>
    /// A Content edit in the grid is mirrored into the box, and a PdfFontName edit is saved to the
    /// user settings.
    /// </summary>
    private void PropertyGridControl_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e) {
        if (mReport.PropertyGridControl.SelectedObject is Definition.Ctrls.Text control) {
            if (e.ChangedItem.PropertyDescriptor.Name == "Content") {
                TextContent.Text = control.Content;
            }

            if (e.ChangedItem.PropertyDescriptor.Name == "PdfFontName")
                ReportHelper.SavePdfFontNameToUserSettings(((Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text)mReport.PropertyGridControl.SelectedObject).PdfFontName);
        }
    }

    /// <summary>
    /// F11 here matches the shortcut of MenuItem1, so selected controls can also be removed while
    /// the text box has focus.
    /// </summary>
    private void TextContent_KeyDown(object sender, KeyEventArgs e) {
        // allow remove
        if (e.KeyCode == Keys.F11)
            mReport?.RemoveControls();
    }

    /// <summary>
    /// Each edit is validated against the CONTENT attribute of TB_RPT_CONTROL. Valid text updates
    /// the control, refreshes the grid and marks the report changed; invalid text shows an error
    /// and restores the stored content, which raises this event once more with valid text.
    /// </summary>
    private void TextContent_TextChanged(object sender, EventArgs e) {
        if (TextContent.Enabled)
            if (mReport.PropertyGridControl.SelectedObject is Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text control) {
                if (AttributeCache.GetAttribute(mConnection, "TB_RPT_CONTROL", "CONTENT").IsValid(TextContent.Text) == AttributeValidationResult.Succeed) {
                    control.Content = TextContent.Text;
                    mReport.PropertyGridControl.Refresh();
                    mReport.HasChanged = true;
                } else {
                    MessageBox.Show(My.Resources.Resources.ValidationMsgTextContentTooLong, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    TextContent.Text = control.Content;
                }
            }
    }

    private void mnuCopy_Click(object sender, EventArgs e) {
        mReport.CopyControls();
    }

    private void mnuPaste_Click(object sender, EventArgs e) {
        mReport.PasteControls();
    }

    /// <summary>
    /// Carries the F11 shortcut set in InitializeComponent; with no report open it does nothing.
    /// </summary>
    private void MenuItem1_Click(object sender, EventArgs e) {
        if (mReport is not null)
            mReport.RemoveControls();
    }

    /// <summary>
    /// Rebuilds the PlugIns submenu: the Manage item comes first, a separator is added only when
    /// functions exist, then one entry per function. Names are shown with the first letter kept and
    /// the rest lower-cased, so "SUMALL" inserts {Plugin.Sumall}.
    /// </summary>
    private void RefreshPlugins() {
        mnuPlugIns.Visible = true;
        mnuPlugIns.DropDownItems.Clear();
        mnuPlugIns.DropDownItems.Add(mnuPlugInManage);
        if (mReport.PlugInFunctions.Count > 0)
            mnuPlugIns.DropDownItems.Add(mnuPlugInSeparator1);
        foreach (Definition.PlugInFunction plugIn in mReport.PlugInFunctions) {
            String name;
            if (plugIn.Name.Length == 1)
                name = plugIn.Name;
            else
                name = plugIn.Name.Substring(0, 1) + plugIn.Name.Substring(1).ToLower();
            // The cast relies on the drop-down collection creating menu items for text entries.
            ToolStripMenuItem mnuItem = (ToolStripMenuItem)mnuPlugIns.DropDownItems.Add(name, null, MenuItem_Click);
            mSpecialItems.Add(mnuItem, "{Plugin." + name + "}");
        }
    }

    /// <summary>
    /// Same rebuild as RefreshPlugins for function codes; a code named "TOTAL" inserts {Fun.Total},
    /// and a one-character name is kept as is.
    /// </summary>
    private void RefreshFormula() {
        mnuFormula.Visible = true;
        mnuFormula.DropDownItems.Clear();
        mnuFormula.DropDownItems.Add(mnuFormulaManage);
        if (mReport.FunctionCodes.Count > 0)
            mnuFormula.DropDownItems.Add(mnuFormulaSeparator1);
        foreach (Definition.FunctionCode functionCode in mReport.FunctionCodes) {
            String name;
            if (functionCode.Name.Length == 1)
                name = functionCode.Name;
            else
                name = functionCode.Name.Substring(0, 1) + functionCode.Name.Substring(1).ToLower();
            ToolStripMenuItem mnuItem = (ToolStripMenuItem)mnuFormula.DropDownItems.Add(name, null, MenuItem_Click);
            mSpecialItems.Add(mnuItem, "{Fun." + name + "}");
        }
    }

    /// <summary>
    /// Same rebuild for report parameters, using the {Parameter.Name} form.
    /// </summary>
    private void RefreshParameters() {
        mnuParameters.Visible = true;
        mnuParameters.DropDownItems.Clear();
        mnuParameters.DropDownItems.Add(mnuParametersManage);
        if (mReport.Parameters.Count() > 0)
            mnuParameters.DropDownItems.Add(mnuParametersSeparator1);
        foreach (Definition.Parameter parameter in mReport.Parameters) {
            String name;
            if (parameter.Name.Length == 1)
                name = parameter.Name;
            else
                name = parameter.Name.Substring(0, 1) + parameter.Name.Substring(1).ToLower();
            ToolStripMenuItem mnuItem = (ToolStripMenuItem)mnuParameters.DropDownItems.Add(name, null, MenuItem_Click);
            mSpecialItems.Add(mnuItem, "{Parameter." + name + "}");
        }
    }

    /// <summary>
    /// Same rebuild for SQL expressions, using the {Sql.Name} form.
    /// </summary>
    private void RefreshSql() {
        mnuSql.Visible = true;
        mnuSql.DropDownItems.Clear();
        mnuSql.DropDownItems.Add(mnuSqlManage);
        if (mReport.SqlExpressions.Count() > 0)
            mnuSql.DropDownItems.Add(mnuSqlSeparator1);
        foreach (Definition.SqlExpression sqlExpression in mReport.SqlExpressions) {
            String name;
            if (sqlExpression.Name.Length == 1)
                name = sqlExpression.Name;
            else
                name = sqlExpression.Name.Substring(0, 1) + sqlExpression.Name.Substring(1).ToLower();
            ToolStripMenuItem mnuItem = (ToolStripMenuItem)mnuSql.DropDownItems.Add(name, null, MenuItem_Click);
            mSpecialItems.Add(mnuItem, "{Sql." + name + "}");
        }
    }

    /// <summary>
    /// Shared handler for the rebuilt submenu entries; it inserts the placeholder registered in
    /// mSpecialItems.
    /// </summary>
    private void MenuItem_Click(object sender, EventArgs e) {
        mReport.AddTextControl(Conversions.ToString(mSpecialItems[sender]));
    }

    /// <summary>
    /// HasChanged is set before the dialog, whether or not anything is edited; the submenu is
    /// rebuilt afterwards from the report's parameters.
    /// </summary>
    private void mnuParametersManage_Click(object sender, EventArgs e) {
        mReport.HasChanged = true;
        ParameterDialog dlg = new();
        dlg.Init(mReport);
        RefreshParameters();
    }

    /// <summary>
    /// Same steps as mnuFormulaManage_Click.
    /// </summary>
    private void mnuFunctions_Click(object sender, EventArgs e) {
        mReport.HasChanged = true;
        FunctionCodeDialog dlg = new();
        dlg.Init(mReport);
        RefreshFormula();
    }

    /// <summary>
    /// Marks the report changed, runs the plug-in dialog and rebuilds the PlugIns submenu.
    /// </summary>
    private void mnuPlugInManage_Click(object sender, EventArgs e) {
        mReport.HasChanged = true;
        PlugInDialog dlg = new();
        dlg.Init(mReport);
        RefreshPlugins();
    }

    private void mnuFormulaManage_Click(object sender, EventArgs e) {
        mReport.HasChanged = true;
        FunctionCodeDialog dlg = new();
        dlg.Init(mReport);
        RefreshFormula();
    }

    private void mnuFunctions_Click_1(object sender, EventArgs e) {
        mReport.HasChanged = true;
        FunctionCodeDialog dlg = new();
        dlg.Init(mReport);
        RefreshFormula();
    }

    /// <summary>
    /// Same steps as mnuSqlManage_Click.
    /// </summary>
    private void mnuSqls_Click(object sender, EventArgs e) {
        mReport.HasChanged = true;
        SqlExpressionsDialog dlg = new();
        dlg.Init(mReport);
        RefreshSql();
    }

    private void mnuSqlManage_Click(object sender, EventArgs e) {
        mReport.HasChanged = true;
        SqlExpressionsDialog dlg = new();
        dlg.Init(mReport);
        RefreshSql();
    }

    /// <summary>
    /// Lists every unit except Unknown with the first one preselected; on OK it inserts a text
    /// control with the {Unit.Item("...")} form, quoting the chosen unit's enum name.
    /// </summary>
    private void mnuUnits_Click(object sender, EventArgs e) {
        var dialog = new UnitForm();
        foreach (var unit in UnitDefinitions.SortedUnitDefs())
            if (unit.Unit != MeasuringUnit.Unknown)
                dialog.ListUnits.Items.Add(new ListBoxUnitItem(unit, unit.DefaultCaption));
        dialog.ListUnits.SelectedIndex = 0;
        if (dialog.ShowDialog() == DialogResult.OK) {
            UnitDefinition unitDef = ((ListBoxUnitItem)dialog.ListUnits.SelectedItem).Unit;
            mReport.AddTextControl("{Unit.Item(\"" + unitDef.Unit.ToString() + "\")}");
        }
    }
    /// <summary>
    /// List box entry: ToString supplies the shown caption, and Unit carries the definition read
    /// back on OK.
    /// </summary>
    private class ListBoxUnitItem {

        private UnitDefinition _unit;
        private String _text;

        public ListBoxUnitItem(UnitDefinition unit, String text) {
            _unit = unit;
            _text = text;
        }

        public UnitDefinition Unit {
            get => _unit;
            set => _unit = value;
        }


        public override String ToString() {
            return _text;
        }
    }

    /// <summary>
    /// Attached to the top-level Report menu by its property setter; it performs no action.
    /// </summary>
    private void mnuReport_Click(object sender, EventArgs e) {
    }

    #region Events

    /// <summary>
    /// Appends one asterisk to the title; later changes see the trailing "*" and leave it, so
    /// "Title - Sales" becomes "Title - Sales*" only once.
    /// </summary>
    private void mReport_ReportChanged(object sender, EventArgs e) {
        if (Strings.Right(Text, 1) != "*")
            Text = Text + "*";
    }

    private void DesignerForm_Load(object sender, EventArgs e) {

    }

    /// <summary>
    /// Switching to the design tab runs TabControl_SelectedIndexChanged, which restores the
    /// design-state menus.
    /// </summary>
    private void PreViewControl_PrintingCanceled() {
        TabControl.SelectedTab = TabPageDesign;
    }

    private void CheckToolStripMenuItem_Click(object sender, EventArgs e) {

    }

    /// <summary>
    /// The save prompt appears only for an open report with changes; the check itself runs over the
    /// engine's report collection with a status dialog ranged 1 to 100.
    /// </summary>
    private void mnuReportCheck_Click(object sender, EventArgs e) {
        if (mReport is not null) {
            if (mReport.HasChanged) {
                DialogResult answer = MessageBox.Show(My.Resources.Resources.SaveChangesToCheck, My.Resources.Resources.Information, MessageBoxButtons.YesNoCancel);
                if (answer == DialogResult.Cancel)
                    return;
                // Save current report before check
                if (answer == DialogResult.Yes)
                    SaveReport();
            }
        }
        Desktop.StatusForm<object> status = new(new Desktop.BackgroundJob<object>(ReportCheck)) {
            Maximum = 100,
            Minimum = 1,
            Value = 1
        };
        status.ShowDialog();
    }

    /// <summary>
    /// Runs as the status form's background job and collects problems into a list. If there are
    /// none it reports success; otherwise it writes one line per problem to ReportCheck.Log,
    /// replacing an earlier log, and opens it through the host. The name is appended directly, so
    /// TempDirectory is expected to end with a separator.
    /// </summary>
    private void ReportCheck(Data.Util.IStatusDisplay display, params object[] parameters) {
        System.Collections.Generic.List<string> errors = [];
        mReportEngine.Reports().Check(display, errors);
        if (errors.Count == 0)
            MessageBox.Show(My.Resources.Resources.CheckDoneNoProblems, My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        else {
            string TempFile = mReportEngine.Host.TempDirectory + "ReportCheck.Log";
            StreamWriter writer = new(TempFile);
            foreach (string error in errors)
                writer.WriteLine(error);
            writer.Close();
            MessageBox.Show(string.Format(My.Resources.Resources.CheckDoneProblemsSeeLog, TempFile),
                My.Resources.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            mReportEngine.Host.ShowDocument(TempFile);
        }
    }

    /// <summary>
    /// Does nothing when no report is open. Errors go to ReportHelper.ReportExceptionHandler and
    /// are not rethrown, so callers such as the close and load paths carry on after a failed save.
    /// </summary>
    private void SaveReport() {
        if (mReport is not null)
            try {
                mReport.Save();
            } catch (System.Exception ex) {
                ReportHelper.ReportExceptionHandler(ex);
            }
    }
    #endregion

}
