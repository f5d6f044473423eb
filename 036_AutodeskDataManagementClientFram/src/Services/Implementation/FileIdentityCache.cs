/*
 * Keeps a creation time, last write time and CRC32 checksum for each local file path, in a static
 * dictionary shared by every instance. It combines that data with metadata read from the file to
 * build a FileIdentity. GetFileIdentity recomputes a checksum only when the file's last write time
 * differs from the cached one. UpdateFileIdentity, DeleteFileIdentity and Clear edit the cache
 * directly. Save and Load persist it as XML through the Record property, which flattens the
 * dictionary into key/value entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    [XmlRoot("LocalFileIdentityCache"), XmlInclude(typeof(FileIdentity))]
    public class FileIdentityCache : IFileIdentityCache
    {
        /// <summary>
        /// Static, so every FileIdentityCache instance reads and writes the same entries, including
        /// instances made separately. The methods below lock on this dictionary before changing it.
        /// </summary>
        private static readonly Dictionary<FilePathAbsolute, FileIdentity.Identity> m_FilePathToChecksumCache = new Dictionary<FilePathAbsolute, FileIdentity.Identity>();

        #region Serialization Methods

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public class FileLockedException : Exception
        {
            public FileLockedException() : base() { }
        }

        /// <summary>
        /// Written as a FileIdentityRecords element with one Record per entry: the path string as
        /// the key and the Identity object as the value.
        /// </summary>
        [XmlArray("FileIdentityRecords")]
        [XmlArrayItem("Record", typeof(DictionaryEntry))]
        public DictionaryEntry[] Record
        {
            get
            {
                DictionaryEntry[] entries = new DictionaryEntry[m_FilePathToChecksumCache.Count];
                int i = 0;
                foreach (var kvp in m_FilePathToChecksumCache)
                {
                    DictionaryEntry de = new DictionaryEntry();
                    de.Key = kvp.Key.FullPath;
                    de.Value = kvp.Value;
                    entries[i++] = de;
                }
                return entries;
            }
            set
            {
                // Replaces the entries rather than merging them: the shared dictionary is emptied
                // first, and if a path appears twice in the input, its last value wins.
                m_FilePathToChecksumCache.Clear();
                for (int i = 0; i < value.Length; i++)
                {
                    m_FilePathToChecksumCache[new FilePathAbsolute(value[i].Key.ToString())] = (FileIdentity.Identity)value[i].Value;
                }
            }
        }
        #endregion

        public FileIdentity GetFileIdentity(FilePathAbsolute filePath, bool throwException = false)
        {
            // Any exception thrown inside this block becomes an identity whose real part is
            // Invalid and which has no metadata part.
            try
            {
                //normalize the path to lower case before resolving it
                filePath = new FilePathAbsolute(filePath.FullPath.ToLower());

                FileInfo localFile = new FileInfo(filePath.FullPath);

                filePath = new FilePathAbsolute(localFile.FullName);

                FileIdentity.Identity realIdentity = null;

                // A missing or locked file gets Invalid and never touches the cache.
                if (!canCalcChecksum(filePath, throwException))
                {
                    realIdentity = FileIdentity.Identity.Invalid;
                }

                else
                {
                    lock (m_FilePathToChecksumCache)
                    {
                        if (m_FilePathToChecksumCache.TryGetValue(filePath, out realIdentity))
                        {
                            // A changed last write time means the content may differ, so the CRC32
                            // is recomputed. The cached Identity object is changed in place, so
                            // the dictionary entry needs no reassignment.
                            if (localFile.LastWriteTime != realIdentity.ModifiedTime)
                            {
                                realIdentity.Checksum = ChecksumUtil.CalcCRC32(filePath);
                                realIdentity.ModifiedTime = localFile.LastWriteTime;
                            }

                            // Only the creation time is refreshed here; a changed creation time
                            // alone does not trigger a new checksum.
                            if (localFile.CreationTime != realIdentity.CreateTime)
                            {
                                realIdentity.CreateTime = localFile.CreationTime;
                            }
                        }
                        else
                        {
                            // Checksum is not in cache. Calc it.
                            realIdentity = new FileIdentity.Identity(localFile.CreationTime, localFile.LastWriteTime, ChecksumUtil.CalcCRC32(filePath));
                            m_FilePathToChecksumCache.Add(filePath, realIdentity);
                        }
                    }
                }

                // The metadata is read outside the lock. When metadata exists, its original times
                // and checksum form the second identity and its resolved checksum is passed along;
                // otherwise both are null.
                VaultLocalFileMetaData metaData = VaultLocalFileMetaDataUtils.ReadMetaData(filePath);

                var fileIdentity = metaData != null ?
                    new FileIdentity(realIdentity,
                                     new FileIdentity.Identity(metaData.OriginalCreateTime, metaData.OriginalModTime, metaData.OriginalChecksum),
                                     metaData.ResolvedChecksum) :
                    new FileIdentity(realIdentity, null, null);

                return fileIdentity;
            }
            catch
            {
                return new FileIdentity(FileIdentity.Identity.Invalid, null, null);
            }
        }

        /// <summary>
        /// Unlike GetFileIdentity, the path is not lower-cased, so a differently cased path adds a
        /// second entry.
        /// </summary>
        public void UpdateFileIdentity(FilePathAbsolute filePath, int checksum)
        {
            FileInfo localFile = new FileInfo(filePath.FullPath);

            // The caller supplies the checksum, so no CRC32 is computed here; the two times are
            // read from disk at this moment.
            FileIdentity.Identity realIdentity = new FileIdentity.Identity(localFile.CreationTime, localFile.LastWriteTime, checksum);

            // Update our latest info
            lock (m_FilePathToChecksumCache)
            {
                // The indexer overwrites any existing entry with exactly this key, or adds a new
                // one.
                m_FilePathToChecksumCache[filePath] = realIdentity;
            }
        }

        public void DeleteFileIdentity(FilePathAbsolute filePath)
        {
            // A null path is ignored, and removing a path that is not cached does nothing.
            if (filePath != null)
            {
                lock (m_FilePathToChecksumCache)
                {
                    m_FilePathToChecksumCache.Remove(filePath);
                }
            }
        }

        public void Clear()
        {
            lock (m_FilePathToChecksumCache)
            {
                m_FilePathToChecksumCache.Clear();
            }
        }

        public void Save(FilePathAbsolute filePath)
        {
            FileInfo localFile = new FileInfo(filePath.FullPath);

            if (localFile.Exists)
            {
                // The file is deleted first because OpenOrCreate does not truncate; without this,
                // shorter XML written over a longer file would leave old bytes at its end.
                localFile.Delete();
            }

            using (Stream output = File.Open(localFile.FullName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
            {
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(FileIdentityCache));
                // Serializing this instance writes the whole shared dictionary through the Record
                // getter.
                s.Serialize(output, this);
            }
        }

        public bool Load (FilePathAbsolute filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentException("filePath");
            }

            FileInfo localFile = new FileInfo(filePath.FullPath);
            // A missing file returns false and leaves the cache unchanged; a malformed file throws
            // from Deserialize.
            if (!localFile.Exists)
            {
                return false;
            }

            using (Stream input = File.Open(localFile.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(FileIdentityCache));
                // Deserializing runs the Record setter, which clears the shared static dictionary
                // and refills it from the file's entries.
                FileIdentityCache deserialized = (FileIdentityCache)s.Deserialize(input);
                Record = deserialized.Record;
            }

            return true;
        }

        #region private methods
        /// <summary>
        /// Checks that the file exists and then that it can be opened for reading. With
        /// throwException set, a failed check raises FileNotFoundException or FileLockedException
        /// instead of returning false.
        /// </summary>
        private static bool canCalcChecksum(FilePathAbsolute filePath, bool throwException)
        {
            FileInfo localFile = new FileInfo(filePath.FullPath);
            if (!localFile.Exists)
            {
                if (throwException)
                {
                    throw new FileNotFoundException();
                }
                return false;
            }

            if (isFileLockedForRead(filePath))
            {

                if (throwException)
                {
                    throw new FileLockedException();
                }
                return false;
            }
            return true;
        }

        private static bool isFileLockedForRead(FilePathAbsolute filePath)
        {
            // Trying to open file to check"locked" state.
            try
            {
                // Opening for read while sharing ReadWrite tests whether another handle blocks
                // reading; the handle is closed at once.
                using (System.IO.File.Open(filePath.FullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)) { }
            }
            catch (Exception e)
            {
                // ErrorWrapper exposes the exception's HRESULT as ErrorCode. Only the two codes
                // below count as locked; any other exception returns false.
                System.Runtime.InteropServices.ErrorWrapper errorWrapper = new global::System.Runtime.InteropServices.ErrorWrapper(e);
                if (errorWrapper != null)
                {
                    // COR_E_IO, SHARING_VIOLATION
                    if (errorWrapper.ErrorCode == unchecked((int)0x80131620) || errorWrapper.ErrorCode == unchecked((int)0x80070020))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
