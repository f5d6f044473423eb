using System;
namespace Autodesk.Takeoff.Common.Events
{
	#region EventIdentifier class

	/// <summary>
	/// Define event identifiers use for inter-layer message passing.
	/// </summary>
	/// <remarks>
	/// Inter-layer message passing here refers to messaging between the two layer, the presentation
	/// layer and business layer(refere to the architect document for more detail about the layers).
	/// </remarks>
	public sealed class EventIdentifier
	{
		/// <summary>
		/// Use this event identifier when you want to replace the takeoff data.
		/// </summary>
		public const string DataReplaceEvent = "DataReplace";

		/// <summary>
		/// Use this event when you want to create a new object for current project.
		/// </summary>
		public const string CreateEntity = "CreateEntity";

		/// <summary>
		/// Use this event identifier when you want to update information for the current Entity
		/// </summary>
		public const string UpdateEntity = "UpdateEntity";

		/// <summary>
		/// Use this event id to indicated when you want to delete the given Takeoff Entity
		/// </summary>
		public const string DeleteTakeoffEntityEvent = "DeleteEntity";


        /// <summary>
        /// Use this event when do the wbs code modify.
        /// </summary>
        public const string WBSModifyEvent = "WBSModify";

        /// <summary>
        /// Use this event id when to modify the name.
        /// </summary>
        public const string NameModifyEvent = "NameModify";

        /// <summary>
        /// Use this event id when to modify the complexity.
        /// </summary>
        public const string ComplexityModifyEvent = "ComplexityModify";

        /// <summary>
        /// Use this event id when to modify the cost.
        /// </summary>
        public const string CostModifyEvent = "CostModify";

        /// <summary>
        /// Use this event id when to modify the quantity.
        /// </summary>
        public const string QuantityModifyEvent = "QuantityModify";

        /// <summary>
        /// Use this event id when to modify the takeoff value
        /// </summary>
        public const string TakeoffValueModifyEvent = "TakeoffValueModify";

        /// <summary>
        /// Use this event id when to auto fill formula.
        /// </summary>
        public const string AutoFillFormulaEvent = "AutoFillFormula";


		/// <summary>
		/// Reset value event
		/// </summary>
		public const string ResetValueEvent = "ResetValue";
		/// <summary>
		/// Workbook filter changed event
		/// </summary>
		public const string WorkbookFilterChangedEvent = "WorkbookFilterChanged";

		/// <summary>
		/// Event id to modify the Properties
		/// </summary>
		public const string ObjectPropertyModifyEvent = "ObjectPropertyModify";

		/// <summary>
		/// Event id for Modifying the Remarks for any given TakeoffEntity
		/// </summary>
		public const string RemarksModifyEvent = "RemarksModify";

		/// <summary>
		/// Event when Component added
		/// </summary>
		public const string AddCompoentEvent = "AddComponent";

		/// <summary>
		/// Event when Component modified
		/// </summary>
		public const string ModifyCompoentEvent = "ModifyComponent";

		/// <summary>
		/// Event when Component updated
		/// </summary>
		public const string UpdateCompoentEvent = "UpdateComponent";

		/// <summary>
		/// Event when Component deleted
		/// </summary>
		public const string DeleteCompoentEvent = "DeleteComponent";
		/// <summary>
		/// Entities Visibility Changed
		/// </summary>
		public const string EntitiesVisibilityChanged = "EntitiesVisibilityChanged";

		/// <summary>
		/// Entities Locked Changed
		/// </summary>
		public const string EntitiesLockedChanged = "EntitiesLockedChanged";

		/// <summary>
		/// Drag and Drop Event
		/// </summary>
		public const string MoveEntityEvent = "MoveEntity";

		/// <summary>
		/// Locate Object Event
		/// </summary>
		public const string LocateObjectEvent = "LocateObject";

		/// <summary>
		/// Set Last Modified Time Event
		/// </summary>
		public const string SetLastModifiedTimeEvent = "SetLastModifiedTime";

		/// <summary>
		///  Mapping Changed Event
		/// </summary>
		public const string MappingChangedEvent = "MappingChanged";

		/// <summary>
		/// Color Changed
		/// </summary>
		public const string ColorChangedEvent = "ColorChanged";

		/// <summary>
		/// Line Width Changed Event
		/// </summary>
		public const string LineWidthChangedEvent = "LineWidthChanged";

		/// <summary>
		///  Default Line Width Changed Event
		/// </summary>
		public const string DefaultLineWidthChangedEvent = "DefaultLineWidthChanged";

		/// <summary>
		///  Symbol Changed Event
		/// </summary>
		public const string SymbolChangedEvent = "SymbolChanged";

		/// <summary>
		/// SymbolSizeChanged
		/// </summary>
		public const string SymbolSizeChangedEvent = "SYMBOLSIZECHANGED";

		/// <summary>
		/// Data Change Event
		/// </summary>
		public const string DataChangeEvent = "DataChangeed";

		/// <summary>
		/// Legend Visibility changed Event
		/// </summary>
		public const string LegendVisibilityChangedEvent = "LegendVisibilityChanged";

		/// <summary>
		/// Event when Entities Assigned
		/// </summary>
		public const string EntitiesAssignedEvent = "EntitiesAssigned";

		/// <summary>
		/// Event when Entities Unassigned
		/// </summary>
		public const string EntitiesUnassignedEvent = "EntitiesUnassigned";

		/// <summary>
		/// Use this event id when to modify the labor hrs and cost
		/// </summary>
		public const string TimeModifyEvent = "TimeModify";

        /// <summary>
        /// Use this event when the entities was assimilated.
        /// </summary>
        public const string EntitiesAssimilatedEvent = "Assimilated";

        /// <summary>
        /// Event when Time Rate Modified
        /// </summary>
        public const string TimeRateModifyEvent = "TimeRateModifyEvent";

	    /// <summary>
	    /// Use this event to indicate entities got copied.
	    /// </summary>
        public const string EntitiesCopied = "EntitiesCopied";

		/// <summary>
		/// Event use when hatch pattern.
		/// </summary>
		public const string HatchPatternModifyEvent = "HatchPattern";

        /// <summary>
        /// Use this event to indicate entity views got added.
        /// </summary>
        public const string EntitiesViewsAdded = "EntitiesViewsAdded";

        /// <summary>
        /// Use this event to indicate entity views got removed.
        /// </summary>
        public const string EntitiesViewsRemoved = "EntitiesViewsDelete";

		/// <summary>
		/// Unit changed command to notify user
		/// </summary>
		public const string UnitAndScaleChanged = "UnitAndScaleChanged";

        /// <summary>
        /// Use this event to indicate EditBox is going to be edit.
        /// </summary>
        public const string EntityEditing = "EntityEditing";

        /// <summary>
        /// Use this event to indicate RichTextExpander is expanded.
        /// </summary>
        public const string EntityExpanded = "EntityExpanded";

        /// <summary>
        /// Use this event to indicate is pasting working. 
        /// </summary>
        public const string EntityPasting = "EntityPasting";

        /// <summary>
        /// Use this event to indicate EditBox's text changed.
        /// </summary>
        public const string EntityChanged = "EntityChanged";

		/// <summary>
		/// Update sheet legend event
		/// </summary>
		public const string UpdateSheetLegend = "UpdateSheetLegend";

        /// <summary>
        /// DesignProperty Value Changed
        /// </summary>
        public const string DesignPropertyValueChanged = "DesignPropertyValueChanged";

        /// <summary>
        /// TakeoffProperty Value Changed
        /// </summary>
        public const string TakeoffPropertyValueChanged = "TakeoffPropertyValueChanged";

        /// <summary>
        /// Create Zone
        /// </summary>
        public const string CreateZone = "CreateZone";

        /// <summary>
        /// Delete Zone
        /// </summary>
        public const string DeleteZone = "DeleteZone";

        /// <summary>
        /// Modify Zone
        /// </summary>
        public const string ModifyZone = "ModifyZone";

        /// <summary>
        /// Label Property Changed
        /// </summary>
        public const string LabelPropertyChanged = "LabelPropertyChanged";
	}
	#endregion


	#region DataReplaceEventArgs

	/// <summary>
	/// Custom <seealso cref="EventArgs"/> type for use in the 
	/// <seealso cref="EventIdentifier.DataReplaceEvent"/>.
	/// </summary>
	public class DataReplaceEventArgs : System.EventArgs
	{
		/// <summary>
		/// The root passed in is kept as given, and null is not rejected here.
		/// </summary>
		private Autodesk.Takeoff.Common.Interfaces.ITakeoffRoot mRootTakeoffEntity;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="rootTakeoffEntity">
		/// The takeoff RootEntity that replacing the current data.
		/// </param>
		public DataReplaceEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffRoot rootTakeoffEntity)
		{
			mRootTakeoffEntity = rootTakeoffEntity;
		}

		/// <summary>
		/// Takeoff root entity.
		/// </summary>
		public Autodesk.Takeoff.Common.Interfaces.ITakeoffRoot RootTakeoffEntity
		{
			get
			{
				return mRootTakeoffEntity;
			}
		}
	}
	#endregion
}
