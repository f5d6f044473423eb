/*
 * Keeps the selected page index of every named tab group found anywhere in a form's element tree,
 * across a save and a restore. SaveSelectedTabs walks the tree and records each index under the
 * group's name. RestoreSelectedTabs walks the rebuilt tree and reapplies each index whose name was
 * saved and which still fits the group's page count. Save must come first; a restore with nothing
 * saved changes nothing.
 */
using System.Collections.Generic;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The page each tab group of a form shows, taken before the form's layout is rebuilt and put
    /// back after; tab groups are matched by name.
    /// </summary>
    internal class TabPageSelection
    {
        /// <summary>
        /// Keyed by tab group name. Groups sharing a name share one entry, and on save the later
        /// one in tree order wins.
        /// </summary>
        private readonly Dictionary<string, int> selectedPages = new Dictionary<string, int>();

        internal void SaveSelectedTabs(FormImplementation formSpec)
        {
            // Clearing drops indexes of groups that have disappeared since the last save.
            selectedPages.Clear();
            foreach (ControlTabGroup tabGroup in TabGroups(formSpec))
            {
                TabbedControlGroup tabbedGroup = tabGroup.TabbedControlGroup;
                if (tabbedGroup != null && !string.IsNullOrEmpty(tabGroup.Name))
                    selectedPages[tabGroup.Name] = tabbedGroup.SelectedTabPageIndex;
            }
        }

        internal void RestoreSelectedTabs(FormImplementation formSpec)
        {
            foreach (ControlTabGroup tabGroup in TabGroups(formSpec))
            {
                TabbedControlGroup tabbedGroup = tabGroup.TabbedControlGroup;
                int index;
                // An index that no longer fits is skipped and the group keeps its own selection.
                // For example, 3 saved for a group rebuilt with only 2 pages is not applied.
                if (tabbedGroup != null && tabGroup.Name != null && selectedPages.TryGetValue(tabGroup.Name, out index)
                    && index >= 0 && index < tabbedGroup.TabPages.Count)
                {
                    tabbedGroup.SelectedTabPageIndex = index;
                }
            }
        }

        /// <summary>
        /// Lazy and depth-first. An element that is both a tab group and a container is yielded and
        /// then searched for nested groups.
        /// </summary>
        private static IEnumerable<ControlTabGroup> TabGroups(UiElementContainer container)
        {
            foreach (UiElement element in container.Items)
            {
                var tabGroup = element as ControlTabGroup;
                if (tabGroup != null)
                    yield return tabGroup;
                var child = element as UiElementContainer;
                if (child != null)
                {
                    foreach (ControlTabGroup nested in TabGroups(child))
                        yield return nested;
                }
            }
        }
    }
}
