/*
 * Names the kinds of failure that an ExtensionException reports in its ErrorCode.
 */
namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// The members are unnumbered, so each takes its position: LoadError is 0 and
    /// UnsupportedTabSelection is 18. Reordering them changes any stored numeric value.
    /// </summary>
    public enum ErrorCodes
    {
        LoadError,
        IncorrectApiVersion,
        NoCompanyInformation,
        NoDescriptionInformation,
        NoExtensionIdInformation,
        NoProductInformation,
        RestrictionsFailed,
        CommandNotAllowed,
        RESTRICTION_ERROR,
        SERVICE_PRECONDITIONS_NOT_MET,
        INVOCATION_EVENT_RESTRICTION,
        AGAVE_RESTRICTED,
        MessageIndexFunctionUnsupported,
        READ_ONLY_WITHOUT_VAULT,
        SESSIONCREDENTIALS_USE,
        AUTODESK_CREDENTIALS_USE,
        EXPLORERUTIL_CLIENT_NOT_FOUND,
        UnrecognizedCommandSiteLocation,
        UnsupportedTabSelection
    }
}
