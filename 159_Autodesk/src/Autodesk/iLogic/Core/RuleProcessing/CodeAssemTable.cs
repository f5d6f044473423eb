using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.Core.RuleProcessing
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
    }
}
