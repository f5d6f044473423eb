#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception.DbException;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

#endregion

namespace Autodesk.Map.IM.Administrator
{
    public partial class MainForm : TBTreeForm
    {
        /// <summary>
        /// Handles the Click event of the miAddColumn control.
        /// This function adds a new column to a feature class.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miAddColumn_Click(object sender, EventArgs e)
        {
            // The selected tree node must carry a FeatureClass; for any other Tag the as-cast
            // gives null and the click does nothing.
            FeatureClass fc = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null)
            {
                try
                {
                    // The column itself is created inside CreateColumnForm, which receives the
                    // connection, the feature class and this form as its owner.
                    CreateColumnForm f = new CreateColumnForm(Connection, fc, this);
                    f.ShowDialog(this);
                    // The collection is reset and the grid refreshed whatever the dialog returned,
                    // so a column added inside the dialog shows up; a cancelled dialog only costs
                    // a reload.
                    fc.Connection.FeatureClasses.Reset();
                    UpdateDataGridView();
                }
                catch (System.Exception ex)
                {
                    // HandleException reports whether it dealt with the error itself; only when it
                    // returns false does the generic exception dialog appear, showing the error
                    // without closing the application.
                    bool handeled = ex.HandleException(Application, miAddColumn.Text);
                    if (!handeled)
                    {
                        Dialog.ShowExceptionDialog(this, ex, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Executed when [misLVDropColumn click].
        /// This Function deletes a column from a given feature class for given column name.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void misLVDropColumn_Click(object sender, EventArgs e)
        {
            // Only the first selected row is used, even when several rows are selected.
            if (dataGridView.SelectedRows.Count > 0)
            {
                // In this view the grid's own Tag holds the feature class being shown, while each
                // row's Tag holds one of its attributes.
                FeatureClass fc = dataGridView.Tag as FeatureClass;
                if (fc != null)
                {
                    // A row whose Tag is null gives a null attribute here, and the handler then
                    // ends without asking anything.
                    Data.Attribute attribute = (Data.Attribute)dataGridView.SelectedRows[0].Tag;
                    if (attribute != null)
                    {
                        // The confirmation names both the attribute and its feature class; any
                        // answer other than Yes leaves the schema unchanged.
                        if (MessageBox.Show(String.Format(Resources.MainFormDeleteAttributeFromFeatureClass, attribute.Name, fc.Name), ProductInfo.CurrentProductName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                StateWorking();
                                // Removing the attribute from the feature class's Attributes
                                // collection is what drops the column; the grid is reloaded
                                // afterwards so the row disappears.
                                fc.Attributes.Remove(attribute);
                                StateReady();
                                UpdateDataGridView();
                            }
                            catch (System.Exception ex)
                            {
                                bool handeled = ex.HandleException(Application, dropAttributeToolStripMenuItem.Text);
                                if (!handeled)
                                {
                                    Dialog.ShowExceptionDialog(this, ex, false, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executed when [misLVEditColumn click].
        /// This Function edits a column for a given feature class and column name.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void misLVEditColumn_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                FeatureClass fc = dataGridView.Tag as FeatureClass;
                if (fc != null)
                {
                    // The attribute comes from the first selected row's Tag, in the same way as in
                    // the drop handler.
                    Data.Attribute attribute = (Data.Attribute)dataGridView.SelectedRows[0].Tag;

                    if (attribute != null)
                    {
                        try
                        {
                            EditColumnForm ecF = new EditColumnForm(Connection, fc, attribute);

                            // The edited values are copied back only when the dialog returns OK;
                            // Cancel leaves the attribute unchanged.
                            if (ecF.ShowDialog() == DialogResult.OK)
                            {
                                attribute.Caption = ecF.AttributeCaption;
                                attribute.Description = ecF.AttributeDescription;
                                
                                // An Unknown unit is stored as UnitID 0 instead of the form's unit
                                // id, so an attribute with no unit keeps 0 in its unit column.
                                if (ecF.AttributeUnit == MeasuringUnit.Unknown)
                                {
                                    attribute.UnitID = 0L;
                                }
                                else
                                {
                                    attribute.UnitID = ecF.AttributeUnitID;
                                }
                                
                                // IsFoundInTBAttribute tells whether the attribute already has a
                                // row in TB_ATTRIBUTE: if so the existing row is updated,
                                // otherwise a new metadata row is inserted by hand below.
                                if (attribute.IsFoundInTBAttribute)
                                {
                                    attribute.Update();
                                }
                                else
                                {
                                    // The attribute's Table is cast to FeatureClass to get the
                                    // class id that the new metadata row must point to; when it is
                                    // null no row is written and only the grid is refreshed.
                                    FeatureClass owningFeatureClass = (FeatureClass)attribute.Table;
                                    if (owningFeatureClass != null)
                                    {
                                        // The row is built directly on the TB_ATTRIBUTE table,
                                        // with its key taken from the TB_ATTRIBUTE_S sequence
                                        // through the provider connection.
                                        DBTable t = new DBTable((Autodesk.Map.IM.Data.Provider.Connection)this.Connection, "TB_ATTRIBUTE");
                                        Object nextId = ((Autodesk.Map.IM.Data.Provider.Connection)Connection).GetNextID("TB_ATTRIBUTE_S");
                                        Data.Row row = new Row(t, nextId);
                                        // The new row links the attribute to its owning class by
                                        // F_CLASS_ID and by its column NAME, and carries the
                                        // caption, description and unit just read from the dialog.
                                        row.Attributes["F_CLASS_ID"].Value = owningFeatureClass.ID;
                                        row.Attributes["NAME"].Value = attribute.Name;
                                        row.Attributes["CAPTION"].Value = attribute.Caption;
                                        row.Attributes["DESCRIPTION"].Value = attribute.Description;
                                        row.Attributes["UNIT_ID"].Value = attribute.UnitID;
                                        // The system flag is copied from the attribute as it is;
                                        // the dialog does not change it.
                                        row.Attributes["IS_SYSTEM"].Value = attribute.IsSystemAttribute;
                                        // InsertRow takes the row by reference.
                                        t.InsertRow(ref row);
                                        // Setting the flag makes the next edit of this attribute
                                        // go through Update instead of inserting a second
                                        // TB_ATTRIBUTE row for the same column.
                                        attribute.IsFoundInTBAttribute = true;
                                    }
                                }
                                UpdateDataGridView();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            bool handeled = ex.HandleException(Application, editAttributeToolStripMenuItem.Text);
                            if (!handeled)
                            {
                                Dialog.ShowExceptionDialog(this, ex, false, true);
                            }
                        }
                    }
                }
            }
        }

        #region Drop Topic

        /// <summary>
        /// Executed when [mi drop topic click].
        /// This Function drops the selected topic.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miDropTopic_Click(object sender, EventArgs e)
        {
            // The topic is taken from the selected tree node's Tag with an as-cast.
            Autodesk.Map.IM.Data.Topic topic = TbtTreeView.SelectedNode.Tag as Topic;

            // A topic that may not be dropped is refused with an error dialog whose details list
            // the Message of each entry returned by OwnedBy, one per line, and the handler returns
            // before any confirmation.
            if (!topic.IsAllowedToBeDropped)
            {
                TaskDialog.Show(this, String.Format(Resources.MainForm_CannotDeleteTopic_MainMessage, topic.Caption),
                    ProductInfo.CurrentProductName, Resources.MainFormDropTopicNotAllowed,
                    TaskDialogButtons.OK, TaskDialogIcons.Error, topic.OwnedBy().Select(ex => ex.Message).JoinToString("\n"), false);
                return;
            }

            // Only an explicit Yes goes on to the drop.
            if (MessageBox.Show(String.Format(Resources.MainFormReallyDeleteTopic, topic.Caption), ProductInfo.CurrentProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    StateWorking();
                    // The parent topic is captured before the tree is rebuilt, so it can be
                    // selected again once the dropped topic's node is gone; it stays null when the
                    // parent node holds something other than a Topic.
                    Topic parentTopic = null;
                    if (TbtTreeView.SelectedNode.Parent.Tag is Topic)
                        parentTopic = TbtTreeView.SelectedNode.Parent.Tag as Autodesk.Map.IM.Data.Topic;

                    // The drop runs in DropTopicBackground under a continuous status form, and the
                    // topic is passed as the only parameter, which that method reads as
                    // parameters[0].
                    StatusForm<object> f = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(DropTopicBackground));
                    f.Status = string.Format(Resources.MainFormDroppingTopic, topic.Caption);
                    f.SetParameters(topic);
                    f.ShowDialog();

                    // The tree is rebuilt and the grid reloaded whether or not the background job
                    // created or removed anything.
                    UpdateTBTree(true);
                    UpdateDataGridView();

                    // When the dropped topic had a parent topic, that parent is selected again in
                    // the Topics branch.
                    if (parentTopic != null)
                        FindObject(TopicsNode, parentTopic);
                }
                catch (System.Exception ex)
                {
                    bool handled = ex.HandleException(Application, miDropTopic.Text);

                    if (!handled)
                    {
                        Dialog.ShowExceptionDialog(this, ex, false, true);
                    }

                }
                finally
                {
                    // StateReady runs in finally, so the form leaves its working state even when
                    // the drop fails.
                    StateReady();
                }
            }

        }

        /// <summary>
        /// Drops the topic background.
        /// </summary>
        private void DropTopicBackground(Autodesk.Map.IM.Data.Util.IStatusDisplay form, params object[] parameters)
        {
            // Detaching the handler means metadata reloads raised during the removal do not run
            // it; the finally block reattaches it and calls it once directly after the drop has
            // finished.
            Connection.MetaTablesLoaded -= MetaTablesLoaded;
            Topic topic = (Topic)parameters[0];
            try
            {
                // Removing the topic from the connection's Topics collection is what drops it.
                Connection.Topics.Remove(topic);
            }
            catch (System.Exception ex)
            {
                bool handled = ex.HandleException(Application, miDropTopic.Text);
                // An exception that HandleException does not deal with is rethrown once the
                // finally block has restored the handler.
                if (!handled) throw;
            }
            finally
            {
                Connection.MetaTablesLoaded += MetaTablesLoaded;
                // The direct call with EventArgs.Empty gives the form a single metadata refresh
                // after the change, whether the removal succeeded or not.
                MetaTablesLoaded(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Create Feature Class /Create Sub Feature Class

        /// <summary>
        /// Executed when [mi create feature class sub feature class click].
        /// This Function creates a sub feature class of the selected feature class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miCreateFeatureClassSubFeatureClass_Click(object sender, EventArgs e)
        {
            // The selected feature class becomes the super class; the form is opened with a null
            // topic so that it creates a sub feature class.
            FeatureClass superFeatureClass = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (superFeatureClass != null)
            {
                FeatureClassForm form = new FeatureClassForm(Connection, (Topic)null, superFeatureClass);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        StateWorking();

                        // Creation runs in CreateFeatureClassBackground; the dialog form and an
                        // empty ObjectContainer are passed in that order, matching the casts at
                        // the start of that method.
                        StatusForm<object> dlg = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(CreateFeatureClassBackground));
                        dlg.Status = string.Format(Resources.MainFormCreatingFeatureClass, form.FeatureClassName);
                        ObjectContainer parameters = new ObjectContainer();
                        dlg.SetParameters(form, parameters);
                        dlg.ShowDialog();

                        // O stays null when creation failed and the error was already shown in a
                        // message box, so in that case the tree is not rebuilt.
                        FeatureClass fc = parameters.O as FeatureClass;
                        if (fc != null)
                        {
                            UpdateTBTree(true);
                            // After the rebuild the new class is looked up under the Topics node
                            // and selected.
                            FindObject(TopicsNode, fc);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        bool handled = ex.HandleException(Application, miCreateFeatureClassSubFeatureClass.Text);
                        if (!handled)
                        {
                            Dialog.ShowExceptionDialog(this, ex, false, true);
                        }
                    }
                    finally
                    {
                        StateReady();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the feature class background.
        /// This Function creates the Feature Class.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="parameters">The parameters.</param>
        private void CreateFeatureClassBackground(Autodesk.Map.IM.Data.Util.IStatusDisplay form, params object[] parameters)
        {
            // The parameter order is fixed by the callers: index 0 is the filled FeatureClassForm
            // and index 1 the container that receives the result.
            FeatureClassForm fcForm = (FeatureClassForm)parameters[0];
            ObjectContainer result = (ObjectContainer)parameters[1];
            Connection.MetaTablesLoaded -= MetaTablesLoaded;
            try
            {
                // The form itself creates the feature class from the values entered, and the new
                // class is handed back through the container.
                result.O = fcForm.CreateFeatureClass();
            }
            catch (FeatureClassNameAlreadyUsedException fe)
            {
                // A duplicate name, an illegal table name or a database error is shown in a
                // message box and the method returns, leaving O null; the finally block still
                // reattaches and runs the handler.
                MessageBox.Show(fe.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (IllegalTableNameException ie)
            {
                MessageBox.Show(ie.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (System.Exception ex)
            {
                // On an InvalidTriggerException the class is looked up by the name entered, so the
                // caller can still refresh the tree and select it; if HandleException deals with
                // the error, that result is kept.
                if (ex is InvalidTriggerException)
                {
                    result.O = Connection.FeatureClasses[fcForm.FeatureClassName];
                }
                bool handled = ex.HandleException(Application, miCreateFeatureClass.Text);
                // Errors that HandleException does not deal with are rethrown after the finally
                // block has restored the handler.
                if (!handled) throw;
            }
            finally
            {
                Connection.MetaTablesLoaded += MetaTablesLoaded;
                // The handler is called once directly so the form refreshes its metadata after the
                // creation attempt.
                MetaTablesLoaded(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Executed when [mi create feature class click].
        /// This Function creates the feature class for a topic.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miCreateFeatureClass_Click(object sender, EventArgs e)
        {
            // The selected node must be a topic; the form is opened with a null super class, so
            // the new class goes directly under this topic.
            Topic parentTopic = TbtTreeView.SelectedNode.Tag as Topic;
            if (parentTopic != null)
            {
                FeatureClassForm form = new FeatureClassForm(Connection, parentTopic, (FeatureClass)null);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        StateWorking();

                        // The same background method as for sub feature classes is used, with the
                        // same form and container parameter order.
                        StatusForm<object> dlg = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(CreateFeatureClassBackground));
                        dlg.Status = string.Format(Resources.MainFormCreatingFeatureClass, form.FeatureClassName);
                        ObjectContainer parameters = new ObjectContainer();
                        dlg.SetParameters(form, parameters);
                        dlg.ShowDialog();

                        FeatureClass fc = parameters.O as FeatureClass;
                        if (fc != null)
                        {
                            // Unlike the sub feature class path, this one resets the feature class
                            // collection and sets the metaTablesLoaded field before the tree is
                            // rebuilt.
                            Connection.FeatureClasses.Reset();
                            metaTablesLoaded = true;
                            UpdateTBTree(true);
                            // After the rebuild the new class is found under the Topics node and
                            // selected.
                            FindObject(TopicsNode, fc);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        bool handled = ex.HandleException(Application, miCreateFeatureClass.Text);
                        if (!handled)
                        {
                            Dialog.ShowExceptionDialog(this, ex, false, true);
                        }
                    }
                    finally
                    {
                        StateReady();
                    }
                }
            }
        }
        #endregion

        #region Drop Feature Classes
        /// <summary>
        /// Executed when [mi drop feature class click].
        /// This Function drops the selected feature class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miDropFeatureClass_Click(object sender, EventArgs e)
        {
            // Only a FeatureClass Tag on the selected tree node leads to a drop.
            FeatureClass fc = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null)
            {
                // A class that may not be dropped is refused with an error dialog listing each
                // owner message from OwnedBy, one per line, before any confirmation.
                if (!fc.IsAllowedToBeDropped)
                {
                    TaskDialog.Show(this, String.Format(Resources.MainForm_CannotDeleteFeatureClass_MainMessage, fc.Caption),
                        ProductInfo.CurrentProductName, Resources.MainFormModifyFeatureClassNotAllowed,
                        TaskDialogButtons.OK, TaskDialogIcons.Error, fc.OwnedBy().Select(ex => ex.Message).JoinToString("\n"), false);
                    return;
                }

                if (MessageBox.Show(String.Format(Resources.MainFormReallyDeleteFeatureClass, fc.Caption), ProductInfo.CurrentProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        StateWorking();
                        // The parent node's Tag is kept as a plain object so whatever the class
                        // was listed under can be selected again once its own node is gone.
                        object id = TbtTreeView.SelectedNode.Parent.Tag;
                        // The handler is unhooked around the drop and re-hooked in the finally,
                        // so it is restored even if ShowDialog throws.
                        Connection.MetaTablesLoaded -= MetaTablesLoaded;
                        // GenericBackgroundJob wraps the class's Drop method as a background job,
                        // and no parameters are passed to the status form.
                        StatusForm<object> f = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.Drop, this, null).BackgroundJob));
                        f.Status = string.Format(Resources.MainFormDroppingFeatureClass, fc.Caption);
                        f.ShowDialog();
                        // The metaTablesLoaded field is set before the tree is rebuilt and the
                        // parent object is reselected.
                        metaTablesLoaded = true;
                        UpdateTBTree(true);
                        FindObject(TopicsNode, id);
                    }
                    catch (System.Exception ex)
                    {
                        bool handled = ex.HandleException(Application, miDropFeatureClass.Text);

                        if (!handled)
                        {
                            Dialog.ShowExceptionDialog(this, ex, false, true);
                        }
                    }
                    finally
                    {
                        // Removing before adding leaves a single subscription: the removal does
                        // nothing if the handler is already detached, so after these two lines it
                        // is attached once, given it was attached at most once before.
                        Connection.MetaTablesLoaded -= MetaTablesLoaded;
                        Connection.MetaTablesLoaded += MetaTablesLoaded;
                        StateReady();
                    }
                }
            }
        }

        /// <summary>
        /// Executed when [misLVDrop feature class click].
        /// This Function drops the feature class selected in the data grid view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void misLVDropFeatureClass_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                // Here the feature class comes from the selected grid row's Tag rather than from
                // the tree.
                FeatureClass fc = dataGridView.SelectedRows[0].Tag as FeatureClass;
                if (fc != null)
                {
                    if (MessageBox.Show(String.Format(Resources.MainFormReallyDeleteFeatureClass, fc.Caption), ProductInfo.CurrentProductName,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            StateWorking();
                            // The parent topic is read before the drop, while the class object
                            // still reports it, and is selected again after the tree has been
                            // rebuilt.
                            Topic parentTopic = fc.ParentTopic;
                            // The class's Drop method runs through a GenericBackgroundJob under a
                            // continuous status form, as in the tree-based drop.
                            StatusForm<object> f = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.Drop, this, null).BackgroundJob));
                            f.Status = string.Format(Resources.MainFormDroppingFeatureClass, fc.Caption);
                            f.ShowDialog();
                            UpdateTBTree(true);
                            FindObject(TopicsNode, parentTopic);
                        }
                        catch (System.Exception ex)
                        {
                            bool handled = ex.HandleException(Application, miDropFeatureClass.Text);

                            if (!handled)
                            {
                                Dialog.ShowExceptionDialog(this, ex, false, true);
                            }
                        }
                        finally
                        {
                            StateReady();
                        }
                    }
                }
            }
        }
        #endregion

        #region Create Domain

        /// <summary>
        /// Executed when [mi create domain click].
        /// This Function shows the dialog for creating a domain.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miCreateDomain_Click(object sender, EventArgs e)
        {
            // The dialog only collects the name and caption; the domain is created here.
            CreateDomainForm form = new CreateDomainForm(Connection);
            if (form.ShowDialog() == DialogResult.OK)
            {
                Domain d = null;
                bool success = false;
                try
                {
                    // A new Domain is built from the entered name and caption and added to the
                    // connection's Domains collection.
                    d = new Domain(Connection, form.DomainName, form.DomainCaption);
                    Connection.Domains.Add(d);
                    // Success is confirmed by looking the domain up again by name: a null result
                    // leaves success false and the tree untouched.
                    Domain check = Connection.Domains[form.DomainName];
                    success = check != null;
                }
                catch (System.Exception ex)
                {
                    bool handled = ex.HandleException(Application, miCreateDomain.Text);

                    if (!handled)
                    {
                        Dialog.ShowExceptionDialog(this, ex, false, true);
                    }
                }
                // This runs outside the try block, so an exception, which leaves success false,
                // skips the refresh.
                if (success)
                {
                    UpdateTBTree(true);
                    // The new domain is selected under the Domains node after the rebuild.
                    FindObject(DomainsNode, d);
                }

            }
        }

        #endregion

        #region Create Topic

        /// <summary>
        /// Executed when [mi create topic click].
        /// This Function creates the topic.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miCreateTopic_Click(object sender, EventArgs e)
        {
            // The selected node's Topic becomes the parent of the new topic; for any other Tag it
            // is null and is passed to the dialog as it is.
            Autodesk.Map.IM.Data.Topic superTopic = TbtTreeView.SelectedNode.Tag as Topic;

            CreateTopicForm form = new CreateTopicForm(Connection, superTopic);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // StateWorking is entered before the try block and left in its finally block, so
                // the form returns to ready even when creation throws.
                StateWorking();
                Topic top = null;
                try
                {
                    // The dialog creates the topic itself; top stays null when it throws.
                    top = form.CreateTopic();
                }
                catch (System.Exception ex)
                {
                    bool handled = ex.HandleException(Application, miCreateTopic.Text);

                    if (!handled)
                    {
                        Dialog.ShowExceptionDialog(this, ex, false, true);
                    }
                }
                finally
                {
                    StateReady();
                }
                // The tree is rebuilt and the new topic selected only when creation returned a
                // topic.
                if (top != null)
                {
                    UpdateTBTree(true);
                    FindObject(TopicsNode, top);
                }
            }
        }
        #endregion

        #region Create Intersection


        /// <summary>
        /// Executed when [mi create intersection click].
        /// This Function creates the intersection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miCreateIntersection_Click(object sender, EventArgs e)
        {
            // The intersection dialog collects all settings, and creation starts only on OK.
            CreateIntersectionForm form = new CreateIntersectionForm(Connection);
            if (form.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    StateWorking();

                    // Creation runs in CreateIntersectionBackground; the dialog form and an empty
                    // container are passed in that order.
                    StatusForm<object> dlg = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(CreateIntersectionBackground));
                    dlg.Status = string.Format(Resources.MainFormCreatingIntersection, form.IntersectionName);
                    ObjectContainer parameters = new ObjectContainer();
                    dlg.SetParameters(form, parameters);
                    dlg.ShowDialog();

                    // A null result, after a failure that HandleException dealt with, skips the
                    // tree refresh.
                    Intersection fc = parameters.O as Intersection;
                    if (fc != null)
                    {
                        UpdateTBTree(true);
                        // The new intersection is selected under the Intersection node.
                        FindObject(IntersectionNode, fc);
                    }
                }
                catch (System.Exception ex)
                {
                    bool handled = ex.HandleException(Application, miCreateIntersection.Text);
                    if (!handled)
                    {
                        Dialog.ShowExceptionDialog(this, ex, false, true);
                    }
                }
                finally
                {
                    StateReady();
                }
            }
        }

        /// <summary>
        /// Creates the intersection from the dialog's values and stores it in the container at
        /// parameters[1]. Instead of detaching MetaTablesLoaded, it clears
        /// UpdateTreeAfterMetaTablesLoaded while the intersection is added and sets it back in
        /// finally, whether the add succeeds or fails.
        /// </summary>
        private void CreateIntersectionBackground(IStatusDisplay form, params object[] parameters)
        {
            CreateIntersectionForm icF = (CreateIntersectionForm)parameters[0];
            ObjectContainer result = (ObjectContainer)parameters[1];
            UpdateTreeAfterMetaTablesLoaded = false;
            try
            {
                // An empty or null caption falls back to the name: with IntersectionCaption null
                // and IntersectionName "Roads_Parcels", the caption passed on is "Roads_Parcels";
                // the result feature class caption falls back the same way.
                string caption = String.IsNullOrEmpty(icF.IntersectionCaption) ? icF.IntersectionName : icF.IntersectionCaption;
                string fcCaption = String.IsNullOrEmpty(icF.IntersectionFCCaption) ? icF.IntersectionFCName : icF.IntersectionFCCaption;

                // The source feature classes are passed by name, together with their where
                // clauses, the adjustment tolerance and exclusion clause, the job ids and states,
                // the update statements and the buffer selection, in the order the Add method
                // takes them.
                result.O = Connection.Intersections.Add(icF.IntersectionName, caption, icF.PrimaryFC.Name,
                                                            icF.SecondaryFC.Name, icF.IntersectionFCName, fcCaption,
                                                            icF.WhereClausePrimFC, icF.WhereClauseSecFC, icF.AdjustSecondFC, 
                                                            icF.ToleranceAdjustAreaNominal, icF.WhereClauseExcludeAdjust, 
                                                            icF.PrimJobID, icF.SecJobID, icF.StoreGeometry,
                                                            icF.JobStates, icF.PrimUpdateStatement, icF.SecUpdateStatement, icF.BufferSelectionPrimFC);
            }
            catch (System.Exception ex)
            {
                bool handled = ex.HandleException(Application, miCreateIntersection.Text);
                // Errors that HandleException does not deal with are rethrown after the finally
                // block has set the flag back.
                if (!handled) throw;
            }
            finally
            {
                UpdateTreeAfterMetaTablesLoaded = true;
            }

        }

        /// <summary>
        /// Executed when [mi drop intersection click].
        /// This Function drops the intersection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void miDropIntersection_Click(object sender, EventArgs e)
        {
            // The Tag is cast directly to Intersection; a node with a null Tag skips the handler.
            Intersection sel = (Intersection)TbtTreeView.SelectedNode.Tag;
            if (sel != null)
            {
                // The confirmation shows the intersection's name, and only Yes goes on to the
                // drop.
                if (MessageBox.Show(String.Format(Resources.MainFormReallyDropIntersection, sel.Name), ProductInfo.CurrentProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        StateWorking();

                        // The intersection's Drop method runs through a GenericBackgroundJob under
                        // a continuous status form, with no parameters.
                        StatusForm<object> dlg = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(sel.Drop, this, null).BackgroundJob));
                        dlg.Status = string.Format(Resources.MainFormDroppingIntersection, sel.Name);

                        dlg.ShowDialog();
                        // Because the dropped intersection no longer exists, nothing is
                        // reselected; the Intersection node is simply expanded after the rebuild.
                        UpdateTBTree(true);
                        IntersectionNode.Expand();
                    }
                    catch (System.Exception ex)
                    {
                        bool handled = ex.HandleException(Application, miDropIntersection.Text);
                        if (!handled)
                        {
                            Dialog.ShowExceptionDialog(this, ex, false, true);
                        }
                    }
                    finally
                    {
                        StateReady();
                    }
                }
            }
        }
        #endregion
    }
}
