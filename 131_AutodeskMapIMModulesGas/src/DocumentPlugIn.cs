using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Modules.Gas
{
    /// <summary>
    /// This plug-in adds the gas acquisition workflows to context menus and keeps administrative
    /// and model classes out of backward extraction and cloning.
    /// </summary>
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        private WorkflowSupport _workflowSupport;
        public MenuItem mi1stSeparator = new MenuItem();
        public MenuItem miCreateNetworkPoint = new MenuItem();
        public MenuItem miCreateNetworkPipe = new MenuItem();
        public MenuItem miCreatePipeWithFitting = new MenuItem();
        public MenuItem miCreateHouseConnector = new MenuItem();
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
        public MenuItem miCreateProtection = new MenuItem();
        public MenuItem miCreateAnode = new MenuItem();
        public MenuItem miCreateCasing = new MenuItem();
        public MenuItem miCreateAdministrativeInformation = new MenuItem();

        // The string which separates menu items into sections
        private static readonly string MenuItemSeparatorString = "-";


        /// <summary>
        /// The menu, load and unload events are wired once per instance. Menus are filled only when
        /// the host raises InitMenus.
        /// </summary>
        public DocumentPlugIn()
        {
            InitMenus += DocumentPlugIn_InitMenus;
            Load += DocumentPlugIn_Load;
            Unload += DocumentPlugIn_Unload;
        }

        void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            // The handlers are attached on load and detached on unload, so the vetoes apply only
            // while this plug-in is loaded into the document.
            Document.Connection.ExtractBackwardAllowed += Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed += Connection_CloningAllowed;
        }

        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            // These must match the subscriptions made on load. Otherwise the connection would keep
            // calling into an unloaded plug-in.
            Document.Connection.ExtractBackwardAllowed -= Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed -= Connection_CloningAllowed;
        }

        /// <summary>
        /// This returns the first plug-in of this type among the document's plug-ins, or null when
        /// none is loaded.
        /// </summary>
        internal static DocumentPlugIn GetLoadedInstance(Document document)
        {
            foreach (Autodesk.Map.IM.Forms.PlugIn plugIn in document.PlugIns)
            {
                DocumentPlugIn docPlugIn = plugIn.PlugInObject as DocumentPlugIn;
                if (docPlugIn != null)
                    return docPlugIn;
            }

            return null;
        }

        void DocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
        {
            // Ensure this module is running
            Autodesk.Map.IM.Data.Utility gaUtility = Document.Connection.Utilities["GA"];
            // Without the GA utility the data model is not present, so no menus are added at all.
            if (gaUtility == null)
            {
                return;
            }

            // Menus are only added when Gas or Project Server is running
            Product runningProduct = ProductInfo.CurrentlyRunning;
            // Any other running product gets no entries, even when the GA utility exists.
            if (runningProduct != Autodesk.Map.IM.Config.Product.Gas && runningProduct != Autodesk.Map.IM.Config.Product.ProjectServer)
            {
                return;
            }

            #region POINT
            // Add the menu to the point
            MenuItems menuItems = e.Menus.Item("GA_POINT", FeatureClassType.Point).MenuItems;
            // The same separator item is added to many menus. Every menu gets a separator before
            // its own workflow entries.
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateNetworkPoint, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPointCreation));

            // Each point feature class of the GA utility also gets the point-creation entry on its
            // quad-state menu, so it can be started from any point class.
            foreach (FeatureClass featureClass in gaUtility.Dictionary.GetFeatureClasses(FeatureClassType.Point))
            {
                // The click handler reads the selected tree item's name, so the class chosen here
                // becomes the preselected class of the workflow.
                menuItems = e.Menus.Item(featureClass.Name, FeatureClassType.QuadState).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateNetworkPoint, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPointCreation));
            }


            menuItems = e.Menus.Item("GA_HOUSE_CONNECTOR", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateHouseConnector, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameHouseConnectionCreation));
            #endregion POINT

            #region LINE
            // Add the menu to the polyline
            menuItems = e.Menus.Item("GA_LINE", FeatureClassType.LineString).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateNetworkPipe, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPipeCreation));
            menuItems.Add(miCreatePipeWithFitting, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPipeWithFittingPointCreation));

            // Line classes get the pipe, fitting, damage and protection entries. The plain line
            // menu above gets only the pipe and fitting entries.
            foreach (FeatureClass featureClass in gaUtility.Dictionary.GetFeatureClasses(FeatureClassType.LineString))
            {
                menuItems = e.Menus.Item(featureClass.Name, FeatureClassType.QuadState).MenuItems;
                menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
                menuItems.Add(miCreateNetworkPipe, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPipeCreation));
                menuItems.Add(miCreatePipeWithFitting, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPipeWithFittingPointCreation));
                menuItems.Add(miCreateDamage, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameDamageCreation));
                menuItems.Add(miCreateProtection, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameProtectionCreation));
            }

            menuItems = e.Menus.Item("GA_SITE", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateSite, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.CreateASite));

            menuItems = e.Menus.Item("GA_FACILITY", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateFacility, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameFacilityCreation));

            // Add the menu for site "spatial status"
            menuItems = e.Menus.Item("GA_SITE_POINT", FeatureClassType.Point).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateSitePoint, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.msgWorkflowCreateSitePoint));

            menuItems = e.Menus.Item("GA_SITE_LINE", FeatureClassType.LineString).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateSiteLine, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.msgWorkflowCreateSiteLine));

            menuItems = e.Menus.Item("GA_SITE_POLYGON", FeatureClassType.Polygon).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateSitePolygon, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.msgWorkflowCreateSitePolygon));

            // Add the menu for facility "spatial status"
            menuItems = e.Menus.Item("GA_FACILITY_POINT", FeatureClassType.Point).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateFacilityPoint, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.msgWorkflowCreateFacilityPoint));

            menuItems = e.Menus.Item("GA_FACILITY_LINE", FeatureClassType.LineString).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateFacilityLine, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.msgWorkflowCreateFacilityLine));

            menuItems = e.Menus.Item("GA_FACILITY_POLYGON", FeatureClassType.Polygon).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateFacilityPolygon, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.msgWorkflowCreateFacilityPolygon));

            menuItems = e.Menus.Item("GA_DAMAGE", FeatureClassType.Point).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateDamage, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameDamageCreation));

            // Anode and casing menus are looked up by name only and also offer pipe creation, so a
            // pipe can be started from these classes.
            menuItems = e.Menus.Item("GA_ANODE").MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAnode, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.CreateAnAnode));
            menuItems.Add(miCreateNetworkPipe, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPipeCreation));

            menuItems = e.Menus.Item("GA_CASING").MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateCasing, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.CreateCasings));
            menuItems.Add(miCreateNetworkPipe, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameNetworkPipeCreation));

            // Each administrative class offers the same entry. The click handler tells them apart
            // by the selected class name.
            menuItems = e.Menus.Item("GA_METERAREA", FeatureClassType.Polygon).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAdministrativeInformation, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameAdministrativeInformationCreation));

            menuItems = e.Menus.Item("GA_SUPPLYZONE", FeatureClassType.Polygon).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAdministrativeInformation, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameAdministrativeInformationCreation));

            menuItems = e.Menus.Item("GA_PRESSUREZONE", FeatureClassType.Polygon).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAdministrativeInformation, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameAdministrativeInformationCreation));

            menuItems = e.Menus.Item("GA_CONTACT", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAdministrativeInformation, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameAdministrativeInformationCreation));

            menuItems = e.Menus.Item("GA_LOCATION", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAdministrativeInformation, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameAdministrativeInformationCreation));

            menuItems = e.Menus.Item("GA_MANUFACTURER", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateAdministrativeInformation, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameAdministrativeInformationCreation));

            menuItems = e.Menus.Item("GA_C_LINE", FeatureClassType.LineString).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateControlCable, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameControlCableCreation));

            menuItems = e.Menus.Item("GA_C_CABLE", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateControlCable, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameControlCableCreation));


            menuItems = e.Menus.Item("GA_C_POINT", FeatureClassType.Point).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateControlPoint, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameControlPointCreation));

            menuItems = e.Menus.Item("GA_C_CABLE_POINT", FeatureClassType.QuadState).MenuItems;
            menuItems.Add(mi1stSeparator, MenuItemSeparatorString);
            menuItems.Add(miCreateControlPoint, String.Format(Properties.Resources.WorkflowContextMenuName, Properties.Resources.WorkflowNameControlPointCreation));
            #endregion LINE

            #region CLICK
            #region POINT
            // Click handlers are attached here rather than in the constructor, so they exist only
            // when the module and product checks above passed.
            miCreateNetworkPoint.Click += miCreateNetworkPoint_Click;
            #endregion POINT

            #region LINE
            miCreateHouseConnector.Click += miCreateHouseConnector_Click;
            miCreateNetworkPipe.Click += miCreateNetworkPipe_Click;
            miCreatePipeWithFitting.Click += miCreatePipeWithFitting_Click;
            miCreateDamage.Click += miCreateDamage_Click;
            miCreateProtection.Click += miCreateProtection_Click;
            miCreateSite.Click += miCreateSite_Click;
            miCreateFacility.Click += miCreateFacility_Click;
            miCreateSitePoint.Click += miCreateSitePoint_Click;
            miCreateSiteLine.Click += miCreateSiteLine_Click;
            miCreateSitePolygon.Click += miCreateSitePolygon_Click;
            miCreateFacilityPoint.Click += miCreateFacilityPoint_Click;
            miCreateFacilityLine.Click += miCreateFacilityLine_Click;
            miCreateFacilityPolygon.Click += miCreateFacilityPolygon_Click;
            miCreateAnode.Click += miCreateAnode_Click;
            miCreateCasing.Click += miCreateCasing_Click;
            miCreateAdministrativeInformation.Click += miCreateAdministrativeInformation_Click;
            miCreateControlCable.Click += miCreateControlCable_Click;
            miCreateControlPoint.Click += miCreateControlPoint_Click;
            #endregion LINE
            #endregion
        }

        /// <summary>
        /// This is used to avoid the extraction of administrational topic("ADMINISTRATION") features.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // A handler that already denied the request is left alone. This one only ever changes
            // true to false and never grants what another handler refused.
            if (!e.Allowed)
            {
                return;
            }
            // The collected list holds the topic itself plus its direct children. Only one level
            // of child topics is read, so classes in deeper nested topics are not matched by this
            // check.
            List<Topic> topicList = new List<Topic>();
            List<string> toScanTopicNames = new List<string>
            {
                "ADMINISTRATION"
            };
            foreach (string topicName in toScanTopicNames)
            {
                Topic toScanTopic = Document.Connection.Topics[topicName];
                // A connection without this topic adds nothing to the list, and the name check
                // below still applies.
                if (toScanTopic != null)
                {
                    topicList.Add(toScanTopic);
                    topicList.AddRange(toScanTopic.ChildTopics);
                }
            }
            foreach (Topic sameTopic in topicList)
            {
                // A class is blocked when its parent topic is the administration topic or one of
                // its direct child topics.
                if (e.FeatureClass.ParentTopic.Equals(sameTopic))
                {
                    e.Allowed = false;
                    return;
                }
            }
            // These administrative and model classes are blocked by name whatever topic they sit
            // in. The match ignores case, so "ga_pipe_model" is blocked too. Cloning has no such
            // list, so these classes can still be cloned unless they fall under the administration
            // topic.
            if (e.FeatureClass.Name.Equals("GA_PRESSUREZONE", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_SUPPLYZONE", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_CONTACT", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_LOCATION", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_MANUFACTURER", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_METERAREA", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_ANODE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_ARMATURE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_BLOW_OFF_VALVE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_C_CABLE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_PIPE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_SAMPLE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_SHUT_OFF_VALVE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("GA_VALVE_MODEL", StringComparison.InvariantCultureIgnoreCase))
            {
                // Nothing else is checked after this point, so denying here is final.
                e.Allowed = false;
                return;
            }

        }

        void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // As with backward extraction, a refusal made by another handler is never overridden.
            if (!e.Allowed)
            {
                return;
            }
            List<Topic> topicList = new List<Topic>();
            List<string> toScanTopicNames = new List<string>
            {
                "ADMINISTRATION"
            };
            foreach (string topicName in toScanTopicNames)
            {
                Topic toScanTopic = Document.Connection.Topics[topicName];
                if (toScanTopic != null)
                {
                    topicList.Add(toScanTopic);
                    topicList.AddRange(toScanTopic.ChildTopics);
                }
            }
            foreach (Topic sameTopic in topicList)
            {
                // Cloning is blocked only by topic membership. There is no name list here, unlike
                // the backward-extraction check.
                if (e.FeatureClass.ParentTopic.Equals(sameTopic))
                {
                    e.Allowed = false;
                    return;
                }
            }
        }


        /// <summary>
        /// Allows to call the appropriate workflow with its parameter.
        /// </summary>
        /// <param name="callee">A delegate which target is the wanted workflow method.</param>
        /// <param name="fcNameOrNull">The FC name to be given to SetCurrentFC() or <see langword="null"/> if not wanted.</param>
        void CallWorkflow(WorkflowCallee callee, string fcNameOrNull)
        {
            // The two-argument form always prepares the external web call. Only the three-argument
            // overload can turn that off.
            CallWorkflow(callee, fcNameOrNull, true);
        }

        /// <summary>
        /// Allows to call the appropriate workflow with its parameter.
        /// </summary>
        /// <param name="callee">A delegate which target is the wanted workflow method.</param>
        /// <param name="fcNameOrNull">The FC name to be given to SetCurrentFC() or <see langword="null"/> if not wanted.</param>
        private void CallWorkflow(WorkflowCallee callee, string fcNameOrNull, bool prepareForExternalWebCall)
        {
            // Create workflow support only when needed, to save resources
            if (_workflowSupport == null)
            {
                // The support object is created on the first workflow call and reused by every
                // later call from this plug-in instance, so all workflows share one explorer
                // fly-in.
                _workflowSupport = new WorkflowSupport(Document);
            }
            // Features registered by an earlier workflow are cleared first, so each new workflow
            // starts with an empty register.
            _workflowSupport.WorkflowExplorerFlyIn.ClearFeatureRegister();

            // Cast is needed since the delegate target is an object
            WorkflowPlugIn workflowPlugin = callee.Target as WorkflowPlugIn;


            // Apply this plugin (its properties) to the workflow
            workflowPlugin.WorkflowSupport = _workflowSupport;

            // On failure the fly-in buttons are hidden and the same exception is rethrown with its
            // stack trace, so the caller still sees the failure and no stale controls stay on
            // screen.
            try
            {
                // On Project Server the web fly-in has to be prepared before the workflow runs.
                // The administrative-information entry skips this for attribute tables by passing
                // false here.
                if (Autodesk.Map.IM.Config.Product.ProjectServer == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning && prepareForExternalWebCall)
                {
#if WEB_CONTROLS // 084's WorkflowExplorerWebFlyIn stays out: written against another version of 016/097/136, and it hosts 123's web OnlineFlyIn, which is out
                    // Prepare for external workflow call to initialize in web workflows
                    WorkflowExplorerWebFlyIn webFlyIn = WorkflowExplorerWebFlyIn.GetInstance(_workflowSupport.Document);
                    webFlyIn.PrepareForExternalWorkflowCall(Document);
#endif
                }

                // Invoke workflow
                callee(fcNameOrNull);
            }
            catch
            {
                // Ensure buttons disappear
                if (_workflowSupport.WorkflowExplorerFlyIn != null)
                {
                    // This runs only on the failure path. A workflow that completes leaves the
                    // fly-in controls as the workflow set them.
                    _workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
                }
                // Inform client code about failure
                throw;
            }
        }

        /// <summary>
        /// This is the shape shared by every acquisition workflow method. The argument is the
        /// feature class name to preselect, or null to let the workflow choose.
        /// </summary>
        private delegate void WorkflowCallee(string fcNameOrNull);

        #region POINT
        /// <summary>
        /// This starts point creation preselected to whichever feature class is selected in the
        /// document tree.
        /// </summary>
        void miCreateNetworkPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // The selected tree item's name becomes the workflow's current feature class.
            FeatureClass fc = Document.SelectedTreeItem as FeatureClass;
            CallWorkflow(acquisitionWorkflows.NetworkPointCreation, fc.Name);
        }
        #endregion POINT
        #region LINE
        void miCreateNetworkPipe_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            FeatureClass fc = Document.SelectedTreeItem as FeatureClass;
            CallWorkflow(acquisitionWorkflows.NetworkPipeCreation, fc.Name);
        }

        void miCreatePipeWithFitting_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // Null lets the workflow choose the feature class itself.
            CallWorkflow(acquisitionWorkflows.NetworkPipeWithFittingPointCreation, null);
        }

        void miCreateHouseConnector_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.HouseConnectionCreation, null);
        }

        void miCreateSite_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // Site and facility entries pass fixed class names, so the workflow always starts on
            // the class matching the menu chosen.
            CallWorkflow(acquisitionWorkflows.SiteFacilityCreation, "GA_SITE");
        }

        void miCreateFacility_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.FacilityCreation, "GA_FACILITY");
        }

        void miCreateSitePoint_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.SiteFacilityCreation, "GA_SITE_POINT");
        }

        void miCreateSiteLine_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.SiteFacilityCreation, "GA_SITE_LINE");
        }

        void miCreateSitePolygon_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.SiteFacilityCreation, "GA_SITE_POLYGON");
        }

        void miCreateFacilityPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.FacilityCreation, "GA_FACILITY_POINT");
        }

        void miCreateFacilityLine_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.FacilityCreation, "GA_FACILITY_LINE");
        }

        void miCreateFacilityPolygon_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.FacilityCreation, "GA_FACILITY_POLYGON");
        }
        void miCreateDamage_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.DamageCreation, null);
        }

        void miCreateProtection_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.ProtectionCreation, null);
        }

        void miCreateAnode_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // Anode and casing share the protection workflow and differ only in the class name
            // passed in.
            CallWorkflow(acquisitionWorkflows.ProtectionCreation, "GA_ANODE");
        }

        void miCreateCasing_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.ProtectionCreation, "GA_CASING");
        }

        void miCreateAdministrativeInformation_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                // Unlike most handlers, this message also carries the module name as its caption.
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview, Properties.Resources.ModuleName);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // The selected class name decides which administrative record is created. Attribute
            // tables skip the web preparation because the third argument is false for them.
            FeatureClass fc = (FeatureClass)Document.SelectedTreeItem;
            CallWorkflow(acquisitionWorkflows.AdministrativeInformationCreation, fc.Name, !fc.IsAttributeTable);
        }

        #endregion  LINE

        #region QUAD
        void miCreateControlCable_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview, Properties.Resources.ModuleName);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // Control cables always start without a preselected class, whichever cable menu was
            // used.
            CallWorkflow(acquisitionWorkflows.ControlCableCreation, null);
        }
        #endregion QUAD

        #region POINT
        void miCreateControlPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            // Ensure that it is not in the administrative mode
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview, Properties.Resources.ModuleName);
                return;
            }

            // Create the workflow object and get the workflow instance
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            CallWorkflow(acquisitionWorkflows.ControlPointCreation, null);
        }
        #endregion POINT
    }
}
