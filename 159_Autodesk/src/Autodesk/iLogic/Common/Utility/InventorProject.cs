using System;
using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// The host's active design project: its file, its workspace and its library folders.
    /// </summary>
    public static class InventorProject
    {
        /// <summary>
        /// True when the document's file lies in a library folder of the active project.
        /// </summary>
        public static bool IsInLibrary(Inventor.Document doc)
        {
            string file = doc.FullFileName;
            if (string.IsNullOrEmpty(file))
                return false;
            var project = ActiveProject(Core.iLogicCentral.Instance?.InventorServerObject);
            if (project == null)
                return false;
            foreach (Inventor.ProjectPath libraryPath in project.LibraryPaths)
            {
                if (IsInFolder(file, libraryPath.Path))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The workspace folder of the active project; empty when there is none.
        /// </summary>
        public static string GetCurrentProjectWorkspacePath(Inventor.InventorServer server)
        {
            return ActiveProject(server)?.WorkspacePath ?? string.Empty;
        }

        /// <summary>
        /// The file of the active project; null when there is none.
        /// </summary>
        public static string GetCurrentProjectFilePath(Inventor.InventorServer server)
        {
            return ActiveProject(server)?.FullFileName;
        }

        /// <summary>
        /// True when the document's file lies in the workspace of the active project.
        /// </summary>
        public static bool IsInCurrentProject(Inventor.Document doc)
        {
            string file = doc.FullFileName;
            if (string.IsNullOrEmpty(file))
                return false;
            var project = ActiveProject(Core.iLogicCentral.Instance?.InventorServerObject);
            return project != null && IsInFolder(file, project.WorkspacePath);
        }

        internal static bool IsInFolder(string file, string folder)
        {
            if (string.IsNullOrEmpty(folder))
                return false;
            string fullFolder = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return Path.GetFullPath(file).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private static Inventor.DesignProject ActiveProject(Inventor.InventorServerObject server)
        {
            return server?.DesignProjectManager?.ActiveDesignProject;
        }
    }
}
