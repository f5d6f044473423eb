/*
 * Builds a dialog for editing filter expressions on several feature classes at once: a list of
 * layers sits above an embedded expression editor panel. The constructor uses a UI options flag to
 * pick one of two modes. In add-layers mode the user adds classes from a drop-down and deletes
 * them; otherwise every class is listed and the toolbar is hidden. Each class keeps its own
 * uncommon filter part, and SaveChangesBeforeAddRemoveLayers prepends the context's common filter
 * to it for selected classes before any selection, add or delete change is applied. Selecting a
 * row sets the context's active class, or none for the two synthetic rows, and reloads the editor
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor.Controls;
using Autodesk.Gis.Map.HiPPI;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Schema;
using Props = Autodesk.Gis.UI.ExpressionEditor.Properties;
using Resources = Autodesk.Gis.UI.ExpressionEditor.Properties.Resources;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Autodesk.Gis.UI.ExpressionEditor main form, this dialog is a Webworks
    /// documented public API
    /// </summary>
    public class SearchMultipleLayersUI
        : Form
    {
        /// <summary>
        /// Holder read back from the panel after SetEvaluatorContext; every list-building method
        /// enumerates its ExtendedFdoClasses and updates its selection flags.
        /// </summary>
        private EvaluatorContextHolder mEvaluatorContext;
        /// <summary>
        /// Synthetic row with no Tag, present only while the list holds more than one layer row. It
        /// is always appended last so "select the last item" can reach it.
        /// </summary>
        private ListViewItem mCommonFilterItem;
        /// <summary>
        /// Placeholder row shown when add-layers mode has no layers; selecting it clears the active
        /// class and the expression text.
        /// </summary>
        private ListViewItem mStartUpItem;

        #region MultipleQuery specific interface

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchMultipleLayersUI(EvaluatorContextBase evaluatorContext)
        {
            InitializeComponent();
            // Designer sizes are written for 100% scaling and are multiplied here; at a scaling of
            // 1.5 the 40-pixel toolbar images become 60 and the 742x52 toolbar becomes 1113x78.
            double dpiScaling = HiDpi.GetDpiScalingValue();
            int imgWeight = Convert.ToInt32(40 * dpiScaling);
            Size imgSize = new Size(imgWeight, imgWeight);
            this.tbOptions.Size = new System.Drawing.Size(Convert.ToInt32(742 * dpiScaling), Convert.ToInt32(52 * dpiScaling));
            this.tbOptions.ImageScalingSize = imgSize;
            this.menuAddLayer.AutoSize = true;
            this.menuDelete.AutoSize = true;
            this.menuAddLayer.Size = imgSize;
            this.menuDelete.Size = imgSize;
            colLayers.Width = Convert.ToInt32(111 * dpiScaling);
            // The window must be assigned before the context is handed to the panel, and the field
            // then reads back the holder the panel exposes rather than keeping the argument.
            evaluatorContext.HolderWindow = this;
            expressionEditor.SetEvaluatorContext(evaluatorContext);
            this.mEvaluatorContext = this.expressionEditor.EvaluatorContext;
            // The ShowAddLayersInterface bit selects the mode; the same test decides the help
            // topic, the delete-button logic and the saved-bounds key.
            if ((mEvaluatorContext.UIOptions & OptionsInterfaceType.ShowAddLayersInterface) ==
                 OptionsInterfaceType.ShowAddLayersInterface)
            {
                PrepareUIforCommonMultipleQueries();
            }
            else
            {
                PrepareUIforMultipleQueries();
            }
            // Runs last so the localized texts replace the designer's default captions.
            UpdateControlsText();
        }

        /// <summary>
        /// Release all possible resources in order to make editor ready for
        /// another use.
        /// </summary>
        public void EnforceReleaseResources()
        {
            // Both handlers are detached before the controls are disposed. This method is also
            // reached from Dispose(true), so a form released here and later disposed runs it
            // twice.
            this.expressionEditor.ButtonClicked -= new ExpressionEditorPanel.ButtonClickedEventHandler(this.expressionEditor_ButtonClicked);
            this.Load -= new System.EventHandler(this.SearchMultipleLayersUI_Load);
            // The panel releases its own resources before it is disposed.
            this.expressionEditor.ReleaseResources();
            this.expressionEditor.Dispose();
            this.lstLayers.Dispose();
            this.colLayers.Dispose();
            this.colDetails.Dispose();
            this.colExpression.Dispose();
            this.imgList.Dispose();
            this.menuAddLayer.Dispose();
            this.menuDelete.Dispose();
            this.tbOptions.Dispose();
            this.pnlSplitter.Dispose();
            this.pnlSearchToSelect.Dispose();
            this.components.Dispose();
        }

        /// <summary>
        /// Forcibly commands the evaluator's to refresh its UI as if ModelLayers
        /// source has been changed (and so require a metadata rebuild). In base
        /// expression editor this is automatically called when source is about
        /// to change. This method was added just to deal with Legend case where
        /// we hide the whole window when just changing the data source
        /// </summary>
        /// <remarks>
        /// Specifically this was added to solve data source bleeddown. After
        /// changing data source in Legend window any reopening of the dialogs
        /// would bring the same schema as the one first opened, this would be
        /// fixed along with the new rebuilded UI for the source
        /// </remarks>
        public void ForceRebuildUserInterface()
        {
            // A context is only present after SetEvaluatorContext has run; without one there is
            // nothing to refresh.
            if (this.expressionEditor.EvaluatorContext != null)
            {
                this.expressionEditor.EvaluatorContext.RefreshUI();
            }
        }

        /// <summary>
        /// Retrieves the EvaluatorContext from the ExpressionEditorPanel
        /// </summary>
        public IEvaluatorContextBase EvaluatorContext
        {
            get
            {
                // Returns the wrapped Source of the holder, not the holder itself; Load and
                // FormClosing read UIOptions and setup keys through it.
                return (this.expressionEditor.EvaluatorContext.Source);
            }
        }
        #endregion
        #region Lifecycle events
        /// <summary>
        /// Sets control's text for current selected language, Only the main
        /// interface controls (not the panel's controls) are set here
        /// </summary>
        private void UpdateControlsText()
        {
            // Layout is suspended so the five caption changes and the title cause a single layout
            // pass.
            this.SuspendLayout();

            colLayers.Text = LocalizedStrings.GetString("colLayersSts");
            colDetails.Text = LocalizedStrings.GetString("colDetailsSts");
            colExpression.Text = LocalizedStrings.GetString("colExpressionSts");

            this.menuAddLayer.Text = LocalizedStrings.GetString("menuAddLayerSts");
            this.menuDelete.Text = LocalizedStrings.GetString("menuDeleteSts");

            this.Text = LocalizedStrings.GetString("SearchMultipleLayersUISts");

            this.ResumeLayout();
        }
        #endregion
        #region IPropertyPanel implementation for MultipleQuery
        /// <summary>
        /// Fixed mode: every non-null class gets a row, all rows start selected in the context, and
        /// the user cannot add or delete layers.
        /// </summary>
        private void PrepareUIforMultipleQueries()
        {
            this.SuspendLayout();
            // While set, selection events raised by inserting and selecting rows neither save the
            // editor text nor push it into a class.
            disableAnyUpdates = true;
            tbOptions.Visible = false;
            CreateDefaultListViewItems();
            // Clears all selection flags so only the classes added in the loop below end up marked
            // selected.
            mEvaluatorContext.ClearSelected();

            foreach (ExtendedFdoClass xClass in mEvaluatorContext.ExtendedFdoClasses)
            {
                if (xClass == null)
                {
                    continue;
                }
                // The stored filter is replaced by the panel's short-text form before it is shown
                // and copied into the uncommon part.
                xClass.FilterValue =
                    this.expressionEditor.ConvertExpressionToShortText(xClass.FilterValue, xClass);

                string sDataSource = xClass.SourceName.Replace("fsd://", "");
                string details = "";

                if (xClass.ExtendedClassId.Length == 0)
                {
                    if (xClass.FdoClass.Parent != null)
                    {
                        sDataSource = sDataSource + ":" + xClass.FdoClass.Parent.Name;
                    }
                    else
                    {
                        sDataSource = sDataSource + ":" + xClass.FdoClass.QualifiedName;
                    }
                    details = xClass.FdoClass.Name;
                }
                else
                {
                    sDataSource = sDataSource + ":" + xClass.ExtendedClassId;
                    details = xClass.ExtendedClassId;
                }

                // The uncommon part starts as the whole filter; the common prefix is only added
                // back when changes are saved.
                xClass.UncommonFilterValue = xClass.FilterValue;
                ListViewItem item = new ListViewItem(new string[] { details, sDataSource, xClass.FilterValue }, -1);
                item.ImageIndex = 0;
                item.Tag = xClass;
                item.Selected = false;

                lstLayers.AddLayer(xClass, true);
                // Inserting at index 0 puts later classes above earlier ones, so the common row
                // appended afterwards stays at the bottom.
                lstLayers.Items.Insert(0, item);
                xClass.IsSelected = true;
            }

            // Rebuilt once, after all selection flags are set, with true as the second argument;
            // selection-change paths pass false.
            mEvaluatorContext.RebuildSelectedData(expressionEditor.Splitter, true);

            // One row is simply selected. With more rows the common row is appended, filled with
            // the context's common filter and then selected after row 0; the list allows a single
            // selection, so the common row ends up as the selected one.
            if (lstLayers.Items.Count == 1)
            {
                lstLayers.Items[0].Selected = true;
            }
            else if (lstLayers.Items.Count > 1)
            {
                lstLayers.Items.Add(mCommonFilterItem);
                mCommonFilterItem.SubItems[2].Text = mEvaluatorContext.CommonFilterValue;
                lstLayers.CommonFilterItem = mCommonFilterItem;
                lstLayers.RefreshTextInfoLayers(true);
                lstLayers.Items[0].Selected = true;
                lstLayers.Items[lstLayers.Items.Count - 1].Selected = true;
            }
            this.ResumeLayout();
            lstLayers.Focus();
            // Cleared only after focus moves, so events raised while the list is being built are
            // still suppressed.
            disableAnyUpdates = false;
        }
        #endregion
        #region IPropertyPanel implementation for Common MultipleQuery
        /// <summary>
        /// Add-layers mode: the drop-down offers every class, and only classes that already carry a
        /// filter are listed at start.
        /// </summary>
        private void PrepareUIforCommonMultipleQueries()
        {
            this.SuspendLayout();
            disableAnyUpdates = true;
            // The drop-down is filled first so that the entries for classes listed below can be
            // disabled in the same loop.
            UpdateMenuButtons();
            CreateDefaultListViewItems();

            mEvaluatorContext.ClearSelected();
            // With exactly one class it is always listed. Otherwise only classes whose filter is
            // non-null and non-empty appear; with three classes and one filtered, one row is
            // shown.
            bool showAllItems = mEvaluatorContext.ExtendedFdoClasses.Count == 1;
            foreach (ExtendedFdoClass xClass in mEvaluatorContext.ExtendedFdoClasses)
            {
                if (showAllItems ||
                    (xClass.FilterValue != null &&
                     xClass.FilterValue.Length != 0))
                {
                    xClass.FilterValue =
                        this.expressionEditor.ConvertExpressionToShortText(xClass.FilterValue, xClass);

                    string sDataSource = xClass.SourceName.Replace("fsd://", "");
                    string details = "";

                    if (xClass.ExtendedClassId.Length == 0)
                    {
                        if (xClass.FdoClass.Parent != null)
                        {
                            sDataSource = sDataSource + ":" + xClass.FdoClass.Parent.Name;
                        }
                        else
                        {
                            sDataSource = sDataSource + ":" + xClass.FdoClass.QualifiedName;
                        }
                        details = xClass.FdoClass.Name;
                    }
                    else
                    {
                        sDataSource = sDataSource + ":" + xClass.ExtendedClassId;
                        details = xClass.ExtendedClassId;
                    }

                    xClass.UncommonFilterValue = xClass.FilterValue;

                    ListViewItem item = new ListViewItem(new string[] {
                                                         details,
                                                         sDataSource,
                                                         xClass.FilterValue}, -1);
                    item.ImageIndex = 0;
                    item.Tag = xClass;
                    item.Selected = false;

                    lstLayers.AddLayer(xClass, true);
                    lstLayers.Items.Insert(0, item);
                    xClass.IsSelected = true;

                    // Disables the matching drop-down entry (matched by Tag) so the same class
                    // cannot be added twice; menuDelete_Click enables it again.
                    foreach (ToolStripMenuItem mi in menuAddLayer.DropDownItems)
                    {
                        if (mi.Tag != null &&
                           mi.Tag.Equals(xClass))
                        {
                            mi.Enabled = false;
                            break;
                        }
                    }
                }
            }
            mEvaluatorContext.RebuildSelectedData(expressionEditor.Splitter, true);
            // Nothing listed, so the start-up row is inserted and selected; this puts the editor
            // into its empty, no-class state.
            if (lstLayers.Items.Count == 0)
            {
                lstLayers.Items.Insert(0, mStartUpItem);
                mStartUpItem.Selected = true;
            }
            else if (lstLayers.Items.Count == 1)
            {
                lstLayers.Items[0].Selected = true;
            }
            else if (lstLayers.Items.Count > 1)
            {
                lstLayers.Items.Add(mCommonFilterItem);
                mCommonFilterItem.SubItems[2].Text = mEvaluatorContext.CommonFilterValue;
                lstLayers.CommonFilterItem = mCommonFilterItem;
                lstLayers.RefreshTextInfoLayers(true);
                lstLayers.Items[0].Selected = true;
                lstLayers.Items[lstLayers.Items.Count - 1].Selected = true;
            }
            this.ResumeLayout();
            disableAnyUpdates = false;
            lstLayers.Focus();
        }
        #endregion
        #region MultipleQuery and CommonMultipleQuery general methods
        /// <summary>
        /// Raised by the custom list. Saves the current text, copies the list's selected layers
        /// into the context's selection flags, clears warning icons and rebuilds, then reloads the
        /// editor with a forced refresh.
        /// </summary>
        private void lstLayers_LayerSelectionChanged(object sender)
        {
            SaveChangesBeforeAddRemoveLayers();

            mEvaluatorContext.ClearSelected();

            foreach (ExtendedFdoClass xClass in this.lstLayers.SelectedLayers)
            {
                xClass.IsSelected = true;
            }
            ResetListViewState();
            this.mEvaluatorContext.RebuildSelectedData(this.expressionEditor.Splitter, false);
            UpdateUIBasedOnSelection(true);
        }

        /// <summary>
        /// One drop-down entry per class, labelled with the class's ToString and tagged with the
        /// class so clicks and disabling can find it.
        /// </summary>
        private void UpdateMenuButtons()
        {
            this.menuAddLayer.DropDown.SuspendLayout();
            foreach (ExtendedFdoClass xClass in mEvaluatorContext.ExtendedFdoClasses)
            {
                ToolStripMenuItem m = new ToolStripMenuItem(xClass.ToString());
                m.Tag = xClass;
                this.menuAddLayer.DropDownItems.Add(m);
            }
            this.menuAddLayer.DropDown.ResumeLayout();
        }
        /// <summary>
        /// Starts true so the first save request returns without saving and clears the flag; add
        /// and delete handlers force a save and then re-arm the skip.
        /// </summary>
        bool disableSaveExp = true;
        /// <summary>
        /// Lets the first UpdateUIBasedOnSelection call skip pushing editor text, since nothing has
        /// been edited yet.
        /// </summary>
        bool firstTime = true;
        /// <summary>
        /// Pushes the editor text into the active class without validating it, then rebuilds each
        /// class's full filter. A selected class gets the common filter followed directly by its
        /// uncommon part, with no separator added here (common "X", uncommon "Y" gives "XY"); an
        /// unselected class gets only its uncommon part.
        /// </summary>
        private void SaveChangesBeforeAddRemoveLayers()
        {
            if (disableSaveExp)
            {
                this.disableSaveExp = false;
                return;
            }

            this.expressionEditor.UpdateActiveClassExpressionNoValidate();
            foreach (ExtendedFdoClass item in this.mEvaluatorContext.ExtendedFdoClasses)
            {
                if (item.IsSelected)
                {
                    item.FilterValue = mEvaluatorContext.CommonFilterValue + item.UncommonFilterValue;
                }
                else
                {
                    item.FilterValue = item.UncommonFilterValue;
                }
            }
        }

        /// <summary>
        /// Removes the selected layer rows. The layer list's bookkeeping, the drop-down entry and
        /// the synthetic rows are kept consistent, and a row is selected afterwards.
        /// </summary>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            // Forces a save of the pending edit, then re-arms the one-shot skip so the next save
            // request returns without saving.
            disableSaveExp = false;
            SaveChangesBeforeAddRemoveLayers();
            disableSaveExp = true;

            disableAnyUpdates = true;

            // Cleared so the selection made at the end is not dropped as a repeat of the
            // previously handled row.
            this.mLastSelectedItem = null;

            // Recorded before removal because the common row must be removed or refreshed
            // depending on whether it was present.
            bool commonFilterBeforeRemove = lstLayers.Items.Contains(mCommonFilterItem);
            foreach (ListViewItem item in lstLayers.SelectedItems)
            {
                ExtendedFdoClass xClass = item.Tag as ExtendedFdoClass;
                // Only tagged layer rows are removed; the common and start-up rows carry no class.
                if (xClass != null &&
                    !item.Equals(lstLayers.CommonFilterItem))
                {
                    xClass.IsSelected = false;
                    // The class keeps its saved full filter as its own part, because it no longer
                    // takes part in the common filter.
                    xClass.UncommonFilterValue = xClass.FilterValue;
                    lstLayers.RemoveLayer(xClass, false);
                    foreach (ToolStripMenuItem mi in menuAddLayer.DropDownItems)
                    {
                        if (mi.Tag != null &&
                           mi.Tag.Equals(xClass))
                        {
                            mi.Enabled = true;
                            break;
                        }
                    }
                    // The Tag is cleared before removal so GetActiveClasses and list rebuilds no
                    // longer see this class through the row.
                    item.Tag = null;
                    lstLayers.Items.Remove(item);
                }
            }

            // With every row gone, the start-up row returns; the selection below then lands on it.
            if (lstLayers.Items.Count == 0)
            {
                mStartUpItem.Selected = false;
                lstLayers.Items.Insert(0, mStartUpItem);
            }
            else if (lstLayers.Items.Count == 2 & commonFilterBeforeRemove)
            {
                lstLayers.Items.Remove(mCommonFilterItem);
                lstLayers.CommonFilterItem = null;
            }
            else if (commonFilterBeforeRemove)
            {
                lstLayers.RefreshTextInfoLayers(true);
            }
            mEvaluatorContext.RebuildSelectedData(expressionEditor.Splitter, false);
            // Selects the bottom row: the start-up row, the common row, or the only remaining
            // layer.
            lstLayers.Items[lstLayers.Items.Count - 1].Selected = true;
            disableAnyUpdates = false;

            lstLayers.Focus();
        }

        /// <summary>
        /// Adds the clicked class as a new top row, removing the start-up row first if present.
        /// When the list reaches two layers the common row is appended. The common row, or else the
        /// new row, ends up selected.
        /// </summary>
        private void menuAddLayer_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Same forced save and re-armed skip as in menuDelete_Click, so the pending edit is
            // stored before the list changes.
            disableSaveExp = false;
            SaveChangesBeforeAddRemoveLayers();
            disableSaveExp = true;

            disableAnyUpdates = true;

            ExtendedFdoClass xClass = e.ClickedItem.Tag as ExtendedFdoClass;
            // Both flags are captured before the list is modified, since the later steps depend on
            // the previous state.
            bool removeStartUpItem = lstLayers.Items.Contains(mStartUpItem);
            bool commonFilterItemBefore = lstLayers.Items.Contains(mCommonFilterItem);
            if (xClass != null)
            {
                if (removeStartUpItem)
                {
                    lstLayers.Items.Remove(mStartUpItem);
                }

                string sDataSource = xClass.SourceName.Replace("fsd://", "");
                string details = "";

                if (xClass.ExtendedClassId.Length == 0)
                {
                    if (xClass.FdoClass.Parent != null)
                    {
                        sDataSource = sDataSource + ":" + xClass.FdoClass.Parent.Name;
                    }
                    else
                    {
                        sDataSource = sDataSource + ":" + xClass.FdoClass.QualifiedName;
                    }
                    details = xClass.FdoClass.Name;
                }
                else
                {
                    sDataSource = sDataSource + ":" + xClass.ExtendedClassId;
                    details = xClass.ExtendedClassId;
                }

                // Converted to short text and copied to the uncommon part, as when the list was
                // first built.
                xClass.FilterValue =
                    this.expressionEditor.ConvertExpressionToShortText(xClass.FilterValue, xClass);
                xClass.UncommonFilterValue = xClass.FilterValue;
                ListViewItem item = new ListViewItem(new string[] {
                                                         details,
                                                         sDataSource,
                                                         xClass.FilterValue}, -1);
                item.ImageIndex = 0;
                item.Tag = xClass;
                item.Selected = true;
                lstLayers.Items.Insert(0, item);
                lstLayers.AddLayer(xClass, true);
                xClass.IsSelected = true;

                foreach (ToolStripMenuItem mi in menuAddLayer.DropDownItems)
                {
                    if (mi.Tag != null &&
                       mi.Tag.Equals(xClass))
                    {
                        mi.Enabled = false;
                        break;
                    }
                }
            }

            // This is the second layer row, so the common row is appended at the bottom and the
            // list's text info is refreshed.
            if (lstLayers.Items.Count > 1 && !commonFilterItemBefore)
            {
                mCommonFilterItem.Selected = false;
                lstLayers.Items.Add(mCommonFilterItem);
                lstLayers.CommonFilterItem = mCommonFilterItem;
                lstLayers.RefreshTextInfoLayers(true);
                commonFilterItemBefore = true;
            }

            this.mEvaluatorContext.RebuildSelectedData(this.expressionEditor.Splitter, false);
            // The common row takes the selection when it exists; otherwise the only row, the newly
            // added one at index 0, is selected.
            if (commonFilterItemBefore)
            {
                mCommonFilterItem.Selected = true;
            }
            else
            {
                lstLayers.Items[0].Selected = true;
            }

            disableAnyUpdates = false;

            lstLayers.Focus();            
        }

        /// <summary>
        /// Recreated on each mode setup. The common row uses image 1 and the start-up row has no
        /// image; the expression column of both starts empty.
        /// </summary>
        private void CreateDefaultListViewItems()
        {
            mCommonFilterItem = new ListViewItem(
                                new string[]{
                                    LocalizedStrings.GetString("CommonFilter"),
                                    LocalizedStrings.GetString("LayersColon"),
                                    ""}, 1);
            mStartUpItem = new ListViewItem(new string[] {
                                            LocalizedStrings.GetString("SelectLayers"),
                                            LocalizedStrings.GetString("InfoSelectLayers"),
                                            ""}, -1);
        }

        /// <summary>
        /// OK validates all classes and, only on success, copies each class's validated filter into
        /// FilterValue and closes with OK; on failure the dialog stays open. Cancel closes without
        /// copying.
        /// </summary>
        private void expressionEditor_ButtonClicked(object sender, ButtonClickedEventArgs e)
        {
            switch (e.ButtonClickedType)
            {
                case ButtonClickedType.Ok:
                    if (expressionEditor.ValidateExpressionClasses(false))
                    {
                        foreach (ExtendedFdoClass xClass in mEvaluatorContext.ExtendedFdoClasses)
                        {
                            xClass.FilterValue = xClass.ValidFilterValue;
                        }
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    break;
                case ButtonClickedType.Cancel:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case ButtonClickedType.Help:
                    {
                        string helpLink = "";
                        // Add-layers mode maps to "eb_searchtoselect_help" and fixed mode to
                        // "eb_addlayers_help".
                        if ((mEvaluatorContext.UIOptions & OptionsInterfaceType.ShowAddLayersInterface) ==
                             OptionsInterfaceType.ShowAddLayersInterface)
                        {
                            helpLink = "eb_searchtoselect_help";
                        }
                        else
                        {
                            helpLink = "eb_addlayers_help";
                        }

                        HelperFunctions.ShowHelp(this, mEvaluatorContext, helpLink);

                        break;
                    }
            }
        }

        bool mDisbaleProcessActiveSelection = false;
        /// <summary>
        /// Last row whose selection event was handled; a repeated event for the same row is
        /// ignored.
        /// </summary>
        ListViewItem mLastSelectedItem = null;
        /// <summary>
        /// True while the list is being rebuilt by the mode setup, add or delete code, so selection
        /// events do not save or push editor text.
        /// </summary>
        bool disableAnyUpdates = false;
        /// <summary>
        /// Handles only selection, not deselection. Moving from row A to row B raises a deselect
        /// for A, which is ignored, and a select for B, which saves and reloads the editor. A null
        /// argument skips the filtering and always updates.
        /// </summary>
        private void lstLayers_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (mDisbaleProcessActiveSelection)
            {
                return;
            }
            else if ((e != null) && (!e.IsSelected))
            {
                return;
            }
            else if (e != null)
            {
                if (mLastSelectedItem == e.Item)
                {
                    return;
                }
                mLastSelectedItem = e.Item;
            }
            if (disableAnyUpdates == false)
            {
                SaveChangesBeforeAddRemoveLayers();
            }
            // In add-layers mode, Delete is enabled only when a real layer row is selected, never
            // for the common or start-up row.
            if ((mEvaluatorContext.UIOptions & OptionsInterfaceType.ShowAddLayersInterface) ==
                 OptionsInterfaceType.ShowAddLayersInterface)
            {
                bool commonFilterItem = lstLayers.SelectedItems.Contains(mCommonFilterItem);
                bool startupItem = lstLayers.SelectedItems.Contains(mStartUpItem);
                this.menuDelete.Enabled = !commonFilterItem &&
                                          !startupItem &&
                                          lstLayers.SelectedItems.Count != 0;
            }
            UpdateUIBasedOnSelection(false);
        }

        /// <summary>
        /// Layer rows get image 0 and the common row gets image 1; the start-up row is left
        /// unchanged. This clears any warning image (2) set by VerifyResult.
        /// </summary>
        private void ResetListViewState()
        {
            this.lstLayers.SuspendLayout();
            {
                foreach (ListViewItem lvitem in lstLayers.Items)
                {
                    if (lvitem.Tag == null)
                    {
                        if (!lvitem.Equals(mStartUpItem))
                        {
                            lvitem.ImageIndex = 1;
                        }
                    }
                    else
                    {
                        lvitem.ImageIndex = 0;
                    }
                }
            }
            this.lstLayers.ResumeLayout();
        }

        /// <summary>
        /// The expression column shows each class's own uncommon part, and the common row shows the
        /// context's common filter, so the prefix is not repeated on every row.
        /// </summary>
        private void UpdateListItemWithExpression()
        {
            foreach (ListViewItem item in lstLayers.Items)
            {
                ExtendedFdoClass xClass = item.Tag as ExtendedFdoClass;
                if (xClass != null)
                {
                    item.SubItems[2].Text = xClass.UncommonFilterValue;
                }
                else if (item.Equals(mCommonFilterItem))
                {
                    item.SubItems[2].Text = mEvaluatorContext.CommonFilterValue;
                }
            }
        }

        /// <summary>
        /// Loads the selected row into the editor. An empty selection does nothing. With
        /// forceRefresh the context UI is refreshed before the expression is reloaded.
        /// </summary>
        private void UpdateUIBasedOnSelection(bool forceRefresh)
        {
            if (lstLayers.SelectedItems.Count == 0)
            {
                return;
            }

            bool isCommonFilterItemSelected = mCommonFilterItem == null ? false : lstLayers.SelectedItems.Contains(mCommonFilterItem);
            bool isStartupItemSelected = mStartUpItem == null ? false : lstLayers.SelectedItems.Contains(mStartUpItem);

            // On normal selection changes after the first one, the editor text is first pushed
            // into the current active class. This is skipped for the start-up row and while
            // updates are disabled.
            if (!forceRefresh && !firstTime)
            {
                if (!isStartupItemSelected && !disableAnyUpdates)
                {
                    expressionEditor.UpdateActiveClassExpressionNoValidate();
                }
            }
            firstTime = false;
            if (isStartupItemSelected)
            {
                mEvaluatorContext.ActiveClass = null;
                expressionEditor.ExpressionValue = "";
            }
            else if (isCommonFilterItemSelected)
            {
                // No active class is set for the common row, and the editor then loads its
                // expression with ActiveClass null.
                mEvaluatorContext.ActiveClass = null;
                if (forceRefresh)
                {
                    mEvaluatorContext.RefreshUI();
                }
                expressionEditor.UpdateExpressionFromActiveClass();
                UpdateListItemWithExpression();
            }
            else
            {
                // The list allows a single selection, so index 0 is the row to load.
                ListViewItem item = lstLayers.SelectedItems[0];
                // search for the selected item in the list
                if (item != null)
                {
                    // update the active class object, so the compile procedure
                    // would apply changes to the selected class
                    mEvaluatorContext.ActiveClass = item.Tag as ExtendedFdoClass;
                    if (forceRefresh)
                    {
                        mEvaluatorContext.RefreshUI();
                    }
                    // refresh the expression text box (with the active class)
                    expressionEditor.UpdateExpressionFromActiveClass();
                    UpdateListItemWithExpression();
                }
            }
        }

        /// <summary>
        /// Reports the class of every tagged row, whether selected or not, so verification covers
        /// all listed layers.
        /// </summary>
        private void expressionEditor_GetActiveClasses(object sender, ActiveClassesEventArgs e)
        {
            foreach (ListViewItem item in lstLayers.Items)
            {
                if (item.Tag != null)
                {
                    e.ActiveClasses.Add((ExtendedFdoClass)item.Tag);
                }
            }
        }

        /// <summary>
        /// On failure, the first failing class's row gets the warning image and is selected while
        /// the other rows are reset, and the failing list is emptied afterwards. On success the
        /// column texts and images are refreshed.
        /// </summary>
        private void expressionEditor_VerifyResult(object sender, VerifyResultEventArgs e)
        {
            if (e.VerifyFailed &&
                e.ActiveClasses.Count != 0)
            {
                this.lstLayers.SuspendLayout();
                ExtendedFdoClass xClassFail = e.ActiveClasses[0] as ExtendedFdoClass;
                foreach (ListViewItem item in lstLayers.Items)
                {
                    if (!item.Equals(mStartUpItem))
                    {
                        if (xClassFail == item.Tag as ExtendedFdoClass)
                        {
                            item.ImageIndex = 2;
                            item.Selected = true;
                        }
                        else
                        {
                            item.ImageIndex = (item.Tag == null) ? 1 : 0;
                        }
                    }
                }
                this.lstLayers.ResumeLayout();
                e.ActiveClasses.Clear();
            }
            else
            {
                UpdateListItemWithExpression();
                ResetListViewState();
            }
        }
        #endregion
        #region Common Multiple Query specific methods

        /// <summary>
        /// A click on empty list space selects the bottom row, so the list does not lose its
        /// selection and the editor keeps a row to work on.
        /// </summary>
        private void lstLayers_MouseUp(object sender, MouseEventArgs e)
        {
            ListViewItem item = null;
            int columnIndex = lstLayers.GetSubItemAt(e.X, e.Y, out item);
            // columnIndex == -1 means that we clicked in "void"
            if (columnIndex == -1 || item == null)
            {
                if (lstLayers.Items.Count != 0)
                {
                    lstLayers.Items[lstLayers.Items.Count - 1].Selected = true;
                }
            }
        }
        #endregion

        #region Form Handlers (Loading, Closing)
        private void SearchMultipleLayersUI_Load(object sender, EventArgs e)
        {
            // Panel events are enabled here and disabled again in FormClosing, so they only fire
            // while the form is open.
            this.expressionEditor.EnableEvents = true;

            // Bounds are stored per mode under "bounds_src2sel" or "bounds_mquery"; FormClosing
            // writes to the same key this handler reads.
            string formId =
                (EvaluatorContext.UIOptions & OptionsInterfaceType.ShowAddLayersInterface) != 0 ?
                "src2sel" : "mquery";

            var bounds = FormsUtils.FormBondsFromText(EvaluatorContext.GetSetupKey("bounds_" + formId));
            FormsUtils.RestoreBounds(this, bounds);
        }

        private void SearchMultipleLayersUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            string formId =
                (EvaluatorContext.UIOptions & OptionsInterfaceType.ShowAddLayersInterface) != 0 ? 
                "src2sel" : "mquery";
            // The current bounds are saved as text under the mode's key before panel events are
            // turned off.
            string boundText = FormsUtils.FormBondsToText(this.Bounds);
            EvaluatorContext.SetSetupKey("bounds_" + formId, boundText);
            this.expressionEditor.EnableEvents = false;
        }

        private void SearchMultipleLayersUI_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape reaches the form even when a child control has focus;
            // the panel runs its BeforeClose step before the form closes.
            if (e.KeyCode == Keys.Escape)
            {
                expressionEditor.BeforeClose();
                Close();
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer pnlSplitter;
        private System.Windows.Forms.Panel pnlSearchToSelect;
        /// <summary>
        /// The custom list used for layer bookkeeping (AddLayer, RemoveLayer, SelectedLayers,
        /// CommonFilterItem) beside the plain ListView items.
        /// </summary>
        private CustomListView lstLayers;
        private System.Windows.Forms.ColumnHeader colLayers;
        private System.Windows.Forms.ColumnHeader colDetails;
        private System.Windows.Forms.ColumnHeader colExpression;
        private System.Windows.Forms.ToolStrip tbOptions;
        private ExpressionSplitButton menuAddLayer;
        private ExpressionSplitButton menuDelete;
        private ExpressionEditorPanel expressionEditor;
        private System.Windows.Forms.ImageList imgList;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The release routine runs on managed disposal before the base class disposes.
            if (disposing)
            {
                EnforceReleaseResources();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a horizontal split: the list and toolbar sit above and the expression panel
        /// below. The list allows only one selected row. The images are 0 for a layer, 1 for the
        /// common row and 2 for a warning. All sizes here are for 100% scaling and are adjusted by
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchMultipleLayersUI));
            this.pnlSplitter = new System.Windows.Forms.SplitContainer();
            this.pnlSearchToSelect = new System.Windows.Forms.Panel();
            this.lstLayers = new CustomListView();
            this.colLayers = new System.Windows.Forms.ColumnHeader();
            this.colDetails = new System.Windows.Forms.ColumnHeader();
            this.colExpression = new System.Windows.Forms.ColumnHeader();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.tbOptions = new System.Windows.Forms.ToolStrip();
            this.menuAddLayer = new ExpressionSplitButton();
            this.menuDelete = new ExpressionSplitButton();
            this.expressionEditor = new ExpressionEditorPanel();
            this.pnlSplitter.Panel1.SuspendLayout();
            this.pnlSplitter.Panel2.SuspendLayout();
            this.pnlSplitter.SuspendLayout();
            this.pnlSearchToSelect.SuspendLayout();
            this.tbOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSplitter
            // 
            this.pnlSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSplitter.Location = new System.Drawing.Point(0, 0);
            this.pnlSplitter.Name = "pnlSplitter";
            this.pnlSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.pnlSplitter.Panel1.Controls.Add(this.pnlSearchToSelect);
            this.pnlSplitter.Panel2.Controls.Add(this.expressionEditor);
            this.pnlSplitter.Size = new System.Drawing.Size(742, 584);
            this.pnlSplitter.SplitterDistance = 171;
            this.pnlSplitter.TabIndex = 3;
            // 
            // pnlSearchToSelect
            // 
            this.pnlSearchToSelect.Controls.Add(this.lstLayers);
            this.pnlSearchToSelect.Controls.Add(this.tbOptions);
            this.pnlSearchToSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSearchToSelect.Location = new System.Drawing.Point(0, 0);
            this.pnlSearchToSelect.Name = "pnlSearchToSelect";
            this.pnlSearchToSelect.Size = new System.Drawing.Size(742, 171);
            this.pnlSearchToSelect.TabIndex = 3;
            // 
            // lstLayers
            // 
            this.lstLayers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLayers,
            this.colDetails,
            this.colExpression});
            this.lstLayers.CommonFilterItem = null;
            this.lstLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLayers.FullRowSelect = true;
            this.lstLayers.HideSelection = false;
            this.lstLayers.Location = new System.Drawing.Point(0, 52);
            this.lstLayers.MultiSelect = false;
            this.lstLayers.Name = "lstLayers";
            this.lstLayers.Size = new System.Drawing.Size(742, 119);
            this.lstLayers.SmallImageList = this.imgList;
            this.lstLayers.TabIndex = 6;
            this.lstLayers.UseCompatibleStateImageBehavior = false;
            this.lstLayers.View = System.Windows.Forms.View.Details;
            this.lstLayers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstLayers_MouseUp);
            this.lstLayers.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstLayers_ItemSelectionChanged);
            this.lstLayers.LayerSelectionChanged += new CustomListView.LayerSelectionChangedEventHandler(this.lstLayers_LayerSelectionChanged);
            // 
            // colLayers
            // 
            this.colLayers.Text = "Layers";
            this.colLayers.Width = 111;
            // 
            // colDetails
            // 
            this.colDetails.Text = "Details";
            this.colDetails.Width = 288;
            // 
            // colExpression
            // 
            this.colExpression.Text = "Expression";
            this.colExpression.Width = 415;
            // 
            // imgList
            // 
            HiDpi.LoadImageListDpiAware(this.imgList, "imgList.ImageStream", resources);
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "");
            this.imgList.Images.SetKeyName(1, "");
            this.imgList.Images.SetKeyName(2, "Warning.png");
            // 
            // tbOptions
            // 
            this.tbOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAddLayer,
            this.menuDelete});
            this.tbOptions.Location = new System.Drawing.Point(0, 0);
            this.tbOptions.Name = "tbOptions";
            this.tbOptions.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tbOptions.Size = new System.Drawing.Size(742, 52);
            this.tbOptions.TabIndex = 3;
            // 
            // menuAddLayer
            // 
            this.menuAddLayer.DropDownColumnCount = 3;
            this.menuAddLayer.Image = Resources.AddLayer;
            this.menuAddLayer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.SizeToFit;
            this.menuAddLayer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuAddLayer.Name = "menuAddLayer";
            this.menuAddLayer.ShowDropDownArrow = false;
            this.menuAddLayer.Size = new System.Drawing.Size(60, 49);
            this.menuAddLayer.Text = "&Add Layer";
            this.menuAddLayer.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menuAddLayer.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menuAddLayer.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuAddLayer_DropDownItemClicked);
            // 
            // menuDelete
            // 
            this.menuDelete.DropDownColumnCount = 3;
            this.menuDelete.Enabled = false;
            this.menuDelete.Image = Resources.Remove;
            this.menuDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.SizeToFit;
            this.menuDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.ShowDropDownArrow = false;
            this.menuDelete.Size = new System.Drawing.Size(42, 49);
            this.menuDelete.Text = "Delete";
            this.menuDelete.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menuDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // expressionEditor
            // 
            this.expressionEditor.BackColor = System.Drawing.SystemColors.Control;
            this.expressionEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expressionEditor.Location = new System.Drawing.Point(0, 0);
            this.expressionEditor.Name = "expressionEditor";
            this.expressionEditor.Size = new System.Drawing.Size(742, 409);
            this.expressionEditor.TabIndex = 2;
            this.expressionEditor.Text = "ExpressionEditor";
            this.expressionEditor.VerifyResult += new ExpressionEditorPanel.VerifyResultEventHandler(this.expressionEditor_VerifyResult);
            this.expressionEditor.GetActiveClasses += new ExpressionEditorPanel.GetActiveClassesEventHandler(this.expressionEditor_GetActiveClasses);
            this.expressionEditor.ButtonClicked += new ExpressionEditorPanel.ButtonClickedEventHandler(this.expressionEditor_ButtonClicked);
            // 
            // SearchMultipleLayersUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 584);
            this.Controls.Add(this.pnlSplitter);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(740, 590);
            this.Name = "SearchMultipleLayersUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search for Features Accross Multiple Layers";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchMultipleLayersUI_FormClosing);
            this.Load += new System.EventHandler(this.SearchMultipleLayersUI_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchMultipleLayersUI_KeyDown);
            this.pnlSplitter.Panel1.ResumeLayout(false);
            this.pnlSplitter.Panel2.ResumeLayout(false);
            this.pnlSplitter.ResumeLayout(false);
            this.pnlSearchToSelect.ResumeLayout(false);
            this.pnlSearchToSelect.PerformLayout();
            this.tbOptions.ResumeLayout(false);
            this.tbOptions.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
