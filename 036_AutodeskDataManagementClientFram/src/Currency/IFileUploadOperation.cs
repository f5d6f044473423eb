using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    /// <summary>
    /// Defines an operation to upload a file to a server.
    /// </summary>
    public interface IFileUploadOperation
    {
        /// <summary>
        /// Gets the local path of the file associated with the operation.
        /// </summary>
        FilePathAbsolute LocalPath { get; }

        /// <summary>
        /// Gets the destination vault path for the file.
        /// </summary>
        VaultFilePathAbsolute VaultPath { get; }

        /// <summary>
        /// Indicates whether the file is out of scope for the upload.
        /// </summary>
        bool OutOfScope { get; }

        /// <summary>
        /// Gets an existing file associated with the operation.
        /// Null if there is no existing file.
        /// </summary>
        FileIteration ExistingFile { get; }

        /// <summary>
        /// Returns a collection of file upload operations that must be performed before
        /// this file upload operation is performed.
        /// </summary>
        IEnumerable<IFileUploadDependency> Dependencies { get; }
    }
}
