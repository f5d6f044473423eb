using System;
using System.Drawing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Workflows;

using System.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Settings;


using Utility = Autodesk.Map.IM.Data.Utility;

namespace Autodesk.Map.IM.Modules.Water
{
    /// <summary>
    /// Document PlugIn class.
    /// </summary>
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        /// <summary>
        /// A caption of "-" makes a menu item render as a separator line.
        /// </summary>
        private const string MenuItemSeparatorString = "-";

        private WorkflowSupport _workflow;

        //workflows
        private delegate void WorkflowCallee(string fcNameOrNull);

        public MenuItem mi1stSeparator = new MenuItem();

        public MenuItem miCreateNetworkPoint = new MenuItem();

        public MenuItem miCreateNetworkPipe = new MenuItem();

        public MenuItem miCreatePipeWithFitting = new MenuItem();

        public MenuItem miCreateHouseConnector = new MenuItem();

        public MenuItem miCreateFireHydrant = new MenuItem();

        public MenuItem miCreateSite = new MenuItem();

        public MenuItem miCreateSitePoint = new MenuItem();

        public MenuItem miCreateSiteLine = new MenuItem();

        public MenuItem miCreateSitePolygon = new MenuItem();

        public MenuItem miCreateFacility = new MenuItem();

        public MenuItem miCreateFacilityPoint = new MenuItem();

        public MenuItem miCreateFacilityLine = new MenuItem();

        public MenuItem miCreateFacilityPolygon = new MenuItem();

        public MenuItem miCreateControlCable = new MenuItem();

        public MenuItem miCreateControlPoint = new MenuItem();

        public MenuItem miCreateDamage = new MenuItem();

        public MenuItem miCreatePressureZone = new MenuItem();

        public MenuItem miCreateProtection = new MenuItem();

        public MenuItem miCreateAnode = new MenuItem();

        public MenuItem miCreateCasing = new MenuItem();

        public DocumentPlugIn()
        {
            // Load menu items.
            InitMenus += DocumentPlugIn_InitMenus;
            Load += DocumentPlugIn_Load;
            // Cleanup.
            Unload += DocumentPlugIn_Unload;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Register some EventHandlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            // Attached on load and removed on unload, so the rules only apply while the plug-in is
            // loaded.
            this.Document.Connection.ExtractBackwardAllowed +=
                 new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            this.Document.Connection.CloningAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Unregister some EventHandlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            // A new delegate built from the same target and method compares equal to the one added
            // on load, so this removes it.
            this.Document.Connection.ExtractBackwardAllowed -=
                 new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            this.Document.Connection.CloningAllowed -=
                 new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Do not allow featureclasses to be extracted that are not to be modelled (i.e. can not be extracted).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // A handler that runs earlier may already have denied extraction, so keep that result.
            // This method only ever turns Allowed from true to false, never back.
            if (!e.Allowed) return;

            List<Topic> relevantTopics = new List<Topic>();
            // To restrict more topics, add their names here. Both the listed topics and their
            // child topics are then excluded.
            List<string> topicNames = new List<string> { "Administration" };
            foreach (string topicname in topicNames)
            {
                // Returns null when the data model has no such topic. In that case only the name
                // list below restricts extraction.
                Topic topic = Document.Connection.Topics[topicname];
                if (topic != null)
                {
                    relevantTopics.Add(topic);
                    // Both the topic itself and every topic in its ChildTopics count as
                    // restricted.
                    relevantTopics.AddRange(topic.ChildTopics);
                }
            }

            // Compares the class's parent topic against each restricted topic and stops at the
            // first match.
            foreach (Topic topic in relevantTopics)
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }

            // Nor the 'surrounding' featureclasses by name
            if (e.FeatureClass.Name.Equals("WA_CONTACT", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_LOCATION", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_MANUFACTURER", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_FACILITY", StringComparison.InvariantCultureIgnoreCase)

               || e.FeatureClass.Name.Equals("WA_METERAREA", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_PRESSUREZONE", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_PROTECTIONZONE", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_SUPPLYZONE", StringComparison.InvariantCultureIgnoreCase)

               || e.FeatureClass.Name.Equals("WA_ANODE_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_ARMATURE_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_C_CABLE_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_C_CONTROL_CAB_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_CASING_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_EMITTER_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_FACILITY_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_FITTING_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_HOUSE_CONNECTOR_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_HYDRANT_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_MARKER_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_METER_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_PIG_LAUNCH_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_PIPE_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_PRESS_REDUCT_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_PUMP_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_SAMPLE_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_TANK_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_VALVE_MODEL", StringComparison.InvariantCultureIgnoreCase)
               || e.FeatureClass.Name.Equals("WA_VENT_MODEL", StringComparison.InvariantCultureIgnoreCase)
                )
                e.Allowed = false;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Do not allow featureclasses (from certain topics) to be cloned.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // A handler that runs earlier may already have denied cloning, so keep that result.
            // This method only ever turns Allowed from true to false.
            if (!e.Allowed) return;

            List<Topic> relevantTopics = new List<Topic>();
            // Cloning is restricted by topic only. The name list used for extraction does not
            // apply here.
            List<string> topicNames = new List<string> { "Administration" };
            foreach (string topicname in topicNames)
            {
                Topic topic = Document.Connection.Topics[topicname];
                if (topic != null)
                {
                    relevantTopics.Add(topic);
                    relevantTopics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Topic topic in relevantTopics)
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
        }

        /// <summary>Returns the <see cref="DocumentPlugIn"/> of a given document.</summary>
        /// <param name="document">The document to search in.</param>
        /// <returns>A <see cref="DocumentPlugIn"/> or null.</returns>
        static internal DocumentPlugIn GetLoadedInstance(Autodesk.Map.IM.Forms.Document document)
        {
            // Returns the first matching plug-in in load order, or null when none is loaded for
            // this document.
            foreach (Autodesk.Map.IM.Forms.PlugIn plugin in document.PlugIns)
                if (plugin.PlugInObject is DocumentPlugIn) return plugin.PlugInObject as DocumentPlugIn;
            return null;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Add the workflow menu items and register their custom menu handlers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
        {
            #region Checking the availability of the scope of an extension

            // If the "WA" utility is missing, the connected data model is not this module's. No
            // menu item is added and no Click handler is attached.
            Utility utility = this.Document.Connection.Utilities["WA"];
            if (utility == null) //not the right product -> exit
                return;

            #endregion

            // Menu entries and their handlers exist only in these two products. Anywhere else, the
            // click handlers below can never run.
            if (ProductInfo.CurrentlyRunning == Product.Client || ProductInfo.CurrentlyRunning == Product.Web)
            {
                var menuItems = e.Menus.Item("WA_POINT", FeatureClassType.Point).MenuItems;
                // The same separator instance is added to many menus. A "-" caption makes the item
                // render as a separator.
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateNetworkPoint,
                    string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameNetworkPointCreation));

                //_miCreateNetworkPoint
                foreach (FeatureClass fc in utility.Dictionary.GetFeatureClasses(FeatureClassType.Point))
                {
                    // Each point class from the WA dictionary offers the same network point item
                    // in its member menu.
                    menuItems = e.Menus.Item(fc.Name, FeatureClassType.QuadState).MenuItems;
                    menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    menuItems.Add(miCreateNetworkPoint,
                        string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameNetworkPointCreation));
                }
                // Subscribe once, after the loop. The single item instance is shared by every menu
                // it was added to, so one subscription serves them all and each click fires the
                // handler once.
                miCreateNetworkPoint.Click += _miCreateNetworkPoint_Click;

                //_miCreateHouseConnector
                menuItems = e.Menus.Item("WA_HOUSE_CONNECTOR", FeatureClassType.QuadState).MenuItems;
                menuItems.Add(miCreateHouseConnector,
                    string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameHouseConnectionCreation));
                miCreateHouseConnector.Click += _miCreateHouseConnector_Click;

                //_miCreateFireHydrant
                menuItems = e.Menus.Item("WA_HYDRANT", FeatureClassType.QuadState).MenuItems;
                menuItems.Add(miCreateFireHydrant,
                    string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameFireHydrantCreation));
                miCreateFireHydrant.Click += _miCreateFireHydrant_Click;

                //_miCreateNetworkPipe
                foreach (FeatureClass fc in utility.Dictionary.GetFeatureClasses(FeatureClassType.LineString))
                {
                    // Every line class from the WA dictionary gets the pipe, pipe-with-fitting,
                    // damage and protection items. These four items are shared instances across
                    // all those menus.
                    var menuItems2 = e.Menus.Item(fc.Name, FeatureClassType.QuadState).MenuItems;
                    menuItems2.Add(mi1stSeparator, MenuItemSeparatorString);
                    menuItems2.Add(miCreateNetworkPipe,
                        string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameNetworkPipeCreation));
                    menuItems2.Add(miCreatePipeWithFitting,
                        string.Format(Resources.WorkflowContextMenuName,
                            Resources.WorkflowNameNetworkPipeWithFittingPointCreation));
                    menuItems2.Add(miCreateDamage,
                        string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameDamageCreation));
                    menuItems2.Add(miCreateProtection,
                        string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameProtectionCreation));
                }
                // These four subscriptions sit outside the loop for the same reason: one
                // subscription per shared item instance.
                miCreateNetworkPipe.Click += _miCreateNetworkPipe_Click;
                miCreatePipeWithFitting.Click += _miCreatePipeWithFitting_Click;
                miCreateDamage.Click += _miCreateDamage_Click;
                miCreateProtection.Click += _miCreateProtection_Click;


                //_miCreateSite
                menuItems = e.Menus.Item("WA_SITE", FeatureClassType.QuadState).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateSite,
                    string.Format(Resources.WorkflowContextMenuName, Resources.CreateASite));
                miCreateSite.Click += _miCreateSite_Click;

                //_miCreateFacility
                menuItems = e.Menus.Item("WA_FACILITY", FeatureClassType.QuadState).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateFacility,
                    string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameFacilityCreation));
                miCreateFacility.Click += _miCreateFacility_Click;

                //_miCreateSitePoint
                menuItems = e.Menus.Item("WA_SITE_POINT", FeatureClassType.Point).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateSitePoint,
                    string.Format(Resources.WorkflowContextMenuName, Resources.msgWorkflowCreateSitePoint));
                miCreateSitePoint.Click += _miCreateSitePoint_Click;

                //_miCreateSiteLine
                menuItems = e.Menus.Item("WA_SITE_LINE", FeatureClassType.LineString).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateSiteLine,
                    string.Format(Resources.WorkflowContextMenuName, Resources.msgWorkflowCreateSiteLine));
                miCreateSiteLine.Click += _miCreateSiteLine_Click;

                //_miCreateSitePolygon
                menuItems = e.Menus.Item("WA_SITE_POLYGON", FeatureClassType.Polygon).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateSitePolygon,
                    string.Format(Resources.WorkflowContextMenuName, Resources.msgWorkflowCreateSitePolygon));
                miCreateSitePolygon.Click += _miCreateSitePolygon_Click;

                //_miCreateFacilityPoint
                menuItems = e.Menus.Item("WA_FACILITY_POINT", FeatureClassType.Point).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateFacilityPoint,
                    string.Format(Resources.WorkflowContextMenuName, Resources.msgWorkflowCreateFacilityPoint));
                miCreateFacilityPoint.Click += _miCreateFacilityPoint_Click;

                //_miCreateFacilityLine
                menuItems = e.Menus.Item("WA_FACILITY_LINE", FeatureClassType.LineString).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateFacilityLine,
                    string.Format(Resources.WorkflowContextMenuName, Resources.msgWorkflowCreateFacilityLine));
                miCreateFacilityLine.Click += _miCreateFacilityLine_Click;

                //_miCreateFacilityPolygon
                menuItems = e.Menus.Item("WA_FACILITY_POLYGON", FeatureClassType.Polygon).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateFacilityPolygon,
                    string.Format(Resources.WorkflowContextMenuName, Resources.msgWorkflowCreateFacilityPolygon));
                miCreateFacilityPolygon.Click += _miCreateFacilityPolygon_Click;

                //_miCreateControlCable
                menuItems = e.Menus.Item("WA_C_CABLE", FeatureClassType.QuadState).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateControlCable,
                    string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameControlCableCreation));
                miCreateControlCable.Click += _miCreateControlCable_Click;

                //_miCreateControlPoint
                menuItems = e.Menus.Item("WA_C_CABLE_POINT", FeatureClassType.QuadState).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateControlPoint,
                    string.Format(Resources.WorkflowContextMenuName, Resources.WorkflowNameControlPointCreation));
                miCreateControlPoint.Click += _miCreateControlPoint_Click;

                //_miCreateAnode
                menuItems = e.Menus.Item("WA_ANODE").MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateAnode,
                    string.Format(Resources.WorkflowContextMenuName, Resources.CreateAnAnode));
                miCreateAnode.Click += _miCreateAnode_Click;

                //_miCreateCasing
                menuItems = e.Menus.Item("WA_CASING").MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateCasing,
                    string.Format(Resources.WorkflowContextMenuName, Resources.CreateCasings));
                miCreateCasing.Click += _miCreateCasing_Click;
            }
        }

        //---------------------------------------------------------------------
        #region Workflow ContextMenuStrip

        private void CallWorkflow(WorkflowCallee callee, string fcNameOrNull)
        {
            // Created on first use and then reused by every later workflow started from this
            // plug-in.
            if (_workflow == null) _workflow = new WorkflowSupport(Document);

            // Clear the register so features collected by an earlier workflow do not carry over
            // into the new one.
            _workflow.WorkflowExplorerFlyIn.ClearFeatureRegister();

            // The callee must be bound to an instance method of a WorkflowPlugIn. Its Target is
            // that instance, and the cast yields null for any other target.
            var plugIn = callee.Target as WorkflowPlugIn;

            // Set the shared support before invoking, so the workflow runs against this document's
            // explorer fly-in and register.
            plugIn.WorkflowSupport = _workflow;

            try
            {
                #region Cleanup the manual tasks table on workflow start to refresh data in Web Viewer

                if (Product.Web == ProductInfo.CurrentlyRunning)
                {
                    // Only the web viewer needs its manual tasks table cleaned up before an
                    // external workflow call, so its data is refreshed.
#if WEB_CONTROLS // 084's WorkflowExplorerWebFlyIn stays out: written against another version of 016/097/136, and it hosts 123's web OnlineFlyIn, which is out
                    WorkflowExplorerWebFlyIn.GetInstance(_workflow.Document).PrepareForExternalWorkflowCall(Document);
#endif
                }

                #endregion

                callee(fcNameOrNull);
            }
            catch 
            {
                // Hide the workflow user controls so a failed start does not leave them showing.
                // The bare throw rethrows with the original stack.
                if (_workflow.WorkflowExplorerFlyIn != null) _workflow.WorkflowExplorerFlyIn.HideUserControls();                
                throw;
            }
        }

        #region network point

        private void _miCreateNetworkPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            // In admin preview no workflow is started. Only a message box is shown.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            // A fresh workflows object is created for each click. CallWorkflow then attaches the
            // shared support to it.
            var workflow = new AcquisitionWorkflows();
            // The selected tree item must be a FeatureClass. Its name tells the workflow which
            // point class to capture.
            var featureClass = Document.SelectedTreeItem as FeatureClass;
            CallWorkflow(workflow.NetworkPointCreation, featureClass.Name);
        }

        #endregion

        #region network pipe

        private void _miCreateNetworkPipe_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed, so the workflow chooses the pipe class itself.
            CallWorkflow(workflow.NetworkPipeCreation, null);
        }

        private void _miCreatePipeWithFitting_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed. The fitting point is captured together with the pipe.
            CallWorkflow(workflow.NetworkPipeWithFittingPointCreation, null);
        }

        #endregion

        #region network connector

        private void _miCreateHouseConnector_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed. The item is offered only in the house connector member
            // menu.
            CallWorkflow(workflow.HouseConnectionCreation, null);
        }

        #endregion

        #region network fire hydrant

        private void _miCreateFireHydrant_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed. The item is offered only in the hydrant member menu.
            CallWorkflow(workflow.FireHydrantCreation, null);
        }

        #endregion

        #region site

        private void _miCreateSite_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // One workflow serves all six site and facility menu items. The class name passed in
            // selects which class is captured.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_SITE");
        }

        private void _miCreateFacility_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // The facility item uses its own workflow, unlike the facility point, line and polygon
            // items, which use the site workflow.
            CallWorkflow(workflow.FacilityCreation, "WA_FACILITY");
        }

        private void _miCreateSitePoint_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Same workflow as the site item, applied to the site point class.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_SITE_POINT");
        }

        private void _miCreateSiteLine_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Same workflow as the site item, applied to the site line class.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_SITE_LINE");
        }

        private void _miCreateSitePolygon_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Same workflow as the site item, applied to the site polygon class.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_SITE_POLYGON");
        }

        private void _miCreateFacilityPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Same workflow as the site item, applied to the facility point class.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_FACILITY_POINT");
        }

        private void _miCreateFacilityLine_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Same workflow as the site item, applied to the facility line class.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_FACILITY_LINE");
        }

        private void _miCreateFacilityPolygon_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Same workflow as the site item, applied to the facility polygon class.
            CallWorkflow(workflow.SiteFacilityCreation, "WA_FACILITY_POLYGON");
        }

        #endregion

        #region control

        private void _miCreateControlCable_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed. The item is offered in the control cable member menu.
            CallWorkflow(workflow.ControlCableCreation, null);
        }

        private void _miCreateControlPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed. The item is offered in the control cable point member menu.
            CallWorkflow(workflow.ControlPointCreation, null);
        }

        #endregion

        # region damages

        private void _miCreateDamage_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // No class name is passed. The item is offered in every line class member menu.
            CallWorkflow(workflow.DamageCreation, null);
        }

        #endregion

        #region protection

        private void _miCreateProtection_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // Called from the line class menus with no class name, so the protection workflow
            // chooses the class itself.
            CallWorkflow(workflow.ProtectionCreation, null);
        }

        private void _miCreateAnode_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // The same protection workflow, fixed to the anode class.
            CallWorkflow(workflow.ProtectionCreation, "WA_ANODE");
        }

        private void _miCreateCasing_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            var workflow = new AcquisitionWorkflows();
            // The same protection workflow, fixed to the casing class.
            CallWorkflow(workflow.ProtectionCreation, "WA_CASING");
        }

        #endregion

        #endregion
    }
}
