/*
 * Provides the document administration page for data checks, with a tree of data checks on one tab
 * and, on Oracle connections only, a grid of scheduled check tasks on a second tab. Toolbar
 * buttons and matching context menu items call shared click handlers. These handlers open editing
 * dialogs, change Document.Connection.DataChecks or call the ScheduledTaskManager, and then
 * rebuild the tree from the connection's collection. Export writes a selected subtree to an XML
 * file of DataCheck elements. Import reads such a file into a map keyed by the file's IDs and
 * inserts each check recursively, so parents are added before children and parent links point at
 * the new records. The handlers depend on the Load handler having bound the tree to the connection
 * and created the task manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DataChecker.Desktop;
using Autodesk.Map.IM.DataChecker.Exception;
using Autodesk.Map.IM.DataChecker.Properties;
using Autodesk.Map.IM.DataChecker.Scheduled;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Tools.DataValidation;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using TreeNode = System.Windows.Forms.TreeNode;
using GroupBox = System.Windows.Forms.GroupBox;
using TabControl = System.Windows.Forms.TabControl;
using TabPage = System.Windows.Forms.TabPage;

namespace Autodesk.Map.IM.DataChecker.Admin;

/// <summary>
/// Extends the platform's document admin page; Document, Text, MenuItemText and HelpContext used
/// below come from that base page.
/// </summary>
public class DocumentAdminPage : Forms.Desktop.DocumentAdminPage
{
    /// <summary>
    /// Created only in the Load handler for Oracle databases and null otherwise; the scheduled-task
    /// handlers are reachable only from the Scheduled tab, which Load removes when this stays null.
    /// </summary>
    private ScheduledTaskManager taskManager;

    /// <summary>
    /// Length figure shown in the too-long message when saving a check fails with
    /// ValueTooLargeException; it is only formatted into that text and is not compared with the
    /// statement here.
    /// </summary>
    private const int stmtLimitation = 4000;
    /// <summary>
    /// Element and attribute names of the XML export format; Serialize writes and
    /// DeserializeDataCheck reads the same names, so changing one makes existing exported files
    /// lose that field on import.
    /// </summary>
    private const string DATA_CHECKS_ELEMENT = "DataChecks";
    private const string DATA_CHECK_ELEMENT = "DataCheck";
    private const string ID_ATTR = "ID";
    private const string PARENT_DATA_CHECK_ID_ATTR = "ParentDataCheckID";
    private const string NAME_ATTR = "Name";
    private const string DESCRIPTION_ATTR = "Description";
    private const string DATA_CHECK_SQL_STATEMENT_ATTR = "DataCheckSqlStatement";
    /// <summary>
    /// Recognised on import only; Serialize never writes this attribute.
    /// </summary>
    private const string SELECTED_ON_TRIGGERED_ATTR = "SelectedOnTriggered";
    private const string WITHOUT_RLS_ATTR = "WithoutRLS";
    private const string ACTIVE = "Active";
    private const string MODULENAME = "ModuleName";

    // UI Elements
    private GroupBox grpDataChecker;
    private TabControl tabControl;
    private TabPage tabPageGeneral;
    private ContextMenuStrip contextMenuGeneral;
    private IContainer components;
    private ToolStripMenuItem mnuNewGeneral;
    private ToolStripMenuItem mnuRemoveGeneral;
    private ToolStripMenuItem mnuEditGeneral;
    private ToolStripMenuItem mnuImportGeneral;
    private ToolStripMenuItem mnuExportGeneral;
    private ToolStrip toolStripGeneral;
    private ToolStripButton btnNewGeneral;
    private ToolStripButton btnRemoveGeneral;
    private ToolStripButton btnEditGeneral;
    private ToolStripButton btnImportGeneral;
    private ToolStripButton btnExportGeneral;
    /// <summary>
    /// Handlers treat a node whose Tag is not a DataCheck as the top level, with parent ID -1.
    /// </summary>
    private DataChecksTreeView tvwGeneral;
    private ToolStrip toolStripScheduled;
    private ToolStripButton btnNewScheduled;
    private ToolStripButton btnRemoveScheduled;
    private ToolStripButton btnEditScheduled;
    private TabPage tabPageScheduled;
    /// <summary>
    /// Bound to taskManager.ScheduledTasks, so each row's DataBoundItem is read back as a
    /// ScheduledTask.
    /// </summary>
    private DataGridView taskListScheduled;
    private DataGridViewTextBoxColumn Taskname;
    private DataGridViewTextBoxColumn NbrOfChecks;
    private DataGridViewTextBoxColumn Weekdays;
    private DataGridViewTextBoxColumn StartTime;
    private DataGridViewTextBoxColumn ReportRecipient;

    /// <summary>
    /// Create a new instance of this class
    /// </summary>
    public DocumentAdminPage()
    {
        // The designer code turns checkboxes on for the tree, so they are switched off here after
        // it has run.
        InitializeComponent();

        tvwGeneral.CheckBoxes = false;

        LoadImages();

        // Without this the grid would add a column for each public property of ScheduledTask; only
        // the designer columns, bound by DataPropertyName, are shown.
        taskListScheduled.AutoGenerateColumns = false;
    }

    /// <summary>
    /// Load Pictures into toolstrip
    /// </summary>
    private void LoadImages()
    {
        // Each button and its matching context menu item share one icon; ImageScaling None keeps
        // every icon at its own size instead of scaling it to the strip.
        btnNewGeneral.ImageScaling = ToolStripItemImageScaling.None;
        btnNewGeneral.Image = IconAsImage.NewDataCheck;

        btnEditGeneral.ImageScaling = ToolStripItemImageScaling.None;
        btnEditGeneral.Image = IconAsImage.EditDataCheck;

        btnRemoveGeneral.ImageScaling = ToolStripItemImageScaling.None;
        btnRemoveGeneral.Image = IconAsImage.DeleteDataCheck;

        btnImportGeneral.ImageScaling = ToolStripItemImageScaling.None;
        btnImportGeneral.Image = IconAsImage.ImportDataCheck;

        btnExportGeneral.ImageScaling = ToolStripItemImageScaling.None;
        btnExportGeneral.Image = IconAsImage.ExportDataCheck;

        mnuNewGeneral.ImageScaling = ToolStripItemImageScaling.None;
        mnuNewGeneral.Image = IconAsImage.NewDataCheck;

        mnuEditGeneral.ImageScaling = ToolStripItemImageScaling.None;
        mnuEditGeneral.Image = IconAsImage.EditDataCheck;

        mnuRemoveGeneral.ImageScaling = ToolStripItemImageScaling.None;
        mnuRemoveGeneral.Image = IconAsImage.DeleteDataCheck;

        mnuImportGeneral.ImageScaling = ToolStripItemImageScaling.None;
        mnuImportGeneral.Image = IconAsImage.ImportDataCheck;

        mnuExportGeneral.ImageScaling = ToolStripItemImageScaling.None;
        mnuExportGeneral.Image = IconAsImage.ExportDataCheck;

        btnNewScheduled.ImageScaling = ToolStripItemImageScaling.None;
        btnNewScheduled.Image = IconAsImage.NewDataCheck;

        btnEditScheduled.ImageScaling = ToolStripItemImageScaling.None;
        btnEditScheduled.Image = IconAsImage.EditDataCheck;

        btnRemoveScheduled.ImageScaling = ToolStripItemImageScaling.None;
        btnRemoveScheduled.Image = IconAsImage.DeleteDataCheck;
    }

    #region DocumentAdminPage Overrides

    /// <summary>
    /// Captures the Load event to initialize the page
    /// </summary>
    /// <param name="sender">Reference to the Sender of this event</param>
    /// <param name="e">The Parameters of the event</param>
    private void DocumentAdminPage_Load(object sender, EventArgs e)
    {
        Text = Resources.AdminPageTitle;
        MenuItemText = Resources.AdminPageTitleMenuItem;
        HelpContext = Resources.DataCheckerHelpContextId;

        // Scheduled tasks are offered only when the connection's database type is Oracle, compared
        // case-insensitively; for any other type the Scheduled tab is removed and taskManager
        // stays null.
        if (string.Equals("Oracle", Document.Connection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase))
        {
            taskManager = new ScheduledTaskManager(Document);
            taskListScheduled.DataSource = taskManager.ScheduledTasks;
            // Full-row, single selection makes SelectedRows[0] the one task that the edit and
            // remove handlers act on.
            taskListScheduled.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            taskListScheduled.MultiSelect = false;
        }
        else
        {
            tabControl.Controls.Remove(tabPageScheduled);
        }

        // The tree needs the connection before InitTreeView; it is filled from the connection's
        // DataChecks with the same flags used by every later rebuild.
        tvwGeneral.Connection = Document.Connection;
        tvwGeneral.InitTreeView(Document.Connection.DataChecks, false, true);
        tvwGeneral.SelectRootNode();
    }

    #endregion

    /// <summary>
    /// Opens the task dialog for a new task; on OK it copies every field from the dialog onto a new
    /// ScheduledTask and registers it, and on cancel nothing changes. IndustryModelException
    /// failures are shown in a message box.
    /// </summary>
    private void NewScheduled_Click(object sender, EventArgs e)
    {
        try
        {
            ScheduledTaskForm scheduledTaskForm = new ScheduledTaskForm(Document.Connection);

            if (scheduledTaskForm.ShowDialog() == DialogResult.OK)
            {
                // The task is built with the dialog's name; all remaining settings are assigned
                // afterwards, before RegisterDataCheckerScheduledTask is called.
                ScheduledTask scheduledTask = new ScheduledTask(Document.Connection, scheduledTaskForm.TaskName);
                scheduledTask.DataChecks = scheduledTaskForm.SelectedDataChecks;
                scheduledTask.OriginatorEmailAddress = scheduledTaskForm.OriginatorEmailAddress;
                scheduledTask.ReportEmailAddress = scheduledTaskForm.ReportEmailAddress;
                scheduledTask.SmtpHost = scheduledTaskForm.SmtpHost;
                scheduledTask.SmtpPort = scheduledTaskForm.SmtpPort;
                scheduledTask.SmtpUsername = scheduledTaskForm.SmtpUsername;
                scheduledTask.SmtpPassword = scheduledTaskForm.SmtpPassword;
                scheduledTask.Weekdays = scheduledTaskForm.Weekdays;
                scheduledTask.StartTime = scheduledTaskForm.StartTime;
                taskManager.RegisterDataCheckerScheduledTask(scheduledTask);
            }
        }
        catch (IndustryModelException ex)
        {
            MessageBox.Show(ex.Message, Resources.MessageBoxTitle);
        }
    }

    /// <summary>
    /// Edits the task in the selected grid row, and does nothing when no row is selected. The
    /// dialog is prefilled from the task; on OK the same fields as for a new task are copied back
    /// and saved through UpdateDataCheckerScheduledTask.
    /// </summary>
    private void EditScheduled_Click(object sender, EventArgs e)
    {
        try
        {
            if (taskListScheduled.SelectedRows.Count > 0)
            {
                ScheduledTask scheduledTask = taskListScheduled.SelectedRows[0].DataBoundItem as ScheduledTask;
                ScheduledTaskForm scheduledTaskForm = new ScheduledTaskForm(Document.Connection, scheduledTask);
                if (scheduledTaskForm.ShowDialog() == DialogResult.OK)
                {
                    if (scheduledTask != null)
                    {
                        scheduledTask.DataChecks = scheduledTaskForm.SelectedDataChecks;
                        scheduledTask.OriginatorEmailAddress = scheduledTaskForm.OriginatorEmailAddress;
                        scheduledTask.ReportEmailAddress = scheduledTaskForm.ReportEmailAddress;
                        scheduledTask.SmtpHost = scheduledTaskForm.SmtpHost;
                        scheduledTask.SmtpPort = scheduledTaskForm.SmtpPort;
                        scheduledTask.SmtpUsername = scheduledTaskForm.SmtpUsername;
                        scheduledTask.SmtpPassword = scheduledTaskForm.SmtpPassword;
                        scheduledTask.Weekdays = scheduledTaskForm.Weekdays;
                        scheduledTask.StartTime = scheduledTaskForm.StartTime;
                        taskManager.UpdateDataCheckerScheduledTask(scheduledTask);
                    }

                    // Calls the grid's Update to repaint invalidated areas after an OK, also when
                    // the row held no task.
                    taskListScheduled.Update();
                }
            }
        }
        catch (DatabaseException ex)
        {
            MessageBox.Show(ex.Message, Resources.MessageBoxTitle);
        }
    }

    /// <summary>
    /// Removes the selected task through the manager only after a Yes answer to a confirmation that
    /// names the task; database errors are shown in a message box instead of being thrown.
    /// </summary>
    private void RemoveScheduled_Click(object sender, EventArgs e)
    {
        try
        {
            if (taskListScheduled.SelectedRows.Count > 0)
            {
                ScheduledTask scheduledTask = taskListScheduled.SelectedRows[0].DataBoundItem as ScheduledTask;
                if (scheduledTask != null)
                {
                    string warning = string.Format(Resources.DoYouReallyWantToRemoveScheduledDataCheck, scheduledTask.TaskName);
              if (MessageBox.Show(warning, Resources.MessageBoxTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        taskManager.RemoveDataCheckerScheduledTask(scheduledTask);
                    }
                }
            }
        }
        catch (DatabaseException ex)
        {
            MessageBox.Show(ex.Message, Resources.MessageBoxTitle);
        }
    }

    #region General Data Checks handling

    /// <summary>
    /// Creates a data check below the selected node, or below the root when nothing is selected.
    /// </summary>
    private void NewGeneral_Click(object sender, EventArgs e)
    {
        if (tvwGeneral.SelectedNode == null)
        {
            tvwGeneral.SelectRootNode();
        }

        DataCheck selectedDataCheck = tvwGeneral.SelectedNode.Tag as DataCheck;
        // -1 means no parent, which is what a node whose Tag is not a DataCheck gives; for
        // example, with a check of ID 12 selected, the dialog starts with 12 as the parent.
        long parentDataCheckID = -1;
        if (selectedDataCheck != null)
        {
            parentDataCheckID = selectedDataCheck.ID;
        }

        DataCheckForm form = new DataCheckForm(Document.Connection, parentDataCheckID);

        // The dialog runs this delegate to store the check. The parent picked in the dialog, not
        // the ID passed in, decides ParentDataCheckID; a null parent makes a top-level check.
        form.SetSqlExecuteDelegate(
            delegate
            {
                // creates new data check with the given values
                DataCheck newDataCheck = new DataCheck(Document.Connection);
                newDataCheck.Name = form.DataCheckName;
                DataCheck parent = form.ParentDataCheck;
                if (parent == null)
                {
                    newDataCheck.ParentDataCheckID = null;
                }
                else
                {
                    newDataCheck.ParentDataCheckID = parent.ID;
                }

                newDataCheck.Description = form.Description;
                newDataCheck.DataCheckSqlStatement = form.CheckStmt;
                newDataCheck.WithoutRLS = form.WithoutRLS;
                newDataCheck.Active = form.Active;
                newDataCheck.ModuleName = form.ModuleName;
                try
                {
                    Document.Connection.DataChecks.Add(newDataCheck);
                }
                catch (ValueTooLargeException)
                {
                    // On a too-long value the user sees the length message, and the exception is
                    // then rethrown to whatever called the delegate.
                    MessageBox.Show(string.Format(Resources.ValidationFailedTooLong, Resources.CheckStatement, stmtLimitation), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw;
                }
            });

        // The tree is rebuilt from the connection's collection only after an OK result.
        if (form.ShowDialog() == DialogResult.OK)
        {
            tvwGeneral.InitTreeView(Document.Connection.DataChecks, false, true);
        }
    }

    /// <summary>
    /// Edits the selected node's check; nothing happens when no node is selected or when its Tag is
    /// not a DataCheck.
    /// </summary>
    private void EditGeneral_Click(object sender, EventArgs e)
    {
        if (tvwGeneral.SelectedNode != null)
        {
            DataCheck dataCheck = tvwGeneral.SelectedNode.Tag as DataCheck;
            if (dataCheck != null)
            {
                EditDataCheck(dataCheck);
            }
        }
    }

    /// <summary>
    /// Removes a node and its whole subtree from the tree view only, children before parent; the
    /// data checks themselves are left alone.
    /// </summary>
    private void RemoveDataCheckNodeUI(TreeNode node)
    {
        if (node == null)
        {
            return;
        }

        // Remove elements in reverse order so the next remove operation doesn't change the indexes (A collection of values which was already "twisted" is input for the next method)
        for (int i = node.Nodes.Count - 1; i >= 0; i--)
        {
            RemoveDataCheckNodeUI(node.Nodes[i]);
        }

        node.Remove();
    }

    /// <summary>
    /// Deletes a check and every descendant from the connection's collection.
    /// GetAllChildDataChecks(true) supplies the descendants, which are removed before the check
    /// itself. A null argument, as from a node whose Tag is not a DataCheck, is ignored.
    /// </summary>
    private void RemoveDataCheckNodeData(DataCheck nodeData)
    {
        if (nodeData == null)
        {
            return;
        }

        ICollection<DataCheck> allChilds = nodeData.GetAllChildDataChecks(true);
        foreach (DataCheck dataCheck in allChilds)
        {
            Document.Connection.DataChecks.Remove(dataCheck);
        }

        Document.Connection.DataChecks.Remove(nodeData);
    }

    /// <summary>
    /// Removes the data first and the tree nodes second, so if a Remove call throws, the nodes stay
    /// visible.
    /// </summary>
    private void RemoveDataCheckNode(TreeNode node)
    {
        if (node == null)
        {
            return;
        }

        DataCheck dataCheck = node.Tag as DataCheck;
        RemoveDataCheckNodeData(dataCheck);
        RemoveDataCheckNodeUI(node);
    }

    /// <summary>
    /// Deletes the selected check together with its descendants after a Yes answer; the prompt
    /// switches to the plural text when the check has children.
    /// </summary>
    private void RemoveGeneral_Click(object sender, EventArgs e)
    {
        if (tvwGeneral.SelectedNode == null)
        {
            // Selecting the root when nothing is selected lets the non-DataCheck branch below
            // apply to it.
            tvwGeneral.SelectRootNode();
        }

        if (tvwGeneral.SelectedNode != null)
        {
            DataCheck dataCheck = tvwGeneral.SelectedNode.Tag as DataCheck;
            if (dataCheck != null)
            {
                string warning = Resources.ConfirmDeleteDataCheck;
                if (dataCheck.ChildDataChecks.Count > 0)
                {
                    warning = Resources.ConfirmDeleteDataChecks;
                }

                if (MessageBox.Show(warning, Resources.MessageBoxTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    RemoveDataCheckNode(tvwGeneral.SelectedNode);
                }
            }
            else
            {
                // A node whose Tag is not a DataCheck stands for the top level. With no children
                // there is nothing to delete; otherwise each direct child subtree is removed after
                // a single confirmation.
                string warning = Resources.ConfirmDeleteDataCheck;
                if (tvwGeneral.SelectedNode.Nodes.Count == 0)
                {
                    return;
                }

                if (tvwGeneral.SelectedNode.Nodes.Count > 0)
                {
                    warning = Resources.ConfirmDeleteDataChecks;
                }

                if (MessageBox.Show(warning, Resources.MessageBoxTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    TreeNodeCollection rootChildrenNodeCollection = tvwGeneral.SelectedNode.Nodes;

                    // Remove elements in reverse order so the next remove operation doesn't change the indexes (A collection of values which was already "twisted" is input for the next method)
                    for (int i = rootChildrenNodeCollection.Count - 1; i >= 0; i--)
                    {
                        RemoveDataCheckNode(rootChildrenNodeCollection[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects the checks to export: either the selected check followed by all its descendants,
    /// or, for a node whose Tag is not a DataCheck, each direct child check followed by its
    /// descendants. Nothing is written when the list is empty or the save dialog is cancelled.
    /// </summary>
    private void ExportGeneral_Click(object sender, EventArgs e)
    {
        if (tvwGeneral.SelectedNode != null)
        {
            List<DataCheck> dataChecks = new List<DataCheck>();

            DataCheck selectedCheck = tvwGeneral.SelectedNode.Tag as DataCheck;
            if (selectedCheck == null)
            {
                foreach (TreeNode checkNode in tvwGeneral.SelectedNode.Nodes)
                {
                    DataCheck check = checkNode.Tag as DataCheck;
                    if (check != null)
                    {
                        dataChecks.Add(check);
                        // The descendants keep their parent IDs in the file, so import can rebuild
                        // the hierarchy from them.
                        dataChecks.AddRange(check.AllChildDataChecks);
                    }
                }
            }
            else
            {
                dataChecks.Add(selectedCheck);
                dataChecks.AddRange(selectedCheck.AllChildDataChecks);
            }

            if (dataChecks.Count > 0)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = $"{Resources.DataCheckerFiles}|*.xml|{Resources.AllFiles}|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    Serialize(sfd.FileName, dataChecks.ToArray());
                }
            }
        }
    }

    /// <summary>
    /// Writes the checks as DataCheck elements under a single DataChecks root element, creating or
    /// overwriting the file at filePath; each element carries ID, ParentDataCheckID, Name,
    /// Description, DataCheckSqlStatement, WithoutRLS, Active and ModuleName attributes.
    /// </summary>
    public void Serialize(string filePath, DataCheck[] dataChecks)
    {
        using (System.IO.Stream s = System.IO.File.Create(filePath))
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(s);
            XmlTextWriter writer = new XmlTextWriter(sw);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement(DATA_CHECKS_ELEMENT);
            for (int i = 0; i < dataChecks.Length; i++)
            {
                writer.WriteStartElement(DATA_CHECK_ELEMENT);
                Serialize(writer, dataChecks[i]);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            // Pushes the writer's buffered text into the stream before the using block closes it;
            // without this the file could be left empty or cut short.
            writer.Flush();
        }
    }

    /// <summary>
    /// Writes a check's fields as attributes of the element the caller has already started, so it
    /// must run between WriteStartElement and WriteEndElement. A null ParentDataCheckID is written
    /// as -1, the value that import treats as no parent.
    /// </summary>
    internal static void Serialize(XmlWriter writer, DataCheck dataCheck)
    {
        writer.WriteStartAttribute(ID_ATTR);
        writer.WriteValue(dataCheck.ID);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(PARENT_DATA_CHECK_ID_ATTR);
        writer.WriteValue(dataCheck.ParentDataCheckID ?? -1L);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(NAME_ATTR);
        writer.WriteValue(dataCheck.Name);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(DESCRIPTION_ATTR);
        writer.WriteValue(dataCheck.Description);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(DATA_CHECK_SQL_STATEMENT_ATTR);
        writer.WriteValue(dataCheck.DataCheckSqlStatement);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(WITHOUT_RLS_ATTR);
        writer.WriteValue(dataCheck.WithoutRLS);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(ACTIVE);
        writer.WriteValue(dataCheck.Active);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute(MODULENAME);
        writer.WriteValue(dataCheck.ModuleName);
        writer.WriteEndAttribute();
    }

    /// <summary>
    /// Reads every DataCheck element anywhere in the file into a map keyed by the ID from the file,
    /// skipping elements with other names. A repeated ID makes Dictionary.Add throw
    /// ArgumentException. DTDs are ignored and no XmlResolver is set, so external references are
    /// not resolved.
    /// </summary>
    private Dictionary<long, DataCheck> DeserializeDataChecks(string filePath)
    {
        Dictionary<long, DataCheck> dataChecks = new Dictionary<long, DataCheck>();
        using (System.IO.FileStream fs = System.IO.File.OpenRead(filePath))
        {
            XmlTextReader reader = new XmlTextReader(fs);
            reader.DtdProcessing = DtdProcessing.Ignore;
            reader.XmlResolver = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == DATA_CHECK_ELEMENT)
                {
                    DataCheck dataCheck = DeserializeDataCheck(reader);
                    dataChecks.Add(dataCheck.ID, dataCheck);
                }
            }
        }

        return dataChecks;
    }

    /// <summary>
    /// Reads the attributes of the element the reader is positioned on; missing attributes keep the
    /// defaults below, and unknown attribute names are skipped.
    /// </summary>
    private DataCheck DeserializeDataCheck(XmlReader reader)
    {
        long id = -1L;
        string name = string.Empty;
        string description = string.Empty;
        string dataCheckSqlStatement = string.Empty;
        long parentDataCheckID = -1L;
        bool selectedOnTriggered = false;
        bool withoutRLS = false;
        // Active defaults to true, so a file without the Active attribute imports active checks.
        bool active = true;
        string moduleName = string.Empty;

        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            switch (reader.Name)
            {
                case ID_ATTR:
                    id = reader.ReadContentAsLong();
                    break;
                case PARENT_DATA_CHECK_ID_ATTR:
                    parentDataCheckID = reader.ReadContentAsLong();
                    break;
                case NAME_ATTR:
                    name = reader.ReadContentAsString();
                    break;
                case DESCRIPTION_ATTR:
                    description = reader.ReadContentAsString();
                    break;
                case DATA_CHECK_SQL_STATEMENT_ATTR:
                    dataCheckSqlStatement = reader.ReadContentAsString();
                    break;
                case SELECTED_ON_TRIGGERED_ATTR:
                    selectedOnTriggered = reader.ReadContentAsBoolean();
                    break;
                case WITHOUT_RLS_ATTR:
                    withoutRLS = reader.ReadContentAsBoolean();
                    break;
                case ACTIVE:
                    active = reader.ReadContentAsBoolean();
                    break;
                case MODULENAME:
                    moduleName = reader.ReadContentAsString();
                    break;
            }
        }

        // ID and name are the only required attributes. An ID of -1, whether missing or written as
        // -1, is rejected, so no imported ID can equal the -1 key that InsertDataCheck uses for no
        // parent.
        if (id == -1)
        {
            throw new InvalidAttributeValueException("id", id.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }

        if (string.IsNullOrEmpty(name))
        {
            throw new InvalidAttributeValueException("name", name);
        }

        DataCheck dc = new DataCheck(Document.Connection, id, name, description, dataCheckSqlStatement, parentDataCheckID, withoutRLS, moduleName, active);
        // The check is validated through the notify wrapper against the connection; the first
        // invalid check stops the whole read with a ValidationException carrying the wrapper's
        // error text.
        DynamicValidationBaseNotifyWrapper<DataCheck> dataCheckBaseNotifyWrapper = new DynamicValidationBaseNotifyWrapper<DataCheck>(dc, Document.Connection);
        if (!dataCheckBaseNotifyWrapper.IsValid)
        {
            throw new ValidationException(dataCheckBaseNotifyWrapper.Error);
        }

        return dc;
    }

    /// <summary>
    /// Imports a file below the selected node: a selected check becomes the parent of the file's
    /// top-level checks, while any other node gives -1, so those checks become top-level.
    /// </summary>
    private void ImportGeneral_Click(object sender, EventArgs e)
    {
        if (tvwGeneral.SelectedNode != null)
        {
            long parentDataCheckID = -1;
            DataCheck dataCheck = tvwGeneral.SelectedNode.Tag as DataCheck;
            if (dataCheck != null)
            {
                parentDataCheckID = dataCheck.ID;
            }

            string queryText = string.Empty;
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = $"{Resources.DataCheckerFiles}|*.xml|{Resources.AllFiles}|*.*";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Kept outside the dialog block so the validation message in the catch below
                    // can name the file.
                    queryText = openFileDialog.FileName;
                    Dictionary<long, DataCheck> deserializedDataChecks = DeserializeDataChecks(openFileDialog.FileName);
                    if (deserializedDataChecks.Count > 0)
                    {
                        Dictionary<long, DataCheck> alreadyAddedDataCheckIDs = new Dictionary<long, DataCheck>();

                        DataCheck insertedDataCheck = null;
                        IEnumerator<DataCheck> dataCheckEnumerator = deserializedDataChecks.Values.GetEnumerator();
                        while (dataCheckEnumerator.MoveNext())
                        {
                            DataCheck dataCheckElement = dataCheckEnumerator.Current;
                            // Checks are visited in dictionary order, so a child may come before
                            // its parent; InsertDataCheck inserts the parent first and records it
                            // in alreadyAddedDataCheckIDs, so the parent is not added again when
                            // its own turn comes.
                            insertedDataCheck = InsertDataCheck(parentDataCheckID, dataCheckElement, deserializedDataChecks, alreadyAddedDataCheckIDs);
                            if (insertedDataCheck == null)
                            {
                                // A null result means the user cancelled a rename prompt; the
                                // import stops there, and checks already added stay in the
                                // connection.
                                break;
                            }
                        }

                        // The tree is rebuilt even after a cancel, so checks added before the
                        // cancel are shown.
                        tvwGeneral.InitTreeView(Document.Connection.DataChecks, false, true);
                    }
                    else
                    {
                        TaskDialog.Show(Resources.FileDoesNotContainDataChecks, Resources.MessageBoxTitle, TaskDialogButtons.OK, TaskDialogIcons.Warning);
                    }
                }
            }
            catch (XmlException xmlException)
            {
                // Errors from reading the file come before any insert, because the whole file is
                // parsed into the map first.
                TaskDialog.Show(string.Format(Resources.InvalidDataCheckImportFile, xmlException.Message), Resources.MessageBoxTitle, TaskDialogButtons.OK, TaskDialogIcons.Warning);
            }
            catch (InvalidAttributeValueException invalidAttributeValueException)
            {
                TaskDialog.Show(string.Format(Resources.InvalidDataCheckImportFile, invalidAttributeValueException.Message), Resources.MessageBoxTitle, TaskDialogButtons.OK, TaskDialogIcons.Warning);
            }
            catch (ValidationException dataCheckValidationException)
            {
                TaskDialog.Show(this, string.Format(Resources.ErrorValidatingImportFile, queryText), Resources.MessageBoxTitle,
                    TaskDialogButtons.OK, TaskDialogIcons.Warning, dataCheckValidationException.Message, false);
            }
        }
    }

    /// <summary>
    /// Inserts one imported check and, recursively, its imported ancestors, and returns the new
    /// record, or null when the user cancels a rename. alreadyAddedDataCheckIDs maps each file ID
    /// to the record created for it, so each file entry is added at most once.
    /// </summary>
    private DataCheck InsertDataCheck(long absoluteParentDataCheckID, DataCheck dataCheck, IDictionary<long, DataCheck> idToDataCheck, IDictionary<long, DataCheck> alreadyAddedDataCheckIDs)
    {
        if (alreadyAddedDataCheckIDs.ContainsKey(dataCheck.ID))
        {
            return alreadyAddedDataCheckIDs[dataCheck.ID];
        }

        // A parent ID found among the file's IDs is resolved to that parent's new record; any
        // other parent, including null (looked up as -1), attaches the check below
        // absoluteParentDataCheckID. Example: file checks A (ID 5, parent -1) and B (ID 7, parent
        // 5) imported below check 12; B comes first, inserts A below 12, then is placed below A's
        // new ID.
        if (idToDataCheck.ContainsKey(dataCheck.ParentDataCheckID ?? -1L))
        {
            DataCheck newParentDataCheck = idToDataCheck[dataCheck.ParentDataCheckID.Value];
            newParentDataCheck = InsertDataCheck(absoluteParentDataCheckID, newParentDataCheck, idToDataCheck, alreadyAddedDataCheckIDs);
            if (newParentDataCheck == null)
            {
                return null;
            }

            // Overwrites the parent ID on the object read from the file; only the new object built
            // below is added to the connection.
            dataCheck.ParentDataCheckID = newParentDataCheck.ID;
        }
        else
        {
            // -1 becomes null, so the check is added as a top-level check.
            dataCheck.ParentDataCheckID = absoluteParentDataCheckID < 0 ? (long?)null : absoluteParentDataCheckID;
        }

        string newName = dataCheck.Name;
        // While the name is already taken, the user is asked for another one; cancelling any
        // prompt returns null and adds nothing for this check.
        while (Document.Connection.DataChecks.Contains(newName))
        {
            string message = string.Format(Resources.NewDataCheckNameFormMessageNotUnique, newName);
            NewDataCheckNameForm newDataCheckNameForm = new NewDataCheckNameForm(message, newName);
            if (newDataCheckNameForm.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            newName = newDataCheckNameForm.NewName;

            // check the new name, if it not null and not too long
            Attribute dataCheckNameAttribute = AttributeCache.GetAttribute(Document.Connection, "TB_DATACHECK", "NAME");
            AttributeValidationResult validationResult = AttributeValidationResult.Succeed;
            // Repeats while the name is empty or fails the NAME attribute check of TB_DATACHECK,
            // showing that attribute's error text; the outer loop then tests the accepted name for
            // uniqueness again.
            while (string.IsNullOrEmpty(newName) || ((validationResult = dataCheckNameAttribute.IsValid(newName)) != AttributeValidationResult.Succeed))
            {
                string errorMessage = string.Format(Resources.NewDataCheckNameFormMessageNameTooLong, newName, dataCheckNameAttribute.GetValidationErrorMessage(validationResult, true, true));
                newDataCheckNameForm = new NewDataCheckNameForm(errorMessage, newName);
                if (newDataCheckNameForm.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                newName = newDataCheckNameForm.NewName;
            }
        }

        // A new object created from the connection is filled in and added, instead of the
        // deserialized one; the file's ID serves only as the key in alreadyAddedDataCheckIDs.
        DataCheck newDataCheck = new DataCheck(Document.Connection) { Name = newName };
        newDataCheck.ParentDataCheckID = dataCheck.ParentDataCheckID;
        newDataCheck.Description = dataCheck.Description;
        newDataCheck.WithoutRLS = dataCheck.WithoutRLS;
        newDataCheck.DataCheckSqlStatement = dataCheck.DataCheckSqlStatement;
        newDataCheck.Active = dataCheck.Active;
        newDataCheck.ModuleName = dataCheck.ModuleName;

        Document.Connection.DataChecks.Add(newDataCheck);
        alreadyAddedDataCheckIDs.Add(dataCheck.ID, newDataCheck);
        return newDataCheck;
    }

    /// <summary>
    /// Opens the check dialog for an existing check; the delegate writes the dialog's values onto
    /// the same DataCheck object and saves them with Update.
    /// </summary>
    private void EditDataCheck(DataCheck selectedCheck)
    {
        DataCheckForm form = new DataCheckForm(Document.Connection, selectedCheck);

        form.SetSqlExecuteDelegate(
            delegate
            {
                string oldCheckStatement = selectedCheck.DataCheckSqlStatement;
                selectedCheck.Name = form.DataCheckName;
                DataCheck parent = form.ParentDataCheck;
                if (parent == null)
                {
                    selectedCheck.ParentDataCheckID = null;
                }
                else
                {
                    selectedCheck.ParentDataCheckID = parent.ID;
                }

                selectedCheck.Description = form.Description;
                selectedCheck.DataCheckSqlStatement = form.CheckStmt;
                selectedCheck.WithoutRLS = form.WithoutRLS;
                selectedCheck.Active = form.Active;
                selectedCheck.ModuleName = form.ModuleName;
                try
                {
                    selectedCheck.Update();
                }
                catch (ValueTooLargeException)
                {
                    // Puts the previous statement back on the object before showing the length
                    // message and rethrowing to the delegate's caller.
                    selectedCheck.DataCheckSqlStatement = oldCheckStatement;
                    MessageBox.Show(string.Format(Resources.ValidationFailedTooLong, Resources.CheckStatement, stmtLimitation), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw;
                }
            });

        // After an OK result the tree is rebuilt so changed names and parents are shown.
        if (form.ShowDialog() == DialogResult.OK)
        {
            tvwGeneral.InitTreeView(Document.Connection.DataChecks, false, true);
        }
    }

    /// <summary>
    /// Runs for any mouse button, so a right click selects the node under the pointer and the
    /// context menu's commands act on that node.
    /// </summary>
    private void tvwGeneral_MouseDown(object sender, MouseEventArgs e)
    {
        // select node, on which the user has clicked. if there is no selected node, the user has clicked on an empty region of the tree view.
        TreeNode clickedNode = tvwGeneral.GetNodeAt(e.X, e.Y);
        if (clickedNode != null)
        {
            tvwGeneral.SelectedNode = clickedNode;
        }
    }

    /// <summary>
    /// Makes the double-clicked node the selection, then edits its check; nodes whose Tag is not a
    /// DataCheck do nothing.
    /// </summary>
    private void tvwGeneral_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        if (tvwGeneral.SelectedNode == null || !tvwGeneral.SelectedNode.Equals(e.Node))
        {
            tvwGeneral.SelectedNode = e.Node;
        }

        DataCheck selectedCheck = tvwGeneral.SelectedNode.Tag as DataCheck;
        if (selectedCheck != null)
        {
            EditDataCheck(selectedCheck);
        }
    }

    #endregion

    /// <summary>
    /// Designer layout code: creates the controls, applies localized resources, scales grid sizes
    /// with ControlHiPPIHelper, binds the grid columns to ScheduledTask properties by
    /// DataPropertyName (StartTime uses the short time format "t"), and wires each button and menu
    /// item to the same handler as its counterpart.
    /// </summary>
    [SuppressMessage("csharpsquid", "S2437:Bit operations should not be performed on floating point numbers", Justification = "Generated code.")]
    [SuppressMessage("csharpsquid", "S927:Parameter names should match base declaration and other partial definitions", Justification = "Generated code.")]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(DocumentAdminPage));
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        grpDataChecker = new GroupBox();
        tabControl = new TabControl();
        tabPageGeneral = new TabPage();
        tvwGeneral = new DataChecksTreeView();
        contextMenuGeneral = new ContextMenuStrip(components);
        mnuNewGeneral = new ToolStripMenuItem();
        mnuRemoveGeneral = new ToolStripMenuItem();
        mnuEditGeneral = new ToolStripMenuItem();
        mnuImportGeneral = new ToolStripMenuItem();
        mnuExportGeneral = new ToolStripMenuItem();
        toolStripGeneral = new ToolStrip();
        btnNewGeneral = new ToolStripButton();
        btnRemoveGeneral = new ToolStripButton();
        btnEditGeneral = new ToolStripButton();
        btnImportGeneral = new ToolStripButton();
        btnExportGeneral = new ToolStripButton();
        tabPageScheduled = new TabPage();
        taskListScheduled = new DataGridView();
        Taskname = new DataGridViewTextBoxColumn();
        NbrOfChecks = new DataGridViewTextBoxColumn();
        Weekdays = new DataGridViewTextBoxColumn();
        StartTime = new DataGridViewTextBoxColumn();
        ReportRecipient = new DataGridViewTextBoxColumn();
        toolStripScheduled = new ToolStrip();
        btnNewScheduled = new ToolStripButton();
        btnRemoveScheduled = new ToolStripButton();
        btnEditScheduled = new ToolStripButton();
        grpDataChecker.SuspendLayout();
        tabControl.SuspendLayout();
        tabPageGeneral.SuspendLayout();
        contextMenuGeneral.SuspendLayout();
        toolStripGeneral.SuspendLayout();
        tabPageScheduled.SuspendLayout();
        ((ISupportInitialize)taskListScheduled).BeginInit();
        toolStripScheduled.SuspendLayout();
        SuspendLayout();
        //
        // grpDataChecker
        //
        resources.ApplyResources(grpDataChecker, "grpDataChecker");
        grpDataChecker.Controls.Add(tabControl);
        grpDataChecker.Name = "grpDataChecker";
        grpDataChecker.TabStop = false;
        //
        // tabControl
        //
        resources.ApplyResources(tabControl, "tabControl");
        tabControl.Controls.Add(tabPageGeneral);
        tabControl.Controls.Add(tabPageScheduled);
        tabControl.Name = "tabControl";
        tabControl.SelectedIndex = 0;
        //
        // tabPageGeneral
        //
        tabPageGeneral.Controls.Add(tvwGeneral);
        tabPageGeneral.Controls.Add(toolStripGeneral);
        resources.ApplyResources(tabPageGeneral, "tabPageGeneral");
        tabPageGeneral.Name = "tabPageGeneral";
        tabPageGeneral.UseVisualStyleBackColor = true;
        //
        // tvwGeneral
        //
        tvwGeneral.Sorted = true;
        tvwGeneral.CheckBoxes = true;
        tvwGeneral.Connection = null;
        tvwGeneral.ContextMenuStrip = contextMenuGeneral;
        resources.ApplyResources(tvwGeneral, "tvwGeneral");
        tvwGeneral.HideSelection = false;
        tvwGeneral.Name = "tvwGeneral";
        tvwGeneral.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvwGeneral_NodeMouseDoubleClick);
        tvwGeneral.MouseDown += new MouseEventHandler(tvwGeneral_MouseDown);
        //
        // generalContextMenuStrip
        //
        contextMenuGeneral.Items.AddRange(new ToolStripItem[] { mnuNewGeneral, mnuRemoveGeneral, mnuEditGeneral, mnuImportGeneral, mnuExportGeneral });
        contextMenuGeneral.Name = "generalContextMenuStrip";
        resources.ApplyResources(contextMenuGeneral, "contextMenuGeneral");
        //
        // mnuNewGeneral
        //
        mnuNewGeneral.Name = "mnuNewGeneral";
        resources.ApplyResources(mnuNewGeneral, "mnuNewGeneral");
        mnuNewGeneral.Click += new EventHandler(NewGeneral_Click);
        //
        // mnuRemoveGeneral
        //
        mnuRemoveGeneral.Name = "mnuRemoveGeneral";
        resources.ApplyResources(mnuRemoveGeneral, "mnuRemoveGeneral");
        mnuRemoveGeneral.Click += new EventHandler(RemoveGeneral_Click);
        //
        // mnuEditGeneral
        //
        mnuEditGeneral.Name = "mnuEditGeneral";
        resources.ApplyResources(mnuEditGeneral, "mnuEditGeneral");
        mnuEditGeneral.Click += new EventHandler(EditGeneral_Click);
        //
        // mnuImportGeneral
        //
        mnuImportGeneral.Name = "mnuImportGeneral";
        resources.ApplyResources(mnuImportGeneral, "mnuImportGeneral");
        mnuImportGeneral.Click += new EventHandler(ImportGeneral_Click);
        //
        // mnuExportGeneral
        //
        mnuExportGeneral.Name = "mnuExportGeneral";
        resources.ApplyResources(mnuExportGeneral, "mnuExportGeneral");
        mnuExportGeneral.Click += new EventHandler(ExportGeneral_Click);
        //
        // toolStripGeneral
        //
        toolStripGeneral.Items.AddRange(new ToolStripItem[] { btnNewGeneral, btnRemoveGeneral, btnEditGeneral, btnImportGeneral, btnExportGeneral });
        resources.ApplyResources(toolStripGeneral, "toolStripGeneral");
        toolStripGeneral.Name = "toolStripGeneral";
        //
        // btnNewGeneral
        //
        btnNewGeneral.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnNewGeneral, "btnNewGeneral");
        btnNewGeneral.Name = "btnNewGeneral";
        btnNewGeneral.Click += new EventHandler(NewGeneral_Click);
        //
        // btnRemoveGeneral
        //
        btnRemoveGeneral.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnRemoveGeneral, "btnRemoveGeneral");
        btnRemoveGeneral.Name = "btnRemoveGeneral";
        btnRemoveGeneral.Click += new EventHandler(RemoveGeneral_Click);
        //
        // btnEditGeneral
        //
        btnEditGeneral.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnEditGeneral, "btnEditGeneral");
        btnEditGeneral.Name = "btnEditGeneral";
        btnEditGeneral.Click += new EventHandler(EditGeneral_Click);
        //
        // btnImportGeneral
        //
        btnImportGeneral.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnImportGeneral, "btnImportGeneral");
        btnImportGeneral.Name = "btnImportGeneral";
        btnImportGeneral.Click += new EventHandler(ImportGeneral_Click);
        //
        // btnExportGeneral
        //
        btnExportGeneral.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnExportGeneral, "btnExportGeneral");
        btnExportGeneral.Name = "btnExportGeneral";
        btnExportGeneral.Click += new EventHandler(ExportGeneral_Click);
        //
        // tabPageScheduled
        //
        tabPageScheduled.Controls.Add(taskListScheduled);
        tabPageScheduled.Controls.Add(toolStripScheduled);
        resources.ApplyResources(tabPageScheduled, "tabPageScheduled");
        tabPageScheduled.Name = "tabPageScheduled";
        tabPageScheduled.UseVisualStyleBackColor = true;
        //
        // taskListScheduled
        //
        taskListScheduled.AllowUserToAddRows = false;
        taskListScheduled.AllowUserToDeleteRows = false;
        taskListScheduled.RowHeadersWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(taskListScheduled.RowHeadersWidth);
        taskListScheduled.ColumnHeadersHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(taskListScheduled.ColumnHeadersHeight);
        taskListScheduled.Columns.AddRange(new DataGridViewColumn[] { Taskname, NbrOfChecks, Weekdays, StartTime, ReportRecipient });
        resources.ApplyResources(taskListScheduled, "taskListScheduled");
        taskListScheduled.Name = "taskListScheduled";
        taskListScheduled.ReadOnly = true;
        //
        // Taskname
        //
        Taskname.DataPropertyName = "TaskName";
        resources.ApplyResources(Taskname, "Taskname");
        Taskname.Name = "Taskname";
        Taskname.ReadOnly = true;
        Taskname.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(Taskname.Width);
        //
        // NbrOfChecks
        //
        NbrOfChecks.DataPropertyName = "NbrOfChecks";
        resources.ApplyResources(NbrOfChecks, "NbrOfChecks");
        NbrOfChecks.Name = "NbrOfChecks";
        NbrOfChecks.ReadOnly = true;
        NbrOfChecks.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(NbrOfChecks.Width);
        //
        // Weekdays
        //
        Weekdays.DataPropertyName = "WeekdaysLocalized";
        resources.ApplyResources(Weekdays, "Weekdays");
        Weekdays.Name = "Weekdays";
        Weekdays.ReadOnly = true;
        Weekdays.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(Weekdays.Width);
        //
        // StartTime
        //
        StartTime.DataPropertyName = "StartTime";
        dataGridViewCellStyle1.Format = "t";
        dataGridViewCellStyle1.NullValue = null;
        StartTime.DefaultCellStyle = dataGridViewCellStyle1;
        resources.ApplyResources(StartTime, "StartTime");
        StartTime.Name = "StartTime";
        StartTime.ReadOnly = true;
        StartTime.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(StartTime.Width);
        //
        // ReportRecipient
        //
        ReportRecipient.DataPropertyName = "ReportEmailAddress";
        resources.ApplyResources(ReportRecipient, "ReportRecipient");
        ReportRecipient.Name = "ReportRecipient";
        ReportRecipient.ReadOnly = true;
        ReportRecipient.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ReportRecipient.Width);
        //
        // toolStripScheduled
        //
        toolStripScheduled.Items.AddRange(new ToolStripItem[] { btnNewScheduled, btnRemoveScheduled, btnEditScheduled });
        resources.ApplyResources(toolStripScheduled, "toolStripScheduled");
        toolStripScheduled.Name = "toolStripScheduled";
        //
        // btnNewScheduled
        //
        btnNewScheduled.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnNewScheduled, "btnNewScheduled");
        btnNewScheduled.Name = "btnNewScheduled";
        btnNewScheduled.Click += new EventHandler(NewScheduled_Click);
        //
        // btnRemoveScheduled
        //
        btnRemoveScheduled.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnRemoveScheduled, "btnRemoveScheduled");
        btnRemoveScheduled.Name = "btnRemoveScheduled";
        btnRemoveScheduled.Click += new EventHandler(RemoveScheduled_Click);
        //
        // btnEditScheduled
        //
        btnEditScheduled.DisplayStyle = ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(btnEditScheduled, "btnEditScheduled");
        btnEditScheduled.Name = "btnEditScheduled";
        btnEditScheduled.Click += new EventHandler(EditScheduled_Click);
        //
        // DocumentAdminPage
        //
        Controls.Add(grpDataChecker);
        AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
        AutoScaleMode = AutoScaleMode.Font;
        Name = "DocumentAdminPage";
        resources.ApplyResources(this, "$this");
        Load += new EventHandler(DocumentAdminPage_Load);
        grpDataChecker.ResumeLayout(false);
        tabControl.ResumeLayout(false);
        tabPageGeneral.ResumeLayout(false);
        tabPageGeneral.PerformLayout();
        contextMenuGeneral.ResumeLayout(false);
        toolStripGeneral.ResumeLayout(false);
        toolStripGeneral.PerformLayout();
        tabPageScheduled.ResumeLayout(false);
        tabPageScheduled.PerformLayout();
        ((ISupportInitialize)taskListScheduled).EndInit();
        toolStripScheduled.ResumeLayout(false);
        toolStripScheduled.PerformLayout();
        ResumeLayout(false);
    }
}
