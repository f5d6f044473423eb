using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// A SQLite model unpacked from a drawing: the temp file the sheet works on and the drawing's
    /// entry it came from (null when it is new to the drawing).
    /// </summary>
    internal class EmbeddedFileInfo
    {
        public EmbeddedFileInfo(string sqliteFile, EmbeddedDrawingFilesDatabase embeddedDrawingFilesDatabase)
        {
            SqliteFile = sqliteFile;
            EmbeddedDrawingFilesDatabase = embeddedDrawingFilesDatabase;
        }

        public string SqliteFile { get; }

        public EmbeddedDrawingFilesDatabase EmbeddedDrawingFilesDatabase { get; set; }
    }

    /// <summary>
    /// The drawing the sheet's SQLite model was taken from, so that closing writes it back.
    /// </summary>
    internal class OpenFileInfo
    {
        public OpenFileInfo(string drawingFile, EmbeddedFileInfo embeddedFileInfo)
        {
            DrawingFile = drawingFile;
            EmbeddedFileInfo = embeddedFileInfo;
        }

        public string DrawingFile { get; }

        public EmbeddedFileInfo EmbeddedFileInfo { get; }
    }
}
