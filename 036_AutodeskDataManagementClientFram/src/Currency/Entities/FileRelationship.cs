using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// Represents the association between one file (Parent) and another file (Child). Certain file associations can be suppressed
    /// and are only considered in effect when this condition is false.
    /// </summary>
    public class FileRelationship : EntityRelationship
    {
        /// <summary>
        /// Parent and child are passed as IEntity to the base; ParentFile and ChildFile cast them
        /// back.
        /// </summary>
        public FileRelationship(FileIteration parent, FileIteration child, string childPath, string refId, string relationshipType, bool isAttachment, bool pathChanged)
            : base(parent, child, isAttachment, relationshipType, refId)
        {
            this.HasPathChanged = pathChanged;
            this.ChildPath = childPath;
            // Every new relationship starts marked as the correct revision; only code inside this
            // assembly can clear it.
            this.CorrectRevision = true;
        }

        public bool HasPathChanged { get; private set; }
        public string ChildPath { get; private set; }
        public FileIteration ParentFile
        {
            get
            {
                // Returns null rather than throwing if the parent is not a FileIteration.
                return this.Parent as FileIteration;
            }
        }
        public FileIteration ChildFile
        {
            get
            {
                return this.Child as FileIteration;
            }
        }
        /// <summary>
        /// Internal flag, true from construction until set otherwise.
        /// </summary>
        internal bool CorrectRevision { get; set; }
    }
}
