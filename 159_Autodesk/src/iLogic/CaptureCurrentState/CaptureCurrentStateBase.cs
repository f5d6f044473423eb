using System.Collections.Generic;
using Inventor;

namespace iLogic.CaptureCurrentState
{
    /// <summary>
    /// The part documents that capturing the current state edited in place inside an assembly
    /// and that were not saved since, kept per assembly until the part leaves the assembly or the
    /// assembly closes.
    /// </summary>
    public partial class CaptureCurrentStateBase
    {
        private static readonly Dictionary<AssemblyDocument, List<PartDocument>> s_editedDocs =
            new Dictionary<AssemblyDocument, List<PartDocument>>();

        /// <summary>
        /// Records that the part was edited in place inside the assembly.
        /// </summary>
        internal static void AddEditedDoc(AssemblyDocument assemblyDoc, PartDocument partDoc)
        {
            if (!s_editedDocs.TryGetValue(assemblyDoc, out List<PartDocument> parts))
                s_editedDocs[assemblyDoc] = parts = new List<PartDocument>();
            if (!parts.Contains(partDoc))
                parts.Add(partDoc);
        }

        /// <summary>
        /// True when the part was edited in place inside the assembly and is still recorded.
        /// </summary>
        internal static bool OccurrenceEdited(AssemblyDocument assemblyDoc, PartDocument partDoc)
        {
            return s_editedDocs.TryGetValue(assemblyDoc, out List<PartDocument> parts) && parts.Contains(partDoc);
        }

        /// <summary>
        /// Forgets the edited part of the assembly; without a part, every edited part of it.
        /// </summary>
        internal static void DeleteEditedDoc(AssemblyDocument assemblyDoc, PartDocument partDoc = null)
        {
            if (partDoc == null)
            {
                s_editedDocs.Remove(assemblyDoc);
                return;
            }
            if (s_editedDocs.TryGetValue(assemblyDoc, out List<PartDocument> parts) && parts.Remove(partDoc) && parts.Count == 0)
                s_editedDocs.Remove(assemblyDoc);
        }
    }
}
