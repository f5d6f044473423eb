/*
 * Handles the context-menu and tree events of the administrator main form: editing label
 * definitions, domains, topologies, network search conditions and tracing templates, plus opening
 * the form designer, choosing a job, running the converter, showing the SQL protocol and reloading
 * meta tables. Most handlers follow one pattern: they read the object from the selected tree
 * node's Tag and show a modal form. On OK they write the object back, then rebuild the tree with
 * UpdateTBTree(true) and reselect the object through FindObject. Exceptions go to HandleException
 * first, and the generic exception dialog appears only when that returns false. Meta-table reloads
 * share the metaTablesLoaded flag and the _metaTablesReloading interlock, and they switch off
 * automatic tree updates while RefreshTree loads.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Converter;
using Autodesk.Map.IM.Converter.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.Topologies;
using static Autodesk.Map.IM.Data.Provider.ConnectionIdentifier;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Forms;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Main form for Topobase Administrator
    /// </summary>
    public partial class MainForm : TBTreeForm
    {
        #region Callback-Handler

        /// <summary>
        /// Callback for performing the job on the logical topology using the defined job within the UI-Thread 
        /// </summary>
        /// <param name="topology">The logical topology</param>
        /// <param name="job">Performed job</param>
        /// <param name="additionalParameter">Additional job parameter</param>
        /// <param name="status">Status-Display for showing current job state</param>
        private void PerformLogicalTopologyJob(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, TopologyJob job, object additionalParameter, IStatusDisplay status)
        {
            // The Maintainance object wraps the connection and is disposed when the job ends,
            // including when a job throws.
            using (var maintainance = new Maintainance(Connection))
            {
                // Clear and Init receive the status display for progress output; Drop does not.
                // Any other job value throws NotSupportedException, and the using block still
                // disposes the maintenance object.
                switch (job)
                {
                    case TopologyJob.Clear: maintainance.ClearTopology(topology, status); break;
                    case TopologyJob.Drop: maintainance.DropTopology(topology); break;
                    case TopologyJob.Init:
                        // initLogic stays null when the connection has no LogicalTopologyRules
                        // feature-rule plug-in, and InitializeTopology then receives null as its
                        // logic.
                        ITopologyInitializationLogic initLogic = null;
                        var lrule = _document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                        if (lrule != null)
                            initLogic = lrule.GetInitializationLogicFor(topology);
                        // A non-null result is treated as an error log to be written and opened;
                        // null means there is nothing to show.
                        var errorLog = maintainance.InitializeTopology(topology, initLogic, status);
                        if (errorLog != null)
                        {
                            // For a topology named "Water" the log is "Water.log" in the
                            // application log directory. GetFullPath turns a relative directory
                            // into an absolute path, so the shell opens the same file that
                            // LogToFile wrote.
                            var logFileName = topology.Name + ".log";
                            var logFilePath = Path.Combine(Application.LogDirectory, logFileName);
                            logFilePath = Path.GetFullPath(logFilePath);
                            errorLog.LogToFile(logFilePath);
                            // With UseShellExecute the log opens in whatever program the shell
                            // associates with the .log extension. ErrorDialog lets the shell
                            // report a failure to open it.
                            var startInfo = new ProcessStartInfo(logFilePath) { UseShellExecute = true, ErrorDialog = true };
                            Process.Start(startInfo);
                        }
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        #endregion

        #region Event-Handler of the tree nodes

        private void miLabelProperties_Click(object sender, EventArgs e)
        {
            // Label definitions sit directly below a feature class node. For any other selection
            // the menu item does nothing.
            if ((TbtTreeView.SelectedNode.Parent != null) && (TbtTreeView.SelectedNode.Parent.Tag is FeatureClass))
            {
                var labelDef = (LabelDef)TbtTreeView.SelectedNode.Tag;
                if (labelDef != null)
                {
                    //Get the featureclass
                    var fc = ((FeatureClass)TbtTreeView.SelectedNode.Parent.Tag).ParentFeatureClass;
                    
                    //Create the ui-form
                    var labelForm = new EditLabelForm(fc, labelDef, _document.Connection);
                    // The form edits labelDef in place. On OK the changes are saved with Update.
                    // On cancel the cached label definitions are reset, because the form may have
                    // left an edited, unsaved label object behind, and the label is then searched
                    // again.
                    if (labelForm.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            //update the label
                            labelDef.Update();
                            //and the tree (not reloading)
                            UpdateTBTree(true);
                            FindObject(TopicsNode, labelDef);
                        }
                        catch (System.Exception ex)
                        {
                            // HandleException returns false when it did not deal with the
                            // exception, and only then is the generic dialog shown. After a failed
                            // Update the label cache is also reset, so the in-memory edits are
                            // dropped.
                            if (ex.HandleException(Application, miLabelProperties.Text) == false)
                                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);

                            //currently there is a negative display label with name - so reload
                            Connection.LabelDefs.Reset();

                        }
                    }
                    else
                    {
                        //the form shows an invalid displaylabel (while label editing)
                        Connection.LabelDefs.Reset();

                        //renews the selected labeldef
                        FindObject(TopicsNode, labelDef);
                    }
                }
            }
        }

        private void miCreateLabelDefinition_Click(object sender, EventArgs e)
        {
            // Here the selected node is the feature class itself. The as-cast yields null for any
            // other tag, and then nothing happens.
            var fc = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null)
            {
                // -------------------------------------
                // creates a new definition
                // -------------------------------------
                var labelDef = new LabelDef(fc, true);

                //Get the featureclass
                var parent_fc = fc.ParentFeatureClass;

                //Create the ui-form
                var labelForm = new EditLabelForm(parent_fc, labelDef, _document.Connection);
                // The new definition is built for the selected class, while the editor receives
                // the parent feature class, just as in the properties handler. It joins the
                // connection's label collection only on OK; on cancel the object is simply
                // dropped.
                if (labelForm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        //adds the definition
                        Connection.LabelDefs.Add(labelDef);
                        //update the tree
                        UpdateTBTree(true);
                        //shows the new definition
                        FindObject(TopicsNode, labelDef);
                    }
                    catch (System.Exception ex)
                    {
                        if (ex.HandleException(Application, miCreateLabelDefinition.Text) == false)
                            Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);

                    }
                }
            }
        }

        private void miDropLabelDefinition_Click(object sender, EventArgs e)
        {
            var label = (LabelDef)TbtTreeView.SelectedNode.Tag;
            if (label == null)
                return;

            // Any answer other than Yes leaves the label untouched.
            if (MessageBox.Show(string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormReallyDeleteLabelDefinition, label.Name), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                // StateWorking and StateReady bracket the delete. The finally block restores the
                // ready state even when the delete fails.
                StateWorking();
                // The parent's tag is taken before deleting because the rebuilt tree no longer
                // holds the label node, so FindObject selects the parent instead.
                var parent = TbtTreeView.SelectedNode.Parent.Tag;
                Connection.LabelDefs.Delete(label);
                UpdateTBTree(true);
                FindObject(TopicsNode, parent);
            } catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miDropLabelDefinition.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
            finally
            {
                StateReady();
            }
        }

        private void miCreateTopicSubTopic_Click(object sender, EventArgs e)
        {
            // A subtopic is created through the same handler as a topic, with the same sender and
            // event arguments.
            miCreateTopic_Click(sender, e);
        }

        private void miDropDomain_Click(object sender, EventArgs e)
        {
            var domain = (Domain)TbtTreeView.SelectedNode.Tag;

            // A domain that may not be dropped gets an error task dialog whose details list the
            // messages of its OwnedBy entries, one per line. No confirmation is asked in that
            // case.
            if (!domain.IsAllowedToBeDropped)
            {
                Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(this, string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainForm_CannotDeleteDomain_MainMessage, domain.Caption), ProductInfo.CurrentProductName, Autodesk.Map.IM.Administrator.Properties.Resources.MainFormModifyDomainNotAllowed,
                    TaskDialogButtons.OK, TaskDialogIcons.Error, domain.OwnedBy().Select(ex => ex.Message).JoinToString("\n"), false);
                return;
            }

            if (MessageBox.Show(string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormReallyDeleteDomain, domain.Caption), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                StateWorking();
                // The MetaTablesLoaded handler is detached while the domain is deleted, so a load
                // event raised inside Delete does not run it. The handler is then reattached and
                // invoked once explicitly.
                Connection.MetaTablesLoaded -= MetaTablesLoaded;
                Connection.Domains.Delete(domain);
                Connection.MetaTablesLoaded += MetaTablesLoaded;
                MetaTablesLoaded(this, EventArgs.Empty);
                
                UpdateTBTree(true);

                // After the delete, the first remaining domain is selected. When none are left,
                // the selection stays as UpdateTBTree leaves it.
                if (Connection.Domains.Count > 0)
                {
                    FindObject(DomainsNode, Connection.Domains[0]);
                }

            } catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miDropDomain.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
            finally
            {
                StateReady();
            }
        }
        private void miPropertiesTopology_Click(object sender, EventArgs e)
        {
            var topology = (Topology)TbtTreeView.SelectedNode.Tag;
            if (topology != null)
            {
                try
                {
                    // For area topologies, the caption and modification tolerance are copied from
                    // the form and saved only on OK, but the tree is rebuilt and the topology
                    // reselected either way. Types other than Area and Logical throw
                    // NotImplementedException, which the catch below reports.
                    switch (topology.Type)
                    {
                        case TopologyType.Area:
                            var at = (Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology)topology;
                            var tf = new AreaTopologyForm(Connection, at);
                            if (tf.ShowDialog() == DialogResult.OK)
                            {
                                at.Caption = tf.TopologyCaption;
                                at.AreaModificationTolerance = tf.AreaModificationTolerance;
                                at.Update();
                            }

                            UpdateTBTree(true);
                            FindObject(TopologiesNode, topology);
                            break;
                        case TopologyType.Logical:
                            // Logical topologies open their own dialog. Any changes are not
                            // written back here and the tree is not refreshed.
                            var ltf = new LogicalTopologyForm(Connection, topology as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology);
                            ltf.ShowDialog();
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                catch (System.Exception ex)
                {
                    if (ex.HandleException(Application, miPropertiesTopology.Text) == false)
                        Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
                }

            }
        }
        #endregion

        #region Event-Handler for search conditions and tracing templates
        /// <summary>
        /// Creates a new search condition for a network topology
        /// </summary>
        private void miCreateCondition_Click(object sender, EventArgs e)
        {
            var currentNode = TbtTreeView.SelectedNode;
            // Returns quietly when nothing is selected; the same guard opens each condition and
            // template handler.
            if (currentNode == null)
                return;
            try 
            {        
                // parent node is the network topology
                // --------------------------------------
                var topology = (Topology)currentNode.Parent.Tag;

                // The new condition starts empty and is added to the topology's collection only on
                // OK. A cancelled condition is discarded without touching the database.
                var cond = new NetworkSearchCondition();

                //add the new search condition to the topology

                var expForm = new SearchConditionForm(_document, cond, topology);
                
                if (expForm.ShowDialog() == DialogResult.OK)
                {
                    //creates a new entry

                    topology.NetworkSearchConditions.Add(cond);                    
                    // The tree is rebuilt so that the new condition gets its node, and that node
                    // is then selected.
                    UpdateTBTree(true);                    
                    FindObject(TopologiesNode, cond);
                }

            } catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miCreateCondition.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
        }

        /// <summary>
        /// Displays the properties of an existing search condition within a network topology
        /// </summary>
        private void miConditionProperties_Click(object sender, EventArgs e)
        {
            var currentNode = TbtTreeView.SelectedNode;
            if (currentNode == null)
                return;
            try
            {
                // parent node is the network topology
                // --------------------------------------
                var topology = (Topology)currentNode.Parent.Parent.Tag;
                // The condition node's Tag is cast here, and the topology is read from its
                // grandparent node, two levels up.
                var cond = (NetworkSearchCondition)currentNode.Tag;

                var form = new SearchConditionForm(_document, cond, topology);
                // On OK the condition is saved with Update and only the node text is renamed; the
                // tree is not rebuilt. On cancel the condition collection is reloaded, and the
                // node's Tag is replaced by the freshly loaded object with the same ID, which
                // discards edits the form made.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    //sets the new search condition

                    cond.Update();
                    currentNode.Text = cond.Name;
                }
                else
                {
                    //resets the selected condition (needed if a new condition has to be resetted)
                    var id = cond.ID;

                    topology.NetworkSearchConditions.Reset();
                    currentNode.Tag = topology.NetworkSearchConditions[id];
                }

            }
            catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miConditionProperties.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }

        }


        /// <summary>
        /// Removes an existing search condition within a network topology
        /// </summary>
        private void miDropCondition_Click(object sender, EventArgs e)
        {
            var currentNode = TbtTreeView.SelectedNode;
            if (currentNode == null)
                return;

            //remove the search condition from the topology
            var cond = (NetworkSearchCondition)currentNode.Tag;

            // ConditionStillUsedException is caught before the general handler. Its message is
            // shown as information, and the condition and its node both stay in place.
            try
            {
                var r = MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormDeleteSelectedNetworkCondition, Autodesk.Map.IM.Administrator.Properties.Resources.MainFormTopobaseAdministrator, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (r == DialogResult.Yes)
                {
                    // The condition is removed from the topology before its node. If Remove
                    // throws, the node remains in the tree.
                    cond.Remove();
                    currentNode.Remove();
                }
            }
            catch (NetworkSearchCondition.ConditionStillUsedException ex)
            {
                MessageBox.Show(ex.Message, Autodesk.Map.IM.Administrator.Properties.Resources.MsgDeleteConditionTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miDropCondition.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
        }
    

        /// <summary>
        /// Creates a new tracing template for a network topology
        /// </summary>
        private void miCreateTemplate_Click(object sender, EventArgs e)
        {
            var currentNode = TbtTreeView.SelectedNode;
            if (currentNode == null)
                return;
            try 
            {        
    
                // parent node is the network topology
                // --------------------------------------
                var topology = (Topology)currentNode.Parent.Tag;
                // As with conditions, the new template is added to the topology only after OK.
                var tracing = new NetworkSearchTemplate();

                var form = new SearchTemplateForm(_document, tracing, topology);
                
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The template's conditions are updated from the form before the template is
                    // added to the topology's collection.
                    form.UpdateConditionsOfTemplate();

                    topology.NetworkSearchTemplates.Add(tracing);
                    
                    UpdateTBTree(true);                    
                    FindObject(TopologiesNode, tracing);
                }
                else
                {
                    // On cancel the tree is rebuilt, the topology is selected, and then FindObject
                    // searches below that node for the object "cmTemplates", if a node is
                    // selected.
                    UpdateTBTree(true);
                    FindObject(TopologiesNode, topology);

                   
                    if(TbtTreeView.SelectedNode != null)
                        FindObject(TbtTreeView.SelectedNode, "cmTemplates");
                }
                
            } catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miCreateTemplate.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
        }

        /// <summary>
        /// Displays the properties of an existing tracing template within a network topology
        /// </summary>
        private void miTemplateProperties_Click(object sender, EventArgs e)
        {
            var currentNode = TbtTreeView.SelectedNode;
            if (currentNode == null)
                return;


                // parent node is the network topology
                // --------------------------------------
                var tracing = (NetworkSearchTemplate)currentNode.Tag;
                // The template is read from the node's Tag and the topology from the node's
                // grandparent, as for conditions.
                var topology = (Topology)currentNode.Parent.Parent.Tag;

                var form = new SearchTemplateForm(_document, tracing, topology);
                
                // On OK the template is saved with Update before its conditions are updated, the
                // reverse of the order used when creating one. On cancel the templates are
                // reloaded and the local variable is pointed at the reloaded instance, so the
                // final FindObject looks up the object actually held in the tree.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    tracing.Update();                    
                    form.UpdateConditionsOfTemplate();

                    currentNode.Text = tracing.Name;
                }
                else
                {
                    //resets the selected template
                    var id = tracing.ID;

                    topology.NetworkSearchTemplates.Reset();
                    tracing = topology.NetworkSearchTemplates[id];
                    currentNode.Tag = tracing;
                }
               
                // The tree is rebuilt after both OK and cancel.
                UpdateTBTree(true);
                FindObject(TopologiesNode, tracing);
        }

        /// <summary>
        /// Removes an existing tracing template within a network topology
        /// </summary>
        private void miDropTemplate_Click(object sender, EventArgs e)
        {
            var currentNode = TbtTreeView.SelectedNode;
            if (currentNode == null)
                return;

            //remove the tracing template from the topology
            var result = MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormDeleteSelectedTracingTemplate, Autodesk.Map.IM.Administrator.Properties.Resources.MainFormTopobaseAdministrator, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // The template is read from the node only after Yes. It is removed from the database
            // first, then its node is removed.
            if (result == DialogResult.Yes)
            {

                var tracing = (NetworkSearchTemplate)currentNode.Tag;
               
                //Remove the object from the database
                tracing.Remove();

                //Remove the treenode
                currentNode.Remove();
            }
        }

        #endregion

        #region MetaTablesLoaded/Cleared
        internal void MetaTablesLoaded(object sender, EventArgs e)
        {
            // Events from other threads are marshalled to the UI thread with a synchronous Invoke.
            // The re-entered call does the work, and this call returns.
            if (InvokeRequired)
            {
                var d = new MetaTablesLoadedCallback(MetaTablesLoaded);
                Invoke(d, new[] { sender, e });
                return;
            }

            // The flag is set even when the tree update is suppressed, so the flag reflects the
            // load and not the redraw.
            metaTablesLoaded = true;

            // While this switch is off, loading only sets the flag. RefreshTree turns it off
            // during its own load and calls this method afterwards.
            if (!_updateTreeAfterMetaTablesLoaded)
                return;

            // The selected tag is remembered before the rebuild so FindObject can restore the
            // selection from the root. The tag is null when nothing was selected.
            object tag = null;
            if (TbtTreeView.SelectedNode != null)
            {
                tag = TbtTreeView.SelectedNode.Tag;
            }
            UpdateTBTree(true);
            FindObject(RootNode, tag);
        }

        private void Connection_MetaTablesCleared(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                var d = new MetaTablesClearedCallback(Connection_MetaTablesCleared);
                Invoke(d, new[] { sender, e });
                return;
            }

            // Clearing the meta tables resets the flag and refreshes the grid pane, but leaves the
            // tree as it is.
            metaTablesLoaded = false;
            UpdateDataGridView();
        }
        #endregion


        private void CheckForStructureUpdate()
        {
            // The update handler is disposed after the check. The update dialog appears only when
            // there are open updates.
            using (UpdatePlugInHandler plugInHandler = new UpdatePlugInHandler(_document.Connection, _document.ApplicationObject.Workspace))
            {
                if (plugInHandler.HasOpenUpdates)
                {
                    plugInHandler.ShowUpdateDialog();
                }

            }
        }
        // --------------------------------------------------------------------

        #region Event-Handler of the main form

        ///<summary>
        /// After resize the form or moving the splitter,
        /// the content of the DataGridView has to be updated.
        ///</summary>
        /// --------------------------------------------------------------------
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            try
            {
                // Moving the splitter changes the grid's space, so its content is rebuilt.
                // Failures are reported without leaving the handler.
                UpdateDataGridView();
            }
            catch (System.Exception ex)
            {
                if (ex.HandleException(Application, ProductInfo.CurrentProductName) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
        }

        private void TbtTreeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // GetNodeAt takes the mouse position in tree coordinates and returns null over empty
            // space.
            var node = TBTreeView.GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                if (node.Tag != null && node.Tag is Lrs)
                {
                    var item = (Lrs) node.Tag;
                    FeatureClass fc = null;
                    // The loop keeps the last feature class whose role is Base. With no such
                    // class, fc stays null and the tooltip shows an empty caption.
                    foreach (LrsFeatureClass lrsfeatureClass in from lrsFc in item.FeatureClasses where lrsFc.LrsRole == Role.Base select lrsFc)
                    {
                        fc = lrsfeatureClass.FeatureClass;
                    }

                    var tip = string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.TbtTreeViewMouseMoveLrsToolTip, item.Name, (fc == null ? string.Empty : fc.Caption));

                    // MouseMove fires on every pixel, so the tooltip is reset and shown only when
                    // its text changes. Moving within the same node leaves it alone. It is placed
                    // 15 pixels right of and below the mouse position.
                    if (tip != _lrsToolTip.GetToolTip(TBTreeView))
                    {
                        _lrsToolTip.SetToolTip(TBTreeView, tip);
                        _lrsToolTip.Show(tip, this, e.X + 15, e.Y + 15);
                    }
                }
                else
                {
                    // Nodes that are not an LRS, and empty space below, hide the tooltip.
                    _lrsToolTip.Hide(this);
                }
            }
            else
            {
                _lrsToolTip.Hide(this);
            }
        }

        #endregion

        private void miOpenFormDesignerDomain_Click(object sender, EventArgs e)
        {
            // Only a domain tag opens the designer; the feature class handler below does the same
            // for feature class tags.
            var domain = TBTreeView.SelectedNode.Tag as Domain;
            if (domain != null)
            {
                try
                {
                    OpenFormDesigner(domain.Name);
                }
                    
                catch (System.Exception ex)
                {
                    if (ex.HandleException(Application, miOpenFormDesignerDomain.Text) == false)
                        Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
                }
            }
        }

        private void miOpenFormDesigner_Click(object sender, EventArgs e)
        {
            var fc = TBTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null)
            {
                try
                {
                    OpenFormDesigner(fc.Name);
                }
                catch (System.Exception ex)
                {
                    if (ex.HandleException(Application, miOpenFormDesigner.Text) == false)
                        Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
                }
            }
        }

        private void OpenFormDesigner(string dialogName)
        {
            // The dialog is looked up by the domain or feature class name; when none has that
            // name, nothing happens. It is shown before the OpenFormDesigner command runs with the
            // dialog as its argument.
            var dialog = _document.Dialogs.Item(dialogName);
            if (dialog != null)
            {
                dialog.Show();
                Application.Commands.Run("OpenFormDesigner", dialog);
            }
        }

        private void miChooseJob_Click(object sender, EventArgs e)
        {
            // Without an open connection the menu does nothing and the working state is never
            // entered.
            if (Connection == null || !Connection.IsOpen)
                return;

            StateWorking();
            try
            {
                // Closing or cancelling the chooser, or confirming with no selection, returns
                // early; the finally block still calls StateReady.
                var chooseJob = new ChooseJobForm(this);
                chooseJob.ShowDialog();
                if (chooseJob.DialogResult != DialogResult.OK || chooseJob.Selected == null)
                    return;

                string errorMessage;
                // When switching fails, the error message is shown as a warning. The status bar
                // label is refreshed from Connection.Jobs.Selected in either case.
                if (!Connection.Jobs.SetSelectedJob(chooseJob.Selected, out errorMessage))
                {
                    MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Administrator.Properties.Resources.ChangingSelectedJobFailed, Environment.NewLine, errorMessage), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                sbpJob.Text = string.Format(CultureInfo.CurrentCulture,
                    Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSelectJob, Connection.Jobs.Selected.Name);
            }
            catch (System.Exception ex)
            {
                if (ex.HandleException(Application, miChooseJob.Text) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
            finally
            {
                StateReady();
            }
        }

        private void ShowConverter()
        {
            var identifier = Connection.Identifier;
            // The identifier is cast to the Oracle type imported through the static using of
            // ConnectionIdentifier. Any other database shows a warning and stops.
            var oraIdentifier = identifier as Oracle;
            if (oraIdentifier == null)
            {
                MessageBox.Show(this, Autodesk.Map.IM.Administrator.Properties.Resources.MainFormOnlySupportedForOracle, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // The converter is created from the service name, user name and password of the
            // current identifier, together with SysConnection.
            AbstractConverter converter = ConverterFactory.Factory.CreateConverter(oraIdentifier.ServiceName, oraIdentifier.UserName, oraIdentifier.Password, SysConnection);
            // The form is shown only when a conversion has started and is not complete. The tree is
            // reloaded after the form closes, since conversion can change the metadata.
            if (converter.State == ConverterState.OpenedSchema || converter.State == ConverterState.IncompleteConversion)
            {
                ConverterForm converterForm = new ConverterForm(converter);
                converterForm.ShowDialog(this);
                RefreshTree();
            }
        }

        [Obsolete("Do not call this method, it contains no code.")]
        public void CloseFindObjectForm()
        {
        }

        private void ShowSqlProtocol()
        {
            // Only one protocol window is kept. A new one is created when none exists or the
            // previous one was closed and disposed; otherwise the existing one is brought to the
            // front.
            if (_connectionListenerForm == null || _connectionListenerForm.IsDisposed)
            {
                _connectionListenerForm = new ConnectionListenerForm(Connection);
                _connectionListenerForm.Show();
            }
            else
                _connectionListenerForm.Activate();
        }

        private void TbtTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The list view's tooltip is switched off whenever the tree selection changes.
            _listViewToolTip.Active = false;
            try
            {
                // after changing the treenode, the content of the right listview pane has to be reloaded
                // ---------------------------------------------------------------------------------------
                UpdateDataGridView();
            }
            catch (System.Exception ex)
            {
                // Unlike the other handlers, this one passes the connection's document rather than
                // Application to HandleException.
                if (ex.HandleException(Connection.GetDocument(), ProductInfo.CurrentProductName) == false)
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false);
            }
        }

        /// <summary>
        /// Reloads all meta-tables of the connection
        /// </summary>
        private void RefreshTree()
        {
            // CompareExchange atomically sets _metaTablesReloading from 0 to 1. A second call,
            // nested or from another thread, reads 1 and returns without reloading.
            if (Connection != null && Connection.IsOpen && Interlocked.CompareExchange(ref _metaTablesReloading, 1, 0) == 0)
            {
                try
                {
                    try
                    {
                        // Automatic tree updates are off during the load so the tree is rebuilt
                        // once, afterwards. The inner finally turns them back on and clears the
                        // reload flag even when LoadMetaTables throws, so later refreshes are not
                        // blocked.
                        UpdateTreeAfterMetaTablesLoaded = false;
                        Connection.LoadMetaTables(false);
                    }
                    finally
                    {
                        UpdateTreeAfterMetaTablesLoaded = true;
                        Interlocked.Exchange(ref _metaTablesReloading, 0);
                    }
                    // This is reached only after a successful load, and it rebuilds the tree and
                    // restores the selection.
                    MetaTablesLoaded(this, EventArgs.Empty);
                }
                catch (System.Exception ex)
                {
                    // Exceptions that HandleException does not handle are rethrown. Handled ones
                    // close the workspace, because a connection lost during the reload cannot be
                    // used.
                    if (ex.HandleException(Application, ProductInfo.CurrentProductName) == false)
                        throw;

                    // if the connection was lost while reloading the meta data then the connection is destroyed
                    // -----------------------------------------------------------------------------------------
                    Application.CloseWorkspace();
                }
            }
        }
    }
}
