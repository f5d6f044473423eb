/*
 * Declares the typed events published for takeoff data changes, on top of the Suspended flag and
 * the name-based Notify<T> inherited from IEventNotifier. Each event uses EventHandler<T> with a
 * specific argument class rather than plain EventArgs, apart from UnitAndScaleChanged. The
 * declarations fall into groups for entity life cycle, value edits, components, visibility and
 * locking, drawing appearance, assignment, time, views, copy and paste, labels and zones.
 */
using System;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Events
{
	public interface ITakeoffEventManager : IEventNotifier
	{
        /// <summary>
        /// Entity life-cycle events; creation, replacement and deletion each have their own
        /// argument type.
        /// </summary>
        event EventHandler<CreateEntityEventArgs> OnEntityCreated;
        event EventHandler<DataReplaceEventArgs> OnDataReplace;
        event EventHandler<DeleteTakeoffEntityEventArgs> OnEntityDeleted;
        
        /// <summary>
        /// Modification events, one for each edited aspect, such as WBS, name, complexity, cost,
        /// quantity or remarks.
        /// </summary>
        event EventHandler<WBSModifyEventArgs> OnWBSModify;
        event EventHandler<NameModifyEventArgs> OnNameModify;
        event EventHandler<ComplexityModifyEventArgs> OnComplexityModify;
        event EventHandler<CostModifyEventArgs> OnCostModify;
        event EventHandler<QuantityModifyEventArgs> OnQuantityModify;
        event EventHandler<TakeoffValueModifyEventArgs> OnTakeoffValueModify;
        event EventHandler<AutoFillFormulaEventArgs> AutoFillFormula;
        event EventHandler<ResetValueEventArgs> ResetValue;
        event EventHandler<WorkbookFilterChangedEventArgs> WorkbookFilterChanged;
        event EventHandler<ObjectPropertyModifyEventArgs> OnObjectPropertyModify;
        event EventHandler<RemarksModifyEventArgs> OnRemarksModify;
        
        /// <summary>
        /// Component events for add, delete, modify and update, plus a general entity-updated
        /// event.
        /// </summary>
        event EventHandler<AddComponentEventArgs> OnAddComponent;
        event EventHandler<DeleteComponentEventArgs> OnDeleteComponent;
        event EventHandler<ModifyComponentEventArgs> OnModifyComponent;
        event EventHandler<UpdateComponentEventArgs> OnUpdateComponent; // for multiple-gui
        event EventHandler<UpdateEntityEventArgs> OnEntityUpdated;

        /// <summary>
        /// Visibility and lock changes share StatesChangedEntitiesArgs, so one handler signature
        /// fits both.
        /// </summary>
        event EventHandler<StatesChangedEntitiesArgs> OnEntitiesVisibleChanged;
        event EventHandler<StatesChangedEntitiesArgs> OnEntitiesLockedChanged;
        event EventHandler<MoveEntityEventArgs> OnEntityMoved;
        event EventHandler<LocateObjectEventArgs> OnLocateObject;

        /// <summary>
        /// Appearance events for mapping, color, line width, symbol and symbol size.
        /// DefaultLineWidthChanged has its own argument type, separate from LineWidthChanged.
        /// </summary>
        event EventHandler<MappingChangedEventArgs> MappingChanged;
        event EventHandler<ColorModifiedEventArgs> ColorChanged;
        event EventHandler<LineWidthModifiedEventArgs> LineWidthChanged;
        event EventHandler<DefaultLineWeightChangedEventArgs> DefaultLineWidthChanged;
        event EventHandler<SymbolModifiedEventArgs> SymbolChanged;
        event EventHandler<SymbolSizeModifiedEventArgs> SymbolSizeChanged;
        event EventHandler<DataChangeEventArgs> DataChanged;
        /// <summary>
        /// Raised by TakeoffProject.AssignObjects(System.Array).
        /// </summary>
        event EventHandler<EntityAssignedEventArgs> EntitiesAssigned;
        /// <summary>
        /// Raised by TakeoffProject.UnassignObjects(System.Array).
        /// </summary>
        event EventHandler<EntityUnassignedEventArgs> EntitiesUnassigned;
        /// <summary>
        /// Raised by TakeoffProject.AssignObjectsOfTimberline(TakeoffSectionImpl destSection, MarkupCommand.TakeoffData takeoffData).
        /// </summary>
        event EventHandler<EntityAssimilatedEventArgs> EntitiesAssimilated;
        /// <summary>
        /// Time, time rate and last-modified-time events, each with its own argument type.
        /// </summary>
        event EventHandler<TimeModifyEventArgs> TimeChanged;
        event EventHandler<TimeRateModifyEventArgs> TimeRateChanged;
        event EventHandler<SetLastModifiedTimeEventArgs> LastModifiedTimeChanged;

        event EventHandler<LegendVisibilityChangedEventArgs> LegendVisibilityChanged;
        /// <summary>
        /// Raised by TakeoffProject.SetTakeoffItemHatchPattern(int ID, string Href, int Value) and TakeoffProject.SetTakeoffItemHatchScale(int ID, string Href, double Value)
        /// </summary>
        event EventHandler<EntityEventArgs> HatchPatternChanged;

        /// <summary>
        /// Adding and removing markup views share MarkupViewsEventArgs. UnitAndScaleChanged passes
        /// plain EventArgs, so its handlers get no payload.
        /// </summary>
        event EventHandler<MarkupViewsEventArgs> EntitiesViewsAdded;
        event EventHandler<MarkupViewsEventArgs> EntitiesViewsRemoved;
        event EventHandler<EventArgs> UnitAndScaleChanged;
        event EventHandler<EntityEditingEventArgs> EntityEditing;
        event EventHandler<EntityExpandedEventArgs> EntityExpanded;

        /// <summary>
        /// Pasting is announced through EntityPasting and copying through EntitiesCopied, each with
        /// its own argument type.
        /// </summary>
        event EventHandler<PasteEntityEventArgs> EntityPasting;
        event EventHandler<EntitiesCopiedEventArgs> EntitiesCopied;

        /// <summary>
        /// Raised by TakeoffProject.UpdateComplexity(bool updateAll)
        /// </summary>
        event EventHandler<EntitiesChangedEventArgs> EntitiesChanged;
        event EventHandler<UpdateSheetLegendEventArgs> UpdateSheetLegend;
        /// <summary>
        /// Design and takeoff property changes share PropertyValueChangedEventAgrs.
        /// LabelPropertyChanged shares EntitiesChangedEventArgs with EntitiesChanged.
        /// </summary>
        event EventHandler<PropertyValueChangedEventAgrs> DesignPropertyValueChanged;
        event EventHandler<PropertyValueChangedEventAgrs> TakeoffPropertyValueChanged;

        event EventHandler<EntitiesChangedEventArgs> LabelPropertyChanged;

        #region zone event
        /// <summary>
        /// Zone creation, deletion and modification share ZoneEventArgs.
        /// </summary>
        event EventHandler<ZoneEventArgs> ZoneCreated;
        event EventHandler<ZoneEventArgs> ZoneDeleted;
        event EventHandler<ZoneEventArgs> ZoneModified;
        #endregion
	}
}
