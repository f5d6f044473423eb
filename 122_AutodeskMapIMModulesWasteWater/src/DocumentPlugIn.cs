using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Modules.WasteWater.Workflows;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Workflows;
using log4net;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
using MenuItems = Autodesk.Map.IM.Forms.MenuItems;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        private static readonly string MenuItemSeparatorString = "-";

        private static readonly ILog logger =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private Autodesk.Map.IM.Workflows.WorkflowSupport _workflow;
        private System.Windows.Window importWindow;

        public MenuItem mi1stSeparator = new MenuItem();

        public MenuItem miCreateManhole = new MenuItem();
        public MenuItem miCreateNetworkPoint = new MenuItem();
        public MenuItem miCreateSection = new MenuItem();
        public MenuItem miRemoveSection = new MenuItem();
        public MenuItem miCreateDrainArea = new MenuItem();
        public MenuItem miCreateSite = new MenuItem();
        public MenuItem miCreateAdministrativeInformation = new MenuItem();
        public MenuItem miCreateProtection = new MenuItem();

        public MenuItem miImport = new MenuItem();
        public MenuItem miExport = new MenuItem();

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPlugIn"/> class.
        /// </summary>
        public DocumentPlugIn()
        {
            InitMenus += DocumentPlugIn_InitMenus;
            Load += DocumentPlugIn_Load;
            Unload += DocumentPlugIn_Unload;
        }


        /// <summary>
        /// Clears the extract backward allowed Flag for administration topics and tables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // Another handler may already have refused extraction. Returning here keeps that
            // refusal, because this handler only ever clears the flag and never sets it back to
            // true.
            if (!e.Allowed)
            {
                return;
            }

            // Collects the ADMINISTRATION topic and its direct child topics. Feature classes whose
            // parent topic is one of these are excluded. Topics nested deeper than one level are
            // not collected.
            List<Topic> topicList = new List<Topic>();
            List<string> nameList = new List<string>();
            nameList.Add("ADMINISTRATION");
            // The name list has one entry. Adding another topic name here excludes that topic and
            // its direct children in the same way.
            foreach (string name in nameList)
            {
                Topic topic = Document.Connection.Topics[name];
                // A connection without an ADMINISTRATION topic leaves the list empty, so only the
                // name check below can refuse extraction.
                if (topic != null)
                {
                    topicList.Add(topic);
                    topicList.AddRange(topic.ChildTopics);
                }
            }

            foreach (Topic topic in topicList)
            {
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    // Returning right after refusing skips the name comparisons, which could only
                    // refuse again.
                    e.Allowed = false;
                    return;
                }
            }

            // Administration tables that are matched by name rather than by topic stay out of
            // backward extraction even when they sit outside the ADMINISTRATION topic. The match
            // ignores case, so "ww_contact" counts as WW_CONTACT. Cloning does not apply this
            // list, so these tables can still be cloned unless their topic is ADMINISTRATION.
            if (e.FeatureClass.Name.Equals("WW_CONTACT",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_LOCATION",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_MANUFACTURER",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_ADMIN_AREA",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_PROTECTION_AREA",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_WASHING_AREA",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_DRAIN_AREA",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_SUB_DRAIN_AREA",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_CASING_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_COVER_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_MANHOLE_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_MARKER_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_METER_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_PUMP_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_SECTION_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_VALVE_MODEL",
                    StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("WW_SUB_DRAIN_AREA_MODEL",
                    StringComparison.InvariantCultureIgnoreCase))
            {
                e.Allowed = false;
            }
        }

        /// <summary>
        /// Refuses cloning for feature classes under the ADMINISTRATION topic or one of its direct
        /// child topics. Unlike backward extraction, there is no exclusion by table name. A flag
        /// that is already false is left as it is.
        /// </summary>
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            if (!e.Allowed)
            {
                return;
            }

            List<Topic> topicList = new List<Topic>();
            List<string> nameList = new List<string>();
            nameList.Add("ADMINISTRATION");
            foreach (string name in nameList)
            {
                Topic topic = Document.Connection.Topics[name];
                if (topic != null)
                {
                    topicList.Add(topic);
                    topicList.AddRange(topic.ChildTopics);
                }
            }

            foreach (Topic topic in topicList)
            {
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first plug-in of this type that is attached to the document, or null if none
        /// is. Any further instances of the same type are never returned.
        /// </summary>
        internal static DocumentPlugIn GetLoadedInstance(Autodesk.Map.IM.Forms.Document document)
        {
            foreach (PlugIn lplugIn in document.PlugIns)
            {
                DocumentPlugIn lDocumentPlugIn = lplugIn.PlugInObject as DocumentPlugIn;
                if (lDocumentPlugIn != null)
                {
                    return lDocumentPlugIn;
                }
            }
            return null;
        }

        #region Properties

        /// <summary>
        /// Returns true if the MainDocument of the WasteWater module is opend.
        /// </summary>
        private bool IsMainDocument
        {
            get
            {
                // The main wastewater document is recognised only by data model code 2.02.00 on
                // the connection. Every other document counts as an import source. This decides
                // which menus and commands are offered.
                return Document.Connection.DataModelCodes
                    .ContainsKey(new DMCodeNumber("2.02.00"));
            }
        }

        private Autodesk.Map.IM.Workflows.WorkflowSupport WorkflowSupport
        {
            get
            {
                // Created on first use and then shared by every workflow that this plug-in starts,
                // so they all use the same explorer fly-in.
                if (_workflow == null)
                {
                    _workflow = new Autodesk.Map.IM.Workflows.WorkflowSupport(Document, Resources.ModuleName);
                }
                return _workflow;
            }
        }

        #endregion Properties

        #region Menu stuff

        private void DocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
        {
            // Documents without the WW utility get no wastewater menus at all, neither context
            // entries nor import and export.
            Utility lUtility = Document.Connection.Utilities["WW"];
            if (lUtility == null
            )
            {
                return;
            }

            if (IsMainDocument)
            {
                // Data-capture context menus are added only in the main document and only in the
                // desktop client and the web product. Other products get just the document-level import
                // and export entries.
                if (ProductInfo.CurrentlyRunning == Product.Client ||
                    ProductInfo.CurrentlyRunning == Product.Web)
                {
                    MenuItems miItems;
                    //context menu for point networkfeatures
                    miItems = e.Menus.Item("WW_POINT", FeatureClassType.Point).MenuItems;
                    // The same separator item is added to many menus. Each Add call puts it into
                    // another menu under the separator caption "-".
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateNetworkPoint, Resources.WorkflowLabelNetworkPointCreation);

                    //context menu for line networkfeatures
                    foreach (FeatureClass lFeatureClass in
                        lUtility.Dictionary.GetFeatureClasses(FeatureClassType.Point))
                    {
                        miItems = e.Menus.Item(lFeatureClass.Name, FeatureClassType.QuadState).MenuItems;
                        miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                        miItems.Add(miCreateNetworkPoint, Resources.WorkflowLabelNetworkPointCreation);
                    }

                    //context menu Manhole
                    miItems = e.Menus.Item("WW_MANHOLE", FeatureClassType.QuadState).MenuItems;
                    miItems.Add(miCreateManhole, Resources.WorkflowLabelManholeCreation);

                    //context menu Section
                    miItems = e.Menus.Item("WW_SECTION", FeatureClassType.QuadState).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateSection, Resources.WorkflowLabelSectionCreation);
                    miItems.Add(miRemoveSection, Resources.WorkflowLabelSectionRemove);

                    //context menu DrainArea
                    miItems = e.Menus.Item("WW_DRAIN_AREA", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateDrainArea, Resources.WorkflowLabelCreateSubDrainArea);

                    // context menu Subdrain area
                    miItems = e.Menus.Item("WW_SUB_DRAIN_AREA", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateDrainArea, Resources.WorkflowLabelCreateSubDrainArea);

                    //context menu for any Site fc
                    miItems = e.Menus.Item("WW_SITE", FeatureClassType.QuadState).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateSite, Resources.WorkflowLabelSiteCreation);

                    miItems = e.Menus.Item("WW_SITE_POINT", FeatureClassType.Point).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateSite, Resources.WorkflowLabelSiteCreation);

                    miItems = e.Menus.Item("WW_SITE_LINE", FeatureClassType.LineString).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateSite, Resources.WorkflowLabelSiteCreation);

                    miItems = e.Menus.Item("WW_SITE_POLYGON", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateSite, Resources.WorkflowLabelSiteCreation);

                    //context menu for Protection fc
                    miItems = e.Menus.Item("WW_ANODE", FeatureClassType.Point).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateProtection, Resources.WorkflowLabelProtectionCreation);

                    miItems = e.Menus.Item("WW_CASING", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateProtection, Resources.WorkflowLabelProtectionCreation);

                    //context menu for administrative areas
                    miItems = e.Menus.Item("WW_ADMIN_AREA", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateAdministrativeInformation,
                        Resources.WorkflowLabelCreateAdministrativeInformation);

                    //context menu for washing areas
                    miItems = e.Menus.Item("WW_WASHING_AREA", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateAdministrativeInformation,
                        Resources.WorkflowLabelCreateAdministrativeInformation);

                    //context menu for protection areas
                    miItems = e.Menus.Item("WW_PROTECTION_AREA", FeatureClassType.Polygon).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateAdministrativeInformation,
                        Resources.WorkflowLabelCreateAdministrativeInformation);

                    //context menu for contact
                    miItems = e.Menus.Item("WW_CONTACT", FeatureClassType.QuadState).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateAdministrativeInformation,
                        Resources.WorkflowLabelCreateAdministrativeInformation);

                    //context menu for location
                    miItems = e.Menus.Item("WW_LOCATION", FeatureClassType.QuadState).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateAdministrativeInformation,
                        Resources.WorkflowLabelCreateAdministrativeInformation);

                    //context menu for manufacturer
                    miItems = e.Menus.Item("WW_MANUFACTURER", FeatureClassType.QuadState).MenuItems;
                    miItems.Add(mi1stSeparator, MenuItemSeparatorString);
                    miItems.Add(miCreateAdministrativeInformation,
                        Resources.WorkflowLabelCreateAdministrativeInformation);


                    //Register the event handlers
                    miCreateNetworkPoint.Click += _miCreateNetworkPoint_Click;
                    miCreateManhole.Click += _miCreateManhole_Click;
                    miCreateSection.Click += _miCreateSection_Click;
                    miRemoveSection.Click += _miRemoveSection_Click;
                    miCreateDrainArea.Click += _miCreateDrainArea_Click;
                    miCreateSite.Click += _miCreateSite_Click;
                    miCreateProtection.Click += _miCreateProtection_Click;
                    miCreateAdministrativeInformation.Click += _miCreateAdministrativeInformation_Click;
                }
            }

            // The web product gets no import or export entries. Other products get import under
            // Open in non-main documents and export under Save in the main document.
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                Menu lDocLevelMenu = e.Menus.Item(DocumentContextMenuType.Document);

                if (!IsMainDocument)
                {
                    MenuItem lTablesItem = lDocLevelMenu.MenuItems.Item(NamedMenuItemType.Imports);
                    lTablesItem.MenuItems.Add(miImport, Resources.MenuItemWastewaterImport);
                    miImport.Click += miImport_Click;
                }

                if (IsMainDocument)
                {
                    MenuItem lTablesItem = lDocLevelMenu.MenuItems.Item(NamedMenuItemType.Exports);
                    lTablesItem.MenuItems.Add(miExport, Resources.MenuItemWastewaterExport);
                    miExport.Click += miExport_Click;
                }
            }
        }

        #endregion Menu stuff

        #region Module stuff

        private void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            // Registers the feature item providers from the assembly that holds Section for this
            // connection, whether or not the WW utility is present.
            Autodesk.Map.IM.Modules.Common.API.FeatureItem.RegisterFeatureItemProviderAssembly(
                Document.Connection, typeof(Section).Assembly);

            if (Document.Connection.Utilities.Contains("WW"))
            {
                ICommandRegistry lCommandRegistry =
                    Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
                // Loading fails with an exception when the host provides no command registry,
                // instead of going on without commands.
                if (lCommandRegistry == null)
                {
                    throw new InvalidOperationException("No CommandRegistry service found");
                }
                // Only one of the two commands is registered per document. Each command still
                // checks the document type itself, because it can be run from the command line.
                if (IsMainDocument)
                {
                    lCommandRegistry.Register("TBWWEXPORT", Document.Name, ExportCommand);
                }
                else
                {
                    lCommandRegistry.Register("TBWWIMPORT", Document.Name, ImportCommand);
                }
            }

            // These handlers are attached for every document, so the exclusions also apply where
            // the WW utility is missing. Unload detaches them again.
            Document.Connection.ExtractBackwardAllowed += Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed += Connection_CloningAllowed;
        }

        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            ICommandRegistry lCommandRegistry =
                Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (lCommandRegistry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // Both command names are unregistered even though Load registered only one of them, or
            // neither if WW was missing.
            lCommandRegistry.Unregister("TBWWIMPORT");
            lCommandRegistry.Unregister("TBWWEXPORT");

            // The field is copied first because closing the window raises Closed, which sets the
            // field to null.
            System.Windows.Window lImportWindow = importWindow;
            if (lImportWindow != null)
            {
                if (lImportWindow.IsVisible)
                {
                    lImportWindow.Close();
                }
            }

            Document.Connection.ExtractBackwardAllowed -= Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed -= Connection_CloningAllowed;
        }

        #endregion Module stuff

        #region Menu functions

        /// <summary>
        /// The argument is the name of the clicked feature class, or null for workflows that do not
        /// need one.
        /// </summary>
        private delegate void WorkflowCallee(string fcNameOrNull);

        private void CallWorkflow(WorkflowCallee callee, string fcNameOrNull)
        {
            CallWorkflow(callee, fcNameOrNull, true);
        }

        private void CallWorkflow(WorkflowCallee callee, string fcNameOrNull, bool prepareForExternalWebCall)
        {
            // Clears features held by the explorer from an earlier workflow before the next one
            // starts.
            WorkflowSupport.WorkflowExplorerFlyIn.ClearFeatureRegister();

            // The callee has to be an instance method of a WorkflowPlugIn. A static method or a
            // method of another type gives null here, and the next line then throws.
            WorkflowPlugIn lWorkflowPlugin = callee.Target as WorkflowPlugIn;
            lWorkflowPlugin.WorkflowSupport = WorkflowSupport;
            try
            {
                // Only on the web product is the web fly-in prepared before the workflow runs. Callers
                // pass false to skip this step, for example for attribute tables.
                if (Product.Web == ProductInfo.CurrentlyRunning && prepareForExternalWebCall)
                {
#if WEB_CONTROLS // 084's WorkflowExplorerWebFlyIn stays out: written against another version of 016/097/136, and it hosts 123's web OnlineFlyIn, which is out
                    WorkflowExplorerWebFlyIn.GetInstance(Document).PrepareForExternalWorkflowCall(Document);
#endif
                }
                // this one calls the e.g. CreateWorkflow
                callee.Invoke(fcNameOrNull);
            }
            catch
            {
                if (WorkflowSupport.WorkflowExplorerFlyIn != null)
                {
                    WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
                }
                throw;
            }
        }

        private void _miCreateNetworkPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            // Admin preview documents have no real data, so the workflow is not started and the
            // user gets a message instead.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            // The workflow runs on the feature class selected in the document tree. The cast
            // throws if the selected item is not a FeatureClass.
            var fc = (FeatureClass)Document.SelectedTreeItem;
            CallWorkflow(lAcquisition.NetworkPointCreation, fc.Name);
        }

        private void _miCreateManhole_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            CallWorkflow(lAcquisition.ManholeCreation, null);
        }

        private void _miCreateSection_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            CallWorkflow(lAcquisition.SectionCreation, null);
        }

        private void _miRemoveSection_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            CallWorkflow(lAcquisition.SectionRemove, null);
        }

        private void _miCreateDrainArea_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            CallWorkflow(lAcquisition.SubDrainAreaCreation, null);
        }

        private void _miCreateSite_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            var fc = (FeatureClass)Document.SelectedTreeItem;
            CallWorkflow(lAcquisition.SiteCreation, fc.Name);
        }

        private void _miCreateAdministrativeInformation_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            var fc = (FeatureClass)Document.SelectedTreeItem;
            // Web fly-in preparation on the web product is skipped for attribute tables. Only feature
            // classes that are not attribute tables get it.
            CallWorkflow(lAcquisition.AdministrativeInformationCreation, fc.Name, (!fc.IsAttributeTable));
        }

        private void _miCreateProtection_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview, Resources.ModuleName);
                return;
            }

            AcquisitionWorkflows lAcquisition = new AcquisitionWorkflows();
            var fc = (FeatureClass)Document.SelectedTreeItem;
            CallWorkflow(lAcquisition.ProtectionCreation, fc.Name);
        }

        #endregion Menu functions

        #region Import

        /// <summary>
        /// Import from the main document is refused with a command-line message. Any other document
        /// opens the import wizard.
        /// </summary>
        public void ImportCommand(params object[] args)
        {
            if (IsMainDocument)
            {
                ICommandAdapter commandAdapter =
                    Application.Services.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
                if (commandAdapter == null)
                {
                    throw new InvalidOperationException("No CommandAdapter service found");
                }
                commandAdapter.WriteMessage(Resources.SelectImportDocumentFirst);
                return;
            }
            Import();
        }

        private void miImport_Click(object sender, MenuItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Starts the import wizard
        /// </summary>
        private void Import()
        {
            // Only one wizard is kept per plug-in. A wizard that is still visible is brought to
            // the front instead of opening a second one.
            if (importWindow == null || !importWindow.IsVisible)
            {
                string errorMessage;
                ImportController controller = ImportController.CreateController(Document, out errorMessage);
                if (controller == null)
                {
                    // If creation fails without giving a reason, the failure is logged and a
                    // generic message is shown, so the user never sees an empty box.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        logger.Error(
                            "Wastewater ImportController couldn't be created but no errorMessage was given.");
                        errorMessage = Resources.NotPossibleInitializeImportUI;
                    }
                    Application.MessageBox(errorMessage, Resources.ModuleName);
                    return;
                }

                importWindow = controller.CreateWizardWindow();

                // Closed clears the field, so the next import creates a new wizard.
                importWindow.Closed += ImportWizard_Closed;
                // The controller has to dispatch to the WPF window's own thread.
                controller.Dispatcher = importWindow.Dispatcher;
                // Lets the modeless WPF window get keyboard input while it is hosted in the
                // Windows Forms application.
                ElementHost.EnableModelessKeyboardInterop(importWindow);
                importWindow.Show();
            }
            else
            {
                importWindow.Activate();
            }
        }

        private void ImportWizard_Closed(object sender, EventArgs e)
        {
            importWindow = null;
        }

        #endregion Import

        #region Export

        /// <summary>
        /// Export from any document other than the main one is refused with a command-line message.
        /// </summary>
        public void ExportCommand(params object[] args)
        {
            if (!IsMainDocument)
            {
                ICommandAdapter commandAdapter =
                    ServiceRegistry.GlobalServices.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
                if (commandAdapter == null)
                {
                    throw new InvalidOperationException("No CommandAdapter service found");
                }
                commandAdapter.WriteMessage(Resources.SelectMainDocumentFirst);
                return;
            }
            Export();
        }

        private void miExport_Click(object sender, MenuItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Starts the export wizard
        /// </summary>
        private void Export()
        {
            // Every call builds a new export workflow and a new executer, but both share the
            // cached workflow support.
#if FILE_EXPORT_WORKFLOW // FileExportWorkflow stays out: it needs SelectScopeData, SelectDirectoryData and SelectFromTraceControlDesktop, in no part
            var workflow = new FileExportWorkflow(WorkflowSupport);
            AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
            executer.ExecuteWorkflow();
#endif
        }
        #endregion
    }
}
