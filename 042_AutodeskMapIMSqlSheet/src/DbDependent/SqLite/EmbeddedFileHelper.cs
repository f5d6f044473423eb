/*
 * Moves a SQLite database into and out of a drawing file's embedded storage through the RealDWG
 * reader and writer. GetSqliteFileFromDrawing extracts the drawing's single embedded database to a
 * temporary file and returns that path together with its schema entry. SaveSqliteFileToDrawing
 * writes the file back by removing the old entry and then adding a new one. Each writing method
 * reads the schema in a reader that is disposed before a writer opens on the same drawing.
 * IsFileInUse probes for exclusive access before anything is extracted.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;
using Autodesk.IDM.RealDWGEmbedded;
using Autodesk.Map.IM.SqlSheet.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.SqLite
{
    internal class EmbeddedFileHelper
    {
        /// <summary>
        /// Every failure returns null. errMsg stays empty when the single entry has a Uri, because
        /// the loop then finds nothing and control reaches the final return.
        /// </summary>
        internal static EmbeddedFileInfo GetSqliteFileFromDrawing(string drawingFileName, out string errMsg)
        {
            errMsg = string.Empty;

            // A missing file also counts as in use here, so a nonexistent path stops at this
            // check.
            if (IsFileInUse(drawingFileName))
            {
                errMsg = string.Format(Resources.MsgTextCantOpenFileInUse, drawingFileName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return null;
            }

            using (var reader = new RealDWGFileReader(drawingFileName, FileAccess.ReadWrite))
            {
                var embeddedDrawingFiles = reader.ReadEmbeddedSchema();
                if (embeddedDrawingFiles != null)
                {
                    var embeddedFilesDatabaseCollection = embeddedDrawingFiles.Databases;
                    // Exactly one database entry is accepted; any other count, zero included, ends
                    // with this message.
                    if (embeddedFilesDatabaseCollection.Count != 1)
                    {
                        errMsg = Resources.MsgMoreThanOneEmbeddedDataModel;
                        return null;
                    }

                    foreach (var embeddedFilesDatabase in embeddedFilesDatabaseCollection)
                    {
                        // Only an entry without a Uri is treated as embedded data. With one entry,
                        // the loop either returns on its first pass or falls through to null.
                        if (string.IsNullOrEmpty(embeddedFilesDatabase.Uri))
                        {
                            string fileNameSqlite;

                            try
                            {
                                // The temp name is derived from the drawing's base name, so
                                // "C:\maps\site.dwg" passes "site". An over-long path becomes an
                                // error message instead of an exception.
                                fileNameSqlite =
                                    EmbeddedConstants.GetTempSqliteFileName(
                                        Path.GetFileNameWithoutExtension(drawingFileName));
                            }
                            catch (PathTooLongException ex)
                            {
                                errMsg = ex.Message;
                                return null;
                            }

                            // The data stored under the entry's Id is decompressed into the temp
                            // file. The returned info keeps the schema entry so a later save can
                            // remove it by that Id.
                            reader.ReadAndDecompressSqLiteDatabase(embeddedFilesDatabase.Id, fileNameSqlite);

                            return new EmbeddedFileInfo(fileNameSqlite, embeddedFilesDatabase);
                        }
                    }
                }
                else
                {
                    errMsg = Resources.MsgNotAEmbeddedDrawing;
                }
            }

            return null;
        }

        /// <summary>
        /// Appends the SQLite file as a new embedded database entry. If the caller's info has no
        /// schema entry yet, this method assigns one to it.
        /// </summary>
        internal static bool AddSqliteFileToDrawing(string drawingFileName, [NotNull] EmbeddedFileInfo embeddedFileInfo)
        {
            EmbeddedDrawingFiles embeddedDrawingFiles;
            var embeddedFilesDatabase = new EmbeddedDrawingFilesDatabase();

            using (var reader = new RealDWGFileReader(drawingFileName, FileAccess.ReadWrite))
            {
                embeddedDrawingFiles = reader.ReadEmbeddedSchema();

                if (embeddedFileInfo.EmbeddedDrawingFilesDatabase == null)
                {
                    // The name is cut from the last separator, keeping that separator, so
                    // "C:\tmp\a.sqlite" gives the Id "\a.sqlite".
                    embeddedFileInfo.EmbeddedDrawingFilesDatabase = new EmbeddedDrawingFilesDatabase
                    {
                        Id = embeddedFileInfo.SqliteFile.Substring(
                            embeddedFileInfo.SqliteFile.LastIndexOf(Path.DirectorySeparatorChar))
                    };
                }

                // The new entry's Id comes from the reader, based on the existing Id. The reader
                // closes at the end of this block, before the writer opens the same file.
                embeddedFilesDatabase.Id =
                    reader.GetNewKeyFor(embeddedFileInfo.EmbeddedDrawingFilesDatabase.Id);
            }

            using (var writer = new RealDWGFileWriter(drawingFileName))
            {
                // A drawing with no embedded schema gets a fresh one, so a first embed still
                // succeeds.
                if (embeddedDrawingFiles == null)
                {
                    embeddedDrawingFiles = new EmbeddedDrawingFiles();
                }

                // The data is written under the same Id the new schema entry carries. Only after
                // that is the updated schema written.
                writer.CompressAndWriteSqLiteDatabase(embeddedFilesDatabase.Id,
                    embeddedFileInfo.SqliteFile);

                embeddedDrawingFiles.AddDatabase(embeddedFilesDatabase);

                writer.WriteEmbeddedSchema(embeddedDrawingFiles);
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the drawing has no embedded schema. Otherwise it returns true,
        /// whether or not a matching entry was found.
        /// </summary>
        internal static bool RemoveSqliteFileFromDrawing(string drawingFileName, string sqliteDatabaseId)
        {
            EmbeddedDrawingFiles embeddedDrawingFiles;

            using (var reader = new RealDWGFileReader(drawingFileName, FileAccess.ReadWrite))
            {
                embeddedDrawingFiles = reader.ReadEmbeddedSchema();
            }

            if (embeddedDrawingFiles == null)
            {
                return false;
            }
            
            using (var writer = new RealDWGFileWriter(drawingFileName))
            {
                foreach (var embeddedFilesDatabase in embeddedDrawingFiles.Databases)
                {
                    // Entries without a Uri count as embedded here.
                    if (string.IsNullOrEmpty(embeddedFilesDatabase.Uri) && embeddedFilesDatabase.Id == sqliteDatabaseId)
                    {
                        // Deletes the stored data, drops the entry and rewrites the schema. The
                        // break leaves the loop right after the collection it iterates has
                        // changed.
                        writer.Delete(sqliteDatabaseId);
                        embeddedDrawingFiles.RemoveDatabase(embeddedFilesDatabase);
                        writer.WriteEmbeddedSchema(embeddedDrawingFiles);
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the stored database by removing and then re-adding it. This requires a non-null
        /// schema entry, whose Id is read here, and it reports true regardless of either call's
        /// result.
        /// </summary>
        internal static bool SaveSqliteFileToDrawing(string drawingFileName, EmbeddedFileInfo embeddedFileInfo)
        {
            RemoveSqliteFileFromDrawing(drawingFileName, embeddedFileInfo.EmbeddedDrawingFilesDatabase.Id);
            AddSqliteFileToDrawing(drawingFileName, embeddedFileInfo);
            return true;
        }

        /// <summary>
        /// Reports false only when the file exists, opens for read/write with FileShare.None and is
        /// writable. A missing file or any open failure gives true, since the catch swallows the
        /// exception.
        /// </summary>
        internal static bool IsFileInUse(string fileName)
        {
            var result = true;

            if (File.Exists(fileName))
            {
                FileStream stream = null;

                try
                {
                    stream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);

                    if (stream.CanWrite)
                    {
                        result = false;
                    }
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    // Closing the probe handle keeps the check itself from leaving the file
                    // locked.
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }

            return result;
        }
    }
}
