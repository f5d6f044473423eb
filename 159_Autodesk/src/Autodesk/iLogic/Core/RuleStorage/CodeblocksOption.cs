/*
 * Codeblock support is reported as on: Enabled always returns true.
 */
namespace Autodesk.iLogic.Core.RuleStorage
{
    public static class CodeblocksOption
    {
        public static bool Enabled
        {
            get { return true; }
        }
    }
}
