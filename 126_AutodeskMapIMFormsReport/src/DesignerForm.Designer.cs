using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Map.IM.Forms.Report;

internal partial class DesignerForm :Form {
    private readonly double mDpiXScale;
    private readonly double mDpiYScale;
    //Form overrides dispose to clean up the component list.
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing) {

        if (disposing) {
            MainToolBar.ImageList = null;
            if (components is not null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    //Required by the Windows Form Designer
    private IContainer components;

    private ToolStripMenuItem _mnuReport;
    private ToolStripMenuItem _mnuReportCreate;
    private ToolStripMenuItem _mnuReportLoad;
    private ToolStripMenuItem _mnuReportRemove;
    private ToolStripMenuItem _mnuReportSave;
    private ToolStripSeparator _mnuGroupSeparator1;
    private ToolStripSeparator _mnuReportSeparator1;
    private ToolStripMenuItem _mnuReportQuit;
    private ToolStripSeparator _mnuReportSeparator2;
    private ToolStripMenuItem _mnuAdd;
    private ToolStripMenuItem _mnuAddPage;
    private ToolStripMenuItem _mnuPrint;
    private ToolStripMenuItem _mnuPrintToPrinter;
    private ToolStripMenuItem _mnuPrintToPdf;
    private ToolStripMenuItem _mnuPrintToHtmlFloat;
    private ToolStripMenuItem _mnuPrintToPreView;
    private ToolStripMenuItem _mnuAddChildGroup;
    private TabControl _TabControl;
    private ToolStripMenuItem _mnuAddZone;
    private ToolStripMenuItem _mnuReportSaveAsXml;
    private ToolStripMenuItem _mnuReportXml;
    private ToolStripMenuItem _mnuReportLoadXml;
    private ToolStripMenuItem _mnuAddDBControl;
    private ToolStripMenuItem _mnuAddTextControl;
    private ToolStrip _MainToolBar;
    private ToolStripButton _tbbAddLabel;
    private ToolStripButton _tbbAddDBColumn;
    private ToolStripButton _tbbAddLine;
    private ToolStripButton _tbbOpen;
    private ToolStripButton _tbbPrint;
    private ToolStripButton _tbbPrintPreView;
    private ToolStripSeparator _tbbSeparator1;
    private ToolStripButton _tbbSave;
    private ToolStripMenuItem _mnuParameters;
    private ToolStripSeparator _mnuEditSeparator1;
    private PreViewControl _PreViewControl;
    private ToolStripMenuItem _mnuAddPictureControl;
    private ToolStripMenuItem _mnuAddLineControl;
    private ToolStripButton _tbbAddPicture;
    private ToolStripMenuItem _mnuPlugIns;
    private ToolStripButton _tbbNew;
    private ToolStripMenuItem _mnuGroupMoveUp;
    private ToolStripMenuItem _mnuGroupMoveDown;
    private ToolStripSeparator _MenuItem6;
    private ToolStripMenuItem _mnuZoneMoveUp;
    private ToolStripMenuItem _mnuZoneMoveDown;
    private ToolStripMenuItem _mnuRemoveGroup;
    private ToolStripMenuItem _mnuRemoveZone;
    private ToolStripMenuItem _mnuRemovePage;
    private ToolStripMenuItem _mnuEdit;
    private ToolStripMenuItem _mnuMove;
    private ToolStripMenuItem _mnuRemove;
    private ToolStripMenuItem _mnuHelp;
    private ToolStripMenuItem _mnuHelpAbout;
    private ToolStripMenuItem _mnuPrintToAscii;
    private ToolStripMenuItem _mnuAddSpecial;
    private ToolStripMenuItem _mnuReportOptions;
    private ToolStripSeparator _mnuReportSeparator3;
    private ToolStripMenuItem _mnuMovePageUp;
    private ToolStripMenuItem _mnuMovePageDown;
    private ToolStripMenuItem _mnuAddTBControl;
    private ToolStripSeparator _mnuGroupSeparator2;
    private ToolStripMenuItem _mnuReportCreateBlank;
    private ToolStripMenuItem _mnuReportCreateWizzard;
    private ToolStripMenuItem _mnuReportRename;
    private ToolStripButton _tbbAddChart;
    private TextBox _TextContent;
    private ToolStripSeparator _mnuSeparator3;
    private ToolStripMenuItem _mnuCopy;
    private ToolStripMenuItem _mnuPaste;
    private ToolStripMenuItem _MenuItem1;
    private ToolStripSeparator _MmnuSeparator4;
    private ToolStripMenuItem _mnuFormula;
    private ToolStripSeparator _MenuItem2;
    private ToolStripMenuItem _mnuUnit;
    private ToolStripMenuItem _mnuAddChartControl;
    private MenuStrip _MainMenu;
    private ToolStripMenuItem _mnuReportCheck;
    private ToolStripMenuItem _mnuSql;
    private ToolStripMenuItem _mnuFormulaManage;
    private ToolStripSeparator _mnuFormulaSeparator1;
    private ToolStripMenuItem _mnuSqlManage;
    private ToolStripSeparator _mnuSqlSeparator1;
    private ToolStripMenuItem _mnuUnits;
    private ToolStripMenuItem _mnuPlugInManage;
    private ToolStripSeparator _mnuPlugInSeparator1;
    private ToolStripMenuItem _mnuParametersManage;
    private ToolStripSeparator _mnuParametersSeparator1;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    internal virtual StatusStrip StatusBar1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual ToolStripMenuItem mnuReport {
        get => _mnuReport;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReport_Click;
            ToolStripMenuItem val = _mnuReport;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReport = value;
            val = _mnuReport;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuReportCreate {
        get => _mnuReportCreate;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuReportCreate = value;
    }

    internal virtual ToolStripMenuItem mnuReportLoad {
        get => _mnuReportLoad;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportLoad_Click;
            ToolStripMenuItem val = _mnuReportLoad;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportLoad = value;
            val = _mnuReportLoad;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuReportRemove {
        get => _mnuReportRemove;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportRemove_Click;
            ToolStripMenuItem val = _mnuReportRemove;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportRemove = value;
            val = _mnuReportRemove;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuReportSave {
        get => _mnuReportSave;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportSave_Click;
            ToolStripMenuItem val = _mnuReportSave;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportSave = value;
            val = _mnuReportSave;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripSeparator mnuGroupSeparator1 {
        get => _mnuGroupSeparator1;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuGroupSeparator1 = value;
    }

    internal virtual ToolStripSeparator mnuReportSeparator1 {
        get => _mnuReportSeparator1;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuReportSeparator1 = value;
    }

    internal virtual ToolStripMenuItem mnuReportQuit {
        get => _mnuReportQuit;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportQuit_Click;
            ToolStripMenuItem val = _mnuReportQuit;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportQuit = value;
            val = _mnuReportQuit;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripSeparator mnuReportSeparator2 {
        get => _mnuReportSeparator2;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuReportSeparator2 = value;
    }

    internal virtual ToolStripMenuItem mnuAdd {
        get => _mnuAdd;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuAdd = value;
    }

    internal virtual ToolStripMenuItem mnuAddPage {
        get => _mnuAddPage;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddPage_Click;
            ToolStripMenuItem val = _mnuAddPage;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddPage = value;
            val = _mnuAddPage;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual Panel PanelOut { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual ToolStripMenuItem mnuPrint {
        get => _mnuPrint;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPrint_Click;
            ToolStripMenuItem val = _mnuPrint;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPrint = value;
            val = _mnuPrint;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuPrintToPrinter {
        get => _mnuPrintToPrinter;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPrintToPrinter_Click;
            ToolStripMenuItem val = _mnuPrintToPrinter;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPrintToPrinter = value;
            val = _mnuPrintToPrinter;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuPrintToPdf {
        get => _mnuPrintToPdf;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPrintToPdf_Click;
            ToolStripMenuItem val = _mnuPrintToPdf;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPrintToPdf = value;
            val = _mnuPrintToPdf;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuPrintToHtmlFloat {
        get => _mnuPrintToHtmlFloat;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPrintToHtmlFloat_Click;
            ToolStripMenuItem val = _mnuPrintToHtmlFloat;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPrintToHtmlFloat = value;
            val = _mnuPrintToHtmlFloat;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuPrintToPreView {
        get => _mnuPrintToPreView;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPrintToPreView_Click;
            ToolStripMenuItem val = _mnuPrintToPreView;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPrintToPreView = value;
            val = _mnuPrintToPreView;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuAddChildGroup {
        get => _mnuAddChildGroup;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuGroupAddChild_Click;
            ToolStripMenuItem val = _mnuAddChildGroup;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddChildGroup = value;
            val = _mnuAddChildGroup;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual TabPage TabPageDesign { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Panel PanelOutter { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Splitter SplitterLeft { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Panel PanelLeft { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual TabPage TabPagePreview { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual TabControl TabControl {
        get => _TabControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = TabControl_SelectedIndexChanged;
            TabControl val = _TabControl;
            if (val is not null) {
                val.SelectedIndexChanged -= value1;
            }
            _TabControl = value;
            val = _TabControl;
            if (val is not null) {
                val.SelectedIndexChanged += value1;
            }

        }
    }

    internal virtual ToolStripMenuItem mnuAddZone {
        get => _mnuAddZone;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddZone_Click;
            ToolStripMenuItem val = _mnuAddZone;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddZone = value;
            val = _mnuAddZone;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuReportSaveAsXml {
        get => _mnuReportSaveAsXml;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportSaveAsXml_Click;
            ToolStripMenuItem val = _mnuReportSaveAsXml;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportSaveAsXml = value;
            val = _mnuReportSaveAsXml;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuReportXml {
        get => _mnuReportXml;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuReportXml = value;
    }

    internal virtual ToolStripMenuItem mnuReportLoadXml {
        get => _mnuReportLoadXml;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportLoadXml_Click;
            ToolStripMenuItem val = _mnuReportLoadXml;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportLoadXml = value;
            val = _mnuReportLoadXml;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    internal virtual ToolStripMenuItem mnuAddDBControl {
        get => _mnuAddDBControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddDBControl_Click;
            ToolStripMenuItem val = _mnuAddDBControl;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddDBControl = value;
            val = _mnuAddDBControl;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuAddTextControl {
        get => _mnuAddTextControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddTextControl_Click;
            ToolStripMenuItem val = _mnuAddTextControl;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddTextControl = value;
            val = _mnuAddTextControl;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStrip MainToolBar {
        get => _MainToolBar;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            ToolStripItemClickedEventHandler value1 = MainToolBar_ButtonClick;
            ToolStrip val = _MainToolBar;
            if (val is not null) {
                val.ItemClicked -= value1;
            }
            _MainToolBar = value;
            val = _MainToolBar;
            if (val is not null) {
                val.ItemClicked += value1;
            }
        }
    }

    internal virtual ToolStripButton tbbAddLabel {
        get => _tbbAddLabel;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbAddLabel = value;
    }

    internal virtual ToolStripButton tbbAddDBColumn {
        get => _tbbAddDBColumn;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbAddDBColumn = value;
    }

    internal virtual ToolStripButton tbbAddLine {
        get => _tbbAddLine;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbAddLine = value;
    }

    internal virtual ToolStripButton tbbOpen {
        get => _tbbOpen;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbOpen = value;
    }

    internal virtual ToolStripButton tbbPrint {
        get => _tbbPrint;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbPrint = value;
    }

    internal virtual ToolStripButton tbbPrintPreView {
        get => _tbbPrintPreView;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbPrintPreView = value;
    }

    internal virtual ToolStripSeparator tbbSeparator1 {
        get => _tbbSeparator1;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbSeparator1 = value;
    }

    internal virtual ToolStripButton tbbSave {
        get => _tbbSave;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbSave = value;
    }

    internal virtual ToolStripMenuItem mnuParameters {
        get => _mnuParameters;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuParameters = value;
    }

    internal virtual ToolStripSeparator mnuEditSeparator1 {
        get => _mnuEditSeparator1;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuEditSeparator1 = value;
    }
    internal virtual PreViewControl PreViewControl {
        get => _PreViewControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            PreViewControl.PrintingCanceledEventHandler value1 =
                PreViewControl_PrintingCanceled;
            PreViewControl val = _PreViewControl;
            if (val is not null) {
                val.PrintingCanceled -= value1;
            }
            _PreViewControl = value;
            val = _PreViewControl;
            if (val is not null) {
                val.PrintingCanceled += value1;
            }
        }
    }

    internal virtual Panel PanelPages { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual ToolStripMenuItem mnuAddPictureControl {
        get => _mnuAddPictureControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddPictureControl_Click;
            ToolStripMenuItem val = _mnuAddPictureControl;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddPictureControl = value;
            val = _mnuAddPictureControl;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuAddLineControl {
        get => _mnuAddLineControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddLineControl_Click;
            ToolStripMenuItem val = _mnuAddLineControl;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddLineControl = value;
            val = _mnuAddLineControl;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    internal virtual ToolStripButton tbbAddPicture {
        get => _tbbAddPicture;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbAddPicture = value;
    }

    internal virtual ToolStripMenuItem mnuPlugIns {
        get => _mnuPlugIns;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuPlugIns = value;
    }

    internal virtual ToolStripButton tbbNew {
        get => _tbbNew;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbNew = value;
    }

    internal virtual ToolStripMenuItem mnuGroupMoveUp {

        get => _mnuGroupMoveUp;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuGroupMoveUp_Click;
            ToolStripMenuItem val = _mnuGroupMoveUp;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuGroupMoveUp = value;
            val = _mnuGroupMoveUp;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuGroupMoveDown {
        get => _mnuGroupMoveDown;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuGroupMoveDown_Click;
            ToolStripMenuItem val = _mnuGroupMoveDown;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuGroupMoveDown = value;
            val = _mnuGroupMoveDown;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripSeparator MenuItem6 {
        get => _MenuItem6;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _MenuItem6 = value;
    }

    internal virtual ToolStripMenuItem mnuZoneMoveUp {
        get => _mnuZoneMoveUp;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuZoneMoveUp_Click;
            ToolStripMenuItem val = _mnuZoneMoveUp;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuZoneMoveUp = value;
            val = _mnuZoneMoveUp;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuZoneMoveDown {
        get => _mnuZoneMoveDown;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuZoneMoveDown_Click;
            ToolStripMenuItem val = _mnuZoneMoveDown;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuZoneMoveDown = value;
            val = _mnuZoneMoveDown;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    internal virtual ToolStripMenuItem mnuRemoveGroup {
        get => _mnuRemoveGroup;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuRemoveGroup_Click;
            ToolStripMenuItem val = _mnuRemoveGroup;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuRemoveGroup = value;
            val = _mnuRemoveGroup;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuRemoveZone {
        get => _mnuRemoveZone;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuRemoveZone_Click;
            ToolStripMenuItem val = _mnuRemoveZone;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuRemoveZone = value;
            val = _mnuRemoveZone;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuRemovePage {
        get => _mnuRemovePage;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuRemovePage_Click;
            ToolStripMenuItem val = _mnuRemovePage;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuRemovePage = value;
            val = _mnuRemovePage;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuEdit {
        get => _mnuEdit;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuEdit = value;
    }

    internal virtual ToolStripMenuItem mnuMove {
        get => _mnuMove;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuMove = value;
    }

    internal virtual ToolStripMenuItem mnuRemove {
        get => _mnuRemove;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuRemove = value;
    }

    internal virtual ToolStripMenuItem mnuHelp {
        get => _mnuHelp;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuHelp = value;
    }

    internal virtual ToolStripMenuItem mnuHelpAbout {
        get => _mnuHelpAbout;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuHelpAbout_Click;
            ToolStripMenuItem val = _mnuHelpAbout;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuHelpAbout = value;
            val = _mnuHelpAbout;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuPrintToAscii {
        get => _mnuPrintToAscii;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPrintToAscii_Click;
            ToolStripMenuItem val = _mnuPrintToAscii;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPrintToAscii = value;
            val = _mnuPrintToAscii;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuAddSpecial {
        get => _mnuAddSpecial;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuAddSpecial = value;
    }

    internal virtual ToolStripMenuItem mnuReportOptions {
        get => _mnuReportOptions;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportOptions_Click;
            ToolStripMenuItem val = _mnuReportOptions;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportOptions = value;
            val = _mnuReportOptions;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripSeparator mnuReportSeparator3 {
        get => _mnuReportSeparator3;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuReportSeparator3 = value;
    }

    internal virtual ToolStripMenuItem mnuMovePageUp {
        get => _mnuMovePageUp;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuMovePageUp_Click;
            ToolStripMenuItem val = _mnuMovePageUp;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuMovePageUp = value;
            val = _mnuMovePageUp;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuMovePageDown {
        get => _mnuMovePageDown;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuMovePageDown_Click;
            ToolStripMenuItem val = _mnuMovePageDown;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuMovePageDown = value;
            val = _mnuMovePageDown;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuAddTBControl {
        get => _mnuAddTBControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddTBControl_Click;
            ToolStripMenuItem val = _mnuAddTBControl;
            if (val is not null) {
                val.Click -= value1;
            }

            _mnuAddTBControl = value;
            val = _mnuAddTBControl;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripSeparator mnuGroupSeparator2 {
        get => _mnuGroupSeparator2;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuGroupSeparator2 = value;
    }

    internal virtual ToolStripMenuItem mnuReportCreateBlank {
        get => _mnuReportCreateBlank;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportCreateBlank_Click;
            ToolStripMenuItem val = _mnuReportCreateBlank;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportCreateBlank = value;
            val = _mnuReportCreateBlank;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuReportCreateWizzard {
        get => _mnuReportCreateWizzard;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportCreateWizzard_Click;
            ToolStripMenuItem val = _mnuReportCreateWizzard;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportCreateWizzard = value;
            val = _mnuReportCreateWizzard;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    internal virtual ToolStripMenuItem mnuReportRename {
        get => _mnuReportRename;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportRename_Click;
            ToolStripMenuItem val = _mnuReportRename;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportRename = value;
            val = _mnuReportRename;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    internal virtual ToolStripButton tbbAddChart {
        get => _tbbAddChart;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _tbbAddChart = value;
    }

    internal virtual Panel PanelTopLeft { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Panel PanelTopOutter { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Panel PanelTopRight { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual TextBox TextContent {
        get => _TextContent;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            KeyEventHandler value1 = TextContent_KeyDown;
            EventHandler value2 = TextContent_TextChanged;
            TextBox val = _TextContent;
            if (val is not null) {
                val.KeyDown -= value1;
                val.TextChanged -= value2;
            }
            _TextContent = value;
            val = _TextContent;
            if (val is not null) {
                val.KeyDown += value1;
                val.TextChanged += value2;
            }

        }
    }

    internal virtual Label Label1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Label Label2 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual Label Label3 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

    internal virtual ToolStripSeparator mnuSeparator3 {
        get => _mnuSeparator3;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuSeparator3 = value;
    }

    internal virtual ToolStripMenuItem mnuCopy {
        get => _mnuCopy;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuCopy_Click;
            ToolStripMenuItem val = _mnuCopy;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuCopy = value;
            val = _mnuCopy;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuPaste {
        get => _mnuPaste;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPaste_Click;
            ToolStripMenuItem val = _mnuPaste;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPaste = value;
            val = _mnuPaste;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    internal virtual ToolStripMenuItem MenuItem1 {
        get => _MenuItem1;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = MenuItem1_Click;
            ToolStripMenuItem val = _MenuItem1;
            if (val is not null) {
                val.Click -= value1;
            }
            _MenuItem1 = value;
            val = _MenuItem1;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripSeparator MmnuSeparator4 {
        get => _MmnuSeparator4;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _MmnuSeparator4 = value;
    }

    internal virtual ToolStripMenuItem mnuFormula {
        get => _mnuFormula;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuFormula = value;
    }

    internal virtual ToolStripSeparator MenuItem2 {
        get => _MenuItem2;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _MenuItem2 = value;
    }

    internal virtual ToolStripMenuItem mnuUnit {
        get => _mnuUnit;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuUnit = value;
    }

    internal virtual ToolStripMenuItem mnuAddChartControl {
        get => _mnuAddChartControl;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuAddChartControl_Click;
            ToolStripMenuItem val = _mnuAddChartControl;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuAddChartControl = value;
            val = _mnuAddChartControl;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual System.Windows.Forms.MenuStrip MainMenu {
        get => _MainMenu;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _MainMenu = value;
    }

    internal virtual ToolStripMenuItem mnuReportCheck {
        get => _mnuReportCheck;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuReportCheck_Click;
            ToolStripMenuItem val = _mnuReportCheck;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuReportCheck = value;
            val = _mnuReportCheck;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    internal virtual ToolStripMenuItem mnuSql {
        get => _mnuSql;

        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuSql = value;
    }

    [DebuggerStepThrough()]
    private void InitializeComponent() {

        ComponentResourceManager resources = new(typeof(DesignerForm));
        mnuReport = new ToolStripMenuItem();
        mnuReportCreate = new ToolStripMenuItem();
        mnuReportCreateWizzard = new ToolStripMenuItem();
        mnuReportCreateBlank = new ToolStripMenuItem();
        mnuReportLoad = new ToolStripMenuItem();
        mnuReportSeparator1 = new ToolStripSeparator();
        mnuReportSave = new ToolStripMenuItem();
        mnuReportRename = new ToolStripMenuItem();
        mnuReportRemove = new ToolStripMenuItem();
        mnuReportXml = new ToolStripMenuItem();
        mnuReportSaveAsXml = new ToolStripMenuItem();
        mnuReportLoadXml = new ToolStripMenuItem();
        mnuReportCheck = new ToolStripMenuItem();
        mnuReportSeparator2 = new ToolStripSeparator();
        mnuReportOptions = new ToolStripMenuItem();
        mnuReportSeparator3 = new ToolStripSeparator();
        mnuReportQuit = new ToolStripMenuItem();
        mnuEdit = new ToolStripMenuItem();
        mnuMove = new ToolStripMenuItem();
        mnuGroupMoveUp = new ToolStripMenuItem();
        mnuGroupMoveDown = new ToolStripMenuItem();
        mnuEditSeparator1 = new ToolStripSeparator();
        mnuZoneMoveUp = new ToolStripMenuItem();
        mnuZoneMoveDown = new ToolStripMenuItem();
        MenuItem6 = new ToolStripSeparator();
        mnuMovePageUp = new ToolStripMenuItem();
        mnuMovePageDown = new ToolStripMenuItem();
        mnuRemove = new ToolStripMenuItem();
        mnuRemoveGroup = new ToolStripMenuItem();
        mnuRemoveZone = new ToolStripMenuItem();
        mnuRemovePage = new ToolStripMenuItem();
        mnuSeparator3 = new ToolStripSeparator();
        MenuItem1 = new ToolStripMenuItem();
        MmnuSeparator4 = new ToolStripSeparator();
        mnuCopy = new ToolStripMenuItem();
        mnuPaste = new ToolStripMenuItem();
        mnuAdd = new ToolStripMenuItem();
        mnuAddDBControl = new ToolStripMenuItem();
        mnuAddTextControl = new ToolStripMenuItem();
        mnuAddPictureControl = new ToolStripMenuItem();
        mnuAddLineControl = new ToolStripMenuItem();
        mnuAddChartControl = new ToolStripMenuItem();
        MenuItem2 = new ToolStripSeparator();
        mnuFormula = new ToolStripMenuItem();
        mnuSql = new ToolStripMenuItem();
        mnuAddSpecial = new ToolStripMenuItem();
        mnuUnit = new ToolStripMenuItem();
        mnuPlugIns = new ToolStripMenuItem();
        mnuParameters = new ToolStripMenuItem();
        mnuGroupSeparator1 = new ToolStripSeparator();
        mnuAddTBControl = new ToolStripMenuItem();
        mnuGroupSeparator2 = new ToolStripSeparator();
        mnuAddChildGroup = new ToolStripMenuItem();
        mnuAddZone = new ToolStripMenuItem();
        mnuAddPage = new ToolStripMenuItem();
        mnuPrint = new ToolStripMenuItem();
        mnuPrintToPreView = new ToolStripMenuItem();
        mnuPrintToPrinter = new ToolStripMenuItem();
        mnuPrintToPdf = new ToolStripMenuItem();
        mnuPrintToHtmlFloat = new ToolStripMenuItem();
        mnuPrintToAscii = new ToolStripMenuItem();
        mnuHelp = new ToolStripMenuItem();
        mnuHelpAbout = new ToolStripMenuItem();
        StatusBar1 = new StatusStrip();
        PanelOut = new Panel();
        TabControl = new TabControl();
        TabPageDesign = new TabPage();
        PanelOutter = new Panel();
        PanelPages = new Panel();
        SplitterLeft = new Splitter();
        PanelLeft = new Panel();
        TabPagePreview = new TabPage();
        PreViewControl = new PreViewControl();
        MainToolBar = new ToolStrip();
        tbbNew = new ToolStripButton();
        tbbOpen = new ToolStripButton();
        tbbSave = new ToolStripButton();
        tbbPrintPreView = new ToolStripButton();
        tbbPrint = new ToolStripButton();
        tbbSeparator1 = new ToolStripSeparator();
        tbbAddLabel = new ToolStripButton();
        tbbAddDBColumn = new ToolStripButton();
        tbbAddLine = new ToolStripButton();
        tbbAddPicture = new ToolStripButton();
        tbbAddChart = new ToolStripButton();
        PanelTopLeft = new Panel();
        PanelTopOutter = new Panel();
        PanelTopRight = new Panel();
        TextContent = new TextBox();
        Label2 = new Label();
        Label1 = new Label();
        Label3 = new Label();
        MainMenu = new();
        PanelOut.SuspendLayout();
        TabControl.SuspendLayout();
        TabPageDesign.SuspendLayout();
        PanelOutter.SuspendLayout();
        TabPagePreview.SuspendLayout();
        PanelTopLeft.SuspendLayout();
        PanelTopOutter.SuspendLayout();
        PanelTopRight.SuspendLayout();
        MainMenu.SuspendLayout();
        SuspendLayout();

        // mnuReport
         
        mnuReport.DropDownItems.AddRange([
            mnuReportCreate, mnuReportLoad, mnuReportSeparator1, mnuReportSave, mnuReportRename,
            mnuReportRemove, mnuReportXml, mnuReportCheck, mnuReportSeparator2, mnuReportOptions,
            mnuReportSeparator3, mnuReportQuit
        ]);
        mnuReport.Name = "mnuReport";
        resources.ApplyResources(mnuReport, "mnuReport");

        //mnuReportCreate

        mnuReportCreate.DropDownItems.AddRange([mnuReportCreateWizzard, mnuReportCreateBlank]);
        mnuReportCreate.Name = "mnuReportCreate";
        resources.ApplyResources(mnuReportCreate, "mnuReportCreate");

        // mnuReportCreateWizzard

        mnuReportCreateWizzard.Name = "mnuReportCreateWizzard";
        resources.ApplyResources(mnuReportCreateWizzard, "mnuReportCreateWizzard");

        // mnuReportCreateBlank

        mnuReportCreateBlank.Name = "mnuReportCreateBlank";
        resources.ApplyResources(mnuReportCreateBlank, "mnuReportCreateBlank");

        // mnuReportLoad

        mnuReportLoad.Name = "mnuReportLoad";
        resources.ApplyResources(mnuReportLoad, "mnuReportLoad");

        // mnuReportSeparator1

        mnuReportSeparator1.Name = "mnuReportSeparator1";
        resources.ApplyResources(mnuReportSeparator1, "mnuReportSeparator1");

        // mnuReportSave

        mnuReportSave.Name = "mnuReportSave";
        resources.ApplyResources(mnuReportSave, "mnuReportSave");

        // mnuReportRename

        mnuReportRename.Name = "mnuReportRename";
        resources.ApplyResources(mnuReportRename, "mnuReportRename");

        // mnuReportRemove

        mnuReportRemove.Name = "mnuReportRemove";
        resources.ApplyResources(mnuReportRemove, "mnuReportRemove");

        // mnuReportXml


        mnuReportXml.DropDownItems.AddRange([mnuReportSaveAsXml, mnuReportLoadXml]);
        mnuReportXml.Name = "mnuReportXml";
        resources.ApplyResources(mnuReportXml, "mnuReportXml");

        // mnuReportSaveAsXml

        mnuReportSaveAsXml.Name = "mnuReportSaveAsXml";
        resources.ApplyResources(mnuReportSaveAsXml, "mnuReportSaveAsXml");

        // mnuReportLoadXml

        mnuReportLoadXml.Name = "mnuReportLoadXml";
        resources.ApplyResources(mnuReportLoadXml, "mnuReportLoadXml");

        // mnuReportCheck

        mnuReportCheck.Name = "mnuReportCheck";
        resources.ApplyResources(mnuReportCheck, "mnuReportCheck");

        // mnuReportSeparator2

        mnuReportSeparator2.Name = "mnuReportSeparator2";
        resources.ApplyResources(mnuReportSeparator2, "mnuReportSeparator2");

        // mnuReportOptions

        mnuReportOptions.Name = "mnuReportOptions";
        resources.ApplyResources(mnuReportOptions, "mnuReportOptions");

        // mnuReportSeparator3

        mnuReportSeparator3.Name = "mnuReportSeparator3";
        resources.ApplyResources(mnuReportSeparator3, "mnuReportSeparator3");

        // mnuReportQuit

        mnuReportQuit.Name = "mnuReportQuit";
        resources.ApplyResources(mnuReportQuit, "mnuReportQuit");

        // mnuEdit


        mnuEdit.DropDownItems.AddRange([mnuMove, mnuRemove, mnuSeparator3, MenuItem1, MmnuSeparator4, mnuCopy, mnuPaste]);
        mnuEdit.Name = "mnuEdit";
        resources.ApplyResources(mnuEdit, "mnuEdit");

        // mnuMove

        mnuMove.DropDownItems.AddRange([
            mnuGroupMoveUp, mnuGroupMoveDown, mnuEditSeparator1, mnuZoneMoveUp, mnuZoneMoveDown,
            MenuItem6, mnuMovePageUp, mnuMovePageDown
        ]);
        mnuMove.Name = "mnuMove";
        resources.ApplyResources(mnuMove, "mnuMove");

        // mnuGroupMoveUp

        mnuGroupMoveUp.Name = "mnuGroupMoveUp";
        resources.ApplyResources(mnuGroupMoveUp, "mnuGroupMoveUp");

        // mnuGroupMoveDown

        mnuGroupMoveDown.Name = "mnuGroupMoveDown";
        resources.ApplyResources(mnuGroupMoveDown, "mnuGroupMoveDown");

        // mnuEditSeparator1

        mnuEditSeparator1.Name = "mnuEditSeparator1";
        resources.ApplyResources(mnuEditSeparator1, "mnuEditSeparator1");

        // mnuZoneMoveUp

        mnuZoneMoveUp.Name = "mnuZoneMoveUp";
        resources.ApplyResources(mnuZoneMoveUp, "mnuZoneMoveUp");

        // mnuZoneMoveDown

        mnuZoneMoveDown.Name = "mnuZoneMoveDown";
        resources.ApplyResources(mnuZoneMoveDown, "mnuZoneMoveDown");

        // MenuItem6

        MenuItem6.Name = "MenuItem6";
        resources.ApplyResources(MenuItem6, "MenuItem6");

        // mnuMovePageUp

        mnuMovePageUp.Name = "mnuMovePageUp";
        resources.ApplyResources(mnuMovePageUp, "mnuMovePageUp");

        // mnuMovePageDown

        mnuMovePageDown.Name = "mnuMovePageDown";
        resources.ApplyResources(mnuMovePageDown, "mnuMovePageDown");

        // mnuRemove

        mnuRemove.DropDownItems.AddRange([mnuRemoveGroup, mnuRemoveZone, mnuRemovePage]);
        mnuRemove.Name = "mnuRemove";
        resources.ApplyResources(mnuRemove, "mnuRemove");

        // mnuRemoveGroup

        mnuRemoveGroup.Name = "mnuRemoveGroup";
        resources.ApplyResources(mnuRemoveGroup, "mnuRemoveGroup");

        // mnuRemoveZone

        mnuRemoveZone.Name = "mnuRemoveZone";
        resources.ApplyResources(mnuRemoveZone, "mnuRemoveZone");

        // mnuRemovePage

        mnuRemovePage.Name = "mnuRemovePage";
        resources.ApplyResources(mnuRemovePage, "mnuRemovePage");

        // mnuSeparator3

        mnuSeparator3.Name = "mnuSeparator3";
        resources.ApplyResources(mnuSeparator3, "mnuSeparator3");

        // MenuItem1

        MenuItem1.Name = "MenuItem1";
        MenuItem1.ShortcutKeys = Keys.F11;
        resources.ApplyResources(MenuItem1, "MenuItem1");

        // MmnuSeparator4

        MmnuSeparator4.Name = "MmnuSeparator4";
        resources.ApplyResources(MmnuSeparator4, "MmnuSeparator4");

        // mnuCopy

        mnuCopy.Name = "mnuCopy";
        resources.ApplyResources(mnuCopy, "mnuCopy");

        // mnuPaste

        mnuPaste.Name = "mnuPaste";
        resources.ApplyResources(mnuPaste, "mnuPaste");

        // mnuAdd

        mnuAdd.DropDownItems.AddRange([
            mnuAddDBControl, mnuAddTextControl, mnuAddPictureControl, mnuAddLineControl,
            mnuAddChartControl, MenuItem2, mnuFormula, mnuSql, mnuAddSpecial, mnuUnit,
            mnuPlugIns, mnuParameters, mnuGroupSeparator1, mnuAddTBControl, mnuGroupSeparator2,
            mnuAddChildGroup, mnuAddZone, mnuAddPage
        ]);
        mnuAdd.Name = "mnuAdd";
        resources.ApplyResources(mnuAdd, "mnuAdd");

        // mnuAddDBControl

        mnuAddDBControl.Name = "mnuAddDBControl";
        resources.ApplyResources(mnuAddDBControl, "mnuAddDBControl");

        // mnuAddTextControl

        mnuAddTextControl.Name = "mnuAddTextControl";
        resources.ApplyResources(mnuAddTextControl, "mnuAddTextControl");

        // mnuAddPictureControl

        mnuAddPictureControl.Name = "mnuAddPictureControl";
        resources.ApplyResources(mnuAddPictureControl, "mnuAddPictureControl");

        // mnuAddLineControl

        mnuAddLineControl.Name = "mnuAddLineControl";
        resources.ApplyResources(mnuAddLineControl, "mnuAddLineControl");

        // mnuAddChartControl

        mnuAddChartControl.Name = "mnuAddChartControl";
        resources.ApplyResources(mnuAddChartControl, "mnuAddChartControl");

        // MenuItem2

        MenuItem2.Name = "MenuItem2";
        resources.ApplyResources(MenuItem2, "MenuItem2");

        // mnuFormula

        mnuFormula.Name = "mnuFormula";
        resources.ApplyResources(mnuFormula, "mnuFormula");

        // mnuSql

        mnuSql.Name = "mnuSql";
        resources.ApplyResources(mnuSql, "mnuSql");

        // mnuAddSpecial

        mnuAddSpecial.Name = "mnuAddSpecial";
        resources.ApplyResources(mnuAddSpecial, "mnuAddSpecial");

        // mnuUnit

        mnuUnit.Name = "mnuUnit";
        resources.ApplyResources(mnuUnit, "mnuUnit");

        // mnuPlugIns

        mnuPlugIns.Name = "mnuPlugIns";
        resources.ApplyResources(mnuPlugIns, "mnuPlugIns");

        // mnuParameters

        mnuParameters.Name = "mnuParameters";
        resources.ApplyResources(mnuParameters, "mnuParameters");

        // mnuGroupSeparator1

        mnuGroupSeparator1.Name = "mnuGroupSeparator1";
        resources.ApplyResources(mnuGroupSeparator1, "mnuGroupSeparator1");

        // mnuAddTBControl

        mnuAddTBControl.Name = "mnuAddTBControl";
        resources.ApplyResources(mnuAddTBControl, "mnuAddTBControl");

        // mnuGroupSeparator2

        mnuGroupSeparator2.Name = "mnuGroupSeparator2";
        resources.ApplyResources(mnuGroupSeparator2, "mnuGroupSeparator2");

        // mnuAddChildGroup

        mnuAddChildGroup.Name = "mnuAddChildGroup";
        resources.ApplyResources(mnuAddChildGroup, "mnuAddChildGroup");

        // mnuAddZone

        mnuAddZone.Name = "mnuAddZone";
        resources.ApplyResources(mnuAddZone, "mnuAddZone");

        // mnuAddPage

        mnuAddPage.Name = "mnuAddPage";
        resources.ApplyResources(mnuAddPage, "mnuAddPage");

        // mnuPrint


        mnuPrint.DropDownItems.AddRange([
            mnuPrintToPreView, mnuPrintToPrinter, mnuPrintToPdf, mnuPrintToHtmlFloat,
            mnuPrintToAscii
        ]);
        mnuPrint.Name = "mnuPrint";
        resources.ApplyResources(mnuPrint, "mnuPrint");

        // mnuPrintToPreView

        mnuPrintToPreView.Name = "mnuPrintToPreView";
        mnuPrintToPreView.ShortcutKeys = (Keys)Shortcut.F5;
        resources.ApplyResources(mnuPrintToPreView, "mnuPrintToPreView");

        // mnuPrintToPrinter

        mnuPrintToPrinter.Name = "mnuPrintToPrinter";
        resources.ApplyResources(mnuPrintToPrinter, "mnuPrintToPrinter");

        // mnuPrintToPdf

        mnuPrintToPdf.Name = "mnuPrintToPdf";
        resources.ApplyResources(mnuPrintToPdf, "mnuPrintToPdf");

        // mnuPrintToHtmlFloat

        mnuPrintToHtmlFloat.Name = "mnuPrintToHtmlFloat";
        resources.ApplyResources(mnuPrintToHtmlFloat, "mnuPrintToHtmlFloat");

        // mnuPrintToAscii

        mnuPrintToAscii.Name = "mnuPrintToAscii";
        resources.ApplyResources(mnuPrintToAscii, "mnuPrintToAscii");

        // mnuHelp


        mnuHelp.DropDownItems.AddRange([mnuHelpAbout]);
        mnuHelp.Name = "mnuHelp";
        resources.ApplyResources(mnuHelp, "mnuHelp");

        // mnuHelpAbout

        mnuHelpAbout.Name = "mnuHelpAbout";
        resources.ApplyResources(mnuHelpAbout, "mnuHelpAbout");

        // StatusBar1

        resources.ApplyResources(StatusBar1, "StatusBar1");
        StatusBar1.Name = "StatusBar1";

        // PanelOut

        PanelOut.BorderStyle = BorderStyle.Fixed3D;
        PanelOut.Controls.Add(TabControl);
        resources.ApplyResources(PanelOut, "PanelOut");
        PanelOut.Name = "PanelOut";

        // TabControl

        TabControl.Controls.Add(TabPageDesign);
        TabControl.Controls.Add(TabPagePreview);
        resources.ApplyResources(TabControl, "TabControl");
        TabControl.ItemSize = new(Convert.ToInt32(58 * mDpiXScale), Convert.ToInt32(19 * mDpiYScale));
        TabControl.Name = "TabControl";
        TabControl.SelectedIndex = 0;

        //TabPageDesign

        TabPageDesign.Controls.Add(PanelOutter);
        resources.ApplyResources(TabPageDesign, "TabPageDesign");
        TabPageDesign.Name = "TabPageDesign";

        //PanelOutter

        PanelOutter.Controls.Add(PanelPages);
        PanelOutter.Controls.Add(SplitterLeft);
        PanelOutter.Controls.Add(PanelLeft);
        resources.ApplyResources(PanelOutter, "PanelOutter");
        PanelOutter.Name = "PanelOutter";

        // PanelPages

        resources.ApplyResources(PanelPages, "PanelPages");
        PanelPages.Name = "PanelPages";

        //SplitterLeft

        resources.ApplyResources(SplitterLeft, "SplitterLeft");
        SplitterLeft.Name = "SplitterLeft";
        SplitterLeft.TabStop = false;

        //PanelLeft

        resources.ApplyResources(PanelLeft, "PanelLeft");
        PanelLeft.Name = "PanelLeft";

        //TabPagePreview

        TabPagePreview.Controls.Add(PreViewControl);
        resources.ApplyResources(TabPagePreview, "TabPagePreview");
        TabPagePreview.Name = "TabPagePreview";

        // PreViewControl

        resources.ApplyResources(PreViewControl, "PreViewControl");
        PreViewControl.Name = "PreViewControl";
        PreViewControl.Printer = null;
        PreViewControl.ShowCloseButton = false;

        // MainToolBar

        resources.ApplyResources(MainToolBar, "MainToolBar");
        MainToolBar.Items.AddRange(new ToolStripItem[] {
            tbbNew, tbbOpen, tbbSave, tbbPrintPreView, tbbPrint, tbbSeparator1, tbbAddLabel, tbbAddDBColumn,
            tbbAddLine, tbbAddPicture, tbbAddChart
        });
        MainToolBar.Name = "MainToolBar";

        // tbbNew

        tbbNew.Name = "tbbNew";

        // tbbOpen

        tbbOpen.Name = "tbbOpen";

        // tbbSave

        tbbSave.Name = "tbbSave";

        // tbbPrintPreView

        tbbPrintPreView.Name = "tbbPrintPreView";

        // tbbPrint

        tbbPrint.Name = "tbbPrint";

        // tbbSeparator1

        tbbSeparator1.Name = "tbbSeparator1";

        // tbbAddLabel

        tbbAddLabel.Name = "tbbAddLabel";

        // tbbAddDBColumn

        tbbAddDBColumn.Name = "tbbAddDBColumn";

        // tbbAddLine

        tbbAddLine.Name = "tbbAddLine";

        // tbbAddPicture

        tbbAddPicture.Name = "tbbAddPicture";

        // tbbAddChart

        tbbAddChart.Name = "tbbAddChart";
        resources.ApplyResources(tbbAddChart, "tbbAddChart");

        // PanelTopLeft

        PanelTopLeft.Controls.Add(MainToolBar);
        resources.ApplyResources(PanelTopLeft, "PanelTopLeft");
        PanelTopLeft.Name = "PanelTopLeft";

        // PanelTopOutter

        PanelTopOutter.Controls.Add(PanelTopRight);
        PanelTopOutter.Controls.Add(PanelTopLeft);
        resources.ApplyResources(PanelTopOutter, "PanelTopOutter");
        PanelTopOutter.Name = "PanelTopOutter";

        // PanelTopRight

        PanelTopRight.Controls.Add(TextContent);
        PanelTopRight.Controls.Add(Label2);
        PanelTopRight.Controls.Add(Label1);
        PanelTopRight.Controls.Add(Label3);
        resources.ApplyResources(PanelTopRight, "PanelTopRight");
        PanelTopRight.Name = "PanelTopRight";

        // TextContent

        resources.ApplyResources(TextContent, "TextContent");
        TextContent.Name = "TextContent";

        // Label2

        resources.ApplyResources(Label2, "Label2");
        Label2.Name = "Label2";

        // Label1

        resources.ApplyResources(Label1, "Label1");
        Label1.Name = "Label1";

        // Label3

        resources.ApplyResources(Label3, "Label3");
        Label3.Name = "Label3";

        // MainMenu

        MainMenu.Items.AddRange(
       [
           mnuReport,
           mnuEdit,
           mnuAdd,
           mnuPrint,
           mnuHelp,
       ]);

        resources.ApplyResources(MainMenu, "MainMenu");
        MainMenu.Name = "MainMenu";

        // DesignerForm

        resources.ApplyResources(this, "$this");
        Controls.Add(PanelOut);
        Controls.Add(StatusBar1);
        Controls.Add(PanelTopOutter);
        Controls.Add(MainMenu);
        AutoScaleDimensions = new SizeF(Convert.ToSingle(HiDpi.GetMonitorStandardDpiX()), Convert.ToSingle(HiDpi.GetMonitorStandardDpiY()));
        AutoScaleMode = AutoScaleMode.Dpi;
        Name = "DesignerForm";
        PanelOut.ResumeLayout(false);
        TabControl.ResumeLayout(false);
        TabPageDesign.ResumeLayout(false);
        PanelOutter.ResumeLayout(false);
        TabPagePreview.ResumeLayout(false);
        PanelTopLeft.ResumeLayout(false);
        PanelTopLeft.PerformLayout();
        PanelTopOutter.ResumeLayout(false);
        PanelTopRight.ResumeLayout(false);
        PanelTopRight.PerformLayout();
        MainMenu.ResumeLayout(false);
        MainMenu.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private ToolStripMenuItem mnuFormulaManage {
        get => _mnuFormulaManage;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuFormulaManage_Click;
            ToolStripMenuItem val = _mnuFormulaManage;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuFormulaManage = value;
            val = _mnuFormulaManage;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    private ToolStripSeparator mnuFormulaSeparator1 {
        get => _mnuFormulaSeparator1;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuFormulaSeparator1 = value;
    }

    private ToolStripMenuItem mnuSqlManage {
        get => _mnuSqlManage;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuSqlManage_Click;
            ToolStripMenuItem val = _mnuSqlManage;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuSqlManage = value;
            val = _mnuSqlManage;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    private ToolStripSeparator mnuSqlSeparator1 {
        get => _mnuSqlSeparator1;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuSqlSeparator1 = value;
    }

    private ToolStripMenuItem mnuUnits {
        get => _mnuUnits;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuUnits_Click;
            ToolStripMenuItem val = _mnuUnits;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuUnits = value;
            val = _mnuUnits;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    private ToolStripMenuItem mnuPlugInManage {
        get => _mnuPlugInManage;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuPlugInManage_Click;
            ToolStripMenuItem val = _mnuPlugInManage;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuPlugInManage = value;
            val = _mnuPlugInManage;
            if (val is not null) {
                val.Click += value1;
            }

        }
    }

    private ToolStripSeparator mnuPlugInSeparator1 {
        get => _mnuPlugInSeparator1;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuPlugInSeparator1 = value;
    }

    private ToolStripMenuItem mnuParametersManage {
        get => _mnuParametersManage;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler value1 = mnuParametersManage_Click;
            ToolStripMenuItem val = _mnuParametersManage;
            if (val is not null) {
                val.Click -= value1;
            }
            _mnuParametersManage = value;
            val = _mnuParametersManage;
            if (val is not null) {
                val.Click += value1;
            }
        }
    }

    private ToolStripSeparator mnuParametersSeparator1 {
        get => _mnuParametersSeparator1;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _mnuParametersSeparator1 = value;
    }
}
