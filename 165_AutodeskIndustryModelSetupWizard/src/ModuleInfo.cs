using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelSetup.Wizard
{
    /// <summary>
    /// A module of an industry model, listed after its model in the same collection; it shares the
    /// model's connection, so the data object does not dispose it.
    /// </summary>
    public class ModuleInfo : DocumentInfo
    {
        public ModuleInfo([NotNull] string name, [NotNull] VersionNumber currentVersion, [NotNull] VersionNumber latestVersion, [CanBeNull] TBConnection tbConnection)
            : base(name, currentVersion, latestVersion, tbConnection)
        {
        }
    }
}
