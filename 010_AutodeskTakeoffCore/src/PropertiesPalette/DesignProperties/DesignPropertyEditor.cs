/*
 * Edits design properties in the properties palette and keeps the palette in step with design
 * property changes. SaveProperties turns each edited cell into an original/new InstanceDwfProperty
 * pair and sends all pairs as one PropertyValueModifyCmd through the core's command event. For a
 * single object, name edits are validated and duplicate targets are stripped from the selection
 * before saving. When the core raises DesignPropertyValueChanged, the tree is walked recursively
 * to find rows for each changed aggregate property set, their cells receive the new name, value or
 * category, and the control is refreshed. ApplyTo must run for the change event to be handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Collection;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Control;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Core.PropertiesPalette.Resources;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Core.PropertiesPlaette.DataStructure;
using Autodesk.Takeoff.Core.PropertiesPalette.Common;

namespace Autodesk.Takeoff.Core.PropertiesPalette.DesignProperties
{
    class DesignPropertyEditor:PropertyEditor
    {
        public DesignPropertyEditor(ITakeoffCore takeoffCore)
            : base(takeoffCore)
        {
        }

        public override void ApplyTo(PropertiesTreeList host)
        {
            // The change event is subscribed only when a core is present. Without it the palette
            // never reacts to outside property changes.
            base.ApplyTo(host);
            if (TakeoffCore != null)
            {
                this.TakeoffCore.TakeoffEventManager.DesignPropertyValueChanged += TakeoffEventManager_DesignPropertyValueChanged;
            }
        }

        void TakeoffEventManager_DesignPropertyValueChanged(object sender, PropertyValueChangedEventAgrs e)
        {
            this.OnUpdateUI(e);
        }

        public void OnUpdateUI(PropertyValueChangedEventAgrs e)
        {
            // The palette is left untouched when there is no properties control, when it shows a
            // view other than Design, or when it is hidden.
            IPropertiesControl iPropCtl = this.TakeoffCore.PropertiesControl;
            if (iPropCtl == null
                || iPropCtl.CurrentDocumentViewType != PropertiesViewType.Design
                || iPropCtl.IsHide)
            {
                return;
            }
            IList<PropertyValueChangedEventAgrs.PropertyValueChangedData> changedProperties = e.ChangedPropertyData;
            var nodes = PropertyControl.Nodes;
            // The top-level row count is read once and used for every changed item.
            int rowCount = nodes.Count;

            foreach(var aChangedItem in changedProperties)
            {
                // Each changed item causes a full scan from the top-level rows.
                UpdateUI(nodes, rowCount, aChangedItem);
            }

            //refresh
            PropertyControl.Refresh();
        }

        /// <summary>
        /// Scans each row's cells by column index. A row counts as found only when one of its cells
        /// has the changed aggregate property set ID and UpdateUICellValue applies the values.
        /// Found rows are not descended into. Unfound rows with children are searched recursively,
        /// including rows whose ID matched but whose update did not fully apply.
        /// </summary>
        private void UpdateUI(TreeListNodes nodeRows, int nodeCount, PropertyValueChangedEventAgrs.PropertyValueChangedData dataItem)
        {
            for (int i = 0; i < nodeCount; i++)
            {
                var rowNode = nodeRows[i];
                if (rowNode == null)
                {
                    continue;
                }

                bool isFound = false;
                TreeListCell cell = null;
                for (int c = 0; c < PropertyControl.Columns.Count; c++)
                {
                    cell = rowNode.GetValue(c) as TreeListCell;
                    if (cell != null
                        && dataItem.AggregatePropertySetID == cell.ID
                        && UpdateUICellValue(rowNode, dataItem.oldValue2NewValues))
                    {
                        isFound = true;
                        break;
                    }

                }

                if (!isFound && rowNode.HasChildren)
                {
                    this.UpdateUI(rowNode.Nodes, rowNode.Nodes.Count, dataItem);
                }
            }
        }

        protected override void SaveProperties(IDictionary<TreeListCell, string> cell2NewValueDic)
        {
            // A null dictionary saves nothing. Null and read-only cells are skipped one by one.
            if (cell2NewValueDic == null) return;

            List<PropertyValueModifyCmd.PropertyChangedData> changedPropertyList = new List<PropertyValueModifyCmd.PropertyChangedData>();
            
            foreach (var kvp in cell2NewValueDic)
            {
                TreeListCell cell = kvp.Key;
                if (cell == null
                    || cell.IsReadOnly) continue;

                Property pData = kvp.Key.PropertyData;

                InstanceDwfProperty ipOriginalProperty = null;
                InstanceDwfProperty ipNewProperty = null;

                // Each editable field fills one slot of InstanceDwfProperty and leaves the others
                // null: name first, value second, category third, native value fourth, data type
                // sixth. The property DB ID is last. Fields outside this switch leave both objects
                // null, so nothing is recorded.
                switch (kvp.Key.DisplayField)
                {
                    case PropertyField.Name:
                        ipOriginalProperty = new InstanceDwfProperty(pData.Name, null, null, null, null, null, null, pData.PropertyDbID);
                        ipNewProperty = new InstanceDwfProperty(kvp.Value, null, null, null, null, null, null, pData.PropertyDbID);
                        break;
                    case PropertyField.Value:
                        ipOriginalProperty = new InstanceDwfProperty(null, pData.Value, null, null, null, null, null, pData.PropertyDbID);
                        ipNewProperty = new InstanceDwfProperty(null, kvp.Value, null, null, null, null, null, pData.PropertyDbID);
                        break;
                    case PropertyField.Category:
                        // A category edit on a group cell becomes one change per child row whose
                        // cell in the same column has a PropertyDbID above zero. Each change
                        // carries the group cell's ID and the group's old category. A group with
                        // no such children records nothing.
                        if (kvp.Key.Node != null && kvp.Key.Node.Nodes != null)
                        {
                            //object property, change any value within this node's children
                            foreach (TreeListNode singleChildNode in kvp.Key.Node.Nodes)
                            {
                                TreeListCell childCell = singleChildNode.GetValue(kvp.Key.Column) as TreeListCell;
                                if (childCell != null && childCell.PropertyData.PropertyDbID > 0)
                                {
                                    ipOriginalProperty = new InstanceDwfProperty(null, null, kvp.Key.PropertyData.Category, null, null, null, null, childCell.PropertyData.PropertyDbID);
                                    ipNewProperty = new InstanceDwfProperty(null, null, kvp.Value, null, null, null, null, childCell.PropertyData.PropertyDbID);
                                    PropertyValueModifyCmd.PropertyChangedData eachItem = new PropertyValueModifyCmd.PropertyChangedData();
                                    eachItem.AggregatePropertySetID = kvp.Key.ID;
                                    eachItem.NewProperty = ipNewProperty;
                                    eachItem.OriginalProprty = ipOriginalProperty;
                                    changedPropertyList.Add(eachItem);
                                }

                            }
                            //If it is an object property and we already add it into command's parameter
                            //set NULL means we don't call the further part
                            ipNewProperty = null;
                            ipOriginalProperty = null;
                        }
                        break;
                    case PropertyField.NativeValue:
                        ipOriginalProperty = new InstanceDwfProperty(null, null, null, pData.OverrideNativeValue, null, null, null, pData.PropertyDbID);
                        ipNewProperty = new InstanceDwfProperty(null, null, null, kvp.Value, null, null, null, pData.PropertyDbID);
                        break;
                    case PropertyField.NativeUnits:
                        // A native units edit is recorded in the data type slot, with the
                        // property's DataType as the original value.
                        ipOriginalProperty = new InstanceDwfProperty(null, null, null, null, null, pData.DataType, null, pData.PropertyDbID);
                        ipNewProperty = new InstanceDwfProperty(null, null, null, null, null, kvp.Value, null, pData.PropertyDbID);
                        break;
                }

                if (ipNewProperty != null && ipOriginalProperty != null)
                {
                    PropertyValueModifyCmd.PropertyChangedData itemData = new PropertyValueModifyCmd.PropertyChangedData();
                    itemData.AggregatePropertySetID = kvp.Key.ID;
                    itemData.NewProperty = ipNewProperty;
                    itemData.OriginalProprty = ipOriginalProperty;
                    changedPropertyList.Add(itemData);
                }
            }

            // When no cell produced a change, no command is created. Otherwise all changes go out
            // in a single command.
            if (changedPropertyList.Count > 0)
            {
                PropertyValueModifyCmd cmd = new PropertyValueModifyCmd(TakeoffCore.TakeoffInstance,changedPropertyList);
                TakeoffCore.OnCommandEvent(cmd);
            }
        }

        protected override bool OnValidateEditValue(string newValue, TreeListCell cell)
        {
            // Extra checks run only after base validation passes, and only when a single object's
            // properties are shown. A null cell then fails.
            bool isValid = base.OnValidateEditValue(newValue, cell);
            if (isValid && IsSingleObjectProperty)
            {
                if (cell == null) return false;
                TreeListColumn column = cell.Column;
                // Only cells in the column captioned as the name column are checked with
                // EntityNameValidator. CheckDuplicatedChanges does not alter the result; it only
                // trims the selection and warns.
                if (column.Caption == PropertiesPaletteResources.STR_NAMECOLUMN)
                {
                    isValid = EntityNameValidator.CheckName(newValue, null, NameType.IsNone);
                    if (isValid)
                    {
                        //Check duplicated
                        this.CheckDuplicatedChanges(newValue, cell);
                    }
                }
            }
            return isValid;
        }

        private void CheckDuplicatedChanges(string newValue, TreeListCell cell)
        {
            if (IsSingleObjectProperty)
            {
                // Groups the selected cells by parent row. A top-level cell is grouped under its
                // own row, so the group key is never null.
                IList<TreeListCell> cells = SelectedCells;
                Dictionary<TreeListNode, IList<TreeListCell>> parent2Children = new Dictionary<TreeListNode, IList<TreeListCell>>();
                IList<TreeListCell> children = null;
                TreeListNode parentNode = null;
                foreach (TreeListCell eachCell in cells)
                {
                    children = null;
                    parentNode = eachCell.Node.ParentNode;
                    if (parentNode == null)
                    {
                        parentNode = eachCell.Node;
                    }

                    if (!parent2Children.TryGetValue(parentNode, out children))
                    {
                        children = new List<TreeListCell>();
                        parent2Children.Add(parentNode, children);
                    }
                    children.Add(eachCell);
                }
                IList<TreeListCell> invalidCells = new List<TreeListCell>();

                //Check the modification. Controlled by following:
                //1.Duplicated Name and Category
                //2.Categary
                IList<TreeListCell> singleChildren = null;

                bool foundPrompt=false;
                foreach (var rowNodeMapping in parent2Children)
                {
                    singleChildren = rowNodeMapping.Value;
                    if (singleChildren != null && singleChildren.Count > 0)
                    {
                        int invalidCount = 0;
                        foreach (TreeListCell singleChildCell in singleChildren)
                        {
                            // The first Category cell met is compared with the same column of
                            // every other top-level row. On a text match it is invalid, and
                            // foundPrompt resets so the next Category cell gets the same test.
                            // When it is unique, foundPrompt stays set, and every later Category
                            // cell in any group is marked invalid, so only one category rename
                            // goes through.
                            if (!foundPrompt && singleChildCell.DisplayField == PropertyField.Category)
                            {
                                foundPrompt = true;
                                //try to see if new name of Category is different, if not then it is OK, just ignore it.
                                var allRowsNodes = PropertyControl.Nodes;
                                foreach (TreeListNode singleRowNode in allRowsNodes)
                                {
                                    if (singleRowNode != singleChildCell.Node)
                                    {
                                        TreeListCell singleRowNodeChildCell = singleRowNode.GetValue(singleChildCell.Column) as TreeListCell; ;
                                        if (singleRowNodeChildCell != null && singleRowNodeChildCell.ToString() == newValue)
                                        {
                                            //Duplicated
                                            invalidCells.Add(singleChildCell);
                                            foundPrompt = false;
                                            break;
                                        }
                                    }
                                }
                                if (!foundPrompt)
                                {
                                    continue;
                                }
                            }
                            else if (foundPrompt && singleChildCell.DisplayField == PropertyField.Category)
                            {
                                invalidCells.Add(singleChildCell);
                            }

                            //Check duplicated
                            if (singleChildCell.DisplayField != PropertyField.Category)
                            {
                                //Check it is same as the current.
                                if (IsSameValue(newValue, singleChildCell.Node, singleChildCell.Column))
                                {
                                    invalidCells.Add(singleChildCell);
                                    continue;
                                }
                                //Check it is duplicated with others
                                else if (++invalidCount > 1)
                                {
                                    invalidCells.Add(singleChildCell);
                                    continue;
                                }

                                if (rowNodeMapping.Key != null)
                                {
                                    //Check invalid with other cells in current row
                                    var otherChildren= rowNodeMapping.Key.Nodes;
                                    if(otherChildren!=null)
                                    {
                                        foreach(TreeListNode otherChild in otherChildren)
                                        {
                                            TreeListCell singleOtherChildCell= otherChild.GetValue(singleChildCell.Column) as TreeListCell;
                                            if (singleOtherChildCell != null && !singleChildren.Contains(singleOtherChildCell) && IsSameValue(newValue, singleOtherChildCell))
                                            {
                                                invalidCells.Add(singleChildCell);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A single-cell edit gets the duplicated-name message. A multi-cell edit gets the
                // not-all-changes-applied message.
                if (cells.Count <= 1)
                {
                    if (invalidCells.Count > 0)
                    {
                        ErrMsgReporter.ShowExcliamMsgBox(PropertiesPaletteResources.STR_DUPLICATEDNAME);
                    }
                }
                else if (invalidCells.Count > 0)
                {
                    ErrMsgReporter.ShowExcliamMsgBox(PropertiesPaletteResources.STR_NOTALLCHANGESAPPLIED_BECAUSEOF_DUPLICATEDNAMEANDCATEGORY);
                }

                if (invalidCells.Count > 0)
                {
                    // Invalid cells are dropped from the selection so the edit is applied only to
                    // the remaining cells.
                    this.PropertyControl.Selector.RemoveCells(invalidCells);
                }
            }

        }

        private bool IsSameValue(string newValue, TreeListCell aCell)
        {
            // Compares the cell's display text exactly (ordinal, case-sensitive). A null cell is
            // never a match.
            if (aCell != null && aCell.ToString() == newValue)
            {
                return true;
            }

            return false;
        }

        private bool IsSameValue(string newValue, TreeListNode node, TreeListColumn column)
        {
            TreeListCell cell = node.GetValue(column) as TreeListCell;
            return this.IsSameValue(newValue,cell);
        }

        private bool UpdateUICellValue(TreeListNode rowNode, Dictionary<InstanceDwfProperty, InstanceDwfProperty> oldValue2newValues)
        {
            // Returns false for a null row or an empty map, so UpdateUI then keeps searching the
            // row's children.
            if (rowNode != null && oldValue2newValues != null && oldValue2newValues.Count > 0)
            {
                int updateCount = 0;
                foreach(var aValueChangedItem in oldValue2newValues)
                {
                    if (aValueChangedItem.Value != null && aValueChangedItem.Key != null)
                    {
                        InstanceDwfProperty newValueObj = aValueChangedItem.Value;
                        InstanceDwfProperty oldValueObj = aValueChangedItem.Key;

                        //Check col by col
                        foreach (TreeListColumn col in this.PropertyControl.Columns)
                        {
                            TreeListCell aCell = rowNode.GetValue(col) as TreeListCell;
                            if (aCell != null)
                            {
                                // A cell whose PropertyID matches the new property takes whichever
                                // non-null name, value or category fits its DisplayField. When
                                // none fits, the count is taken back, but the cell is still
                                // repainted.
                                if (aCell.PropertyID == newValueObj.PropertyID)
                                {
                                    updateCount++;

                                    string name = aCell.ToString();
                                    if (newValueObj.Name != null && aCell.DisplayField == PropertyField.Name)
                                    {
                                        aCell.SetValue(newValueObj.Name);
                                    }
                                    else if (newValueObj.Value != null && aCell.DisplayField == PropertyField.Value)
                                    {
                                        aCell.SetValue(newValueObj.Value);
                                    }
                                    else if (newValueObj.Category != null && aCell.DisplayField == PropertyField.Category)
                                    {
                                        aCell.SetValue(newValueObj.Category);
                                    }
                                    else
                                    {
                                        updateCount--;
                                    }

                                    //Refresh
                                    this.PropertyControl.InvalidateCell(aCell.Node, aCell.Column);
                                }
                                else if (aCell.PropertyID == TreeListCell.TreeListCellEmptyID
                                        && newValueObj.Category != null
                                        && aCell.DisplayField == PropertyField.Category
                                        && oldValueObj.Category == aCell.ToString())
                                {
                                    aCell.SetValue(newValueObj.Category);
                                    updateCount++;
                                }
                            }
                            // Checked after every column: once updates reach the number of pairs,
                            // the method returns true and skips the remaining columns and pairs.
                            // For example, with 2 pairs, the second update returns true.
                            if (oldValue2newValues.Count <= updateCount)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
