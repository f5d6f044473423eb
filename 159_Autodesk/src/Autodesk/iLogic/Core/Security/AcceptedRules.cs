using System;
using System.IO;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// Static store of trust grants kept as marker files under BaseFolderPath, one subfolder per
    /// scope. A grant exists exactly when its marker file exists, so deleting a file revokes it.
    /// </summary>
    public  class AcceptedRules
    {
        internal static readonly string AcceptItemFileExtension = ".txt";

        /// <summary>
        /// Set once the watcher is running so later checks don't start a second one. It stays false
        /// while the base folder is missing, and the start is retried on each check.
        /// </summary>
        internal static bool watcherStarted = false;

        public static string BaseFolderPath { get; set; }

        /// <summary>
        /// Check if the host document, the template file or the "global state" has been accepted.
        /// The function checks in this order, or just one scope when <paramref name="reach"/> is set:
        ///     1. Check if the source code is marked as Accepted (document property or global table)
        ///     2. Check if the host document is in the table of accepted documents
        ///     3. Check if the host document is a derived document that was created refering to a template file that is accepted
        ///     4. Check if the active project path is in the list of acceptable projects, and the active project is the top level project used to open the host document
        /// A null rule reference can be used to check for document-level accepted items when the source code is not known,
        /// i.e. may have changed since the last check.
        /// </summary>
        /// <param name="document">The document that will be checked</param>
        /// <returns></returns>
        internal static bool CheckAcceptance(Inventor.Document document, RuleReference ruleReference, string sourceCodeId, AcceptanceReach reach,
            bool templateCanBeProxy = true)
        {
            if (!watcherStarted && Directory.Exists(BaseFolderPath))
            {
                AcceptedRulesFileWatcher.Start(BaseFolderPath);
                watcherStarted = true;
            }
            // A content-bound grant is tried first at every reach, so an exact rule+source match
            // wins even under ContentBound.
            if (ContainsRule(document, ruleReference, sourceCodeId))
            {
                return true;
            }
            // ContentBound allows only the exact rule+source grant checked above; broader grants
            // are never consulted.
            if (reach == AcceptanceReach.ContentBound)
            {
                return false;
            }
            if (ruleReference is ExternalRuleReference externalRuleReference)
            {
                var ruleFilePath = externalRuleReference.FilePath;
                if (reach == AcceptanceReach.All && ContainsExternalRule(ruleFilePath))
                {
                    return true;
                }
                // External rules below All reach get no folder or ancestor grants.
                if (reach != AcceptanceReach.All)
                {
                    return false;
                }
                string ruleFolderPath = Path.GetDirectoryName(ruleFilePath);
                if (ContainsExternalRuleFolder(ruleFolderPath))
                {
                    return true;
                }
                // A grant on any ancestor folder covers rules in nested subfolders, so a grant on
                // a parent folder also covers files in its subfolders.
                foreach (var ancestor in PathUtilities.GetAncestry(ruleFolderPath))
                {
                    if (ContainsExternalRuleFolder(ancestor))
                    {
                        return true;
                    }
                }
                return false;
            }
            // Internal rule (i.e. RuleReference or loose code).
            // Fall back through progressively broader (host document, template internal name,
            // active project) until the caller's maximum scope is exceeded.
            if (reach == AcceptanceReach.All && ContainsTrustedRule(document, ruleReference))
            {
                return true;
            }
            if (reach != AcceptanceReach.All)
            {
                return false;
            }
            // Document markers are keyed by the internal name with its outer characters stripped,
            // the same key AddDocument writes.
            if (ContainsDocument(GetGuidFromInternalName(document)))
            {
                return true;
            }
            //Derived files can use the acceptance of the template file
            if (templateCanBeProxy && NewDocumentManager.TryGetTemplateInternalName(document.InternalName, out string templateInternalname) &&
                ContainsDocumentByInternalName(templateInternalname))
            {
                return true;
            }
            //Project grants cover rules embedded in a project that contains the host document.
            return ActiveProjectIsAccepted && InventorProject.IsInCurrentProject(document);
        }

        /// <summary>
        /// Gets whether the current (active) Inventor project is in
        /// the list of accepted projects
        /// </summary>
        public static bool ActiveProjectIsAccepted => ContainsProject(CurrentProjectFilePath);

        /// <summary>
        /// Store that the user has accepted the given rule at the given scope.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="document"></param>
        public static void StoreAcceptedScope(AcceptedScope scope, Inventor.Document document, RuleReference ruleReference, string sourceCodeId)
        {
            // Null for internal rules, so the external scopes below throw on a non-external
            // reference.
            var externalRuleReference = ruleReference as ExternalRuleReference;
            switch (scope)
            {
                case AcceptedScope.InventorDocument:
                    AddDocument(GetGuidFromInternalName(document), document.FullFileName);
                    break;
                case AcceptedScope.InventorProject:
                    string projectPath = CurrentProjectFilePath;
                    // Without a resolvable project no grant is written, since an empty path would
                    // hash to nothing.
                    if (!string.IsNullOrEmpty(projectPath))
                    {
                        AddProject(projectPath);
                    }
                    break;
                case AcceptedScope.ExternalRuleFile:
                    AddExternalRule(externalRuleReference.FilePath);
                    break;
                case AcceptedScope.ExternalRuleFolder:
                    AddExternalRuleFolder(Path.GetDirectoryName(externalRuleReference.FilePath));
                    break;
                case AcceptedScope.SingleRule:
                    AddRule(document, ruleReference, sourceCodeId);
                    break;
                case AcceptedScope.TrustedRule:
                    AddTrustedRule(document, ruleReference);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Lets documents created from this template inherit trust through its internal name.
        /// </summary>
        internal static void StoreTemplateFileAcceptance(TemplateFileInfo templateFileInfo)
        {
            // Refreshes the name if the template changed on disk since it was last read.
            templateFileInfo.EnsureInternalName();
            //Don't trust any case where the internal name is null (template couldn't be parsed?)
            if (string.IsNullOrEmpty(templateFileInfo.InternalName))
            {
                return;
            }
            AddDocument(GetGuidFromInternalName(templateFileInfo.InternalName), templateFileInfo.TemplateFilePath);
        }

        /// <summary>
        /// Returns null for scopes with no folder, such as RuleUpdate.
        /// </summary>
        internal static string GetHashFolderPath(AcceptedScope scope)
        {
            switch (scope)
            {
                case AcceptedScope.InventorDocument: return DocumentsFolderPath;
                case AcceptedScope.InventorProject: return ProjectsFolderPath;
                case AcceptedScope.ExternalRuleFile: return ExternalRulesFolderPath;
                case AcceptedScope.ExternalRuleFolder: return ExternalRuleFoldersFolderPath;
                case AcceptedScope.SingleRule: return RulesFolderPath;
                case AcceptedScope.TrustedRule: return TrustedRulesFolderPath;
                default: return null;
            }
        }

        internal static string DocumentsFolderPath => Path.Combine(BaseFolderPath, "Documents");
        internal static string ProjectsFolderPath => Path.Combine(BaseFolderPath, "Projects");
        internal static string ExternalRulesFolderPath => Path.Combine(BaseFolderPath, "ExternalRules");
        internal static string ExternalRuleFoldersFolderPath => Path.Combine(BaseFolderPath, "ExternalRuleFolders");
        internal static string RulesFolderPath => Path.Combine(BaseFolderPath, "Rules");
        internal static string TrustedRulesFolderPath => Path.Combine(BaseFolderPath, "TrustedRules");

        /// <summary>
        /// Document markers are named by internal name, not by path hash, so a renamed or moved
        /// file keeps its grant.
        /// </summary>
        internal static void AddDocument(string internalName, string fileName)
        {
            WriteAcceptanceFile(GetAcceptedDocumentFilePath(internalName), fileName);
        }

        internal static void AddProject(string projectPath)
        {
            AddAcceptanceFile(ProjectsFolderPath, projectPath);
        }

        internal static void AddExternalRule(string rulePath)
        {
            AddAcceptanceFile(ExternalRulesFolderPath, rulePath);
        }

        internal static void AddExternalRuleFolder(string ruleFolderPath)
        {
            AddAcceptanceFile(ExternalRuleFoldersFolderPath, ruleFolderPath);
        }

        /// <summary>
        /// Builds a hash key that identifies a rule's owner (the host document for internal rules,
        /// the external rule file path for external rules) without binding it to the rule's content.
        /// </summary>
        private static string GetRuleOwnerKey(Inventor.Document document, RuleReference ruleReference)
        {
            if (ruleReference == null)
            {
                return null;
            }
            if (ruleReference is ExternalRuleReference externalRuleReference)
            {
                string ownerPath = externalRuleReference.FilePath;
                return string.IsNullOrEmpty(ownerPath) ? null : RuleGrantKey.ForExternalRule(ownerPath);
            }
            if (document == null)
            {
                return null;
            }
            // Internal rules are keyed by document plus the rule's stable id, so renaming the rule
            // does not break the key.
            return RuleGrantKey.ForDocumentRule(GetGuidFromInternalName(document), ruleReference.StableId);
        }

        /// <summary>
        /// Path of the rule-grant file for the given host + rule, or null if the
        /// rule has no stable identity (e.g. an external rule with an empty file path).
        /// </summary>
        private static string GetRuleGrantFilePath(Inventor.Document document, RuleReference ruleReference, string sourceCodeId)
        {
            // Binding to sourceCodeId means any edit to the rule text yields a new hash and needs
            // a new grant.
            string grantHash = RuleGrantKey.GrantHash(GetRuleOwnerKey(document, ruleReference), sourceCodeId);
            return grantHash == null ? null : Path.Combine(RulesFolderPath, grantHash + AcceptItemFileExtension);
        }

        /// <summary>
        /// Test whether a rule+content combination has been granted for the given host document.
        /// </summary>
        internal static bool ContainsRule(Inventor.Document document, RuleReference ruleReference, string sourceCodeId)
        {
            string grantPath = GetRuleGrantFilePath(document, ruleReference, sourceCodeId);
            return grantPath != null && File.Exists(grantPath);
        }

        /// <summary>
        /// Store a rule+content grant for the given host document.
        /// </summary>
        internal static void AddRule(Inventor.Document document, RuleReference ruleReference, string sourceCodeId)
        {
            string grantPath = GetRuleGrantFilePath(document, ruleReference, sourceCodeId);
            if (grantPath == null)
            {
                return;
            }
            // Human-readable metadata: the owner file path, then the rule name.
            string ownerFilePath = ruleReference is ExternalRuleReference externalRuleReference
                ? externalRuleReference.FilePath : document.FullFileName;
            WriteRuleGrantFile(grantPath, ownerFilePath, ruleReference.Name);
        }

        /// <summary>
        /// Path of the content-independent grant file for a rule in the host document, or null
        /// for external rules or when the rule has no stable identity.
        /// </summary>
        private static string GetTrustedRuleGrantFilePath(Inventor.Document document, RuleReference ruleReference)
        {
            // External rules never get content-independent grants; only rules inside a document
            // can.
            if (ruleReference == null || ruleReference is ExternalRuleReference || document == null)
            {
                return null;
            }
            string grantHash = RuleGrantKey.GrantHashForOwner(
                RuleGrantKey.ForDocumentRule(GetGuidFromInternalName(document), ruleReference.StableId));
            return grantHash == null ? null : Path.Combine(TrustedRulesFolderPath, grantHash + AcceptItemFileExtension);
        }

        /// <summary>
        /// Checks whether the user granted content-independent acceptance for
        /// <paramref name="ruleReference"/> in the host document.
        /// </summary>
        internal static bool ContainsTrustedRule(Inventor.Document document, RuleReference ruleReference)
        {
            string grantPath = GetTrustedRuleGrantFilePath(document, ruleReference);
            return grantPath != null && File.Exists(grantPath);
        }

        /// <summary>
        /// Stores a content-independent grant for a rule in the given host document.
        /// </summary>
        internal static void AddTrustedRule(Inventor.Document document, RuleReference ruleReference)
        {
            string grantPath = GetTrustedRuleGrantFilePath(document, ruleReference);
            if (grantPath == null)
            {
                return;
            }
            WriteRuleGrantFile(grantPath, document.FullFileName, ruleReference.Name);
        }

        private static void WriteRuleGrantFile(string path, string ownerFilePath, string ruleName)
        {
            // Two lines, path then name, matching what AcceptedItem parses.
            string contents = ownerFilePath + Environment.NewLine + ruleName;
            WriteAcceptanceFile(path, contents);
        }

        internal static void AddAcceptanceFile(string referenceFolderPath, string itemPath)
        {
            // A null hash path here reaches WriteAcceptanceFile, whose errors are swallowed, so an
            // empty item path writes nothing.
            string referenceFilePath = GetPathHashFilePath(referenceFolderPath, itemPath);
            WriteAcceptanceFile(referenceFilePath, itemPath);
        }

        internal static bool ContainsDocumentByInternalName(string internalName)
        {
            return ContainsDocument(GetGuidFromInternalName(internalName));
        }
        private static bool ContainsDocument(string internalNameGuidOnly)
        {
            return File.Exists(GetAcceptedDocumentFilePath(internalNameGuidOnly));
        }

        internal static bool ContainsProject(string projectPath)
        {
            // Guards against hashing an empty path when no project is active.
            if(string.IsNullOrEmpty(projectPath))
            {
                return false;
            }
            return ContainsItem(ProjectsFolderPath, projectPath);
        }

        internal static bool ContainsExternalRule(string rulePath)
        {
            return ContainsItem(ExternalRulesFolderPath, rulePath);
        }

        internal static bool ContainsExternalRuleFolder(string ruleFolderPath)
        {
            return ContainsItem(ExternalRuleFoldersFolderPath, ruleFolderPath);
        }

        private static bool ContainsItem(string referenceFolderPath, string itemPath)
        {
            string referenceFilePath = GetPathHashFilePath(referenceFolderPath, itemPath);
            return File.Exists(referenceFilePath);
        }

        internal static string GetHashFilePath(AcceptedScope scope, string path)
        {
            return GetPathHashFilePath(GetHashFolderPath(scope), path);
        }

        private static string GetAcceptedDocumentFilePath(string internalName) => Path.Combine(DocumentsFolderPath, internalName + AcceptItemFileExtension);

        /// <summary>
        /// Returns null for an empty path, and File.Exists(null) is false, so empty items never
        /// match.
        /// </summary>
        private static string GetPathHashFilePath(string referencePath, string path)
        {
            if(string.IsNullOrEmpty(path))
            {
                return null;
            }
            string fileName = GetHash(path) + ".txt";
            string fullPath = System.IO.Path.Combine(referencePath, fileName);
            return fullPath;
        }

        internal static string GetHash(string path)
        {
            // Lower-casing makes the lookup case-insensitive, so "C:\A.iLogicVb" and
            // "c:\a.ilogicvb" share one marker.
            return SHA1HashFunction.CalculateHash(path.ToLower());
        }

        internal static string ExtractHashFromReferencePath(string referencePath)
        {
            // Reference files are named "<hash>.txt", so the hash is just the filename without extension
            return Path.GetFileNameWithoutExtension(referencePath);
        }

        /// <summary>
        /// The current project path or null if not found
        /// </summary>
        private static string CurrentProjectFilePath
        {
            get
            {
                try
                {
                    // Any failure while reading the project counts as no project, which turns off
                    // project-level trust.
                    return InventorProject.GetCurrentProjectFilePath(iLogicCentral.Instance.InventorServerObject as Inventor.InventorServer);
                }
                catch
                {
                    return null;
                }
            }
        }

        internal static string CurrentProjectReferencePath => GetHashFilePath(AcceptedScope.InventorProject, CurrentProjectFilePath);

        private static string GetGuidFromInternalName(Inventor.Document doc)
        {
            return GetGuidFromInternalName(doc.InternalName);
        }

        private static string GetGuidFromInternalName(string internalName)
        {
            // Names shorter than 3 characters are returned unchanged, because stripping the first
            // and last character needs at least one left between them.
            if(string.IsNullOrEmpty(internalName) || internalName.Length < 3)
            {
                return internalName ?? string.Empty;
            }
            // Drops the first and last character; for example "{abc}" gives "abc".
            // GetInternalNameFromGuid reverses this.
            return internalName.Substring(1, internalName.Length - 2);
        }

        /// <summary>
        /// Wraps a GUID string in braces to form a document internal name.
        /// To reverse it, simply get the substring from 1 to n-2.
        /// </summary>
        internal static string GetInternalNameFromGuid(string guid)
        {
            return "{" + guid + "}";
        }

        /// <summary>
        /// Creates and writes the contents to the file if it does not exist.
        /// Silently ignores errors.
        /// </summary>
        internal static void WriteAcceptanceFile(string path, string contents)
        {
            // Directory creation errors are ignored; the write below then fails and is ignored
            // too.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            catch { }
            // An existing marker is never overwritten, so its first contents stay as written.
            if(!File.Exists(path))
            {
                try
                {
                    File.WriteAllText(path, contents);
                }
                catch { }
            }
        }
    }
}
