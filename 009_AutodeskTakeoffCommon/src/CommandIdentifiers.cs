using System;

namespace Autodesk.Takeoff.Common
{
	/// <summary>
	/// Use this class to include all command strings used in your application.
	/// </summary>
	public sealed class CommandIdentifiers
	{
		// Project dockable window GUID
		public static readonly Guid GuidDocuments = new Guid("3f58bd9d-0326-4672-8281-52ae2bc22430");
		/// <summary>
		/// The values in this group differ only in scattered hex digits, so a new window GUID has
		/// to be checked against every other one here; two windows sharing a GUID could not be told
		/// apart.
		/// </summary>
		public static readonly Guid GuidBookmarks = new Guid("1f58bd9d-0326-4672-8281-52ae2bc22433");
		public static readonly Guid GuidWorkbook = new Guid("3f58bd9d-0326-4672-8281-52ae2bc22432");
		/// <summary>
		/// This GUID has the same last group as GuidBookmarks, GuidProperties, GuidMarkup and
		/// GuidNavigator; only the leading digits keep them apart.
		/// </summary>
		public static readonly Guid GuidTakeoffListPalette = new Guid("3358bd9d-0326-4672-8281-52ae2bc22433");
		public static readonly Guid GuidSearch = new Guid("3f58bd9d-0326-4672-8281-52ae2bc22434");
		public static readonly Guid GuidProperties = new Guid("5f58bd9d-0326-4672-8281-52ae2bc22433");
		public static readonly Guid GuidLayers = new Guid("3f58bd9d-0326-4672-8281-52ae2bc22436");
		public static readonly Guid GuidMarkup = new Guid("7f58bd9d-0326-4672-8281-52ae2bc22433");
		/// <summary>
		/// This value differs from its neighbours in the second and third hex digits as well, so it
		/// cannot be matched to the others by pattern alone.
		/// </summary>
		public static readonly Guid GuidModels = new Guid("0f584d9d-0326-4672-8281-52ae2bc22438");
		public static readonly Guid GuidNavigator = new Guid("9f58bd9d-0326-4672-8281-52ae2bc22433");
        /// <summary>
        /// This GUID differs from GuidNavigator in both the first and the last group, so keep both
        /// groups distinct if it is ever copied to make a new one.
        /// </summary>
        public static readonly Guid GuidTemplates = new Guid("9f58bd11-0326-4672-8281-52fe2bc22433");

		// Clipboard types
		public static readonly string EditCutCopyClipBoardFormat = "CF_DWFCOMPOSER_MARKUP_XML";

		//Takeoff commands
		public static readonly string CreateTakeoffGroupCmd = "CreateTakeoffGroupCmd";
		/// <summary>
		/// These identifiers are readonly fields, not const, so code that compares against them
		/// gets the current value at run time and cannot use them as switch case labels.
		/// </summary>
		public static readonly string CreateTakeoffLinearObjectCmd = "CreateTakeoffLinearObjectCmd";
		public static readonly string CreateTakeoffAreaObjectCmd = "CreateTakeoffAreaObjectCmd";
		public static readonly string CreateTakeoffCountObjectCmd = "CreateTakeoffCountObjectCmd";
		public static readonly string CreateItemCmd = "CreateItemCmd";
		/// <summary>
		/// The string differs from the field name, so callers must use the field and never the name
		/// as a literal.
		/// </summary>
		public static readonly string ShowPropertiesCmd = "Properties";
		/// <summary>
		/// Several command strings here equal event names in EventIdentifier, such as WBSModify and
		/// NameModify, so changing one side alone can break code that relies on them matching.
		/// </summary>
		public static readonly string WBSModifyCmd = "WBSModify";
		public static readonly string NameModifyCmd = "NameModify";
		public static readonly string ComplexityModifyCmd = "ComplexityModify";
		public static readonly string CostModifyCmd = "CostModify";
		public static readonly string QuantityModifyCmd = "QuantityModify";
		public static readonly string TakeoffValueModifyCmd = "TakeoffValueModify";
		public static readonly string AutoFillFormulaCmd = "AutoFillFormula";
		/// <summary>
		/// The value matches EventIdentifier.WorkbookFilterChangedEvent; keep the two equal if
		/// either one is renamed.
		/// </summary>
		public static readonly string WorkbookFilterChangedCmd = "WorkbookFilterChanged";
		public static readonly string ResetValueCmd = "ResetValue";
		public static readonly string DimensionUnitChangedCmd = "DimensionUnitChanged";
		public static readonly string AddComponentCmd = "AddComponent";
		/// <summary>
		/// The field name is spelled Modfiy, but the string is ObjectPropertyModify and matches
		/// EventIdentifier.ObjectPropertyModifyEvent.
		/// </summary>
		public static readonly string ObjectPropertyModfiyCmd = "ObjectPropertyModify";
		public static readonly string RemarksModifyCmd = "RemarksModify";
		public static readonly string DeleteCmd = "DeleteCmd";
		/// <summary>
		/// Use the field as spelled; the string carries the same spelling, so a lookup by a
		/// corrected string would not match.
		/// </summary>
		public static readonly string DragDopEntityCmd = "DragDopEntityCmd";
		public static readonly string SelectObjectCmd = "SelectObjectCmd";
		public static readonly string ModifyObjectCmd = "ModifyObjectCmd";
		public static readonly string AssignmentCmd = "AssignmentCmd";
		public static readonly string DragDropAssignmentCmd = "DragDropAssignmentCmd";
		public static readonly string UnassignmentCmd = "UnassignmentCmd";
		public static readonly string AssimilateCmd = "AssimilateCmd";
		/// <summary>
		/// The string TimeCmd does not match EventIdentifier.TimeModifyEvent ("TimeModify"), so
		/// these two cannot be treated as one name.
		/// </summary>
		public static readonly string TimeModifyCmd = "TimeCmd";
		public static readonly string ModelTakeoffCmd = "ModelTakeoffCmd";
		public static readonly string ModelPaletteTakeoffCmd = "ModelPaletteTakeoffCmd";
		public static readonly string ModelPaletteTakeoffToItemCmd = "ModelPaletteTakeoffToItemCmd";
		public static readonly string RenameObjectsWithPrefixCmd = "RenameObjectsWithPrefixCmd";
		public static readonly string RenameObjectsWithoutPrefixCmd = "RenameObjectsWithoutPrefixCmd";
		public static readonly string RelabelDescriptionSameLabelCmd = "RelabelDescriptionSameLabelCmd";
		public static readonly string RelabelDescriptionLabelAndNumberCmd = "RelabelDescriptionLabelAndNumberCmd";
		public static readonly string RelabelDescriptionNumberOnlyCmd = "RelabelDescriptionNumberOnlyCmd";
		/// <summary>
		/// CutCmd, CopyCmd and PasteCmd have mixed-case strings, unlike the const Cut, Copy and
		/// Paste below ("CUT", "COPYSELECTED", "PASTE"); the two sets are different names and are
		/// not interchangeable.
		/// </summary>
		public static readonly string CutCmd = "Cut";
		public static readonly string CopyCmd = "Copy";
		public static readonly string PasteCmd = "Paste";
		public static readonly string DuplicateEntityCmd = "DuplicateEntity";
		public static readonly string DuplicateEntityWithoutObjectsCmd = "DuplicateEntityWithoutObjects";
        /// <summary>
        /// The value equals EventIdentifier.MoveEntityEvent.
        /// </summary>
        public static readonly string MoveEntityCmd = "MoveEntity";
        public static readonly string MergeEntityCmd = "MergeEntity";
        public static readonly string RedefineItemCmd = "RedefineItemCmd";
		public static readonly string MapObjectCmd = "MapObjectCmd";
		public static readonly string EntityVisibleChangedCmd = "EntityVisibleChangedCmd";
		public static readonly string EntityLockedChangedCmd = "EntityLockedChangedCmd";
		//section
		public static readonly string DeleteSectionCmd = "DeleteSectionCmd";
		/// <summary>
		/// These upper-case values share the field's casing pattern, so string comparison is
		/// case-sensitive unless the receiving code says otherwise.
		/// </summary>
		public static readonly string AutoTakeoffMeasurement = "AUTOTAKEOFFMEASUREMENT";
		public static readonly string AutoTakeoffLabelSize = "AUTOTAKEOFFLABELSIZE";
		public static readonly string ContextualToolbarADRCmd = "ContextualToolbarADR";
		public static readonly string CanvasToolsHandler = "CanvasToolsHandler";
		public static readonly string LabelContextualToolbarADRCmd = "LabelContextualToolbarADR";
        public static readonly string CopySectionCmd = "CopySection";
        public static readonly string PasteSectionCmd = "PasteSection";
        public static readonly string CutSectionCmd = "CutSection";
        /// <summary>
        /// These toolbar property names are upper case except SYMBOLSIZE, whose string is
        /// "SymbolSize"; an exact match must use that casing.
        /// </summary>
        public static readonly string LINEWEIGHT = "LINEWEIGHT";
        public static readonly string TEXTCOLOR = "TEXTCOLOR";
        public static readonly string FONTSIZE = "FONTSIZE";
        public static readonly string SYMBOLSIZE = "SymbolSize";
        public static readonly string LINECOLOR = "LINECOLOR";
        public static readonly string FILLCOLOR = "FILLCOLOR";
        public static readonly string NOFILL = "NOFILL";
        public static readonly string NOBORDER = "NOBORDER";
        public static readonly string LABELPOSITION = "LABELPOSITION";
        public static readonly string LABELSTYLE = "LABELSTYLE";

		/// <summary>
		/// The private constructor stops instances from being made; the class only holds names.
		/// </summary>
		private CommandIdentifiers()
		{
		}

		#region  Command Identify
		#region  File Command

		/// <summary>
		/// New Folder command.
		/// </summary>
		public const string NewFolder = "NEWFOLDER";

		/// <summary>
		/// New project command.
		/// </summary>
		public const string NewProject = "NEWPROJECT";

		/// <summary>
		/// Open command.
		/// </summary>
		public const string Open = "OPEN";

		/// <summary>
		/// Open sample command.
		/// </summary>
		public const string OpenSamples = "OPENSAMPLES";

		/// <summary>
		/// Recent file command.
		/// </summary>
		public const string RecentFile = "RECENTFILE";

		/// <summary>
		/// Close command.
		/// </summary>
		public const string Close = "CLOSE";

		/// <summary>
		/// Save command.
		/// </summary>
		public const string Save = "SAVE";

		/// <summary>
		/// Save as command.
		/// </summary>
		public const string SaveAs = "SAVEAS";

		/// <summary>
		/// Project setting command.
		/// </summary>
		public const string ProjectSetting = "PROJECTSETTING";

		/// <summary>
		/// Export command.
		/// </summary>
		public const string Export = "EXPORT";

		/// <summary>
		/// Import command.
		/// </summary>
		public const string Import = "IMPORT";

		/// <summary>
		/// Publish to DWF command.
		/// </summary>
		public const string PublishToDWF = "PUBLISHTODWF";

		/// <summary>
		/// Print command.
		/// </summary>
		public const string Print = "PRINT";

		/// <summary>
		/// Print workbook command.
		/// </summary>
		public const string PrintWorkbook = "PRINTWORKBOOK";

		/// <summary>
		/// Print report command.
		/// </summary>
		public const string PrintReport = "PRINTREPORT";

		/// <summary>
		/// Exit command.
		/// </summary>
		public const string Exit = "EXIT";

		/// <summary>
		/// Save report command.
		/// </summary>
		public const string SaveReport = "SAVEREPORT";

		/// <summary>
		/// Import template command.
		/// </summary>
		public const string ImportTemplate = "IMPORTTEMPLATE";

		/// <summary>
		/// Save Project as Template
		/// </summary>
		public const string SaveProjectAsTemplate = "SAVEPROJECTASTEMPLATE";

        /// <summary>
        /// Add Template command
        /// </summary>
        public const string AddTemplate = "ADDTEMPLATE";

        /// <summary>
        /// Remove Template command
        /// </summary>
        public const string RemoveTemplate = "REMOVETEMPLATE";

		/// <summary>
		/// Create Legend Item
		/// </summary>
		public const string CreateLegendItem = "CREATELEGENDITEM";

		/// <summary>
		/// Delete Legend Item
		/// </summary>
		public const string DeleteLegendItem = "DELETELEGENDITEM";

		/// <summary>
		/// Modify Legend Item
		/// </summary>
		public const string ModifyLegendItem = "MODIFYLEGENDITEM";
		/// <summary>
		/// Legend Visible
		/// </summary>
		public const string LegendVisible = "LEGENDVISIBLE";
		/// <summary>
		/// Change legend property
		/// </summary>
		public const string ChangeLegendProperty = "CHANGELEGENDPROPERTY";
		#endregion

		#region Compare sheet Command
		/// <summary>
		/// These sheet-compare names have no summary, but they take part in the same lookup as the
		/// other const names, so each must stay unique.
		/// </summary>
		public const string CreateSheetCompare = "CREATESHEETCOMPARE";
		public const string DeleteSheetCompare = "DELETESHEETCOMPARE";
		public const string ModifySheetCompareName = "MODIFYSHEETCOMPARENAME";
		public const string ModifySheetCompareVisible = "MODIFYSHEETCOMPAREVISIBLE";

		#endregion
		#region    Edit Command

		/// <summary>
		/// Undo command.
		/// </summary>
		public const string Undo = "UNDO";

		/// <summary>
		/// Redo command.
		/// </summary>
		public const string Redo = "REDO";

		/// <summary>
		/// Cut command.
		/// </summary>
		public const string Cut = "CUT";

		/// <summary>
		/// Copy command.
		/// </summary>
		public const string Copy = "COPYSELECTED";

		/// <summary>
		/// Paste command.
		/// </summary>
		public const string Paste = "PASTE";

		/// <summary>
		/// Delete command.
		/// </summary>
		public const string Delete = "DELETE";

		/// <summary>
		/// Select all command.
		/// </summary>
		public const string SelectAll = "SELECTALL";

		/// <summary>
		/// Preference command.
		/// </summary>
		public const string Preferences = "PREFERECES";

		#endregion

		#region View Command

		/// <summary>
		/// View Documents As Detail Command.
		/// </summary>
		public const string ViewDocumentsAsDetail = "VIEWDOCDETAIL";

		/// <summary>
		/// View documents as list command.
		/// </summary>
		public const string ViewDocumentsAsList = "VIEWDOCLIST";

		/// <summary>
		/// View documents as large thumbnail command.
		/// </summary>
		public const string ViewDocumentsAsLargeThumb = "VIEWDOCLARGETHUMB";

		/// <summary>
		/// View documents as small thumbnail command.
		/// </summary>
		public const string ViewDocumentsAsSmallThumb = "VIEWDOCSMALLTHUMB";

		/// <summary>
		/// View tool bar command.
		/// </summary>
		public const string ViewToolBar = "VIEWTOOLBAR";
		
		/// <summary>
		/// View documents command.
		/// </summary>
		public const string ViewDocuments = "VIEWDOCUMENTS";

		/// <summary>
		/// View bookmarks command.
		/// </summary>
		public const string ViewBookmarks = "VIEWBOOKMARKS";

		/// <summary>
		/// View work book command.
		/// </summary>
		public const string ViewWorkbook = "VIEWWORKBOOK";

		/// <summary>
		/// View take off list palette command.
		/// </summary>
		public const string ViewTakeoffListPalette = "VIEWTLP";

		/// <summary>
		/// View takeoff templates command.
		/// </summary>
		public const string ViewTakeoffTemplates = "VIEWTEMPLATE";

        /// <summary>
		/// View tools command.
		/// </summary>
		public const string ViewTools = "VIEWTOOLS";

		/// <summary>
		/// View search command.
		/// </summary>
		public const string ViewSearch = "VIEWSEARCH";

		/// <summary>
		/// View reset layout command.
		/// </summary>
		public const string ViewResetLayout = "VIEWRESETLAYOUT";

		/// <summary>
		/// View properties command.
		/// </summary>
		public const string ViewProperties = "VIEWPROPERTIES";

		/// <summary>
		/// View layers command.
		/// </summary>
		public const string ViewLayers = "VIEWLAYERS";

		/// <summary>
		/// View markup command.
		/// </summary>
		public const string ViewMarkup = "VIEWMARKUP";

		/// <summary>
		/// View Models command.
		/// </summary>
		public const string ViewModels = "VIEWMODELS";

		/// <summary>
		/// View Navigator command.
		/// </summary>
		public const string ViewNavigator = "VIEWNAVIGATOR";

		/// <summary>
		/// View Labels command
		/// </summary>
		public const string ViewLabels = "VIEWLABELS";

		/// <summary>
		/// View Snap to point command.
		/// </summary>
		public const string ViewSnapToPoint = "SNAPTOGEOMETRY";

		/// <summary>
		/// View color command.
		/// </summary>
		public const string ViewColor = "VIEWCOLOR";

		/// <summary>
		/// View grayscale command.
		/// </summary>
		public const string ViewGrayscale = "VIEWGRAYSCALE";

		/// <summary>
		/// View black and white command.
		/// </summary>
		public const string ViewBlackAndWhite = "VIEWBLACKANDWHITE";

		#endregion

		#region View's Action Command

       /// <summary>
		/// Zoom command.
		/// </summary>
		public const string Zoom = "ZOOM";

		/// <summary>
		/// Zoom Rect command.
		/// </summary>
		public const string ZoomRect = "ZOOMRECT";

		/// <summary>
		/// Fit to window command.
		/// </summary>
		public const string FitToWindow = "FITTOWINDOW";

		/// <summary>
		/// Takeoff model query command.
		/// </summary>
		public const string TakeoffModel = "TAKEOFFMODEL";

		/// <summary>
		/// Takeoff model search command.
		/// </summary>
		public const string TakeoffSearch = "TAKEOFFSEARCH";

		/// <summary>
		/// Takeoff model selection command.
		/// </summary>
		public const string TakeoffSelection = "TAKEOFFSELECTION";

		/// <summary>
		/// Sheet properties command.
		/// </summary>
		public const string SheetProperties = "SHEETPROPERTIES";

		/// <summary>
		/// Units and scales command.
		/// </summary>
		public const string Units = "UNITS";

		/// <summary>
		/// Scale command.
		/// </summary>
		public const string Scale = "SCALE";

		/// <summary>
		/// View's custom scale command.
		/// </summary>
		public const string CustomScale = "CUSTOMSCALE";

		/// <summary>
		/// View's sheet scale command.
		/// </summary>
		public const string SheetScale = "SHEETSCALE";

		/// <summary>
		/// Rotate command.
		/// </summary>
		public const string Rotate = "ROTATE_270";

		/// <summary>
		/// Rotate left command.
		/// </summary>
		public const string RotateLeft = "ROTATE_90";

		/// <summary>
		/// Rotate180 Command
		/// </summary>
		public const string Rotate180 = "ROTATE_180";

		/// <summary>
		/// Auto Pan command.
		/// </summary>
		public const string AutoPan = "AUTOPAN";

		/// <summary>
		/// Sheet Legend Command
		/// </summary>
		public const string SheetLegend = "SHEET_LEGEND";
		#endregion

		#region compare commands
			/// <summary>
			/// Compare names use underscores, like the STANDARD_VIEW and ROTATE names, so keep that
			/// form when adding to this group.
			/// </summary>
			public const string Compare = "COMPARE";
			public const string Additions = "ADDITIONS";
			public const string Deletions = "DELETIONS";
			public const string CompareOptions = "COMPARE_OPTIONS";
			public const string CompareProperties = "COMPARE_PROPERTIES";
		#endregion
		#region Report/Workbook Commands

       /// <summary>
		/// Create reports command.
		/// </summary>
		public const string CreateReports = "CREATEREPORTS";

		/// <summary>
		/// Recent reports command.
		/// </summary>
		public const string RecentReports = "RECENTREPORTS";

		#endregion

		#region Help commands
		/// <summary>
		/// Debug Command
		/// </summary>
		public const string DbgGarbageCollect = "DBGGARBAGECOLLECT";
		/// <summary>
		/// Debug Command
		/// </summary>
		public const string DbgCrashNow = "DBGFORCECRASH";
		/// <summary>
		/// Debug Command
		/// </summary>
		public const string DbgTakeoffCommandExecute = "DBGPLUGINEXECUTE";

		/// <summary>
		/// Help product command.
		/// </summary>
		public const string HelpProduct = "HELPPRODUCT";

		/// <summary>
		/// Getting started command.
		/// </summary>
		public const string GettingStarted = "GETTINGSTARTED";

		/// <summary>
		/// Register command.
		/// </summary>
		public const string Register = "REGISTER";

		/// <summary>
		/// Customer involvment program command.
		/// </summary>
		public const string CIP = "CIP";

		/// <summary>
		/// About command.
		/// </summary>
		public const string About = "ABOUT";
		#endregion
		#region TakeoffEntity Commands

		/// <summary>
		/// Locate instance command.
		/// </summary>
		public const string LocateInstance = "LocateInstance";

		/// <summary>
		/// Select all instances command.
		/// </summary>
		public const string SelectAllInstances = "SelectAllInstances";

		/// <summary>
		/// Delete instances command.
		/// </summary>
		public const string DeleteInstances = "DeleteInstances";

		/// <summary>
		/// Hide instances command.
		/// </summary>
		public const string HideInstances = "HideInstances";

		/// <summary>
		/// Lock instances command.
		/// </summary>
		public const string LockInstances = "LockInstances";

		/// <summary>
		/// Instance properties command.
		/// </summary>
		public const string InstanceProperties = "InstanceProperties";

		/// <summary>
		/// Create Item From Selection command.
		/// </summary>
		public const string CreateItemFromSelection = "CreateItemFromSelection";

		#endregion


		#region Tooltip Command

		/// <summary>
		/// Search command.
		/// </summary>
		public const string Search = "SEARCH";

		#endregion
		#region View Command

		#region View Action Command

		/// <summary>
		/// Select command.
		/// </summary>
		public const string Selector = "SELECT";

		/// <summary>
		/// Pan command.
		/// </summary>
		public const string Pan = "PAN";

		/// <summary>
		/// Orbit command.
		/// </summary>
		public const string Orbit = "ORBIT";

		/// <summary>
		/// Turntable command.
		/// </summary>
		public const string Turntable = "TURNTABLE";

		/// <summary>
		/// Standard view command.
		/// </summary>
		public const string StandardView = "STANDARD_VIEW";

		/// <summary>
		/// View from top command.
		/// </summary>
		public const string StandardViewTop = "STANDARD_VIEW_TOP";

		/// <summary>
		/// View from bottom command.
		/// </summary>
		public const string StandardViewBottom = "STANDARD_VIEW_BOTTOM";

		/// <summary>
		/// View from left command.
		/// </summary>
		public const string StandardViewLeft = "STANDARD_VIEW_LEFT";

		/// <summary>
		/// View from right command.
		/// </summary>
		public const string StandardViewRight = "STANDARD_VIEW_RIGHT";

		/// <summary>
		/// View from front command.
		/// </summary>
		public const string StandardViewFront = "STANDARD_VIEW_FRONT";

		/// <summary>
		/// View from back command.
		/// </summary>
		public const string StandardViewBack = "STANDARD_VIEW_BACK";

		/// <summary>
		/// View from front top left command.
		/// </summary>
		public const string StandardViewFrontTopLeft = "STANDARD_VIEW_FRONTTOPLEFT";

		/// <summary>
		/// View from front top right command.
		/// </summary>
		public const string StandardViewFrontTopRight = "STANDARD_VIEW_FRONTTOPRIGHT";

		/// <summary>
		/// View from front bottom left command.
		/// </summary>
		public const string StandardViewFrontBottomLeft = "STANDARD_VIEW_FRONTBOTTOMLEFT";

		/// <summary>
		/// View from front bottom right command.
		/// </summary>
		public const string StandardViewFrontBottomRight = "STANDARD_VIEW_FRONTBOTTOMRIGHT";
		#endregion
		#region View's Shape Command

		/// <summary>
		/// Shape command.
		/// </summary>
		public const string Shape = "SHAPETOOLS";

		/// <summary>
		/// Line command.
		/// </summary>
		public const string Line = "SHAPELINE";

		/// <summary>
		/// Polyline command.
		/// </summary>
		public const string Polyline = "SHAPEPOLYLINE";
		
		/// <summary>
		/// Rectangle command.
		/// </summary>
		public const string Rectangle = "SHAPERECTANGLE";
		
		/// <summary>
		/// Ellipse command.
		/// </summary>
		public const string Ellipse = "SHAPEELLIPSE";
		
		/// <summary>
		/// Freehand command.
		/// </summary>
		public const string Freehand = "SHAPEFREEHAND";
		#endregion
		#region View's Text Command

		/// <summary>
		/// Text command.
		/// </summary>
		public const string Text = "TEXTTOOL";
		
		#endregion
		#region SnapshotCanvas commands
		/// <summary>
		/// popup snapshot
		/// </summary>
		public const string SnapshotCanvas = "SNAPSHOTCANVAS";
		#endregion
		#region View's Callout Command

		/// <summary>
		/// Callout command.
		/// </summary>
		public const string Callout = "CALLOUT";

		/// <summary>
		/// Callout1 command.
		/// </summary>
		public const string Callout1 = "CALLOUT1";

		/// <summary>
		/// Callout2 command.
		/// </summary>
		public const string Callout2 = "CALLOUT2";

		/// <summary>
		/// Callout3 command.
		/// </summary>
		public const string Callout3 = "CALLOUT3";

		/// <summary>
		/// Callout4 command.
		/// </summary>
		public const string Callout4 = "CALLOUT4";

		/// <summary>
		/// Callout5 command.
		/// </summary>
		public const string Callout5 = "CALLOUT5";

		/// <summary>
		/// Callout6 command.
		/// </summary>
		public const string Callout6 = "CALLOUT6";

		/// <summary>
		/// Callout7 command.
		/// </summary>
		public const string Callout7 = "CALLOUT7";

		/// <summary>
		/// Callout8 command.
		/// </summary>
		public const string Callout8 = "CALLOUT8";

		/// <summary>
		/// Callout9 command.
		/// </summary>
		public const string Callout9 = "CALLOUT9";

		#endregion
		#region View's Stamp Command

		/// <summary>
		/// Stamp command.
		/// </summary>
		public const string Stamp = "STAMPTOOLS";

        /// <summary>
        /// StampTool command.
        /// </summary>
        public const string StampTool = "STAMP";

		/// <summary>
		/// Stamp1 command.
		/// </summary>
		public const string Stamp1 = "STAMP1";

		/// <summary>
		/// Stamp2 command.
		/// </summary>
		public const string Stamp2 = "STAMP2";

		/// <summary>
		/// Stamp3 command.
		/// </summary>
		public const string Stamp3 = "STAMP3";

		/// <summary>
		/// Stamp4 command.
		/// </summary>
		public const string Stamp4 = "STAMP4";

		/// <summary>
		/// Stamp5 command.
		/// </summary>
		public const string Stamp5 = "STAMP5";

		/// <summary>
		/// Stamp6 command.
		/// </summary>
		public const string Stamp6 = "STAMP6";

		/// <summary>
		/// Stamp7 command.
		/// </summary>
		public const string Stamp7 = "STAMP7";

		#endregion
		#region View's Dimension Command

		/// <summary>
		/// Dimension command.
		/// </summary>
		public const string Dimension = "DIMENSIONTOOLS2";
        /// <summary>
        /// Dimension length command.
        /// </summary>
        public const string DimensionLength = "DIMENSIONLENGTH";
        /// <summary>
        /// Dimension polyline command.
        /// </summary>
        public const string DimensionPolyline = "DIMENSIONPOLYLINE";
        /// <summary>
        /// Dimension area command.
        /// </summary>
        public const string DimensionArea = "DIMENSIONAREA";

        /// <summary>
        /// Takeoff Polyline Linear
        /// </summary>
        public const string TakeoffPolylineLinear = "TOKEN_TAKEOFFPOLYLINELINEAR";

        /// <summary>
        /// Takeoff OneClick Linear
        /// </summary>
        public const string TakeoffOneClickLinear = "TOKEN_TAKEOFFONECLICKLINEAR";

        /// <summary>
        /// Takeoff Polyline Area
        /// </summary>
        public const string TakeoffPolylineArea = "TOKEN_TAKEOFFPOLYLINEAREA";

        /// <summary>
        /// Takeoff Polyline Backout
        /// </summary>
        public const string TakeoffPolylineBackout = "TOKEN_TAKEOFFPOLYLINEBACKOUT";

        /// <summary>
        /// Takeoff Circle Linear
        /// </summary>
        public const string TakeoffCircleLinear = "TOKEN_TAKEOFFCIRCLELINEAR";

        /// <summary>
        /// Takeoff Circle Area
        /// </summary>
        public const string TakeoffCircleArea = "TOKEN_TAKEOFFCIRCLEAREA";

        /// <summary>
        /// Takeoff Circle Backout
        /// </summary>
        public const string TakeoffCircleBackout = "TOKEN_TAKEOFFCIRCLEBACKOUT";

        /// <summary>
        /// Takeoff Rectangle Linear
        /// </summary>
        public const string TakeoffRectangleLinear = "TOKEN_TAKEOFFRECTANGLELINEAR";

        /// <summary>
        /// Takeoff Rectangle Area
        /// </summary>
        public const string TakeoffRectangleArea = "TOKEN_TAKEOFFRECTANGLEAREA";

        /// <summary>
        /// Takeoff Rectangle Backout
        /// </summary>
        public const string TakeoffRectangleBackout = "TOKEN_TAKEOFFRECTANGLEBACKOUT";

        /// <summary>
        /// Takeoff Arc Linear
        /// </summary>
        public const string TakeoffArcLinear = "TOKEN_TAKEOFFARCLINEAR";

        /// <summary>
        /// Takeoff Arc Area
        /// </summary>
        public const string TakeoffArcArea = "TOKEN_TAKEOFFARCAREA";

        /// <summary>
        /// Takeoff Arc Backout
        /// </summary>
        public const string TakeoffArcBackout = "TOKEN_TAKEOFFARCBACKOUT";

        /// <summary>
        /// Takeoff Count
        /// </summary>
        public const string TakeoffCount = "TAKEOFFCOUNT";

        /// <summary>
        /// Takeoff Count Backout
        /// </summary>
        public const string TakeoffCountBackout = "TOKEN_TAKEOFFCOUNTBACKOUT";

        /// <summary>
        /// Takeoff Polyline Zone
        /// </summary>
        public const string TakeoffPolylineZone = "TOKEN_POLYLINEZONE";

        /// <summary>
        /// Takeoff Rectangle Zone
        /// </summary>
        public const string TakeoffRectangleZone = "TOKEN_RECTANGLEZONE";   

		#endregion
		#endregion

		#region LastChanceSave Command

        /// <summary>
        /// Last Chance Save Command
        /// </summary>
        public const string LastChanceSave = "LASTCHANCESAVE";

        /// <summary>
        /// Last Chance Save and Exit Command
        /// </summary>
        public const string LastChanceSaveExit = "LASTCHANCESAVEEXIT";

        #endregion

		#region Search Command

		/// <summary>
		/// Search Takeoff Command
		/// </summary>
		public const string SearchTakeoff = "TOKEN_SEARCHTAKEOFF";

        /// <summary>
        /// Single Click AutoTakeoff Command
        /// </summary>
        public const string SingleClickAutoTakeoff = "TOKEN_SINGLECLICKAUTOTAKEOFF";

		#endregion

        /// <summary>
		/// Model Takeoff Tool
		/// </summary>
		public const string ModelTakeoff = "MODELTAKEOFFTOOL";

        /// <summary>
        /// Takeoff Linear Tools
        /// </summary>
        public const string TakeoffLinearTools = "TAKEOFFLINEAR";

        /// <summary>
        /// Auto Takeoff Tools
        /// </summary>
        public const string AutoTakeoffTools = "AUTOTAKEOFF";

        /// <summary>
        /// Takeoff Area Tools
        /// </summary>
        public const string TakeoffAreaTools = "TAKEOFFAREA";

        /// <summary>
        /// Takeoff Count Tools
        /// </summary>
        public const string TakeoffCountTools = "TAKEOFFCOUNT";

        /// <summary>
        /// Takeoff Backout Tools
        /// </summary>
        public const string TakeoffBackoutTools = "TAKEOFFBACKOUT";

        /// <summary>
        /// Takeoff Zone Tools
        /// </summary>
        public const string TakeoffZoneTools = "TAKEOFFZONE";

		/// <summary>
		/// Enable Hardware Acceleration
		/// </summary>
		public const string EnableHardwareAcceleration = "ENABLEHARDWAREACCELERATION";

		/// <summary>
		/// Enable takeoff model color command.
		/// </summary>
		public const string EnableTakeoffModelColor = "ENABLETAKEOFFMODELCOLOR";

		/// <summary>
		/// Command to modify Time rate for given Value
		/// </summary>
		public const string TimeRateModify = "TIMERATEMODIFY";
		/// <summary>
		/// Views the takeoff example.
		/// </summary>
		public const string ViewTakeoffExample = "VIEWTAKEOFFEXAMPLE";
		

		#endregion
	}

}
