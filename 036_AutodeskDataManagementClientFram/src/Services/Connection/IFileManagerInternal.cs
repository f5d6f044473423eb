/*
 * Declares an assembly-internal file manager contract that extends IFileManager with one batch
 * query. It returns file relationships for many file iteration IDs at once, shaped by a read-only
 * settings object.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;


// ############################################################################################################
// ************************************************************************************************************
// **** WARNING: 
// **** These interfaces will be removed or changed in a future release.  Do NOT use these interfaces directly.
// **** 
// ************************************************************************************************************
// ############################################################################################################
namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// These attributes hide the interface from IntelliSense completion and from designer property
    /// grids. Its accessibility stays internal, since no access modifier is declared.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    interface IFileManagerInternal :
        IFileManager
    {

        /// <summary>
        /// The settings argument is typed as IFileRelationshipGatheringSettingsReadOnly, so an
        /// implementation cannot change the caller's options through it.
        /// </summary>
        IEnumerable<Currency.Entities.FileRelationship> GetFileAssociations(
            IEnumerable<long> fileIterationIds,
            IFileRelationshipGatheringSettingsReadOnly settings);

    }
}
