/*
 * Watches the acceptance base folder and all its subfolders for files with the acceptance
 * extension, and reacts only to deletions. It maps each deleted file back to cached state by
 * checking which scope folder it lies in, then clears the matching entries in the code table or
 * the compiled external rules. AcceptedRules.CheckAcceptance calls Start once, guarded by its
 * watcherStarted flag.
 */
using System;
using System.IO;

namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// Watches the AcceptedRules directory and invalidates the code tables
    /// when an acceptance file is removed.
    /// </summary>
    internal class AcceptedRulesFileWatcher
    {
        /// <summary>
        /// Holds the watcher created by Start; Stop detaches the handler and sets it back to null.
        /// </summary>
        static FileSystemWatcher watcher;

        internal static void Start(string basePath)
        {
            watcher = new FileSystemWatcher()
            {
                Path = basePath,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.LastAccess,
                IncludeSubdirectories = true,
                Filter = "*" + AcceptedRules.AcceptItemFileExtension
            };
            watcher.EnableRaisingEvents = true;
            watcher.Deleted += FileDeleted;
        }

        internal static void Stop()
        {
            if (watcher != null)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Deleted -= FileDeleted;
                watcher = null;
            }
        }

        /// <summary>
        /// Runs on the watcher's thread. Every exception is swallowed, so a failed invalidation
        /// does not surface to the host.
        /// </summary>
        private static void FileDeleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                string path = e.FullPath;
                if (path.StartsWith(AcceptedRules.DocumentsFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    // Document grant files are named by the GUID part of the internal name, so
                    // wrapping it in braces rebuilds the key. Example: "...\Documents\ABC.txt"
                    // becomes "{ABC}".
                    string guid = Path.GetFileNameWithoutExtension(path);
                    string internalName = AcceptedRules.GetInternalNameFromGuid(guid);
                    iLogicCentral.Instance.CodeTable.AddDocNameToDelete(internalName);
                }
                else if (path.StartsWith(AcceptedRules.ProjectsFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    // The acceptance of the current project was removed: recheck all rules
                    if (string.Equals(AcceptedRules.CurrentProjectReferencePath, path, StringComparison.OrdinalIgnoreCase))
                    {
                        // Deleting a project grant matters only when its hash file is the current
                        // project's, because project acceptance in CheckAcceptance applies only
                        // through the active project.
                        iLogicCentral.Instance.CodeTable.MarkForRemoveAll();
                    }
                }
                else if (path.StartsWith(AcceptedRules.ExternalRulesFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    // External rule grant files are named by the hash of the lowercased rule path,
                    // so each cached rule path is hashed again and compared with the deleted file
                    // name.
                    string hash = Security.AcceptedRules.ExtractHashFromReferencePath(path);
                    iLogicCentral.Instance.ExternalRules.ClearCompiledCode(rulePath => 
                        Security.AcceptedRules.GetHash(rulePath) == hash);
                }
                else if (path.StartsWith(AcceptedRules.ExternalRuleFoldersFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    string hash = Security.AcceptedRules.ExtractHashFromReferencePath(path);
                    // Folder grants also cover subfolders, because CheckAcceptance walks the
                    // ancestors. A cached rule is therefore cleared if its own folder or any
                    // ancestor folder hashes to the deleted name.
                    iLogicCentral.Instance.ExternalRules.ClearCompiledCode(rulePath =>
                    {
                        var ruleDirPath = Path.GetDirectoryName(rulePath);
                        if (Security.AcceptedRules.GetHash(ruleDirPath) == hash)
                        {
                            return true;
                        }
                        foreach (var ancestor in Common.Utility.PathUtilities.GetAncestry(ruleDirPath))
                        {
                            if (Security.AcceptedRules.GetHash(ancestor) == hash)
                            {
                                return true;
                            }
                        }
                        return false;
                    });
                }
                else if (path.StartsWith(AcceptedRules.TrustedRulesFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    // A trusted rule grant was removed on disk; clear every recorded state for reevaluation next pass
                    iLogicCentral.Instance.CodeTable.MarkForRemoveAll();
                }
                else if (path.StartsWith(AcceptedRules.RulesFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    // A rule grant was removed; clear all internal and external compiled code
                    iLogicCentral.Instance.CodeTable.MarkForRemoveAll();
                    // Rule grant names hash the owner key together with the source id and cannot
                    // be traced back to one rule, so every internal and external cache is cleared.
                    iLogicCentral.Instance.ExternalRules.ClearCompiledCode(_ => true);
                }
            }
            catch (Exception) { }
        }
    }
}
