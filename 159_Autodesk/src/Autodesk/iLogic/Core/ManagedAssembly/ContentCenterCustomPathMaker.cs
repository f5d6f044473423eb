using System;
using System.Collections.Generic;
using System.IO;
using static Autodesk.iLogic.Core.ForRuleCode.ContentCenterProvider;
using Autodesk.iLogic.Core.Resources;
using Inventor;
using Path = System.IO.Path;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    /// <summary>
    /// Builds file paths for custom Content Center parts and picks the folder they go into when
    /// none is given.
    /// </summary>
    internal class ContentCenterCustomPathMaker
    {
        /// <summary>
        /// Get the full path of the generated file
        /// </summary>
        internal static string GetFullFilePath(ContentCenterAddCustomArguments ccArgs, NameValueMap customOptions, CCData ccData, string defaultPath)
        {
            // Either use the specified filename or use the default filename provided by Inventor
            string partFileName = ccArgs.PartFilename;
            // A non-custom part always takes Inventor's own member file name, so any given file
            // name is only honoured when AsCustom is set.
            if (String.IsNullOrWhiteSpace(partFileName) || !ccArgs.AsCustom)
            {
                string defaultFullPath = ccData.m_Family.GetMemberFileName(ccData.m_Row, ccArgs.AsCustom, customOptions);
                if (!ccArgs.AsCustom)
                    return defaultFullPath;

                // Only the file name part is kept here; the folder is worked out below from
                // PartFolder or defaultPath.
                partFileName = Path.GetFileName(defaultFullPath);
            }

            // Use custom folder, default folder or fall back on the default path if nothing else is given
            string folder = ccArgs.PartFolder;

            if (String.IsNullOrWhiteSpace(folder))
                folder = defaultPath;

            // A relative folder is taken as relative to defaultPath, e.g. "Parts\Bolts" under
            // "C:\Work" becomes "C:\Work\Parts\Bolts". GetFullPath also resolves any ".."
            // segments.
            if (!Path.IsPathRooted(folder))
            {
                folder = Path.Combine(defaultPath, folder);
                folder = Path.GetFullPath(folder);
            }

            // The folder must exist before Inventor can write the file there. CreateDirectory does
            // nothing if it already exists.
            Directory.CreateDirectory(folder);

            return Path.Combine(folder, partFileName);
        }

        /// <summary>
        /// Get the filename that Inventor would have given the part.
        /// </summary>
        internal static string GetDefaultFilename(ContentTableRow row, Dictionary<string, ValueWithUnits> customValues, InventorServer server)
        {
            NameValueMap customOptions = ContentCenterAddCustomArguments.GetCustomNameValueMap(customValues, server);

            string defaultFilename = row.Parent.GetMemberFileName(row, true, customOptions);
            return Path.GetFileName(defaultFilename);
        }

        /// <summary>
        /// Gets the folder path that should be used if no explicit path is given
        /// </summary>
        internal static string GetDefaultCustomFolderPath(AssemblyDocument assemDoc, InventorServer server)
        {
            // An assembly that has never been saved has no FullFileName, so the active project
            // workspace is used instead.
            if (!String.IsNullOrEmpty(assemDoc.FullFileName))
                return Path.GetDirectoryName(assemDoc.FullFileName);

            DesignProject proj = server.DesignProjectManager.ActiveDesignProject;
            if (!String.IsNullOrEmpty(proj.WorkspacePath))
                return proj.WorkspacePath;

            // With neither a saved assembly nor a workspace path there is no folder to fall back
            // on.
            throw new ArgumentException(String.Format(ExceptionMsgs.CannotGetCustomContenCenterFolder, assemDoc.DisplayName));
        }

        /// <summary>
        /// Removes the default folder from the given path if the actual folder starts with the default folder
        /// </summary>
        internal static string EnsureRelativeFolder(string defaultFolder, string actualFolder)
        {
            // The extra one character skipped is the separator after the default folder, e.g.
            // "C:\Work" and "C:\Work\Bolts" give "Bolts". An actualFolder equal to or shorter than
            // defaultFolder is returned unchanged. The match ignores case.
            if (actualFolder.Length > defaultFolder.Length && actualFolder.StartsWith(defaultFolder, StringComparison.OrdinalIgnoreCase))
                actualFolder = actualFolder.Substring(defaultFolder.Length + 1, actualFolder.Length - defaultFolder.Length - 1);

            return actualFolder;
        }
    }
}
