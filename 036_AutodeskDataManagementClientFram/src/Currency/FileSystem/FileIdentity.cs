using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem
{
    /// <summary>
    /// The identity of a local file as it is on disk, and, where the metadata beside it holds one,
    /// the identity of the vault version it was downloaded as together with the checksum it had
    /// after its references were updated.
    /// </summary>
    public class FileIdentity
    {
        /// <summary>
        /// Create time, last write time and checksum of one state of a file.
        /// </summary>
        public class Identity
        {
            public Identity()
            {
            }

            public Identity(DateTime createTime, DateTime modifiedTime, int checksum)
            {
                CreateTime = createTime;
                ModifiedTime = modifiedTime;
                Checksum = checksum;
            }

            /// <summary>
            /// The identity of a file whose checksum cannot be computed (checksum -1).
            /// </summary>
            public static Identity Invalid
            {
                get { return new Identity(DateTime.MinValue, DateTime.MinValue, -1); }
            }

            public DateTime CreateTime { get; set; }

            public DateTime ModifiedTime { get; set; }

            public int Checksum { get; set; }
        }

        public FileIdentity()
        {
        }

        public FileIdentity(Identity fileOnDiskIdentity, Identity originalCacheIdentity, int? resolvedChecksum)
        {
            FileOnDiskIdentity = fileOnDiskIdentity;
            OriginalCacheIdentity = originalCacheIdentity;
            ResolvedChecksum = resolvedChecksum;
        }

        public Identity FileOnDiskIdentity { get; set; }

        /// <summary>
        /// The identity of the vault version the file was written as; null when no metadata is held.
        /// </summary>
        public Identity OriginalCacheIdentity { get; set; }

        /// <summary>
        /// The checksum the file had once its references were updated after download.
        /// </summary>
        public int? ResolvedChecksum { get; set; }

        public bool HasCacheIdentity
        {
            get { return OriginalCacheIdentity != null; }
        }

        /// <summary>
        /// True when the file on disk is still as it was after download and reference update, so
        /// it stands for the vault version of the metadata.
        /// </summary>
        public bool CanUseOriginalCacheIdentity
        {
            get
            {
                return HasCacheIdentity && FileOnDiskIdentity != null && ResolvedChecksum.HasValue
                    && FileOnDiskIdentity.Checksum != -1
                    && FileOnDiskIdentity.Checksum == ResolvedChecksum.Value;
            }
        }

        /// <summary>
        /// The identity to compare with the vault: the original one when the cache may be used and
        /// the file is unchanged since download, else the file on disk.
        /// </summary>
        public Identity GetCorrectIdentity(bool useCache)
        {
            return useCache && CanUseOriginalCacheIdentity ? OriginalCacheIdentity : FileOnDiskIdentity;
        }
    }
}
