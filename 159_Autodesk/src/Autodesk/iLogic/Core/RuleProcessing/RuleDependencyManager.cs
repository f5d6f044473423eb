using System;
using System.Collections.Generic;
using System.Linq;
using iLogic;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    internal class RuleDependencyManager
    {
        #region Dependency Registry, Public API

        /// <summary>
        /// The file timestamps are captured now, at registration. Later edits are detected by
        /// comparing against them. An empty path list leaves any earlier external entry for the
        /// assembly unchanged.
        /// </summary>
        internal static void RegisterDependencies(string assemblyName, string documentInternalName, List<string> externalRulePaths, List<string> ruleNames)
        {
            if (externalRulePaths.Count > 0)
            {
                var pathsWithTimeStampsList = new List<ExternalRulePathWithTimeStamp>(externalRulePaths.Select(p => new ExternalRulePathWithTimeStamp(p)));
                // This replaces any previous list for the same assembly rather than merging with
                // it.
                _assemblyNameToExternalRules[assemblyName] = pathsWithTimeStampsList;
            }

            foreach (var ruleName in ruleNames)
            {
                var key = GetRuleInDocumentKey(documentInternalName, ruleName);
                // Several assemblies may depend on one rule, so each rule key holds a set of
                // assembly names.
                if (!_referencedRuleToAssemblyNames.TryGetValue(key, out HashSet<string> assemblyNames))
                {
                    assemblyNames = new HashSet<string>();
                    _referencedRuleToAssemblyNames[key] = assemblyNames;
                }
                assemblyNames.Add(assemblyName);
            }
        }

        /// <summary>
        /// Returns true at most once per change, because the entry is removed on the first detected
        /// modification. A later call returns false until the dependencies are registered again.
        /// </summary>
        internal static bool AssemblyIsOutOfDate(string assemblyName)
        {
            if (_assemblyNameToExternalRules.TryGetValue(assemblyName, out List<ExternalRulePathWithTimeStamp> filesWithTimeStamps))
            {
                foreach (ExternalRulePathWithTimeStamp fileWithTimeStamp in filesWithTimeStamps)
                {
                    bool externalRuleChanged = fileWithTimeStamp.IsModified;
                    if (externalRuleChanged)
                    {
                        _assemblyNameToExternalRules.Remove(assemblyName);
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Drops every cached assembly built from the modified rule.
        /// </summary>
        internal static void OnInternalRuleModified(string documentInternalName, string ruleName)
        {
            string key = GetRuleInDocumentKey(documentInternalName, ruleName);
            if (_referencedRuleToAssemblyNames.TryGetValue(key, out HashSet<string> assemblyNames))
            {
                // codeTable.RemoveAssembly may call back into RemoveAssembly. The flag stops that
                // callback from editing _referencedRuleToAssemblyNames while it is being
                // enumerated here. The key is removed as a whole afterwards.
                _inOnInternalRuleModified = true;
                try
                {
                    var codeTable = iLogicCentral.Instance.CodeTable;
                    foreach (var assemblyName in assemblyNames)
                    {
                        codeTable.RemoveAssembly(assemblyName);
                    }
                }
                finally
                {
                    _inOnInternalRuleModified = false;
                }

                _referencedRuleToAssemblyNames.Remove(key);
            }

        }

        /// <summary>
        /// Remove the given assembly from those observed, and from its observed rule's dependency lists.
        /// </summary>
        internal static void RemoveAssembly(string assemblyName, bool isExternal)
        {
            _assemblyNameToExternalRules.Remove(assemblyName);

            // External assemblies are never entries in the rule-to-assembly map, so only their
            // external-file entry is dropped.
            if (!isExternal)
            {
                if (!_inOnInternalRuleModified)
                {
                    var keysToRemove = new List<string>();
                    // Empty sets are collected first and removed after the loop, because a
                    // Dictionary cannot be modified while it is being enumerated.
                    foreach (var kvp in _referencedRuleToAssemblyNames)
                    {
                        HashSet<string> assemblyNames = kvp.Value;
                        assemblyNames.Remove(assemblyName);
                        if (assemblyNames.Count == 0)
                        {
                            keysToRemove.Add(kvp.Key);
                        }
                    }
                    foreach (var key in keysToRemove)
                    {
                        _referencedRuleToAssemblyNames.Remove(key);
                    }
                }
            }
        }

        internal static void RemoveInternalAssemblies(ICollection<string> assemblyNames)
        {
            foreach (var assemblyName in assemblyNames)
            {
                RemoveAssembly(assemblyName, false);
            }
        }

        private static string GetRuleInDocumentKey(string documentInternalName, string ruleName)
        {
            // For example, document "Doc1" and rule "Rule0" give the key "Doc1:Rule0".
            return documentInternalName + ":" + ruleName;
        }

        // An observed rule does one or both of these things:
        //  - It causes a dependent assembly to be registered via iLogicCentral.AddDependency
        //  - It contains a reference to "rule://" or "sourceFile://" which leads to an
        //    external rule source file become part of a started assembly.
        //
        // Both kinds are observed here because its their effect (creation of an assembly) that
        // we want to easily undo when the rule changes.

        /// <summary>
        /// Assembly name -> list of external rule-or-other-code-file paths.
        /// </summary>
        private static readonly Dictionary<string, List<ExternalRulePathWithTimeStamp>> _assemblyNameToExternalRules
            = new Dictionary<string, List<ExternalRulePathWithTimeStamp>>();

        /// <summary>
        /// "Internal name of document owning Rule" + ":" Rule name -> assembly names.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>> _referencedRuleToAssemblyNames
            = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// True iff OnInternalRuleModified was called and isn't finished being handled.
        /// </summary>
        private static bool _inOnInternalRuleModified;

        #endregion
    }

    /// <summary>
    /// The last write time is captured in the constructor so that the client can take care of
    /// remembering the file into which this file's timestamp was written.
    /// </summary>
    internal class ExternalRulePathWithTimeStamp
    {
        /// <summary>
        /// Either a Rule path, or a Rule source file path.
        /// </summary>
        internal string ExternalRulePath { get; }

        internal DateTime TimeStamp { get; }

        internal ExternalRulePathWithTimeStamp(string path)
        {
            ExternalRulePath = path;
            TimeStamp = LmiRuleInFile.GetLastWriteTime(path);
        }

        internal bool IsModified
        {
            get
            {
                // Any change to the timestamp, earlier or later, counts as a modification. That
                // includes replacing the file with an older copy.
                return !LmiRuleInFile.GetLastWriteTime(ExternalRulePath).Equals(TimeStamp);
            }
        }
    }
}
