/*
 * Error exception that passes one fixed code to the base's code-only constructor, so its details
 * start empty.
 */
namespace Autodesk.Connectivity.WebServices
{
    sealed public class LicensingSDKUntrustedException : VaultServiceErrorException
    {
        internal LicensingSDKUntrustedException()
            : base(328)
        {
        }
    }
}
