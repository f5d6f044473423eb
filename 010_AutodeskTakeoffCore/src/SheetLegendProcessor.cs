/*
 * Keeps the legend on sheet views in step with takeoff items. Changes are queued per sheet and
 * sent to the composite viewer only when the current sheet's legend is visible. Handlers wired in
 * InitEvent turn entity, section and project events into create, modify or delete actions. The
 * UpdateSheetLegendLazyMap overloads resolve entities to the sheets their markups sit on and store
 * one merged action per sheet and item. UpdateSheetLegend then builds LegendItemData rows for the
 * current sheet, sends them to the viewer and empties that sheet's queue. Visibility flags and the
 * queue are read from the project database on load and written back on save.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// mNeedUpdatedLegendItems maps a sheet href to (item database id, action) pairs, for example
    /// "S1" -&gt; (42, "MODIFYLEGENDITEM"). The three-argument UpdateSheetLegendLazyMap keeps at
    /// most one pair per id and sheet, while ProjectEventManager_Loaded adds stored rows directly.
    /// mLegendVisibilities holds one flag per known sheet, and a missing key is treated as hidden.
    /// mNeedDeleteLegendSections lists imported sheets whose viewer legend is cleared once, on
    /// their next activation.
    /// </summary>
    public class SheetLegendProcessor : Autodesk.Takeoff.Common.Interfaces.ISheetLegendProcessor
    {
        //used to update legend.
        private Autodesk.Takeoff.Interop.CompositeViewer mCompositeViewer;
        private ITakeoffInstance mTakeoffInstance;

        //these 2 data for mapping  section and its entity and update-info ("CreateLegendItem","ModifyLegendItem","DeleteLegendItem" and so on ) 
        private MultiMap<string, KeyValuePair<int, string>> mNeedUpdatedLegendItems = new MultiMap<string, KeyValuePair<int, string>>();

        // this for check whether section the legend is visibility===true.
        private Dictionary<string, bool> mLegendVisibilities = new Dictionary<string, bool>();

        //because the data model come from the "import" file,so when this file closed between the section and legend item ,
        //it can't get the connection between the section and legendItem object,so we need this data to delete legendItems from import docement

        private FastList<string> mNeedDeleteLegendSections = new FastList<string>();


        /// <summary>
        /// When either argument is null the constructor stops early: the remaining fields stay null
        /// and no event handler is subscribed.
        /// </summary>
        public SheetLegendProcessor(Autodesk.Takeoff.Interop.CompositeViewer compositeViewer, ITakeoffInstance takeoffInstance)
        {
            if (compositeViewer == null) return;
            mCompositeViewer = compositeViewer;
            if (takeoffInstance == null) return;
            mTakeoffInstance = takeoffInstance;
            // Subscribing last means every handler runs with both fields already set.
            InitEvent();
        }

        /// <summary>
        /// legend are visible only under SheetView
        /// the interface UpdateSheetLegend Method
        /// handles LazyMap and Update Json result to control
        /// </summary>
        /// <param name="entities">entities whose legend items are changed</param>
        /// <param name="curAction">
        /// include "CREATELEGENDITEM" "DELETELEGENDITEM" "MODIFYLEGENDITEM"
        /// </param>
        public void UpdateSheetLegend(IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> entities, string curAction)
        {
            // Queues first, then flushes. The flush only reaches the current sheet, so changes on
            // other sheets wait in the queue until those sheets are shown with their legend
            // visible.
            UpdateSheetLegendLazyMap(entities, curAction);
            UpdateSheetLegend();
        }

        /// <summary>
        /// this methhod handles "deferred legend update"
        /// after visibility of these legend are true.
        /// </summary>
        public void UpdateSheetLegend()
        {
            // "if" 1 for avoid unessary update for Some section whick is not currentsection.
            if (!CurrentLegendVisibility())
            {
                // Returning here leaves the queue untouched, so the pending rows are sent by a
                // later flush, such as the one in SectionActivated, once this sheet's legend is
                // visible.
                return;
            }

            // Becomes true only when at least one row was built. Entries for hidden items, or for
            // ids that no longer resolve to an item, produce no row.
            bool bNeedUpdateControl = false;
            //2. "if" 2 AVOID UNESSARY UPDATE
            //which means that on current section exist legend item need to update
            string currentSectionId = mCompositeViewer.CurrentSectionHref;
            if (mNeedUpdatedLegendItems.ContainsKey(currentSectionId))
            {
                // for specify section ,map to all legend items which will be updated.
                ICollection<KeyValuePair<int, string>> sectionIdAndLegendItemIdLazyMap = mNeedUpdatedLegendItems.ValueCollection(currentSectionId);



                IList<LegendItemData> deleteItemsList = new List<LegendItemData>();
                IList<LegendItemData> modifyItemsList = new List<LegendItemData>();
                IList<LegendItemData> createItemsList = new List<LegendItemData>();

                // Each queued pair is (database id, action). For example, the pairs (5, DELETE),
                // (8, CREATE) and (9, MODIFY) put one row in each of the three lists.
                foreach (KeyValuePair<int, string> kvp in sectionIdAndLegendItemIdLazyMap)
                {
                    if (kvp.Value == "DELETELEGENDITEM")
                    {
                        // Delete rows carry only the id, and the entity is not looked up. The
                        // other values match the defaults CreateLegendDataByItem uses for an item
                        // with no hatch or symbol.
                        deleteItemsList.Add(new LegendItemData(kvp.Key, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 1, -1));
                        bNeedUpdateControl = true;
                    }
                    else
                    {
                        // Create and modify rows are built from the entity's state at flush time,
                        // so an entry queued long ago still shows the latest name, quantities and
                        // color.
                        ITakeoffEntity entity = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(kvp.Key);

                        if (entity is ITakeoffItem)
                        {
                            ITakeoffItem item = entity as ITakeoffItem;

                            // Hidden items and items of Undefined type give no row.
                            if (NeedUpdated(item))
                            {
                                LegendItemData legendData = CreateLegendDataByItem(item);

                                if (kvp.Value == "CREATELEGENDITEM")
                                {
                                    createItemsList.Add(legendData);
                                    bNeedUpdateControl = true;
                                }
                                else if (kvp.Value == "MODIFYLEGENDITEM")
                                {

                                    modifyItemsList.Add(legendData);
                                    bNeedUpdateControl = true;
                                }
                            }
                        }
                    }
                }

                // With no rows to send, the section's queue is not removed, so the skipped entries
                // are looked at again on the next flush.
                if (!bNeedUpdateControl)
                {
                    return;
                }

                // Deletes go first, then modifies, then creates, each as one batch call on the
                // viewer.
                if (deleteItemsList.Count > 0)
                {
                    mCompositeViewer.UpdateLegend("DELETELEGENDITEM", deleteItemsList);
                }

                if (modifyItemsList.Count > 0)
                {
                    mCompositeViewer.UpdateLegend("MODIFYLEGENDITEM", modifyItemsList);
                }

                if (createItemsList.Count > 0)
                {
                    mCompositeViewer.UpdateLegend("CREATELEGENDITEM", createItemsList);
                }

                // Once any row was sent, the whole queue for this sheet is dropped, including
                // entries that produced no row. The dirty flag raised in UpdateSheetLegendLazyMap
                // is cleared to match.
                mNeedUpdatedLegendItems.Remove(currentSectionId);
                mTakeoffInstance.TakeoffCore.SetSheetVisitingDirty(currentSectionId, false);
            }
        }

        /// <summary>
        /// used in following situation:
        /// you select multi "LegendDock" ,which means "LegendDock" rows
        /// you select some of these rows , which means to set these sections
        /// <param name="strHrefs">these sections</param>
        /// <param name="visible">check box is selected=visible,true or false </param>
        /// </summary>
        public void SetLegendVisibility(IList<string> strHrefs, bool visible)
        {
            // All-or-nothing: if any href has no visibility entry, the method returns without
            // changing any sheet.
            foreach (string strHref in strHrefs)
            {
                if (!mLegendVisibilities.ContainsKey(strHref))
                {
                    return;
                }
            }
            // The command context receives the same dictionary object this class reads its flags
            // from, together with the requested hrefs and flag.
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("LEGENDVISIBLE", new LegendVisibleContext(mLegendVisibilities, strHrefs, visible));
        }

        /// <summary>
        /// used for get current sections' legendVisibility,parameter is  current section
        /// </summary>
        /// <param name="strHref"></param>
        /// <returns></returns>
        public bool GetLegendVisibility(string strHref)
        {
            // Unknown hrefs read as hidden, so callers need not check membership first.
            return mLegendVisibilities.ContainsKey(strHref) && mLegendVisibilities[strHref];
        }

        /// <summary>
        /// consider an example as follwoing:
        /// user open file which generate sections,and the weight is not specify.
        /// 
        ///   if you do following steps:
        ///      set the sections legendvisibility
        ///     ctrl+shift+A Show Source DataScale and set Pixel.
        ///     and so on.
        ///   
        ///   then the legends visibility layout will not be refreshed
        ///   so this methods is used to update the legend-visibility
        /// </summary>
        /// <param name="secHref"></param>
        public void ReUpdateSheetLegend(string secHref)
        {
            // Collects every entity on this one sheet through the entity processor, which fills
            // the list passed by ref.
            IList<ITakeoffEntity> allEntitiesForSec = new List<ITakeoffEntity>();
            IList<string> strHrefs = new List<string>();
            strHrefs.Add(secHref);
            mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(strHrefs, ref allEntitiesForSec);

            if (allEntitiesForSec.Count == 0)
            {
                return;
            }

            FastList<ITakeoffEntity> parentEntities = new FastList<ITakeoffEntity>();
            ITakeoffItem parentItem;
            foreach (ITakeoffEntity entity in allEntitiesForSec)
            {
                parentItem = entity.Parent as ITakeoffItem;

                // Each parent item is queued only once. Items that are hidden or of Undefined type
                // are skipped by NeedUpdated.
                if (NeedUpdated(parentItem) && !parentEntities.Contains(parentItem as ITakeoffEntity))
                {
                    parentEntities.Add(parentItem as ITakeoffEntity);
                    UpdateSheetLegendLazyMap(secHref, ((ITakeoffEntity)parentItem).DatabaseID, "MODIFYLEGENDITEM");
                }
            }

            // Flushes at once, but rows only reach the viewer if secHref is the current sheet and
            // its legend is visible.
            UpdateSheetLegend();
        }

        #region private method used above
        /// <summary>
        /// Fills three display forms of the item's name. CreateLegendDataByItem puts only the plain
        /// entity name into the row.
        /// </summary>
        private void GetItemPath(ITakeoffItem item, ref string entityName, ref string entityAndPrName, ref string entityAndRtName)
        {
            entityName = item.ToString(EntityNameStyle.EntityName);
            entityAndPrName = item.ToString(EntityNameStyle.EntityNameWithParentName);
            entityAndRtName = item.ToString(EntityNameStyle.EntityNameWithRootEntityName);
        }

        private string FormatQuantity(double qty, string uom)
        {
            // The format drops trailing zeros and keeps at most three decimals and at least one
            // integer digit, with the current culture's separator. For example, 1234.5678 gives
            // "1234.568", 0.5 gives "0.5" and 0 gives "0". With an empty uom the result ends in a
            // single space, as in "12.5 ".
            string itemQty = qty.ToString("##0.###", System.Globalization.CultureInfo.CurrentCulture) + " " + uom;

            return itemQty;
        }

        private void GetItemQuantity(ITakeoffItem item, ref string quantity1, ref string quantity2, ref string quantity1UOM, ref string quantity2UOM)
        {
            // Undefined items get a single space for both quantity strings and leave both UOM
            // strings as the caller passed them.
            if (item is IUndefinedTakeoffItem)
            {
                quantity1 = quantity2 = " ";
                return;
            }
            // The engine is built for the viewer's current section href, so the quantities are
            // calculated for the sheet being shown.
            Autodesk.Takeoff.Calculate.Engine.LegendEngine engine = new Autodesk.Takeoff.Calculate.Engine.LegendEngine(mCompositeViewer.CurrentSectionHref);
            Autodesk.Takeoff.Calculate.Calculator.TakeoffEntityCalculator calculator = Autodesk.Takeoff.Calculate.TakeoffCalculatorManager.GetTakeoffCalculator(item, engine);
            // Without a calculator, all four outputs keep the caller's values, which
            // CreateLegendDataByItem sets to empty strings.
            if (calculator == null)
            {
                return;
            }
            double qty = 0.0;
            double qty2 = 0.0;
            calculator.CalculateSectionQuantity(item, ref qty, ref qty2);

            // A quantity is filled only when the item defines it, so an item with only Quantity1
            // leaves quantity2 and its UOM empty. The number is formatted with no unit, and the
            // unit is returned separately.
            if (item.Quantity1 != null)
            {
                quantity1 = FormatQuantity(qty, string.Empty);
                quantity1UOM = item.Quantity1.UomAbbreviation;
            }
            if (item.Quantity2 != null)
            {
                quantity2 = FormatQuantity(qty2, string.Empty);
                quantity2UOM = item.Quantity2.UomAbbreviation;
            }
        }

        /// <summary>
        /// Builds one legend row from the item's current state: id, ARGB color, plain name,
        /// concatenated WBS, the two formatted quantities with their UOMs, and any hatch or symbol
        /// data.
        /// </summary>
        private LegendItemData CreateLegendDataByItem(ITakeoffItem item)
        {
            int id = item.DatabaseID;
            int color = item.Color.ToArgb();
            string entityName = string.Empty;
            string entityAndParentName = string.Empty;
            string entityAndRootName = string.Empty;
            string concatenatedWBS = ConcatenatedWBS.getConcatenatedWBS(item);

            GetItemPath(item, ref entityName, ref entityAndParentName, ref entityAndRootName);

            string quantity = string.Empty;
            string quantity2 = string.Empty;
            string quantity1UOM = string.Empty;
            string quantity2UOM = string.Empty;
            GetItemQuantity(item, ref quantity, ref quantity2, ref quantity1UOM, ref quantity2UOM);
            string pattern = string.Empty; ;
            float rotation = 0;
            float scale = 1;
            // Only area items with hatch data set a pattern and a rotation, and the hatch angle is
            // narrowed to float. Scale stays 1 for every item.
            IAreaTakeoffItem ai = item as IAreaTakeoffItem;
            if (ai != null)
            {
                if (ai.Hatch != null && ai.Hatch.Data != null)
                {
                    pattern = ai.Hatch.Data.ToADRString();
                    rotation = (float)ai.Hatch.Angle;
                }
            }
            // Items that are not count items keep -1. Count items pass their Symbol.
            int symbol = -1;
            ICountTakeoffItem c = item as ICountTakeoffItem;
            if (c != null)
            {
                symbol = item.Symbol;
            }

            LegendItemData legendData = new LegendItemData(id, color, entityName, concatenatedWBS,
                                                    quantity, quantity2, quantity1UOM, quantity2UOM, pattern,
                                                    rotation, scale, symbol);
            return legendData;
        }

        private bool CurrentLegendVisibility()
        {
            string strHref = mCompositeViewer.CurrentSectionHref;
            // this "if" statement for checking whether legend is visible or not.
            return mLegendVisibilities.ContainsKey(strHref) && mLegendVisibilities[strHref];
        }

        /// <summary>
        /// Wraps a single entity in a list so it follows the same queue-then-flush path as the list
        /// overload.
        /// </summary>
        public void UpdateSheetLegend(ITakeoffEntity entity, string curAction)
        {
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            list.Add(entity);
            UpdateSheetLegend(list, curAction);
        }

        /// <summary>
        /// Resolves entities to their takeoff objects, then each object's markups to sheet hrefs,
        /// and queues one action per item and sheet. Objects whose parent is not an item, or is of
        /// Undefined type, are ignored, as are objects with no markup list.
        /// </summary>
        private void UpdateSheetLegendLazyMap(IList<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> entities, string curAction)
        {
            IList<ITakeoffObject> takeoffObjs = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(entities);

            if (takeoffObjs == null || takeoffObjs.Count == 0)
            {
                return;
            }
            // Removes repeats within this call. If item 12 has two objects both marked on sheet
            // "S1", the first queues ("S1", 12) and the second is skipped.
            MultiMap<int, string> dict = new MultiMap<int, string>();

            foreach (ITakeoffObject obj in takeoffObjs)
            {
                ITakeoffItem item = obj.Parent as ITakeoffItem;

                if (item != null && item.Type != TakeoffEntityType.Undefined)
                {
                    IEnumerable<Markup> markups = obj.MarkupInstanceBrokerList;

                    if (markups == null)
                    {
                        continue;
                    }
                    foreach (Markup markup in markups)
                    {
                        // The markup's URI serves as the sheet href key throughout the queue and
                        // the visibility map.
                        string strHref = markup.URI;

                        int itemId = item.DatabaseID;
                        if (!dict.ContainsValue(itemId, strHref))
                        {
                            dict.Add(itemId, strHref);
                            UpdateSheetLegendLazyMap(strHref, item.DatabaseID, curAction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues an action on a sheet the caller already knows, without reading markups or
        /// filtering out Undefined parents. Repeats for the same item are collapsed by the merge in
        /// the three-argument overload.
        /// </summary>
        private void UpdateSheetLegendLazyMap(IList<ITakeoffEntity> entities, string secHref, string curAction)
        {
            IList<ITakeoffObject> takeoffObjs = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(entities);

            if (takeoffObjs == null || takeoffObjs.Count == 0)
            {
                return;
            }

            foreach (ITakeoffObject obj in takeoffObjs)
            {
                ITakeoffItem item = obj.Parent as ITakeoffItem;

                if (item != null)
                {
                    UpdateSheetLegendLazyMap(secHref, item.DatabaseID, curAction);
                }
            }
        }

        /// <summary>
        /// Merges into an existing entry for this id on this sheet, or adds a new one. This keeps
        /// at most one action per item per sheet from this path.
        /// </summary>
        private void UpdateSheetLegendLazyMap(string secHref, int databaseId, string curAction)
        {
            bool hasModified = false;

            if (mNeedUpdatedLegendItems.ContainsKey(secHref))
            {
                ICollection<KeyValuePair<int, string>> kvpCol = mNeedUpdatedLegendItems.ValueCollection(secHref);
                foreach (KeyValuePair<int, string> kvp in kvpCol)
                {
                    if (kvp.Key == databaseId)
                    {
                        MergeCommandActionType(secHref, kvp, curAction);
                        hasModified = true;
                        // MergeCommandActionType may remove and add entries in this sheet's
                        // collection, so the loop stops before reading it again.
                        break;
                    }
                }
            }
            if (!hasModified)
            {
                mNeedUpdatedLegendItems.Add(secHref, new KeyValuePair<int, string>(databaseId, curAction));
            }

            //set the dirty flag
            //which means that there are some legend item that are need to update when the visibility of the current section is true.

            if (mLegendVisibilities.ContainsKey(secHref) && mLegendVisibilities[secHref])
            {
                // The dirty flag is raised only for sheets whose legend is visible. Hidden sheets
                // just accumulate entries until they are shown.
                mTakeoffInstance.TakeoffCore.SetSheetVisitingDirty(secHref, true);
            }
        }

        /// <summary>
        /// Collapses a new action into the one already queued for the same item on the same sheet.
        /// CREATE over a queued DELETE becomes a single MODIFY, so the existing row is refreshed.
        /// DELETE over CREATE leaves nothing
        /// queued. DELETE over MODIFY becomes a single DELETE. In every other pair the queued entry
        /// stays as it is.
        /// </summary>
        private void MergeCommandActionType(string secHref, KeyValuePair<int, string> kvp, string curAction)
        {
            if (curAction == "CREATELEGENDITEM")
            {
                if (kvp.Value == "DELETELEGENDITEM")
                {
                    // Remove then Add replaces the pair, because a KeyValuePair cannot be changed
                    // in place.
                    mNeedUpdatedLegendItems.Remove(secHref, kvp);
                    mNeedUpdatedLegendItems.Add(secHref, new KeyValuePair<int, string>(kvp.Key, "MODIFYLEGENDITEM"));
                }
            }
            else if (curAction == "MODIFYLEGENDITEM")
            {
                // Leaving a queued CREATE or MODIFY unchanged loses nothing, since
                // UpdateSheetLegend builds the row from the item's state at flush time.
                if (kvp.Value == "MODIFYLEGENDITEM")
                {
                }
                else if (kvp.Value == "CREATELEGENDITEM")
                {
                }
            }
            else if (curAction == "DELETELEGENDITEM")
            {
                if (kvp.Value == "CREATELEGENDITEM")
                {
                    // Dropping the queued CREATE means neither the create nor the delete is sent
                    // to the viewer.
                    mNeedUpdatedLegendItems.Remove(secHref, kvp);
                }
                else if (kvp.Value == "MODIFYLEGENDITEM")
                {
                    mNeedUpdatedLegendItems.Remove(secHref, kvp);
                    mNeedUpdatedLegendItems.Add(secHref, new KeyValuePair<int, string>(kvp.Key, "DELETELEGENDITEM"));
                }
            }
        }

        /// <summary>
        /// Entity events queue item actions, and document events track sheet visibility and
        /// imported sheets. Project events load, save and clear the stored state. The
        /// UpdateSheetLegend event applies visibility changes sent from elsewhere.
        /// </summary>
        private void InitEvent()
        {
            var takeoffEventManager = mTakeoffInstance.TakeoffCore.TakeoffEventManager;
            //takeoff entity
            takeoffEventManager.OnEntityCreated += takeoffEventManager_OnEntityCreated;
            takeoffEventManager.OnEntityDeleted += takeoffEventManager_OnEntityDeleted;
            takeoffEventManager.OnNameModify += takeoffEventManager_OnNameModify;
            takeoffEventManager.OnWBSModify += takeoffEventManager_OnWBSModify;
            takeoffEventManager.ColorChanged += takeoffEventManager_ColorChanged;
            takeoffEventManager.OnEntitiesVisibleChanged += takeoffEventManager_OnEntitiesVisibleChanged;
            takeoffEventManager.OnCostModify += takeoffEventManager_OnCostModify;
            takeoffEventManager.OnAddComponent += takeoffEventManager_OnAddComponent;
            takeoffEventManager.OnDeleteComponent += takeoffEventManager_OnDeleteComponent;
            takeoffEventManager.OnModifyComponent += takeoffEventManager_OnModifyComponent;
            takeoffEventManager.OnEntityMoved += takeoffEventManager_OnEntityMoved;
            takeoffEventManager.OnQuantityModify += takeoffEventManager_OnQuantityModify;
            takeoffEventManager.MappingChanged += takeoffEventManager_MappingChanged;
            takeoffEventManager.AutoFillFormula += takeoffEventManager_AutoFillFormula;
            takeoffEventManager.ResetValue += takeoffEventManager_ResetValue;
            takeoffEventManager.DataChanged += takeoffEventManager_DataChanged;
            takeoffEventManager.OnObjectPropertyModify += takeoffEventManager_OnObjectPropertyModify;
            takeoffEventManager.EntitiesAssigned += takeoffEventManager_EntitiesAssigned;
            takeoffEventManager.EntitiesUnassigned += takeoffEventManager_EntitiesUnassigned;
            takeoffEventManager.HatchPatternChanged += takeoffEventManager_HatchPatternChanged;
            takeoffEventManager.SymbolChanged += takeoffEventManager_SymbolChanged;

            //section visibility
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionActivated += DocumentEventManager_SectionActivated;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionsAdded += DocumentEventManager_SectionsAdded;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionsDeleted += DocumentEventManager_SectionsDeleted;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.PropertiesChanged += DocumentEventManager_PropertiesChanged;

            //init legend visibility, init need update legend item.
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Loaded += ProjectEventManager_Loaded;
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Saving += ProjectEventManager_Saving;
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Closed += ProjectEventManager_Closed;

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.UpdateSheetLegend += TakeoffEventManager_UpdateSheetLegend;
        }

        /// <summary>
        /// Walks the element tree depth-first, descending into folders and adding sheet elements to
        /// sheetElements in the order met. Other section types, and folders without children, add
        /// nothing.
        /// </summary>
        private void GetSheetSections(IEnumerable<IDocumentElement> elements, IList<IDocumentElement> sheetElements)
        {
            foreach (IDocumentElement ele in elements)
            {
                if (ele.SectionType == SectionType.Folder)
                {
                    IFolder folder = ele as IFolder;
                    if (folder != null)
                    {
                        IEnumerable<IDocumentElement> children = folder.Children;
                        if (children != null)
                        {
                            GetSheetSections(children, sheetElements);
                        }
                    }
                }
                else if (ele.SectionType == SectionType.Sheet)
                {
                    sheetElements.Add(ele);
                }
            }
        }

        /// <summary>
        /// Returns true only when no visible child of the item has a markup on secHref, meaning the
        /// item's row on that sheet would have nothing left to show. A null item gives false.
        /// </summary>
        private bool CanDeleteLegendItem(string secHref, ITakeoffItem item)
        {
            if (item == null)
            {
                return false;
            }
            IEnumerable<ITakeoffEntity> childs = item.Children;
            if (childs != null)
            {
                foreach (ITakeoffEntity entity in childs)
                {
                    // Hidden children do not keep the row alive, so hiding the last visible object
                    // on a sheet allows the delete.
                    if (entity.Visible)
                    {
                        ITakeoffObject obj = entity as ITakeoffObject;
                        IList<Markup> markups = obj.MarkupInstanceBrokerList;
                        if (markups != null)
                        {
                            foreach (Markup markup in markups)
                            {
                                if (markup.URI == secHref)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Decides whether an entity may produce a legend row. Objects under an Undefined item and
        /// items of Undefined type are excluded, and everything else counts only while visible.
        /// </summary>
        private bool NeedUpdated(ITakeoffEntity entity)
        {
            ITakeoffObject item = entity as ITakeoffObject;
            ITakeoffItem parentItem = entity as ITakeoffItem;

            //in favor of assign & unassign
            if (item != null && item.Parent.Type == TakeoffEntityType.Undefined)
            {
                return false;
            }

            if (parentItem != null && parentItem.Type == TakeoffEntityType.Undefined)
            {
                return false;
            }

            return entity.Visible;
        }

        /// <summary>
        /// Each deleted object decides, per sheet, whether its parent's row stays (MODIFY) or goes
        /// (DELETE). Any other entity, such as an item, is queued as DELETE on the sheets its
        /// objects are marked on. Everything is then flushed at once.
        /// </summary>
        private void OnDeleteEntities(IList<ITakeoffEntity> entities)
        {
            // this list for record item which can be updated.
            IList<ITakeoffEntity> needUpdatedEntities = new List<ITakeoffEntity>();
            // this list for record item which should be remove while deletion.
            IList<ITakeoffEntity> needRemovedEntities = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in entities)
            {
                // if entity is the type which is count,line,area
                if (entity is ITakeoffObject)
                {
                    ITakeoffObject item = entity as ITakeoffObject;
                    IList<Markup> secInfoList = item.MarkupInstanceBrokerList;
                    // MarkupInstanceBrokerList may be null here, as in the other places that read it.
                    if (secInfoList != null && secInfoList.Count > 0)
                    {
                        foreach (Markup markup in secInfoList)
                        {

                            ITakeoffItem parent = entity.Parent as ITakeoffItem;
                            if (parent != null)
                            {
                                // If the parent still has a visible object marked on this sheet,
                                // its row is refreshed; otherwise it is deleted. For example, when
                                // item 3 has two objects on "S1", deleting one queues ("S1", 3,
                                // MODIFY) and deleting the other queues DELETE.
                                if (!CanDeleteLegendItem(markup.URI, parent))
                                {
                                    UpdateSheetLegendLazyMap(markup.URI, parent.DatabaseID, "MODIFYLEGENDITEM");
                                }
                                else
                                {
                                    UpdateSheetLegendLazyMap(markup.URI, parent.DatabaseID, "DELETELEGENDITEM");
                                }
                            }
                        }
                    }
                }
                else
                {
                    needRemovedEntities.Add(entity);
                }
            }

            if (needRemovedEntities.Count > 0)
            {
                // Goes through the entity-based overload, which maps the entities to their
                // objects' sheets via the entity processor.
                UpdateSheetLegendLazyMap(needRemovedEntities, "DELETELEGENDITEM");
            }
            if (needUpdatedEntities.Count > 0)
            {
                UpdateSheetLegendLazyMap(needUpdatedEntities, "MODIFYLEGENDITEM");
            }
            // One flush covers all entries queued above.
            UpdateSheetLegend();
        }
        #endregion

        #region event handle functions
        /// <summary>
        /// Applies the visibility flags sent by the event for known sheets only and ignores unknown
        /// hrefs. The local dictionary is updated first. A LegendVisibleCommand for the same hrefs
        /// is then run directly through DoExecute, not through the command manager used by
        /// SetLegendVisibility.
        /// </summary>
        void TakeoffEventManager_UpdateSheetLegend(object sender, Common.Events.UpdateSheetLegendEventArgs e)
        {
            IDictionary<string, bool> legendShowDic = e.LegendShowDic;
            if (legendShowDic != null)
            {
                //this is to send to command to control the update
                List<string> hrefsList = new List<string>();
                Dictionary<string, bool> hrefShowDic = new Dictionary<string, bool>();
                foreach (KeyValuePair<string, bool> entry in legendShowDic)
                {
                    if (mLegendVisibilities.ContainsKey(entry.Key))
                    {
                        mLegendVisibilities[entry.Key] = entry.Value;
                        hrefsList.Add(entry.Key);
                        hrefShowDic.Add(entry.Key, entry.Value);
                    }
                }

                {
                    // Runs even when no href matched, with empty collections.
                    LegendVisibleCommand ldc = new LegendVisibleCommand(mTakeoffInstance, hrefShowDic, hrefsList);
                    ldc.DoExecute();
                }
            }
        }

        /// <summary>
        /// Reads the href from the viewer, not from the event arguments. Does nothing for an empty
        /// href or for a sheet with no visibility entry.
        /// </summary>
        void DocumentEventManager_SectionActivated(object sender, Common.Events.Documents.SectionEventArgs e)
        {
            string secHref = mCompositeViewer.CurrentSectionHref;
            if (string.IsNullOrEmpty(secHref))
            {
                return;
            }
            // set current section visibility.
            if (!mLegendVisibilities.ContainsKey(secHref))
            {
                return;
            }
            // An imported sheet gets one delete row with id -1 on its first activation. Removing
            // the href afterwards keeps that row from being sent again.
            if (mNeedDeleteLegendSections.Contains(secHref))
            {
                LegendItemData legendItemData = new LegendItemData(-1, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 1, -1);
                List<LegendItemData> deleteItems = new List<LegendItemData>();
                deleteItems.Add(legendItemData);
                mCompositeViewer.UpdateLegend("DELETELEGENDITEM", deleteItems);
                mNeedDeleteLegendSections.Remove(secHref);
            }
            // The viewer's legend visibility is set before the flush. The flush then sends any
            // queued rows if the legend is visible.
            mCompositeViewer.SetLegendVisibility(mLegendVisibilities[secHref]);
            UpdateSheetLegend();
        }

        /// <summary>
        /// 1 when sections added,the visibility of these sections are set as false.
        ///the purpose is improve  performance.
        ///2 when undo or redo
        ///
        /// </summary>
        void DocumentEventManager_SectionsAdded(object sender, Common.Events.Documents.SectionsEventArgs e)
        {
            // Each section returned by SectionsLeveler.LevelSections is cast to ISection and
            // registered by its href.
            foreach (IDocumentElement element in Common.Interfaces.Documents.SectionsLeveler.LevelSections(e.Sections))
            {
                ISection section = element as ISection;

                string strHref = section.Href;
                //section are added ,so need to add visibilities and context.
                if (!mLegendVisibilities.ContainsKey(strHref))
                {
                    // Only unknown hrefs get a hidden flag. An href already present, as after undo
                    // or redo, keeps its earlier setting.
                    mLegendVisibilities.Add(strHref, false);
                }

                // Imported sections are marked so their viewer legend is cleared on first
                // activation.
                if (e.IsImported)
                {
                    mNeedDeleteLegendSections.Add(strHref);
                }
                IList<string> strHrefs = new List<string>();
                strHrefs.Add(strHref);

                IList<ITakeoffEntity> allEntitiesForSec = new List<ITakeoffEntity>();
                mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(strHrefs, ref allEntitiesForSec);
                // Entities already on the new sheet are queued as CREATE, so their rows appear
                // once the sheet's legend is shown.
                if (allEntitiesForSec.Count != 0)
                {
                    UpdateSheetLegendLazyMap(allEntitiesForSec, strHref, "CREATELEGENDITEM");
                }
            }

            // One flush after the loop. It acts only if the current sheet is visible and has
            // queued entries.
            UpdateSheetLegend();
        }

        /// <summary>
        /// Removes only the pending-import mark. The visibility flag and any queued entries for the
        /// href stay in their maps.
        /// </summary>
        void DocumentEventManager_SectionsDeleted(object sender, Common.Events.Documents.SectionsEventArgs e)
        {
            foreach (IDocumentElement element in Common.Interfaces.Documents.SectionsLeveler.LevelSections(e.Sections))
            {
                ISection section = element as ISection;

                string strHref = section.Href;

                if (mNeedDeleteLegendSections.Contains(strHref))
                {
                    mNeedDeleteLegendSections.Remove(strHref);
                }
            }
        }

        /// <summary>
        /// Looks for a scale-related change in each changed property. When one is found, it
        /// refreshes that section's rows as MODIFY through ReUpdateSheetLegend.
        /// </summary>
        void DocumentEventManager_PropertiesChanged(object sender, Common.Events.Documents.SectionPropertyChangedEventArgs e)
        {
            if (e.ChangedData != null)
            {
                bool isScaleValueChanged = false;
                foreach (Common.Events.Documents.PropertyChangedData item in e.ChangedData)
                {
                    // Reset for each property so a match does not carry over to the next entry. A
                    // section with both a units change and a scale change is refreshed twice.
                    isScaleValueChanged = false;
                    // scale state will be changed,so will update layout.
                    if (!isScaleValueChanged && item.Type == TakeoffDocumentProperties.DrawingUnits)
                    {
                        // For DrawingUnits entries, OldValue is cast directly to
                        // UnitOfMeasurement.
                        UnitOfMeasurement unit = (UnitOfMeasurement)item.OldValue;
                        // A change away from a defined scale unit counts. The first assignment
                        // from Undefined does not.
                        if (unit != UnitOfMeasurement.Undefined)
                        {
                            isScaleValueChanged = true;
                        }
                    }
                    //when dynamic scale in Pixel is changed from "has-value" to "nil" ,which means that change from show to dismiss.
                    //and to show the "Weight/Scale" row in LegendPane.
                    if (!isScaleValueChanged && item.Type == TakeoffDocumentProperties.Scale)
                    {
                        // A non-null old scale that is not NaN, such as one scale replaced by
                        // another, does not trigger a refresh here.
                        SectionScaleProperties vScall = item.OldValue as SectionScaleProperties;
                        // The virtual scale counts when it had no previous value or an old
                        // scale of NaN (no scale known yet).
                        if (vScall == null || vScall.Equals(SectionScaleProperties.NaN))
                        {
                            isScaleValueChanged = true;
                        }
                    }

                    if (isScaleValueChanged)
                    {
                        ISection section = item.Element as ISection;
                        if (section != null)
                        {
                            ReUpdateSheetLegend(section.Href);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// when open file from local accourding to legend item from data Base.
        /// </summary>
        void ProjectEventManager_Loaded(object sender, Common.Events.Projects.ProjectEventArgs e)
        {
            // A failed load leaves both maps as they were.
            if (e.Failed)
                return;

            // obtain DB connection
            IDbConnection idbconn = mTakeoffInstance.ActiveProject.ActiveDbConnection;
            // Fills mLegendVisibilities before the queued rows are read, so the flush below can
            // check the current sheet's flag.
            DbService.NativeEntityInterface.GetHrefLegendVisibility(idbconn, mLegendVisibilities);

            // fill the legend item list 
            List<SheetLegendField> resultList = new List<SheetLegendField>();
            DbService.NativeEntityInterface.GetSheetLegendItems(idbconn, resultList);

            foreach (SheetLegendField sheetLegend in resultList)
            {
                // Stored rows go straight into the queue, not through UpdateSheetLegendLazyMap, so
                // no merge runs and no dirty flag is raised.
                mNeedUpdatedLegendItems.Add(sheetLegend.SectionHref, new KeyValuePair<int, string>(sheetLegend.ItemDatabaseId, sheetLegend.CommandType));
            }

            // Sends the stored rows for the current sheet if its legend is visible. The rest wait
            // for their sheet's activation.
            UpdateSheetLegend();
        }

        /// <summary>
        /// Saves only hrefs the database already lists. Visibility flags are copied onto the stored
        /// set, and queued entries are written only for sheets in that set. If reading the stored
        /// visibility fails, nothing is saved.
        /// </summary>
        void ProjectEventManager_Saving(object sender, Common.Events.Projects.ProjectCancelEventArgs e)
        {
            IDbConnection conn = mTakeoffInstance.ActiveProject.ActiveDbConnection;
            bool bResult = false;

            Dictionary<string, bool> temp = new Dictionary<string, bool>();
            bResult = DbService.NativeEntityInterface.GetHrefLegendVisibility(conn, temp);
            if (!bResult)
                return;

            foreach (string href in mLegendVisibilities.Keys)
            {
                // Hrefs known only in memory are not added, so a sheet must already be in the
                // stored visibility list for its flag or its queue to be saved.
                if (temp.ContainsKey(href))
                    temp[href] = mLegendVisibilities[href];
            }
            bResult = DbService.NativeEntityInterface.StoreLegendVisibility(conn, temp);

            //  secHref, itemId,command
            {
                List<SheetLegendField> list = new List<SheetLegendField>();
                {
                    ICollection<string> keyCollection = mNeedUpdatedLegendItems.Keys;
                    foreach (string secKey in keyCollection)
                    {
                        if (temp.ContainsKey(secKey))
                        {
                            foreach (KeyValuePair<int, string> kvp in mNeedUpdatedLegendItems.ValueCollection(secKey))
                            {
                                // Each queued pair becomes one SheetLegendField of sheet href,
                                // item id and action. ProjectEventManager_Loaded reads back the
                                // same shape.
                                SheetLegendField legendField = new SheetLegendField(secKey, kvp.Key, kvp.Value);
                                list.Add(legendField);
                            }
                        }
                    }

                    bResult = DbService.NativeEntityInterface.StoreSheetLegendItems(conn, list);
                }
            }
        }

        /// <summary>
        /// Clears the visibilities and the queue so nothing carries into the next project.
        /// </summary>
        void ProjectEventManager_Closed(object sender, Common.Events.Projects.ProjectEventArgs e)
        {
            mLegendVisibilities.Clear();
            mNeedUpdatedLegendItems.Clear();
        }

        void takeoffEventManager_OnEntityCreated(object sender, Common.Events.CreateEntityEventArgs e)
        {
            if (e.NewTakeoffEntities == null || e.NewTakeoffEntities.Count == 0)
            {
                return;
            }
            // New entities are queued as CREATE on every sheet their objects are marked on.
            UpdateSheetLegend(e.NewTakeoffEntities, "CREATELEGENDITEM");
        }

        void takeoffEventManager_OnEntityDeleted(object sender, Common.Events.DeleteTakeoffEntityEventArgs e)
        {
            ICollection<ITakeoffEntity> deletedEntities = e.DeletedEntities;
            if (deletedEntities == null || deletedEntities.Count == 0)
            {
                return;
            }
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in deletedEntities)
            {
                list.Add(entity);
            }
            if (list.Count > 0)
            {
                // The copied list goes to OnDeleteEntities, which picks MODIFY or DELETE per
                // sheet.
                OnDeleteEntities(list);
            }
        }

        /// <summary>
        /// Name, WBS, color, hatch, symbol, component and property changes all queue MODIFY for the
        /// given entities and flush at once.
        /// </summary>
        void takeoffEventManager_OnNameModify(object sender, Common.Events.NameModifyEventArgs e)
        {
            if (e.TakeoffEntities == null) return;
            UpdateSheetLegend(e.TakeoffEntities, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnWBSModify(object sender, Common.Events.WBSModifyEventArgs e)
        {
            if (e.TakeoffEntities == null) return;
            UpdateSheetLegend(e.TakeoffEntities, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_ColorChanged(object sender, Common.Events.ColorModifiedEventArgs e)
        {
            if (e.TakeoffEntity == null) return;
            UpdateSheetLegend(e.TakeoffEntity, "MODIFYLEGENDITEM");
        }

        //5.0 hacth related events!
        void takeoffEventManager_HatchPatternChanged(object sender, Common.Events.EntityEventArgs e)
        {
            if (e.Entity == null) return;
            UpdateSheetLegend(e.Entity, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_SymbolChanged(object sender, Common.Events.SymbolModifiedEventArgs e)
        {
            if (e.TakeoffEntity == null) return;
            UpdateSheetLegend(e.TakeoffEntity, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnEntitiesVisibleChanged(object sender, Common.Events.StatesChangedEntitiesArgs e)
        {
            if (e.SourceEntities == null || e.SourceEntities.Count == 0)
            {
                return;
            }
            // The whole batch follows the first entity's new state. Visible means CREATE; hidden
            // goes through the delete path, so rows that keep other visible objects become MODIFY.
            bool visibleFirstEntity = e.SourceEntities[0].Visible;
            if (visibleFirstEntity)
            {
                UpdateSheetLegend(e.SourceEntities, "CREATELEGENDITEM");
            }
            else
            {
                OnDeleteEntities(e.SourceEntities);
            }
        }

        void takeoffEventManager_OnCostModify(object sender, Common.Events.CostModifyEventArgs e)
        {
            if (e.TakeoffEntities == null) return;
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            // The keys are (item, cost type) pairs, so an item changed for two cost types is added
            // once.
            foreach (KeyValuePair<ITakeoffItem, CostType> kvp in e.TakeoffEntities.Keys)
            {
                if (!list.Contains(kvp.Key))
                {
                    list.Add(kvp.Key);
                }
            }
            if (list.Count > 0) UpdateSheetLegend(list, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnAddComponent(object sender, Common.Events.AddComponentEventArgs e)
        {
            if (e.Owner == null) return;
            UpdateSheetLegend(e.Owner, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnDeleteComponent(object sender, Common.Events.DeleteComponentEventArgs e)
        {
            if (e.TakeoffEntity == null) return;
            UpdateSheetLegend(e.TakeoffEntity, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnModifyComponent(object sender, Common.Events.ModifyComponentEventArgs e)
        {
            if (e.TakeoffEntity == null) return;
            UpdateSheetLegend(e.TakeoffEntity, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnQuantityModify(object sender, Common.Events.QuantityModifyEventArgs e)
        {
            if (e.TakeoffEntities == null) return;
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            // The entries are (entity, quantity type) pairs. Each entity is listed once, however
            // many of its quantities changed.
            foreach (KeyValuePair<ITakeoffEntity, TakeoffQuantityType> kvp in e.TakeoffEntities)
            {
                if (!list.Contains(kvp.Key))
                {
                    list.Add(kvp.Key);
                }
            }
            UpdateSheetLegend(list, "MODIFYLEGENDITEM");
        }

        /// <summary>
        /// Moved objects update both the old and the new parent's rows on each sheet they are
        /// marked on. Other moved entities are refreshed as MODIFY.
        /// </summary>
        void takeoffEventManager_OnEntityMoved(object sender, Common.Events.MoveEntityEventArgs e)
        {
            Dictionary<ITakeoffEntity, ITakeoffEntity> oldParents = e.OldParent;
            IList<ITakeoffEntity> movedEntities = e.MovedEntities;
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in movedEntities)
            {
                if (entity is ITakeoffObject && oldParents.Count > 0)
                {
                    ITakeoffItem oldParentItem = oldParents[entity] as ITakeoffItem;
                    string entityPath = string.Empty;
                    Dictionary<string, string> hrefs = new Dictionary<string, string>();
                    mTakeoffInstance.ActiveProject.EntityProcessor.GetViews(entity, ref hrefs, ref entityPath);
                    foreach (KeyValuePair<string, string> kvp in hrefs)
                    {
                        // For example, moving item A's last visible object on "S1" to item B
                        // queues ("S1", A, DELETE) and ("S1", B, CREATE). If A keeps another
                        // visible object there, A gets MODIFY instead.
                        if (CanDeleteLegendItem(kvp.Key, oldParentItem))
                        {
                            UpdateSheetLegendLazyMap(kvp.Key, oldParentItem.DatabaseID, "DELETELEGENDITEM");
                        }
                        else
                        {
                            UpdateSheetLegendLazyMap(kvp.Key, oldParentItem.DatabaseID, "MODIFYLEGENDITEM");
                        }
                        ITakeoffItem parentItem = entity.Parent as ITakeoffItem;
                        UpdateSheetLegendLazyMap(kvp.Key, parentItem.DatabaseID, "CREATELEGENDITEM");
                    }
                    continue;
                }
                list.Add(entity);
            }
            // Besides queuing the remaining entities, this call flushes the entries queued above,
            // because the list overload always ends with a flush.
            UpdateSheetLegend(list, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_MappingChanged(object sender, Common.Events.MappingChangedEventArgs e)
        {
            if (e == null) return;
            if (e.TeltaTroDictionary == null)
                return;

            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            // The keys are the takeoff objects whose mapping changed. Null keys are skipped and
            // the rest are queued as MODIFY.
            foreach (KeyValuePair<ITakeoffObject, IList<TeltaTro>> kvp in e.TeltaTroDictionary)
            {
                if (kvp.Key != null)
                    list.Add(kvp.Key);
            }
            if (list.Count > 0)
            {
                UpdateSheetLegend(list, "MODIFYLEGENDITEM");
            }
        }

        /// <summary>
        /// Formula auto-fill and value reset both copy their entities into a list and queue MODIFY.
        /// </summary>
        void takeoffEventManager_AutoFillFormula(object sender, Common.Events.AutoFillFormulaEventArgs e)
        {
            if (e.Entities == null) return;
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in e.Entities)
            {
                list.Add(entity);
            }
            UpdateSheetLegend(list, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_ResetValue(object sender, Common.Events.ResetValueEventArgs e)
        {
            if (e.AllChangedEntities == null) return;
            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in e.AllChangedEntities)
            {
                list.Add(entity);
            }
            UpdateSheetLegend(list, "MODIFYLEGENDITEM");
        }

        /// <summary>
        /// DataChanged passes its list straight through to the queue-then-flush path.
        /// </summary>
        void takeoffEventManager_DataChanged(object sender, Common.Events.DataChangeEventArgs e)
        {
            if (e.ChangedEntities == null) return;
            UpdateSheetLegend(e.ChangedEntities, "MODIFYLEGENDITEM");
        }

        void takeoffEventManager_OnObjectPropertyModify(object sender, Common.Events.ObjectPropertyModifyEventArgs e)
        {
            if (e.TakeoffEntities == null) return;
            UpdateSheetLegend(e.TakeoffEntities, "MODIFYLEGENDITEM");
        }

        /// <summary>
        /// Runs two separate queue-and-flush passes: CREATE for the unassigned entities, then
        /// DELETE for the target entities.
        /// </summary>
        void takeoffEventManager_EntitiesUnassigned(object sender, Common.Events.EntityUnassignedEventArgs e)
        {
            if (e.UnassignedEntities == null) return;
            UpdateSheetLegend(e.UnassignedEntities, "CREATELEGENDITEM");
            UpdateSheetLegend(e.UnassignedTargetEntities, "DELETELEGENDITEM");
        }

        /// <summary>
        /// Mirrors the unassign case: DELETE for the assigned entities, then CREATE for the target
        /// entities, each followed by its own flush.
        /// </summary>
        void takeoffEventManager_EntitiesAssigned(object sender, Common.Events.EntityAssignedEventArgs e)
        {
            if (e.AssignedEntities == null) return;
            UpdateSheetLegend(e.AssignedEntities, "DELETELEGENDITEM");
            UpdateSheetLegend(e.AssignedTargetEntities, "CREATELEGENDITEM");
        }
        #endregion
    }
}
