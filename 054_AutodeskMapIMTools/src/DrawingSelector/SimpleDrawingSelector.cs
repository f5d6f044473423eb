/*
 * Drawing selector whose read step does nothing: it reports success without extracting any SQLite
 * files, so OpenDrawing's outcome rests on the in-use check and Validate.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Tools.Properties;
using log4net;

namespace Autodesk.Map.IM.Tools.DrawingSelector
{
    public class SimpleDrawingSelector : BaseDrawingSelector
    {
        public override bool ReadDrawingIntoMemoryAndExtractSqliteFiles(string selectedDrawingFile, out IList<string> extractedSqliteFiles, out string message, FileAccess fileAccess = FileAccess.ReadWrite)
        {
            // Callers get a null list, not an empty one.
            extractedSqliteFiles = null;
            message = null;

            return true;
        }
    }
}
