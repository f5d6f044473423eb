/*
 * Pairs an entity with a revision name and a lifecycle state name and formats them as display
 * text.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    ///  The EntityRevision is used to display Revision Information in a IEntity.
    /// </summary>
    public class EntityRevision
    {
        private EntityRevision()
        {
        }

        public EntityRevision(IEntity entity, string revisionName, string lifecycleStateName)
        {
            this.RevisionName = revisionName;
            this.LifecycleStateName = lifecycleStateName;
            this.Entity = entity;
        }

        public string RevisionName { get; private set; }

        public string LifecycleStateName { get; private set; }

        public IEntity Entity { get; private set; }

        public override string ToString()
        {
            // For "B" and "Released" this gives "B     Released" with five spaces; a null or empty
            // state gives "B" alone.
            if (!string.IsNullOrEmpty(this.LifecycleStateName))
            {
                return string.Format("{0}     {1}", this.RevisionName, this.LifecycleStateName);    
            }

            return string.Format("{0}", this.RevisionName);
        }
    }
}
