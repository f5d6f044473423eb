/*
 * Declares the application-level settings: fonts, main window and palette geometry, dock and
 * minimized states, view toggles, alert flags, recent files and paths, print defaults, autosave
 * and comparison colors. SaveLocalSettings is the only method. Every other member is a property,
 * and DefaultMappingSettings is a read-only reference to a further settings object.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffSettings
    {
        /// <summary>
        /// It has no parameters, so whatever it saves comes from the object's current property
        /// values.
        /// </summary>
        void SaveLocalSettings();

        /// <summary>
        /// Marked Obsolete with no error flag, so each use compiles with a warning. SmallFont,
        /// MediumFont and LargeFont are the unmarked font members.
        /// </summary>
        [Obsolete]
        Font DefaultFont { get; }
        
        Font SmallFont { get; }
        
        Font MediumFont { get; }
        
        Font LargeFont { get; }

        /// <summary>
        /// MenuFont and MessageBoxFont are also Obsolete and draw the same compiler warning.
        /// </summary>
        [Obsolete]
        Font MenuFont { get; }
        
        [Obsolete]
        Font MessageBoxFont { get; }

        /// <summary>
        /// Main window state is three values: a System.Drawing Size, a Point location and a
        /// maximized flag.
        /// </summary>
        Size MainFormSize { get; set; }
        
        Point MainFormLocation { get; set; }
        
        bool MainFormMaximized { get; set; }

        /// <summary>
        /// There is one Size per palette or dialog, mostly paired with a Location further down,
        /// e.g. MarkupPaletteSize with MarkupPaletteLocation.
        /// </summary>
        Size MarkupPaletteSize { get; set; }
        
        Size TakeoffPaletteSize { get; set; }
        
        Size PropertiesPaletteSize { get; set; }
        
        Size LayerPaletteSize { get; set; }
        
        Size ModelPaletteSize { get; set; }
        
        Size NavigatorPaletteSize { get; set; }
        
        Size SearchPaletteSize { get; set; }
        
        Size SymbolsPaletteSize { get; set; }
        
        /// <summary>
        /// This is the only Size member with no matching Location property.
        /// </summary>
        Size TakeoffItemPropertyDlgSize { get; set; }

        /// <summary>
        /// Whether the Takeoff Toolbar is a floating
        /// </summary>
        bool TakeoffPaletteDockFloat { get; set; }
        
        /// <summary>
        /// The DockFloat flags each say whether one docked panel is floating.
        /// </summary>
        bool TakeoffDocumentDockFloat { get; set; }
        
        bool TakeoffBookmarkDockFloat { get; set; }
        
        bool TakeoffModelsDockFloat { get; set; }
        
        bool TakeoffMarkupDockFloat { get; set; }

        /// <summary>
        /// Whether the 3D Navigator Toolbar is a floating
        /// </summary>
        bool TakeoffNavigatorDockFloat { get; set; }

        bool ViewMarkupChecked { get; set; }
        
        bool ViewTakeoffChecked { get; set; }
        
        bool ViewTemplatesChecked { get; set; }
        
        bool ViewPropertiesChecked { get; set; }

        bool ViewLayerChecked { get; set; }
        
        bool ViewModelChecked { get; set; }
        
        bool ViewNavigatorChecked { get; set; }
        
        bool ViewSearchChecked { get; set; }
        
        bool ViewToolsChecked { get; set; }

        bool ViewToolBarChecked { get; set; }

        bool ViewLabelsChecked { get; set; }

        bool ViewSnapToPointChecked { get; set; }

        bool FirstLaunch { get; set; }
        
        bool RememberLastUsedObjectType { get; set; }
        
        bool AutoPanChecked { get; set; }

        /// <summary>
        /// ToolPaletteLocation has no matching Size property, unlike the other palettes listed
        /// here.
        /// </summary>
        Point ToolPaletteLocation { get; set; }
        
        Point MarkupPaletteLocation { get; set; }
        
        Point TakeoffPaletteLocation { get; set; }
        
        Point PropertiesPaletteLocation { get; set; }
        
        Point LayerPaletteLocation { get; set; }
        
        Point ModelPaletteLocation { get; set; }
        
        Point NavigatorPaletteLocation { get; set; }
        
        Point SearchPaletteLocation { get; set; }
        
        Point SymbolsPaletteLocation { get; set; }

        /// <summary>
        /// A get-only, non-generic ArrayList. Callers change its contents in place, and its
        /// elements are object-typed, so reads need a cast.
        /// </summary>
        ArrayList RecentFileList { get; }

        /// <summary>
        /// The minimized flags cover seven palettes: Layer, Model, Markups, Properties, Navigator,
        /// Takeoff and Search.
        /// </summary>
        bool LayerPaletteMinimized { get; set; }
        
        bool ModelPaletteMinimized { get; set; }
        
        bool MarkupsPaletteMinimized { get; set; }
        
        bool PropertiesPaletteMinimized { get; set; }
        
        bool NavigatorPaletteMinimized { get; set; }

        bool TakeoffPaletteMinimized { get; set; }

        bool SearchPaletteMinimized { get; set; }

        bool AutoCloseProjectSetupDlg { get; set; }

        bool ShowQuickStartDlg { get; set; }

        string ImportDialogLastDirectory { get; set; }

        string WorkbookDisplayOptionsFontFamily { get; set; }
        
        /// <summary>
        /// This font size is a float, while the TLP, WB and Search font sizes are strings, so those
        /// need parsing before numeric use.
        /// </summary>
        float WorkbookDisplayOptionsFontSize { get; set; }
        
        string TLPDisplayOptionsFontSize { get; set; }
        
        bool ShowQuantityToolTips { get; set; }
        
        string WBDisplayOptionsFontSize { get; set; }

        /// <summary>
        /// StringCollection keeps the formulas in order and allows duplicates, so any
        /// de-duplication or length limit is up to the code that fills it.
        /// </summary>
        StringCollection RecentlyUsedFormula { get; set; }

        string SearchDisplayOptionsFontSize { get; set; }

        string HContentBrowserViewName { get; set; }

        /// <summary>
        /// The display unit is stored as an int index rather than a UnitOfMeasurement value.
        /// </summary>
        int DisplayUnitsIndex { get; set; }

        /// <summary>
        /// Whether the documents palette is visible.
        /// </summary>
        bool DocumentsVisible { get; set; }

        /// <summary>
        /// Whether the bookmark palette is visible.
        /// </summary>
        bool BookmarksVisible { get; set; }

        /// <summary>
        /// Whether the workbook palette is visible.
        /// </summary>
        bool WorkbookVisible { get; set; }

        /// <summary>
        /// The names of these alert flags point both ways, ShowAlert... versus ...Invisible and
        /// Hide..., so read each one's implementation before flipping a value.
        /// </summary>
        bool ShowAlertForDeletingInstance { get; set; }
        bool TLPAlertTakeoffObjectConflictDlgInvisible { get; set; }
        bool ShowAlertForChangingAssemblyType { get; set; }
        bool ShowAlertForCreateObjectFromSelection { get; set; }
        bool HideAutoTakeoffToolAlertDlg { get; set; }
        bool ShowAlertAssignedItemWithManualObjectDlg { get; set; }
        bool ShowAlertRemoveAssembliesWhenAssignedDlg { get; set; }
        bool ShowAlertRemoveAssignRelationshipOnlyDlg { get; set; }
        bool ShowAlertUnlockEntityFromCatalogDlg { get; set; }
        bool ShowAlertForRedefiningAssemblyOrComponent { get; set; }
        bool ShowAlertForDeleteDocuments { get; set; }
        bool ShowAlertForRedefiningItemContainManualObject { get; set; }
        string UserName { get; set; }
        string Company { get; set; }
        bool AlsertDeleteTemplateDlgInvisible { get; set; }
        bool AlsertSaveTemplateDlgInvisible { get; set; }
        /// <summary>
        /// Like RecentFileList, this is a get-only ArrayList that callers edit in place.
        /// </summary>
        ArrayList RecentTemplateList { get; }
        string RecentSaveProjectFilePath { get; set; }
        string RecentBrowseTemplatePath { get; set; }
        /// <summary>
        /// A System.Drawing.Color, so alpha is stored as well as RGB.
        /// </summary>
        Color NavigatorMarqueeColor { get; set; }
        /// <summary>
        /// Workbook and report printing settings come in parallel pairs: printer name, fit-to-page,
        /// scale, page type index and alignment index.
        /// </summary>
        string LastWorkbookPrinterName { get; set; }
        string LastReportPrinterName { get; set; }
        string ExportPath { get; set; }
        bool LastWorkbookFitToPage { get; set; }
        bool LastReportFitToPage { get; set; }
        int LastWorkbookScaleValue { get; set; }
        int LastReportScaleValue { get; set; }
        int LastWorkbookPageTypeIndex { get; set; }
        int LastReportPageTypeIndex { get; set; }
        int LastWorkbookAlignmentIndex { get; set; }
        int LastReportAlignmentIndex { get; set; }
        string SaveAsTemplatePath { get; set; }
        bool HardwareAccelerationEnabled { get; set; }
        bool TakeoffModelColorEnabled { get; set; }
        string OpenFilePath { get; set; }
        string PublishToDWFPath { get; set; }
        string ReportPath { get; set; }
        int LastMonitorCount { get; set; }
        Size LastDisplayResolution { get; set; }
        bool ShowAlertAutoTakeoffPropertiesMapDlg { get; set; }
        bool ShowAlertTakeoffInstanceWithoutValidQ1Dlg { get; set; }
        bool ShowAlertForDeletingOffScreenInstance { get; set; }
        bool ShowFileUpgradeAlertDlg { get; set; }
        bool IsFileUpgradeAlertCreateChecked { get; set; }
        bool ModelAssistedTakeoffAlertDlg { get; set; }
        string GroupSingleClickAutoObjectsBy { get; set; }
        /// <summary>
        /// Get-only, so the mapping settings are changed through the returned object's own members
        /// rather than by replacing it.
        /// </summary>
        ITakeoffDefaultMapping DefaultMappingSettings { get; }
        /// <summary>
        /// ITakeoffProjectSettings also declares DefaultLabelSize; this one belongs to the
        /// application settings, not the project.
        /// </summary>
        int DefaultLabelSize { get; set; }
        
        /// <summary>
        /// If Auto Save will be enabled
        /// </summary>
        bool AutoSaveEnabled { get; set; }
        /// <summary>
        /// The interval for auto save
        /// </summary>
        TimeSpan AutoSaveInterval { get; set; }
        
        /// <summary>
        /// The HCB column layout is a visible-columns string, the sorted column's name and a bool
        /// sort direction flag.
        /// </summary>
        string HCBVisibleColumns { get; set; }
        string HCBSortedColumnName { get; set; }
        bool HCBAssending { get; set; }

        /// <summary>
        /// Sheet compare addition mark up highlight color
        /// </summary>
        Color SheetCompareAdditionColor { get; set; }

        /// <summary>
        /// Sheet compare deletion mark up highlight color
        /// </summary>
        Color SheetCompareDeletionColor { get; set; }
        /// <summary>
        /// Publisher and language are stored as list indexes, so reordering those lists changes
        /// what a saved index selects.
        /// </summary>
        int DefaultPublisherIndex { get; set; }
        int DefaultLanguageIndex { get; set; }
    }
}
