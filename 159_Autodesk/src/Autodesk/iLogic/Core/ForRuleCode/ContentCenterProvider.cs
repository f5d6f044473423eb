using Autodesk.iLogic.Core.ManagedAssembly;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>
    /// The content center as the rules' components reach it. What it reads from the content
    /// center's tree is kept for the session: objects of the content center that was loaded for
    /// another project (or on another thread) are no longer valid.
    /// </summary>
    internal class ContentCenterProvider
    {
        /// <summary>
        /// The tree view path of each family, read once from the content center's tree.
        /// </summary>
        internal static ContentCenterFamilyPathCache FamilyPathCache { get; } = new ContentCenterFamilyPathCache();

        /// <summary>
        /// Forgets what was read from the content center, so that it is read again on next use.
        /// </summary>
        internal static void ClearCCCache()
        {
            FamilyPathCache.Clear();
        }
    }
}
