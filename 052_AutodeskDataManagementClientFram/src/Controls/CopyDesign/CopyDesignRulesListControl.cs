/*
 * A WinForms user control that lists the rules of a copy-design rule set in a one-column
 * DevExpress grid, with a toolbar to add, copy, rename, delete and reorder them. The caller hands
 * in the model through SetDataModel. Each toolbar action changes the model (or, for delete, the
 * grid rows), rebinds the grid through RefreshGridControlDataSource and moves focus. Focus changes
 * are reported to the model through FocusedContentChanged, and ResetControlEnablement works out
 * the button states from the row count and the focused row.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
  internal class CopyDesignRulesListControl : XtraUserControl
  {
    /// <summary>
    /// Null until SetDataModel runs; while null, Rules returns null and the grid binds to nothing.
    /// The handlers and OnFocusedRowChanged dereference it directly.
    /// </summary>
    private CopyDesignRuleSetModel m_rulesetModel;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private DevExpress.XtraGrid.GridControl m_rulesListGridControl;
    private DevExpress.XtraGrid.Views.Grid.GridView m_rulesListGridView;
    private DevExpress.XtraGrid.Columns.GridColumn m_ruleGridColumn;
    private DevExpress.XtraBars.BarManager m_barManager;
    private DevExpress.XtraBars.Bar m_toolBar;
    private DevExpress.XtraBars.BarButtonItem m_newBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem m_copyBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem m_editBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem m_deleteBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem m_upBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem m_downBarButtonItem;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;

    public CopyDesignRulesListControl()
    {
      this.InitializeComponent();
      this.InitDialogControls();
      this.SetThemedIcons();
    }

    /// <summary>
    /// Exposes the model's list itself, so the grid row handle is used as an index into it
    /// throughout this control.
    /// </summary>
    public IEnumerable<Rule> Rules
    {
      get
      {
        return this.m_rulesetModel != null ? this.m_rulesetModel.Rules : (IEnumerable<Rule>) null;
      }
    }

    public void SetBarController(BarAndDockingController controller)
    {
      this.m_barManager.Controller = controller;
    }

    /// <summary>
    /// Binds the grid, reports the first rule as focused if there is one, then rebinds and
    /// recomputes button states.
    /// </summary>
    public void SetDataModel(CopyDesignRuleSetModel model)
    {
      this.m_rulesetModel = model;
      this.m_rulesListGridControl.DataSource = (object) this.Rules;
      if (this.m_rulesetModel.Rules.Any<Rule>())
        this.m_rulesetModel.FocusedContentChanged(this.m_rulesetModel.GetRuleByIndex(0));
      this.RefreshGridControlDataSource();
      this.ResetControlEnablement();
    }

    /// <summary>
    /// Begin/EndDataUpdate around the rebind lets the view reload once, picking up insertions,
    /// moves and renames made directly on the model.
    /// </summary>
    public void RefreshGridControlDataSource()
    {
      this.m_rulesListGridView.BeginDataUpdate();
      this.m_rulesListGridControl.DataSource = (object) this.Rules;
      this.m_rulesListGridView.EndDataUpdate();
    }

    /// <summary>
    /// Runs from the constructor before any model exists, so Rules is null, the grid is empty and
    /// ResetControlEnablement leaves only New enabled.
    /// </summary>
    private void InitDialogControls()
    {
      // The single column shows each Rule's Name property.
      this.m_ruleGridColumn.FieldName = "Name";
      this.RefreshGridControlDataSource();
      this.m_rulesListGridView.FocusedRowHandle = 0;
      this.ResetControlEnablement();
    }

    /// <summary>
    /// Skipped in design mode; otherwise replaces the images set in InitializeComponent with themed
    /// ones.
    /// </summary>
    private void SetThemedIcons()
    {
      if (Autodesk.DataManagement.Client.Framework.Library.DesignMode)
        return;
      this.m_copyBarButtonItem.ImageOptions.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Copy);
      this.m_newBarButtonItem.ImageOptions.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.New);
      this.m_upBarButtonItem.ImageOptions.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Up);
      this.m_editBarButtonItem.ImageOptions.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Edit);
      this.m_downBarButtonItem.ImageOptions.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Down);
      this.m_deleteBarButtonItem.ImageOptions.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Delete);
    }

    /// <summary>
    /// New is never touched here and stays enabled. With 3 rows: focus 0 disables Up and enables
    /// Down; focus 2 enables Up and disables Down; with 1 row both are disabled. This keeps the
    /// move handlers away from the list ends.
    /// </summary>
    private void ResetControlEnablement()
    {
      if (this.m_rulesListGridView.DataRowCount == 0)
      {
        this.m_deleteBarButtonItem.Enabled = false;
        this.m_editBarButtonItem.Enabled = false;
        this.m_copyBarButtonItem.Enabled = false;
        this.m_upBarButtonItem.Enabled = false;
        this.m_downBarButtonItem.Enabled = false;
        this.TabStop = false;
      }
      else
      {
        this.m_deleteBarButtonItem.Enabled = true;
        this.m_editBarButtonItem.Enabled = true;
        this.m_copyBarButtonItem.Enabled = true;
        this.TabStop = true;
        if (this.m_rulesListGridView.FocusedRowHandle == 0)
          this.m_upBarButtonItem.Enabled = false;
        else
          this.m_upBarButtonItem.Enabled = true;
        if (this.m_rulesListGridView.FocusedRowHandle == this.m_rulesListGridView.DataRowCount - 1)
          this.m_downBarButtonItem.Enabled = false;
        else
          this.m_downBarButtonItem.Enabled = true;
      }
    }

    /// <summary>
    /// The suggested name comes from GetInitialName with the existing names; cancelling the dialog
    /// returns without changes. Focus is then set to the last row, Count - 1, and that rule is
    /// reported to the model.
    /// </summary>
    private void m_newBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      string initialName = Resource.CopyDesignDefaultNewRuleName;
      string inputName;
      if (!RuleSetUtils.GetNameInput(Resource.CopyDesignDefaultNewRuleName, RuleSetUtils.GetInitialName(initialName, this.m_rulesetModel.GetAllRuleNames(), true), (string) null, this.m_rulesetModel.GetAllRuleNames(), out inputName, true, 90))
        return;
      Rule rule = new Rule(inputName, this.m_rulesetModel.CreateDefaultPropertyBehaviorListFromDictionary());
      this.m_rulesetModel.InsertNewRule(rule);
      this.RefreshGridControlDataSource();
      this.m_rulesListGridView.FocusedRowHandle = this.m_rulesetModel.Rules.Count - 1;
      this.m_rulesetModel.FocusedContentChanged(this.m_rulesetModel.GetRuleByIndex(this.m_rulesListGridView.FocusedRowHandle));
      this.ResetControlEnablement();
    }

    /// <summary>
    /// Does nothing when no rule is focused. The dialog is seeded with the CopyOf text plus the
    /// source name. CopyRule receives the focused index, and focus then advances by one row. When
    /// that changes the handle, FocusedRowChanged updates the model and the buttons.
    /// </summary>
    private void m_copyBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      Rule ruleByIndex = this.m_rulesetModel.GetRuleByIndex(this.m_rulesListGridView.FocusedRowHandle);
      if (ruleByIndex == null)
        return;
      string initialName = Resource.CopyOf + " " + ruleByIndex.Name;
      string inputName;
      if (!RuleSetUtils.GetNameInput(Resource.CopyDesignCopyRule, RuleSetUtils.GetInitialName(initialName, this.m_rulesetModel.GetAllRuleNames(), true), (string) null, this.m_rulesetModel.GetAllRuleNames(), out inputName, true, 90))
        return;
      this.m_rulesetModel.CopyRule(inputName, ruleByIndex, this.m_rulesListGridView.FocusedRowHandle);
      this.RefreshGridControlDataSource();
      this.m_rulesListGridView.FocusedRowHandle = this.m_rulesListGridView.FocusedRowHandle + 1;
    }

    /// <summary>
    /// Shared by the Edit button and a row double-click. The current name is passed both as the
    /// initial text and as the third argument of GetNameInput; only the name is changed through
    /// EditRule.
    /// </summary>
    private void EditFocusedRule()
    {
      Rule ruleByIndex = this.m_rulesetModel.GetRuleByIndex(this.m_rulesListGridView.FocusedRowHandle);
      if (ruleByIndex == null)
        return;
      string inputName;
      if (!RuleSetUtils.GetNameInput(Resource.CopyDesignEditRule, ruleByIndex.Name, ruleByIndex.Name, this.m_rulesetModel.GetAllRuleNames(), out inputName, true, 90))
        return;
      this.m_rulesetModel.EditRule(inputName, ruleByIndex);
      this.RefreshGridControlDataSource();
    }

    private void m_editBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.EditFocusedRule();
    }

    /// <summary>
    /// Asks for Yes/No confirmation first. The row is removed through the grid's
    /// DeleteSelectedRows, not through a model call. Focus is then reported explicitly, so the
    /// model and the buttons follow whatever row the grid now focuses.
    /// </summary>
    private void m_deleteBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      Rule ruleByIndex = this.m_rulesetModel.GetRuleByIndex(this.m_rulesListGridView.FocusedRowHandle);
      if (ruleByIndex == null || Autodesk.DataManagement.Client.Framework.Forms.Library.ShowMessage(string.Format(Resource.CopyDesignDeleteRuleWarning, (object) ruleByIndex.Name), Resource.CopyDesignDeleteRuleTitle, Autodesk.DataManagement.Client.Framework.Forms.Currency.ButtonConfiguration.YesNo) != DialogResult.Yes)
        return;
      this.m_rulesListGridView.DeleteSelectedRows();
      this.RefreshGridControlDataSource();
      this.OnFocusedRowChanged(this.m_rulesListGridView.FocusedRowHandle);
    }

    /// <summary>
    /// Moves the rule in the model, rebinds, then moves grid focus down one row so it stays on the
    /// same rule.
    /// </summary>
    private void m_downBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.m_rulesetModel.MoveDownRule(this.m_rulesListGridView.FocusedRowHandle);
      this.RefreshGridControlDataSource();
      this.m_rulesListGridView.MoveNext();
    }

    /// <summary>
    /// Mirror of the down handler: the model moves the rule up and focus follows it with MovePrev.
    /// </summary>
    private void m_UpBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.m_rulesetModel.MoveUpRule(this.m_rulesListGridView.FocusedRowHandle);
      this.RefreshGridControlDataSource();
      this.m_rulesListGridView.MovePrev();
    }

    /// <summary>
    /// Paints the placeholder message only when there is no model or the rule list is empty.
    /// </summary>
    private void m_rulesListGridView_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
    {
      if (this.Rules != null && this.Rules.Any<Rule>())
        return;
      GridCustomizationAdapter.DrawEmptyBackground(this.m_rulesListGridControl, e, Resource.NoRuleAddedMessage);
    }

    private void m_rulesListGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      this.OnFocusedRowChanged(e.FocusedRowHandle);
    }

    /// <summary>
    /// An out-of-range handle, such as a negative one after the last rule is deleted, clears the
    /// model's focused rule. The in-range branch reads the grid's current FocusedRowHandle rather
    /// than the parameter.
    /// </summary>
    private void OnFocusedRowChanged(int focusedRowHandle)
    {
      if (focusedRowHandle < 0 || focusedRowHandle >= this.m_rulesetModel.Rules.Count)
      {
        this.m_rulesetModel.FocusedContentChanged((Rule) null);
        this.ResetControlEnablement();
      }
      else
      {
        this.m_rulesetModel.FocusedContentChanged(this.m_rulesetModel.GetRuleByIndex(this.m_rulesListGridView.FocusedRowHandle));
        this.ResetControlEnablement();
      }
    }

    /// <summary>
    /// Edits only when the pointer is over a data row, so double-clicks on empty grid space or
    /// headers are ignored.
    /// </summary>
    private void m_rulesListGridView_DoubleClick(object sender, EventArgs e)
    {
      GridView gridView = sender as GridView;
      if (gridView == null || !gridView.CalcHitInfo(gridView.GridControl.PointToClient(Control.MousePosition)).InRow)
        return;
      this.EditFocusedRule();
    }

    /// <summary>
    /// Disposes the designer container, which owns the bar manager.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: the grid sits in cell (0,1) of the table panel and the toolbar is docked
    /// on top. Editing, sorting, filtering and grouping are turned off, so the row order matches
    /// the model's index order that the handlers rely on.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (CopyDesignRulesListControl));
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.m_rulesListGridControl = new DevExpress.XtraGrid.GridControl();
      this.m_rulesListGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.m_ruleGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
      this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
      this.m_toolBar = new DevExpress.XtraBars.Bar();
      this.m_newBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.m_copyBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.m_editBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.m_deleteBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.m_upBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.m_downBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) this.m_rulesListGridControl).BeginInit();
      ((System.ComponentModel.ISupportInitialize) this.m_rulesListGridView).BeginInit();
      this.m_barManager.BeginInit();
      this.SuspendLayout();
      componentResourceManager.ApplyResources((object) this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add((System.Windows.Forms.Control) this.m_rulesListGridControl, 0, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      componentResourceManager.ApplyResources((object) this.m_rulesListGridControl, "m_rulesListGridControl");
      this.m_rulesListGridControl.MainView = (DevExpress.XtraGrid.Views.Base.BaseView) this.m_rulesListGridView;
      this.m_rulesListGridControl.Name = "m_rulesListGridControl";
      this.m_rulesListGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1]
      {
        (DevExpress.XtraGrid.Views.Base.BaseView) this.m_rulesListGridView
      });
      this.m_rulesListGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[1]
      {
        this.m_ruleGridColumn
      });
      this.m_rulesListGridView.GridControl = this.m_rulesListGridControl;
      this.m_rulesListGridView.Name = "m_rulesListGridView";
      this.m_rulesListGridView.OptionsBehavior.Editable = false;
      this.m_rulesListGridView.OptionsCustomization.AllowColumnMoving = false;
      this.m_rulesListGridView.OptionsCustomization.AllowColumnResizing = false;
      this.m_rulesListGridView.OptionsCustomization.AllowFilter = false;
      this.m_rulesListGridView.OptionsCustomization.AllowGroup = false;
      this.m_rulesListGridView.OptionsCustomization.AllowQuickHideColumns = false;
      this.m_rulesListGridView.OptionsCustomization.AllowSort = false;
      this.m_rulesListGridView.OptionsDetail.EnableMasterViewMode = false;
      this.m_rulesListGridView.OptionsFilter.AllowColumnMRUFilterList = false;
      this.m_rulesListGridView.OptionsFilter.AllowFilterEditor = false;
      this.m_rulesListGridView.OptionsFilter.AllowFilterIncrementalSearch = false;
      this.m_rulesListGridView.OptionsFilter.AllowMRUFilterList = false;
      this.m_rulesListGridView.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
      this.m_rulesListGridView.OptionsFind.AllowFindPanel = false;
      this.m_rulesListGridView.OptionsMenu.EnableColumnMenu = false;
      this.m_rulesListGridView.OptionsNavigation.UseTabKey = false;
      this.m_rulesListGridView.OptionsSelection.InvertSelection = true;
      this.m_rulesListGridView.OptionsView.ShowDetailButtons = false;
      this.m_rulesListGridView.OptionsView.ShowGroupPanel = false;
      this.m_rulesListGridView.OptionsView.ShowIndicator = false;
      this.m_rulesListGridView.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.m_rulesListGridView_CustomDrawEmptyForeground);
      this.m_rulesListGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.m_rulesListGridView_FocusedRowChanged);
      this.m_rulesListGridView.DoubleClick += new System.EventHandler(this.m_rulesListGridView_DoubleClick);
      componentResourceManager.ApplyResources((object) this.m_ruleGridColumn, "m_ruleGridColumn");
      this.m_ruleGridColumn.Name = "m_ruleGridColumn";
      this.m_ruleGridColumn.OptionsColumn.AllowEdit = false;
      this.m_ruleGridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
      this.m_barManager.AllowMoveBarOnToolbar = false;
      this.m_barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[1]
      {
        this.m_toolBar
      });
      this.m_barManager.DockControls.Add(this.barDockControlTop);
      this.m_barManager.DockControls.Add(this.barDockControlBottom);
      this.m_barManager.DockControls.Add(this.barDockControlLeft);
      this.m_barManager.DockControls.Add(this.barDockControlRight);
      this.m_barManager.Form = (System.Windows.Forms.Control) this;
      this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[6]
      {
        this.m_newBarButtonItem,
        this.m_copyBarButtonItem,
        this.m_editBarButtonItem,
        this.m_deleteBarButtonItem,
        this.m_upBarButtonItem,
        this.m_downBarButtonItem
      });
      this.m_barManager.MaxItemId = 6;
      this.m_toolBar.BarName = "Tools";
      this.m_toolBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
      this.m_toolBar.DockCol = 0;
      this.m_toolBar.DockRow = 0;
      this.m_toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      this.m_toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[6]
      {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.m_newBarButtonItem),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.m_copyBarButtonItem),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.m_editBarButtonItem),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.m_deleteBarButtonItem, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.m_upBarButtonItem, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.m_downBarButtonItem)
      });
      this.m_toolBar.OptionsBar.AllowQuickCustomization = false;
      componentResourceManager.ApplyResources((object) this.m_toolBar, "m_toolBar");
      componentResourceManager.ApplyResources((object) this.m_newBarButtonItem, "m_newBarButtonItem");
      this.m_newBarButtonItem.Id = 0;
      this.m_newBarButtonItem.ImageOptions.Image = (Image) Resource.New_16;
      this.m_newBarButtonItem.Name = "m_newBarButtonItem";
      this.m_newBarButtonItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      this.m_newBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_newBarButtonItem_ItemClick);
      componentResourceManager.ApplyResources((object) this.m_copyBarButtonItem, "m_copyBarButtonItem");
      this.m_copyBarButtonItem.Id = 1;
      this.m_copyBarButtonItem.ImageOptions.Image = (Image) Resource.Copy_16;
      this.m_copyBarButtonItem.Name = "m_copyBarButtonItem";
      this.m_copyBarButtonItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      this.m_copyBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_copyBarButtonItem_ItemClick);
      componentResourceManager.ApplyResources((object) this.m_editBarButtonItem, "m_editBarButtonItem");
      this.m_editBarButtonItem.Id = 2;
      this.m_editBarButtonItem.ImageOptions.Image = (Image) Resource.Edit_16;
      this.m_editBarButtonItem.Name = "m_editBarButtonItem";
      this.m_editBarButtonItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      this.m_editBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_editBarButtonItem_ItemClick);
      componentResourceManager.ApplyResources((object) this.m_deleteBarButtonItem, "m_deleteBarButtonItem");
      this.m_deleteBarButtonItem.Id = 3;
      this.m_deleteBarButtonItem.ImageOptions.Image = (Image) Resource.Delete_16;
      this.m_deleteBarButtonItem.Name = "m_deleteBarButtonItem";
      this.m_deleteBarButtonItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      this.m_deleteBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_deleteBarButtonItem_ItemClick);
      componentResourceManager.ApplyResources((object) this.m_upBarButtonItem, "m_upBarButtonItem");
      this.m_upBarButtonItem.Id = 4;
      this.m_upBarButtonItem.ImageOptions.Image = (Image) Resource.ArrowUp_16;
      this.m_upBarButtonItem.Name = "m_upBarButtonItem";
      this.m_upBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_UpBarButtonItem_ItemClick);
      componentResourceManager.ApplyResources((object) this.m_downBarButtonItem, "m_downBarButtonItem");
      this.m_downBarButtonItem.Id = 5;
      this.m_downBarButtonItem.ImageOptions.Image = (Image) Resource.ArrowDown_16;
      this.m_downBarButtonItem.Name = "m_downBarButtonItem";
      this.m_downBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_downBarButtonItem_ItemClick);
      this.barDockControlTop.CausesValidation = false;
      componentResourceManager.ApplyResources((object) this.barDockControlTop, "barDockControlTop");
      this.barDockControlTop.Manager = this.m_barManager;
      this.barDockControlBottom.CausesValidation = false;
      componentResourceManager.ApplyResources((object) this.barDockControlBottom, "barDockControlBottom");
      this.barDockControlBottom.Manager = this.m_barManager;
      this.barDockControlLeft.CausesValidation = false;
      componentResourceManager.ApplyResources((object) this.barDockControlLeft, "barDockControlLeft");
      this.barDockControlLeft.Manager = this.m_barManager;
      this.barDockControlRight.CausesValidation = false;
      componentResourceManager.ApplyResources((object) this.barDockControlRight, "barDockControlRight");
      this.barDockControlRight.Manager = this.m_barManager;
      componentResourceManager.ApplyResources((object) this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add((System.Windows.Forms.Control) this.tableLayoutPanel1);
      this.Controls.Add((System.Windows.Forms.Control) this.barDockControlLeft);
      this.Controls.Add((System.Windows.Forms.Control) this.barDockControlRight);
      this.Controls.Add((System.Windows.Forms.Control) this.barDockControlBottom);
      this.Controls.Add((System.Windows.Forms.Control) this.barDockControlTop);
      this.Name = nameof (CopyDesignRulesListControl);
      this.tableLayoutPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize) this.m_rulesListGridControl).EndInit();
      ((System.ComponentModel.ISupportInitialize) this.m_rulesListGridView).EndInit();
      this.m_barManager.EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
