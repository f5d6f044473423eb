/*
 * Shows the properties of one or more objects in a PropertiesTreeList and turns cell edits into
 * save requests. ApplyTo registers a shared text editor under a fixed name and subscribes to the
 * host's editor, key, sort and PropertiesShowing events and to the hotkey manager; Release undoes
 * those subscriptions. On each PropertiesShowing the widths of the outgoing layout are cached,
 * CreateColumns builds either a Name/Value pair for zero or one collection or one column per
 * shared property with category-grouped child columns, and FillData adds rows, restores cached
 * widths and applies remembered visibility. A committed edit goes through OnValidateEditValue into
 * the virtual SaveProperties hook, covering every selected cell when Ctrl+Enter closed the editor.
 * The single-object and multi-object editor checks block editing of Id entries, the description
 * column, category value cells and read-only cells.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Control;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Utilities.Common;

#endregion

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils
{
    /// <summary>
    /// This PropertyEditor component is responsible for  showing the entity's property
    /// and user can edit.
    /// </summary>
    internal class PropertyEditor : Autodesk.Takeoff.Common.Interfaces.IFunctor<PropertiesTreeList>
    {
        #region Data Members

        /// <summary>
        /// Has to lay in TreeList's RepositoryItems then the NodeCell can use this as its editor.
        /// </summary>
        protected const string PropertyEditorFunctor_EditorName = "PropertyEditorFunctor_TextEditor";

        /// <summary>
        /// He host control for this functor.
        /// </summary>
        private PropertiesTreeList mPropertyControl;

        /// <summary>
        /// Core services; may be null, in which case ApplyTo and Release skip the hotkey manager
        /// subscription entirely.
        /// </summary>
        private ITakeoffCore mTakeoffCore;

        /// <summary>
        /// Current taleoff entity collection.
        /// </summary>
        private IEnumerable<PropertiesCollection> mCurrentProperties;

        /// <summary>
        /// Column display visible property.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, bool> mSingleLevelColumnsVisible;

        /// <summary>
        /// Column display visible property.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, bool> mMultiLevelColumnsVisible;

        /// <summary>
        /// Cached column layout for the two-column Name/Value view, keyed by column FieldName;
        /// CacheColumnsWidth fills it before a rebuild and UpdateColumnsWidth reapplies it after
        /// the next fill.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, PropertyPaletteColumnInfo> mSingleLevelColumnsInfo;

        /// <summary>
        /// Cached column layout for the multi-object view, keyed by column FieldName, so widths
        /// chosen there survive switching back from a single-object selection.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, PropertyPaletteColumnInfo> mMultiLevelColumnsInfo;
		
        /// <summary>
        /// Set while Ctrl+Enter applies the edited value to all selected cells.
        /// </summary>
        private bool mCtrlEnterPressed;
        #endregion

        #region Constructs

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertyEditor(ITakeoffCore takeoffcore)
        {
            // Only stored here; the hotkey subscription needs a host and happens in ApplyTo.
            mTakeoffCore = takeoffcore;
            // Both visibility maps start empty and are filled lazily by
            // LoadColumnVisibilitySetting, which records every new top-level caption as visible,
            // so entries persist for the life of this editor across rebuilds.
            mSingleLevelColumnsVisible = new Dictionary<string, bool>();
            mMultiLevelColumnsVisible = new Dictionary<string, bool>();

            // Width caches start empty, so the first UpdateColumnsWidth finds no entries and the
            // best-fit widths are kept.
            mSingleLevelColumnsInfo = new System.Collections.Generic.Dictionary<string, PropertyPaletteColumnInfo>();
            mMultiLevelColumnsInfo = new System.Collections.Generic.Dictionary<string, PropertyPaletteColumnInfo>();

        }

        #endregion Constructs

        #region IFunctor Members

        #region HostControl property get/set

        /// <summary>
        /// Apply as a delegate to initialize host control,
        /// attach event handlers and construct default structure
        /// </summary>
        /// <param name="host">control host will be applied to</param>
        public virtual void ApplyTo(PropertiesTreeList host)
        {
           
            // A null host is ignored and leaves any earlier host reference untouched.
            if (host != null)
            {
                mPropertyControl = host;
                // One text editor item is shared by every column; CreateColumns and
                // CreateColumnsForMultiProperties look it up by this name, so it must be
                // registered before any PropertiesShowing is handled.
                RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
                editor.Name = PropertyEditorFunctor_EditorName;
                host.RepositoryItems.Add(editor);

                // set editor style
                editor.Appearance.BackColor = System.Drawing.Color.White;
                editor.BorderStyle = BorderStyles.Simple;

                // Reads the host through PropertyControl, which only works because
                // mPropertyControl was assigned above; the simple border takes the host's
                // background colour.
                editor.Appearance.BorderColor = this.PropertyControl.BackColor;
                editor.AllowFocused = true;
                
                // Each handler added here is removed in Release(PropertiesTreeList); calling
                // ApplyTo again without releasing first would attach them a second time.
                host.ShowingEditor += this.PropertyEditor_ShowingEditor;
                host.HiddenEditor += this.PropertyEditor_HiddenEditor;
                host.PropertiesShowing += this.PropertyEditor_PropertyShowing;
                host.CellValueChanged += this.PropertyEditor_CellValueChanged;
                host.KeyDown += this.PropertyEditor_KeyDown;
                host.EditorKeyDown += this.PropertyEditor_EditorKeyDown;
                host.CompareNodeValues += this.PropertyEditor_CompareNodeValues;
				
                // With a core present, the chain TakeoffInstance.TakeoffForm.HotkeyManager must be
                // non-null or the subscription throws.
                if (this.TakeoffCore != null)
                {
                    // Lets HotkeyManager_HotkeyDown mark hotkeys as handled while a text editor is
                    // open in this grid.
                    this.TakeoffCore.TakeoffInstance.TakeoffForm.HotkeyManager.HotkeyDown += HotkeyManager_HotkeyDown;
                }
            }
        }

        /// <summary>
        /// Release from host control
        /// </summary>
        /// <param name="host">control host will be released from</param>
        public void ReleaseFrom(PropertiesTreeList host)
        {
            // A host other than the attached one is left alone, so releasing from the wrong
            // control is a no-op.
            if (this.mPropertyControl == host)
            {
                this.Release();
            }
        }

        #region IFunctor Members

        /// <summary>
        /// release resource
        /// </summary>
        public virtual void Release()
        {
            // Repeated calls are harmless: after the first, the field is null and nothing happens;
            // the registered repository item stays in the host's collection.
            if (this.mPropertyControl != null)
            {
                // Unsubscribes from the stored control first, then drops the reference so
                // PropertyControl returns null afterwards.
                this.Release(mPropertyControl);
                mPropertyControl = null;
            }
        }

        #endregion

        public IEnumerable<PropertiesCollection> CurrentProperties
        {
            get { return this.mCurrentProperties; }
            set
            {
                this.mCurrentProperties = value;
            }
        }

        #endregion

        #region Property
        /// <summary>
        /// Gets the owner listview.
        /// </summary>
        /// <value>The associated listview.</value>
        public PropertiesTreeList PropertyControl
        {
            get
            {
                return this.mPropertyControl;
            }
        }

        /// <summary>
        /// Gets the selected cells.
        /// </summary>
        /// <value>The selected cells.</value>
        public IList<TreeListCell> SelectedCells
        {
            get
            {
                // Delegates to the host, so this throws if called before ApplyTo or after Release.
                return this.PropertyControl.SelectedCells;
            }
        }

        #endregion

        /// <summary>
        /// Provides the as-need-generate tool tip text.
        /// </summary>
        /// <param name="cell">the cell object</param>
        /// <returns>string value for the tooltip text</returns>
        public virtual string MakeToolTipText(TreeListCell cell)
        {
            // The base returns an empty string for every cell; derived classes supply real text.
            return string.Empty;
        }

        /// <summary>
        /// Gets TakeoffCore objectpublic 
        /// </summary>
        public ITakeoffCore TakeoffCore
        {
            get
            {
                return this.mTakeoffCore;
            }
        }

        /// <summary>
        /// Gets the single object properties's columns visibility.public 
        /// </summary>
        public Dictionary<string, bool> SingleLevelColumnsVisible
        {
            get
            {
                // Returns the live map, keyed by top-level column caption; changes made by callers
                // take effect at the next LoadColumnVisibilitySetting.
                return this.mSingleLevelColumnsVisible;
            }
        }

        /// <summary>
        /// Gets the multiple object properties's columns visibility.public 
        /// </summary>
        public Dictionary<string, bool> MultiLevelColumnsVisible
        {
            get
            {
                // Live map for the multi-object view with the same caption keys and the same
                // default-to-visible rule.
                return this.mMultiLevelColumnsVisible;
            }
        }

        public Dictionary<string, PropertyPaletteColumnInfo> SingleLevelColumnsInfo
        {
            // Live width cache keyed by FieldName; entries are created by CacheColumnsWidth and
            // read by UpdateColumnsWidth.
            get { return this.mSingleLevelColumnsInfo; }
        }

        public Dictionary<string, PropertyPaletteColumnInfo> MultiLevelColumnsInfo
        {
            get { return this.mMultiLevelColumnsInfo; }
        }

        #endregion Data Members

        #region Virtual Methods

        /// <summary>
        /// Looks at the columns still on screen, before any rebuild, to tell which layout is being
        /// left: it is true only for exactly two columns whose field names are the Name and Value
        /// resources. A multi-object layout with a description column and three property columns
        /// has Count 4 and yields false.
        /// </summary>
        protected virtual bool IsSinglePropertyLastTime
        {
            get
            {
                // The null checks short-circuit, so a released editor or a control without columns
                // counts as not single.
                if (this.PropertyControl != null && this.PropertyControl.Columns != null && this.PropertyControl.Columns.Count == 2 &&
                    this.PropertyControl.Columns.ColumnByFieldName(PropertiesPaletteResources.STR_NAMECOLUMN) != null &&
                    this.PropertyControl.Columns.ColumnByFieldName(PropertiesPaletteResources.STR_VALUECOLUMN) != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Save properties to engine
        /// </summary>
        /// <param name="cell2NewValueDic">All the cells and their new values which will be saved.</param>
        protected virtual void SaveProperties(IDictionary<TreeListCell, string> cell2NewValueDic)
        {
        }

        /// <summary>
        /// Creates the columns.
        /// </summary>
        /// <param name="propCol">The prop col.</param>
        protected virtual void CreateColumns(ICollection<PropertiesCollection> propCol)
        {
            // BeginUpdate pairs with EndUpdate in the finally block, so an exception during the
            // rebuild never leaves the control frozen.
            this.mPropertyControl.BeginUpdate();
            try
            {
                // Sorting, columns and nodes are all cleared so the new layout starts empty; nodes
                // built for the old columns would not line up with the new ones.
                this.mPropertyControl.ClearSorting();
                this.mPropertyControl.Columns.Clear();
                this.mPropertyControl.Nodes.Clear();

                // Zero or one collection gets the Name/Value layout; the PropertiesShowing handler
                // only calls this with at least one.
                if (propCol.Count <= 1) // nothing selected or only a object's property is selected
                {
                    TreeListColumn column = null;
                    // Both columns share the single editor registered in ApplyTo.
                    RepositoryItemTextEdit editor = this.mPropertyControl.RepositoryItems[PropertyEditor.PropertyEditorFunctor_EditorName] as RepositoryItemTextEdit;

                    // Name Column
                    column = this.mPropertyControl.AppendColumn(PropertiesPaletteResources.STR_NAMECOLUMN, PropertiesPaletteResources.STR_NAMECOLUMN, true);
                    // Category rows and property rows both use this column for their label text.
                    column.ColumnEdit = editor;

                    // Value Column
                    column = this.mPropertyControl.AppendColumn(PropertiesPaletteResources.STR_VALUECOLUMN, PropertiesPaletteResources.STR_VALUECOLUMN, true);
                    // Property rows show their value here; ShowSinglePropertyEditor blocks this
                    // column on category rows.
                    column.ColumnEdit = editor;
                }
                else
                {
                    // Multi objects selected
                    System.Collections.Specialized.StringCollection commonPropertyNames = null;
                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> commonCategory2PropertyNameDic;
                    // Computes the property names shared by every collection and, per category,
                    // the names shared by every collection.
                    this.RefineMultiProperties(propCol, out commonPropertyNames, out commonCategory2PropertyNameDic);
                                        
                    // The control stays disabled until FillData's finally block re-enables it, so
                    // for several collections CreateColumns must always be followed by FillData.
                    this.mPropertyControl.Enabled = false;

                    // With two or more collections the refinement returns a non-null collection,
                    // possibly empty, so this branch always runs here.
                    if (commonPropertyNames != null)
                    {
                        // The description column holds each object's name;
                        // FillDataForMultiObjectProperties finds it by its extra-data flag
                        // together with its caption.
                        TakeoffTreeListColumn column = this.mPropertyControl.AppendColumn(PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN, 
                            PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN + Property.TakeoffObjectName, true) as TakeoffTreeListColumn;
                        // The flag keeps this column out of the name-to-column lookup when filling
                        // rows and makes ShowMultiPropertyEditor refuse to edit it.
                        column.IsTakeoffObjectExtraPropertyDataColumn = true;

                        // Adds simple columns for shared names without a category and grouped
                        // columns per shared category.
                        this.CreateColumnsForMultiProperties(commonPropertyNames, commonCategory2PropertyNameDic);
                    }
                }
            }
            finally
            {
                // Only unfreezes drawing; Enabled is restored later by FillData.
                this.mPropertyControl.EndUpdate();
            }
        }

        /// <summary>
        /// Runs the full refinement and discards the category map; returns null for a null or empty
        /// input and a possibly empty collection otherwise.
        /// </summary>
        protected System.Collections.Specialized.StringCollection GetCommonPropertyNames(ICollection<PropertiesCollection> propCol)
        {
            System.Collections.Specialized.StringCollection commonPropertyNames = null;
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> commonCategory2PropertyNameDic;
            this.RefineMultiProperties(propCol, out commonPropertyNames, out commonCategory2PropertyNameDic);

            return commonPropertyNames;
        }

        /// <summary>
        /// Builds the key for a child column under a category group, so equal property names in
        /// different categories do not collide: "Width" in "Door" becomes "Width#__#Door".
        /// </summary>
        protected string UniqueColumnName(string propertyName, string propertyCategory)
        {
            return propertyName + "#__#" + propertyCategory;
        }


        /// <summary>
        /// Applies remembered visibility to every column; must run after the columns and rows
        /// exist, which FillData ensures.
        /// </summary>
        protected virtual void LoadColumnVisibilitySetting()
        {
            System.Collections.Generic.Dictionary<string, bool> Cs = this.SingleLevelColumnsVisible;
            // The map is chosen by the host's PropsCount, not by the column layout, so it follows
            // the number of objects reported by the control.
            if (!this.IsSingleObjectProperty)
            {
                Cs = this.MultiLevelColumnsVisible;
            }

            // Columns that are not TakeoffTreeListColumn are skipped and keep their current
            // visibility.
            foreach (TreeListColumn column in this.PropertyControl.Columns)
            {
                TakeoffTreeListColumn tc = column as TakeoffTreeListColumn;
                if (tc != null)
                {
                    TakeoffTreeListColumn pc = tc;
                    // A child column of a category group is mapped to its parent, so visibility is
                    // stored and applied per group caption; the same parent may be set once for
                    // each of its children.
                    if (tc.Parent != null)
                    {
                        pc = tc.Parent;
                    }

                    bool visible = true;
                    // An unknown caption defaults to visible and is recorded, so the maps grow
                    // with every caption ever shown.
                    if (!Cs.TryGetValue(pc.Caption, out visible))
                    {
                        visible = true;
                        Cs.Add(pc.Caption, visible);
                    }

                    // Setting Visible on a group parent shows or hides the whole group.
                    pc.Visible = visible;

                }
            }
        }


        /// <summary>
        /// Fill data into a single takeoff object category
        /// </summary>
        /// <param name="propCol"></param>
        protected virtual void FillDataForSingleObjectProperties(System.Collections.Generic.ICollection<PropertiesCollection> propCol)
        {
            // Only exactly one collection is filled; for zero the tree stays empty, no best fit
            // runs, and FillData still applies visibility.
            if(propCol == null || propCol.Count != 1)
            {
                return;
            }

            // fill data
            if (propCol != null)
            {
                // Rows form two levels: category rows at the top, each with its property rows as
                // children.
                TreeListNode parentNode;
                TreeListCell cell;
                foreach (PropertiesCollection collection in propCol)
                {
                    // a TakeoffObject
                    // create nodes & columns
                    foreach (Property p in collection)
                    {
                        // Extra-data properties are not listed in the single-object view.
                        if (!p.IsTakeoffObjectExtraPropertyData)
                        {
                            // The root's parent node acts as a "not found" marker for the category
                            // search below.
                            parentNode = this.PropertyControl.Nodes.ParentNode;
                            // Linear search of top-level rows for a category row whose name cell
                            // text equals the property's category, so category rows are matched by
                            // their displayed text.
                            foreach (TreeListNode node in this.PropertyControl.Nodes)
                            {
                                cell = node.GetValue(PropertiesPaletteResources.STR_NAMECOLUMN) as TreeListCell;
                                if (cell != null && cell.ToString() == p.Category)
                                {
                                    parentNode = node;
                                    break;
                                }
                            }

                            // Still the marker means this category has no row yet, so one is
                            // created at the top level holding only a category cell.
                            if (parentNode == this.PropertyControl.Nodes.ParentNode)
                            {
                                // no parent node was created
                                parentNode = this.PropertyControl.AppendNode(new TreeListCell[] { new TreeListCell(p, PropertyField.Category) }, this.PropertyControl.Nodes.ParentNode);
                            }

                            // Both cells wrap the same Property and differ only in display field.
                            // Properties X and Y in category A and Z in category B give row A with
                            // children X and Y, and row B with child Z.
                            this.PropertyControl.AppendNode(new TreeListCell[] { new TreeListCell(p, PropertyField.Name)
                                  , new TreeListCell(p, PropertyField.Value)
                            }, parentNode);
                        }
                    }
                }
            }

            // Best fit runs first and cached widths from CacheColumnsWidth then override it, so
            // widths the user set survive the next selection; on first display no cache entry
            // exists and the best fit stays.
            this.PropertyControl.BestFitColumns();
            this.UpdateColumnsWidth(this.SingleLevelColumnsInfo);

            // Every category is shown expanded, and selection left by the previous data is
            // dropped.
            this.PropertyControl.ExpandAll();
            this.PropertyControl.Selection.Clear();
        }

        /// <summary>
        /// Fill data into multiple object's items
        /// </summary>
        /// <param name="objDesignProperties"></param>
        protected virtual void FillDataForMultiObjectProperties(ICollection<PropertiesCollection> objDesignProperties)
        {
            // Stays -1 when no description column exists, which makes the object-name property be
            // ignored below.
            int extraDataCol = -1;
            // Maps a caption to every column with that caption, because one property name can
            // appear as a simple column and as a child under several category groups.
            Dictionary<string, List<TakeoffTreeListColumn>> name2ColumnDic = new Dictionary<string, List<TakeoffTreeListColumn>>();
            foreach (TreeListColumn col in this.PropertyControl.Columns)
            {
                TakeoffTreeListColumn tCol = col as TakeoffTreeListColumn;
                if (tCol != null)
                {
                    // Extra-data columns are kept out of the name map; only the description
                    // column's position is recorded.
                    if (tCol.IsTakeoffObjectExtraPropertyDataColumn)
                    {
                        if (tCol.Caption == PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN)
                        {
                            // AbsoluteIndex doubles as the position in each row's cell array built
                            // below.
                            extraDataCol = tCol.AbsoluteIndex;
                        }
                    }
                    else
                    {
                        List<TakeoffTreeListColumn> lCol = null;
                        if (name2ColumnDic.TryGetValue(tCol.Caption, out lCol))
                        {
                            lCol.Add(tCol);
                        }
                        else
                        {
                            lCol = new List<TakeoffTreeListColumn>();
                            lCol.Add(tCol);
                            name2ColumnDic.Add(tCol.Caption, lCol);
                        }
                    }
                }
            }

            // One top-level row per object; an empty collection produces no row at all.
            foreach (PropertiesCollection col in objDesignProperties)
            {
                if (col.Count > 0)
                {
                    // fill data
                    ArrayList lc = new ArrayList();
                    // One blank cell per column, indexed by AbsoluteIndex, so columns the object
                    // has no property for stay empty and read-only checks see a cell without data.
                    for(int i = 0; i < this.PropertyControl.Columns.Count; ++i)
                    {
                        lc.Add(new TreeListCell());
                    }

                    foreach (Property p in col)
                    {

                        // Among extra-data properties only the object name is shown, in the
                        // description column; others are dropped.
                        if (p.IsTakeoffObjectExtraPropertyData)
                        {
                            TreeListCell cell = null;
                            if (p.Name == Property.TakeoffObjectName && extraDataCol >= 0)
                            {
                                cell = lc[extraDataCol] as TreeListCell;
                            }
                            if (cell != null)
                            {
                                cell.PropertyData = p;
                                cell.DisplayField = PropertyField.Value;
                            }
                        }
                        else
                        {
                            List<TakeoffTreeListColumn> cols = null;
                            // A property is matched to columns by its name equalling a column
                            // caption; names without a column are skipped.
                            name2ColumnDic.TryGetValue(p.Name, out cols);
                            if (cols != null)
                            {
                                int index = -1;
                                // The first column in Columns order that is either a simple column
                                // or a child whose group caption equals the property's category
                                // wins. For "Width" in "Door" with children under "Window" and
                                // "Door", the "Door" child is picked; a simple "Width" column
                                // earlier in the order would win regardless of category.
                                foreach (TakeoffTreeListColumn column in cols)
                                {
                                    if (column != null)
                                    {
                                        if (column.Parent == null || column.Parent.Caption == p.Category)
                                        {
                                            index = column.AbsoluteIndex;
                                            break;
                                        }
                                    }
                                }

                                // Guards the array index; index stays -1 when no column matched
                                // the category.
                                if (index >= 0 && index < lc.Count)
                                {
                                    TreeListCell cell = lc[index] as TreeListCell;
                                    cell.PropertyData = p;
                                    cell.DisplayField = PropertyField.Value;
                                }
                            }
                        }
                    }

                    // A null parent makes this a top-level row, so the multi-object view is a flat
                    // list.
                    TreeListNode node = this.PropertyControl.AppendNode(lc.ToArray(), null);
                    // The Tag ties the row back to its object's collection.
                    node.Tag = col; // save additional info
                }
            }

            this.PropertyControl.BestFitColumns();
            // Reapplies cached widths over the best fit, as in the single-object fill.
            this.UpdateColumnsWidth(this.MultiLevelColumnsInfo);

            this.PropertyControl.ExpandAll();
            this.PropertyControl.Selection.Clear();
        }

        /// <summary>
        /// Returns true if it can show property for only one takeoff entity.
        /// Otherwise returns false.
        /// </summary>
        public bool IsSingleObjectProperty
        {
            get
            {
                // Depends on the host's PropsCount, so it needs an attached host and decides both
                // the editor rules and which visibility map is used.
                return this.PropertyControl.PropsCount == 1;
            }
        }

        /// <summary>
        /// The base accepts every value; an override returning false stops OnCellValueChanged
        /// before anything reaches SaveProperties. It may receive a null cell.
        /// </summary>
        protected virtual bool OnValidateEditValue(string newValue, TreeListCell cell)
        {
            return true;
        }

        /// <summary>
        /// Change value if cell value altered
        /// </summary>
        /// <remarks>
        /// if there are multiple cells in selected,all of them will be changed.
        /// </remarks>
        /// <param name="e">cell value changed event args</param>
        public virtual void OnCellValueChanged(CellValueChangedEventArgs e)
        {
            // Only the derived TakeoffCellValueChangedEventArgs is acted on, and only with a
            // column, a node and at least one selected cell; plain CellValueChangedEventArgs are
            // ignored.
            if (e is TakeoffCellValueChangedEventArgs && e.Column != null && e.Node != null && this.SelectedCells.Count > 0)
            {
                TreeListCell cell = e.Node.GetValue(e.Column) as TreeListCell;
                string newValue = e.Value.ToString();

                // Validation runs before the cell null check, so a rejected value never builds the
                // dictionary.
                if (!this.OnValidateEditValue(newValue, cell))
                {
                    return;
                }
                
                if (cell != null)
                {
                    // Cells without a Property, such as blank cells in a multi-object row, never
                    // start a save.
                    Property p = cell.PropertyData;
                    if (p != null)
                    {
                        Dictionary<TreeListCell, string> cell2NewValueDic = new Dictionary<TreeListCell, string>();
                        if (this.SelectedCells.Count > 0)
                        {
                            // Ctrl+Enter gives every selected cell the same text, adding each cell
                            // once; those other cells are added without checking their
                            // PropertyData, and the edited cell is included only if it is itself
                            // selected.
                            if (this.mCtrlEnterPressed)
                            {
                                foreach (TreeListCell tempCell in this.SelectedCells)
                                {
                                    if (!cell2NewValueDic.ContainsKey(tempCell))
                                    {
                                        cell2NewValueDic.Add(tempCell, newValue);
                                    }
                                }

                            }
                            else
                            {
                                // A normal commit saves only the edited cell.
                                cell2NewValueDic.Add(cell, newValue);  
                            }

                            
                        }

                        // The dictionary always has at least one entry here, since SelectedCells
                        // was checked as non-empty above.
                        this.SaveProperties(cell2NewValueDic);
                    }
                }
            }
        }

        /// <summary>
        /// Calls when showing editor
        /// </summary>
        /// <param name="e">cancel event args</param>
        public virtual void OnShowingEditor(CancelEventArgs e)
        {
            // While the left mouse button is down an editor never opens, so pressing to select
            // cells does not start editing; F2 and other paths still can.
            if (System.Windows.Forms.Control.MouseButtons == MouseButtons.Left)
            {
                e.Cancel = true;
                return;
            }
            // The rule set is chosen by the host's PropsCount, matching the layout built for that
            // count.
            if (this.IsSingleObjectProperty)
            {
                ShowSinglePropertyEditor(e);

            }
            else
            {
                ShowMultiPropertyEditor(e);
            }
        }

        /// <summary>
        /// Get selected value cells
        /// </summary>
        public void GetSelectedValueCells(ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
                                                    ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
                                                    ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
        {
            // With no selection list the caller's dictionaries are returned unchanged, possibly
            // still null.
            if (this.SelectedCells == null)
            {
                return;
            }
            
            // For each selected cell whose property owner's Tag is an entity, the trimmed property
            // name picks a dimension or quantity type. Selecting Area and Length of entity E and
            // Area of entity F yields dimensionEntities E to [Area, Length] and F to [Area].
            foreach (TreeListCell cell in this.SelectedCells)
            {
                if (cell.PropertyData != null && cell.PropertyData.Owner != null)
                {
                    //dimension property
                    PropertiesCollection pc = cell.PropertyData.Owner;
                    if (pc != null)
                    {
                        // Cells whose owner Tag is not an entity, or whose name is empty,
                        // contribute nothing.
                        ITakeoffEntity tEntity = pc.Tag as ITakeoffEntity;
                        // If it's an entity , get the property type is dimention or quantity 
                        if (tEntity != null && cell.PropertyData.Name != null && cell.PropertyData.Name.Length >= 1)
                        {
                            // Remove the leading spaces and tailing spaces
                            String CellText = cell.PropertyData.Name.Trim(); 
                            
                            // Names are compared to column resource strings after trimming; a name
                            // matching none of them is ignored.
                            if(CellText == PropertiesPaletteResources.STR_HEIGHTCOLUMN)
                            {
                                // The dimension names map to Height, Thickness, Length, Perimeter,
                                // Count, Area and Volume in turn.
                                this.GetDimensionCell(tEntity, TakeoffValueType.Height, ref dimensionEntities);
                            }
                            else if(CellText == PropertiesPaletteResources.STR_THICKNESSCOLUMN)
                            {
                                this.GetDimensionCell(tEntity, TakeoffValueType.Thickness, ref dimensionEntities);
                            }
                            else if(CellText == PropertiesPaletteResources.STR_LENGTHCOLUMN)
                            {
                                this.GetDimensionCell(tEntity, TakeoffValueType.Length, ref dimensionEntities);                                
                            }
                            else if(CellText == PropertiesPaletteResources.STR_PERIMETERCOLUMN)
                            {
                                this.GetDimensionCell(tEntity, TakeoffValueType.Perimeter, ref dimensionEntities);                                
                            }
                            else if(CellText == PropertiesPaletteResources.STR_COUNTCOLUMN)
                            {
                                this.GetDimensionCell(tEntity, TakeoffValueType.Count, ref dimensionEntities);
                            }
                            else if(CellText == PropertiesPaletteResources.STR_AREACOLUMN)
                            {
                                this.GetDimensionCell(tEntity, TakeoffValueType.Area, ref dimensionEntities);
                            }
                            else if(CellText == PropertiesPaletteResources.STR_VOLUMECOLUMN)
                            {
                                this.GetDimensionCell(tEntity, TakeoffValueType.Volume, ref dimensionEntities);
                            }
                            else if(CellText == PropertiesPaletteResources.STR_QUANTITY1)
                            {
                                // The two quantity names go to the separate quantity dictionary.
                                this.GetQuantityCell(tEntity, TakeoffQuantityType.Quantity1, ref quantityEntities);
                            }
                            else if(CellText == PropertiesPaletteResources.STR_QUANTITY2)
                            {
                                this.GetQuantityCell(tEntity, TakeoffQuantityType.Quantity2, ref quantityEntities);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the dictionary on first use through ref, so a caller passing null gets null back
        /// if nothing matched; each entity's collection lists each type once.
        /// </summary>
        private void GetDimensionCell(ITakeoffEntity entity, TakeoffValueType type, ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities)
        {
            if (dimensionEntities == null)
            {
                dimensionEntities = new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();
            }

            ICollection<TakeoffValueType> types = null;
            if (!dimensionEntities.TryGetValue(entity, out types))
            {
                // First type seen for this entity creates its collection.
                types = new Collection<TakeoffValueType>();
                dimensionEntities.Add(entity, types);
            }

            // Selecting the same property twice adds the type only once.
            if (!types.Contains(type))
            {
                types.Add(type);
            }
        }

        /// <summary>
        /// Same lazy creation and de-duplication as GetDimensionCell, for quantity types.
        /// </summary>
        private void GetQuantityCell(ITakeoffEntity entity, TakeoffQuantityType type, ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
        {
            if (quantityEntities == null)
            {
                quantityEntities = new Dictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>>();
            }

            ICollection<TakeoffQuantityType> types = null;
            if (!quantityEntities.TryGetValue(entity, out types))
            {
                // First quantity type seen for this entity creates its collection.
                types = new Collection<TakeoffQuantityType>();
                quantityEntities.Add(entity, types);
            }

            // Repeated selection of the same quantity adds it only once.
            if (!types.Contains(type))
            {
                types.Add(type);
            }
        }

        /// <summary>
        /// Calls when the editor is hidden
        /// </summary>
        /// <param name="e">event argument</param>
        public virtual void OnHiddenEditor(EventArgs e)
        {
        }

        #endregion Data Members

        #region Methods

        

        /// <summary>
        /// Fill data in to header columns
        /// </summary>
        /// <param name="propCol">data set</param>
        private void FillData(ICollection<PropertiesCollection> propCol)
        {
            // Freezes drawing while rows are added, mirroring CreateColumns.
            this.mPropertyControl.BeginUpdate();
            try
            {                
                // Uses the same count threshold as CreateColumns, so the rows always match the
                // columns just built.
                if (propCol.Count <= 1)
                {                    
                    this.FillDataForSingleObjectProperties(propCol);
                }
                else
                {                    
                    // There are several objects be seleceted, show it
                    this.FillDataForMultiObjectProperties(propCol);
                }

                // Visibility is applied after the rows exist and after widths were restored, so
                // hidden columns keep their cached widths.
                this.LoadColumnVisibilitySetting();
            }
            finally
            {
                this.mPropertyControl.EndUpdate();
                // Re-enabling in finally undoes the disable from CreateColumns even when filling
                // throws.
                this.mPropertyControl.Enabled = true;
            }
        }

        /// <summary>
        /// Snapshots the current layout of every column into the given cache by FieldName, updating
        /// existing entries and adding new ones; entries stored as null are left as they are.
        /// </summary>
        private void CacheColumnsWidth(Dictionary<string, PropertyPaletteColumnInfo> columninfodic)
        {
            // Nothing is cached when the control has no columns, for example before the first
            // display.
            if (this.PropertyControl.Columns != null && this.PropertyControl.Columns.Count > 0)
            {
                PropertyPaletteColumnInfo info; 
                foreach (TreeListColumn col in this.PropertyControl.Columns)
                {
                    if(col != null)
                    {
                        if (columninfodic.ContainsKey(col.FieldName))
                        {
                            if(columninfodic[col.FieldName] != null)
                            {
                                columninfodic[col.FieldName].SetColumnInfo(col);
                            }
                        }
                        else
                        {
                            info = new PropertyPaletteColumnInfo();
                            info.SetColumnInfo(col);
                            columninfodic.Add(col.FieldName, info);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores cached layout onto matching columns after best fit, writing only where the
        /// cache differs from the column; columns with no entry keep their best-fit width.
        /// </summary>
        protected void UpdateColumnsWidth(Dictionary<string, PropertyPaletteColumnInfo> columninfodic)
        {
            if (this.PropertyControl.Columns != null && this.PropertyControl.Columns.Count > 0)
            {
                PropertyPaletteColumnInfo info; 
                foreach (TreeListColumn col in this.PropertyControl.Columns)
                {
                    if (col != null)
                    {
                        if (columninfodic.ContainsKey(col.FieldName))
                        {
                            info = null;
                            // TryGetValue also guards against entries stored as null.
                            if (columninfodic.TryGetValue(col.FieldName, out info))
                            {
                                if (info != null && !info.EqualWithColumn(col))
                                {
                                    info.AssignToColumn(col);
                                }
                            }
                        }
                        else
                        {
                            // Ignore for the first time                            
                        }
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Calls when showing editor
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">query event</param>
        private void PropertyEditor_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Routes through the virtual hook so derived classes can change the editing rules.
            OnShowingEditor(e);
        }

        /// <summary>
        /// Invokes when editor is hidden
        /// </summary>
        private void PropertyEditor_HiddenEditor(object sender, EventArgs e)
        {
            // Forwards to a virtual hook whose base body is empty.
            OnHiddenEditor(e);
        }

        /// <summary>
        /// Invokes when prop is showing
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">psopertiy event args</param>
        private void PropertyEditor_PropertyShowing(object sender, PropertiesEventArgs e)
        {
            // Drops selected cells from the previous data before the tree is rebuilt.
            this.PropertyControl.Selector.ClearCellSelectSet();

            // Row height is the measured height of "Yy" in the row font plus 4 pixels, rounded to
            // the nearest integer: a height of 13.8 gives 18.
            using (Graphics g = this.PropertyControl.CreateGraphics())
            {
                SizeF font = g.MeasureString("Yy", this.PropertyControl.Appearance.Row.Font);
                this.PropertyControl.RowHeight = Convert.ToInt32((font.Height) + 4);
            }

            // A header panel taller than two rows is left over from grouped columns and is halved;
            // CreateColumnsForMultiProperties doubles it again when groups are created. With rows
            // of 18 and a panel of 40, the panel is halved.
            if (this.PropertyControl.ColumnPanelRowHeight > this.PropertyControl.RowHeight * 2)
            {
                this.PropertyControl.ColumnPanelRowHeight = this.PropertyControl.ViewInfo.ColumnPanelHeight / 2;
            }
            ICollection<PropertiesCollection> props = e.Properties;
            // An empty selection only clears rows; columns, widths and the enabled state stay as
            // they were.
            if (props.Count >= 1)
            {
                // Widths are saved into the cache of the layout being left, decided by the columns
                // still shown, before CreateColumns clears them.
                if (this.IsSinglePropertyLastTime)
                {
                    this.CacheColumnsWidth(this.SingleLevelColumnsInfo);                    
                }
                else
                {
                    this.CacheColumnsWidth(this.MultiLevelColumnsInfo);
                }
                // The order cache, create, fill is required: CreateColumns discards the columns
                // CacheColumnsWidth reads, and FillData needs the new columns.
                this.CreateColumns(props);
                this.FillData(props);
            }
            else
            {
                this.PropertyControl.Nodes.Clear();
            }
        }

        /// <summary>
        /// Invokes when cell value is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void PropertyEditor_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            this.OnCellValueChanged(e);
        }

        #endregion event handlers

        #region Show editor

        /// <summary>
        /// Pops up property editor for single takeoff object property
        /// </summary>
        /// <param name="e">event args</param>
        private void ShowSinglePropertyEditor(CancelEventArgs e)
        {
            // Assumes a focused node exists when the control asks to show an editor.
            TreeList tl = this.mPropertyControl;
            TreeListNode node = tl.FocusedNode;
            // A leaf row is a property row; the row labelled Id is never editable.
            if (!node.HasChildren)
            {
                // The name column is looked up by its field name resource.
                string data = node.GetValue(tl.Columns[PropertiesPaletteResources.STR_NAMECOLUMN]).ToString();
                if (data == "Id")
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // On category rows the value column is blocked, while the name cell goes on to the
                // read-only check.
                if (tl.FocusedColumn.FieldName == PropertiesPaletteResources.STR_VALUECOLUMN)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Any remaining cell flagged read-only cancels the editor.
            TreeListCell cell = node.GetValue(tl.FocusedColumn) as TreeListCell;
            if (cell != null && cell.IsReadOnly)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Pops up property editor for multi takeoff object property
        /// </summary>
        /// <param name="e"></param>
        private void ShowMultiPropertyEditor(CancelEventArgs e)
        {
            // Columns that are not TakeoffTreeListColumn are not checked, so their editor is
            // allowed.
            PropertiesTreeList tl = this.mPropertyControl;
            TakeoffTreeListColumn column = tl.FocusedColumn as TakeoffTreeListColumn;
            if (column != null)
            {
                // The Id column and the description column are never editable.
                if (column.FieldName == "Id" || column.IsTakeoffObjectExtraPropertyDataColumn)
                {
                    e.Cancel = true;
                    return;
                }

                // Otherwise the focused cell's read-only flag decides, as in the single-object
                // case.
                TreeListCell cell = tl.FocusedNode.GetValue(column) as TreeListCell;
                if (cell != null && cell.IsReadOnly)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion show editor		

        /// <summary>
        /// Mirrors ApplyTo exactly; the registered repository item is not removed from the host.
        /// </summary>
        private void Release(PropertiesTreeList treelist)
        {
            treelist.ShowingEditor -= this.PropertyEditor_ShowingEditor;
            treelist.HiddenEditor -= this.PropertyEditor_HiddenEditor;
            treelist.PropertiesShowing -= this.PropertyEditor_PropertyShowing;
            treelist.CellValueChanged -= this.PropertyEditor_CellValueChanged;
            treelist.KeyDown -= this.PropertyEditor_KeyDown;
            treelist.EditorKeyDown -= this.PropertyEditor_EditorKeyDown;
            treelist.CompareNodeValues -= this.PropertyEditor_CompareNodeValues;
            // Uses the same null check as ApplyTo so the hotkey subscription is removed only when
            // it could have been added.
            if (this.TakeoffCore != null)
            {
                this.TakeoffCore.TakeoffInstance.TakeoffForm.HotkeyManager.HotkeyDown -= HotkeyManager_HotkeyDown;
            }
        }

        /// <summary>
        /// Refine multi object propertes to extract common property names
        /// and common categories and its property names
        /// </summary>
        /// <param name="propCol"></param>
        /// <param name="commonPropertyNames"></param>
        /// <param name="commonCategory2PropertyNameDic"></param>
        private void RefineMultiProperties(System.Collections.Generic.ICollection<PropertiesCollection> propCol,
                                          out System.Collections.Specialized.StringCollection commonPropertyNames,
                                          out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> commonCategory2PropertyNameDic)
        {
            // Both outputs are set first, so an early return gives null names and an empty
            // category map.
            commonPropertyNames = null;
            commonCategory2PropertyNameDic = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            if (propCol == null || propCol.Count < 1)
            {
                return;
            }
            // First round, record all the property names
            System.Collections.Specialized.StringCollection propertyNames = new System.Collections.Specialized.StringCollection();

            // True only while the first collection is processed; it seeds both the names and the
            // category map.
            bool isFirstTimeioop = true;
            foreach (PropertiesCollection collection in propCol)
            {
                Dictionary<string, List<string>> category2Names = new Dictionary<string, List<string>>();
                // For later collections each iteration checks one surviving name, so loopCount
                // tracks how many survive.
                int loopCount = propertyNames.Count;
                if (isFirstTimeioop)
                {
                    // The first collection gets a single pass that records straight into the
                    // shared category map.
                    loopCount = 1;
                    category2Names = commonCategory2PropertyNameDic;
                }
                for (int i = 0; i < loopCount; ++i)
                {
                    // Names are kept by default in the first pass; later passes keep a name only
                    // if this collection has it.
                    bool isRequiredProperty = isFirstTimeioop;
                    string pname = string.Empty;
                    if (!isFirstTimeioop)
                    {
                        pname = propertyNames[i];
                    }
                    foreach (Property p in collection)
                    {
                        // Extra-data properties are excluded and repeated names added once.
                        if (isFirstTimeioop && !p.IsTakeoffObjectExtraPropertyData && !propertyNames.Contains(p.Name))
                        {
                            propertyNames.Add(p.Name);
                        }

                        // record name and its category
                        if (i == 0 && !string.IsNullOrEmpty(p.Category) && !p.IsTakeoffObjectExtraPropertyData)
                        {
                            // Categories are recorded only in a pass with i equal to zero and only
                            // for properties that have a category and are not extra data.
                            List<string> names = null;
                            if (!category2Names.TryGetValue(p.Category, out names))
                            {
                                category2Names.Add(p.Category, names = new List<string>());
                            }
                            names.Add(p.Name);
                        }

                        // find out remove the different properties 
                        if (!isFirstTimeioop && !p.IsTakeoffObjectExtraPropertyData && p.Name == pname)
                        {
                            // The name being checked exists in this collection, so it stays.
                            isRequiredProperty = true;
                        }
                    }

                    if (!isRequiredProperty)
                    {
                        // Removing shifts the next name into index i, so i steps back to check it:
                        // with [Width, Height, Name] and Height missing at i = 1, Height is
                        // removed and the next iteration checks Name at 1.
                        propertyNames.RemoveAt(i);
                        --loopCount;
                        --i;
                    }
                }
                
                isFirstTimeioop = false;
                // Once no shared names remain the remaining collections are not examined and the
                // category map is not narrowed further.
                if (propertyNames.Count == 0)
                {
                    break;
                }

                // Skipped for the first collection, whose categories were written straight into
                // the shared map.
                if (category2Names != commonCategory2PropertyNameDic)
                {
                    // Changes are collected here and applied after the loop, because the shared
                    // map cannot be modified while it is being enumerated.
                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> updatedDic = new Dictionary<string, System.Collections.Generic.List<string>>();
                    System.Collections.Specialized.StringCollection utkeys = new System.Collections.Specialized.StringCollection();
                    foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> pair in commonCategory2PropertyNameDic)
                    {
                        System.Collections.Generic.List<string> nlist = null;
                        if (category2Names.TryGetValue(pair.Key, out nlist))
                        {
                            System.Collections.Generic.List<string> updatedNames = new System.Collections.Generic.List<string>();
                            foreach (string item in pair.Value)
                            {
                                if (nlist.Contains(item))
                                {
                                    updatedNames.Add(item);
                                }
                            }

                            // A category with no surviving names is dropped, one with fewer is
                            // replaced, and one keeping all names is left as is. From A with Door
                            // [Width, Height] and B with Door [Width], Door becomes [Width].
                            if (updatedNames.Count <= 0)
                            {
                                utkeys.Add(pair.Key);
                            }
                            else if (updatedNames.Count < pair.Value.Count)
                            {
                                updatedDic[pair.Key] = updatedNames;
                            }
                        }
                        else
                        {
                            // A category this collection lacks is dropped from the shared map.
                            utkeys.Add(pair.Key);
                        }
                    }

                    foreach (string key in utkeys)
                    {
                        commonCategory2PropertyNameDic.Remove(key);
                    }

                    foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> pair in updatedDic)
                    {
                        commonCategory2PropertyNameDic[pair.Key] = pair.Value;
                    }
                }
            }

            // Non-null here, possibly empty, so callers can tell an empty input apart from no
            // common names.
            commonPropertyNames = propertyNames;
        }

        /// <summary>
        /// Creates columns from commonPropertyNames and commonCategory2PropertyNamesDic
        /// </summary>
        /// <param name="tobeDisplayedCol"></param>
        /// <param name="category2PropertyNamesDic"></param>
        private void CreateColumnsForMultiProperties(System.Collections.Specialized.StringCollection tobeDisplayedCol,
                                                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> category2PropertyNamesDic)
        {
            // Every new column shares the editor registered by ApplyTo.
            RepositoryItemTextEdit editor = this.mPropertyControl.RepositoryItems[PropertyEditor.PropertyEditorFunctor_EditorName] as RepositoryItemTextEdit;
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>.ValueCollection values = category2PropertyNamesDic.Values;
            
            // Create Simple columns
            foreach (string cName in tobeDisplayedCol)
            {
                
                // remove name which has duplicated item
                bool bfound = false;
                // A name listed under any shared category becomes a child under that category's
                // group instead of a simple column, so only category-less shared names get
                // top-level columns.
                foreach (System.Collections.Generic.List<string> pnames in values)
                {
                    if (pnames.Contains(cName))
                    {
                        bfound = true;
                        break;
                    }
                }

                if (!bfound)
                {
                    // Simple columns use the property name both as caption and field name, which
                    // FillDataForMultiObjectProperties relies on when matching properties to
                    // columns.
                    TreeListColumn col = this.mPropertyControl.AppendColumn(cName, cName, true);
                    col.ColumnEdit = editor;
                }
            }

            // Create multi levels columns
            {
                // Records whether any group was made, to decide whether the header needs room for
                // two rows.
                bool bCreatedColumns = false;
                if (category2PropertyNamesDic.Count > 0)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> pair in category2PropertyNamesDic)
                    {
                        System.Collections.Generic.List<string> names = pair.Value;
                        // Maps each unique child key to its display name and drops repeats of the
                        // same name within one category; for example "Width#__#Door" maps to
                        // "Width".
                        System.Collections.Generic.Dictionary<string, string> uc2NameDic = new System.Collections.Generic.Dictionary<string, string>();
                        foreach (string name in names)
                        {
                            string cName = this.UniqueColumnName(name, pair.Key);
                            if (!uc2NameDic.ContainsKey(cName))
                            {
                                uc2NameDic.Add(cName, name);
                            }
                        }

                        if (uc2NameDic.Count > 0)
                        {
                            // One group column captioned by the category, with one child per
                            // unique key.
                            TakeoffTreeListColumn pcol = this.mPropertyControl.AppendMultiLevelColumn(pair.Key, uc2NameDic, true);
                            bCreatedColumns = true;
                            if (pcol != null)
                            {
                                // Child columns get the shared editor through their group.
                                pcol.SetChildrenColumnEdit(editor);
                            }
                        }
                    }

                }
                // Grouped headers need a group row and a child row, so the panel is doubled when
                // it is below two rows; the PropertiesShowing handler halves it again once it
                // exceeds two rows.
                if (bCreatedColumns && this.PropertyControl.ColumnPanelRowHeight < this.PropertyControl.RowHeight * 2)
                {
                    this.PropertyControl.ColumnPanelRowHeight = this.PropertyControl.ViewInfo.ColumnPanelHeight * 2;
                }                
            }
        }

        private void PropertyEditor_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            // Forwards to a virtual hook so derived classes can change sort order.
            this.DoCompareNodeValues(e);
        }

        /// <summary>
        /// Compares the cells' displayed text with NaturalOrderStringComparer.CompareStrings;
        /// values that are not TreeListCell leave the result set by the control.
        /// </summary>
        protected virtual void DoCompareNodeValues(CompareNodeValuesEventArgs e)
        {
            TreeListCell tc1 = e.NodeValue1 as TreeListCell;
            TreeListCell tc2 = e.NodeValue2 as TreeListCell;
            if (tc1 != null && tc2 != null)
            {
                e.Result = NaturalOrderStringComparer.CompareStrings(tc1.ToString(), tc2.ToString());
            }
        }

        /// <summary>
        /// Invoked when key is down
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void PropertyEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 focuses one cell of the selection: starting from the first cell, it walks from
            // the last toward the second, switching whenever the current pick lies above the
            // compared cell, so the lowest cell wins and ties keep the earlier pick. Tops 20, 60
            // and 40 for cells 0, 1 and 2 give cell 2 first, then cell 1.
            if (e.KeyCode == Keys.F2)
            {
                if (this.SelectedCells.Count > 0)
                {
                    TreeListCell vft = this.SelectedCells[0];
                    int pos = this.SelectedCells.Count - 1;
                    TreeListCell cell = this.SelectedCells[pos];
                    Rectangle rc = vft.Bounds;
                    Rectangle rcc = cell.Bounds;


                    while (pos-- > 0)
                    {
                        if (rc.Top < rcc.Top)
                        {
                            vft = cell;
                            rc = rcc;
                        }
                        cell = this.SelectedCells[pos];
                        rcc = cell.Bounds;
                    }
                    if (vft != null)
                    {
                        vft.Focus();
                        e.Handled = true;
                    }
                }

                // F2 with nothing selected is left unhandled.
                return;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape clears the cell selection but is not marked handled, so other handlers
                // still see the key.
                this.PropertyControl.Selector.ClearCellSelectSet();
                return;
            }
        }
        
        /// <summary>
        /// Invoked when editor key is down
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void PropertyEditor_EditorKeyDown(object sender, KeyEventArgs e)
        {
            // The flag is true only while CloseEditor runs, so the CellValueChanged raised while
            // the editor closes sends the value to every selected cell, and a later plain Enter
            // edits just one cell.
            if (e.KeyCode == Keys.Return && e.Control)
            {
                this.mCtrlEnterPressed = true;
                this.mPropertyControl.CloseEditor();
                this.mCtrlEnterPressed = false;
            }
        }

        /// <summary>
        /// While a text editor is active on a focused cell with a selection, every hotkey is marked
        /// handled, so keystrokes reach the cell editor instead of triggering application
        /// shortcuts.
        /// </summary>
        private void HotkeyManager_HotkeyDown(object sender, KeyEventArgs e)
        {
            if (this.PropertyControl.FocusedColumn != null && this.PropertyControl.FocusedNode != null
                && this.SelectedCells.Count > 0 && (this.PropertyControl.ActiveEditor as TextEdit) != null)
            {
                e.Handled = true;
            }
        }
    }
}
