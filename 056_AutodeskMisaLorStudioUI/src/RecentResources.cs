/*
 * Keeps a most-recently-used list of at most ten ResourceInfo entries, with the newest at index 0.
 * Entries count as the same when FullName and ResourceType both match. Adding, removing and
 * clearing raise RecentResourcesChanged. Replacing an entry raises RecentResourceRenamed with its
 * index.
 */
using System.Collections;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
namespace Autodesk.MisaLor.Studio.UI
{
    public class RecentResources
    {
        public delegate void RecentResourcesEventHandler();
        public delegate void RecentResourceRenamedEventHandler(int index);
        public event RecentResourceRenamedEventHandler RecentResourceRenamed;
        public event RecentResourcesEventHandler RecentResourcesChanged;

        /// <summary>
        /// Holds only ResourceInfo objects, ordered from newest to oldest.
        /// </summary>
        private ArrayList recentResources;

        public RecentResources()
        {
            recentResources = new ArrayList();
        }

        public int Count
        {
            get
            {
                return recentResources.Count;
            }
        }

        /// <summary>
        /// The index must lie between 0 and Count - 1, or the ArrayList throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ResourceInfo GetRecentResourceAtIndex(int i)
        {
            return (ResourceInfo)recentResources[i];
        }

        /// <summary>
        /// A matching entry is removed and then re-inserted at the front, so the list never holds
        /// duplicates. With ten entries and a new resource, the count becomes 11 after the insert,
        /// and RemoveAt(10) drops the oldest entry.
        /// </summary>
        public void AddToRecentResources(ResourceInfo resourceInfo)
        {
            int i = 0;
            bool bFound = false;
            foreach (ResourceInfo res in recentResources)
            {
                if (res.FullName == resourceInfo.FullName && res.ResourceType == resourceInfo.ResourceType)
                {
                    bFound = true;
                    break;
                }
                
                i++;
            }
            if (bFound)
            {
                recentResources.RemoveAt(i);
            }
            recentResources.Insert(0, resourceInfo);
            if (recentResources.Count > 10)
            {
                recentResources.RemoveAt(10);
            }
            // Listeners are notified after the trim, so they never see more than ten entries.
            FireRecentResourcesChangedEvent();
        }

        /// <summary>
        /// Swaps in the new info at the same position, so the order is kept. It raises only the
        /// renamed event, with that index. If no entry matches, nothing changes and no event fires.
        /// </summary>
        public void UpdateRecentResources(ResourceInfo oldResourceInfo, ResourceInfo newResourceInfo)
        {
            int i = 0;
            bool bFound = false;
            foreach (ResourceInfo res in recentResources)
            {
                if (res.FullName == oldResourceInfo.FullName && res.ResourceType == oldResourceInfo.ResourceType)
                {
                    bFound = true;
                    break;
                }

                i++;
            }
            if (bFound)
            {
                recentResources[i] = newResourceInfo;
                FireRecentResourceRenamedEvent(i);
            }
        }

        /// <summary>
        /// Removing a resource that is not in the list does nothing and raises no event.
        /// </summary>
        public void RemoveFromRecentResources(ResourceInfo resourceInfo)
        {
            int i = 0;
            bool bFound = false;
            foreach (ResourceInfo res in recentResources)
            {
                if (res.FullName == resourceInfo.FullName && res.ResourceType == resourceInfo.ResourceType)
                {
                    bFound = true;
                    break;
                }
                i++;
            }
            if (bFound)
            {
                recentResources.RemoveAt(i);
                FireRecentResourcesChangedEvent();
            }
        }

        public void ClearRecentResources()
        {
            // Replaces the list with a new one. The changed event fires even if the list was
            // already empty.
            recentResources = new ArrayList();
            FireRecentResourcesChangedEvent();
        }

        private void FireRecentResourcesChangedEvent()
        {
            // The event is null when nothing is subscribed, so the check avoids invoking a null
            // delegate.
            if (RecentResourcesChanged != null)
            {
                RecentResourcesChanged();
            }
        }

        private void FireRecentResourceRenamedEvent(int index)
        {
            if (RecentResourceRenamed != null)
            {
                RecentResourceRenamed(index);
            }
        }
    }
}
