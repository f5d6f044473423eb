/*
 * Works out a file's combined Vault status (checkout, version, local edits, lock, revision and
 * consumable state) by comparing the copy in the working folder against the file's versions in the
 * vault. The on-disk checksum and create time come from the file identity cache. When they match a
 * vault version, a metadata sidecar is written through VaultLocalFileMetaDataUtils so later checks
 * can use the cached identity. The states are filled in a fixed order, because the lock and
 * revision states depend on the error, version and checkout results computed before them. The
 * other public methods turn a finished status into an icon or a modifier flag.
 */
using System;
using System.ComponentModel;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <remarks>
    /// <b>NOTE:</b> Subject to change, which could directly break compatibility with Vault Client Extension Applications.
    /// Recommendation would be to make a copy of the the Class and make the calls from there.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class VaultFileStatusUtils
    {
        /// <summary>
        /// Keys the versions by version number, so they sort ascending and the last key is the
        /// newest version. SortedList.Add throws if two iterations share a version number.
        /// </summary>
        private static SortedList<long, FileIteration> GetFileVersions(FileIteration latestFileVersion)
        {
            IEnumerable<FileIteration> fileVersions = latestFileVersion.GetFileVersions(false);
            SortedList<long, FileIteration> versions = new SortedList<long, FileIteration>();
            foreach (FileIteration fileVersion in fileVersions)
            {
                versions.Add(fileVersion.VersionNumber, fileVersion);
            }
            return versions;
        }


        /// <summary>
        /// Calculates the entity status for a File, the caller can embedded the various states without having to
        /// relookup live objects. 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="workingFolder">The file's working folder</param>
        /// <param name="currentUserID"></param>
        /// <param name="supportsRevisions">If the file supports revisions</param>
        /// <returns></returns>
        public static EntityStatus CalculateFileEntityStatus(FileIteration file, FolderPathAbsolute workingFolder, long currentUserID, bool supportsRevisions)
        {
            // ErrorState is only assigned in the failing branches below. The lock and revision
            // sections test it against None.
            EntityStatus fileStatus = new EntityStatus();

            // Fill out the checkout state
            FileIteration matchingFileVersion = null;
            FileIteration fileVersion = file;
            SortedList<long, FileIteration> fileVersions = null;
            // For an older iteration, the newest version is loaded and used instead, so checkout,
            // lock and the "matches latest" test reflect the tip. The loaded list is kept so that
            // later scans do not fetch it again.
            if(!file.IsLatestVersion)
            {
                fileVersions = GetFileVersions(fileVersion);
                // The highest key is the newest version. For example, with versions 1..4 this
                // picks version 4.
                fileVersion = fileVersions[fileVersions.Keys[fileVersions.Count - 1]];
            }

            // The checkout state always comes from the newest version, not from the iteration the
            // caller passed in.
            if (fileVersion != null && fileVersion.IsCheckedOut)
            {
                if (fileVersion.CheckedOutUserId == currentUserID)
                {
                    fileStatus.CheckoutState = EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser;
                }
                else
                {
                    fileStatus.CheckoutState = EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser;
                }
            }
            else
            {
                fileStatus.CheckoutState = EntityStatus.CheckoutStateEnum.NotCheckedOut;
            }

            // Fill out the version state
            if (fileVersion != null && fileVersion.Parent == null)
            {
                // A version with no parent is reported as not on disk without touching the file
                // system. matchingFileVersion stays null, so the revision section is skipped.
                fileStatus.VersionState = EntityStatus.VersionStateEnum.InVaultButNotOnDisk;
            }
            else if (fileVersion != null && workingFolder != null && !string.IsNullOrEmpty(workingFolder.FullPath))
            {
                // The local copy is expected directly in the working folder under the file's
                // entity name.
                FilePathAbsolute fileName = new FilePathAbsolute(System.IO.Path.Combine(workingFolder.FullPath, fileVersion.EntityName));

                // This is a provisional result that the checks below overwrite. If the checksum
                // cannot be computed, it is left as is, together with an error state.
                fileStatus.VersionState = EntityStatus.VersionStateEnum.MatchesLatestVaultVersion;

                matchingFileVersion = fileVersion;

                // Only PathTooLongException is caught here. Any other I/O failure goes to the
                // caller.
                try
                {
                    if (!new FileInfo(fileName.FullPath).Exists)
                    {
                        fileStatus.VersionState = EntityStatus.VersionStateEnum.InVaultButNotOnDisk;
                    }
                    else
                    {
                        long checksum = -1L;

                        // The cached identity holds both what is on disk now and what the cache
                        // treats as the correct identity. When the two disagree, the cached
                        // identity is rechecked below.
                        var identity = Library.FileIdentityCacheService.Cache.GetFileIdentity(fileName, false);

                        var correctIdentity = identity.GetCorrectIdentity(true);

                        // When the cache disagrees with the disk, the versions are scanned from
                        // newest to oldest for one whose checksum and create date equal the
                        // on-disk values. The first hit has its metadata written, its cache entry
                        // dropped and its identity re-read, so correctIdentity then describes that
                        // version. If nothing matches, the disagreeing identity is used unchanged.
                        if(identity.FileOnDiskIdentity.Checksum != correctIdentity.Checksum ||
                            identity.FileOnDiskIdentity.CreateTime != correctIdentity.CreateTime)
                        {
                            // The gotten identity might be wrong. What we should be checking
                            // on uploaded files are the version that match the current state
                            // not the latest version. 
                            // This re-check that on that scenario from the top down
                            // if an older version see is the right one it will update it
                            // and cause it be correct in the next check.

                            if (fileVersions == null)
                            {
                                fileVersions = GetFileVersions(fileVersion);
                            }

                            for (int index = fileVersions.Count - 1; index > -1; index--)
                            {
                                // Index Count-1 is the newest version, so newer versions win when
                                // several match.
                                var fv = fileVersions[fileVersions.Keys[index]];

                                if(identity.FileOnDiskIdentity.Checksum == fv.Checksum &&
                                    identity.FileOnDiskIdentity.CreateTime == fv.CreateDate)
                                {
                                    VaultLocalFileMetaDataUtils.WriteMetaData(
                                        new VaultLocalFileMetaData((int)fv.Checksum, fv.LastModifiedDate, fv.CreateDate, (int)fv.Checksum),
                                            fileName);

                                    // Clean out the cache since what we might have had was wrong.
                                    Library.FileIdentityCacheService.Cache.DeleteFileIdentity(fileName);

                                    // Re-reading after the delete makes the cache rebuild the
                                    // identity from the metadata just written.
                                    identity = Library.FileIdentityCacheService.Cache.GetFileIdentity(fileName, false);

                                    correctIdentity = identity.GetCorrectIdentity(true);

                                    break;
                                }
                            }                            
                        }

                        // A checksum of -1 means no checksum could be produced. That case gets an
                        // error state and skips all version matching.
                        checksum = correctIdentity.Checksum;
                        DateTime createTime = correctIdentity.CreateTime;

                        bool needToUpdateMeta = false;

                        if (checksum == -1L)
                        {
                            fileStatus.ErrorState = EntityStatus.ErrorStateEnum.CouldNotComputeChecksum;
                        }
                        else
                        {
                            // The default is "no match", and it is upgraded when the newest
                            // version matches both checksum and create date.
                            fileStatus.VersionState = EntityStatus.VersionStateEnum.MatchesNoVaultVersion;
                            if (checksum == fileVersion.Checksum && createTime == fileVersion.CreateDate)
                            {
                                fileStatus.VersionState = EntityStatus.VersionStateEnum.MatchesLatestVaultVersion;
                                // A match without a cached identity writes the sidecar and flags
                                // needToUpdateMeta, which later marks the file as having no local
                                // edits.
                                if (!identity.HasCacheIdentity)
                                {
                                    needToUpdateMeta = true;
                                    VaultLocalFileMetaDataUtils.WriteMetaData(
                                        new VaultLocalFileMetaData((int)fileVersion.Checksum, fileVersion.LastModifiedDate, fileVersion.CreateDate, (int)fileVersion.Checksum),
                                        fileName);
                                }
                            }
                            // An older-version scan runs only when the newest version did not
                            // match. It walks from newest to oldest and stops at the first match.
                            // For example, with versions 1..5 and the disk matching version 3, it
                            // tests 5, 4, then 3, and records version 3 as matchingFileVersion.
                            if (fileStatus.VersionState == EntityStatus.VersionStateEnum.MatchesNoVaultVersion)
                            {
                                if (fileVersions == null)
                                {
                                    fileVersions = GetFileVersions(fileVersion);
                                }

                                for (int index = fileVersions.Count - 1; index > -1; index--)
                                {
                                    FileIteration fv = fileVersions[fileVersions.Keys[index]];
                                    if (checksum == fv.Checksum && createTime == fv.CreateDate)
                                    {
                                        if (!identity.HasCacheIdentity)
                                        {
                                            needToUpdateMeta = true;
                                            VaultLocalFileMetaDataUtils.WriteMetaData(
                                                new VaultLocalFileMetaData((int)fv.Checksum, fv.LastModifiedDate, fv.CreateDate, (int)fv.Checksum),
                                                    fileName);
                                        }

                                        fileStatus.VersionState = EntityStatus.VersionStateEnum.MatchesOlderVaultVersion;
                                        // Revision and consumable states are then taken from this
                                        // older version rather than from the tip.
                                        matchingFileVersion = fv;
                                        break;
                                    }
                                }
                            }

                        }

                        // The order of these checks matters. A freshly written sidecar means no
                        // edits. No cached identity, or any error, means the state is unknown.
                        // Otherwise, whether the original cached identity still applies decides
                        // between edits and no edits.
                        if(needToUpdateMeta)
                        {
                            fileStatus.LocalEditsState = EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits;
                        }
                        else if( !identity.HasCacheIdentity || fileStatus.ErrorState != EntityStatus.ErrorStateEnum.None)
                        {
                            fileStatus.LocalEditsState = EntityStatus.LocalEditsStateEnum.Unknown;
                        }
                        else
                        {
                           fileStatus.LocalEditsState = (identity.CanUseOriginalCacheIdentity) ? 
                               EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits : 
                               EntityStatus.LocalEditsStateEnum.HasLocalEdits;
                        }
                    }
                }
                catch (PathTooLongException)
                {
                    // The version state keeps whatever value was set before the exception, and the
                    // error makes the lock and revision sections skip.
                    fileStatus.ErrorState = EntityStatus.ErrorStateEnum.FilePathTooLong;
                }
            }
            else
            {
                // This branch is reached when the working folder is null or has an empty path, or
                // when no file version is available.
                fileStatus.ErrorState = EntityStatus.ErrorStateEnum.NoWorkingFolder;
            }


            // now fill the rest out
            fileStatus.LockState = EntityStatus.LockStateEnum.Unknown;
            // The lock state stays Unknown unless there is no error, the checkout state is known,
            // and the disk matches the newest version or its version state is unknown. It is read
            // from the newest version.
            if (fileStatus.ErrorState == EntityStatus.ErrorStateEnum.None && fileStatus.CheckoutState != EntityStatus.CheckoutStateEnum.Unknown)
            {
                if (fileStatus.VersionState == EntityStatus.VersionStateEnum.MatchesLatestVaultVersion ||
                    fileStatus.VersionState == EntityStatus.VersionStateEnum.Unknown)
                {
                    if (fileVersion != null && fileVersion.IsLocked)
                    {
                        fileStatus.LockState = EntityStatus.LockStateEnum.Locked;
                    }
                    else
                    {
                        fileStatus.LockState = EntityStatus.LockStateEnum.Unlocked;
                    }
                }
            }

            // Rev State
            if (supportsRevisions && 
                fileStatus.ErrorState == EntityStatus.ErrorStateEnum.None && 
                fileStatus.VersionState != EntityStatus.VersionStateEnum.OnDiskButNotInVault && 
                fileStatus.VersionState != EntityStatus.VersionStateEnum.Unknown && 
                fileStatus.VersionState != EntityStatus.VersionStateEnum.MatchesNoVaultVersion &&
                matchingFileVersion != null)
            {
                // This section is reached only when revisions are supported, there is no error, a
                // specific vault version matched the disk, and the version state is not one of the
                // excluded values. The state comes from the matched version's revision info.
                if(matchingFileVersion.RevisionInfo.IsTipRevision)
                {
                    fileStatus.RevisionState = EntityStatus.RevisionStateEnum.MatchesLatestRevision;
                }
                else
                {
                    fileStatus.RevisionState = EntityStatus.RevisionStateEnum.MatchesHistoricalRevision;
                }

                // A version is the latest consumable when it is the newest released version of its
                // revision, or when it is the newest version of a revision that has no released
                // version.
                if( matchingFileVersion.RevisionInfo.IsTipReleasedOfCurrentRevision || (matchingFileVersion.RevisionInfo.IsTipVersionOfCurrentRevision && !matchingFileVersion.RevisionInfo.HasReleasedVersion))
                {
                    fileStatus.ConsumableState = EntityStatus.ConsumableStateEnum.LatestConsumable;
                }
                else
                {
                    fileStatus.ConsumableState = EntityStatus.ConsumableStateEnum.NotLatestConsumable;
                }
            }

            return fileStatus;
        }

        /// <summary>
        /// Maps a computed status to its icon through the shared EntityStatusUtilities instance.
        /// </summary>
        public static EntityStatusImageInfo CalculateFileStatus(
            EntityStatus fileStatus,
            bool supportsRevisions,
            bool useLargeIcons)
        {
            return EntityStatusUtilities.Instance.GetEntityStatusImage(fileStatus, supportsRevisions, useLargeIcons);
        }

        public static bool CalculateVaultStatusModifier(EntityStatus entStatus)
        {
            // The result is true only when there are local edits, and either the checkout is
            // neither by another user nor absent, or the version state is not
            // MatchesNoVaultVersion. For example, HasLocalEdits with NotCheckedOut and
            // MatchesLatestVaultVersion gives true, while the same with MatchesNoVaultVersion
            // gives false.
            return (entStatus.LocalEditsState == EntityStatus.LocalEditsStateEnum.HasLocalEdits &&
                    ((entStatus.CheckoutState != EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser &&
                      entStatus.CheckoutState != EntityStatus.CheckoutStateEnum.NotCheckedOut) ||
                     entStatus.VersionState != EntityStatus.VersionStateEnum.MatchesNoVaultVersion));
        }
    }
}
