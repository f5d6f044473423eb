using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// This is to keep track of disabling the "Your update was unsuccessful" message dialog.
    /// </summary>
    internal class UpdateErrorMessageDisabler
    {
        /// <summary>
        /// Keyed by document. Entries are never removed one at a time, only by Clear.
        /// </summary>
        private readonly Dictionary<Document, bool> disabledMap = new Dictionary<Document, bool>();

        internal bool IsDisabled(Document doc)
        {
            if (disabledMap.TryGetValue(doc, out bool isDisabled))
            {
                return isDisabled;
            }
            // A document that was never disabled reports false.
            return false;
        }

        internal void Disable(Document doc)
        {
            disabledMap[doc] = true;
        }

        internal void Clear()
        {
            disabledMap.Clear();
        }
    }
}
