/*
 * Runs the schematic plan and generalization commands of the main form: create, edit, empty and
 * drop. The click handlers take the selected tree node's tag, ask the user to confirm, switch the
 * form to its working state, and hand the real work to a StatusForm running one of the background
 * methods at the bottom, which reads its target from parameters[0]. Drops happen in two steps: the
 * representation is deleted first, then a second prompt offers to drop its feature classes one by
 * one. After a drop, the handler rebuilds the tree, replays MetaTablesLoaded and expands the
 * representation node. The background methods catch database errors, log and show them, and return
 * normally instead of rethrowing.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Schematics;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// The MainForm of the Administrator Application
    /// </summary>
    public partial class MainForm : TBTreeForm
    {
        #region Drop Generalization

        /// <summary>
        /// Drops the selected generalization in two confirmed steps: first the definition, then
        /// optionally its four feature classes. The classes are looked up after the definition is
        /// gone, by the IDs still held on locationDef. The tree is refreshed even if the user
        /// declines the second step.
        /// </summary>
        private void miDropGeneralization_Click(object sender, System.EventArgs e)
        {
            // The cast below sits outside any try, so a tag that is not a LocationDef throws
            // InvalidCastException out of the click handler; the menu item must only be offered on
            // generalization nodes.
            if (this.TbtTreeView != null && this.TbtTreeView.SelectedNode != null && this.TbtTreeView.SelectedNode.Tag != null)
            {
                LocationDef locationDef = (LocationDef)this.TbtTreeView.SelectedNode.Tag;

                if (locationDef != null)
                {
                    // Answering No here ends the handler at once: nothing is deleted, no feature
                    // class prompt appears and the tree is not refreshed.
                    if (MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.DropGeneralization,
                                            Autodesk.Map.IM.Administrator.Properties.Resources.DropGeneralizationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            // StateWorking is paired with StateReady in the finally block, so the
                            // form returns to its ready state even when building or showing the
                            // status form throws.
                            this.StateWorking();

                            // DropRepresentationBackground is shared with the schematic plan drop
                            // and picks its branch from the runtime type of parameters[0], so
                            // SetParameters must receive the LocationDef itself. It catches
                            // InvalidOperationException and DatabaseException itself, so a failed
                            // delete still lets this handler go on to the feature class prompt.
                            StatusForm<object> form = StatusForm<object>.CreateContinuousForm(DropRepresentationBackground);
                            // The generalization name is placed into the status text with the
                            // invariant culture, so the text shown while the delete runs names the
                            // definition being dropped.
                            form.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDropGeneralization, locationDef.Name);
                            form.SetParameters(locationDef);
                            form.ShowDialog();
                        }
                        catch (System.Exception ex)
                        {
                            // The menu item text is passed as the title. The exception dialog is
                            // shown only when HandleException reports the exception as not
                            // handled.
                            if (!ex.HandleException(Application, miDropGeneralization.Text))
                            {
                                Dialog.ShowExceptionDialog(this, ex);
                            }
                        }
                        finally
                        {
                            this.StateReady();
                        }

                        // A feature class whose ID is not found yields null here. It is shown as
                        // an empty caption in the prompt and skipped in the drop sequence below.
                        FeatureClass pointFC = Connection.FeatureClasses[locationDef.PointFeatureClassID];
                        FeatureClass lineStringFC = Connection.FeatureClasses[locationDef.LineFeatureClassID];
                        FeatureClass polygonFC = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                        FeatureClass collectionFC = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];

                        // The second prompt lists all four captions, with an empty string for any
                        // class that was not found. Answering No keeps the feature classes but
                        // still runs the tree refresh below.
                        if (MessageBox.Show(string.Format(CultureInfo.InvariantCulture, Autodesk.Map.IM.Administrator.Properties.Resources.DropGeneralizationFeatureClasses, (pointFC != null ? pointFC.Caption : string.Empty), (lineStringFC != null ? lineStringFC.Caption : string.Empty), (polygonFC != null ? polygonFC.Caption : string.Empty), (collectionFC != null ? collectionFC.Caption : string.Empty)),
                                            Autodesk.Map.IM.Administrator.Properties.Resources.DropGeneralizationFeatureClassesTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                // This second working/ready pair covers all four class drops
                                // together, not each drop on its own.
                                this.StateWorking();

                                // Each class is checked and dropped on its own status form. A
                                // class that may not be dropped only produces an info message, so
                                // the remaining classes are still processed.
                                if (pointFC != null)
                                {
                                    // IsAllowedToBeDropped is checked before any status form is
                                    // created, so a class that is refused costs only an
                                    // information box and never reaches
                                    // DropRepresentationFeatureClass.
                                    if (!pointFC.IsAllowedToBeDropped)
                                    {
                                        MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSchematicDropFeatureClassNotAllowed, pointFC.Caption),
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        // Each class gets its own status form running
                                        // DropRepresentationFeatureClass with that class as its
                                        // only parameter. An exception that escapes ShowDialog
                                        // jumps to the catch below and skips the classes not yet
                                        // processed.
                                        StatusForm<object> pointDropForm = StatusForm<object>.CreateContinuousForm(DropRepresentationFeatureClass);
                                        pointDropForm.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDroppingFeatureClass, pointFC.Caption);
                                        pointDropForm.SetParameters(pointFC);
                                        pointDropForm.ShowDialog();
                                    }
                                }
                                // Same check-and-drop as the point class. The order stays point,
                                // line, polygon, collection, and a refused or missing class does
                                // not stop the later ones.
                                if (lineStringFC != null)
                                {
                                    if (!lineStringFC.IsAllowedToBeDropped)
                                    {
                                        MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSchematicDropFeatureClassNotAllowed, lineStringFC.Caption),
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        StatusForm<object> lineDropForm = StatusForm<object>.CreateContinuousForm(DropRepresentationFeatureClass);
                                        lineDropForm.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDroppingFeatureClass, lineStringFC.Caption);
                                        lineDropForm.SetParameters(lineStringFC);
                                        lineDropForm.ShowDialog();
                                    }
                                }
                                // Polygon class, handled the same way as the point and line
                                // classes.
                                if (polygonFC != null)
                                {
                                    if (!polygonFC.IsAllowedToBeDropped)
                                    {
                                        MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSchematicDropFeatureClassNotAllowed, polygonFC.Caption),
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        StatusForm<object> polygonDropForm = StatusForm<object>.CreateContinuousForm(DropRepresentationFeatureClass);
                                        polygonDropForm.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDroppingFeatureClass, polygonFC.Caption);
                                        polygonDropForm.SetParameters(polygonFC);
                                        polygonDropForm.ShowDialog();
                                    }
                                }
                                // Collection class, the last of the four.
                                if (collectionFC != null)
                                {
                                    if (!collectionFC.IsAllowedToBeDropped)
                                    {
                                        MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSchematicDropFeatureClassNotAllowed, collectionFC.Caption),
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        StatusForm<object> collectionDropForm = StatusForm<object>.CreateContinuousForm(DropRepresentationFeatureClass);
                                        collectionDropForm.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDroppingFeatureClass, collectionFC.Caption);
                                        collectionDropForm.SetParameters(collectionFC);
                                        collectionDropForm.ShowDialog();
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Errors from any of the class drops end up here with the same
                                // menu title as the definition delete.
                                if (!ex.HandleException(Application, miDropGeneralization.Text))
                                {
                                    Dialog.ShowExceptionDialog(this, ex);
                                }
                            }
                            finally
                            {
                                this.StateReady();
                            }
                        }

                        // The refresh runs after both prompts whatever their outcome, so the tree
                        // drops the removed definition even if no feature class was dropped.
                        UpdateTBTree(true);
                        // MetaTablesLoaded is called directly with the form as sender and an empty
                        // EventArgs, so whatever the handler does after a metadata load also runs
                        // here after the rebuild.
                        MetaTablesLoaded(this, System.EventArgs.Empty);
                        // The rebuild leaves the representation node collapsed until it is
                        // expanded here, so the user lands on the changed list.
                        ExpandNode(this.RepresentationNode);
                    }
                }
            }
        }
        #endregion

        #region Create Schema Plan
        /// <summary>
        /// Creating a schematic plan needs at least one topology. Without one, only an information
        /// message is shown.
        /// </summary>
        private void miCreateSchema_Click(object sender, EventArgs e)
        {
            if (this.Connection.Topologies != null && this.Connection.Topologies.Count > 0)
            {
                try
                {
                    // The MetaTablesLoaded handler is detached while the dialog is open and
                    // reattached in finally. This keeps every early return and exception from
                    // leaving it unsubscribed or subscribed twice. It is then invoked once by hand
                    // to catch up on anything it missed.
                    Connection.MetaTablesLoaded -= MetaTablesLoaded;

                    // A fresh SchemaPlanList is built from the connection for each dialog, so the
                    // form sees the plans as they are now.
                    SchemaPlanForm form = new SchemaPlanForm(Connection, new SchemaPlanList<SchemaPlan>(this.Connection));
                    // Only a true dialog result counts; any other result leaves the tree
                    // untouched, and the finally block still runs.
                    bool result = form.ShowDialog().Value;

                    if (result && form.SchemaPlan != null)
                    {
                        // The tree is rebuilt before FindObject because the new plan's node exists
                        // only after the rebuild. The workflow nodes are added only after a plan
                        // was actually created.
                        UpdateTBTree(true);
                        FindObject(RepresentationNode, form.SchemaPlan);
                        // Called after each successful creation, which is why it checks for
                        // existing nodes first.
                        CreateSchematicWorkflowNodes();
                    }
                }
                catch (System.Exception ex)
                {
                    // The menu item text is used as the title; the exception dialog follows only
                    // when HandleException reports the exception as not handled.
                    if (!ex.HandleException(Application, this.miCreateSchema.Text))
                    {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                    // The return inside catch still runs the finally block, so the handler is
                    // reattached and refreshed even on failure.
                    return;
                }
                finally
                {
                    Connection.MetaTablesLoaded += MetaTablesLoaded;

                    MetaTablesLoaded(this, System.EventArgs.Empty);
                }
            }
            else
            {
                // The Topologies null or empty case ends here with an information box and no
                // dialog.
                MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.NoTopologyFound,
                                        Autodesk.Map.IM.Administrator.Properties.Resources.NoTopologyFoundTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Adds the schematics parent workflow and its BuildSchematic child, but only if each is
        /// not already there, so repeated plan creation adds no duplicates. The parent must exist
        /// first because the child is attached under its ID, falling back to 0 if the lookup
        /// returns null. Reset runs only when something was added.
        /// </summary>
        private void CreateSchematicWorkflowNodes()
        {
            bool workflowChanged = false;
            // Workflows are looked up by these fixed key strings, so the create and lookup calls
            // below must use exactly the same keys.
            if (!Connection.Workflows.Contains("SCHEMATICS ParentNode"))
            {
                // The parent is created with no script, while the child below gets the
                // BuildSchematic script.
                Connection.Workflows.Add("SCHEMATICS ParentNode", Properties.Resources.SchematicsWorkflowRootNodeCaption, 0, "Workflow", 4, null, true);
                workflowChanged = true;
            }
            // Contains is asked again instead of trusting the Add above, so the child is attached
            // only when the parent is actually found in the collection.
            if (Connection.Workflows.Contains("SCHEMATICS ParentNode"))
            {
                if (!Connection.Workflows.Contains("SCHEMATICS BuildSchematic"))
                {
                    // The parent ID is read through the indexer at the moment of adding, so a
                    // parent created a moment ago is found the same way as one that already
                    // existed.
                    Connection.Workflows.Add("SCHEMATICS BuildSchematic", Properties.Resources.SchematicsWorkflowBuildSchematicNodeCaption, Connection.Workflows["SCHEMATICS ParentNode"] != null ? Connection.Workflows["SCHEMATICS ParentNode"].ID : 0, "BuildSchematic", 1, CreateWorkflowScriptForMethod(), true);
                    workflowChanged = true;
                }
            }
            if (workflowChanged)
            {
                // Reset is called once after all additions, not after each Add, and is skipped
                // when both nodes were already present.
                Connection.Workflows.Reset();
            }
        }

        public string CreateWorkflowScriptForMethod()
        {
            return string.Format(CultureInfo.InvariantCulture, "Sub Run\r\n{0}Me.RunMethod(\"Autodesk.Map.IM.Schematics.UI.dll\", \"Autodesk.Map.IM.Schematics.UI.SchematicWorkflows\", \"BuildSchematic\")\r\nEnd Sub", '\u0009');
        }
        #endregion

        #region Edit Schema Plan
        /// <summary>
        /// Opens the plan dialog for the selected existing plan. Unlike creation, it does not
        /// detach the MetaTablesLoaded handler and does not touch the workflow nodes.
        /// </summary>
        private void miEditSchema_Click(object sender, System.EventArgs e)
        {
            // The tag is cast directly, so the Edit menu item must only be offered on nodes that
            // carry a SchemaPlan. Any other tag type throws before the try block is reached.
            if (this.TbtTreeView != null && this.TbtTreeView.SelectedNode != null && this.TbtTreeView.SelectedNode.Tag != null)
            {
                SchemaPlan schemaPlan = (SchemaPlan)this.TbtTreeView.SelectedNode.Tag;

                if (schemaPlan != null)
                {
                    try
                    {
                        // This constructor receives the existing plan, so the dialog works on that
                        // same object. FindObject below can then reselect it after the rebuild.
                        SchemaPlanForm form = new SchemaPlanForm(Connection, schemaPlan, new SchemaPlanList<SchemaPlan>(this.Connection));
                        bool result = form.ShowDialog().Value;

                        // On a confirmed result the tree is rebuilt and the edited plan is
                        // selected again under the representation node; otherwise nothing changes
                        // in the tree.
                        if (result)
                        {
                            UpdateTBTree(true);
                            FindObject(RepresentationNode, schemaPlan);
                        }

                    }
                    catch (System.Exception ex)
                    {
                        if (!ex.HandleException(Application, this.miEditSchema.Text))
                        {
                            Dialog.ShowExceptionDialog(this, ex);
                        }
                    }
                }
            }
        }
        #endregion

        #region Empty Schema Plan
        /// <summary>
        /// Removes all features from the selected plan's classes but keeps the plan and the classes
        /// themselves, so no tree refresh follows.
        /// </summary>
        private void miEmptySchema_Click(object sender, System.EventArgs e)
        {
            if (this.TbtTreeView != null && this.TbtTreeView.SelectedNode != null && this.TbtTreeView.SelectedNode.Tag != null)
            {
                // As in the edit handler, a tag of any other type throws InvalidCastException
                // before the try block.
                SchemaPlan schemaPlan = (SchemaPlan)this.TbtTreeView.SelectedNode.Tag;

                if (schemaPlan != null)
                {
                    if (MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.EmptySchemaPlan,
                                            Autodesk.Map.IM.Administrator.Properties.Resources.EmptySchemaPlanTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            this.StateWorking();

                            // EmptyRepresentationFeatureClassesBackground also accepts a
                            // LocationDef; from this handler it always receives the SchemaPlan.
                            StatusForm<object> form = StatusForm<object>.CreateContinuousForm(EmptyRepresentationFeatureClassesBackground);
                            form.Status = Properties.Resources.MainFormEmptySchematicFeatureClasses;
                            form.SetParameters(schemaPlan);
                            // IndustryModelExceptions are handled inside the background method.
                            // Only exceptions that reach this point come to the catch below.
                            form.ShowDialog();
                        }
                        catch (System.Exception ex)
                        {
                            if (!ex.HandleException(Application, this.miEmptySchema.Text))
                            {
                                Dialog.ShowExceptionDialog(this, ex);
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
        #endregion

        #region Drop Schema Plan

        /// <summary>
        /// Captions are read before the plan is deleted, so the second prompt and the status text
        /// can still name the point and line classes afterwards.
        /// </summary>
        private void miDropSchema_Click(object sender, System.EventArgs e)
        {
            if (this.TbtTreeView != null && this.TbtTreeView.SelectedNode != null && this.TbtTreeView.SelectedNode.Tag != null)
            {
                SchemaPlan schemaPlan = (SchemaPlan)this.TbtTreeView.SelectedNode.Tag;

                if (schemaPlan != null)
                {
                    // Empty strings are the defaults, so a plan without a point or line class
                    // shows a blank in the feature class prompt.
                    string pointFC = string.Empty;
                    string lineStringFC = string.Empty;

                    if (schemaPlan.PointFeatures != null)
                    {
                        pointFC = schemaPlan.PointFeatures.Caption;
                    }
                    if (schemaPlan.LineFeatures != null)
                    {
                        lineStringFC = schemaPlan.LineFeatures.Caption;
                    }

                    // Declining here leaves the plan untouched and skips the refresh at the end.
                    if (MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.DropSchemaPlan,
                                            Autodesk.Map.IM.Administrator.Properties.Resources.DropSchemaPlanTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // This try has no catch, so an exception from the delete step skips the
                        // feature class prompt and the tree refresh and propagates out of the
                        // click handler. StateReady still runs in finally.
                        try
                        {
                            this.StateWorking();

                            // This is the same background method as the generalization drop. For a
                            // SchemaPlan it calls Delete, through Invoke when the job runs off the
                            // UI thread.
                            StatusForm<object> form = StatusForm<object>.CreateContinuousForm(DropRepresentationBackground);
                            form.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDropSchemaplan, schemaPlan.Name);
                            form.SetParameters(schemaPlan);
                            form.ShowDialog();
                        }
                        finally
                        {
                            this.StateReady();
                        }

                        // This uses string.Format without a culture, unlike the other prompts
                        // here. If a plan has no point or line class, its caption appears as an
                        // empty string.
                        if (MessageBox.Show(string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.DropSchemaPlanFeatureClasses, pointFC, lineStringFC),
                                                            Autodesk.Map.IM.Administrator.Properties.Resources.DropSchemaPlanFeatureClassesTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                this.StateWorking();

                                // The nullable classes are read again from schemaPlan after the
                                // delete, so the drop relies on the plan object still holding its
                                // feature class references.
                                if (schemaPlan.PointFeatures != null)
                                {
                                    if (!schemaPlan.PointFeatures.IsAllowedToBeDropped)
                                    {
                                        MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSchematicDropFeatureClassNotAllowed, schemaPlan.PointFeatures.Caption),
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        StatusForm<object> pointDropForm = StatusForm<object>.CreateContinuousForm(DropRepresentationFeatureClass);
                                        // The status text uses the caption captured before the
                                        // delete, not a fresh read from the plan.
                                        pointDropForm.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDroppingFeatureClass, pointFC);
                                        pointDropForm.SetParameters(schemaPlan.PointFeatures);
                                        pointDropForm.ShowDialog();
                                    }
                                }
                                if (schemaPlan.LineFeatures != null)
                                {
                                    if (!schemaPlan.LineFeatures.IsAllowedToBeDropped)
                                    {
                                        MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.MainFormSchematicDropFeatureClassNotAllowed, schemaPlan.LineFeatures.Caption),
                                                        Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        StatusForm<object> lineDropForm = StatusForm<object>.CreateContinuousForm(DropRepresentationFeatureClass);
                                        // Line class status likewise uses the caption captured
                                        // earlier.
                                        lineDropForm.Status = string.Format(CultureInfo.InvariantCulture, Properties.Resources.MainFormDroppingFeatureClass, lineStringFC);
                                        lineDropForm.SetParameters(schemaPlan.LineFeatures);
                                        lineDropForm.ShowDialog();
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                if (!ex.HandleException(Application, this.miDropSchema.Text))
                                {
                                    Dialog.ShowExceptionDialog(this, ex);
                                }
                            }
                            finally
                            {
                                this.StateReady();
                            }
                        }

                        // This refresh runs whether the feature class prompt was accepted or not.
                        // It does not run if the delete step threw, because that try block has no
                        // catch.
                        UpdateTBTree(true);
                        MetaTablesLoaded(this, System.EventArgs.Empty);
                        ExpandNode(this.RepresentationNode);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Invoke target for the schematic plan delete. It is static because it only needs the plan
        /// itself, and it ignores a null plan.
        /// </summary>
        private static void DeleteSchemaPlan(SchemaPlan schemaPlan)
        {
            if (schemaPlan != null)
            {
                schemaPlan.Delete();
            }
        }

        /// <summary>
        /// Used as the Invoke target when a generalization is deleted from a background thread. It
        /// removes the definition from the LocationDefs collection.
        /// </summary>
        private void DeleteGeneralization(LocationDef locationDef)
        {
            // A null definition is ignored, so an Invoke with null changes nothing.
            if (locationDef != null)
            {
                Connection.LocationDefs.Remove(locationDef);
            }
        }

        /// <summary>
        /// Deletes all features of a SchemaPlan or Generalization.
        /// </summary>
        private void EmptyRepresentationFeatureClassesBackground(IStatusDisplay form, params object[] parameters)
        {
            // Only the runtime type of parameters[0] selects a branch. Any other object leaves
            // both references null, and the method returns without touching any class.
            SchemaPlan schemaPlan = null;
            LocationDef locationDef = null;

            FeatureClass pointFC = null;
            FeatureClass lineStringFC = null;
            FeatureClass polygonFC = null;
            FeatureClass collectionFC = null;

            // parameters[0] is read outside the try, so an empty parameter array throws
            // IndexOutOfRangeException straight out of the method.
            if (parameters[0] is SchemaPlan)
            {
                schemaPlan = (SchemaPlan)parameters[0];
            }
            else if (parameters[0] is LocationDef)
            {
                locationDef = (LocationDef)parameters[0];
            }
            try
            {
                if (schemaPlan != null)
                {
                    // The schematic plan branch has no null test on PointFeatures or LineFeatures,
                    // unlike the drop path. If the point class throws, the line class is not
                    // emptied.
                    schemaPlan.PointFeatures.Empty();
                    schemaPlan.LineFeatures.Empty();
                }
                else if (locationDef != null)
                {
                    // The four classes are looked up by the IDs stored on the definition at the
                    // time the job runs.
                    pointFC = Connection.FeatureClasses[locationDef.PointFeatureClassID];
                    lineStringFC = Connection.FeatureClasses[locationDef.LineFeatureClassID];
                    polygonFC = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                    collectionFC = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];

                    // All four classes must be found. If even one ID does not resolve, none of
                    // them is emptied and no message appears.
                    if (pointFC != null && lineStringFC != null && polygonFC != null && collectionFC != null)
                    {
                        // The classes are emptied in order. If a later Empty throws, the earlier
                        // classes stay emptied.
                        pointFC.Empty();
                        lineStringFC.Empty();
                        polygonFC.Empty();
                        collectionFC.Empty();
                    }
                }
            }
            catch (IndustryModelException exc)
            {
                // Only IndustryModelException is caught. The callback passed here decides how it
                // is shown, and HandleException reports whether the exception was dealt with.
                if (
                        !Autodesk.Map.IM.Forms.Extensions.HandleException(
                            exc, Application, ProductInfo.CurrentProductName,
                            delegate(System.Exception ex, CanHandleExceptionResult result, Response action, string title)
                            {
                                // A database-operation exception is only shown to the user. Any
                                // other DatabaseException is also logged with the names of the
                                // affected classes before the same message box.
                                if (IndustryModelException.IsDatabaseOperationException(ex))
                                {
                                    MessageBox.Show(ex.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else if (ex is DatabaseException)
                                {
                                    if (schemaPlan != null)
                                    {
                                        // This warning reads Name on both plan classes, while the
                                        // second message below uses Caption for the generalization
                                        // classes.
                                        logger.Warn(string.Format(CultureInfo.InvariantCulture, "The FeatureClasses of the Schemaplan cannot be emptied:\r\n- Schemaplan Name: {0}\r\n- Point FeatureClass Name: {1}\r\n- LineString FeatureClass Name: {2}", schemaPlan.Name, schemaPlan.PointFeatures.Name, schemaPlan.LineFeatures.Name), ex);
                                    }
                                    else if (locationDef != null)
                                    {
                                        // The feature class locals are declared outside the try
                                        // block so this message can still report whichever classes
                                        // were resolved. Any class that is still null is logged as
                                        // an empty string.
                                        logger.Warn(string.Format(CultureInfo.InvariantCulture, "The FeatureClasses of the Generalization cannot be emptied:\r\n- Generalization: {0}\r\n- Point FeatureClass Name: {1}\r\n- LineString FeatureClass Name: {2}\r\n- Polygon FeatureClass Name: {3}\r\n- Collection FeatureClass Name: {4}", locationDef.Name, (pointFC != null ? pointFC.Caption : string.Empty), (lineStringFC != null ? lineStringFC.Caption : string.Empty), (polygonFC != null ? polygonFC.Caption : string.Empty), (collectionFC != null ? collectionFC.Caption : string.Empty)), ex);
                                    }
                                    MessageBox.Show(ex.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                // The callback returns true for every exception, including ones
                                // that are neither database-operation nor DatabaseException
                                // exceptions, which get no message box at all.
                                return true;
                            }))
                {
                    // A bare throw rethrows the original exception with its stack trace, so the
                    // status form's caller sees the real failure point.
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes the Schematic Representation.
        /// </summary>
        private void DropRepresentationBackground(IStatusDisplay form, params object[] parameters)
        {
            // The parameter handling matches the emptying method: SchemaPlan or LocationDef in
            // parameters[0], and any other type means no action.
            SchemaPlan schemaPlan = null;
            LocationDef locationDef = null;
            if (parameters[0] is SchemaPlan)
            {
                schemaPlan = (SchemaPlan)parameters[0];
            }
            else if (parameters[0] is LocationDef)
            {
                locationDef = (LocationDef)parameters[0];
            }
            try
            {
                // Only the schematic plan delete runs the same operation on both paths. For a
                // generalization, the Invoke path goes through DeleteGeneralization, which calls
                // LocationDefs.Remove, while the UI-thread path calls LocationDefs.Delete. Keep
                // both branches in mind when changing either one.
                if (InvokeRequired)
                {
                    if (schemaPlan != null)
                    {
                        // Invoke runs DeleteSchemaPlan on the form's thread and blocks this job
                        // until it completes.
                        Invoke(new DeleteSchemaPlanDelegate(DeleteSchemaPlan), schemaPlan);
                    }
                    else if (locationDef != null)
                    {
                        // On this path the generalization goes through DeleteGeneralization, which
                        // calls Remove on the collection.
                        Invoke(new DeleteGeneralizationDelegate(DeleteGeneralization), locationDef);
                    }
                }
                else
                {
                    if (schemaPlan != null)
                    {
                        schemaPlan.Delete();
                    }
                    else if (locationDef != null)
                    {
                        // On the UI-thread path the generalization is removed through Delete on
                        // the LocationDefs collection instead.
                        Connection.LocationDefs.Delete(locationDef);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // InvalidOperationException is only shown, not logged, and is not rethrown, so the
                // calling handler goes on to its next prompt.
                MessageBox.Show(ex.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (DatabaseException ex)
            {
                // A DatabaseException is logged with the plan or generalization name before the
                // same message box is shown.
                if (schemaPlan != null)
                {
                    logger.Warn(string.Format(CultureInfo.InvariantCulture, "The Schema Plan cannot be deleted:\r\n- Name: {0}", schemaPlan.Name), ex);
                }
                else if (locationDef != null)
                {
                    logger.Warn(string.Format(CultureInfo.InvariantCulture, "The Generalization cannot be deleted:\r\n- Name: {0}", locationDef.Name), ex);
                }
                MessageBox.Show(ex.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Drops a Feature Class of the Representation.
        /// </summary>
        private void DropRepresentationFeatureClass(IStatusDisplay form, params object[] parameters)
        {
            // The cast sits outside the try, so a parameter that is not a FeatureClass throws
            // InvalidCastException from the job, while a null parameter is skipped by the check
            // below.
            FeatureClass fc = (FeatureClass)parameters[0];

            try
            {
                if (fc != null)
                {
                    // Only DatabaseException is caught around Drop; any other exception leaves the
                    // job and reaches the calling handler's catch.
                    fc.Drop();
                }
            }
            catch (DatabaseException ex)
            {
                // The warning uses the caption of the class that failed. Nothing is rethrown, so
                // the caller goes on with the next feature class.
                logger.Warn(string.Format(CultureInfo.InvariantCulture, "The Representation related Feature Class cannot be dropped:\r\n- Feature Class: {0}", fc.Caption), ex);
                MessageBox.Show(ex.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
