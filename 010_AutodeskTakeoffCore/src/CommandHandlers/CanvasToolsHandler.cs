/*
 * Turns one batch of canvas drawing parameters into a single undoable command block. OnCommand
 * walks the parameters in order. For each one it calls HandleCreateCommand, HandleModifyCommand or
 * HandleDeleteCommand, which add entity, value or zone commands to the shared block, and then adds
 * a markup geometry command built from the parameter's geometry data. Markups created during the
 * batch are kept in an id-to-markup dictionary so the geometry step can attach to them.
 * GetParentEntity sets mAllowAllert when a new object falls back to an uncategorized item. After
 * the loop the block is pushed if it holds any command, and the conflict alert may be shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Handles grouped canvas tool events. Each call to OnCommand produces at most one pushed
    /// UndoableCommandBlock, so one undo reverts the whole batch.
    /// </summary>
    class CanvasToolsHandler : CmdHandler
    {
        /// <summary>
        /// Reset to false at the start of every OnCommand and read at its end. GetParentEntity sets
        /// it when no parent could be found for a new object and the focused entity is missing or
        /// of another type, or when an uncategorized item has to be created. It decides whether
        /// PopAllert runs.
        /// </summary>
        private bool mAllowAllert;

        public CanvasToolsHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        #region Implementation of ICommandHandler

        /// <summary>
        /// Returns without doing anything if the context is not a CanvasContext or its event args
        /// or parameter list are null. In those early returns the documents control is not
        /// re-enabled.
        /// </summary>
        public override void OnCommand(CmdContext context)
        {
            CanvasContext canvasContext = context as CanvasContext;
            if (canvasContext == null)
            {
                return;
            }
                
            GroupCommandEventArgs canvasEventArgs = canvasContext.CanvasEventArgs;
            if(canvasEventArgs==null)
            {
                 return;
            }

            IList<ACommandParam> commandParamList = canvasEventArgs.MTakeoffCommandParamList;
            if (commandParamList == null)
            {
                return;
            }

            UndoableCommandBlock groupCommand = new UndoableCommandBlock();
            if (groupCommand == null)
            {
                return;
            }

            // The design review command is added before any entity or geometry command, so it
            // comes first in the block.
            if (canvasEventArgs.HasDesignReviewerCmd)
            {
                DesignReviewCommand cmd = new DesignReviewCommand(this.TakeoffInstance, canvasEventArgs.IsChatter, canvasEventArgs.IsDirtying, canvasEventArgs.IsUndoKiller);
                groupCommand.AddCommand(cmd);
            }

            IGeometryProcessor geometryProcessor = TakeoffInstance.TakeoffCore.GeometryProcessor;
            IDbConnection connection = TakeoffInstance.ActiveProject.ActiveDbConnection;
            // Maps a markup NodeID to the markup object created earlier in this same batch by
            // HandleCreateCommand or CreateZone. Create_Geom_Command looks up only this map, so
            // geometry can attach only to a markup made in the current batch. Adding the same
            // NodeID twice makes Dictionary.Add throw.
            Dictionary<int, Markup> Id2Markup = new Dictionary<int, Markup>();

            ITakeoffEntity parentEntity = null;
            ITakeoffEntity deletedEntity = null;
            LabelData deletedLabelData = null;

            // Cleared per batch so an alert condition from an earlier call is not reported again.
            mAllowAllert = false;
            
            // Once a BackoutCommand_1 sets this, it stays true for the rest of the batch and
            // changes how later plain creates pick their parent and label.
            bool deleteByDrawing = false;
            
            // Parameters are handled in order, and state carries between them. A backout's first
            // step (BackoutCommand_1, the delete-by-drawing) leaves the removed entity, its parent and
            // its label in the locals below, and its second step (BackoutCommand_2, the
            // create-by-drawing) uses them so the new object replaces the old one. Plain Delete
            // and CreateByDrawing clear this state so it never reaches an unrelated later create.
            foreach (ACommandParam param in commandParamList)
            {
                switch (param.commandtype)
                {
                    case TakeoffCommandType.CreateCommand:
                        // In backout mode a plain create keeps the carried label data. If no
                        // parent is carried and nothing is focused, the last focused entity
                        // supplies the parent: an object gives its own parent, and an item is used
                        // directly.
                        if (deleteByDrawing)
                        {
                            if (parentEntity == null && SelectionSet.FocusedEntity == null)
                            {
                                ITakeoffEntity temp_Entity = SelectionSet.LastFocusedEntity;
                                if (temp_Entity != null)
                                {
                                    if (temp_Entity is ITakeoffObject)
                                    {
                                        parentEntity = temp_Entity.Parent;
                                    }
                                    else if (temp_Entity is ITakeoffItem)
                                    {
                                        parentEntity = temp_Entity;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside backout mode no label from an earlier delete may be copied
                            // onto the new markup.
                            deletedLabelData = null;
                        }
                        // A null deleted entity makes HandleCreateCommand name the object after
                        // its parent. The resolved parent is written back through ref, so the next
                        // create can reuse it.
                        HandleCreateCommand(param, groupCommand, ref parentEntity, null, deletedLabelData, Id2Markup);
                        break;
                    case TakeoffCommandType.ModifyCommand:
                        HandleModifyCommand(param, groupCommand);
                        break;
                    case TakeoffCommandType.DeleteCommand:
                        HandleDeleteCommand(param, groupCommand, ref parentEntity, ref deletedEntity);
                        // A plain delete must not pass its parent or entity to a later create, so
                        // both are dropped right after the handler filled them.
                        parentEntity = null;
                        deletedEntity = null;
                        break;
                    case TakeoffCommandType.BackoutCommand_1:
                        HandleDeleteCommand(param, groupCommand, ref parentEntity, ref deletedEntity);
                        deleteByDrawing = true;
                        // The label is taken from the deleted entity's markup on the section
                        // currently being edited, before that entity's state is lost.
                        string href = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                        deletedLabelData = GetLabelData(deletedEntity, href);
                        break;
                    case TakeoffCommandType.BackoutCommand_2:
                        // Passing the deleted entity makes the new object take over its name, so
                        // the redrawn object replaces the old one.
                        HandleCreateCommand(param, groupCommand, ref parentEntity, deletedEntity, deletedLabelData, Id2Markup);
                        parentEntity = null;
                        deletedEntity = null;
                        break;
                }

                // Geometry handling runs after the command switch for the same parameter. A markup
                // created just above is therefore already in Id2Markup when its geometry is
                // processed.
                AUndoableCommand geoCommand = null;
                TakeoffGeomData geoData = param.TakeoffGeometryData;

                if (geoData != null)
                {
                    // Zone markups are taken from the zone processor. If no zone matches the href
                    // and markup id, the code falls back to the database lookup used for ordinary
                    // markups.
                    bool isInZone = (param.ToolData.Type == TakeoffType.ZoneType);
                    IZone zone = null;
                    if (isInZone)
                    {
                        zone = TakeoffInstance.TakeoffCore.ZoneProcessor.GetZone(geoData.Href, geoData.MarkupId);
                        if (zone == null)
                        {
                            isInZone = false;
                        }
                    }

                    switch ((MarkupGeomCmdType)geoData.CommandType)
                    {
                        case MarkupGeomCmdType.Create_Geom_Command:

                            // If the markup was not created in this batch (for example after a
                            // cancelled zone dialog), no geometry command is added for this
                            // parameter.
                            if (Id2Markup != null && Id2Markup.ContainsKey(geoData.MarkupId))
                            {
                                geoCommand = new CreateTakeoffGeomCommand(geoData, TakeoffInstance, connection, Id2Markup[geoData.MarkupId]);
                            }
                            
                            break;
                        case MarkupGeomCmdType.Modify_Geom_Command:

                            Markup modifyMarkup = null;

                            // Ordinary markups are read by markup id and section href through the
                            // entity DB helper. If nothing is found, modifyMarkup stays null and
                            // no command is made.
                            if (!isInZone)
                            {
                                ITakeoffEntityDBHelper dbh = TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;
                                dbh.QuickGetMarkup(geoData.MarkupId, geoData.Href, out modifyMarkup);
                            }
                            else
                            {
                                modifyMarkup = zone.Markup;
                            }

                            if (modifyMarkup != null)
                            {
                                geoCommand = new ModifyTakeoffGeomCommand(modifyMarkup, geoData, geometryProcessor, connection);
                            }
                            
                            break;
                        case MarkupGeomCmdType.Delete_Geom_Command:

                            Markup deleteMarkup = null;

                            // Same lookup as for modify. Missing markups are silently skipped.
                            if (!isInZone)
                            {
                                ITakeoffEntityDBHelper dbh = TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;
                                dbh.QuickGetMarkup(geoData.MarkupId, geoData.Href, out deleteMarkup);
                            }
                            else
                            {
                                deleteMarkup = zone.Markup;
                            }

                            if (deleteMarkup != null)
                            {
                                geoCommand = new DeleteTakeoffGeomCommand(deleteMarkup, geometryProcessor, true);
                            }
                            
                            break;
                        case MarkupGeomCmdType.Move_Geom_Command:

                            Markup moveMarkup = null;

                            // Same lookup again. A move needs both the existing markup and the new
                            // geometry data.
                            if (!isInZone)
                            {
                                ITakeoffEntityDBHelper dbh = TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;
                                dbh.QuickGetMarkup(geoData.MarkupId, geoData.Href, out moveMarkup);
                            }
                            else
                            {
                                moveMarkup = zone.Markup;
                            }

                            if (moveMarkup != null)
                            {
                                geoCommand = new MoveGeomCommand(moveMarkup, geoData, geometryProcessor, connection);
                            }

                            break;
                    }
                    
                    // The geometry command is appended after the entity command for this
                    // parameter, so in block order the entity work precedes its geometry.
                    if (geoCommand != null)
                    {
                        groupCommand.AddCommand(geoCommand);
                    }
                }
            }

            // An empty block is not pushed, so a batch that produced nothing leaves the undo
            // history unchanged.
            if (groupCommand.CommandList.Count > 0)
            {
                PushCommand(groupCommand);
            }


            // The alert is shown at most once per batch, after the block has been pushed.
            if (mAllowAllert)
            {
                PopAllert();
            }

            TakeoffInstance.TakeoffForm.DocumentsControl.Enabled = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a Linear, Area or Count takeoff object from the tool data and resolves its
        /// parent. It queues the create command, copies name, WBS, units and style from the parent,
        /// then creates and registers the markup. The parent is passed by ref so the resolved one
        /// flows back to OnCommand. A zone parameter is handed to CreateZone and the method
        /// returns.
        /// </summary>
        private void HandleCreateCommand(ACommandParam commandParam, UndoableCommandBlock groupCommand, ref ITakeoffEntity parent, ITakeoffEntity deletedEntity, LabelData labelData, Dictionary<int, Markup> Id2Markup)
        {
            TakeoffToolData data = commandParam.ToolData;
            string href = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;

            int id = data.Id;
            UnitOfMeasurement uom = data.Unit;
            double measurement = data.Measurement;
            double perimeter = data.Perimeter;

            ITakeoffObject newObject = null;

            // Linear objects store the length in the tool's unit. Area objects store area and
            // perimeter, both in that same unit. Count objects get a count value that carries only
            // the unit, with no measurement.
            if (data.Type == TakeoffType.LinearType)
            {
                newObject = TakeoffEntityBuilder.CreateTakeoffObject(TakeoffInstance, TakeoffEntityType.Linear, EntitySource.Unknown);
                if (newObject != null)
                {
                    IOverridableValue measureValue = ValueFactory.CreateLinearValue(measurement, uom);
                    newObject.SetValue(TakeoffValueType.Length, measureValue);
                }
            }
            else if (data.Type == TakeoffType.AreaType)
            {
                newObject = TakeoffEntityBuilder.CreateTakeoffObject(TakeoffInstance, TakeoffEntityType.Area, EntitySource.Unknown);
                if (newObject != null)
                {
                    IOverridableValue areaValue = ValueFactory.CreateAreaValue(measurement, uom);
                    newObject.SetValue(TakeoffValueType.Area, areaValue);
                    IOverridableValue perimeterValue = ValueFactory.CreateLinearValue(perimeter, uom);
                    newObject.SetValue(TakeoffValueType.Perimeter, perimeterValue);
                }
            }
            else if (data.Type == TakeoffType.CountType)
            {
                newObject = TakeoffEntityBuilder.CreateTakeoffObject(TakeoffInstance, TakeoffEntityType.Count, EntitySource.Unknown);
                if (newObject != null)
                {
                    IOverridableValue countValue = ValueFactory.CreateCountValue(uom);
                    newObject.SetValue(TakeoffValueType.Count, countValue);
                }
            }
            else if (data.Type == TakeoffType.ZoneType)
            {
                CreateZone(commandParam, groupCommand, Id2Markup);
                return;
            }

            // A carried parent is reused only when its Type equals the new object's. For example,
            // a parent left over from a linear create is replaced through GetParentEntity when an
            // area object follows.
            if (parent == null || parent.Type != newObject.Type)
            {
                parent = GetParentEntity(newObject, groupCommand);
            }

            // The create command is queued before the naming and unit copying below, and after any
            // uncategorized-parent creation that GetParentEntity queued.
            CreateTakeoffEntityCmd createEntityCommand = new CreateTakeoffEntityCmd(TakeoffInstance, newObject, parent, false);
            groupCommand.AddCommand(createEntityCommand);

            // In a backout the old object's name is kept and WBS is not copied. Otherwise the name
            // and WBS come from the parent. A parent still holding the generic item description
            // gives the object the generic object description instead.
            if (deletedEntity != null)
            {
                newObject.Name = deletedEntity.Name;
            }
            else
            {
                newObject.Name = parent.Name;
                if (newObject.Name == Resources.STR_ITEM_DESCRIPTION)
                {
                    newObject.Name = Resources.STR_OBJECT_DESCRIPTION;
                }
                newObject.WBS = parent.WBS; 
            }
                
            // Both quantity units follow the parent in every case, including backouts.
            newObject.Quantity1.UOM = parent.Quantity1.UOM;
            newObject.Quantity2.UOM = parent.Quantity2.UOM;

            // The markup belongs to the current section and uses the tool's id.
            Markup markup = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CreateMarkup(newObject, href, id, 0L);
            if (markup != null)
            {
                // Style and label data are copied only when the parent is a takeoff item. For any
                // other parent the markup keeps whatever CreateMarkup gave it.
                ITakeoffItem parentItem = parent as ITakeoffItem;

                if (parentItem != null)
                {
                    markup.Property.Color = parentItem.Color.ToArgb();
                    markup.Property.LineWidth = parentItem.LineWidth;
                    markup.Property.SymbolType = parentItem.Symbol;
                    markup.Property.SymbolSize = parentItem.SymbolSize;
                    markup.Property.Locked = false;
                    markup.Property.Visible = true;

                    IAreaTakeoffItem parentAreaItem = parentItem as IAreaTakeoffItem;
                    if (parentAreaItem != null)
                    {
                        // A hatch is created if missing, so the area item's pattern data, angle
                        // and scale can be copied onto it.
                        if (markup.Property.Hatch == null)
                        {
                            markup.Property.Hatch = new Tools.Hatch.TakeoffHatch();
                        }

                        markup.Property.Hatch.Data = parentAreaItem.Hatch.Data;
                        markup.Property.Hatch.Angle = parentAreaItem.Hatch.Angle;
                        markup.Property.Hatch.Scale = parentAreaItem.Hatch.Scale;
                    }

                    // In a backout, the label saved from the deleted object's markup is assigned
                    // to the new markup, so the label carries over to the redrawn object.
                    if (labelData != null)
                    {
                        labelData.AssignTo(markup.LabelData);
                    }
                }
                TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.AddMarkup(newObject, markup);

                // Registering the markup lets the geometry step of the same parameter find it by
                // NodeID.
                Id2Markup.Add(markup.NodeID, markup);   
            }
        }

        /// <summary>
        /// Handles Linear, Area and Zone tool data. A Count modification, or null tool data, adds
        /// nothing. The tool id and section href are mapped to an instance id, and the object's
        /// values are cloned and given the new measurement. Only values that actually changed go
        /// into one TakeoffValueModifyCommand.
        /// </summary>
        private void HandleModifyCommand(ACommandParam commandParam, UndoableCommandBlock groupCommand)
        {
            TakeoffToolData data = commandParam.ToolData;
            if (data != null)
            {
                if (data.Type == TakeoffType.LinearType || data.Type == TakeoffType.AreaType)
                {
                    string href = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                    int id = data.Id;
                    int instanceId = 0;
                    NativeEntityInterface.GetInstanceID(TakeoffInstance.ActiveProject.ActiveDbConnection, id.ToString(), href, out instanceId);

                    ITakeoffEntity entity = TakeoffEntityProcessor.GetTakeoffEntity(instanceId);
                    ITakeoffObject object2Modify = entity as ITakeoffObject;

                    // If the instance id maps to no entity, or to something that is not a takeoff
                    // object, nothing is queued.
                    if (object2Modify != null)
                    {
                        IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> value2Modify = new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue>();

                        if (TakeoffType.LinearType == data.Type)
                        {
                            IOverridableValue oldMeasureValue = object2Modify.GetValue(TakeoffValueType.Length);
                            if (oldMeasureValue != null)
                            {
                                double measurement = data.Measurement;
                                // The drawn measurement is in the tool's unit and is converted to
                                // the stored value's unit. For example, if ConversionRate returns
                                // 0.5, a measurement of 10 is stored as 5.
                                double convertRate = UOMTranslator.ConversionRate(data.Unit, oldMeasureValue.UOM, oldMeasureValue.UnitType);
                                measurement *= convertRate;
                                // Edits go to the clone, so the comparison below still sees the
                                // old value.
                                IOverridableValue newMeasureValue = (oldMeasureValue.Clone() as IOverridableValue);
                                newMeasureValue.OriginalValue = measurement;
                                if (QuantityModifyHelper.IsDimensionValueChanged(oldMeasureValue, newMeasureValue))
                                    value2Modify.Add(new KeyValuePair<ITakeoffEntity, TakeoffValueType>(object2Modify, TakeoffValueType.Length), newMeasureValue);
                            }
                        }
                        else if (TakeoffType.AreaType == data.Type)
                        {
                            IOverridableValue oldAreaValue = object2Modify.GetValue(TakeoffValueType.Area);

                            if (oldAreaValue != null)
                            {
                                IOverridableValue newAreaValue = (oldAreaValue.Clone() as IOverridableValue);
                                double measurement = data.Measurement;
                                double convertRate = UOMTranslator.ConversionRate(data.Unit, oldAreaValue.UOM, oldAreaValue.UnitType);
                                measurement *= convertRate;
                                newAreaValue.OriginalValue = measurement;

                                if (QuantityModifyHelper.IsDimensionValueChanged(oldAreaValue, newAreaValue))
                                    value2Modify.Add(new KeyValuePair<ITakeoffEntity, TakeoffValueType>(object2Modify, TakeoffValueType.Area), newAreaValue);
                            }

                            // Perimeter is checked independently of area. If only the perimeter
                            // changed, the dictionary holds just that one entry.
                            IOverridableValue oldPerimeterValue = object2Modify.GetValue(TakeoffValueType.Perimeter);
                            if (oldPerimeterValue != null)
                            {
                                IOverridableValue newPerimeterValue = (oldPerimeterValue.Clone() as IOverridableValue);
                                double perimeterMeasurement = data.Perimeter;
                                double perimeterConvertRate = UOMTranslator.ConversionRate(data.Unit, oldPerimeterValue.UOM, oldPerimeterValue.UnitType);
                                perimeterMeasurement *= perimeterConvertRate;
                                newPerimeterValue.OriginalValue = perimeterMeasurement;
                                if (QuantityModifyHelper.IsDimensionValueChanged(oldPerimeterValue, newPerimeterValue))
                                    value2Modify.Add(new KeyValuePair<ITakeoffEntity, TakeoffValueType>(object2Modify, TakeoffValueType.Perimeter), newPerimeterValue);
                            }
                        }

                        // With no changed value, no command is queued for this parameter.
                        if (value2Modify.Count > 0)
                        {
                            TakeoffValueModifyCommand modifyCommand = new TakeoffValueModifyCommand(TakeoffInstance, value2Modify);
                            groupCommand.AddCommand(modifyCommand);
                        }
                    }
                }
                else if (data.Type == TakeoffType.ZoneType)
                {
                    ModifyZone(commandParam, groupCommand);
                    
                }
            }
        }

        /// <summary>
        /// Resolves the tool id on the current section to an instance id and queues a delete of
        /// that entity. On success the entity and its parent are written back through the ref
        /// parameters, which the backout and the label lookup in OnCommand rely on. If the
        /// parameters or tool data are null, the instance id is not positive, or no entity is
        /// found, nothing is queued and the refs keep their prior values.
        /// </summary>
        private void HandleDeleteCommand(ACommandParam commandParam, UndoableCommandBlock groupCommand, ref ITakeoffEntity parentEntity, ref ITakeoffEntity deletedEntity)
        {
            if (commandParam != null && groupCommand != null)
            {
                TakeoffToolData data = commandParam.ToolData;
                if (data == null)
                {
                    return;
                }

                string href = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                int id = data.Id;
                UnitOfMeasurement uom = data.Unit;
                double measurement = data.Measurement;

                int instanceId = 0;
                NativeEntityInterface.GetInstanceID(TakeoffInstance.ActiveProject.ActiveDbConnection, id.ToString(), href, out instanceId);
                // A non-positive instance id is treated as no match.
                if (instanceId <= 0)
                {
                    return;
                }

                IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                ITakeoffEntity entity = TakeoffEntityProcessor.GetTakeoffEntity(instanceId);
                if (entity != null)
                {
                    parentEntity = entity.Parent;
                    deletedEntity = entity;
                    entities.Add(entity);
                    DeleteTakeoffEntityCmd deteteEntityCommand = new DeleteTakeoffEntityCmd(TakeoffInstance, entities);
                    groupCommand.AddCommand(deteteEntityCommand);
                }
            }
        }

        /// <summary>
        /// Asks the entity processor for a parent first. If there is none, it records the alert
        /// condition and uses the uncategorized item for the object's type. If that item does not
        /// exist, it is built under the root and its creation is queued in the same block, so undo
        /// removes it too. Example: nothing focused and an uncategorized item exists gives
        /// mAllowAllert true and returns that item.
        /// </summary>
        private ITakeoffEntity GetParentEntity(ITakeoffObject newObject, UndoableCommandBlock groupCommand)
        {
            ITakeoffEntity parentEntity = TakeoffEntityProcessor.GetParentFoNewEntity(newObject);

            if (parentEntity == null)
            {
                // Get focused Entity.
                ITakeoffEntity focusedEntity = TakeoffInstance.TakeoffCore.SelectionSet.Focused as ITakeoffEntity;

                if (focusedEntity != null)
                {

                    // A focused entity of the same type does not set the alert here, although a
                    // missing uncategorized item below still does.
                    if (newObject.Type != focusedEntity.Type)
                    {
                        mAllowAllert = true;
                    }
                }
                else
                {
                    mAllowAllert = true;
                }

                // Get or Create uncategorized item as parent.
                parentEntity = TakeoffEntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(newObject.Type);
                if (parentEntity == null)
                {
                    mAllowAllert = true;

                    parentEntity = TakeoffEntityBuilder.CreateUncategorizedTakeoffItem(TakeoffInstance, newObject.Type);
                    // Queued before the caller's create command, so in block order the parent is
                    // created before its child.
                    CreateTakeoffEntityCmd createEntityCommand = new CreateTakeoffEntityCmd(TakeoffInstance, parentEntity, TakeoffEntityProcessor.RootEntity, true);
                    groupCommand.AddCommand(createEntityCommand);
                }
            }

            return parentEntity;
        }

        /// <summary>
        /// Returns the label data of the first markup of the object whose URI equals the given
        /// href, using an ordinal comparison. It returns null for a null entity, a non-object
        /// entity, a missing markup list, or no match.
        /// </summary>
        private LabelData GetLabelData(ITakeoffEntity entity, string href)
        {
            if (entity == null)
            {
                return null;
            }

            ITakeoffObject originEntity = entity as ITakeoffObject;

            if (originEntity == null || originEntity.MarkupInstanceBrokerList == null)
            {
                return null;
            }

            foreach (Markup markup in originEntity.MarkupInstanceBrokerList)
            {
                if (String.Equals(markup.URI, href))
                {
                    return markup.LabelData;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Shows the conflict alert unless the user has suppressed it. The setting is then stored
        /// as the inverse of ShowAgain, so turning off "show again" hides later alerts.
        /// </summary>
        private void PopAllert()
        {
            if (!TakeoffInstance.TakeoffSettings.TLPAlertTakeoffObjectConflictDlgInvisible)
            {
                AlertDlgWithShowAgainOptionJustNotify alertDlg = new AlertDlgWithShowAgainOptionJustNotify();
                alertDlg.TitleMessage = Resources.STR_ALERT_TAKEOFFIITEMCONFLICTTITle;
                alertDlg.AlertMessage = Resources.STR_ALERT_TAKEOFFIITEMCONFLICT;
                alertDlg.ShowDialog();
                TakeoffInstance.TakeoffSettings.TLPAlertTakeoffObjectConflictDlgInvisible = !alertDlg.ShowAgain;
            }
        }

        /// <summary>
        /// Asks the user to name a new zone, starting from the default name for the section.
        /// Cancelling returns before anything is queued or registered, so the geometry step for
        /// this id then finds no markup. Otherwise it collects the instance ids of listed markups
        /// that resolve to takeoff objects. It registers a new ZoneMarkup and queues a
        /// CreateZoneCommand for a zone holding those ids.
        /// </summary>
        private void CreateZone(ACommandParam commandParam, UndoableCommandBlock groupCommand, Dictionary<int, Markup> Id2Markup)
        {
            TakeoffToolData data = commandParam.ToolData;
            string href = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;

            string defaultZoneName = TakeoffInstance.TakeoffCore.ZoneProcessor.GetDefaultZoneName(href);

            using (NameZoneDlg dlg = new NameZoneDlg(TakeoffInstance))
            {
                dlg.ZoneName = defaultZoneName;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    defaultZoneName = dlg.ZoneName;
                }
                else
                {
                    return;
                }
            }


            ICollection<long> markupIds = data.MarkupIds;

            IList<int> instanceIds = new List<int>();
            // Markup ids that do not resolve to a takeoff object are left out of the zone without
            // notice.
            foreach (long markupId in markupIds)
            {
                int instanceId = 0;
                NativeEntityInterface.GetInstanceID(TakeoffInstance.ActiveProject.ActiveDbConnection, markupId.ToString(), href, out instanceId);
                ITakeoffEntity entity = TakeoffEntityProcessor.GetTakeoffEntity(instanceId);
                ITakeoffObject object4AddToZone = entity as ITakeoffObject;
                if (object4AddToZone != null)
                {
                    instanceIds.Add(instanceId);
                }
            }

            Markup markup = new ZoneMarkup(href, data.Id);

            // Registered before the zone command is queued, so the geometry step for this
            // parameter attaches its create command to this markup.
            Id2Markup.Add(markup.NodeID, markup);

            IZone zone = new Zone(data.Id, href, defaultZoneName, instanceIds);
            zone.Markup = markup;

            CreateZoneCommand createZoneCommand = new CreateZoneCommand(this.TakeoffInstance, zone);
            groupCommand.AddCommand(createZoneCommand);
        }

        /// <summary>
        /// Looks up the existing zone by current section href and tool id and returns if none
        /// exists. It rebuilds the member list from the markup ids that resolve to takeoff objects
        /// and queues a ModifyZoneCommand with that full list.
        /// </summary>
        private void ModifyZone(ACommandParam commandParam, UndoableCommandBlock groupCommand)
        {
            TakeoffToolData data = commandParam.ToolData;

            string href = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;

            IZone zone = TakeoffInstance.TakeoffCore.ZoneProcessor.GetZone(href, data.Id);
            if (zone == null)
            {
                return;
            }

            ICollection<long> markupIds = data.MarkupIds;

            IList<int> instanceIds = new List<int>();
            foreach (long markupId in markupIds)
            {
                int instanceId = 0;
                NativeEntityInterface.GetInstanceID(TakeoffInstance.ActiveProject.ActiveDbConnection, markupId.ToString(), href, out instanceId);
                ITakeoffEntity entity = TakeoffEntityProcessor.GetTakeoffEntity(instanceId);
                ITakeoffObject object4AddToZone = entity as ITakeoffObject;
                if (object4AddToZone != null)
                {
                    instanceIds.Add(instanceId);
                }
            }

            ModifyZoneCommand modifyZoneCommond = new ModifyZoneCommand(this.TakeoffInstance, zone, instanceIds);
            groupCommand.AddCommand(modifyZoneCommond);
        }
        #endregion
    }
}
