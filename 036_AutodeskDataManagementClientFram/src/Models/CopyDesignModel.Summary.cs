namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// The model which provides copy design function in Vault API library.
    /// </summary>
    public sealed partial class CopyDesignModel
    {
    }
}
