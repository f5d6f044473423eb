/*
 * Provides an admin page for editing the workflows stored in the document's connection: a tree
 * lists them, a detail panel edits name, caption, picture, execution target and VB script, and
 * buttons create, delete, save, validate and reorder them. Selecting a tree node loads that
 * workflow into the controls under a guard flag, so the load itself does not mark the page as
 * changed. Edits then set a dirty flag that enables Save and triggers a discard prompt before the
 * user leaves the node, creates a workflow, reorders or closes. Priority ordering goes through
 * cached per-parent collections of wrapper items, which are written back to the workflows and
 * invalidated when workflows are added or metadata is reloaded.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Scripting;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Tiff;
using JetBrains.Annotations;
using Panel = System.Windows.Forms.Panel;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using GroupBox = System.Windows.Forms.GroupBox;
using RadioButton = System.Windows.Forms.RadioButton;
using TreeNode = System.Windows.Forms.TreeNode;
using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;

#endregion

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Admin page hosted by the document; the designer code below builds its layout and wires every
    /// event handler, and the Load handler binds it to the document.
    /// </summary>
    public class WorkflowAdminForm : DocumentAdminPage
    {
        #region Variables

        /// <summary>
        /// Backing field of WorkflowChanged; it is true when the detail controls hold edits that
        /// have not been saved.
        /// </summary>
        private bool mChanged;
        /// <summary>
        /// Workflow whose data fills the detail controls; it is reset from the tree selection after
        /// each AfterSelect and is null when the selected node is not a workflow.
        /// </summary>
        private Workflow mSelectedWorkflow;
        /// <summary>
        /// Set while FillControlsWithSelectedWorkflow writes into the controls, so the TextChanged
        /// and CheckedChanged handlers do not treat that programmatic fill as a user edit.
        /// </summary>
        private bool mDuringWorkflowChange;
        private WorkflowSupport mWorkflowSupport;
        /// <summary>
        /// Compiles the editor's script text for the Validate button; it is created in Load, so
        /// validation before Load would find it null.
        /// </summary>
        private ScriptEngine mScriptEngine;
        /// <summary>
        /// Cache of priority collections keyed by parent workflow ID, with -1 as the key for
        /// top-level workflows; entries are built lazily and dropped on metadata reload or after a
        /// create.
        /// </summary>
        private readonly HashMap<long, PrioritizedCollection<PrioritizedWorkflowItem>> mPrioritizedCollections = new();
        #endregion Variables

        #region Constructor

        public WorkflowAdminForm()
        {
            // The error icon is loaded after InitializeComponent because it replaces the
            // ErrorProvider instance created there.
            InitializeComponent();
            Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref ErrorProvider);
            SetButtonsImage();
        }
        #endregion Constructor

        #region FormEvents

        private void WorkflowAdminForm_Load(object sender, EventArgs e)
        {
            // In the designer there is no document to bind to, so all runtime setup is skipped.
            if (DesignMode)
            {
                return;
            }

            // The script engine is built on the support object, so the support object has to exist
            // first.
            mWorkflowSupport = new WorkflowSupport(Document);
            mScriptEngine = new ScriptEngine(mWorkflowSupport);
            Text = Properties.Resources.AdminPageTitle;
            MenuItemText = Properties.Resources.AdminPageTitleMenuItem;
            // Reloading metadata can change the workflow set, so the cached priority collections
            // are cleared on that event.
            Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;

            SqlTreeView.Document = Document;
            // Only the tree definition stored under this key is shown; if the connection has none,
            // the tree is refreshed with no definitions added.
            TreeDefinition treeDefinition = Document.Connection.TreeExplorer.Definitions[700];
            if (treeDefinition != null)
            {
                SqlTreeView.Definitions.Add(treeDefinition);
            }

            SqlTreeView.RefreshTree();

            // Telling the control the data type it will be used to compile.
            VbCodeTextBox.MeType = typeof(ScriptClass).ToString();

            // Referencing DLLs based on the default reference assemblies available in script execution.
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Forms.dll");
            // These assemblies, plus the application's extra reference assemblies added in the
            // loop below, are given to the editor so that it can resolve the same types the script
            // sees when it runs.
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Workflows.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Data.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Data.Tools.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Map.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Graphic.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Settings.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Util.dll");
            VbCodeTextBox.AddReference(Application.BinDirectory + "Autodesk.Map.IM.Exception.dll");
            foreach (string reference in Document.ApplicationObject.ReferenceAssemblies)
            {
                VbCodeTextBox.AddReference(reference);
            }
        }

        /// <summary>
        /// Besides marking the page dirty, keeps Validate usable only when the editor holds
        /// something other than line breaks and whitespace.
        /// </summary>
        private void VbCodeTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!mDuringWorkflowChange)
            {
                // Triggery the modifiedflag on entering data into the code editor.
                WorkflowChanged = true;
            }

            // Example: text made only of "\r\n \r\n" becomes an empty string after the line breaks
            // are removed and the rest is trimmed, so Validate is disabled.
            string code = VbCodeTextBox.Text.Replace("\r", "").Replace("\n", "").Trim();
            ButtonValidate.Enabled = code.Length > 0;
        }

        /// <summary>
        /// Creates a workflow with a template script, either at top level or as a child of the
        /// selected workflow, then selects its new tree node.
        /// </summary>
        private void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Declining the discard prompt aborts; accepting it drops the pending edits before the
            // create dialog opens.
            if (WorkflowChanged && !ShowLoseChangesWarning())
            {
                return;
            }

            WorkflowChanged = false;
            var createWorkflowForm = new CreateWorkflowForm(Document);
            DialogResult result = createWorkflowForm.ShowDialog();
            if (DialogResult.OK != result)
            {
                return;
            }

            string workflowName = createWorkflowForm.WorkflowName;
            Workflow createdWorkflow;
            // The selected workflow, if any, becomes the parent of the new one; with no selection
            // the new workflow is top-level.
            Workflow parentWorkflow = mSelectedWorkflow;

            try
            {
                if (parentWorkflow == null)
                {
                    long? currentHighestPriority = GetHighestPriorityOfWorkflowsWithNoParent();
                    const long invalidPriority = long.MaxValue;
                    // The new workflow is placed after its siblings: if the highest sibling
                    // priority is 1001, it gets 1002; if there is no usable priority it gets 1000.
                    long newPriority = (currentHighestPriority.HasValue && invalidPriority != currentHighestPriority.Value)
                        ? currentHighestPriority.Value + 1 : 1000;

                    createdWorkflow = Document.Connection.Workflows.Add(workflowName, workflowName, "", newPriority,
                        "Sub Run" + Environment.NewLine +
                        " 'Enter your Code here" + Environment.NewLine +
                        "End Sub" + Environment.NewLine);
                }
                else
                {
                    long? currentHighestPriority = GetHighestPriorityOfChildWorkflows(parentWorkflow);
                    const long invalidPriority = long.MaxValue;
                    long newPriority = (currentHighestPriority.HasValue && invalidPriority != currentHighestPriority.Value)
                        ? currentHighestPriority.Value + 1 : 1000;

                    createdWorkflow = Document.Connection.Workflows.Add(workflowName, workflowName, parentWorkflow.ID,
                        "",
                        newPriority,
                        "Sub Run" + Environment.NewLine +
                        " 'Enter your Code here" + Environment.NewLine +
                        "End Sub" + Environment.NewLine);
                }

                // The cache key of the selected workflow (or -1 with no selection) is the key of
                // the sibling group that just grew, so that group is rebuilt on next use and
                // includes the new workflow.
                ClearPrioCollectionForWorkflow(mSelectedWorkflow);
                SqlTreeView.RefreshTree();
                SqlTreeView.ExpandAll();

                // After the refresh the selected node is the parent, so its children are searched
                // for the node whose key parses to the new ID, and that node is selected.
                if (SqlTreeView.SelectedNode != null)
                {
                    foreach (TreeNode node in SqlTreeView.SelectedNode.Nodes)
                    {
                        var item = (TreeItem)node.Tag;
                        if (Convert.ToInt64(item.Key, CultureInfo.InvariantCulture) == createdWorkflow.ID)
                        {
                            SqlTreeView.SelectedNode = node;
                            break;
                        }
                    }
                }
            }
            catch (Exception.DbException.UniqueConstraintViolatedException)
            {
                TaskDialog.Show(this, Properties.Resources.ErrorProviderTextWorkflowName,
                                ProductInfo.CurrentProductName,
                                TaskDialogButtons.OK, TaskDialogIcons.Shield);
            }
        }

        /// <summary>
        /// Deletes the selected workflow after a Yes/No confirmation, clears the detail controls
        /// and moves the tree selection to the parent node.
        /// </summary>
        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            if (mSelectedWorkflow == null)
            {
                return;
            }

            DialogResult result = MessageBox.Show(Properties.Resources.QuestionDeleteSelectedWorkflow,
                                                  Properties.Resources.MessageBoxTitle, MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question);
            if (DialogResult.Yes != result)
            {
                return;
            }

            // The second argument is passed to the connection's Remove as true; what it does
            // depends on that method.
            Document.Connection.Workflows.Remove(mSelectedWorkflow, true);
            FillControlsWithSelectedWorkflow(false);
            // Clearing the dirty flag keeps the discard prompt from appearing when the selection
            // moves to the parent just below.
            WorkflowChanged = false;

            if (SqlTreeView.SelectedNode != null)
            {
                SqlTreeView.SelectedNode = SqlTreeView.SelectedNode.Parent;
            }
            ClearPrioCollectionForWorkflow(mSelectedWorkflow);
            SqlTreeView.RefreshTree();
            SqlTreeView.ExpandAll();
        }

        /// <summary>
        /// Compiles the current editor text; ShowCompileErrors reports warnings or errors, so only
        /// a clean compile gets the separate success message here.
        /// </summary>
        private void ButtonValidate_Click(object sender, EventArgs e)
        {
            bool warningShown;
            ScriptClass script = TestCode(true, out warningShown);
            if (script != null && !warningShown)
            {
                Application.MessageBox(Properties.Resources.CompiledWithoutWarnings,
                                       Properties.Resources.MessageBoxTitle);
            }
        }

        /// <summary>
        /// Lets the user pick an image file, which must lie inside the application's picture
        /// directory, and stores its path relative to that directory.
        /// </summary>
        private void ButtonSelectPicture_Click(object sender, EventArgs e)
        {
            var fileDialog = new OpenFileDialog();
            // Trailing backslashes are trimmed so that FullName has no separator at its end, which
            // the substring offset further down relies on.
            var di = new DirectoryInfo(Application.PicsDirectory.TrimEnd('\\'));
            fileDialog.InitialDirectory = di.FullName;
            fileDialog.Filter = Properties.Resources.OpenFileDialogImageFilter;
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var fileInfo = new FileInfo(fileDialog.FileName);
            // Files outside the picture directory tree are rejected; the comparison is a
            // case-insensitive prefix match on the file's directory path.
            if (!fileInfo.Directory.FullName.StartsWith(di.FullName, StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show(
                    string.Format(CultureInfo.CurrentCulture, Properties.Resources.WorkflowImageChooserWrongDirectory,
                                  di),
                    Properties.Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The +1 skips the separator after the directory; for a picture directory C:\Pics and
            // file C:\Pics\Sub\a.png the result is Sub\a.png.
            string relativeName = fileInfo.FullName.Substring(di.FullName.Length + 1);
            // For icon files the four-character extension is cut off, so C:\Pics\Sub\a.ico is
            // stored as Sub\a.
            if (fileInfo.Extension.Equals(".ico", StringComparison.CurrentCultureIgnoreCase))
            {
                relativeName = relativeName.Remove(relativeName.Length - 4);
            }

            TextPicture.Text = relativeName;
        }

        /// <summary>
        /// Writes the detail controls back to the selected workflow and updates it in the database;
        /// it does nothing while the name or caption check fails.
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            if (mSelectedWorkflow == null)
            {
                return;
            }
            if (!CheckName() || !CheckCaption())
            {
                return;
            }

            string oldName = mSelectedWorkflow.Name;
            // For system workflows the name, picture, target and script controls are read-only,
            // and only the caption is copied back.
            if (mSelectedWorkflow.IsSystem == true)
            {
                //Only System ActionList Caption could be changed
                mSelectedWorkflow.Caption = TextCaption.Text;
            }
            else
            {
                mSelectedWorkflow.Name = TextName.Text;
                mSelectedWorkflow.Caption = TextCaption.Text;
                mSelectedWorkflow.Picture = TextPicture.Text;
                mSelectedWorkflow.ScriptCode = VbCodeTextBox.Text;

                // If no radio button is checked the target keeps its current value.
                if (RadioButtonAll.Checked)
                {
                    mSelectedWorkflow.Target = Workflow.ExecutionTarget.All;
                }
                else if (RadioButtonClient.Checked)
                {
                    mSelectedWorkflow.Target = Workflow.ExecutionTarget.Client;
                }
                else if (RadioButtonWeb.Checked)
                {
                    mSelectedWorkflow.Target = Workflow.ExecutionTarget.Web;
                }
            }

            try
            {
                // Update can throw for a duplicate name; the dirty flag is cleared only after it
                // succeeds, so a failed save keeps Save enabled.
                mSelectedWorkflow.Update();
                WorkflowChanged = false;
                SqlTreeView.RefreshTree();
                if (SqlTreeView.SelectedNode != null)
                {
                    SqlTreeView.SelectedNode.EnsureVisible();
                }
            }
            catch (Exception.DbException.UniqueConstraintViolatedException)
            {
                // The in-memory name is put back so the workflow object matches the stored row;
                // the text box still holds the rejected name.
                mSelectedWorkflow.Name = oldName;
                TaskDialog.Show(this, Properties.Resources.ErrorProviderTextWorkflowName,
                                ProductInfo.CurrentProductName,
                                TaskDialogButtons.OK, TaskDialogIcons.Shield);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Properties.Resources.help_WorkflowAdminPage);
        }

        /// <summary>
        /// Moves the selected workflow one place up among its siblings and writes the changed
        /// priorities to the database.
        /// </summary>
        private void ButtonPriorityUp_Click(object sender, EventArgs e)
        {
            if (WorkflowChanged)
            {
                if (!ShowLoseChangesWarning())
                {
                    return;
                }

                WorkflowChanged = false;
            }

            // Null when nothing is selected; otherwise it is the cached collection of the selected
            // workflow's siblings, including itself.
            PrioritizedCollection<PrioritizedWorkflowItem> prioritizedCollection = PrioCollectionForSelection;
            if (prioritizedCollection == null)
            {
                return;
            }

            // A new wrapper is enough to locate the workflow in the collection, because wrappers
            // compare equal by workflow ID.
            var wfItem = new PrioritizedWorkflowItem(mSelectedWorkflow);
            try
            {
                // Priorities are made unique before the move, so that swapping neighbours has two
                // distinct values to exchange; only items whose priority changed are written back.
                prioritizedCollection.MakePrioritiesUnique();
                prioritizedCollection.MoveUp(wfItem);
                prioritizedCollection.MakePriorityChangesPersistent();
            }
            catch (ArgumentException)
            {
            }

            // An ArgumentException from the collection calls is ignored, and the tree is refreshed
            // either way to show the stored order.
            SqlTreeView.RefreshTree();
        }

        /// <summary>
        /// Same steps as ButtonPriorityUp_Click, but the workflow moves one place down among its
        /// siblings.
        /// </summary>
        private void ButtonPriorityDown_Click(object sender, EventArgs e)
        {
            if (WorkflowChanged)
            {
                if (!ShowLoseChangesWarning())
                {
                    return;
                }

                WorkflowChanged = false;
            }

            PrioritizedCollection<PrioritizedWorkflowItem> prioritizedCollection = PrioCollectionForSelection;
            if (prioritizedCollection == null)
            {
                return;
            }

            var wfItem = new PrioritizedWorkflowItem(mSelectedWorkflow);
            try
            {
                prioritizedCollection.MakePrioritiesUnique();
                prioritizedCollection.MoveDown(wfItem);
                prioritizedCollection.MakePriorityChangesPersistent();
            }
            catch (ArgumentException)
            {
            }

            SqlTreeView.RefreshTree();
        }

        /// <summary>
        /// The three radio handlers mark the page dirty only for changes the user makes, not for
        /// the fill done when a workflow is loaded.
        /// </summary>
        private void RadioButtonClient_CheckedChanged(object sender, EventArgs e)
        {
            if (!mDuringWorkflowChange)
            {
                WorkflowChanged = true;
            }
        }

        private void RadioButtonWeb_CheckedChanged(object sender, EventArgs e)
        {
            if (!mDuringWorkflowChange)
            {
                WorkflowChanged = true;
            }
        }

        private void RadioButtonAll_CheckedChanged(object sender, EventArgs e)
        {
            if (!mDuringWorkflowChange)
            {
                WorkflowChanged = true;
            }
        }

        /// <summary>
        /// Runs the checker over all workflows of the document and shows every finding on its own
        /// line, or a no-errors message when there are none.
        /// </summary>
        private void buttonValidateAll_Click(object sender, EventArgs e)
        {
            WorkflowChecker checker = new WorkflowChecker(Document);
            checker.Check();
            if (checker.Result.Count > 0)
            {
                StringBuilder result = new StringBuilder();
                foreach (string s in checker.Result)
                {
                    result.AppendLine(s);
                }
                Document.ApplicationObject.MessageBox(result.ToString(), Properties.Resources.Information);
            }
            else
            {
                Document.ApplicationObject.MessageBox(Properties.Resources.NoErrorsFound, Properties.Resources.Information);
            }
        }

        #endregion FormEvents

        #region Treeviewen

        /// <summary>
        /// Metadata reload can add, remove or reorder workflows, so every cached priority
        /// collection is dropped and rebuilt from fresh data on next use.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            mPrioritizedCollections.Clear();
        }

        /// <summary>
        /// Cancels the selection change when there are unsaved edits and the user declines to
        /// discard them; reselecting the current node never prompts.
        /// </summary>
        private void SqlTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (SqlTreeView.SelectedNode != e.Node && WorkflowChanged)
            {
                if (ShowLoseChangesWarning())
                {
                    WorkflowChanged = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Any caption error left from the previous workflow is cleared before the new selection is
        /// loaded, and non-workflow nodes clear the detail controls.
        /// </summary>
        private void SqlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ErrorProvider.SetError(TextCaption, string.Empty);
            mSelectedWorkflow = GetSelectedWorkflow();
            if (mSelectedWorkflow == null)
            {
                FillControlsWithSelectedWorkflow(false);
            }
            else
            {
                FillControlsWithSelectedWorkflow(true);
            }
        }
        #endregion Treeviewen

        #region Controls

        /// <summary>
        /// Panel2 always stays enabled so its contents can still be scrolled and read; a false
        /// value only makes the code editor read-only and grey.
        /// </summary>
        private bool SplitContainerOuterPanel2Enabled
        {
            set
            {
                SplitContainerOuter.Panel2.Enabled = true;
                VbCodeTextBox.CodeTextBox.ReadOnly = !value;
                VbCodeTextBox.CodeTextBox.BackColor = value
                    ? SystemColors.Window
                    : SystemColors.Control;
            }
        }

        /// <summary>
        /// Loads the selected workflow into the detail controls, or empties them when enabled is
        /// false or nothing is selected, then applies the system-workflow restrictions.
        /// </summary>
        private void FillControlsWithSelectedWorkflow(bool enabled)
        {
            // Editability is reset first so that restrictions from a previously shown system
            // workflow do not carry over to a normal one.
            TextName.ReadOnly = false;
            GroupBoxExecutionTarget.Enabled = true;
            TextPicture.ReadOnly = false;
            ButtonSelectPicture.Enabled = true;

            SplitContainerInnerTop.Panel2.Enabled = enabled;
            SplitContainerOuterPanel2Enabled = enabled;


            // System workflows allow only the caption to be edited: name, picture, target and code
            // are locked.
            if (mSelectedWorkflow != null && mSelectedWorkflow.IsSystem == true)
            {
                //System ActionList
                TextName.ReadOnly = true;
                GroupBoxExecutionTarget.Enabled = false;
                TextPicture.ReadOnly = true;
                ButtonSelectPicture.Enabled = false;
                SplitContainerOuterPanel2Enabled = false;
            }

            try
            {
                // The guard stays set across all writes below, and the finally block clears it
                // even if a property read throws.
                mDuringWorkflowChange = true;
                if (enabled && mSelectedWorkflow != null)
                {
                    TextName.Text = mSelectedWorkflow.Name;
                    TextCaption.Text = mSelectedWorkflow.Caption;
                    TextPicture.Text = mSelectedWorkflow.Picture;
                    // A target value outside these three cases leaves the radio buttons as they
                    // were.
                    switch (mSelectedWorkflow.Target)
                    {
                        case Workflow.ExecutionTarget.Client:
                            RadioButtonClient.Checked = true;
                            break;
                        case Workflow.ExecutionTarget.Web:
                            RadioButtonWeb.Checked = true;
                            break;
                        case Workflow.ExecutionTarget.All:
                            RadioButtonAll.Checked = true;
                            break;
                    }

                    VbCodeTextBox.Text = mSelectedWorkflow.ScriptCode;
                }
                else
                {
                    TextName.Text = string.Empty;
                    TextCaption.Text = string.Empty;
                    TextPicture.Text = string.Empty;
                    VbCodeTextBox.Text = string.Empty;
                }

                // Delete is available exactly when a workflow is loaded.
                ButtonDelete.Enabled = enabled;
            }
            finally
            {
                mDuringWorkflowChange = false;
            }
        }

        /// <summary>
        /// True when a workflow is selected, the name is not blank, and either the name is the
        /// current one, compared case-insensitively, or no other workflow already has it.
        /// </summary>
        private bool CheckName()
        {
            if (mSelectedWorkflow == null)
            {
                return false;
            }
            if (TextName.Text.Trim().Length == 0)
            {
                return false;
            }
            // Changing only the letter case of the current name skips the lookup, so the workflow
            // is not reported as clashing with itself.
            if (!mSelectedWorkflow.Name.Equals(TextName.Text, StringComparison.CurrentCultureIgnoreCase))
            {
                if (Document.Connection.Workflows.Contains(TextName.Text))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as CheckName, applied to the caption and checked against existing captions.
        /// </summary>
        private bool CheckCaption()
        {
            if (mSelectedWorkflow == null)
            {
                return false;
            }
            if (TextCaption.Text.Trim().Length == 0)
            {
                return false;
            }
            if (!mSelectedWorkflow.Caption.Equals(TextCaption.Text, StringComparison.CurrentCultureIgnoreCase))
            {
                if (Document.Connection.Workflows.ContainsCaption(TextCaption.Text))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the compiled script class, or null on failure after showing the errors; warnings
        /// are shown only when showWarnings is set, and warningShown reports whether that happened.
        /// </summary>
        private ScriptClass TestCode(bool showWarnings, out bool warningShown)
        {
            warningShown = false;

            ScriptClass scriptClass = mScriptEngine.Compile(VbCodeTextBox.Text, out var result);
            if (scriptClass != null)
            {
                if (showWarnings && result.Count > 0)
                {
                    ShowCompileErrors(result);
                    warningShown = true;
                }
                return scriptClass;
            }

            ShowCompileErrors(result);
            return null;
        }

        /// <summary>
        /// Returns true when the user agrees to discard the unsaved workflow changes.
        /// </summary>
        private static bool ShowLoseChangesWarning()
        {
            DialogResult result = MessageBox.Show(Properties.Resources.WarningLoseWorkflowChanges,
                                                  Properties.Resources.MessageBoxTitle, MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Warning);
            return DialogResult.Yes == result;
        }

        /// <summary>
        /// Returns the workflow behind the selected tree node, or null when no node is selected or
        /// the node is not of the workflow type.
        /// </summary>
        private Workflow GetSelectedWorkflow()
        {
            TreeItem treeItem = SqlTreeView.SelectedTreeItem;
            if (treeItem != null && treeItem.NodeTypes.Contains(typeof(Workflow).FullName))
            {
                // Workflow node keys hold the numeric workflow ID, parsed culture-independently.
                var workflowId = Convert.ToInt64(treeItem.Key, CultureInfo.InvariantCulture);
                Workflow wf = Document.Connection.Workflows[workflowId];
                return wf;
            }
            return null;
        }

        /// <summary>
        /// Shows one message box for the diagnostics: an error box with a failure header if any
        /// error is present, otherwise a warning box with a warnings header.
        /// </summary>
        private static void ShowCompileErrors(System.Collections.Generic.List<Microsoft.CodeAnalysis.Diagnostic> errors)
        {
            if (errors == null || errors.Count <= 0)
            {
                return;
            }
            var hasNoErrors = true;
            var viewed = 0;
            var messages = new StringBuilder();
            // Only warnings and errors produce lines, but every diagnostic counts toward the limit
            // of 20; with 25 errors, 20 are listed followed by the more-errors note.
            foreach (Microsoft.CodeAnalysis.Diagnostic error in errors)
            {
                if (error.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Warning)
                {
                    messages.AppendLine().AppendFormat(CultureInfo.CurrentCulture,
                                                       Properties.Resources.CompileWarningText, error.ToString());
                }
                else if (error.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Error)
                {
                    hasNoErrors = false;
                    messages.AppendLine().AppendFormat(CultureInfo.CurrentCulture,
                                                       Properties.Resources.CompileErrorText, error.ToString());
                }
                ++viewed;
                if (viewed >= 20)
                {
                    messages.AppendLine().AppendLine().Append(Properties.Resources.CompileMoreErrorsFoundText);
                    break;
                }
            }

            MessageBoxIcon messageBoxIcon;
            if (hasNoErrors)
            {
                // only warnings
                messageBoxIcon = MessageBoxIcon.Warning;
                // The header has to come first, so a new builder starts with it and the collected
                // lines are appended after it.
                messages = new StringBuilder().AppendLine(Properties.Resources.CompiledWithWarnings).Append(messages);
            }
            else
            {
                messageBoxIcon = MessageBoxIcon.Error;
                messages = new StringBuilder().AppendLine(Properties.Resources.CompileFailedOfWorkflowScript).Append(messages);
            }

            MessageBox.Show(messages.ToString(), Properties.Resources.MessageBoxTitle, MessageBoxButtons.OK,
                            messageBoxIcon);
        }

        #endregion Controls

        #region PrioritySupport

        /// <summary>
        /// The sibling group of the selected workflow, or null with no selection; the move buttons
        /// do nothing in that case.
        /// </summary>
        private PrioritizedCollection<PrioritizedWorkflowItem> PrioCollectionForSelection
        {
            get
            {
                if (mSelectedWorkflow == null)
                {
                    return null;
                }
                return GetPrioCollectionOfWorkflows(mSelectedWorkflow);
            }
        }

        /// <summary>
        /// Drops the cached collection keyed by the given workflow's ID, or by -1 for null, so it
        /// is rebuilt on next use.
        /// </summary>
        private void ClearPrioCollectionForWorkflow(Workflow parentWorkflow)
        {
            long parentWfId = (parentWorkflow != null) ? parentWorkflow.ID : -1;
            mPrioritizedCollections.Remove(parentWfId);
        }

        /// <summary>
        /// Returns the cached group the given workflow belongs to, found through its parent; null
        /// only when no workflow is given.
        /// </summary>
        [CanBeNull]
        private PrioritizedCollection<PrioritizedWorkflowItem> GetPrioCollectionOfWorkflows(
            [CanBeNull] Workflow siblingWorkflow)
        {
            if (siblingWorkflow == null)
            {
                return null;
            }
            return GetPrioCollectionOfChildWorkflows(siblingWorkflow.ParentWorkflow);
        }

        /// <summary>
        /// Returns the cached collection of the parent's children, building it on first use; a null
        /// parent means the top-level workflows, which share the key -1.
        /// </summary>
        private PrioritizedCollection<PrioritizedWorkflowItem> GetPrioCollectionOfChildWorkflows(
            [CanBeNull] Workflow parentWorkflow)
        {
            long parentWfId = (parentWorkflow != null) ? parentWorkflow.ID : -1;

            if (mPrioritizedCollections.TryGetValue(parentWfId,
                                                    out PrioritizedCollection<PrioritizedWorkflowItem> coll))
            {
                return coll;
            }

            // The collection is cached before it is filled, and later calls return it with no
            // reload, so it stays as it is until it is removed or the cache is cleared.
            coll = new PrioritizedCollection<PrioritizedWorkflowItem>(0, long.MaxValue);
            mPrioritizedCollections.Add(parentWfId, coll);

            if (parentWorkflow != null)
            {
                foreach (Workflow workflow in parentWorkflow.ChildWorkflows)
                {
                    var item = new PrioritizedWorkflowItem(workflow);
                    coll.Add(item);
                }
            }
            else
            {
                // Get all workflows without parents
                foreach (Workflow workflow in Document.Connection.Workflows)
                {
                    if (!workflow.HasParentWorkflow())
                    {
                        var item = new PrioritizedWorkflowItem(workflow);
                        coll.Add(item);
                    }
                }
            }

            return coll;
        }

        /// <summary>
        /// Highest priority among the parent's children, or null when there is no parent, no
        /// prioritized child, or the last priority is -1 or long.MaxValue; the caller then falls
        /// back to 1000.
        /// </summary>
        private long? GetHighestPriorityOfChildWorkflows([CanBeNull] Workflow parentWorkflow)
        {
            if (parentWorkflow == null)
            {
                return null;
            }

            PrioritizedCollection<PrioritizedWorkflowItem> childPrios =
                GetPrioCollectionOfChildWorkflows(parentWorkflow);

            if (childPrios == null)
            {
                return null;
            }

            PrioritizedWorkflowItem lastItem = childPrios.LastWithPriority;
            if ((null == lastItem) || (-1 == lastItem.Priority)
                || (long.MaxValue == lastItem.Priority))
            {
                return null;
            }

            return lastItem.Priority;
        }

        /// <summary>
        /// Same as GetHighestPriorityOfChildWorkflows, applied to the top-level group stored under
        /// the key -1.
        /// </summary>
        private long? GetHighestPriorityOfWorkflowsWithNoParent()
        {
            PrioritizedCollection<PrioritizedWorkflowItem> childPrios = GetPrioCollectionOfChildWorkflows(null);

            if (childPrios == null)
            {
                return null;
            }

            PrioritizedWorkflowItem lastItem = childPrios.LastWithPriority;
            if ((null == lastItem) || (-1 == lastItem.Priority)
                || (long.MaxValue == lastItem.Priority))
            {
                return null;
            }

            return lastItem.Priority;
        }

        /// <summary>
        /// Wraps a workflow for the priority collection, holding priority changes in memory until
        /// MakePriorityChangePersistent writes them to the workflow.
        /// </summary>
        private class PrioritizedWorkflowItem : IPrioritizedItem
        {
            private readonly Workflow workflow;
            private long? cachedWorkflowPriority;
            private bool modified;

            internal PrioritizedWorkflowItem(Workflow workflow)
            {
                if (workflow == null)
                {
                    throw new ArgumentNullException("workflow");
                }

                this.workflow = workflow;

                // A negative stored priority is treated as no priority, so the collection sees
                // null for it.
                if (workflow.Priority >= 0)
                {
                    cachedWorkflowPriority = workflow.Priority;
                }
                else
                // Negative priority means invalid priority
                {
                    cachedWorkflowPriority = null;
                }
            }

            public long? Priority
            {
                get { return cachedWorkflowPriority; }
                // Every assignment marks the item modified, even when the value is unchanged, so
                // it will be written back.
                set
                {
                    cachedWorkflowPriority = value;
                    modified = true;
                }
            }

            public bool PriorityModified
            {
                get { return modified; }
            }

            /// <summary>
            /// Writes a modified priority to the workflow and updates it in the database; null is
            /// stored as -1, and unmodified items cause no database write.
            /// </summary>
            public void MakePriorityChangePersistent()
            {
                if (modified)
                {
                    if (cachedWorkflowPriority.HasValue)
                    {
                        workflow.Priority = cachedWorkflowPriority.Value;
                    }
                    else
                    {
                        // Invalid priorities are represented by -1
                        workflow.Priority = -1;
                    }
                    workflow.Update();
                    modified = false;
                }
            }

            /// <summary>
            /// Equality and hash code use only the workflow ID, so a fresh wrapper matches one
            /// already in a collection.
            /// </summary>
            public override bool Equals(object obj)
            {
                var workflowItem = obj as PrioritizedWorkflowItem;
                if (null == workflowItem)
                {
                    return false;
                }

                return workflow.ID == workflowItem.workflow.ID;
            }

            public override int GetHashCode()
            {
                return workflow.ID.GetHashCode();
            }
        }

        #endregion PrioritySupport

        #region Other

        /// <summary>
        /// Dirty flag of the page; setting it also decides whether Save is enabled, and while
        /// controls are being filled it ignores all assignments.
        /// </summary>
        private bool WorkflowChanged
        {
            get { return mChanged; }
            set
            {
                if (mDuringWorkflowChange)
                {
                    return;
                }

                mChanged = value;

                if (!mChanged)
                {
                    ButtonSave.Enabled = false;
                    return;
                }

                // Save stays disabled while the name or caption shows a validation error, which is
                // why the text handlers set the error before setting this flag.
                ButtonSave.Enabled = string.IsNullOrEmpty(ErrorProvider.GetError(TextName)) &&
                                     string.IsNullOrEmpty(ErrorProvider.GetError(TextCaption));
            }
        }

        /// <summary>
        /// Offers to discard unsaved edits on close; a close already cancelled elsewhere is left
        /// cancelled without asking.
        /// </summary>
        private void WorkflowAdminForm_Closing(object sender, CancelEventArgs e)
        {
            if (WorkflowChanged && !e.Cancel)
            {
                e.Cancel = !ShowLoseChangesWarning();
            }
        }

        private void SetButtonsImage()
        {
            ButtonPriorityUp.Image = TiffFactory.GetImage(TiffNames.LONG_ARROW_UP_medium, true, false);
            ButtonPriorityDown.Image = TiffFactory.GetImage(TiffNames.LONG_ARROW_DOWN_medium, true, false);
            ButtonSelectPicture.Image = ImageResources.Desktop.IconAsImage.Open;
        }

        /// <summary>
        /// Revalidates the name on each user edit, showing or clearing the error icon, then marks
        /// the page dirty so Save reflects the new error state.
        /// </summary>
        private void TextName_TextChanged(object sender, EventArgs e)
        {
            if (mDuringWorkflowChange)
            {
                return;
            }

            if (CheckName())
            {
                ErrorProvider.SetError(TextName, string.Empty);
            }
            else
            {
                ErrorProvider.SetError(TextName, Properties.Resources.ErrorProviderTextWorkflowName);
            }

            WorkflowChanged = true;
        }

        /// <summary>
        /// Same as TextName_TextChanged for the caption; it uses the same error text as the name.
        /// </summary>
        private void TextCaption_TextChanged(object sender, EventArgs e)
        {
            if (mDuringWorkflowChange)
            {
                return;
            }

            if (CheckCaption())
            {
                ErrorProvider.SetError(TextCaption, string.Empty);
            }
            else
            {
                ErrorProvider.SetError(TextCaption, Properties.Resources.ErrorProviderTextWorkflowName);
            }

            WorkflowChanged = true;
        }

        private void TextPicture_TextChanged(object sender, EventArgs e)
        {
            if (!mDuringWorkflowChange)
            {
                WorkflowChanged = true;
            }
        }

        #endregion Other

        #region Designer

        private IContainer components;
        private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView SqlTreeView;
        private Panel Panel3;
        private Button ButtonCreate;
        private Button ButtonDelete;
        private Label LabelCaption;
        private TextBox TextCaption;
        private TextBox TextPicture;
        private Label Label1;
        private Label Label2;
        private VbCodeTextBox VbCodeTextBox;
        private Button ButtonValidate;
        private Button ButtonSelectPicture;
        private ErrorProvider ErrorProvider;
        private GroupBox GroupBox1;
        private Button ButtonHelp;
        private SplitContainer SplitContainerOuter;
        private Button ButtonPriorityDown;
        private Button ButtonPriorityUp;
        private SplitContainer SplitContainerInnerTop;
        private TextBox TextName;
        private Label Label3;
        private GroupBox GroupBoxExecutionTarget;
        private RadioButton RadioButtonAll;
        private RadioButton RadioButtonWeb;
        private RadioButton RadioButtonClient;
        private Button ButtonSave;
        private Button buttonValidateAll;

        /// <summary>
        /// Disposes the designer's component container, which owns the ErrorProvider, before the
        /// base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: the outer split holds the tree and details on top and the code
        /// editor below, and a button panel sits beside it in the group box. Layout is suspended
        /// while the controls are added and resumed at the end, and scaling is based on DPI with
        /// the helper's standard DPI values.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(WorkflowAdminForm));
            SplitContainerOuter = new SplitContainer();
            SplitContainerInnerTop = new SplitContainer();
            ButtonPriorityDown = new Button();
            SqlTreeView = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
            ButtonPriorityUp = new Button();
            GroupBoxExecutionTarget = new GroupBox();
            RadioButtonAll = new RadioButton();
            RadioButtonWeb = new RadioButton();
            RadioButtonClient = new RadioButton();
            TextName = new TextBox();
            Label3 = new Label();
            TextCaption = new TextBox();
            Label1 = new Label();
            ButtonValidate = new Button();
            ButtonSelectPicture = new Button();
            LabelCaption = new Label();
            TextPicture = new TextBox();
            VbCodeTextBox = new VbCodeTextBox();
            Label2 = new Label();
            ButtonSave = new Button();
            ButtonCreate = new Button();
            ButtonDelete = new Button();
            Panel3 = new Panel();
            buttonValidateAll = new Button();
            ButtonHelp = new Button();
            ErrorProvider = new ErrorProvider(components);
            GroupBox1 = new GroupBox();
            SplitContainerOuter.Panel1.SuspendLayout();
            SplitContainerOuter.Panel2.SuspendLayout();
            SplitContainerOuter.SuspendLayout();
            SplitContainerInnerTop.Panel1.SuspendLayout();
            SplitContainerInnerTop.Panel2.SuspendLayout();
            SplitContainerInnerTop.SuspendLayout();
            GroupBoxExecutionTarget.SuspendLayout();
            Panel3.SuspendLayout();
            ((ISupportInitialize)ErrorProvider).BeginInit();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            //
            // SplitContainerOuter
            //
            resources.ApplyResources(SplitContainerOuter, "SplitContainerOuter");
            SplitContainerOuter.Name = "SplitContainerOuter";
            SplitContainerOuter.Panel1.Controls.Add(SplitContainerInnerTop);
            SplitContainerOuter.Panel2.Controls.Add(VbCodeTextBox);
            SplitContainerOuter.Panel2.Controls.Add(Label2);
            resources.ApplyResources(SplitContainerOuter.Panel2, "SplitContainerOuter.Panel2");
            //
            // SplitContainerInnerTop
            //
            resources.ApplyResources(SplitContainerInnerTop, "SplitContainerInnerTop");
            SplitContainerInnerTop.Name = "SplitContainerInnerTop";
            SplitContainerInnerTop.Panel1.Controls.Add(ButtonPriorityDown);
            SplitContainerInnerTop.Panel1.Controls.Add(SqlTreeView);
            SplitContainerInnerTop.Panel1.Controls.Add(ButtonPriorityUp);
            SplitContainerInnerTop.Panel2.Controls.Add(GroupBoxExecutionTarget);
            SplitContainerInnerTop.Panel2.Controls.Add(TextName);
            SplitContainerInnerTop.Panel2.Controls.Add(Label3);
            SplitContainerInnerTop.Panel2.Controls.Add(TextCaption);
            SplitContainerInnerTop.Panel2.Controls.Add(Label1);
            SplitContainerInnerTop.Panel2.Controls.Add(ButtonValidate);
            SplitContainerInnerTop.Panel2.Controls.Add(ButtonSelectPicture);
            SplitContainerInnerTop.Panel2.Controls.Add(LabelCaption);
            SplitContainerInnerTop.Panel2.Controls.Add(TextPicture);
            resources.ApplyResources(SplitContainerInnerTop.Panel2, "SplitContainerInnerTop.Panel2");
            SplitContainerInnerTop.TabStop = false;
            //
            // ButtonPriorityDown
            //
            resources.ApplyResources(ButtonPriorityDown, "ButtonPriorityDown");
            ButtonPriorityDown.Name = "ButtonPriorityDown";
            ButtonPriorityDown.UseVisualStyleBackColor = true;
            ButtonPriorityDown.Click += ButtonPriorityDown_Click;
            //
            // SqlTreeView
            //
            resources.ApplyResources(SqlTreeView, "SqlTreeView");
            SqlTreeView.Application = null;
            SqlTreeView.CheckParentsChildren = true;
            SqlTreeView.Connection = null;
            SqlTreeView.Document = null;
            SqlTreeView.HideSelection = false;
            SqlTreeView.Name = "SqlTreeView";
            SqlTreeView.ReloadMetaTablesBeforeRefresh = false;
            SqlTreeView.SelectedGroup = null;
            SqlTreeView.SelectedTreeItem = null;
            SqlTreeView.ShowDefaultContextMenu = false;
            SqlTreeView.ShowDefaultSearchMenu = true;
            SqlTreeView.ShowWhereClauses = false;
            SqlTreeView.UserRelevant = false;
            SqlTreeView.BeforeSelect += SqlTreeView_BeforeSelect;
            SqlTreeView.AfterSelect += SqlTreeView_AfterSelect;
            //
            // ButtonPriorityUp
            //
            resources.ApplyResources(ButtonPriorityUp, "ButtonPriorityUp");
            ButtonPriorityUp.Name = "ButtonPriorityUp";
            ButtonPriorityUp.UseVisualStyleBackColor = true;
            ButtonPriorityUp.Click += ButtonPriorityUp_Click;
            //
            // GroupBoxExecutionTarget
            //
            resources.ApplyResources(GroupBoxExecutionTarget, "GroupBoxExecutionTarget");
            GroupBoxExecutionTarget.Controls.Add(RadioButtonAll);
            GroupBoxExecutionTarget.Controls.Add(RadioButtonWeb);
            GroupBoxExecutionTarget.Controls.Add(RadioButtonClient);
            GroupBoxExecutionTarget.Name = "GroupBoxExecutionTarget";
            GroupBoxExecutionTarget.TabStop = false;
            //
            // RadioButtonAll
            //
            resources.ApplyResources(RadioButtonAll, "RadioButtonAll");
            RadioButtonAll.Name = "RadioButtonAll";
            RadioButtonAll.TabStop = true;
            RadioButtonAll.UseVisualStyleBackColor = true;
            RadioButtonAll.CheckedChanged += RadioButtonAll_CheckedChanged;
            //
            // RadioButtonWeb
            //
            resources.ApplyResources(RadioButtonWeb, "RadioButtonWeb");
            RadioButtonWeb.Name = "RadioButtonWeb";
            RadioButtonWeb.TabStop = true;
            RadioButtonWeb.UseVisualStyleBackColor = true;
            RadioButtonWeb.CheckedChanged += RadioButtonWeb_CheckedChanged;
            //
            // RadioButtonClient
            //
            resources.ApplyResources(RadioButtonClient, "RadioButtonClient");
            RadioButtonClient.Name = "RadioButtonClient";
            RadioButtonClient.TabStop = true;
            RadioButtonClient.UseVisualStyleBackColor = true;
            RadioButtonClient.CheckedChanged += RadioButtonClient_CheckedChanged;
            //
            // TextName
            //
            resources.ApplyResources(TextName, "TextName");
            TextName.Name = "TextName";
            TextName.TextChanged += TextName_TextChanged;
            //
            // Label3
            //
            resources.ApplyResources(Label3, "Label3");
            Label3.AutoEllipsis = true;
            Label3.Name = "Label3";
            //
            // TextCaption
            //
            resources.ApplyResources(TextCaption, "TextCaption");
            TextCaption.Name = "TextCaption";
            TextCaption.TextChanged += TextCaption_TextChanged;
            //
            // Label1
            //
            resources.ApplyResources(Label1, "Label1");
            Label1.AutoEllipsis = true;
            Label1.Name = "Label1";
            //
            // ButtonValidate
            //
            resources.ApplyResources(ButtonValidate, "ButtonValidate");
            ButtonValidate.AutoEllipsis = true;
            ButtonValidate.Name = "ButtonValidate";
            ButtonValidate.Click += ButtonValidate_Click;
            //
            // ButtonSelectPicture
            //
            resources.ApplyResources(ButtonSelectPicture, "ButtonSelectPicture");
            ButtonSelectPicture.Name = "ButtonSelectPicture";
            ButtonSelectPicture.Click += ButtonSelectPicture_Click;
            //
            // LabelCaption
            //
            resources.ApplyResources(LabelCaption, "LabelCaption");
            LabelCaption.AutoEllipsis = true;
            LabelCaption.Name = "LabelCaption";
            //
            // TextPicture
            //
            resources.ApplyResources(TextPicture, "TextPicture");
            TextPicture.Name = "TextPicture";
            TextPicture.TextChanged += TextPicture_TextChanged;
            //
            // VbCodeTextBox
            //
            resources.ApplyResources(VbCodeTextBox, "VbCodeTextBox");
            VbCodeTextBox.Name = "VbCodeTextBox";
            VbCodeTextBox.TextChanged += VbCodeTextBox_TextChanged;
            //
            // Label2
            //
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            //
            // ButtonSave
            //
            ButtonSave.AutoEllipsis = true;
            resources.ApplyResources(ButtonSave, "ButtonSave");
            ButtonSave.Name = "ButtonSave";
            ButtonSave.Click += ButtonSave_Click;
            //
            // ButtonCreate
            //
            ButtonCreate.AutoEllipsis = true;
            resources.ApplyResources(ButtonCreate, "ButtonCreate");
            ButtonCreate.Name = "ButtonCreate";
            ButtonCreate.Click += ButtonCreate_Click;
            //
            // ButtonDelete
            //
            ButtonDelete.AutoEllipsis = true;
            resources.ApplyResources(ButtonDelete, "ButtonDelete");
            ButtonDelete.Name = "ButtonDelete";
            ButtonDelete.Click += ButtonDelete_Click;
            //
            // Panel3
            //
            resources.ApplyResources(Panel3, "Panel3");
            Panel3.Controls.Add(buttonValidateAll);
            Panel3.Controls.Add(ButtonHelp);
            Panel3.Controls.Add(ButtonSave);
            Panel3.Controls.Add(ButtonCreate);
            Panel3.Controls.Add(ButtonDelete);
            Panel3.Name = "Panel3";
            //
            // buttonValidateAll
            //
            resources.ApplyResources(buttonValidateAll, "buttonValidateAll");
            buttonValidateAll.Name = "buttonValidateAll";
            buttonValidateAll.UseVisualStyleBackColor = true;
            buttonValidateAll.Click += buttonValidateAll_Click;
            //
            // ButtonHelp
            //
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.AutoEllipsis = true;
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            ButtonHelp.Click += ButtonHelp_Click;
            //
            // ErrorProvider
            //
            ErrorProvider.ContainerControl = this;
            //
            // GroupBox1
            //
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Controls.Add(SplitContainerOuter);
            GroupBox1.Controls.Add(Panel3);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            //
            // WorkflowAdminForm
            //
            resources.ApplyResources(this, "$this");
            var autoScaleDimensions = new SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            SplitContainerInnerTop.AutoScaleDimensions = autoScaleDimensions;
            AutoScaleDimensions = autoScaleDimensions;
            SplitContainerInnerTop.AutoScaleMode = AutoScaleMode.Dpi;
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(GroupBox1);
            Name = "WorkflowAdminForm";
            Load += WorkflowAdminForm_Load;
            Closing += WorkflowAdminForm_Closing;
            SplitContainerOuter.Panel1.ResumeLayout(false);
            SplitContainerOuter.Panel2.ResumeLayout(false);
            SplitContainerOuter.ResumeLayout(false);
            SplitContainerInnerTop.Panel1.ResumeLayout(false);
            SplitContainerInnerTop.Panel2.ResumeLayout(false);
            SplitContainerInnerTop.Panel2.PerformLayout();
            SplitContainerInnerTop.ResumeLayout(false);
            GroupBoxExecutionTarget.ResumeLayout(false);
            GroupBoxExecutionTarget.PerformLayout();
            Panel3.ResumeLayout(false);
            ((ISupportInitialize)ErrorProvider).EndInit();
            GroupBox1.ResumeLayout(false);
            ResumeLayout(false);
            SplitContainerInnerTop.PerformLayout();
            PerformLayout();
        }

        #endregion Designer
    }
}
