namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// The kinds of resource a site stores. A resource id ends in "." plus the member's name.
    /// </summary>
    public enum ResourceType
    {
        ValueNotSet,
        Folder,
        FeatureSource,
        DrawingSource,
        LayerDefinition,
        MapDefinition,
        SymbolDefinition,
        SymbolLibrary,
        LoadProcedure,
        PrintLayout,
        WebLayout,
        ApplicationDefinition,
        WatermarkDefinition
    }

    /// <summary>
    /// The icon a resource header names. Holds a member for every ResourceType name, so that a
    /// type's name can stand for its icon.
    /// </summary>
    public enum IconType
    {
        Unspecified,
        Unknown,
        Site,
        Folder,
        FeatureSource,
        FeatureSourceArcSde,
        FeatureSourceMySql,
        FeatureSourceOdbc,
        FeatureSourceOracle,
        FeatureSourceRasterAtil,
        FeatureSourceRasterGdal,
        FeatureSourceSQLite,
        FeatureSourceSdf,
        FeatureSourceShp,
        FeatureSourceSqlServer,
        FeatureSourceWfs,
        FeatureSourceWms,
        DrawingSource,
        LayerDefinition,
        LayerDefinitionDrawing,
        LayerDefinitionGrid,
        LayerDefinitionVector,
        MapDefinition,
        SymbolDefinition,
        SymbolLibrary,
        LoadProcedure,
        LoadProcedureDwf,
        LoadProcedureDwg,
        LoadProcedureRaster,
        LoadProcedureSdf,
        LoadProcedureShp,
        PrintLayout,
        WebLayout,
        ApplicationDefinition,
        WatermarkDefinition
    }

    /// <summary>
    /// What SiteManager.CreateConnection found when it tried the site.
    /// </summary>
    public enum ConnectionStatus
    {
        Success,
        InvalidSiteUrlSyntax,
        UnreachableUrl,
        UnknownUserNameOrPassword,
        FCGIFailed,
        ServerUnavailable,
        UnreachableServer,
        ResourcesFilesMissing,
        NotAuthor,
        IncompatibleVersion,
        UnknownError
    }

    /// <summary>
    /// The access a user or group has to a resource.
    /// </summary>
    public enum ResourceAccess
    {
        None,
        ReadOnly,
        ReadWrite
    }

    /// <summary>
    /// What an enumeration of unmanaged data lists.
    /// </summary>
    public enum UnmanagedDataType
    {
        Folders,
        Files,
        Both
    }

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
