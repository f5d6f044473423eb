namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Describes the product
    /// </summary>
    public enum Product : int
    {
        /// <summary>
        /// Unknown Product
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Map Desktop Client
        /// </summary>
        Client = 1,

        /// <summary>
        /// Map Desktop Client Standalone
        /// </summary>
        ClientStandalone = 2,

        /// <summary>
        /// Map Server Administrator
        /// </summary>
        Admin = 3,

        /// <summary>
        /// Map Network Administrator
        /// </summary>
        ServerAdmin = 4,

        /// <summary>
        /// Map SQL Sheet
        /// </summary>
        SQLSheet = 5,

        /// <summary>
        /// Map Security Administrator
        /// </summary>
        SecurityAdmin = 6,

        /// <summary>
        /// Map Web Service
        /// </summary>
        Web = 7,

        /// <summary>
        /// Map 3D Server Batch Management
        /// </summary>
        Batch = 8,

        /// <summary>
        /// Map 3D Editor
        /// </summary>
        IMEditor = 9,

        MergeClient = 10,

        GeoAus = 11,

        BentleyUnderground = 12,

        Geodatabase10Connector = 13,

        /// <summary>
        /// Running inside the CAD host, whose own help shows the topics.
        /// </summary>
        AutoCAD = 14,

        /// <summary>
        /// Running inside the CAD host with its online help.
        /// </summary>
        AutoCADOnline = 15,

        // Products of their own that the forms framework (016) tells apart:
        ArcGIS = 16,
        ArcGISEmbedded = 17,
        ProductBIMDesigner = 18,
        GeoMediaExplorer = 19,
        LightUI = 20,
        PropertiesManager = 21,
        MapOf = 22,
        CADOF = 23,
        ProvisioningSetup = 24,
        MapMaker = 25,
        GeoInteractive = 26,
        Address = 27,
        MapElectric = 28,
        MapFire = 29,
        WebProximity = 30,
        Engage = 31,
        Map9 = 32,
        DISTRIBUTE = 33,
        AutocadMap3DOem = 34,
        AutocadMap3DFNo3 = 35,
        AutocadMap3DTeigha2 = 36,
        AutocadMap3DTeigha2FNo3 = 37,
        AutocadMap3DTeigha2Geo = 38,
        ResAuditor = 39,
        UPLAN = 40,
        TopobaseServer = 50,
        AssetObserver = 51,
        Browser = 52,
        Mal = 53,
        NetUpdateClient = 54,
        Logics = 55,
        Cadastral = 56,
        Network = 57,
        Topology = 58,
        OperatorWF = 59,
        Light = 60,
        VIM_Infrastructure_Manager = 61,
        VIM_Network_Manager = 62,
        VIM_Facility_Manager = 63,
        VIM_Telecom_Manager = 64,
        VIM_Roxen_Project_Manager = 65,
        VIM_FibreMan = 66,

        // Products that the forms manager (065) tells apart:
        Configurator = 67,
        FDU = 68,
        Standalone = 69,
        Desktop = 70,
        IMDC = 71,
        Server = 72,
        ServerDWFViewer = 73,
        Civil = 74,
        // The product the default report (033) tells apart:
        OfflineEditor = 75,
        // The product group administration (053) loads its menu nodes in without a status form:
        Basic = 76,
        // The schematics explorer, whose dialogs the schematics dialog plug-in (083) leaves alone:
        Schematics = 77,
        // The logical network product, whose feature explorer tree holds the forms' own TreeNode (084's non-split-point workflow):
        LogicalNetwork = 78,
        // The hydrant product, in which the gas information workflow (131's AcquisitionWorkflows) starts nothing on a double click:
        Hydrant = 79,
        // The gas product and the project server, for which the gas module (131's DocumentPlugIn) adds its workflow menus:
        Gas = 80,
        ProjectServer = 81,
        // The products for which the templates (064) add no menu (Smart) and delete a whole template instance without asking (Vaultdotnet):
        TopobaseSmart = 82,
        Vaultdotnet = 83,
        // The products under which electric common (076) takes its own paths: survey (Svy: segment updates asked in the dialog, internal documents left open), Plant (the map follows the explorer's selection), MilSoft (phase reconfiguration without interaction) and CableMaintenance (template names validated):
        Svy = 84,
        Plant = 85,
        MilSoft = 86,
        CableMaintenance = 87,
        // The product that the electric CE explorer (101's ElectricExplorerFunctions) tells apart:
        IEU = 88,
        // The products under which the map logic (020's MapLogicImpl) takes its own paths: no dialogs (BasicViewer), no
        // delete form (FieldMaintenanceProduct), no coordinate system check (Bridge), no wait cursor (MapBasicAddIn):
        BasicViewer = 89,
        FieldMaintenanceProduct = 90,
        Bridge = 91,
        MapBasicAddIn = 92,
        // The product under which electric common's structure-internal option tab (076) offers no display-model switch:
        ACE = 93,
    }
}
