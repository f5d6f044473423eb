/*
 * Collects plots from a plot library tree into a list, shown in a DataGridView for batch plotting,
 * with a copy count per plot. Tree nodes are resolved through their PltTreeNodeTag: groups are
 * walked recursively by PltLibrarySpider, filtered to active groups and active plots, and single
 * plots are checked against the same active-plot filter. Every accepted plot goes through
 * AddPlotBase, which merges duplicates by feature FID by raising the copy count. After each change
 * the grid's DataSource is cleared and set back to the list so the grid reloads. Callers can also
 * collect which plots were added and which library items were skipped.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
using Autodesk.Map.IM.Forms.UserControls;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// UserControl for selecting plots of the plot library for batch plotting.
    /// </summary>
    public class PltSelectedBatchPlotControl : UserControl
    {
        /// <summary>
        /// Backing list shared with the grid; after the first add or remove the grid binds to this
        /// list directly instead of the designer's binding source.
        /// </summary>
        private List<PltSelectedBatchPlotControlItem> selectedPlots;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private IContainer components;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private DataGridView dataGridView1;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private BindingSource pltSelectedBatchPlotControlItemBindingSource;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private PltDataGridViewNumericUpDownColumn pltDataGridViewNumericUpDownColumn1;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private DataGridViewTextBoxColumn plotNameDataGridViewTextBoxColumn;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private PltDataGridViewNumericUpDownColumn nbrCopiesDataGridViewTextBoxColumn;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PltSelectedBatchPlotControl()
        {
            this.InitializeComponent();
            this.selectedPlots = new List<PltSelectedBatchPlotControlItem>();
        }

        /// <summary>
        /// The list of selected plots.
        /// </summary>
        internal List<PltSelectedBatchPlotControlItem> SelectedPlots
        {
            get
            {
                // Returns the live list rather than a copy; edits made through it reach the grid
                // only on the next DataSource reset.
                return this.selectedPlots;
            }
        }

        /// <summary>
        /// Adds the selected list of tree nodes to the current plot list.
        /// </summary>
        /// <param name="nodes"></param>
        internal void AddTreeNodes(ICollection<TreeNode> nodes)
        {
            // Passing null for both result collections turns off recording of added and skipped
            // items.
            this.AddTreeNodesToSelectedList(nodes, null, null);
        }

        /// <summary>
        /// Adds the selected list of tree nodes to the current plot list. Returns all added plots via reference.
        /// </summary>
        internal void AddTreeNodes(ICollection<TreeNode> nodes, out ICollection<IPlotBase> plotBasesAdded, out ICollection<IPlotLibraryItem> skippedItems)
        {
            // A HashSet keeps each added plot once, while skippedItems is a List and may repeat an
            // item reached more than once.
            plotBasesAdded = new HashSet<IPlotBase>();
            skippedItems = new List<IPlotLibraryItem>();
            this.AddTreeNodesToSelectedList(nodes, plotBasesAdded, skippedItems);
        }

        /// <summary>
        /// Adds the selected list of tree nodes to the current plot list.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="plotBasesAdded"></param>
        /// <param name="skippedItems"></param>
        private void AddTreeNodesToSelectedList(ICollection<TreeNode> nodes, ICollection<IPlotBase> plotBasesAdded, ICollection<IPlotLibraryItem> skippedItems)
        {
            // The null checks decide once whether the loop below records results.
            bool addParam = plotBasesAdded != null;
            bool skippedParam = skippedItems != null;

            foreach (TreeNode node in nodes)
            {
                // Nodes without a PltTreeNodeTag, or whose NodeItem is neither a group nor a plot,
                // are skipped without being recorded.
                PltTreeNodeTag nodeTag = node.Tag as PltTreeNodeTag;

                if (nodeTag != null)
                {
                    var tag = nodeTag.NodeItem;

                    if (tag is IPlotLibraryGroup)
                    {
                        // get all child plots recursively
                        IPltFilter filterGroup = new PltDefaultFilter(PltDefaultFilter.ActiveLibraryGroups);
                        IPltFilter filterBase = new PltDefaultFilter(PltDefaultFilter.ActivePlotsTemplates);
                        PltLibrarySpider spider = new PltLibrarySpider((IPlotLibraryGroup)tag, filterGroup, filterBase);
                        // Enabled so that SkippedSubtrees and SkippedItems on the spider can be
                        // read after the walk.
                        spider.RecordSkipped = true;
                        ICollection<IPlotLibraryItem> subitemList = spider.GoSpidering();

                        foreach (IPlotLibraryItem item in subitemList)
                        {
                            // Only plot items are taken from the walk result; any other library
                            // items it returns are ignored.
                            if (item is IPlotBase)
                            {
                                IPlotBase itemBase = (IPlotBase)item;
                                // Called even for a plot already in the list, so selecting a group
                                // and a plot inside it raises that plot's copy count, while
                                // plotBasesAdded still lists it once.
                                this.AddPlotBase(itemBase);

                                if (addParam && !plotBasesAdded.Contains(itemBase))
                                {
                                    plotBasesAdded.Add(itemBase);
                                }
                            }
                        }

                        // Skipped subtree roots are appended before the individually skipped
                        // items.
                        if (skippedParam)
                        {
                            foreach (IPlotLibraryItem skippedTreeRoot in spider.SkippedSubtrees)
                            {
                                skippedItems.Add(skippedTreeRoot);
                            }
                        }

                        if (skippedParam)
                        {
                            foreach (IPlotLibraryItem skippedItem in spider.SkippedItems)
                            {
                                skippedItems.Add(skippedItem);
                            }
                        }
                    }
                    else if (tag is IPlotBase)
                    {
                        IPlotBase tagBase = (IPlotBase)tag;
                        // A single plot gets the same active-plot test the spider applies as its
                        // plot filter inside groups.
                        if (PltDefaultFilter.ActivePlotsTemplates.Invoke(tagBase))
                        {
                            this.AddPlotBase(tagBase);

                            if (addParam && !plotBasesAdded.Contains(tagBase))
                            {
                                plotBasesAdded.Add(tagBase);
                            }
                        }
                        else
                        {
                            if (skippedParam)
                            {
                                // An inactive plot is only reported as skipped and never reaches
                                // the list.
                                skippedItems.Add(tagBase);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the item with the given plot base, otherwise (data subset of plot not activated) null.
        /// </summary>
        /// <param name="plotBase"></param>
        /// <returns></returns>
        private PltSelectedBatchPlotControlItem GetSelectedItem(IPlotBase plotBase)
        {
            // Linear scan over the list; matching is by feature FID, not by reference.
            for (int i = 0; i < selectedPlots.Count; i++)
            {
                // Example: two different IPlotBase objects whose features both have FID 42 count
                // as the same entry.
                if (plotBase.Feature.FID == selectedPlots[i].PlotBase.Feature.FID)
                {
                    return selectedPlots[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the plotbase to the list of selected plots. If the plot already exists, 
        /// the number of copies is increased by one.
        /// </summary>
        /// <param name="plotBase"></param>
        private void AddPlotBase(IPlotBase plotBase)
        {
            PltSelectedBatchPlotControlItem item = this.GetSelectedItem(plotBase);

            if (item != null)
            {
                // Example: adding the same plot three times leaves one row with NbrCopies 3.
                item.NbrCopies += 1;
            }
            else
            {
                this.selectedPlots.Add(new PltSelectedBatchPlotControlItem(plotBase));
            }

            // Setting the same list again would not make the grid reread it, since List<T> sends
            // no change notifications; clearing it first forces a full rebind.
            this.dataGridView1.DataSource = null;
            this.dataGridView1.DataSource = this.selectedPlots;
        }

        /// <summary>
        /// Removes the selected nodes from the list of selected plots.
        /// </summary>
        internal void RemoveSelectedTreeNodes()
        {
            // Removing from the list here does not touch the grid's rows, because the grid is only
            // rebound after the loop, so enumerating SelectedRows stays valid.
            foreach (DataGridViewRow row in this.dataGridView1.SelectedRows)
            {
                // remove the corresponding item from the selected plots list
                PltSelectedBatchPlotControlItem item = row.DataBoundItem as PltSelectedBatchPlotControlItem;
                // A row whose bound item is not a PltSelectedBatchPlotControlItem yields null
                // here, and nothing is removed for it.
                selectedPlots.Remove(item);
            }

            this.dataGridView1.DataSource = null;
            this.dataGridView1.DataSource = this.selectedPlots;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        /// <exclude/>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// <exclude />
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltSelectedBatchPlotControl));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.plotNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nbrCopiesDataGridViewTextBoxColumn = new Autodesk.Map.IM.Plot.Components.PltDataGridViewNumericUpDownColumn();
            this.pltSelectedBatchPlotControlItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pltDataGridViewNumericUpDownColumn1 = new Autodesk.Map.IM.Plot.Components.PltDataGridViewNumericUpDownColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pltSelectedBatchPlotControlItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.plotNameDataGridViewTextBoxColumn,
            this.nbrCopiesDataGridViewTextBoxColumn});
            this.dataGridView1.DataSource = this.pltSelectedBatchPlotControlItemBindingSource;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // plotNameDataGridViewTextBoxColumn
            // 
            this.plotNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.plotNameDataGridViewTextBoxColumn.DataPropertyName = "PlotName";
            this.plotNameDataGridViewTextBoxColumn.FillWeight = 194.9239F;
            resources.ApplyResources(this.plotNameDataGridViewTextBoxColumn, "plotNameDataGridViewTextBoxColumn");
            this.plotNameDataGridViewTextBoxColumn.Name = "plotNameDataGridViewTextBoxColumn";
            this.plotNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nbrCopiesDataGridViewTextBoxColumn
            // 
            this.nbrCopiesDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nbrCopiesDataGridViewTextBoxColumn.DataPropertyName = "NbrCopies";
            this.nbrCopiesDataGridViewTextBoxColumn.FillWeight = 5.076142F;
            resources.ApplyResources(this.nbrCopiesDataGridViewTextBoxColumn, "nbrCopiesDataGridViewTextBoxColumn");
            this.nbrCopiesDataGridViewTextBoxColumn.Name = "nbrCopiesDataGridViewTextBoxColumn";
            this.nbrCopiesDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.nbrCopiesDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // pltSelectedBatchPlotControlItemBindingSource
            // 
            this.pltSelectedBatchPlotControlItemBindingSource.DataSource = typeof(Autodesk.Map.IM.Plot.Components.PltSelectedBatchPlotControlItem);
            // 
            // pltDataGridViewNumericUpDownColumn1
            // 
            this.pltDataGridViewNumericUpDownColumn1.DataPropertyName = "NbrCopies";
            resources.ApplyResources(this.pltDataGridViewNumericUpDownColumn1, "pltDataGridViewNumericUpDownColumn1");
            this.pltDataGridViewNumericUpDownColumn1.Name = "pltDataGridViewNumericUpDownColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "PlotName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // PltSelectedBatchPlotControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView1);
            this.Name = "PltSelectedBatchPlotControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pltSelectedBatchPlotControlItemBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Item of the 
    /// <see cref="PltSelectedBatchPlotControl"/>.
    /// </summary>
    public class PltSelectedBatchPlotControlItem
    {
        private IPlotBase plotBase;
        private string plotName;
        private int nbrCopies;

        /// <summary>
        /// Only this assembly can create items, so new rows come through AddPlotBase.
        /// </summary>
        internal PltSelectedBatchPlotControlItem(IPlotBase plotBase)
        {
            this.plotBase = plotBase;
            // The name is read once here; a later rename of the plot base is not reflected in the
            // grid.
            this.plotName = plotBase.Name;
            // Each new entry starts at one copy; repeats increment it in AddPlotBase.
            this.nbrCopies = 1;
        }

        /// <summary>
        /// The plots display name.
        /// </summary>
        public string PlotName
        {
            get
            {
                return plotName;
            }
        }

        /// <summary>
        /// The number of copies to plot.
        /// </summary>
        public int NbrCopies
        {
            get
            {
                return nbrCopies;
            }
            set
            {
                // No range check is made here, so any value from the grid's copies column or from
                // AddPlotBase is stored as is.
                nbrCopies = value;
            }
        }

        /// <summary>
        /// The contained plotbase.
        /// </summary>
        public IPlotBase PlotBase
        {
            get
            {
                // Used by GetSelectedItem to compare feature FIDs when merging duplicates.
                return plotBase;
            }
        }
    }
}
