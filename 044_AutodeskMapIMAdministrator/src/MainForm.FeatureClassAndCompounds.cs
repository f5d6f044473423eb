/*
 * Handles the main window's commands for feature classes, compound triggers, domain and attribute
 * grids, and job history cleanup. Click handlers read the selected tree node or the grid's Tag and
 * ask the user to confirm. Long tasks run in a worker method behind a modal StatusForm, framed by
 * StateWorking and StateReady. After trigger changes the cached RuleBases list is reset, and after
 * a successful feature class edit the FeatureClasses list is reset and the tree rebuilt. Job
 * purging passes its input and results through a PurgeJobData object shared between the click
 * handler and its worker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.ExceptionDialog;
using ListView = System.Windows.Forms.ListView;
using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Das Hauptfenster der Administrator-Anwendung.
    /// </summary>
    public partial class MainForm : TBTreeForm
    {
        #region Private Methods
        /// <summary>
        /// Turns off the compound trigger for the selected feature class. The call goes to its
        /// CompoundChildFeatureClass, not to the selected class. Nothing happens when the selected
        /// node is not a feature class or has no compound child.
        /// </summary>
        private void miDisableCompoundTrigger_Click(object sender, EventArgs e)
        {
            if (TbtTreeView.SelectedNode.Tag is Autodesk.Map.IM.Data.FeatureClass)
            {
                FeatureClass featureClass = (Autodesk.Map.IM.Data.FeatureClass)TbtTreeView.SelectedNode.Tag;
                if (featureClass.CompoundChildFeatureClass != null)
                {
                    try
                    {
                        // The busy state is entered inside the try so that the finally block
                        // always restores it with StateReady, even when the status form throws.
                        StateWorking();

                        // A continuous status form shows no countable progress. It runs the
                        // child's DisableCompoundTrigger through GenericBackgroundJob, and
                        // ShowDialog blocks until that job ends.
                        StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(
                            new GenericBackgroundJob(
                                featureClass.CompoundChildFeatureClass.DisableCompoundTrigger, this).BackgroundJob));
                        statusForm.Status = string.Format(Properties.Resources.MainFormDisableCompoundTriggerInFeatureClass, featureClass.Caption);
                        statusForm.ShowDialog();

                        ((MetaDataList<RuleBase>)Connection.RuleBases).Reset();
                        // The return still runs the finally block, so StateReady is reached on
                        // success as well as on failure.
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        // HandleException gets the first chance to deal with the error, labelled
                        // with the menu text. The generic exception dialog appears only when it
                        // returns false.
                        if (!ex.HandleException(Application, miDisableCompoundTrigger.Text))
                            ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                    }
                    finally
                    {
                        StateReady();
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the attribute context menu opens and which of its entries are enabled.
        /// Entries are found by position, with index 0 as delete and index 1 as create, so
        /// reordering the menu items changes the result. When the grid's Tag is not a FeatureClass,
        /// nothing is changed and the menu opens as it is.
        /// </summary>
        private void cmsLVAttributes_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (dataGridView.Tag is FeatureClass)
            {
                FeatureClass featureClass = (FeatureClass)dataGridView.Tag;
                if (featureClass != null)
                {
                    if (dataGridView.SelectedRows.Count > 0 && dataGridView.SelectedRows[0].Tag is Autodesk.Map.IM.Data.Attribute)
                    {
                        Autodesk.Map.IM.Data.Attribute attribute = (Autodesk.Map.IM.Data.Attribute)dataGridView.SelectedRows[0].Tag;
                        if (attribute != null)
                        {
                            // Both entries are first re-enabled, because they keep the state left
                            // by the previous opening.
                            ToolStripItem deleteMenuItem = cmsLVAttributes.Items[0];
                            ToolStripItem createMenuItem = cmsLVAttributes.Items[1];
                            if (deleteMenuItem != null && createMenuItem != null)
                            {
                                deleteMenuItem.Enabled = true;
                                createMenuItem.Enabled = true;
                                // If the feature class has no table behind it, both entries stay
                                // disabled. Otherwise a system attribute disables only create and
                                // leaves delete enabled.
                                if (featureClass.TableDoesNotExist)
                                {
                                    deleteMenuItem.Enabled = false;
                                    createMenuItem.Enabled = false;
                                }
                                else
                                {
                                    if (attribute.IsSystemAttribute)
                                    {
                                        createMenuItem.Enabled = false;
                                    }
                                }
                            }
                        }
                    }
                    // Do not show menu if there aren't any attributes in the attribute list view.
                    else
                    {
                        // Reached when no row is selected or the first selected row is not tagged
                        // with an Attribute. Setting Cancel stops the menu from opening.
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the domain entries whose rows contain selected cells, after a yes/no
        /// confirmation. The grid's Tag must hold the Domain, and each row's Tag must hold its
        /// DomainEntry.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0 &&
                    MessageBox.Show(Properties.Resources.DeleteSelectedDomainValues, Properties.Resources.DeleteSelectedDomainValuesTitle, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    Domain domain = (Domain)dataGridView.Tag;
                    // The loop walks cells rather than rows, so one row can be visited several
                    // times. The Contains check makes the second and later removal of the same
                    // entry a no-op. For example, three selected cells in one row remove that
                    // entry once.
                    foreach (DataGridViewCell dgvc in dataGridView.SelectedCells)
                    {
                        DataGridViewRow dgvr = dataGridView.Rows[dgvc.RowIndex];
                        DomainEntry domainEntry = (DomainEntry)dgvr.Tag;
                        if (domainEntry != null && domain.Entries.Contains(domainEntry))
                        {
                            domain.Entries.Remove(domainEntry);
                        }
                    }
                    // The grid is rebuilt from the domain afterwards, so removed rows vanish only
                    // at this point and not one by one inside the loop.
                    UpdateDataGridView();
                }
                catch (System.Exception ex)
                {
                    if (!ex.HandleException(Application, deleteToolStripMenuItem.Text))
                    {
                        ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                    }
                }
            }
        }


        /// <summary>
        /// Appends a grid row for a new domain entry and adds a matching DomainEntry to the grid's
        /// Domain. A Tag that is not a Domain makes the cast throw, and that exception goes to the
        /// catch below.
        /// </summary>
        private void createToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Domain domain = (Domain)dataGridView.Tag;
                if (domain != null)
                {
                    // The new row starts with the next free key from GetNextFreeIdDomain, empty
                    // value and short value, and active set to true. Rows.Add returns the index of
                    // the new row.
                    int id = dataGridView.Rows.Add(GetNextFreeIdDomain(domain), String.Empty, String.Empty, true);
                    DataGridViewRow dgvr = dataGridView.Rows[id];
                    // Put cursor directly on the value field for neater editing
                    dataGridView.CurrentCell = dataGridView.Rows[id].Cells[GRID_COL_DOMAIN_VALUE];

                    // The entry is built from the cells' edited formatted values, so it holds the
                    // defaults just placed in the row. Text typed into the row later is not read
                    // here.
                    long key = Convert.ToInt64(dgvr.Cells[GRID_COL_DOMAIN_KEY].EditedFormattedValue);
                    string domValue = (string)dgvr.Cells[GRID_COL_DOMAIN_VALUE].EditedFormattedValue;
                    string domShortVal = (string)dgvr.Cells[GRID_COL_DOMAIN_SHORTVAL].EditedFormattedValue;
                    bool active = (bool)dgvr.Cells[GRID_COL_DOMAIN_ACTIVE].EditedFormattedValue;
                    // The fourth constructor argument is passed as an empty string. The short
                    // value is set separately afterwards from its own cell.
                    DomainEntry entry = new DomainEntry(domain, key, domValue, "", active);
                    entry.ShortValue = domShortVal;
                    domain.Entries.Add(entry);
                    // The row's Tag links it to its entry, and deleteToolStripMenuItem_Click
                    // relies on that link to find what to remove.
                    dgvr.Tag = entry;
                    // DomainValue's are immutable after creation, therefore make the key field read-only
                    dgvr.Cells[GRID_COL_DOMAIN_KEY].ReadOnly = true;
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.HandleException(Application, createToolStripMenuItem.Text))
                {
                    ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                }
            }
        }

        /// <summary>
        /// Opens FeatureClassForm for the selected feature class and, on OK, copies the edited
        /// settings back, saves them with Update and refreshes the tree. If Update returns false,
        /// the follow-up steps are skipped and the tree is not rebuilt.
        /// </summary>
        private void miEditFeatureClass_Click(object sender, EventArgs e)
        {
            if (TbtTreeView.SelectedNode.Tag is FeatureClass)
            {
                try
                {
                    FeatureClass featureClass = (Autodesk.Map.IM.Data.FeatureClass)TbtTreeView.SelectedNode.Tag;
                    if (featureClass != null)
                    {
                        FeatureClassForm form = new FeatureClassForm(Connection, featureClass);
                        // The job buffer field is shown only for job-enabled classes that allow a
                        // perimeter feature class. The same condition guards the copy of those
                        // values further down.
                        form.gsControl.ShowJobBuffer = featureClass.IsJobEnabled && featureClass.PerimeterFeatureClassAllowed;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            bool anyPerimeterChanged = false;
                            featureClass.Caption = form.FeatureClassCaption;
                            // ReadOnly is only cascaded when it actually changed. Each child in
                            // the hierarchy is updated in the database straight away, while the
                            // edited class itself is saved later by Update.
                            if (featureClass.ReadOnly != form.ReadOnly)
                            {
                                featureClass.ReadOnly = form.ReadOnly;
                                SetChildFeatureClassesReadOnly(featureClass, featureClass.ReadOnly);
                            }

                            featureClass.UserDefinedElevation = form.UserDefinedElevation;
                            featureClass.UserDefinedOrientation = form.UserDefinedOrienation;

                            if (featureClass.IsJobEnabled && featureClass.PerimeterFeatureClassAllowed)
                            {
                                // anyPerimeterChanged is set only when both perimeter assignments
                                // succeed. Later it decides whether old perimeters are removed.
                                try
                                {
                                    featureClass.JobBuffer = form.JobBuffer;
                                    featureClass.PerimeterFeatureClassID = form.PerimeterFeatureClassID;
                                    anyPerimeterChanged = true;
                                }
                                catch (JobPerimeterRuleDefinitonNotFoundException)
                                {
                                    // A missing perimeter rule is reported in a message box and
                                    // editing continues. The rest of the settings are still
                                    // applied and saved.
                                    GenericDelegate del = () => MessageBox.Show(
                                        string.Format(
                                            CultureInfo.CurrentCulture,
                                            Properties.Resources
                                            .ExceptionMessageThePerimeterFeatureRuleOnFeatureClass0CannotBeFound,
                                            featureClass.Caption),
                                        ProductInfo.CurrentProductName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

                                    // Invoke runs the message box through the form's own thread.
                                    Invoke(del);
                                }
                            }
                            // Point classes also carry default point number and
                            // reliability/accuracy attributes. For each group, the checkbox state
                            // is compared with what exists, and the group is added or removed only
                            // when the two differ.
                            if (featureClass.Type == FeatureClassType.Point)
                            {
                                // Check if the checkbox 'PointNumberAttribute' has been enabled or disabled.
                                if (form.pointFeatureClassSettingsControl.PointnumberAttribute && !featureClass.DefaultPointNumberAttributeDefined)
                                {
                                    featureClass.AddDefaultPointNumberAttribute();
                                }
                                else if (!form.pointFeatureClassSettingsControl.PointnumberAttribute && featureClass.DefaultPointNumberAttributeDefined)
                                {
                                    featureClass.RemoveDefaultPointNumberAttribute();
                                }

                                // Check if new reliability and accuracy attributes must be added.
                                if (form.pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes && !featureClass.DefaultReliabilityAndAccuracyAttributesDefined)
                                {
                                    // Adding the reliability and accuracy attributes runs as a
                                    // background job. StateWorking is called inside the try, so
                                    // the finally always pairs it with StateReady.
                                    try
                                    {
                                        this.StateWorking();

                                        // disable MetaTablesLoaded handling to prevent unintended
                                        // reloading of MetaObjects
                                        Connection.MetaTablesLoaded -= MetaTablesLoaded;

                                        // The continuous status form blocks until
                                        // AddDefaultReliabilityAndAccuracyAttributes has finished.
                                        StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(
                                            new GenericBackgroundJob(featureClass.AddDefaultReliabilityAndAccuracyAttributes, this).BackgroundJob));
                                        statusForm.Status = Properties.Resources.MainFormAddingReliabilityAndAccuracyAttributes;
                                        statusForm.ShowDialog();
                                    }
                                    finally
                                    {
                                        // The finally block subscribes the MetaTablesLoaded
                                        // handler again and sets metaTablesLoaded to true, whether
                                        // or not the job succeeded. The handler must have been
                                        // removed above first, or it would end up attached twice.
                                        this.StateReady();

                                        // enable MetaTablesLoaded handling
                                        Connection.MetaTablesLoaded += MetaTablesLoaded;
                                        metaTablesLoaded = true;
                                    }
                                }
                                // Check if reliability and accuracy attributes must be deleted.
                                else if (!form.pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes && featureClass.DefaultReliabilityAndAccuracyAttributesDefined)
                                {
                                    // Removal mirrors the add branch: the same busy state, the
                                    // same pause of the MetaTablesLoaded handler and the same
                                    // restore in finally.
                                    try
                                    {
                                        this.StateWorking();

                                        // disable MetaTablesLoaded handling to prevent unintended
                                        // reloading of MetaObjects
                                        Connection.MetaTablesLoaded -= MetaTablesLoaded;

                                        StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(
                                            new GenericBackgroundJob(featureClass.RemoveDefaultReliabilityAndAccuracyAttributes, this).BackgroundJob));
                                        statusForm.Status = Properties.Resources.MainFormDeletingReliabilityAndAccuracyAttributes;
                                        statusForm.ShowDialog();
                                    }
                                    finally
                                    {
                                        this.StateReady();

                                        // enable MetaTablesLoaded handling
                                        Connection.MetaTablesLoaded += MetaTablesLoaded;
                                        metaTablesLoaded = true;
                                    }
                                }

                                // This assignment runs after the earlier one from
                                // form.UserDefinedOrienation. For point classes, the point
                                // settings control's value is the one that remains.
                                if (featureClass.UserDefinedOrientation != form.pointFeatureClassSettingsControl.UserDefinedOrientation)
                                {
                                    featureClass.UserDefinedOrientation = form.pointFeatureClassSettingsControl.UserDefinedOrientation;
                                }
                            }

                            // Each group of geometry settings is copied only when its checkbox in
                            // gsControl is checked. Unchecked groups keep the feature class's
                            // current values.
                            featureClass.CoordinateSystem = form.gsControl.CoordinateSystem;
                            if (form.gsControl.ToleranceAndBufferChecked)
                            {
                                featureClass.Tolerance = form.gsControl.Tolerance;
                                if (featureClass.IsJobEnabled)
                                {
                                    // When tolerance and buffer are checked on a job-enabled
                                    // class, this overwrites the JobBuffer set from form.JobBuffer
                                    // in the perimeter block above. The gsControl value is the one
                                    // saved.
                                    featureClass.JobBuffer = form.gsControl.JobBuffer;
                                }
                            }
                            if (form.gsControl.DimensionChecked)
                            {
                                featureClass.Dimensions = form.gsControl.Dimensions;
                            }
                            if (form.gsControl.SpatialRelateSettingsChecked)
                            {
                                featureClass.SpatialMask = form.gsControl.SpatialMask;
                            }
                            if (form.gsControl.XCoordChecked)
                            {
                                featureClass.MinX = form.gsControl.MinX;
                                featureClass.MaxX = form.gsControl.MaxX;
                            }
                            if (form.gsControl.YCoordChecked)
                            {
                                featureClass.MinY = form.gsControl.MinY;
                                featureClass.MaxY = form.gsControl.MaxY;
                            }
                            if (form.gsControl.ZCoordChecked)
                            {
                                featureClass.MinZ = form.gsControl.MinZ;
                                featureClass.MaxZ = form.gsControl.MaxZ;
                            }
                            featureClass.Representation = form.Representation;
                            // Everything below runs only if Update reports success: the perimeter
                            // cleanup, the spatial metadata, the cache reset and the tree rebuild.
                            if (featureClass.Update())
                            {
                                if (anyPerimeterChanged)
                                {
                                    // Old perimeters are removed only when new perimeter settings
                                    // were applied in this edit.
                                    Connection.Jobs.RemoveOldPerimeters();
                                }
                                // Attribute tables get no
                                // spatial metadata row.
                                if (!featureClass.IsAttributeTable)
                                {
                                    // insertion or update of the class's spatial metadata row,
                                    // skipped for attribute tables
                                    featureClass.InsertOrUpdateSpatialMetaData();
                                }
                                // The FeatureClasses list is reset before UpdateTBTree, so the
                                // rebuilt tree shows the saved values. FindObject then selects the
                                // edited class again under the topics node.
                                Connection.FeatureClasses.Reset();
                                UpdateTBTree(true);

                                FindObject(this.TopicsNode, featureClass);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!ex.HandleException(Application, miEditFeatureClass.Text))
                    {
                        ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Sets ReadOnly on every descendant, depth first. Each child is saved with its own Update
        /// before its children are handled. For example, in a chain A &gt; B &gt; C, starting at A
        /// sets and saves B, then C. A is not touched here.
        /// </summary>
        private static void SetChildFeatureClassesReadOnly(FeatureClass featureClass, bool readOnly)
        {
            foreach (FeatureClass childFeatureClass in featureClass.ChildFeatureClasses)
            {
                childFeatureClass.ReadOnly = readOnly;
                childFeatureClass.Update();
                SetChildFeatureClassesReadOnly(childFeatureClass, readOnly);
            }
        }

        /// <summary>
        /// Runs BuildCompounds on every feature class that has a compound child, after the user
        /// confirms. Progress is counted per feature class.
        /// </summary>
        private void miBuildCompounds_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.MainFormReallyBuildCompoundsInAllFeatureClasses, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.StateWorking();

                try
                {
                    // start a StatusForm that starts the test workload
                    StatusForm<object> form = new StatusForm<object>(BuildCompoundsBackground);
                    // The cancel button is disabled and the thread is not aborted, so the worker
                    // always runs to the end of its loop unless the user stops it from the
                    // continue prompt.
                    form.CancelButtonEnabled = false;
                    form.AbortThreadOnCancel = false;
                    // The maximum equals the total number of feature classes. The worker steps
                    // once per class, including classes it skips, so the bar reaches the end.
                    form.Maximum = Connection.FeatureClasses.Count;
                    form.ShowDialog();
                }
                catch (System.Exception ex)
                {
                    // Errors are reported under the text of the miBuildCompoundSurfaces menu item.
                    if (!ex.HandleException(Application, miBuildCompoundSurfaces.Text))
                        ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                }
                finally
                {
                    this.StateReady();
                }
            }
        }

        /// <summary>
        /// Does the actual work in a background <see cref="Thread"/>.
        /// </summary>
        /// <param name="form">displays status of the workload in a <see cref="StatusForm"/></param>
        /// <param name="parameters">parameters passed to the workload</param>
        private void BuildCompoundsBackground(IStatusDisplay form, params object[] parameters)
        {
            // Loops over the connection's feature classes. Classes without a compound child are
            // skipped but still counted as a step.
            foreach (FeatureClass featureClass in Connection.FeatureClasses)
            {
                try
                {
                    if (featureClass.CompoundChildFeatureClass != null)
                    {
                        form.Status = string.Format(Properties.Resources.MainFormBuildingCompoundsInFeatureClass, featureClass.Caption);
                        featureClass.BuildCompounds();
                    }
                }
                catch (DatabaseException ex)
                {
                    // When building fails for one class, the user is asked whether to go on. Any
                    // answer other than Yes ends the whole run, and the finally block still counts
                    // the failed class as a step.
                    if (DialogResult.Yes != MessageBox.Show(string.Format(Properties.Resources.ContinueAfterFeatureClassFailureQuestion, featureClass.Caption, ex.Message), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        return;
                }
                finally
                {
                    form.PerformStep();
                }

                // CancelRequested is checked only after a class is finished, so a running
                // BuildCompounds call is never interrupted.
                if (form.CancelRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Enables the compound trigger of every feature class that has a compound child, then
        /// resets the cached rule bases.
        /// </summary>
        private void miEnableAllCompoundTriggers_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.MainFormReallyEnableCompoundsTriggersInFeatureClasses, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.StateWorking();

                try
                {
                    // start a StatusForm that starts the test workload
                    StatusForm<object> form = new StatusForm<object>(EnableAllCompoundTriggersBackground);
                    form.CancelButtonEnabled = false;
                    form.AbortThreadOnCancel = false;
                    form.Maximum = Connection.FeatureClasses.Count;
                    form.ShowDialog();

                    ((MetaDataList<RuleBase>)Connection.RuleBases).Reset();
                }
                catch (System.Exception ex)
                {
                    if (!ex.HandleException(Application, miEnableAllCompoundTriggers.Text))
                        ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                }
                finally
                {
                    this.StateReady();
                }
            }
        }

        /// <summary>
        /// Does the actual work in a background <see cref="Thread"/>.
        /// </summary>
        /// <param name="form">displays status of the workload in a <see cref="StatusForm"/></param>
        /// <param name="parameters">parameters passed to the workload</param>
        private void EnableAllCompoundTriggersBackground(IStatusDisplay form, params object[] parameters)
        {
            // The trigger is enabled on CompoundChildFeatureClass. The status text and the error
            // caption name the child's caption, not the parent's.
            foreach (FeatureClass featureClass in Connection.FeatureClasses)
            {
                try
                {
                    if (featureClass.CompoundChildFeatureClass != null)
                    {
                        form.Status = string.Format(Properties.Resources.MainFormEnableCompoundTriggerInFeatureClass, featureClass.CompoundChildFeatureClass.Caption);
                        featureClass.CompoundChildFeatureClass.EnableCompoundTrigger();
                    }
                }
                catch (IndustryModelException ex)
                {
                    // Unlike the build and disable routines, a failure here is shown as an error
                    // and the loop moves on to the next class without asking. Only
                    // IndustryModelException is caught in this way.
                    MessageBox.Show(this, ex.Message, String.Format(Properties.Resources.MainFormEnableCompoundTriggerInFeatureClass, featureClass.CompoundChildFeatureClass.Caption), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    form.PerformStep();
                }

                if (form.CancelRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Disables the compound trigger of every feature class that has a compound child, then
        /// resets the cached rule bases, mirroring miEnableAllCompoundTriggers_Click.
        /// </summary>
        private void miDisableAllCompoundTriggers_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.MainFormReallyDisableCompoundsTriggersInFeatureClasses, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.StateWorking();

                try
                {
                    // start a StatusForm that starts the test workload
                    StatusForm<object> form = new StatusForm<object>(DisableAllCompoundTriggersBackground);
                    form.CancelButtonEnabled = false;
                    form.AbortThreadOnCancel = false;
                    form.Maximum = Connection.FeatureClasses.Count;
                    form.ShowDialog();

                    ((MetaDataList<RuleBase>)Connection.RuleBases).Reset();
                }
                catch (System.Exception ex)
                {
                    if (!ex.HandleException(Application, miDisableAllCompoundTriggers.Text))
                        ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                }
                finally
                {
                    this.StateReady();
                }
            }
        }

        /// <summary>
        /// Does the actual work in a background <see cref="Thread"/>.
        /// </summary>
        /// <param name="form">displays status of the workload in a <see cref="StatusForm"/></param>
        /// <param name="parameters">parameters passed to the workload</param>
        private void DisableAllCompoundTriggersBackground(IStatusDisplay form, params object[] parameters)
        {
            // A DatabaseException on one class lets the user choose whether to continue. Declining
            // stops the loop early.
            foreach (FeatureClass featureClass in Connection.FeatureClasses)
            {
                try
                {
                    if (featureClass.CompoundChildFeatureClass != null)
                    {
                        form.Status = string.Format(Properties.Resources.MainFormDisableCompoundTriggerInFeatureClass, featureClass.CompoundChildFeatureClass.Caption);
                        featureClass.CompoundChildFeatureClass.DisableCompoundTrigger();
                    }
                }
                catch (DatabaseException ex)
                {
                    if (DialogResult.Yes != MessageBox.Show(string.Format(Properties.Resources.ContinueAfterFeatureClassFailureQuestion, featureClass.Caption, ex.Message), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        return;
                }
                finally
                {
                    form.PerformStep();
                }

                if (form.CancelRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Creates auto labels for one feature class. Any other number of parameters does nothing.
        /// </summary>
        private void WorkerThreadCreateAutoLabels(IStatusDisplay form, params FeatureClass[] parameters)
        {
            // Check if exactly one FeatureClass is given
            if (parameters.Length == 1)
            {
                try
                {
                    parameters[0].CreateAutoLabels();
                }
                catch (System.Exception ex)
                {
                    // An error that HandleException does not deal with is thrown again, so it
                    // reaches whoever runs this worker.
                    if (!ex.HandleException(Application, miCreateAutoLabelsInFeatureClass.Text))
                        throw;
                }
            }
        }

        /// <summary>
        /// Deletes historic jobs older than a date picked by the user. The method first finds them,
        /// then asks for confirmation, then purges them in a StatusForm worker and finally reports
        /// the outcome.
        /// </summary>
        void miEraseJobHistory_Click(object sender, EventArgs e)
        {
            MonthCalendarForm monthCalendarDialog = new MonthCalendarForm();
            monthCalendarDialog.Text = Properties.Resources.MainFormDeleteJobsBefore;
            // Checking, whether the user wants to continue erasing or not.
            if (DialogResult.OK == monthCalendarDialog.ShowDialog())
            {
                string dialogCaption = Properties.Resources.MainFormDeleteHistoricJobs;
                // Search jobs to be deleted.
                bool jobsCouldNotBeChecked;
                // Returns the jobs that qualify. The out flag is set when some job metadata could
                // not be checked.
                ICollection jobsToBeDeleted = Connection.Jobs.GetHistoricJobsOlderThan(
                    monthCalendarDialog.SelectedDate, out jobsCouldNotBeChecked);

                // Unreadable job metadata makes the method ask whether to continue. Button2, which
                // is Cancel, is the default, and anything but OK ends the method.
                if (jobsCouldNotBeChecked &&
                    DialogResult.OK != MessageBox.Show(
                                            Properties.Resources.MainFormJobMetaDataIsIncorrect,
                                            dialogCaption,
                                            MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Error,
                                            MessageBoxDefaultButton.Button2))
                {
                    return;
                }
                // Found some jobs, at least 1.
                if (jobsToBeDeleted.Count > 0)
                {
                    // The confirmation text includes the number of jobs found and the
                    // TB_JOB_VERSION table name.
                    string dialogText = string.Format(Properties.Resources.MainFormJobsFoundAreErasable, jobsToBeDeleted.Count, "TB_JOB_VERSION");
                    if (DialogResult.Yes == MessageBox.Show(dialogText, dialogCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        // PurgeJobData carries the job list to PurgeJobs_Background and brings
                        // back OperationSucceeded and PurgedJobIds. The method reads these fields
                        // after the dialog closes.
                        StatusForm<PurgeJobData> progressForm = new StatusForm<PurgeJobData>(PurgeJobs_Background);
                        progressForm.Maximum = jobsToBeDeleted.Count;
                        progressForm.SetParameters(new PurgeJobData(jobsToBeDeleted));
                        try
                        {
                            // The field holds the running progress form only while the dialog is
                            // open. The finally block clears it again.
                            _purgeJobProgressForm = progressForm;
                            progressForm.ShowDialog();
                        }
                        catch (StatusFormException sfe)
                        {
                            // Worker exceptions arrive wrapped in a StatusFormException. Locked
                            // job tables and failed purges each get their own message and end the
                            // method before the success check. Any other inner exception falls
                            // through to that check.
                            if (sfe.InnerException is JobTablesLockedException)
                            {
                                MessageBox.Show(
                                    Properties.Resources.MainFormUsersLockSystemTables
                                    , dialogCaption
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Information);
                                return;
                            }
                            else if (sfe.InnerException is PurgeJobFailedException)
                            {
                                StringBuilder failedJobNames = new StringBuilder();
                                foreach (Job job in ((PurgeJobFailedException)sfe.InnerException).Jobs)
                                {
                                    failedJobNames.Append(job.Name).Append(", ");
                                }

                                // The loop adds ", " after every name, so the last two characters
                                // are trimmed. For example, jobs A and B give "A, B, ", which
                                // becomes "A, B". With no jobs the builder stays empty and nothing
                                // is trimmed.
                                if (failedJobNames.Length > 0)
                                {
                                    failedJobNames.Length -= 2;
                                }

                                MessageBox.Show(
                                    string.Format(Properties.Resources.MainFormJobsCannotBeDeleted, failedJobNames.ToString())
                                    , dialogCaption
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Error);
                                return;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            if (!ex.HandleException(Application, miEraseJobHistory.Text))
                                ExceptionDialog.Dialog.ShowExceptionDialog(this, ex);
                        }
                        finally
                        {
                            _purgeJobProgressForm = null;
                        }
                        // A failed run with some purged IDs reports how many jobs were deleted
                        // before the failure. A failed run with none names the database
                        // maintenance plug-in.
                        if (!progressForm.Parameters[0].OperationSucceeded)
                        {
                            ICollection purgedJobs = progressForm.Parameters[0].PurgedJobIds;
                            if (purgedJobs.Count != 0)
                            {
                                MessageBox.Show(
                                    string.Format(Properties.Resources.MainFormErasingFeatureHistoryFailed, purgedJobs.Count)
                                    , dialogCaption
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Error);
                            }
                            else
                            {
                                MessageBox.Show(
                                    string.Format(Properties.Resources.MainFormErasingFeatureHistoryFailedNoneCompleted, PlugInInfo.DBMaintenanceName)
                                    , dialogCaption
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Error);
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show(
                        Properties.Resources.MainFormNoJobFoundWhichIsDeletable
                        , dialogCaption
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Runs on the status form's worker and fills parameters[0] with the outcome. The
        /// PurgeJobInfo and JobDeleted handlers are attached only for the length of the purge.
        /// </summary>
        private void PurgeJobs_Background(IStatusDisplay progressForm, params PurgeJobData[] parameters)
        {
            try
            {
                Connection.Jobs.PurgeJobInfo += new Jobs.PurgeJobInfoHandler(Jobs_PurgeJobInfo);
                Connection.JobDeleted += new JobEventHandler(HistoryErase_Connection_JobDeleted);

                progressForm.Status = Properties.Resources.MainFormValidateJobData;
                // If any feature has more than one version, the purge is not attempted at all. The
                // result is marked failed with an empty ID list, which the caller reports as "none
                // completed".
                List<JobValidationResult> moreThanOneVersionOfFeatures = JobDataValidationHelper.GetResultMoreThanOneVersionOfFeature(Connection.Jobs.JobConnection);
                if (moreThanOneVersionOfFeatures.Count > 0)
                {
                    parameters[0].OperationSucceeded = false;
                    parameters[0].PurgedJobIds = new ListDictionary();
                    return;
                }

                progressForm.Status = Properties.Resources.MainFormCollectingData;

                ICollection purgedJobIds;
                // PurgeJobs returns whether it finished completely and gives back, through the out
                // parameter, the IDs it did purge. Both are stored for the click handler.
                bool completedSuccessfully = Connection.Jobs.PurgeJobs(parameters[0].JobsToPurge, out purgedJobIds);
                parameters[0].OperationSucceeded = completedSuccessfully;
                parameters[0].PurgedJobIds = purgedJobIds;
                return;
            }
            catch (System.Exception ex)
            {
                // A handled exception is swallowed here, so the result fields keep whatever values
                // they had. An unhandled one is thrown again and reaches the caller through the
                // status form.
                if (!ex.HandleException(Application, miEraseJobHistory.Text))
                    throw;
            }
            finally
            {
                // The handlers are removed with new delegate instances. This works because
                // delegates built from the same target and method compare as equal, and the
                // finally block makes sure removal happens on every path.
                Connection.Jobs.PurgeJobInfo -= new Jobs.PurgeJobInfoHandler(Jobs_PurgeJobInfo);
                Connection.JobDeleted -= new JobEventHandler(HistoryErase_Connection_JobDeleted);
            }
        }

        #endregion
    }
}
