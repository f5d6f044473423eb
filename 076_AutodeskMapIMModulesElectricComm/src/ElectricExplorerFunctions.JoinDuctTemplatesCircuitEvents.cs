#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using ToolStripWeb = Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using CommandRegistrySupport = Autodesk.Map.IM.Workflows; 
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Templates.Forms;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Templates.Forms.Web;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.FlyIns;
#endregion

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// An abstract implementation for the ElectricExplorerFunctions, which define functionality to be called from the
    /// ElectricExplorer context menu.
    /// </summary>
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        #region JoinDucts
        /// <summary>
        /// Call Electric Join function on Selected Ducts in the Electric Explorer App
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        [FeatureContainerContextMenuItem(
            "Join", "FunctionNameJoin", "Duct",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "15JoinSplit",
            IconName = "Icon16CommandEditencasajoin",
            ToolTip = "FunctionToolTipJoinTheSelectedDuctsWithTheFirstSelectedDuct",
            HideIfMapNotAvailable = true)]
        [FeatureContainerMoreMenuItem(
            "Join", "FunctionNameJoin", "Duct",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "15JoinSplit",
            IconName = "Icon16CommandEditencasajoin",
            ToolTip = "FunctionToolTipJoinDuctsInTheMap",
            HideIfMapNotAvailable = true)]
        protected void Join_Duct(object sender, MenuItemEventArgs args)
        {
            // Check pending changes
            if (!electricHelper.CheckActionStartConditions(true))
                return;

            // The command scope wraps every path, including the thrown ones, so the explorer
            // command is always ended when the handler leaves.
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameJoinDucts, true))
            {
                if (args is FeatureContainerMoreMenuItemEventArgs)
                {
                    // From the explorer "more" menu, the join is sent to the host as a command
                    // first. The API call below runs only when SendTBCommand returns false.
                    if (document.ApplicationObject.SendTBCommand(
                            true, "_ELJoin", "_DUCT"))
                        return;

                    // Call API Join Functionality
                    electricHelper.ElectricExplorer.MapCommands.ELJoin("DUCT");
                }
                else if (args is TBGridViewContextMenuItemEventArgs)
                {
                    TBGridViewContextMenuItemEventArgs toolbarEventArgs = args as TBGridViewContextMenuItemEventArgs;
                    FeatureList segmentsToJoin = toolbarEventArgs.SelectedFeatures;

                    IList<Feature> features = segmentsToJoin;
                    // The grid path needs at least two rows, checked before any database work.
                    // JoinDucts repeats the check after mapping features to ducts and dropping
                    // duplicates.
                    if (segmentsToJoin.Count <= 1)
                        throw new InvalidOperationElectricException(Resources.ExceptionAtLeast2DuctsMustBeSelectedToPerformeAJoin);

                    IDuct newDuct;
                    try
                    {
                        newDuct = JoinDucts(features, true);
                    }
                    catch
                    {
                        // Restore the selection when the operation is cancelled
                        ElectricMenuEventArgs electric = new ElectricMenuEventArgs(args);

                        electricHelper.AddFeaturesToContainer(electric.FeatureContainer, segmentsToJoin, false);
                        throw;
                    }

                    if (newDuct != null)
                    {
                        // After a successful join, the resulting duct is located in the container
                        // and selected, so the user sees the merged feature.
                        ElectricMenuEventArgs electric = new ElectricMenuEventArgs(args);

                        // Find the index of the modified feature in the container
                        int itemIndex = electric.FeatureContainer.Items.IndexOf(new FeaturePropertyItem(newDuct.Feature));

                        // Select the duct feature 
                        electric.FeatureContainer.Items[itemIndex].Selected = true;
                    }
                }
                else
                {
                    // Only the more-menu and grid context-menu argument types are handled here.
                    // Any other caller fails loudly rather than doing nothing.
                    throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
                }
            }
        }


        /// <summary>
        /// Joins the ducts.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="showMesssageBox">Do show the warning dialog. </param>
        /// <returns>The joined duct</returns>
        /// <exception cref="InvalidOperationElectricException"></exception>
        /// <exception cref="DuctNotConsecutiveException"></exception>
        /// <exception cref="Autodesk.Map.IM.Exception.OperationCanceledException"></exception>
        internal IDuct JoinDucts(IList<Feature> features, bool showMesssageBox)
        {

            LineStringFeatureItemCollection<IDuct> segments = new LineStringFeatureItemCollection<IDuct>(
                FeatureItemFetcher.Connection,
                ExtendFeature.GetFeatureItems<IDuct>(features, FeatureItemFetcher));

            if (segments.Count < 2)
                throw new InvalidOperationElectricException(Resources.ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin);

            Autodesk.Map.IM.Collections.Generic.HashSet<long> hash = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(segments.Count);

            // Remove duplicates:
            long? templateFID = segments[0].TemplateFID;
            // Walking from the end lets entries be removed without shifting the indices still to
            // be visited. hash.Put returns false for a FID already seen, so only one entry per FID
            // stays.
            for (int i = segments.Count - 1; i >= 0; i--)
            {
                IDuct duct = segments[i];

                // Check for duplicate feature
                if (!hash.Put(duct.FID))
                    segments.Remove(duct);
            }

            // The count is checked again after duplicates are removed. Selecting the same duct
            // twice passes the first check but leaves a single segment here.
            if (segments.Count < 2)
                throw new InvalidOperationElectricException(Resources.ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin);

            // The FIDs are captured before Sort so the confirmation message keeps the selection
            // order. fids[0] is shown as the surviving duct, and the rest are listed as the ducts
            // merged into it. For example, FIDs [12, 7, 9] produce a message naming 7 and 9 as
            // joined into 12.
            List<long> fids = segments.GetFIDs();

            // Sort the features so that we can check if they are consecutive
            segments.Sort();

            if (!segments.Consecutive)
                throw new DuctNotConsecutiveException();

            string message = string.Format(
                Resources.Message_JoinDuctS0IntoDuct1FirstSelected,
                                    fids.JoinToString(", ", 1, fids.Count - 1),
                                    fids[0]);

            bool cancel = electricHelper.ShowConfirmMessageBox(message, showMesssageBox, out bool dontAskAgain);

            // The join goes ahead only when ShowConfirmMessageBox returns true. Any other result
            // aborts the join with OperationCanceledException before the transaction opens, so
            // nothing has been written yet.
            if (!cancel)
                throw new Exception.OperationCanceledException(Resources.Exception_JoinAborted);

            // The draw burst wraps the whole transaction, so map redraws from the join are batched
            // until both the commit and the return are done.
            using (document.Map.InitiateDrawBurst())
            {
                IDuct fmcObject;

                using (Transaction t = document.Connection.BeginTransaction())
                {
                    // The join target is taken from the caller's first feature, not from the
                    // sorted segment list. This keeps the duct named as "first selected" in the
                    // message as the one that survives.
                    IDuct featureToJoinWith = Duct.Get(features[0]);

                    if (featureToJoinWith == null)
                        throw new InvalidOperationElectricException(
                            string.Format(Resources.Feature0IsNotADuct, features[0].FID));

                    // Join the features
                    try
                    {
                        featureToJoinWith.Join(segments, out fmcObject);
                    }
                    catch (System.Exception)
                    {
                        // The transaction is rolled back before the Duct container is refreshed,
                        // so the explorer reloads the state as it was before the join attempt. The
                        // exception is then rethrown unchanged to the caller.
                        t.Rollback();

                        IFeatureContainer container = electricHelper.ElectricExplorer.Containers["Duct"];
                        // Update the ElectricExplorer data in case a transaction occurred
                        FixTransactionRelatedError(container, features);

                        throw;
                    }
                    t.Commit();
                }

                return fmcObject;
            }
        }
        #endregion

        #region External Workflow Calls

        /// <summary>
        /// Prepare data for external workflow call
        /// </summary>
        /// <param name="workflowFlyin">The workflow fly in.</param>
        protected void PrepareForExternalWorkflowCall(IWorkflowExplorerFlyIn workflowFlyin)
        {
            // In the web component, the explorer state must be written to the database before the
            // workflow starts, because the web workflow loads it from there. The call is
            // synchronous, so the data is in place when the workflow begins.
            if (Product.Web == ProductInfo.CurrentlyRunning)
            {
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
                WorkflowExplorerWebFlyIn workflowWeb = (WorkflowExplorerWebFlyIn)workflowFlyin;
                WebElectricExplorerDocumentFlyIn electricExplorerWeb = (WebElectricExplorerDocumentFlyIn)electricHelper.ElectricExplorer;
                // Write the data to the DB so that the new web component can load the info (It is not an async process, so we wait until it reaches this method).
                workflowWeb.PrepareForExternalWorkflowCall(document, electricExplorerWeb, electricExplorerWeb.MainPage);
#endif
            }
        }

        /// <summary>
        /// End external worklfow call
        /// </summary>
        /// <param name="workflowFlyin">The workflow fly in.</param>
        protected void EndExternalWorklfowCall(IWorkflowExplorerFlyIn workflowFlyin)
        {
            // On desktop, the workflow user controls are hidden when the workflow ends. Otherwise
            // they would reappear after the explorer is closed.
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                // Hide windows as this would otherwise appear after closing the Explorer
                workflowFlyin.HideUserControls();
            }
            else
            {
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
                WorkflowExplorerWebFlyIn workflowWeb = (WorkflowExplorerWebFlyIn)workflowFlyin;
                workflowWeb.EndExternalWorkflowCall();
#endif
            }
        }

        #endregion External Workflow Calls

        #region Template

        #region ExecuteTemplateWorkflow

        /// <summary>Executes the template workflow.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        [FeatureContainerMoreMenuItem(
            MK_MAINTAIN_CS_TEMPLATE, "WorkflowCaptionCrossSectionTemplateMaintenance",
            "Segment",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            IconName = "Icon16TablesplantemplateMaintaintcsfortemplate",
            GroupName = "TemplateWorkflow",
            HideIfMapNotAvailable = true)]
        [FeatureContainerMoreMenuItem(
            MK_CREATE_DT_TEMPLATE, "WorkflowCaptionCreateDuctTemplate",
            "Duct",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "TemplateWorkflow",
            IconName = "Icon16TablesplantemplateCreateduct",
            HideIfMapNotAvailable = true)]
        protected void ExecuteTemplateWorkflow_Handler(object sender, MenuItemEventArgs args)
        {
            // One WorkflowSupport is created lazily and reused by later template workflow calls.
            if (workflowSupport == null)
                workflowSupport = new WorkflowSupport(document);

            TemplateWorkflows wf = new TemplateWorkflows();
            wf.WorkflowSupport = workflowSupport;

            // Finished ends the external call on normal completion, and PreFinished ends it on
            // cancel. Both are attached before Prepare so no outcome is missed.
            wf.Finished += delegate(object x, WorkflowEventArgs y)
            {
                EndExternalWorklfowCall(workflowSupport.WorkflowExplorerFlyIn);
            };
            wf.PreFinished += workflows_PreFinished;
            PrepareForExternalWorkflowCall(workflowSupport.WorkflowExplorerFlyIn);

            try
            {
                // Keys other than the two template workflow keys do nothing, but the external call
                // has still been prepared.
                switch (args.MenuItemAttribute.Key)
                {
                    case MK_CREATE_DT_TEMPLATE:
                        wf.CreateDuctTemplate_ExternalCall();
                        break;

                    case MK_MAINTAIN_CS_TEMPLATE:
                        wf.CrossSectionTemplateMaintenance_ExternalCall();
                        break;
                }
            }
            catch (ElectricException ex)
            {
                // If starting the workflow throws an ElectricException, the external call is ended
                // here, because neither Finished nor PreFinished will fire. Other exception types
                // are not caught.
                EndExternalWorklfowCall(workflowSupport.WorkflowExplorerFlyIn);
                ShowException(ex);
            }
        }

        /// <summary>
        /// Workflowses the pre finished.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="WorkflowEventArgs" /> instance containing the event data.</param>
        private void workflows_PreFinished(object sender, WorkflowEventArgs e)
        {
            if (e.Result == WorkflowResult.Failed)
            {
                EndExternalWorklfowCall(workflowSupport.WorkflowExplorerFlyIn);
            }
        }

        #endregion ExecuteTemplateWorkflow
        #endregion

        #region Templates

        /// <summary>
        /// Template object which creates the sub menue for the templates. Also click handles on the single 
        /// template items are performed here.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        [FeatureContainerMoreMenuItem(
            "Templates", "FunctionNameTemplates", null,
            TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex=0,
            IconName = "Icon16CommandCreatetemplatecreate",
            GroupName = "0Template",
            HideIfMapNotAvailable = true)]

        [TargetKey("Devices")]
        [TargetKey("Duct")]
        [TargetKey("Segment")]
        [TargetKey("Conductor")]
        [TargetKey("Structural")]
        [TargetKey("Pole")]
        [TargetKey("Tower")]
        internal void Template(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs e = new ElectricMenuEventArgs(args);
            IFeatureContainer container = e.FeatureContainer;
            // The template menu is offered only when the menu has a container and a template
            // plug-in exists.
            bool enableTemplateMenu = container != null && templatePlugIn != null;
            // With DeclareEnableStatus set, the submenu is rebuilt each time it is declared, so
            // its items always reflect the container's current feature classes.
            if (args.DeclareEnableStatus && enableTemplateMenu)
            {
                // Call from desktop
                if (Product.Web != ProductInfo.CurrentlyRunning)
                {
                    ToolStripMenuItem toolStripMenuItem = args.MenuItemAttribute.GetToolStripMenuItem();
                    toolStripMenuItem.DropDownItems.Clear();

                    List<Template> templates = new List<Template>();
                    foreach (FeatureClass sel in container.FeatureClasses)
                    {
                        // Templates are collected across every feature class of the container. A
                        // template linked to several classes is added once, and missing templates
                        // (null) are skipped.
                        foreach (TemplateExplorer te in document.Connection.TemplateExplorers[sel.ID])
                        {
                            Template t = document.Connection.Templates[te.TemplateId];
                            if (t != null && !templates.Contains(t))
                                templates.Add(t);
                        }
                    }

                    if (templates.Count > 0)
                    {
                        // Entries are sorted by template name so the submenu order does not depend
                        // on feature class order.
                        templates.Sort(new Template.TemplateNameComparer());
                        foreach (Template template in templates)
                        {
                            ToolStripMenuItem subItem = new ToolStripMenuItem();
                            subItem.Text = template.Name;
                            subItem.Tag = template;

                            subItem.Click += subItem_Click;
                            toolStripMenuItem.DropDownItems.Add(subItem);
                        }
                    }
                    else
                    {
                        // With no templates, one disabled placeholder entry is shown instead of an
                        // empty submenu.
                        ToolStripMenuItem subItem = new ToolStripMenuItem();
                        subItem.Text = Resources.FunctionNoTemplatesAvailable;
                        subItem.Enabled = false;
                        toolStripMenuItem.DropDownItems.Add(subItem);
                        return;
                    }
                }
                // Call from web component
                else
                {
                    ToolStripWeb.ToolStripItem toolStripItem = args.MenuItemAttribute.GetWebToolStripItem();

                    // The web drop-down is created on first use and cleared on later calls, so
                    // items never pile up across calls.
                    toolStripItem.ChildDropDown = toolStripItem.ChildDropDown ?? new ToolStripWeb.ToolStripDropDown(toolStripItem);
                    toolStripItem.ChildDropDown.Items.Clear();

                    List<Template> templates = new List<Template>();
                    foreach (FeatureClass sel in container.FeatureClasses)
                    {
                        foreach (TemplateExplorer te in document.Connection.TemplateExplorers[sel.ID])
                        {
                            Template t = document.Connection.Templates[te.TemplateId];
                            if (t != null && !templates.Contains(t))
                                templates.Add(t);
                        }
                    }

                    if (templates.Count > 0)
                    {
                        templates.Sort(new Template.TemplateNameComparer());
                        foreach (Template template in templates)
                        {
                            ToolStripWeb.ToolStripButton subItem = new ToolStripWeb.ToolStripButton();
                            subItem.Text = template.Name;
                            subItem.Tag = template;

                            subItem.Clicked += sutItemWeb_Click;
                            toolStripItem.ChildDropDown.Items.Add(subItem);
                        }
                    }
                    else
                    {
                        ToolStripWeb.ToolStripButton subItem = new ToolStripWeb.ToolStripButton();
                        subItem.Text = Resources.FunctionNoTemplatesAvailable;
                        subItem.Enabled = false;
                        toolStripItem.ChildDropDown.Items.Add(subItem);
                        return;
                    }
                }
            }
            else if (Product.Web == ProductInfo.CurrentlyRunning
                && enableTemplateMenu && !args.DeclareEnableStatus)
            {
#if WEB_CONTROLS // 064 keeps SelectTemplateFormWeb out
                SelectTemplateFormWeb selectTemplateForm = new SelectTemplateFormWeb(document, container.FeatureClasses);
                selectTemplateForm.Confirmed += selectTemplateForm_Confirmed;
                selectTemplateForm.Show();
#endif
            }
        }

        /// <summary>
        /// On click event handler for the sub template menu item for the desktop application
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void subItem_Click(object sender, EventArgs e)
        {
            Template template = null;
            ToolStripItem subItem = sender as ToolStripItem;
            if (subItem != null)
            {
                template = subItem.Tag as Template;
            }

            if (template != null)
            {
                // Template placement runs inside an explorer command so the insert point can be
                // picked. The features created are then handed to the explorer when it is open.
                using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameSelectInsertPointForTemplate, true))
                {
                    var instances = templatePlugIn.CreateInstance(template);

                    // Pass created feature to Electric Explorer.
                    if (electricHelper.ElectricExplorer != null)
                    {
                        foreach (TemplateInstance instance in instances)
                        {
                            electricHelper.AddFeaturesToElectricExplorer(instance.NewCreatedFeatures, electricHelper.ElectricExplorer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On click event handler for the sub template menu item for the web application
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void sutItemWeb_Click(object sender, EventArgs e)
        {
            Template template = null;
            ToolStripWeb.ToolStripItem subItem = sender as ToolStripWeb.ToolStripItem;
            if (subItem != null)
            {
                template = subItem.Tag as Template;
            }
            if (template != null)
            {
                // Web clients instantiate through an application interaction rather than directly.
                // InteractionInstanciateTemplate then does the creation.
                document.ApplicationObject.Interaction(InteractionInstanciateTemplate, template);
            }
        }

        /// <summary>
        /// On click event handler for the select template dialog. Is used if there has been no template selected
        /// by the context menu.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ConfirmedEventArgs"/> instance containing the event data.</param>
        private void selectTemplateForm_Confirmed(object sender, ConfirmedEventArgs e)
        {
            if (e.Result == DialogResult.OK)
            {
#if WEB_CONTROLS // 064 keeps SelectTemplateFormWeb out
                SelectTemplateFormWeb frm = (SelectTemplateFormWeb)sender;
                Template template = frm.Template;
                if (template != null)
                {
                    document.ApplicationObject.Interaction(InteractionInstanciateTemplate, template);
                }
#endif
            }
        }


        /// <summary>
        /// Called by the web component to instantiate the selected template.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Interaction event args containing resulting template object for instantiation.</param>
        private void InteractionInstanciateTemplate(object sender, InteractionEventArgs e)
        {
            // e.Data must be a Template, because the cast throws for any other payload.
            Template t = (Template)e.Data;
            var instances = templatePlugIn.CreateInstance(t);

            // Pass created feature to Electric Explorer.
            if (electricHelper.ElectricExplorer != null)
            {
                foreach (TemplateInstance ti in instances)
                {
                    electricHelper.AddFeaturesToElectricExplorer(ti.NewCreatedFeatures, electricHelper.ElectricExplorer);
                }
            }
        }
        #endregion Templates

        #region FeatureRules

        /// <summary>
        /// Called when the [link creating].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LinksCreatingCancelEventArgs"/> instance containing the event data.</param>
        private void FeatureRule_LinkCreating(object sender, LinksCreatingCancelEventArgs e)
        {
            try
            {
                // Only conductor features with geometry are processed. Anything else leaves the
                // link creation untouched.
                if (Conductor.IsValidFeature(e.Feature) && e.Feature.Geometry != null)
                {
                    // Don't draw conductor (connections) if there is already a structural 
                    // installation at the start point (See - 24 - 4315806 related)
                    if (e.Feature.Geometry is LineString)
                    {
                        // A conductor whose line starts at an existing external structure is left
                        // alone. No conductor connections are drawn there, and the cancel flag is
                        // not changed.
                        StructuralNode structure = StructuralNode.GetExternalStructure(document.Connection, ((LineString)e.Feature.Geometry).StartPoint);
                        if (structure != null)
                            return;
                    }
                    ConductorAIUProcessWorkflowData conductorAIUProcessWorkflowData = new ConductorAIUProcessWorkflowData(document, e.Feature, digitizeConductorFromEE);
                    ConductorAIUProcessWorkflow conductorAIUProcessWorkflow = new ConductorAIUProcessWorkflow(conductorAIUProcessWorkflowData);
                    conductorAIUProcessWorkflow.Execute();
                    // The workflow decides whether the linked geometry features are cancelled, and
                    // the event args carry that decision back to the link creation.
                    e.CancelLinkGeomFeatures = conductorAIUProcessWorkflow.CancelLinkGeomFeatures;
                }
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }

        #endregion FeatureRules

        #region CircuitInvalid

        /// <summary>
        /// Handles the CircuitFailure event of the FeatureRules control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CircuitEventArgs"/> instance containing the event data.</param>
        private void FeatureRules_CircuitFailure(object sender, CircuitEventArgs e)
        {
            try
            {
                // Every failed circuit gets its own dashboard entry that starts reconfiguration
                // when executed.
                FeatureDashboardItem<ICircuit> dashboardItem = new FeatureDashboardItem<ICircuit>(e.Circuit);
                dashboardItem.Execute += ReconfigCircuit_Execute;
                electricDashboard.AddItemToInvalidCircuits(dashboardItem);
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Handles the Execute event of the ReconfigCircuit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ReconfigCircuit_Execute(object sender, EventArgs e)
        {
            try
            {
                // The sender must be the dashboard item that subscribed to this handler, because
                // the cast assumes that type.
                FeatureDashboardItem<ICircuit> dashboardItem = (FeatureDashboardItem<ICircuit>)sender;

                ReconfigureCircuit(dashboardItem.FeatureItem);
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Reconfigures the circuit.
        /// </summary>
        /// <param name="circuit">The circuit.</param>
        private void ReconfigureCircuit(ICircuit circuit)
        {
            MaintenanceWorkflows wf = new MaintenanceWorkflows();
            // The item is removed either when the workflow finishes with OK or when CallWorkflow
            // reports success, whichever comes first. Removal can therefore be requested twice for
            // the same circuit.
            wf.Finished += delegate (object innerSender, WorkflowEventArgs innerE)
            {
                if (innerE.Result == WorkflowResult.Succeeded)
                {
                    electricDashboard.RemoveItemFromInvalidCircuits(circuit);
                }
            };
            CallWorkflow(wf.ReconfigureCircuitAndFlow_ExternalCall, circuit, out bool result, true);
            if (result)
            {
                electricDashboard.RemoveItemFromInvalidCircuits(circuit);
            }
        }

        /// <summary>
        /// Reconfig selected item.
        /// </summary>
        /// <param name="sender">The item to reconfig.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void ReconfigPhase_Execute(object sender, EventArgs e)
        {
            try
            {
                FeatureDashboardItem<ICircuit> dashboardItem = (FeatureDashboardItem<ICircuit>)sender;
                MaintenanceWorkflows wf = new MaintenanceWorkflows();
                wf.Finished += delegate (object innerSender, WorkflowEventArgs innerE)
                {
                    if (innerE.Result == WorkflowResult.Succeeded)
                    {
                        // The captured outer sender, which is the dashboard item, identifies the
                        // entry to remove once the workflow finishes with OK.
                        electricDashboard.RemoveItemFromInvalidPhases((IDashboardItem)sender);
                    }
                };
                CallWorkflow(wf.ReconfigurePhase_ExternalCall, dashboardItem.FeatureItem, out bool result, true);
                if (result)
                {
                    electricDashboard.RemoveItemFromInvalidPhases(dashboardItem);
                }
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }
        public void ReconfigureAllCircuit(ToolStripWeb.ToolStripButton button)
        {
            // -1 is passed as the second argument of the two-parameter overload.
            ReconfigureAllCircuit(button, -1);
        }
        
        #endregion
    }
}
