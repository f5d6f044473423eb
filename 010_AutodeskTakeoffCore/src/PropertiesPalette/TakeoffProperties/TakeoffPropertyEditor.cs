/*
 * Shows and edits the properties of the selected takeoff entities in a DevExpress tree-list
 * palette. One properties collection gets a Name/Value/Unit layout with one row per property.
 * Several collections get one row per collection, with WBS, Description, a value-and-unit column
 * pair for each common property name, and Remarks. Edits are checked in OnValidateEditValue and
 * then sent as a single TakeoffPropertyModifyCmd through the core's command event. Changes made
 * elsewhere reach the grid through takeoff event manager handlers, which ApplyTo subscribes and
 * Release removes. Those handlers find the row by the entity's database ID or by the collection
 * stored in the node's Tag, and rewrite cells in place rather than rebuilding the grid.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Core.PropertiesPalette.Common;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Resources;
using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Control;
using Autodesk.Takeoff.Common.Events;
using DevExpress.XtraTreeList.Columns;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.PropertiesPalette.TakeoffProperties
{
    /// <summary>
    /// Every method here works on the inherited PropertyControl tree list and branches on the
    /// inherited IsSingleObjectProperty flag. That flag decides whether a row is found by its name
    /// cell (single layout) or by its node Tag or column (multi layout).
    /// </summary>
    internal class TakeoffPropertyEditor : PropertyEditor
    {
        #region Constructor

        public TakeoffPropertyEditor(ITakeoffCore takeoffCore) : base(takeoffCore)
        {
        }
        #endregion


        /// <summary>
        /// Leading marker of a typed formula. ValidateFormula strips it with TrimStart over its
        /// characters, so every leading "=" is removed: "==Length*2" becomes "Length*2".
        /// </summary>
        public static string FormulaPrefix
        {
            get { return "="; }
        }
        /// <summary>
        /// True only when the grid has exactly three columns and all three resolve by field name:
        /// the name column, the value column, and the unit column. The unit field name is built
        /// with the same UniqueColumnName("Unit", value caption) call that AddColumnWithUnitColumn
        /// uses, so changing either naming call breaks this check.
        /// </summary>
        protected override bool IsSinglePropertyLastTime
        {
            get
            {
                if (this.PropertyControl != null)
                {
                    if (this.PropertyControl.Columns != null)
                    {
                        if (this.PropertyControl.Columns.Count == 3)
                        {
                            string cUnitColumnName = this.UniqueColumnName("Unit", PropertiesPaletteResources.STR_VALUECOLUMN);
                            if (this.PropertyControl.Columns.ColumnByFieldName(PropertiesPaletteResources.STR_NAMECOLUMN) != null
                                && this.PropertyControl.Columns.ColumnByFieldName(PropertiesPaletteResources.STR_VALUECOLUMN) != null
                                && this.PropertyControl.Columns.ColumnByFieldName(cUnitColumnName) != null)
                            {
                                return true;
                            }
                        }
                    }
                }
          
                return false;
            }
        }
        #region PropertyEditor

        /// <summary>
        /// The base class attaches to the host first, and then nine event manager handlers are
        /// subscribed. Every handler added here must also be removed in Release. Otherwise the
        /// event manager keeps a reference to this editor, and the handlers keep writing to the
        /// tree list after release. Calling ApplyTo twice without Release subscribes each handler
        /// twice, as C# events do.
        /// </summary>
        public override void ApplyTo(PropertiesTreeList host)
        {
            base.ApplyTo(host);
            
            if(this.TakeoffCore != null)
            {
                this.TakeoffCore.TakeoffEventManager.OnRemarksModify += new EventHandler<RemarksModifyEventArgs>(TakeoffEventManager_OnRemarksModify);
                this.TakeoffCore.TakeoffEventManager.OnNameModify += new EventHandler<NameModifyEventArgs>(TakeoffEventManager_OnNameModify);
                this.TakeoffCore.TakeoffEventManager.OnWBSModify += new EventHandler<WBSModifyEventArgs>(TakeoffEventManager_OnWBSModify);
                this.TakeoffCore.TakeoffEventManager.OnQuantityModify += new EventHandler<QuantityModifyEventArgs>(TakeoffEventManager_OnQuantityModify);
                this.TakeoffCore.TakeoffEventManager.OnTakeoffValueModify += new EventHandler<TakeoffValueModifyEventArgs>(TakeoffEventManager_OnTakeoffValueModify);
                this.TakeoffCore.TakeoffEventManager.ResetValue += new EventHandler<ResetValueEventArgs>(TakeoffEventManager_ResetValue);

                this.TakeoffCore.TakeoffEventManager.WorkbookFilterChanged += new EventHandler<WorkbookFilterChangedEventArgs>(TakeoffEventManager_WorkbookFilterChanged);
                this.TakeoffCore.TakeoffEventManager.OnEntityUpdated += new EventHandler<UpdateEntityEventArgs>(TakeoffEventManager_OnEntityUpdated);
                this.TakeoffCore.TakeoffEventManager.MappingChanged += new EventHandler<MappingChangedEventArgs>(TakeoffEventManager_MappingChanged);
            }

        }       

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal when their
        /// target and method match. This list must stay in step with the subscriptions in ApplyTo.
        /// </summary>
        public override void Release()
        {
            base.Release();
             if (this.TakeoffCore != null)
             {
                this.TakeoffCore.TakeoffEventManager.OnRemarksModify -= new EventHandler<RemarksModifyEventArgs>(TakeoffEventManager_OnRemarksModify);
                this.TakeoffCore.TakeoffEventManager.OnNameModify -= new EventHandler<NameModifyEventArgs>(TakeoffEventManager_OnNameModify);
                this.TakeoffCore.TakeoffEventManager.OnWBSModify -= new EventHandler<WBSModifyEventArgs>(TakeoffEventManager_OnWBSModify);
                this.TakeoffCore.TakeoffEventManager.OnQuantityModify -= new EventHandler<QuantityModifyEventArgs>(TakeoffEventManager_OnQuantityModify);
                this.TakeoffCore.TakeoffEventManager.OnTakeoffValueModify -= new EventHandler<TakeoffValueModifyEventArgs>(TakeoffEventManager_OnTakeoffValueModify);
                this.TakeoffCore.TakeoffEventManager.ResetValue -= new EventHandler<ResetValueEventArgs>(TakeoffEventManager_ResetValue);

                this.TakeoffCore.TakeoffEventManager.WorkbookFilterChanged -= new EventHandler<WorkbookFilterChangedEventArgs>(TakeoffEventManager_WorkbookFilterChanged);
                this.TakeoffCore.TakeoffEventManager.OnEntityUpdated -= new EventHandler<UpdateEntityEventArgs>(TakeoffEventManager_OnEntityUpdated);
                this.TakeoffCore.TakeoffEventManager.MappingChanged -= new EventHandler<MappingChangedEventArgs>(TakeoffEventManager_MappingChanged);
             }
        }
        
        /// <summary>
        /// Builds the tooltip only for overridden properties that have both an original and an
        /// override value. It has up to three lines: original value, override value, and their
        /// difference, each followed by DataType. For example, override "12.5" over value "10"
        /// gives a difference of 2.5 in the three-decimal display format. An empty original value
        /// makes the difference equal the override itself. Any other case returns an empty string,
        /// which means no tooltip.
        /// </summary>
        public override string MakeToolTipText(TreeListCell cell)
        {
            Property property = cell.PropertyData;
            if (property.IsOverridden && property.Value != null && property.OverrideNativeValue != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(PropertiesPaletteResources.STR_TOOLTIP_ORIGINALVALUE + ":" + property.Value + " " + property.DataType);
                sb.AppendLine(PropertiesPaletteResources.STR_TOOLTIP_OVERRIDEVALUE + ":" + property.OverrideNativeValue + " " + property.DataType);
                // If either text does not parse as a double, the catch drops only the difference
                // line, and the first two lines are still returned.
                try
                {
                    double diff = double.Parse(property.OverrideNativeValue);
                    if (!string.IsNullOrEmpty(property.Value))
                    {
                        diff -= double.Parse(property.Value);
                    }
                    sb.AppendLine(PropertiesPaletteResources.STR_TOOLTIP_DIFFERENCE + ":" + diff.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces) + " " + property.DataType);
                }
                catch { }
                return sb.ToString();
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Decides whether an in-place editor may open, and if so may replace the shown number with
        /// its formula. Opening is refused while only the left mouse button is held, so a plain
        /// left click never starts editing. Missing focus ends the method without cancelling.
        /// Read-only cells are cancelled, as are the columns checked below.
        /// </summary>
        public override void OnShowingEditor(System.ComponentModel.CancelEventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.Left)
            {
                e.Cancel = true;
                return;
            }

            TakeoffTreeListColumn focusedColumn = PropertyControl.FocusedColumn as TakeoffTreeListColumn;
            DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = PropertyControl.FocusedNode;
            if (focusedColumn == null || focusedNode == null)
            {
                return;
            }

            TreeListCell cell = focusedNode.GetValue(focusedColumn) as TreeListCell;
            if (cell != null && cell.IsReadOnly)
            {
                e.Cancel = true;
                return;
            }

            // Unit sub-columns are created with an empty caption, so this blocks unit edits. The
            // WBS, Description and name columns of the multi layout are also blocked, while
            // Remarks stays editable.
            if (string.IsNullOrEmpty(focusedColumn.Caption) || (focusedColumn.IsTakeoffObjectExtraPropertyDataColumn &&
                (focusedColumn.Caption == PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN ||
                 focusedColumn.Caption == PropertiesPaletteResources.STR_NAMECOLUMN ||
                 focusedColumn.Caption == PropertiesPaletteResources.STR_WBSCOLUMN)))
            {
                e.Cancel = true;
                return;
            }

            // In the single layout, WBS and Description are rows rather than columns. Their Value
            // cell is blocked by reading the row's name cell.
            if (IsSingleObjectProperty &&
                focusedColumn.Caption == PropertiesPaletteResources.STR_VALUECOLUMN)
            {
                TreeListColumn nameColumn = PropertyControl.Columns[PropertiesPaletteResources.STR_NAMECOLUMN];
                if (nameColumn == null)
                {
                    return;
                }

                TreeListCell cell1 = focusedNode.GetValue(nameColumn) as TreeListCell;
                if (cell1 != null)
                {
                    if (cell1.ToString() == PropertiesPaletteResources.STR_WBSCOLUMN ||
                        cell1.ToString() == PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Get Takeoff Value to Detect whether it is a formula.
            IValue tkValue = cell.PropertyData.TakeoffValue;
            // Only quantity values can carry a formula. Every other value leaves the cell text as
            // it is.
            string s = null;
            if (tkValue is IQuantity)
            {
                IQuantity qt = tkValue as IQuantity;
                s = qt.Formula;
            }
            
            // The user then edits the formula instead of the computed number. OnHiddenEditor puts
            // the number back if the text is left unchanged.
            if (s != null)
            {
                cell.SetValue(s);
            }
        }

        /// <summary>
        /// Undoes the swap made in OnShowingEditor. If the cell still shows exactly the quantity's
        /// formula, it is reset to the current number (the override value when overridden,
        /// otherwise Value), formatted by DoubleToString, and the grid is repainted. Text that
        /// differs from the formula is left untouched.
        /// </summary>
        public override void OnHiddenEditor(System.EventArgs e)
        {
            TreeListColumn focusedColumn = PropertyControl.FocusedColumn;
            DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = PropertyControl.FocusedNode;
            if (focusedColumn == null || focusedNode == null)
            {
                return;
            }

            TreeListCell cell = focusedNode.GetValue(focusedColumn) as TreeListCell;
            if (cell != null)
            {
                IValue tkValue = cell.PropertyData.TakeoffValue;
                string s = null;
                double d = 0;
                if (tkValue is IQuantity)
                {
                    IQuantity qt = tkValue as IQuantity;
                    s = qt.Formula;
                    d = qt.IsOverridden ? qt.OverrideValue : qt.Value;
                }

                if (s != null && s == cell.ToString())
                {
                    cell.SetValue(DoubleToString(d));
                    PropertyControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Pushes each entity's new remarks text into the grid. The remarks caption is passed both
        /// as the multi-layout column and as the single-layout row name, so one call covers both
        /// layouts. A null entity collection does nothing.
        /// </summary>
        public void OnUpdateRemarks(RemarksModifyEventArgs e)
        {
            if (e.TakeoffEntities != null)
            {
                var rows = PropertyControl.ViewInfo.RowsInfo.Rows;
                foreach (ITakeoffEntity ent in e.TakeoffEntities)
                {
                    SetCellValue(ent, PropertiesPaletteResources.STR_REMARKSCOLUMN, PropertiesPaletteResources.STR_REMARKSCOLUMN, ent.Remarks);                    
                }
            }
        }
        
        #endregion

        #region UI Updater
        /// <summary>
        /// When init for takeoff Object.
        /// </summary>
        /// <param name="propCol"></param>
        protected override void CreateColumns(ICollection<PropertiesCollection> propCol)
        {
            // BeginUpdate and EndUpdate are paired in try/finally, so the control is unlocked even
            // if building a column throws. Sorting, columns and nodes are all cleared first so no
            // part of the previous layout remains.
            PropertyControl.BeginUpdate();
            try
            {
                PropertyControl.ClearSorting();
                PropertyControl.Columns.Clear();                                   
                PropertyControl.Nodes.Clear();
                // Zero or one collection gives the two-column Name/Value layout, plus the unit
                // sub-column added by AddColumnWithUnitColumn.
                if (propCol.Count <= 1)
                {
                    PropertyControl.AppendColumn(PropertiesPaletteResources.STR_NAMECOLUMN, PropertiesPaletteResources.STR_NAMECOLUMN, false);
                    this.AddColumnWithUnitColumn(PropertiesPaletteResources.STR_VALUECOLUMN);
                }
                else
                {
                    TakeoffTreeListColumn wbsColumn = this.PropertyControl.AppendColumn(PropertiesPaletteResources.STR_WBSCOLUMN, PropertiesPaletteResources.STR_WBSCOLUMN, true) as TakeoffTreeListColumn;
                    // The extra-property flag is what FillDataForMultiObjectProperties uses to
                    // place name, WBS and remarks by caption. OnShowingEditor uses the same flag
                    // to block WBS and Description edits.
                    wbsColumn.IsTakeoffObjectExtraPropertyDataColumn = true;

                    // Only names shared by the collections get a value/unit column pair, in the
                    // order GetCommonPropertyNames returns them.
                    StringCollection dataNames = this.GetCommonPropertyNames(propCol);

                    TakeoffTreeListColumn nameColumn = this.PropertyControl.AppendColumn(PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN, PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN, true) as TakeoffTreeListColumn;
                    nameColumn.IsTakeoffObjectExtraPropertyDataColumn = true;

                    foreach (string name in dataNames)
                    {
                        this.AddColumnWithUnitColumn(name);
                    }

                    TakeoffTreeListColumn remarkColumn = this.PropertyControl.AppendColumn(PropertiesPaletteResources.STR_REMARKSCOLUMN, PropertiesPaletteResources.STR_REMARKSCOLUMN, true) as TakeoffTreeListColumn;
                    remarkColumn.IsTakeoffObjectExtraPropertyDataColumn = true;
                    // Remarks uses the same repository editor that AddColumnWithUnitColumn
                    // attaches to value columns.
                    remarkColumn.ColumnEdit = this.PropertyControl.RepositoryItems[PropertyEditorFunctor_EditorName];
                }
            }
            finally
            {
                PropertyControl.EndUpdate();
            }
        }

        /// <summary>
        /// Used when select "one" or "more" object, and the object has only one type(layer).
        /// </summary>
        protected override void FillDataForSingleObjectProperties(ICollection<PropertiesCollection> propCol)
        {
            // Runs only for exactly one collection; any other count leaves the grid as it is.
            if (propCol == null || propCol.Count != 1)
            {
                return;
            }

            // fills each property into the tree list                                                               
            if (propCol != null)
            {
                foreach (PropertiesCollection collection in propCol)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = PropertyControl.Nodes.ParentNode;
                    TreeListCell wbsCell = null;     // wbs
                    TreeListCell wbsCell1 = null;
                    TreeListCell nameCell = null;    // name
                    TreeListCell nameCell1 = null;
                    TreeListCell remarkCell = null; // remark
                    TreeListCell remarkCell1 = null;

                    // Three fixed rows (WBS, Description, Remarks) are added first, each with a
                    // placeholder value property. They therefore always appear at the top, even if
                    // the collection lacks the matching property.
                    PropertyControl.AppendNode(
                        new TreeListCell[] 
                        {
                            //Init with a default/empty value
                            wbsCell = new TreeListCell(new Property(PropertiesPaletteResources.STR_WBSCOLUMN)),     // wbs
                            wbsCell1 = new TreeListCell(new Property(), PropertyField.Value),
                        }, parentNode);

                    PropertyControl.AppendNode(
                        new TreeListCell[] 
                        {
                            //Init with a default/empty value
                            nameCell = new TreeListCell(new Property(PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN)),    // name
                            nameCell1 = new TreeListCell(new Property(), PropertyField.Value),
                        }, parentNode);

                    PropertyControl.AppendNode(
                        new TreeListCell[] 
                        {
                            // Init with a default/empty value
                            remarkCell = new TreeListCell(new Property(PropertiesPaletteResources.STR_REMARKSCOLUMN)), // remark
                            remarkCell1 = new TreeListCell(new Property(), PropertyField.Value),
                        }, parentNode);

                    // Name, WBS and remarks properties fill the fixed rows and never get a generic
                    // row of their own. Every other property gets a Name/Value/Unit row in
                    // collection order.
                    foreach (Property prop in collection)
                    {
                        if (prop.IsTakeoffObjectExtraPropertyData)
                        {
                            if (prop.Name == Property.TakeoffObjectName)
                            {
                                nameCell1.PropertyData = prop;
                                // The caption cell copies the Tag and Owner of the data it labels.
                                // Owner leads to the collection whose Tag is the entity, and
                                // SaveProperties and IsValidFormulaQuantity both rely on that
                                // link.
                                nameCell.PropertyData.Tag = prop.Tag;
                                nameCell.PropertyData.Owner = prop.Owner;
                            }
                            else if (prop.Name == Property.TakeoffObjectWBS)
                            {
                                wbsCell1.PropertyData = prop;
                                wbsCell.PropertyData.Tag = prop.Tag;
                                wbsCell.PropertyData.Owner = prop.Owner;
                            }
                            else if (prop.Name == Property.TakeoffObjectRemarks)
                            {
                                remarkCell1.PropertyData = prop;
                                remarkCell.PropertyData.Tag = prop.Tag;
                                remarkCell.PropertyData.Owner = prop.Owner;
                            }

                            continue;
                        }

                        // Overridden properties display the override native value. SaveProperties
                        // reads DisplayField, so an edit in such a cell becomes an override change
                        // rather than a value change.
                        PropertyControl.AppendNode(
                            new TreeListCell[] 
                                {
                                    new TreeListCell(prop, PropertyField.Name),
                                    new TreeListCell(prop, prop.IsOverridden ? PropertyField.OverideNativeValue : PropertyField.Value),
                                    new TreeListCell(prop, PropertyField.NativeUnits)
                                }, parentNode);
                    }
                    break;  //After process, no need to do again
                }
            }  
          
            // Column widths come from the stored single-layout width info. Expanding all nodes and
            // clearing the selection leaves no row selected after a rebuild.
            this.UpdateColumnsWidth(this.SingleLevelColumnsInfo);
            PropertyControl.ExpandAll();
            PropertyControl.Selection.Clear();
        }

        /// <summary>
        /// Used when select "one" or "more" object, but the object has more than one type(layer).
        /// </summary>
        /// <param name="objDesignProperties"></param>
        protected override void FillDataForMultiObjectProperties(ICollection<PropertiesCollection> objDesignProperties)
        {
            // Builds one grid row per non-empty collection. First it records a key for each column
            // position: the field name for extra columns and the caption for all others. It also
            // records where Description, WBS and Remarks sit. Each row starts with one empty cell
            // per column, so the row array matches the column count and is passed to AppendNode by
            // position.
            int wbsColumnAbsoluteIndex = -1;
            int nameColumnAbsoluteIndex = -1;
            int remarkColumnAbsoluteIndex = -1;
            StringCollection columnNames = new StringCollection();
            int columnCounts = this.PropertyControl.Columns.Count;

            foreach (TreeListColumn column in this.PropertyControl.Columns)
            {
                TakeoffTreeListColumn customColumn = column as TakeoffTreeListColumn;
                if (customColumn != null && customColumn.IsTakeoffObjectExtraPropertyDataColumn)
                {
                    columnNames.Add(column.FieldName);

                    if (customColumn.Caption == PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN)
                    {
                        nameColumnAbsoluteIndex = customColumn.AbsoluteIndex;
                    }
                    else if (customColumn.Caption == PropertiesPaletteResources.STR_WBSCOLUMN)
                    {
                        wbsColumnAbsoluteIndex = customColumn.AbsoluteIndex;
                    }
                    else if (customColumn.Caption == PropertiesPaletteResources.STR_REMARKSCOLUMN)
                    {
                        remarkColumnAbsoluteIndex = customColumn.AbsoluteIndex;
                    }
                }
                else
                {
                    columnNames.Add(column.Caption);
                }
            }

            // Empty collections produce no row at all.
            foreach (PropertiesCollection propCol in objDesignProperties)
            {
                if (propCol.Count > 0)
                {
                    ArrayList taggedCols = new ArrayList();
                    for (int i = 0; i < columnCounts; i++)
                    {
                        taggedCols.Add(new TreeListCell());
                    }

                    // fills each property into the tree list
                    foreach (Property prop in propCol)
                    {
                        // Extra properties go only to the recorded Description, WBS or Remarks
                        // position. If the column is absent, the index stays -1 and the property
                        // is dropped.
                        if (prop.IsTakeoffObjectExtraPropertyData)
                        {
                            TreeListCell cell = null;

                            if (prop.Name == Property.TakeoffObjectName && nameColumnAbsoluteIndex >= 0)
                            {
                                cell = taggedCols[nameColumnAbsoluteIndex] as TreeListCell;
                            }
                            else if (prop.Name == Property.TakeoffObjectWBS && wbsColumnAbsoluteIndex >= 0)
                            {
                                cell = taggedCols[wbsColumnAbsoluteIndex] as TreeListCell;
                            }
                            else if (prop.Name == Property.TakeoffObjectRemarks && remarkColumnAbsoluteIndex >= 0)
                            {
                                cell = taggedCols[remarkColumnAbsoluteIndex] as TreeListCell;
                            }

                            if (cell != null)
                            {
                                cell.PropertyData = prop;
                                cell.DisplayField = PropertyField.Value;
                            }

                            continue;
                        }

                        // A property whose name matches no column key gives -1 and is skipped. For
                        // example, with Area's value column at position 2, the value cell goes to
                        // 2 and the unit cell to 3.
                        int index = columnNames.IndexOf(prop.Name);
                        if (index >= 0 && index < columnCounts)
                        {
                            TreeListCell cell = taggedCols[index] as TreeListCell;
                            cell.PropertyData = prop;
                            cell.DisplayField = prop.IsOverridden ? PropertyField.OverideNativeValue : PropertyField.Value;
                            // We think the unit column is the next one of value column.
                            if (index + 1 < columnCounts)
                            {
                                cell = taggedCols[index + 1] as TreeListCell;
                                cell.PropertyData = prop;
                                cell.DisplayField = PropertyField.NativeUnits;
                            }
                        }
                    }
                    DevExpress.XtraTreeList.Nodes.TreeListNode node = this.PropertyControl.AppendNode(taggedCols.ToArray(), null);
                    // The collection is stored on the node. UpdateMultiObjectProperty finds an
                    // entity's row by comparing that collection's Tag with the entity.
                    node.Tag = propCol;
                }
            }

            // Best fit runs first and the stored multi-layout widths are applied after it, in that
            // order.
            this.PropertyControl.BestFitColumns();
            this.UpdateColumnsWidth(this.MultiLevelColumnsInfo);

            this.PropertyControl.ExpandAll();
            this.PropertyControl.Selection.Clear();
        }
        #endregion

        #region Returned By Manual Change
        /// <summary>
        /// Turns the edited cells into one undoable command. A null dictionary, null cells and
        /// read-only cells are skipped. Each remaining cell yields an original/new pair of
        /// InstanceDwfProperty. DisplayField decides which constructor slot carries the text: the
        /// second slot for Value, the fourth for the override native value, and the sixth for
        /// units. Any other display field, such as Name, yields no record. When at least one record
        /// exists, all of them go out together in one TakeoffPropertyModifyCmd, so a batch of edits
        /// reaches OnCommandEvent as a single command.
        /// </summary>
        protected override void SaveProperties(IDictionary<TreeListCell, string> cell2NewValueDic)
        {
            if (cell2NewValueDic == null)
            {
                return;
            }

            List<PropertyValueModifyCmd.PropertyChangedData> undoCmdDataList = new List<PropertyValueModifyCmd.PropertyChangedData>();
            foreach (KeyValuePair<TreeListCell, string> pair in cell2NewValueDic)
            {
                TreeListCell cell = pair.Key;
                if (cell == null || cell.IsReadOnly)
                {
                    continue;
                }
                
                Property orgProp = pair.Key.PropertyData;                
                InstanceDwfProperty newDwfProp = null, orgDwfProp= null;               
                switch (cell.DisplayField)
                {                    
                    case PropertyField.Value:           
                        orgDwfProp = new InstanceDwfProperty(orgProp.Name, orgProp.Value, null, null, null, null, null);
                        newDwfProp = new InstanceDwfProperty(orgProp.Name, pair.Value, null, null, null, null, null);
                        break;
                    case PropertyField.OverideNativeValue:  
                        orgDwfProp = new InstanceDwfProperty(orgProp.Name, null, null, orgProp.OverrideNativeValue, null, null, null);
                        newDwfProp = new InstanceDwfProperty(orgProp.Name, null, null, pair.Value, null, null, null);
                        break;
                    case PropertyField.NativeUnits:     
                        orgDwfProp = new InstanceDwfProperty(orgProp.Name, null, null, null, null, orgProp.DataType, null);
                        newDwfProp = new InstanceDwfProperty(orgProp.Name, null, null, null, null, pair.Value, null);
                        break;
                }

                if (newDwfProp != null && orgDwfProp != null)
                {
                    PropertyValueModifyCmd.PropertyChangedData data = new PropertyValueModifyCmd.PropertyChangedData();
                    // The cell's ID identifies the property set the change applies to.
                    data.AggregatePropertySetID = cell.ID;
                    data.NewProperty = newDwfProp;
                    data.OriginalProprty = orgDwfProp;
                    data.PropField = cell.DisplayField;

                    if (cell.PropertyData != null)
                    {
                        // The entity is reached through Owner, then the collection, then its Tag,
                        // the link FillData sets up. When that link is missing, the record is
                        // still added without an entity.
                        PropertiesCollection pc = cell.PropertyData.Owner as PropertiesCollection;
                        if (pc != null)
                        {
                            ITakeoffEntity entity = pc.Tag as ITakeoffEntity;
                            if (entity != null)
                            {
                                data.TakeoffEntity = entity;
                            }
                        }
                    }

                    undoCmdDataList.Add(data);
                }
            }
            
            if (undoCmdDataList.Count > 0)
            {
                AUndoableCommand undoCmd = new TakeoffPropertyModifyCmd(this.TakeoffCore.TakeoffInstance, undoCmdDataList);
                this.TakeoffCore.OnCommandEvent(undoCmd);
            }
        }
        
        /// <summary>
        /// Remarks accept any text. Quantity cells accept only a formula that ValidateFormula
        /// passes. Any other cell must be a number according to StringHelper.IsNumber, and
        /// negatives are rejected unless IsDimension matches. For example, "-3" in Area passes,
        /// "-3" in a non-dimension property fails, and "abc" fails. Only the numeric path shows the
        /// positive-number alert and puts focus back on the grid; a rejected formula shows
        /// ValidateFormula's own message, if any.
        /// </summary>
        protected override bool OnValidateEditValue(string zNewValue, TreeListCell cell)
        {
            if (IsRemark(cell))
            {
                return true;
            }
            
            if (IsQuantity(cell))
            {
                if (IsValidFormulaQuantity(cell, zNewValue))
                {
                    return true;
                }

                return false;
            }

            double result = 0d;
            bool bIsNumber = StringHelper.IsNumber(zNewValue, out result);
            if (bIsNumber && result < 0
                && !IsDimension(cell))
            {
                bIsNumber = false;
            }

            if (!bIsNumber)
            {
                ErrMsgReporter.ShowExcliamMsgBox(PropertiesPaletteResources.STR_ALERT_POSITIVE_NUMBER_NEEDED);
                PropertyControl.Focus();
            }
            return bIsNumber;
        }      
        #endregion

        #region Utils
        /// <summary>
        /// Matches the trimmed property name against the seven dimension captions, the same set
        /// ValueTypeToLocalString produces.
        /// </summary>
        private static bool IsDimension(TreeListCell cell)
        {
            if (cell == null)
            {
                return false;
            }

            if (cell.PropertyData != null && cell.PropertyData.Name != null)
            {
                string fName = cell.PropertyData.Name.Trim();
                if (fName == PropertiesPaletteResources.STR_COUNTCOLUMN ||
                    fName == PropertiesPaletteResources.STR_LENGTHCOLUMN ||
                    fName == PropertiesPaletteResources.STR_HEIGHTCOLUMN ||
                    fName == PropertiesPaletteResources.STR_AREACOLUMN ||
                    fName == PropertiesPaletteResources.STR_PERIMETERCOLUMN ||
                    fName == PropertiesPaletteResources.STR_THICKNESSCOLUMN ||
                    fName == PropertiesPaletteResources.STR_VOLUMECOLUMN)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A cell counts as a remark when its trimmed property name equals
        /// Property.TakeoffObjectRemarks. Null cells, null data and null names return false.
        /// </summary>
        private static bool IsRemark(TreeListCell cell)
        {
            if (cell == null)
            {
                return false;
            }

            if (cell.PropertyData != null && cell.PropertyData.Name != null)
            {
                string fName = cell.PropertyData.Name.Trim();
                if (fName == Property.TakeoffObjectRemarks)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recognises the two quantity rows by their trimmed, localized captions. Null cells, null
        /// data and null names return false.
        /// </summary>
        private static bool IsQuantity(TreeListCell cell)
        {
            if (cell == null)
            {
                return false;
            }

            if (cell.PropertyData != null && cell.PropertyData.Name != null)
            {
                string fName = cell.PropertyData.Name.Trim();
                if (fName == PropertiesPaletteResources.STR_QUANTITY1 ||
                    fName == PropertiesPaletteResources.STR_QUANTITY2)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The owning collection must be tagged with an entity; otherwise the value is rejected.
        /// The property name then picks Quantity1 or Quantity2. That quantity's current formula is
        /// fetched and passed to ValidateFormula as the old value. A name matching neither quantity
        /// returns false.
        /// </summary>
        private static bool IsValidFormulaQuantity(TreeListCell cell, string qvalue)
        {
            if (cell == null)
            {
                return false;
            }

            if (cell.PropertyData != null && cell.PropertyData.Name != null)
            {
                PropertiesCollection pc = cell.PropertyData.Owner as PropertiesCollection;
                if (pc == null)
                {
                    return false;
                }
                ITakeoffEntity entity = pc.Tag as ITakeoffEntity;
                if (entity == null)
                {
                    return false;
                }

                string fName = cell.PropertyData.Name.Trim();
                if (fName == PropertiesPaletteResources.STR_QUANTITY1)
                {
                    TakeoffQuantityType type = TakeoffQuantityType.Quantity1;
                    string formula = GetQuatityFormula(entity, type);
                    if (ValidateFormula(qvalue, entity, formula))
                    {
                        return true;
                    }                 
                }
                else if (fName == PropertiesPaletteResources.STR_QUANTITY2)
                {
                    TakeoffQuantityType type = TakeoffQuantityType.Quantity2;
                    string formula = GetQuatityFormula(entity, type);
                    if (ValidateFormula(qvalue, entity, formula))
                    {
                        return true;
                    }   
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for null input and for text that, after the leading "=" are removed,
        /// equals the current formula. An unchanged entry is therefore never accepted. Empty text
        /// after stripping (for example a lone "=") returns true without parsing. Anything else
        /// must parse, with the value-type names and the entity's object property names as the only
        /// tokens. On a parse failure the first error message is shown and false is returned.
        /// Example: "=Area*2" is stripped to "Area*2", compared with the old formula, and then
        /// parsed.
        /// </summary>
        public static bool ValidateFormula(object formulaObject, ITakeoffEntity entity, string oldFormula)
        {
            if (formulaObject == null)
            {
                return false;
            }

            string formula = formulaObject.ToString();

            if (formula == null)
            {
                return false;
            }

            formula = formula.TrimStart(FormulaPrefix.ToCharArray());

            if (string.Equals(formula, oldFormula))
            {
                return false;
            }

            if (formula == string.Empty)
            {
                return true;
            }

            Collection<string> errmessage = new Collection<string>();
            Autodesk.Takeoff.Formula.Formula f = new Autodesk.Takeoff.Formula.Formula();
            
            ReadOnlyCollection<string> objectProperties =
                (new List<string>(GetAllObjectPropertyNames(entity))).AsReadOnly();

            // Tokens allowed in the expression are the names of all takeoff value types except
            // Undefined, plus the entity's object property names.
            if (!f.SetExpression(formula, GetQTOValues().AsReadOnly(), objectProperties, ref errmessage))
            {
                ErrMsgReporter.ShowExcliamMsgBox(errmessage[0]);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Undefined is left out so it can never be used as a token in a formula.
        /// </summary>
        private static List<string> GetQTOValues()
        {
            // The token list follows the declaration order of TakeoffValueType and uses the text
            // from TakeoffValueConverter.ValueTypeToString.
            List<string> list = new List<string>();
            foreach (TakeoffValueType type in System.Enum.GetValues(typeof(TakeoffValueType)))
            {
                if (type == TakeoffValueType.Undefined)
                {
                    continue;
                }

                string token = TakeoffValueConverter.ValueTypeToString(type);
                list.Add(token);
            }
            return list;
        }

        /// <summary>
        /// A null entity gives an empty list. Otherwise the entity's own list is returned rather
        /// than the new one.
        /// </summary>
        private static IList<string> GetAllObjectPropertyNames(ITakeoffEntity entity)
        {
            IList<string> list = new List<string>();
            if (entity == null)
            {
                return list;
            }

            IList<string> names = entity.GetAllObjectPropertyNames();
            return names;
        }

        /// <summary>
        /// Returns the text that counts as the current formula of one quantity, or an empty string
        /// when there is no entity or quantity. A type other than the two quantities falls back to
        /// Quantity1.
        /// </summary>
        public static string GetQuatityFormula(ITakeoffEntity entity, TakeoffQuantityType type)
        {
            string formula = string.Empty;
            if (entity == null)
            {
                return formula;
            }

            IQuantity qt = entity.Quantity1;
            if (type == TakeoffQuantityType.Quantity1)
            {
                qt = entity.Quantity1;
            }
            else if (type == TakeoffQuantityType.Quantity2)
            {
                qt = entity.Quantity2;
            }

            if (qt == null)
            {
                return formula;
            }

            // For a non-component item whose quantity is not overridden, the number itself stands
            // in for the formula. With Value 12.5 the result is "12.5" (default ToString, not the
            // three-decimal format), so typing "=12.5" counts as unchanged. NaN or infinity leaves
            // an empty string. All other cases use the Formula property as it is.
            if (entity is ITakeoffItem && !(entity is ITakeoffComponent) && !qt.IsOverridden)
            {
                //Formula string of Linear Item is null, if the quantity is not set to override.
                if (!double.IsNaN(qt.Value) && !double.IsInfinity(qt.Value))
                {
                    formula = qt.Value.ToString();
                }
            }
            else
            {
                formula = qt.Formula;
            }
            return formula;
        }

        /// <summary>
        /// Unit sub-columns have an empty caption and nothing meaningful to sort on. Sorting on
        /// them instead compares the first other child under the same parent column, using
        /// NaturalOrderStringComparer on the cells' display text. No result is set when that
        /// sibling already has the requested sort order, when there is no sibling, or when either
        /// cell is missing. Captioned columns use the base comparison, and a null column is
        /// ignored.
        /// </summary>
        protected override void DoCompareNodeValues(DevExpress.XtraTreeList.CompareNodeValuesEventArgs e)
        {
            if (e.Column != null && string.IsNullOrEmpty(e.Column.Caption))
            {
                TakeoffTreeListColumn parentCol = e.Column as TakeoffTreeListColumn;
                if (parentCol != null && parentCol.Parent != null)
                {
                    ReadOnlyCollection<TakeoffTreeListColumn> childCols = parentCol.Parent.ChildColumns;
                    if (childCols != null)
                    {
                        TakeoffTreeListColumn anotherChildCol = null;
                        foreach (TakeoffTreeListColumn childCol in childCols)
                        {
                            if (childCol != parentCol)
                            {
                                anotherChildCol = childCol;
                                break;
                            }
                        }

                        if (anotherChildCol != null)
                        {
                            if (anotherChildCol.SortOrder == e.SortOrder)
                            {
                                return;
                            }

                            TreeListCell aCell = e.Node1.GetValue(anotherChildCol) as TreeListCell;
                            TreeListCell bCell = e.Node2.GetValue(anotherChildCol) as TreeListCell;
                            if (aCell != null && bCell != null)
                            {
                                e.Result = (int)NaturalOrderStringComparer.CompareStrings(aCell.ToString(), bCell.ToString()); 
                                return;
                            }
                        } 
                    }
                }
            }
            else if (e.Column != null)
            {
                base.DoCompareNodeValues(e);
            }
        }
        #endregion

        #region TakeoffEvents Handling
        private void TakeoffEventManager_OnRemarksModify(object sender, RemarksModifyEventArgs e)
        {
            this.OnUpdateRemarks(e);
        }

        /// <summary>
        /// In the single layout, the row is found in the Name column under the Description caption.
        /// In the multi layout, it is found in the Description column. Only takeoff objects are
        /// updated, followed by one repaint.
        /// </summary>
        void TakeoffEventManager_OnNameModify(object sender, NameModifyEventArgs e)
        {
            string nameCol = PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN;
            string nameKey = this.IsSingleObjectProperty ? PropertiesPaletteResources.STR_NAMECOLUMN : nameCol;
            foreach (ITakeoffEntity ent in e.TakeoffEntities)
            {
                if (ent is ITakeoffObject)
                {
                    this.SetCellValue(ent, nameKey, nameCol, ent.Name);
                }
            }
            this.PropertyControl.Refresh();
        }

        /// <summary>
        /// Same lookup as the name handler, but for WBS. The text written is the concatenated WBS
        /// from ConcatenatedWBS, and no repaint follows.
        /// </summary>
        void TakeoffEventManager_OnWBSModify(object sender, WBSModifyEventArgs e)
        {
            //only children wbsValue is changed, no need to refresh all.
            string wbsCol = PropertiesPaletteResources.STR_WBSCOLUMN;
            string wbsKey = this.IsSingleObjectProperty ? PropertiesPaletteResources.STR_NAMECOLUMN : wbsCol;
            foreach (ITakeoffEntity ent in e.TakeoffEntities)
            {
                if (ent is ITakeoffObject)
                {
                    this.SetCellValue(ent, wbsKey, wbsCol, ConcatenatedWBS.getConcatenatedWBS(ent));
                }
            }
        }

        /// <summary>
        /// An item's change is applied to each of its children. Any other entity is treated as an
        /// object. ModifyQuantity ignores the null that a failed cast gives, so non-objects are
        /// skipped.
        /// </summary>
        void TakeoffEventManager_OnQuantityModify(object sender, QuantityModifyEventArgs e)
        {
            foreach (KeyValuePair<ITakeoffEntity, TakeoffQuantityType> pair in e.TakeoffEntities)
            {
                if (pair.Key is ITakeoffItem)
                {
                    //Before only first child get refreshed, fix it.
                    foreach (ITakeoffEntity childenEntity in pair.Key.Children)
                    {
                        this.ModifyQuantity(pair.Value, childenEntity as ITakeoffObject);
                    }
                }
                else
                {
                    this.ModifyQuantity(pair.Value, pair.Key as ITakeoffObject);
                }
            }
        }

        /// <summary>
        /// A workbook filter change only repaints the grid; no cell values are rewritten.
        /// </summary>
        void TakeoffEventManager_WorkbookFilterChanged(object sender, WorkbookFilterChangedEventArgs e)
        {
            this.PropertyControl.Refresh();
        }

        /// <summary>
        /// For each changed takeoff object, every dimension the event reports is rewritten, and
        /// then both quantities. Non-objects are skipped. One repaint follows the whole loop.
        /// </summary>
        void TakeoffEventManager_ResetValue(object sender, ResetValueEventArgs e)
        {
            ICollection<ITakeoffEntity> changedEntities = e.AllChangedEntities;
            foreach (ITakeoffEntity entity in changedEntities)
            {
                if (!(entity is ITakeoffObject))
                {
                    continue;
                }

                ICollection<TakeoffValueType> dimensionTypes = e.GetDimensionTypes(entity);
                if (dimensionTypes != null)
                {
                    foreach (TakeoffValueType valueType in dimensionTypes)
                    {
                        this.UpdateValueProperty(entity, valueType);
                    }
                }

                this.ModifyQuantity(TakeoffQuantityType.Quantity1, entity as ITakeoffObject);
                this.ModifyQuantity(TakeoffQuantityType.Quantity2, entity as ITakeoffObject);
            }
            this.PropertyControl.Refresh();
        }

        /// <summary>
        /// Null keys are skipped. The item check comes first, so an entity that is both an item and
        /// an object is handled through its children. Nothing is repainted here.
        /// </summary>
        void TakeoffEventManager_OnEntityUpdated(object sender, UpdateEntityEventArgs e)
        {
            IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> changedItems = e.ChangedItems;
            if (changedItems == null || changedItems.Count < 1)
            {
                return;
            }

            foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffValueType>> pair in changedItems)
            {
                if (pair.Key == null)
                {
                    continue;
                }

                if (pair.Key is ITakeoffItem)
                {
                    this.UpdateTakeoffItem(pair.Key, pair.Value);
                }
                else if (pair.Key is ITakeoffObject)
                {
                    this.UpdateTakeoffObject(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Each mapping entry's dimension name is turned into a value type and that value is
        /// rewritten. Both quantities follow for every object, then one repaint at the end.
        /// </summary>
        void TakeoffEventManager_MappingChanged(object sender, MappingChangedEventArgs e)
        {
            ICollection<ITakeoffObject> takeoffObjects = e.TakeoffObjects;
            if (takeoffObjects == null)
            {
                return;
            }

            foreach (ITakeoffObject takeoffObj in takeoffObjects)
            {
                IList<TeltaTro> teltaTros = e.GetTeltaTro(takeoffObj);
                if (teltaTros != null)
                {
                    foreach (TeltaTro teltaTro in teltaTros)
                    {
                        TakeoffValueType valueType = DimensionNames.DimensionNameToValueType(teltaTro.DimensionName);
                        this.UpdateValueProperty(takeoffObj, valueType);
                    }
                }

                this.ModifyQuantity(TakeoffQuantityType.Quantity1, takeoffObj);
                this.ModifyQuantity(TakeoffQuantityType.Quantity2, takeoffObj);
            }
            this.PropertyControl.Refresh();
        }

        /// <summary>
        /// The same value-type collection from the event is passed to every child.
        /// UpdateTakeoffObject adds to it, so from the second child on it already contains Area and
        /// Volume.
        /// </summary>
        void UpdateTakeoffItem(ITakeoffEntity entity, ICollection<TakeoffValueType> valueTypeList)
        {
            if (entity == null || !(entity is ITakeoffItem) || entity.Children == null)
            {
                return;
            }

            foreach (ITakeoffEntity child in entity.Children)
            {
                if (child != null && child is ITakeoffObject)
                {
                    this.UpdateTakeoffObject(child, valueTypeList);
                }
            }
        }

        /// <summary>
        /// An empty or null type list does nothing, and the quantities are not touched either.
        /// Otherwise Area and Volume are always added to the caller's collection, so a change of
        /// {Length} refreshes {Length, Area, Volume}, and both quantities are refreshed after the
        /// values.
        /// </summary>
        void UpdateTakeoffObject(ITakeoffEntity entity, ICollection<TakeoffValueType> valueTypeList)
        {
            if (!(entity is ITakeoffObject))
            {
                return;
            }

            if (valueTypeList == null || valueTypeList.Count < 1)
            {
                return;
            }

            if (!valueTypeList.Contains(TakeoffValueType.Area))
            {
                valueTypeList.Add(TakeoffValueType.Area);
            }
            if (!valueTypeList.Contains(TakeoffValueType.Volume))
            {
                valueTypeList.Add(TakeoffValueType.Volume);
            }

            foreach (TakeoffValueType valueType in valueTypeList)
            {
                this.UpdateValueProperty(entity, valueType);
            }

            this.ModifyQuantity(TakeoffQuantityType.Quantity1, entity as ITakeoffObject);
            this.ModifyQuantity(TakeoffQuantityType.Quantity2, entity as ITakeoffObject);
        }

        /// <summary>
        /// Only takeoff objects are handled. Each reported value type is rewritten, then both
        /// quantities, then the grid is repainted.
        /// </summary>
        void TakeoffEventManager_OnTakeoffValueModify(object sender, TakeoffValueModifyEventArgs e)
        {
            ITakeoffObject takeoffObj = e.TakeoffEntity as ITakeoffObject;
            if (takeoffObj == null)
            {
                return;
            }

            foreach (TakeoffValueType valueType in e.Types)
            {
                this.UpdateValueProperty(takeoffObj, valueType);
            }

            this.ModifyQuantity(TakeoffQuantityType.Quantity1, takeoffObj);
            this.ModifyQuantity(TakeoffQuantityType.Quantity2, takeoffObj);
            this.PropertyControl.Refresh();
        }

        /// <summary>
        /// Maps the type to its grid caption. Types outside ValueTypeToLocalString's switch give an
        /// empty caption that matches no row or column. A null value from the entity skips the
        /// update.
        /// </summary>
        void UpdateValueProperty(ITakeoffEntity entity, TakeoffValueType valueType)
        {
            string propertyName = this.ValueTypeToLocalString(valueType);
            IOverridableValue value = entity.GetValue(valueType);
            if (value == null)
            {
                return;
            }

            if (this.IsSingleObjectProperty)
            {
                this.UpdateSingleObjectProperty(propertyName, entity, value);
            }
            else
            {
                this.UpdateMultiObjectProperty(propertyName, entity, value);
            }
        }

        /// <summary>
        /// Picks the caption and quantity for the requested type. When either is missing, nothing
        /// is written. The row lookup and formatting are left to the layout-specific update
        /// methods.
        /// </summary>
        void ModifyQuantity(TakeoffQuantityType qtyType, ITakeoffObject takeoffObj)
        {
            if (takeoffObj == null)
            {
                return;
            }

            string quantityCaption = null;
            IQuantity quantity = null;

            switch(qtyType)
            {
                case TakeoffQuantityType.Quantity1 :
                    quantityCaption = PropertiesPaletteResources.STR_QUANTITY1;
                    quantity = takeoffObj.Quantity1;
                    break;
                case TakeoffQuantityType.Quantity2:
                    quantityCaption = PropertiesPaletteResources.STR_QUANTITY2;
                    quantity = takeoffObj.Quantity2;
                    break;
            }
            
            if (quantityCaption != null && quantity != null)
            {
                double d =  quantity.IsOverridden ? quantity.OverrideValue : quantity.Value;
                string result = d.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces);

                if (this.IsSingleObjectProperty)
                {
                    this.UpdateSingleObjectProperty(quantityCaption, takeoffObj, quantity);
                }
                else
                {
                    this.UpdateMultiObjectProperty(quantityCaption, takeoffObj, quantity);
                }               
            }
        }

        /// <summary>
        /// In this case properties is designed as:
        /// Name,value, unit, Name,value,unit ...
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="entity"></param>
        /// <param name="takeoffValue"></param>
        void UpdateMultiObjectProperty(string propertyName, ITakeoffEntity entity, IValue takeoffValue)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNodes nodes = PropertyControl.Nodes;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                if (node == null)
                {
                    continue;
                }

                PropertiesCollection collection = node.Tag as PropertiesCollection;
                if (collection == null)
                {
                    continue;
                }

                ITakeoffEntity collectionBoundTkEntity = collection.Tag as ITakeoffEntity;
                if (collectionBoundTkEntity == null
                    || collectionBoundTkEntity != entity)
                {
                    continue;
                }


                bool isDone = false;
                TreeListColumn valueTreeColumn = PropertyControl.Columns[propertyName];
                if (valueTreeColumn != null)
                {
                    TreeListCell valueCell = node.GetValue(valueTreeColumn) as TreeListCell;
                    if (valueCell != null)
                    {
                        this.SetCellValue(valueCell, takeoffValue);
                        isDone = true;
                    }
                }

                string unitCaption = this.UniqueColumnName("Unit", propertyName);
                TreeListColumn unitTreeColumn = PropertyControl.Columns[unitCaption];
                if (unitTreeColumn != null)
                {
                    TreeListCell unitCell = node.GetValue(unitTreeColumn) as TreeListCell;
                    if (unitCell != null && takeoffValue != null && takeoffValue.UomAbbreviation != null)
                    {
                        unitCell.SetValue(takeoffValue.UomAbbreviation);
                        isDone = true;
                    }
                }

                if (isDone)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// In this case properties is designed as:
        /// Name...       Value...     Unit
        /// Perimeter       11        sqft
        /// Area            12        sqft
        /// Volume          19        cuft
        /// Height          12         m
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="entity"></param>
        /// <param name="takeoffValue"></param>
        void UpdateSingleObjectProperty(string propertyName, ITakeoffEntity entity, IValue takeoffValue)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNodes nodes = PropertyControl.Nodes;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                if (node == null)
                {
                    continue;
                }

                TreeListColumn nameTreeColumn = PropertyControl.Columns[PropertiesPaletteResources.STR_NAMECOLUMN];
                if (nameTreeColumn == null)
                {
                    continue;
                }

                TreeListCell nameCell = node.GetValue(nameTreeColumn) as TreeListCell;
                if (nameCell == null || nameCell.ID != entity.DatabaseID
                    || nameCell.ToString() != propertyName)
                {
                    continue;
                }

                TreeListColumn valueTreeColumn = PropertyControl.Columns[PropertiesPaletteResources.STR_VALUECOLUMN];
                TreeListColumn unitTreeColumn = PropertyControl.Columns[valueTreeColumn.AbsoluteIndex + 1];
                if (valueTreeColumn != null)
                {
                    TreeListCell valueCell = node.GetValue(valueTreeColumn) as TreeListCell;
                    if (valueCell != null)
                    {
                        this.SetCellValue(valueCell, takeoffValue);
                    }
                }

                if (unitTreeColumn == null)
                {
                    break;
                }

                TreeListCell unitCell = node.GetValue(unitTreeColumn) as TreeListCell;
                if (unitCell != null && takeoffValue != null && takeoffValue.UomAbbreviation != null)
                {
                    unitCell.SetValue(takeoffValue.UomAbbreviation);
                }
                break;
            }
        }
        /// <summary>
        /// Rewrites a cell from the takeoff value its own property carries. A cell without a
        /// takeoff value is left unchanged.
        /// </summary>
        private void SetCellValue(TreeListCell cell)
        {
            if (cell.PropertyData.TakeoffValue != null)
            {
                this.SetCellValue(cell, cell.PropertyData.TakeoffValue);
            }
        }
        /// <summary>
        /// IOverridableValue is tested before IQuantity, and any other value leaves the cell
        /// unchanged. DisplayField is switched to the field actually shown, so a later save from
        /// this cell targets the right slot in SaveProperties. For example, an overridden value of
        /// 4.25 sets OverideNativeValue and the text DoubleToString(4.25).
        /// </summary>
        private void SetCellValue(TreeListCell cell, IValue takeoffValue)
        {
            double value = 0;
            bool bIsOverride = false;
            if (takeoffValue is IOverridableValue)
            {
                IOverridableValue v = takeoffValue as IOverridableValue;
                // The assignment inside the condition records the override flag and chooses the
                // number in one step.
                value = (bIsOverride = v.IsOverridden) ? v.OverrideValue : takeoffValue.Value;
            }
            else if (takeoffValue is IQuantity)
            {
                IQuantity v = takeoffValue as IQuantity;
                value = (bIsOverride = v.IsOverridden) ? v.OverrideValue : v.Value;
            }
            else
            {
                return;
            }

            if (bIsOverride)
            {
                cell.DisplayField = PropertyField.OverideNativeValue;
            }
            else
            {
                cell.DisplayField = PropertyField.Value;
            }
            string result = DoubleToString(value);

            cell.SetValue(result);
        }
       
        /// <summary>
        /// Writes plain text into one cell for an entity, and does nothing for a null entity. In
        /// the single layout, columnName is not used: the row is matched on name-cell ID and on its
        /// text equalling propName, then its Value cell is set and repainted. In the multi layout,
        /// the first row whose cell in columnName has the entity's ID is set, and no repaint is
        /// issued.
        /// </summary>
        void SetCellValue(ITakeoffEntity entity, string columnName, string propName, string newValue)
        {
            if (entity != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNodes nodes = PropertyControl.Nodes;
                if (this.IsSingleObjectProperty)
                {
                    TreeListColumn nameTreeColumn = PropertyControl.Columns[PropertiesPaletteResources.STR_NAMECOLUMN];
                    TreeListColumn valueTreeColumn = PropertyControl.Columns[PropertiesPaletteResources.STR_VALUECOLUMN];
                    if (nameTreeColumn == null || valueTreeColumn == null)
                    {
                        return;
                    }

                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
                    {
                        if (node == null)
                        {
                            continue;
                        }

                        TreeListCell nameCell = node.GetValue(nameTreeColumn) as TreeListCell;
                        if (nameCell != null && nameCell.ID == entity.DatabaseID
                            && nameCell.ToString() == propName)
                        {
                            TreeListCell valueCell = node.GetValue(valueTreeColumn) as TreeListCell;
                            if (valueCell != null)
                            {
                                valueCell.SetValue(newValue);
                                PropertyControl.InvalidateCell(node, valueTreeColumn);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    TreeListColumn tTreeColumn = PropertyControl.Columns[columnName];
                    if (tTreeColumn == null)
                    {
                        return;
                    }

                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
                    {
                        if (node == null)
                        {
                            continue;
                        }

                        TreeListCell tCell = node.GetValue(tTreeColumn) as TreeListCell;
                        // Cause remarks is single
                        if (tCell != null && tCell.ID == entity.DatabaseID)
                        {
                            tCell.SetValue(newValue);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Utils
        /// <summary>
        /// Adds a two-level column: an editable, sortable, fixed-width value child whose field name
        /// is the caption, and a read-only, sortable unit child. OnShowingEditor and
        /// DoCompareNodeValues rely on the unit child's empty caption. The unit field name from
        /// UniqueColumnName must match the lookups in IsSinglePropertyLastTime and
        /// UpdateMultiObjectProperty.
        /// </summary>
        private void AddColumnWithUnitColumn(string valueCaption)
        {
            List<PropertyPaletteColumnInfo> columnInfoList = new List<PropertyPaletteColumnInfo>();
            PropertyPaletteColumnInfo info = new PropertyPaletteColumnInfo();
            info.Caption = valueCaption;
            info.FieldName = valueCaption;
            info.IsAllowEdit = true;
            info.IsAllowSort = true;
            info.IsAllowSize = false;
            columnInfoList.Add(info);

            PropertyPaletteColumnInfo unitInfo = new PropertyPaletteColumnInfo();
            unitInfo.Caption = string.Empty;
            unitInfo.FieldName = this.UniqueColumnName("Unit", valueCaption);
            unitInfo.IsAllowEdit = false;
            unitInfo.IsAllowSort = true;
            columnInfoList.Add(unitInfo);

            TakeoffTreeListColumn parentColumn = PropertyControl.AppendMultiLevelColumn(valueCaption, columnInfoList);
            // The parent column also gets the caption as both field name and caption.
            parentColumn.FieldName = parentColumn.Caption = valueCaption;

            TreeListColumn treeColumn = PropertyControl.Columns[info.FieldName];
            if (treeColumn != null)
            {
                treeColumn.ColumnEdit = this.PropertyControl.RepositoryItems[PropertyEditorFunctor_EditorName];
            }
        }
        /// <summary>
        /// The single number format used for values written into cells by OnHiddenEditor and
        /// SetCellValue.
        /// </summary>
        private string DoubleToString(double dValue)
        {
            return dValue.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces);
        }

        /// <summary>
        /// Covers seven value types, the same captions IsDimension accepts. Any other type returns
        /// an empty string, which no row or column matches.
        /// </summary>
        private string ValueTypeToLocalString(TakeoffValueType aType)
        {
            string result = string.Empty;
            switch (aType)
            {
                case TakeoffValueType.Area:
                    result = PropertiesPaletteResources.STR_AREACOLUMN;
                    break;
                case TakeoffValueType.Count:
                    result = PropertiesPaletteResources.STR_COUNTCOLUMN;
                    break;
                case TakeoffValueType.Height:
                    result = PropertiesPaletteResources.STR_HEIGHTCOLUMN;
                    break;
                case TakeoffValueType.Length:
                    result = PropertiesPaletteResources.STR_LENGTHCOLUMN;
                    break;
                case TakeoffValueType.Volume:
                    result = PropertiesPaletteResources.STR_VOLUMECOLUMN;
                    break;
                case TakeoffValueType.Thickness:
                    result = PropertiesPaletteResources.STR_THICKNESSCOLUMN;
                    break;
                case TakeoffValueType.Perimeter:
                    result = PropertiesPaletteResources.STR_PERIMETERCOLUMN;
                    break;
            }
            return result;
        }
        #endregion
    }
}
