/*
 * Wraps an optional IFile in an ExecutionParam; set once at construction, it defaults to null and
 * is read-only.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class GotoVaultExecutionParam : ExecutionParam
    {
        public GotoVaultExecutionParam( IFile localFile = null )
        {
            LocalFile = localFile;
        }

        public IFile LocalFile { get; }
    }
}
