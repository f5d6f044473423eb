namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Holds the three-letter language that asset names of a rule are given in; the rule's
    /// ThisAssembly reads and sets it.
    /// </summary>
    public interface IAssetNameLanguageProvider
    {
        string AssetNameLanguage { get; set; }
    }
}
