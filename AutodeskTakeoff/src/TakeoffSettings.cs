/*
 * Keeps the user's local settings as public properties with in-code defaults, and loads and saves
 * them by reflection as an XML file where each setting is one child element named after its
 * property. The constructor applies the file over the defaults, and SaveLocalSettings writes back
 * every writable or list-typed property, so a property added here is stored with no other change.
 * Scalars go through their type's TypeDescriptor converter in the invariant culture; lists are
 * written as one Entry element per item.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Mapping;

namespace Autodesk.Takeoff
{
    /// <summary>
    /// The user's local settings: every value is kept as it is set, SaveLocalSettings writes them to
    /// TakeoffSettings.xml in the user's local application data folder, and they are read back from
    /// there when the program starts. What was never set has its default.
    /// </summary>
    internal class TakeoffSettings : ITakeoffSettings
    {
        /// <summary>
        /// Path that the constructor reads and SaveLocalSettings overwrites.
        /// </summary>
        private readonly string mFile;
        private readonly ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Built on the first read of DefaultMappingSettings and kept afterwards.
        /// </summary>
        private ITakeoffDefaultMapping mDefaultMapping;

        public TakeoffSettings(ITakeoffInstance takeoffInstance, string file)
        {
            mTakeoffInstance = takeoffInstance;
            mFile = file;
            // With no file yet, every setting keeps the default from its initializer, which has
            // already run before this body.
            if (!File.Exists(file))
            {
                return;
            }
            // Malformed XML makes XDocument.Load throw, and the exception leaves the constructor.
            foreach (XElement element in XDocument.Load(file).Root.Elements())
            {
                // Elements are matched to public properties by name. One with no matching property
                // is skipped, and the next save drops it, because only current properties are
                // written.
                PropertyInfo property = GetType().GetProperty(element.Name.LocalName);
                if (property == null)
                {
                    continue;
                }
                // List properties are filled in place rather than replaced, which is how the
                // get-only RecentFileList and RecentTemplateList get their entries. They start
                // empty, so after loading they hold exactly the saved entries, duplicates
                // included, each as its text.
                IList list = property.GetValue(this) as IList;
                if (list != null)
                {
                    foreach (XElement entry in element.Elements())
                    {
                        list.Add(entry.Value);
                    }
                }
                else if (property.CanWrite)
                {
                    // The text was written in the invariant culture, so
                    // WorkbookDisplayOptionsFontSize saved as "8.25" reads back as 8.25 even where
                    // the local decimal separator is a comma. Text the converter cannot read makes
                    // it throw out of the constructor. Read-only properties that are not lists,
                    // such as the fonts, are never set.
                    property.SetValue(this, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(element.Value));
                }
            }
        }

        public void SaveLocalSettings()
        {
            // Builds the whole document anew, so afterwards the file holds only the current
            // values.
            XElement root = new XElement("TakeoffSettings");
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                // Skips what could not be read back: properties that are neither writable nor of a
                // list type, such as the fonts, which follow the system and are never stored.
                if (!property.CanWrite && !typeof(IList).IsAssignableFrom(property.PropertyType))
                {
                    continue;
                }
                object value = property.GetValue(this);
                IList list = value as IList;
                // An empty list is still written, as an element with no entries, and loads back as
                // an empty list.
                if (list != null)
                {
                    XElement entries = new XElement(property.Name);
                    foreach (object entry in list)
                    {
                        // No type is recorded for an entry, so the constructor restores each one
                        // as a string.
                        entries.Add(new XElement("Entry", entry));
                    }
                    root.Add(entries);
                }
                else if (property.CanWrite && value != null)
                {
                    // A null value, such as an unset string, writes no element, so the next load
                    // gives that property its initializer's default. For example, UserName set to
                    // null comes back as Environment.UserName.
                    root.Add(new XElement(property.Name, TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value)));
                }
            }
            // Creates the settings folder if it is missing, so the first save succeeds; if the
            // folder already exists, nothing changes.
            Directory.CreateDirectory(Path.GetDirectoryName(mFile));
            root.Save(mFile);
        }

        /// <summary>
        /// These fonts are taken from the system fonts on each read and never saved; DefaultFont
        /// and MediumFont return the same font.
        /// </summary>
        public Font DefaultFont { get { return SystemFonts.DefaultFont; } }
        /// <summary>
        /// Each read of SmallFont or LargeFont builds a new Font object in the system default
        /// family, at 8 and 12 points.
        /// </summary>
        public Font SmallFont { get { return new Font(SystemFonts.DefaultFont.FontFamily, 8f); } }
        public Font MediumFont { get { return SystemFonts.DefaultFont; } }
        public Font LargeFont { get { return new Font(SystemFonts.DefaultFont.FontFamily, 12f); } }
        public Font MenuFont { get { return SystemFonts.MenuFont; } }
        public Font MessageBoxFont { get { return SystemFonts.MessageBoxFont; } }

        public ITakeoffDefaultMapping DefaultMappingSettings
        {
            // Created on first read using FirstLaunch as it is at that moment, then reused; later
            // changes to FirstLaunch do not reach it.
            get { return mDefaultMapping ?? (mDefaultMapping = new TakeoffDefaultMapping(mTakeoffInstance, FirstLaunch)); }
        }

        /// <summary>
        /// Get-only, so these lists are only ever filled in place; the save still writes them
        /// because their type is a list.
        /// </summary>
        public ArrayList RecentFileList { get; } = new ArrayList();
        public ArrayList RecentTemplateList { get; } = new ArrayList();
        /// <summary>
        /// Settable, so if null is assigned here the save skips it, and the next load gives a fresh
        /// empty collection.
        /// </summary>
        public StringCollection RecentlyUsedFormula { get; set; } = new StringCollection();

        /// <summary>
        /// Written through SizeConverter and parsed by the same converter on load; the 1200 by 850
        /// default applies only while no saved value exists.
        /// </summary>
        public Size MainFormSize { get; set; } = new Size(1200, 850);
        public Point MainFormLocation { get; set; }
        public bool MainFormMaximized { get; set; }
        public Size MarkupPaletteSize { get; set; }
        public Size TakeoffPaletteSize { get; set; }
        public Size PropertiesPaletteSize { get; set; }
        public Size LayerPaletteSize { get; set; }
        public Size ModelPaletteSize { get; set; }
        public Size NavigatorPaletteSize { get; set; }
        public Size SearchPaletteSize { get; set; }
        public Size SymbolsPaletteSize { get; set; }
        public Size TakeoffItemPropertyDlgSize { get; set; }
        public bool TakeoffPaletteDockFloat { get; set; }
        public bool TakeoffDocumentDockFloat { get; set; }
        public bool TakeoffBookmarkDockFloat { get; set; }
        public bool TakeoffModelsDockFloat { get; set; }
        public bool TakeoffMarkupDockFloat { get; set; }
        public bool TakeoffNavigatorDockFloat { get; set; }
        public bool ViewMarkupChecked { get; set; }
        public bool ViewTakeoffChecked { get; set; }
        public bool ViewTemplatesChecked { get; set; }
        public bool ViewPropertiesChecked { get; set; } = true;
        public bool ViewLayerChecked { get; set; }
        public bool ViewModelChecked { get; set; }
        public bool ViewNavigatorChecked { get; set; } = true;
        public bool ViewSearchChecked { get; set; }
        public bool ViewToolsChecked { get; set; } = true;
        public bool ViewToolBarChecked { get; set; } = true;
        public bool ViewLabelsChecked { get; set; } = true;
        public bool ViewSnapToPointChecked { get; set; }
        /// <summary>
        /// Starts true and stays true until a saved file says otherwise; the instance sets it false
        /// when its main window closes, just before SaveLocalSettings.
        /// </summary>
        public bool FirstLaunch { get; set; } = true;
        public bool RememberLastUsedObjectType { get; set; }
        public bool AutoPanChecked { get; set; }
        public Point ToolPaletteLocation { get; set; }
        public Point MarkupPaletteLocation { get; set; }
        public Point TakeoffPaletteLocation { get; set; }
        public Point PropertiesPaletteLocation { get; set; }
        public Point LayerPaletteLocation { get; set; }
        public Point ModelPaletteLocation { get; set; }
        public Point NavigatorPaletteLocation { get; set; }
        public Point SearchPaletteLocation { get; set; }
        public Point SymbolsPaletteLocation { get; set; }
        public bool LayerPaletteMinimized { get; set; }
        public bool ModelPaletteMinimized { get; set; }
        public bool MarkupsPaletteMinimized { get; set; }
        public bool PropertiesPaletteMinimized { get; set; }
        public bool NavigatorPaletteMinimized { get; set; }
        public bool TakeoffPaletteMinimized { get; set; }
        public bool SearchPaletteMinimized { get; set; }
        public bool AutoCloseProjectSetupDlg { get; set; }
        public bool ShowQuickStartDlg { get; set; }
        public string ImportDialogLastDirectory { get; set; }
        public string WorkbookDisplayOptionsFontFamily { get; set; }
        public float WorkbookDisplayOptionsFontSize { get; set; } = 8.25f;
        public string TLPDisplayOptionsFontSize { get; set; }
        public bool ShowQuantityToolTips { get; set; } = true;
        public string WBDisplayOptionsFontSize { get; set; }
        public string SearchDisplayOptionsFontSize { get; set; }
        public string HContentBrowserViewName { get; set; }
        public int DisplayUnitsIndex { get; set; }
        public bool DocumentsVisible { get; set; } = true;
        public bool BookmarksVisible { get; set; }
        public bool WorkbookVisible { get; set; }
        public bool ShowAlertForDeletingInstance { get; set; } = true;
        public bool TLPAlertTakeoffObjectConflictDlgInvisible { get; set; }
        public bool ShowAlertForChangingAssemblyType { get; set; } = true;
        public bool ShowAlertForCreateObjectFromSelection { get; set; } = true;
        public bool HideAutoTakeoffToolAlertDlg { get; set; }
        public bool ShowAlertAssignedItemWithManualObjectDlg { get; set; } = true;
        public bool ShowAlertRemoveAssembliesWhenAssignedDlg { get; set; } = true;
        public bool ShowAlertRemoveAssignRelationshipOnlyDlg { get; set; } = true;
        public bool ShowAlertUnlockEntityFromCatalogDlg { get; set; } = true;
        public bool ShowAlertForRedefiningAssemblyOrComponent { get; set; } = true;
        public bool ShowAlertForDeleteDocuments { get; set; } = true;
        public bool ShowAlertForRedefiningItemContainManualObject { get; set; } = true;
        public string UserName { get; set; } = Environment.UserName;
        public string Company { get; set; }
        public bool AlsertDeleteTemplateDlgInvisible { get; set; }
        public bool AlsertSaveTemplateDlgInvisible { get; set; }
        public string RecentSaveProjectFilePath { get; set; }
        public string RecentBrowseTemplatePath { get; set; }
        public Color NavigatorMarqueeColor { get; set; } = Color.Red;
        public string LastWorkbookPrinterName { get; set; }
        public string LastReportPrinterName { get; set; }
        public string ExportPath { get; set; }
        public bool LastWorkbookFitToPage { get; set; }
        public bool LastReportFitToPage { get; set; }
        public int LastWorkbookScaleValue { get; set; } = 100;
        public int LastReportScaleValue { get; set; } = 100;
        public int LastWorkbookPageTypeIndex { get; set; }
        public int LastReportPageTypeIndex { get; set; }
        public int LastWorkbookAlignmentIndex { get; set; }
        public int LastReportAlignmentIndex { get; set; }
        public string SaveAsTemplatePath { get; set; }
        public bool HardwareAccelerationEnabled { get; set; }
        public bool TakeoffModelColorEnabled { get; set; }
        public string OpenFilePath { get; set; }
        public string PublishToDWFPath { get; set; }
        public string ReportPath { get; set; }
        public int LastMonitorCount { get; set; }
        public Size LastDisplayResolution { get; set; }
        public bool ShowAlertAutoTakeoffPropertiesMapDlg { get; set; } = true;
        public bool ShowAlertTakeoffInstanceWithoutValidQ1Dlg { get; set; } = true;
        public bool ShowAlertForDeletingOffScreenInstance { get; set; } = true;
        public bool ShowFileUpgradeAlertDlg { get; set; } = true;
        public bool IsFileUpgradeAlertCreateChecked { get; set; }
        public bool ModelAssistedTakeoffAlertDlg { get; set; } = true;
        public string GroupSingleClickAutoObjectsBy { get; set; }
        public int DefaultLabelSize { get; set; } = 10;
        public bool AutoSaveEnabled { get; set; } = true;
        /// <summary>
        /// Stored as TimeSpan's invariant text, so both the ten-minute default and a user's value
        /// come back unchanged.
        /// </summary>
        public TimeSpan AutoSaveInterval { get; set; } = TimeSpan.FromMinutes(10);
        public string HCBVisibleColumns { get; set; }
        public string HCBSortedColumnName { get; set; }
        public bool HCBAssending { get; set; } = true;
        public Color SheetCompareAdditionColor { get; set; } = Color.Green;
        public Color SheetCompareDeletionColor { get; set; } = Color.Red;
        public int DefaultPublisherIndex { get; set; }
        public int DefaultLanguageIndex { get; set; }
    }
}
