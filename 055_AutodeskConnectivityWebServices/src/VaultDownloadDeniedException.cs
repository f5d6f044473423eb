/*
 * Error exception that passes one fixed code to the base's code-only constructor; unlike its
 * siblings, anyone can create it.
 */
namespace Autodesk.Connectivity.WebServices
{
    sealed public class VaultDownloadDeniedException : VaultServiceErrorException
    {
        public VaultDownloadDeniedException()
            : base(8000)
        {
        }
    }
}
