using DialogResult = System.Windows.Forms.DialogResult;

using LRKeyDescriptionAttribute = Autodesk.Map.IM.Tools.Localization.LRKeyDescriptionAttribute;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The application running mode
    /// </summary>
    public enum ApplicationMode
    {
        /// <summary>
        /// The desktop application mode
        /// </summary>
        Desktop = 1,

        /// <summary>
        /// The web application mode
        /// </summary>
        Web = 2
    }
}

// <summary>
// Define the application mechanism for building the main menu for applications running in web mode
// </summary>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The only member is 0, so an unset value already reads as Dynamic.
    /// </summary>
    public enum SpecialMenuType
    {
        Dynamic = 0
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// There is no zero member, so a default value is not a named type.
    /// </summary>
    public enum ApplicationToolbarType
    {
        /// <summary>
        /// The Map design tasks
        /// </summary>
        Main = 1,

        /// <summary>
        /// The Map administrator tasks
        /// </summary>
        MainAdmin = 2
    }
}

/// <summary>
/// Defines a toolbar control button style.
/// </summary>
namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Values start at 1, so a default value matches no style.
    /// </summary>
    public enum ToolBarButtonStyle
    {
        /// <summary>
        /// Action button.
        /// </summary>
        PushButton = 1,

        /// <summary>
        /// Option button.
        /// </summary>
        ToggleButton = 2,

        /// <summary>
        /// Separator button.
        /// </summary>
        Separator = 3,

        /// <summary>
        /// Drop-down button.
        /// </summary>
        DropDownButton = 4
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Main and MainAdmin share 1 and 2 with ApplicationToolbarType, so casting between the two
    /// keeps their meaning.
    /// </summary>
    public enum DocumentToolbarType
    {
        /// <summary>
        /// The user mode buttons
        /// </summary>
        Main = 1,

        /// <summary>
        /// The administrator mode buttons
        /// </summary>
        MainAdmin = 2,

        /// <summary>
        /// The Fusion common buttons
        /// </summary>
        FusionCommon = 3,

        /// <summary>
        /// The Fusion explorer buttons
        /// </summary>
        FusionExplorer = 4
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// AddOn is 0, so an unset category reads as AddOn.
    /// </summary>
    public enum DocumentFlyInCategory
    {
        AddOn = 0,

        Switch = 1,

        ToolBar = 2
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Values are not contiguous and not in declared order; Domains (13) sits between 7 and 8, so
    /// code must not loop over a range.
    /// </summary>
    public enum DocumentContextMenuType
    {
        /// <summary>
        /// Context menu type for domains.
        /// </summary>
        Domain = 7,

        /// <summary>
        /// Context menu type for domains.
        /// </summary>
        Domains = 13,

        /// <summary>
        /// Context menu type for all featuretypes.
        /// </summary>
        AllFeatureTypes = 8,

        /// <summary>
        /// Context menu type for all featuretypes with geometry.
        /// </summary>
        AllFeatureTypesWithGeometry = 9,

        /// <summary>
        /// Context menu type for all feature classes with labels.
        /// </summary>
        AllFeatureclassesWithLabels = 10,

        /// <summary>
        /// Context menu type for topologies.
        /// </summary>
        Topology = 11,

        /// <summary>
        /// Context menu type for topologies.
        /// </summary>
        Topologies = 12,

        /// <summary>
        /// Context menu type for label definition records.
        /// </summary>
        LabelDefinition = 14,

        /// <summary>
        /// Context menu type for user mode buttons.
        /// </summary>
        Document = 1000,

        /// <summary>
        /// Context menu type for help topics.
        /// </summary>
        Topic = 1001,

        /// <summary>
        /// Context menu type for commands.
        /// </summary>
        Command = 1002,

        /// <summary>
        /// Context menu type unknown.
        /// </summary>
        UnKnown = 2002,

        /// <summary>
        /// Context menu type for administrator mode buttons.
        /// </summary>
        DocumentAdmin = 4001
    }
}

// <summary>
// Defines the type of user named menu item
// </summary>
// <remarks></remarks>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Imports is 0, so an unset value reads as Imports.
    /// </summary>
    public enum NamedMenuItemType
    {
        /// <summary>
        /// A named menu for Import
        /// </summary>
        Imports = 0,

        /// <summary>
        /// A named menu for Exports
        /// </summary>
        Exports = 1,

        /// <summary>
        /// A named menu for Configuration
        /// </summary>
        Configuration = 2,

        /// <summary>
        /// A named menu for Samples
        /// </summary>
        Samples = 3,

        /// <summary>
        /// A named menu for ToolBarAndFlyIns
        /// </summary>
        ToolBarsAndFlyIns = 4
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// User items use the 2000 range and administrator items the 4000 range.
    /// </summary>
    public enum ApplicationMenuType
    {
        /// <summary>
        /// Workspace menu item, visible for all users
        /// </summary>
        Workspace = 2000,

        /// <summary>
        /// Tools menu item, visible for all users
        /// </summary>
        Tools = 2001,

        /// <summary>
        /// Help menu item, visible for all users
        /// </summary>
        Help = 2003,

        /// <summary>
        /// Workspace menu item, visible only for administrators
        /// </summary>
        WorkspaceAdmin = 4000,

        /// <summary>
        /// Tools menu item, visible only for administrators
        /// </summary>
        ToolsAdmin = 4002,

        /// <summary>
        /// Help menu item, visible only for administrators
        /// </summary>
        HelpAdmin = 4003
    }
}

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Each single button is its own bit, so buttons combine with | and are tested with HasFlag.
    /// </summary>
    [System.Flags()]
    public enum TaskDialogButtons
    {
        Ok = 0x1,
        OK = Ok,
        Yes = 0x2,
        No = 0x4,
        Cancel = 0x8,
        Retry = 0x10,
        Close = 0x20,
        /// <summary>
        /// OkCancel is 0x1 | 0x8 = 0x9, and YesNoCancel is 0x2 | 0x4 | 0x8 = 0xE.
        /// </summary>
        OkCancel = Ok | Cancel,
        YesNoCancel = Yes | No | Cancel,
        YesNo = Yes | No,
        RetryCancel = Retry | Cancel,
        None = 0
    }
}

// <summary>
// Defines the different types of Icons that are available for display in the Task Dialog Box
// </summary>
// <remarks>This maps onto C++ constants that were added as part of the TaskDialog unmanaged WIN32 COM API.</remarks>

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Values count down from ushort.MaxValue: Warning 65535, Error 65534, Information 65533,
    /// Shield 65532; as an int enum they stay positive.
    /// </summary>
    public enum TaskDialogIcons
    {
        /// <summary>
        /// No icon 
        /// </summary>
        None = 0,
        Shield = ushort.MaxValue - 3,

        /// <summary>
        /// Information icon 
        /// </summary>
        Information = ushort.MaxValue - 2,

        /// <summary>
        /// Error icon
        /// </summary>
        Error = ushort.MaxValue - 1,
        CriticalError = Error,

        /// <summary>
        /// Warning icon
        /// </summary>
        Warning = ushort.MaxValue,
        BigExclamation = Warning,
        ExclamationMark = Warning,
        WarningBlueBar = Warning,
        Alert = Warning
    }
}

// <summary>
// Return values for Task Dialog Box results
// </summary>
// <remarks></remarks>

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Ok to No have the same numbers as DialogResult (1 to 7), so casts keep their meaning; Close
    /// 8 has no DialogResult counterpart.
    /// </summary>
    public enum TaskDialogResult
    {
        /// <summary>
        /// The "OK" button was clicked in the dialog
        /// </summary>
        Ok = 1,

        /// <summary>
        /// The "Cancel" button was clicked in the dialog
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// The "Abort" button was clicked in the dialog
        /// </summary>
        Abort = DialogResult.Abort,

        /// <summary>
        /// The "Retry" button was clicked in the dialog
        /// </summary>
        Retry = DialogResult.Retry,

        /// <summary>
        /// The "Ignore" button was clicked in the dialog
        /// </summary>
        Ignore = DialogResult.Ignore,

        /// <summary>
        /// The "Yes" button was clicked in the dialog
        /// </summary>
        Yes = DialogResult.Yes,

        /// <summary>
        /// The "No" button was clicked in the dialog
        /// </summary>
        No = DialogResult.No,

        /// <summary>
        /// The "Close" button was clicked in the dialog
        /// </summary>
        Close = 8
    }
}

// <summary>
// Define a generic IControlValueConverter interface that can be used by underlying library
// control value converter implementations that need to allow roundtrip editing of the value
// currently being edited by the underlying control
// </summary>
// <remarks></remarks>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Extends the WPF IValueConverter, so every implementation must also provide Convert and
    /// ConvertBack.
    /// </summary>
    public interface IControlValueConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts the value passed back from the control to produce a new stringValue
        /// containing the value that should be displayed back to the user
        /// </summary>
        /// <param name="stringValue">the DataValue as a string</param>
        /// <param name="parameter">An implementation dependent parameter that might be used by implementations of this interface</param>
        /// <param name="culture"></param>
        /// <returns>the DataValue as a string that can be displayed to the user</returns>
        [JetBrains.Annotations.CanBeNull()]
        string RoundTripConvert([JetBrains.Annotations.CanBeNull()] string stringValue, [JetBrains.Annotations.CanBeNull()] object parameter, [JetBrains.Annotations.CanBeNull()] System.Globalization.CultureInfo culture);
    }
}

// <summary>
// Defines the standard values that can be substituted in an Autodesk Map attribute definition
// </summary>
// <remarks>
// <para>These values are replaced by an actual value when a row is added to a database table; enabling the application to automatically generate a value for that specific attribute</para>
// <para>Values of the PropertyDefinition that need to be represented by a keyword or a token, should be chosen from this enum. The actual keyword or token can be retrieved from the attribute of this itemized PropertyDefinition value named DefaultValueAdorner.
// The rest of the value specified in the attribute contains the actual pattern, which defines, to what extend the user is allowed to use his own arguments around the token or keyword and where the token or keyword should be placed within the user defined value. The pattern for each of these values is retrived from the Property DefaultValueAdorner of the itemized PropertyDefinition value.</para>
// </remarks>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The attributes carry each member's token. AutoIncrement is allowed only for Int32 columns,
    /// while AutoGuid and the date, time, user and admin tokens exclude Int32. None and UserDefined
    /// have no token.
    /// </summary>
    public enum AttributeDefaultValueType
    {
        /// <summary>
        /// No default values.
        /// </summary>
        /// <remarks>Use this to remove default value.</remarks>
        None = 0,

        /// <summary>
        /// User defined default value.
        /// </summary>
        UserDefined = 1,

        /// <summary>
        /// AutoIncrement.
        /// </summary>
        /// <remarks>Key: "{AutoIncrement}"</remarks>
        [LRKeyDescriptionAttribute("AutoIncrement", "AutoIncrementDesc")]
        [DefaultValueAdorner(Key = "{AutoIncrement}", IncludeDataTypes = new[] { Data.DataType.Long })]
        AutoIncrement = 2,

        /// <summary>
        /// Sequence.
        /// </summary>
        /// <remarks>Key: "{Sequence(?)}" where "?" can be an alternative sequence defined in the sys tables.
        /// Display1.Value1|Display2.Value2|Display3.Value3... The first value in the title or caption becomes the 
        /// default. {Sequence(Default1.Value1|Name2.Value2)}. In this case, Default1 will be the default value. This value would
        /// have the same effect as typing in Value1. For flystyles, you can enter a caption, default Value example: Counter.0|Mycounter.SEQ2|MyCounter2.SEQ3. The application will automatically 
        /// assume the first value to be the default. For entry-fields that store text values, the default would appear as text. 
        /// However, the actual value would be the tag-value of the text. In the example above, if you choose to select the 
        /// MyCounter.SEQ3 then MyCounter.SEQ3 would be stored in the attribute column. In other words, MyCounter.SEQ3 is a pair-value
        /// where MyCounter is the text and SEQ3 is the tag value. When this Dialog is opened, in mode=View, the MyCounter text will appear.</remarks>
        [LRKeyDescriptionAttribute("Sequence", "SequenceDesc")]
        [DefaultValueAdorner(Key = "{Sequence(?)}", UserDefinedValuePattern = "?", UserDefinedValueNameResourceKey = "SpecifySequenceName")]
        Sequence = 3,

        /// <summary>
        /// GUID.
        /// </summary>
        /// <remarks>Key:  "{AutoGuid}"</remarks>
        [LRKeyDescriptionAttribute("AutoGuid", "AutoGuidDesc")]
        [DefaultValueAdorner(Key = "{AutoGuid}", ExcludeDataTypes = new[] { Data.DataType.Long })]
        AutoGuid = 4,

        /// <summary>
        /// System Date
        /// </summary>
        /// <value>{SystemDate}</value>
        /// <remarks>The current system date.</remarks>
        [LRKeyDescriptionAttribute("SystemDate", "SystemDateDesc")]
        [DefaultValueAdorner(Key = "{SystemDate}", FormatSpecifier = "d", ExcludeDataTypes = new[] { Data.DataType.Long })]
        SystemDate = 5,

        /// <summary>
        /// System Time
        /// </summary>
        /// <value>{SystemTime}</value>
        /// <remarks>The current system time.</remarks>
        [LRKeyDescriptionAttribute("SystemTime", "SystemTimeDesc")]
        [DefaultValueAdorner(Key = "{SystemTime}", FormatSpecifier = "t", ExcludeDataTypes = new[] { Data.DataType.Long })]
        SystemTime = 6,

        /// <summary>
        /// System DateTime
        /// </summary>
        /// <value>{SystemDateTime}</value>
        /// <remarks>The current system date and time.</remarks>
        [LRKeyDescriptionAttribute("SystemDateTime", "SystemDateTimeDesc")]
        [DefaultValueAdorner(Key = "{SystemDateTime}", FormatSpecifier = "g", ExcludeDataTypes = new[] { Data.DataType.Long })]
        SystemDateTime = 7,

        /// <summary>
        /// Username
        /// </summary>
        /// <value>{Username}</value>
        /// <remarks>The current user name.</remarks>
        [LRKeyDescriptionAttribute("Username", "UsernameDesc")]
        [DefaultValueAdorner(Key = "{Username}", ExcludeDataTypes = new[] { Data.DataType.Long })]
        Username = 8,

        /// <summary>
        /// Usergroup
        /// </summary>
        /// <value>{Usergroup}</value>
        /// <remarks>The current user group.</remarks>
        [LRKeyDescriptionAttribute("Usergroup", "UsergroupDesc")]
        [DefaultValueAdorner(Key = "{Usergroup}", ExcludeDataTypes = new[] { Data.DataType.Long })]
        Usergroup = 9,

        /// <summary>
        /// Administrator
        /// </summary>
        /// <value>{IsAdmin}</value>
        /// <remarks>Whether the user is an administrator (t/f).</remarks>
        [LRKeyDescriptionAttribute("IsAdmin", "IsAdminDesc")]
        [DefaultValueAdorner(Key = "{IsAdmin}", ExcludeDataTypes = new[] { Data.DataType.Long })]
        IsAdmin = 10
    }
}

// <summary>
// Defines whether if the Filter Values For a column should be combine with a logical AND or a OR
// </summary>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// SimpleFilter is 0, so an unset mode is a simple filter.
    /// </summary>
    public enum FilterMode
    {
        /// <summary>
        /// If there are more than one value, enter them as separate columns with their own filter
        /// values in the details area of the dialogbox.
        /// </summary>
        /// <remarks></remarks>
        SimpleFilter = 0,

        /// <summary>
        /// The included condition is true only if all of its arguments are true. Use the filter 
        /// type AND to culminate in fewer records selected.
        /// </summary>
        /// <remarks>If there is more than one value, each value will appear as its own column in 
        /// the filter columns section of the dialogbox. When this type is selected, it is also
        /// photographed into separate columns within the DOS table. When filter takes place, a
        /// check against all of the filter columns will be executed. In other words, a unique 
        /// records must exist that pass the check for all of the filter columns.</remarks>
        AndFilter = 1,

        /// <summary>
        /// The expression is true if one or more of its arguments are true. It’s basically the opposite
        /// of an AND filter.
        /// </summary>
        /// <remarks></remarks>
        OrFilter = 2
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Undefined is 0 and so is the default.
    /// </summary>
    public enum FilterExecutionSource
    {
        Undefined = 0,

        /// <summary>
        /// FilterDialog
        /// </summary>
        FilterDialog = 1
    }
}

/// <summary>
/// Defines the update mode of a binding.
/// </summary>
namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// No explicit values, so OnValidation is 0, OnPropertyChanged 1 and Never 2; reordering
    /// changes stored numbers.
    /// </summary>
    public enum FormsDataSourceUpdateMode
    {
        /// <summary>
        /// Indicates that the value on the data source be updated as control value is validated.
        /// </summary>
        OnValidation,

        /// <summary>
        /// Indicates that the value on the data source is to be updated as soon as control value changes.
        /// </summary>
        OnPropertyChanged,

        /// <summary>
        /// Given control value is never update on the data source.
        /// </summary>
        Never
    }
}

/// <summary>
/// Defines the allowed synchronization directions for the bindings on one control.
/// </summary>
namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Implicit values 0 and 1 depend on the declared order.
    /// </summary>
    public enum SynchronizationDirection
    {
        /// <summary>
        /// Defines the direction from the DataSource to the Control.
        /// </summary>
        DataSourceMemberToControlMember,

        /// <summary>
        /// Defines the direction from the Control to the DataSource.
        /// </summary>
        ControlMemberToDataSourceMember
    }
}

// <summary>
// Defines the different types of available controls within the dialog
// </summary>
// <remarks></remarks>

namespace Autodesk.Map.IM.Forms
{
    public enum GridColumnControlType
    {
        /// <summary>
        /// No control
        /// </summary>
        /// <remarks>Typically for calculated columns.</remarks>
        None = 0,

        /// <summary>
        /// Textbox control
        /// </summary>
        TextBox = 1,

        /// <summary>
        /// ComboBox control
        /// </summary>
        /// <remarks></remarks>
        ComboBox = 2
    }
}

// <summary>
// Defines the different types of available controls within the grid
// </summary>
// <remarks>Currently the column headers are the same regardless of column type.</remarks>

namespace Autodesk.Map.IM.Forms
{
    public enum GridColumnDisplayType
    {
        /// <summary>
        /// Standard header
        /// </summary>
        Standard = 0,

        /// <summary>
        /// Indicator for missing values
        /// </summary>
        Gray = 1
    }
}

// <summary>
// Defines the supported actions of the map command
// </summary>
// <remarks></remarks>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// None is 0, so an unset command has no action.
    /// </summary>
    public enum MapCommandType
    {
        /// <summary>
        /// No action available
        /// </summary>
        None = 0,

        /// <summary>
        /// Return point object
        /// </summary>
        GetPoint = 1,

        /// <summary>
        /// Return polygon object
        /// </summary>
        GetPolygon = 2,

        /// <summary>
        /// Return rectangle object
        /// </summary>
        GetRectangle = 3,

        /// <summary>
        /// Return LineString object
        /// </summary>
        GetLineString = 4
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The default of ignoreErrors is compiled into callers, so changing it affects only recompiled
    /// callers.
    /// </summary>
    public interface IWorkspacePlugIn
    {
        /// <summary>
        /// Gets or sets the selected workspace.
        /// </summary>
        /// <value>The selected workspace.</value>
        /// <returns>The selected <see cref="Workspace"/>.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if the the new workspace is null.</exception>
        [JetBrains.Annotations.CanBeNull()]
        Data.Sys.Workspace SelectedWorkspace { get; set; }

        /// <summary>
        /// Opens the selected workspace.
        /// </summary>
        /// <returns>true if the workspace is open; false otherwise.</returns>
        /// <exception cref="ArgumentException">Is thrown if the workspace is already open.</exception>
        bool OpenWorkspace();

        /// <summary>
        /// Opens the selected workspace and shows status information.
        /// </summary>
        /// <param name="status"></param>
        /// <returns>true if the workspace is open; false otherwise.</returns>
        /// <exception cref="ArgumentException">Is thrown if the workspace is already open.</exception>
        bool OpenWorkspace([JetBrains.Annotations.CanBeNull()] Data.Util.IStatusDisplay status);

        /// <summary>
        /// Closes the selected workspace if it is open. Ignores all errors if indicated by <paramref name="ignoreErrors"/>.
        /// </summary>
        /// <param name="ignoreErrors">A value indicating whether to ignore errors.</param>
        /// <exception cref="ApplicationExceptions">Is thrown, if any error occurred during closing the workspace.</exception>
        void CloseWorkspace(bool ignoreErrors = false);
    }
}

// <summary>
// Defines the supported data formats displayed.
// </summary>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// DateAndTime is 0 and so is the default.
    /// </summary>
    public enum DateTimePickerFormat
    {
        /// <summary>
        /// Date and time value
        /// </summary>
        DateAndTime = 0,

        /// <summary>
        /// Date value
        /// </summary>
        Date = 1,

        /// <summary>
        /// Time value
        /// </summary>
        Time = 2
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Edit 1 and Filter 2 match DialogDefaultMode, so casts between those two keep their meaning.
    /// </summary>
    public enum DialogMode
    {
        /// <summary>
        /// Display the column headers and records in a datagridview control. Display another table in a
        /// tabpage control. Displays two dataviews: the master table and the detail table.
        /// </summary>
        View = 0,

        /// <summary>
        /// Display the column headers and records in a datagridview control. Display another table in a
        /// tabpage control. Displays two dataviews: the master table and the detail table.
        /// </summary>
        Edit = 1,

        /// <summary>
        /// Display column headers in the data grid view control with TextBox controls to specify filter values.
        /// </summary>
        Filter = 2,

        /// <summary>
        /// Display column headers in the data grid view control, edit records or add new records on main record area
        /// and reference a second table on the detail area and allow edits or or adds new records on the detail area
        /// as well.
        /// </summary>
        GlobalUpdate = 3,

        /// <summary>
        /// Display the column headers in the grid view with text boxes as a template, where defaults or preset values
        /// can be entered as a new record. The TBSTX or the insert statement will be sent when the user presses
        /// OK or Apply.
        /// </summary>
        AddNew = 4,

        /// <summary>
        /// This mode occurs during Filter mode when no records are retrieved.
        /// </summary>
        NoRecord = 5,

        /// <summary>
        /// This mode occurs when a dropdown reference record is opened.
        /// </summary>
        ReferenceRecord = 6
    }
}

namespace Autodesk.Map.IM.Forms
{
    public enum DialogDefaultMode
    {
        /// <summary>
        /// Display the column headers and records in a datagridview control. Display another table in a
        /// tabpage control. Displays two dataviews: the master table and the detail table.
        /// </summary>
        Edit = 1,

        /// <summary>
        /// Display column headers in the data grid view control with TextBox controls to specify filter values.
        /// </summary>
        Filter = 2
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Filter here is 1, but DialogMode.Filter is 2, so casting a start mode to DialogMode does not
    /// keep the meaning.
    /// </summary>
    public enum DialogStartMode
    {
        /// <summary>
        /// Forms should display the column headers and records in a datagridview control. If a detail
        /// record has been selected, display the records on a tabpage control.
        /// </summary>
        View = 0,

        /// <summary>
        /// Forms should call FilterMode and display a default set of filter values so that a default
        /// set of records will be displayed.
        /// </summary>
        Filter = 1,

        /// <summary>
        /// Forms should display an empty set of rows.
        /// </summary>
        /// <remarks></remarks>
        EmptyView = 2
    }
}

// <summary>
// Defines the type of grid mode the dialog box should be in
// </summary>
// <remarks></remarks>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// AddNew is 2 here but 4 in DialogMode, so the two enums cannot be cast into each other.
    /// </summary>
    public enum GridMode
    {
        /// <summary>
        /// Default mode for viewing records
        /// </summary>
        View = 0,

        /// <summary>
        /// Default mode where editing should be done, if allowed
        /// </summary>
        Edit = 1,

        /// <summary>
        /// Mode where new records are added
        /// </summary>
        AddNew = 2
    }
}

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// NotSupported is 99, outside the 0 to 3 run of named browsers.
    /// </summary>
    public enum BrowserType
    {
        /// <summary>
        /// Microsoft Internet Explorer
        /// </summary>
        InternetExplorer = 0,

        /// <summary>
        /// Netscape Navigator
        /// </summary>
        Netscape = 1,

        /// <summary>
        /// Mozilla Firefox
        /// </summary>
        FireFox = 2,

        /// <summary>
        /// Apple Safari
        /// </summary>
        Safari = 3,

        /// <summary>
        /// Not suppoerted
        /// </summary>
        NotSupported = 99
    }
}

// <summary>
// Defines the viewer webtype value
// </summary>

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// AJAX is 0, so an unset value reads as AJAX, not Unknown.
    /// </summary>
    public enum WebViewerType
    {
        /// <summary>
        /// Running in AJAX GisViewer
        /// </summary>
        AJAX = 0,

        /// <summary>
        /// Running in dwfviewer
        /// </summary>
        DWF = 1,

        /// <summary>
        /// Running in Fusion GisViewer
        /// </summary>
        Fusion = 2,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 3
    }
}
