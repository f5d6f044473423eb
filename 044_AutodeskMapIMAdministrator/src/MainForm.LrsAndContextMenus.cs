/*
 * Creates and deletes LRS definitions from the administrator tree, picks the right-click context
 * menu for the selected tree node, and enables or disables menu items when those menus pop up.
 * Creation and deletion follow the same pattern. The form is switched to the working state with
 * StateWorking. The data-store change runs as a BackgroundJob inside a continuous StatusForm that
 * cannot be cancelled. Then the form returns to StateReady, metadata is reloaded through
 * MetaTablesLoaded, and the tree is refreshed. Right-clicking first selects the node under the
 * pointer, and ShowContextMenu then chooses a menu from that selection. The popup handlers decide
 * what is enabled from the connection state, the database type, enterprise mode and the feature
 * class geometry.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LRS.DataModel.Forms;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FeatureClass = Autodesk.Map.IM.Data.FeatureClass;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
using Topic = Autodesk.Map.IM.Data.Topic;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Administrator
{
  /// <summary>
  /// main form of the administrator
  /// </summary>
  public partial class MainForm : TBTreeForm
  {
    /// <summary>
    /// Gathers the prefix length limit and the eligible line classes, then shows the CreateLrs
    /// dialog and creates the definition in the background. The finally block refreshes the tree on
    /// every exit, including cancel and failure. It selects the new LRS only when that LRS is found
    /// on the data store.
    /// </summary>
    private void miCreateNewLrsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // A limit of 7 applies when TB_LRS has no PREFIX column. Otherwise the cached attribute's
      // maximum length is used, and a null maximum becomes 0 through GetValueOrDefault.
      var lrsNameMaxLength = 7;
      var lrsTable = new Autodesk.Map.IM.Data.DBTable(Connection, "TB_LRS");
      if (lrsTable.Attributes["PREFIX"] != null)
      {
        var prefixPropName = ReflectionUtilities.GetPropertyName<IM.Data.Doc.Lrs.Lrs, string>(lrsVar => lrsVar.Prefix);
        lrsNameMaxLength = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Connection, typeof(IM.Data.Doc.Lrs.Lrs), prefixPropName).GetMaxLength().GetValueOrDefault();
      }
      // Only LineString classes that are not views qualify, so compound line classes are excluded.
      // Each one is wrapped with its parent feature class, or with its parent topic when it has no
      // parent class, and the list is sorted by display text.
      var allowedLinearFeatures = Connection.FeatureClasses.Cast<FeatureClass>().Where(fc => fc.Type == FeatureClassType.LineString && !Autodesk.Map.IM.LRS.DataModel.Extensions.IsView(fc))
                                                        .Select(fc => new Autodesk.Map.IM.LRS.DataModel.Forms.FeatureClass(fc.ParentFeatureClass ?? (object)fc.ParentTopic, fc, x => false)).OrderBy(fc => fc.DisplayText).ToList();
      try
      {
        using (var lrsForm = new CreateLrs(Connection, lrsNameMaxLength, allowedLinearFeatures, Connection.LrsDefinitions))
        {
          // The working state is entered inside the using block so that the finally below always
          // pairs it with StateReady.
          StateWorking();
          try
          {
            // ShowDialog returns a nullable bool here, so both cancel and a null result end the
            // method. The finally still runs.
            if (lrsForm.ShowDialog() != true)
              return;

            var lrsDef = lrsForm.GetLRSDefinition(Connection);
            if (lrsDef == null)
              return;

            // The job receives the definition through the Parameters array set below, not through
            // a closure. It throws ArgumentException when the first parameter is missing or is not
            // an LrsDefinition.
            var task = new BackgroundJob<object>((form, parameters) =>
           {
             if (parameters[0] == null || (!(parameters[0] is Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition)))
               throw new ArgumentException("para");
            Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition definitionToCreate = parameters[0] as Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition;
             if (definitionToCreate != null)
               definitionToCreate.Create();
           });
            var frm = StatusForm<object>.CreateContinuousForm(task);
            frm.Parameters = new object[] { lrsDef };
            // With the cancel button disabled, creation cannot be interrupted from the status
            // form.
            frm.CancelButtonEnabled = false;
            frm.Status = string.Format(Properties.Resources.CreatingLrsDefinition0, lrsDef.Name);
            frm.Text = ProductInfo.CurrentProductName;
            frm.ShowDialog();
          }
          finally
          {
            // This block also runs after the early returns, so metadata is reloaded and the tree
            // rebuilt even when nothing was created.
            StateReady();
            MetaTablesLoaded(this, EventArgs.Empty);
            UpdateTBTree(true);
            Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition newLrsDef;
            // The prefix typed in the dialog is used to look the definition up on the data store.
            // The tree node is then located through Connection.LrsDefinitions under that prefix.
            if (lrsForm.LrsValidatorWrapper.WrappedObject.Prefix != null && Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition.TryGet(Connection, lrsForm.LrsValidatorWrapper.WrappedObject.Prefix, out newLrsDef))
              FindObject(LrsNode, Connection.LrsDefinitions[newLrsDef.Prefix]);
          }
        }
      }
      catch (System.Exception ex)
      {
        // Exceptions that HandleException does not handle, shown by a false return, fall through
        // to the generic exception dialog.
        if (!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, Application, miCreateNewLrsToolStripMenuItem.Text))
          Dialog.ShowExceptionDialog(this, ex, false, true);
      }
    }

    private void miEditLrsCaptionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // If no node is selected this throws a NullReferenceException, which the handler below
        // reports like any other failure.
        TbtTreeView.SelectedNode.BeginEdit();
      }
      catch (System.Exception ex)
      {
        if (!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, Application, miEditLrsCaptionToolStripMenuItem.Text))
          Dialog.ShowExceptionDialog(this, ex, false, true);
      }
    }

    private void miDeleteLrsDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Nodes whose tag is not an Lrs object make the command do nothing.
        var lrsDef = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.Doc.Lrs.Lrs;
        if (lrsDef == null)
          return;

        if (MessageBox.Show(string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.DoYouReallyWantToDeleteLRSDefinition0, lrsDef.Caption), IM.Config.ProductInfo.CurrentProductName,
                     MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          StateWorking();
          try
          {
            Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition updateLrs;
            // The tree's Lrs object is matched to the update-side definition by prefix. When no
            // definition with that prefix exists on the data store, an error dialog is shown
            // instead of deleting.
            if (Autodesk.Map.IM.Update.DataModels.LRS.LrsFactory.GetInstance(Connection).TryGet(lrsDef.Prefix, out updateLrs))
            {
              var task = new BackgroundJob<object>(DeleteLrsDefinitionBackground);
              var frm = StatusForm<object>.CreateContinuousForm(task);
              frm.Parameters = new object[] { updateLrs };
              frm.CancelButtonEnabled = false;
              frm.Status = string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.DeletingLrsDefinition0, updateLrs.Name);
              frm.Text = Autodesk.Map.IM.Config.ProductInfo.CurrentProductName;
              frm.ShowDialog();
            }
            else
            {
              Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(string.Format(Properties.Resources.CouldNotFindLrs0OnDataStore,lrsDef.Caption), ProductInfo.CurrentProductName,
                                    TaskDialogButtons.OK, TaskDialogIcons.Error);
            }
          }
          finally
          {
            // Whether or not a deletion happened, the selection moves to the LRS branch node and
            // that branch is expanded.
            StateReady();
            MetaTablesLoaded(this, EventArgs.Empty);
            TbtTreeView.SelectedNode = LrsNode;
            LrsNode.Expand();
          }
        }
      }
      catch (System.Exception ex)
      {
        if (!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, Application, miDeleteLrsDefinitionToolStripMenuItem.Text))
          Dialog.ShowExceptionDialog(this, ex, false, true);
      }
    }

    /// <summary>
    /// Runs inside the status form's background job. The cast throws InvalidCastException when the
    /// first parameter is not an LrsDefinition.
    /// </summary>
    private void DeleteLrsDefinitionBackground(Autodesk.Map.IM.Data.Util.IStatusDisplay form, params object[] parameters)
    {
      var lrsDefinition = (Autodesk.Map.IM.Update.DataModels.LRS.LrsDefinition)parameters[0];
      lrsDefinition.Delete(true);
    }

    /// <summary>
    /// The node under the pointer is selected before the menu opens, so menu commands act on the
    /// clicked node. Right-clicking empty space shows no menu.
    /// </summary>
    private void TbtTreeView_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        TreeNode node = TbtTreeView.GetNodeAt(e.X, e.Y);

        if (node == null)
          return;

        TbtTreeView.SelectedNode = node;

        ShowContextMenu(e.X, e.Y);
      }
    }

    /// <summary>
    /// The fixed branch nodes are compared by identity first, then string tags, then tag types. The
    /// first match wins, so the order of the checks decides which menu appears. With no selection,
    /// the first root node is selected and used. A node that matches nothing gets no menu.
    /// </summary>
    private void ShowContextMenu(int x, int y)
    {
      TreeNode theNode = TbtTreeView.SelectedNode;

      if (theNode == null)
      {
        TbtTreeView.SelectedNode = TbtTreeView.Nodes[0];
        theNode = TbtTreeView.SelectedNode;
      }
      ContextMenuStrip cm = null;

      if (theNode.Equals(RootNode))
        cm = cmTopobase;
      else if (theNode.Equals(TopicsNode))
        cm = cmTopics;
      else if (theNode.Equals(RepresentationNode))
        cm = cmRepresentation;
      else if (theNode.Equals(DomainsNode))
        cm = cmDomains;
      else if (theNode.Equals(TopologiesNode))
        cm = cmTopologies;
      else if (theNode.Equals(IntersectionNode))
        cm = cmIntersections;
      else if (theNode.Equals(UtilitiesNode))
        cm = cmUtilities;
      else if (theNode.Equals(LrsNode))
        cm = cmLrs;
      else if (theNode.Tag is string)
      {
        // Any string tag takes this branch, so the type checks below never see string tags.
        // Strings other than these two names get no menu.
        if ("cmConditions".Equals(theNode.Tag))
          cm = cmConditions;
        else if ("cmTemplates".Equals(theNode.Tag))
          cm = cmTemplates;
      }

      else if (theNode.Tag is Topic)
        cm = cmTopic;
      else if (theNode.Tag is FeatureClass)
        cm = cmFeatureClass;
      else if (theNode.Tag is Domain)
        cm = cmDomain;
      else if (theNode.Tag is Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan)
        cm = cmSchematic;
      else if (theNode.Tag is LocationDef)
        cm = cmGeneralization;
      else if (theNode.Tag is Topology)
        cm = cmTopology;
      else if (theNode.Tag is LabelDef)
        cm = cmLabelDefinition;

      else if (theNode.Tag is Intersection)
        cm = cmIntersection;
      else if (theNode.Tag is Utility)
        cm = cmUtility;
      else if (theNode.Tag is NetworkSearchCondition)
        cm = cmCondition;
      else if (theNode.Tag is NetworkSearchTemplate)
        cm = cmTemplate;

      else if (theNode.Tag is Autodesk.Map.IM.Data.Doc.Lrs.Lrs)
        cm = cmLrsDef;

      if (cm != null)
      {
        SetContextMenuItemImage(cm);
        cm.Show(TbtTreeView, new Point(x, y));
      }
    }

    /// <summary>
    /// Only the first menu item without an image is changed, after which the loop stops. That item
    /// gets text-only display and a blank square bitmap 16 pixels wide, scaled by the high-DPI
    /// helper.
    /// </summary>
    private void SetContextMenuItemImage(ContextMenuStrip cm)
    {
      foreach (var item in cm.Items)
      {
        var mi = item as ToolStripMenuItem;
        if (mi != null && mi.Image == null)
        {
          mi.DisplayStyle = ToolStripItemDisplayStyle.Text;
          int iconSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
          mi.Image = new Bitmap(iconSize, iconSize);
          return;
        }
      }
    }

    /// <summary>
    /// Popup event of the topobase menu
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmTopobase_Popup(object sender, EventArgs e)
    {
      // Each item is found by index, and an index of -1 skips that item. Most items here only need
      // an open connection.
      int idx = this.cmTopobase.MenuItems.IndexOf(miEmptyTB);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = (Connection != null && Connection.IsOpen);

      idx = this.cmTopobase.MenuItems.IndexOf(miResetFIDSequence);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = Connection != null && Connection.IsOpen;

      idx = this.cmTopobase.MenuItems.IndexOf(miSetEnvironmentVariables);
      // The database type is compared case-insensitively, so "ORACLE" and "oracle" both enable
      // these Oracle-only items.
      if (idx > -1) 
        this.cmTopobase.MenuItems[idx].Enabled = (Connection != null && Connection.IsOpen&&string.Equals("Oracle",Connection.Identifier.DatabaseType,StringComparison.OrdinalIgnoreCase));

      idx = this.cmTopobase.MenuItems.IndexOf(miCreateGrants);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = (Connection != null && Connection.IsOpen && string.Equals("Oracle", Connection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase));

      idx = this.cmTopobase.MenuItems.IndexOf(miUpdateLabelTexts);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = Connection != null && Connection.IsOpen;

      idx = this.cmTopobase.MenuItems.IndexOf(miUFID);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = Connection != null && Connection.IsOpen;

      idx = this.cmTopobase.MenuItems.IndexOf(miSpatial);
      if (idx > -1)
      {
        if (Connection == null || !Connection.IsOpen)
          this.cmTopobase.MenuItems[idx].Enabled = false;
        else
        {
          this.cmTopobase.MenuItems[idx].Enabled = true;
          // In enterprise mode every spatial sub-item is enabled. Otherwise all are enabled except
          // creating or replacing all spatial indices, dropping all spatial indices, and the
          // spatial system tables.
          if (Connection.EnterpriseMode)
          {
            foreach (var item in miSpatial.DropDownItems)
              ((ToolStripItem)item).Enabled = true;
          }
          else
          {
            foreach (var item in miSpatial.DropDownItems)
              ((ToolStripItem)item).Enabled = true;

            idx = this.miSpatial.MenuItems.IndexOf(miCreateOrReplaceAllSpatialIndices);
            if (idx > -1)
              this.miSpatial.MenuItems[idx].Enabled = false;

            idx = this.miSpatial.MenuItems.IndexOf(miDropAllSpatialIndices);
            if (idx > -1)
              this.miSpatial.MenuItems[idx].Enabled = false;

            idx = this.miSpatial.MenuItems.IndexOf(miSpatialSystemTables);
            if (idx > -1)
              this.miSpatial.MenuItems[idx].Enabled = false;
          }
        }
      }

      idx = this.cmTopobase.MenuItems.IndexOf(miTriggers);
      if (idx > -1)
      {
        if (Connection == null || !Connection.IsOpen)
          this.cmTopobase.MenuItems[idx].Enabled = false;
        else
        {
          this.cmTopobase.MenuItems[idx].Enabled = true;
          // Triggers work the other way round. Outside enterprise mode every sub-item is disabled
          // except creating or replacing all triggers.
          if (Connection.EnterpriseMode)
          {
            foreach (var item in miTriggers.DropDownItems)
              ((ToolStripItem)item).Enabled = true;
          }
          else
          {
            foreach (var item in miTriggers.DropDownItems)
              ((ToolStripItem)item).Enabled = false;

            idx = this.miTriggers.MenuItems.IndexOf(miCreateOrReplaceAllTriggers);
            if (idx > -1)
              this.miTriggers.MenuItems[idx].Enabled = true;
          }
        }
      }

      idx = this.cmTopobase.MenuItems.IndexOf(miOptimizationInTB);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = Connection != null && Connection.IsOpen;

      idx = this.cmTopobase.MenuItems.IndexOf(miCompunds);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = Connection != null && Connection.IsOpen;

      idx = this.cmTopobase.MenuItems.IndexOf(miCompunds);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = Connection != null && Connection.IsOpen;

      // Converting a table needs an open connection in enterprise mode.
      idx = this.cmTopobase.MenuItems.IndexOf(miConvertTable);
      if (idx > -1)
        this.cmTopobase.MenuItems[idx].Enabled = (Connection != null && Connection.IsOpen && Connection.EnterpriseMode);

      CheckForJobs();
    }

    private void cmTopology_Popup(object sender, EventArgs e)
    {
      // All four topology commands are enabled unconditionally, whatever topology is selected.
      StateWorking();
      miInitTopology.Enabled = true;
      miDeleteTopology.Enabled = true;
      miDropTology.Enabled = true;
      miPropertiesTopology.Enabled = true;
      StateReady();
    }

    /// <summary>
    /// A change of the asset configuration changes the LRS branch of the tree: the tree is rebuilt
    /// and the LRS that was selected is selected again.
    /// </summary>
    private void updateTreeAfterAssetsChanged()
    {
      // The tag is captured before the rebuild because UpdateTBTree replaces the nodes. The search
      // afterwards looks only under LrsNode.
      object selected = TbtTreeView.SelectedNode == null ? null : TbtTreeView.SelectedNode.Tag;
      UpdateTBTree(true);
      if (selected != null)
        FindObject(LrsNode, selected);
    }

    private void cmFeatureClass_Popup(object sender, EventArgs e)
    {
      // Lengths are updated only in line classes, areas only in polygon classes, and the spatial
      // entries need a class with geometry.
      FeatureClass featureClass = TbtTreeView.SelectedNode == null ? null : TbtTreeView.SelectedNode.Tag as FeatureClass;
      // With no selection, or a tag that is not a feature class, the items keep their previous
      // enabled state.
      if (featureClass == null)
        return;
      StateWorking();
      FeatureClassType type = featureClass.Type;
      // For example, a CompoundLineString class enables the length update and disables the area
      // update.
      miUpdateLengthInFeatureClass.Enabled = type == FeatureClassType.LineString || type == FeatureClassType.CompoundLineString;
      miUpdateAreaInFeatureClass.Enabled = type == FeatureClassType.Polygon || type == FeatureClassType.CompoundPolygon;
      miSpatialInFeatureClass.Enabled = !featureClass.IsAttributeTable;
      StateReady();
    }

    private void cmRepresentation_Popup(object sender, EventArgs e)
    {
      StateWorking();
      // Schema creation is offered only when the document contains at least one logical topology.
      miCreateSchema.Enabled = DocumentHasLogicalTopology();
      StateReady();
    }

    /// <summary>
    /// Scans Connection.Topologies and returns at the first LogicalTopology. It returns false when
    /// the collection is empty or contains no logical topology.
    /// </summary>
    private bool DocumentHasLogicalTopology()
    {
      foreach (Topology topology in Connection.Topologies)
      {
        if (topology is Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)
          return true;
      }

      return false;
    }
  }
}
