namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
    }
}
