namespace Autodesk.Map.IM.Forms.Manager
{
    public partial class InitialFormPlugIn
    {
        internal partial class EmbeddedFileInfo
        {
            /// <summary>
            /// A SQLite file that is not (yet) embedded in a drawing: a new or copied file, or one opened
            /// directly; its embedded drawing files database stays unset until the drawing is saved.
            /// </summary>
            public EmbeddedFileInfo(ref string sqliteFile)
            {
                mSqliteFile = sqliteFile;
            }
        }
    }
}
