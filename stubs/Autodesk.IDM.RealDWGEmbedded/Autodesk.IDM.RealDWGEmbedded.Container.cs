// Stand-in for the DWG host library's storage of files embedded in a drawing (RealDWG). There is no DWG
// engine here: the drawing file is a container of its own (a zip archive) that holds no drawing content,
// only the embedded files, each under its key, and the embedded schema that lists them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.RealDWGEmbedded
{
    internal static class Container
    {
        /// <summary>The entry of the embedded schema; the embedded files are entries under FilePrefix.</summary>
        private const string SchemaEntry = "EmbeddedDrawingFiles.xml";
        private const string FilePrefix = "files/";

        private static readonly XmlSerializer schemaSerializer = new XmlSerializer(typeof(EmbeddedDrawingFiles));

        /// <summary>Opens the drawing for reading; a file that is no container holds no embedded data (null).</summary>
        internal static ZipArchive OpenRead(string drawingFileName)
        {
            var file = new FileStream(drawingFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                return new ZipArchive(file, ZipArchiveMode.Read, false);
            }
            catch (InvalidDataException)
            {
                file.Dispose();
                return null;
            }
        }

        /// <summary>Opens the drawing for writing; a missing or empty file becomes an empty drawing.</summary>
        internal static ZipArchive OpenWrite(string drawingFileName)
        {
            var file = new FileStream(drawingFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            try
            {
                return new ZipArchive(file, ZipArchiveMode.Update, false);
            }
            catch (InvalidDataException)
            {
                file.Dispose();
                throw new IOException("'" + drawingFileName + "' is no drawing that files can be embedded in.");
            }
        }

        internal static ICollection<string> Keys(ZipArchive archive)
        {
            var keys = new List<string>();
            if (archive != null)
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (entry.FullName.StartsWith(FilePrefix, StringComparison.Ordinal))
                        keys.Add(entry.FullName.Substring(FilePrefix.Length));
                }
            }
            return keys;
        }

        internal static ZipArchiveEntry GetFile(ZipArchive archive, string key) => archive?.GetEntry(FilePrefix + key);

        internal static void WriteFile(ZipArchive archive, string key, Stream data)
        {
            DeleteFile(archive, key);
            using (Stream target = archive.CreateEntry(FilePrefix + key).Open())
                data.CopyTo(target);
        }

        internal static void DeleteFile(ZipArchive archive, string key) => archive.GetEntry(FilePrefix + key)?.Delete();

        internal static EmbeddedDrawingFiles ReadSchema(ZipArchive archive)
        {
            ZipArchiveEntry entry = archive?.GetEntry(SchemaEntry);
            if (entry == null)
                return null;
            using (Stream stream = entry.Open())
                return (EmbeddedDrawingFiles)schemaSerializer.Deserialize(stream);
        }

        internal static void WriteSchema(ZipArchive archive, EmbeddedDrawingFiles schema)
        {
            archive.GetEntry(SchemaEntry)?.Delete();
            if (schema == null)
                return;
            using (Stream stream = archive.CreateEntry(SchemaEntry).Open())
                schemaSerializer.Serialize(stream, schema);
        }

        /// <summary>Removes every embedded file and the schema.</summary>
        internal static void Drop(ZipArchive archive)
        {
            foreach (ZipArchiveEntry entry in new List<ZipArchiveEntry>(archive.Entries))
                entry.Delete();
        }
    }
}
