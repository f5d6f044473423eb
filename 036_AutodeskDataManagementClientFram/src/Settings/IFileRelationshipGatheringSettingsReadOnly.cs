/*
 * Exposes file relationship gathering options as get-only properties: ten boolean flags and a
 * version gathering option. GetFileAssociations takes them in this form.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency;


namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    /// <summary>
    /// No setters are declared, so holders of this interface can read the options but not change
    /// them.
    /// </summary>
    public interface IFileRelationshipGatheringSettingsReadOnly
    {
        bool IncludeAttachments { get; }
        bool IncludeChildren { get; }
        bool IncludeLibraryContents { get; }
        bool IncludeRelatedDocumentation { get; }
        bool IncludeParents { get; }
        bool RecurseParents { get; }
        bool RecurseChildren { get; }
        bool IncludeHiddenEntities { get; }
        bool ReleaseBiased { get; }
        bool DateBiased { get; }
        VersionGatheringOption VersionGatheringOption { get; }
    }
}
