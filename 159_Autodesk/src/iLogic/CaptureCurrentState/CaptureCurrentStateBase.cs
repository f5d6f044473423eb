using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.Core.CaptureCurrentState;
using iLogic.EntityNameStorage;
using Inventor;

namespace iLogic.CaptureCurrentState
{
    /// <summary>
    /// Capturing the current state of a document as rule text, to be inserted at the cursor
    /// position of the rule editor: the component occurrence paths and entity names the text
    /// refers to. Also the part documents that capturing the current state edited in place inside
    /// an assembly and that were not saved since, kept per assembly until the part leaves the
    /// assembly or the assembly closes.
    /// </summary>
    public partial class CaptureCurrentStateBase
    {
        public CaptureCurrentStateBase(AssemblyDocument assemblyDocument, int cursorPosition)
        {
            AssemblyDocument = assemblyDocument;
            CursorPosition = cursorPosition;
        }

        protected AssemblyDocument AssemblyDocument { get; }

        protected int CursorPosition { get; }

        /// <summary>
        /// The occurrence's path from the top assembly as leading rule arguments: each
        /// occurrence's quoted name followed by ", ", for example "\"Sub:1\", \"Plate:2\", ".
        /// </summary>
        protected string AddCompOccPath(ComponentOccurrence compOcc)
        {
            return FormatComponentOccurrencePath(compOcc.OccurrencePath.Cast<ComponentOccurrence>().ToList()) + ", ";
        }

        /// <summary>
        /// The occurrences' quoted names, quotes in them escaped, joined by ", ".
        /// </summary>
        internal static string FormatComponentOccurrencePath(IList<ComponentOccurrence> occurrencePath)
        {
            return string.Join(", ", occurrencePath.Select(occ => "\"" + StringUtil.EscapeQuotes(occ.Name) + "\""));
        }

        /// <summary>
        /// The entity's name in its part; a name is given (the next free "Face0", "Edge0"...) where
        /// it has none. In a model state member the name is given to the entity in the factory
        /// document, which holds the names, and the result tells whether the member's entity
        /// then bears it.
        /// </summary>
        internal static EntityNameResult AddNameToEntityInPart(object entity, PartDocument document)
        {
            using (var pair = new ModelStateEntityPair(document, entity))
            {
                var namedDocument = pair.IsMemberDocument ? pair.FactoryDocument : document;
                object namedEntity = pair.IsMemberDocument ? pair.FactoryEntity : entity;
                if (namedEntity == null)
                {
                    return new EntityNameResult(false, string.Empty, pair.IsMemberDocument);
                }

                string name = EntityNameUtil.GetEntityName(namedEntity);
                if (!string.IsNullOrEmpty(name))
                {
                    return new EntityNameResult(false, name);
                }

                var names = new EntityNameListAttributeSet(namedDocument as Document, null, null);
                name = new EntityNaming(names, namedEntity).AutoName();
                if (names.Update(name, namedEntity) != EntityNameListAttributeSet.UpdateStatus.Changed)
                {
                    return new EntityNameResult();
                }

                bool memberNameError = pair.IsMemberDocument && !new MemberEntityNameChecker(pair).NewEntityMatchesName(name);
                return new EntityNameResult(true, name, memberNameError);
            }
        }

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
