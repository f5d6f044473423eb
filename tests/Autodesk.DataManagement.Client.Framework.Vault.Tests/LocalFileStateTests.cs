/*
 * Checks the side metadata kept for a local file and the file identity built from it. The
 * constructor gives each test a new, uniquely named temp folder, which Dispose deletes with
 * everything in it; MakeFile writes a file there. Metadata goes to a .v file in a _V subfolder
 * beside the file, and reading it back gives null when its stored creation time differs from the
 * file's. FileIdentityCache combines the disk checksum with that metadata, and GetCorrectIdentity
 * chooses between the stored original checksum and the disk checksum.
 */
using System;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class LocalFileStateTests : IDisposable
    {
        private readonly string m_folder;

        public LocalFileStateTests()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "vdftest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // Recursive, since the tests leave files and a _V subfolder inside.
            Directory.Delete(m_folder, true);
        }

        private FilePathAbsolute MakeFile(string name, string content)
        {
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, content);
            return new FilePathAbsolute(path);
        }

        [Fact]
        public void MetaDataWrittenBesideAFileReadsBack()
        {
            FilePathAbsolute file = MakeFile("part.ipt", "abc");
            // The file's real creation time is stored so the read accepts the metadata.
            DateTime created = File.GetCreationTime(file.FullPath);
            DateTime modified = new DateTime(2024, 1, 2, 3, 4, 5);

            VaultLocalFileMetaDataUtils.WriteMetaData(new VaultLocalFileMetaData(11, modified, created, 22), file);
            VaultLocalFileMetaData back = VaultLocalFileMetaDataUtils.ReadMetaData(file);

            Assert.True(File.Exists(Path.Combine(m_folder, "_V", "part.ipt.v")));
            Assert.Equal(11, back.OriginalChecksum);
            Assert.Equal(modified, back.OriginalModTime);
            Assert.Equal(22, back.ResolvedChecksum);
        }

        [Fact]
        public void MetaDataOfAnotherCreateTimeIsStale()
        {
            FilePathAbsolute file = MakeFile("stale.ipt", "abc");

            // A creation time that can't match the new file makes the read discard the metadata as
            // stale.
            VaultLocalFileMetaDataUtils.WriteMetaData(new VaultLocalFileMetaData(11, DateTime.Now, new DateTime(2001, 1, 1), 22), file);

            Assert.Null(VaultLocalFileMetaDataUtils.ReadMetaData(file));
        }

        [Fact]
        public void IdentityOfAFileOnDiskCarriesItsCrc32()
        {
            FilePathAbsolute file = MakeFile("check.txt", "123456789");

            FileIdentity identity = new FileIdentityCache().GetFileIdentity(file);

            // 123456789 is the standard CRC-32 check input; its checksum 0xCBF43926 is read here
            // as a signed int.
            Assert.Equal(unchecked((int)0xCBF43926), identity.FileOnDiskIdentity.Checksum);
            Assert.False(identity.HasCacheIdentity);
            // With no metadata, asking for the original still returns the disk identity.
            Assert.Same(identity.FileOnDiskIdentity, identity.GetCorrectIdentity(true));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void VaultVersionStandsForTheFileOnlyWhileItIsUnchangedSinceDownload(bool unchanged, bool usesOriginal)
        {
            FilePathAbsolute file = MakeFile("asm.iam", "123456789");
            int diskChecksum = unchecked((int)0xCBF43926);
            DateTime created = File.GetCreationTime(file.FullPath);
            // The resolved checksum matches the disk checksum only in the unchanged case;
            // otherwise diskChecksum + 1 makes it differ.
            VaultLocalFileMetaDataUtils.WriteMetaData(
                new VaultLocalFileMetaData(77, DateTime.Now, created, unchanged ? diskChecksum : diskChecksum + 1), file);

            FileIdentity identity = new FileIdentityCache().GetFileIdentity(file);

            Assert.True(identity.HasCacheIdentity);
            // True gives the stored original 77 only while the resolved checksum matches the disk;
            // otherwise it falls back to the disk checksum, which false always gives.
            Assert.Equal(usesOriginal ? 77 : diskChecksum, identity.GetCorrectIdentity(true).Checksum);
            Assert.Equal(diskChecksum, identity.GetCorrectIdentity(false).Checksum);
        }

        [Fact]
        public void AMissingFileHasAnInvalidIdentity()
        {
            FileIdentity identity = new FileIdentityCache().GetFileIdentity(new FilePathAbsolute(Path.Combine(m_folder, "none.ipt")));

            // -1 marks a file that isn't on disk.
            Assert.Equal(-1, identity.FileOnDiskIdentity.Checksum);
        }
    }
}
