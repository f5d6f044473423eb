/*
 * Handles in-place renaming in the metadata tree and editing in the data grid, on top of the state
 * that Init sets up (document, application and connection). A tree label edit is first allowed
 * only for feature class, topic, domain and Lrs nodes. The new caption is then checked against the
 * cached validation rule for that caption attribute and written with Update; if the write fails,
 * the previous caption is put back. While the grid shows a domain, its Tag holds that Domain and
 * each saved row's Tag holds its DomainEntry. New rows get a proposed ID, have that ID checked for
 * being numeric and unique, and are turned into entries when the row is left; later cell edits are
 * written back through Update.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

namespace Autodesk.Map.IM.Administrator
{
  /// <summary>
  ///   This class represents a administration interface on MWF for changing metadata informations
  /// </summary>
  public partial class MainForm : TBTreeForm
  {
    #region Methods

    #region Event handler TbtTreeView
    /// <summary>
    /// Event handler TbtTreeView_AfterLabelEdit
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TbtTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
    {
      // WinForms passes a null label when the edit was cancelled or the text was not changed.
      // Cancelling here keeps the node's existing text and leaves the object untouched.
      if (string.IsNullOrEmpty(e.Label))
      {
        e.CancelEdit = true;
        return;
      }

      try
      {
        // The node's Tag decides which object is renamed. These four types match the set that
        // TbtTreeView_BeforeLabelEdit lets into edit mode.
        if (TbtTreeView.SelectedNode.Tag is FeatureClass)
        {
          FeatureClass selectedFC = (FeatureClass)TbtTreeView.SelectedNode.Tag;
          if (selectedFC.Caption != e.Label)
          {
            // Feature class captions are validated against the CAPTION attribute of TB_DICTIONARY.
            // The other branches look up the rule by type and property name instead.
            Autodesk.Map.IM.Data.Attribute attrCaption = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Connection, "TB_DICTIONARY", "CAPTION");
            AttributeValidationResult valRes = attrCaption.IsValid(e.Label);
            // When validation fails, the message is shown and the edit cancelled before anything
            // is assigned, so the caption needs no restoring.
            if (valRes != AttributeValidationResult.Succeed)
            {
              MessageBox.Show(attrCaption.GetValidationErrorMessage(valRes, true, true), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              e.CancelEdit = true;
              return;
            }
            // remember for error handling
            string oldValue = selectedFC.Caption;
            try
            {
              // As in the other branches, the old caption is restored when the update fails.
              selectedFC.Caption = e.Label.Trim();
              selectedFC.Update();
              // Cancelling after a successful update stops the tree from applying the raw label.
              // The node text is set from the stored, trimmed caption instead, so a label of "
              // Roads " shows as "Roads".
              e.CancelEdit = true;
              e.Node.Text = selectedFC.Caption;
              // Refreshes the grid so that it shows the renamed object's new caption.
              UpdateDataGridView();
            }
            catch (System.Exception ex)
            {
              // This branch catches every exception type. The topic, domain and Lrs branches catch
              // only DatabaseException and let other exceptions reach the outer catch.
              if (!ex.HandleException(Connection.GetDocument(), ProductInfo.CurrentProductName))
              {
                Dialog.ShowExceptionDialog(this, ex);
              }

              // Setting old value
              selectedFC.Caption = oldValue;
            }
          }
        }
        else if (TbtTreeView.SelectedNode.Tag is Topic)
        {
          Topic selectedT = (Topic)TbtTreeView.SelectedNode.Tag;
          if (selectedT.Caption != e.Label)
          {
            // Check for valid attribute values
            Autodesk.Map.IM.Data.Attribute attrCaption = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Connection, typeof(Topic), ReflectionUtilities.GetPropertyName<Topic, string>(valTopic => valTopic.Caption));
            AttributeValidationResult valRes = attrCaption.IsValid(e.Label);
            if (valRes != AttributeValidationResult.Succeed)
            {
              MessageBox.Show(attrCaption.GetValidationErrorMessage(valRes, true, true), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              e.CancelEdit = true;
              return;
            }

            // remember for error handling
            string oldValue = selectedT.Caption;

            // set value temporarily
            selectedT.Caption = e.Label.Trim();

            try
            {
              ((MetaDataEntry)selectedT).Update();
              e.CancelEdit = true;
              e.Node.Text = selectedT.Caption;
              UpdateDataGridView();
            }
            catch (DatabaseException dbEx)
            {
              // A unique constraint violation means another topic already uses this caption. It
              // gets its own message instead of the generic handler or dialog.
              if (dbEx is UniqueConstraintViolatedException)
              {
                MessageBox.Show(Properties.Resources.TopicCaptionAlreadyExists, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
              else if (!dbEx.HandleException(Connection.GetDocument(), ProductInfo.CurrentProductName))
              {
                Dialog.ShowExceptionDialog(this, dbEx);
              }

              // Setting old value
              selectedT.Caption = oldValue;

              // Cancelling keeps the old node text, which matches the caption just restored on the
              // object.
              e.CancelEdit = true;
              return;
            }
          }
          return;
        }
        else if (TbtTreeView.SelectedNode.Tag is Domain)
        {
          Domain selectedDomain = (Domain)TbtTreeView.SelectedNode.Tag;

          // Same sequence as the topic branch: validate, keep the old caption, assign the trimmed
          // label, update, and on a database error restore and cancel.
          if (selectedDomain.Caption != e.Label)
          {
            Autodesk.Map.IM.Data.Attribute attrCaption = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Connection, typeof(Domain), ReflectionUtilities.GetPropertyName<Domain, string>(valDomain => valDomain.Caption));
            AttributeValidationResult valRes = attrCaption.IsValid(e.Label);
            if (valRes != AttributeValidationResult.Succeed)
            {
              MessageBox.Show(attrCaption.GetValidationErrorMessage(valRes, true, true), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              e.CancelEdit = true;
              return;
            }

            // remember for error handling
            string oldValue = selectedDomain.Caption;

            // set value temporarily
            selectedDomain.Caption = e.Label.Trim();

            try
            {
              ((MetaDataEntry)selectedDomain).Update();
              e.CancelEdit = true;
              e.Node.Text = selectedDomain.Caption;
              UpdateDataGridView();
            }
            catch (DatabaseException dbEx)
            {
              if (dbEx is UniqueConstraintViolatedException)
              {
                // Duplicate domain captions get a domain-specific message; all other database
                // errors go to HandleException.
                MessageBox.Show(Properties.Resources.DomainCaptionAlreadyExist, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
              else if (!dbEx.HandleException(Connection.GetDocument(), ProductInfo.CurrentProductName))
              {
                Dialog.ShowExceptionDialog(this, dbEx);
              }

              // Setting old value
              selectedDomain.Caption = oldValue;

              e.CancelEdit = true;

              return;
            }
          }
          return;
        }
        else if (TbtTreeView.SelectedNode.Tag is Lrs)
        {
          Lrs selectedFc = (Lrs)TbtTreeView.SelectedNode.Tag;
          // Lrs captions follow the same validate, update and restore sequence, with the rule
          // looked up by the Lrs Caption property.
          if (selectedFc.Caption != e.Label)
          {
            Autodesk.Map.IM.Data.Attribute attrCaption = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Connection, typeof(Lrs), ReflectionUtilities.GetPropertyName<Lrs, string>(lrs => lrs.Caption));
            AttributeValidationResult valRes = attrCaption.IsValid(e.Label);
            if (valRes != AttributeValidationResult.Succeed)
            {
              MessageBox.Show(attrCaption.GetValidationErrorMessage(valRes, true, true), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              e.CancelEdit = true;
              return;
            }

            // remember for error handling
            string oldValue = selectedFc.Caption;

            // set value temporarily
            selectedFc.Caption = e.Label.Trim();

            try
            {
              ((MetaDataEntry)selectedFc).Update();
              e.CancelEdit = true;
              e.Node.Text = selectedFc.Caption;
              UpdateDataGridView();
            }
            catch (DatabaseException dbEx)
            {
              if (dbEx is UniqueConstraintViolatedException)
              {
                MessageBox.Show(Properties.Resources.LrsCaptionAlreadyExists, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
              else if (!dbEx.HandleException(Connection.GetDocument(), ProductInfo.CurrentProductName))
              {
                Dialog.ShowExceptionDialog(this, dbEx);
              }

              // Setting old value
              selectedFc.Caption = oldValue;

              e.CancelEdit = true;
              return;
            }
          }
          return;
        }
      }
      catch (System.Exception ex)
      {
        // Handles anything not caught inside a branch, such as a failure while looking up the
        // validation attribute or a missing selected node. The generic dialog appears only when
        // HandleException does not handle the exception.
        if (!ex.HandleException(Connection.GetDocument(), ProductInfo.CurrentProductName))
        {
          Dialog.ShowExceptionDialog(this, ex);
        }
      }
    }

    /// <summary>
    /// Runs before edit mode starts. Any node whose Tag is not one of the four renamable types, a
    /// null Tag included, never reaches TbtTreeView_AfterLabelEdit.
    /// </summary>
    private void TbtTreeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
    {
      // Uses the same type set as the branches in TbtTreeView_AfterLabelEdit.
      bool canChange = e.Node.Tag is FeatureClass || e.Node.Tag is Topic || e.Node.Tag is Domain || e.Node.Tag is Lrs;

      e.CancelEdit = !canChange;
    }

    private void TbtTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      try
      {
        // F2 and F5 are checked independently. F2 starts the label edit, which still goes through
        // the BeforeLabelEdit check; F5 rebuilds the tree.
        if (e.KeyCode == Keys.F2)
        {
          TbtTreeView.SelectedNode.BeginEdit();
        }
        if (e.KeyCode == Keys.F5)
        {
          RefreshTree();
        }
      }
      catch (System.Exception ex)
      {
        // Unlike the label edit handler, the key and menu handlers pass the Application object to
        // HandleException rather than the connection's document.
        if (!ex.HandleException(Application, ProductInfo.CurrentProductName))
        {
          Dialog.ShowExceptionDialog(this, ex);
        }
      }
    }

    /// <summary>
    /// The rename menu items only open the label editor. The actual rename happens in
    /// TbtTreeView_AfterLabelEdit once the user confirms.
    /// </summary>
    private void miRenameTopic_Click(object sender, System.EventArgs e)
    {
      try
      {
        TbtTreeView.SelectedNode.BeginEdit();
      }
      catch (System.Exception ex)
      {
        // The menu item's text is used as the caption when the exception is reported, for example
        // when no node is selected.
        if (!ex.HandleException(Application, miRenameTopic.Text))
        {
          Dialog.ShowExceptionDialog(this, ex);
        }
      }
    }

    private void miRenameFeatureClass_Click(object sender, System.EventArgs e)
    {
      try
      {
        TbtTreeView.SelectedNode.BeginEdit();
      }
      catch (System.Exception ex)
      {
        if (!ex.HandleException(Application, miRenameFeatureClass.Text))
        {
          Dialog.ShowExceptionDialog(this, ex);
        }
      }
    }

    /// <summary>
    /// Event handler MenuItemRenameDomain_Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void miRenameDomain_Click(object sender, System.EventArgs e)
    {
      try
      {
        TbtTreeView.SelectedNode.BeginEdit();
      }
      catch (System.Exception ex)
      {
        if (!ex.HandleException(Application, miRenameDomain.Text))
        {
          Dialog.ShowExceptionDialog(this, ex);
        }
      }
    }
    #endregion Event handler TbtTreeView

    #region Public Methods
    /// <summary>
    /// Order matters here: the document and its application object are stored first, because
    /// InitConnection runs next, and the tree is then built with UpdateTBTree(true). Call this
    /// before any handler that uses Connection or Application.
    /// </summary>
    public void Init(Autodesk.Map.IM.Forms.Document doc)
    {
      _document = doc;
      _application = doc.ApplicationObject;
      InitConnection();
      UpdateTBTree(true);
    }
    #endregion Public Methods

    #region Event handler DataGridView
    /// <summary>
    /// Event handler Init Domainvalue raw
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
    {
      // Runs when the user starts a new grid row. For a domain, the row is given the next free
      // entry ID and marked active.
      if (dataGridView.Tag is Domain && dataGridView.Tag != null)
      {
        e.Row.Cells[GRID_COL_DOMAIN_KEY].Value = GetNextFreeIdDomain((Domain)dataGridView.Tag);
        e.Row.Cells[GRID_COL_DOMAIN_ACTIVE].Value = true;
      }
    }

    /// <summary>
    /// Event handler RowLeave
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_RowLeave(object sender, DataGridViewCellEventArgs e)
    {
      // Commits a finished new row as a domain entry. A null row Tag marks a row that has no
      // DomainEntry yet.
      if (dataGridView.Tag is Domain && dataGridView.Tag != null && e.RowIndex >= 0)
      {
        DataGridViewRow row = dataGridView.Rows[e.RowIndex];
        if (row.Tag == null)
        {
          if (!row.IsNewRow)
          {
            Domain domain = (Domain)dataGridView.Tag;
            long ID;
            try
            {
              // EditedFormattedValue reads the text as typed, including an uncommitted edit. Text
              // such as "abc" makes Convert.ToInt64 throw, so the row stays unsaved after the
              // message.
              ID = Convert.ToInt64(row.Cells[GRID_COL_DOMAIN_KEY].EditedFormattedValue);
            }
            catch
            {
              MessageBox.Show(Properties.Resources.IDValidNumber, Properties.Resources.InvalidId);
              return;
            }
            // Check for unique ID
            foreach (DomainEntry entryTemp in ((Domain)dataGridView.Tag).Entries)
            {
              if (entryTemp.ID == ID)
              {
                MessageBox.Show(Properties.Resources.IDNeedsBeUnique, Properties.Resources.InvalidId);
                return;
              }
            }
            string Value = (string)row.Cells[GRID_COL_DOMAIN_VALUE].EditedFormattedValue;
            string shortValue = (string)row.Cells[GRID_COL_DOMAIN_SHORTVAL].EditedFormattedValue;
            bool Active = (bool)row.Cells[GRID_COL_DOMAIN_ACTIVE].EditedFormattedValue;
            // The entry is created with an empty string as its fourth argument and added to the
            // domain's Entries. Setting row.Tag stops later RowLeave calls from adding it again
            // and lets dataGridView_CellEndEdit update it. Making the key cell read-only fixes the
            // ID once the entry exists.
            DomainEntry entry = new DomainEntry(domain, ID, Value, "", Active);
            entry.ShortValue = shortValue;
            domain.Entries.Add(entry);
            row.Tag = entry;
            row.Cells[GRID_COL_DOMAIN_KEY].ReadOnly = true;
          }
          else
          {
            // Set default values
            row.Cells[GRID_COL_DOMAIN_KEY].Value = null;
            row.Cells[GRID_COL_DOMAIN_ACTIVE].Value = false;
          }
        }
      }
    }

    /// <summary>
    /// Event handler CellEndEdit
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // Only rows that already carry a DomainEntry are written here; unsaved rows are handled by
        // dataGridView_RowLeave. Every end of a cell edit copies all three editable cells and
        // calls Update, even when only one of them changed.
        if (dataGridView.Tag is Domain && dataGridView.Tag != null && e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridView.Rows[e.RowIndex].Tag != null)
        {
          DataGridViewRow row = dataGridView.Rows[e.RowIndex];
          DomainEntry entry = (DomainEntry)dataGridView.Rows[e.RowIndex].Tag;
          entry.Value = (string)row.Cells[GRID_COL_DOMAIN_VALUE].EditedFormattedValue;
          entry.Active = (bool)row.Cells[GRID_COL_DOMAIN_ACTIVE].EditedFormattedValue;
          entry.ShortValue = (string)row.Cells[GRID_COL_DOMAIN_SHORTVAL].EditedFormattedValue;
          entry.Update();
        }
      }
      catch (System.Exception ex)
      {
        if (!ex.HandleException(Application, ProductInfo.CurrentProductName))
        {
          Dialog.ShowExceptionDialog(this, ex);
        }
      }
    }

    /// <summary>
    /// Event handler CellDoubleClick
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // Double-clicking a feature class row looks that object up in the tree, starting from
      // TopicsNode.
      if (e.RowIndex >= 0 && dataGridView.Rows[e.RowIndex].Tag != null && dataGridView.Rows[e.RowIndex].Tag is FeatureClass)
      {
        FindObject(TopicsNode, dataGridView.Rows[e.RowIndex].Tag);
      }
    }

    /// <summary>
    /// Event handler CellMouseMove
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
    {
      // The status bar shows the hovered row's object. It is cleared over the header row or over
      // rows with no Tag.
      if (e.RowIndex < 0 || dataGridView.Rows[e.RowIndex].Tag == null)
      {
        sbpInfo.Text = string.Empty;
        return;
      }
      sbpInfo.Text = dataGridView.Rows[e.RowIndex].Tag.ToString();
    }

    /// <summary>
    /// Event handler SelectionChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_SelectionChanged(object sender, System.EventArgs e)
    {
      // Only one element can be selected in featureClass and topic grid
      if (dataGridView.Tag is FeatureClass || dataGridView.Tag is Topic)
      {
        // Starts at index 1, so the first entry in SelectedRows stays selected and the rest are
        // cleared.
        for (int i = 1; i < dataGridView.SelectedRows.Count; i++)
        {
          dataGridView.SelectedRows[i].Selected = false;
        }
      }
    }

    /// <summary>
    /// Checks the key of an unsaved domain row before the cell is left, which is before
    /// dataGridView_RowLeave runs its own checks. A non-numeric or duplicate ID is replaced with
    /// the next free one instead of being rejected.
    /// </summary>
    private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      // we need this for ensuring unqiue and valid IDs
      if (dataGridView.Tag is Domain && dataGridView.Tag != null && e.RowIndex >= 0)
      {
        DataGridViewRow row = dataGridView.Rows[e.RowIndex];
        if (row.Tag == null && !row.IsNewRow)
        {
          Domain domain = (Domain)dataGridView.Tag;
          long ID;
          try
          {
            ID = Convert.ToInt64(row.Cells[GRID_COL_DOMAIN_KEY].EditedFormattedValue);
          }
          catch
          {
            // replace ID when it is not valid/numeric
            e.Cancel = true;
            // Setting e.Cancel keeps the cell from being left. The edit is then ended, the
            // proposed ID assigned, and the key cell made current again so the user sees the
            // replacement.
            dataGridView.EndEdit();
            row.Cells[GRID_COL_DOMAIN_KEY].Value = GetNextFreeIdDomain(domain);
            dataGridView.CurrentCell = row.Cells[GRID_COL_DOMAIN_KEY];
            return;
          }
          // Check for unique ID
          foreach (DomainEntry entryTemp in ((Domain)dataGridView.Tag).Entries)
          {
            if (entryTemp.ID == ID)
            {
              // replace ID when it is not unique
              e.Cancel = true;
              dataGridView.EndEdit();
              row.Cells[GRID_COL_DOMAIN_KEY].Value = GetNextFreeIdDomain(domain);
              dataGridView.CurrentCell = row.Cells[GRID_COL_DOMAIN_KEY];
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// Event handler CellMouseDown
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
      // Only one element can be selected in featureClass and topic grid
      if (dataGridView.Tag is FeatureClass || dataGridView.Tag is Topic)
      {
        // A right-click leaves only the clicked row selected. A right-click on the header row
        // (RowIndex -1) clears the selection.
        if (e.Button == MouseButtons.Right)
        {
          foreach (DataGridViewRow row in dataGridView.SelectedRows)
          {
            row.Selected = false;
          }
          if (e.RowIndex >= 0)
          {
            dataGridView.Rows[e.RowIndex].Selected = true;
          }
        }
      }
    }

    /// <summary>
    /// Adjusts the column widths on resize
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_Resize(object sender, System.EventArgs e)
    {
      // Column widths are recalculated on every resize so that they follow the new grid width.
      SetColumnWidthDataGrid();
    }
    #endregion Event handler DataGridView

    #endregion Methods
  }
}
