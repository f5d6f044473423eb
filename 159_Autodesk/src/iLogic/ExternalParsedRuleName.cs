/*
 * Splits an external rule's full path into a base folder and the part below it.
 * DocumentAndWorkspacePaths takes the folder of the current document and the current project
 * workspace, and ExternalParsedRuleName tests the full name against the document folder first,
 * then the workspace. The first configured external rule directory that contains the file replaces
 * either of them. The relative path is what follows the chosen base and one separator; the static
 * helpers run similar case-insensitive prefix tests on any pair of paths.
 */
using System;
using System.IO;
using Autodesk.iLogic.Core;
using Inventor;
using Path = System.IO.Path;

namespace iLogic
{
    public class DocumentAndWorkspacePaths
    {
        public string DocumentFolder { get; }

        public string WorkspaceFolder { get; }

        public DocumentAndWorkspacePaths(Document doc, InventorServerObject invServer)
        {
            // Stays empty when there is no document or it has no file name yet, so StartsWithPath
            // rejects it as a base.
            DocumentFolder = string.Empty;
            if (doc != null && !string.IsNullOrEmpty(doc.FullFileName))
            {
                DocumentFolder = Path.GetDirectoryName(doc.FullFileName);
            }
            WorkspaceFolder = Autodesk.iLogic.Common.Utility.InventorProject.GetCurrentProjectWorkspacePath(invServer as InventorServer);
        }
    }

    /// <summary>
    /// For readability in the ExternalRuleFileRunner.cs. It helps to keep the abstraction level high
    /// and temporary variables local
    /// </summary>
    public class ExternalParsedRuleName
    {
        // "C:\Users\UserName\Workspace\Demos\Rule1.iLogicVb"
        public string FullName { get; private set; }         

        // "C:\Users\UserName"
        public string BasePath { get; private set; }        
        
        // "Workspace\Demos\Rule1.iLogicVb"
        // In docs it is referred to as vaultPath.
        public string RelativePath { get; private set; }    
        
        // "Rule1"
        public string RuleName { get; private set; }
        
        public ExternalParsedRuleName(DocumentAndWorkspacePaths paths, string fullName)
        {
            FullName = fullName;
            // For "C:\Users\UserName\Workspace\Demos\Rule1.iLogicVb" this gives "Rule1".
            RuleName = System.IO.Path.GetFileNameWithoutExtension(fullName);
            ExtractLevels(paths.DocumentFolder, paths.WorkspaceFolder);
        }

        private void ExtractLevels(string docFolder, string projectWorkspaceFolder)
        {
            BasePath = string.Empty;
            // The document folder takes precedence over the workspace, but a matching external
            // rule directory below overrides both.
            if (StartsWithPath(docFolder))
            {
                BasePath = docFolder;
            }
            else if (StartsWithPath(projectWorkspaceFolder))
            {
                BasePath = projectWorkspaceFolder;
            }
             
            // The first matching external rule directory wins.
            foreach (var ruleDir in iLogicCentral.Instance.CommonSettings.ExternalRuleDirs)
            {
                if (StartsWithPath(ruleDir))
                {
                    BasePath = ruleDir;
                    break;
                }
            }

            // Example: base "C:\Users\UserName" has length 17, so Substring(18) starts after its
            // separator. With no base the full name is kept unchanged.
            if (!string.IsNullOrEmpty(BasePath))
            {
                // +1 for '\' 
                RelativePath = FullName.Substring(BasePath.Length + 1); // C:\Users\UserName\Workspace\Demos\Rule1.iLogicVb -> Workspace\Demos\Rule1.iLogicVb
            }
            else
            {
                RelativePath = FullName;
            }
        }

        private bool StartsWithPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            // Appending the separator makes the test match whole folder names, so base "C:\Rules"
            // does not match a file in "C:\Rules2".
            return FullName.StartsWith(path + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public string RelativePathWithoutExtension
        {
            get
            {
                if (string.IsNullOrEmpty(RelativePath))
                {
                    return String.Empty;
                }
                else
                {
                    // Keeps the folder part: "Workspace\Demos\Rule1.iLogicVb" becomes
                    // "Workspace\Demos\Rule1".
                    return Path.Combine(Path.GetDirectoryName(RelativePath), Path.GetFileNameWithoutExtension(RelativePath));
                }
            }
        }

        public static string ExtractRelativePath(string path, string rootPath)
        {
            if (!String.IsNullOrEmpty(rootPath) && path.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                // Skips rootPath and the one separator assumed to follow it; a path outside
                // rootPath, or an empty rootPath, returns the path unchanged.
                return path.Substring(rootPath.Length + 1);
            }

            return path;
        }

        public static bool IsUnderFolder(string filePath, string folderPath)
        {
            // Adds a trailing separator so "C:\A" becomes "C:\A\" and does not match "C:\AB\x".
            if (!folderPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folderPath = folderPath + Path.DirectorySeparatorChar;
            }

            return filePath.StartsWith(folderPath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
