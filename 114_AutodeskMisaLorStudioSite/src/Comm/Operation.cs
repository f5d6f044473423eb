namespace Autodesk.MisaLor.Studio.Site.Comm
{
    /// <summary>
    /// The map agent operations that RequestManager sends; the request names each in upper case.
    /// </summary>
    internal enum Operation
    {
        ApplyResourcePackage,
        ChangeResourceOwner,
        CopyResource,
        CreateSession,
        CsConvertCoordinateSystemCodeToWkt,
        CsConvertEpsgCodeToWkt,
        CsConvertWktToCoordinateSystemCode,
        CsConvertWktToEpsgCode,
        CsEnumerateCategories,
        CsEnumerateCoordinateSystems,
        CsGetBaseLibrary,
        CsIsValid,
        DeleteResource,
        DeleteResourceData,
        DescribeFeatureSchema,
        EnumerateApplicationContainers,
        EnumerateApplicationTemplates,
        EnumerateApplicationWidgets,
        EnumerateDataStores,
        EnumerateDrawingLayers,
        EnumerateDrawingSections,
        EnumerateGroups,
        EnumerateResourceData,
        EnumerateResourceReferences,
        EnumerateResources,
        EnumerateUnmanagedData,
        EnumerateUsers,
        GetClasses,
        GetConnectionPropertyValues,
        GetDefaultTileSizeX,
        GetDefaultTileSizeY,
        GetFeatureProviders,
        GetLongTransactions,
        GetProviderCapabilities,
        GetResourceContent,
        GetResourceData,
        GetResourceHeader,
        GetSchemaMapping,
        GetSchemas,
        GetSiteInfo,
        GetSiteVersion,
        GetSpatialContexts,
        GetTileImage,
        InheritPermissionsFrom,
        MoveResource,
        RenameResourceData,
        SelectAggregates,
        SelectFeatures,
        SetResource,
        SetResourceData,
        TestConnection,
        UpdateRepository
    }

    /// <summary>
    /// The request parameters of the map agent; each is sent under its member name.
    /// </summary>
    internal enum Parameter
    {
        ACTIVEONLY,
        BASEMAPLAYERGROUPNAME,
        CASCADE,
        CLASSNAME,
        CLASSNAMES,
        CLIENTAGENT,
        COMPUTECHILDREN,
        COMPUTED_ALIASES,
        COMPUTED_PROPERTIES,
        CONNECTIONSTRING,
        CONTENT,
        CSCATEGORY,
        CSCODE,
        CSWKT,
        DATA,
        DATALENGTH,
        DATANAME,
        DATATYPE,
        DEPTH,
        DESTINATION,
        FILTER,
        FORMAT,
        GROUP,
        HEADER,
        INCLUDEDESCENDANTS,
        LOCALE,
        MAPDEFINITION,
        OPERATION,
        OVERWRITE,
        OWNER,
        PACKAGE,
        PATH,
        PREPROCESS,
        PROPERTIES,
        PROPERTY,
        PROVIDER,
        RECURSIVE,
        RESOURCEID,
        SCALEINDEX,
        SCHEMA,
        SECTION,
        SESSION,
        SOURCE,
        TILECOL,
        TILEROW,
        TYPE,
        VERSION
    }

    /// <summary>
    /// The text an enumeration member is sent as.
    /// </summary>
    internal static class StringEnum
    {
        internal static string GetStringValue(System.Enum value)
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// How a piece of resource data is stored.
    /// </summary>
    public enum ResourceDataType
    {
        File,
        Stream,
        String
    }

    /// <summary>
    /// A permission in a resource header: read, read-write or none.
    /// </summary>
    public enum PermissionsType
    {
        r,
        rw,
        n
    }
}
