/*
 * Registers the code pages encoding provider once, so that code page encodings beyond the built-in
 * set can be obtained through Encoding afterward.
 */
using System.Text;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    internal class RuleSystemEnvironment
    {
        private static bool _initialized;

        internal static void EnsureInitialized()
        {
            if (!_initialized)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                _initialized = true;
            }
        }
    }
}
