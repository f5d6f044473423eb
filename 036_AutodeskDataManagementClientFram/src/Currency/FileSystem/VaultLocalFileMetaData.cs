using System;
using System.Globalization;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem
{
    /// <summary>
    /// What the client keeps beside a downloaded file: the checksum, last write and create time of
    /// the vault version, and the checksum the file had after its references were updated. Its
    /// text form is one value a line.
    /// </summary>
    public class VaultLocalFileMetaData
    {
        public VaultLocalFileMetaData(int originalChecksum, DateTime originalModTime, DateTime originalCreateTime, int resolvedChecksum)
        {
            OriginalChecksum = originalChecksum;
            OriginalModTime = originalModTime;
            OriginalCreateTime = originalCreateTime;
            ResolvedChecksum = resolvedChecksum;
        }

        public int OriginalChecksum { get; private set; }

        public DateTime OriginalModTime { get; private set; }

        public DateTime OriginalCreateTime { get; private set; }

        public int ResolvedChecksum { get; private set; }

        /// <summary>
        /// Reads the metadata kept for the file; null when there is none or it cannot be read.
        /// </summary>
        public static VaultLocalFileMetaData FromTargetFilePath(FilePathAbsolute filePath)
        {
            try
            {
                string metaPath = VaultLocalFileMetaDataUtils.getResolveFilePath(filePath).FullPath;
                if (!System.IO.File.Exists(metaPath))
                { return null; }
                return Parse(System.IO.File.ReadAllText(metaPath));
            }
            catch (IOException)
            { return null; }
            catch (UnauthorizedAccessException)
            { return null; }
        }

        private static VaultLocalFileMetaData Parse(string text)
        {
            string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            int checksum, resolved;
            long modTicks, createTicks;
            if (lines.Length < 4
                || !int.TryParse(lines[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out checksum)
                || !long.TryParse(lines[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out modTicks)
                || !long.TryParse(lines[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out createTicks)
                || !int.TryParse(lines[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out resolved))
            { return null; }
            return new VaultLocalFileMetaData(checksum, DateTime.FromBinary(modTicks), DateTime.FromBinary(createTicks), resolved);
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine,
                OriginalChecksum.ToString(CultureInfo.InvariantCulture),
                OriginalModTime.ToBinary().ToString(CultureInfo.InvariantCulture),
                OriginalCreateTime.ToBinary().ToString(CultureInfo.InvariantCulture),
                ResolvedChecksum.ToString(CultureInfo.InvariantCulture));
        }
    }
}
