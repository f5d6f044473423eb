using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using iLogic;
using iLogic.RuleStorage;
using Autodesk.iLogic.Core.RuleProcessing;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// The compiled code of the rules of open documents. When a grant changes, compiled code is
    /// marked for removal, so the rules are checked and compiled again before they next run.
    /// </summary>
    internal class CodeAssemTable
    {
        private readonly object _lock = new object();
        private readonly HashSet<string> _docNamesToDelete = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool _removeAll;
        private readonly Dictionary<object, string> _assemNameForNode = new Dictionary<object, string>();
        private readonly Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();

        /// <summary>
        /// The code compiled for the rule under this assembly name, if the rule still has it.
        /// </summary>
        internal Assembly FindAssembly(ILmiRule rule, string assemblyName)
        {
            lock (_lock)
            {
                if (!_assemNameForNode.TryGetValue(NodeKey(rule), out string name) || name != assemblyName)
                    return null;
                _assemblies.TryGetValue(assemblyName, out Assembly assembly);
                return assembly;
            }
        }

        /// <summary>
        /// The assembly name of the code compiled for the rule; null while the rule has none.
        /// </summary>
        internal string AssemNameForNode(ILmiRule rule)
        {
            lock (_lock)
            {
                _assemNameForNode.TryGetValue(NodeKey(rule), out string name);
                return name;
            }
        }

        /// <summary>
        /// Keeps the code compiled for the rule; it replaces what the rule had.
        /// </summary>
        internal void AddAssembly(ILmiRule rule, string assemblyName, Assembly assembly)
        {
            lock (_lock)
            {
                _assemNameForNode[NodeKey(rule)] = assemblyName;
                _assemblies[assemblyName] = assembly;
            }
        }

        /// <summary>
        /// The compiled code of every document is to be dropped.
        /// </summary>
        internal void MarkForRemoveAll()
        {
            lock (_lock)
                _removeAll = true;
        }

        /// <summary>
        /// The compiled code of the document with this internal name is to be dropped.
        /// </summary>
        internal void AddDocNameToDelete(string docInternalName)
        {
            lock (_lock)
                _docNamesToDelete.Add(docInternalName);
        }

        /// <summary>
        /// True when code of the document must be dropped before its rules run again.
        /// </summary>
        internal bool IsMarkedForRemoval(string docInternalName)
        {
            lock (_lock)
                return _removeAll || _docNamesToDelete.Contains(docInternalName);
        }

        /// <summary>
        /// Drops the compiled code of the rule, and the dependencies recorded for it.
        /// </summary>
        internal void RemoveNode(ILmiRule rule)
        {
            string assemblyName;
            lock (_lock)
            {
                object key = NodeKey(rule);
                if (!_assemNameForNode.TryGetValue(key, out assemblyName))
                    return;
                _assemNameForNode.Remove(key);
                if (!_assemNameForNode.ContainsValue(assemblyName))
                    _assemblies.Remove(assemblyName);
            }
            RuleDependencyManager.RemoveAssembly(assemblyName, rule is LmiRuleInFile);
        }

        /// <summary>
        /// Drops the compiled code with this assembly name, whichever rules it was built from.
        /// </summary>
        internal void RemoveAssembly(string assemblyName)
        {
            lock (_lock)
            {
                foreach (object key in _assemNameForNode.Where(p => p.Value == assemblyName).Select(p => p.Key).ToList())
                    _assemNameForNode.Remove(key);
                _assemblies.Remove(assemblyName);
            }
            RuleDependencyManager.RemoveAssembly(assemblyName, false);
        }

        /// <summary>
        /// True once code compiled for a rule is kept.
        /// </summary>
        internal bool HasCode
        {
            get
            {
                lock (_lock)
                    return _assemblies.Count > 0;
            }
        }

        /// <summary>
        /// Drops the compiled code of the document's rules, as the document closes.
        /// </summary>
        internal void RemoveAllForDoc(Inventor._Document documentObject, iLogicCentral central)
        {
            var doc = documentObject as Inventor.Document;
            if (doc == null)
                return;
            foreach (RuleInDocument rule in new DocumentRuleList(doc))
                RemoveNode(rule);
            lock (_lock)
                _docNamesToDelete.Remove(doc.InternalName);
        }

        /// <summary>
        /// A rule in a document is the same node as long as its attribute set is; a rule file is
        /// known by its path.
        /// </summary>
        private static object NodeKey(ILmiRule rule)
        {
            switch (rule)
            {
                case RuleInDocument inDoc: return inDoc.AttributeSet;
                case LmiRuleInFile inFile: return inFile.FileName.ToUpperInvariant();
                default: return rule;
            }
        }
    }
}
