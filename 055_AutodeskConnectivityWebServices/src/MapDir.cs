namespace Autodesk.Connectivity.WebServices
{
    // The direction of a content-source mapping: from the content source into the vault, or back.
    public enum MapDir
    {
        kCspToVaultMapDir,
        kVaultToCspMapDir,
    }
}
