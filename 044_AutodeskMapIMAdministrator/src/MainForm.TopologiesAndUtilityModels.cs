/*
 * Handles the administrator main form's commands for job purging, area and logical topologies,
 * autolabels, table conversion, the SQL protocol, feature rules, utility models and
 * generalizations. Most commands follow one pattern: show an input dialog, switch the form to the
 * working state, run the work through a StatusForm callback, and restore the ready state in a
 * finally block. Callbacks receive their inputs as a params array and hand back the created object
 * through an ObjectContainer, because the callback returns nothing. The click handler then
 * rebuilds the tree with UpdateTBTree and selects the new object with FindObject. Meta table
 * reloads are kept from reaching the tree while work runs, either by detaching the
 * MetaTablesLoaded handler or by clearing UpdateTreeAfterMetaTablesLoaded, and both are restored
 * in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.ComponentModel.Design;
using System.Globalization;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Administrator;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Administrator.RuleBaseAdmin;
using Autodesk.Map.IM.Administrator.Schematics;
using Autodesk.Map.IM.Administrator.Utilities;
using Autodesk.Map.IM.AreaTopology;
using Autodesk.Map.IM.BaseFeatureRules;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Converter;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Update.Xml;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
using ObjectContainer = Autodesk.Map.IM.Data.Util.ObjectContainer;



namespace Autodesk.Map.IM.Administrator
{
    public partial class MainForm : TBTreeForm
    {
        // _purgeJobProgressForm, the twelve menu items, metaTablesLoaded, Application and UpdateTreeAfterMetaTablesLoaded are declared in MainForm.cs.


        #region JobBasedTopo4
        /// <summary>
        /// Handles the PurgeJobInfo event to show the user what in this case is shown.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="data">The data.</param>
        /// <param name="step">The step.</param>
        /// <param name="totalSteps">The total steps.</param>
        private void Jobs_PurgeJobInfo(Data.Jobs3.Jobs.JobPurgeTask task, object data, int step, int totalSteps)
        {
            // Without a purge progress form there is nothing to update, so the notification is
            // dropped.
            if (this._purgeJobProgressForm == null)
            {
                return;
            }

            // Only the three listed tasks change the form; any other task value falls through the
            // switch and shows nothing.
            switch (task)
            {
                case Data.Jobs3.Jobs.JobPurgeTask.PurgeJob:
                    // The data argument is read only for PurgeJob, where it must be a PurgedJob or
                    // the cast throws; the commit and rollback cases ignore it.
                    Data.Jobs3.Jobs.PurgedJob purgedJob = (Data.Jobs3.Jobs.PurgedJob)data;
                    // For example, step 3 with totalSteps 10 shows the bar at 3 of 10 and the
                    // job's name in the status text.
                    this._purgeJobProgressForm.Type = ProgressBarType.ContinuousProgressBar;
                    this._purgeJobProgressForm.Maximum = totalSteps;
                    this._purgeJobProgressForm.Value = step;
                    this._purgeJobProgressForm.Status = String.Format(Properties.Resources.MainFormProcessingJob, purgedJob.Name);
                    break;
                case Data.Jobs3.Jobs.JobPurgeTask.DBCommit:
                    // Commit and rollback only change the bar type and the status text, so Maximum
                    // and Value stay at whatever the last processed job set.
                    this._purgeJobProgressForm.Type = ProgressBarType.ContinuousProgressBar;
                    this._purgeJobProgressForm.Status = Properties.Resources.MainFormExecutingDatabaseCommit;
                    break;
                case Data.Jobs3.Jobs.JobPurgeTask.DBRollback:
                    this._purgeJobProgressForm.Type = ProgressBarType.ContinuousProgressBar;
                    this._purgeJobProgressForm.Status = Properties.Resources.MainFormExecutingDatabaseRollback;
                    break;
            }
        }

        /// <summary>
        /// Removes a purged job's rows from the replicator table; a deleted job that was not purged
        /// leaves those rows untouched.
        /// </summary>
        private void HistoryErase_Connection_JobDeleted(object sender, Events.JobEventArgs e)
        {
            if (!e.JobPurged)
            {
                return;
            }

            // The table list has a single entry; the loop lets more tables be cleared by adding
            // names here.
            string[] tables = new string[] { "TB_JOB_REPLICATOR" };
            foreach (string t in tables)
            {
                DBTable table = new DBTable(Connection, t);
                // A table missing from this database is skipped instead of causing the delete to
                // fail.
                if (table.Exists())
                {
                    // The invariant culture makes the ID format the same under any UI culture, so
                    // a job ID of 42 gives the filter "job_id = 42".
                    string filter = String.Format(System.Globalization.CultureInfo.InvariantCulture, "job_id = {0}", e.Job.ID);
                    table.DeleteRow(filter);
                }
            }
        }
        #endregion JobBasedTopo4

        /// <summary>
        /// Executed if 'Create area topology' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miCreateAreaTopology_Click(object sender,
            System.EventArgs e)
        {
            // The outer try also covers building and showing the dialog, so every failure ends in
            // the same handling below.
            try
            {
                AreaTopologyForm areaTopologyForm = new AreaTopologyForm(Connection);
                if (areaTopologyForm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The working state is undone by StateReady in the finally block, even
                        // when the creation throws.
                        this.StateWorking();

                        // The background callback cannot return a value, so it stores the new
                        // topology here; the container stays empty if the creation fails and the
                        // error is handled.
                        ObjectContainer topologyContainer = new ObjectContainer();

                        // The using block disposes the status form once the job has finished.
                        using (StatusForm<Object> statusForm = StatusForm<Object>.CreateContinuousForm(CreateAreaTopologyBackground))
                        {
                            statusForm.Status = Properties.Resources.MainFormCreatingAreaTopology;
                            // The order must match the casts in CreateAreaTopologyBackground: the
                            // dialog at index 0 and the container at index 1.
                            statusForm.SetParameters(areaTopologyForm, topologyContainer);
                            // Cancelling is turned off, so the creation always runs to its end or
                            // to an exception.
                            statusForm.CancelButtonEnabled = false;
                            // The job is run through the GUI-thread path; the callback reads the
                            // dialog's properties and detaches and reattaches the Connection
                            // event.
                            statusForm.DoJobInGuiThread = true;
                            statusForm.ShowAndStartJobInGuiThread();
                        }

                        // The creation reloads the meta tables: their clearing resets
                        // metaTablesLoaded, and the reload is not heard while the handler is
                        // detached, so the tree is rebuilt here after each creation.
                        if (!this.metaTablesLoaded)
                        {
                            this.UpdateTBTree(true);
                            // Setting the flag again means a later command does not rebuild the
                            // tree a second time for the same reload.
                            this.metaTablesLoaded = true;
                        }

                        // The "as" cast gives null when the container was left empty, which skips
                        // the selection below.
                        Topology newTopo = topologyContainer.O as Topology;
                        if (newTopo != null)
                        {
                            // Expands the tree to the new topology under the topologies node and
                            // selects it.
                            this.FindObject(TopologiesNode, newTopo);
                        }
                    }
                    finally
                    {
                        this.StateReady();
                    }
                }
            }
            catch (System.Exception exc)
            {
                // HandleException returns false for errors it does not handle, and only those
                // reach the exception dialog; the menu text names the command that failed.
                if (!exc.HandleException(this.Application, this.miCreateAreaTopology.Text))
                {
                    Dialog.ShowExceptionDialog(this, exc);
                }
            }
        }

        /// <summary>
        /// Creates the area topology from the dialog's values while the form's MetaTablesLoaded
        /// handler is detached. Handled exceptions are swallowed and leave the container empty;
        /// others are rethrown to the status form and reach the click handler's catch.
        /// </summary>
        void CreateAreaTopologyBackground(IStatusDisplay form, params Object[] parameters)
        {
            // Detaching keeps the meta table reload caused by the creation from running the form's
            // handler in the middle of the job.
            this.Connection.MetaTablesLoaded -= new EventHandler(this.MetaTablesLoaded);
            AreaTopologyForm areaTopologyForm = (AreaTopologyForm)parameters[0];
            ObjectContainer topologyContainer = (ObjectContainer)parameters[1];

            try
            {
                Autodesk.Map.IM.AreaTopology.Maintainance maintainance = new Autodesk.Map.IM.AreaTopology.Maintainance(this.Connection);
                // Name, caption, line and point feature classes, arc linearization, area
                // modification tolerance and the two add SQL statements are all passed from the
                // dialog unchanged.
                Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology areaTopology = maintainance.CreateTopology(areaTopologyForm.TopologyName, areaTopologyForm.TopologyCaption,
                    areaTopologyForm.LineFeatureClass, areaTopologyForm.PointFeatureClass,
                    areaTopologyForm.ArcLinearize, areaTopologyForm.AreaModificationTolerance, areaTopologyForm.LineAddSqlStatement,
                    areaTopologyForm.PointAddSqlStatement);

                topologyContainer.O = areaTopology;
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Application, this.miCreateAreaTopology.Text))
                {
                    // A bare throw keeps the original stack trace as the exception passes up.
                    throw;
                }
            }
            finally
            {
                // A new delegate for the same target and method is equal to the one removed, so
                // this pairs with the removal above and restores exactly one subscription.
                this.Connection.MetaTablesLoaded += new EventHandler(this.MetaTablesLoaded);
            }
        }

        /// <summary>
        /// Executed if 'Create Logical Topology' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miCreateLogicalTopology_Click(object sender,
            System.EventArgs e)
        {
            // Follows the same steps as the area topology command, with the logical topology
            // dialog and callback.
            try
            {
                LogicalTopologyForm logicalTopologyForm = new LogicalTopologyForm(Connection);
                if (logicalTopologyForm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        this.StateWorking();

                        ObjectContainer topologyContainer = new ObjectContainer();

                        using (StatusForm<Object> statusForm = StatusForm<Object>.CreateContinuousForm(CreateLogicalTopologyBackground))
                        {
                            statusForm.Status = Properties.Resources.MainFormCreatingAreaTopology;
                            statusForm.SetParameters(logicalTopologyForm, topologyContainer);
                            statusForm.CancelButtonEnabled = false;
                            statusForm.DoJobInGuiThread = true;
                            statusForm.ShowAndStartJobInGuiThread();
                        }

                        // The creation reloads the meta tables with the handler detached, so the
                        // tree is rebuilt here when the loaded flag was reset.
                        if (!this.metaTablesLoaded)
                        {
                            this.UpdateTBTree(true);
                            this.metaTablesLoaded = true;
                        }

                        // A null result, when no topology was returned, skips the selection.
                        Topology newTopo = topologyContainer.O as Topology;
                        if (newTopo != null)
                        {
                            this.FindObject(TopologiesNode, newTopo);
                        }
                    }
                    finally
                    {
                        this.StateReady();
                    }
                }
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Application, this.miCreateLogicalTopology.Text))
                {
                    Dialog.ShowExceptionDialog(this, exc);
                }
            }
        }

        /// <summary>
        /// Creates the logical topology with the MetaTablesLoaded handler detached; there is no
        /// catch here, so every error goes up to the click handler, and the finally block
        /// reattaches the handler first.
        /// </summary>
        void CreateLogicalTopologyBackground(IStatusDisplay form, params Object[] parameters)
        {
            this.Connection.MetaTablesLoaded -= new EventHandler(this.MetaTablesLoaded);

            LogicalTopologyForm logicalTopologyForm = (LogicalTopologyForm)parameters[0];
            ObjectContainer topologyContainer = (ObjectContainer)parameters[1];

            try
            {
                // The using block disposes the maintenance object after the single create call.
                using (Autodesk.Map.IM.LogicalTopology.Maintainance maintainance = new Autodesk.Map.IM.LogicalTopology.Maintainance(Connection))
                {
                    // Point snapping, default flow, the feature class infos and the allowed
                    // connections all come straight from the dialog.
                    topologyContainer.O = maintainance.CreateTopology(logicalTopologyForm.TopologyName, logicalTopologyForm.TopologyCaption,
                                    logicalTopologyForm.PointSnap, logicalTopologyForm.DefaultFlow,
                                    logicalTopologyForm.TopologyFeatureClassInfos, logicalTopologyForm.AllowedConnections);
                }
            }
            finally
            {
                this.Connection.MetaTablesLoaded += new EventHandler(this.MetaTablesLoaded);
            }
        }


        /// <summary>
        /// Executed if 'Create autolabels in FeatureClass' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miCreateAutoLabelsInFeatureClass_Click(object sender,
            System.EventArgs e)
        {
            // A selected node whose Tag is not a FeatureClass gives null, and the command then
            // does nothing.
            Autodesk.Map.IM.Data.FeatureClass workingFeatureClass = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.FeatureClass;

            // Attribute-type feature classes are excluded, so no confirmation is shown and nothing
            // runs for them.
            if (workingFeatureClass != null && workingFeatureClass.Type != FeatureClassType.Attribute)
            {
                //Ask for confirmation
                if (MessageBox.Show(String.Format(
                        Properties.Resources.MainFormReallyCreateAllAutoLabels,
                        workingFeatureClass.Caption),
                        ProductInfo.CurrentProductName, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        this.StateWorking();

                        // The worker gets the feature class as its only parameter, and ShowDialog
                        // blocks until it finishes.
                        StatusForm<FeatureClass> statusForm = StatusForm<FeatureClass>.CreateContinuousForm(WorkerThreadCreateAutoLabels);
                        statusForm.Status = Properties.Resources.MainFormCreatingAutoLabels;

                        statusForm.SetParameters(workingFeatureClass);

                        statusForm.ShowDialog();
                    }
                    catch (System.Exception exc)
                    {
                        // Errors from the worker surface here, and unhandled ones are shown in the
                        // exception dialog.
                        if (!exc.HandleException(Application, this.miCreateAutoLabelsInFeatureClass.Text))
                        {
                            Dialog.ShowExceptionDialog(this, exc);
                        }
                    }
                    finally
                    {
                        this.StateReady();
                    }
                }
            }
        }


        /// <summary>
        /// Executed if 'Convert table' is selected.
        /// </summary>
        /// <param name="sender">The object(Toolstripitem) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miConvertTable_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from the converter go to the same handling as every other command.
                ShowConverter();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(Application, this.miConvertTable.Text))
                {
                    Dialog.ShowExceptionDialog(this, exc);
                }
            }
        }

        /// <summary>
        /// Executed if 'Show SQL-Protocol' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        void miSqlProtocol_Click(object sender,
            System.EventArgs e)
        {
            try
            {
                // Failures while showing the protocol are handled with this menu item's text as
                // context.
                ShowSqlProtocol();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(Application, this.miSqlProtocol.Text))
                {
                    Dialog.ShowExceptionDialog(this, exc);
                }
            }
        }

        /// <summary>
        /// Executed if 'Refresh' is selected.
        /// </summary>
        /// <param name="sender">The object which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miRefresh(
            object sender,
            System.EventArgs e
            )
        {
            // Has no try block, so an exception from the refresh is not caught here.
            RefreshTree();
        }

        /// <summary>
        /// Executed if 'Edit Feature Rules' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miEditFeatureRules_Click(
            object sender,
            System.EventArgs e)
        {
            // The rules dialog opens only when the selected node holds a FeatureClass.
            FeatureClass workingFeatureClass = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (workingFeatureClass != null)
            {
                try
                {
                    EditFeatureRulesMainForm editFeatureRulesMainForm = new EditFeatureRulesMainForm(Connection, workingFeatureClass);
                    editFeatureRulesMainForm.ShowDialog();
                }
                catch (System.Exception exc)
                {
                    if (!exc.HandleException(Application, this.miEditFeatureRules.Text))
                    {
                        Dialog.ShowExceptionDialog(this, exc);
                    }
                }
            }
        }


        /// <summary>
        /// Executed if 'Create Utility' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miCreateUtilityModel_Click(object sender, System.EventArgs e)
        {
            // Stays null when the dialog is cancelled or the creation fails, which leads to
            // expanding the utilities node instead of selecting.
            Autodesk.Map.IM.Data.Utility newUtility = null;

            CreateUtilityForm createUtilityForm = new CreateUtilityForm(Connection);
            if (createUtilityForm.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    this.StateWorking();

                    // The callback receives the dialog and the container in that order, as
                    // SetParameters passes them.
                    StatusForm<Object> statusForm = StatusForm<Object>.CreateContinuousForm(CreateUtilityModelBackground);
                    statusForm.Status = Properties.Resources.MainFormCreatingUtilityModel;

                    ObjectContainer newUtilityContainer = new ObjectContainer();
                    statusForm.SetParameters(createUtilityForm, newUtilityContainer);
                    statusForm.ShowDialog();

                    // The "as" cast gives null when the callback stored nothing.
                    newUtility = newUtilityContainer.O as Autodesk.Map.IM.Data.Utility;
                }
                catch (System.Exception exc)
                {
                    if (!exc.HandleException(Application, this.miCreateUtilityModel.Text))
                    {
                        Dialog.ShowExceptionDialog(this, exc);
                    }
                }
                finally
                {
                    this.StateReady();
                }
            }

            //Update.
            UpdateTBTree(true);
            //Search the new Utility.
            if (newUtility != null)
            {
                // Selects the created utility in the freshly built tree.
                FindObject(UtilitiesNode, newUtility);
            }
            else
            {
                // The tree is rebuilt even after a cancel, and without a new utility the utilities
                // node is expanded.
                UtilitiesNode.Expand();
            }
        }

        /// <summary>
        /// Adds the utility, registers its attribute feature classes and adds default feature
        /// rules, with UpdateTreeAfterMetaTablesLoaded cleared so reloads raised meanwhile leave
        /// the tree alone; the click handler rebuilds it afterwards.
        /// </summary>
        void CreateUtilityModelBackground(IStatusDisplay form, params Object[] parameters)
        {
            //UpdateTreeAfterMetaTablesLoaded needs to be set to false if MetaTablesLoaded is raised in this invoked method.
            //Invalidating the tree should be done by the MainForm TreeView afterwards.
            this.UpdateTreeAfterMetaTablesLoaded = false;

            try
            {
                CreateUtilityForm createUtilityForm = (CreateUtilityForm)parameters[0];
                ObjectContainer newUtilityContainer = (ObjectContainer)parameters[1];

                // The utility is created from its name, its point and line feature classes and the
                // chosen logical topology before any dictionary entries are added.
                Autodesk.Map.IM.Data.Utility newUtility = Connection.Utilities.Add(createUtilityForm.UtilityName,
                                                                                   createUtilityForm.PointFeatureClass, createUtilityForm.LineFeatureClass,
                                                                                   createUtilityForm.LogicalTopology);

                foreach (FeatureClass attributePointFc in createUtilityForm.PointAttributeFeatureClasses)
                {
                    // Each attribute feature class is stored with the geometry type of its list,
                    // here point.
                    newUtility.Dictionary.Add(attributePointFc.ID, FeatureClassType.Point);
                }

                foreach (FeatureClass attributeLineFc in createUtilityForm.LineAttributeFeatureClasses)
                {
                    // Line attribute feature classes are stored with the LineString geometry type.
                    newUtility.Dictionary.Add(attributeLineFc.ID, FeatureClassType.LineString);
                }

                // Default feature rules are added only after the dictionary is complete.
                newUtility.AddDefaultFeatureRules();

                // Storing the utility last means a failure in any earlier step leaves the
                // container empty.
                newUtilityContainer.O = newUtility;
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(Application, this.miCreateUtilityModel.Text))
                {
                    throw;
                }
            }
            finally
            {
                // Restored in the finally block so that tree updates after reloads resume even
                // when the creation fails.
                this.UpdateTreeAfterMetaTablesLoaded = true;
            }
        }

        /// <summary>
        /// Executed if 'Edit Utility' is selected.
        /// </summary>
        /// <param name="sender">The object(toolbarbutton or contextmenu entry) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miEditUtilityModel_Click(
            object sender,
            System.EventArgs e)
        {
            // Changes the name, topology and attribute feature classes of the selected utility and
            // then synchronizes its dictionary with the dialog's lists.
            Autodesk.Map.IM.Data.Utility workingUtilModel = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.Utility;
            if (workingUtilModel != null)
            {
                try
                {
                    CreateUtilityForm createUtilityForm = new CreateUtilityForm(Connection, workingUtilModel);
                    if (createUtilityForm.ShowDialog(this) == DialogResult.OK)
                    {
                        // Name and logical topology are written and stored with Update before the
                        // dictionary is changed.
                        workingUtilModel.Name = createUtilityForm.UtilityName;
                        workingUtilModel.TopologyID = createUtilityForm.LogicalTopology.ID;
                        workingUtilModel.Update();

                        // The utility is fetched again by ID, so the dictionary below is read from
                        // the reloaded object.
                        workingUtilModel = Connection.Utilities[workingUtilModel.ID];

                        // Maps each attribute feature class ID to its current entry; Hashtable.Add
                        // throws on a duplicate key, so each feature class may appear at most once
                        // in the dictionary.
                        Hashtable currentDictionaryClasses = new Hashtable();
                        foreach (Autodesk.Map.IM.Data.UtilityEntity currentFc in workingUtilModel.Dictionary)
                        {
                            currentDictionaryClasses.Add(currentFc.AttrFeatureClassID, currentFc);
                        }

                        foreach (FeatureClass attributePointFc in createUtilityForm.PointAttributeFeatureClasses)
                        {
                            // The Hashtable indexer gives null for an ID with no entry, which
                            // counts as new.
                            Autodesk.Map.IM.Data.UtilityEntity entity = (Autodesk.Map.IM.Data.UtilityEntity)currentDictionaryClasses[attributePointFc.ID];
                            // A match needs the same ID and the point type. For example, feature
                            // class 7 stored as LineString but now chosen as a point gets a new
                            // point entry, and its old entry stays in the table and is removed
                            // below.
                            if (entity != null && entity.GeometryType == FeatureClassType.Point)
                            {
                                //Feature class already in dictionary.
                                currentDictionaryClasses.Remove(attributePointFc.ID);
                            }
                            else
                            { //New entry.
                                workingUtilModel.Dictionary.Add(attributePointFc.ID, FeatureClassType.Point);
                            }
                        }
                        foreach (FeatureClass attributeLineFc in createUtilityForm.LineAttributeFeatureClasses)
                        {
                            // Same matching as for points, but against the LineString type.
                            Autodesk.Map.IM.Data.UtilityEntity entity = (Autodesk.Map.IM.Data.UtilityEntity)currentDictionaryClasses[attributeLineFc.ID];
                            if (entity != null && entity.GeometryType == FeatureClassType.LineString)
                            {
                                //Feature class already in dictionary.
                                currentDictionaryClasses.Remove(attributeLineFc.ID);
                            }
                            else
                            { //New entry.
                                workingUtilModel.Dictionary.Add(attributeLineFc.ID, FeatureClassType.LineString);
                            }
                        }

                        //Remove remaining from new dictionary.
                        foreach (Autodesk.Map.IM.Data.UtilityEntity currentEntry in currentDictionaryClasses.Values)
                        {
                            // What is left are entries no longer chosen in the dialog, or stored
                            // under the other geometry type, and these are deleted.
                            workingUtilModel.Dictionary.Remove(currentEntry);
                        }

                        //Update.
                        UpdateTBTree(true);
                        //Search the edited Utility.
                        FindObject(UtilitiesNode, workingUtilModel);
                    }
                }
                catch (System.Exception exc)
                {
                    // The rename and topology change are already stored, so a failure while
                    // synchronizing the dictionary keeps them.
                    if (!exc.HandleException(Application, this.miEditUtilityModel.Text))
                    {
                        Dialog.ShowExceptionDialog(this, exc);
                    }
                }
            }
        }

        /// <summary>
        /// Executed if 'Drop utility' is selected.
        /// </summary>
        /// <param name="sender">The object(toolbarbutton or contextmenu entry) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miDropUtilityModel_Click(object sender, System.EventArgs e)
        {
            Autodesk.Map.IM.Data.Utility workingUtilModel = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.Utility;
            if (workingUtilModel != null)
            {
                string infoCaption = Properties.Resources.MainFormDropUtilityInformation;

                // A utility that still has schema models is not dropped; the user is told and the
                // command ends.
                if (workingUtilModel.UtilitySchemas.Count > 0)
                {
                    string message = string.Format(
                            Properties.Resources.MainFormUtilityModelContainsSchemaModels,
                            workingUtilModel.Name, Environment.NewLine);

                    MessageBox.Show(this, message, infoCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                try
                {
                    // Asks for confirmation, and any answer other than Yes ends the command before
                    // anything is removed.
                    string question = string.Format(
                            Properties.Resources.MainFormReallyDeleteUtilityModel, workingUtilModel.Name);

                    //Ask for confirmation
                    if (DialogResult.Yes
                        != MessageBox.Show(this, question, infoCaption, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question)) return;

                    // Removes the utility through the connection's utilities collection.
                    Connection.Utilities.Remove(workingUtilModel);

                    UpdateTBTree(true);
                    // After the rebuild, the removed model's MainUtility is selected and the
                    // utilities node expanded.
                    FindObject(UtilitiesNode, workingUtilModel.MainUtility);
                    UtilitiesNode.Expand();

                    // The question variable is reused for the success message.
                    question = string.Format(Properties.Resources.MainFormUtilityModelSuccessfullyRemoved,
                                             workingUtilModel.Name, Environment.NewLine);

                    MessageBox.Show(this, question, infoCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (System.Exception exc)
                {
                    // Errors from the removal or the tree update are handled here.
                    if (!exc.HandleException(Application, this.miDropUtilityModel.Text))
                    {
                        Dialog.ShowExceptionDialog(this, exc);
                    }
                }
            }
        }
        
#region Schematics Support

        /// <summary>
        /// Executed if 'Create generalization' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miCreateGeneralization_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The handler is detached for the whole dialog, so reloads caused by creating the
                // generalization do not rebuild the tree mid-dialog.
                Connection.MetaTablesLoaded -= new EventHandler(this.MetaTablesLoaded);

                GeneralizationForm genForm = new GeneralizationForm(Connection, null);

                // The dialog returns a nullable bool, and true means it was accepted.
                bool? result = genForm.ShowDialog();

                // Selection needs both an accepted dialog and a created location definition.
                if (result.Value && genForm.LocationDef != null)
                {
                    UpdateTBTree(true);
                    FindObject(RepresentationNode, genForm.LocationDef);
                }
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(Application, this.miCreateGeneralization.Text))
                {
                    Dialog.ShowExceptionDialog(this, exc);
                }
            }
            finally
            {
                Connection.MetaTablesLoaded += new EventHandler(this.MetaTablesLoaded);
                // The handler is called once by hand, even after a cancel or an error, so a reload
                // missed while it was detached is still processed.
                this.MetaTablesLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executed if 'Edit generalization' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miEditGeneralization_Click(object sender,
            System.EventArgs e)
        {
            // Guards against a missing tree, no selection or an empty Tag before the cast.
            if ((this.TbtTreeView != null) && (this.TbtTreeView.SelectedNode != null) && (this.TbtTreeView.SelectedNode.Tag != null))
            {
                LocationDef workingLocDef = (LocationDef)this.TbtTreeView.SelectedNode.Tag;

                if (workingLocDef != null)
                {
                    try
                    {
                        GeneralizationForm genForm = new GeneralizationForm(Connection, workingLocDef);

                        bool? result = genForm.ShowDialog();

                        // The tree is rebuilt and the edited definition selected only when the
                        // dialog was accepted.
                        if (result.Value)
                        {
                            UpdateTBTree(true);
                            FindObject(RepresentationNode, workingLocDef);
                        }
                    }
                    catch (System.Exception exc)
                    {
                        if (!exc.HandleException(Application, this.miEditGeneralization.Text))
                        {
                            Dialog.ShowExceptionDialog(this, exc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executed if 'Empty generalization' is selected.
        /// </summary>
        /// <param name="sender">The object(TreeNode) which caused this event.</param>
        /// <param name="e">EventArgs</param>
        private void miEmptyGeneralization_Click(object sender,
            System.EventArgs e)
        {
            // Same guards as for editing, then a confirmation before the generalization's feature
            // classes are emptied.
            if ((this.TbtTreeView != null) && (this.TbtTreeView.SelectedNode != null) && (this.TbtTreeView.SelectedNode.Tag != null))
            {
                LocationDef workingLocDef = (LocationDef)this.TbtTreeView.SelectedNode.Tag;

                if (workingLocDef != null)
                {
                    if (MessageBox.Show(Properties.Resources.EmptyGeneralization, Properties.Resources.EmptyGeneralizationTitle, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            this.StateWorking();

                            // The background method gets the location definition as its only
                            // parameter.
                            StatusForm<Object> statusForm = StatusForm<Object>.CreateContinuousForm(EmptyRepresentationFeatureClassesBackground);
                            statusForm.Status = Properties.Resources.MainFormEmptyGeneralizationFeatureClasses;
                            
                            statusForm.SetParameters(workingLocDef);
                            // ShowDialog blocks until the emptying has finished, and StateReady
                            // then runs in the finally block.
                            statusForm.ShowDialog();
                        }
                        catch (System.Exception exc)
                        {
                            if (!exc.HandleException(Application, this.miEmptyGeneralization.Text))
                            {
                                Dialog.ShowExceptionDialog(this, exc);
                            }
                        }
                        finally
                        {
                            this.StateReady();
                        }
                    }
                }
            }
        }
#endregion Schematics Support
    }
}
