// Stand-in for the wrapper of the product's licensing component, which both programs initialize at
// start (between logging and the engine set-up). No licence server can be had here: initializing
// always fails, as it does where no licence is found.
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Wrapper
{
    public static class ASC
    {
        /// <summary>Initializes licensing: refused, there is no licence.</summary>
        public static void Initialize()
        {
            throw new IMException(IMExceptionType.LicenseAdlmInitializedFailed);
        }
    }
}
