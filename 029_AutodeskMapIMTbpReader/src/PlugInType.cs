namespace Autodesk.Map.IM.TbpReader
{
    /// <summary>
    /// Plug-in categories a definition can declare. Members without explicit values are numbered
    /// from zero in declaration order, so inserting or reordering members changes the numbers of
    /// all later ones.
    /// </summary>
    public enum PlugInType
    {
        /// <summary>
        ///     The plugin-in is of type "Application PlugIn"
        /// </summary>
        ApplicationPlugIn,

        /// <summary>
        ///     The plugin-in is of type "Application Fly-In"
        /// </summary>
        ApplicationFlyIn,

        /// <summary>
        ///     The plugin-in is of type "Document PlugIn"
        /// </summary>
        DocumentPlugIn,

        /// <summary>
        ///     The plugin-in is of type "Document Fly-In"
        /// </summary>
        DocumentFlyIn,

        /// <summary>
        ///     The plugin-in is of type "Application Options"
        /// </summary>
        ApplicationOptionPage,

        /// <summary>
        ///     The plugin-in is of type "Document Options"
        /// </summary>
        DocumentOptionPage,

        /// <summary>
        ///     The plugin-in is of type "Application Admin Page"
        /// </summary>
        ApplicationAdminPage,

        /// <summary>
        ///     The plugin-in is of type "Workspace Admin Page"
        /// </summary>
        WorkspaceAdminPage,

        /// <summary>
        ///     The plugin-in is of type "Document Admin Page"
        /// </summary>
        DocumentAdminPage,

        /// <summary>
        ///     The plugin-in is of type "Dialog PlugIn"
        /// </summary>
        DialogPlugIn,

        /// <summary>
        ///     The plugin-in is of type "Dialog Fly-In"
        /// </summary>
        DialogFlyIn,

        /// <summary>
        ///     The plugin-in is of type "Featrue Rule Plugin"
        /// </summary>
        FeatureRulePlugIn,

        /// <summary>
        /// This member has no explicit value, so its number is one more than FeatureRulePlugIn's.
        /// </summary>
        ReportPlugIn,

        SchematicPlugIn,

        SurveyFieldDataImportPlugin,

        /// <summary>
        /// Its number follows from position like the others, so any member added above it shifts
        /// it.
        /// </summary>
        Map,

        /// <summary>
        /// Plug-Ins used to autmatically update the attribute schmema of a document to a higher level.
        /// </summary>
        DocumentStructureUpdatePlugIn,

        /// <summary>
        ///     The plug-in provides some API functions. For instance, different apsi interfaces for e.g. F4V6
        /// </summary>
        ApiPlugIn,

        /// <summary>
        ///     The plug-in provides some UI controls.
        /// </summary>
        DialogControl,

        /// <summary>
        /// to support the designs overview, where the server needs to parse dialog2 for extra information
        /// </summary>
        DialogLayer,

        /// <summary>
        /// To reference HasDesign assemblies without sideeffect
        /// </summary>
        ReferenceAssembly,

        /// <summary>
        /// The plugin is of type "Login Plugin"
        /// </summary>
        LoginPlugIn,


        /// <summary>
        /// Numbered one past LoginPlugIn; the blank line before it does not affect numbering.
        /// </summary>
        ImportPlugIn,

        /// <summary>
        /// Numbered one past ImportPlugIn.
        /// </summary>
        DBMaintenanceCheck,

        /// <summary>
        /// The plugin is of type "Workflow Plugin"
        /// </summary>
        WorkflowPlugin,

        /// <summary>
        /// The plugin is of type "Wastewater Plugin"
        /// </summary>
        WastewaterPlugIn,

        /// <summary>
        /// The plugin is of type "Report Generator Plugin"
        /// </summary>
        ReportGeneratorPlugin,

        /// <summary>
        /// The plugin is of type "FeatureService Plugin"
        /// </summary>
        FeatureServicePlugin,

        /// <summary> The plug-in is executed at the start of an application to determine the intial screen </summary>
        InitialFormPlugIn,

        /// <summary>
        /// The plug-in is a geometry factory of the graphic library.
        /// </summary>
        Graphic,

        /// <summary>
        /// The plug-in registers a database type (its data access factory).
        /// </summary>
        Type_Database,

        /// <summary>
        /// The plug-in registers a kind of connection identifier.
        /// </summary>
        ConnectionIdentifier,

        /// <summary>
        /// The plug-in registers services of the service registry.
        /// </summary>
        Services,

        /// <summary>
        /// The plug-in registers services of a document (industry model).
        /// </summary>
        IndustryModelServices,

        /// <summary>
        /// The plug-in registers a service registry container.
        /// </summary>
        ServiceRegistryContainer,

        /// <summary>
        /// The plug-in registers the provider specifics of a database type for the FDO data provider.
        /// </summary>
        RdbmsCoordinator,

        /// <summary>
        ///     The type of plugin is unknown.
        /// </summary>
        UnknownPlugInType = int.MinValue
    }
}
