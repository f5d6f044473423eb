/*
 * Records the outcome of naming an entity, and provides a drawing-curve capture class that exposes
 * component occurrence paths and gives entities default names within their part document.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Utility;
using Inventor;

namespace iLogic.CaptureCurrentState
{
    /// <summary>
    /// Holds whether a name was added, the resulting name, and a member name error flag; the
    /// parameterless constructor leaves the name empty rather than null.
    /// </summary>
    internal class EntityNameResult
    {
        public EntityNameResult()
        {
            EntityName = string.Empty;
        }

        public EntityNameResult(bool added, string name)
        {
            Added = added;
            EntityName = name;
        }

        public EntityNameResult(bool added, string name, bool error)
        : this(added, name)
        {
            Added = added;
            EntityName = name;
            MemberNameError = error;
        }

        public string EntityName { get; }
        public bool Added { get; }
        public bool MemberNameError { get; }
    }

    public class CaptureDrawingCurveState : CaptureCurrentStateBase
    {
        public CaptureDrawingCurveState(AssemblyDocument assemblyDocument, int cursorPosition)
            : base(assemblyDocument, cursorPosition)
        {
        }

        public string GetCompOccPath(ComponentOccurrence compOcc)
        {
            return AddCompOccPath(compOcc);
        }

        /// <summary>
        /// Returns an empty string when the entity's surface body document is not a part document;
        /// otherwise returns the name from AddNameToEntityInPart.
        /// </summary>
        internal static string AddDefaultNameToEntity(object entity)
        {
            var document = SolidBodyUtils.GetSurfaceBodyDocument(entity) as PartDocument;
            string entityName = string.Empty;
            if (document != null)
            {
                entityName = AddNameToEntityInPart(entity, document)
                    .EntityName;
            }

            return entityName;
        }
    }
}
