using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.FormulaParser.Exceptions;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Calculate.Calculator;
using Autodesk.Takeoff.Common.UserDefined;
using Autodesk.Takeoff.Utilities;
using System.Text;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Core.ImportExport;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.Core.Utilities;

namespace Autodesk.Takeoff.Core.Export
{
    /// <summary>
    /// Instances live only for one export run: static entry points create one, set its flags and
    /// drop it afterwards, so the per-instance caches at the bottom start empty for each run; the
    /// dictionary overload of ExportGroup reuses one instance across all its groups.
    /// </summary>
    internal class ExportUtilities
    {
        /// <summary>
        /// Fallback schedule values, sent for the root node only when the project's HOURSPERDAY,
        /// DAYSPERWEEK and WEEKSPERMONTH settings all read back as -1.
        /// </summary>
        private const double mDefaultHoursPerDay = 8;
        private const double mDefaultDaysPerWeek = 5;
        private const double mDefaultWeeksPerMonth = 4;

        /// <summary>
        /// Write-only from outside; it must be set before exporting because the root data, the
        /// section filtering and the user-defined property lookups all read it.
        /// </summary>
        public static ITakeoffInstance TakeoffInstance
        {
            private get { return mTakeoffInstance; }
            set { mTakeoffInstance = value; }
        }

        /// <summary>
        /// When true, hidden groups, items and instances are exported too; when false, they are
        /// skipped together with their whole subtrees.
        /// </summary>
        public static bool ShowHide
        {
            get { return mShowHide; }
        }

        /// <summary>
        /// When true, only items and instances that lie on the editor's current section are
        /// exported.
        /// </summary>
        public static bool CurrentOnly
        {
            get { return mCurrentOnly; }
        }

        /// <summary>
        /// Both options are static, so they stay in effect for every later export until this is
        /// called again; ExportTemplate also overwrites them.
        /// </summary>
        public static void SetWorkbookOptions(bool showHide, bool currentOnly)
        {
            mShowHide = showHide;
            mCurrentOnly = currentOnly;
        }

        /// <summary>
        /// Computes the entity's total cost through a calculator chosen for that entity and backed
        /// by a new ExportEngine.
        /// </summary>
        public static void CalculateEntityCost(ITakeoffEntity entity)
        {
            // Calculate take off obejcts
            Engine engine = new ExportEngine();
            TakeoffEntityCalculator taCalculator = TakeoffCalculatorManager.GetTakeoffCalculator(entity, engine);
            taCalculator.CalculateTotalCost(entity);
        }

        /// <summary>
        /// Only Exporter1 plug-ins get DWF properties; for any other plug-in type the static table
        /// keeps whatever it held before.
        /// </summary>
        public static void GetAllObjectsDWFProperties(ITakeoffPluginExporter exporter, ITakeoffEntity rootEnt)
        {
            if (TakeoffPluginComponentType.Exporter1 == exporter.PluginType)
            {
                // Only the direct children of rootEnt are handed to GetTakeoffObjects, and what
                // that call returns for them decides which instances end up in the table.
                IList<ITakeoffEntity> ents = new List<ITakeoffEntity>();
                foreach (ITakeoffEntity ent in rootEnt.Children)
                {
                    ents.Add(ent);
                }

                // The lookup result replaces the static table as a whole; SendExportData for
                // instances later reads it per instance, and CleanUp empties it.
                mDWFProperties
                    = TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetObjectProperties(
                     TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(ents),
                     TakeoffInstanceCommonDwfType.ExportTemplate);
            }
        }

        /// <summary>
        /// Empties the static DWF property table so properties gathered for one export are not
        /// written by the next.
        /// </summary>
        public static void CleanUp()
        {
            mDWFProperties.Clear();
        }
        // Export all objects to designed exporter plug-in. 
        public static void ExportAll(ITakeoffPluginExporter exporter, ITakeoffEntity rootEnt)
        {
            // Check if export all data
            if (!exporter.AcceptDataForScope(TakeoffExporterScope.AllData, rootEnt.Name, true))
            {
                // A refused scope ends the export before any node is written.
                return;
            }

            // Collect IDs from the entity's children. Note that CollectIds already collects the IDs from the children.
            ExportUtilities utilities = new ExportUtilities();

            // Export all objects
            utilities.CollectIds(rootEnt, true);
            // CollectIds climbed to the tree root before collecting, but the export itself starts
            // at rootEnt, so only rootEnt's subtree is written.
            utilities.ExportItem(exporter, rootEnt);
        }

        // Export summary data to designed exporter plug-in. 
        public static void ExportSummary(ITakeoffPluginExporter exporter, ITakeoffEntity baseEnt, bool currentSheet)
        {
            // Check if export summary data
            if (!exporter.AcceptDataForScope(TakeoffExporterScope.Summary, baseEnt.Name, currentSheet))
            {
                return;
            }

            // Collect IDs from the entity's children. Note that CollectIds already collects the IDs from the children.
            ExportUtilities utilities = new ExportUtilities();
            // With instances ignored, ExportItem returns early for every instance node type, so
            // the summary holds groups and items only.
            utilities.mbIgnoreInstances = true;
            utilities.CollectIds(baseEnt, true);
            utilities.ExportItem(exporter, baseEnt);
        }
        /// <summary>
        /// Exports one selected group; instance nodes are kept because mbIgnoreInstances stays
        /// false, and each instance is filtered by ShouldExportObject.
        /// </summary>
        public static void ExportGroup(ITakeoffPluginExporter exporter, ITakeoffEntity baseGroup, bool currentSheet)
        {
            // Check in case a hidden groupr is selected
            if (!baseGroup.Visible && !ExportUtilities.ShowHide)
            {
                // A hidden selection writes nothing at all, not even an empty group node.
                return;
            }
            // Check if export the selected group data
            if (!exporter.AcceptDataForScope(TakeoffExporterScope.SelectedGroup, baseGroup.Name, currentSheet))
            {
                return;
            }

            // Collect IDs from the entity's children. Note that CollectIds already collects the IDs from the children.
            ExportUtilities utilities = new ExportUtilities();
            utilities.CollectIds(baseGroup, true);
            utilities.ExportItem(exporter, baseGroup);
        }

        // Export Selected groups in Express Export.
        public static void ExportGroup(ITakeoffPluginExporter exporter, Dictionary<ITakeoffEntity, bool> exportEntities)
        {
            // A null dictionary writes nothing and starts no timer.
            if (exportEntities == null)
                return;

            // The timer pushed here must be popped on each return path, which is why the scope
            // refusal below pops before returning.
            MetricMonitor monitor = MetricMonitor.Instance;
            monitor.Push(new MonitorItemTimer("ExportWorkbook: "));

            // One instance serves every group in the dictionary, so the export-decision and
            // description caches built for one group are reused for the next.
            ExportUtilities utilities = new ExportUtilities();

            foreach (KeyValuePair<ITakeoffEntity, bool> entity in exportEntities)
            {
                // A hidden group (when hidden items are excluded) is skipped; a refused scope
                // stops the whole loop, not just that group, so later entries are never exported.
                if (!entity.Key.Visible && !ExportUtilities.ShowHide)
                {
                    continue;
                }
                // The group's WBS, not its name, is offered to the exporter, and the dictionary
                // value is passed as the current-sheet flag.
                if (!exporter.AcceptDataForScope(TakeoffExporterScope.SelectedGroup, entity.Key.WBS, entity.Value))
                {
                    monitor.Pop();
                    return;
                }

                // Set on each pass so every group handled by this overload exports its instances.
                utilities.mbIgnoreInstances = false;
                // CollectIds climbs to the tree root, so after the first group the whole tree is
                // already in mObjectMap; this check skips a second walk, whose Dictionary.Add
                // would throw on the first duplicate key.
                if (!utilities.mObjectMap.ContainsKey(entity.Key))
                {
                    // Collect IDs from the entity's children. Note that CollectIds already collects the IDs from the children.
                    utilities.CollectIds(entity.Key, true);
                }
                // Each group is exported from itself, so only its subtree is written even though
                // IDs were collected for the whole tree.
                utilities.ExportItem(exporter, entity.Key);
            }

            monitor.Pop();
        }

        /// <summary>
        /// Template export writes the group and item structure without instances or calculated
        /// totals, and it bypasses the item and group filters in ExportItem.
        /// </summary>
        public static void ExportTemplate(ITakeoffPluginExporter exporter, ITakeoffEntity root)
        {
            MetricMonitor monitor = MetricMonitor.Instance;
            monitor.Push(new MonitorItemTimer("ExportTemplate: "));

            ExportUtilities utilities = new ExportUtilities();
            utilities.mbIgnoreInstances = true;
            utilities.mbCalculatedValues = false;
            utilities.mbExportTemplate = true;
            // These fields are static, so forcing show-hidden on and current-sheet-only off here
            // also affects every later export until SetWorkbookOptions is called again.
            ExportUtilities.mShowHide = true;
            ExportUtilities.mCurrentOnly = false;

            utilities.CollectIds(root, true);
            utilities.ExportItem(exporter, root);

            monitor.Pop();
        }

        // Build node type mapping from takeoff object to exporter node type.
        public static TakeoffExporterNodeType TakeoffObjectType(ITakeoffEntity to)
        {
            // Checks run in order and the first matching interface wins. An entity implementing
            // both ITakeoffRoot and ITakeoffGroup maps to RootGroup, and item interfaces are
            // tested before instance interfaces.
            if (to is ITakeoffRoot)
            {
                return TakeoffExporterNodeType.RootGroup;
            }
            else if (to is ITakeoffGroup)
            {
                return TakeoffExporterNodeType.Group;
            }
            else if (to is ILinearTakeoffItem)
            {
                return TakeoffExporterNodeType.LinearTakeoffItem;
            }
            else if (to is IAreaTakeoffItem)
            {
                return TakeoffExporterNodeType.AreaTakeoffItem;
            }
            else if (to is ICountTakeoffItem)
            {
                return TakeoffExporterNodeType.CountTakeoffItem;
            }
            else if (to is IVolumeTakeoffItem)
            {
                return TakeoffExporterNodeType.VolumeTakeoffItem;
            }
            else if (to is IUndefinedTakeoffItem)
            {
                return TakeoffExporterNodeType.UndefinedTakeoffItem;
            }
            else if (to is ILinearTakeoffObject)
            {
                return TakeoffExporterNodeType.LinearTakeoffItemInstance;
            }
            else if (to is IAreaTakeoffObject)
            {
                return TakeoffExporterNodeType.AreaTakeoffItemInstance;
            }
            else if (to is ICountTakeoffObject)
            {
                return TakeoffExporterNodeType.CountTakeoffItemInstance;
            }
            else if (to is IVolumeTakeoffObject)
            {
                return TakeoffExporterNodeType.VolumeTakeoffItemInstance;
            }
            else if (to is IUndefinedTakeoffObject)
            {
                return TakeoffExporterNodeType.UndefinedTakeoffItemInstance;
            }
            else
            {
                // Any entity implementing none of these interfaces stops the export with an
                // exception naming the parameter.
                throw new ArgumentOutOfRangeException("to");
            }
        }

        // Update source data from property of ITakeoffEntity object into exporter plug-in
        public void SendExportData(ITakeoffPluginExporter exporter, ITakeoffEntity ent)
        {
            // Set component general properties.
            exporter.SendData(TakeoffExporterNodeDataItem.WBS, ent.WBS);
            // The WBS path is joined with a backslash, the same separator the description paths
            // below use.
            exporter.SendData(TakeoffExporterNodeDataItem.ConcatenatedWBS, Autodesk.Takeoff.Common.Data.ConcatenatedWBS.getConcatenatedWBS(ent, "\\"));
            exporter.SendData(TakeoffExporterNodeDataItem.Description,   ent.Name);
            // A null remark is sent as an empty string, so the exporter does not receive null for
            // this field.
            exporter.SendData(TakeoffExporterNodeDataItem.Remarks,       ent.Remarks == null ? string.Empty : ent.Remarks);
            exporter.SendData(TakeoffExporterNodeDataItem.ID,            ent.ID);
            exporter.SendData(TakeoffExporterNodeDataItem.IsVisible,     ent.Visible);
            exporter.SendData(TakeoffExporterNodeDataItem.IsLocked,      ent.Locked);

            // Set TakeoffEntity data fields
            ITakeoffRoot root = ent as ITakeoffRoot;
            // Every cast is taken up front and the chain below acts on the first non-null one, so
            // the check order decides which overload handles an entity that matches several
            // interfaces.
            ITakeoffGroup grp = ent as ITakeoffGroup;
            ILinearTakeoffItem linearTO = ent as ILinearTakeoffItem;
            IAreaTakeoffItem areaTO = ent as IAreaTakeoffItem;
            ICountTakeoffItem countTO = ent as ICountTakeoffItem;
            IVolumeTakeoffItem volumeTO = ent as IVolumeTakeoffItem;
            IUndefinedTakeoffItem undefTO = ent as IUndefinedTakeoffItem;
            ILinearTakeoffObject linearTOInst = ent as ILinearTakeoffObject;
            IAreaTakeoffObject areaTOInst = ent as IAreaTakeoffObject;
            ICountTakeoffObject countTOInst = ent as ICountTakeoffObject;
            IVolumeTakeoffObject volumeTOInst = ent as IVolumeTakeoffObject;
            IUndefinedTakeoffObject undefTOInst = ent as IUndefinedTakeoffObject;

            // Only the root node carries project-level data: file path, currency, schedule factors
            // and the activated section.
            if (root != null)
            {
                // send project file information
                exporter.SendData(TakeoffExporterNodeDataItem.ProjectPath, TakeoffInstance.ActiveProject.FilePath);
                exporter.SendData(TakeoffExporterNodeDataItem.ExchangeRate, TakeoffInstance.ActiveProject.Currency);

                double hoursPerDay = 0;
                double daysPerWeek = 0;
                double weeksPerMonth = 0;
                // Each setting is read into a variable that starts at 0.
                TakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("HOURSPERDAY", ref hoursPerDay);
                TakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("DAYSPERWEEK", ref daysPerWeek);
                TakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("WEEKSPERMONTH", ref weeksPerMonth);

                // Defaults apply only when all three read back as -1; if just one or two are -1,
                // those -1 values are sent unchanged. For example 7.5, -1, -1 is sent as it is,
                // while -1, -1, -1 becomes 8, 5, 4.
                if (hoursPerDay == -1 && daysPerWeek == -1 && weeksPerMonth == -1)
                {
                    hoursPerDay = mDefaultHoursPerDay;
                    daysPerWeek = mDefaultDaysPerWeek;
                    weeksPerMonth = mDefaultWeeksPerMonth;
                }

                exporter.SendData(TakeoffExporterNodeDataItem.HoursPerDay, hoursPerDay); 
                exporter.SendData(TakeoffExporterNodeDataItem.DaysPerWeek, daysPerWeek); 
                exporter.SendData(TakeoffExporterNodeDataItem.WeeksPerMonth, weeksPerMonth);
                // The activated section is cast to IDocumentElement to reach its title and path,
                // while its Href is read directly.
                exporter.SendData(TakeoffExporterNodeDataItem.CurrentSectionTitle, ((IDocumentElement)TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection).Title);
                exporter.SendData(TakeoffExporterNodeDataItem.CurrentSectionHref, TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
                exporter.SendData(TakeoffExporterNodeDataItem.CurrentSectionPath, ((IDocumentElement)TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection).Path);
    
            }
            else if (grp != null)
            {
                // Each branch hands off to a typed overload below, which adds the type-specific
                // fields after the general ones already sent.
                SendExportData(exporter, grp);
            }
            else if (linearTO != null)
            {
                SendExportData(exporter, linearTO);
            }
            else if (areaTO != null)
            {
                SendExportData(exporter, areaTO);
            }
            else if (countTO != null)
            {
                SendExportData(exporter, countTO);
            }
            else if (volumeTO != null)
            {
                SendExportData(exporter, volumeTO);
            }
            else if (undefTO != null)
            {
                SendExportData(exporter, undefTO);
            }
            else if (linearTOInst != null)
            {
                SendExportData(exporter, linearTOInst);
            }
            else if (areaTOInst != null)
            {
                SendExportData(exporter, areaTOInst);
            }
            else if (countTOInst != null)
            {
                SendExportData(exporter, countTOInst);
            }
            else if (undefTOInst != null)
            {
                SendExportData(exporter, undefTOInst);
            }
            else if (volumeTOInst != null)
            {
                SendExportData(exporter, volumeTOInst);
            }
            else
            {
                // Reached only for entities TakeoffObjectType would also reject, since both test
                // the same interfaces.
                throw new ArgumentOutOfRangeException("exporter");
            }
        }

        // Update source data from property of ITakeoffGroup object into exporter plug-in
        public void SendExportData(ITakeoffPluginExporter exporter, ITakeoffGroup group)
        {
            // The description is the backslash path of group names below the root. ExportItem
            // sends parents before children, so the parent's path is normally cached already, and
            // the group's own path is that path plus its name.
            if (mEntityDescriptionMap.ContainsKey(group.Parent))
            {
                mEntityDescriptionMap[group] = mEntityDescriptionMap[group.Parent] + "\\" + group.Name;
                exporter.SendData(TakeoffExporterNodeDataItem.GroupDescription, mEntityDescriptionMap[group]);
            }
            else if (group.Parent != null)
            {
                // Fallback when the parent path is not cached: start from the group name and
                // prepend each ancestor name, stopping before the root. For root > A > B > G this
                // gives G, then B\G, then A\B\G; the root's name is never included.
                StringBuilder description = new StringBuilder(group.Name);
                for (ITakeoffEntity parent = group.Parent; parent.Parent != null; parent = parent.Parent)
                {
                    try
                    {
                        description.Insert(0, parent.Name + "\\");
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
                // Cached so the group's children can take the quick path above.
                mEntityDescriptionMap[group] = description.ToString();
                exporter.SendData(TakeoffExporterNodeDataItem.GroupDescription, description.ToString());
            }

            // Template exports turn calculated values off, so these four totals are left out
            // there.
            if (mbCalculatedValues)
            {
                // Set all the group level total fields
                exporter.SendData(TakeoffExporterNodeDataItem.TotalCost, group.TotalCost);
                exporter.SendData(TakeoffExporterNodeDataItem.MaterialTotalCost, group.MaterialTotalCost);
                exporter.SendData(TakeoffExporterNodeDataItem.LaborTotalCost, group.LaborTotalCost);
                exporter.SendData(TakeoffExporterNodeDataItem.SubcontractorTotalCost, group.SubcontractorTotalCost);
            }
            exporter.SendData(TakeoffExporterNodeDataItem.EquipmentTotalCost, group.EquipmentTotalCost);
        }

        // Update source data from property of the ITakeoffItem into exporter plug-in
        public void SendExportData(ITakeoffPluginExporter exporter, ITakeoffItem obj)
        {
            // add the group node type for assemblies
            exporter.SendData(TakeoffExporterNodeDataItem.IsAssembly, obj.IsAssembly);
            // When the parent path is cached, the parent's path goes out as the group description,
            // and the item's own path (parent path plus item name) is cached under the item.
            if (mEntityDescriptionMap.ContainsKey(obj.Parent))
            {
                exporter.SendData(TakeoffExporterNodeDataItem.GroupDescription, mEntityDescriptionMap[obj.Parent]);
                mEntityDescriptionMap[obj] = mEntityDescriptionMap[obj.Parent] + "\\" + obj.Name;
            }
            else if (obj.Parent.Parent != null)
            {
                // The fallback builds only the parent's path, without the item's name, and caches
                // that under the item. An item directly under the root has a null grandparent and
                // is never cached, so neither branch runs and no group description is sent.
                StringBuilder description = new StringBuilder(obj.Parent.Name);
                for (ITakeoffEntity parent = obj.Parent.Parent; parent.Parent != null; parent = parent.Parent)
                {
                    try
                    {
                        description.Insert(0, parent.Name + "\\");
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
                mEntityDescriptionMap[obj] = description.ToString();
                exporter.SendData(TakeoffExporterNodeDataItem.GroupDescription, description.ToString());
            }
            // Passing null as parentItem means the assembly-only Remarks line in the next overload
            // is not sent for ordinary items.
            SendExportData(exporter, obj, null);
        }

        /// <summary>
        /// Picks the unit abbreviation form by exporter: the system form for att and atq files, the
        /// export form for every other exporter.
        /// </summary>
        private string GetExporterQuantityString(ITakeoffPluginExporter exporter, IQuantity quantity, ITakeoffInstance takeoffInstance)
        {
            string abbreviation;
            if (IsExporterUseSystemString(exporter))
            {
                // for att/atq exporter, set all to the default storage unit, like in, ft3, etc
                abbreviation = ProjectUOMManager.GetMatchUomAbbreviationForSys(quantity, takeoffInstance);
            }
            else
            {
                // for quantity pro, and excel exporter, they will not use this uom
                abbreviation = ProjectUOMManager.GetMatchUomAbbreviationForExportSys(quantity, takeoffInstance);
            }
            return abbreviation;
        }
        /// <summary>
        /// The comparison is exact and case-sensitive, so only the lowercase extensions att and atq
        /// select the system abbreviations.
        /// </summary>
        private bool IsExporterUseSystemString(ITakeoffPluginExporter exporter)
        {
            bool isUseSystemString = false;
            if (exporter.FileExtension.Equals("att") || exporter.FileExtension.Equals("atq"))
            {
                isUseSystemString = true;
            }
            return isUseSystemString;
        }
        // Update source data from property of the ITakeoffItem into exporter plug-in
        public void SendExportData(ITakeoffPluginExporter exporter, ITakeoffItem item, ITakeoffItem parentItem)
        {
            // The export quantity type index is always 0; see GetBaseQuantityIndex.
            exporter.SendData(TakeoffExporterNodeDataItem.ExportQuantityTypeIndex, GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.ExportQuantityTypeIndex));
            exporter.SendData(TakeoffExporterNodeDataItem.EntityColor, item.Color);

            // ExportItem passes the owning item here for assembly components, while the
            // ITakeoffItem overload above passes null, so ordinary items skip this Remarks line.
            if (parentItem != null && parentItem.Assembly != null)
                exporter.SendData(TakeoffExporterNodeDataItem.Remarks, item.Remarks);

            // Set quantity and cost fields
            double q1Val = 0.0;
            // A missing quantity is sent as 0 with an empty unit and formula and as not
            // overridden.
            bool q1Overrided = false;
            double q2Val = 0.0;
            bool q2Overrided = false;
            string q1UomAbbrev = string.Empty;
            string q2UomAbbrev = string.Empty;
            string q1Formula = string.Empty;
            string q2Formula = string.Empty;

            IQuantity quantity = null;
            quantity = item.Quantity1;
            if (quantity != null)
            {
                q1Val = quantity.Value;
                q1UomAbbrev = GetExporterQuantityString(exporter, quantity, TakeoffInstance);
                
                // Items send the quantity's DefaultFormula, whereas instances and components send
                // Formula.
                q1Formula = quantity.DefaultFormula;
                q1Overrided = quantity.IsOverridden;
            }


            quantity = item.Quantity2;
            if (quantity != null)
            {
                q2Val = quantity.Value;
                q2UomAbbrev = GetExporterQuantityString(exporter, quantity, TakeoffInstance);
                
                q2Formula = quantity.DefaultFormula;
                q2Overrided = quantity.IsOverridden;
            }
            
            // For an item with an assembly, null is sent for the unit time and every unit cost
            // instead of the item's own values.
            if (item.Assembly != null)
            {
                exporter.SendData(TakeoffExporterNodeDataItem.TakeoffTimeValue, null);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitMaterialCost, null);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitLaborCost, null);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitSubcontractorCost, null);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitEquipmentCost, null);
            }
            else
            {
                exporter.SendData(TakeoffExporterNodeDataItem.TakeoffTimeValue, item.Time.UnitTime);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitMaterialCost, item.MaterialCost.UnitCost);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitLaborCost, item.LaborCost.UnitCost);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitSubcontractorCost, item.SubcontractorCost.UnitCost);
                exporter.SendData(TakeoffExporterNodeDataItem.UnitEquipmentCost, item.EquipmentCost.UnitCost);
            }

            // Each index says which quantity a unit value is measured against: 0 for quantity 1, 1
            // for quantity 2, 2 for length, 3 for stretch.
            exporter.SendData(TakeoffExporterNodeDataItem.UnitQuantityIndex,        GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitQuantityIndex));

            exporter.SendData(TakeoffExporterNodeDataItem.UnitMaterialCostIndex,           GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitMaterialCostIndex));
            exporter.SendData(TakeoffExporterNodeDataItem.UnitLaborCostIndex,           GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitLaborCostIndex));
            exporter.SendData(TakeoffExporterNodeDataItem.UnitSubcontractorCostIndex,           GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitSubcontractorCostIndex));
            exporter.SendData(TakeoffExporterNodeDataItem.UnitEquipmentCostIndex,           GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitEquipmentCostIndex));
     
            exporter.SendData(TakeoffExporterNodeDataItem.Quantity1,                q1Val);
            exporter.SendData(TakeoffExporterNodeDataItem.Quantity1Formula,         q1Formula);
            exporter.SendData(TakeoffExporterNodeDataItem.Quantity1UomAbbreviation, q1UomAbbrev);
            exporter.SendData(TakeoffExporterNodeDataItem.IsQuantity1Overridden,    q1Overrided);
            exporter.SendData(TakeoffExporterNodeDataItem.Quantity2,                q2Val);
            exporter.SendData(TakeoffExporterNodeDataItem.Quantity2Formula,         q2Formula);
            exporter.SendData(TakeoffExporterNodeDataItem.Quantity2UomAbbreviation, q2UomAbbrev);
            exporter.SendData(TakeoffExporterNodeDataItem.IsQuantity2Overridden,    q2Overrided);
            exporter.SendData(TakeoffExporterNodeDataItem.TakeoffTimeUOM,           item.Time.UomAbbreviationForSys);
            exporter.SendData(TakeoffExporterNodeDataItem.IsAutoTakeOff,            item.IsAutoTakeoff);

            // The totals are left out when mbCalculatedValues is false, as in template exports.
            if (mbCalculatedValues)
            {
                // Set calcualted fields
                exporter.SendData(TakeoffExporterNodeDataItem.TakeoffTimeTotalValue,          item.Time.Value);
                exporter.SendData(TakeoffExporterNodeDataItem.ItemMaterialTotalCost,        item.MaterialTotalCost);
                exporter.SendData(TakeoffExporterNodeDataItem.ItemLaborTotalCost,           item.LaborTotalCost);
                exporter.SendData(TakeoffExporterNodeDataItem.ItemSubcontractorTotalCost,   item.SubcontractorTotalCost);
                exporter.SendData(TakeoffExporterNodeDataItem.ItemEquipmentTotalCost,       item.EquipmentCost.Value);
                exporter.SendData(TakeoffExporterNodeDataItem.ItemTotalCost,                item.TotalCost);
            }
  

            // Only area, linear and count items get dimension fields here; other item types send
            // none.
            if (item.Type == TakeoffEntityType.Area)
            {
                IOverridableValue dim = item.GetBaseDimensionValue(TakeoffValueType.Depth);
                if (dim != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemDepth, dim.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemDepthUomAbbreviation, 
                        IsExporterUseSystemString(exporter) ? dim.UomAbbreviationForSys : dim.UomAbbreviation);
                }
                else
                {
                    // With no base depth, 0 is sent with the project's default unit: m for metric
                    // projects, in otherwise. Height and the count dimensions below fall back the
                    // same way.
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemDepth, 0);
                    if (TakeoffInstance.ActiveProject.IsMetric)
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.ItemDepthUomAbbreviation, "m");
                    }
                    else
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.ItemDepthUomAbbreviation, "in");
                    }
                }
                IOverridableValue height = item.GetBaseDimensionValue(TakeoffValueType.Height);
                if (height != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemHeight, height.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemHeightUomAbbreviation, 
                         IsExporterUseSystemString(exporter) ? height.UomAbbreviationForSys:height.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemHeight, 0);
                    if (TakeoffInstance.ActiveProject.IsMetric)
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.ItemHeightUomAbbreviation, "m");
                    }
                    else
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.ItemHeightUomAbbreviation, "in");
                    }
                }

                IAreaTakeoffItem areaTO = item as IAreaTakeoffItem;
                // Hatch fields are sent only when the area item has a hatch, and a hatch without
                // data sends an empty name.
                if (areaTO != null && areaTO.Hatch != null)
                {
                    string hatchName = string.Empty;
                    if (areaTO.Hatch.Data != null)
                    {
                        hatchName = areaTO.Hatch.Data.Name;
                    }
                    exporter.SendData(TakeoffExporterNodeDataItem.HatchName, hatchName);
                    exporter.SendData(TakeoffExporterNodeDataItem.HatchAngle, areaTO.Hatch.Angle);
                    exporter.SendData(TakeoffExporterNodeDataItem.HatchScale, areaTO.Hatch.Scale);
                }
            }
            else if (item.Type == TakeoffEntityType.Linear)
            {
                // Unlike area and count items, a linear item without a base height sends no height
                // fields at all.
                IOverridableValue dim = item.GetBaseDimensionValue(TakeoffValueType.Height);
                if (dim != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.LinearItemHeight, dim.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.LinearItemHeightUomAbbreviation,
                        IsExporterUseSystemString(exporter) ? dim.UomAbbreviationForSys : dim.UomAbbreviation);
                }
            }
            else if (item.Type == TakeoffEntityType.Count)
            {
                // set symbol
                exporter.SendData(TakeoffExporterNodeDataItem.Symbol, item.Symbol);
                exporter.SendData(TakeoffExporterNodeDataItem.SymbolSize, item.SymbolSize);

                IOverridableValue dim = item.GetBaseDimensionValue(TakeoffValueType.Width);
                if (dim != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemWidth, dim.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemWidthUomAbbreviation,    
                        IsExporterUseSystemString(exporter) ? dim.UomAbbreviationForSys : dim.UomAbbreviation );
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.ItemWidth, 0);
                    if (TakeoffInstance.ActiveProject.IsMetric)
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.ItemWidthUomAbbreviation, "m");
                    }
                    else
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.ItemWidthUomAbbreviation, "in");
                    }
                }

                dim = item.GetBaseDimensionValue(TakeoffValueType.Depth);
                if (dim != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.CountItemDepth, dim.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.CountItemDepthUomAbbreviation,
                          IsExporterUseSystemString(exporter) ? dim.UomAbbreviationForSys : dim.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.CountItemDepth, 0);
                    if (TakeoffInstance.ActiveProject.IsMetric)
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.CountItemDepthUomAbbreviation, "m");
                    }
                    else
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.CountItemDepthUomAbbreviation, "in");
                    }
                }

                dim = item.GetBaseDimensionValue(TakeoffValueType.Height);
                if (dim != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.CountItemHeight, dim.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.CountItemHeightUomAbbreviation, 
                         IsExporterUseSystemString(exporter) ? dim.UomAbbreviationForSys:dim.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.CountItemHeight, 0);
                    if (TakeoffInstance.ActiveProject.IsMetric)
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.CountItemHeightUomAbbreviation, "m");
                    }
                    else
                    {
                        exporter.SendData(TakeoffExporterNodeDataItem.CountItemHeightUomAbbreviation, "in");
                    }
                }
            }
        }

        // Update source data from property of the ITakeoffObject into exporter plug-in
        public void SendExportData(ITakeoffPluginExporter exporter, ITakeoffObject inst)
        {
            // Set the object related fields
            exporter.SendData(TakeoffExporterNodeDataItem.Complexity,                   inst.Complexity);

            // As for items, a missing quantity is sent as 0 with an empty unit.
            double qty1 = 0.0;
            double qty2 = 0.0;
            string qty1Uom = string.Empty;
            string qty2Uom = string.Empty;

            IQuantity quantity = null;
            quantity = inst.Quantity1;
            if (quantity != null)
            {
                qty1 = quantity.Value;
                qty1Uom = GetExporterQuantityString(exporter, quantity, TakeoffInstance);
            }

            quantity = inst.Quantity2;
            if (quantity != null)
            {
                qty2 = quantity.Value;
                qty2Uom = GetExporterQuantityString(exporter, quantity, TakeoffInstance);
            }
            
            exporter.SendData(TakeoffExporterNodeDataItem.InstQuantity1,                    qty1);
            exporter.SendData(TakeoffExporterNodeDataItem.InstQuantity1UomAbbreviation, qty1Uom);
            exporter.SendData(TakeoffExporterNodeDataItem.InstQuantity2,                    qty2);
            exporter.SendData(TakeoffExporterNodeDataItem.InstQuantity2UomAbbreviation, qty2Uom);
            // A missing quantity sends an empty formula.
            exporter.SendData(TakeoffExporterNodeDataItem.InstQuantity1Formula,                     inst.Quantity1 != null ? inst.Quantity1.Formula : string.Empty);
            exporter.SendData(TakeoffExporterNodeDataItem.InstQuantity2Formula,               inst.Quantity2 != null ? inst.Quantity2.Formula : string.Empty);
            exporter.SendData(TakeoffExporterNodeDataItem.InstIsAutoTakeOff, inst.IsAutoTakeoff);

            // The owning item supplies the unit costs, cost indexes and unit time. An instance
            // whose parent is not an item gets none of these, no views and no DWF properties.
            ITakeoffItem item = inst.Parent as ITakeoffItem;

            if (item != null)
            {
                // Set the source item defined fields
                exporter.SendData(TakeoffExporterNodeDataItem.ExportQuantityTypeIndex, GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.ExportQuantityTypeIndex));
                // For an assembly parent, InstIsAssembly is set and the unit material, labor and
                // subcontractor costs go out as null; the unit equipment cost further down is sent
                // in both cases.
                if (item.Assembly != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstIsAssembly, true);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstUnitMaterialCost, null);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstUnitLaborCost, null);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstUnitSubcontractorCost, null);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstUnitMaterialCost, item.MaterialCost.UnitCost);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstUnitLaborCost, item.LaborCost.UnitCost);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstUnitSubcontractorCost, item.SubcontractorCost.UnitCost);
                }
                // The instance indexes reuse the item-level index kinds, so each one carries the
                // parent item's quantity type mapping.
                exporter.SendData(TakeoffExporterNodeDataItem.InstUnitQuantityIndex,       GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitQuantityIndex));           
                exporter.SendData(TakeoffExporterNodeDataItem.InstUnitMaterialCostIndex,   GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitMaterialCostIndex));           
                exporter.SendData(TakeoffExporterNodeDataItem.InstUnitLaborCostIndex,      GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitLaborCostIndex));           
                exporter.SendData(TakeoffExporterNodeDataItem.InstUnitSubcontractorCostIndex, GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitSubcontractorCostIndex));           
                exporter.SendData(TakeoffExporterNodeDataItem.InstUnitEquipmentCostIndex,  GetBaseQuantityIndex(item, TakeoffExporterNodeDataItem.UnitEquipmentCostIndex));           
                exporter.SendData(TakeoffExporterNodeDataItem.InstTakeoffTimeValue,         item.Time.UnitTime);
                // The time total is the instance's own TotalTime, while the unit time and its unit
                // come from the parent item.
                exporter.SendData(TakeoffExporterNodeDataItem.InstTakeoffTimeTotalValue,           inst.TotalTime);
                exporter.SendData(TakeoffExporterNodeDataItem.InstTakeoffTimeUOM, item.Time.UomAbbreviationForSys);
                exporter.SendData(TakeoffExporterNodeDataItem.InstUnitEquipmentCost, item.EquipmentCost.UnitCost);                               

                // Views are gathered only together with the calculated totals, so template exports
                // never write them.
                if (mbCalculatedValues)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstMaterialTotalCost, inst.MaterialTotalCost);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLaborTotalCost, inst.LaborTotalCost);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstSubcontractorTotalCost, inst.SubcontractorTotalCost);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstEquipmentTotalCost, inst.EquipmentTotalCost);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstTotalCost, inst.TotalCost);
                    Dictionary<string, string> views = new Dictionary<string, string>();
                    string title = string.Empty;
                    // GetViews fills a map from section id to view title, and each entry becomes a
                    // child view node.
                    TakeoffInstance.ActiveProject.EntityProcessor.GetViews(inst, ref views, ref title);
                    if (views != null)
                    {
                        foreach (KeyValuePair<string, string> view in views)
                        {
                            exporter.BeginNode(view.Key, TakeoffExporterNodeType.CountTakeoffItemInstanceView);
                            exporter.SendData(TakeoffExporterNodeDataItem.ViewID, view.Key);
                            exporter.SendData(TakeoffExporterNodeDataItem.ViewTitle, view.Value);
              
                            
                            // The path is sent only when the id resolves to a section in the
                            // document manager.
                            ISection s = TakeoffInstance.ActiveProject.DocumentManager.FindSection(view.Key);
                            if (s != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.ViewPath, ((IDocumentElement)s).Path);
                            }
                            // Each view node is completed and closed before the next one opens, so
                            // the views nest inside the instance node opened by ExportItem.
                            exporter.DataSendComplete();
                            exporter.EndNode();
                        }
                    }

                }
            }

            IOverridableValue val = null;

            // Undefined instances skip all the dimension fields below.
            if ((inst is ILinearTakeoffObject) ||
                (inst is IAreaTakeoffObject) ||
                (inst is ICountTakeoffObject) ||
                (inst is IVolumeTakeoffObject) 
               )
            {
                val = inst.GetValue(TakeoffValueType.Height);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstHeightValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstHeightUomAbbreviation, 
                        IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    // A missing dimension here is sent as 0.0 with an empty unit, not the m or in
                    // default used for items.
                    exporter.SendData(TakeoffExporterNodeDataItem.InstHeightValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstHeightUomAbbreviation, string.Empty);
                }
                
                val = inst.GetValue(TakeoffValueType.Width);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstWidthValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstWidthUomAbbreviation, 
                         IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstWidthValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstWidthUomAbbreviation, string.Empty);
                }
                
                val = inst.GetValue(TakeoffValueType.Length);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLengthValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLengthUomAbbreviation,
                         IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLengthValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLengthUomAbbreviation, string.Empty);
                }
            
                val = inst.GetValue(TakeoffValueType.Perimeter);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstPerimeterValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstPerimeterUomAbbreviation,
                         IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstPerimeterValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstPerimeterUomAbbreviation, string.Empty);
                }
                
                val = inst.GetValue(TakeoffValueType.Depth);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstDepthValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstDepthUomAbbreviation,
                        IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstDepthValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstDepthUomAbbreviation, string.Empty);
                }
                
                val = inst.GetValue(TakeoffValueType.Volume);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstVolumeValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstVolumeUomAbbreviation,
                         IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstVolumeValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstVolumeUomAbbreviation, string.Empty);
                }

                // set linear length
                val = inst.GetValue(TakeoffValueType.LinearLength);
                if (val != null)
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLinearLengthValue, val.Value);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLinearLengthUomAbbreviation,
                         IsExporterUseSystemString(exporter) ? val.UomAbbreviationForSys : val.UomAbbreviation);
                }
                else
                {
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLinearLengthValue, 0.0);
                    exporter.SendData(TakeoffExporterNodeDataItem.InstLinearLengthUomAbbreviation, string.Empty);
                }
            }

            if (item != null)
            {
                IList<InstanceDwfProperty> props;
                // add properties data
                if (!mDWFProperties.ContainsKey(inst))
                {
                    // Instances not in the table get no property nodes; returning here ends the
                    // method, which has nothing else left to send.
                    return;
                }
                props = mDWFProperties[inst];
                if (props != null && 0 < props.Count)
                {
                    // Properties are grouped by category, so each category becomes one
                    // EntityDwfProperty node holding one EntityDwfPropertyValue node per property,
                    // in the order they appeared within that category.
                    Dictionary<string, Collection<InstanceDwfProperty>> categoryMap
                        = new Dictionary<string, Collection<InstanceDwfProperty>>();
                    foreach (InstanceDwfProperty prop in props)
                    {
                        if (categoryMap.ContainsKey(prop.Category))
                        {
                            categoryMap[prop.Category].Add(prop);
                        }
                        else
                        {
                            Collection<InstanceDwfProperty> newCategory = new Collection<InstanceDwfProperty>();
                            newCategory.Add(prop);
                            categoryMap.Add(prop.Category, newCategory);
                        }
                    }

                    foreach (KeyValuePair<string, Collection<InstanceDwfProperty>> category in categoryMap)
                    {
                        exporter.BeginNode(category.Key, TakeoffExporterNodeType.EntityDwfProperty);
                        foreach (InstanceDwfProperty prop in category.Value)
                        {
                            exporter.BeginNode(prop.Name, TakeoffExporterNodeType.EntityDwfPropertyValue);

                            // Null fields are left out rather than sent, so a property node can
                            // carry fewer than five values.
                            if (prop.Name != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.DwfPropertyName, prop.Name);
                            }

                            if (prop.NativeDataType != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.DwfPropertyNativeDataType, prop.NativeDataType);
                            }

                            if (prop.NativeUnits != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.DwfPropertyNativeUnits, prop.NativeUnits);
                            }

                            if (prop.NativeValue != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.DwfPropertyNativeValue, prop.NativeValue);
                            }

                            if (prop.Value != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.DwfPropertyValue, prop.Value);
                            }

                            exporter.EndNode();
                        }
                        exporter.EndNode();
                    }
                }
            }
        }

        #region Private area
        // Constructor
        protected ExportUtilities()
        {
            // The defaults give a full export: instances kept, calculated totals included,
            // template mode off. Each static entry point switches these off as its export kind
            // needs.
            mbIgnoreInstances = false;
            // Include the calcualted values in export data by default
            mbCalculatedValues = true;
            mbExportTemplate = false;
            // Filled by CollectIds with each entity's ID.
            mObjectMap = new Dictionary<ITakeoffEntity, string>();
        }

        // Collect ID of target entity and all of its ... Default is populate from the root
        protected void CollectIds(ITakeoffEntity entity, bool findRoot)
        {
            ITakeoffEntity current = entity;
            if (findRoot)
            {
                // With findRoot true the walk first climbs Parent links to the top, so the whole
                // tree is collected whichever entity is passed.
                for (; current.Parent != null; current = current.Parent);
            }
            CollectIds(current);
        }

        /// <summary>
        /// Adds the entity and, depth first, every descendant.
        /// </summary>
        protected void CollectIds(ITakeoffEntity entity)
        {
            // Dictionary.Add throws on a key already present, so collecting the same tree twice
            // into one instance fails; the dictionary overload of ExportGroup guards against that.
            mObjectMap.Add(entity, entity.ID);
            foreach (ITakeoffEntity child in entity.Children)
            {
                CollectIds(child);
            }
        }

        // Retrieve the importer plugin based on it's extension.
        public static ITakeoffPluginImporter GetTakeoffPlugin(string fullPath)
        {
            // Returns the first importer plug-in whose extension matches the file's extension
            // ignoring case and whose FileName is empty or matches the file's base name. It
            // returns null when none matches or no importer list is returned.
            ITakeoffPluginImporter importer = null;
            List<ITakeoffPluginComponent> list = TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Importer);
            if (list != null)
            {
                string ext = Path.GetExtension(fullPath);
                string fileName = Path.GetFileNameWithoutExtension(fullPath);
                // Path.GetExtension keeps the leading dot, so the dot is removed before comparing;
                // for Walls.ATQ the extension becomes ATQ and the base name Walls.
                if (ext.StartsWith("."))
                    ext = ext.Substring(1);

                foreach (ITakeoffPluginComponent item in list)
                {
                    // Check only ITakeoffPluginImporter
                    ITakeoffPluginImporter temp = item as ITakeoffPluginImporter;
                    if (temp != null && ext.ToLower() == temp.FileExtension.ToLower())
                    {
                        // An importer with an empty FileName accepts any file with its extension;
                        // otherwise the base name must match too.
                        if (temp.FileName.Length == 0 || temp.FileName.ToLower() == fileName.ToLower())
                        {
                            importer = temp;
                            break;
                        }
                    }
                }
            }

            return importer;
        }
        /// <summary>
        /// Rewrites each option file from the entities that came from that template. Passing bAll
        /// as false makes ExportItemOption keep only entities whose FromTemplate is set and whose
        /// TemplatePath equals the file path.
        /// </summary>
        public static void UpdateTemplateOptions(IList<string> files, ITakeoffEntity root)
        {
            if (files == null || root == null)
            {
                return;
            }

            ExportUtilities utilities = new ExportUtilities();
            // ExportItemOption reads none of these instance flags, only the static ShowHide
            // option.
            utilities.mbIgnoreInstances = true;
            utilities.mbCalculatedValues = false;
            utilities.mbExportTemplate = true;


            foreach (string file in files)
            {
                // Each file gets its own writer, prepared with a null second argument.
                OptionFileWriter writer = new OptionFileWriter();
                writer.Prepare(file, null);
                // The root itself gets no node; only its children and their subtrees are written.
                foreach (ITakeoffEntity child in root.Children)
                {
                    utilities.ExportItemOption(writer, child, false /* not onlyown data */, file);
                }
                // A TakeoffExportException from Close is swallowed, so the remaining files are
                // still written.
                try
                {
                    writer.Close();
                }
                catch (TakeoffExportException)
                { 
                    // just pass
                }
            }
        }

        /// <summary>
        /// Writes the whole group and item tree under root to one option file, then writes
        /// assignment records for the same path.
        /// </summary>
        public static void ExportTemplateOption(string fullpath, ITakeoffEntity root)
        {
            // As in UpdateTemplateOptions, ExportItemOption reads only the static ShowHide option,
            // not these instance flags.
            ExportUtilities utilities = new ExportUtilities();
            utilities.mbIgnoreInstances = true;
            utilities.mbCalculatedValues = false;
            utilities.mbExportTemplate = true;

            OptionFileWriter writer = new OptionFileWriter();
            writer.Prepare(fullpath, null);
            foreach (ITakeoffEntity child in root.Children)
            {
                utilities.ExportItemOption(writer, child);
            }

            // Any exception from Close returns early, so assignment records are written only when
            // the option file closed without error.
            try
            {
                writer.Close();
            }
            catch
            { 
                return;
            }

            // new assignment directly use assignmentmanager not through AssignmentProcessor, so do this way
            AssignmentManager.Instance.WriteAssignmentRecords(fullpath);
        
        }

        /// <summary>
        /// Writes option nodes recursively. Groups and items get a node, while the root and
        /// instances only pass their children through.
        /// </summary>
        protected void ExportItemOption(OptionFileWriter writer, ITakeoffEntity entity, bool bAll = true, string templatePath = null)
        {
            if (entity == null)
            {
                return;
            }
            // Hidden entities below the root are skipped with their whole subtree unless hidden
            // items are shown; the root itself is never filtered.
            if (entity.Parent != null && !entity.Visible && !ShowHide)
            {
                return;
            }

            if (!bAll)
            {
                // In filtered mode an entity not from this template is skipped together with its
                // children, even if one of those children came from the template.
                if (!entity.FromTemplate || !String.Equals(templatePath, entity.TemplatePath))
                {
                    return;
                }
            }

            TakeoffExporterNodeType nt = TakeoffObjectType(entity);

            // Both switches must list the same node types, so each BeginNode here is matched by
            // the EndNode written after the children.
            switch (nt)
            {
                case TakeoffExporterNodeType.AreaTakeoffItem:
                case TakeoffExporterNodeType.CountTakeoffItem:
                case TakeoffExporterNodeType.LinearTakeoffItem:
                case TakeoffExporterNodeType.UndefinedTakeoffItem:
                case TakeoffExporterNodeType.VolumeTakeoffItem:
                case TakeoffExporterNodeType.Group:
                    {
                        writer.BeginNode(GetDisplayName(entity), nt);
                        SendExportDataoption(writer, entity);
                        writer.DataSendComplete();
                    }
                    break;
                default:
                    break;
            }

            // Children are written between BeginNode and EndNode, so they nest inside the parent's
            // node.
            foreach (ITakeoffEntity child in entity.Children)
            {
                ExportItemOption(writer, child, bAll, templatePath);
            }

            switch (nt)
            {
                case TakeoffExporterNodeType.AreaTakeoffItem:
                case TakeoffExporterNodeType.CountTakeoffItem:
                case TakeoffExporterNodeType.LinearTakeoffItem:
                case TakeoffExporterNodeType.UndefinedTakeoffItem:
                case TakeoffExporterNodeType.VolumeTakeoffItem:
                case TakeoffExporterNodeType.Group:
                    {
                        writer.EndNode();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the node label. WBS 03.1 with name Footings gives "03.1 - Footings"; a WBS alone
        /// gives the WBS; otherwise the name, which may itself be null or empty.
        /// </summary>
        private string GetDisplayName(ITakeoffEntity entity)
        {
            string itemAlias = string.Empty;
            if (!string.IsNullOrEmpty(entity.WBS) && !string.IsNullOrEmpty(entity.Name))
            {
                itemAlias = entity.WBS + " - " + entity.Name;
            }
            else if (!string.IsNullOrEmpty(entity.WBS))
            {
                itemAlias = entity.WBS;
            }
            else
            {
                itemAlias = entity.Name;
            }
            return itemAlias;
        }
        /// <summary>
        /// Sends one option node's data: the WBS, the display name as description, the ID, a true
        /// flag under Remarks, then one formula per catalog parameter.
        /// </summary>
        private void SendExportDataoption(OptionFileWriter writer, ITakeoffEntity entity)
        {
            // Set  general properties.
            writer.SendData(TakeoffExporterNodeDataItem.WBS, entity.WBS);
            writer.SendData(TakeoffExporterNodeDataItem.Description, GetDisplayName(entity));
            writer.SendData(TakeoffExporterNodeDataItem.ID, entity.ID);
            writer.SendData(TakeoffExporterNodeDataItem.Remarks, true);
            IList<CatalogParameter> list = entity.CatalogParameters;
            if (list != null)
            {
                // Each parameter's key, value expression, units and type name become one
                // AddFormula call.
                foreach (CatalogParameter param in list)
                {
                    string name = param.Key;
                    string expression = param.Value;
                    string unit = param.Units;
                    string param_type = param.Type.ToString();
                    
                    writer.AddFormula(name, expression, unit, param_type);
               }            
            }
        }

        /// <summary>
        /// Core recursive export: after the filters it opens a node and sends the entity's data. It
        /// then writes user-defined properties, assembly components, instance components and
        /// finally the children before closing the node. Every early return happens before
        /// BeginNode, so nothing is left open.
        /// </summary>
        protected void ExportItem(ITakeoffPluginExporter exporter, ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            // The root is never filtered by visibility; any other hidden entity is dropped with
            // its subtree unless ShowHide is set.
            if (entity.Parent != null && !entity.Visible && !ShowHide)
            {
                return;
            }

            ITakeoffObject to = entity as ITakeoffObject;
            ITakeoffItem parentItem = entity.Parent as ITakeoffItem;

            TakeoffExporterNodeType nt = TakeoffObjectType(entity);
            // Undefined instances are written only for Exporter1 plug-ins.
            if (nt == TakeoffExporterNodeType.UndefinedTakeoffItemInstance &&
                TakeoffPluginComponentType.Exporter1 != exporter.PluginType)
            {
                // Ingore undefined entity for fall back exporters
                return;
            }

            if (TakeoffExporterNodeType.CountTakeoffItemInstance == nt ||
                TakeoffExporterNodeType.AreaTakeoffItemInstance == nt ||
                TakeoffExporterNodeType.LinearTakeoffItemInstance == nt ||
                TakeoffExporterNodeType.VolumeTakeoffItemInstance == nt)
            {
                // Instances are dropped in summary and template modes, and otherwise whenever
                // ShouldExportObject rejects them for section or visibility.
                if (mbIgnoreInstances || mbExportTemplate || !ShouldExportObject(to))
                {
                    return;
                }
            }

            if (!mbExportTemplate)
            {
                // Undefined items are not in this list, so this filter does not apply to them.
                if (
                    TakeoffExporterNodeType.LinearTakeoffItem == nt ||
                    TakeoffExporterNodeType.AreaTakeoffItem == nt ||
                    TakeoffExporterNodeType.CountTakeoffItem == nt ||
                    TakeoffExporterNodeType.VolumeTakeoffItem == nt)
                {
                    if (!ShouldExportItem(exporter, entity as ITakeoffItem))
                    {
                        return;
                    }
                }
            }

            if (!mbExportTemplate)
            {
                // Template mode skips this test, so groups with nothing to export are still
                // written into templates; otherwise a group is written only if some item beneath
                // it passes ShouldExportItem.
                if (TakeoffExporterNodeType.Group == nt)
                {
                    if (entity is ITakeoffRoot)
                    {
                        if (!ShouldExportRootGroup(exporter, entity as ITakeoffRoot))
                        {
                            return;
                        }
                    }
                    else if (!ShouldExportGroup(exporter, entity as ITakeoffGroup))
                    {
                        return;
                    }
                }
            }


            // The node is labelled with the entity name, and everything sent until
            // DataSendComplete belongs to it.
            exporter.BeginNode(entity.Name, nt);
            SendExportData(exporter, entity);
            exporter.DataSendComplete();

            // User-defined properties are looked up only for entities with a database ID of 0 or
            // more and only when the takeoff instance is set; each becomes a closed child node.
            if (TakeoffInstance != null && -1 < entity.DatabaseID)
            {
                List<UserDefinedField> properties = TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetUserDefinedProperty(entity.DatabaseID);
                if (properties != null && 0 < properties.Count)
                {
                    foreach (UserDefinedField pair in properties)
                    {
                        exporter.BeginNode(pair.Key, TakeoffExporterNodeType.EntityUserDefinedProperty);
                        exporter.SendData(TakeoffExporterNodeDataItem.UserDefinedPropertyName, pair.Key);
                        exporter.SendData(TakeoffExporterNodeDataItem.UserDefinedPropertyValue, pair.Value);
                        exporter.DataSendComplete();
                        exporter.EndNode();
                    }
                }
            }
            
            if (TakeoffExporterNodeType.CountTakeoffItem == nt ||
                TakeoffExporterNodeType.LinearTakeoffItem == nt ||
                TakeoffExporterNodeType.AreaTakeoffItem == nt ||
                TakeoffExporterNodeType.VolumeTakeoffItem == nt)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                // An assembly item gets one child node per component, typed by the item's own
                // kind: count, linear, area or volume.
                if (item.Assembly != null)
                {
                    TakeoffExporterNodeType partNodeType;
                    foreach (ITakeoffComponent com in item.Assembly.Components)
                    {
                        // The count type is only a starting value; each of the four item kinds
                        // that can reach this loop sets it again below.
                        partNodeType = TakeoffExporterNodeType.CountTakeoffComponent;
                        if (nt == TakeoffExporterNodeType.CountTakeoffItem)
                        {
                            partNodeType = TakeoffExporterNodeType.CountTakeoffComponent;
                        }
                        else if (nt == TakeoffExporterNodeType.LinearTakeoffItem)
                        {
                            partNodeType = TakeoffExporterNodeType.LinearTakeoffComponent;
                        }
                        else if (nt == TakeoffExporterNodeType.AreaTakeoffItem)
                        {
                            partNodeType = TakeoffExporterNodeType.AreaTakeoffComponent;
                        }
                        else if (nt == TakeoffExporterNodeType.VolumeTakeoffItem)
                        {
                            partNodeType = TakeoffExporterNodeType.VolumeTakeoffComponent;
                        }

                        exporter.BeginNode(com.Name, partNodeType);

                        // The component is sent as an item with the owning item as parent, which
                        // also sends its Remarks; the WBS and description that follow are the
                        // component's own.
                        SendExportData(exporter, com, item);

                        exporter.SendData(TakeoffExporterNodeDataItem.ConcatenatedWBS, com.WBS);
                        exporter.SendData(TakeoffExporterNodeDataItem.Description, com.Name);
                        // A missing Quantity1 or Quantity2 sends an empty formula and unit.
                        exporter.SendData(TakeoffExporterNodeDataItem.ComponentQuantity1Formula, com.Quantity1 != null ? com.Quantity1.Formula : string.Empty);
                        // Component units follow the same rule as elsewhere: system abbreviations
                        // for att and atq exporters, display abbreviations otherwise.
                        exporter.SendData(TakeoffExporterNodeDataItem.ComponentQuantity1UomAbbreviation,
                            com.Quantity1 == null ? string.Empty : IsExporterUseSystemString(exporter) ? com.Quantity1.UomAbbreviationForSys : com.Quantity1.UomAbbreviation);
                        exporter.SendData(TakeoffExporterNodeDataItem.ComponentQuantity2Formula, com.Quantity2 != null ? com.Quantity2.Formula : string.Empty);
                        exporter.SendData(TakeoffExporterNodeDataItem.ComponentQuantity2UomAbbreviation,
                            com.Quantity2 == null ? string.Empty : IsExporterUseSystemString(exporter) ? com.Quantity2.UomAbbreviationForSys : com.Quantity2.UomAbbreviation);
                        exporter.SendData(TakeoffExporterNodeDataItem.ComponentID, com.ID);

                        exporter.DataSendComplete();
                        exporter.EndNode();
                    }
                }
            }

            if (TakeoffExporterNodeType.CountTakeoffItemInstance == nt ||
                TakeoffExporterNodeType.LinearTakeoffItemInstance == nt ||
                TakeoffExporterNodeType.AreaTakeoffItemInstance == nt ||
                TakeoffExporterNodeType.VolumeTakeoffItemInstance == nt)
            {
                // For an instance whose parent item has an assembly, each assembly component
                // becomes a TakeoffObjectComponent node with the component's fixed quantities,
                // time and costs.
                if (null != to && null != parentItem)
                {
                    if (null != parentItem.Assembly)
                    {
                        foreach (ITakeoffComponent comp in parentItem.Assembly.Components)
                        {
                            exporter.BeginNode(comp.Name, TakeoffExporterNodeType.TakeoffObjectComponent);
                            exporter.SendData(TakeoffExporterNodeDataItem.Description, comp.Name);
                            exporter.SendData(TakeoffExporterNodeDataItem.InstTakeSheetID, comp.ID);

                            IQuantity quantity1 = comp.Quantity1;
                            IQuantity quantity2 = comp.Quantity2;
                            // A missing component quantity is sent as 0 with an empty unit.
                            if (quantity1 != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity1, quantity1.Value);
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity1UomAbbreviation,
                                    IsExporterUseSystemString(exporter) ? quantity1.UomAbbreviationForSys : quantity1.UomAbbreviation);
                            }
                            else
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity1, 0);
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity1UomAbbreviation, string.Empty);
                            }
                            if (quantity2 != null)
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity2, quantity2.Value);
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity2UomAbbreviation,
                                    IsExporterUseSystemString(exporter) ? quantity2.UomAbbreviationForSys : quantity2.UomAbbreviation);
                            }
                            else
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity2, 0);
                                exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity2UomAbbreviation, string.Empty);
                            }

                            exporter.SendData(TakeoffExporterNodeDataItem.InstTimeTotalValue, comp.TotalTime);
                            exporter.SendData(TakeoffExporterNodeDataItem.InstTimeUom, comp.Time.UomAbbreviationForSys);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentUnitMaterialCost, comp.MaterialCost.UnitCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentMaterialTotalCost, comp.MaterialTotalCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentUnitLaborCost, comp.LaborCost.UnitCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentLaborTotalCost, comp.LaborTotalCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentUnitSubcontractorCost, comp.SubcontractorCost.UnitCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentSubcontractorTotalCost, comp.SubcontractorTotalCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentEquipmentTotalCost, comp.EquipmentTotalCost);
                            exporter.SendData(TakeoffExporterNodeDataItem.ComponentTotalCost, comp.TotalCost);
                            // A missing quantity sends an empty formula.
                            exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity1Formula, quantity1 != null ? quantity1.Formula : string.Empty);
                            exporter.SendData(TakeoffExporterNodeDataItem.InstFixedQuantity2Formula, quantity2 != null ? quantity2.Formula : string.Empty);

                            exporter.DataSendComplete();
                            exporter.EndNode();
                        }
                    }
                }
            }

            // Children are exported after all of this node's own data and child nodes, so they
            // come last inside it.
            foreach (ITakeoffEntity child in entity.Children)
            {
                ExportItem(exporter, child);
            }

            // append node that ends node started by BeginNode
            exporter.EndNode();
        }
        /// <summary>
        /// Reports whether the root has any child group or item worth exporting, stopping at the
        /// first one that is; each child's result is cached in mObjectExportMap.
        /// </summary>
        private bool ShouldExportRootGroup(ITakeoffPluginExporter exporter, ITakeoffRoot RootEntity)
        {
            bool shouldExport = false;
            // A cached answer for the root is returned directly.
            if (mObjectExportMap.ContainsKey(RootEntity))
            {
                return mObjectExportMap[RootEntity];
            }
            foreach (ITakeoffEntity entity in RootEntity.Children)
            {
                ITakeoffGroup group = entity as ITakeoffGroup;
                ITakeoffItem item = entity as ITakeoffItem;
                if (group != null)
                {
                    shouldExport = ShouldExportGroup(exporter, group);
                    mObjectExportMap[group] = shouldExport;
                    if (shouldExport == true)
                    {
                        break;
                    }
                }
                else if (item != null)
                {
                    shouldExport = ShouldExportItem(exporter, item);
                    mObjectExportMap[item] = shouldExport;
                    if (shouldExport == true)
                    {
                        break;
                    }
                }
            }
            return shouldExport;
        }
        /// <summary>
        /// A group is worth exporting when some group or item beneath it is. This loop stores the
        /// result for each child it checks, the first true result ends the search, and a group with
        /// no children gives false.
        /// </summary>
        private bool ShouldExportGroup(ITakeoffPluginExporter exporter, ITakeoffGroup group)
        {
            if (mObjectExportMap.ContainsKey(group))
            {
                return mObjectExportMap[group];
            }
            bool shouldExport = false;
            foreach (ITakeoffEntity entity in group.Children)
            {
                if (!mObjectExportMap.ContainsKey(entity))
                {
                    ITakeoffGroup tempGroup = entity as ITakeoffGroup;
                    ITakeoffItem item = entity as ITakeoffItem;
                    if (tempGroup != null)
                    {
                        shouldExport = ShouldExportGroup(exporter, tempGroup);
                        mObjectExportMap[tempGroup] = shouldExport;
                        if (shouldExport == true)
                        {
                            break;
                        }
                    }
                    else if (item != null)
                    {
                        shouldExport = ShouldExportItem(exporter, item);
                        mObjectExportMap[item] = shouldExport;
                        if (shouldExport == true)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // When a child already has a cached answer, that answer becomes the group's
                    // result without checking the remaining children.
                    return mObjectExportMap[entity];
                } 
            }
            return shouldExport;
        }
        /// <summary>
        /// An item is exported when it is not undefined, passes the current-sheet test, is visible
        /// or hidden items are shown, and has at least one instance or the exporter is Exporter1.
        /// For example, with CurrentOnly set and no instance on the current section, the item is
        /// dropped.
        /// </summary>
        private bool ShouldExportItem(ITakeoffPluginExporter exporter, ITakeoffItem item)
        {
            // Always ignore undefined items
            if (item as IUndefinedTakeoffItem != null)
            {
                return false;
            }

            bool bRet = false;

            // The current section comes from the instance editor, so TakeoffInstance must be set
            // before this runs.
            String sectionHref = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;

            // See if the item has any instances with this sectionHref
            foreach (ITakeoffEntity entity in item.Children)
            {
                ITakeoffObject obj = entity as ITakeoffObject;
                // The scan stops at the first child that is not an instance.
                if (obj == null)
                {
                    break;
                }

                if (obj.IsOnSection(sectionHref))
                {
                    bRet = true;
                    break;
                }
            }

            // See if the "current sheet only" option has been set
            if (bRet || !ExportUtilities.CurrentOnly)
            {
                // See if the "show/hide" optin has been set
                if (item.Visible || ExportUtilities.ShowHide)
                {
                    // Only export the item if it has instances
                    return (0 < item.Count) || TakeoffPluginComponentType.Exporter1 == exporter.PluginType;
                }
            }

            // Reached when the item fails the section test or is hidden while hidden items are
            // excluded.
            return false;
        }
        /// <summary>
        /// An instance passes when it is on the current section or current-sheet-only is off, and
        /// it is visible or hidden items are shown.
        /// </summary>
        private bool ShouldExportObject(ITakeoffObject obj)
        {
            String sectionHref = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;

            return (obj.IsOnSection(sectionHref) || !ExportUtilities.CurrentOnly) && (obj.Visible || ExportUtilities.ShowHide);
        }

        /// <summary>
        /// Maps a data item kind to the index of the quantity its value is measured against. A null
        /// item, the export quantity type index and any unlisted kind all give 0.
        /// </summary>
        private int GetBaseQuantityIndex(ITakeoffItem te, TakeoffExporterNodeDataItem type)
        {
            int index = 0;
            if (te == null)
            {
                return index;
            }
            if (TakeoffExporterNodeDataItem.ExportQuantityTypeIndex == type)
            {
                index = 0;
            }
            else if (TakeoffExporterNodeDataItem.UnitQuantityIndex == type)
            {
                index = ConvertQuantityType2Index(te.Time.QuantityType);
            }
            else if (TakeoffExporterNodeDataItem.UnitMaterialCostIndex == type)
            {
                index = ConvertQuantityType2Index(te.MaterialCost.QuantityType);
            }
            else if (TakeoffExporterNodeDataItem.UnitLaborCostIndex == type)
            {
                index = ConvertQuantityType2Index(te.LaborCost.QuantityType);
            }
            else if (TakeoffExporterNodeDataItem.UnitSubcontractorCostIndex == type)
            {
                index = ConvertQuantityType2Index(te.SubcontractorCost.QuantityType);
            }
            else if (TakeoffExporterNodeDataItem.UnitEquipmentCostIndex == type)
            {
                index = ConvertQuantityType2Index(te.EquipmentCost.QuantityType);
            }
            return index;
        }
        /// <summary>
        /// ByQuantity1 gives 0, ByQuantity2 1, ByLength 2 and ByStretch 3; any other quantity type
        /// gives 0, the same as ByQuantity1.
        /// </summary>
        private int ConvertQuantityType2Index(TakeoffQuantityType ty)
        {
            int index = 0;
            if (ty == TakeoffQuantityType.ByQuantity1)
            {
                index = 0;
            }
            else if (TakeoffQuantityType.ByQuantity2 == ty)
            {
                index = 1;
            }
            else if (TakeoffQuantityType.ByLength == ty)
            {
                index = 2;
            }
            else if (TakeoffQuantityType.ByStretch == ty)
            {
                index = 3;
            }
            return index;
        }

        /// <summary>
        /// Record of whether each group or item has something to export in this run, filled by
        /// ShouldExportRootGroup and ShouldExportGroup.
        /// </summary>
        private Dictionary<ITakeoffEntity, bool> mObjectExportMap = new Dictionary<ITakeoffEntity, bool>();
        /// <summary>
        /// Cache of backslash-joined ancestor paths keyed by group or item, used to send
        /// GroupDescription without walking up the tree each time.
        /// </summary>
        private Dictionary<ITakeoffEntity, string> mEntityDescriptionMap = new Dictionary<ITakeoffEntity, string>();

        #endregion

        /// <summary>
        /// Static fields are shared by every export in the process; the per-run instance fields
        /// below are not.
        /// </summary>
        private static ITakeoffInstance mTakeoffInstance;
        private static bool mShowHide;
        private static bool mCurrentOnly;

        /// <summary>
        /// Every entity in the tree mapped to its ID, as gathered by CollectIds.
        /// </summary>
        private Dictionary<ITakeoffEntity, string> mObjectMap;
        /// <summary>
        /// Set for summary and template runs so instance nodes are not written.
        /// </summary>
        private bool mbIgnoreInstances;
        /// <summary>
        /// Cleared for template runs so totals and instance views are left out.
        /// </summary>
        private bool mbCalculatedValues;
        /// <summary>
        /// Template mode drops instance nodes and bypasses the item and group filters in
        /// ExportItem.
        /// </summary>
        private bool mbExportTemplate;

        /// <summary>
        /// DWF properties per instance, filled by GetAllObjectsDWFProperties and emptied by
        /// CleanUp.
        /// </summary>
        private static IDictionary<ITakeoffObject, List<InstanceDwfProperty>> mDWFProperties = new Dictionary<ITakeoffObject, List<InstanceDwfProperty>>();
    }
}
