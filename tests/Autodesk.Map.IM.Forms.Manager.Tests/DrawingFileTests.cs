/*
 * Calls the start-form plug-in's non-public drawing-file methods through reflection to embed a
 * SQLite model in a drawing, extract it again and save an edited copy over it. Each test works on
 * a GUID-named model and drawing in the temp folder. Every file the extraction produces is
 * recorded, so Dispose can delete it. The database checks use Microsoft.Data.Sqlite directly with
 * pooling off, so no connection keeps a file open between the steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Autodesk.Map.IM.Forms.Manager.Tests
{
    /// <summary>
    /// The start form's drawing file: File > New embeds the new model in a drawing template, Open
    /// extracts it to the temp folder, Save replaces it with the edited copy (065's own steps, through
    /// the drawing library's reader and writer).
    /// </summary>
    public class DrawingFileTests : IDisposable
    {
        private readonly string model = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".idm");
        private readonly string drawing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dwt");
        private readonly InitialFormPlugIn plugIn = new InitialFormPlugIn();
        /// <summary>
        /// Paths of the extracted copies, collected by Open and deleted in Dispose.
        /// </summary>
        private readonly List<string> extracted = new List<string>();

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            foreach (string file in extracted)
                File.Delete(file);
            File.Delete(model);
            File.Delete(drawing);
        }

        /// <summary>
        /// Looks up a non-public instance method by name. GetMethod throws AmbiguousMatchException
        /// if the name is overloaded, and Invoke wraps any exception the method throws in a
        /// TargetInvocationException.
        /// </summary>
        private void Call(string method, params object[] arguments) =>
            typeof(InitialFormPlugIn).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugIn, arguments);

        private List<InitialFormPlugIn.EmbeddedFileInfo> Open()
        {
            var files = new List<InitialFormPlugIn.EmbeddedFileInfo>();
            // The list is passed inside the argument array and filled by the method, so the test
            // reads it after the call.
            var arguments = new object[] { drawing, files, null };
            Call("GetSqliteFilesFromDwg", arguments);
            // The extracted paths are recorded before any assert runs, so Dispose still removes
            // them if a check fails.
            files.ForEach(f => extracted.Add(f.SqliteFile));
            return files;
        }

        private static void Execute(string file, string sql)
        {
            // Pooling=False releases the file as soon as the connection is disposed, so the
            // drawing writer and Dispose can use it right after.
            using (var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The cast to long holds because Microsoft.Data.Sqlite returns SQLite's count(*) as a
        /// 64-bit integer.
        /// </summary>
        private static long Count(string file)
        {
            using (var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "select count(*) from TB_DOCUMENT";
                    return (long)command.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void ANewDrawingOpensWithItsModel_SavingReplacesTheModelWithTheEditedCopy()
        {
            // This first connection creates the model file and puts one row in it.
            Execute(model, "create table TB_DOCUMENT (ID integer); insert into TB_DOCUMENT values (1)");
            // A local copy is needed because the EmbeddedFileInfo constructor takes the path by
            // ref, and a readonly field can't be passed by ref outside a constructor.
            string newModel = model;
            Call("SaveDwgFile", drawing, new[] { new InitialFormPlugIn.EmbeddedFileInfo(ref newModel) }, true, true);

            List<InitialFormPlugIn.EmbeddedFileInfo> opened = Open();
            Assert.Single(opened);
            // The extracted copy holds the single row written to the model.
            Assert.Equal(1L, Count(opened[0].SqliteFile));

            Execute(opened[0].SqliteFile, "insert into TB_DOCUMENT values (2)");
            // The embedded model is removed before the edited copy is saved, so the reopen below
            // finds one file and not two.
            Call("RemoveAllSqliteFilesFromDwg", drawing);
            Call("SaveDwgFile", drawing, opened, true, false);

            List<InitialFormPlugIn.EmbeddedFileInfo> reopened = Open();
            Assert.Single(reopened);
            // Two rows show the drawing now holds the edited copy and not the original model.
            Assert.Equal(2L, Count(reopened[0].SqliteFile));
        }
    }
}
