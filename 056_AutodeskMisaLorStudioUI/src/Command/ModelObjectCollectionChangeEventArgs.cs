/*
 * Carries one collection change: the affected object, the kind of change, and an old and new
 * index. The two-argument constructor leaves both indices at 0, so a 0 index can mean either
 * position 0 or no index given.
 */
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.Command
{
    #region ModelObjectCollectionChangeEventArgs

    public class ModelObjectCollectionChangeEventArgs
    {
        private object affectedObject;
        private CollectionChangeType changeType;
        private int oldIndex;
        private int newIndex;

        public ModelObjectCollectionChangeEventArgs(object affectedObject, CollectionChangeType changeType)
        {
            this.affectedObject = affectedObject;
            this.changeType = changeType;
        }

        public ModelObjectCollectionChangeEventArgs(object affectedObject, CollectionChangeType changeType, int oldIndex, int newIndex)
        {
            this.affectedObject = affectedObject;
            this.changeType = changeType;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
        }

        public object AffectedObject { get { return affectedObject; } }
        public int OldIndex { get { return this.oldIndex; } }
        public int NewIndex { get { return this.newIndex; } }
        public CollectionChangeType ChangeType { get { return this.changeType; } }

    }

    #endregion ModelObjectCollectionChangeEventArgs
}
